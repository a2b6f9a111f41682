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

            // A local helper program is preferred, given the UI culture name as its argument; the
            // web page is only the fallback.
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

            string curLang = LocaleUtils.GetDvsLocaleId(CultureInfo.CurrentUICulture.Name, false);
			if (!string.IsNullOrEmpty(curLang))
			{
				sbUrl.AppendFormat("?lang={0}", curLang);
			}

            Functions.OpenUrl(sbUrl.ToString());
		}
		private void OnShown_m_lvFormat(object sender, EventArgs e)
		{
			for (int i = 0; i < m_lvFormat.Items.Count; i++)
			{
				m_lvFormat.Items[i].Selected = true;
			}
		}

		private void OnTimer_m_tmrRefreshControlsState(object sender, EventArgs e)
		{
			// One-shot timer: disabling first keeps the refresh from repeating on every tick.
			m_tmrRefreshControlsState.Enabled = false;
			UpdateButtonsState();
		}

		private void m_lvFormat_MouseWheel(object sender, MouseEventArgs e)
		{
			// Scrolling can clear the selection; when none remains, reselect the last item so a
			// format is always chosen.
			if (m_lvFormat.SelectedIndices.Count != 0)
				return;

			if (0 < m_lvFormat.Items.Count)
			{
				m_lvFormat.SelectedIndices.Add(m_lvFormat.Items.Count - 1);
			}
		}

		private void m_miListenFile_Click(object sender, EventArgs e)
		{
			// Assumes at least one format is selected; with an empty selection SelectedIndices[0]
			// throws, which the mouse-wheel and shown handlers try to prevent.
			string target = ((ConversionItem)m_lvFormat.Items[m_lvFormat.SelectedIndices[0]].Tag).FileName;

			bool isAudio = !VideoDefs.IsVideoFormat(target);

			// For an audio format an open player means this item acts as a stop toggle, so a
			// second click stops playback instead of restarting it.
			if (isAudio && m_audioFilePlayer.IsOpen)
			{
				m_audioFilePlayer.Close();
				m_miListenFile.Text = strListen;
				return;
			}

			if (m_audioFilePlayer.IsOpen)
			{
				m_audioFilePlayer.Close();
			}

			// Setting up audio
			m_audioFilePlayer.Open(target);

			// Open can fail silently, so the label is reset to the listen text rather than left
			// showing stop.
			if (!m_audioFilePlayer.IsOpen)
			{
				m_miListenFile.Text = strListen;
				return;
			}

			m_audioFilePlayer.Play(false);

			if (isAudio)
			{
				m_miListenFile.Text = strStopListen;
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
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
