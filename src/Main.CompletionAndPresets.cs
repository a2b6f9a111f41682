/*
 * Finishes a conversion batch and sets up the preset and category combo boxes and the toolbar
 * buttons of the main window. AllFilesCompleted runs when the worker completes. It counts
 * failures, plays a finish sound, runs the extender actions, then either shuts down or shows an
 * outcome line in the progress form. UpdateConversionProgress resets the close countdown.
 * InitPresetCategoryCombo fills the category combo with localized names, hooks its selection
 * handler, and calls PresetCategoryCombo_Init to restore a selection. RefillVideoFormatPresetCombo
 * lists the presets of one category, and indexOfCategory maps a category name to its combo
 * position.
 */
using System; using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DVDVideoSoft.Utils;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.VideoUtils;


namespace FreeVideoToApp
{
	/// <summary>
	/// Main window of the app.
	/// </summary>
	public sealed partial class Main : DvsMain
	{
		#region Conversion Form Handling
		/// <summary>
		/// Called when conversion file list completed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private void AllFilesCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (Log.IsTraceEnabled) Log.Trace(StringTable.Get(1004));

			conversionProgressForm.RemoveLastProcessString();
			Text = GetAppTitleWithVersion();

			// A cancelled batch hides and clears the progress form and returns before the sound,
			// the extender actions and the shutdown option.
			if (e.Cancelled)
			{
				// Conversion cancelled.
				GetProgressForm().HideAndClear();
				showOfferScreen = false;
				return;
			}

			showOfferScreen = true;

			// Count errors.
			int errCount = 0;
			// Only non-null entries count as failures, so three entries with one non-null give
			// errCount 1.
			foreach (BasicErrorInfo errInfo in GetConverter().ErrorInfos)
			{
				if (errInfo != null) ++errCount;
			}

			StringBuilder sb = new StringBuilder();
			Functions.FinishSound finishSound;

			// Failures produce a message formatted with the error count and details, logged as an
			// error; success logs the completed details as info.
			if (errCount > 0)
			{
				finishSound = Functions.FinishSound.Stopped;
				sb.AppendFormat(StringTable.Get(1050), errCount.ToString(), GetErrorDetails());
				if (Log.IsErrorEnabled) Log.Error(sb.ToString());
			}
			else
			{
				finishSound = Functions.FinishSound.Success;
				sb.Append(GetCompletedDetails());
				if (Log.IsInfoEnabled) Log.Info(sb.ToString());
			}

			// Completion sound.
			Functions.PlayFinishSound(finishSound);

			if (Log.IsTraceEnabled) Log.Trace(StringTable.Get(1142));

			// Invoke OnComplete action.
			appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(SelectedPreset.VideoWidth, SelectedPreset.VideoHeight), null);

			if (Log.IsTraceEnabled) Log.Trace(StringTable.Get(1232));

