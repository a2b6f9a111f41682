/*
 * Tests the main form's menu handlers through MainDriver, which opens the form and runs a handler
 * by name with Click. The product-page tests clear StandIn.Requests just before the click, so only
 * requests made by that click are compared. One of them writes a shell script as the helper next
 * to the test binaries and waits for the file it writes. The new-task test compares process ids
 * under /proc before and after the click to find the instances the click started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DVDVideoSoft.Utils;
using Microsoft.Win32;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class MenuTests
	{
		[Fact]
		public void ProductPageOpensTheSiteInTheCurrentLanguage()
		{
			using (MainDriver main = new MainDriver("CurrentCulture", "de-DE"))
			{
				StandIn.Requests.Clear();
				main.Click("m_miRegisterApp_Click");

				Assert.Equal(new[] { "open page http://127.0.0.1:8080/freedvdvideoconverter?lang=de" }, StandIn.Requests.ToArray());
			}
		}

		[Fact]
		public void ProductPageStartsTheHelperProgramWhenItIsThere()
		{
			string helper = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FreeVideoToAppHelper.exe");
			string output = Path.Combine(Clips.Folder, "helper.txt");
			File.Delete(output);
			// The script writes its first argument to helper.txt, so the test can read what the
			// program passed to the helper.
			File.WriteAllText(helper, "#!/bin/sh\necho \"$1\" > " + output + "\n");
			// Without the execute bit, the script could not be started as a program on a Unix
			// system.
			Process.Start("chmod", "+x " + helper).WaitForExit();
			try
			{
				using (MainDriver main = new MainDriver("CurrentCulture", "de-DE"))
				{
					StandIn.Requests.Clear();
					main.Click("m_miRegisterApp_Click");
					// Polls at most 50 times, 100 ms apart (about five seconds), because the
					// helper runs as a separate process.
					for (int i = 0; i < 50 && !File.Exists(output); i++)
						Thread.Sleep(100);

					Assert.Equal("de-DE", File.ReadAllText(output).Trim());
					// No request shows that the page was not opened through StandIn once the
					// helper exists.
					Assert.Empty(StandIn.Requests);
				}
			}
			finally
			{
				// Deleting the helper in finally keeps other tests, such as the first one, from
				// finding it.
				File.Delete(helper);
			}
		}

		[Fact]
		public void NewTaskStartsTheProgramAgainAndClosesThisWindow()
		{
			using (MainDriver main = new MainDriver())
			{
				int[] before = ProgramProcesses();
				main.Click("OnClick_miNewTask");

				Assert.False(main.Form.Visible);
				int[] started = ProgramProcesses().Except(before).ToArray();
				// Kills the started processes before asserting, so a failing Single does not leave
				// them running.
				foreach (int id in started)
					Process.GetProcessById(id).Kill();
				Assert.Single(started);
			}
		}

		private static int[] ProgramProcesses()
		{
			// Keeps the all-digit names under /proc (process ids) whose cmdline contains
			// FreeVideoToApp.exe; an IOException, as when a process exits while being read, counts
			// as no match.
			return Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(d => d.All(char.IsDigit))
				.Where(d => { try { return File.ReadAllText("/proc/" + d + "/cmdline").Contains("FreeVideoToApp.exe"); } catch (IOException) { return false; } })
				.Select(int.Parse).ToArray();
		}
	}
}
