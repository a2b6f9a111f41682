/*
 * Assigns four name strings to static fields in a static constructor, which runs once before Main
 * is first used.
 */
using DVDVideoSoft.AppFx;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		#region Private constants

		static Main()
		{
            // Only this name gets the Controller.UI_EN prefix; the other three are plain literals.
            iTunesPlaylistEnabled_PN = Controller.UI_EN + @"iTunesPlaylistEnabled";
            LastOutputFolder_PN = @"LastOutputFolder";
            LastPresetIndex_PN = @"LastPresetIndex";
            LastCategoryIndex_PN = @"LastCategoryIndex";
		}

		#endregion Private constants
	}
}
