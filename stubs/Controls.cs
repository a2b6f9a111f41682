// Stand-in for the maker's DVDVideoSoft.Controls: a skinnable list view and an owner-drawn two-line combo box.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.Controls
{
	public class SkinListView : ListView
	{
		public bool DrawBackgroundImage { get; set; }

		public void SetBackground(Bitmap background)
		{
			BackgroundImage = DrawBackgroundImage ? background : null;
		}

		private static readonly FieldInfo monoFocusedIndex = typeof(ListView).GetField("focused_item_index", BindingFlags.Instance | BindingFlags.NonPublic);

		protected override void OnGotFocus(EventArgs e)
		{
			ForgetStaleFocus();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			ForgetStaleFocus();
			base.OnLostFocus(e);
		}

		/// <summary>Mono keeps a stale focused row index when rows are removed between BeginUpdate and EndUpdate,
		/// and its own focus and paint code then fail on it: such an index is dropped.</summary>
		private void ForgetStaleFocus()
		{
			if (monoFocusedIndex != null && (int)monoFocusedIndex.GetValue(this) >= Items.Count)
				monoFocusedIndex.SetValue(this, -1);
		}

		public void Refresh(bool backgroundOnly)
		{
			if (backgroundOnly)
				Invalidate();
			else
				Refresh();
		}
	}

	public class CustomListItemRow
	{
		public CustomListItemRow(string line1, string line2) { Line1 = line1; Line2 = line2; }
		public string Line1 { get; private set; }
		public string Line2 { get; private set; }
	}

	public class CustomListItem<T>
	{
		public CustomListItem(object obj, T row) { Object = obj; Row = row; }
		public object Object { get; private set; }
		public T Row { get; private set; }
		public override string ToString() { return Object.ToString(); }
	}

	public static class GuiLib
	{
		public static IList<CustomListItem<CustomListItemRow>> CreateCustomItemsList(IList<Preset> presets)
		{
			List<CustomListItem<CustomListItemRow>> items = new List<CustomListItem<CustomListItemRow>>();
			foreach (Preset preset in presets)
				items.Add(new CustomListItem<CustomListItemRow>(preset, new CustomListItemRow(preset.Name, preset.Description)));
			return items;
		}
	}

	/// <summary>A combo box whose items show a bold first line and a smaller second line.</summary>
	public class DoubleCombo : ComboBox
	{
		public DoubleCombo()
		{
			Line1Font = Font;
			Line2Font = Font;
			PreciseHeight = 30;
		}

		public bool DynamicItemHeight { get; set; }
		public Font Line1Font { get; set; }
		public Font Line2Font { get; set; }

		/// <summary>The height of each item and of the closed box. Mono sizes the open list from ItemHeight and the
		/// closed box from the combo's own font (its height plus 8), so both follow it; the lines keep their fonts.</summary>
		public int PreciseHeight
		{
			get { return ItemHeight; }
			set
			{
				ItemHeight = value;
				Font = new Font(Font.FontFamily, Font.Size * (value - 8) / Font.Height, Font.Style, Font.Unit);
			}
		}

		public void SetItems(IList<CustomListItem<CustomListItemRow>> items)
		{
			BeginUpdate();
			Items.Clear();
			foreach (CustomListItem<CustomListItemRow> item in items)
				Items.Add(item);
			EndUpdate();
		}

		public int IndexOf(object obj)
		{
			for (int i = 0; i < Items.Count; i++)
				if (((CustomListItem<CustomListItemRow>)Items[i]).Object == obj)
					return i;
			return -1;
		}

		public void AdjustTheme()
		{
			Invalidate();
		}

		public void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			FlatStyle = visualStylesEnabled ? FlatStyle.Standard : FlatStyle.Flat;
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = PreciseHeight;
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				CustomListItemRow row = ((CustomListItem<CustomListItemRow>)Items[e.Index]).Row;
				bool selected = (e.State & DrawItemState.Selected) != 0;
				Color color = selected ? SystemColors.HighlightText : ForeColor;
				TextRenderer.DrawText(e.Graphics, row.Line1, new Font(Line1Font, FontStyle.Bold), new Point(e.Bounds.X + 2, e.Bounds.Y + 1), color);
				TextRenderer.DrawText(e.Graphics, row.Line2, Line2Font, new Point(e.Bounds.X + 2, e.Bounds.Y + e.Bounds.Height / 2), color);
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}
