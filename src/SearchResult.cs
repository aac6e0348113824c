using System;

namespace BelroDex
{
	/* ------------------------------------ */
	/* SearchResult */
	/* ------------------------------------ */
	/// <summary>
	/// One hit of the database search: where the keyword was found and an HTML snippet around it.
	/// </summary>
	public class SearchResult
	{
		#region Enums

		/// <summary>
		/// The content sections that the search looks in.
		/// </summary>
		public enum Locations
		{
			DiseaseNames, DiseaseSummary, DiseaseDescription, DiseaseTreatment, DiseasePrevention, DiseaseSymptomNotes, DiseaseSymptomNames,
			SymptomDefinition, SymptomDescription, SymptomAttributeNames, SymptomAttributeDefinitions,
			BiosecurityTopic, BiosecuritySubTopic
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the index of the disease, symptom or topic in its collection.
		/// </summary>
		public int SourceIndex { get; private set; }

		/// <summary>
		/// Gets the section where the keyword was found.
		/// </summary>
		public Locations Type { get; private set; }

		/// <summary>
		/// Gets the name of the disease or symptom, or the title of the biosecurity topic.
		/// </summary>
		public string SourceName { get; private set; }

		/// <summary>
		/// Gets the HTML snippet with the keyword highlighted.
		/// </summary>
		public string Text { get; private set; }

		/// <summary>
		/// Gets the position of the first match in the searched text.
		/// </summary>
		public int Position { get; private set; }

		/// <summary>
		/// Gets the number of matches in the searched text.
		/// </summary>
		public int Count { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a search result.
		/// </summary>
		public SearchResult(int SourceIndex, Locations Type, string SourceName, string Text, int Position, int Count)
		{
			this.SourceIndex = SourceIndex;
			this.Type = Type;
			this.SourceName = SourceName ?? "";
			this.Text = Text ?? "";
			this.Position = Position;
			this.Count = Count;
		}

		/// <summary>
		/// Creates a search result from a string made by ToString().
		/// </summary>
		public SearchResult(string Data)
		{
			string[] Parts = (Data ?? "").Split('|');
			SourceIndex = int.Parse(Parts[0]);
			Type = (Locations)int.Parse(Parts[1]);
			SourceName = Uri.UnescapeDataString(Parts[2]);
			Text = Uri.UnescapeDataString(Parts[3]);
			Position = int.Parse(Parts[4]);
			Count = int.Parse(Parts[5]);
		}

		#endregion

		#region Methods

		/// <summary>
		/// The result as one line of '|'-separated fields (texts are escaped, so neither '|' nor '±' occurs in it).
		/// </summary>
		public override string ToString()
		{
			return SourceIndex + "|" + (int)Type + "|" + Uri.EscapeDataString(SourceName) + "|" + Uri.EscapeDataString(Text) + "|" + Position + "|" + Count;
		}

		#endregion
	}
}
