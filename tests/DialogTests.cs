/*
 * Drives Main's dialogs by queuing Answer before clicking the handler that opens them, then checks
 * what reaches the registry key, the roaming Presets.xml and Main's controls. Answer's timer looks
 * for the first open form of the given type, fills it and presses a named button, which lets the
 * modal dialog close and the click return. The options test starts Main a second time without
 * cleaning to check that the choices survive a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.PresetEditor.Core;
using DVDVideoSoft.Utils;
using Microsoft.Win32;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Presets.xml in the roaming folder that MainDriver deletes before a clean start, so its
		/// content comes from the current test.
		/// </summary>
		private static readonly string RoamingPresets = Path.Combine(MainDriver.Roaming, "Presets.xml");

		/// <summary>
		/// OpenSubKey gives null for a missing key; MainDriver creates the key before Main starts,
		/// so the reads below have a key to use.
		/// </summary>
		private static RegistryKey Settings() { return Registry.CurrentUser.OpenSubKey(@"Software\FreeVideoToApp"); }

		/// <summary>Acts on the next dialog of this type that opens, then presses one of its buttons.</summary>
		private static void Answer<T>(string button, Action<T> fill = null) where T : Form
		{
			MainDriver.WhenShown(() => Application.OpenForms.OfType<T>().FirstOrDefault(), form =>
			{
				if (fill != null)
					fill((T)form);
				MainDriver.Find<Button>(form, button).PerformClick();
			});
		}

		[Fact]
		public void EditPresetsRenamesTheSelectedPresetAndCancelChangesNothing()
		{
			using (MainDriver main = new MainDriver())
			{
				Answer<PresetEditorForm>("okButton", form => MainDriver.Find<TextBox>(form, "nameBox").Text = "MP4 small");
				main.Click("EditPresets_Click");

				Assert.Equal("MP4 small", main.Get<DoubleCombo>("presetComboBox").SelectedItem.ToString());
				string saved = File.ReadAllText(RoamingPresets);
				Assert.Contains("Name=\"MP4 small\"", saved);

				// Cancel after an edit must leave the file byte for byte, and the selection, as
				// the OK step left them.
				Answer<PresetEditorForm>("cancelButton", form => MainDriver.Find<TextBox>(form, "nameBox").Text = "Other");
				main.Click("EditPresets_Click");
				Assert.Equal(saved, File.ReadAllText(RoamingPresets));
				Assert.Equal("MP4 small", main.Get<DoubleCombo>("presetComboBox").SelectedItem.ToString());
			}
		}

		[Fact]
		public void OptionsApplyThemeAndCultureAndAreKeptAfterARestart()
		{
			using (MainDriver main = new MainDriver())
			{
				// Cancel must not store the shutdown choice.
				Answer<OptionsForm>("cancelButton", form => MainDriver.Find<CheckBox>(form, "shutdownCheck").Checked = true);
				main.Click("OptionsForm_Click");
				Assert.Null(Settings().GetValue("ConvertShutdown"));

				StandIn.Requests.Clear();
				Answer<OptionsForm>("okButton", form =>
				{
					MainDriver.Find<Button>(form, "updatesButton").PerformClick();
					MainDriver.Find<ComboBox>(form, "themeCombo").SelectedItem = "Dark";
					MainDriver.Find<ComboBox>(form, "cultureCombo").SelectedItem = "de-DE";
					MainDriver.Find<CheckBox>(form, "shutdownCheck").Checked = true;
				});
				main.Click("OptionsForm_Click");

				// Single also checks that the updates button made exactly one request, an update
				// check.
				Assert.StartsWith("check for updates http://127.0.0.1:8080/update?version=", StandIn.Requests.Single());
				Assert.False(main.Get<Label>("presetLabel").Visible);
				Assert.Equal("de-DE", Settings().GetValue("CurrentCulture"));
			}
			// false keeps the registry key and roaming folder, so this Main must load the theme,
			// culture and shutdown choice saved above.
			using (MainDriver main = new MainDriver(false))
			{
				Assert.False(main.Get<Label>("presetLabel").Visible);
				Assert.Equal("de-DE", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
				// Get converts the stored value to int, so 1 is found whether the key holds the
				// number or the text "1".
				Assert.Equal(1, main.Get<PropsProvider>("appOptions").Get(OptionsForm.ConvertShutdown_PN, 0));
			}
		}

		[Fact]
		public void EditTagsWritesTheTagsIntoTheSelectedFilesItems()
		{
			using (MainDriver main = new MainDriver())
			{
				main.Form.AddFileToList(Clips.OneAudio);
				main.Form.AddFileToList(Clips.Tone);
				// Only row 0 is selected, so row 1, the tone, must keep its null title.
				main.Get<ListView>("fileList").Items[0].Selected = true;
				// titleBox is the name TagsForm builds from "Title".
				Answer<TagsForm>("okButton", form => MainDriver.Find<TextBox>(form, "titleBox").Text = "New title");
				main.Click("EditTags_Click");

				ListView list = main.Get<ListView>("fileList");
				Assert.Equal("New title", ((ConversionInfo)((ConversionItem)list.Items[0].Tag).Info).TagTitle);
				Assert.Null(((ConversionInfo)((ConversionItem)list.Items[1].Tag).Info).TagTitle);
			}
		}

		[Fact]
		public void NameFormatIsStoredAndUsedForTheNextOutputName()
		{
			using (MainDriver main = new MainDriver())
			{
				main.Form.AddFileToList(Clips.OneAudio);
				Answer<NameFormatForm>("okButton", form => MainDriver.Find<TextBox>(form, "patternBox").Text = "<name>-<ext>");
				main.Click("ShowExtensionDialog_Click");

				Assert.Equal("<name>-<ext>", Settings().GetValue("NameFormat"));
				// With <name>-<ext>, one_audio.mp4 gives one_audio-mp4, and .mp4 is then appended
				// as the output extension.
				ConversionItem item = ((System.Collections.Generic.IList<ConversionItem>)main.Call("CreateOutputFileNameList", false))[0];
				Assert.EndsWith("one_audio-mp4.mp4", item.OutFileName);
			}
		}
	}
}
