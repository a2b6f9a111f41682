// Stand-in for the maker's property store: named values read from and saved to a registry key (Mono's registry works).
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;
using DVDVideoSoft.AppFxApi;

namespace DVDVideoSoft.Utils
{
	public class PropsProvider : IPropsSaveToHelper
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public PropsProvider(IPropsReader reader)
		{
			foreach (KeyValuePair<string, object> pair in reader.ReadAll())
				values[pair.Key] = pair.Value;
		}

		public bool ContainsKey(string name) { return values.ContainsKey(name); }

		public object this[string name] { get { object value; return values.TryGetValue(name, out value) ? value : null; } }

		public void Set(string name, object value) { values[name] = value; }

		public T Get<T>(string name, T defaultValue)
		{
			object value = this[name];
			if (value == null)
				return defaultValue;
			if (value is T)
				return (T)value;
			try
			{
				return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		public string GetString(string name) { return Get<string>(name, null); }

		public int GetInt(string name) { return Get(name, 0); }

		public void SaveTo(IPropsWriter writer)
		{
			foreach (KeyValuePair<string, object> pair in values)
				writer.Write(pair.Key, pair.Value);
		}
	}

	public class RegistryPropsReader : IPropsReader
	{
		private readonly string keyName;

		public RegistryPropsReader(string keyName) { this.keyName = keyName; }

		public IDictionary<string, object> ReadAll()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
			{
				if (key != null)
					foreach (string name in key.GetValueNames())
						result[name] = key.GetValue(name);
			}
			return result;
		}
	}

	public class RegistryPropsWriter : IPropsWriter
	{
		private readonly string keyName;

		public RegistryPropsWriter(string keyName) { this.keyName = keyName; }

		public void Write(string name, object value)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
			{
				if (value is string[] || value is int)
					key.SetValue(name, value);
				else if (value != null)
					key.SetValue(name, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}
	}
}
