// Stand-in for the maker's tags writer (DVDVideoSoft.AVConverter.MediaTagsWriter): TagLibSharp reads and writes the tags.
using System;
using NLog;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AVConverter
{
	public class MediaTagsWriter : IMediaTagsWriter, IMediaTagsReader
	{
		private Logger log;

		public bool Initialized { get; private set; }

		public void Init(string appFolder)
		{
			try { Initialized = TagLibLoads(); }
			catch (Exception) { Initialized = false; }
		}

		// Kept apart so that a missing TagLib assembly fails inside Init's try.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool TagLibLoads() { return TagLib.SupportedMimeType.AllExtensions != null; }

		public void SetLogger(Logger log) { this.log = log; }

		public BasicInfo Read(string fileName)
		{
			try
			{
				using (TagLib.File file = TagLib.File.Create(fileName))
				{
					TagLib.Tag tag = file.Tag;
					return new BasicInfo
					{
						TagTrack = tag.Track,
						TagTitle = tag.Title,
						TagComment = tag.Comment,
						TagYear = tag.Year,
						TagArtWork = tag.Pictures.Length > 0 ? tag.Pictures[0].Data.Data : null,
						TagAlbum = tag.Album,
						TagArtist = tag.FirstPerformer,
						TagGenreName = tag.FirstGenre
					};
				}
			}
			catch (Exception ex)
			{
				log?.Warn("Could not read tags of " + fileName + ": " + ex.Message);
				return null;
			}
		}

		public void Write(string fileName, BasicInfo tags)
		{
			using (TagLib.File file = TagLib.File.Create(fileName))
			{
				TagLib.Tag tag = file.Tag;
				if (tags.TagTrack != 0) tag.Track = tags.TagTrack;
				if (tags.TagTitle != null) tag.Title = tags.TagTitle;
				if (tags.TagComment != null) tag.Comment = tags.TagComment;
				if (tags.TagYear != 0) tag.Year = tags.TagYear;
				if (tags.TagArtWork != null && tags.TagArtWork.Length > 0) tag.Pictures = new TagLib.IPicture[] { new TagLib.Picture(new TagLib.ByteVector(tags.TagArtWork)) { Type = TagLib.PictureType.FrontCover } };
				if (tags.TagAlbum != null) tag.Album = tags.TagAlbum;
				if (tags.TagArtist != null) tag.Performers = new[] { tags.TagArtist };
				if (tags.TagGenreName != null) tag.Genres = new[] { tags.TagGenreName };
				file.Save();
			}
		}
	}
}
