// Stand-in for the maker's tags dialog (DVDVideoSoft.DialogForms.TagsForm).
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using NLog;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.DialogForms
{
	public class TagsForm : LocalizableForm
	{
		private static readonly string[] names = { "Title", "Artist", "Album", "Genre", "Comment", "Year", "Track" };
		private static readonly string[] properties = { "TagTitle", "TagArtist", "TagAlbum", "TagGenreName", "TagComment", "TagYear", "TagTrack" };
		private readonly TextBox[] boxes = new TextBox[names.Length];

		public TagsForm(Logger log)
		{
			DialogLayout.Setup(this, "Tags", 360, names.Length);
			for (int i = 0; i < names.Length; i++)
				boxes[i] = DialogLayout.AddBox(this, i, names[i].ToLowerInvariant() + "Box", names[i] + ":");
		}

		/// <summary>Shows the first item's tags; on OK writes the fields the user changed into every item.</summary>
		public bool ShowModal(IWin32Window owner, IList<ConversionItem> items)
		{
			if (items == null || items.Count == 0)
				return false;
			Text = items.Count == 1 ? "Tags - " + items[0].Name : string.Format("Tags - {0} files", items.Count);
			BasicInfo first = items[0].Info as BasicInfo ?? new BasicInfo();
			string[] before = new string[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				object value = typeof(BasicInfo).GetProperty(properties[i]).GetValue(first);
				boxes[i].Text = before[i] = value == null || value.Equals(0u) ? "" : value.ToString();
			}
			if (ShowDialog(owner) != DialogResult.OK)
				return false;

			for (int i = 0; i < names.Length; i++)
			{
				string text = boxes[i].Text.Trim();
				if (text == before[i])
					continue;
				PropertyInfo property = typeof(BasicInfo).GetProperty(properties[i]);
				uint number;
				object value = property.PropertyType == typeof(string) ? text : (object)(uint.TryParse(text, out number) ? number : 0u);
				foreach (ConversionItem item in items)
					if (item.Info is BasicInfo)
						property.SetValue(item.Info, value);
			}
			return true;
		}
	}
}
