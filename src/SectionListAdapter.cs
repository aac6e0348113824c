using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace BelroDex
{
	/* ------------------------------------ */
	/* SectionListAdapter */
	/* ------------------------------------ */
	/// <summary>
	/// A list of sections, each a header row followed by the rows of its body adapter. Header rows are not selectable.
	/// </summary>
	public class SectionListAdapter : BaseAdapter
	{
		#region Fields

		private Activity _Context;
		private List<Tuple<string, SectionBodyAdapter>> Sections = new List<Tuple<string, SectionBodyAdapter>>();

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an empty sectioned list.
		/// </summary>
		public SectionListAdapter(Activity Context)
		{
			_Context = Context;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds a section: its header text and the adapter of its rows.
		/// </summary>
		public void AddSection(string Header, SectionBodyAdapter Body)
		{
			Sections.Add(new Tuple<string, SectionBodyAdapter>(Header, Body));
			NotifyDataSetChanged();
		}

		/// <summary>
		/// Finds the section of a list position and the position within its body (-1 for the header row).
		/// </summary>
		private Tuple<string, SectionBodyAdapter> Locate(int Position, out int BodyPosition)
		{
			foreach (Tuple<string, SectionBodyAdapter> Section in Sections)
			{
				if (Position <= Section.Item2.Count)
				{
					BodyPosition = Position - 1;
					return Section;
				}
				Position -= Section.Item2.Count + 1;
			}
			throw new ArgumentOutOfRangeException("Position");
		}

		#endregion

		#region BaseAdapter Overrides

		/// <summary>
		/// The number of rows: one header per section plus the rows of its body.
		/// </summary>
		public override int Count
		{
			get
			{
				int Total = 0;
				foreach (Tuple<string, SectionBodyAdapter> Section in Sections) { Total += Section.Item2.Count + 1; }
				return Total;
			}
		}

		/// <summary>
		/// The header text, or the body's item.
		/// </summary>
		public override Java.Lang.Object GetItem(int Position)
		{
			int BodyPosition;
			Tuple<string, SectionBodyAdapter> Section = Locate(Position, out BodyPosition);
			return BodyPosition < 0 ? Section.Item1 : Section.Item2.GetItem(BodyPosition);
		}

		/// <summary>
		/// The position is used as the item id.
		/// </summary>
		public override long GetItemId(int Position) { return Position; }

		/// <summary>
		/// Header rows are not selectable.
		/// </summary>
		public override bool IsEnabled(int Position)
		{
			int BodyPosition;
			Locate(Position, out BodyPosition);
			return BodyPosition >= 0;
		}

		/// <summary>
		/// A header row or a body row.
		/// </summary>
		public override View GetView(int Position, View ConvertView, ViewGroup Parent)
		{
			int BodyPosition;
			Tuple<string, SectionBodyAdapter> Section = Locate(Position, out BodyPosition);
			if (BodyPosition >= 0) { return Section.Item2.GetView(BodyPosition, null, Parent); }

			View Header = _Context.LayoutInflater.Inflate(Resource.Layout.ListItem_SectionHeader, Parent, false);
			Header.FindViewById<TextView>(Resource.Id.TextViewExpandHeader_Title).Text = Section.Item1;
			return Header;
		}

		#endregion
	}
}
