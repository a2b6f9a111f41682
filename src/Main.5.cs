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
			// Lets one dialog pick many files; RestoreDirectory puts the process current directory
			// back after the dialog closes.
			UPZvUDAvaU.Multiselect = true;
			UPZvUDAvaU.RestoreDirectory = true;
			StringBuilder errors = new StringBuilder();

			if (UPZvUDAvaU.ShowDialog() == DialogResult.OK)
			{
				UseWaitCursor = true;
				Refresh();
				Cursor.Current = Cursors.WaitCursor;

				string[] fileNames = UPZvUDAvaU.FileNames;
				// Past 10 items in all (new plus existing), the list is hidden while adding so it
				// does not repaint on each item; it is shown again after the loop even if the
				// dialog was cancelled.
				if (fileNames.Length > 10 || fileNames.Length + ARjvAtjXZs.Items.Count > 10)
					ARjvAtjXZs.Visible = false;

				for (int i = 0; i < fileNames.Length; i++)
				{
					string fileName = fileNames[i];
					try
					{
						AddFileToList(fileName);
					}
					catch (FileAdditionException ex)
					{
						// Each file that fails is noted and the loop goes on, so one bad file
						// never stops the rest; all failures are shown in one message at the end.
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

			ARjvAtjXZs.Visible = true;
			if (ARjvAtjXZs.Items.Count > 0)
			{
				// Selects, focuses and scrolls to the last item so the newest file is the current
				// one.
				int lastIndex = ARjvAtjXZs.Items.Count - 1;
				ARjvAtjXZs.SelectedItems.Clear();
				ARjvAtjXZs.Items[lastIndex].Selected = true;
				ARjvAtjXZs.Focus();
				ARjvAtjXZs.Items[lastIndex].Focused = true;
				ARjvAtjXZs.EnsureVisible(lastIndex);
				tT8veWOK07.UpdateListBackground();
			}

			Cursor.Current = Cursors.Default;
			UseWaitCursor = false;

			if (errors.Length > 0)
				MessageBox.Show(this, string.Concat(CommonData.FilesNotOpened, "", errors.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

			if (Log.IsTraceEnabled)
				Log.Trace("");

			DYyvgmYnok.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void UpdateSelectedIndex()
		{
			A9VvQBwVpR = -1;
			int count = ARjvAtjXZs.Items.Count;
			if (count != 0 && ARjvAtjXZs.SelectedItems.Count == 1)
				A9VvQBwVpR = ARjvAtjXZs.SelectedItems[0].Index;
			UpdateButtonsState();
		}

		private void RemoveFiles_Click(object sender, EventArgs e)
		{
			ARjvAtjXZs.BeginUpdate();
			// Count is read once because every pass removes SelectedItems[0], which shrinks the
			// selection; the loop therefore always works on the first selected item.
			int selectedCount = ARjvAtjXZs.SelectedItems.Count;
			if (selectedCount < 1)
			{
				ARjvAtjXZs.EndUpdate();
				return;
			}

			// Index of the first selected item, kept so that after removal the item now at that
			// place, or the last item if the list got shorter, is selected.
			int index = ARjvAtjXZs.SelectedItems[0].Index;
			for (int i = 0; i < selectedCount; i++)
			{
				// If the item being removed is the file open in the player, the play/stop handler
				// runs first so playback stops before its row is gone.
				if (string.Equals(rAWv3lYTw9.FileName, ARjvAtjXZs.SelectedItems[0].Name))
					m_miListenFile_Click(I0cboVZ1Uw, new EventArgs());
				ARjvAtjXZs.SelectedItems[0].Remove();
			}

			if (ARjvAtjXZs.Focused && ARjvAtjXZs.FocusedItem != null)
			{
				ARjvAtjXZs.FocusedItem.Selected = true;
				ARjvAtjXZs.FocusedItem.EnsureVisible();
			}
			else if (ARjvAtjXZs.Items.Count != 0)
			{
				if (index >= ARjvAtjXZs.Items.Count)
					index = ARjvAtjXZs.Items.Count - 1;
				ARjvAtjXZs.Items[index].Focused = true;
				ARjvAtjXZs.Items[index].Selected = true;
			}

			ARjvAtjXZs.Focus();
			ARjvAtjXZs.EndUpdate();
			tT8veWOK07.UpdateListBackground();
			UpdateSelectedIndex();

			if (Log.IsTraceEnabled)
				Log.Trace("");

			DYyvgmYnok.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		private void PlayerTimer_Tick(object sender, EventArgs e)
		{
			// The timer fires once: it is stopped and disposed on the first tick, and playback is
			// closed with the button text set back to Play.
			NMob2K7oFt.Stop();
			NMob2K7oFt.Dispose();
			ARjvAtjXZs.Refresh(false);
			if (rAWv3lYTw9.IsOpen)
			{
				rAWv3lYTw9.Close();
				I0cboVZ1Uw.Text = CommonData.Play;
			}
		}

		private void AudioTrackMenuItem_Click(object sender, EventArgs e)
		{
			ConversionItem item = firstSelectedItem;
			if (item == null)
				return;

			int trackId = (int)(sender as ToolStripMenuItem).Tag;
			ConversionInfo info = (ConversionInfo)item.Info;
			// Only the first selected audio track id is changed; the sender is assumed to be a
			// ToolStripMenuItem.
			info.SelectedAudioTrackIds[0] = trackId;
			(sender as ToolStripMenuItem).Checked = true;
		}

		private void ClearList_Click(object sender, EventArgs e)
		{
			ARjvAtjXZs.Items.Clear();
			tT8veWOK07.UpdateListBackground();
			UpdateSelectedIndex();
		}

		private void SaveList_Click(object sender, EventArgs e)
		{
			if (NLubIohtJd.ShowDialog(this) != DialogResult.OK)
				return;

			int count = ARjvAtjXZs.Items.Count;
			StringBuilder list = new StringBuilder();
			for (int i = 0; i < count; i++)
				list.AppendFormat("", ARjvAtjXZs.Items[i].Name);

			StreamWriter writer = new StreamWriter(NLubIohtJd.FileName);
			writer.Write(list.ToString());
			writer.Close();
		}

		private void LoadList_Click(object sender, EventArgs e)
		{
			if (jDVbBDgXMO.ShowDialog(this) != DialogResult.OK)
				return;

			// Loading replaces the current list rather than adding to it.
			ClearList_Click(sender, e);
			StringBuilder errors = new StringBuilder();
			using (TextReader reader = new StreamReader(jDVbBDgXMO.FileName))
			{
				string fileName = reader.ReadLine();
				// Reading stops at end of file or at the first empty line, so entries after a blank
				// line are not loaded.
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
			tT8veWOK07.UpdateListBackground();
			UpdateButtonsState();

			if (errors.Length > 0)
				MessageBox.Show(string.Concat(CommonData.FilesNotOpened, "", errors.ToString()), Application.ProductName);
		}

		#endregion

		#region Output folder

		private void OutputFolderTextBox_Leave(object sender, EventArgs e)
		{
			// Fallback value, read before the text is checked, used whenever the typed folder is
			// rejected.
			string lastFolder = HjLvxx3qG1.GetString(LastOutputFolder_PN);
			try
			{
				// Only called for its ArgumentException on illegal path characters; the result is
				// ignored.
				Path.IsPathRooted(jZuvDMAmWK.Text);
			}
			catch (ArgumentException ex)
			{
				if (Log.IsErrorEnabled)
					Log.Error(string.Concat("", ex.Message, ""));
				jZuvDMAmWK.Text = lastFolder;
				jZuvDMAmWK.Tag = false;
				return;
			}

			if (jZuvDMAmWK.Text == "" || !Path.IsPathRooted(jZuvDMAmWK.Text))
			{
				jZuvDMAmWK.Text = lastFolder;
				jZuvDMAmWK.Tag = false;
			}

			// Tag true means the user typed since the last check; only then is the folder created
			// and saved.
			if (jZuvDMAmWK.Tag != null && (bool)jZuvDMAmWK.Tag)
			{
				if (FileUtils.CreateDirectoryWithAlternate(jZuvDMAmWK.Text, appPersonalProfileDir))
				{
					jZuvDMAmWK.Tag = false;
					registry.SetValueSafe(LastOutputFolder_PN, jZuvDMAmWK.Text);
					HjLvxx3qG1.Set(LastOutputFolder_PN, jZuvDMAmWK.Text);
				}
				else
				{
					// If the folder cannot be created, the profile folder is used when it exists
					// and focus goes back to the box.
					if (Directory.Exists(appPersonalProfileDir))
					{
						HjLvxx3qG1.Set(LastOutputFolder_PN, appPersonalProfileDir);
						jZuvDMAmWK.Text = appPersonalProfileDir;
					}
					jZuvDMAmWK.Focus();
				}
			}
		}

		private void OutputFolderTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Any key but Tab marks the text as edited, so just tabbing through does not trigger
			// creating the folder.
			if (e.KeyCode != Keys.Tab)
				jZuvDMAmWK.Tag = true;
		}

		#endregion
	}
}
