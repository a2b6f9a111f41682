/*
 * Sets up the main window of a video converter and supplies the text and data it shows around a
 * conversion run. The constructor builds two settings providers over the same registry key, and
 * the load handler prepares the layout and presets, restores the output folder and starts the
 * refresh timer. Opening the file context menu rebuilds the audio-track submenu from the first
 * selected item. The remaining helpers turn converter results into error and summary text, build
 * the open-file filter from the converter's extensions and check for an iTunes registry key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		public Main()
		{
			InitializeComponent();
			formResources = new ComponentResourceManager(typeof(Main));
			appSettings = new PropsProvider(new RegistryPropsReader(appRegKey));
			appOptions = new PropsProvider(new RegistryPropsReader(appRegKey));
			appFolder = propman[Defs.PN.AppPath.ToString()];
			appExtender = new DummyExtender();
			layoutAdjuster = new MainLayoutAdjuster();
		}

		private void Main_Load(object sender, EventArgs e)
		{
			layoutAdjuster.Init(this);
			InitPresetCategoryCombo();
			InitButtonsAndDialog();
			string lastFolder = appSettings.GetString(LastOutputFolder_PN);
			// An empty or missing saved folder falls back to the personal profile directory.
			outputFolderTextBox.Text = string.IsNullOrEmpty(lastFolder) ? appPersonalProfileDir : lastFolder;
			layoutAdjuster.ArrangeFormatCombo(layoutAdjuster.SingleCategory);
			fileList.MouseWheel += new MouseEventHandler(fileList_MouseWheel);
			refreshStateTimer.Start();
		}

		private void fileList_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateSelectedIndex();
		}

		private void fileContextMenu_Opening(object sender, CancelEventArgs e)
		{
			audioTrackMenuItem.DropDownItems.Clear();
			ConversionItem item = firstSelectedItem;
			// The submenu is enabled only when a first selected item exists and has tracks;
			// otherwise the early return leaves it empty.
			audioTrackMenuItem.Enabled = item != null && ((TrackSet)item.TrackSet).Tracks.Count > 0;
			if (!audioTrackMenuItem.Enabled)
				return;

			List<int> selected = ((ConversionInfo)item.Info).SelectedAudioTrackIds;
			IList<Track> tracks = ((TrackSet)item.TrackSet).Tracks;
			for (int i = 0; i < tracks.Count; i++)
			{
				ToolStripMenuItem trackItem = new ToolStripMenuItem(tracks[i].ToString(), null, AudioTrackMenuItem_Click);
				trackItem.Tag = i;
				// Only the first selected id is compared with the track's list index, so at most
				// one entry is checked.
				trackItem.Checked = selected.Count > 0 && selected[0] == i;
				audioTrackMenuItem.DropDownItems.Add(trackItem);
			}
		}

		private string GetErrorDetails()
		{
			StringBuilder sb = new StringBuilder();
			IList<BasicErrorInfo> errors = GetConverter().ErrorInfos;
			for (int i = 0; i < errors.Count; i++)
			{
				// Error entries are matched to conversion items by position, and a null entry is
				// skipped.
				if (errors[i] != null)
					sb.AppendLine(conversionItems[i].FileName + ": " + errors[i].Exc.Message);
			}
			return sb.ToString();
		}

		private string GetCompletedDetails()
		{
			return string.Format("{0} file(s) converted to {1}", conversionItems.Count, GetOutputFolder());
		}

		private object GetPostConvertData()
		{
			return conversionItems;
		}

		private string GetAllFailedText()
		{
			return "All files failed to convert.";
		}

		private string GetSomeFailedText()
		{
			return "Some files failed to convert.";
		}

		private string GetInputFileFilter()
		{
			List<string> patterns = new List<string>();
			foreach (string extension in GetConverter().VideoExtensions)
				patterns.Add("*" + extension);
			// Extensions ".mp4" and ".avi" give "Video files|*.mp4;*.avi"; no extensions gives an
			// empty filter.
			return patterns.Count == 0 ? "" : "Video files|" + string.Join(";", patterns);
		}

		private bool IsiTunesInstalled()
		{
			// OpenSubKey returns null when the key is absent, so only the key's presence is
			// tested.
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Apple Computer, Inc.\iTunes"))
				return key != null;
		}

		private bool CheckPlayerAlive()
		{
			return audioPlayer != null;
		}
	}
}
