/*
 * Builds and shows the app's modal content screens: symptoms, biosecurity topics, diagnosis
 * results, contact details and the terms text. Most screens are built inside Parent.RunOnUiThread,
 * so callers may invoke them from any thread. The symptom entry point only resolves which symptom
 * to open and then hands off to ShowSymptomTip. The biosecurity, diagnosis and terms dialogs
 * inflate a layout, wire close and back-key handling, call Show, and then record themselves
 * through SetCurrentDialog and Utility.CurrentDialog; their dismiss handlers call
 * ClearCurrentDialog. The diagnosis screen also remembers the dialog that was current before it
 * opened and restores it on dismissal, so dialogs can stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Plugin.InAppBilling;

namespace BelroDex
{
    static partial class App
    {
        /// <summary>
        /// Works out the starting symptom index from SymptomName and DiseaseName, then posts
        /// ShowSymptomTip to the UI thread with those values plus the colours, touch limit and
        /// callbacks prepared here. When DiseaseName is empty, only the named symptom is shown;
        /// with a disease, the index positions the symptom within that disease's symptom list.
        /// </summary>
        public static void ShowSymptoms(Activity Parent, string SymptomName, string DiseaseName = "", DialogSelectionCallback OnDiseaseSelected = null, bool ShowImages = false, bool ShowSpecialNotes = true, bool CloseDialogOnDiseaseSelected = true, Search HighlightSearch = null)
        {
            //dialog parameters
            bool IsLoading = true;
            // -1 means "not yet resolved"; the steps below replace it with either 0 or the
            // position found in the disease's symptom list.
            int SymptomIndex = -1;

            // Passed to ShowSymptomTip as the previous index, so the first move is measured from
            // the first symptom.
            int LastSymptomIndex = 0;

            // An empty or null DiseaseName switches to single-symptom mode, where there is no
            // disease list to index into.
            bool ShowSymptomOnly = String.IsNullOrEmpty(DiseaseName);
            string[] SymptomNames = null;

            GestureDialog SymptomsDialog = null;

            // These two parsed colours are handed on for the selected and unselected symptom tabs.
            Color TabHighlightColor2 = Color.ParseColor("#F0F0F0");
            Color TabNormalColor = Color.ParseColor("#217346");

            Android.Graphics.PointF LastTouchPoint = null;
            // A vertical limit of 150 converted by Utility.ToPixels; it is handed on so the next
            // screen can ignore swipes that fall inside the band above it.
            float FLIPPER_TOUCH_LIMIT = Utility.ToPixels(150);

            //interaction variables
            bool ImageTapped = false;

            // Snapshot of the dialog and dialog type that are current before this one opens; both
            // are passed along so they can be restored later.
            Dialog ParentDialog = Utility.CurrentDialog;
            DialogTypes ParentDialogType = CurrentDialogType;

            try
            {
                // With no symptom name the first symptom of the disease is used, which requires a
                // valid DiseaseName; if that lookup fails, the exception falls into the catch
                // below and no dialog is shown.
                if (string.IsNullOrEmpty(SymptomName))
                {
                    //will show the 1st symptom if SymptomName is not specified
                    SymptomIndex = 0;
                    // The index is already set to 0 here, so the lookup further down is skipped
                    // for this case.
                    SymptomName = AllDiseases[DiseaseName].Symptoms[SymptomIndex];
                }

                // A disease is given: the symptom's position in that disease's list is needed,
                // unless it was already fixed above.
                if (!ShowSymptomOnly)
                {
                    if (SymptomIndex == -1)
                    {
                        // Resolves a caller-supplied SymptomName to its position in
                        // AllDiseases[DiseaseName].Symptoms; whatever Utility.IndexOf returns for
                        // a name that is not in the list is passed on unchanged.
                        SymptomIndex = Utility.IndexOf(SymptomName, AllDiseases[DiseaseName].Symptoms);
                    }
                }
                else
                {
                    // In single-symptom mode there is only one page, so index 0 is used whatever
                    // name was given.
                    SymptomIndex = 0;
                }

                // All view work happens on the UI thread; the lambda captures the values resolved
                // above, so they must be final before this call.
                Parent.RunOnUiThread(() => ShowSymptomTip(Parent, ShowSymptomOnly, DiseaseName, SymptomName, SymptomIndex, LastSymptomIndex, ShowSpecialNotes, ShowImages, CloseDialogOnDiseaseSelected, ParentDialog, ParentDialogType, TabNormalColor, TabHighlightColor2, FLIPPER_TOUCH_LIMIT, HighlightSearch, OnDiseaseSelected));
                return;
                Parent.RunOnUiThread(() =>
                {
                    //prepare UI
                    Dictionary<string, Tuple<TextView, LinearLayout>> SymptomTabs = new Dictionary<string, Tuple<TextView, LinearLayout>>();

                    View View = ((LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.dialog_symptoms, null);
                    TextView txtTitle = View.FindViewById<TextView>(Resource.Id.txtTitle);
                    TextView txtCounter = View.FindViewById<TextView>(Resource.Id.txtCounter);
                    TextView txtSubtitle = View.FindViewById<TextView>(Resource.Id.txtSubtitle);
                    TextView txtDiseaseSelection = View.FindViewById<TextView>(Resource.Id.txtShowDisease);
                    TextView txtSearch = View.FindViewById<TextView>(Resource.Id.txtSearch);
                    TextView txtSearchIndexer = View.FindViewById<TextView>(Resource.Id.txtSearchIndexer);
                    LinearLayout TabsView = View.FindViewById<LinearLayout>(Resource.Id.tabSymptoms);
                    HorizontalScrollView SymptomTabScroller = View.FindViewById<HorizontalScrollView>(Resource.Id.tabSymptomsScroll);
                    AdapterViewFlipper SymptomFlipper = View.FindViewById<AdapterViewFlipper>(Resource.Id.flipperSymptoms);
                    txtTitle.Text = "Symptom";
                    txtSubtitle.Text = SymptomName;

                    if (ShowSymptomOnly)
                    {
                        SymptomTabScroller.Visibility = ViewStates.Invisible;
                        txtCounter.Visibility = ViewStates.Invisible;
                        txtDiseaseSelection.Visibility = ViewStates.Gone;
                        txtSearch.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        txtDiseaseSelection.Click += (object c, EventArgs e) =>
                        {
                            SymptomsDialog.Hide();
                            Events.Log(ApplicationLogging.EventTypes.DiseaseOptionClicked, DiseaseName);
                            CurrentDialogType = DialogTypes.Disease;
                            SetCurrentDialog(DialogTypes.Disease, null);

                            new Handler().PostDelayed(() =>
                            {
                                ShowDisease(Parent, DiseaseName, HighlightSearch);
                            }, 0);
                        };

                        txtSearch.Click += (object c, EventArgs e) =>
                        {
                            SymptomsDialog.Hide();
                            Events.Log(ApplicationLogging.EventTypes.SymptomSearchOptionClicked, "");

                            new Handler().PostDelayed(() =>
                            {
                            }, 0);
                        };
                    }



                    EventHandler ShowSelectedTab = delegate (object c, EventArgs e)
                    {
                        new Handler().PostDelayed(() =>
                        {
                            Parent.RunOnUiThread(() =>
                            {
                                //auto-scroll tab to show selected tab

                                View ThisTab = (View)SymptomTabs[SymptomNames[SymptomIndex].ToUpper()].Item1.Parent;

                                int LN = ThisTab.Left;
                                int RN = ThisTab.Right;
                                int W = SymptomTabScroller.Width;
                                SymptomTabScroller.SmoothScrollTo((LN + RN - W) / 2, 0);
                            });
                        }
                        , 100);
                    };

                    EventHandler PerformFlipToSymptom = delegate (object c, EventArgs e)
                    {
                        if (SymptomIndex > LastSymptomIndex)
                        {
                            for (int x = 1; x <= SymptomIndex - LastSymptomIndex; x++)
                            {
                                new Handler().PostDelayed(() =>
                                {
                                    Utility.FlipToNext(Parent, SymptomFlipper);
                                }
                                , 10);
                            }
                        }
                        else if (SymptomIndex < LastSymptomIndex)
                        {
                            for (int y = 1; y <= LastSymptomIndex - SymptomIndex; y++)
                            {
                                new Handler().PostDelayed(() =>
                                {
                                    Utility.FlipToPrevious(Parent, SymptomFlipper);
                                }
                                , 10);
                            }
                        }
                        else
                        {
                            SymptomFlipper.SetSelection(SymptomIndex);
                        }
                    };

                    EventHandler PrepareSymptomFlipper = null;
                    PrepareSymptomFlipper = delegate (object c, EventArgs e)
                    {
                        SymptomFlipperAdapter Adapter = new SymptomFlipperAdapter(Parent, SymptomNames, ShowSpecialNotes, ShowImages, null, (SelectedSymptom, FlipToSymptom) =>
                        {
                            //user hasn't actually gone to another symptom
                            if (ShowSymptomOnly || IsLoading)
                            {
                                return;
                            }

                            //remove highlight at previous tab
                            string LastSymptom = SymptomNames[SymptomIndex];
                            Utility.SetTextAppearance(SymptomTabs[LastSymptom.ToUpper()].Item1, Resource.Style.TextEnabledCaption);
                            SymptomTabs[LastSymptom.ToUpper()].Item2.SetBackgroundColor(TabNormalColor);

                            LastSymptomIndex = SymptomIndex; //remember previous index

                            SymptomIndex = Utility.IndexOf(SelectedSymptom, AllDiseases[DiseaseName].Symptoms);
                            txtCounter.Text = "(" + (SymptomIndex + 1) + " of " + SymptomNames.Count() + ")";
                            txtSubtitle.Text = AllDiseases[DiseaseName].Symptoms[SymptomIndex];
                        }, null);

                        SymptomFlipper.Adapter = Adapter;
                    };

                    GestureListener Gesture = new GestureListener();
                    Gesture.MinorLeftEvent += () =>
                    {
                        if (LastTouchPoint.Y < FLIPPER_TOUCH_LIMIT)
                        {
                            //disables image flipping during a minor left swipe
                            return;
                        }
                        Utility.FlipToPrevious(Parent, SymptomFlipper);
                        Events.Log(ApplicationLogging.EventTypes.SymptomSwiped, "" + (SymptomIndex - 1));
                    };
                    Gesture.LeftEvent += () =>
                    {
                        if (LastTouchPoint.Y < FLIPPER_TOUCH_LIMIT)
                        {
                            //disables image flipping during a minor left swipe
                            return;
                        }

                        Utility.FlipToPrevious(Parent, SymptomFlipper);
                        Events.Log(ApplicationLogging.EventTypes.SymptomSwiped, "" + (SymptomIndex - 1));
                    };
                    Gesture.RightEvent += () =>
                    {
                        if (LastTouchPoint.Y < FLIPPER_TOUCH_LIMIT)
                        {
                            //disables image flipping during a minor left swipe
                            return;
                        }

                        Utility.FlipToNext(Parent, SymptomFlipper);
                        Events.Log(ApplicationLogging.EventTypes.SymptomSwiped, "" + (SymptomIndex + 1));
                    };

                    if (!ShowSymptomOnly)
                    {
                        //prepare tabs
                        int TabIndex = -1;
                        EventHandler  ShowSymptom = delegate (object c, EventArgs e)
                        {
                            string TabSymptom = ((TextView)c).Text;
                            int SelectedSymptomIndex = Utility.IndexOf(TabSymptom, AllDiseases[DiseaseName].Symptoms);

                            //user hasn't actually gone to another symptom
                            if (SelectedSymptomIndex == SymptomIndex)
                            {
                                return;
                            }

                            //remove highlight at previous tab
                            string LastSymptom = SymptomNames[SymptomIndex];
                            Utility.SetTextAppearance(SymptomTabs[LastSymptom.ToUpper()].Item1, Resource.Style.TextEnabledCaption);
                            SymptomTabs[LastSymptom.ToUpper()].Item2.SetBackgroundColor(TabNormalColor);

                            LastSymptomIndex = SymptomIndex; //remember previous index

                            SymptomIndex = SelectedSymptomIndex;
                            txtCounter.Text = "(" + (SymptomIndex + 1) + " of " + SymptomNames.Count() + ")";
                            txtSubtitle.Text = AllDiseases[DiseaseName].Symptoms[SymptomIndex];

                            //add highlight at current tab
                            string CurrentSymptom = SymptomNames[SymptomIndex];
                            Utility.SetTextAppearance(SymptomTabs[CurrentSymptom.ToUpper()].Item1, Resource.Style.TextEnabledCaptionHighlight);
                            SymptomTabs[CurrentSymptom.ToUpper()].Item2.SetBackgroundColor(TabHighlightColor2);

                            //focus on tab
                            ShowSelectedTab(null, null);
                            PerformFlipToSymptom(null, null);
                        };

                        int TABWIDTH_MIN2 = TABWIDTH_MIN;
                        if (Settings.TextSize > 0)
                        {
                            //increase TAB widths according to text size
                            TABWIDTH_MIN2 = (int)(TABWIDTH_MIN2 * float.Parse(Utility.Choose(Settings.TextSize, new List<string>{"1.0", "1.2", "1.3", "1.4"}, "1.0"), System.Globalization.CultureInfo.InvariantCulture));
                        }

                        //prepare TAB and symptom pages
                        TabIndex = -1;
                        foreach (string symptom in SymptomNames)
                        {
                            TabIndex += 1;
                            View tabView = Parent.LayoutInflater.Inflate(Resource.Layout.tabview, TabsView, false);
                            tabView.Tag = symptom;
                            TextView tabText = tabView.FindViewById<TextView>(Resource.Id.txtTab);
                            if (tabText.MinimumWidth < TABWIDTH_MIN2)
                            {
                                //enforce minimum TAB width
                                tabText.SetMaxWidth(tabText.MinimumWidth * 2);
                                tabText.SetMinWidth(TABWIDTH_MIN2);
                            }
                            if (SCREEN_SIZE == ScreenSizes.Large)
                            {
                                tabText.SetMinHeight((int)(ICON_WIDTH * 1.2));
                            }
                            tabText.Text = symptom.ToUpper();
                            Utility.SetTextAppearance(tabText, symptom == AllDiseases[DiseaseName].Symptoms[SymptomIndex] ? Resource.Style.TextEnabledCaptionHighlight : Resource.Style.TextEnabledCaption);
                            tabText.Tag = symptom == AllDiseases[DiseaseName].Symptoms[SymptomIndex] ? "" + ColorTypes.HighlightB : "" + ColorTypes.NormalB;
                            tabText.Click += ShowSymptom;
                            LinearLayout tab = tabView.FindViewById<LinearLayout>(Resource.Id.subTab);
                            tab.SetBackgroundColor(symptom == AllDiseases[DiseaseName].Symptoms[SymptomIndex] ? TabHighlightColor2 : TabNormalColor);
                            tab.Tag = symptom;

                            TabsView.AddView(tabView);
                            SymptomTabs.Add(tabText.Text, new Tuple<TextView, LinearLayout>(tabText, tab));
                        }

                        //prepare symptom flipper
                        PrepareSymptomFlipper(null, null);

                        int selectedIndex = SymptomIndex;
                        SymptomIndex = 0;
                        SymptomTabs[SymptomNames[selectedIndex].ToUpper()].Item1.PerformClick();
                        txtCounter.Text = "(" + (selectedIndex + 1) + " of " + SymptomNames.Count() + ")";
                    }
                    else
                    {
                        //prepare symptom flipper
                        PrepareSymptomFlipper(null, null);
                        SymptomFlipper.SetSelection(SymptomIndex);
                        txtCounter.Text = "";
                    }


                    ImageView CloseButton = View.FindViewById<ImageView>(Resource.Id.imgClose);
                    if (SCREEN_SIZE == ScreenSizes.Large)
                    {
                        CloseButton.LayoutParameters.Width = ICON_WIDTH;
                        CloseButton.LayoutParameters.Height = ICON_WIDTH;
                    }

                    CloseButton.Click += (object c, EventArgs e) =>
                    {
                        SymptomsDialog.Dismiss();
                    };


                    UpdateTextAppearance((ViewGroup)View);

                    //show dialog
                    SymptomsDialog = new GestureDialog(Parent);
                    SymptomsDialog.SetView(View);
                    SymptomsDialog.SetGestureListener(Gesture);
                    SymptomsDialog.SetCancelable(false);
                    SymptomsDialog.KeyPress += delegate (object c, DialogKeyEventArgs e)
                    {
                        if (e.KeyCode == Keycode.Back)
                        {
                            CloseButton.PerformClick();
                        }
                        else
                        {
                            e.Handled = false;
                        }
                    };
                    SymptomsDialog.DismissEvent += (object c, System.EventArgs e) =>
                    {
                        ClearCurrentDialog(SymptomsDialog);
                        SymptomsDialog = null;
                    };
                    SymptomsDialog.Window.RequestFeature(WindowFeatures.NoTitle);
                    SymptomsDialog.Show();
                    SymptomsDialog.Window.SetGravity(GravityFlags.Center);
                    SymptomsDialog.Window.SetLayout(Utility.DIALOG_WRAP, DIALOG_HEIGHT);
                    SetCurrentDialog(DialogTypes.Symptoms, SymptomsDialog);

                    Utility.CurrentDialog = SymptomsDialog;
                    Events.Log(ApplicationLogging.EventTypes.SymptomDialogOpened, SymptomIndex.ToString());
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens a dialog for a single biosecurity topic, looked up by key in BiosecurityTopics.
        /// Swipes and double taps act only on that topic's images, and only shortly after an image
        /// was tapped.
        /// </summary>
        public static void ShowBiosecurity(Activity Parent, string Topic, Search HighlightSearch = null)
        {
            // Declared before the lambdas so the close and dismiss handlers can refer to the
            // dialog created later; it is set back to null on dismissal.
            GestureDialog BiosecurityDialog = null;

            //interaction variables
            bool ImageTapped = false;

            try
            {
                // The whole dialog is built on the UI thread because it inflates and touches
                // views.
                Parent.RunOnUiThread(() =>
                {
                    //prepare UI
                    View View = ((LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.dialog_biosecurity, null);
                    TextView txtTitle = View.FindViewById<TextView>(Resource.Id.txtTitle);
                    TextView txtSubtitle = View.FindViewById<TextView>(Resource.Id.txtSubtitle);
                    AdapterViewFlipper TopicFlipper = View.FindViewById<AdapterViewFlipper>(Resource.Id.flipperBiosecurity);
                    // The topic key must exist in BiosecurityTopics; a missing key throws inside
                    // the UI-thread lambda, outside the try block around the post.
                    txtTitle.Text = BiosecurityTopics[Topic].Title;
                    txtSubtitle.Text = "Biosecurity Information";

                    // The flipper adapter takes a list, so the one topic is wrapped in a
                    // single-element list; the flipper therefore has one page and swipes move
                    // between images, not topics.
                    List<BiosecurityTopic> topic = new List<BiosecurityTopic>();
                    topic.Add(BiosecurityTopics[Topic]);

                    // The tap callback opens a 500 ms window in which gestures are treated as
                    // image gestures. For example, a tap followed 300 ms later by a right swipe
                    // flips to the next image, but a swipe 600 ms after the tap is ignored. The
                    // adapter also receives the saved expand states and the search to highlight.
                    BiosecurityFlipperAdapter Adapter = new BiosecurityFlipperAdapter(Parent, topic, () =>
                    {
                        //user tap on topic image
                        ImageTapped = true;
                        // Clears the flag after 500 ms, so a later swipe elsewhere on the dialog
                        // does not move the images.
                        new Handler().PostDelayed(() =>
                        {
                            ImageTapped = false;
                        }, 500);
                    }, null, Settings.BiosecurityTopicExpanded, Settings.BiosecuritySubTopicExpanded, HighlightSearch);

                    TopicFlipper.Adapter = Adapter;


                    // All four gesture handlers check ImageTapped, so a swipe or double tap counts
                    // only right after an image tap.
                    GestureListener Gesture = new GestureListener();
                    // A small left swipe is treated the same as a full left swipe: it moves back
                    // one image.
                    Gesture.MinorLeftEvent += () =>
                    {
                        //turn page left that we left image
                        if (ImageTapped)
                        {
                            ((BiosecurityFlipperAdapter)TopicFlipper.Adapter).FlipToPreviousImage();
                        }
                    };
                    Gesture.LeftEvent += () =>
                    {
                        //turn page left that we left image
                        if (ImageTapped)
                        {
                            ((BiosecurityFlipperAdapter)TopicFlipper.Adapter).FlipToPreviousImage();
                        }
                    };
                    // A right swipe moves forward one image within the topic.
                    Gesture.RightEvent += () =>
                        {
                            //turn page right that we left image
                            if (ImageTapped)
                        {
                            ((BiosecurityFlipperAdapter)TopicFlipper.Adapter).FlipToNextImage();
                        }
                    };
                    // A double tap on a recently tapped image opens it full screen through the
                    // adapter.
                    Gesture.DoubleTapEvent += () =>
                    {
                        if (ImageTapped)
                        {
                            //popout to fullscreen
                            ((BiosecurityFlipperAdapter)TopicFlipper.Adapter).ShowFullscreenImage();
                        }
                    };

                    // On large screens the close icon is resized to ICON_WIDTH in both directions,
                    // changing the layout params before the view is attached to the dialog.
                    ImageView CloseButton = View.FindViewById<ImageView>(Resource.Id.imgClose);
                    if (SCREEN_SIZE == ScreenSizes.Large)
                    {
                        CloseButton.LayoutParameters.Width = ICON_WIDTH;
                        CloseButton.LayoutParameters.Height = ICON_WIDTH;
                    }

                    // Dismissing here fires DismissEvent below, which clears the dialog
                    // registration.
                    CloseButton.Click += (object c, EventArgs e) =>
                    {
                        BiosecurityDialog.Dismiss();
                    };

                    // Applies the app's text styling to every view in the inflated tree before it
                    // is shown.
                    UpdateTextAppearance((ViewGroup)View);

                    //show dialog
                    BiosecurityDialog = new GestureDialog(Parent);
                    BiosecurityDialog.SetView(View);
                    BiosecurityDialog.SetGestureListener(Gesture);
                    // Not cancelable, so the Back key does not close the dialog on its own; the
                    // KeyPress handler routes Back through the close button instead.
                    BiosecurityDialog.SetCancelable(false);
                    BiosecurityDialog.KeyPress += delegate (object sender, DialogKeyEventArgs e)
                    {
                        if (e.KeyCode == Keycode.Back)
                        {
                            CloseButton.PerformClick();
                        }
                        else
                        {
                            // Other keys are marked unhandled so the dialog's normal key
                            // processing still applies.
                            e.Handled = false;
                        }
                    };
                    // Runs on every dismissal path; it clears the registration first and then
                    // drops the captured reference.
                    BiosecurityDialog.DismissEvent += (object c, System.EventArgs e) =>
                    {
					    ClearCurrentDialog(BiosecurityDialog);
					    BiosecurityDialog = null;
                    };
                    // The title feature has to be requested before Show, because a window feature
                    // can't be requested once the content has been added.
                    BiosecurityDialog.Window.RequestFeature(WindowFeatures.NoTitle);
                    BiosecurityDialog.Show();
				    // Gravity and size are applied after Show, so they work on the window that
				    // Show has laid out; the height comes from DIALOG_HEIGHT.
				    BiosecurityDialog.Window.SetGravity(GravityFlags.Center);
				    BiosecurityDialog.Window.SetLayout(Utility.DIALOG_WRAP, DIALOG_HEIGHT);
				    // Registered as the generic Content type rather than a dedicated biosecurity
				    // type.
				    SetCurrentDialog(DialogTypes.Content, BiosecurityDialog);

                    Utility.CurrentDialog = BiosecurityDialog;
                    // Logs the topic key that was opened.
                    Events.Log(ApplicationLogging.EventTypes.BiosecurityDialogOpened, Topic);
                });
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Shows diagnosis results as pages in a flipper, with a tab strip that has one tab per
        /// result when there is more than one. ItemIndex is the page to open first and is tracked
        /// as the current page afterwards. Tabs, swipes and the adapter's page-change callback all
        /// keep ItemIndex, LastItemIndex, the tab highlight and the subtitle in step.
        /// </summary>
        public static void ShowDiagnosisResults(Activity Parent, int ItemIndex, List<DiagnosisResult> Items, List<int> SelectedSymptoms)
        {

            //dialog parameters
            int LastItemIndex = 0;
            // With exactly one result, the tabs and counter are hidden and the requested index is
            // forced to 0.
            bool IsShowingSingleItem = Items.Count == 1;
            if (IsShowingSingleItem)
            {
                ItemIndex = 0;
            }
            // Suppresses the adapter's page-change callback while the flipper and tabs are being
            // set up; it is cleared just before the initial tab selection.
            bool IsLoading = true;

            // Captured by the close, key and dismiss handlers; it is assigned only after the view
            // tree is ready.
            GestureDialog DiagnosisDialog = null;

            Color TabHighlightColor2 = Color.ParseColor("#F0F0F0");
            Color TabNormalColor = Color.ParseColor("#217346");

            // Updated from the dialog's TouchEvent; the swipe handlers read its Y value to tell
            // swipes in the top band from swipes over the pages.
            Android.Graphics.PointF LastTouchPoint = null;
            // Swipes whose last touch point lies above this height (smaller Y) are ignored, so the
            // top band does not flip pages.
            float FLIPPER_TOUCH_LIMIT = Utility.ToPixels(150);

            // Saved so the DismissEvent handler can put this dialog and its type back as current
            // when the diagnosis dialog closes.
            Dialog ParentDialog = Utility.CurrentDialog;
            DialogTypes ParentDialogType = CurrentDialogType;

            // Parallel to Items: DiseaseNames[i] is Items[i].DiseaseName, so one index addresses
            // both lists.
            List<string> DiseaseNames = new List<string>();
            foreach (var diagResult in Items)
            {
                DiseaseNames.Add(diagResult.DiseaseName);
            }

            try
            {
                // Everything that creates or changes views runs on the UI thread.
                Parent.RunOnUiThread(() =>
                {
                    //prepare UI
                    Dictionary<string, Tuple<TextView, LinearLayout>> DiagnosisTabs = new Dictionary<string, Tuple<TextView, LinearLayout>>();

                    View View = ((LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.dialog_diagnosis, null);
                    TextView txtCounter = View.FindViewById<TextView>(Resource.Id.txtCounter);
                    TextView txtSubtitle = View.FindViewById<TextView>(Resource.Id.txtSubtitle);
                    TextView txtDiagnosisPercentage = View.FindViewById<TextView>(Resource.Id.txtPercentage);
                    TextView txtDiseaseOption = View.FindViewById<TextView>(Resource.Id.txtShowDisease);
                    TextView txtSearchOption = View.FindViewById<TextView>(Resource.Id.txtSearch);
                    LinearLayout TabsView = View.FindViewById<LinearLayout>(Resource.Id.tabSymptoms);
                    HorizontalScrollView DiagnosisTabScroller = View.FindViewById<HorizontalScrollView>(Resource.Id.tabSymptomsScroll);
                    AdapterViewFlipper DiagnosisFlipper = View.FindViewById<AdapterViewFlipper>(Resource.Id.flipperSymptoms);

                    TextView txtTitle = View.FindViewById<TextView>(Resource.Id.txtTitle);
                    txtTitle.Text = "Diagnosis Result";

                    // Items must contain ItemIndex; in multi-item mode an out-of-range index
                    // throws here.
                    txtSubtitle.Text = Items[ItemIndex].DiseaseName;
                    if (IsShowingSingleItem)
                    {
                        // Single-result mode removes the tab strip and counter from the layout
                        // entirely (Gone rather than Invisible).
                        DiagnosisTabScroller.Visibility = ViewStates.Gone;
                        txtCounter.Visibility = ViewStates.Gone;
                    }

                    //show tab of current disease
                    EventHandler ShowSelectedTab = delegate (object c, EventArgs e)
                    {
                        new Handler().PostDelayed(() =>
                        {
                            Parent.RunOnUiThread(() =>
                            {
                                //auto-scroll tab to show selected tab

                                View ThisTab = (View)DiagnosisTabs[DiseaseNames[ItemIndex].ToUpper()].Item1.Parent;

                                int LN = ThisTab.Left;
                                int RN = ThisTab.Right;
                                int W = DiagnosisTabScroller.Width;
                                DiagnosisTabScroller.SmoothScrollTo((LN + RN - W) / 2, 0);
                            });
                        }
                        , 100);
                    };

                    //flip to diagnosis
                    EventHandler PerformFlipToDiagnosis = delegate (object c, EventArgs e)
                    {
                        if (ItemIndex > LastItemIndex)
                        {
                            // The flips all use the same 10 ms delay on the UI looper, so they run
                            // one after another in the order they were posted.
                            for (int x = 1; x <= ItemIndex - LastItemIndex; x++)
                            {
                                new Handler().PostDelayed(() =>
                                {
                                    Utility.FlipToNext(Parent, DiagnosisFlipper);
                                }
                                , 10);
                            }
                        }
                        else if (ItemIndex < LastItemIndex)
                        {
                            for (int x = 1; x <= LastItemIndex - ItemIndex; x++)
                            {
                                new Handler().PostDelayed(() =>
                                {
                                    Utility.FlipToPrevious(Parent, DiagnosisFlipper);
                                }
                                , 10);
                            }
                        }
                        else
                        {
                            DiagnosisFlipper.SetSelection(ItemIndex);
                        }
                    };

                    // Assigned in two steps so the delegate could refer to itself by name; C# does
                    // not allow a lambda to use a local that is still being declared and
                    // initialised.
                    EventHandler PrepareDiagnosisFlipper = null;
                    PrepareDiagnosisFlipper = delegate (object c, EventArgs e)
                    {
                        // The adapter reports page changes with the selected result and a flag;
                        // the handler moves the tab highlight, counter and subtitle to that
                        // result.
                        DiagnosisFlipperAdapter Adapter = new DiagnosisFlipperAdapter(Parent, Items, SelectedSymptoms, (SelectedItem, FlipToDiagnosis) =>
                        {
                            //Flipper changes
                            if (IsShowingSingleItem || IsLoading)
                            {
                                return;
                            }

                            //remove highlight at previous tab
                            string LastDisease = DiseaseNames[ItemIndex];
                            Utility.SetTextAppearance(DiagnosisTabs[LastDisease.ToUpper()].Item1, Resource.Style.TextEnabledCaption);
                            DiagnosisTabs[LastDisease.ToUpper()].Item2.SetBackgroundColor(TabNormalColor);

                            LastItemIndex = ItemIndex; //remember previous index

                            // Locates the reported item in Items, so the adapter must pass back
                            // objects from this same list.
                            ItemIndex = Items.IndexOf(SelectedItem);
                            // Counter is 1-based; for example, the third of five results shows "(3
                            // of 5)".
                            txtCounter.Text = "(" + (ItemIndex + 1) + " of " + Items.Count + ")";
                            txtSubtitle.Text = SelectedItem.DiseaseName;

                            if (IsShowingSingleItem)
                            {
                                //show DiagnosisView only, remove the HorizontalScrollView tab

                                //prepare symptom flipper                            
                                PrepareDiagnosisFlipper(null, null);

                                DiagnosisFlipper.SetSelection(ItemIndex);
                            }
                            else
                            {

                                //add highlight at current tab
                                Utility.SetTextAppearance(DiagnosisTabs[SelectedItem.Disease.Name.ToUpper()].Item1, Resource.Style.TextEnabledCaptionHighlight);
                                DiagnosisTabs[SelectedItem.Disease.Name.ToUpper()].Item2.SetBackgroundColor(TabHighlightColor2);

                                //focus on tab
                                ShowSelectedTab(null, null);

                                // The adapter decides whether the flipper still needs moving;
                                // PerformFlipToDiagnosis runs only when it passes true.
                                if (FlipToDiagnosis)
                                {
                                    PerformFlipToDiagnosis(null, null);
                                }
                            }
                        });

                        DiagnosisFlipper.Adapter = Adapter;
                    };

                    // Swipes over the pages move between results; every handler requires the last
                    // touch to be at or below FLIPPER_TOUCH_LIMIT.
                    GestureListener Gesture = new GestureListener();
                    Gesture.MinorLeftEvent += () =>
                    {
                        //user left little => back
                        if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
                        {
                            Utility.FlipToPrevious(Parent, DiagnosisFlipper);
                            // Logs the target index worked out before the page-change callback
                            // updates ItemIndex; for example, swiping back from index 2 logs 1.
                            Events.Log(ApplicationLogging.EventTypes.DiagnosisResultSwiped, "" + (ItemIndex - 1));
                        }
                    };
                    Gesture.LeftEvent += () =>
                    {
                        //user left => back
                        if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
                        {
                            Utility.FlipToPrevious(Parent, DiagnosisFlipper);
                            Events.Log(ApplicationLogging.EventTypes.DiagnosisResultSwiped, "" + (ItemIndex - 1));
                        }
                    };
                    Gesture.RightEvent += () =>
                        {
                            //user right => next
                            if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
                        {
                            Utility.FlipToNext(Parent, DiagnosisFlipper);
                            Events.Log(ApplicationLogging.EventTypes.DiagnosisResultSwiped, "" + (ItemIndex + 1));
                        }
                    };


                    // Tabs are built only when there is more than one result.
                    if (!IsShowingSingleItem)
                    {
                        // prepare tabs
                        int TabIndex = -1;
                        // Tab click handler. The label text is upper case, so the original name is
                        // read back from the background container's Tag, which holds the unchanged
                        // disease name, and is then looked up in DiseaseNames.
                        EventHandler ShowDiagnosis = delegate (object sender, EventArgs e)
                        {
                            string Disease = DiagnosisTabs[((TextView)sender).Text].Item2.Tag.ToString();
                            int SelectedDiseaseIndex = DiseaseNames.IndexOf(Disease);

                            //user hasn't actually gone to another symptom
                            if (SelectedDiseaseIndex == ItemIndex)
                            {
                                return;
                            }

                            //remove highlight at previous tab
                            string LastDisease = DiseaseNames[ItemIndex];
                            Utility.SetTextAppearance(DiagnosisTabs[LastDisease.ToUpper()].Item1, Resource.Style.TextEnabledCaption);
                            DiagnosisTabs[LastDisease.ToUpper()].Item2.SetBackgroundColor(TabNormalColor);

                            // The previous index is saved before it is overwritten, so
                            // PerformFlipToDiagnosis can count the steps between them.
                            LastItemIndex = ItemIndex; //remember previous index
                            ItemIndex = SelectedDiseaseIndex;
                            // Reads the name through the new index so the highlight, subtitle and
                            // scroll all point at the clicked result.
                            string DiseaseName = DiseaseNames[ItemIndex];
                            txtSubtitle.Text = Items[ItemIndex].DiseaseName;


                            //add highlight at current tab
                            Utility.SetTextAppearance(DiagnosisTabs[DiseaseName.ToUpper()].Item1, Resource.Style.TextEnabledCaptionHighlight);
                            DiagnosisTabs[DiseaseName.ToUpper()].Item2.SetBackgroundColor(TabHighlightColor2);

                            //focus on tab
                            ShowSelectedTab(null, null);
                            PerformFlipToDiagnosis(null, null);
                        };

                        // Scales the minimum tab width with the text-size setting. The factor
                        // strings are parsed with the invariant culture so "1.2" parses the same
                        // on every device locale; for example, a base width of 100 with factor
                        // "1.2" gives 120 after truncation to int.
                        int TABWIDTH_MIN2 = TABWIDTH_MIN;
                        if (Settings.TextSize > 0)
                        {
                            //increase TAB widths according to text size
                            TABWIDTH_MIN2 = (int)(TABWIDTH_MIN2 * float.Parse(Utility.Choose(Settings.TextSize, new List<string>{"1.0", "1.2", "1.3", "1.4"}, "1.0"), System.Globalization.CultureInfo.InvariantCulture));
                        }

                        //prepare TAB 
                        TabIndex = -1;
                        // Builds one tab per result, in the same order as Items; the tab index
                        // follows the DiseaseNames position.
                        foreach (string dName in DiseaseNames)
                        {
                            TabIndex += 1;
                            View tabView = Parent.LayoutInflater.Inflate(Resource.Layout.tabview, TabsView, false);
                            tabView.Tag = dName;
                            TextView tabText = tabView.FindViewById<TextView>(Resource.Id.txtTab);
                            // Narrow tabs are widened to the scaled minimum, with a maximum of
                            // twice that minimum so long names wrap instead of stretching the
                            // strip.
                            if (tabText.MinimumWidth < TABWIDTH_MIN2)
                            {
                                //enforce minimum TAB width
                                tabText.SetMaxWidth(TABWIDTH_MIN2 * 2);
                                tabText.SetMinWidth(TABWIDTH_MIN2);
                            }
                            if (SCREEN_SIZE == ScreenSizes.Large)
                            {
                                // Large screens get taller tabs, 1.2 times ICON_WIDTH.
                                tabText.SetMinHeight((int)(ICON_WIDTH * 1.2));
                            }
                            tabText.Text = dName.ToUpper();
                            // The tab for the opening result starts highlighted; all others start
                            // in the normal caption style.
                            Utility.SetTextAppearance(tabText, dName == Items[ItemIndex].DiseaseName ? Resource.Style.TextEnabledCaptionHighlight : Resource.Style.TextEnabledCaption);
                            tabText.Tag = dName == Items[ItemIndex].DiseaseName ? ColorTypes.HighlightB.ToString() : ColorTypes.NormalB.ToString(); //decides which background to use
                            tabText.Click += ShowDiagnosis;
                            LinearLayout tab = tabView.FindViewById<LinearLayout>(Resource.Id.subTab);
                            // The background matches the text style: the light colour for the
                            // selected tab and the green for all others.
                            tab.SetBackgroundColor(dName == Items[ItemIndex].DiseaseName ? TabHighlightColor2 : TabNormalColor);
                            // Stores the unchanged disease name, which ShowDiagnosis reads to
                            // recover the original name from an upper-case label.
                            tab.Tag = dName;

                            TabsView.AddView(tabView);
                            // Dictionary.Add throws if two disease names are equal after
                            // upper-casing, so results must have names that stay distinct in upper
                            // case.
                            DiagnosisTabs.Add(tabText.Text, new Tuple<TextView, LinearLayout>(tabText, tab));
                        }

                        //prepare symptom flipper
                        PrepareDiagnosisFlipper(null, null);
                        // Loading ends before the programmatic tab click below, so the adapter's
                        // callbacks are live from then on.
                        IsLoading = false;

                        // ItemIndex is reset to 0 before clicking the target tab, so ShowDiagnosis
                        // sees a change from page 0 and flips forward the right number of steps.
                        // For example, opening at index 3 makes LastItemIndex 0 and posts three
                        // forward flips. Opening at index 0 makes the click return early, which
                        // leaves the flipper on its first page.
                        int selectedIndex = ItemIndex;
                        ItemIndex = 0;
                        DiagnosisTabs[DiseaseNames[selectedIndex].ToUpper()].Item1.PerformClick();
                        // The counter is set here because the tab click handler does not update
                        // it.
                        txtCounter.Text = "(" + (selectedIndex + 1) + " of " + Items.Count + ")";
                    }
                    else
                    {
                        //prepare symptom flipper
                        IsLoading = false;
                        PrepareDiagnosisFlipper(null, null);
                        DiagnosisFlipper.SetSelection(ItemIndex);
                        txtCounter.Text = "";
                    }


                    ImageView CloseButton = View.FindViewById<ImageView>(Resource.Id.imgClose);
                    if (SCREEN_SIZE == ScreenSizes.Large)
                    {
                        CloseButton.LayoutParameters.Width = ICON_WIDTH;
                        CloseButton.LayoutParameters.Height = ICON_WIDTH;
                    }

                    CloseButton.Click += (object c, EventArgs e) =>
                    {
                        // When FlipContentDialogResized is set, the dialog is only hidden and
                        // unregistered. DismissEvent does not fire in that case, so the parent
                        // dialog is not restored and DialogDismissAlert is left unchanged.
                        if (FlipContentDialogResized)
                        {
                            DiagnosisDialog.Hide();
                            ClearCurrentDialog(DiagnosisDialog);
                        }
                        else
                        {
                            DiagnosisDialog.Dismiss();
                        }
                    };


                    ImageView LogoImage = View.FindViewById<ImageView>(Resource.Id.imgIntro);
                    // The logo view in this layout is kept invisible, so it still takes its space.
                    LogoImage.Visibility = ViewStates.Invisible;

                    UpdateTextAppearance((ViewGroup)View);

                    //show dialog
                    DiagnosisDialog = new GestureDialog(Parent);
                    DiagnosisDialog.SetView(View);
                    DiagnosisDialog.SetGestureListener(Gesture);
                    // Not cancelable; the Back key is handled by the KeyPress handler below
                    // instead.
                    DiagnosisDialog.SetCancelable(false);
                    // Records every touch position so the swipe handlers can check where the
                    // gesture took place.
                    DiagnosisDialog.TouchEvent += delegate (object sender, MotionEvent e)
                    {
                        LastTouchPoint = new Android.Graphics.PointF(e.GetX(), e.GetY());
                    };
                    DiagnosisDialog.KeyPress += delegate (object sender, DialogKeyEventArgs e)
                    {
                        // Back closes the dialog only while DialogDismissAlert is false. When the
                        // shared flag is set, this one key event is left unhandled and the flag is
                        // cleared; the dismiss handler below sets it again.
                        if (e.KeyCode == Keycode.Back && !DialogDismissAlert)
                        {
                            CloseButton.PerformClick();
                        }
                        else
                        {
                            DialogDismissAlert = false;
                            e.Handled = false;
                        }
                    };
                    // Unregisters this dialog and reinstates the dialog and type saved before it
                    // opened, so the underlying dialog becomes current again.
                    DiagnosisDialog.DismissEvent += (object c, System.EventArgs e) =>
                    {
                        ClearCurrentDialog(DiagnosisDialog);
                        DiagnosisDialog = null;
                        Utility.CurrentDialog = ParentDialog;
                        CurrentDialogType = ParentDialogType;
                        DialogDismissAlert = true;
                    };
                    // As with the other dialogs, the title feature is requested before Show, and
                    // gravity, size and registration follow once the window exists.
                    DiagnosisDialog.Window.RequestFeature(WindowFeatures.NoTitle);
                    DiagnosisDialog.Show();
                    DiagnosisDialog.Window.SetGravity(GravityFlags.Center);
                    DiagnosisDialog.Window.SetLayout(Utility.DIALOG_WRAP, DIALOG_HEIGHT);
                    // Registered under the Diagnosis type, which the dismiss handler later
                    // replaces with the saved parent type.
                    SetCurrentDialog(DialogTypes.Diagnosis, DiagnosisDialog);

                    Utility.CurrentDialog = DiagnosisDialog;
                    // Logs the index the dialog was opened with, before any tab or swipe changes
                    // it.
                    Events.Log(ApplicationLogging.EventTypes.DiagnosisResultDialogOpened, ItemIndex.ToString());
                });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Shows the contact details in a prompt with a copy action, then logs that the screen was
        /// opened.
        /// </summary>
        public static void ShowContactUs(Activity Parent)
        {
            // A plain-text form of the same details, including the app ID, for the clipboard; the
            // HTML version below is only for display.
            string CopyInfo = "Email: support@contact.example; Mobile: +000 000 000 0001, +000 000 000 0002; App ID: " + Settings.AppID.ToString();
            // HTML markup that the prompt renders: paragraphs and line breaks separate the email,
            // phone and app ID sections.
            string Message = "For inquiries or technical support, see contact information below.<p><b>Email:</b><br>support@contact.example" + "<p><b>Mobile:</b><br>+000 000 000 0001<br>+000 000 000 0002" + "<p><b>Your App ID:</b><br>" + Settings.AppID.ToString();
            // The prompt is given "OK", an empty label and "COPY" as button texts; only a Neutral
            // response copies the plain-text details and shows a short notice.
            ShowPrompt(Parent, "Contact Us", Message, true, "OK", "", "COPY", (Dialog Prompt, DialogResponses Response) =>
            {
                if (Response == DialogResponses.Neutral)
                {
                    Utility.CopyToClipboard(Parent, CopyInfo);
                    Utility.Notify(Parent, "Copied", true);
                }
            });
            // The open event is logged right after ShowPrompt is called, whatever the user then
            // chooses.
            Events.Log(ApplicationLogging.EventTypes.ContactUsOpened, "");
        }

        /// <summary>
        /// Shows the terms, privacy and disclaimer text in a scrollable AlertDialog that only its
        /// own close view can dismiss.
        /// </summary>
        public static void ShowTermsOfUse(Activity Parent)
        {
            // Declared before the UI lambda so the close handler can dismiss the dialog that is
            // created later.
            AlertDialog TermsDialog = null;
            // One HTML string whose bold headings and paragraph tags are rendered by Html.FromHtml
            // below.
            string Terms = "<b>TERMS AND CONDITIONS</b><br>" + "<b>PRIVACY POLICY</b><br>" + "<b>DISCLAIMER</b>" + "<p>" + "(Last Updated: August, 2018)" + "<p>" + "<br>" + "<b>TERMS AND CONDITIONS</b>" + "<p>" + "<b>1.\t\tUser License Agreement</b>" + "<br>alvaNix Developers® grants you a non-exclusive license to use this mobile software, and any associated content (\"The Software\"), as indicated herein. One copy of the Software" + " may be installed and used on a single smart phone/device. The Software is in \"use\" on a single smart phone/device when it has been loaded into temporary memory (i.e. RAM) or" + " installed into permanent memory (hard disk or other device) of that smart phone/device." + "<p>" + "<b>2.\t\tRestrictions</b>" + "<br>You MAY NOT: (a) copy and distribute the Software or any portion of it; (b) sublicense, lease or rent, this Software to another; (c) cause or permit reverse engineering, disassembly, decompilation" + " or alteration of this Software; (d) remove any product identification, copyright notices, or other notices or proprietary restrictions from this Software." + "<p>" + "<b>3.\t\tTerm</b>" + "<br>This License is effective until terminated. You may terminate it at any time by removing the Software and associated content from the smart phone/device. This License will also" + " terminate if you fail to comply with any term or condition of this Agreement. Upon such termination, you agree to remove the Software, together with all associated content thereof." + "<p>" + "<b>4.\t\tCopyright/Ownership</b>" + "<br>This Software and its source code are proprietary products of alvaNix Developers® and are protected by copyright and other intellectual property laws. The" + " Software is licensed and not sold. You acquire only the right to use the Software and do not acquire any rights, express or implied, in the Software other than those specified" + " in this License." + "<p>" + "<b>5.\t\tSocial Media User Groups</b>" + "<br>Our App may contain links or make references to third-party web sites or services that are not owned or controlled by alvaNix Developers®." + " alvaNix Developers® has no control over, and assumes no responsibility for, the content, privacy policies, or practices of any third party web sites or services." + " You further acknowledge and agree that alvaNix Developers® shall not be responsible or liable, directly or indirectly, for any damage or loss caused or alleged to be caused" + " by or in connection with use of or reliance on any such content, goods or services available on or through any such web sites or services." 
                                + "<p>" + "<br>" + "<b>PRIVACY POLICY</b>" + "<br>alvaNix Developers® (\"us\", \"we\", or \"our\") owns and operates the Simple Beam App (the \"App\"). This section informs you of our policies regarding the collection, use" + " and disclosure of Personal Information we receive from users of the App. We use your Personal Information only for providing and improving the App. By using the App, you agree" + " to the collection and use of information in accordance with this policy." + "<p>" + "<b>1.\t\tInformation Collection and Use</b>" + "<br>While using our App, we may ask you to provide us with certain personally identifiable information that can be used to contact or identify" + " you. Personally identifiable information may include, but is not limited to your name, phone number and device information (\"Personal Information\")." + "<p>" + "<b>2.\t\tLog Data</b>" + "<br>We collect information about your app usage (\"Log Data\"). This Log Data may include information such as your device information, operating system version, app activity logs and other statistics." + "<p>" + "<b>3.\t\tCommunications</b>" + "<br>We may use your Personal Information to contact you with marketing or promotional materials and other information." + "<p>" + "<b>4.\t\tSecurity</b>" + "<br>The security of your Personal Information is extremely important to us. Your information will not be shared with any third party and we shall use" + " commercially acceptable means to protect your information." + "<p>" + "<b>5.\t\tChanges to this Privacy Policy</b>" + "<br>This Privacy Policy is effective as of May, 2018 and will remain in effect except with respect to any changes in its provisions in the future, which will be" + " in effect immediately after being posted. We reserve the right to update or change our Privacy Policy at any time. Your continued use of the App after we post any modifications" + " to the Privacy Policy on this page will constitute your acknowledgment of the modifications and your consent to abide and be bound by the modified Privacy Policy. If we make any" + " material changes to this Privacy Policy, we will notify you through the email address you have provided us, and by placing a prominent notice on our App notifications section or website." + "<p>" + "<br>" + "<b>DISCLAIMER</b>" + "<br>THIS SOFTWARE IS DISTRIBUTED \"AS IS\". NO WARRANTY OF ANY KIND IS EXPRESSED OR IMPLIED. YOU USE IT AT YOUR OWN RISK. YOU ASSUME RESPONSIBILITY FOR" + " SELECTING THE SOFTWARE TO ACHIEVE YOUR INTENDED RESULTS, AND FOR THE INSTALLATION OF, USE OF, AND RESULTS OBTAINED FROM THE SOFTWARE. THE AUTHOR WILL NOT BE LIABLE FOR DATA" + " LOSS, DAMAGES, LOSS OF PROFITS OR ANY OTHER KIND OF LOSS WHILE USING OR MISUSING THIS SOFTWARE AND (OR) ANY KIND OF DATA DERIVED." + "<p>" + "<b>1.\t\tDisclaimer of Warranties</b>" + "<br>The Software is supplied \"AS IS\". alvaNix Developers® disclaims all warranties, expressed or implied, including, without limitation, the warranties of" + " merchantability and of fitness for any purpose. The user must assume the entire risk of using the Software." + "<p>" + "<b>2.\t\tDisclaimer of Damages</b>" + "<br>alvaNix Developers® assumes no liability for damages, direct or consequential, which may result from the use of the Software, even if alvaNix Developers®" + " has been advised of the possibility of such damages.";

            try
            {
                // The dialog is built on the UI thread like the other content dialogs.
                Parent.RunOnUiThread(() =>
                {
                    View View = ((LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.Dialog_TermsOfUse, null);
                    TextView TopicTitle1 = View.FindViewById<TextView>(Resource.Id.title1);
                    TextView TopicTitle2 = View.FindViewById<TextView>(Resource.Id.title2);
                    TextView TopicContent = View.FindViewById<TextView>(Resource.Id.content);
                    //HTML is supported
                    if (!Utility.IsHTMLText(Terms))
                    {
                        TopicContent.Text = Terms;
                    }
                    else
                    {
                        // The Spannable buffer type keeps the styled spans that Html.FromHtml
                        // produces.
                        TopicContent.SetText(Android.Text.Html.FromHtml(Terms), TextView.BufferType.Spannable);
                    }
                    // The view with id swCopyright serves as this dialog's close control.
                    TextView CloseButton = View.FindViewById<TextView>(Resource.Id.swCopyright);
                    CloseButton.Click += (object c, EventArgs e) =>
                    {
                        TermsDialog.Dismiss();
                    };
                    //set tags for styling
                    TopicTitle1.Tag = ColorTypes.HighlightC.ToString();
                    TopicTitle2.Tag = ColorTypes.HighlightA.ToString();
                    TopicContent.Tag = ColorTypes.NormalC.ToString();
                    CloseButton.Tag = ColorTypes.ButtonB.ToString();
                    UpdateTextAppearance((ViewGroup)View);

                    //prepare promptbox
                    AlertDialog.Builder Builder = new AlertDialog.Builder(Parent);
                    Builder.SetView(View);
                    TermsDialog = Builder.Create();
                    // Not cancelable, so a tap outside or the Back key does not dismiss it; only
                    // the close view does.
                    TermsDialog.SetCancelable(false);
                    // Clears the registration on dismissal and drops the reference held by the
                    // closures.
                    TermsDialog.DismissEvent += (object c, System.EventArgs e) =>
                    {
                        ClearCurrentDialog(TermsDialog);
                        TermsDialog = null;
                    };
                    // Show comes before SetLayout, because the window size is applied to the
                    // window that Show has laid out.
                    TermsDialog.Show();

                    //display
                    TermsDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.ScreenHeight(true) - 150);
                    // Registered as the current dialog under the TermsOfUse type after it is
                    // visible.
                    SetCurrentDialog(DialogTypes.TermsOfUse, TermsDialog);

                    Utility.CurrentDialog = TermsDialog;
                    Events.Log(ApplicationLogging.EventTypes.TermsOfUseOpened, "");

                });
            }
            catch (Exception ex)
            {
            }
        }
    }
}
