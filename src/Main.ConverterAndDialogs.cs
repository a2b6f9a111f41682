/*
 * Creates the main window's converter, progress window, tags writer and dialog forms, and handles
 * the converter's events on the UI thread. Most Get methods build their object on the first call,
 * give it the window icon, register it with locMgr and return the cached instance after that;
 * GetPresetEditor fetches a new one on every call. GetConverter pulls in GetTagsWriter and
 * GetProgressForm, and it ties the progress form's Load event to the converter. The three
 * converter handlers re-run themselves through Invoke when called off the UI thread, then update
 * conversionProgressForm, the caption and the extender.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;
namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		/// <summary>
		/// Subscribes the four handlers only when the converter is first built, so each handler is
		/// attached once; the temp-path call below runs on every call, cached or new.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IAVConverter GetConverter()
		{
			if (this.avConverter == null)
			{
				this.avConverter = new DVDVideoSoft.AVConverter.AVConverter(Log);
				// GetTagsWriter gives null when the writer failed to initialise, so the converter
				// may be initialised without a tags writer.
				this.avConverter.Init(this.GetTagsWriter(), this.appFolder, false);
				this.avConverter.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(this.OnConversionProgressChanged);
				this.avConverter.Complete += new EventHandler<RunWorkerCompletedEventArgs>(this.AllFilesCompleted);
				this.avConverter.ItemProcessed += new EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed);
				this.avConverter.ProceedToNextItem += new EventHandler<EventArgs<int>>(this.OnProceedToNextItem);
				// GetProgressForm builds the progress form here if it does not exist yet, so the
				// Load hook is always attached to the form that GetProgressForm returns later.
				this.GetProgressForm().Load += new EventHandler(this.avConverter.ClientIsReadyToReceiveNotifications);
			}
			// Runs on every call, so the converter gets whatever folder GetOutputFolder returns at
			// that moment, not the one from when it was built.
			this.avConverter.SetTempPath(this.GetOutputFolder());
			return this.avConverter;
		}

		/// <summary>
		/// Built once, with CancelProcessing as its stop handler, so stopping from this window goes
		/// through the main form's cancel path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private FormProgress GetProgressForm()
		{
			if (this.progressForm == null)
			{
				this.progressForm = new FormProgress(new FormProgress.StopProgressHandler(this.CancelProcessing), this);
				this.progressForm.ShowProgressInCaption = false;
				this.progressForm.Icon = Icon;
				this.locMgr.Add(this.progressForm);
			}
			return this.progressForm;
		}

		/// <summary>
		/// Keeps the writer in the field even when Init fails, so a failed Init is not retried. For
		/// example, if the first call's Init leaves Initialized false, that call returns null, and
		/// every later call skips creation and returns null again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IMediaTagsWriter GetTagsWriter()
		{
			if (this.tagsWriter == null)
			{
				this.tagsWriter = new DVDVideoSoft.AVConverter.MediaTagsWriter();
				this.tagsWriter.Init(this.appFolder);
				// The logger is attached only to a writer that initialised.
				if (this.tagsWriter.Initialized)
				{
					this.tagsWriter.SetLogger(Log);
				}
			}
			if (this.tagsWriter.Initialized)
			{
				return this.tagsWriter;
			}
			return null;
		}

		/// <summary>
		/// Not cached: each call asks propman again for the object named by PresetEditor_PN and
		/// replaces presetEditorProps and presetEditorToolTip. If the object is missing or is not
		/// an IPresetEditor, the as-cast gives null: the theme hook, localization and icon are
		/// skipped, and null is returned, but the props and tooltip are still created.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private DVDVideoSoft.PresetEditor.IPresetEditor GetPresetEditor()
		{
			this.presetEditorForm = this.propman.GetCodeObject(DvsMain.PresetEditor_PN) as DVDVideoSoft.PresetEditor.IPresetEditor;
			if (this.presetEditorForm != null)
			{
				this.systemThemeChangedEvent += new LocalizableForm.SystemThemeChangedHandler(this.presetEditorForm.OnSystemThemeChanged);
				this.locMgr.Add(this.presetEditorForm);
				this.presetEditorForm.Icon = Icon;
			}
			this.presetEditorProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));
			this.presetEditorToolTip = new ToolTip(this.components);
			return this.presetEditorForm;
		}

		/// <summary>
		/// Built once: culture and theme changes from the dialog go to SetCultureTo and SetTheme,
		/// and its update button goes to checkUpdatesButton_Click.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private OptionsForm GetOptionsForm()
		{
			if (this.optionsForm == null)
			{
				this.optionsForm = new OptionsForm(this);
				this.optionsForm.Icon = Icon;
				this.optionsForm.CultureChanged += new VoidStringDelegate(this.SetCultureTo);
				this.optionsForm.AppThemeChanged += new VoidStringDelegate(this.SetTheme);
				this.optionsForm.CheckUpdatesClicked += new EventHandler<EventArgs>(this.checkUpdatesButton_Click);
				Log.Trace(StringTable.Get(672));
				// The extender receives the form as sender before the form is registered with
				// locMgr, so any controls the extender adds are already present when culture
				// changes are applied.
				this.appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), this.optionsForm, null, null);
				this.locMgr.Add(this.optionsForm);
			}
			return this.optionsForm;
		}

		/// <summary>
		/// True when no item in the file list has a taggable output name, and also when the list is
		/// empty. For example, with two items of which one is taggable, taggable becomes true and
		/// the property gives false.
		/// </summary>
		private bool NoTaggableOutput
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				bool taggable = false;
				foreach (ListViewItem listViewItem in this.fileList.Items)
				{
					// Each item's Tag must hold a ConversionItem; anything else makes the as-cast
					// null and the property access throws.
					taggable |= VideoDefs.IsTaggableFormat((listViewItem.Tag as ConversionItem).OutFileName);
				}
				return !taggable;
			}
		}

		/// <summary>
		/// tagsProps is created together with the form, so it exists only after the first call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private TagsForm GetTagsForm()
		{
			if (this.tagsForm == null)
			{
				this.tagsForm = new TagsForm(Log);
				this.tagsForm.Icon = Icon;
				this.locMgr.Add(this.tagsForm);
				this.tagsProps = new PropsProvider(new RegistryPropsReader(this.appRegKey));
			}
			return this.tagsForm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private NameFormatForm GetNameFormatForm()
		{
			if (this.nameFormatForm == null)
			{
				// The title comes from the string table; the form gets the application's registry
				// key.
				this.nameFormatForm = new NameFormatForm(StringTable.Get(760), this.appRegKey, false);
				this.nameFormatForm.Icon = Icon;
				this.locMgr.Add(this.nameFormatForm);
			}
			return this.nameFormatForm;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			// Runs first, so the visualStylesEnabled read below is the value as it stands after
			// the base call.
			base.OnSystemThemeChanged(visualStylesEnabled);
			this.presetComboBox.AdjustTheme();
			this.UpdateThemeControls(true);
			// themeInactive is true when visual styles are off; it is set before SetTheme runs.
			this.themeInactive = !this.visualStylesEnabled;
			// Reapplies the theme last, after the combo box and theme controls have been adjusted.
			this.SetTheme(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnConversionProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// UserState must be a ProgressState; anything else makes progressState null, and the
			// IsTotal check throws.
			ProgressState progressState = e.UserState as ProgressState;
			if (this.InvokeRequired)
			{
				if (progressState.IsTotal)
				{
					this.conversionProgressForm.SetTotalProgress((int)progressState.Value);
				}
				else
				{
					this.conversionProgressForm.SetProgress((int)progressState.Value);
				}
				// Invoke blocks this thread until the UI thread has run the handler again; on that
				// second run InvokeRequired is false, so control goes to the caption code below.
				this.Invoke(new EventHandler<ProgressChangedEventArgs>(this.OnConversionProgressChanged), new object[] { sender, e });
				return;
			}
			// On the UI thread, only total progress changes the caption; per-file progress leaves
			// it as it is.
			if (progressState.IsTotal)
			{
				StringBuilder builder = new StringBuilder();
				// The format comes from the string table and takes two arguments: the total value
				// and the title with version. For example, a total of 42 is formatted together
				// with GetAppTitleWithVersion().
				builder.AppendFormat(StringTable.Get(766), progressState.Value, this.GetAppTitleWithVersion());
				Text = builder.ToString();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed), new object[] { sender, e });
				return;
			}
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.Get(796));
			}
			// e.Index must be a valid position in conversionItems. The last argument tells the
			// extender whether this item failed, judged by whether State is a BasicErrorInfo.
			this.appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, this.conversionItems[e.Index], (e.State as BasicErrorInfo) != null);
			BasicErrorInfo basicErrorInfo = e.State as BasicErrorInfo;
			if (basicErrorInfo != null)
			{
				// Both removals take off the two lines OnProceedToNextItem added for this item:
				// its current-file line and the in-progress marker.
				this.conversionProgressForm.RemoveLastProcessString();
				this.conversionProgressForm.RemoveLastProcessString();
				StringBuilder builder = new StringBuilder(this.conversionItems[e.Index].FileName);
				MediaConvertionException ex = basicErrorInfo.Exc as MediaConvertionException;
				if (ex != null)
				{
					// Only INVALID_PRESET adds extra text to the line; any other code, or an
					// exception that is not a MediaConvertionException, leaves just the file name.
					VideoDefs.DVSConverterError converterError = (VideoDefs.DVSConverterError)ex.Code;
					if (converterError == VideoDefs.DVSConverterError.INVALID_PRESET)
					{
						builder.AppendFormat(StringTable.Get(878), StringTable.Get(894));
					}
				}
				// The error line replaces the file's current line. A new in-progress marker
				// follows it, so the next OnProceedToNextItem again finds a marker to remove.
				this.conversionProgressForm.AddProcessString(new ProcessingString(builder.ToString(), this.conversionProgressForm.GetColor(ProgressColorKind.Error)));
				this.conversionProgressForm.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
			}
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.Get(944));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnProceedToNextItem(object sender, EventArgs<int> e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new EventHandler<EventArgs<int>>(this.OnProceedToNextItem), new object[] { sender, e });
				return;
			}
			// Removes the in-progress marker left by the previous step. For example, a list ending
			// [prev, InProgress] becomes [prev, next, InProgress] after the two additions below.
			this.conversionProgressForm.RemoveLastProcessString();
			// Resets the per-file bar to the start for the new item.
			this.conversionProgressForm.SetProgress(1);
			// e.Value must be a valid position in conversionItems.
			this.conversionProgressForm.AddProcessString(new ProcessingString(this.conversionItems[e.Value].FileName, this.conversionProgressForm.GetColor(ProgressColorKind.Current)));
			this.conversionProgressForm.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
		}
	}
}
