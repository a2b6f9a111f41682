// Stand-in for the audio player (a device): nothing is played; each request is reported through StandIn.
using System.IO;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.VideoUtils
{
	public class AudioFilePlayer
	{
		public string FileName { get; private set; }
		public bool IsOpen { get; private set; }

		public void Open(string fileName)
		{
			IsOpen = File.Exists(fileName);
			FileName = IsOpen ? fileName : null;
			StandIn.Report("player open " + fileName + (IsOpen ? "" : " (not found)"));
		}

		public void Play(bool loop)
		{
			StandIn.Report("player play " + FileName);
		}

		public void Close()
		{
			StandIn.Report("player close " + FileName);
			IsOpen = false;
			FileName = null;
		}
	}
}
