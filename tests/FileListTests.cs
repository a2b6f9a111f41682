/*
 * Checks Main's file list: adding through the dialog, drag and drop and list files, removing,
 * clearing, reordering, playing and choosing audio tracks. Most tests fill the list with
 * AddFileToList, which skips the dialog, then select rows and call the same handlers the buttons
 * and menus use. Rows reads each ListViewItem's Name, which the asserts expect to be the full path
 * of the added file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;
using DVDVideoSoft.VideoUtils;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class FileListTests
	{
		private static SkinListView List(MainDriver main) { return main.Get<SkinListView>("fileList"); }

		private static string[] Rows(MainDriver main) { return List(main).Items.Cast<ListViewItem>().Select(i => i.Name).ToArray(); }

		private static MainDriver WithFiles(params string[] files)
		{
			MainDriver main = new MainDriver();
			foreach (string file in files)
				main.Form.AddFileToList(file);
			return main;
		}

		private static void Select(MainDriver main, params int[] rows)
		{
			// Clearing first makes the given rows the whole selection; DoEvents lets
			// selection-change handling run so button states are current before the click.
			List(main).SelectedItems.Clear();
			foreach (int row in rows)
				List(main).Items[row].Selected = true;
			Application.DoEvents();
		}

		[Fact]
		public void AddFilesAddsMediaWithDurationAndTagsAndRefusesTheRest()
		{
			using (MainDriver main = new MainDriver())
			{
				// Four names in one quoted string, as a person would type them; NotMedia and the
				// second TwoAudio are expected to be refused, leaving two rows.
				MainDriver.AnswerDialog(main.Get<OpenFileDialog>("addFilesDialog"), Clips.TwoAudio, Clips.NotMedia, Clips.OneAudio, Clips.TwoAudio);
				main.Click("AddFiles_Click");

				Assert.Equal(new[] { Clips.TwoAudio, Clips.OneAudio }, Rows(main));
				// The clips last 2 and 3 seconds, shown as hh:mm:ss.
				Assert.Equal("00:00:02", List(main).Items[0].SubItems[1].Text);
				Assert.Equal("00:00:03", List(main).Items[1].SubItems[1].Text);
				ConversionItem first = (ConversionItem)List(main).Items[0].Tag;
				Assert.Equal("Clip Title", ((ConversionInfo)first.Info).TagTitle);
				Assert.Equal(2, ((TrackSet)first.TrackSet).Tracks.Count);
				// The last file added is expected to be left selected.
				Assert.True(List(main).Items[1].Selected);
				Assert.True(main.Get<Button>("convertButton").Enabled);
			}
		}

		[Fact]
		public void DroppedFilesAreAddedWhenTheFilterHoldsTheirExtension()
		{
			using (MainDriver main = new MainDriver())
			{
				string text = Path.Combine(Clips.Folder, "notes.txt");
				File.WriteAllText(text, "notes");
				DataObject data = new DataObject(DataFormats.FileDrop, new[] { Clips.OneAudio, text });
				// notes.txt is dropped with a clip; only the clip is expected, as .txt is not in
				// the filter.
				main.Call("Main_DragDrop", main.Form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));

				Assert.Equal(new[] { Clips.OneAudio }, Rows(main));
			}
		}

		[Fact]
		public void RemoveDeletesTheSelectedRowsAndSelectsTheNext()
		{
			using (MainDriver main = WithFiles(Clips.TwoAudio, Clips.OneAudio, Clips.Tone))
			{
				// Rows 0 and 1 go, so the tone moves to row 0, gets the selection and cannot move
				// up.
				Select(main, 0, 1);
				main.Click("RemoveFiles_Click");

				Assert.Equal(new[] { Clips.Tone }, Rows(main));
				Assert.True(List(main).Items[0].Selected);
				Assert.False(main.Get<Button>("moveUpButton").Enabled);
			}
		}

		[Fact]
		public void ClearEmptiesTheListAndDisablesConvert()
		{
			using (MainDriver main = WithFiles(Clips.TwoAudio, Clips.OneAudio))
			{
				main.Click("ClearList_Click");

				Assert.Empty(Rows(main));
				Assert.False(main.Get<Button>("convertButton").Enabled);
				Assert.False(main.Get<Button>("removeButton").Enabled);
			}
		}

		[Fact]
		public void MoveUpAndDownReorderTheSelectedRows()
		{
			using (MainDriver main = WithFiles(Clips.TwoAudio, Clips.OneAudio, Clips.Tone))
			{
				Select(main, 2);
				// The tone moves from row 2 to row 1; the Tag check shows the item data moves with
				// the row.
				main.Click("btnMoveUp_Click");
				Assert.Equal(new[] { Clips.TwoAudio, Clips.Tone, Clips.OneAudio }, Rows(main));
				Assert.Equal(Clips.Tone, ((ConversionItem)List(main).Items[1].Tag).FileName);

				Select(main, 0);
				// TwoAudio, now at row 0, goes down one and the selection follows it to row 1.
				main.Click("btnMoveDown_Click");
				Assert.Equal(new[] { Clips.Tone, Clips.TwoAudio, Clips.OneAudio }, Rows(main));
				Assert.True(List(main).Items[1].Selected);
			}
		}

		[Fact]
		public void LoadListReplacesTheListUpToTheFirstEmptyLine()
		{
			string listFile = Path.Combine(Clips.Folder, "list.txt");
			// The empty third line ends the list, so TwoAudio after it is not loaded and the row
			// added before is replaced.
			File.WriteAllLines(listFile, new[] { Clips.OneAudio, Clips.Tone, "", Clips.TwoAudio });
			using (MainDriver main = WithFiles(Clips.TwoAudio))
			{
				MainDriver.AnswerDialog(main.Get<OpenFileDialog>("loadListDialog"), listFile);
				main.Click("LoadList_Click");

				Assert.Equal(new[] { Clips.OneAudio, Clips.Tone }, Rows(main));
				Assert.True(main.Get<Button>("convertButton").Enabled);
			}
		}

		[Fact]
		public void SaveListWritesTheChosenFile()
		{
			string listFile = Path.Combine(Clips.Folder, "saved.txt");
			// Deleting first makes the exists check prove this run wrote the file; File.Delete
			// does nothing for a missing file.
			File.Delete(listFile);
			using (MainDriver main = WithFiles(Clips.TwoAudio))
			{
				MainDriver.AnswerDialog(main.Get<SaveFileDialog>("saveListDialog"), listFile);
				main.Click("SaveList_Click");

				Assert.True(File.Exists(listFile));
			}
		}

		[Fact]
		public void PlayOpensTheSelectedFileAndASecondClickStopsAnAudioFile()
		{
			using (MainDriver main = WithFiles(Clips.TwoAudio, Clips.Tone))
			{
				AudioFilePlayer player = main.Get<AudioFilePlayer>("audioPlayer");
				ToolStripMenuItem play = main.Get<ToolStripMenuItem>("playMenuItem");
				Select(main, 1);
				// The tone row is selected; the first click opens it in the player and turns the
				// menu text to Stop, the second closes it.
				main.Click("m_miListenFile_Click");
				Assert.True(player.IsOpen);
				Assert.Equal(Clips.Tone, player.FileName);
				Assert.Equal("Stop", play.Text);

				main.Click("m_miListenFile_Click");
				Assert.False(player.IsOpen);
				Assert.Equal("Play", play.Text);
			}
		}

		[Fact]
		public void AudioTrackMenuListsTheTracksAndStoresTheChosenOne()
		{
			using (MainDriver main = WithFiles(Clips.OneAudio, Clips.TwoAudio))
			{
				Select(main, 1);
				// Opening the context menu builds one entry per track of the selected item; entry
				// 0 is checked because a new item selects track 0.
				main.Call("fileContextMenu_Opening", main.Form, new System.ComponentModel.CancelEventArgs());
				ToolStripMenuItem tracks = main.Get<ToolStripMenuItem>("audioTrackMenuItem");
				Assert.Equal(2, tracks.DropDownItems.Count);
				Assert.True(((ToolStripMenuItem)tracks.DropDownItems[0]).Checked);

				// Clicking the second entry stores index 1 as the first selected track.
				tracks.DropDownItems[1].PerformClick();

				ConversionInfo info = (ConversionInfo)((ConversionItem)List(main).Items[1].Tag).Info;
				Assert.Equal(1, info.SelectedAudioTrackIds[0]);
			}
		}
	}
}
