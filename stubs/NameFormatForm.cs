// Stand-in for the maker's output name format dialog (DVDVideoSoft.DialogForms.NameFormatForm).
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;

namespace DVDVideoSoft.DialogForms
{
	/// <summary>The output name pattern, kept as the NameFormat value of the program's registry key.</summary>
	public class NameFormatForm : LocalizableForm
	{
		private const string NameFormat_PN = "NameFormat", DefaultPattern = "<name>";
		private readonly AppRegistry registry;
		private readonly TextBox patternBox;
		private readonly Label exampleLabel = new Label { Name = "exampleLabel", AutoSize = true, Location = new Point(115, 71) };
		private string pattern;

		public NameFormatForm(string caption, string regKey, bool extended)
		{
			registry = new AppRegistry(regKey);
			pattern = registry.GetValue(NameFormat_PN);
			if (string.IsNullOrEmpty(pattern))
				pattern = DefaultPattern;
			Button ok = DialogLayout.Setup(this, caption, 460, 3);
			patternBox = DialogLayout.AddBox(this, 0, "patternBox", "Name pattern:");
			Controls.Add(new Label { Name = "hintLabel", AutoSize = true, Location = new Point(115, 43), Text = "<name> file name, <ext> source extension, <date> today" });
			Controls.Add(new Label { Name = "exampleCaption", AutoSize = true, Location = new Point(12, 71), Text = "Example:" });
			Controls.Add(exampleLabel);
			patternBox.TextChanged += delegate { ShowExample(); };
			ok.Click += delegate
			{
				pattern = string.IsNullOrEmpty(patternBox.Text.Trim()) ? DefaultPattern : patternBox.Text.Trim();
				registry.SetValueSafe(NameFormat_PN, pattern);
			};
		}

		public string Extension { get; set; }

		public string MakeName(string fileName, bool addExtension)
		{
			return Format(pattern, fileName) + (addExtension ? Extension : "");
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				patternBox.Text = pattern;
				ShowExample();
			}
			base.OnVisibleChanged(e);
		}

		private void ShowExample()
		{
			exampleLabel.Text = Format(patternBox.Text, "My video.avi") + Extension;
		}

		private static string Format(string pattern, string fileName)
		{
			return pattern.Replace("<name>", Path.GetFileNameWithoutExtension(fileName))
				.Replace("<date>", DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
				.Replace("<ext>", Path.GetExtension(fileName).TrimStart('.'));
		}
	}
}
