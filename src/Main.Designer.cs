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
			addFilesMenuItem = new ToolStripMenuItem();
			separator1 = new ToolStripSeparator();
			playMenuItem = new ToolStripMenuItem();
			removeMenuItem = new ToolStripMenuItem();
			clearListMenuItem = new ToolStripMenuItem();
			separator2 = new ToolStripSeparator();
			editTagsMenuItem = new ToolStripMenuItem();
			separator3 = new ToolStripSeparator();
			saveListMenuItem = new ToolStripMenuItem();
			loadListMenuItem = new ToolStripMenuItem();
			separator4 = new ToolStripSeparator();
			productPageMenuItem = new ToolStripMenuItem();
			separator5 = new ToolStripSeparator();
			audioTrackMenuItem = new ToolStripMenuItem();
			newTaskMenuItem = new ToolStripMenuItem();
			convertMenuItem = new ToolStripMenuItem();
			saveListDialog = new SaveFileDialog();
			loadListDialog = new OpenFileDialog();
			closeTimer = new Timer(components);
			toolTip = new ToolTip(components);
			editPresetsButton = new Button();
			optionsButton = new Button();
			nameFormatButton = new Button();
			moveUpButton = new Button();
			moveDownButton = new Button();
			refreshStateTimer = new Timer(components);
			presetLabel = new Label();
			categoryComboBox = new ComboBox();
			categoryLabel = new Label();
			outputFolderLabel = new Label();
			browseButton = new Button();
			removeButton = new Button();
			addFilesButton = new Button();
			openOutputFolderButton = new Button();
			outputFolderTextBox = new TextBox();
			editTagsButton = new Button();
			convertButton = new Button();
			hintLabel = new Label();
			presetComboBox = new DoubleCombo();
			fileList = new SkinListView();
			fileColumn = new ColumnHeader();
			durationColumn = new ColumnHeader();
			fileContextMenu.SuspendLayout();
			SuspendLayout();

			addFilesDialog.Multiselect = true;

			fileContextMenu.Items.AddRange(new ToolStripItem[]
			{
				addFilesMenuItem,
				separator1,
				playMenuItem,
				removeMenuItem,
				clearListMenuItem,
				separator2,
				editTagsMenuItem,
				separator3,
				saveListMenuItem,
				loadListMenuItem,
				separator4,
				productPageMenuItem,
				separator5,
				audioTrackMenuItem,
				newTaskMenuItem,
				convertMenuItem
			});
			fileContextMenu.Name = StringTable.Get(4478);
			resources.ApplyResources(fileContextMenu, StringTable.Get(4514));
			fileContextMenu.Opening += new CancelEventHandler(fileContextMenu_Opening);

			addFilesMenuItem.Name = StringTable.Get(4550);
			resources.ApplyResources(addFilesMenuItem, StringTable.Get(4586));
			addFilesMenuItem.Click += new EventHandler(AddFiles_Click);

			separator1.Name = StringTable.Get(4622);
			resources.ApplyResources(separator1, StringTable.Get(4664));

			playMenuItem.Name = StringTable.Get(4706);
			resources.ApplyResources(playMenuItem, StringTable.Get(4744));
			playMenuItem.Click += new EventHandler(m_miListenFile_Click);

			removeMenuItem.Name = StringTable.Get(4782);
			resources.ApplyResources(removeMenuItem, StringTable.Get(4814));
			removeMenuItem.Click += new EventHandler(RemoveFiles_Click);

			clearListMenuItem.Name = StringTable.Get(4846);
			resources.ApplyResources(clearListMenuItem, StringTable.Get(4884));
			clearListMenuItem.Click += new EventHandler(ClearList_Click);

			separator2.Name = StringTable.Get(4922);
			resources.ApplyResources(separator2, StringTable.Get(4964));

			editTagsMenuItem.Name = StringTable.Get(5006);
			resources.ApplyResources(editTagsMenuItem, StringTable.Get(5034));
			editTagsMenuItem.Click += new EventHandler(EditTags_Click);

			separator3.Name = StringTable.Get(5062);
			resources.ApplyResources(separator3, StringTable.Get(5104));

			saveListMenuItem.Name = StringTable.Get(5146);
			resources.ApplyResources(saveListMenuItem, StringTable.Get(5182));
			saveListMenuItem.Click += new EventHandler(SaveList_Click);

			loadListMenuItem.Name = StringTable.Get(5218);
			resources.ApplyResources(loadListMenuItem, StringTable.Get(5272));
			loadListMenuItem.Click += new EventHandler(LoadList_Click);

			separator4.Name = StringTable.Get(5326);
			resources.ApplyResources(separator4, StringTable.Get(5368));

			productPageMenuItem.Name = StringTable.Get(5410);
			resources.ApplyResources(productPageMenuItem, StringTable.Get(5456));
			productPageMenuItem.Click += new EventHandler(m_miRegisterApp_Click);

			separator5.Name = StringTable.Get(5502);
			resources.ApplyResources(separator5, StringTable.Get(5578));

			audioTrackMenuItem.Name = StringTable.Get(5654);
			resources.ApplyResources(audioTrackMenuItem, StringTable.Get(5698));

			newTaskMenuItem.Name = StringTable.Get(5742);
			resources.ApplyResources(newTaskMenuItem, StringTable.Get(5806));
			newTaskMenuItem.Click += new EventHandler(OnClick_miNewTask);

			convertMenuItem.Name = StringTable.Get(5870);
			resources.ApplyResources(convertMenuItem, StringTable.Get(5934));
			convertMenuItem.Click += new EventHandler(cmdConvert_Click);

			saveListDialog.DefaultExt = StringTable.Get(5998);
			resources.ApplyResources(saveListDialog, StringTable.Get(6010));

			resources.ApplyResources(loadListDialog, StringTable.Get(6050));

			closeTimer.Tick += new EventHandler(Main_Timeout);

			resources.ApplyResources(editPresetsButton, StringTable.Get(6090));
			editPresetsButton.Name = StringTable.Get(6130);
			toolTip.SetToolTip(editPresetsButton, resources.GetString(StringTable.Get(6170)));
			editPresetsButton.UseVisualStyleBackColor = true;
			editPresetsButton.Click += new EventHandler(EditPresets_Click);

			resources.ApplyResources(optionsButton, StringTable.Get(6226));
			optionsButton.Name = StringTable.Get(6254);
			toolTip.SetToolTip(optionsButton, resources.GetString(StringTable.Get(6282)));
			optionsButton.UseVisualStyleBackColor = true;
			optionsButton.Click += new EventHandler(OptionsForm_Click);

			resources.ApplyResources(nameFormatButton, StringTable.Get(6326));
			nameFormatButton.Name = StringTable.Get(6358);
			toolTip.SetToolTip(nameFormatButton, resources.GetString(StringTable.Get(6390)));
			nameFormatButton.UseVisualStyleBackColor = true;
			nameFormatButton.Click += new EventHandler(ShowExtensionDialog_Click);

			resources.ApplyResources(moveUpButton, StringTable.Get(6438));
			moveUpButton.Name = StringTable.Get(6466);
			toolTip.SetToolTip(moveUpButton, resources.GetString(StringTable.Get(6494)));
			moveUpButton.UseVisualStyleBackColor = true;
			moveUpButton.Click += new EventHandler(btnMoveUp_Click);

			resources.ApplyResources(moveDownButton, StringTable.Get(6538));
			moveDownButton.Name = StringTable.Get(6566);
			toolTip.SetToolTip(moveDownButton, resources.GetString(StringTable.Get(6594)));
			moveDownButton.UseVisualStyleBackColor = true;
			moveDownButton.Click += new EventHandler(btnMoveDown_Click);

			refreshStateTimer.Tick += new EventHandler(refreshStateTimer_Tick);

			presetLabel.ForeColor = Color.DimGray;
			resources.ApplyResources(presetLabel, StringTable.Get(6638));
			presetLabel.Name = StringTable.Get(6668);

			categoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(categoryComboBox, StringTable.Get(6698));
			categoryComboBox.FormattingEnabled = true;
			categoryComboBox.Name = StringTable.Get(6728);
			categoryComboBox.Tag = "";
			categoryComboBox.SelectedIndexChanged += new EventHandler(cmbFormatList_SelectedIndexChanged);

			resources.ApplyResources(categoryLabel, StringTable.Get(6758));
			categoryLabel.ForeColor = Color.Gray;
			categoryLabel.Name = StringTable.Get(6788);

			outputFolderLabel.ForeColor = Color.DimGray;
			resources.ApplyResources(outputFolderLabel, StringTable.Get(6818));
			outputFolderLabel.Name = StringTable.Get(6848);

			resources.ApplyResources(browseButton, StringTable.Get(6878));
			browseButton.Name = StringTable.Get(6908);
			browseButton.UseVisualStyleBackColor = true;
			browseButton.Click += new EventHandler(cmdBrowseUserDir_Click);

			resources.ApplyResources(removeButton, StringTable.Get(6938));
			removeButton.Name = StringTable.Get(6966);
			removeButton.UseVisualStyleBackColor = true;
			removeButton.Click += new EventHandler(RemoveFiles_Click);

			addFilesButton.ForeColor = Color.Black;
			resources.ApplyResources(addFilesButton, StringTable.Get(6994));
			addFilesButton.Name = StringTable.Get(7026);
			addFilesButton.UseVisualStyleBackColor = true;
			addFilesButton.Click += new EventHandler(AddFiles_Click);

			resources.ApplyResources(openOutputFolderButton, StringTable.Get(7058));
			openOutputFolderButton.Name = StringTable.Get(7088);
			openOutputFolderButton.UseVisualStyleBackColor = true;
			openOutputFolderButton.Click += new EventHandler(cmdOpenOutputDir_Click);

			outputFolderTextBox.ForeColor = SystemColors.GrayText;
			resources.ApplyResources(outputFolderTextBox, StringTable.Get(7118));
			outputFolderTextBox.Name = StringTable.Get(7154);
			outputFolderTextBox.KeyDown += new KeyEventHandler(OutputFolderTextBox_KeyDown);
			outputFolderTextBox.Leave += new EventHandler(OutputFolderTextBox_Leave);

			resources.ApplyResources(editTagsButton, StringTable.Get(7190));
			editTagsButton.Name = StringTable.Get(7214);
			editTagsButton.UseVisualStyleBackColor = true;
			editTagsButton.Click += new EventHandler(EditTags_Click);

			resources.ApplyResources(convertButton, StringTable.Get(7238));
			convertButton.Name = StringTable.Get(7274);
			convertButton.UseVisualStyleBackColor = true;
			convertButton.Click += new EventHandler(cmdConvert_Click);

			resources.ApplyResources(hintLabel, StringTable.Get(7310));
			hintLabel.ForeColor = Color.Gray;
			hintLabel.Name = StringTable.Get(7336);

			presetComboBox.DrawMode = DrawMode.OwnerDrawVariable;
			presetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			presetComboBox.DynamicItemHeight = true;
			resources.ApplyResources(presetComboBox, StringTable.Get(7362));
			presetComboBox.FormattingEnabled = true;
			presetComboBox.Line1Font = new Font(StringTable.Get(7388), 8.1f);
			presetComboBox.Line2Font = new Font(StringTable.Get(7404), 7.9f);
			presetComboBox.MaximumSize = new Size(560, 0);
			presetComboBox.Name = StringTable.Get(7420);
			presetComboBox.PreciseHeight = 30;

			fileList.AllowDrop = true;
			fileList.Columns.AddRange(new ColumnHeader[]
			{
				fileColumn,
				durationColumn
			});
			fileList.ContextMenuStrip = fileContextMenu;
			fileList.DrawBackgroundImage = true;
			fileList.FullRowSelect = true;
			fileList.HeaderStyle = ColumnHeaderStyle.None;
			fileList.HideSelection = false;
			resources.ApplyResources(fileList, StringTable.Get(7446));
			fileList.Name = StringTable.Get(7470);
			fileList.UseCompatibleStateImageBehavior = false;
			fileList.View = View.Details;
			fileList.SelectedIndexChanged += new EventHandler(fileList_SelectedIndexChanged);
			fileList.DragDrop += new DragEventHandler(Main_DragDrop);
			fileList.DragEnter += new DragEventHandler(Main_DragOver);
			fileList.MouseDoubleClick += new MouseEventHandler(m_miListenFile_Click);

			resources.ApplyResources(fileColumn, StringTable.Get(7494));

			AutoScaleMode = AutoScaleMode.None;
			resources.ApplyResources(this, StringTable.Get(7524));
			Controls.Add(presetLabel);
			Controls.Add(editPresetsButton);
			Controls.Add(presetComboBox);
			Controls.Add(optionsButton);
			Controls.Add(nameFormatButton);
			Controls.Add(categoryComboBox);
			Controls.Add(categoryLabel);
			Controls.Add(outputFolderLabel);
			Controls.Add(browseButton);
			Controls.Add(fileList);
			Controls.Add(removeButton);
			Controls.Add(addFilesButton);
			Controls.Add(openOutputFolderButton);
			Controls.Add(outputFolderTextBox);
			Controls.Add(editTagsButton);
			Controls.Add(moveUpButton);
			Controls.Add(moveDownButton);
			Controls.Add(convertButton);
			Controls.Add(hintLabel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Name = StringTable.Get(7538);
			Load += new EventHandler(Main_Load);
			Closing += new CancelEventHandler(Main_Closing);
			Shown += new EventHandler(Main_Shown);
			fileContextMenu.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
