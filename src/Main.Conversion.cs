/*
 * Lets the main form add media files to its list and start converting them to the selected preset.
 * AddFileToList opens each file with the converter and reads its duration, audio tracks and any
 * media tags. It stores them in a ConversionItem kept in the row's Tag. On Convert, extenders
 * first get a chance to take over the main action. If none does, every row's item gets a unique
 * output path under the output folder and the preset's extension. The list is held in the
 * conversionItems field while extenders are notified and the conversion and progress form run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.IO;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Resources;
using DVDVideoSoft.VideoUtils;

namespace FreeVideoToApp {
    public sealed partial class Main : DvsMain {

        /// <summary>
        /// Yields the Preset carried by the selected combo row, or null when no row is selected.
        /// </summary>
        private Preset SelectedPreset {
            get {
                if (presetComboBox.SelectedItem == null) {
                    return null;
                }

                return (presetComboBox.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
            }
        }

        /// <summary>
        /// Changes the passed item in place and returns that same instance, so CreateVideoFileItem
        /// can ignore the return value.
        /// </summary>
        private ConversionItem ConvertFileNameForPreset(ConversionItem videoFile) {
            // The output name is the source file name (without its folder) run through the name
            // format, made safe and placed under the output folder, which is joined by plain
            // concatenation, so it must already end with a separator.
            videoFile.OutFileName = GetOutputFolder() + FileUtils.MakeSafeName(GetNameFormatForm().MakeName(Path.GetFileName(videoFile.FileName), true));

            return videoFile;
        }

        /// <summary>
        /// Takes the item from the selected rows or from all rows, depending on isSelected. It then
        /// resolves name clashes twice: first against files already on disk, then against names
        /// produced earlier in this batch. For example, sources C:\a\clip.avi and C:\b\clip.avi
        /// both yield "clip". The second one finds "clip" in addedNames, so an index is appended to
        /// its name.
        /// </summary>
        private ConversionItem CreateVideoFileItem(int videoFileIdx, string exportExtension, bool isSelected,
            List<string> addedNames) {
            ConversionItem videoFile;

            if (isSelected == true) {
                videoFile = (ConversionItem)fileList.SelectedItems[videoFileIdx].Tag;
            } else {
                videoFile = (ConversionItem)fileList.Items[videoFileIdx].Tag;
            }

            ConvertFileNameForPreset(videoFile);

            if (File.Exists(videoFile.OutFileName)){
                videoFile.OutFileName = FileUtils.AppendIndexToFileName(videoFile.OutFileName);
            }

            string fileName = Path.GetFileNameWithoutExtension(videoFile.OutFileName);

            // addedNames holds names without extension, so the comparison ignores extensions.
            if (addedNames.Contains(fileName) == true) {
                // The folder is rejoined with a literal backslash rather than Path.Combine.
                videoFile.OutFileName = Path.GetDirectoryName(videoFile.OutFileName) + '\\' +
                    FileUtils.AppendIndexToFileName(fileName) + Path.GetExtension(videoFile.OutFileName);
            }

            // The comparison ignores case, so ".MP4" against ".mp4" leaves the name as it is; any
            // other extension is replaced by the preset's.
            if (Path.GetExtension(videoFile.OutFileName).ToLower() != exportExtension.ToLower()) {
                videoFile.OutFileName = Path.ChangeExtension(videoFile.OutFileName, exportExtension);
            }

            return videoFile;
        }

        /// <summary>
        /// Writes items back to the selected rows by position. The list must have at least as many
        /// entries as there are selected rows, in the selection order that
        /// CreateOutputFileNameList(true) produces.
        /// </summary>
        private void UpdateOutputFilePattern(IList<ConversionItem> items) {
            for (int i = 0; i < fileList.SelectedItems.Count; i++) {
                fileList.SelectedItems[i].Tag = items[i];
            }
        }

        /// <summary>
        /// Returns the same ConversionItem objects that the rows' Tags hold, in row order, each
        /// with OutFileName now set. Each name is added to addedNames right after its item is
        /// built, so each later item is checked against all earlier ones.
        /// </summary>
        private IList<ConversionItem> CreateOutputFileNameList(bool isSelected) {
            List<ConversionItem> items = new List<ConversionItem>();

            Preset preset = SelectedPreset;

            List<string> addedNames = new List<string>();

            if (isSelected == true) {
                for (int i = 0; i < fileList.SelectedItems.Count; i++) {
                    items.Add(CreateVideoFileItem(i, preset.Extension, isSelected, addedNames));
                    addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
                }
            } else {
                for (int i = 0; i < fileList.Items.Count; i++) {
                    items.Add(CreateVideoFileItem(i, preset.Extension, isSelected, addedNames));
                    addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
                }
            }

            return items;
        }

        #region Methods

        public void AddFileToList(string fileName) {
            double
                duration;
            ConversionInfo
                cInfo;
            string
                durationStr;
            ListViewItem
                plistItem = null;
            TrackSet
                audioTracks;
            BasicInfo
                fileTags;

            // Rows are matched by full path, ignoring case; adding the same file again throws
            // AlreadyExist before the converter is touched.
            foreach (ListViewItem lItem in fileList.Items) {
                if (string.Compare(lItem.Text, fileName, true) == 0) {
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
                }
            }

            // The converter stays open on this file until the Close call below; the duration,
            // track and audio reads all need it open.
            GetConverter().Open(fileName);

            duration = avConverter.Duration;

            cInfo = new ConversionInfo();

            // Failures reading the track index or duration are only logged, so the file is still
            // added with the ConversionInfo defaults.
            try {
                cInfo.SelectedVideoTrackId = GetConverter().FirstVideoTrackIndex;
            } catch (Exception ex) {
                if (Log.IsErrorEnabled) {
                    Log.Error("Error reading video track index;" + ex.Message);
                }
            }

            try {
                cInfo.Duration = GetConverter().Duration;
                cInfo.OriginalFrameRate = GetConverter().OriginalFrameRate;
            } catch (Exception ex) {
                if (Log.IsErrorEnabled) {
                    Log.Error("Error reading file duration;" + ex.Message);
                }
            }

            // A duration of -1 means unknown and shows a localized text instead.
            if (duration == -1) {
                durationStr = (string)formResources.GetObject("strUnknownDuration");
            } else {
                // Seconds become ticks, and the first eight characters of the TimeSpan text are
                // kept. For example, 83.5 s gives "00:01:23.5000000", shown as "00:01:23".
                TimeSpan ts = new TimeSpan((long)(duration * TimeSpan.TicksPerSecond));
                durationStr = ts.ToString().Substring(0, 8);
            }

            plistItem = fileList.Items.Add(fileName);
            plistItem.Name = fileName;

            plistItem.SubItems.Add(durationStr);

            // Keeps the name-format form's extension in step with the preset chosen now.
            GetNameFormatForm().Extension = PresetExtension;

            // The audio tracks must be read before the converter closes the file.
            audioTracks = GetConverter().GetAudioTracks() as TrackSet;

            GetConverter().Close();

            // With any audio track present, the first selected audio track id is set to track 0;
            // with none, the selection is emptied.
            if (audioTracks.Tracks.Count > 0) {
                cInfo.SelectedAudioTrackIds[0] = 0;
            } else {
                cInfo.SelectedAudioTrackIds.Clear();
            }

            fileTags = null;

            try {
                // Tags are read only when a tags writer exists and the format is taggable. The
                // writer is used through its IMediaTagsReader interface, and read errors are
                // logged without stopping the add.
                if (GetTagsWriter() != null && VideoDefs.IsTaggableFormat(fileName)) {
                    fileTags = (GetTagsWriter() as IMediaTagsReader).Read(fileName);

                    if (fileTags != null) {
                        cInfo.TagTrack = fileTags.TagTrack;
                        cInfo.TagTitle = fileTags.TagTitle;
                        cInfo.TagComment = fileTags.TagComment;
                        cInfo.TagYear = fileTags.TagYear;
                        cInfo.TagArtWork = fileTags.TagArtWork;
                        cInfo.TagAlbum = fileTags.TagAlbum;
                        cInfo.TagArtist = fileTags.TagArtist;
                        cInfo.TagGenreName = fileTags.TagGenreName;
                    }
                }
            } catch (Exception exc) {
                if (Log.IsErrorEnabled) {
                    Log.Error("Error reading media tags;" + exc.Message);
                }
            }

            // The Tag object is what CreateVideoFileItem and firstSelectedItem later read back
            // from the row.
            plistItem.Tag = new ConversionItem(
                    fileName,
                    Path.GetFileName(fileName),
                    cInfo, audioTracks
                );

            selectedItemIndex = plistItem.Index;

            if (Log.IsTraceEnabled) {
                Log.Trace("Add file : Actions.OnAddItem");
            }

            // Extenders are told about the new item only after the row and its Tag are complete.
            appExtender.DoAction(Defs.ACT.AddItem.ToString(), this, null, null);
        }

        /// <summary>
        /// playerAlive is set to false before the check, so an exception leaves false cached. Once
        /// set, the check is never run again.
        /// </summary>
        private bool ConnectPlayer {
            get {
                if (playerAlive == null) {
                    playerAlive = false;

                    try {
                        playerAlive = CheckPlayerAlive();
                    } catch { }
                }

                return (bool)playerAlive;
            }
        }

        private string PresetExtension {
            get {
                Preset preset = SelectedPreset;

                if (preset != null) {
                    return preset.Extension;
                }

                return "";
            }
        }

        /// <summary>
        /// Returns null unless exactly one row is selected, including when several are.
        /// </summary>
        private ConversionItem firstSelectedItem {
            get {
                if (fileList.SelectedItems.Count == 1) {
                    return fileList.SelectedItems[0].Tag as ConversionItem;
                }

                return null;
            }
        }

        #endregion Methods

        #region Events

        private void SelectPreset(Preset preset) {
            int
                index = 0;

            index = presetComboBox.IndexOf(preset);

            // If the preset is not in the list shown now, the matching category is switched in and
            // the preset is looked up again. Presets unknown to presetCollection are ignored.
            if (index == -1) {
                if (presetCollection.Presets.IndexOf(preset) == -1) {
                    return;
                }

                categoryComboBox.SelectedIndex = indexOfCategory(preset.Category);

                index = presetComboBox.IndexOf(preset);
            }

            presetComboBox.SelectedIndex = index;
            presetComboBox.Refresh();
        }

        /// <summary>
        /// The Tag flag marks the folder text box as set from the browse dialog.
        /// </summary>
        private void cmdBrowseUserDir_Click(object sender, EventArgs e) {
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK) {
                outputFolderTextBox.Text = folderBrowserDialog.SelectedPath;
                outputFolderTextBox.Tag = true;
                outputFolderTextBox.Focus();
            }
        }

        private void cmdOpenOutputDir_Click(object sender, EventArgs e)
        {
            string
                txtDir = GetOutputFolder();

            // Creating the folder first lets a folder that does not exist yet still be opened; an
            // existing folder is left as it is.
            Directory.CreateDirectory(txtDir);

            FileUtils.OpenDirectory(txtDir);
        }

        private void cmdConvert_Click(object sender, EventArgs e) {
            if (Log.IsTraceEnabled) {
                Log.Trace("starting conversion...");
            }

            if (Log.IsTraceEnabled) {
                Log.Trace("calling main action");
            }

            object
                actionResult;

            // Extenders get the selected preset first. Only a non-null true result counts as
            // handled and ends the click here.
            actionResult = appExtender.DoAction(Defs.ACT.OnMainAction.ToString(), this, SelectedPreset, null);

            bool handled = actionResult != null && (bool)actionResult;

            if (handled) {
                if (Log.IsInfoEnabled) {
                    Log.Info("conversion handled by main action");
                }

                return;
            }

            Directory.CreateDirectory(GetOutputFolder());

            // This mode is set again below from the final item count, after extenders have seen
            // the list.
            if (fileList.SelectedItems.Count > 1) {
                GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressDetailed;
            } else {
                GetProgressForm().DisplayMode = ProgressDisplayMode.ProgressSimple;
            }

            GetNameFormatForm().Extension = PresetExtension;
            // Passing false builds output names for every row, not just the selected ones.
            conversionItems = CreateOutputFileNameList(false);

            StringBuilder sb = new StringBuilder();

            if (Log.IsDebugEnabled) {
                Log.Debug("checking for empty tracksets");
            }

            foreach (ConversionItem ci in conversionItems) {
                sb.Remove(0, sb.Length);
                sb.AppendFormat("output file : {0}", ci.OutFileName);

                TrackSet ts = ci.TrackSet as TrackSet;

                // The track count is logged only when it is not exactly one.
                if (ts != null && (ts.Tracks.Count > 1 || ts.Tracks.Count == 0)) {
                    sb.AppendFormat("; tracks : {0}", ts.Tracks.Count);
                }

                if (Log.IsDebugEnabled) {
                    Log.Debug(sb.ToString());
                }
            }

            if (Log.IsTraceEnabled) {
                Log.Trace("creating conversion items");
            }

            // Extenders receive the list itself and may change it before conversion, which is why
            // the display mode is chosen again afterwards.
            appExtender.DoAction(Defs.ACT.OnCreateConversionItems.ToString(), this, conversionItems, null);

            GetProgressForm().DisplayMode = conversionItems.Count > 1 ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple;

            PerformConversion(conversionItems);

            GetProgressForm().ShowProgressForm(GetOutputFolder());

            // The field is cleared after the progress form has been shown.
            conversionItems = null;
        }
        #endregion Events
    }
}
