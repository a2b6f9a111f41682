/*
 * Part of the main window that applies visual themes, loads the user's preset file, keeps the
 * toolbar buttons in step with the file list, switches the UI culture and starts or cancels
 * conversion through the converter from GetConverter(). Theme and culture changes call
 * layoutAdjuster, which only reshapes the layout once it is initialized. Most changes end with an
 * appExtender.DoAction notification, so an extender sees the new state. BeforeSetCulture and
 * AfterSetCulture are meant to be called as a pair around a culture change: one suspends layout
 * and hides the base form controls, the other shows them and resumes layout.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using DVDVideoSoft.Utils;
using DVDVideoSoft.Resources;
using DVDVideoSoft.Controls;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// When adjustBackground is true, the layout is adjusted before the labels change and
        /// repainted after. Both labels share one visibility.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        private void UpdateThemeControls( bool adjustBackground )
        {
            if ( adjustBackground )
                layoutAdjuster.Adjust( themeLoader.IsBorderless, adjustBackground );

            string labelsVisibility = null;
            if ( themeLoader.Loaded )
                labelsVisibility = themeLoader.GetProperty( "ShowLabels" );

            // Labels stay visible when no theme is loaded or the theme has no ShowLabels value.
            // They are hidden only when FormattingFunctions.IsFalseValue accepts the value.
            presetLabel.Visible = string.IsNullOrEmpty( labelsVisibility ) || !FormattingFunctions.IsFalseValue( labelsVisibility );
            outputFolderLabel.Visible = presetLabel.Visible;

            if ( adjustBackground )
                layoutAdjuster.Repaint();
        }

        /// <summary>
        /// Does nothing until a theme is loaded. Borders are set before the layout adjustment and
        /// the base call, and UpdateThemeControls(true) then adjusts the layout again and repaints
        /// it.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        public override void SetTheme( bool createBackgrounds )
        {
            if ( !themeLoader.Loaded )
                return;

            fileList.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
            outputFolderTextBox.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;

            if ( layoutAdjuster.Initialized )
                layoutAdjuster.Adjust( themeLoader.IsBorderless, true );

            base.SetTheme( createBackgrounds );
            UpdateThemeControls( true );
        }

        #region Protected Stuff

        /// <summary>
        /// Never returns false: an unusable converter throws ModuleMissingException, so callers get
        /// true or an exception.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        protected override bool CheckForPrerequisites() {
            bool prereqsSatisfied = GetConverter().IsUsable;
            if ( !prereqsSatisfied )
                throw new ModuleMissingException( "Required media module is missing." );
            return prereqsSatisfied;
        }

        /// <summary>
        /// Loads presets from the user's roaming copy and seeds that copy from the application
        /// folder the first time. If loading fails, the broken file is renamed aside and the method
        /// calls itself once. Each call starts with a new, empty PresetCollection.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        protected override bool LoadPresets()
        {
            presetCollection = new PresetCollection();

            string resourcePath = GetProfileXmlFileName();
            string presetsFilePath = appRoamingDir + @"\" + resourcePath;
            string presetsResourcePath = propman[ Defs.PN.AppPath.ToString() ] + resourcePath;

            // An existing roaming copy is never overwritten, so the user's own changes to it are
            // kept.
            if ( !File.Exists( presetsFilePath ) )
            {
                try
                {
                    File.Copy( presetsResourcePath, presetsFilePath );
                }
                catch
                {
                    if ( Log.IsErrorEnabled )
                        Log.Error( "Can not copy presets from " + presetsResourcePath + " to " + presetsFilePath + "!" );

                    // A failed copy leaves presetCollection as a new, empty collection.
                    return false;
                }
            }

            try
            {
                presetCollection.Load( presetsFilePath );
            }
            catch ( Exception )
            {
                // presetsRecoveryTried stops endless recursion. Because it is not reset here, only
                // the first load failure triggers a rename and retry, and later failures return
                // false.
                if ( !presetsRecoveryTried )
                {
                    presetsRecoveryTried = true;

                    // For a file named presets.xml, this builds presets.deprecated.xml in the same
                    // folder. AppendIndexToFileName then makes the name unique.
                    string deprecationPath = Path.GetDirectoryName( presetsFilePath ) + @"\" + Path.GetFileNameWithoutExtension( presetsFilePath ) + ".deprecated" + Path.GetExtension( presetsFilePath );
                    deprecationPath = FileUtils.AppendIndexToFileName( deprecationPath );

                    // The roaming file is gone after the move, so the recursive call copies the
                    // bundled file again before it loads.
                    File.Move( presetsFilePath, deprecationPath );

                    // chain re-loading in case there are still errors like access permission...
                    return LoadPresets();
                }

                return false;
            }

            return true;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void UpdateButtonsState()
        {
            removeButton.Enabled = fileList.SelectedIndices.Count > 0;

            // With the DummyExtender, the edit-tags button follows the remove button. Any other
            // extender decides the state itself through the CheckButtonsState action.
            if ( appExtender is DummyExtender )
            {
                editTagsButton.Enabled = removeButton.Enabled;
            }
            else
            {
                if ( Log.IsTraceEnabled )
                    Log.Trace( "Update preset list at least one time..." );

                appExtender.DoAction( Defs.ACT.CheckButtonsState.ToString(), null, null, null );
            }

            convertButton.Enabled = fileList.Items.Count > 0;

            // With 3 items and index 2 selected, move-down is disabled because the last item is
            // selected, and move-up stays enabled. With indices 0 and 1 selected, only move-up is
            // disabled.
            moveDownButton.Enabled = fileList.SelectedIndices.Count != 0 && fileList.Items.Count > 1;
            foreach ( int index in fileList.SelectedIndices )
            {
                if ( index == fileList.Items.Count - 1 )
                    moveDownButton.Enabled = false;
            }

            moveUpButton.Enabled = fileList.SelectedIndices.Count != 0 && fileList.Items.Count > 1;
            foreach ( int index in fileList.SelectedIndices )
            {
                if ( index == 0 )
                    moveUpButton.Enabled = false;
            }
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private string GetOutputFolder()
        {
            // Falls back to the personal profile folder when no settings exist or the saved folder
            // is empty.
            if ( appSettings == null || string.IsNullOrEmpty( appSettings.GetString( LastOutputFolder_PN ) ) )
                return appPersonalProfileDir;

            // A trailing backslash is added only when outputFolderTextBox has text.
            return appSettings.GetString( LastOutputFolder_PN ) + ( outputFolderTextBox.Text == "" ? "" : @"\" );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void SetCultureTo( string culture )
        {
            if ( Log.IsTraceEnabled )
                Log.Trace( "Using culture: " + culture );

            // Applies the culture to all localized parts and then stores it, so the choice is
            // kept.
            locMgr.ApplyCultureForAll( culture );
            locMgr.WriteCurrentCulture();

            if ( Log.IsTraceEnabled )
                Log.Trace( "Notify on Culture Changed." );

            appExtender.DoAction( Defs.ACT.OnCultureChanged.ToString(), this, null, null );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public override void SetCulture( string culture )
        {
            if ( Log.IsTraceEnabled )
                Log.Trace( "Set culture: " + culture );

            Text = GetAppTitleWithVersion();

            // A preset list with exactly one category named "All" puts the layout into
            // single-category mode.
            if ( layoutAdjuster.Initialized )
                layoutAdjuster.SingleCategory = presetCollection.Categories.Count == 1 && presetCollection.Categories[0] == "All";

            GetProgressForm().SetCaptionBase( Application.ProductName, true );

            // The handler is detached while the category combo is repopulated, so filling it does
            // not run cmbFormatList_SelectedIndexChanged. It is reattached afterwards.
            categoryComboBox.SelectedIndexChanged -= new EventHandler( cmbFormatList_SelectedIndexChanged );
            PresetCategoryCombo_Init();
            categoryComboBox.SelectedIndexChanged += new EventHandler( cmbFormatList_SelectedIndexChanged );

            if ( layoutAdjuster.Initialized )
                layoutAdjuster.Rebuild( themeLoader.IsBorderless );

            if ( Log.IsTraceEnabled )
                Log.Trace( "Notify on Culture Changed." );

            appExtender.DoAction( Defs.ACT.OnCultureChanged.ToString(), this, null, null );

            // Runs the selection handler again so that selection-dependent controls show the new
            // culture. This is skipped when the list is empty.
            if ( fileList.Items.Count > 0 )
                fileList_SelectedIndexChanged( fileList, new EventArgs() );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void SetTheme( string themeFile )
        {
            if ( Log.IsTraceEnabled )
                Log.Trace( "Using theme: " + themeFile );

            // The theme must be loaded before SetTheme(true), because that overload returns early
            // when nothing is loaded.
            themeLoader.Load( themeFile );

            SetTheme( true );

            if ( Log.IsTraceEnabled )
                Log.Trace( "Notify On AppTheme Changed." );

            // The extender gets themeLoader itself, so it can read the new theme's properties.
            appExtender.DoAction( Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void checkUpdatesButton_Click( object sender, EventArgs e )
        {
            CheckForUpdates( false );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void CancelProcessing()
        {
            // The converter is cancelled before extenders are told, so they see a cancelled state.
            GetConverter().Cancel();

            if ( Log.IsTraceEnabled )
                Log.Trace( "MediaTool cancelled." );

            appExtender.DoAction( Defs.ACT.OnProcessingCancelled.ToString(), this, null, null );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        private void PerformConversion( IList<ConversionItem> items )
        {
            if ( Log.IsDebugEnabled )
                Log.Debug( "Preparing to start conversion..." );

            // extraAudio is true when the selected preset's extension is the MP3 extension from
            // AudioFormat.
            bool extraAudio = SelectedPreset.Extension.ToLower() == AudioFormat.GetFormatExt( AudioFormat.ID.MP3 );

            bool iTunesPlaylistEnabled = false;

            try
            {
                // A failure while checking for iTunes or reading the option counts as disabled,
                // and so does a failure while reading the property below.
                iTunesPlaylistEnabled = IsiTunesInstalled() && ( appOptions.GetInt( OptionsForm.SaveiTunesPlaylist_PN ) == 1 );
            }
            catch { }

            bool allowiTunesSettings = false;
            try
            {
                allowiTunesSettings = FormattingFunctions.IsTrueValue( propman[ iTunesPlaylistEnabled_PN ] );
            }
            catch { }

            iTunesPlaylistEnabled = iTunesPlaylistEnabled && allowiTunesSettings;

            // A playlist is requested only when iTunes is installed, the option equals 1, the
            // iTunesPlaylistEnabled_PN property is true, and the output is MP3 or .m4v. A .mp4
            // preset therefore turns it off even when everything else is set.
            iTunesPlaylistEnabled = iTunesPlaylistEnabled && ( extraAudio || SelectedPreset.Extension.ToLower() == ".m4v" );

            conversionProgressForm = GetProgressForm();
            // Both progress values are set to 1 before the converter starts.
            conversionProgressForm.SetProgress( 1 );
            conversionProgressForm.SetTotalProgress( 1 );

            // The preset is captured once, so the logged preset and the one passed to Convert are
            // the same object.
            Preset currentPreset = SelectedPreset;

            if ( Log.IsInfoEnabled )
                Log.Info( string.Format( "Prepare to start conversion using the following preset '{0} ({1})'",
                    currentPreset.Name, currentPreset.Description ) );

            GetConverter().Convert( items, currentPreset, iTunesPlaylistEnabled );

            if ( Log.IsDebugEnabled )
                Log.Debug( "Conversion completed!" );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public override void BeforeSetCulture()
        {
            // Layout stays suspended and the base form controls stay hidden until AfterSetCulture
            // runs.
            SuspendLayout();

            foreach ( Control c in GetAllBaseFormControls() )
                c.Visible = false;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public override void AfterSetCulture()
        {
            // Reverses BeforeSetCulture: shows the same base form controls and then resumes
            // layout.
            foreach ( Control c in GetAllBaseFormControls() )
                c.Visible = true;

            ResumeLayout();
        }

        #endregion
    }
}
