using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace BelroDex
{
	/* ------------------------------------ */
	/* ListItemAdapter */
	/* ------------------------------------ */
	/// <summary>
	/// Shows ListItems in the list dialog: a title and up to two subtitles per row.
	/// </summary>
	public class ListItemAdapter : BaseAdapter
	{
		#region Fields

		private Activity _Context;
		private List<ListItem> _Items;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an adapter over the items (the same list instance: Refresh shows its changes).
		/// </summary>
		public ListItemAdapter(Activity Context, List<ListItem> Items)
		{
			_Context = Context;
			_Items = Items ?? new List<ListItem>();
		}

		#endregion

		#region BaseAdapter Overrides

		/// <summary>
		/// The number of items.
		/// </summary>
		public override int Count { get { return _Items.Count; } }

		/// <summary>
		/// The item's tag.
		/// </summary>
		public override Java.Lang.Object GetItem(int Position) { return _Items[Position].Tag; }

		/// <summary>
		/// The position is used as the item id.
		/// </summary>
		public override long GetItemId(int Position) { return Position; }

		/// <summary>
		/// A row: title (bold when highlighted), first and second subtitle (hidden when empty).
		/// </summary>
		public override View GetView(int Position, View ConvertView, ViewGroup Parent)
		{
			ListItem Item = _Items[Position];
			View Row = _Context.LayoutInflater.Inflate(Resource.Layout.ListItem_TitleWithSubtitles, Parent, false);
			TextView Title = Row.FindViewById<TextView>(Android.Resource.Id.Title);
			Title.Text = Item.Title;
			Title.Tag = ((int)(Item.IsHighlighted ? App.TextAppearances.MediumBlueBold : App.TextAppearances.MediumBlack)).ToString();
			SetSubtitle(Row.FindViewById<TextView>(Resource.Id.TextViewExpandHeader_Subtitle1), Item.Subtitle1);
			SetSubtitle(Row.FindViewById<TextView>(Resource.Id.TextViewExpandHeader_Subtitle2), Item.Subtitle2);
			App.UpdateTextAppearance(Title);
			return Row;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Shows the changes made to the items.
		/// </summary>
		public void Refresh()
		{
			NotifyDataSetChanged();
		}

		private static void SetSubtitle(TextView View, string Text)
		{
			View.Text = Text;
			View.Visibility = string.IsNullOrEmpty(Text) ? ViewStates.Gone : ViewStates.Visible;
		}

		#endregion
	}
}
