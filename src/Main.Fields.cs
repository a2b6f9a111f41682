/*
 * Declares the main window's fields: the controls the designer code sets up, and the state that
 * the other parts of this partial class share.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.PresetEditor;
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

		/// <summary>
		/// Null until GetConverter's first call, which builds it and subscribes the event handlers.
		/// </summary>
		private IAVConverter avConverter;
		private string appFolder;
		/// <summary>
		/// progressForm is the window GetProgressForm builds and hooks to the converter's Load
		/// signal; conversionProgressForm is the window the converter event handlers update.
		/// </summary>
		private FormProgress progressForm, conversionProgressForm;
		/// <summary>
		/// Stays set even when its Init failed; GetTagsWriter then returns null rather than this
		/// instance.
		/// </summary>
		private DVDVideoSoft.AVConverter.MediaTagsWriter tagsWriter;
		/// <summary>
		/// Replaced on every GetPresetEditor call, and null when the named object is not an
		/// IPresetEditor.
		/// </summary>
		private IPresetEditor presetEditorForm;
		private OptionsForm optionsForm;
		private TagsForm tagsForm;
		private NameFormatForm nameFormatForm;
		/// <summary>
		/// presetEditorProps and tagsProps read from the application's registry key;
		/// GetPresetEditor and GetTagsForm create them.
		/// </summary>
		private PropsProvider presetEditorProps, tagsProps, appSettings, appOptions;
		private ToolTip presetEditorToolTip;
		private IAppExtender appExtender;
		private PresetCollection presetCollection;
		private ResourceManager formResources;
		/// <summary>
		/// The converter events give item positions (e.Index, e.Value) that are used as indexes
		/// into this list.
		/// </summary>
		private IList<ConversionItem> conversionItems;
		private int countdownElapsed, countdownLength, selectedItemIndex;
		private bool presetsRecoveryTried, themeInactive, showOfferScreen, hideCompletedDialog;
		private bool? playerAlive;
		/// <summary>
		/// Both are created with the form, not on demand like the dialogs.
		/// </summary>
		private AudioFilePlayer audioPlayer = new AudioFilePlayer();
		private Timer playerTimer = new Timer();
		private MainLayoutAdjuster layoutAdjuster;

		#endregion
	}
}
