// Stand-in for the maker's application framework (DVDVideoSoft.AppFx): the base main window and its services.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using NLog;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AppFx
{
	public static class Controller
	{
		public const string UI_EN = "UI.";
	}

	public static class Defs
	{
		public enum ACT
		{
			AddItem, ItemsChanged, CheckButtonsState, ModifyOptionsForm, BeforeConfigurationChanged, ConfigurationChanged,
			OnMainAction, OnCreateConversionItems, OnItemComplete, OnAllItemsComplete, PostConvert, OnProcessingCancelled,
			OnCultureChanged, OnAppThemeChanged
		}

		public enum PN { AppPath, AvailableThemes, CurrentTheme, CurrentCulture, VersionStr }
	}

	public class DummyExtender : IAppExtender
	{
		public object DoAction(string action, object sender, object data, object extra)
		{
			return null;
		}
	}

	public interface ILocalizable
	{
		void BeforeSetCulture();
		void SetCulture(string culture);
		void AfterSetCulture();
		void OnSystemThemeChanged(bool visualStylesEnabled);
	}

	public class LocalizableForm : Form, ILocalizable
	{
		public delegate void SystemThemeChangedHandler(bool visualStylesEnabled);

		public virtual void BeforeSetCulture() { SuspendLayout(); }
		public virtual void SetCulture(string culture) { }
		public virtual void AfterSetCulture() { ResumeLayout(); }
		public virtual void OnSystemThemeChanged(bool visualStylesEnabled) { Invalidate(true); }
	}

	/// <summary>Applies a culture to every registered form and keeps it in the registry.</summary>
	public class LocalizationManager
	{
		private readonly List<ILocalizable> forms = new List<ILocalizable>();
		private readonly string regKey;

		public LocalizationManager(string regKey)
		{
			this.regKey = regKey;
			CurrentCulture = Thread.CurrentThread.CurrentUICulture.Name;
		}

		public string CurrentCulture { get; private set; }

		public void Add(ILocalizable form)
		{
			if (!forms.Contains(form))
				forms.Add(form);
		}

		public void ApplyCultureForAll(string culture)
		{
			CultureInfo info = CultureInfo.GetCultureInfo(culture);
			Thread.CurrentThread.CurrentUICulture = info;
			Thread.CurrentThread.CurrentCulture = info;
			CurrentCulture = culture;
			foreach (ILocalizable form in forms.ToArray())
			{
				form.BeforeSetCulture();
				form.SetCulture(culture);
				form.AfterSetCulture();
			}
		}

		public void WriteCurrentCulture()
		{
			new RegistryPropsWriter(regKey).Write(Defs.PN.CurrentCulture.ToString(), CurrentCulture);
		}
	}

	/// <summary>A theme file: &lt;Theme Name=".." Borderless="true|false"&gt;&lt;Property Name=".." Value=".."/&gt;...&lt;/Theme&gt;.</summary>
	public class ThemeLoader
	{
		private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
		private readonly string themesDir;

		public ThemeLoader(string themesDir) { this.themesDir = themesDir; }

		public bool Loaded { get; private set; }
		public bool IsBorderless { get; private set; }
		public string Name { get; private set; }

		public string[] GetAvailableThemes()
		{
			List<string> names = new List<string>();
			if (Directory.Exists(themesDir))
				foreach (string file in Directory.GetFiles(themesDir, "*.xml"))
					names.Add(Path.GetFileNameWithoutExtension(file));
			names.Sort();
			return names.ToArray();
		}

		public void Load(string theme)
		{
			string file = File.Exists(theme) ? theme : Path.Combine(themesDir, theme + ".xml");
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			properties.Clear();
			foreach (XmlElement e in doc.DocumentElement.SelectNodes("Property"))
				properties[e.GetAttribute("Name")] = e.GetAttribute("Value");
			Name = doc.DocumentElement.GetAttribute("Name");
			IsBorderless = FormattingFunctions.IsTrueValue(doc.DocumentElement.GetAttribute("Borderless"));
			Loaded = true;
		}

		public string GetProperty(string name)
		{
			string value;
			return properties.TryGetValue(name, out value) ? value : null;
		}
	}

	/// <summary>The application's properties: the appSettings of the program's own .config file.</summary>
	public class PropertyManager
	{
		private readonly KeyValueConfigurationCollection settings;
		private readonly string appPath;

		public PropertyManager(Assembly program)
		{
			ProgramFile = new Uri(program.CodeBase).LocalPath;
			appPath = Path.GetDirectoryName(ProgramFile) + Path.DirectorySeparatorChar;
			settings = ConfigurationManager.OpenExeConfiguration(ProgramFile).AppSettings.Settings;
			Current = this;
		}

		public static PropertyManager Current { get; private set; }

		/// <summary>The program's own file, where it was started from (not a test runner's shadow copy).</summary>
		public string ProgramFile { get; private set; }

		public string this[string name]
		{
			get
			{
				if (name == Defs.PN.AppPath.ToString())
					return appPath;
				KeyValueConfigurationElement element = settings[name];
				return element == null ? null : element.Value;
			}
		}

		public object GetCodeObject(string name)
		{
			Type type = Type.GetType(this[name] ?? "");
			return type == null ? null : Activator.CreateInstance(type);
		}
	}

	public class AppRegistry
	{
		private readonly string regKey;

		public AppRegistry(string regKey) { this.regKey = regKey; }

		public string GetValue(string name)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regKey))
				return key == null ? null : key.GetValue(name) as string;
		}

		public bool SetValueSafe(string name, object value)
		{
			try
			{
				new RegistryPropsWriter(regKey).Write(name, value);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public abstract class LayoutAdjusterBase
	{
		protected Form form;
		protected Dictionary<string, int> initialDimensions = new Dictionary<string, int>();
		protected Dictionary<string, Point> initialLocations = new Dictionary<string, Point>();

		public bool Initialized { get; private set; }
		public bool SingleCategory { get; set; }

		public virtual void Init(Form form)
		{
			this.form = form;
			Initialized = true;
		}

		public virtual void Adjust(bool borderless, bool themeChanged)
		{
			if (themeChanged)
				AdjustOnThemeChange(borderless);
			AdjustOnDpiChange();
		}

		public void Rebuild(bool borderless)
		{
			Adjust(borderless, true);
		}

		public void Repaint()
		{
			form.Invalidate(true);
		}

		protected virtual void AdjustOnThemeChange(bool borderless) { }
		protected virtual void AdjustOnDpiChange() { }
	}

	/// <summary>
	/// The base of the main window: its settings (registry key, roaming and profile folders, App.config properties),
	/// culture, theme, logging and start-up. At load, before the Load event, it checks the prerequisites and loads
	/// the presets; after it, it applies the stored culture, then the theme (a culture change shows every control again).
	/// </summary>
	public class DvsMain : LocalizableForm
	{
		public static readonly string PresetEditor_PN = "PresetEditor";
		public static readonly string App_TagsEditingEnabled_EN = Controller.UI_EN + "TagsEditingEnabled";
		public const string csTrueRegValue = "true";

		protected static readonly Logger Log = LogManager.GetLogger("FreeVideoToApp");

		protected readonly PropertyManager propman;
		protected readonly LocalizationManager locMgr;
		protected readonly ThemeLoader themeLoader;
		protected readonly AppRegistry registry;
		protected readonly string appAsmName, appRegKey, appRoamingDir, appPersonalProfileDir, versionStr;
		protected readonly string[] availableThemes;
		protected float dpiX = 96f;
		protected bool visualStylesEnabled = Application.RenderWithVisualStyles;
		protected LocalizableForm.SystemThemeChangedHandler systemThemeChangedEvent;

		public DvsMain()
		{
			Assembly program = GetType().Assembly;
			appAsmName = program.GetName().Name;
			versionStr = program.GetName().Version.ToString(3);
			appRegKey = @"Software\" + appAsmName;
			propman = new PropertyManager(program);
			registry = new AppRegistry(appRegKey);
			locMgr = new LocalizationManager(appRegKey);
			locMgr.Add(this);
			themeLoader = new ThemeLoader(Path.Combine(propman[Defs.PN.AppPath.ToString()], "Themes"));
			availableThemes = themeLoader.GetAvailableThemes();
			appRoamingDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appAsmName);
			appPersonalProfileDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), appAsmName) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(appRoamingDir);
			using (Graphics graphics = CreateGraphics())
				dpiX = graphics.DpiX;
		}

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				CheckForPrerequisites();
			}
			catch (ModuleMissingException ex)
			{
				MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}
			LoadPresets();
			base.OnLoad(e);

			locMgr.ApplyCultureForAll(registry.GetValue(Defs.PN.CurrentCulture.ToString()) ?? locMgr.CurrentCulture);
			string theme = registry.GetValue(Defs.PN.CurrentTheme.ToString());
			if (!string.IsNullOrEmpty(theme) && Array.IndexOf(availableThemes, theme) >= 0)
			{
				themeLoader.Load(theme);
				SetTheme(true);
			}
		}

		protected virtual bool CheckForPrerequisites() { return true; }
		protected virtual bool LoadPresets() { return true; }

		public virtual void SetTheme(bool createBackgrounds)
		{
			string backColor = themeLoader.GetProperty("BackColor");
			string foreColor = themeLoader.GetProperty("ForeColor");
			BackColor = string.IsNullOrEmpty(backColor) ? SystemColors.Control : ColorTranslator.FromHtml(backColor);
			ForeColor = string.IsNullOrEmpty(foreColor) ? SystemColors.ControlText : ColorTranslator.FromHtml(foreColor);
		}

		public override void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			this.visualStylesEnabled = visualStylesEnabled;
			if (systemThemeChangedEvent != null)
				systemThemeChangedEvent(visualStylesEnabled);
		}

		public string GetAppTitleWithVersion()
		{
			return Application.ProductName + " " + versionStr;
		}

		public string GetProfileXmlFileName()
		{
			return "Presets.xml";
		}

		public IEnumerable<Control> GetAllBaseFormControls()
		{
			foreach (Control control in Controls)
				yield return control;
		}

		/// <summary>Stand-in for the update server: reports the request it would send to the address in the UpdateServerUrl setting; it sends nothing.</summary>
		public void CheckForUpdates(bool silent)
		{
			StandIn.Report("check for updates " + propman["UpdateServerUrl"] + "?version=" + versionStr);
		}

		/// <summary>Starts the program again (under Mono, the same exe through mono) and closes this window.</summary>
		public void Restart(bool newTask)
		{
			string exe = propman.ProgramFile;
			if (Type.GetType("Mono.Runtime") != null)
				Process.Start("mono", "\"" + exe + "\"");
			else
				Process.Start(exe);
			Close();
		}
	}
}
