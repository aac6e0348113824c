/*
 * Runs the symptom-based diagnosis screen. It lists clinical signs by category in an expandable
 * list, recomputes diagnosis results on every checkbox change, and shows them in a results panel
 * that can be resized by dragging. A checkbox change goes through UpdateResults, which edits
 * SelectionList, runs DiseaseDiagnosis into BaseResults, and ranks and optionally filters those
 * into FinalResults through PrepareResults. RefreshResultPanel then rebinds the list and expands
 * or collapses the panel. The selection, results, expanded groups and scroll position are written
 * as delimited strings to the instance-state bundle and, through the menu, to a file. Both are
 * read back with the same delimiters. Panel dragging starts in the results title touch handler and
 * continues in DispatchTouchEvent, which stores the new height per orientation.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelroDex
{
    /// <summary>
    /// The activity is also the popup menu click listener, so every popup built by ShowPopupMenu
    /// sends its item clicks to OnMenuItemClick below.
    /// </summary>
    [Activity(Theme = "@style/DefaultAppTheme", Label = "Database Search")]
    public class Screen_Diagnosis : Activity, PopupMenu.IOnMenuItemClickListener
    {
        #region Fields

        //Layout Controls
        private LinearLayout SymptomsPanel, ResultsPanel;
        /// <summary>
        /// SymptomsAdapter is replaced with a new instance each time LoadSymptomsList runs.
        /// Handlers that read its Items see whichever adapter is current at that moment.
        /// </summary>
        private ExpandableListView SymptomsList; private ExpandableListAdapter SymptomsAdapter;
        private ListView ResultList; private TextView ResultAlert;
        private TextView ActionBarSubtitle;

        //Data Classes
        private List<int> SelectionList = new List<int>();

        /// <summary>
        /// BaseResults holds the raw output of DiseaseDiagnosis. FinalResults is the ranked and
        /// optionally filtered list that PrepareResults builds from it. FinalResults is bound to
        /// ResultList, and the result click handlers index into it.
        /// </summary>
        private List<DiagnosisResult> BaseResults = new List<DiagnosisResult>();
        /// <summary>
        /// UpdateResults replaces both lists with new instances when it recomputes, but
        /// UpdateResults and Reset clear them in place when the selection is empty.
        /// </summary>
        private List<DiagnosisResult> FinalResults = new List<DiagnosisResult>();

        //State Tracking Vars
        private List<int> ExpandedItems = new List<int>();
        /// <summary>
        /// Updated by the scroll listener as the symptom list moves. RefreshSymptomsPanel replays
        /// it after the list has been rebuilt.
        /// </summary>
        private Point LastScrollPosition = new Point();

        /// <summary>
        /// -1 means no group is expanded. Otherwise it holds the group most recently expanded or,
        /// after a collapse, the last group still recorded in ExpandedItems.
        /// </summary>
        private int LastExpandedItem = -1;
        /// <summary>
        /// Child index of the last toggled checkbox. ExpandResultPanel pairs it with
        /// LastExpandedItem to highlight that child, and -1 skips the highlight. It is not saved to
        /// the bundle, so it starts at -1 after recreation.
        /// </summary>
        private int LastSelectedItem = -1;

        /// <summary>
        /// ChangesMade marks unsaved edits and decides whether Reset and OpenDiagnosis prompt
        /// first. Once a drag sets UserDraggedPanel, RefreshResultPanel applies the saved height
        /// directly instead of calling ExpandResultPanel for a hidden panel.
        /// </summary>
        private bool ChangesMade, UserDraggedPanel;
        /// <summary>
        /// AwaitingCollapse is true while a timed auto-collapse is pending after a title tap with
        /// nothing selected. DelayCollapse asks that pending timer to wait one more period.
        /// CollapseResultPanel clears both when it gets past its early return.
        /// </summary>
        private bool AwaitingCollapse, DelayCollapse;

        //Gesture Parameters
        private int TouchPointerId, LastDividerTop;
        /// <summary>
        /// Captured on each primary Down event by RegisterTouchDownEvent. EvaluateTouchEvent
        /// measures drag movement against these values.
        /// </summary>
        private float LastTouchY;
        /// <summary>
        /// Pixel bounds and the default for the results panel height, computed in OnCreate from the
        /// screen height.
        /// </summary>
        private int MinPanelHeight, MaxPanelHeight, DefaultPanelHeight;


        //Files
        private const string FILE_TYPE = "text/xml";
        private const string FILE_EXTENSION = "xml";

        #endregion

        /// <summary>
        /// Restores state from the bundle before the layout is inflated. The final Refresh then
        /// rebuilds the symptom list with the restored selections checked, the recorded groups
        /// expanded and the restored results shown.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            //Prepare Environment
            Utility.CurrentActivity = this;                 //Save a static instance of the current activity for easy accessibility
            // The bundle is null on a fresh start. On recreation, the keys written by
            // OnSaveInstanceState are read back using the same delimiters. UserDraggedPanel,
            // LastSelectedItem and the drag fields are not stored, so they return to their
            // defaults.
            if (bundle != null)
            {
                SelectionList = Utility.NumericListFromString(bundle.GetString("SelectionList"), "`");
                BaseResults = ResultsFromString(bundle.GetString("BaseResults"), "+");
                FinalResults = ResultsFromString(bundle.GetString("FinalResults"), "+");
                ExpandedItems = Utility.NumericListFromString(bundle.GetString("ExpandedItems"), "`");
                LastExpandedItem = bundle.GetInt("LastExpandedItem");
                LastScrollPosition = new Point(bundle.GetInt("X"), bundle.GetInt("Y"));
                ChangesMade = bundle.GetBoolean("ChangesMade");
            }

            //Initialize Activity
            SetContentView(Resource.Layout.Screen_Diagnosis);

            //Initialize Controls
            SymptomsPanel = FindViewById<LinearLayout>(Resource.Id.LayoutSymptoms);
            ResultsPanel = FindViewById<LinearLayout>(Resource.Id.LayoutResults);
            SymptomsList = FindViewById<ExpandableListView>(Resource.Id.ListViewSymptoms);
            ResultList = FindViewById<ListView>(Resource.Id.ListViewResults);
            ResultAlert = FindViewById<TextView>(Resource.Id.TextViewResultsAlert);
            ActionBarSubtitle = FindViewById<TextView>(Resource.Id.ActionBarSubtitle);

            //Subscribe to Events
            {
                //UI Customizations
                {
                    //Hide Native Action Bar
                    ActionBar.Hide();

                    //Set Divider Size Limits
                    int _Height = Utility.ScreenHeight(true);
                    // Worked example: with a usable height of 1800 px and ToPixels(40) returning
                    // 120, MaxPanelHeight = 1800 - 120 - 240 = 1440 and DefaultPanelHeight = (1800
                    // - 120 - 120) / 2 = 780.
                    int _ActionBarHeight = Utility.ToPixels(40);
                    int _TabBarHeight = Utility.ToPixels(40);
                    MinPanelHeight = 0;
                    // The maximum leaves room for the action bar and two bar heights, so the panel
                    // can never cover the whole screen.
                    MaxPanelHeight = _Height - _ActionBarHeight - (_TabBarHeight * 2);
                    DefaultPanelHeight = (_Height - _ActionBarHeight - _TabBarHeight) / 2;

                    //Resize ActionBar for Large Screens
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                        FindViewById<LinearLayout>(Resource.Id.LayoutActionBar).LayoutParameters.Height = App.ACTIONBAR_OTHER;

                    //Resize SymptomPanel
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large) FindViewById<LinearLayout>(Resource.Id.LayoutSymptomsTitle).LayoutParameters.Height = (int)(App.LOGO_WIDTH * 0.8);

                    //Resize ResultPanel
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large) FindViewById<LinearLayout>(Resource.Id.LayoutResultsTitle).LayoutParameters.Height = (int)(App.LOGO_WIDTH * 0.8);

                    //ActionBar
                    ImageView LogoButton = FindViewById<ImageView>(Resource.Id.LogoButton);
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large) LogoButton.LayoutParameters.Width = (int)(App.LOGO_WIDTH * 0.8);
                    // The logo works as a back button, so OnBackPressed clears the current file
                    // and finishes the screen.
                    LogoButton.Click += delegate { OnBackPressed(); };

                    ImageView OptionsButton = FindViewById<ImageView>(Resource.Id.ActionBarOptionsButton);
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large) OptionsButton.LayoutParameters.Width = App.ICON_WIDTH;
                    OptionsButton.Click += delegate { ShowPopupMenu(OptionsButton, Resource.Menu.MainMenu); };

                    //Instructions
                    ImageView SymptomsInstructions = FindViewById<ImageView>(Resource.Id.ImageButtonSymptomsInstructions);
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large) SymptomsInstructions.LayoutParameters.Width = App.ICON_WIDTH;
                    SymptomsInstructions.Click += delegate
                    {
                        App.ShowTip(this, SymptomsPanel, "About Symptom Selection", "Tap any of the displayed <b>Symptom Categories</b> and choose from the listed disease symptoms/attributes to instantly generate diagnosis results.<p>Make sure to <b>select only symptoms you have observed</b> (in the sick bird) to avoid <b>introducing errors</b> in diagnosis.<p>Remember that the <b>accuracy</b> of the diagnosis <b>improves</b> as more symptoms are selected.<p>Note that this tool is <b>NOT ABSOLUTE</b> and only serves to provide a shortlist of likely diseases based on the specified symptom. Diagnosis confirmation will require laboratory testing for most diseases.");
                    };

                    ImageView SymptomsOptionsButton = FindViewById<ImageView>(Resource.Id.ImageButtonSymptomsOptions);
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large) SymptomsOptionsButton.LayoutParameters.Width = App.ICON_WIDTH;
                    SymptomsOptionsButton.Click += delegate { ShowPopupMenu(SymptomsOptionsButton, Resource.Menu.SymptomsMenu); };

                    ImageView ResultsInstructions = FindViewById<ImageView>(Resource.Id.ImageButtonResultsInstructions);
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large) ResultsInstructions.LayoutParameters.Width = App.ICON_WIDTH;
                    ResultsInstructions.Click += delegate
                    {
                        App.ShowTip(this, ResultsPanel, "About Diagnosis Results", "Diagnosis results are generated instantly as disease symptoms are selected (or unselected).<p>The results are determined primarily by matching symptoms. As such, errors in symptom specification would lead to errors in disease diagnosis.<p>Make sure to consider several of the <b>top best scores</b> and not the best score alone. You may thereafter compare notes about the top diseases and see if it closely matches your situation.<p>Note that this tool is <b>NOT ABSOLUTE</b> and only serves to provide a shortlist of likely diseases based on the specified symptom. Diagnosis confirmation will require laboratory testing for most diseases.<p><b>Hint:</b><br>Drag the Diagnosis Results Heading upwards or downwards to resize the Results List.");
                    };

                    ImageView ResultsOptionsButton = FindViewById<ImageView>(Resource.Id.ImageButtonResultsOptions);
                    if (App.SCREEN_SIZE == App.ScreenSizes.Large) ResultsOptionsButton.LayoutParameters.Width = App.ICON_WIDTH;
                    ResultsOptionsButton.Click += delegate { ShowPopupMenu(ResultsOptionsButton, Resource.Menu.ResultsMenu); };

                    //Results Panel: Auto Toggle
                    EventHandler PostPanelCollapse = null;
                    // PostPanelCollapse is declared as null first so the lambda can refer to
                    // itself and post itself again. Each run waits 4000 ms, then collapses the
                    // panel over 800 ms. If DelayCollapse was set during the wait, it clears the
                    // flag and starts another 4000 ms wait instead. Repeated touches therefore
                    // extend the visible time by one period per check.
                    PostPanelCollapse = delegate
                    {
                        int CollapseDelay = 4000;
                        new Handler().PostDelayed(() =>
                        {
                            RunOnUiThread(() =>
                            {
                                if (!DelayCollapse)
                                {
                                    CollapseResultPanel(true, 800);
                                }
                                else
                                {
                                    DelayCollapse = false;
                                    PostPanelCollapse(null, null);
                                }
                            });
                        }, CollapseDelay);
                    };
                    TextView ResultsTitlePanel = FindViewById<TextView>(Resource.Id.ResultsTitlePanel);
                    // This handler sees every touch event that reaches the title, including moves.
                    // With nothing selected, the title works as a peek button: the first touch
                    // shows the panel at its saved height and schedules the auto-collapse, and
                    // later touches only push that collapse back. With selections, a Down starts a
                    // drag, and any other action ends it and stores the current height.
                    ResultsTitlePanel.Touch += delegate (object sender, View.TouchEventArgs e)
                    {
                        if (SelectionList.Count == 0)
                        {
                            if (!AwaitingCollapse)
                            {
                                AwaitingCollapse = true;
                                ExpandResultPanel(false, true, 800);
                                PostPanelCollapse(null, null);
                            }
                            else
                            {
                                DelayCollapse = true;
                            }
                        }
                        else if ((e.Event.Action & MotionEventActions.Mask) == MotionEventActions.Down)
                        {
                            // From here on, DispatchTouchEvent sends every following event to
                            // EvaluateTouchEvent and none to the view tree. That handler ends the
                            // drag on Up or Cancel.
                            DividerDraggingInProgress = true;
                        }
                        else
                        {
                            // Reached for non-Down events that still arrive here, such as the Up
                            // of a tap with no move in between. The height is persisted even if it
                            // did not change.
                            DividerDraggingInProgress = false;
                            SavePanelHeight(ResultsPanel.LayoutParameters.Height);
                        }
                    };
                }

                //Symptoms List
                {
                    //Customizations
                    SymptomsList.SetGroupIndicator(null);

                    //Click Events
                    SymptomsList.GroupExpand += delegate (object sender, ExpandableListView.GroupExpandEventArgs e)
                    {
                        // GroupExpand also fires when RefreshSymptomsPanel re-expands groups that
                        // are already recorded. The check keeps ExpandedItems free of duplicates
                        // and leaves LastExpandedItem unchanged in that case.
                        if (!ExpandedItems.Contains(e.GroupPosition))
                        {
                            ExpandedItems.Add(e.GroupPosition);
                            LastExpandedItem = e.GroupPosition;
                        }
                    };
                    SymptomsList.GroupCollapse += delegate (object sender, ExpandableListView.GroupCollapseEventArgs e)
                    {
                        if (ExpandedItems.Contains(e.GroupPosition))
                        {
                            ExpandedItems.Remove(e.GroupPosition);
                            // After a collapse, the most recently recorded group that is still
                            // expanded becomes LastExpandedItem, or -1 when none remain.
                            if (ExpandedItems.Count > 0)
                                LastExpandedItem = ExpandedItems[ExpandedItems.Count - 1];
                            else
                                LastExpandedItem = -1;
                        }
                    };

                    //Scroll Events
                    SymptomsList.ViewTreeObserver.AddOnScrollChangedListener(new ScrollChangeListener(SymptomsList, delegate (object sender, Point e) { LastScrollPosition = e; }));
                }

                //Update Text Appearance
                {
                    App.UpdateTextAppearance(FindViewById<RelativeLayout>(Resource.Id.RootLayout));
                }
            }

            //Update Screen
            Refresh();
        }

        /// <summary>
        /// Writes exactly the keys OnCreate reads back. Lists are flattened with the same
        /// delimiters OnCreate splits on: backtick for integer lists and plus for results.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString("SelectionList", Utility.ListToString(SelectionList, "`"));
            outState.PutString("BaseResults", ResultsToString(BaseResults, "+"));
            outState.PutString("FinalResults", ResultsToString(FinalResults, "+"));
            outState.PutString("ExpandedItems", Utility.ListToString(ExpandedItems, "`"));
            outState.PutInt("LastExpandedItem", LastExpandedItem);
            // The scroll Point is stored as two separate integers under the keys X and Y.
            outState.PutInt("X", LastScrollPosition.X); outState.PutInt("Y", LastScrollPosition.Y);
            outState.PutBoolean("ChangesMade", ChangesMade);

            base.OnSaveInstanceState(outState);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Set again in case the static reference was changed while this screen was paused.
            Utility.CurrentActivity = this;

            //Resize Dialog
            try { App.ResizeCurrentDialog(); } catch { }
        }

        /// <summary>
        /// Closing the screen detaches the open diagnosis file. The static activity reference is
        /// cleared only if it still points at this instance, so another screen's reference is left
        /// alone.
        /// </summary>
        public override void OnBackPressed()
        {
            App.CurrentDiagnosisFile = null;
            if (Utility.CurrentActivity == this) Utility.CurrentActivity = null;
            Finish();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            Android.Net.Uri Path = null;
            // Open and Save results take the returned Uri the same way. A cancelled chooser,
            // missing data or any other request code passes null to FinishChooseFile.
            if (resultCode == Result.Ok && data != null && requestCode == (int)Utility.ChooseFileReasons.Open) Path = data.Data;
            if (resultCode == Result.Ok && data != null && requestCode == (int)Utility.ChooseFileReasons.Save) Path = data.Data;

            Utility.FinishChooseFile(Path);
        }





        #region Panel Dragging

        /// <summary>
        /// Set by the results title touch handler. While it is true, DispatchTouchEvent consumes
        /// every touch event for panel dragging.
        /// </summary>
        internal bool DividerDraggingInProgress;

        /// <summary>
        /// Intercepts at the activity level, so a drag keeps resizing the panel even after the
        /// finger leaves the title. When no drag is active, each Down is recorded before normal
        /// dispatch. The title handler, which may start a drag on that same Down, therefore already
        /// has its start point.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            if (DividerDraggingInProgress)
            {
                EvaluateTouchEvent(ev);
                return true;
            }
            else
            {
                RegisterTouchDownEvent(ev);
                return base.DispatchTouchEvent(ev);
            }
        }

        private void EvaluateTouchEvent(MotionEvent e)
        {
            // Masking drops the pointer-index bits, so multi-touch variants compare by action
            // alone.
            MotionEventActions Action = e.Action & MotionEventActions.Mask;
            int Index = -1;

            switch (Action)
            {
                case MotionEventActions.Move:
                    {
                        // Follows the pointer that made the original Down rather than whichever
                        // pointer is at index 0 now.
                        Index = e.FindPointerIndex(TouchPointerId);
                        float NewTouchY = e.GetY(Index);                                     //Get new Y coordinate of touch
                        int CurrentTop = ResultsPanel.Top;                                   //Get current position of divider
                        // NewTop is the divider's starting top shifted by the finger's total
                        // movement since Down, with both coordinates truncated to integers.
                        // Example: LastDividerTop 900, LastTouchY 1000 and NewTouchY 940 give
                        // NewTop = 900 - (1000 - 940) = 840.
                        int NewTop = LastDividerTop - ((int)LastTouchY - (int)NewTouchY);    //Calculate new position of divider

                        // The height changes by the opposite of the top's shift, which keeps the
                        // bottom edge fixed. With the current top at 860 and height 700, moving to
                        // 840 gives MoveDelta -20 and NewHeight 720.
                        int MoveDelta = NewTop - CurrentTop;
                        int CurrentHeight = ResultsPanel.LayoutParameters.Height;
                        int NewHeight = CurrentHeight - MoveDelta;

                        // A move that would put the height outside MinPanelHeight..MaxPanelHeight
                        // is ignored, not clamped. The panel stays at its last in-range size until
                        // the finger comes back within range.
                        if (NewHeight >= MinPanelHeight && NewHeight <= MaxPanelHeight)
                        {
                            ResultsPanel.Top = NewTop;                                           //Set new position for the divider
                            ResultsPanel.LayoutParameters.Height = NewHeight;
                            ResultsPanel.RequestLayout();
                            // Every accepted move writes the height to settings and saves it, so
                            // the size is kept per orientation even if the drag ends with Cancel.
                            SavePanelHeight(NewHeight);
                            UserDraggedPanel = true;
                        }
                        break;
                    }
                // Only Up and Cancel end the drag. Other actions, such as a second finger going
                // down, are ignored while dragging.
                case MotionEventActions.Up:
                    {
                        DividerDraggingInProgress = false;
                        break;
                    }
                case MotionEventActions.Cancel:
                    {
                        DividerDraggingInProgress = false;
                        break;
                    }
            }
        }

        /// <summary>
        /// Records the start of a possible drag on every primary Down that reaches the activity,
        /// whether or not it lands on the results title.
        /// </summary>
        private void RegisterTouchDownEvent(MotionEvent e)
        {
            MotionEventActions Action = e.Action & MotionEventActions.Mask;
            if (Action == MotionEventActions.Down)
            {
                TouchPointerId = e.GetPointerId(0);
                LastTouchY = e.GetY();
                LastDividerTop = ResultsPanel.Top;
            }
        }

        private void SavePanelHeight(int NewHeight)
        {
            // Portrait and landscape heights are kept in separate settings. ExpandResultPanel and
            // RefreshResultPanel read back the one for the current orientation.
            if (Utility.IsPotriatMode(this))
                App.Settings.DiagnosisPanelPotriatHeight = NewHeight;
            else
                App.Settings.DiagnosisPanelLandscapeHeight = NewHeight;

            App.Settings.Save();
        }

        private bool IsResultPanelShowing()
        {
            // The panel counts as showing when it has a nonzero height and is not Gone, so an
            // Invisible panel that keeps its height still counts. Both collapse paths fail this
            // test: the animated path makes the panel Gone, and the direct path sets its height to
            // 0.
            if (ResultsPanel.LayoutParameters.Height != 0 && ResultsPanel.Visibility != ViewStates.Gone)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The target is the saved height for the current orientation, or DefaultPanelHeight when
        /// that saved value is 0. ExpandToDefaultPositon forces DefaultPanelHeight. Both branches
        /// set the same height; the animated branch only adds a slide up from below.
        /// </summary>
        private void ExpandResultPanel(bool ExpandToDefaultPositon = false, bool Animate = true, int Duration = 800)
        {
            //Calculate Destination
            int SavedHeight = Utility.IsPotriatMode(this) ? App.Settings.DiagnosisPanelPotriatHeight : App.Settings.DiagnosisPanelLandscapeHeight;
            // A saved height of 0 is treated as "never saved", so a panel dragged all the way down
            // reopens at the default size.
            if (SavedHeight == 0) SavedHeight = DefaultPanelHeight;

            int To = ExpandToDefaultPositon ? DefaultPanelHeight : SavedHeight;

            //Make Visible & Animate
            ResultsPanel.Visibility = ViewStates.Visible;
            if (Animate)
            {
                ResultsPanel.LayoutParameters.Height = To;
                ResultsPanel.RequestLayout();
                // The slide starts offset by MeasuredHeight from the last measure pass, because
                // RequestLayout only schedules a new measure.
                ResultsPanel.Animation = new TranslateAnimation(0, 0, ResultsPanel.MeasuredHeight, 0) { Duration = Duration };
            }
            else
            {
                ResultsPanel.LayoutParameters.Height = To;
                ResultsPanel.RequestLayout();
            }

            //Highlight Last Selected Symptom
            if (LastSelectedItem != -1) SymptomsList.SetSelectedChild(LastExpandedItem, LastSelectedItem, true);
        }

        /// <summary>
        /// Returns early when the panel is already hidden, leaving AwaitingCollapse and
        /// DelayCollapse as they are. Animated: the list and alert are hidden first. After 100 ms
        /// the panel is set Gone with a slide down. After 1000 ms the inner views get their earlier
        /// visibility back, ready for the next expand. Non-animated: the panel becomes Invisible
        /// with height 0.
        /// </summary>
        private void CollapseResultPanel(bool Animate = true, int Duration = 800)
        {
            if (!IsResultPanelShowing()) return;

            if (Animate)
            {
                //Hide Controls
                ViewStates AlertSaveState = ResultAlert.Visibility;
                ViewStates ListSaveState = ResultList.Visibility;

                ResultAlert.Visibility = ViewStates.Gone;
                ResultAlert.RequestLayout();
                ResultList.Visibility = ViewStates.Gone;
                ResultList.RequestLayout();

                //Wait: Then Collapse
                new Handler().PostDelayed(() =>
                {
                    ResultsPanel.Visibility = ViewStates.Gone;
                    // The panel keeps its layout height here, and ExpandResultPanel resets the
                    // height anyway when it reopens.
                    ResultsPanel.Animation = new TranslateAnimation(0, 0, 0, ResultsPanel.MeasuredHeight) { Duration = Duration };
                }, 100);

                //Wait: Then Reset
                new Handler().PostDelayed(() =>
                {
                    // The visibility restore is posted to the UI thread because the delayed
                    // callback may not run there.
                    RunOnUiThread(() =>
                    {
                        ResultAlert.Visibility = AlertSaveState;
                        ResultList.Visibility = ListSaveState;
                    });
                }, 1000);
            }
            else
            {
                ResultsPanel.Visibility = ViewStates.Invisible;
                ResultsPanel.LayoutParameters.Height = 0;
            }

            // Clearing both flags lets the next title touch with nothing selected start a fresh
            // auto-collapse cycle.
            AwaitingCollapse = false; DelayCollapse = false;
        }

        #endregion

        #region Menu Evaluations

        /// <summary>
        /// Builds a popup from the given menu resource. For the symptoms and results menus, it sets
        /// check marks from the current settings and the Expand/Minimize title from the panel's
        /// state, so the menu reflects the state at the moment it opens.
        /// </summary>
        public void ShowPopupMenu(View Owner, int MenuResourceID, object Tag = null)
        {
            PopupMenu Popup = new PopupMenu(this, Owner);
            Popup.SetOnMenuItemClickListener(this);
            Popup.MenuInflater.Inflate(MenuResourceID, Popup.Menu);

            if (MenuResourceID == Resource.Menu.SymptomsMenu)
            {
                Popup.Menu.FindItem(Resource.Id.menu_ShowDescription).SetCheckable(true).SetChecked(App.Settings.ShowDiagnosisSymptomDescriptions);
            }
            else if (MenuResourceID == Resource.Menu.ResultsMenu)
            {
                Popup.Menu.FindItem(Resource.Id.menu_ExpandMinimize).SetTitle(IsResultPanelShowing() ? "Minimize" : "Expand");
                Popup.Menu.FindItem(Resource.Id.menu_HideLow).SetCheckable(true).SetChecked(App.Settings.HideLowDiagnosisScores);
                Popup.Menu.FindItem(Resource.Id.menu_WeightedData).SetCheckable(true).SetChecked(App.Settings.DiagnoseWithSymptomWeights);
                Popup.Menu.FindItem(Resource.Id.menu_HitData).SetCheckable(true).SetChecked(App.Settings.DiagnoseWithStrictScoring);
            }

            Popup.Show();
        }

        bool PopupMenu.IOnMenuItemClickListener.OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The three scoring options share one path: flip the setting, save it, then rerun
                // UpdateResults with no changed item. The diagnosis is recomputed from the current
                // SelectionList under the new options.
                case (Resource.Id.menu_WeightedData):
                case (Resource.Id.menu_HitData):
                case (Resource.Id.menu_HideLow):
                    {
                        switch (item.ItemId)
                        {
                            case (Resource.Id.menu_WeightedData):
                                App.Settings.DiagnoseWithSymptomWeights = !App.Settings.DiagnoseWithSymptomWeights;
                                break;
                            case (Resource.Id.menu_HitData):
                                App.Settings.DiagnoseWithStrictScoring = !App.Settings.DiagnoseWithStrictScoring;
                                break;
                            case (Resource.Id.menu_HideLow):
                                App.Settings.HideLowDiagnosisScores = !App.Settings.HideLowDiagnosisScores;
                                break;
                        }

                        App.Settings.Save();
                        UpdateResults();
                        return true;
                    }

                case (Resource.Id.menu_ExpandMinimize):
                    {
                        // A single item toggles between the states, matching the title
                        // ShowPopupMenu gave it from the same IsResultPanelShowing test.
                        if (IsResultPanelShowing())
                            CollapseResultPanel();
                        else
                            ExpandResultPanel();

                        return true;
                    }

                case (Resource.Id.menu_ShowDescription):
                    {
                        App.Settings.ShowDiagnosisSymptomDescriptions = !App.Settings.ShowDiagnosisSymptomDescriptions;
                        App.Settings.Save();
                        // Asks the current adapter to redraw its rows after the description
                        // setting has been flipped and saved.
                        SymptomsAdapter.NotifyDataSetChanged();

                        return true;
                    }

                case (Resource.Id.menu_ShowList):
                    {
                        // The selected-symptoms dialog is shown only when something is selected;
                        // otherwise a short notice is shown instead.
                        if (SelectionList.Count > 0)
                            App.ShowSelectedSymptoms(this, SelectionList, SymptomsPanel);
                        else
                            Utility.Notify(this, "Nothing Selected!");

                        return true;
                    }

                case (Resource.Id.menu_ScrollUp):
                    {
                        CollapseResultPanel();

                        return true;
                    }

                case (Resource.Id.menu_OpenDiagnosis):
                    { OpenDiagnosis(); return true; }
                case (Resource.Id.menu_SaveDiagnosis):
                    { SaveDiagnosis(); return true; }

                case (Resource.Id.menu_ResetDiagnosis):
                    { Reset(); return true; }

                case (Resource.Id.menu_ShowDisclaimer):
                    { App.ShowDiagnosisDisclaimer(this); return true; }
            }

            // Ids not handled above fall through to the base options-item handler, whose result is
            // returned.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The row's Tag holds its SymptomSelectItem. A null tag rebuilds the whole list after 500
        /// ms instead of acting on the tap. The three death signs and any category sign open a
        /// symptom dialog, and a pick there opens that disease. Other signs show a tip with the
        /// sign's name, description and parent category name.
        /// </summary>
        private void SymptomButtonClicked(object sender, EventArgs e)
        {
            SymptomSelectItem Item = (SymptomSelectItem)((LinearLayout)sender).Tag;

            if (Item == null)
            {
                new Handler().PostDelayed(() => { LoadSymptomsList(); }, 500);
                return;
            }

            if (Item.Sign == ClinicalSigns.Death_Sudden || Item.Sign == ClinicalSigns.Death_Sporadic || Item.Sign == ClinicalSigns.Death_Persistent || App.AllSigns[Item.Sign].IsCategory)
            {
                App.ShowSymptoms(this, App.AllSigns[Item.Sign].Name, "", delegate (Dialog SymptomDialog, int SelectionIndex, string Tag)
                {
                    App.ShowDisease(this, Tag);
                }, true, false, false, null);
            }
            else
            {
                App.ShowTip(this, SymptomsPanel, "Symptom Attribute", "<b>Name:</b><br>" + App.AllSigns[Item.Sign].Name + "<p><b>Description:</b><br>" + App.AllSigns[Item.Sign].Description + "<p><b>Of Symptom:</b><br>" + App.AllSigns[App.AllSigns[Item.Sign].CategorySign].Name, -1, -1, true);
            }
        }

        /// <summary>
        /// Like SymptomButtonClicked, a null tag rebuilds the list after 500 ms. When Index is -1,
        /// the group caption is left as is. Otherwise the group's "Selected" caption is recounted
        /// from the adapter's item state, before results are recomputed for this item and the
        /// screen is marked as changed.
        /// </summary>
        private void SymptomCheckBoxSelected(object sender, EventArgs e)
        {
            SymptomSelectItem Item = (SymptomSelectItem)((CheckBox)sender).Tag;
            if (Item == null)
            {
                new Handler().PostDelayed(() => { LoadSymptomsList(); }, 500);
                return;
            }

            LastSelectedItem = Item.Index;
            if (Item.Index != -1) SymptomsAdapter.UpdateGroup(Item.ParentIndex, "", "", SymptomSelectItem.SelectedCaption(SymptomsAdapter.Items[Item.ParentIndex].SelectedSymptoms(), "Selected"));

            UpdateResults(Item);
            ChangesMade = true;
        }

        /// <summary>
        /// Index is a position in FinalResults, the list the result adapter was created with. The
        /// logged value is the disease's index in the disease data, not the result position.
        /// </summary>
        private void ResultButtonClicked(object sender, int Index)
        {
            App.ShowDiagnosisResults(this, Index, FinalResults, SelectionList);
            App.Events.Log(App.ApplicationLogging.EventTypes.DiagnosisResultSelected, App.IndexOf(App.DataKinds.Diseases, FinalResults[Index].DiseaseName).ToString());
        }

        private void ResultOptionsClicked(object sender, int Index)
        {
            App.ShowDisease(this, FinalResults[Index].DiseaseName);
            App.Events.Log(App.ApplicationLogging.EventTypes.DiagnosisDiseaseSelected, App.IndexOf(App.DataKinds.Diseases, FinalResults[Index].DiseaseName).ToString());
        }

        #endregion

        #region Screen Updates

        /// <summary>
        /// The parameters share their names with the ActionBar property and the two panel fields,
        /// so inside this method they are only flags. The results panel is refreshed without
        /// animation.
        /// </summary>
        private void Refresh(bool ActionBar = true, bool SymptomsPanel = true, bool ResultsPanel = true)
        {
            if (ActionBar) RefreshActionBar();

            if (SymptomsPanel) RefreshSymptomsPanel();

            if (ResultsPanel) RefreshResultPanel(false);
        }

        private void RefreshActionBar()
        {
            // The subtitle shows the file name only while a diagnosis file is open; otherwise it
            // is removed from the layout.
            if (App.CurrentDiagnosisFile != null)
            {
                ActionBarSubtitle.Text = Utility.FileName(this, App.CurrentDiagnosisFile);
                ActionBarSubtitle.Visibility = ViewStates.Visible;
            }
            else
            {
                ActionBarSubtitle.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Rebuilds the adapter with the current selections and re-expands every recorded group. If
        /// a group was last expanded, it selects that group's first child. Scrolling to the saved
        /// position and re-expanding that group are posted 50 ms later, after the current UI work.
        /// </summary>
        private void RefreshSymptomsPanel()
        {
            LoadSymptomsList();

            for (int i = 0; i < SymptomsAdapter.Items.Count; i++)
                if (ExpandedItems.Contains(i)) SymptomsList.ExpandGroup(i);

            if (LastExpandedItem != -1)
            {
                SymptomsList.SetSelectedChild(LastExpandedItem, 0, true);
                new Handler().PostDelayed(() => { SymptomsList.ScrollTo(LastScrollPosition.X, LastScrollPosition.Y); }, 50);
                new Handler().PostDelayed(() => { SymptomsList.ExpandGroup(LastExpandedItem); }, 50);
            }
        }

        /// <summary>
        /// Handles three cases. When results exist, they are bound. When there are selections but
        /// no results, a no-result alert is shown. When nothing is selected, a waiting alert is
        /// shown and the panel collapses. In the first two cases, a hidden panel that was never
        /// dragged expands over 400 ms; otherwise the height is set directly.
        /// </summary>
        private void RefreshResultPanel(bool UseAnimations = true)
        {
            RunOnUiThread(() =>
            {
                if (FinalResults.Count > 0)
                {
                    //Load Result List
                    ResultAlert.Visibility = ViewStates.Gone;
                    ResultList.Visibility = ViewStates.Visible;
                    // A new adapter is created on every refresh, so result rows are rebuilt from
                    // FinalResults each time.
                    ResultList.Adapter = new DiagnosisResultAdapter(this, FinalResults, ResultButtonClicked, ResultOptionsClicked);

                    //Animate Changes to Panel (if not manually)
                    if (!IsResultPanelShowing() && !UserDraggedPanel)
                        ExpandResultPanel(false, UseAnimations, 400);
                    else
                    {
                        int RestoreSize = Utility.IsPotriatMode(this) ? App.Settings.DiagnosisPanelPotriatHeight : App.Settings.DiagnosisPanelLandscapeHeight;
                        // Example: in portrait with a saved height of 0 and DefaultPanelHeight
                        // 780, the panel is set to 780. This branch sets only the height, not the
                        // visibility.
                        ResultsPanel.LayoutParameters.Height = RestoreSize == 0 ? DefaultPanelHeight : RestoreSize;

                        ResultsPanel.RequestLayout();
                    }
                }
                else if (SelectionList.Count > 0)
                {
                    //Hide List
                    ResultList.Adapter = null;
                    ResultList.Visibility = ViewStates.Gone;

                    //Display Alert
                    ResultAlert.Text = "Your selection did not generate any diagnosis result. Please, adjust your selection or diagnosis settings and try again.";
                    ResultAlert.Visibility = ViewStates.Visible;

                    //Animate Changes to Panel (if not manually)
                    if (!IsResultPanelShowing() && !UserDraggedPanel)
                        ExpandResultPanel(false, UseAnimations, 400);
                    else
                    {
                        int RestoreSize = Utility.IsPotriatMode(this) ? App.Settings.DiagnosisPanelPotriatHeight : App.Settings.DiagnosisPanelLandscapeHeight;
                        ResultsPanel.LayoutParameters.Height = RestoreSize == 0 ? DefaultPanelHeight : RestoreSize;

                        ResultsPanel.RequestLayout();
                    }
                }
                else
                {
                    //Hide List
                    ResultList.Adapter = null;
                    ResultList.Visibility = ViewStates.Gone;

                    //Display Alert
                    ResultAlert.Text = "Diagnosis results are not yet available. Results are generated automatically when you select disease symptoms from the 'Symptom List'.";
                    ResultAlert.Visibility = ViewStates.Visible;

                    //Animate Changes to Panel (if not manually)
                    CollapseResultPanel(UseAnimations);
                }
            });
        }

        #endregion

        #region Update Selection List, Scoring, Results

        /// <summary>
        /// Applies the changed item to SelectionList first. A null item skips that step, which is
        /// how settings changes and file loads ask for a plain recompute. The diagnosis then runs
        /// on all selected signs with the current weight and strict-scoring settings. With an empty
        /// selection, both result lists are cleared in place, and the refresh takes its collapse
        /// branch.
        /// </summary>
        private void UpdateResults(SymptomSelectItem ChangedItem = null)
        {
            if (ChangedItem != null) UpdateSelection(ChangedItem.Sign, ChangedItem.IsSelected);

            if (SelectionList.Count > 0)
            {
                BaseResults = new DiseaseDiagnosis(ReadSelectedClinicalSigns(), App.Settings.DiagnoseWithSymptomWeights, App.Settings.DiagnoseWithStrictScoring).PerformDiagnosisAndReturnResults();
                FinalResults = PrepareResults();
            }
            else
            {
                BaseResults.Clear();
                FinalResults.Clear();
            }

            RefreshResultPanel();
        }

        /// <summary>
        /// Selecting adds the sign's integer value once. Unselecting removes it and also removes
        /// any selected signs that ClinicalSymptoms.FindChildren returns for it. Unselecting a sign
        /// not in the list changes nothing. The change is logged either way.
        /// </summary>
        private void UpdateSelection(ClinicalSigns WithSign, bool IsSelected)
        {
            int Key = (int)WithSign;

            //Update Selection
            if (IsSelected)
            {
                if (!SelectionList.Contains(Key))
                    SelectionList.Add(Key);
            }
            else
            {
                if (SelectionList.Contains(Key))
                {
                    //1. Remove specified symptom
                    SelectionList.Remove(Key);

                    //2. Locate and remove related child symptoms
                    foreach (ClinicalSign SubSign in ClinicalSymptoms.FindChildren(WithSign, false))
                    {
                        Key = (int)SubSign.Sign;
                        if (SelectionList.Contains(Key)) SelectionList.Remove(Key);
                    }
                }
            }

            // The log entry is the sign's integer value and the bit for IsSelected, joined by a
            // vertical bar.
            App.Events.Log(App.ApplicationLogging.EventTypes.DiagnosisSymptomChecked, ((int)WithSign) + "|" + Utility.ToBit(IsSelected));
        }

        /// <summary>
        /// Each call discards the old adapter and builds a new one from the current selection
        /// state, wiring in the row-tap and checkbox handlers.
        /// </summary>
        private void LoadSymptomsList()
        {
            SymptomsAdapter = new ExpandableListAdapter(this, CreateSymptomSelectionList(), true, 0, 40, 60, true, Resource.Drawable.LowWhiteIcon, Resource.Drawable.LowGreenIcon, 40, SymptomButtonClicked, SymptomCheckBoxSelected);
            SymptomsList.SetAdapter(SymptomsAdapter);
        }

        /// <summary>
        /// Groups each symptom's sign under its category, then orders the categories with a fixed
        /// list first. The Mortality group does not use the category map: it lists the three death
        /// signs first, then the other children of Death. Other categories list their signs by
        /// name, each carrying its children as sub-items. Every item's checked state comes from
        /// SelectionList.
        /// </summary>
        private List<ExpandableListItem> CreateSymptomSelectionList()
        {
            Dictionary<string, List<ClinicalSign>> Categories = new Dictionary<string, List<ClinicalSign>>();
            foreach (Symptom ThisSymptom in App.AllSymptoms.Values)
            {
                if (Categories.ContainsKey(ThisSymptom.Category))
                    Categories[ThisSymptom.Category].Add(App.AllSigns[ThisSymptom.Sign]);
                else
                    Categories.Add(ThisSymptom.Category, new List<ClinicalSign> { App.AllSigns[ThisSymptom.Sign] });
            }

            List<string> Order = new List<string>();
            Order.Add("Mortality"); Order.Add("General"); Order.Add("Nervous"); Order.Add("Respiratory"); Order.Add("Reproductive"); Order.Add("Digestive"); Order.Add("Circulatory"); Order.Add("Skeletal and Muscular");
            // Categories not in the fixed list follow it, in the dictionary's enumeration order.
            foreach (string Category in Categories.Keys) if (!Order.Contains(Category)) Order.Add(Category);

            List<ExpandableListItem> Groups = new List<ExpandableListItem>();
            foreach (string Category in Order)
            {
                List<object> Signs = new List<object>();
                if (Category == "Mortality")
                {
                    Signs.Add(new SymptomSelectItem(ClinicalSigns.Death_Sudden, SelectionList.Contains((int)ClinicalSigns.Death_Sudden)));
                    Signs.Add(new SymptomSelectItem(ClinicalSigns.Death_Sporadic, SelectionList.Contains((int)ClinicalSigns.Death_Sporadic)));
                    Signs.Add(new SymptomSelectItem(ClinicalSigns.Death_Persistent, SelectionList.Contains((int)ClinicalSigns.Death_Persistent)));

                    // The three death signs were added above, so they are skipped here to avoid
                    // listing them twice.
                    foreach (ClinicalSign SignItem in ClinicalSymptoms.FindChildren(ClinicalSigns.Death, App.AllSigns.Values.ToList(), false))
                    {
                        if (SignItem.Sign != ClinicalSigns.Death_Sudden && SignItem.Sign != ClinicalSigns.Death_Sporadic && SignItem.Sign != ClinicalSigns.Death_Persistent)
                            Signs.Add(new SymptomSelectItem(SignItem.Sign, SelectionList.Contains((int)SignItem.Sign)));
                    }
                }
                else
                {
                    List<ClinicalSign> Attributes = ClinicalSymptoms.SortByName(Categories[Category]);
                    foreach (ClinicalSign Attribute in Attributes)
                    {
                        // SubSigns stays null for a sign without children and is passed to the
                        // item constructor as null.
                        List<SymptomSelectItem> SubSigns = null;
                        List<ClinicalSign> List = ClinicalSymptoms.FindChildren(Attribute.Sign, App.AllSigns.Values.ToList(), false);
                        if (List.Count > 0)
                        {
                            SubSigns = new List<SymptomSelectItem>();
                            foreach (ClinicalSign SubSign in List) SubSigns.Add(new SymptomSelectItem(SubSign.Sign, SelectionList.Contains((int)SubSign.Sign)));
                        }

                        Signs.Add(new SymptomSelectItem(Attribute.Sign, SubSigns, SelectionList.Contains((int)Attribute.Sign)));
                    }
                }

                // Both captions count top-level items only: how many the group holds and how many
                // of those are checked. Selected sub-signs are not counted.
                Groups.Add(new ExpandableListItem(ExpandableListItem.Types.DiseaseSymptom, Category, SymptomSelectItem.CountCaption(Signs.Count, "Symptoms"), SymptomSelectItem.SelectedCaption(Signs.Cast<SymptomSelectItem>().Count(Sign => Sign.IsSelected), "Selected"), Signs));
            }

            return Groups;
        }

        /// <summary>
        /// Casts each stored integer back to the ClinicalSigns enum, keeping the order in which
        /// signs were selected.
        /// </summary>
        private List<ClinicalSigns> ReadSelectedClinicalSigns(string Delimiter = "`")
        {
            List<ClinicalSigns> Converted = new List<ClinicalSigns>();
            for (int i = 0; i < SelectionList.Count(); i++)
            {
                Converted.Add((ClinicalSigns)SelectionList[i]);
            }

            return Converted;
        }

        #endregion

        #region Diagnosis Results Post-Processing

        /// <summary>
        /// Starts TotalCount and RejectScore at 0 and discards their final values. With a threshold
        /// of 0 and no reset, the filter keeps results scoring at least 1. A score of 0.7 truncates
        /// to 0 and is dropped.
        /// </summary>
        private List<DiagnosisResult> PrepareResults()
        {
            int ShortCount = 0, RejectScore = 0;
            return PrepareResults(ref ShortCount, ref RejectScore);
        }

        /// <summary>
        /// BaseResults is always ranked first. When HideLowDiagnosisScores is off, the ranked list
        /// is returned unfiltered and both ref parameters are left untouched.
        /// </summary>
        private List<DiagnosisResult> PrepareResults(ref int TotalCount, ref int RejectScore, bool ResetRejectParams = false)
        {
            //Return all possible results if user had indicated so
            List<DiagnosisResult> Results = CalculateScoringAndPositions(BaseResults);
            if (!App.Settings.HideLowDiagnosisScores) return Results;

            //Auto-set Reject Parameters
            if (ResetRejectParams && Results.Count > 0 && Results[0].Score <= RejectScore)
                RejectScore = (int)(Results[0].Score / 2f);

            //Evaluate Results
            TotalCount = 0;
            List<DiagnosisResult> Scores = new List<DiagnosisResult>();
            foreach (DiagnosisResult Result in Results)
            {
                // A kept result needs score >= RejectScore and a nonzero integer part. TotalCount
                // counts every result with a nonzero integer part, whether it is kept or not.
                if (Result.Score >= RejectScore && (int)Result.Score != 0) Scores.Add(Result);
                if ((int)Result.Score != 0) TotalCount++;
            }

            // If filtering removed everything, RejectScore is set to the integer part of the top
            // score and reported back through the ref parameter.
            if (Scores.Count == 0 && Results.Count > 0) RejectScore = (int)Results[0].Score;

            return Scores;
        }

        /// <summary>
        /// Ranks results from highest score to lowest and writes 1-based positions into the result
        /// objects themselves. Scores are dictionary keys, so a repeated score is first replaced
        /// with a unique one. Disease names are also keys, so each disease must appear only once in
        /// UseResults, or Dictionary.Add throws.
        /// </summary>
        private List<DiagnosisResult> CalculateScoringAndPositions(List<DiagnosisResult> UseResults)
        {
            //Preparation
            Dictionary<string, DiagnosisResult> ScoreDictionary = new Dictionary<string, DiagnosisResult>();
            Dictionary<float, string> ScoreValues = new Dictionary<float, string>();
            List<float> ScoreList = new List<float>();

            //Create & separate results' scores into their categories
            foreach (DiagnosisResult Result in UseResults)
            {
                //Find an unused score if score collission has occured
                if (ScoreList.Contains(Result.Score))
                {
                    float NewScore = 0f;
                    do
                    {
                        NewScore = Result.Score;

                        //Add Random Seed
                        NewScore = float.Parse(String.Format(CultureInfo.InvariantCulture, "{0:N1}", NewScore) + Java.Lang.Math.Random().ToString(CultureInfo.InvariantCulture).Replace(".", ""), CultureInfo.InvariantCulture);
                    } while (ScoreList.Contains(NewScore));

                    Result.Score = NewScore;
                }

                ScoreList.Add(Result.Score);
                ScoreValues.Add(Result.Score, Result.Disease.Name);
                ScoreDictionary.Add(Result.Disease.Name, Result);
            }

            //Sort by Score & Assign Position
            ScoreList.Sort();

            List<DiagnosisResult> SortedList = new List<DiagnosisResult>();
            DiagnosisResult SortedResult = null;
            float Score = 0f; string ResultName = ""; int Index = 0;

            for (int i = 0; i < ScoreList.Count; i++)
            {
                // For 4 scores, i = 0 reads index 3, the highest, and assigns it position 1.
                Index = ScoreList.Count - 1 - i;

                //Choose objects by high score first
                Score = ScoreList[Index];
                ResultName = ScoreValues[Score];
                SortedResult = ScoreDictionary[ResultName];

                //Assign Position
                SortedResult.Position = i + 1;

                SortedList.Add(SortedResult);
            }

            return SortedList;
        }

        #endregion

        #region Converters

        /// <summary>
        /// Joins each result's ToString output with the delimiter, with none before the first item;
        /// an empty list gives an empty string. A round trip through ResultsFromString works only
        /// if no item's text contains the delimiter character.
        /// </summary>
        private static string ResultsToString(List<DiagnosisResult> Results, string Delimiter = "+")
        {
            string String = "";
            foreach (DiagnosisResult Item in Results)
            {
                String += (string.IsNullOrEmpty(String) ? "" : Delimiter) + Item.ToString();
            }
            return String;
        }

        /// <summary>
        /// An empty string gives an empty list. Otherwise each piece between delimiters is rebuilt
        /// through the DiagnosisResult string constructor. The delimiter must be a single
        /// character, or char.Parse throws. A null Data passes the check and then fails at Split.
        /// </summary>
        private static List<DiagnosisResult> ResultsFromString(string Data, string Delimiter = "+")
        {
            List<DiagnosisResult> Results = new List<DiagnosisResult>();
            if (Data != "")
            {
                string[] Items = Data.Split(char.Parse(Delimiter));
                for (int i = 0; i < Items.Count(); i++)
                {
                    Results.Add(new DiagnosisResult(Items[i]));
                }
            }

            return Results;
        }

        #endregion







        #region Data Menu

        /// <summary>
        /// With unsaved changes and a nonempty selection, the reset waits for YES on a prompt;
        /// otherwise it runs at once. Both paths clear the selection, results, expanded groups and
        /// scroll position, detach the current file, and rebuild every panel before clearing
        /// ChangesMade.
        /// </summary>
        private void Reset(bool Notify = true)
        {
            if (ChangesMade && SelectionList.Count != 0)
            {
                App.ShowPrompt(this, "Reset?", "If you reset now, you would loose all unsaved work. Are you sure you want to continue?", true, "YES", "NO", "", delegate (Dialog ParentDialog, App.DialogResponses Response)
                {
                    if (Response == App.DialogResponses.Positive)
                    {
                        SelectionList.Clear();
                        BaseResults.Clear();
                        FinalResults.Clear();
                        ExpandedItems.Clear();
                        LastExpandedItem = -1;
                        LastScrollPosition.Set(0, 0);
                        App.CurrentDiagnosisFile = null;
                        Refresh();
                        ChangesMade = false;
                        if (Notify) Utility.Notify(this, "Diagnosis Reset");
                    }
                });
            }
            else
            {
                SelectionList.Clear();
                BaseResults.Clear();
                FinalResults.Clear();
                ExpandedItems.Clear();
                LastExpandedItem = -1;
                LastScrollPosition.Set(0, 0);
                App.CurrentDiagnosisFile = null;
                Refresh();
                ChangesMade = false;
                if (Notify) Utility.Notify(this, "Diagnosis Reset");
            }
        }

        /// <summary>
        /// Offers to save when there are unsaved changes. YES opens a save chooser, and after a
        /// successful save OpenDiagnosis runs again. Because the save cleared ChangesMade, the
        /// second run goes straight to the open chooser. A failed save stops the chain. NO, or no
        /// pending changes, opens the chooser directly.
        /// </summary>
        private void OpenDiagnosis()
        {
            if (ChangesMade && SelectionList.Count != 0)
            {
                App.ShowPrompt(this, "Open File?", "Do you want to save your current work before opening another diagnosis file?", true, "YES", "NO", "", delegate (Dialog ParentDialog, App.DialogResponses Response)
                {
                    if (Response == App.DialogResponses.Positive)
                    {
                        Utility.StartChooseFile(this, Utility.ChooseFileReasons.Save, delegate (object sender, Android.Net.Uri Path)
                        {
                            SaveDiagnosisToFile(Path, delegate (object SaveSender, bool SaveOK)
                            {
                                if (SaveOK) OpenDiagnosis();
                            });
                        }, FILE_TYPE, "New Diagnosis.xml");
                    }
                    else
                    {
                        Utility.StartChooseFile(this, Utility.ChooseFileReasons.Open, OpenDiagnosisFile, FILE_TYPE, "New Diagnosis.xml");
                    }
                });
            }
            else
            {
                Utility.StartChooseFile(this, Utility.ChooseFileReasons.Open, OpenDiagnosisFile, FILE_TYPE, "New Diagnosis.xml");
            }
        }

        /// <summary>
        /// Reads the chosen file, reverses DistortText with UnDistortText, and splits the text into
        /// key/value pairs with the separators SaveDiagnosisToFile writes. A missing key or an
        /// unparsable number or boolean throws into the catch. The catch shows an error, and any
        /// fields assigned before the failure keep their new values.
        /// </summary>
        private void OpenDiagnosisFile(object sender, Android.Net.Uri Path)
        {
            Utility.RequestFileTypePermission(this, Path);
            try
            {
                string Data = "";
                using (System.IO.Stream File = ContentResolver.OpenInputStream(Path))
                {
                    Data = Utility.OpenDataFile(File, true);
                    File.Close();
                }

                if (!string.IsNullOrEmpty(Data))
                {
                    Dictionary<string, string> Params = Utility.DictionaryFromString(Utility.UnDistortText(Data), "‡", "†");

                    SelectionList = Utility.NumericListFromString(Params["SelectionList"], "`");
                    BaseResults = ResultsFromString(Params["BaseResults"], "+");
                    FinalResults = ResultsFromString(Params["FinalResults"], "+");
                    ExpandedItems = Utility.NumericListFromString(Params["ExpandedItems"], "`");
                    LastExpandedItem = int.Parse(Params["LastExpandedItem"]);
                    LastScrollPosition.Set(int.Parse(Params["X"]), int.Parse(Params["Y"]));

                    int PotriatHeight = int.Parse(Params["PotriatPanelHeight"]);
                    int LandscapeHeight = int.Parse(Params["LandscapePanelHeight"]);

                    App.Settings.HideLowDiagnosisScores = bool.Parse(Params["HideLowDiagnosisScores"]);
                    App.Settings.DiagnoseWithSymptomWeights = bool.Parse(Params["DiagnoseWithSymptomWeights"]);
                    App.Settings.DiagnoseWithStrictScoring = bool.Parse(Params["DiagnoseWithStrictScoring"]);
                    App.Settings.DiagnoseWithClassicalBias = bool.Parse(Params["DiagnoseWithClassicalBias"]);

                    App.Settings.DiagnosisPanelPotriatHeight = PotriatHeight;
                    App.Settings.DiagnosisPanelLandscapeHeight = LandscapeHeight;

                    // Whenever something is selected, results are recomputed under the loaded
                    // settings, which replaces the result lists just read from the file.
                    // UpdateResults also refreshes the results panel, so Refresh below skips it.
                    if (SelectionList.Count > 0) UpdateResults();
                    App.CurrentDiagnosisFile = Path;
                    Refresh(true, true, false);
                    // The loaded height for the current orientation is applied after the refresh.
                    // The other orientation's height is only stored in settings.
                    if (Utility.IsPotriatMode(this))
                        ResultsPanel.LayoutParameters.Height = PotriatHeight;
                    else
                        ResultsPanel.LayoutParameters.Height = LandscapeHeight;

                    // ChangesMade is cleared 500 ms later rather than at once, so any setting of
                    // it within that window is overwritten.
                    new Handler().PostDelayed(() => { ChangesMade = false; }, 500);
                    Utility.Notify(this, ActionBarSubtitle.Text + " Opened!", false);
                }
                else
                {
                    App.ShowPrompt(this, "Open Error!", "An error occurred while attempting to open the selected file.", false, "OK", "", "", delegate (Dialog Alert, App.DialogResponses Response)
                    {
                        Alert.Dismiss();
                    });
                    // An empty read shows an error and then resets without a prompt. Clearing
                    // ChangesMade and SelectionList first makes Reset skip its confirmation, and
                    // false suppresses its notice.
                    ChangesMade = false; SelectionList.Clear(); Reset(false);
                }
            }
            catch
            {
                App.ShowPrompt(this, "Open Error!", "An unexpected error occurred while attempting to open the selected file.", false, "OK", "", "", delegate (Dialog Alert, App.DialogResponses Response)
                {
                    Alert.Dismiss();
                });
            }
        }

        private void SaveDiagnosis()
        {
            // Saves straight to the file that was opened or saved last. Without one, the user
            // picks a location first.
            if (App.CurrentDiagnosisFile != null)
            {
                SaveDiagnosisToFile(App.CurrentDiagnosisFile);
            }
            else
            {
                Utility.StartChooseFile(this, Utility.ChooseFileReasons.Save, delegate (object sender, Android.Net.Uri Path)
                {
                    SaveDiagnosisToFile(Path);
                }, FILE_TYPE, "New Diagnosis.xml");
            }
        }

        /// <summary>
        /// Writes the same state as the bundle, plus both panel heights and four diagnosis
        /// settings. The pairs are joined with the ‡ and † separators and passed through
        /// DistortText, the reverse of what OpenDiagnosisFile reads. On success the file becomes
        /// current, the subtitle updates, ChangesMade is cleared and OnCompleted gets true. On any
        /// exception only an error prompt appears and OnCompleted is not called.
        /// </summary>
        private void SaveDiagnosisToFile(Android.Net.Uri Path, EventHandler<bool> OnCompleted = null)
        {
            Utility.RequestFileTypePermission(this, Path);
            try
            {
                Dictionary<string, string> Params = new Dictionary<string, string>();
                Params.Add("SelectionList", Utility.ListToString(SelectionList, "`"));
                Params.Add("BaseResults", ResultsToString(BaseResults, "+"));
                Params.Add("FinalResults", ResultsToString(FinalResults, "+"));
                Params.Add("ExpandedItems", Utility.ListToString(ExpandedItems, "`"));
                Params.Add("LastExpandedItem", LastExpandedItem.ToString());
                Params.Add("X", LastScrollPosition.X.ToString()); Params.Add("Y", LastScrollPosition.Y.ToString());

                Params.Add("PotriatPanelHeight", App.Settings.DiagnosisPanelPotriatHeight.ToString());
                Params.Add("LandscapePanelHeight", App.Settings.DiagnosisPanelLandscapeHeight.ToString());

                Params.Add("HideLowDiagnosisScores", App.Settings.HideLowDiagnosisScores.ToString());
                Params.Add("DiagnoseWithSymptomWeights", App.Settings.DiagnoseWithSymptomWeights.ToString());
                Params.Add("DiagnoseWithStrictScoring", App.Settings.DiagnoseWithStrictScoring.ToString());
                Params.Add("DiagnoseWithClassicalBias", App.Settings.DiagnoseWithClassicalBias.ToString());

                string Data = Utility.DistortText(Utility.DictionaryToString(Params, "‡", "†"));
                using (System.IO.Stream File = ContentResolver.OpenOutputStream(Path))
                {
                    Utility.SaveDataFile(File, Data);
                    File.Close();
                }

                // The saved file becomes the current one, so a later Save writes to it without
                // asking again.
                App.CurrentDiagnosisFile = Path;
                RefreshActionBar();

                ChangesMade = false;
                Utility.Notify(this, ActionBarSubtitle.Text + " Saved!", false);

                if (OnCompleted != null) OnCompleted(this, true);
            }
            catch
            {
                App.ShowPrompt(this, "Save Error!", "An unexpected error occurred while attempting to save to the specified file. Nothing was saved.", false, "OK", "", "", delegate (Dialog Alert, App.DialogResponses Response)
                {
                    Alert.Dismiss();
                });
            }
        }

        #endregion

    }
}
