using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FreeVideoToApp;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FreeVideoToApp.Tests
{
	/// <summary>Starts Main as Program does, in a fresh home folder, and reaches its private members.</summary>
	public sealed class MainDriver : IDisposable
	{
		public readonly Main Form;

		/// <summary>Starts Main with a clean registry key and roaming folder; a culture, when given, is stored first as a person's choice.</summary>
		public MainDriver(string culture = null)
		{
			string roaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FreeVideoToApp");
			Assert.StartsWith("/tmp/FreeVideoToApp.Tests/", roaming);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\FreeVideoToApp", false);
			if (Directory.Exists(roaming))
				Directory.Delete(roaming, true);
			if (culture != null)
				Registry.CurrentUser.CreateSubKey(@"Software\FreeVideoToApp").SetValue("CurrentCulture", culture);
			Form = new Main();
			Form.Show();
			Application.DoEvents();
		}

		public object Get(string name)
		{
			Type type = typeof(Main);
			for (; type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
					return field.GetValue(Form);
				PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (property != null)
					return property.GetValue(Form);
			}
			throw new MissingMemberException(name);
		}

		public T Get<T>(string name) { return (T)Get(name); }

		public object Call(string name, params object[] args)
		{
			try
			{
				return typeof(Main).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Form, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		/// <summary>Clicks a control's handler as the form wires it: (sender, EventArgs.Empty).</summary>
		public void Click(string handler) { Call(handler, Form, EventArgs.Empty); Application.DoEvents(); }

		/// <summary>Answers the next showing of a file dialog (Mono's own dialog form) with these files, as a person picking them.</summary>
		public static void AnswerDialog(FileDialog dialog, params string[] files)
		{
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form form = (Form)typeof(FileDialog).GetField("form", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				if (form == null || !form.Visible)
					return;
				timer.Dispose();
				Control name = (Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				name.Text = files.Length == 1 ? files[0] : "\"" + string.Join("\" \"", files) + "\"";
				((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
			};
			timer.Start();
		}

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
			Application.DoEvents();
		}
	}
}
