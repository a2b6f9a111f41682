/*
 * Event handlers for the main window, which route user actions to the preset combos, the file
 * list, the preset editor, the options dialog and the tag and name-format forms. The category
 * combo drives the preset combo, and several handlers end by refreshing button state, either
 * through UpdateButtonsState or through the extender's CheckButtonsState action. Combo indices are
 * persisted both while running, through appSettings, and on close, through the registry.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using DVDVideoSoft.Utils;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.Controls;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		private void cmbFormatList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Refills the preset combo first, so the presets shown always belong to the newly
			// chosen category; the index is then stored so the category can be restored later.
			RefillVideoFormatPresetCombo( ( sender as ComboBox ).SelectedIndex );
			appSettings.Set( Main.LastCategoryIndex_PN , ( sender as ComboBox ).SelectedIndex );
		}

		private void cmbPresets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (Log.IsTraceEnabled)
			{
				Log.Trace( "Enabling button" );
			}
			// Button enabling is delegated to the extender's CheckButtonsState action rather than
			// done here; the three argument slots are passed as null.
			appExtender.DoAction( Defs.ACT.CheckButtonsState.ToString() , null , null , null );
		}

		private void cmbFormatList_DropDown(object sender, System.EventArgs e)
		{

		}

		private void Main_DragDrop(Object sender, DragEventArgs e)
		{
			string[] droppedFiles;
			string droppedFile;

			if( !e.Data.GetDataPresent( DataFormats.FileDrop ) )
				return;

			droppedFiles = (string[])e.Data.GetData( DataFormats.FileDrop );

			for( int i = 0 ; i < droppedFiles.Length ; i++ )
			{
				droppedFile = droppedFiles[ i ];
				// The lower-cased extension is matched as a substring of the whole open-dialog
				// filter text, so a dropped file is added only if its extension appears somewhere
				// in that filter.
				if( addFilesDialog.Filter.Contains( Path.GetExtension( droppedFile ).ToLower() ) )
				{
					AddFileToList( droppedFile );
				}
			}
			if( fileList.Items.Count > 0 )
			{
				// Scrolls to the last row after adding files so the user sees the newest one.
				fileList.EnsureVisible( fileList.Items.Count - 1 );
			}
			layoutAdjuster.UpdateListBackground();
			UpdateButtonsState();
		}

		private void Main_DragOver(Object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
		}

		private void btnMoveUp_Click(object sender, System.EventArgs e)
		{
			int from;
			ListViewItem pItem;

			fileList.BeginUpdate();
			// Only the first selected index is checked: if the topmost selection is already at row
			// 0, nothing moves.
			if( fileList.SelectedIndices.Count != 0 && fileList.SelectedIndices[0] < 1 )
			{
				fileList.EndUpdate();
				return;
			}

			IEnumerator enu = fileList.SelectedIndices.GetEnumerator();
			try
			{
				while( enu.MoveNext() )
				{
					from = (int)enu.Current;
					// Items are cloned rather than moved, because a ListViewItem already held by
					// the list cannot be assigned to a second slot.
					pItem = fileList.Items[from].Clone() as ListViewItem;
					fileList.Items[from] = fileList.Items[from - 1].Clone() as ListViewItem;
					fileList.Items[from - 1] = pItem;
					fileList.EndUpdate();
					fileList.Items[from].Selected = false;
					fileList.Items[from - 1].Focused = true;
					fileList.Items[from - 1].Selected = true;
					fileList.Items[from - 1].EnsureVisible();
				}
			}
			finally
			{
				System.IDisposable disposableEnu = enu as System.IDisposable;
				if ( disposableEnu != null ) disposableEnu.Dispose();
			}
			fileList.EndUpdate();
		}

		private void btnMoveDown_Click(object sender, System.EventArgs e)
		{
			int count;
			int itemIndex;
			ListViewItem item;

			fileList.BeginUpdate();
			count = fileList.SelectedIndices.Count;
			// Only the last selected index is checked; with 5 items and the last selection at
			// index 4, 4 > 3 and the method returns without moving anything.
			if( count != 0 && fileList.SelectedIndices[count - 1] > fileList.Items.Count - 2 )
			{
				fileList.EndUpdate();
				return;
			}

			// Walks the selection from the bottom up, so each lower item moves down before the one
			// above it takes its old place.
			for( int i = count - 1 ; i >= 0 ; i-- )
			{
				itemIndex = fileList.SelectedIndices[i];
				item = fileList.Items[itemIndex].Clone() as ListViewItem;
				fileList.Items[itemIndex] = fileList.Items[itemIndex + 1].Clone() as ListViewItem;
				fileList.Items[itemIndex + 1] = item;
				fileList.EndUpdate();
				fileList.Items[itemIndex].Selected = false;
				fileList.Items[itemIndex + 1].Focused = true;
				fileList.Items[itemIndex + 1].Selected = true;
				fileList.Items[itemIndex + 1].EnsureVisible();
			}
			fileList.EndUpdate();
		}

		private void EditPresets_Click(object sender, System.EventArgs e)
		{
			IPresetEditor presetEditor = GetPresetEditor();
			if( presetEditor == null )
			{
				return;
			}

			// Both indices are captured before the editor runs, because saving rebuilds both
			// combos and loses their selection.
			int selectedConfigFormat = categoryComboBox.SelectedIndex;
			int selectedIndex = presetComboBox.SelectedIndex;

			presetEditorProps.Set( presetEditor.FormatList_PN , GetConverter().SupportedVideoFormats );
			presetEditorProps.Set( presetEditor.CodecList_PN , GetConverter().SupportedVideoCodecs );
			if( !( appExtender is DummyExtender ) )
			{
				// The extender is added once and never replaced, and a DummyExtender is never
				// handed to the editor.
				if( !presetEditorProps.ContainsKey( presetEditor.AppExtender_PN ) )
				{
					presetEditorProps.Set( presetEditor.AppExtender_PN , appExtender );
				}
			}
			presetEditorProps.Set( presetEditor.VideoExtensioList_PN , GetConverter().VideoExtensions );
			presetEditor.Init( presetCollection );

			Preset selectedPreset;
			if( presetComboBox.SelectedItem != null )
			{
				selectedPreset = ( presetComboBox.SelectedItem as CustomListItem<CustomListItemRow> ).Object as Preset;
			}
			else
			{
				selectedPreset = new Preset();
			}

			Preset result;

			if( presetEditor.ShowModal( this , presetEditorProps , selectedPreset , out result ) )
			{
				presetCollection = presetEditor.GetPresetCollection();
				presetCollection.Save();
				RefillVideoFormatPresetCombo( categoryComboBox.SelectedIndex );

				categoryComboBox.Items.Clear();
				foreach( string category in presetCollection.Categories )
				{
					categoryComboBox.Items.Add( category );
				}

				// If categories were removed and the old index now falls past the end, selection
				// falls back to the first category.
				if( selectedConfigFormat >= categoryComboBox.Items.Count )
				{
					selectedConfigFormat = 0;
				}
				UpdateButtonsState();
				categoryComboBox.SelectedIndex = selectedConfigFormat;

				// The old preset index is kept only if it is above 0 and still in range; otherwise
				// the first preset is chosen, or -1 when the list is empty.
				if( selectedIndex < presetComboBox.Items.Count && selectedIndex > 0 )
				{
					presetComboBox.SelectedIndex = selectedIndex;
				}
				else
				{
					presetComboBox.SelectedIndex = presetComboBox.Items.Count > 0 ? 0 : -1;
				}
				presetComboBox.Refresh();
				categoryComboBox.Refresh();
			}

			// The returned preset is applied even when ShowModal returns false, as long as the
			// editor handed one back.
			if( result != null )
			{
				SelectPreset( result );
			}
		}

		private void Main_Timeout(object sender, EventArgs e)
		{
			// countdownElapsed adds up the elapsed milliseconds of each tick. With a 500 ms interval
			// and countdownLength = 3000, the call runs from the seventh tick on.
			countdownElapsed += ( sender as System.Windows.Forms.Timer ).Interval;

			if( countdownElapsed > countdownLength )
			{
				Close();
			}
		}

		private void OptionsForm_Click(object sender, EventArgs e)
		{
			string iTunesSupport;

			if (Log.IsDebugEnabled)
			{
				Log.Debug("Main.OptionsForm_Click called");
			}

			iTunesSupport = propman[iTunesPlaylistEnabled_PN];
			// The iTunes-installed check runs only when the playlist setting equals
			// csTrueRegValue; in every other case the option is forced to false.
			if (!string.IsNullOrEmpty(iTunesSupport) && iTunesSupport == csTrueRegValue)
			{
				appOptions.Set(OptionsForm.ITunesInstalled_PN,IsiTunesInstalled());
			}
			else
			{
				appOptions.Set(OptionsForm.ITunesInstalled_PN,false);
			}

			appOptions.Set(Defs.PN.AvailableThemes.ToString(),availableThemes);

			if (themeLoader != null)
			{
				appOptions.Set(Defs.PN.CurrentTheme.ToString(),themeLoader.Name);
			}
			else
			{
				appOptions.Set(Defs.PN.CurrentTheme.ToString(),"");
			}

			appOptions.Set(Defs.PN.CurrentCulture.ToString(),locMgr.CurrentCulture);
			appOptions.Set(Defs.PN.VersionStr.ToString(),versionStr);
			GetOptionsForm();

			if (Log.IsTraceEnabled)
			{
				Log.Trace("Main.OptionsForm_Click()");
			}

			// BeforeConfigurationChanged and ConfigurationChanged bracket the dialog; the second
			// fires whether or not the user pressed OK.
			this.appExtender.DoAction(Defs.ACT.BeforeConfigurationChanged.ToString(),this,this.appSettings,null);

			if (GetOptionsForm().ShowModal(appOptions) == DialogResult.OK)
			{
				// Options are written to the registry only on OK, so a cancelled dialog leaves
				// stored settings unchanged.
				appOptions.SaveTo(new RegistryPropsWriter(appRegKey));
			}

			if (Log.IsTraceEnabled)
			{
				Log.Trace("Main::OptionsForm_Click : OptionsForm closed");
			}
			this.appExtender.DoAction(Defs.ACT.ConfigurationChanged.ToString(),this,this.appSettings,null);

			if (Log.IsDebugEnabled)
			{
				Log.Debug("Main.OptionsForm_Click finished");
			}
		}

		private void ShowExtensionDialog_Click(object sender, EventArgs e)
		{
			GetNameFormatForm().Extension = PresetExtension;
			GetNameFormatForm().ShowDialog( this );
		}

		#region new layout events

		private void EditTags_Click(object sender, EventArgs e)
		{
			IList<DVDVideoSoft.Utils.ConversionItem> items;

			items = CreateOutputFileNameList(true);
			// If the tag form returns false, the output pattern is left untouched.
			if(GetTagsForm().ShowModal( this , items )==false)
				return;
			UpdateOutputFilePattern(items);
		}

		private void Main_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The registry receives whatever indices the combos hold at close, which is -1 for a
			// combo with nothing selected.
			registry.SetValueSafe(LastCategoryIndex_PN, categoryComboBox.SelectedIndex);
			registry.SetValueSafe(LastPresetIndex_PN, presetComboBox.SelectedIndex);
		}

		#endregion
	}
}
