/*
 * Groups items that carry a label, a category ID and an ordering into display dictionaries. It
 * also defines symptom records that parse from and write to a '|'-separated layout whose lists are
 * '^'-separated. A Symptom resolves its diseases through App.AllDiseases and its clinical signs
 * through App.AllSymptoms and App.AllSigns, so those lookups must already hold the names and signs
 * it refers to. In its diagnosis constants, the sign to constrain comes first, or second when the
 * first is Death, and the later constants list attribute signs.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Java.Net;
using Android.Media;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Runtime;
using Android.Provider;
using System.Collections.Generic;
using Java.Util;
using System.Collections;
using System.Linq;
using Android.Util;

namespace BelroDex
{
    /// <summary>
    /// Items stay in Add order, and enumeration walks that list directly, so it never reflects any
    /// sort.
    /// </summary>
    public class Diseases<T> : IEnumerable<T> where T : IHasLabel, IHasCategoryID, IComparable<T>
    {
        List<T> Items = new List<T>();

        /// <summary>
        /// Collection of IHasLabel
        /// </summary>
        public Diseases() { }
        public void Add(T NewItem)
        {
            Items.Add(NewItem);
        }

        //Enumerator thingy
        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public enum Sorting
        {
            None,
            Alphabetical,
            Categorical
        }

        //Sorts and returns dictionary of all diseases, where key is the tag
        public Dictionary<string, List<T>> SortCategorically()
        {
            Dictionary<string, List<T>> AllC = new Dictionary<string, List<T>>();

            List<T> V = new List<T>(), //viral
                    B = new List<T>(), //Bacterial
                    F = new List<T>(), //Fungal
                    I = new List<T>(), //InternalParasite
                    E = new List<T>(), //ExternalParasite
                    Co = new List<T>(), //Conditions
                    Defs = new List<T>(), //Deficiency
                    Comp = new List<T>(); //Complex

            // Each item goes to at most one bucket, by exact, case-sensitive CategoryID match. IDs
            // outside the eight listed, null included, are left out of the result.
            foreach (T item in Items)
            {
                switch (item.CategoryID)
                {
                    case "Viral":
                        {
                            V.Add(item);
                        }
                        break;
                    case "Bacterial":
                        {
                            B.Add(item);
                        }
                        break;
                    case "Fungal":
                        {
                            F.Add(item);
                        }
                        break;
                    case "InternalParasite":
                        {
                            I.Add(item);
                        }
                        break;
                    case "ExternalParasite":
                        {
                            E.Add(item);
                        }
                        break;
                    case "Condition":
                        {
                            Co.Add(item);
                        }
                        break;
                    case "Deficiency":
                        {
                            Defs.Add(item);
                        }
                        break;
                    case "Complex":
                        {
                            Comp.Add(item);
                        }
                        break;

                }
            }
            // Only non-empty buckets become entries, so an empty collection yields an empty
            // dictionary. Keys differ from IDs: "Condition" becomes "CONDITION" and "Complex"
            // becomes "DISEASE COMPLEX".
            if (V.Count > 0) { AllC.Add("VIRAL", V); }
            if (B.Count > 0) { AllC.Add("BACTERIAL", B); }
            if (F.Count > 0) { AllC.Add("FUNGAL", F); }
            if (I.Count > 0) { AllC.Add("INTERNAL PARASITES", I); }
            if (E.Count > 0) { AllC.Add("EXTERNAL PARASITES", E); }
            if (Co.Count > 0) { AllC.Add("CONDITION", Co); }
            if (Defs.Count > 0) { AllC.Add("DEFICIENCY", Defs); }
            if (Comp.Count > 0) { AllC.Add("DISEASE COMPLEX", Comp); }
            return AllC;
        }

        /// <summary>
        /// if there are three diseases named Cholera, the dictionary will contain one entry with key "Cholera", and a list of thre diseases in value
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<T>> SortAlphabetically()
        {
            Dictionary<string, List<T>> AllA = new Dictionary<string, List<T>>();
            // OrderBy uses T's own CompareTo, so each label's list keeps that order, and keys are
            // added as their first item appears. Example: items sorted as A1, B, A2, where A1 and
            // A2 share label A, give A: [A1, A2] and B: [B].
            foreach (T item in Items.OrderBy(x => x))
            {
                if (!AllA.ContainsKey(item.Label)) { AllA.Add(item.Label, new List<T>()); }
                AllA[item.Label].Add(item);
            }
            return AllA;
        }


    }
}

namespace BelroDex
{
    /// <summary>
    /// Loads a symptom definition in interface. Default constructor is used for definition creation.
    /// </summary>
    public class Symptom
    {
        /// <summary>
        /// CLASS SEPARATORS
        /// </summary>
        private const string DelimiterA = "|";
        /// <summary>
        /// '|' splits top-level fields, and '^' splits entries inside the disease-name,
        /// diagnosis-constant and photo fields.
        /// </summary>
        private const string DelimiterB = "^";
        private const string DelimiterC = "~";

        public int Index { get; private set; }
        public string Name { get; private set; }
        public string Definition { get; internal set; }
        public string Category { get; internal set; }
        public int PhotoCount { get; internal set; }
        public List<string> SymptomsOf { get; internal set; }
        public List<int> DiagnosisConstants { get; internal set; }
        public string Description { get; internal set; }
        public List<string> Photos { get; internal set; } //list of filenames in assets

        public Symptom()
        {
            SymptomsOf = new List<string>();
            DiagnosisConstants = new List<int>();
            Photos = new List<string>();
        }

        /// <summary>
        /// Needs at least seven fields: index, name, definition, category, photo count, '^'-joined
        /// disease names and '^'-joined integers. Field 7 adds photo file names and field 8 a
        /// distorted description. Missing required fields or non-numeric values throw.
        /// </summary>
        public Symptom(string Data)
        {
            SymptomsOf = new List<string>();
            DiagnosisConstants = new List<int>();
            Photos = new List<string>();

            string[] all = Data.Split(char.Parse(DelimiterA)); //split components.

            //set properties
            Index = int.Parse(all[0]);
            Name = all[1];
            Definition = all[2];
            Category = all[3];
            PhotoCount = int.Parse(all[4]);

            SymptomsOf = new List<string>();

            // A record with nine or more fields has its disease list distorted, as ToString writes
            // it, while shorter records keep the list as plain text. This must run before the
            // split below.
            if (all.Length > 8) { all[5] = Utility.UnDistortText(all[5]); }

            string[] applies = all[5].Split(char.Parse(DelimiterB));
            for (int i = 0; i < applies.Count(); i++) { SymptomsOf.Add(applies[i]); }

            DiagnosisConstants = new List<int>();

            string[] constArray = all[6].Split(char.Parse(DelimiterB));
            // Every entry must parse as an integer, so an empty field 6 throws. Order is kept
            // because Sign and Attributes read by position.
            for (int j = 0; j < constArray.Count(); j++) { DiagnosisConstants.Add(int.Parse(constArray[j])); }

            if (all.Length > 7)
            {
                // An empty photo field still adds one empty entry, since splitting "" returns a
                // single empty string.
                string[] photos = all[7].Split(char.Parse(DelimiterB));
                for (int i = 0; i < photos.Count(); i++) { Photos.Add(photos[i]); }
            }

            // Without a ninth field, Description stays null.
            if (all.Length > 8) { Description = Utility.UnDistortText(all[8]); }
        }

        public override string ToString()
        {
            //write constructor rules
            string s = Utility.ListToString(SymptomsOf, DelimiterB);
            string ClinicalSigns = Utility.ListToString(DiagnosisConstants, DelimiterB);
            string photos = Utility.ListToString(Photos, DelimiterB);

            // Always writes nine fields, so reading the output back takes the distorted branch for
            // both the disease list and the description.
            return Index.ToString() + DelimiterA
                + Name + DelimiterA
                + Definition + DelimiterA
                + Category + DelimiterA
                + PhotoCount.ToString() + DelimiterA
                + Utility.DistortText(s) + DelimiterA
                + ClinicalSigns + DelimiterA
                + photos + DelimiterA
                + Utility.DistortText(Description);
        }

        /// <summary>
        /// Checks if the description is large enough to warrant a wikipedia style "read more" feature
        /// </summary>
        /// <returns></returns>
        public bool HasDescriptionPreview()
        {
            // True only when the description is longer than 300 characters. Description must be
            // set first.
            if (Description.Length > 300)
            {
                return true;
            }
            return false;
        }

        public string DescriptionPreview()
        {
            if (HasDescriptionPreview())
            {
                try
                {
                    string sample = "";
                    //First replace all the i.e. with Unique Unicode. The main description does not need this and has no problem with standard i.e.
                    string Description = this.Description.Replace("i.e.", "±");
                    // Searches the text with each "i.e." shortened to one character. Example: a
                    // dot at 320 gives a 321-character preview ending on that dot.
                    var endIndex = Description.IndexOf(".", 300);
                    if (endIndex > 450 || endIndex == -1)
                    {
                        // A dot past 450, or none at all, makes the preview end at the last dot
                        // within the first 300 characters. With no dot there, endIndex is -1 and
                        // the preview is empty.
                        endIndex = Description.Substring(0, 300).LastIndexOf(".");
                        sample = Description.Substring(0, endIndex + 1);
                    }
                    else
                    {
                        sample = Description.Substring(0, endIndex + 1);
                    }
                    //Rollback the description changes.
                    Description = Description.Replace("±", "i.e.");
                    sample = sample.Replace("±", "i.e.");
                    return sample;
                }
                catch
                {
                    // Any failure returns the full description instead of a preview.
                    return Description;
                }
            }
            return Description;
        }

        public void ReadDetails(string Source)
        {
            //read detail string.
            string[] all = Source.Split(char.Parse(DelimiterA));
            // Takes the raw third field with no undistortion and replaces whatever the constructor
            // set.
            Description = all[2];
        }

        /// <summary>
        /// Returns Disease list for disease targets of this symptom
        /// </summary>
        public List<Disease> AppliesToList(int Count = -1)
        {
            List<Disease> Output = new List<Disease>();
            int n = 0;
            // A Count of -1, or one above the list size, means all entries. A Count of 0, or below
            // -1, returns an empty list, because the loop breaks on the first item. Example: five
            // names with Count 3 give the first three diseases.
            if (Count == -1 || Count > SymptomsOf.Count) { Count = SymptomsOf.Count; }
            foreach (string s in SymptomsOf)
            {
                n++;
                if (n > Count) { break; }
                // Names are trimmed first, so spaces around '^' in the record don't affect the
                // lookup.
                Output.Add(App.AllDiseases[s.Trim()]);
            }
            return Output;
        }

        public string AllAttributeNames()
        {
            string names = "";
            // Looks up the symptom registered under this Name, so the result follows that
            // instance's constants. Names are joined by newlines with no trailing one.
            foreach (ClinicalSign c in GetClinicalSigns(Name))
            {
                names += (names != "" ? "\n" : "") + c.Name;
            }
            return names;
        }

        public string AllAttributeDefinitions()
        {
            string definitions = "";
            foreach (ClinicalSign c in GetClinicalSigns(Name))
            {
                // Same order and separator as AllAttributeNames, so line n of each output refers
                // to the same sign.
                definitions += (definitions != "" ? "\n" : "") + c.Description;
            }
            return definitions;
        }

        public List<Tuple<string, string>> ClinicalSignDefinitions()
        {
            List<Tuple<string, string>> defs = new List<Tuple<string, string>>();
            foreach (ClinicalSign c in GetClinicalSigns(Name))
            {
                defs.Add(new Tuple<string, string>(c.Name, c.Description));
            }
            return defs;
        }

        public ClinicalSigns Sign
        {
            get
            {
                //first two diagnosis constants determine which clinical sign we need to constrain. 
                if (DiagnosisConstants[0] != (int)ClinicalSigns.Death) { return (ClinicalSigns)DiagnosisConstants[0]; }
                // Example: constants [Death, 7, …] give sign 7, while [5, …] give sign 5.
                return (ClinicalSigns)DiagnosisConstants[1];
            }
        }

        public List<ClinicalSigns> Attributes
        {
            get
            {
                List<ClinicalSigns> output = new List<ClinicalSigns>();
                // Attributes start after the sign. They begin at index 2 when IsOfMortality
                // returns true for Sign, and at index 1 otherwise, so index 1 is skipped in the
                // first case.
                for (int i = ClinicalSymptoms.IsOfMortality(Sign) ? 2 : 1; i < DiagnosisConstants.Count; i++)
                {
                    output.Add((ClinicalSigns)DiagnosisConstants[i]);
                }
                return output;
            }
        }

        public static List<ClinicalSign> GetClinicalSigns(string SymptomName)
        {
            List<ClinicalSign> output = new List<ClinicalSign>();
            Symptom s = App.AllSymptoms[SymptomName];
            // Unlike Sign, this picks the start index from the first constant itself, even when it
            // is Death. Each later constant is then resolved through App.AllSigns.
            ClinicalSigns cs = (ClinicalSigns)s.DiagnosisConstants[0];
            for (int i = ClinicalSymptoms.IsOfMortality(cs) ? 2 : 1; i < s.DiagnosisConstants.Count; i++)
            {
                cs = (ClinicalSigns)s.DiagnosisConstants[i];
                output.Add(App.AllSigns[cs]);
            }
            return output;
        }

        /// <summary>
        /// Returns the second field, so "3|Name|…" gives "Name". The source needs at least two
        /// fields, or the indexing throws.
        /// </summary>
        public static string GetName(string Source, string Delimiter = DelimiterA)
        {
            //reads an incomplete signature to retrieve disease name from string
            return Source.Split(char.Parse(Delimiter))[1];
        }
    }

}
