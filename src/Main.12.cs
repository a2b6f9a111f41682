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
		private ToolStripMenuItem menuItem1, menuItem2, menuItem3, menuItem4, menuItem5, menuItem6;
		private ToolStripMenuItem menuItem7, menuItem8, menuItem9, menuItem10, menuItem11;
		private ToolStripSeparator separator1, separator2, separator3, separator4, separator5;
		private SaveFileDialog saveFileDialog;
		private OpenFileDialog openFileDialog;
		private Timer timer1, timer2;
		private ToolTip toolTip;
		private Button button1, button2, button3, button4, button5, button6, button7, button8, button9, button10, button11;
		private Label label1, label2, label3, label4;
		private ComboBox comboBox1;
		private TextBox textBox1;
		private DoubleCombo presetCombo;
		private SkinListView fileListView;
		private ColumnHeader columnHeader1, columnHeader2;

		#endregion

		#region Other names of the designer fields

		private SkinListView ARjvAtjXZs { get { return fileListView; } }
		private SkinListView m_lvFormat { get { return fileListView; } }
		private DoubleCombo e3UbqvmuFP { get { return presetCombo; } }
		private ComboBox TFvbnsnicG { get { return comboBox1; } }
		private TextBox jZuvDMAmWK { get { return textBox1; } }
		private Button sw9brPB2oi { get { return button1; } }
		private Button lRCbgTZ3y7 { get { return button2; } }
		private Button mt4bNvBXSH { get { return button4; } }
		private Button Vmublj5tfH { get { return button5; } }
		private Button PIdv5mEr29 { get { return button7; } }
		private Button pSNv6BhNWu { get { return button10; } }
		private Button N1wvp44jsL { get { return button11; } }
		private ToolStripMenuItem I0cboVZ1Uw { get { return menuItem2; } }
		private ToolStripMenuItem m_miListenFile { get { return menuItem2; } }
		private Timer y { get { return timer1; } }
		private Timer m_tmrRefreshControlsState { get { return timer2; } }
		private Label wwXvTAItDM { get { return label1; } }
		private Label BYZb0mS4Bn { get { return label2; } }
		private Label lccbKMlpnu { get { return label3; } }
		private OpenFileDialog UPZvUDAvaU { get { return addFilesDialog; } }
		private FolderBrowserDialog GCAvMRGc2U { get { return folderBrowserDialog; } }
		private SaveFileDialog NLubIohtJd { get { return saveFileDialog; } }
		private OpenFileDialog jDVbBDgXMO { get { return openFileDialog; } }
		private AudioFilePlayer m_audioFilePlayer { get { return rAWv3lYTw9; } }
		private string strListen { get { return CommonData.Play; } }
		private string strStopListen { get { return CommonData.Stop; } }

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
		private AudioFilePlayer rAWv3lYTw9 = new AudioFilePlayer();
		private Timer NMob2K7oFt = new Timer();
		private MainLayoutAdjuster tT8veWOK07;

		#endregion
	}
}
