using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.App;
using Android.Views;
using Android.Widget;

namespace BelroDex
{
	/* ------------------------------------ */
	/* SearchResultAdapter */
	/* ------------------------------------ */
	/// <summary>
	/// Lists search results: the source's name, where the keyword was found, the highlighted snippet and the match count.
	/// Picking a row hands its index to the callback.
	/// </summary>
	public class SearchResultAdapter : BaseAdapter
	{
		#region Fields

		private Activity _Context;
		private List<SearchResult> _Items;
		private Action<int> OnResultSelected;
		private ListView ListenedList = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an adapter over the results; OnResultSelected receives the index of a picked result.
		/// </summary>
		public SearchResultAdapter(Activity Context, List<SearchResult> Items, Action<int> OnResultSelected)
		{
			_Context = Context;
			_Items = Items ?? new List<SearchResult>();
			this.OnResultSelected = OnResultSelected;
		}

		#endregion

		#region BaseAdapter Overrides

		/// <summary>
		/// The number of results.
		/// </summary>
		public override int Count { get { return _Items.Count; } }

		/// <summary>
		/// The result's source name.
		/// </summary>
		public override Java.Lang.Object GetItem(int Position) { return _Items[Position].SourceName; }

		/// <summary>
		/// The position is used as the item id.
		/// </summary>
		public override long GetItemId(int Position) { return Position; }

		/// <summary>
		/// A row: source name, location, snippet (HTML) and the number of matches.
		/// </summary>
		public override View GetView(int Position, View ConvertView, ViewGroup Parent)
		{
			ListenTo(Parent as ListView);
			SearchResult Item = _Items[Position];
			View Row = _Context.LayoutInflater.Inflate(Resource.Layout.View_Search, Parent, false);
			Row.FindViewById<TextView>(Resource.Id.TextViewSearchSample_Source).Text = Item.SourceName;
			Row.FindViewById<TextView>(Resource.Id.TextViewSearchSample_Description).Text = Regex.Replace(Item.Type.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
			Utility.SetText(Row.FindViewById<TextView>(Resource.Id.TextViewSearchSample_Preview), Item.Text);
			Row.FindViewById<TextView>(Resource.Id.TextViewSearchSample_WordCount).Text = Item.Count + (Item.Count == 1 ? " match" : " matches");
			return Row;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Hands the picked rows of the list showing this adapter to the callback (once per list).
		/// </summary>
		private void ListenTo(ListView List)
		{
			if (List == null || List == ListenedList) { return; }
			ListenedList = List;
			List.ItemClick += (object Sender, AdapterView.ItemClickEventArgs e) =>
			{
				if (List.Adapter == this) { OnResultSelected?.Invoke(e.Position); }
			};
		}

		#endregion
	}
}
