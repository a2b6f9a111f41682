using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.Resources;
using DVDVideoSoft.Utils;
using DVDVideoSoft.VideoUtils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Designer fields

		private IContainer components;
		private FolderBrowserDialog folderBrowserDialog;
		private OpenFileDialog addFilesDialog;
		private ContextMenuStrip fileContextMenu;
		private ToolStripMenuItem addFilesMenuItem, playMenuItem, removeMenuItem, clearListMenuItem, editTagsMenuItem, saveListMenuItem;
		private ToolStripMenuItem loadListMenuItem, productPageMenuItem, audioTrackMenuItem, newTaskMenuItem, convertMenuItem;
		private ToolStripSeparator separator1, separator2, separator3, separator4, separator5;
		private SaveFileDialog saveListDialog;
		private OpenFileDialog loadListDialog;
		private Timer closeTimer, refreshStateTimer;
		private ToolTip toolTip;
		private Button editPresetsButton, optionsButton, nameFormatButton, moveUpButton, moveDownButton, browseButton, removeButton, addFilesButton, openOutputFolderButton, editTagsButton, convertButton;
		private Label presetLabel, categoryLabel, outputFolderLabel, hintLabel;
		private ComboBox categoryComboBox;
		private TextBox outputFolderTextBox;
		private DoubleCombo presetComboBox;
		private SkinListView fileList;
		private ColumnHeader fileColumn, durationColumn;

		#endregion

		#region Fields

		private static readonly string iTunesPlaylistEnabled_PN, LastOutputFolder_PN, LastPresetIndex_PN, LastCategoryIndex_PN;

		private IAVConverter H1fvlXgUhL;
		private string FvIvEAKE2N;
		private FormProgress WG9vof18ca, pTQvwgbDMF;
		private DVDVideoSoft.AVConverter.MediaTagsWriter Qi5vXiyFxM;
		private IPresetEditor LiTvYKvXh5;
		private OptionsForm vnBvCfSPuG;
		private TagsForm M9SvPsyTOi;
		private NameFormatForm ROjvZri7YH;
		private PropsProvider n, Zhqvjl8dre, HjLvxx3qG1, v8Hv8NUkeH;
		private ToolTip UJYvLXnZwR;
		private IAppExtender DYyvgmYnok;
		private PresetCollection BAwvNlKPrH;
		private ResourceManager wObv2RlWB4, loc;
		private IList<ConversionItem> p;
		private int r, q, A9VvQBwVpR;
		private bool s, TalvVi6sU6, showOfferScreen, nqavrbnP18;
		private bool? q8WvKsc9aW;
		private AudioFilePlayer audioPlayer = new AudioFilePlayer();
		private Timer NMob2K7oFt = new Timer();
		private MainLayoutAdjuster tT8veWOK07;

		#endregion
	}
}
