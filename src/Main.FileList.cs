/*
 * Manages the main form's file list and its output folder box: adding files through a dialog,
 * removing, clearing, saving and loading the list, and checking the folder the user typed. Adding
 * and loading both pass each file to AddFileToList, collect per-file failures into one message,
 * and then refresh the list background. Removing and clearing finish with UpdateSelectedIndex,
 * which sets selectedItemIndex and the button states. The folder box uses its Tag as an edited
 * flag: KeyDown sets it, and Leave creates and stores the folder only while it is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using System.Diagnostics;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.Resources;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.VideoUtils;
using DVDVideoSoft.DialogForms;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region File list

		private void AddFiles_Click(object sender, EventArgs e)
		{
			addFilesDialog.Multiselect = true;
			addFilesDialog.RestoreDirectory = true;
			StringBuilder errors = new StringBuilder();

			if (addFilesDialog.ShowDialog() == DialogResult.OK)
			{
				UseWaitCursor = true;
				Refresh();
				Cursor.Current = Cursors.WaitCursor;

				string[] fileNames = addFilesDialog.FileNames;
				// The list is hidden while adding when the selection or the resulting total
				// exceeds ten. For example, 4 existing items plus 7 picked gives 11, so it is
				// hidden. It is shown again after the loop, even if the dialog was cancelled.
				if (fileNames.Length > 10 || fileNames.Length + fileList.Items.Count > 10)
					fileList.Visible = false;

				for (int i = 0; i < fileNames.Length; i++)
				{
					string fileName = fileNames[i];
					try
					{
						AddFileToList(fileName);
					}
					catch (FileAdditionException ex)
					{
						// Each failed file is named in the error text. Duplicates get an extra
						// note and are not logged, while other addition failures are logged.
						errors.AppendFormat("", Path.GetFileName(fileName));
						if (ex.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
							errors.Append("");
						else if (Log.IsErrorEnabled)
							Log.Error(string.Concat("", ex.Message));
					}
					catch (Exception ex)
					{
						errors.AppendFormat("", Path.GetFileName(fileName));
						if (Log.IsErrorEnabled)
							Log.Error(string.Concat("", fileName, "", ex.Message));
					}
				}
			}

			fileList.Visible = true;
			// Leaves only the last item selected and focused, and scrolls it into view.
			if (fileList.Items.Count > 0)
			{
				int lastIndex = fileList.Items.Count - 1;
				fileList.SelectedItems.Clear();
				fileList.Items[lastIndex].Selected = true;
				fileList.Focus();
				fileList.Items[lastIndex].Focused = true;
				fileList.EnsureVisible(lastIndex);
				layoutAdjuster.UpdateListBackground();
			}

			Cursor.Current = Cursors.Default;
			UseWaitCursor = false;

			if (errors.Length > 0)
				MessageBox.Show(this, string.Concat(CommonData.FilesNotOpened, "", errors.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

			if (Log.IsTraceEnabled)
				Log.Trace("");

			appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void UpdateSelectedIndex()
		{
			selectedItemIndex = -1;
			int count = fileList.Items.Count;
			// The index stays -1 when the list is empty or when zero or several items are
			// selected.
			if (count != 0 && fileList.SelectedItems.Count == 1)
				selectedItemIndex = fileList.SelectedItems[0].Index;
			UpdateButtonsState();
		}

		private void RemoveFiles_Click(object sender, EventArgs e)
		{
			fileList.BeginUpdate();
			int selectedCount = fileList.SelectedItems.Count;
			if (selectedCount < 1)
			{
				fileList.EndUpdate();
				return;
			}

			// The first selected index is kept so focus can move to the item that slides into its
			// place. Each pass removes SelectedItems[0], because every removal shrinks the
			// selection.
			int index = fileList.SelectedItems[0].Index;
			for (int i = 0; i < selectedCount; i++)
			{
				// If the file being removed is the one open in the audio player, the listen
				// handler runs before the item goes.
				if (string.Equals(audioPlayer.FileName, fileList.SelectedItems[0].Name))
					m_miListenFile_Click(playMenuItem, new EventArgs());
				fileList.SelectedItems[0].Remove();
			}

			if (fileList.Focused && fileList.FocusedItem != null)
			{
				fileList.FocusedItem.Selected = true;
				fileList.FocusedItem.EnsureVisible();
			}
			else if (fileList.Items.Count != 0)
			{
				// Example: with five items, removing the two selected from index 3 leaves three
				// items, so index clamps to 2.
				if (index >= fileList.Items.Count)
					index = fileList.Items.Count - 1;
				fileList.Items[index].Focused = true;
				fileList.Items[index].Selected = true;
			}

			fileList.Focus();
			fileList.EndUpdate();
			layoutAdjuster.UpdateListBackground();
			UpdateSelectedIndex();

			if (Log.IsTraceEnabled)
				Log.Trace("");

			appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void PlayerTimer_Tick(object sender, EventArgs e)
		{
			// The timer is stopped and disposed so this handler runs only once per timer.
			playerTimer.Stop();
			playerTimer.Dispose();
			fileList.Refresh(false);
			if (audioPlayer.IsOpen)
			{
				audioPlayer.Close();
				playMenuItem.Text = CommonData.Play;
			}
		}

		private void AudioTrackMenuItem_Click(object sender, EventArgs e)
		{
			ConversionItem item = firstSelectedItem;
			if (item == null)
				return;

			// The menu item's Tag holds the track id. Only the first entry of
			// SelectedAudioTrackIds is overwritten.
			int trackId = (int)(sender as ToolStripMenuItem).Tag;
			ConversionInfo info = (ConversionInfo)item.Info;
			info.SelectedAudioTrackIds[0] = trackId;
			(sender as ToolStripMenuItem).Checked = true;
		}

		private void ClearList_Click(object sender, EventArgs e)
		{
			fileList.Items.Clear();
			layoutAdjuster.UpdateListBackground();
			UpdateSelectedIndex();
		}

		private void SaveList_Click(object sender, EventArgs e)
		{
			if (saveListDialog.ShowDialog(this) != DialogResult.OK)
				return;

			int count = fileList.Items.Count;
			StringBuilder list = new StringBuilder();
			// Writes one formatted entry per item, using the item's Name as the file path.
			for (int i = 0; i < count; i++)
				list.AppendFormat("", fileList.Items[i].Name);

			StreamWriter writer = new StreamWriter(saveListDialog.FileName);
			writer.Write(list.ToString());
			writer.Close();
		}

		private void LoadList_Click(object sender, EventArgs e)
		{
			if (loadListDialog.ShowDialog(this) != DialogResult.OK)
				return;

			// The current list is cleared before loading, so the loaded file replaces it rather
			// than adding to it.
			ClearList_Click(sender, e);
			StringBuilder errors = new StringBuilder();
			using (TextReader reader = new StreamReader(loadListDialog.FileName))
			{
				string fileName = reader.ReadLine();
				// Reading stops at the end of the file or at the first empty line, so any lines
				// after a blank line are not loaded.
				while (!string.IsNullOrEmpty(fileName))
				{
					try
					{
						AddFileToList(fileName);
					}
					catch (FileAdditionException ex)
					{
						errors.AppendFormat("", Path.GetFileName(fileName));
						if (ex.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist)
							errors.Append("");
						else if (Log.IsErrorEnabled)
							Log.Error(string.Concat("", ex.Message));
					}
					fileName = reader.ReadLine();
				}
				reader.Close();
			}
			layoutAdjuster.UpdateListBackground();
			UpdateButtonsState();

			if (errors.Length > 0)
				MessageBox.Show(string.Concat(CommonData.FilesNotOpened, "", errors.ToString()), Application.ProductName);
		}

		#endregion

		#region Output folder

		private void OutputFolderTextBox_Leave(object sender, EventArgs e)
		{
			string lastFolder = appSettings.GetString(LastOutputFolder_PN);
			try
			{
				// The result is discarded. The call is made only for the ArgumentException it can
				// raise on a malformed path, which restores the last saved folder.
				Path.IsPathRooted(outputFolderTextBox.Text);
			}
			catch (ArgumentException ex)
			{
				if (Log.IsErrorEnabled)
					Log.Error(string.Concat("", ex.Message, ""));
				outputFolderTextBox.Text = lastFolder;
				outputFolderTextBox.Tag = false;
				return;
			}

			// Empty or relative text reverts to the last saved folder and clears the flag, so
			// nothing is created for it.
			if (outputFolderTextBox.Text == "" || !Path.IsPathRooted(outputFolderTextBox.Text))
			{
				outputFolderTextBox.Text = lastFolder;
				outputFolderTextBox.Tag = false;
			}

			if (outputFolderTextBox.Tag != null && (bool)outputFolderTextBox.Tag)
			{
				// On success the flag is cleared and the folder is stored in both the registry and
				// the settings. On failure the profile folder is used if it exists, and focus
				// returns to the box.
				if (FileUtils.CreateDirectoryWithAlternate(outputFolderTextBox.Text, appPersonalProfileDir))
				{
					outputFolderTextBox.Tag = false;
					registry.SetValueSafe(LastOutputFolder_PN, outputFolderTextBox.Text);
					appSettings.Set(LastOutputFolder_PN, outputFolderTextBox.Text);
				}
				else
				{
					if (Directory.Exists(appPersonalProfileDir))
					{
						appSettings.Set(LastOutputFolder_PN, appPersonalProfileDir);
						outputFolderTextBox.Text = appPersonalProfileDir;
					}
					outputFolderTextBox.Focus();
				}
			}
		}

		private void OutputFolderTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Any key except Tab marks the text as edited, so simply tabbing through the box never
			// triggers folder creation on leave.
			if (e.KeyCode != Keys.Tab)
				outputFolderTextBox.Tag = true;
		}

		#endregion
	}
}