			// Invoke after-convert action.
			appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, GetPostConvertData(), errCount);

			// The shutdown option (value 1) hides the form, shuts down, starts a countdown of 50
			// and returns, skipping the outcome line and the hideCompletedDialog handling.
			if (appOptions.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
			{
				// If user choosed Shutdown option, we do it in any case.
				GetProgressForm().HideAndClear();
				if (Log.IsTraceEnabled) Log.Trace(StringTable.Get(1308));
				Functions.Shutdown(false, true);
				UpdateConversionProgress(50);
				return;
			}

			// The outcome line is chosen by count: 0 errors means success, errors at or above the
			// file count mean all failed, and anything else means some failed. With 2 errors among
			// 5 files, the info-icon line is shown.
			if (errCount == 0)
			{
				GetProgressForm().AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
			}
			else if (errCount >= fileList.Items.Count)
			{
				// All files failed.
				GetProgressForm().AddProcessString(GetAllFailedText(), FormProgress.CommonIcons.Error, GetProgressForm().GetColor(ProgressColorKind.Error));
			}
			else
			{
				// Conversion completed with errors.
				GetProgressForm().AddProcessString(GetSomeFailedText(), FormProgress.CommonIcons.Info, GetProgressForm().GetColor(ProgressColorKind.Current));
			}

			GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

			// The form is switched to Completed first, then hidden at once with a zero-length
			// countdown when hideCompletedDialog is set.
			if (hideCompletedDialog)
			{
				GetProgressForm().HideAndClear();
				if (Log.IsTraceEnabled) Log.Trace(StringTable.Get(1366));
				UpdateConversionProgress(0);
			}

			if (Log.IsTraceEnabled) Log.Trace(StringTable.Get(1418));
		} // AllFilesCompleted()
		#endregion // Conversion Form Handling

		#region Progress Updating while Converting
		/// <summary>
		/// Update conversion progress.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private void UpdateConversionProgress(int percentage)
		{
			// A call from another thread re-dispatches itself synchronously through Invoke and
			// returns, so the fields and the timer are only touched on the control's thread.
			if (InvokeRequired)
			{
				Invoke(new VoidIntDelegate(UpdateConversionProgress), new object[] { percentage });
				return;
			}

			// The argument is not a progress value here: it becomes countdownLength, with elapsed
			// time reset and closeTimer started.
			countdownElapsed = 0;
			countdownLength = percentage;
			closeTimer.Enabled = true;
		}
		#endregion // Progress Updating while Converting

		#region Presets initializing and combo handling
		/// <summary>
		/// Init preset category combo box.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private void PresetCategoryCombo_Init()
		{
			// The selection is captured before Clear (which resets SelectedIndex to -1) so a
			// re-init keeps it. If nothing was selected, the saved LastCategoryIndex is used
			// instead.
			int index = categoryComboBox.SelectedIndex;

			categoryComboBox.Items.Clear();
			foreach (string categoryName in presetCollection.Categories)
			{
				// An empty or missing resource string falls back to the raw category name.
				string localizedName = formResources.GetString(categoryName);
				categoryComboBox.Items.Add(string.IsNullOrEmpty(localizedName) ? categoryName : localizedName);
			}

			if (index == -1) index = appSettings.Get<int>(LastCategoryIndex_PN, categoryComboBox.SelectedIndex);

			// An out-of-range or still unset index falls back to the default category. If
			// indexOfCategory finds no match, it returns -1 and leaves no selection.
			if (index >= categoryComboBox.Items.Count || index == -1)
			{
				// Get default category index.
				categoryComboBox.SelectedIndex = indexOfCategory(presetCollection.DefaultCategory);
				return;
			}

			categoryComboBox.SelectedIndex = index;
		} // PresetCategoryCombo_Init()

		/// <summary>
		/// Then preset category combo box selection changed, re-init presets combo box.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private void RefillVideoFormatPresetCombo(int categoryIndex)
		{
			// An index past the end is clamped to 0, and -1 leaves the combo untouched.
			if (categoryIndex >= presetCollection.Categories.Count) categoryIndex = 0;
			if (categoryIndex == -1) return;

			// The previous preset index is kept so the same position can be reselected in the new
			// category.
			int formatIndex = presetComboBox.SelectedIndex;

			IList<Preset> allPresets = presetCollection.Presets;
			IList<Preset> presets = new List<Preset>();
			string selectedCategory = presetCollection.Categories[categoryIndex];

			// Copy only presets of the matching category.
			foreach (Preset preset in allPresets)
			{
				// Presets are matched on the raw category name, not the localized text shown in
				// the combo.
				if (preset.Category == selectedCategory) presets.Add(preset);
			}
			presetComboBox.SetItems(GuiLib.CreateCustomItemsList(presets));

			// If the previous index was 7 and the new category has 4 presets, the saved
			// LastPresetIndex is used instead. A saved value of 9 would then fall back to 0. An
			// empty list gets no selection.
			if (formatIndex != -1 && formatIndex < presetComboBox.Items.Count)
			{
				// Select preset index as it was before refill.
				presetComboBox.SelectedIndex = formatIndex;
			}
			else if (presetComboBox.Items.Count > 0)
			{
				// Select last used format preset.
				int lastPresetIndex = appSettings.Get<int>(LastPresetIndex_PN, 0);
				if (lastPresetIndex == -1 || lastPresetIndex >= presetComboBox.Items.Count) lastPresetIndex = 0;
				presetComboBox.SelectedIndex = lastPresetIndex;
			}

			presetComboBox.Refresh();
		} // RefillVideoFormatPresetCombo()

		/// <summary>
		/// Find category index by its name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private int indexOfCategory(string name)
		{
			// if the name is in fact a codename, get the actual name
			string newName = formResources.GetString(name);
			// Combo items hold localized text, so a name with a resource entry is translated
			// before the lookup.
			if (!string.IsNullOrEmpty(newName)) name = newName;

			return categoryComboBox.Items.IndexOf(name);
		}
		#endregion

		/// <summary>
		/// Init preset category combo box items.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private void InitPresetCategoryCombo()
		{
			// themeInactive becomes true when IsThemeActive returns 0.
			themeInactive = NativeMethods.IsThemeActive() == 0;

			categoryComboBox.Items.Clear();
			foreach (string categoryName in presetCollection.Categories)
			{
				string localizedName = formResources.GetString(categoryName);
				categoryComboBox.Items.Add(string.IsNullOrEmpty(localizedName) ? categoryName : localizedName);
			}

			// The handler is attached before PresetCategoryCombo_Init sets SelectedIndex, so that
			// selection raises it. That method clears and refills the items again.
			categoryComboBox.SelectedIndexChanged += new EventHandler(cmbFormatList_SelectedIndexChanged);
			PresetCategoryCombo_Init();
		}

		#region Buttons and Dialog
		/// <summary>
		/// Init button images and Browse for Input Media File dialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] private void InitButtonsAndDialog()
		{
			try
			{
				// Images come from embedded resources. Any failure is swallowed, so images from
				// the failing one onward stay unset.
				moveUpButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTable.Get(1464)));
				moveDownButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTable.Get(1530)));
				editPresetsButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTable.Get(1600)));
				optionsButton.Image = new Bitmap(typeof(Main).Assembly.GetManifestResourceStream(StringTable.Get(1698)));
			}
			catch
			{
			}

			// Tag editing stays enabled only when the property value passes IsTrueValue.
			if (!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
			{
				editTagsButton.Enabled = false;
			}

			addFilesDialog.Filter = GetInputFileFilter();

			// An empty filter from GetInputFileFilter is replaced with the general video formats
			// filter.
			if (string.IsNullOrEmpty(addFilesDialog.Filter))
			{
				// Set default video format filter
				addFilesDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
			}
		} // InitButtonsAndDialog()
		#endregion
	}
}
