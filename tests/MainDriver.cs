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

		/// <summary>The program's roaming folder, under the tests' own home.</summary>
		public static readonly string Roaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FreeVideoToApp");

		/// <summary>Starts Main with a clean registry key and roaming folder; the name/value pairs given are stored first, as a person's earlier choices.</summary>
		public MainDriver(params string[] stored) : this(true, stored)
		{
		}

		/// <summary>Starts Main again after another run when clean is false: what that run stored stays.</summary>
		public MainDriver(bool clean, params string[] stored)
		{
			Assert.StartsWith("/tmp/FreeVideoToApp.Tests/", Roaming);
			if (clean)
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\FreeVideoToApp", false);
			if (clean && Directory.Exists(Roaming))
				Directory.Delete(Roaming, true);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\FreeVideoToApp"))
				for (int i = 0; i < stored.Length; i += 2)
					key.SetValue(stored[i], stored[i + 1]);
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

		/// <summary>Answers the next showing of a file dialog (Mono's own dialog form) with these files, as a person typing them.</summary>
		public static void AnswerDialog(FileDialog dialog, params string[] files)
		{
			WhenShown(() => DialogForm(dialog), form =>
			{
				Control name = (Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
				name.Text = files.Length == 1 ? files[0] : "\"" + string.Join("\" \"", files) + "\"";
				((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
			});
		}

		/// <summary>Answers the next showing of a folder dialog with this folder, as a person choosing it.</summary>
		public static void AnswerDialog(FolderBrowserDialog dialog, string folder)
		{
			dialog.SelectedPath = folder;
			WhenShown(() => DialogForm(dialog), form => ((Button)typeof(FolderBrowserDialog).GetField("okButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick());
		}

		private static Form DialogForm(CommonDialog dialog)
		{
			return (Form)typeof(CommonDialog).GetField("form", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
		}

		/// <summary>Acts on a form as soon as it is shown (a modal one included), the way a person would.</summary>
		public static void WhenShown(Func<Form> find, Action<Form> act)
		{
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form form = find();
				if (form == null || !form.Visible)
					return;
				timer.Dispose();
				act(form);
			};
			timer.Start();
		}

		public static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
			Application.DoEvents();
		}
	}
}
