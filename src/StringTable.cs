// Stand-in for the program's hidden string store, whose data is not here: each id is returned as its own text.
namespace FreeVideoToApp
{
	internal static class StringTable
	{
		public static string Get(int id)
		{
			return id.ToString();
		}
	}
}
