/*
 * Holds the disease data model and the scoring that ranks diseases against selected signs.
 * ClinicalSign parses one '|'-separated sign record, and ClinicalSymptoms keeps the raw
 * '#'-separated text given to Load and re-parses it into a dictionary on every query. Disease
 * reads and writes a '|'-separated record whose lists use '^'. DiseaseDiagnosis keeps one
 * DiagnosisResult per entry in App.AllDiseases and filters the selected signs and each result's
 * unmatched signs the same way. It then scores every disease from weighted matched and total
 * signs, taking weights from Disease.FindDiagnosisWeight through App.AllSigns names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroDex
{
	/// <summary>
	/// One sign or sign category, parsed from
	/// 'code|categoryCode|categoryName|signName|description'. A row whose code equals its category
	/// code is the category itself, and Sign and Name then report the category's code and name.
	/// </summary>
	public class ClinicalSign
	{		
		int _SignCode = 0, _CategoryCode = 0;
		string _SignName = "", _CategoryName = "";

		public ClinicalSigns CategorySign { get { return (ClinicalSigns)_CategoryCode; } }
		public ClinicalSigns Sign { get { return IsCategory ? (ClinicalSigns)_CategoryCode : (ClinicalSigns)_SignCode; } }
		public string Name { get { return IsCategory ? _CategoryName : _SignName; } }
		public string Description { get; private set; }
		public bool IsCategory { get { return _SignCode == _CategoryCode ? true : false; } }
		public List<ClinicalSigns> CategorySubSigns { get; set; }
		public bool IsClassicalSign { get { return ClinicalSymptoms.IsClassicalSign (this.Sign); } }

		internal ClinicalSign(string Source)
        {			
			CategorySubSigns = new List<ClinicalSigns> ();

			// An empty line leaves both codes at 0, so such an item counts as a category. A
			// non-empty line needs all five fields, or indexing the split array throws.
			if (!string.IsNullOrEmpty (Source)) { // Ignore empty additional carriage-return for good measure. i.e., if last line is blank.
				string[] parts = Source.Split(char.Parse("|"));
				this._SignCode = int.Parse(parts[0].Trim());
				this._CategoryCode = int.Parse(parts[1].Trim());
				this._CategoryName = parts[2].Trim();
				this._SignName = parts[3].Trim();
				// ToString writes back the description as stored after AttachPeriod, not the raw
				// field.
				this.Description = Utility.AttachPeriod(parts[4].Trim());
			}
        }

		/// <summary>
		/// The setters change fields without re-deriving anything. Since IsCategory compares the
		/// two codes, changing either one can turn a sign into a category or back.
		/// </summary>
		internal void SetSignCode(int NewSignCode)
        {
            this._SignCode = NewSignCode;
        }

		internal void SetCategoryCode(int NewCategoryCode)
        {
            this._CategoryCode = NewCategoryCode;
        }

		internal void SetSignName(string NewSignName)
        {
            this._SignName = NewSignName;
        }

		internal void SetCategoryName(string NewCategoryName)
        {
            this._CategoryName = NewCategoryName;
        }

		internal void SetDescription(string NewDescription)
        {
			this.Description = NewDescription;
        }
				
		/// <summary>
		/// Writes the same five-field layout the constructor reads.
		/// </summary>
		public string ToString()
        {
			return _SignCode.ToString() + "|" + _CategoryCode.ToString() + "|" + _CategoryName + "|" + _SignName + "|" + Description;
        }
	}

	/// <summary>
	/// Sign catalogue kept as the raw text passed to Load. Every query re-parses it through
	/// AllClinicalSigns, so Load must come first, and each call builds fresh ClinicalSign objects.
	/// </summary>
	public static class ClinicalSymptoms
	{
		static string Source = "";

		#region Global Accessibility Methods

		public static void Load(string Data)
        {
			Source = Data;
        }

		/// <summary>
		/// These are the general signs; the score in DiseaseDiagnosis keeps them in a separate pool
		/// from every other sign.
		/// </summary>
		public static bool IsClassicalSign(ClinicalSigns CheckSign)
		{
			switch (CheckSign) {
				case ClinicalSigns.Depression:
				case ClinicalSigns.Anorexia:
				case ClinicalSigns.Weakness:
				case ClinicalSigns.RuffledFeathers:
				case ClinicalSigns.RuffledFeathers_HeadWithdrawn:
				case ClinicalSigns.RuffledFeathers_DroopyWings:
				case ClinicalSigns.Huddling:
				case ClinicalSigns.Unthriftiness:
				case ClinicalSigns.LethargyListlessness:
				case ClinicalSigns.Emaciation:
				case ClinicalSigns.Emaciation_AndDehydration:
				case ClinicalSigns.PoorGrowth:
				case ClinicalSigns.PoorGrowth_Stunting:
				case ClinicalSigns.PoorGrowth_ReducedWeightGain:					
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Everything not in the classical list counts as specific, including category codes and
		/// mortality codes.
		/// </summary>
		public static bool IsSpecificSign(ClinicalSigns CheckSign)
		{
			return !IsClassicalSign (CheckSign);
		}

		/// <summary>
		/// Mortality signs occupy codes 100 to 150 inclusive; e.g. code 150 counts and 151 does
		/// not.
		/// </summary>
		public static bool IsOfMortality(ClinicalSigns CheckSign)
		{
			int SignCode = (int)CheckSign;
			return SignCode >= 100 && SignCode <= 150;
		}

		/// <summary>
		/// Sorts by Name in default string order. Names must be unique, since Dictionary.Add throws
		/// ArgumentException on a repeated name.
		/// </summary>
		public static List<ClinicalSign> SortByName(List<ClinicalSign> Source)
		{
			List<string> AllNames = new List<string> ();
			Dictionary<string, ClinicalSign> Dict = new Dictionary<string, ClinicalSign> ();

			foreach (var item in Source) {
				AllNames.Add (item.Name);	
				Dict.Add (item.Name, item);
			}

			// NOTE: Remember that you are copying item references, and not values (because ClinicalSign is a class)
			AllNames.Sort ();
			List<ClinicalSign> Sorted = new List<ClinicalSign> ();
			foreach (var item in AllNames) {
				Sorted.Add (Dict [item]);	
			}
			return Sorted;
		}

		/// <summary>
		/// Parses each '#'-separated record, with newlines removed, into a dictionary keyed by
		/// Sign, so two records with the same code throw on Add. Sub-signs are gathered while rows
		/// follow their category row. When a row for a different category arrives, the list
		/// gathered so far is stored on the previous category. That category must already be a key
		/// (NoSigns for the first category row), or the indexer throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<ClinicalSigns, ClinicalSign> AllClinicalSigns()
		{
			List<ClinicalSigns> SubSigns = new List<ClinicalSigns> ();
			ClinicalSigns Category = ClinicalSigns.NoSigns;
			ClinicalSign CurrentItem = null;

			Dictionary<ClinicalSigns, ClinicalSign> Items = new Dictionary<ClinicalSigns, ClinicalSign> ();

			foreach (var item in Source.Split(char.Parse("#"))) {
				CurrentItem = new ClinicalSign (item.Replace(Environment.NewLine, ""));
				Items.Add (CurrentItem.Sign, CurrentItem);

				if (CurrentItem.IsCategory && CurrentItem.CategorySign != Category) {
					Items [Category].CategorySubSigns = SubSigns;
					Category = CurrentItem.CategorySign;
					SubSigns = new List<ClinicalSigns> ();

				} else if (!CurrentItem.IsCategory && CurrentItem.CategorySign == Category) {
					// A sign is collected only while its own category is the open one; a sign
					// listed after another category's row is skipped.
					SubSigns.Add (CurrentItem.Sign);
				}
			}

			return Items;
		}

		/// <summary>
		/// Convenience overload that re-parses the whole catalogue on each call.
		/// </summary>
		public static List<ClinicalSign> AllCategories()
		{
			return AllCategories (AllClinicalSigns().Values.ToList());
		}

		/// <summary>
		/// Keeps the items flagged IsCategory, in the order given.
		/// </summary>
		public static List<ClinicalSign> AllCategories(List<ClinicalSign> FromList)
		{
			List<ClinicalSign> Signs = new List<ClinicalSign>();
			foreach (var item in FromList) {
				if (item.IsCategory) {
					Signs.Add (item);
				}
			}
			return Signs;
		}

		public static ClinicalSign Find(string Name)
		{
			return Find (Name, AllClinicalSigns().Values.ToList());
		}

		/// <summary>
		/// Linear search by exact, case-sensitive Name; returns the first hit, or null when nothing
		/// matches.
		/// </summary>
		public static ClinicalSign Find(string Name, List<ClinicalSign> FromList)
        {
			ClinicalSign Sign = null;
			foreach (var item in FromList) {
                if (item.Name == Name)
                {
                    Sign = item;
                    break;
                }
            }
            return Sign;
        }

		public static List<ClinicalSign> FindChildren(ClinicalSigns OfCategory, bool SortNames = false)
		{
			return FindChildren (OfCategory, AllClinicalSigns ().Values.ToList (), SortNames);
		}

		/// <summary>
		/// Returns the non-category members of a category. Their names must be unique, since they
		/// key a dictionary. With SortNames the result follows the sorted names; otherwise it is
		/// the dictionary's value collection.
		/// </summary>
		public static List<ClinicalSign> FindChildren(ClinicalSigns OfCategory, List<ClinicalSign> FromList, bool SortNames = false)
		{
			List<string> Names = new List<string>();
			Dictionary<string, ClinicalSign> Where = new Dictionary<string, ClinicalSign> ();
			foreach (var item in FromList) {
				if (item.CategorySign == OfCategory && !item.IsCategory) {
					Where.Add (item.Name, item);
					Names.Add (item.Name);
				}
			}

			if (SortNames) {
				Names.Sort ();
				List<ClinicalSign> Sorted = new List<ClinicalSign>();			
				foreach(var item in Names) {
					Sorted.Add (Where [item]);
				}
				return Sorted;
			} else {
				return Where.Values.ToList ();
			}				
		}

		#endregion
	}

	/// <summary>
	/// Scores every known disease against a list of selected signs. Results is built once from
	/// App.AllDiseases and then reset in place, so the result objects stay the same between runs.
	/// AreResultsAvailable is true only after PerformDiagnosis has finished.
	/// </summary>
	public class DiseaseDiagnosis
	{
		public bool UseStrictScoring;
		public List<ClinicalSigns> SpecifiedClinicalSigns;
		public List<DiagnosisResult> Results { get; private set; }
		public bool AreResultsAvailable { get; private set; }
		public bool UseDiagnosisWeights = true;

		/// <summary>
		/// Leaves SpecifiedClinicalSigns null; set it before calling PerformDiagnosis, whose ToList
		/// throws on null.
		/// </summary>
		public DiseaseDiagnosis(bool UseDiagnosisWeights = true, bool UseStrictScoring = false)
		{
			ClearResults ();

			this.UseDiagnosisWeights = UseDiagnosisWeights;
			this.UseStrictScoring = UseStrictScoring;
		}

		/// <summary>
		/// Scores at once when the list is non-empty; an empty list leaves the results cleared and
		/// AreResultsAvailable false.
		/// </summary>
		public DiseaseDiagnosis(List<ClinicalSigns> SpecifiedSymptoms, bool UseDiagnosisWeights = true, bool UseStrictScoring = false)
		{
			ClearResults ();

			this.UseDiagnosisWeights = UseDiagnosisWeights;
			this.UseStrictScoring = UseStrictScoring;
			this.SpecifiedClinicalSigns = SpecifiedSymptoms;
			if (SpecifiedClinicalSigns.Count > 0) {
				PerformDiagnosis ();	
			}
		}

		public List<DiagnosisResult> PerformDiagnosisAndReturnResults()
		{
			PerformDiagnosis ();
			return this.Results;
		}

		/// <summary>
		/// Works on a copy of the selected signs, so filtering never alters SpecifiedClinicalSigns.
		/// Both the selection and each result's signs pass through PrepareSymptomCollection, which
		/// keeps the two sides comparable.
		/// </summary>
		public void PerformDiagnosis()
		{
			var Signs = this.SpecifiedClinicalSigns.ToList();

			ClearResults ();
			Signs = PrepareSymptomCollection (Signs);
			foreach (var item in Results) {
				item.Score = CalculateScore (Signs, item);
			}
			AreResultsAvailable = true;
		}

		/// <summary>
		/// The first call creates one zero result per disease, and later calls reset the existing
		/// ones. Diseases added to App.AllDiseases afterwards are only picked up when Results is
		/// empty.
		/// </summary>
		public void ClearResults()
		{
			if (this.Results == null || this.Results.Count == 0) {
				Results = new List<DiagnosisResult>();

				foreach (var item in App.AllDiseases.Values) {
					Results.Add (new DiagnosisResult (item.Name, 0, 0));
				}
			} else {
				foreach (var item in Results) {
					item.Reset ();
				}
			}
			AreResultsAvailable = false;
		}

		/// <summary>
		/// The score is made of three parts out of 99: up to 10 for the weight of matched signs per
		/// selected sign, up to 10 for matched over total classical weight, and up to 79 for
		/// matched over total specific weight. E.g. with unit weights, a disease with 2 classical
		/// and 2 specific signs, and 3 selected signs of which 1 classical and 1 specific match:
		/// 2/3*10 = 6.67, 1/2*10 = 5, 1/2*79 = 39.5, total 51.17. Neither adjustment below applies,
		/// since 3-4 &lt; 0 and 3-(int)(4*0.5) = 1 is not negative.
		/// </summary>
		float CalculateScore(List<ClinicalSigns> SignsSelected, DiagnosisResult Result)
		{
			float Score = 0f;
			// Weight stays 1 for every sign when UseDiagnosisWeights is false; otherwise it is
			// overwritten before each use.
			float Weight = 1; // Temporary variable that can access for-each variable below.
			float CommonMatchedPercentProducts = 0, SpecificMatchedPercentProducts = 0, CommonTotalPercentProducts = 0, SpecificTotalPercentProducts = 0 ;

			// Remove items that are not in this list. You don't want to use foreach loop here, so that,
			// the collection can be modified. Use sub-collection to prevent this. Also have 2 references,
			// so that Result.UnMatchedClinicalSigns doesn't change while arithmetic operations below.
			Result.UnMatchedClinicalSigns = PrepareSymptomCollection (Result.UnMatchedClinicalSigns);
			var Subcollection = Result.UnMatchedClinicalSigns.ToList ();
			foreach (var item in Subcollection) {				
				// Get the weight value of the sign, if it is stored in the database:
				if (this.UseDiagnosisWeights) {
					// The weight comes from the disease's own table in tenths, or is 1 when the
					// sign's name is not among its symptoms; a sign missing from App.AllSigns
					// throws here.
					Weight = (float)Result.Disease.FindDiagnosisWeight (App.AllSigns [item].Name);
				}

				// Add to total possible scores:
				if (ClinicalSymptoms.IsClassicalSign (item)) {
					CommonTotalPercentProducts += Weight;	
				} else {
					SpecificTotalPercentProducts += Weight;
				}

				// Do this check if the present item has been selected by the user:
				if (SignsSelected.Contains (item)) {
					// Increment % products if signs selected is also among checked:
					if (ClinicalSymptoms.IsClassicalSign (item)) {
						CommonMatchedPercentProducts += Weight;
					} else {
						SpecificMatchedPercentProducts += Weight;
					}

					// Update UnMatched and Matched lists:
					Result.UnMatchedClinicalSigns.Remove (item);
					// Matched signs leave the unmatched list, and the Contains check keeps the
					// matched list free of duplicates.
					if (!Result.MatchedClinicalSigns.Contains (item)) {
						Result.MatchedClinicalSigns.Add (item);
					}
				}
			}

			// For straight-forward population & general purposes, avoid % prob. exceeding 100%, when extrapolating.
			if (Result.MatchedClinicalSigns.Count == 0) {
				// Should be left at zero, if user picks only the wrong sign(s):
				Score = 0;
			} else {
				// Remember that the score (resulting probability, i.e., % chance), is made up of
				// (i) similarity of matched signs & all the matched signs, and (ii) common signs
				// & specific signs.
				var TotalScore = 99f; // NOT 100 for extrapolation purposes.
				var SimilarityWeight = 10f; // This out of TotalScore, to be proportioned into expanded category weights..
				var ExpandedCategoryWeight = TotalScore - SimilarityWeight; // i.e., remainder.
				var CommonCategoryWeight = 10f; // This out of ExpandedCategoryWeight, to be proportioned into Common & Specific items.
				var SpecificCategoryWeight = ExpandedCategoryWeight - CommonCategoryWeight; // i.e., remainder.

				// Now remember also, that because of adjustments below it is _possible_ for the % to exceed 100%,
				// & so we have to extrapolate.

				float PercentMatchedProduct = 0;
				float CommonCategoryScore = 0, SpecificCategoryScore = 0, ExpandedCategoryScore = 0 ;
				float ExcessCount = 0;
				// Similarity is determined by the number of unchecked items in the selected-signs list:
				PercentMatchedProduct = (CommonMatchedPercentProducts + SpecificMatchedPercentProducts) / SignsSelected.Count * SimilarityWeight;
				// Each category part stays at 0 when its total weight is 0; e.g. a disease with no
				// classical signs gets nothing from the classical 10.
				if (CommonTotalPercentProducts > 0) { // Otherwise a "possible exception thrown by arithmetic operation"
					CommonCategoryScore = CommonMatchedPercentProducts / CommonTotalPercentProducts * CommonCategoryWeight;
				}
				if (SpecificTotalPercentProducts > 0) {// Otherwise a "possible exception thrown by arithmetic operation"
					SpecificCategoryScore = SpecificMatchedPercentProducts / SpecificTotalPercentProducts * SpecificCategoryWeight;
				}
				ExpandedCategoryScore = CommonCategoryScore + SpecificCategoryScore;

				Score = PercentMatchedProduct + ExpandedCategoryScore;
				// First adjustment: when more signs are selected than the disease has, half the
				// score is kept and the other half is divided by the excess. E.g. 6 selected, 4
				// disease signs and a score of 80 give 40 + 40/2 = 60.
				ExcessCount = (float)(SignsSelected.Count - Subcollection.Count);
				if (ExcessCount > 0) { // Only if there are optional checked items.
					var x = Score / 2;
					Score = x + x / ExcessCount;
				}
				// Second adjustment: a score of 75 or more reached with fewer than half the
				// disease's signs selected (after integer truncation) is damped. E.g. with 3
				// classical and 1 specific sign, selecting only the specific one gives 10 + 0 + 79
				// = 89; 1 - (int)2 = -1 < 0, so the score becomes 44.5 + 44.5/3 = 59.33.
				ExcessCount = (float)(SignsSelected.Count - (int)((float)Subcollection.Count * 0.5));
				if (Score >= 75 && ExcessCount < 0) {
					var x = Score / 2;
					ExcessCount = (float)(Subcollection.Count - SignsSelected.Count);
					Score = x + x / ExcessCount;
				}
			}

			return Score;
		}

		/// <summary>
		/// Filters a sign list by mode, keeping the order and any duplicates. Strict mode keeps
		/// only category codes outside the mortality range, plus mortality signs; lenient mode
		/// keeps every sign. In both modes Death is dropped, so it never contributes to a score.
		/// </summary>
		List<ClinicalSigns> PrepareSymptomCollection(List<ClinicalSigns> Source)
		{
			List<ClinicalSigns> Results = new List<ClinicalSigns>();

			// Eliminate signs based on conditions:
			foreach (var Sign in Source) {
				if (UseStrictScoring) {
					// Add all Categories and SubCategories, which are not the ClinicalSigns of mortality:
					if ((!ClinicalSymptoms.IsOfMortality(Sign) && App.AllSigns [Sign].IsCategory)
						|| (ClinicalSymptoms.IsOfMortality(Sign) && Sign != ClinicalSigns.Death)) {  // Death is acceptable!
						Results.Add (Sign);
					}
				} else { // Consider all!
					if (!ClinicalSymptoms.IsOfMortality(Sign) | (ClinicalSymptoms.IsOfMortality(Sign)
						&& Sign != ClinicalSigns.Death)) {					
						Results.Add (Sign);
					}
				}
			}

			return Results;
		}
	}

	/// <summary>
	/// Its lists are index-aligned: Symptoms[i] pairs with DiagnosisWeights[i] in
	/// FindDiagnosisWeight and with SymptomNotes[i] in SymptomNotesList. Sorting and grouping go by
	/// Name and Category through CompareTo, Label and CategoryID.
	/// </summary>
	public class Disease : Java.Lang.Object, IHasLabel, IHasCategoryID, IComparable<Disease>
	{
		/// <summary>
		/// A separates record fields and B separates list items.
		/// </summary>
		const string DelimiterA = "|", DelimiterB = "^", DelimiterC = "~";

		#region Definitions

		public enum Categories
		{
			Viral,
			Bacterial,
			Fungal,
			InternalParasite,
			ExternalParasite,
			Condition,
			Deficiency,
			Complex
		}

		#endregion
        
		#region Accessors

		public int Index { get; private set; }
		public string Name { get; private set; }
        public string OtherNames { get; internal set; }
		public Categories Category { get; internal set; }
		public string Affects { get; internal set; }
		public string AgeAffected { get; internal set; }
		public string Occurence { get; internal set; }
		public string InfectiousLevel { get; internal set; }
		public string MortalityLevel { get; internal set; }
		public string SpecialNote { get; internal set; }
		public string Description { get; internal set; }
		public string Treatment { get; internal set; }
		public string Prevention { get; internal set; }
        public List<string> SymptomNotes { get; internal set; }		
		public List<string> Symptoms { get; internal set; }
		public List<string> SeeAlso { get; internal set; }
		public List<int> DiagnosisWeights { get; internal set; } 
		public List<int> BirdDiagnosisConstants { get; internal set; } 
		public List<int> SymptomDiagnosisConstants { get; internal set; }
		/// <summary>
		/// Builds a new list on each read by casting SymptomDiagnosisConstants to ClinicalSigns.
		/// </summary>
		public List<ClinicalSigns> ClinicalSigns {
			get {
				List<ClinicalSigns> sgns = new List<ClinicalSigns> ();
				foreach (int s in this.SymptomDiagnosisConstants) {
					sgns.Add ((ClinicalSigns)s);
				}
				return sgns;
			}
		}

		public string CategoryName
        {
			get { return ToCategoryName(this.Category); }
		}

		/// <summary>
		/// First character of Name; an empty name throws IndexOutOfRangeException.
		/// </summary>
		public string Label {
			get {
				return this.Name[0].ToString ();
			}
		}
		/// <summary>
		/// Enum name such as InternalParasite, not the spaced display name from CategoryName.
		/// </summary>
		public string CategoryID {
			get {
				return this.Category.ToString ();
			}
		}
        		
		#endregion
        
		#region Constructor

        /// <summary>
        /// Leaves the text fields and SymptomNotes null.
        /// </summary>
        public Disease()
        {
            Symptoms = new List<string>();
            SeeAlso = new List<string>();
            DiagnosisWeights = new List<int>();
            BirdDiagnosisConstants = new List<int>();
            SymptomDiagnosisConstants = new List<int>();
        }
        
        /// <summary>
        /// Reads fields by position: 0 index, 1 name, 2 other names, 3 category, 4-8 text facts, 9
        /// symptoms and 10 see-also as '^' lists, and 11-13 numeric '^' lists. Fields 14 special
        /// note, 15 description, 16 treatment, 17 prevention and 18 symptom notes are read only
        /// when there are more than 14 fields; otherwise those properties stay null.
        /// </summary>
        public Disease(string Data)
        {
            Symptoms = new List<string>();
            SeeAlso = new List<string>();
            DiagnosisWeights = new List<int>();
            BirdDiagnosisConstants = new List<int>();
            SymptomDiagnosisConstants = new List<int>();
            
            string[] Parts = Data.Split (char.Parse (DelimiterA));
            Index = int.Parse(Parts[0]);
            Name = Parts[1];
            OtherNames = Parts[2];
            Category = ToCategory (Parts[3], Categories.Bacterial);
            Affects = Parts[4];
            AgeAffected = Parts[5];
            Occurence = Parts[6];
            InfectiousLevel = Parts[7];
            MortalityLevel = Parts[8];
			// Symptoms are passed through UnDistortText only in the extended form, which is the
			// form ToString writes with symptoms distorted.
			if (Parts.Length > 14) {
				Parts[9] = Utility.UnDistortText (Parts[9]);
			}
            Symptoms = Utility.ListFromString (Parts[9], DelimiterB);
            SeeAlso = Utility.ListFromString (Parts[10], DelimiterB);
            // '-' stands for an empty numeric list, the same marker ToString writes for one.
            DiagnosisWeights = Utility.NumericListFromString (Parts[11] == "-" ? "" : Parts[11], DelimiterB);
            BirdDiagnosisConstants = Utility.NumericListFromString (Parts[12] == "-" ? "" : Parts[12], DelimiterB);
            SymptomDiagnosisConstants = Utility.NumericListFromString (Parts[13] == "-" ? "" : Parts[13], DelimiterB);
			if (Parts.Length > 14) {
				SpecialNote = Parts [14];
				Description = Parts [15];
				Treatment = Utility.UnDistortText (Parts [16]);
				Prevention = Utility.UnDistortText (Parts [17]);
				SymptomNotes = Utility.ListFromString (Utility.UnDistortText (Parts [18]), DelimiterB);
			}
        }

        /// <summary>
        /// Always writes the extended 19-field form, with symptoms, treatment, prevention and notes
        /// distorted, so the output is read by the constructor's extended branch.
        /// </summary>
        public string ToString()
        {
            string _symptomNames = Utility.ListToString (Symptoms, DelimiterB);
            string _seeAlso = Utility.ListToString (SeeAlso, DelimiterB);
            string _diagnosisWeights = DiagnosisWeights.Count == 0 ? "-" : Utility.ListToString (DiagnosisWeights, DelimiterB);
            string _birdDiagnosisConstants = BirdDiagnosisConstants.Count == 0 ? "-" : Utility.ListToString (BirdDiagnosisConstants, DelimiterB);
            string _symptomDiagnosisConstants = SymptomDiagnosisConstants.Count == 0 ? "-" : Utility.ListToString (SymptomDiagnosisConstants, DelimiterB);
			string _symptomNotes = Utility.ListToString(SymptomNotes, DelimiterB);

			return Index.ToString() + DelimiterA + Name + DelimiterA + OtherNames + DelimiterA + Category.ToString() + DelimiterA + Affects + DelimiterA + AgeAffected + DelimiterA + Occurence + DelimiterA + InfectiousLevel + DelimiterA + MortalityLevel + DelimiterA + Utility.DistortText(_symptomNames) + DelimiterA + _seeAlso + DelimiterA + _diagnosisWeights + DelimiterA + _birdDiagnosisConstants + DelimiterA + _symptomDiagnosisConstants + DelimiterA + SpecialNote + DelimiterA + Description + DelimiterA + Utility.DistortText(Treatment) + DelimiterA + Utility.DistortText(Prevention) + DelimiterA + Utility.DistortText(_symptomNotes);			
        }
        
		/// <summary>
		/// Orders by Name using culture-sensitive string comparison.
		/// </summary>
		int IComparable<Disease>.CompareTo(Disease value) 
		{
			return Name.CompareTo (value.Name);
		}

		#endregion

		#region Other Methods

		/// <summary>
		/// Paragraphs are separated by '+' once newlines are removed; the first one is returned.
		/// </summary>
		public string FirstParagraphOfDescription()
        {
			return Utility.SplitAndReturnValue (Description.Replace(Environment.NewLine, ""), 0, "+", "", false);
        }

		public string AllParagraphsOfDescription()
		{
			// Turns each '+' separator into paragraph markup for HTML display.
			return Description.Replace(Environment.NewLine, "").Replace ("+", "<p><p>");
		}

        public string AllSummary()
        {
            var newLine = "\n";
			// Category is written here as the enum name, not the display name.
			return Category.ToString() + newLine + Occurence + newLine + Affects + newLine + AgeAffected + newLine + InfectiousLevel + newLine + MortalityLevel + newLine + SpecialNote;
        }

		public string AllSymptomNames()
        {
			return Utility.ListToString (Symptoms, "\n");
        }

		public string AllSymptomNotes()
        {
			return Utility.ListToString (SymptomNotes, "\n");
        }

		/// <summary>
		/// Pairs note i with Symptoms[i] and skips blank notes. Each non-blank note needs a symptom
		/// at the same index, or the indexer throws.
		/// </summary>
		public List<Tuple<string, string>> SymptomNotesList()
        {
			List<Tuple<string, string>> Results = new List<Tuple<string, string>> ();
			for (int i = 0; i < SymptomNotes.Count; i++) {
				if (!string.IsNullOrEmpty(SymptomNotes [i].Trim())) {
					Results.Add(new Tuple<string,string> (GetNoteHeading(this.Name, Symptoms [i].Trim()), SymptomNotes [i].Trim()));
				}
			}
			return Results;
        }

		/// <summary>
		/// Splits on ';', drops blank pieces and trims the rest; e.g. 'A; ;B' yields two items.
		/// </summary>
		public List<string> TreatmentList()
        {
			List<string> Results = new List<string> ();
			var Array = Treatment.Split (char.Parse (";"));
			for (int i = 0; i < Array.Length; i++) {
				if (Array[i].Trim() != "") {
					Results.Add(Utility.AttachPeriod(Array[i].Trim()));
				}
			}
			return Results;
        }

		/// <summary>
		/// Same splitting as TreatmentList, applied to Prevention.
		/// </summary>
		public List<string> PreventionList()
        {
			List<string> Results = new List<string> ();
			var Array = Prevention.Split (char.Parse (";"));
			for (int i = 0; i < Array.Length; i++) {
				if (Array[i].Trim() != "") {
					Results.Add(Utility.AttachPeriod(Array[i].Trim()));
				}
			}
			return Results;
        }
        
		/// <summary>
		/// Returns at most Count related diseases in listed order; -1 or a count above the list
		/// size means all of them. E.g. Count 2 with 5 names gives the first two. Each trimmed name
		/// must be a key of App.AllDiseases.
		/// </summary>
		public List<Disease> SeeAlsoList(int Count = -1)
        {
			List<Disease> Results = new List<Disease> ();
			int CurrentCount = 0;
			if (Count == -1 || Count > SeeAlso.Count) { // If count not specified or exceeds this list
				Count = SeeAlso.Count;
			}
			foreach (var item in SeeAlso) {
				CurrentCount += 1;
				if (CurrentCount > Count) {
					break;
				}
				Results.Add (App.AllDiseases [item.Trim ()]);
			}
			return Results;
        }

		/// <summary>
		/// Finds the first symptom with exactly this name and returns its weight in tenths, e.g. a
		/// stored 15 gives 1.5. Returns 1 when the name is absent or has no weight at its index.
		/// </summary>
		public decimal FindDiagnosisWeight(string SymptomName)
		{
			var Value = decimal.One;
			int I = -1;
			foreach (var item in Symptoms) {
				I += 1;
				if (item == SymptomName && I < DiagnosisWeights.Count) {
					Value = ((decimal)DiagnosisWeights [I]) / (decimal)10; // constant of 10:1 in this file
					break;
				}
			}
			return Value;
		}

		/// <summary>
		/// Reads a separate details layout in which fields 2-5 are taken as given. Field 6 is a '^'
		/// list of '~' pairs whose second part becomes the note; every pair needs a '~', or
		/// indexing throws.
		/// </summary>
		public void ReadDetails(string Source)
        {
			string[] Array = Source.Split (char.Parse ("|"));
			SpecialNote = Array [2];
			Description = Array [3];
			Treatment = Array [4];
			Prevention = Array [5];
			SymptomNotes = new List<string> ();
			string[] Array2 = Array [6].Split (char.Parse ("^"));
			for (int i = 0; i < Array2.Count (); i++) {
				string[] Array3 = Array2 [i].Split (char.Parse ("~"));
				SymptomNotes.Add (Array3 [1]);
			}
        }

        #endregion

        #region Global Methods

        /// <summary>
        /// E.g. 'Infectious Bronchitis' (21 characters) becomes 'Infectious B...' in the heading.
        /// </summary>
        public static string GetNoteHeading(string DiseaseName, string SymptomName)
        {
			// Only display 12 letters for disease name, and add trailing dots if exceeds:
			if (DiseaseName.Length > 12) {
				DiseaseName = DiseaseName.Substring (0, 12) + "...";
			}
			return DiseaseName + " " + "»" + " " + SymptomName;
        }
        
		/// <summary>
		/// Returns the second field, which is the name in the disease record layout; the delimiter
		/// must be a single character for char.Parse.
		/// </summary>
		public static string GetName (string Source, string Delimiter = DelimiterA)
		{
			return Source.Split (char.Parse (Delimiter)) [1];
		}

		/// <summary>
		/// Accepts both enum names and spaced display names, so it reads what both
		/// Category.ToString and ToCategoryName produce; unknown text gives Default.
		/// </summary>
		public static Categories ToCategory(string CategoryName, Categories Default = Categories.Bacterial)
		{
			switch (CategoryName) {
			case "Viral":
				return Categories.Viral;
			case "Bacterial":
				return Categories.Bacterial;
			case "Fungal":
				return Categories.Fungal;
			case "InternalParasite":
			case "Internal Parasite":
				return Categories.InternalParasite;
			case "ExternalParasite":
			case "External Parasite":
				return Categories.ExternalParasite;
			case "Condition":
				return Categories.Condition;
			case "Deficiency":
				return Categories.Deficiency;
			case "Complex":
			case "Disease Complex":
				return Categories.Complex;
			default:
				return Default;
			}
		}

		/// <summary>
		/// Display names; ToCategory accepts the spaced forms back.
		/// </summary>
		public static string ToCategoryName(Categories Category, string Default = "")
        {
			switch(Category) {
			case Categories.Viral:
				return "Viral";
			case Categories.Bacterial:
				return "Bacterial";
			case Categories.Fungal:
				return "Fungal";
			case Categories.InternalParasite:
				return "Internal Parasite";
			case Categories.ExternalParasite:
				return "External Parasite";
			case Categories.Condition:
				return "Condition";
			case Categories.Deficiency:
				return "Deficiency";
			case Categories.Complex:
				return "Disease Complex";
			default:
				return Default;
            }
        }

		#endregion
	}
}
