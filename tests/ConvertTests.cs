/*
 * Runs whole conversions through Main's Convert handler and checks what ffprobe finds in the
 * output folder, the lines the progress window shows and the requests StandIn records. Each test
 * stores its own emptied output folder as LastOutputFolder before Main starts, so converted files
 * land there. The helpers queue timer callbacks before the click, and the tests rely on the click
 * not returning until the progress window has been dealt with; those callbacks read the window and
 * press its stop button.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.AVConverter;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;
using Microsoft.Win32;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class ConvertTests
	{
		/// <summary>
		/// Deletes and recreates the folder so files from an earlier run cannot satisfy or upset
		/// the asserts.
		/// </summary>
		private static string OutputFolder(string name)
		{
			string folder = Path.Combine(Clips.Folder, name);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>Clicks Convert and waits in the progress window until the batch ends; returns its lines.</summary>
		private static List<string> Convert(MainDriver main)
		{
			// The list is filled by the timer callbacks, so the caller sees the window's text only
			// because the click handler keeps running until stop has been pressed.
			List<string> lines = new List<string>();
			MainDriver.WhenShown(() => main.Get<FormProgress>("progressForm"), form => WhenCompleted((FormProgress)form, lines));
			main.Click("cmdConvert_Click");
			return lines;
		}

		private static void WhenCompleted(FormProgress progress, List<string> lines)
		{
			// find gives null until the batch reports Completed, so this timer keeps polling every
			// 100 ms; only then are the lines copied and stop pressed, which lets the click in
			// Convert return.
			MainDriver.WhenShown(() => progress.DisplayMode == ProgressDisplayMode.Completed ? progress : null, form =>
			{
				lines.AddRange(MainDriver.Find<ListBox>(form, "lines").Items.Cast<ProcessingString>().Select(l => l.Text));
				MainDriver.Find<Button>(form, "stop").PerformClick();
			});
		}

		[Fact]
		public void ConvertMakesThePresetsFilesAndReportsTheFailedOne()
		{
			string output = OutputFolder("mp4");
			// A file already named like OneAudio's output makes the program pick "one_audio
			// (1).mp4" instead of overwriting it, as the asserts below expect.
			File.WriteAllText(Path.Combine(output, "one_audio.mp4"), "already there");
			string broken = Path.Combine(Clips.Folder, "broken.mp4");
			// broken is a valid copy while it is added, so it gets a row; it is replaced by text
			// afterwards so that only its conversion fails.
			File.Copy(Clips.OneAudio, broken, true);
			using (MainDriver main = new MainDriver("LastOutputFolder", output))
			{
				foreach (string file in new[] { Clips.TwoAudio, Clips.OneAudio, broken })
					main.Form.AddFileToList(file);
				File.WriteAllText(broken, "no longer a video");
				((ConversionInfo)((ConversionItem)main.Get<ListView>("fileList").Items[1].Tag).Info).TagTitle = "Given title";
				// Cleared so that only requests made during the conversion are checked.
				StandIn.Requests.Clear();

				List<string> lines = Convert(main);

				// Both outputs, even the one from the two-track source, are expected to hold h264
				// at 640x360 and a single aac stream.
				Assert.Equal("h264,640,360\naac", Clips.Probe(Path.Combine(output, "two_audio.mp4")));
				Assert.Equal("h264,640,360\naac", Clips.Probe(Path.Combine(output, "one_audio (1).mp4")));
				Assert.Equal("Given title", new MediaTagsWriter().Read(Path.Combine(output, "one_audio (1).mp4")).TagTitle);
				Assert.False(File.Exists(Path.Combine(output, "broken.mp4")));
				Assert.Contains(broken, lines);
				Assert.Equal("[i] Some files failed to convert.", lines.Last());
				Assert.Contains("finish sound Stopped", StandIn.Requests);
			}
		}

		[Fact]
		public void ConvertWithTheMp3PresetMakesMp3Files()
		{
			string output = OutputFolder("mp3");
			using (MainDriver main = new MainDriver("LastOutputFolder", output))
			{
				main.Form.AddFileToList(Clips.OneAudio);
				main.Get<ComboBox>("categoryComboBox").SelectedItem = "Audio";

				Assert.Equal("Done.", Convert(main).Last());
				// A second run into the same folder must not overwrite: the asserts below expect
				// "one_audio (1).mp3" next to the first file.
				Assert.Equal("Done.", Convert(main).Last());
				Assert.Equal("mp3", Clips.Probe(Path.Combine(output, "one_audio.mp3")));
				Assert.Equal("mp3", Clips.Probe(Path.Combine(output, "one_audio (1).mp3")));
			}
		}

		[Fact]
		public void StopCancelsTheBatch()
		{
			string output = OutputFolder("cancel");
			using (MainDriver main = new MainDriver("LastOutputFolder", output))
			{
				// The 60-second clip goes first so the batch is still working on it when stop is
				// pressed the moment the window shows.
				main.Form.AddFileToList(Clips.Long);
				main.Form.AddFileToList(Clips.OneAudio);
				MainDriver.WhenShown(() => main.Get<FormProgress>("progressForm"), form => MainDriver.Find<Button>(form, "stop").PerformClick());

				main.Click("cmdConvert_Click");

				Assert.False(main.Get<FormProgress>("progressForm").Visible);
				// No partial output of either file may remain after the cancel.
				Assert.Empty(Directory.GetFiles(output));
			}
		}

		[Fact]
		public void ShutdownOptionAsksForShutdownAndClosesTheProgram()
		{
			string output = OutputFolder("shutdown");
			using (MainDriver main = new MainDriver("LastOutputFolder", output, "ConvertShutdown", "1"))
			{
				main.Form.AddFileToList(Clips.Tone);
				StandIn.Requests.Clear();
				main.Click("cmdConvert_Click");
				// Waits up to 50 times 20 ms, one second, pumping messages so the form can close
				// after the shutdown request; no timer presses stop in this test.
				for (int i = 0; i < 50 && main.Form.Visible; i++)
				{
					System.Threading.Thread.Sleep(20);
					Application.DoEvents();
				}

				Assert.Contains("shutdown force=False powerOff=True", StandIn.Requests);
				Assert.False(main.Form.Visible);
			}
		}

		[Fact]
		public void OutputFolderIsBrowsedTypedStoredAndOpened()
		{
			string chosen = OutputFolder("chosen");
			string typed = Path.Combine(Clips.Folder, "typed");
			using (MainDriver main = new MainDriver())
			{
				TextBox folder = main.Get<TextBox>("outputFolderTextBox");
				MainDriver.AnswerDialog(main.Get<FolderBrowserDialog>("folderBrowserDialog"), chosen);
				main.Click("cmdBrowseUserDir_Click");
				Assert.Equal(chosen, folder.Text);

				folder.Text = typed;
				// Typing a key and then leaving the box is the path that turns the typed text into
				// the output folder: the asserts expect the folder created and stored in the
				// registry.
				main.Call("OutputFolderTextBox_KeyDown", folder, new KeyEventArgs(Keys.A));
				main.Click("OutputFolderTextBox_Leave");
				Assert.True(Directory.Exists(typed));
				Assert.Equal(typed, Registry.CurrentUser.OpenSubKey(@"Software\FreeVideoToApp").GetValue("LastOutputFolder"));

				StandIn.Requests.Clear();
				main.Click("cmdOpenOutputDir_Click");
				// The open request carries the folder with a trailing backslash appended.
				Assert.Equal(new[] { "open folder " + typed + "\\" }, StandIn.Requests.ToArray());
			}
		}
	}
}
