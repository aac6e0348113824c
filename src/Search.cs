using System;
using System.Collections.Generic;
using System.Text;

namespace BelroDex
{
	/* ------------------------------------ */
	/* Search */
	/* ------------------------------------ */
	/// <summary>
	/// A searched keyword and where it was found; opened content uses it to highlight the keyword and to scroll to that section.
	/// </summary>
	public class Search
	{
		#region Properties

		/// <summary>
		/// The color that highlights the keyword (as in the search result snippets).
		/// </summary>
		public const string HIGHLIGHT_COLOR = "#F08080";

		/// <summary>
		/// Gets the searched keyword.
		/// </summary>
		public string Keyword { get; private set; }

		/// <summary>
		/// Gets the section of the content where the keyword was found.
		/// </summary>
		public SearchResult.Locations Type { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a search context for a keyword found at a location.
		/// </summary>
		public Search(string Keyword, SearchResult.Locations Type)
		{
			this.Keyword = Keyword ?? "";
			this.Type = Type;
		}

		#endregion

		#region Methods

		/// <summary>
		/// True if the text contains the keyword, honouring the search settings (match case, match whole word).
		/// </summary>
		public bool ContainsKeyword(string Text)
		{
			return FindKeyword(Text).Count > 0;
		}

		/// <summary>
		/// Returns the text (HTML allowed) with every match of the keyword outside the HTML tags wrapped in a highlight.
		/// </summary>
		public string HighlightKeyword(string Text)
		{
			if (string.IsNullOrEmpty(Text)) { return Text ?? ""; }
			List<int> Positions = FindKeyword(Text);
			StringBuilder Result = new StringBuilder(Text);
			int NextStart = Text.Length;
			for (int i = Positions.Count - 1; i >= 0; i--)
			{
				int Position = Positions[i];
				if (Position + Keyword.Length > NextStart || IsInsideTag(Text, Position)) { continue; }
				NextStart = Position;
				Result.Insert(Position + Keyword.Length, "</font>");
				Result.Insert(Position, "<font color=\"" + HIGHLIGHT_COLOR + "\">");
			}
			return Result.ToString();
		}

		/// <summary>
		/// The start positions of the keyword in the text (none if the keyword or the text is empty).
		/// </summary>
		private List<int> FindKeyword(string Text)
		{
			List<int> Positions = null;
			Utility.SearchText(Keyword, Text, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword);
			return Positions;
		}

		/// <summary>
		/// True if the position lies inside an HTML tag (between '&lt;' and '&gt;').
		/// </summary>
		private static bool IsInsideTag(string Text, int Position)
		{
			return Text.LastIndexOf('<', Position) > Text.LastIndexOf('>', Position);
		}

		#endregion
	}
}
