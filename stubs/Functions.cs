// Stand-in for the maker's DVDVideoSoft.Utils helpers. The finish sound, the machine shutdown and the desktop's
// opener of folders and web pages are devices or host programs: they are not run here, each request is reported
// on standard error and kept in StandIn.Requests, so a run can see what was asked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace DVDVideoSoft.Utils
{
	public static class StandIn
	{
		public static readonly List<string> Requests = new List<string>();

		public static void Report(string request)
		{
			lock (Requests)
				Requests.Add(request);
			Console.Error.WriteLine("[stand-in] " + request);
		}
	}

	public static class FileUtils
	{
		public static string AppendIndexToFileName(string fileName)
		{
			string folder = Path.GetDirectoryName(fileName);
			string name = Path.GetFileNameWithoutExtension(fileName);
			string extension = Path.GetExtension(fileName);
			string candidate;
			int index = 1;
			do
			{
				candidate = Path.Combine(folder, string.Format("{0} ({1}){2}", name, index++, extension));
			}
			while (File.Exists(candidate));
			return candidate;
		}

		public static string MakeSafeName(string name)
		{
			foreach (char c in Path.GetInvalidFileNameChars())
				name = name.Replace(c, '_');
			return name;
		}

		public static bool CreateDirectoryWithAlternate(string folder, string alternate)
		{
			try
			{
				Directory.CreateDirectory(folder);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static void OpenDirectory(string folder)
		{
			StandIn.Report("open folder " + folder);
		}
	}

	public static class FormattingFunctions
	{
		public static bool IsTrueValue(string value)
		{
			return value != null && Array.IndexOf(new[] { "true", "1", "yes", "on" }, value.Trim().ToLowerInvariant()) >= 0;
		}

		public static bool IsFalseValue(string value)
		{
			return value != null && Array.IndexOf(new[] { "false", "0", "no", "off" }, value.Trim().ToLowerInvariant()) >= 0;
		}
	}

	public static class Functions
	{
		public enum FinishSound { Success, Stopped }

		public static string GetAppPath(string asmName)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, asmName + "Helper.exe");
		}

		public static void PlayFinishSound(FinishSound sound)
		{
			StandIn.Report("finish sound " + sound);
		}

		public static void Shutdown(bool force, bool powerOff)
		{
			StandIn.Report("shutdown force=" + force + " powerOff=" + powerOff);
		}

		public static void OpenUrl(string url)
		{
			StandIn.Report("open page " + url);
		}
	}

	public static class LocaleUtils
	{
		public static string GetDvsLocaleId(string cultureName, bool full)
		{
			if (string.IsNullOrEmpty(cultureName))
				return "";
			CultureInfo culture = CultureInfo.GetCultureInfo(cultureName);
			return full ? culture.Name : culture.TwoLetterISOLanguageName;
		}
	}

	public static class Programs
	{
		public enum ID { FreeDVDVideoConverter }

		/// <summary>The product site's root address, the App.config setting CompanyRootUrl.</summary>
		public static string CompanyRootUrl
		{
			get { return DVDVideoSoft.AppFx.PropertyManager.Current["CompanyRootUrl"]; }
		}

		public static string GetProgramPageUrlSubstring(ID id)
		{
			return id.ToString().ToLowerInvariant();
		}
	}

	public static class NativeMethods
	{
		public static int IsThemeActive()
		{
			return Application.RenderWithVisualStyles ? 1 : 0;
		}
	}

	public static class GraphicsUtils
	{
		public static Bitmap GetBitmapClip(Bitmap bitmap, int x, int y, int width, int height)
		{
			if (bitmap == null)
				return null;
			Rectangle clip = Rectangle.Intersect(new Rectangle(x, y, width, height), new Rectangle(Point.Empty, bitmap.Size));
			return clip.IsEmpty ? null : bitmap.Clone(clip, bitmap.PixelFormat);
		}
	}
}
