// Stand-in for the maker's preset editor (DVDVideoSoft.PresetEditor), loaded through the PresetEditor property.
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.PresetEditor
{
	public interface IPresetEditor : ILocalizable
	{
		Icon Icon { get; set; }
		string FormatList_PN { get; }
		string CodecList_PN { get; }
		string AppExtender_PN { get; }
		string VideoExtensioList_PN { get; }
		void Init(PresetCollection presets);
		PresetCollection GetPresetCollection();
		bool ShowModal(IWin32Window owner, PropsProvider props, Preset preset, out Preset result);
	}
}

namespace DVDVideoSoft.PresetEditor.Core
{
	public class PresetEditorForm : LocalizableForm, IPresetEditor
	{
		private PresetCollection presets;
		private readonly TextBox nameBox, descriptionBox, extensionBox, widthBox, heightBox, videoBitrateBox, audioBitrateBox;
		private readonly ComboBox categoryCombo, formatCombo, videoCodecCombo, audioCodecCombo;

		public PresetEditorForm()
		{
			DialogLayout.Setup(this, "Preset", 380, 11);
			nameBox = DialogLayout.AddBox(this, 0, "nameBox", "Name:");
			descriptionBox = DialogLayout.AddBox(this, 1, "descriptionBox", "Description:");
			categoryCombo = DialogLayout.AddCombo(this, 2, "categoryCombo", "Category:", true);
			extensionBox = DialogLayout.AddBox(this, 3, "extensionBox", "Extension:");
			formatCombo = DialogLayout.AddCombo(this, 4, "formatCombo", "Format:", false);
			videoCodecCombo = DialogLayout.AddCombo(this, 5, "videoCodecCombo", "Video codec:", false);
			audioCodecCombo = DialogLayout.AddCombo(this, 6, "audioCodecCombo", "Audio codec:", false);
			widthBox = DialogLayout.AddBox(this, 7, "widthBox", "Video width:");
			heightBox = DialogLayout.AddBox(this, 8, "heightBox", "Video height:");
			videoBitrateBox = DialogLayout.AddBox(this, 9, "videoBitrateBox", "Video kbps:");
			audioBitrateBox = DialogLayout.AddBox(this, 10, "audioBitrateBox", "Audio kbps:");
		}

		public string FormatList_PN { get { return "FormatList"; } }
		public string CodecList_PN { get { return "CodecList"; } }
		public string AppExtender_PN { get { return "AppExtender"; } }
		public string VideoExtensioList_PN { get { return "VideoExtensionList"; } }

		public void Init(PresetCollection presets) { this.presets = presets; }

		public PresetCollection GetPresetCollection() { return presets; }

		/// <summary>Edits a copy of the preset; on OK updates the preset in the collection, or adds the copy when it is not there.</summary>
		public bool ShowModal(IWin32Window owner, PropsProvider props, Preset preset, out Preset result)
		{
			result = null;
			if (presets == null)
				presets = new PresetCollection();
			preset = preset ?? new Preset();
			string[] codecs = props[CodecList_PN] as string[] ?? new string[0];
			nameBox.Text = preset.Name ?? "";
			descriptionBox.Text = preset.Description ?? "";
			DialogLayout.Fill(categoryCombo, presets.Categories, preset.Category ?? presets.DefaultCategory);
			extensionBox.Text = preset.Extension ?? "";
			DialogLayout.Fill(formatCombo, props[FormatList_PN] as string[], preset.Format);
			DialogLayout.Fill(videoCodecCombo, new[] { "" }, preset.VideoCodec);
			foreach (string codec in codecs)
				if (!videoCodecCombo.Items.Contains(codec))
					videoCodecCombo.Items.Add(codec);
			DialogLayout.Fill(audioCodecCombo, codecs, preset.AudioCodec);
			widthBox.Text = preset.VideoWidth.ToString();
			heightBox.Text = preset.VideoHeight.ToString();
			videoBitrateBox.Text = preset.VideoBitrate.ToString();
			audioBitrateBox.Text = preset.AudioBitrate.ToString();
			if (ShowDialog(owner) != DialogResult.OK)
				return false;

			bool present = presets.Presets.Contains(preset);
			string oldCategory = preset.Category;
			result = present ? preset : new Preset();
			result.Name = nameBox.Text.Trim();
			result.Description = descriptionBox.Text.Trim();
			result.Category = categoryCombo.Text.Trim();
			result.Extension = extensionBox.Text.Trim();
			result.Format = formatCombo.SelectedItem as string;
			result.VideoCodec = videoCodecCombo.SelectedItem as string == "" ? null : videoCodecCombo.SelectedItem as string;
			result.AudioCodec = audioCodecCombo.SelectedItem as string;
			result.VideoWidth = Number(widthBox);
			result.VideoHeight = Number(heightBox);
			result.VideoBitrate = Number(videoBitrateBox);
			result.AudioBitrate = Number(audioBitrateBox);
			if (!present)
				presets.Add(result);
			else if (!presets.Categories.Contains(result.Category))
				presets.Categories.Add(result.Category);
			if (present && oldCategory != result.Category && !presets.Presets.Any(p => p.Category == oldCategory))
				presets.Categories.Remove(oldCategory);
			return true;
		}

		/// <summary>The box's whole number, 0 when it holds none.</summary>
		private static int Number(TextBox box)
		{
			int value;
			return int.TryParse(box.Text.Trim(), out value) ? value : 0;
		}
	}
}
