/*
 * Shows every disease symptom as a row of tappable tabs above an animated flipper that holds one
 * page per symptom, and keeps them in step through SelectedTab. Tabs are built from
 * App.AllSymptoms in enumeration order, so a tab's position, its TabNames index and its flipper
 * position all name the same symptom. Tab taps, popup picks and adapter callbacks go through
 * ShowSymptom, which moves the highlight and then the flipper. The adapter can also open a disease
 * through ShowDisease. Every touch feeds a gesture detector whose swipes flip either a tapped
 * page's images or the whole page, and SelectedTab survives recreation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace BelroDex
{
    [Activity(Label = "Disease Symptoms", Theme = "@style/DefaultAppTheme")]
    public class Screen_Symptoms : Activity, PopupMenu.IOnMenuItemClickListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Utility.CurrentActivity = this;

            SetContentView(Resource.Layout.Screen_Symptom);

            this.ActionBar.Hide();

            // Retrieve prvious selections
            if (bundle != null)
            {
                // This must run before the tab loop, which uses SelectedTab to choose
                // SelectedSymptom and the highlighted tab.
                this.SelectedTab = bundle.GetInt("SelectedTab", 0);
            }

            TabScroller = FindViewById<HorizontalScrollView>(Resource.Id.tab_scroll);
            SymptomFlipper = FindViewById<AdapterViewFlipper>(Resource.Id.symptoms_flipper);

            this.WindowManager.DefaultDisplay.GetSize(WindowSize);

            // Large screens get a shorter header, a logo at 80% of LOGO_WIDTH and a fixed options
            // icon width.
            if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                FindViewById<LinearLayout>(Resource.Id.header).LayoutParameters.Height = App.ACTIONBAR_OTHER;

            var HomeButton = FindViewById<ImageView>(Resource.Id.topbar_logo);
            if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                HomeButton.LayoutParameters.Width = (int)(App.LOGO_WIDTH * 0.8);
            // The logo acts as back navigation through OnBackPressed, which also clears
            // Utility.CurrentActivity.
            HomeButton.Click += (object c, EventArgs e) => { OnBackPressed(); };


            ImageView OptionsButton = FindViewById<ImageView>(Resource.Id.options_menu);
            if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                OptionsButton.LayoutParameters.Width = App.ICON_WIDTH;
            OptionsButton.Click += (object c, EventArgs e) =>
            {
                // This opens the symptom list; ShowPopupMenu adds one item per symptom.
                ShowPopupMenu(OptionsButton, Resource.Menu.Screen_AllSymptoms);
            };

            // Setup all the short cut tabs for each symptom
            gestureListener = new GestureListener();
            // The minor and full left swipe events go to the same handler.
            gestureListener.MinorLeftEvent += MinorSwipeGestureLeft;
            gestureListener.LeftEvent += SwipeGestureLeft;
            gestureListener.RightEvent += SwipeGestureRight;
            gestureListener.SingleTapEvent += SingleTap;
            gestureListener.DoubleTapEvent += DoubleTap;
            // The detector receives events from DispatchTouchEvent, so gestures over any child
            // view are seen.
            gestureDetector = new GestureDetector(this, gestureListener);

            // The lookup key is the upper-cased tab label taken from the clicked TextView. The
            // symptom name in its original case comes from the highlight view's Tag, matching what
            // TabNames holds.
            EventHandler ChangeSymptom = (object sender, EventArgs e) =>
            {
                var SymptomName = this.Tabs[((TextView)sender).Text].Item2.Tag.ToString();
                this.ShowSymptom(SymptomName);
            };

            LinearLayout Tabs = FindViewById<LinearLayout>(Resource.Id.tabs);

            int TAB_WIDTH_MIN = App.TABWIDTH_MIN;
            // The tab width floor scales with text size. The factor string is parsed with the
            // invariant culture so "1.2" reads the same in every locale. For example, a base of
            // 100 with "1.2" gives a floor of 120. TextSize 0 leaves the base value.
            if (App.Settings.TextSize > 0)
                TAB_WIDTH_MIN = (int)(TAB_WIDTH_MIN * float.Parse(Utility.Choose(App.Settings.TextSize, new System.Collections.Generic.List<string> { "1.0", "1.2", "1.3", "1.4" }, "1.0"), System.Globalization.CultureInfo.InvariantCulture));

            var TabMaxWidth = Utility.ToPixels(1000);
            this.Tabs = new System.Collections.Generic.Dictionary<string, Tuple<TextView, LinearLayout>>();
            this.TabNames = new System.Collections.Generic.List<string>();
            // Starting at -1 and incrementing first gives each symptom its 0-based position,
            // matching its TabNames index.
            int i = -1;
            foreach (Symptom ThisSymptom in App.AllSymptoms.Values)
            {
                var TabView = LayoutInflater.Inflate(Resource.Layout.Tab, Tabs, false);
                TabView.Tag = ThisSymptom.Name;
                i++;
                if (i == SelectedTab)
                {
                    SelectedSymptom = ThisSymptom.Name;
                }

                var TabTextView = TabView.FindViewById<TextView>(Resource.Id.tab_title);
                TabTextView.SetMaxWidth(TabMaxWidth);

                // The minimum is only ever raised, never lowered.
                if (TabTextView.MinimumWidth < TAB_WIDTH_MIN)
                    TabTextView.SetMinWidth(TAB_WIDTH_MIN);

                TabTextView.Text = ThisSymptom.Name.ToUpper();
                Utility.SetTextAppearance(TabTextView, ThisSymptom.Name == SelectedSymptom ? Resource.Style.TextAppearance_Tabs_Highlight : Resource.Style.TextAppearance_Tabs);
                TabTextView.Tag = ThisSymptom.Name == SelectedSymptom ? "" + App.ColorTypes.HighlightB : "" + App.ColorTypes.NormalB;
                TabTextView.Click += ChangeSymptom;

                var TabHighlight = TabView.FindViewById<LinearLayout>(Resource.Id.tab_highlight);

                TabHighlight.SetBackgroundColor(ThisSymptom.Name == SelectedSymptom ? this.TabHighlightColor : this.TabNormalColor);
                TabHighlight.Tag = ThisSymptom.Name;

                Tabs.AddView(TabView);

                // Add throws on a duplicate key, so symptom names must stay distinct after
                // upper-casing.
                this.Tabs.Add(TabTextView.Text, new Tuple<TextView, LinearLayout>(TabTextView, TabHighlight));

                this.TabNames.Add(ThisSymptom.Name);

            }

            // The adapter receives the symptom keys in dictionary order, the same order the tabs
            // use. Its callbacks report an image tap, request a symptom change, and request a
            // disease view. An image tap sets ImageTapped for 500 ms, during which swipes and
            // double taps act on the image.
            var Adapter = new SymptomFlipperAdapter(this, App.AllSymptoms.Keys.ToList(),
                                        false,
                                        true,
                                        () => {
                                            ImageTapped = true;
                                            new Handler().PostDelayed(() => { ImageTapped = false; }, 500);
                                        },
                                        (string SymptomName, bool FlipToSymptom) =>
                                        {
                                            this.ShowSymptom(SymptomName, FlipToSymptom);
                                        },
                                        (string DiseaseName) =>
                                        {
                                            this.ShowDisease(DiseaseName);
                                        },
                                        "",
                                        App.Settings.DescriptionViewExpanded,
                                        App.Settings.AttributesViewExpanded,
                                        App.Settings.AppliesToViewExpanded);

            SymptomFlipper.Adapter = Adapter;
            // Selecting the restored index keeps the shown page consistent with the highlighted
            // tab.
            SymptomFlipper.SetSelection(SelectedTab);

            // This runs after the tabs are added so they receive the text appearance too.
            App.UpdateTextAppearance(FindViewById<RelativeLayout>(Resource.Id.main));
        }


        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutInt("SelectedTab", this.SelectedTab);
            base.OnSaveInstanceState(outState);
        }


        private Color TabHighlightColor = Color.White, TabHighlightColor2 = Color.ParseColor("#F0F0F0"), TabNormalColor = Color.ParseColor("#217346");
        private string SelectedSymptom = "";
        private Point WindowSize = new Point();

        protected override void OnResume()
        {
            base.OnResume();

            Utility.CurrentActivity = this;

            // Remap the break point
            var ParentView = FindViewById<LinearLayout>(Resource.Id.symptoms_flipper_container);
            // Zero measure specs (unspecified mode) yield the container's wanted height, whatever
            // the current layout is.
            ParentView.Measure(0, 0);

            // Swipes flip pages only when the last touch is at or below this Y: the container
            // height plus ToPixels(14), remeasured on each resume.
            FLIPPER_TOUCH_LIMIT = ParentView.MeasuredHeight + Utility.ToPixels(14);

            // Any exception from resizing a dialog is discarded, so resuming continues either way.
            try
            {
                App.ResizeCurrentDialog();
            }
            catch { }
        }

        GestureDetector gestureDetector;
        private GestureListener gestureListener;
        HorizontalScrollView TabScroller;
        AdapterViewFlipper SymptomFlipper;
        Dictionary<string, Tuple<TextView, LinearLayout>> Tabs;
        List<string> TabNames;
        /// <summary>
        /// The shared position of the selected symptom in TabNames, in the tab strip and in the
        /// flipper.
        /// </summary>
        int SelectedTab = 0;
        /// <summary>
        /// Overwritten on every dispatched event; gesture handlers read the latest event of their
        /// gesture.
        /// </summary>
        PointF LastTouchPoint = null;
        bool ImageTapped = false;
        /// <summary>
        /// This stays 0 until OnResume computes it.
        /// </summary>
        float FLIPPER_TOUCH_LIMIT = 0;

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // The point is stored before the detector fires callbacks, and the event is still
            // dispatched normally to the views.
            LastTouchPoint = new PointF(ev.GetX(), ev.GetY());
            this.gestureDetector.OnTouchEvent(ev);
            return base.DispatchTouchEvent(ev);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // This runs only for touches no view consumed; such a touch cancels a pending image
            // tap.
            ImageTapped = false;
            return base.OnTouchEvent(e);
        }

        private void ShowDisease(string DiseaseName)
        {
            App.ShowDisease(this, DiseaseName);
        }


        private void ShowSymptom(string SymptomName, bool FlipToSymptom = true)
        {

            // Requests made while the flip flag is set are ignored entirely, including the
            // highlight change.
            if (App.FlipAnimationInProgress)
                return;

            int FromIndex = SelectedTab;
            // The position in TabNames, or -1 if the name is not found.
            int ToIndex = Utility.IndexOf(SymptomName, TabNames, -1);

            SelectedSymptom = SymptomName;

            // The highlight and SelectedTab change first; FromIndex keeps the old position for
            // choosing the flip.
            if (ToIndex != SelectedTab)
                this.ChangeTabSelectionState(ToIndex);

            if (FlipToSymptom == true)
            {
                // The flag surrounds synchronous calls, so any nested ShowSymptom triggered during
                // these flips returns early.
                App.FlipAnimationInProgress = true;

                // A step of exactly one animates a single slide (5 to 6 calls FlipToNext once).
                // Larger jumps, such as 1 to 7, call SetSelection and switch without sliding.
                if (ToIndex > FromIndex && (ToIndex - FromIndex <= 1))
                {
                    for (int i = 1; i <= (ToIndex - FromIndex); i++)
                        this.FlipToNext(SymptomFlipper);
                }
                else if (ToIndex < FromIndex && (FromIndex - ToIndex <= 1))
                {
                    for (int i = 1; i <= (FromIndex - ToIndex); i++)
                        this.FlipToPrevious(SymptomFlipper);
                }
                else
                    SymptomFlipper.SetSelection(ToIndex);

                App.FlipAnimationInProgress = false;

            }
        }

        private void ChangeTabSelectionState(int NewSelectedTab)
        {
            // Both names are looked up before the equality check, so both indexes must lie within
            // TabNames.
            var PreviousName = TabNames[SelectedTab].ToUpper();
            var CurrentName = TabNames[NewSelectedTab].ToUpper();

            if (NewSelectedTab == SelectedTab) //  Even if all change, dont proceed with animations
                return;

            Utility.SetTextAppearance(this.Tabs[PreviousName].Item1, Resource.Style.TextAppearance_Tabs);
            this.Tabs[PreviousName].Item2.SetBackgroundColor(this.TabNormalColor);

            // SelectedTab changes here, after the previous tab is reset and before the new one is
            // highlighted.
            SelectedTab = NewSelectedTab;

            Utility.SetTextAppearance(this.Tabs[CurrentName].Item1, Resource.Style.TextAppearance_Tabs_Highlight);
            this.Tabs[CurrentName].Item2.SetBackgroundColor(this.TabHighlightColor);


            // The scroll is posted 100 ms later and runs on the UI thread using the tab's position
            // at that moment.
            new Handler().PostDelayed(() =>
            {
                this.RunOnUiThread(() =>
                {
                    var Parent = (View)this.Tabs[CurrentName].Item1.Parent;

                    var LeftX = Parent.Left;
                    var RightX = Parent.Right;
                    var Width = TabScroller.Width;


                    // This centres the tab's parent layout in the scroller. For example, Left 200,
                    // Right 320 and Width 480 give (200+320-480)/2 = 20, so the scroller shows 20
                    // to 500, and the tab's centre at 260 sits at the view's middle.
                    TabScroller.SmoothScrollTo((LeftX + RightX - Width) / 2, 0);
                });
            }, 100);

        }


        public override void OnBackPressed()
        {
            // The field is reset only when it still points at this activity.
            if (Utility.CurrentActivity == this)
                Utility.CurrentActivity = null;

            this.Finish();
            base.OnBackPressed();
        }


        public void ShowPopupMenu(View Owner, int MenuResourceID, object Tag = null)
        {
            PopupMenu popup = new PopupMenu(this, Owner);
            popup.SetOnMenuItemClickListener(this);
            popup.MenuInflater.Inflate(MenuResourceID, popup.Menu);

            // For the symptom menu, the image options are made checkable and reflect the current
            // settings. ImageSize 0 shows Normal, 1 Large, and anything else Small; the
            // description and attribute items are hidden.
            if (MenuResourceID == Resource.Menu.Screen_Symptoms)
            {
                popup.Menu.FindItem(Resource.Id.ToggleSlideShow).SetCheckable(true).SetChecked(App.Settings.AnimatePhotos);
                popup.Menu.FindItem(Resource.Id.ToggleImageCaption).SetCheckable(true).SetChecked(App.Settings.ShowImageCaption);
                popup.Menu.FindItem(Resource.Id.ChangeImageSize).SetTitle("Change Size (" + (App.Settings.ImageSize == 0 ? "Normal" : (App.Settings.ImageSize == 1 ? "Large" : "Small")) + ")");
                popup.Menu.FindItem(Resource.Id.hideDescription).SetVisible(false);
                popup.Menu.FindItem(Resource.Id.hideAttributes).SetVisible(false);
            }
            else if (MenuResourceID == Resource.Menu.Screen_AllSymptoms)
            {
                // Items get IDs 0 to Count-1 in key order; the click handler maps an ID back with
                // Keys.ToList()[ItemId].
                var mi = -1;
                foreach (string Symptom in App.AllSymptoms.Keys)
                {
                    mi++;
                    popup.Menu.Add(0, mi, 0, Symptom);
                }
            }

            popup.Show();
        }

        private void FlipToPrevious(AdapterViewFlipper Flipper)
        {
            Flipper.SetInAnimation(this, Resource.Animation.slide_in_left);
            Flipper.SetOutAnimation(this, Resource.Animation.slide_out_left);
            Flipper.ShowPrevious();
        }

        private void FlipToNext(AdapterViewFlipper Flipper)
        {
            Flipper.SetInAnimation(this, Resource.Animation.slide_in_right);
            Flipper.SetOutAnimation(this, Resource.Animation.slide_out_right);
            Flipper.ShowNext();
        }

        private void MinorSwipeGestureLeft()
        {
            // During the 500 ms after an image tap, the swipe moves between images on the page
            // instead of flipping pages.
            if (ImageTapped == true)
            {
                ImageTapped = false; // In case multiple touches using different fingers
                ((SymptomFlipperAdapter)SymptomFlipper.Adapter).FlipToPreviousImage();
                return;
            }


            // Touches above the limit, such as on the tab strip, do not flip pages.
            if (this.LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
            {
                this.FlipToPrevious(SymptomFlipper);
                // The logged index is SelectedTab minus one; SelectedTab itself is not changed by
                // this flip.
                App.Events.Log(App.ApplicationLogging.EventTypes.SymptomSwiped, (this.SelectedTab - 1).ToString());
            }
        }

        private void SwipeGestureLeft()
        {
            this.MinorSwipeGestureLeft();
        }

        private void SwipeGestureRight()
        {
            if (ImageTapped == true)
            {
                ImageTapped = false; // In case multiple touches using different fingers
                ((SymptomFlipperAdapter)SymptomFlipper.Adapter).FlipToNextImage();
                return;
            }

            if (this.LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
            {
                this.FlipToNext(SymptomFlipper);
                // This logs the next index derived from SelectedTab.
                App.Events.Log(App.ApplicationLogging.EventTypes.SymptomSwiped, (this.SelectedTab + 1).ToString());
            }

        }

        private void SingleTap()
        {
        }

        private void DoubleTap()
        {
            // A double tap opens the full-screen image only right after an image tap.
            if (ImageTapped == true)
                ((SymptomFlipperAdapter)SymptomFlipper.Adapter).ShowFullscreenImage();
        }

        bool PopupMenu.IOnMenuItemClickListener.OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {

                case Resource.Id.ToggleSlideShow:
                    ((SymptomFlipperAdapter)SymptomFlipper.Adapter).ToggleAutoScroll();
                    return true;

                case Resource.Id.ToggleImageCaption:
                    ((SymptomFlipperAdapter)SymptomFlipper.Adapter).ToggleImageCaption();
                    return true;

                case Resource.Id.ChangeImageSize:
                    ((SymptomFlipperAdapter)SymptomFlipper.Adapter).ToogleImageSize();
                    return true;
                default:
                    // Only IDs in 0 to Count-1 are treated as symptom picks; others go to
                    // base.OnOptionsItemSelected.
                    if ((item.ItemId >= 0) && (item.ItemId < App.AllSymptoms.Count))
                    {
                        // The key is passed to ShowSymptom as a name, so it must equal the Name
                        // used to build TabNames.
                        this.ShowSymptom(App.AllSymptoms.Keys.ToList()[item.ItemId]);
                        App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseList, item.ItemId.ToString());
                        return true;
                    }
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
