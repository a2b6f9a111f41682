/*
 * Checks the combos filled at start-up against Presets.xml read directly. It expects the
 * categories in file order with the first one selected, that category's preset names in file order
 * with the first one selected, and a non-empty output folder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DVDVideoSoft.Controls;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartFillsCombosFromPresetsXml()
		{
			XDocument presets = XDocument.Load("Presets.xml");
			// Distinct keeps the first occurrence of each name, so the expected categories follow
			// the order of the file.
			List<string> categories = presets.Root.Elements("Preset").Select(p => (string)p.Attribute("Category")).Distinct().ToList();
			using (MainDriver main = new MainDriver())
			{
				ComboBox categoryCombo = main.Get<ComboBox>("categoryComboBox");
				DoubleCombo presetComboBox = main.Get<DoubleCombo>("presetComboBox");
				Assert.Equal(categories, categoryCombo.Items.Cast<string>().ToList());
				Assert.Equal(0, categoryCombo.SelectedIndex);
				List<string> firstCategoryPresets = presets.Root.Elements("Preset").Where(p => (string)p.Attribute("Category") == categories[0]).Select(p => (string)p.Attribute("Name")).ToList();
				// DoubleCombo items are compared through ToString because they are held as
				// objects, not strings.
				Assert.Equal(firstCategoryPresets, presetComboBox.Items.Cast<object>().Select(i => i.ToString()).ToList());
				Assert.Equal(0, presetComboBox.SelectedIndex);
				Assert.False(string.IsNullOrEmpty(main.Get<TextBox>("outputFolderTextBox").Text));
			}
		}
	}
}
