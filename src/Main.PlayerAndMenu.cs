/*
 * Handles the main form's menu, list and timer events. One handler starts a helper program, or
 * opens a program web page when that program is missing. Other handlers keep a file selected in
 * the list and toggle playback of the selected file through one shared audio player. The list
 * selection is shared state: the shown and mouse-wheel handlers keep it non-empty so the listen
 * handler can read its first index. The play menu item's text tracks whether an audio file is
 * playing.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;

using DVDVideoSoft.Utils;
using DVDVideoSoft.Controls;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.PresetEditor.Core;
using DVDVideoSoft.AVConverter;
using DVDVideoSoft.Resources;

namespace FreeVideoToApp 
{
	public sealed partial class Main : DvsMain
	{
		private void m_miRegisterApp_Click(object sender, EventArgs e)
		{
            Process process = new Process();

            // If the executable resolved from appAsmName exists, it is started with the current UI
            // culture name (for example "en-US") as its only argument and the handler returns;
            // otherwise a web page URL is built instead.
            process.StartInfo.FileName = Functions.GetAppPath(appAsmName);
            if (File.Exists(process.StartInfo.FileName))
            {
                process.StartInfo.Arguments = CultureInfo.CurrentUICulture.Name;
                process.Start();
                process.Dispose();
                return;
            }
            process.Dispose();

			StringBuilder sbUrl = new StringBuilder(Programs.CompanyRootUrl);
			sbUrl.Append(Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));

            // A lang query is appended only when the locale lookup returns a non-empty id;
            // otherwise the URL is opened without it.
            string curLang = LocaleUtils.GetDvsLocaleId(CultureInfo.CurrentUICulture.Name, false);
			if (!string.IsNullOrEmpty(curLang))
			{
				sbUrl.AppendFormat("?lang={0}", curLang);
			}

            Functions.OpenUrl(sbUrl.ToString());
		}
		private void Main_Shown(object sender, EventArgs e)
		{
			// Selecting every item on first show leaves a non-empty selection for the listen
			// handler.
			for (int i = 0; i < fileList.Items.Count; i++)
			{
				fileList.Items[i].Selected = true;
			}
		}

		private void refreshStateTimer_Tick(object sender, EventArgs e)
		{
			// Disabling the timer first means each start of it gives exactly one
			// UpdateButtonsState call.
			refreshStateTimer.Enabled = false;
			UpdateButtonsState();
		}

		private void fileList_MouseWheel(object sender, MouseEventArgs e)
		{
			// Scrolling can clear the selection; when none remains, reselect the last item so a
			// file is always chosen.
			if (fileList.SelectedIndices.Count != 0)
				return;

			if (0 < fileList.Items.Count)
			{
				fileList.SelectedIndices.Add(fileList.Items.Count - 1);
			}
		}

		private void m_miListenFile_Click(object sender, EventArgs e)
		{
			// Assumes at least one file is selected; with an empty selection SelectedIndices[0]
			// throws, which the mouse-wheel and shown handlers try to prevent.
			string target = ((ConversionItem)fileList.Items[fileList.SelectedIndices[0]].Tag).FileName;

			bool isAudio = !VideoDefs.IsVideoFormat(target);

			// Choosing listen while an audio file is open acts as stop: the player closes and the
			// menu reads Play again.
			if (isAudio && audioPlayer.IsOpen)
			{
				audioPlayer.Close();
				playMenuItem.Text = CommonData.Play;
				return;
			}

			// Any other open file is closed before the new one opens, so one player serves every
			// file.
			if (audioPlayer.IsOpen)
			{
				audioPlayer.Close();
			}

			// Setting up audio
			audioPlayer.Open(target);

			if (!audioPlayer.IsOpen)
			{
				playMenuItem.Text = CommonData.Play;
				return;
			}

			audioPlayer.Play(false);

			// Video files play without the menu switching to Stop, so the next click on one closes
			// and reopens it rather than stopping.
			if (isAudio)
			{
				playMenuItem.Text = CommonData.Stop;
			}
		}

		private void OnClick_miNewTask(object sender, EventArgs e)
		{
			Restart(true);
		}

		private void OnClick_m_miStartConvert(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			// Releases designer-created components before the base form disposes its own
			// resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
