// Stand-in for the maker's converter engine (DVDVideoSoft.AVConverter): ffprobe reads the files, ffmpeg converts them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using FFMpegCore;
using NLog;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AVConverter
{
	public class AVConverter : IAVConverter
	{
		private readonly Logger log;
		private readonly ManualResetEvent clientReady = new ManualResetEvent(false);
		private readonly object sync = new object();
		private IMediaTagsWriter tagsWriter;
		private TrackSet tracks;
		private Process process;
		private volatile bool cancelled;
		private bool? usable;
		private string[] formats, codecs;

		public AVConverter(Logger log) { this.log = log; ErrorInfos = new List<BasicErrorInfo>(); Close(); }

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event EventHandler<RunWorkerCompletedEventArgs> Complete;
		public event EventHandler<ItemProcessedEventArgs> ItemProcessed;
		public event EventHandler<EventArgs<int>> ProceedToNextItem;

		public bool IsUsable { get { return (bool)(usable ?? (usable = Run("ffmpeg", "-version") != null && Run("ffprobe", "-version") != null)); } }
		public double Duration { get; private set; }
		public int FirstVideoTrackIndex { get; private set; }
		public double OriginalFrameRate { get; private set; }
		public IList<BasicErrorInfo> ErrorInfos { get; private set; }
		public string[] SupportedVideoFormats { get { return formats ?? (formats = Available("-muxers", "mp4", "mov", "matroska", "avi", "webm", "mp3", "adts", "wav")); } }
		public string[] SupportedVideoCodecs { get { return codecs ?? (codecs = Available("-encoders", "libx264", "libx265", "mpeg4", "libvpx", "aac", "libmp3lame", "ac3", "pcm_s16le")); } }
		public string[] VideoExtensions { get { return VideoDefs.VideoExtensions; } }

		public void Init(IMediaTagsWriter tagsWriter, string appFolder, bool verbose) { this.tagsWriter = tagsWriter; }
		public void SetTempPath(string path) { }
		public void ClientIsReadyToReceiveNotifications(object sender, EventArgs e) { clientReady.Set(); }
		public object GetAudioTracks() { return tracks; }

		public void Open(string fileName)
		{
			Close();
			IMediaAnalysis media = null;
			try { media = FFProbe.Analyse(Native(fileName)); }
			catch (Exception ex) { log?.Debug("ffprobe failed for " + fileName + ": " + ex.Message); }
			List<VideoStream> videos = media == null ? new List<VideoStream>() : media.VideoStreams.Where(s => s.Disposition == null || !s.Disposition.ContainsKey("attached_pic") || !s.Disposition["attached_pic"]).ToList();
			if (media == null || (videos.Count == 0 && media.AudioStreams.Count == 0))
				throw new FileAdditionException("Not a media file: " + fileName, FileAdditionException.ErrorTypeEnum.NotMedia);
			Duration = media.Duration.TotalSeconds > 0 ? media.Duration.TotalSeconds : -1;
			if (videos.Count > 0)
			{
				FirstVideoTrackIndex = videos[0].Index;
				OriginalFrameRate = videos[0].AverageFrameRate > 0 ? videos[0].AverageFrameRate : videos[0].RealFrameRate;
			}
			for (int i = 0; i < media.AudioStreams.Count; i++)
			{
				AudioStream a = media.AudioStreams[i];
				tracks.Tracks.Add(new Track { Index = i, Codec = a.CodecName, Channels = a.Channels ?? 0, Language = a.Language });
			}
		}

		public void Close()
		{
			// A new set, as the caller keeps the one it got from GetAudioTracks.
			tracks = new TrackSet();
			Duration = -1;
			FirstVideoTrackIndex = -1;
			OriginalFrameRate = 0;
		}

		public void Convert(IList<ConversionItem> items, Preset preset, bool iTunesPlaylist)
		{
			List<ConversionItem> batch = new List<ConversionItem>(items);
			cancelled = false;
			clientReady.Reset();
			ErrorInfos = new List<BasicErrorInfo>(new BasicErrorInfo[batch.Count]);
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += (s, e) => RunBatch(batch, preset);
			// Completion goes through the worker, so it reaches the thread that called Convert when that thread has a context.
			worker.RunWorkerCompleted += (s, e) =>
			{
				if (e.Error != null)
					log?.Error(e.Error, "Conversion batch failed");
				Complete?.Invoke(this, new RunWorkerCompletedEventArgs(null, e.Error, cancelled));
			};
			worker.RunWorkerAsync();
		}

		public void Cancel()
		{
			cancelled = true;
			clientReady.Set();
			lock (sync)
			{
				try { if (process != null && !process.HasExited) process.Kill(); }
				catch (Exception ex) { log?.Warn("Could not stop ffmpeg: " + ex.Message); }
			}
		}

		private void RunBatch(IList<ConversionItem> items, Preset preset)
		{
			// The progress window signals from its Load event; the time-out covers a window that does not load again.
			clientReady.WaitOne(TimeSpan.FromSeconds(10));
			for (int i = 0; i < items.Count && !cancelled; i++)
			{
				ProceedToNextItem?.Invoke(this, new EventArgs<int>(i));
				MediaConvertionException error;
				try { error = ConvertItem(items[i], preset, i, items.Count); }
				catch (Exception ex) { error = new MediaConvertionException(VideoDefs.DVSConverterError.CONVERT_FAILED, ex.Message); }
				if (cancelled)
					break;
				ErrorInfos[i] = error == null ? null : new BasicErrorInfo(error);
				if (error != null)
					log?.Error("Conversion of " + items[i].FileName + " failed: " + error.Message);
				ItemProcessed?.Invoke(this, new ItemProcessedEventArgs(i, ErrorInfos[i]));
			}
		}

		private MediaConvertionException ConvertItem(ConversionItem item, Preset preset, int index, int count)
		{
			string input = Native(item.FileName), output = Native(item.OutFileName);
			if (!File.Exists(input))
				return new MediaConvertionException(VideoDefs.DVSConverterError.OPEN_FAILED, "File not found: " + item.FileName);
			ConversionInfo info = item.Info as ConversionInfo;
			TrackSet set = item.TrackSet as TrackSet;
			bool video = !string.IsNullOrEmpty(preset.VideoCodec);
			StringBuilder args = new StringBuilder("-hide_banner -nostdin -nostats -y -i " + Quote(input));
			if (set != null && video)
				args.Append(" -map 0:v:0?");
			if (set != null && set.Tracks.Count > 0 && info != null && info.SelectedAudioTrackIds.Count > 0)
				args.Append(" -map 0:a:" + info.SelectedAudioTrackIds[0]);
			if (!video)
				args.Append(" -vn");
			else
			{
				args.Append(" -c:v " + preset.VideoCodec + " -pix_fmt yuv420p");
				if (preset.VideoWidth > 0 && preset.VideoHeight > 0)
					args.AppendFormat(" -vf scale={0}:{1},setsar=1", preset.VideoWidth, preset.VideoHeight);
				if (preset.VideoBitrate > 0)
					args.Append(" -b:v " + preset.VideoBitrate + "k");
			}
			if (!string.IsNullOrEmpty(preset.AudioCodec))
				args.Append(" -c:a " + preset.AudioCodec);
			if (preset.AudioBitrate > 0)
				args.Append(" -b:a " + preset.AudioBitrate + "k");
			if (!string.IsNullOrEmpty(preset.Format))
				args.Append(" -f " + preset.Format);
			args.Append(" -sn -progress pipe:1 " + Quote(output));
			log?.Debug("ffmpeg " + args);

			string lastError = "";
			Process p = new Process { StartInfo = StartInfo("ffmpeg", args.ToString()) };
			p.ErrorDataReceived += (s, e) => { if (!string.IsNullOrWhiteSpace(e.Data)) lastError = e.Data.Trim(); };
			lock (sync)
			{
				if (cancelled)
					return null;
				p.Start();
				process = p;
			}
			try
			{
				p.BeginErrorReadLine();
				double duration = info != null ? info.Duration : -1;
				int percent = 0;
				string line;
				while ((line = p.StandardOutput.ReadLine()) != null)
				{
					long us;
					if (duration > 0 && line.StartsWith("out_time_ms=") && long.TryParse(line.Substring(12), NumberStyles.Integer, CultureInfo.InvariantCulture, out us))
						percent = Report((int)Math.Min(99, us / 10000.0 / duration), percent, index, count);
				}
				p.WaitForExit();
				if (cancelled)
				{
					try { File.Delete(output); }
					catch (Exception ex) { log?.Warn("Could not delete " + output + ": " + ex.Message); }
					return null;
				}
				if (p.ExitCode != 0)
					return new MediaConvertionException(VideoDefs.DVSConverterError.CONVERT_FAILED, "ffmpeg exit code " + p.ExitCode + ": " + lastError);
			}
			finally
			{
				lock (sync) process = null;
				p.Dispose();
			}
			Report(100, 0, index, count);
			if (tagsWriter != null && VideoDefs.IsTaggableFormat(output) && item.Info is BasicInfo)
			{
				try { tagsWriter.Write(output, (BasicInfo)item.Info); }
				catch (Exception ex) { log?.Warn("Could not write tags to " + item.OutFileName + ": " + ex.Message); }
			}
			return null;
		}

		private int Report(int percent, int last, int index, int count)
		{
			if (percent != last && ProgressChanged != null)
			{
				ProgressChanged(this, new ProgressChangedEventArgs(percent, new ProgressState(false, percent)));
				int total = (index * 100 + percent) / count;
				ProgressChanged(this, new ProgressChangedEventArgs(total, new ProgressState(true, total)));
			}
			return percent;
		}

		private static string[] Available(string list, params string[] names)
		{
			string text = Run("ffmpeg", "-hide_banner " + list) ?? "";
			return names.Where(n => Regex.IsMatch(text, @"^\s*\S+\s+" + n + @"\s", RegexOptions.Multiline)).ToArray();
		}

		private static string Run(string exe, string args)
		{
			try
			{
				using (Process p = Process.Start(StartInfo(exe, args)))
				{
					p.ErrorDataReceived += (s, e) => { };
					p.BeginErrorReadLine();
					string output = p.StandardOutput.ReadToEnd();
					p.WaitForExit();
					return p.ExitCode == 0 ? output : null;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static ProcessStartInfo StartInfo(string exe, string args)
		{
			return new ProcessStartInfo(exe, args) { UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true };
		}

		// The program builds some paths with '\'; ffmpeg outside Windows needs '/'.
		private static string Native(string path) { return Path.DirectorySeparatorChar == '/' && path != null ? path.Replace('\\', '/') : path; }

		private static string Quote(string path) { return "\"" + path.Replace("\"", "\\\"") + "\""; }
	}
}
