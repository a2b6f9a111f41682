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

		public MainDriver()
		{
			string roaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FreeVideoToApp");
			Assert.StartsWith("/tmp/FreeVideoToApp.Tests/", roaming);
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\FreeVideoToApp", false);
			if (Directory.Exists(roaming))
				Directory.Delete(roaming, true);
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

		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
			Application.DoEvents();
		}
	}
}
