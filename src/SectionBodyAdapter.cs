using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace BelroDex
{
	/* ------------------------------------ */
	/* SectionBodyAdapter */
	/* ------------------------------------ */
	/// <summary>
	/// Lists diseases, one row each, the name in the row's @android:id/title (the disease list's sections, see-also and applies-to lists).
	/// </summary>
	public class SectionBodyAdapter : BaseAdapter
	{
		#region Fields

		private Activity _Context;
		private List<Disease> _Items;
		private bool ShowOtherNames;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an adapter over the diseases; ShowOtherNames adds the other names under each name.
		/// </summary>
		public SectionBodyAdapter(Activity Context, List<Disease> Items, bool ShowOtherNames)
		{
			_Context = Context;
			_Items = Items ?? new List<Disease>();
			this.ShowOtherNames = ShowOtherNames;
		}

		#endregion

		#region BaseAdapter Overrides

		/// <summary>
		/// The number of diseases.
		/// </summary>
		public override int Count { get { return _Items.Count; } }

		/// <summary>
		/// The disease's name.
		/// </summary>
		public override Java.Lang.Object GetItem(int Position) { return _Items[Position].Name; }

		/// <summary>
		/// The position is used as the item id.
		/// </summary>
		public override long GetItemId(int Position) { return Position; }

		/// <summary>
		/// A row: the disease's name and, if asked for, its other names.
		/// </summary>
		public override View GetView(int Position, View ConvertView, ViewGroup Parent)
		{
			Disease Item = _Items[Position];
			View Row = _Context.LayoutInflater.Inflate(Resource.Layout.ListItem_TitleWithSubtitles, Parent, false);
			Row.FindViewById<TextView>(Android.Resource.Id.Title).Text = Item.Name;
			TextView Subtitle = Row.FindViewById<TextView>(Resource.Id.TextViewExpandHeader_Subtitle1);
			Subtitle.Text = Item.OtherNames ?? "";
			Subtitle.Visibility = ShowOtherNames && !string.IsNullOrEmpty(Item.OtherNames) ? ViewStates.Visible : ViewStates.Gone;
			Row.FindViewById<TextView>(Resource.Id.TextViewExpandHeader_Subtitle2).Visibility = ViewStates.Gone;
			return Row;
		}

		#endregion
	}
}
