/*
 * Makes the test media with the ffmpeg command line and reads stream facts back with ffprobe, both
 * run as child processes. Each field is a path filled by a static initializer, so the clips are
 * made before the class is first used, in the order the fields are declared. A clip already on
 * disk is reused rather than made again, while the non-media file is rewritten each time.
 */
using System.Diagnostics;
using System.IO;

namespace FreeVideoToApp.Tests
{
	/// <summary>Media files made with ffmpeg once per run: two clips, a tone and a file that is not media.</summary>
	public static class Clips
	{
		/// <summary>
		/// Folder must stay declared above the other fields: static initializers run in text order,
		/// and Make and Write read Folder while those fields are being set.
		/// </summary>
		public static readonly string Folder = "/tmp/FreeVideoToApp.Tests/clips/";
		/// <summary>
		/// Two sine tracks of different pitch, tagged eng and ger, and a title tag give the tests a
		/// file with two audio tracks and a known title; -shortest keeps it at 2 seconds.
		/// </summary>
		public static readonly string TwoAudio = Make("two_audio.mp4", "-f lavfi -i testsrc=duration=2:size=320x240:rate=25 -f lavfi -i sine=frequency=440:duration=2 -f lavfi -i sine=frequency=880:duration=2 -map 0 -map 1 -map 2 -metadata:s:a:0 language=eng -metadata:s:a:1 language=ger -metadata title=\"Clip Title\" -c:v libx264 -c:a aac -shortest");
		public static readonly string OneAudio = Make("one_audio.mp4", "-f lavfi -i testsrc=duration=3:size=320x240:rate=25 -f lavfi -i sine=frequency=440:duration=3 -c:v libx264 -c:a aac -shortest");
		public static readonly string Tone = Make("tone.mp3", "-f lavfi -i sine=frequency=440:duration=2 -c:a libmp3lame");
		public static readonly string NotMedia = Write("not_media.mp4", "this is not a video");

		/// <summary>
		/// Sixty seconds long, so a conversion of it is still running when a test stops the batch.
		/// </summary>
		public static readonly string Long = Make("long.mp4", "-f lavfi -i testsrc=duration=60:size=640x480:rate=25 -f lavfi -i sine=frequency=440:duration=60 -c:v libx264 -preset ultrafast -c:a aac -shortest");

		/// <summary>What ffprobe says of a file's streams: codec,width,height a line.</summary>
		public static string Probe(string file)
		{
			ProcessStartInfo start = new ProcessStartInfo("ffprobe", "-v error -show_entries stream=codec_name,width,height -of csv=p=0 \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process process = Process.Start(start))
				return process.StandardOutput.ReadToEnd().Trim();
		}

		private static string Make(string name, string arguments)
		{
			Directory.CreateDirectory(Folder);
			string path = Folder + name;
			// The file is kept between runs under /tmp, so a changed argument string has no effect
			// until the old clip is deleted.
			if (!File.Exists(path))
			{
				ProcessStartInfo start = new ProcessStartInfo("ffmpeg", "-v error -y " + arguments + " " + path) { UseShellExecute = false };
				using (Process process = Process.Start(start))
					process.WaitForExit();
			}
			return path;
		}

		private static string Write(string name, string text)
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(Folder + name, text);
			return Folder + name;
		}
	}
}
