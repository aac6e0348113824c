/*
 * Holds one disease's diagnosis outcome: the disease name, a score, a rank position, a free tag,
 * and the disease's clinical signs split into matched and unmatched lists. The first constructor
 * and Reset start with an empty matched list and take the unmatched list from the disease's entry
 * in App.AllDiseases, so the name must be a key there. ToString and FromString turn a result into
 * one '#'-separated text record, with '$'-separated sign values, and back again. The caption
 * methods format the score, rank and match counts for display.
 */
using System.Collections.Generic;
using Java.Lang;

namespace BelroDex
{
	/* ------------------------------------ */
	/* DiagnosisResult */
	/* ------------------------------------ */
	public class DiagnosisResult : Java.Lang.Object
	{
		public string DiseaseName { get; private set; } = "";
		public string Tag { get; set; } = "";
		public float Score { get; set; } = 0;
		public int Position { get; set; } = 0;
		public List<ClinicalSigns> MatchedClinicalSigns { get; set; }
		public List<ClinicalSigns> UnMatchedClinicalSigns { get; set; }
		/// <summary>
		/// Looked up on each read rather than stored, so the result itself keeps only the name.
		/// </summary>
		public Disease Disease { get { return App.AllDiseases[DiseaseName]; } }
		/// <summary>
		/// True as soon as any matched sign passes ClinicalSymptoms.IsSpecificSign; an empty
		/// matched list gives false.
		/// </summary>
		public bool MatchedSpecificSign { get { bool c = false; foreach (ClinicalSigns tCS in MatchedClinicalSigns) { if (ClinicalSymptoms.IsSpecificSign(tCS)) { c = true; break; } } return c; } }

		private string DelimiterA = "#";
		private string DelimiterB = "$";

		public DiagnosisResult(string DiseaseName, float Score = 0, int Position = 0)
		{
			this.DiseaseName = DiseaseName;
			this.Score = Score;
			this.Position = Position;
			this.Tag = "";
			this.MatchedClinicalSigns = new List<ClinicalSigns>();
			this.UnMatchedClinicalSigns = App.AllDiseases[DiseaseName].ClinicalSigns;
		}

		public DiagnosisResult(string Data)
		{
			FromString(Data);
		}

		public void Reset()
		{
			this.MatchedClinicalSigns = new List<ClinicalSigns>();
			this.UnMatchedClinicalSigns = App.AllDiseases[DiseaseName].ClinicalSigns;
			this.Score = 0;
			this.Position = 0;
			this.Tag = "";
		}

		public string ScoreCaption(string AppendText = "%")
		{
			// N2 gives two decimals with group separators, e.g. a Score of 87.5 becomes "87.50%".
			return string.Format("{0:N2}", this.Score) + AppendText;
		}

		public string PositionCaption()
		{
			string c = "";
			// Position 0 gets no suffix and yields "0". Endings 11, 12 and 13 are checked before
			// the last digit, so 112 gives "112th" while 21 gives "21st" and 102 gives "102nd".
			if (this.Position != 0)
			{
				string t = this.Position.ToString();
				if (t.EndsWith("11") || t.EndsWith("12") || t.EndsWith("13")){ c = "th"; }
				else
				{
					switch (t.Substring(t.Length - 1))
					{
						case "1": { c = "st"; break; }
						case "2": { c = "nd"; break; }
						case "3": { c = "rd"; break; }
						default: { c = "th"; break; }
					}
				}
			}
			return this.Position.ToString() + c;
		}

		public string MatchingCaption(bool SymptomCategoriesOnly = false)
		{
			// The default form compares matched signs with all of the disease's signs, e.g. "3 of
			// 10 Matched".
			if (!SymptomCategoriesOnly) { return this.MatchedClinicalSigns.Count + " of " + App.AllDiseases[DiseaseName].ClinicalSigns.Count + " Matched"; }
			// The category form counts only matched signs whose App.AllSigns entry is a category,
			// and compares that count with the disease's Symptoms count.
			int c = 0;
			foreach (ClinicalSigns cs in MatchedClinicalSigns) { if (App.AllSigns[cs].IsCategory) { c++; } }
			return c + " of " + App.AllDiseases[DiseaseName].Symptoms.Count + " Matched";
		}

		/// <summary>
		/// Declared with new, so it hides Object.ToString rather than overriding it, and only calls
		/// made through a DiagnosisResult reference reach it. The fields are joined in the order
		/// FromString reads them: name#score#position#tag#matched#unmatched. The name and Tag must
		/// not contain '#' for the record to split back into the same six fields.
		/// </summary>
		new public string ToString()
		{
			string c = "";
			string u = "";
			foreach (ClinicalSigns cs in this.MatchedClinicalSigns) { c += (c != "" ? this.DelimiterB : "") + (int)cs; }
			foreach (ClinicalSigns cs in this.UnMatchedClinicalSigns) { u += (u != "" ? this.DelimiterB : "") + (int)cs; }
			return this.DiseaseName + this.DelimiterA + this.Score.ToString() + this.DelimiterA + this.Position.ToString() + this.DelimiterA + this.Tag + this.DelimiterA + c + this.DelimiterA + u;
		}

		public void FromString(string Data)
		{
			this.MatchedClinicalSigns = new List<ClinicalSigns>();
			this.UnMatchedClinicalSigns = new List<ClinicalSigns>();
			// Empty Data leaves both lists empty and the other fields as they were. Otherwise six
			// fields are expected, and an empty sign field splits into a single "" entry that the
			// loops skip.
			if (Data != "")
			{
				string[] tDS = Data.Split(char.Parse(this.DelimiterA));
				this.DiseaseName = tDS[0];
				this.Score = float.Parse(tDS[1]);
				this.Position = int.Parse(tDS[2]);
				this.Tag = tDS[3];
				string[] tMCO = tDS[4].Split(char.Parse(this.DelimiterB));
				for (int i = 0; i < tMCO.Length; i++) { if (tMCO[i] != "") { this.MatchedClinicalSigns.Add((ClinicalSigns)int.Parse(tMCO[i])); } }
				string[] tMUO = tDS[5].Split(char.Parse(this.DelimiterB));
				for (int i = 0; i < tMUO.Length; i++) { if (tMUO[i] != "") { this.UnMatchedClinicalSigns.Add((ClinicalSigns)int.Parse(tMUO[i])); } }
			}
		}

		private List<ClinicalSigns> FindSigns(List<string> SymptomNames)
		{
			List<ClinicalSigns> c = new List<ClinicalSigns>();
			foreach (string t in SymptomNames) { c.Add(App.AllSymptoms[t].Sign); }
			return c;
		}

		private List<ClinicalSigns> SubtractFromList(List<ClinicalSigns> MainList, List<ClinicalSigns> DeleteList)
		{
			foreach(ClinicalSigns t in DeleteList) { MainList.Remove(t); }
			return MainList;
		}

	}
}
