/*
 * Tests rules that must hold after a restart or on bad input: recovery from an unreadable presets
 * file, kept selections, indexed output names, refusal of a relative output folder, and closing
 * when ffmpeg is missing. Several tests dispose one MainDriver and then open a second with false,
 * so the second one sees what the first left in MainDriver.Roaming or the registry. Private
 * handlers are reached by name with Call and Click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;
using Microsoft.Win32;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class RulesTests
	{
		[Fact]
		public void UnreadablePresetsAreMovedAsideAndFreshOnesLoaded()
		{
			// An empty first session runs before the presets file is overwritten, so the broken
			// file is what the second session finds.
			using (new MainDriver())
			{
			}
			// "<Presets" is cut-off XML that cannot be parsed.
			File.WriteAllText(Path.Combine(MainDriver.Roaming, "Presets.xml"), "<Presets");
			using (MainDriver main = new MainDriver(false))
			{
				// The unreadable file is expected under a " (1)" name with its content unchanged.
				Assert.Equal("<Presets", File.ReadAllText(Path.Combine(MainDriver.Roaming, "Presets.deprecated (1).xml")));
				Assert.Equal(3, main.Get<ComboBox>("categoryComboBox").Items.Count);
			}
		}

		[Fact]
		public void ChosenCategoryAndPresetAreKeptAfterARestart()
		{
			using (MainDriver main = new MainDriver())
			{
				main.Get<ComboBox>("categoryComboBox").SelectedItem = "Audio";
				// Index 1 in the Audio category is expected to come back as "MP3 128 kbps" after
				// the restart.
				main.Get<DoubleCombo>("presetComboBox").SelectedIndex = 1;
			}
			using (MainDriver main = new MainDriver(false))
			{
				Assert.Equal("Audio", main.Get<ComboBox>("categoryComboBox").SelectedItem);
				Assert.Equal("MP3 128 kbps", main.Get<DoubleCombo>("presetComboBox").SelectedItem.ToString());
			}
		}

		[Fact]
		public void OutputNamesGetAnIndexForNamesEarlierInTheBatch()
		{
			string other = Path.Combine(Clips.Folder, "other");
			Directory.CreateDirectory(other);
			// The copy has the same file name in another folder, so both inputs produce the same
			// output name; overwrite lets the test run again.
			File.Copy(Clips.OneAudio, Path.Combine(other, "one_audio.mp4"), true);
			using (MainDriver main = new MainDriver("LastOutputFolder", Path.Combine(Clips.Folder, "names")))
			{
				main.Form.AddFileToList(Clips.OneAudio);
				main.Form.AddFileToList(Path.Combine(other, "one_audio.mp4"));

				IList<ConversionItem> items = (IList<ConversionItem>)main.Call("CreateOutputFileNameList", false);
				// Backslashes are turned into slashes so Path.GetFileName can split the path on
				// Unix; the second name gets " (1)" because the first item already used it.
				Assert.Equal(new[] { "one_audio.mp4", "one_audio (1).mp4" }, items.Select(i => Path.GetFileName(i.OutFileName.Replace('\\', '/'))));
			}
		}

		[Fact]
		public void ARelativeOutputFolderIsRefusedAndTheStoredOneKept()
		{
			string stored = Path.Combine(Clips.Folder, "stored");
			using (MainDriver main = new MainDriver("LastOutputFolder", stored))
			{
				TextBox folder = main.Get<TextBox>("outputFolderTextBox");
				folder.Text = "relative/folder";
				// A KeyDown for an ordinary key comes before Leave, as typing would, and then the
				// focus-leave handler checks the text.
				main.Call("OutputFolderTextBox_KeyDown", folder, new KeyEventArgs(Keys.A));
				main.Click("OutputFolderTextBox_Leave");

				Assert.Equal(stored, folder.Text);
				// The registry value must still hold the stored folder, not the refused relative
				// one.
				Assert.Equal(stored, Registry.CurrentUser.OpenSubKey(@"Software\FreeVideoToApp").GetValue("LastOutputFolder"));
			}
		}

		[Fact]
		public void WithoutFfmpegTheProgramSaysSoAndCloses()
		{
			string path = Environment.GetEnvironmentVariable("PATH");
			// PATH points to a missing folder so ffmpeg cannot be found; finally restores it.
			Environment.SetEnvironmentVariable("PATH", "/nonexistent");
			try
			{
				string message = null;
				// Registered before the driver starts because the message box appears during
				// start-up; the callback records the box's title and closes it so start-up can
				// continue.
				MainDriver.WhenShown(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"), form =>
				{
					message = form.Text;
					form.Close();
				});
				using (MainDriver main = new MainDriver())
				{
					Assert.False(main.Form.Visible);
				}
				// A non-null title proves the message box was shown.
				Assert.NotNull(message);
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}
	}
}
