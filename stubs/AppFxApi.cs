// Stand-in for the maker's DVDVideoSoft.AppFxApi contracts: the interfaces and delegates the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NLog;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AppFxApi
{
	public delegate void VoidStringDelegate(string value);
	public delegate void VoidIntDelegate(int value);

	public interface IAppExtender
	{
		object DoAction(string action, object sender, object data, object extra);
	}

	public interface IMediaTagsReader
	{
		BasicInfo Read(string fileName);
	}

	public interface IMediaTagsWriter
	{
		bool Initialized { get; }
		void Init(string appFolder);
		void SetLogger(Logger log);
		void Write(string fileName, BasicInfo tags);
	}

	public interface IAVConverter
	{
		event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		event EventHandler<RunWorkerCompletedEventArgs> Complete;
		event EventHandler<ItemProcessedEventArgs> ItemProcessed;
		event EventHandler<EventArgs<int>> ProceedToNextItem;

		bool IsUsable { get; }
		double Duration { get; }
		int FirstVideoTrackIndex { get; }
		double OriginalFrameRate { get; }
		IList<BasicErrorInfo> ErrorInfos { get; }
		string[] SupportedVideoFormats { get; }
		string[] SupportedVideoCodecs { get; }
		string[] VideoExtensions { get; }

		void Init(IMediaTagsWriter tagsWriter, string appFolder, bool verbose);
		void SetTempPath(string path);
		void ClientIsReadyToReceiveNotifications(object sender, EventArgs e);
		void Open(string fileName);
		object GetAudioTracks();
		void Close();
		void Convert(IList<ConversionItem> items, Preset preset, bool iTunesPlaylist);
		void Cancel();
	}

	public interface IPropsSaveToHelper
	{
		void SaveTo(IPropsWriter writer);
	}

	public interface IPropsReader
	{
		IDictionary<string, object> ReadAll();
	}

	public interface IPropsWriter
	{
		void Write(string name, object value);
	}
}
