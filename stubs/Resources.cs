// Stand-in for the maker's DVDVideoSoft.Resources: the common texts shared by its programs.
namespace DVDVideoSoft.Resources
{
	public static class CommonData
	{
		public static string FilesNotOpened { get { return "These files were not added:"; } }
		public static string Play { get { return "Play"; } }
		public static string Stop { get { return "Stop"; } }
		public static string Warning { get { return "Warning"; } }
	}
}
