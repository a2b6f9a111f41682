// Stand-in for the maker's DVDVideoSoft.Utils data types: items, tracks, tags, errors and presets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace DVDVideoSoft.Utils
{
	public class EventArgs<T> : EventArgs
	{
		public EventArgs(T value) { Value = value; }
		public T Value { get; private set; }
	}

	public class ItemProcessedEventArgs : EventArgs
	{
		public ItemProcessedEventArgs(int index, object state) { Index = index; State = state; }
		public int Index { get; private set; }
		public object State { get; private set; }
	}

	public class ProgressState
	{
		public ProgressState(bool isTotal, double value) { IsTotal = isTotal; Value = value; }
		public bool IsTotal { get; private set; }
		public double Value { get; private set; }
	}

	public class BasicInfo
	{
		public uint TagTrack { get; set; }
		public string TagTitle { get; set; }
		public string TagComment { get; set; }
		public uint TagYear { get; set; }
		public byte[] TagArtWork { get; set; }
		public string TagAlbum { get; set; }
		public string TagArtist { get; set; }
		public string TagGenreName { get; set; }
	}

	public class ConversionInfo : BasicInfo
	{
		public ConversionInfo()
		{
			SelectedVideoTrackId = -1;
			Duration = -1;
			SelectedAudioTrackIds = new List<int> { 0 };
		}

		public int SelectedVideoTrackId { get; set; }
		public double Duration { get; set; }
		public double OriginalFrameRate { get; set; }
		public List<int> SelectedAudioTrackIds { get; private set; }
	}

	public class Track
	{
		public int Index { get; set; }
		public string Codec { get; set; }
		public int Channels { get; set; }
		public string Language { get; set; }

		public override string ToString()
		{
			return string.Format("Track {0}: {1}, {2} ch{3}", Index + 1, Codec, Channels, string.IsNullOrEmpty(Language) ? "" : ", " + Language);
		}
	}

	public class TrackSet
	{
		public TrackSet() { Tracks = new List<Track>(); }
		public IList<Track> Tracks { get; private set; }
	}

	public class ConversionItem
	{
		public ConversionItem(string fileName, string name, ConversionInfo info, TrackSet trackSet)
		{
			FileName = fileName;
			Name = name;
			Info = info;
			TrackSet = trackSet;
		}

		public string FileName { get; private set; }
		public string Name { get; private set; }
		public string OutFileName { get; set; }
		public object Info { get; private set; }
		public object TrackSet { get; private set; }
	}

	public class BasicErrorInfo
	{
		public BasicErrorInfo(Exception exc) { Exc = exc; }
		public Exception Exc { get; private set; }
	}

	public class MediaConvertionException : Exception
	{
		public MediaConvertionException(VideoDefs.DVSConverterError code, string message) : base(message) { Code = (int)code; }
		public int Code { get; private set; }
	}

	public class FileAdditionException : Exception
	{
		public enum ErrorTypeEnum { AlreadyExist, NotMedia }

		public FileAdditionException(string message, ErrorTypeEnum errorType) : base(message) { ErrorType = errorType; }
		public ErrorTypeEnum ErrorType { get; private set; }
	}

	public class ModuleMissingException : Exception
	{
		public ModuleMissingException(string message) : base(message) { }
	}

	public static class VideoDefs
	{
		public enum DVSConverterError { NO_ERROR = 0, INVALID_PRESET = 1, OPEN_FAILED = 2, CONVERT_FAILED = 3 }

		public static readonly string[] VideoExtensions = { ".avi", ".mp4", ".m4v", ".mkv", ".mov", ".wmv", ".flv", ".mpg", ".mpeg", ".webm", ".3gp", ".ts", ".vob" };
		public static readonly string[] TaggableExtensions = { ".mp3", ".mp4", ".m4a", ".m4v", ".mov", ".mkv", ".webm", ".ogg", ".flac", ".wma", ".wmv" };
		public static readonly string AllVideoFormatsFileDialogFilter = "Video files|*" + string.Join(";*", VideoExtensions);

		public static bool IsVideoFormat(string fileName)
		{
			return Array.IndexOf(VideoExtensions, Path.GetExtension(fileName).ToLowerInvariant()) >= 0;
		}

		public static bool IsTaggableFormat(string fileName)
		{
			return Array.IndexOf(TaggableExtensions, Path.GetExtension(fileName ?? "").ToLowerInvariant()) >= 0;
		}
	}

	public static class AudioFormat
	{
		public enum ID { MP3, AAC, WAV }

		public static string GetFormatExt(ID id)
		{
			return "." + id.ToString().ToLowerInvariant();
		}
	}

	public class Preset
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string Category { get; set; }
		public string Extension { get; set; }
		public string Format { get; set; }
		public string VideoCodec { get; set; }
		public string AudioCodec { get; set; }
		public int VideoWidth { get; set; }
		public int VideoHeight { get; set; }
		public int VideoBitrate { get; set; }
		public int AudioBitrate { get; set; }

		public override string ToString() { return Name; }
	}

	/// <summary>Presets.xml: &lt;Presets Default="category"&gt;&lt;Preset Name=".." Category=".." Extension=".." .../&gt;&lt;/Presets&gt;.</summary>
	public class PresetCollection
	{
		private string fileName;

		public PresetCollection()
		{
			Categories = new List<string>();
			Presets = new List<Preset>();
		}

		public IList<string> Categories { get; private set; }
		public IList<Preset> Presets { get; private set; }
		public string DefaultCategory { get; set; }

		public void Load(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			fileName = path;
			Categories.Clear();
			Presets.Clear();
			DefaultCategory = doc.DocumentElement.GetAttribute("Default");
			foreach (XmlElement e in doc.DocumentElement.SelectNodes("Preset"))
			{
				Preset preset = new Preset();
				foreach (var property in typeof(Preset).GetProperties())
				{
					string value = e.GetAttribute(property.Name);
					if (value != "")
						property.SetValue(preset, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
				}
				Add(preset);
			}
		}

		public void Add(Preset preset)
		{
			Presets.Add(preset);
			if (!Categories.Contains(preset.Category))
				Categories.Add(preset.Category);
		}

		public void Save()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Presets");
			root.SetAttribute("Default", DefaultCategory ?? "");
			doc.AppendChild(root);
			foreach (Preset preset in Presets)
			{
				XmlElement e = doc.CreateElement("Preset");
				foreach (var property in typeof(Preset).GetProperties())
				{
					object value = property.GetValue(preset);
					if (value != null)
						e.SetAttribute(property.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
				}
				root.AppendChild(e);
			}
			doc.Save(fileName);
		}
	}
}
