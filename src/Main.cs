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
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IAVConverter GetConverter()
		{
			// The converter is built and wired only once; later calls reuse it, so handlers are
			// never attached twice.
			if (this.H1fvlXgUhL == null)
			{
				this.H1fvlXgUhL = new DVDVideoSoft.AVConverter.AVConverter(Log);
				// The tags writer is created before the converter is initialised and may be null
				// when it failed to initialise.
				this.H1fvlXgUhL.Init(this.GetTagsWriter(), this.FvIvEAKE2N, false);
				this.H1fvlXgUhL.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(this.OnConversionProgressChanged);
				this.H1fvlXgUhL.Complete += new EventHandler<RunWorkerCompletedEventArgs>(this.AllFilesCompleted);
				this.H1fvlXgUhL.ItemProcessed += new EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed);
				this.H1fvlXgUhL.ProceedToNextItem += new EventHandler<EventArgs<int>>(this.OnProceedToNextItem);
				// Links the progress form to the converter's ClientIsReadyToReceiveNotifications
				// handler, so the converter learns when the window can take updates.
				AddLoadHandler(this.GetProgressForm(), new EventHandler(this.H1fvlXgUhL.ClientIsReadyToReceiveNotifications));
			}
			// The temp path is reapplied on every call, not just at creation, so a changed setting
			// reaches the existing converter.
			this.H1fvlXgUhL.SetTempPath(this.GetAndCreatePersonalPresetsDir());
			return this.H1fvlXgUhL;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private FormProgress GetProgressForm()
		{
			if (this.WG9vof18ca == null)
			{
				this.WG9vof18ca = new FormProgress(new FormProgress.StopProgressHandler(this.CancelProcessing), this);
				this.WG9vof18ca.ShowProgressInCaption = false;
				this.WG9vof18ca.Icon = Icon;
				this.locMgr.Add(this.WG9vof18ca);
			}
			return this.WG9vof18ca;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IMediaTagsWriter GetTagsWriter()
		{
			if (this.Qi5vXiyFxM == null)
			{
				this.Qi5vXiyFxM = new DVDVideoSoft.AVConverter.MediaTagsWriter();
				this.Qi5vXiyFxM.Init(this.FvIvEAKE2N);
				if (this.Qi5vXiyFxM.Initialized)
				{
					this.Qi5vXiyFxM.SetLogger(Log);
				}
			}
			// Returns null rather than a half-initialised writer; a failed Init is kept, so later
			// calls also return null.
			if (this.Qi5vXiyFxM.Initialized)
			{
				return this.Qi5vXiyFxM;
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private DVDVideoSoft.PresetEditor.IPresetEditor GetPresetEditor()
		{
			// Unlike the other getters this one is not cached: each call fetches the editor again,
			// adds another theme handler, registers it again and replaces the props provider and
			// tooltip.
			this.LiTvYKvXh5 = this.propman.GetCodeObject(DvsMain.PresetEditor_PN) as DVDVideoSoft.PresetEditor.IPresetEditor;
			if (this.LiTvYKvXh5 != null)
			{
				this.systemThemeChangedEvent += new LocalizableForm.SystemThemeChangedHandler((this.LiTvYKvXh5 as ILocalizable).OnSystemThemeChanged);
				this.locMgr.Add((ILocalizable)this.LiTvYKvXh5);
				this.LiTvYKvXh5.Icon = Icon;
			}
			this.n = new PropsProvider(new RegistryPropsReader(this.appRegKey));
			this.UJYvLXnZwR = new ToolTip(this.components);
			return this.LiTvYKvXh5;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private OptionsForm GetOptionsForm()
		{
			if (this.vnBvCfSPuG == null)
			{
				this.vnBvCfSPuG = new OptionsForm(this);
				this.vnBvCfSPuG.Icon = Icon;
				this.vnBvCfSPuG.CultureChanged += new VoidStringDelegate(this.SetCultureTo);
				this.vnBvCfSPuG.AppThemeChanged += new VoidStringDelegate(this.SetTheme);
				this.vnBvCfSPuG.CheckUpdatesClicked += new EventHandler<EventArgs>(this.checkUpdatesButton_Click);
				Log.Trace(StringTable.Get(672));
				this.DYyvgmYnok.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), this.vnBvCfSPuG, null, null);
				this.locMgr.Add(this.vnBvCfSPuG);
			}
			return this.vnBvCfSPuG;
		}

		private bool NoTaggableOutput
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Any single taggable output name makes this false; an empty list yields true.
				bool taggable = false;
				foreach (ListViewItem listViewItem in this.fileList.Items)
				{
					taggable |= VideoDefs.IsTaggableFormat((listViewItem.Tag as ConversionItem).OutFileName);
				}
				return !taggable;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private TagsForm GetTagsForm()
		{
			if (this.M9SvPsyTOi == null)
			{
				this.M9SvPsyTOi = new TagsForm(Log);
				this.M9SvPsyTOi.Icon = Icon;
				this.locMgr.Add(this.M9SvPsyTOi);
				this.Zhqvjl8dre = new PropsProvider(new RegistryPropsReader(this.appRegKey));
			}
			return this.M9SvPsyTOi;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private NameFormatForm GetNameFormatForm()
		{
			if (this.ROjvZri7YH == null)
			{
				this.ROjvZri7YH = new NameFormatForm(StringTable.Get(760), this.appRegKey, false);
				this.ROjvZri7YH.Icon = Icon;
				this.locMgr.Add(this.ROjvZri7YH);
			}
			return this.ROjvZri7YH;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			base.OnSystemThemeChanged(visualStylesEnabled);
			this.presetComboBox.AdjustTheme();
			this.UpdateThemeControls(true);
			// Reads the field updated by the base call, so it must come after it.
			this.TalvVi6sU6 = !this.visualStylesEnabled;
			this.SetTheme(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnConversionProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			ProgressState progressState = e.UserState as ProgressState;
			// On a worker thread the progress bars are set directly before marshalling, and the
			// same event is then handled again on the UI thread, where only the caption is
			// updated.
			if (this.InvokeRequired)
			{
				if (progressState.IsTotal)
				{
					this.pTQvwgbDMF.SetTotalProgress((int)progressState.Value);
				}
				else
				{
					this.pTQvwgbDMF.SetProgress((int)progressState.Value);
				}
				this.Invoke(new EventHandler<ProgressChangedEventArgs>(this.OnConversionProgressChanged), new object[] { sender, e });
				return;
			}
			if (progressState.IsTotal)
			{
				StringBuilder builder = new StringBuilder();
				// The caption shows the total value together with the title and version, and is
				// updated only for total progress.
				builder.AppendFormat(StringTable.Get(766), progressState.Value, this.GetAppTitleWithVersion());
				Text = builder.ToString();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnItemProcessed(object sender, ItemProcessedEventArgs e)
		{
			// All list changes below touch the progress form, so they must run on the UI thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed), new object[] { sender, e });
				return;
			}
			if (Log.IsTraceEnabled)
			{
				Log.Trace(StringTable.Get(796));
			}
			// The last argument reports whether the item failed, that is, whether State is a
			// BasicErrorInfo.
			this.DYyvgmYnok.DoAction(Defs.ACT.OnItemComplete.ToString(), null, this.p[e.Index], (e.State as BasicErrorInfo) != null);
			BasicErrorInfo basicErrorInfo = e.State as BasicErrorInfo;
			if (basicErrorInfo != null)
			{
				// Removes two lines, the file's name and its in-progress marker, and replaces them
				// below with an error line and a new marker.
				this.pTQvwgbDMF.RemoveLastProcessString();
				this.pTQvwgbDMF.RemoveLastProcessString();
				StringBuilder builder = new StringBuilder(this.p[e.Index].FileName);
				MediaConvertionException ex = basicErrorInfo.Exc as MediaConvertionException;
				if (ex != null)
				{
					VideoDefs.DVSConverterError dVSConverterError = (VideoDefs.DVSConverterError)ex.Code;
					// Only an invalid preset adds extra text; other converter errors show the file
					// name alone.
					if (dVSConverterError == VideoDefs.DVSConverterError.INVALID_PRESET)
					{
						builder.AppendFormat(StringTable.Get(878), StringTable.Get(894));
					}
				}
				this.pTQvwgbDMF.AddProcessString(new ProcessingString(builder.ToString(), this.pTQvwgbDMF.GetColor(ProgressColorKind.Error)));
				this.pTQvwgbDMF.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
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
			// Removes the in-progress marker, then adds the next file's name followed by a new
			// marker. The bar restarts at 1.
			this.pTQvwgbDMF.RemoveLastProcessString();
			this.pTQvwgbDMF.SetProgress(1);
			this.pTQvwgbDMF.AddProcessString(new ProcessingString(this.p[e.Value].FileName, this.pTQvwgbDMF.GetColor(ProgressColorKind.Current)));
			this.pTQvwgbDMF.AddProcessString(new ProcessingString(ProcessingString.StringKind.InProgress));
		}
	}
}
