using System;

namespace BelroDex
{
	/* ------------------------------------ */
	/* ListItem */
	/* ------------------------------------ */
	/// <summary>
	/// A row of the list dialog (App.ShowList): a title, two subtitles and a tag handed back on selection.
	/// </summary>
	public class ListItem
	{
		#region Properties

		/// <summary>
		/// Gets the index of the item.
		/// </summary>
		public int Index { get; private set; }

		/// <summary>
		/// Gets the title of the item.
		/// </summary>
		public string Title { get; private set; }

		/// <summary>
		/// Gets the first subtitle of the item.
		/// </summary>
		public string Subtitle1 { get; private set; }

		/// <summary>
		/// Gets the second subtitle of the item.
		/// </summary>
		public string Subtitle2 { get; private set; }

		/// <summary>
		/// Gets or sets the tag handed back when the item is selected.
		/// </summary>
		public string Tag { get; set; }

		/// <summary>
		/// Gets or sets a flag that shows the item highlighted (e.g. a notification not yet seen).
		/// </summary>
		public bool IsHighlighted { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a list item.
		/// </summary>
		public ListItem(int Index, string Title, string Subtitle1, string Subtitle2, string Tag, bool IsHighlighted = false)
		{
			this.Index = Index;
			this.Title = Title ?? "";
			this.Subtitle1 = Subtitle1 ?? "";
			this.Subtitle2 = Subtitle2 ?? "";
			this.Tag = Tag ?? "";
			this.IsHighlighted = IsHighlighted;
		}

		/// <summary>
		/// Creates a list item from a string made by ToString().
		/// </summary>
		public ListItem(string Data)
		{
			string[] Parts = (Data ?? "").Split('|');
			Index = int.Parse(Parts[0]);
			Title = Uri.UnescapeDataString(Parts[1]);
			Subtitle1 = Uri.UnescapeDataString(Parts[2]);
			Subtitle2 = Uri.UnescapeDataString(Parts[3]);
			Tag = Uri.UnescapeDataString(Parts[4]);
			IsHighlighted = bool.Parse(Parts[5]);
		}

		#endregion

		#region Methods

		/// <summary>
		/// The item as one line of '|'-separated fields (texts are escaped).
		/// </summary>
		public override string ToString()
		{
			return Index + "|" + Uri.EscapeDataString(Title) + "|" + Uri.EscapeDataString(Subtitle1) + "|" + Uri.EscapeDataString(Subtitle2) + "|" + Uri.EscapeDataString(Tag ?? "") + "|" + IsHighlighted;
		}

		#endregion
	}
}
