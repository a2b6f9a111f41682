using DVDVideoSoft.AppFx;
using DVDVideoSoft.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Builds all controls; layout suspended until every resource and handler is applied.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Main));
			folderBrowserDialog = new FolderBrowserDialog();
			addFilesDialog = new OpenFileDialog();
			fileContextMenu = new ContextMenuStrip(components);
			menuItem1 = new ToolStripMenuItem();
			separator1 = new ToolStripSeparator();
			menuItem2 = new ToolStripMenuItem();
			menuItem3 = new ToolStripMenuItem();
			menuItem4 = new ToolStripMenuItem();
			separator2 = new ToolStripSeparator();
			menuItem5 = new ToolStripMenuItem();
			separator3 = new ToolStripSeparator();
			menuItem6 = new ToolStripMenuItem();
			menuItem7 = new ToolStripMenuItem();
			separator4 = new ToolStripSeparator();
			menuItem8 = new ToolStripMenuItem();
			separator5 = new ToolStripSeparator();
			menuItem9 = new ToolStripMenuItem();
			menuItem10 = new ToolStripMenuItem();
			menuItem11 = new ToolStripMenuItem();
			saveFileDialog = new SaveFileDialog();
			openFileDialog = new OpenFileDialog();
			timer1 = new Timer(components);
			toolTip = new ToolTip(components);
			button1 = new Button();
			button2 = new Button();
			button3 = new Button();
			button4 = new Button();
			button5 = new Button();
			timer2 = new Timer(components);
			label1 = new Label();
			comboBox1 = new ComboBox();
			label2 = new Label();
			label3 = new Label();
			button6 = new Button();
			button7 = new Button();
			button8 = new Button();
			button9 = new Button();
			textBox1 = new TextBox();
			button10 = new Button();
			button11 = new Button();
			label4 = new Label();
			presetCombo = new DoubleCombo();
			fileListView = new SkinListView();
			columnHeader1 = new ColumnHeader();
			columnHeader2 = new ColumnHeader();
			fileContextMenu.SuspendLayout();
			SuspendLayout();

			addFilesDialog.Multiselect = true;

			fileContextMenu.Items.AddRange(new ToolStripItem[]
			{
				menuItem1,
				separator1,
				menuItem2,
				menuItem3,
				menuItem4,
				separator2,
				menuItem5,
				separator3,
				menuItem6,
				menuItem7,
				separator4,
				menuItem8,
				separator5,
				menuItem9,
				menuItem10,
				menuItem11
			});
			fileContextMenu.Name = StringTable.Get(4478);
			resources.ApplyResources(fileContextMenu, StringTable.Get(4514));
			fileContextMenu.Opening += new CancelEventHandler(fileContextMenu_Opening);

			menuItem1.Name = StringTable.Get(4550);
			resources.ApplyResources(menuItem1, StringTable.Get(4586));
			menuItem1.Click += new EventHandler(AddFiles_Click);

			separator1.Name = StringTable.Get(4622);
			resources.ApplyResources(separator1, StringTable.Get(4664));

			menuItem2.Name = StringTable.Get(4706);
			resources.ApplyResources(menuItem2, StringTable.Get(4744));
			menuItem2.Click += new EventHandler(m_miListenFile_Click);

			menuItem3.Name = StringTable.Get(4782);
			resources.ApplyResources(menuItem3, StringTable.Get(4814));
			menuItem3.Click += new EventHandler(RemoveFiles_Click);

			menuItem4.Name = StringTable.Get(4846);
			resources.ApplyResources(menuItem4, StringTable.Get(4884));
			menuItem4.Click += new EventHandler(ClearList_Click);

			separator2.Name = StringTable.Get(4922);
			resources.ApplyResources(separator2, StringTable.Get(4964));

			menuItem5.Name = StringTable.Get(5006);
			resources.ApplyResources(menuItem5, StringTable.Get(5034));
			menuItem5.Click += new EventHandler(bntConvert_Click);

			separator3.Name = StringTable.Get(5062);
			resources.ApplyResources(separator3, StringTable.Get(5104));

			menuItem6.Name = StringTable.Get(5146);
			resources.ApplyResources(menuItem6, StringTable.Get(5182));
			menuItem6.Click += new EventHandler(SaveList_Click);

			menuItem7.Name = StringTable.Get(5218);
			resources.ApplyResources(menuItem7, StringTable.Get(5272));
			menuItem7.Click += new EventHandler(LoadList_Click);

			separator4.Name = StringTable.Get(5326);
			resources.ApplyResources(separator4, StringTable.Get(5368));

			menuItem8.Name = StringTable.Get(5410);
			resources.ApplyResources(menuItem8, StringTable.Get(5456));
			menuItem8.Click += new EventHandler(m_miRegisterApp_Click);

			separator5.Name = StringTable.Get(5502);
			resources.ApplyResources(separator5, StringTable.Get(5578));

			menuItem9.Name = StringTable.Get(5654);
			resources.ApplyResources(menuItem9, StringTable.Get(5698));

			menuItem10.Name = StringTable.Get(5742);
			resources.ApplyResources(menuItem10, StringTable.Get(5806));
			menuItem10.Click += new EventHandler(OnClick_miNewTask);

			menuItem11.Name = StringTable.Get(5870);
			resources.ApplyResources(menuItem11, StringTable.Get(5934));
			menuItem11.Click += new EventHandler(cmdConvert_Click);

			saveFileDialog.DefaultExt = StringTable.Get(5998);
			resources.ApplyResources(saveFileDialog, StringTable.Get(6010));

			resources.ApplyResources(openFileDialog, StringTable.Get(6050));

			timer1.Tick += new EventHandler(Main_Timeout);

			resources.ApplyResources(button1, StringTable.Get(6090));
			button1.Name = StringTable.Get(6130);
			toolTip.SetToolTip(button1, resources.GetString(StringTable.Get(6170)));
			button1.UseVisualStyleBackColor = true;
			button1.Click += new EventHandler(Cmb_preset_list_selected_index_changed);

			resources.ApplyResources(button2, StringTable.Get(6226));
			button2.Name = StringTable.Get(6254);
			toolTip.SetToolTip(button2, resources.GetString(StringTable.Get(6282)));
			button2.UseVisualStyleBackColor = true;
			button2.Click += new EventHandler(OptionsForm_Click);

			resources.ApplyResources(button3, StringTable.Get(6326));
			button3.Name = StringTable.Get(6358);
			toolTip.SetToolTip(button3, resources.GetString(StringTable.Get(6390)));
			button3.UseVisualStyleBackColor = true;
			button3.Click += new EventHandler(ShowExtensionDialog_Click);

			resources.ApplyResources(button4, StringTable.Get(6438));
			button4.Name = StringTable.Get(6466);
			toolTip.SetToolTip(button4, resources.GetString(StringTable.Get(6494)));
			button4.UseVisualStyleBackColor = true;
			button4.Click += new EventHandler(btnMoveUp_Click);

			resources.ApplyResources(button5, StringTable.Get(6538));
			button5.Name = StringTable.Get(6566);
			toolTip.SetToolTip(button5, resources.GetString(StringTable.Get(6594)));
			button5.UseVisualStyleBackColor = true;
			button5.Click += new EventHandler(btnMoveDown_Click);

			timer2.Tick += new EventHandler(OnTimer_m_tmrRefreshControlsState);

			label1.ForeColor = Color.DimGray;
			resources.ApplyResources(label1, StringTable.Get(6638));
			label1.Name = StringTable.Get(6668);

			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBox1, StringTable.Get(6698));
			comboBox1.FormattingEnabled = true;
			comboBox1.Name = StringTable.Get(6728);
			comboBox1.Tag = "";
			comboBox1.SelectedIndexChanged += new EventHandler(cmbFormatList_SelectedIndexChanged);

			resources.ApplyResources(label2, StringTable.Get(6758));
			label2.ForeColor = Color.Gray;
			label2.Name = StringTable.Get(6788);

			label3.ForeColor = Color.DimGray;
			resources.ApplyResources(label3, StringTable.Get(6818));
			label3.Name = StringTable.Get(6848);

			resources.ApplyResources(button6, StringTable.Get(6878));
			button6.Name = StringTable.Get(6908);
			button6.UseVisualStyleBackColor = true;
			button6.Click += new EventHandler(cmdBrowseUserDir_Click);

			resources.ApplyResources(button7, StringTable.Get(6938));
			button7.Name = StringTable.Get(6966);
			button7.UseVisualStyleBackColor = true;
			button7.Click += new EventHandler(RemoveFiles_Click);

			button8.ForeColor = Color.Black;
			resources.ApplyResources(button8, StringTable.Get(6994));
			button8.Name = StringTable.Get(7026);
			button8.UseVisualStyleBackColor = true;
			button8.Click += new EventHandler(AddFiles_Click);

			resources.ApplyResources(button9, StringTable.Get(7058));
			button9.Name = StringTable.Get(7088);
			button9.UseVisualStyleBackColor = true;
			button9.Click += new EventHandler(cmdOpenOutputDir_Click);

			textBox1.ForeColor = SystemColors.GrayText;
			resources.ApplyResources(textBox1, StringTable.Get(7118));
			textBox1.Name = StringTable.Get(7154);
			textBox1.KeyDown += new KeyEventHandler(OutputFolderTextBox_KeyDown);
			textBox1.Leave += new EventHandler(OutputFolderTextBox_Leave);

			resources.ApplyResources(button10, StringTable.Get(7190));
			button10.Name = StringTable.Get(7214);
			button10.UseVisualStyleBackColor = true;
			button10.Click += new EventHandler(bntConvert_Click);

			resources.ApplyResources(button11, StringTable.Get(7238));
			button11.Name = StringTable.Get(7274);
			button11.UseVisualStyleBackColor = true;
			button11.Click += new EventHandler(cmdConvert_Click);

			resources.ApplyResources(label4, StringTable.Get(7310));
			label4.ForeColor = Color.Gray;
			label4.Name = StringTable.Get(7336);

			presetCombo.DrawMode = DrawMode.OwnerDrawVariable;
			presetCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			presetCombo.DynamicItemHeight = true;
			resources.ApplyResources(presetCombo, StringTable.Get(7362));
			presetCombo.FormattingEnabled = true;
			presetCombo.Line1Font = new Font(StringTable.Get(7388), 8.1f);
			presetCombo.Line2Font = new Font(StringTable.Get(7404), 7.9f);
			presetCombo.MaximumSize = new Size(560, 0);
			presetCombo.Name = StringTable.Get(7420);
			presetCombo.PreciseHeight = 30;

			fileListView.AllowDrop = true;
			fileListView.Columns.AddRange(new ColumnHeader[]
			{
				columnHeader1,
				columnHeader2
			});
			fileListView.ContextMenuStrip = fileContextMenu;
			fileListView.DrawBackgroundImage = true;
			fileListView.FullRowSelect = true;
			fileListView.HeaderStyle = ColumnHeaderStyle.None;
			fileListView.HideSelection = false;
			resources.ApplyResources(fileListView, StringTable.Get(7446));
			fileListView.Name = StringTable.Get(7470);
			fileListView.UseCompatibleStateImageBehavior = false;
			fileListView.View = View.Details;
			fileListView.SelectedIndexChanged += new EventHandler(fileListView_SelectedIndexChanged);
			fileListView.DragDrop += new DragEventHandler(Main_DragDrop);
			fileListView.DragEnter += new DragEventHandler(Main_DragOver);
			fileListView.MouseDoubleClick += new MouseEventHandler(m_miListenFile_Click);

			resources.ApplyResources(columnHeader1, StringTable.Get(7494));

			AutoScaleMode = AutoScaleMode.None;
			resources.ApplyResources(this, StringTable.Get(7524));
			Controls.Add(label1);
			Controls.Add(button1);
			Controls.Add(presetCombo);
			Controls.Add(button2);
			Controls.Add(button3);
			Controls.Add(comboBox1);
			Controls.Add(label2);
			Controls.Add(label3);
			Controls.Add(button6);
			Controls.Add(fileListView);
			Controls.Add(button7);
			Controls.Add(button8);
			Controls.Add(button9);
			Controls.Add(textBox1);
			Controls.Add(button10);
			Controls.Add(button4);
			Controls.Add(button5);
			Controls.Add(button11);
			Controls.Add(label4);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Name = StringTable.Get(7538);
			Load += new EventHandler(Main_Load);
			Closing += new CancelEventHandler(Main_Closing);
			Shown += new EventHandler(OnShown_m_lvFormat);
			fileContextMenu.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
