/*
 * Builds and shows the symptom dialog: either a tab strip of a disease's symptoms above a flipper
 * fed by an adapter built from that list, or a single symptom with no tabs. Local closures share
 * the current and previous symptom index and name, so tab taps, flipper callbacks and swipe
 * gestures all move one selection: they restyle the old and new tab, recentre the strip and flip
 * the page. The tabs must exist and IsLoading must be cleared before the opening tab click,
 * because that click and later adapter callbacks look tabs up by upper-case name. Dismissal hands
 * the current-dialog slot back to the caller's parent dialog.
 */
namespace BelroDex
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Android.Animation;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Content.Res;
    using Android.Database;
    using Android.Database.Sqlite;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Media;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Webkit;
    using Android.Widget;
    using Java.Lang;
    using Java.Net;
    using Java.Util;
    using Java.Util.Regex;
    using Android.Net;
    using Android.Icu.Util;
    using Plugin.CurrentActivity;
    using Android.Gms.Ads;
    using Plugin.InAppBilling.Abstractions;
    using Java.Interop;
    using Plugin.InAppBilling;

    static partial class App
    {
        public enum DataKinds { None, Diseases, Symptoms, SymptomAttributes, Biosecurity }
        public enum DatabaseRecords { None, Diseases, Symptoms, Biosecurity, ClinicalSigns, Images, Names }
        public enum TextSizes { Default, Small, Medium, Large }
        public enum DialogTypes { None, Prompt, List, Content, TermsOfUse, Symptom, Diagnosis, Registration, RedeemCode, BuyAdvert, Symptoms, Disease }
        public enum DialogResponses { None, Positive, Negative, Neutral }
        public enum AppFeatures { None, DiseaseImages, DiseaseSymptoms, DiseaseTreatment, DiseasePrevention, AllSymptoms, Biosecurity, Diagnosis, Search }
        public enum TextAppearances
        {
            Diagnosis25 = -1, Diagnosis50 = -2, Diagnosis75 = -3, Diagnosis100 = -4, Default = 0, 
            LargeGreen = 1, LargeWhite = 2, LargeGreenBold = 26, MediumGreen = 6, MediumBlue = 7, 
            MediumGrey = 19, MediumBlack = 24, MediumWhite = 25, MediumLightGrey = 8, MediumDarkGrey = 20,
            MediumOffWhite = 29, MediumBlueBold = 18, SmallGreen = 11, SmallBlue = 12, SmallWhite = 13, 
            SmallGrey = 14, SmallBlack = 27, SmallGreyBold = 15, SmallBlueBold = 16, SmallLightGrey = 17, 
            SmallWhiteBold = 21, SmallOffWhiteBold = 22, SmallGreenBold = 23, SmallLightGreyBold = 28
        }
        public enum ScreenSizes { Unknown = 0, Small = 1, Medium = 5, Large = 10 }
        enum ExecutionResults { None, Continue, Abort, Shutdown }

        public delegate void DialogCallback(Dialog Parent, DialogResponses Response);
        /// <summary>
        /// Selection callback; in this file it is called with Index -1 and the chosen disease name
        /// as Tag.
        /// </summary>
        public delegate void DialogSelectionCallback(Dialog Parent, int Index, string Tag);

        /// <summary>
        /// Opens the symptom dialog. With ShowSymptomOnly false, DiseaseName must be a key of
        /// AllDiseases and SymptomName one of its symptoms, or the opening tab lookup throws
        /// KeyNotFoundException. SymptomName, SymptomIndex and LastSymptomIndex are captured and
        /// rewritten by the closures below, so they hold the live selection for the dialog's
        /// lifetime. Swipes flip symptoms only when the last touch's Y is at least
        /// FLIPPER_TOUCH_LIMIT.
        /// </summary>
        static void ShowSymptomTip(Activity Parent, bool ShowSymptomOnly, string DiseaseName, string SymptomName, int SymptomIndex, int LastSymptomIndex, bool ShowSpecialNotes, bool ShowImages, bool CloseDialogOnDiseaseSelected, Dialog ParentDialog, DialogTypes ParentDialogType, Color TabNormalColor, Color TabHighlightColor, float FLIPPER_TOUCH_LIMIT, Search HighlightSearch, DialogSelectionCallback OnDiseaseSelected)
        {
            // Tab lookup keyed by the upper-cased symptom name, which is also the tab's text. It
            // holds the label and the container whose background marks the selection. Two names
            // that are equal after upper-casing make Add throw ArgumentException.
            Dictionary<string, Tuple<TextView, LinearLayout>> SymptomTabs = new Dictionary<string, Tuple<TextView, LinearLayout>>();
            List<string> SymptomNames = null;
            GestureDialog SymptomsDialog = null;
            // Set for 500 ms after an image touch; while it is set, swipes and double taps act on
            // images instead of symptoms.
            bool ImageTapped = false;
            // Suppresses SymptomSelectionChanged until the tabs and the first adapter are built.
            bool IsLoading = true;
            // Last touch position inside the dialog, fed by TouchEvent; gestures compare its Y
            // with FLIPPER_TOUCH_LIMIT.
            PointF LastTouchPoint = new PointF();

            View Content = ((LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.SymptomTip, null, false);

            TextView CounterText = Content.FindViewById<TextView>(Resource.Id.SymptomTipCounterText);
            TextView TitleText = Content.FindViewById<TextView>(Resource.Id.SymptomTipTitle);
            TextView Details = Content.FindViewById<TextView>(Resource.Id.SymptomTipDetails);
            TextView Description = Content.FindViewById<TextView>(Resource.Id.SymptomTipDescription);
            TextView Attributes = Content.FindViewById<TextView>(Resource.Id.SymptomTipAttributes);
            TextView AppliesTo = Content.FindViewById<TextView>(Resource.Id.SymptomTipAppliesTo);
            LinearLayout TabsLayout = Content.FindViewById<LinearLayout>(Resource.Id.SymptomTabs);
            HorizontalScrollView SymptomsTabScroller = Content.FindViewById<HorizontalScrollView>(Resource.Id.SymptomTabsScroller);
            AdapterViewFlipper SymptomsFlipper = Content.FindViewById<AdapterViewFlipper>(Resource.Id.SymptomsFlipper);

            if (!ShowSymptomOnly)
            {
                TitleText.Text = SymptomName;
                Details.Text = DiseaseName;
                SymptomNames = AllDiseases[DiseaseName].Symptoms;
            }
            else
            {
                TitleText.Text = SymptomName;
                Details.Text = "Disease Symptom";
                SymptomsTabScroller.Visibility = ViewStates.Gone;
                // A one-item list, so the flipper has a single page and no tabs are built.
                SymptomNames = new List<string>(new string[] { SymptomName });
            }

            // Scrolls the strip so the selected tab is centred: the target scroll X is the tab's
            // middle minus half the viewport. With Left 300, Right 400 and a 200-wide scroller,
            // (300 + 400 - 200) / 2 = 250 shows 250 to 450, centred on 350.
            EventHandler ShowSelectedTab = delegate
            {
                new Handler().PostDelayed(delegate
                {
                    Parent.RunOnUiThread(delegate
                    {
                        View TabView = (View)SymptomTabs[SymptomNames[SymptomIndex].ToUpper()].Item1.Parent;
                        int LeftX = TabView.Left;
                        int RightX = TabView.Right;
                        int DialogWidth = SymptomsTabScroller.Width;

                        SymptomsTabScroller.SmoothScrollTo((LeftX + RightX - DialogWidth) / 2, 0);
                    });
                }, 100);
            };

            // Declared before they are assigned so the closures below can capture them and see the
            // later values.
            EventHandler PerformFlipToSymptom = null;
            EventHandler PrepareSymptomFlipper = null;

            // Called by the adapter when the displayed symptom changes. It restyles the previous
            // tab to normal, records it as LastSymptomIndex, finds the new index by name, updates
            // the counter and title, highlights the new tab, recentres the strip and, when
            // FlipToSymptom is true, flips to it. It returns at once in symptom-only mode, where
            // no tabs exist, and while loading.
            SymptomFlipperAdapter.SymptomSelectionChanged SymptomSelectionChanged = delegate(string SelectedSymptomName, bool FlipToSymptom)
            {
                if (ShowSymptomOnly || IsLoading)
                    return;

                string LastSymptomName = SymptomNames[SymptomIndex];
                Utility.SetTextAppearance(SymptomTabs[LastSymptomName.ToUpper()].Item1, Resource.Style.SmallBlueTextAppearance);
                SymptomTabs[LastSymptomName.ToUpper()].Item2.SetBackgroundColor(TabNormalColor);

                LastSymptomIndex = SymptomIndex;
                SymptomName = SelectedSymptomName;
                SymptomIndex = Utility.IndexOf(SymptomName, SymptomNames);

                // The counter is one-based: index 2 of 5 symptoms shows "(3 of 5)".
                CounterText.Text = "(" +  (SymptomIndex + 1).ToString() + " of " + SymptomNames.Count + ")";
                TitleText.Text = SymptomName;

                if (ShowSymptomOnly)
                {
                    PrepareSymptomFlipper.Invoke(null, null);
                    SymptomsFlipper.SetSelection(SymptomIndex);
                }
                else
                {
                    Utility.SetTextAppearance(SymptomTabs[SymptomName.ToUpper()].Item1, Resource.Style.SmallGreenTextAppearance);
                    SymptomTabs[SymptomName.ToUpper()].Item2.SetBackgroundColor(TabHighlightColor);

                    ShowSelectedTab(null, null);
                    if (FlipToSymptom) PerformFlipToSymptom.Invoke(null, null);
                }
            };

            Action FlipToNextSymptom = delegate
            {
                Utility.FlipToNext(Parent, SymptomsFlipper);
            };
            Action FlipToPreviousSymptom = delegate
            {
                Utility.FlipToPrevious(Parent, SymptomsFlipper);
            };
            // Marks an image touch; the flag clears itself after 500 ms through a posted handler.
            SymptomFlipperAdapter.ImageTouched ImageTouched = delegate
            {
                ImageTapped = true;
                new Handler().PostDelayed(delegate
                {
                    ImageTapped = false;
                }, 500);
            };
            // When CloseDialogOnDiseaseSelected is set, the dialog is dismissed and the reference
            // cleared first, so the callback then receives null as its dialog. Index is always -1
            // and Tag is the selected disease name.
            SymptomFlipperAdapter.DiseaseSelected OnFlipperDiseaseSelected = delegate(string SelectedDisease)
            {
                if (CloseDialogOnDiseaseSelected)
                {
                    SymptomsDialog.Dismiss();
                    SymptomsDialog = null;
                }

                if (OnDiseaseSelected != null)
                    OnDiseaseSelected(SymptomsDialog, -1, SelectedDisease);
            };

            // Hands Utility.FlipTo the new and previous index, the symptom count and both
            // single-step flip actions.
            PerformFlipToSymptom = delegate
            {
                Utility.FlipTo(Parent, SymptomsFlipper, SymptomIndex, LastSymptomIndex, SymptomNames.Count, FlipToNextSymptom, FlipToPreviousSymptom);
            };
            PrepareSymptomFlipper = null;
            // Builds a new adapter over SymptomNames with the current expansion settings and
            // search highlight, wires in the selection, image and disease callbacks above, and
            // installs it.
            PrepareSymptomFlipper = delegate
            {
                SymptomFlipperAdapter FlipperAdapter = new SymptomFlipperAdapter(Parent, SymptomNames, ShowSpecialNotes, ShowImages, ImageTouched, SymptomSelectionChanged, OnFlipperDiseaseSelected, DiseaseName, Settings.DescriptionViewExpanded, Settings.AttributesViewExpanded, Settings.AppliesToViewExpanded, HighlightSearch);
                SymptomsFlipper.Adapter = FlipperAdapter;
            };

            // Horizontal swipes flip images if one was touched in the last 500 ms. Otherwise they
            // flip symptoms only when the last touch lay at or below FLIPPER_TOUCH_LIMIT, since Y
            // grows downward. MinorLeftEvent is handled the same as LeftEvent and moves backward.
            GestureListener GestureListener = new GestureListener();
            GestureListener.MinorLeftEvent += delegate
            {
                if (ImageTapped)
                    ((SymptomFlipperAdapter)SymptomsFlipper.Adapter).FlipToPreviousImage();
                else if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
                    FlipToPreviousSymptom();
            };
            GestureListener.LeftEvent += delegate
            {
                if (ImageTapped)
                    ((SymptomFlipperAdapter)SymptomsFlipper.Adapter).FlipToPreviousImage();
                else if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
                    FlipToPreviousSymptom();
            };
            GestureListener.RightEvent += delegate
            {
                if (ImageTapped)
                    ((SymptomFlipperAdapter)SymptomsFlipper.Adapter).FlipToNextImage();
                else if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
                    FlipToNextSymptom();
            };
            // A double tap only opens the full-screen image; outside the image window it does
            // nothing.
            GestureListener.DoubleTapEvent += delegate
            {
                if (ImageTapped)
                    ((SymptomFlipperAdapter)SymptomsFlipper.Adapter).ShowFullscreenImage();
            };

            if (!ShowSymptomOnly)
            {
                int ViewIndex = -1;
                // Tab click handler. The label text keys SymptomTabs, and the container's Tag
                // holds the original-case name used to find the index in SymptomNames. Clicking
                // the already-selected tab returns early; otherwise it restyles the old and new
                // tabs, stores LastSymptomIndex, updates the title, recentres and flips. It leaves
                // the counter unchanged.
                EventHandler TabClicked = delegate(object sender, EventArgs e)
                {
                    string Tag = SymptomTabs[((TextView)sender).Text].Item2.Tag.ToString();
                    int TabIndex = SymptomNames.IndexOf(Tag);

                    if (TabIndex == SymptomIndex)
                        return;
                        
                    string LastSymptomName = SymptomNames[SymptomIndex];
                    Utility.SetTextAppearance(SymptomTabs[LastSymptomName.ToUpper()].Item1, Resource.Style.SmallBlueTextAppearance);
                    SymptomTabs[LastSymptomName.ToUpper()].Item2.SetBackgroundColor(TabNormalColor);
                    LastSymptomIndex = SymptomIndex;

                    SymptomIndex = TabIndex;
                    SymptomName = SymptomNames[SymptomIndex];
                    TitleText.Text = SymptomName;

                    Utility.SetTextAppearance(SymptomTabs[SymptomName.ToUpper()].Item1, Resource.Style.SmallGreenTextAppearance);
                    SymptomTabs[SymptomName.ToUpper()].Item2.SetBackgroundColor(TabHighlightColor);

                    ShowSelectedTab(null, null);
                    PerformFlipToSymptom.Invoke(null, null);
                };

                // Tabs get a minimum width scaled by text size. Utility.Choose receives
                // Settings.TextSize, four factors and a "1.0" fallback, and the result is parsed
                // with the invariant culture so the dot reads as a decimal point in every locale.
                // A factor of 1.2 turns a minimum of 100 into 120.
                int MinWidth = TABWIDTH_MIN;
                if (Settings.TextSize > 0)
                    MinWidth = (int)(MinWidth * float.Parse(Utility.Choose(Settings.TextSize, new List<string>() { "1.0", "1.2", "1.3", "1.4" }, "1.0"), System.Globalization.CultureInfo.InvariantCulture));

                foreach (string Item in SymptomNames)
                {
                    ViewIndex++;
                    View SymptomTabHolder = Parent.LayoutInflater.Inflate(Resource.Layout.SymptomTabHolder, TabsLayout, false);
                    SymptomTabHolder.Tag = Item;

                    TextView SymptomTab = SymptomTabHolder.FindViewById<TextView>(Resource.Id.SymptomTabText);
                    // Only widens tabs whose layout minimum is below the scaled value; the maximum
                    // is then twice that minimum.
                    if (SymptomTab.MinimumWidth < MinWidth)
                    {
                        SymptomTab.SetMaxWidth(MinWidth * 2);
                        SymptomTab.SetMinWidth(MinWidth);
                    }
                    // On large screens tabs are at least 1.2 icon widths tall, so an icon width of
                    // 50 gives 60.
                    if (SCREEN_SIZE == ScreenSizes.Large)
                        SymptomTab.SetMinHeight((int)(ICON_WIDTH * 1.2));

                    // The upper-cased text doubles as the SymptomTabs key and as the lookup key in
                    // the click handler.
                    SymptomTab.Text = Item.ToUpper();
                    Utility.SetTextAppearance(SymptomTab, Item == SymptomName ? Resource.Style.SmallGreenTextAppearance : Resource.Style.SmallBlueTextAppearance);
                    // Records the tab's starting colour type as its ColorTypes name.
                    SymptomTab.Tag = (Item == SymptomName) ? "" + ColorTypes.HighlightB : "" + ColorTypes.NormalB;
                    SymptomTab.Click += TabClicked;

                    LinearLayout TabContainer = SymptomTabHolder.FindViewById<LinearLayout>(Resource.Id.SymptomTabContainer);
                    TabContainer.SetBackgroundColor(Item == SymptomName ? TabHighlightColor : TabNormalColor);
                    // Original-case name, read back by TabClicked.
                    TabContainer.Tag = Item;
                    TabsLayout.AddView(SymptomTabHolder);

                    SymptomTabs.Add(SymptomTab.Text, new Tuple<TextView, LinearLayout>(SymptomTab, TabContainer));
                }

                // The adapter is built and loading cleared before the opening click, so that
                // click's flip and any adapter callbacks find a ready adapter.
                PrepareSymptomFlipper(null, null);
                IsLoading = false;

                // SymptomIndex is reset to 0 so the click on the requested tab is not taken as a
                // re-click and runs the full selection and flip. If the requested symptom is index
                // 0 the click returns early, and that tab is already highlighted by the loop
                // above. The counter is written from the saved index because TabClicked does not
                // set it.
                int OldSymptomIndex = SymptomIndex;
                SymptomIndex = 0;
                SymptomTabs[SymptomName.ToUpper()].Item1.PerformClick();
                CounterText.Text = "(" + (OldSymptomIndex + 1).ToString() + " of " + SymptomNames.Count + ")";
            }
            else
            {
                // Symptom-only mode: the adapter is built after loading is cleared, the flipper
                // jumps straight to SymptomIndex, and the counter stays empty.
                IsLoading = false;
                PrepareSymptomFlipper(null, null);
                SymptomsFlipper.SetSelection(SymptomIndex);
                CounterText.Text = "";
            }

            ImageView CloseButton = Content.FindViewById<ImageView>(Resource.Id.SymptomTipClose);
            if (SCREEN_SIZE == ScreenSizes.Large)
            {
                CloseButton.LayoutParameters.Width = ICON_WIDTH;
                CloseButton.LayoutParameters.Height = ICON_WIDTH;
            }
            CloseButton.Click += delegate
            {
                // When FlipContentDialogResized is set, the dialog is hidden and unregistered
                // instead of dismissed.
                if (FlipContentDialogResized)
                {
                    SymptomsDialog.Hide();
                    ClearCurrentDialog(SymptomsDialog);
                }
                else
                {
                    SymptomsDialog.Dismiss();
                }
            };

            ImageView ExpandDetails = Content.FindViewById<ImageView>(Resource.Id.SymptomTipExpand);
            if (SCREEN_SIZE == ScreenSizes.Large)
            {
                ExpandDetails.LayoutParameters.Width = ICON_WIDTH;
                ExpandDetails.LayoutParameters.Height = ICON_WIDTH;
            }
            ExpandDetails.Click += delegate
            {
                // Shows the symptom definition as a tip. With a disease, an HTML paragraph naming
                // the disease and its category is appended. Any exception, such as a missing
                // dictionary key, is swallowed, so the tap then does nothing.
                try
                {
                    if (!ShowSymptomOnly)
                        ShowTip(Parent, SymptomsFlipper, SymptomName, AllSymptoms[SymptomName].Definition + "<p><b>Symptom Of:</b><br>" + DiseaseName + " (" + AllDiseases[DiseaseName].CategoryName + ")");
                    else
                        ShowTip(Parent, SymptomsFlipper, SymptomName, AllSymptoms[SymptomName].Definition);
                }
                catch
                {
                }
            };

            UpdateTextAppearance((ViewGroup)Content);

            SymptomsDialog = new GestureDialog(Parent);
            SymptomsDialog.SetView(Content);
            SymptomsDialog.SetGestureListener(GestureListener);
            // Not cancelable, so Back reaches KeyPress below, which closes through the close
            // button's logic.
            SymptomsDialog.SetCancelable(false);
            SymptomsDialog.TouchEvent += delegate(object sender, MotionEvent e)
            {
                LastTouchPoint = new PointF(e.GetX(), e.GetY());
            };
            // Back closes the dialog through CloseButton unless DialogDismissAlert is set. In that
            // case, and for other keys, the flag is cleared and the event left unhandled, so only
            // the next Back closes. DismissEvent sets the flag.
            SymptomsDialog.KeyPress += delegate(object sender, Android.Content.DialogKeyEventArgs e)
            {
                if (e.KeyCode == Keycode.Back && !DialogDismissAlert)
                    CloseButton.PerformClick();
                else
                {
                    DialogDismissAlert = false;
                    e.Handled = false;
                }
            };
            // On dismissal the dialog unregisters itself, and the caller's ParentDialog and its
            // type become current again.
            SymptomsDialog.DismissEvent += delegate
            {
                ClearCurrentDialog(SymptomsDialog);
                SymptomsDialog = null;

                Utility.CurrentDialog = ParentDialog;
                CurrentDialogType = ParentDialogType;
                DialogDismissAlert = true;
            };

            // The title feature is removed before Show; gravity and size are applied to the shown
            // window, with the height fixed to DIALOG_HEIGHT.
            SymptomsDialog.Window.RequestFeature(WindowFeatures.NoTitle);
            SymptomsDialog.Show();
            SymptomsDialog.Window.SetGravity(GravityFlags.Center);
            SymptomsDialog.Window.SetLayout(Utility.DIALOG_WRAP, DIALOG_HEIGHT);

            // Registered as the current Symptom dialog so its dismissal can restore the parent.
            SetCurrentDialog(DialogTypes.Symptom, SymptomsDialog);
            Utility.CurrentDialog = SymptomsDialog;

            Events.Log(ApplicationLogging.EventTypes.SymptomDialogOpened, SymptomIndex.ToString());
        }
    }
}
