/*
 * Fills the pages of a diagnosis flipper: each position shows one DiagnosisResult with its disease
 * name, score and rank, plus lists of matched and unmatched clinical signs drawn as bullet rows.
 * GetView inflates the page layout the first time, reports the shown result to the selection
 * callback, then runs the scoring step and the two symptom-list steps before restyling the text.
 * Bullet rows are inflated on demand and kept inside the page, so later calls reuse them and hide
 * the rows they don't need. Click handlers find a view's data through the Tags dictionary, which
 * is keyed by view Id and refilled on every GetView; popups open in the parent of the last page
 * built.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;

using Android.Preferences;

namespace BelroDex
{
    public class DiagnosisFlipperAdapter : BaseAdapter
    {
        private Activity _Context;
        private List<DiagnosisResult> _Items;

        /// <summary>
        /// Maps a view Id to the string its click handler needs, either a disease name or a
        /// ClinicalSigns value as a number. Because the key is the Id, each bullet row's children
        /// are given their own Ids before tagging.
        /// </summary>
        private Dictionary<int, string> Tags = new Dictionary<int, string>();

        private DiagnosisSelectionChanged _OnDiagnosisChangedCallback;
        /// <summary>
        /// The page most recently returned by GetView. Click handlers read it when the click
        /// happens, so popups always go into the parent of the last page built.
        /// </summary>
        private View Root;

        private List<int> SelectedSymptoms;

        /// <summary>
        /// The highest number of matched or unmatched bullet rows created so far. The symptom loops
        /// use it to reach and hide rows left over from a longer list.
        /// </summary>
        private int TotalMatchedItems = 0;
        private int TotalUnMatchedItems = 0;



        public DiagnosisFlipperAdapter(Activity Context, List<DiagnosisResult> Items, List<int> SelectedSymptoms, DiagnosisSelectionChanged OnDiagnosisChanged)
        {
            _Context = Context;
            _Items = Items;
            this._OnDiagnosisChangedCallback = OnDiagnosisChanged;
            this.SelectedSymptoms = SelectedSymptoms;
        }


        public override int Count
        {
            get
            {
                return _Items.Count;
            }
        }


        public override Java.Lang.Object GetItem(int Position)
        {
            return _Items[Position];
        }

        /// <summary>
        /// The id is just the position, so it follows the item's place in the list, not the item
        /// itself.
        /// </summary>
        public override long GetItemId(int Position)
        {
            return Position;
        }

        public override View GetView(int Position, View ConvertView, ViewGroup Parent)
        {
            // Emptied on each call, so only tags set by this call's configure steps can be looked
            // up afterwards.
            Tags.Clear();

            // Caption click handlers are wired only when a page is first inflated, so a recycled
            // page doesn't collect duplicate handlers.
            if (ConvertView == null)
            {
                ConvertView = ((LayoutInflater)_Context.GetSystemService(Activity.LayoutInflaterService)).Inflate(Resource.Layout.DiagnosisFlipperItem, Parent, false);
                ConvertView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;

                TextView YourSelectionCaption = null;
                YourSelectionCaption = ConvertView.FindViewById<TextView>(Resource.Id.txtDiagnosisCaption);

                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                    YourSelectionCaption.SetMinHeight(App.BUTTON_SIZE);

                YourSelectionCaption.Click += (object c, EventArgs e) =>
                {
                    App.ShowSelectedSymptoms(_Context, SelectedSymptoms, (ViewGroup)Root.Parent);
                };


                YourSelectionCaption = ConvertView.FindViewById<TextView>(Resource.Id.txtSignificantDiseaseCaption);

                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                    YourSelectionCaption.SetMinHeight(App.BUTTON_SIZE);

                YourSelectionCaption.Click += (object sender, EventArgs e) =>
                {
                    // The caption's tag holds the disease name written by ConfigureScoring on the
                    // latest GetView.
                    string DiseaseName = GetTag((View)sender);

                    App.ShowDisease(_Context, DiseaseName, null);
                };
            }

            Root = ConvertView;

            // Passes false for FlipToDiagnosis, so the callback learns which result is shown
            // without being asked to flip to it.
            if (_OnDiagnosisChangedCallback != null)
                _OnDiagnosisChangedCallback(_Items[Position], false);

            // These steps must run after Tags.Clear, because they write the tags that the caption,
            // symptom and info click handlers read later.
            ConfigureScoring(ConvertView, Position);
            ConfigureMatchingSymptoms(ConvertView, Position);
            ConfigureUnMatchingSymptoms(ConvertView, Position);

            // Runs last so the restyling covers the text and bullet rows that were just filled in.
            App.UpdateTextAppearance((ViewGroup)ConvertView);

            return ConvertView;
        }


        private void ConfigureScoring(View ConvertView, int Position)
        {
            TextView txtSignificantDisease = ConvertView.FindViewById<TextView>(Resource.Id.txtSignificantDisease);
            txtSignificantDisease.Text = _Items[Position].DiseaseName;

            TextView txtSigificantDiseaseScore = ConvertView.FindViewById<TextView>(Resource.Id.txtSigificantDiseaseScore);
            // ScoreCaption gets an empty string, and the result is trimmed of surrounding
            // whitespace before it is shown.
            txtSigificantDiseaseScore.Text = _Items[Position].ScoreCaption("").Trim();

            if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                txtSigificantDiseaseScore.SetTextSize(ComplexUnitType.Sp, 120);

            TextView txtSignificantDiseasePosition = ConvertView.FindViewById<TextView>(Resource.Id.txtSignificantDiseasePosition);
            // For example, a PositionCaption of "2nd" shows as "(2nd Position)".
            txtSignificantDiseasePosition.Text = "(" + _Items[Position].PositionCaption() + " Position)";

            SetTag(ConvertView.FindViewById<TextView>(Resource.Id.txtSignificantDiseaseCaption), _Items[Position].DiseaseName);
        }

        private void ConfigureMatchingSymptoms(View ConvertView, int Position)
        {
            if (_Items[Position].MatchedClinicalSigns.Count == 0)
            {
                LinearLayout lnlMatchingSymptoms = ConvertView.FindViewById<LinearLayout>(Resource.Id.lnlMatchingSymptoms);
                lnlMatchingSymptoms.Visibility = ViewStates.Gone;

                return;
            }
            else
            {
                LinearLayout lnlMatchingSymptoms = ConvertView.FindViewById<LinearLayout>(Resource.Id.lnlMatchingSymptoms);
                lnlMatchingSymptoms.Visibility = ViewStates.Visible;
            }

            LinearLayout lnlMatchingSymptomsItems = ConvertView.FindViewById<LinearLayout>(Resource.Id.lnlMatchingSymptomsItems);
            List<ClinicalSigns> MatchedItems = _Items[Position].MatchedClinicalSigns;

            // Loops over the larger of the current count and the rows created so far. With 5 rows
            // from an earlier result and 3 signs now, i runs from 0 to 4: rows 0–2 are filled and
            // rows 3–4 are hidden.
            int TotalItems = MatchedItems.Count > TotalMatchedItems ? MatchedItems.Count : TotalMatchedItems;
            bool IsNew = false;

            ConvertView.FindViewById<TextView>(Resource.Id.txtMatchedCount).Text = "(" + MatchedItems.Count + ")";

            for (int i = 0; i < TotalItems; i++)
            {
                bool MustCreate = (i < MatchedItems.Count);
                // Base 1000 keeps matched row Ids apart from unmatched rows, which use 2000.
                View Match = GetBulletButton(ConvertView, lnlMatchingSymptomsItems, 1000, i, MustCreate, ref TotalMatchedItems, out IsNew);

                if (MustCreate)
                {
                    // A freshly inflated row still has the layout's txtSymptom Id. A reused row
                    // already has the renamed Id from the next line, so the lookup falls back to
                    // that.
                    TextView txtMatchingSymptom = Match.FindViewById<TextView>(Resource.Id.txtSymptom) ?? Match.FindViewById<TextView>(Resource.Id.txtSymptom - i * 100);
                    // Gives each row's label its own Id so its Tags entry doesn't clash with other
                    // rows. For i = 2 the Id becomes txtSymptom − 200.
                    txtMatchingSymptom.Id = Resource.Id.txtSymptom - i * 100;
                    txtMatchingSymptom.Tag = "14";
                    Utility.SetText(txtMatchingSymptom, App.AllSigns[MatchedItems[i]].Name, Parent: null, HighlightMatches: true, ShowAsText: true);
                    SetTag(txtMatchingSymptom, ((int)MatchedItems[i]).ToString());

                    if (!App.AllSigns[MatchedItems[i]].IsCategory)
                    {
                        ImageView btnSymptomAttributeInfo = Match.FindViewById<ImageView>(Resource.Id.btnSymptomAttributeInfo) ?? Match.FindViewById<ImageView>(Resource.Id.btnSymptomAttributeInfo - i * 100);

                        if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                        {
                            // The info icon is sized to 80% of BUTTON_SIZE, cast down to an int.
                            // For example, a BUTTON_SIZE of 100 gives 80.
                            btnSymptomAttributeInfo.LayoutParameters.Width = (int)(App.BUTTON_SIZE * 0.8);
                            btnSymptomAttributeInfo.LayoutParameters.Height = (int)(App.BUTTON_SIZE * 0.8);
                        }

                        btnSymptomAttributeInfo.Id = Resource.Id.btnSymptomAttributeInfo - i * 100;
                        SetTag(btnSymptomAttributeInfo, ((int)MatchedItems[i]).ToString());
                        btnSymptomAttributeInfo.Visibility = ViewStates.Visible;

                        // Handlers are attached and the row is added to the list only when
                        // GetBulletButton has just inflated it. A reused row already has both.
                        if (IsNew)
                            btnSymptomAttributeInfo.Click += AttributeInfoClicked;
                    }
                    else
                        (Match.FindViewById<ImageView>(Resource.Id.btnSymptomAttributeInfo) ?? Match.FindViewById<ImageView>(Resource.Id.btnSymptomAttributeInfo - i * 100)).Visibility = ViewStates.Gone;

                    if (IsNew)
                        txtMatchingSymptom.Click += SymptomItemClicked;

                    if (IsNew)
                        lnlMatchingSymptomsItems.AddView(Match);

                    Match.Visibility = ViewStates.Visible;
                }
                else if (Match != null)
                    Match.Visibility = ViewStates.Gone;
            }
        }


        private void ConfigureUnMatchingSymptoms(View ConvertView, int Position)
        {
            if (_Items[Position].UnMatchedClinicalSigns.Count == 0)
            {
                LinearLayout lnlUnMatchingSymptoms = ConvertView.FindViewById<LinearLayout>(Resource.Id.lnlUnMatchingSymptoms);
                lnlUnMatchingSymptoms.Visibility = ViewStates.Gone;

                return;
            }
            else
            {
                LinearLayout lnlUnMatchingSymptoms = ConvertView.FindViewById<LinearLayout>(Resource.Id.lnlUnMatchingSymptoms);
                lnlUnMatchingSymptoms.Visibility = ViewStates.Visible;
            }

            LinearLayout lnlUnMatchingSymptomsItems = ConvertView.FindViewById<LinearLayout>(Resource.Id.lnlUnMatchingSymptomsItems);
            List<ClinicalSigns> UnMatchedItems = _Items[Position].UnMatchedClinicalSigns;

            // Uses the same reuse-and-hide scheme as the matched list, but with its own running
            // count.
            int TotalItems = UnMatchedItems.Count > TotalUnMatchedItems ? UnMatchedItems.Count : TotalUnMatchedItems;
            bool IsNew = false;

            ConvertView.FindViewById<TextView>(Resource.Id.txtUnMatchedCount).Text = "(" + UnMatchedItems.Count + ")";

            for (int i = 0; i < TotalItems; i++)
            {
                bool MustCreate = (i < UnMatchedItems.Count);
                // Row Ids here are 2000 + i + 1, so unmatched row 0 is 2001.
                View UnMatch = GetBulletButton(ConvertView, lnlUnMatchingSymptomsItems, 2000, i, MustCreate, ref TotalUnMatchedItems, out IsNew);

                if (MustCreate)
                {
                    TextView txtUnMatchingSymptom = UnMatch.FindViewById<TextView>(Resource.Id.txtSymptom) ?? UnMatch.FindViewById<TextView>(Resource.Id.txtSymptom - (i * 100 + 50));
                    // The extra 50 keeps these Ids apart from matched labels at the same index.
                    // For i = 2 this gives txtSymptom − 250, while the matched label gets
                    // txtSymptom − 200.
                    txtUnMatchingSymptom.Id = Resource.Id.txtSymptom - (i * 100 + 50);
                    txtUnMatchingSymptom.Tag = "14";
                    Utility.SetText(txtUnMatchingSymptom, App.AllSigns[UnMatchedItems[i]].Name, Parent: null, HighlightMatches: true, ShowAsText: true);
                    SetTag(txtUnMatchingSymptom, ((int)UnMatchedItems[i]).ToString());

                    if (!App.AllSigns[UnMatchedItems[i]].IsCategory)
                    {
                        ImageView btnSymptomAttributeInfo = UnMatch.FindViewById<ImageView>(Resource.Id.btnSymptomAttributeInfo) ?? UnMatch.FindViewById<ImageView>(Resource.Id.btnSymptomAttributeInfo - (i * 100 + 50));

                        if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                        {
                            btnSymptomAttributeInfo.LayoutParameters.Width = (int)(App.BUTTON_SIZE * 0.8);
                            btnSymptomAttributeInfo.LayoutParameters.Height = (int)(App.BUTTON_SIZE * 0.8);
                        }

                        btnSymptomAttributeInfo.Id = Resource.Id.btnSymptomAttributeInfo - (i * 100 + 50);
                        SetTag(btnSymptomAttributeInfo, ((int)UnMatchedItems[i]).ToString());
                        btnSymptomAttributeInfo.Visibility = ViewStates.Visible;

                        if (IsNew)
                            btnSymptomAttributeInfo.Click += AttributeInfoClicked;
                    }
                    else
                        (UnMatch.FindViewById<ImageView>(Resource.Id.btnSymptomAttributeInfo) ?? UnMatch.FindViewById<ImageView>(Resource.Id.btnSymptomAttributeInfo - (i * 100 + 50))).Visibility = ViewStates.Gone;

                    if (IsNew)
                        txtUnMatchingSymptom.Click += SymptomItemClicked;

                    if (IsNew)
                        lnlUnMatchingSymptomsItems.AddView(UnMatch);

                    UnMatch.Visibility = ViewStates.Visible;
                }
                else if (UnMatch != null)
                    UnMatch.Visibility = ViewStates.Gone;
            }
        }


        /// <summary>
        /// Handles clicks on a symptom label. The label's Id must have a Tags entry from the latest
        /// GetView, because the tag is parsed back into a ClinicalSigns value.
        /// </summary>
        private void SymptomItemClicked(object sender, EventArgs e)
        {
            int SelectedSymptom = int.Parse(GetTag((View)sender));

            App.ShowClinicalSign(_Context, (ClinicalSigns)SelectedSymptom, (ViewGroup)Root.Parent);

            App.Events.Log(App.ApplicationLogging.EventTypes.DiagnosisResultSymptomSelected, SelectedSymptom.ToString());
        }


        private void AttributeInfoClicked(object sender, EventArgs e)
        {
            ClinicalSigns AttribSign = (ClinicalSigns)int.Parse(GetTag((View)sender));

            // The tip's title is the sign's name, and its body names the sign's CategorySign,
            // which is looked up in AllSigns a second time.
            App.ShowTip(_Context, (ViewGroup)Root.Parent, App.AllSigns[AttribSign].Name,
                        "<b>Symptom Attribute Of:</b><br>" + App.AllSigns[App.AllSigns[AttribSign].CategorySign].Name,
                        Resource.Drawable.agroclinic);
        }


        /// <summary>
        /// Returns DefaultValue, an empty string unless one is given, when the view's Id has no
        /// entry.
        /// </summary>
        private string GetTag(View Owner, string DefaultValue = "")
        {
            if (Tags.ContainsKey(Owner.Id))
                return Tags[Owner.Id];

            return DefaultValue;
        }

        /// <summary>
        /// Adds or overwrites the entry, so the last view tagged with a given Id wins.
        /// </summary>
        private void SetTag(View Owner, string Data)
        {
            if (!Tags.ContainsKey(Owner.Id))
                Tags.Add(Owner.Id, Data);
            else
                Tags[Owner.Id] = Data;
        }


        /// <summary>
        /// Finds bullet row Index in the page by its Id, ID + Index + 1, or inflates a new row when
        /// none exists and MustCreate is set. IsNew tells the caller to attach handlers and add the
        /// row to Parent itself.
        /// </summary>
        private View GetBulletButton(View Root, LinearLayout Parent, int ID, int Index, bool MustCreate, ref int TotalBulletViews, out bool IsNew)
        {
            View Match = null;
            IsNew = false;

            // The search runs over the whole page, not just Parent. That is why matched and
            // unmatched rows need different base values.
            Match = Root.FindViewById(ID + (Index + 1));

            if (Match == null && MustCreate)
            {
                // Inflated with Parent only for its layout parameters and not attached; the caller
                // adds it when IsNew is true.
                Match = ((LayoutInflater)_Context.GetSystemService(Activity.LayoutInflaterService)).Inflate(Resource.Layout.BulletItemLayout, Parent, false);
                Match.Id = ID + (Index + 1);

                IsNew = true;

                // Callers pass indexes in order from 0, so raising the count by one is enough to
                // keep it equal to the highest row number created.
                if (Index + 1 > TotalBulletViews)
                    TotalBulletViews = TotalBulletViews + 1;
            }

            return Match;
        }

        /// <summary>
        /// Called with the result now shown. FlipToDiagnosis defaults to true, and GetView passes
        /// false.
        /// </summary>
        public delegate void DiagnosisSelectionChanged(DiagnosisResult NewDiagnosis, bool FlipToDiagnosis = true);
    }
}
