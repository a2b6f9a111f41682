// Stand-in for the maker's options dialog (DVDVideoSoft.AppFx.OptionsForm).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AppFx
{
	/// <summary>Lays out the stand-in dialogs: labelled controls in rows of 28 pixels, OK and Cancel below them.</summary>
	internal static class DialogLayout
	{
		public static Button Setup(Form form, string caption, int width, int rows)
		{
			form.Text = caption;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
			form.ClientSize = new Size(width, rows * 28 + 54);
			Button ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
			ok.SetBounds(width - 172, rows * 28 + 18, 75, 25);
			cancel.SetBounds(width - 87, rows * 28 + 18, 75, 25);
			form.Controls.AddRange(new Control[] { ok, cancel });
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			return ok;
		}

		public static T AddRow<T>(Form form, int row, string name, string label, T control) where T : Control
		{
			form.Controls.Add(new Label { Name = name + "Label", Text = label, Location = new Point(12, row * 28 + 15), AutoSize = true });
			control.Name = name;
			control.SetBounds(115, row * 28 + 12, form.ClientSize.Width - 127, 21);
			form.Controls.Add(control);
			return control;
		}

		public static TextBox AddBox(Form form, int row, string name, string label)
		{
			return AddRow(form, row, name, label, new TextBox());
		}

		public static ComboBox AddCombo(Form form, int row, string name, string label, bool editable)
		{
			return AddRow(form, row, name, label, new ComboBox { DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList });
		}

		/// <summary>Fills a combo with the items, adds the current value when it is missing and selects it.</summary>
		public static void Fill(ComboBox combo, IEnumerable<string> items, string current)
		{
			combo.Items.Clear();
			foreach (string item in items ?? new string[0])
				combo.Items.Add(item ?? "");
			if (!string.IsNullOrEmpty(current) && !combo.Items.Contains(current))
				combo.Items.Add(current);
			combo.SelectedIndex = combo.Items.IndexOf(current ?? "");
			if (combo.DropDownStyle == ComboBoxStyle.DropDown)
				combo.Text = current ?? "";
		}
	}

	public class OptionsForm : LocalizableForm
	{
		public static readonly string ConvertShutdown_PN = "ConvertShutdown";
		public static readonly string SaveiTunesPlaylist_PN = "SaveiTunesPlaylist";
		public static readonly string ITunesInstalled_PN = "ITunesInstalled";

		private static readonly string[] cultures = { "en-US", "de-DE", "fr-FR", "ru-RU" };
		private readonly ComboBox cultureCombo, themeCombo;
		private readonly CheckBox shutdownCheck = new CheckBox { Name = "shutdownCheck", Text = "Shut down the computer after conversion" };
		private readonly CheckBox itunesCheck = new CheckBox { Name = "itunesCheck", Text = "Save iTunes playlist" };
		private readonly Label versionLabel = new Label { Name = "versionLabel", AutoSize = true };
		private readonly Button updatesButton = new Button { Name = "updatesButton", Text = "Check for updates" };

		public OptionsForm(Form owner)
		{
			Owner = owner;
			DialogLayout.Setup(this, "Options", 360, 5);
			cultureCombo = DialogLayout.AddCombo(this, 0, "cultureCombo", "Language:", false);
			themeCombo = DialogLayout.AddCombo(this, 1, "themeCombo", "Theme:", false);
			shutdownCheck.SetBounds(12, 68, 336, 21);
			itunesCheck.SetBounds(12, 96, 336, 21);
			versionLabel.Location = new Point(12, 131);
			updatesButton.SetBounds(218, 124, 130, 25);
			Controls.AddRange(new Control[] { shutdownCheck, itunesCheck, versionLabel, updatesButton });
			updatesButton.Click += delegate
			{
				if (CheckUpdatesClicked != null)
					CheckUpdatesClicked(this, EventArgs.Empty);
			};
		}

		public event VoidStringDelegate CultureChanged;
		public event VoidStringDelegate AppThemeChanged;
		public event EventHandler<EventArgs> CheckUpdatesClicked;

		public DialogResult ShowModal(PropsProvider options)
		{
			string culture = options.GetString(Defs.PN.CurrentCulture.ToString());
			string theme = options.GetString(Defs.PN.CurrentTheme.ToString());
			DialogLayout.Fill(cultureCombo, cultures, culture);
			DialogLayout.Fill(themeCombo, options[Defs.PN.AvailableThemes.ToString()] as string[], theme);
			shutdownCheck.Checked = options.Get(ConvertShutdown_PN, 0) == 1;
			itunesCheck.Checked = options.Get(SaveiTunesPlaylist_PN, 0) == 1;
			itunesCheck.Enabled = options.Get(ITunesInstalled_PN, false);
			versionLabel.Text = "Version " + options.GetString(Defs.PN.VersionStr.ToString());
			if (ShowDialog(Owner) != DialogResult.OK)
				return DialogResult.Cancel;

			string newCulture = cultureCombo.SelectedItem as string ?? culture;
			string newTheme = themeCombo.SelectedItem as string ?? theme;
			options.Set(Defs.PN.CurrentCulture.ToString(), newCulture);
			options.Set(Defs.PN.CurrentTheme.ToString(), newTheme);
			options.Set(ConvertShutdown_PN, shutdownCheck.Checked ? 1 : 0);
			options.Set(SaveiTunesPlaylist_PN, itunesCheck.Checked ? 1 : 0);
			if (newCulture != culture && CultureChanged != null)
				CultureChanged(newCulture);
			if (newTheme != theme && AppThemeChanged != null)
				AppThemeChanged(newTheme);
			return DialogResult.OK;
		}
	}
}
