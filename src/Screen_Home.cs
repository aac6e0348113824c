/*
 * Drives the main screen: a row of disease tabs, a flipper that shows one disease page at a time,
 * and a slide-in disease list with search, sorting and category filters. OnCreate finds the views,
 * wires the gesture callbacks and filter check boxes, builds one tab per key of App.AllDiseases
 * and hands the matching values to DiseaseFlipperAdapter, so a tab's position and its flipper page
 * share one index, held in SelectedTab. Tab taps, list and search picks, symptom links and back
 * presses all go through ShowDisease, which updates App.SelectedDisease, the header, the tab
 * highlight and the flipper. DispatchTouchEvent records each touch before the GestureDetector
 * turns it into swipe and tap callbacks that open or close the list or flip pages and images.
 * Popup menu choices arrive in OnMenuItemClick, which also starts the two in-app purchase flows
 * that write their results to settings and local stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;

namespace BelroDex
{
    [Activity(Label = "Poultry Disease Center", Theme = "@style/DefaultAppTheme")]
    public class Screen_Home : Activity, PopupMenu.IOnMenuItemClickListener
    {        
        /// <summary>
        /// Receives every touch event from DispatchTouchEvent and reports swipes and taps through
        /// gestureListener's events.
        /// </summary>
        GestureDetector gestureDetector;
        GestureListener gestureListener;
        ImageView AppIcon, OptionsButton, DiagnosisOptionsButton, DiseaseOptionsButton, DiseaseFilterCloseButton, ConsultButton;
        LinearLayout DiseaseList;
        ImageView OpenDiseaseListButton;
        ListView DiseaseListView;        
        LinearLayout DiseaseFilters;
        TextView DiseaseFilterAlert;
        AutoCompleteTextView DiseaseSearch;
        HorizontalScrollView TabScroller;
        TextView DiseaseHeaderName, DiseaseHeaderOtherNames;        
        AdapterViewFlipper DiseaseFlipper;
        /// <summary>
        /// The order matters: an index into this list is cast to Disease.Categories in OnCreate and
        /// DiseaseFilter_CheckedChanged, and each check box label is mapped back to its index by
        /// text. The list, the enum and FilterIds must therefore stay in the same order.
        /// </summary>
        List<string> DiseaseCategories = new List<string> { "Viral", "Bacterial", "Fungal", "Internal Parasites", "External Parasites", "Condition", "Deficiency", "Disease Complex" };
        /// <summary>
        /// Keyed by the upper-cased tab title. Item1 is the title TextView and Item2 is the
        /// highlight strip, whose Tag holds the disease key in its original case.
        /// </summary>
        Dictionary<string, Tuple<TextView, LinearLayout>> Tabs;
        /// <summary>
        /// Keys of App.AllDiseases in enumeration order. A name's index here is also its page
        /// position in DiseaseFlipper.
        /// </summary>
        List<string> TabNames;
        Color TabHighlightColor = Color.White, TabHighlightColor2 = Color.ParseColor("#F0F0F0"), TabNormalColor = Color.ParseColor("#217346");        
        int SelectedTab, ActionBarHeight;
        /// <summary>
        /// ConfirmCloseDiseaseList is set by a single tap, cleared by touches on the list or its
        /// options button, and acted on in OnTouchEvent.
        /// </summary>
        bool DiseaseListAnimationInProgress, ConfirmCloseDiseaseList;
        Point WindowSize = new Point();
        /// <summary>
        /// Coordinates of the latest touch. The swipe handlers compare its Y with
        /// FLIPPER_TOUCH_LIMIT before flipping disease pages.
        /// </summary>
        PointF LastTouchPoint;
        /// <summary>
        /// True for 500 ms after ImageTouchGesture fires. While it is set, swipes and double taps
        /// act on images instead of disease pages.
        /// </summary>
        bool ImageTapped;
        /// <summary>
        /// Set in OnResume to the image bar's measured height plus Utility.ToPixels(14). For
        /// example, a bar of 200 and a conversion of 42 give 242, so a swipe whose last touch Y is
        /// 100 does not flip disease pages.
        /// </summary>
        float FLIPPER_TOUCH_LIMIT;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Makes this instance reachable through the shared Utility and App references.
            // OnResume sets Utility.CurrentActivity again whenever the screen returns.
            Utility.CurrentActivity = this;
            App.Home = this;

            SetContentView(Resource.Layout.Screen_Home);

            // The layout supplies its own bar with the icon and option buttons, so the platform
            // action bar is hidden.
            this.ActionBar.Hide();

            #region Views
            AppIcon = FindViewById<ImageView>(Resource.Id.ImageViewHome_ActionBarIcon);
            OptionsButton = FindViewById<ImageView>(Resource.Id.ImageViewHome_ActionBarOptions);
            DiagnosisOptionsButton = FindViewById<ImageView>(Resource.Id.ImageViewHome_ActionBarDiseaseOptions);
            DiseaseOptionsButton = FindViewById<ImageView>(Resource.Id.ImageViewHome_DiseaseListOptions);
            DiseaseFilterCloseButton = FindViewById<ImageView>(Resource.Id.ImageViewHome_CloseDiseaseFilters);
            ConsultButton = FindViewById<ImageView>(Resource.Id.ImageViewHome_ConsultExpertButton);
            OpenDiseaseListButton = FindViewById<ImageView>(Resource.Id.ImageViewHome_OpenDiseaseList);
            DiseaseList = FindViewById<LinearLayout>(Resource.Id.LinearLayoutHome_DiseaseList);
            DiseaseListView = FindViewById<ListView>(Resource.Id.ListViewHome_DiseaseList);
            DiseaseFilters = FindViewById<LinearLayout>(Resource.Id.LinearLayoutHome_DiseaseFilters);
            DiseaseFilterAlert = FindViewById<TextView>(Resource.Id.TextViewHome_FilterAlert);
            DiseaseSearch = FindViewById<AutoCompleteTextView>(Resource.Id.AutoCompleteTextViewHome_Search);
            TabScroller = FindViewById<HorizontalScrollView>(Resource.Id.HorizontalScrollViewHome_Tabs);
            DiseaseHeaderName = FindViewById<TextView>(Resource.Id.TextViewHome_DiseaseHeaderName);
            DiseaseHeaderOtherNames = FindViewById<TextView>(Resource.Id.TextViewHome_DiseaseHeaderOtherNames);
            DiseaseFlipper = FindViewById<AdapterViewFlipper>(Resource.Id.AdapterViewFlipperHome_Diseases);
            #endregion

            #region Handlers
            AppIcon.Click += AppIcon_Click;
            OptionsButton.Click += OptionsButton_Click;
            DiagnosisOptionsButton.Click += DiagnosisOptionsButton_Click;
            DiseaseOptionsButton.Click += DiseaseOptionsButton_Click;
            DiseaseFilterCloseButton.Click += DiseaseFilterCloseButton_Click;
            ConsultButton.Click += ConsultButton_Click;
            OpenDiseaseListButton.Click += OpenDiseaseListButton_Click;
            DiseaseList.Touch += DiseaseList_Touch;
            DiseaseListView.ItemClick += DiseaseListView_ItemClick;
            DiseaseSearch.ItemClick += DiseaseSearch_ItemClick;

            // The filter boxes in the order of DiseaseCategories (= Disease.Categories)
            int[] FilterIds = { Resource.Id.CheckBoxHome_ViralFilter, Resource.Id.CheckBoxHome_BacterialFilter, Resource.Id.CheckBoxHome_FungalFilter, Resource.Id.CheckBoxHome_InternalParasiteFilter,
                Resource.Id.CheckBoxHome_ExternalParasiteFilter, Resource.Id.CheckBoxHome_ConditionFilter, Resource.Id.CheckBoxHome_DeficiencyFilter, Resource.Id.CheckBoxHome_ComplexFilter };
            // Each check box gets its label from DiseaseCategories and its checked state from the
            // saved filters. The handler is attached last, so setting the initial state does not
            // trigger a list refresh.
            for (int i = 0; i < FilterIds.Length; i++)
            {
                CheckBox Filter = FindViewById<CheckBox>(FilterIds[i]);
                Filter.Text = DiseaseCategories[i];
                Filter.Checked = App.Settings.DiseaseFilters.Contains((Disease.Categories)i);
                Filter.CheckedChange += DiseaseFilter_CheckedChanged;
            }

            // Minor left swipes go back a page or image, full left swipes open the list, and right
            // swipes close the list or go forward. Single taps arm closing the list, and double
            // taps open a fullscreen image.
            gestureListener = new GestureListener();
            gestureListener.MinorLeftEvent += MinorSwipeGestureLeft;
            gestureListener.LeftEvent += SwipeGestureLeft;
            gestureListener.RightEvent += SwipeGestureRight;
            gestureListener.SingleTapEvent += SingleTap;
            gestureListener.DoubleTapEvent += DoubleTap;
            gestureDetector = new GestureDetector(this, gestureListener);
            #endregion

            #region Tabs and disease pages
            TabNames = App.AllDiseases.Keys.ToList();
            // If App.SelectedDisease is not a key, IndexOf returns -1 and Math.Max clamps it to 0,
            // so the first tab is selected.
            SelectedTab = Math.Max(0, TabNames.IndexOf(App.SelectedDisease));
            Tabs = new Dictionary<string, Tuple<TextView, LinearLayout>>();
            LinearLayout TabHost = FindViewById<LinearLayout>(Resource.Id.LinearLayoutHome_TabHost);
            foreach (string Name in TabNames)
            {
                // Each tab is inflated with attachToRoot false and added by hand below. This keeps
                // a direct reference to its title and highlight views.
                View TabView = LayoutInflater.Inflate(Resource.Layout.Tab, TabHost, false);
                TextView TabTitle = TabView.FindViewById<TextView>(Resource.Id.tab_title);
                LinearLayout TabHighlight = TabView.FindViewById<LinearLayout>(Resource.Id.tab_highlight);
                bool IsSelected = Name == TabNames[SelectedTab];

                TabTitle.Text = Name.ToUpper();
                Utility.SetTextAppearance(TabTitle, IsSelected ? Resource.Style.TextFlat2Highlight : Resource.Style.TextFlat2);
                TabTitle.Click += DiseaseName_Click;
                TabHighlight.SetBackgroundColor(IsSelected ? TabHighlightColor : TabNormalColor);
                // The title shows the name upper-cased, so the Tag keeps the real key.
                // DiseaseName_Click passes that key to ShowDisease.
                TabHighlight.Tag = Name;

                TabHost.AddView(TabView);
                // The dictionary key is the upper-cased title, so disease names must remain
                // distinct after upper-casing or Add throws.
                Tabs.Add(TabTitle.Text, new Tuple<TextView, LinearLayout>(TabTitle, TabHighlight));
            }

            // The adapter receives the disease values in the same order as TabNames. Its callbacks
            // let pages report image touches and navigate to other diseases or symptoms. The saved
            // expanded state of each page section is passed in as well.
            DiseaseFlipper.Adapter = new DiseaseFlipperAdapter(this, App.AllDiseases.Values.ToList(), ImageTouchGesture, ShowDisease, ShowSymptoms,
                App.Settings.SummaryViewExpanded, App.Settings.DescriptionViewExpanded, App.Settings.SymptomViewExpanded,
                App.Settings.TreatmentViewExpanded, App.Settings.PreventionViewExpanded, App.Settings.SeeAlsoViewExpanded);
            // Places the flipper on the selected page without animation. ShowDisease with
            // FlipToDisease false then updates only the header and view stack, and Refresh fills
            // the list and search suggestions.
            DiseaseFlipper.SetSelection(SelectedTab);
            ShowDisease(TabNames[SelectedTab], false);
            Refresh();
            #endregion
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // SelectedTab and ActionBarHeight are written under these keys when the activity saves
            // its state.
            outState.PutInt("SelectedTab", SelectedTab);
            outState.PutInt("ActionBarHeight", ActionBarHeight);
            base.OnSaveInstanceState(outState);                                                
        }
        /// <summary>
        /// Both the app icon and the open-list button toggle the slide-in list, so either can also
        /// close it.
        /// </summary>
        private void AppIcon_Click(object c, EventArgs e) { ToggleDiseaseList(); }
        private void OpenDiseaseListButton_Click(object c, EventArgs e) { ToggleDiseaseList(); }
        private void OptionsButton_Click(object c, EventArgs e) { ShowPopupMenu(OptionsButton, Resource.Menu.MenuOptions); }
        private void DiagnosisOptionsButton_Click(object c, EventArgs e) { ShowPopupMenu(DiagnosisOptionsButton, Resource.Menu.MenuConsult); }

        /// <summary>
        /// On each resume, the if/else chain starts at most one prompt, in this order of priority:
        /// registration, free-trial suggestion, disease list hint, consult ad once its time has
        /// passed, then tips.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            
            Utility.CurrentActivity = this;
            // An exception anywhere in this block skips every remaining step, including the
            // FLIPPER_TOUCH_LIMIT calculation at the end.
            try
            {
                if (!App.Settings.IsRegistered)
                {
                    // Nothing is scheduled when a registration dialog is already current, so
                    // resuming again does not stack a second one.
                    if (App.CurrentDialogType != App.DialogTypes.Registration)
                        new Handler().PostDelayed(() => { App.ShowUserRegistration(this); }, 2000);
                }
                else if (int.Parse(Utility.ReadState(App.GetStore()[2])) == 0 && !App.HasSuggestedFreeTrial)
                    PerformFreeTrialSuggestion(2);
                else if (App.Settings.IsNewInstall && !App.HasShownDiseaseListHint)
                    PerformDiseaseListHint();  
                else if (!Utility.IsFutureDate(DateTime.Parse(App.Settings.NextConsultAdTime)))
                    new Handler().PostDelayed(() => { App.ShowConsultAd(this, (ViewGroup)DiseaseHeaderName.Parent); }, 2000);
                else if (App.Settings.ShowTips && !App.PoultryTipsShown)
                {
                    // ShowTips is checked again when the delay ends, because the user may turn
                    // tips off during the 6 seconds. PoultryTipsShown is set at once, so later
                    // resumes skip this branch.
                    new Handler().PostDelayed(() => { if (App.Settings.ShowTips) ShowPoultryTips(); }, 6000);                    
                    App.PoultryTipsShown = true;
                }
                
                App.ResizeCurrentDialog();
                                
                // A navigation request left in App.PendingScrollToDisease is carried out once and
                // then cleared.
                if (!string.IsNullOrEmpty(App.PendingScrollToDisease))
                {
                    ShowDisease(App.PendingScrollToDisease);
                    App.PendingScrollToDisease = "";
                }
                                    
                // Once home has resumed, the splash activity is finished and its reference
                // dropped.
                if (App.Splash != null)
                {
                    App.Splash.Finish();
                    App.Splash = null;
                }

                LinearLayout ImageBar = FindViewById<LinearLayout>(Resource.Id.LayoutDiseaseFlipperImageBar);
                // Measure(0, 0) passes unspecified measure specs, so MeasuredHeight is the bar's
                // natural height whatever its current layout.
                ImageBar.Measure(0, 0);                
                FLIPPER_TOUCH_LIMIT = ImageBar.MeasuredHeight + Utility.ToPixels(14);                
            }
            catch (Exception){}
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Passes activity results to the billing plugin so that pending PurchaseAsync calls in
            // BuyApp and BuyConsult can complete.
            InAppBillingImplementation.HandleActivityResult(requestCode, resultCode, data);
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {            
            // The point is recorded before the detector runs, so swipe callbacks fired during
            // OnTouchEvent see this event's coordinates. Returning the base result still delivers
            // the touch to child views.
            LastTouchPoint = new PointF(ev.GetX(), ev.GetY());            
            gestureDetector.OnTouchEvent(ev);            
            return base.DispatchTouchEvent(ev);            
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // The activity's OnTouchEvent runs only when no child view consumed the event, so an
            // image cannot have been the target.
            ImageTapped = false;
            // A single tap that reaches the activity itself closes the list, unless a touch on the
            // list cleared the flag first.
            if (ConfirmCloseDiseaseList)
            {                
                CloseDiseaseList();            
                ConfirmCloseDiseaseList = false;
            }
            return base.OnTouchEvent(e);
        }

        public override void OnBackPressed()
        {

            // Back presses unwind one layer at a time: filter panel, then disease list, then
            // disease history, and finally FinishAffinity closes the activities in the task.
            if (DiseaseList.IsShown && DiseaseFilters.IsShown)
                DiseaseFilterCloseButton.PerformClick();
            else if (DiseaseList.IsShown)
                ToggleDiseaseList();            
            else if (App.DiseaseViewStack.Count > 0)
                ShowPreviousDisease();
            else
                FinishAffinity();
        }

        /// <summary>
        /// A new menu is inflated on every call, so checked states and visibility always reflect
        /// the current settings. Tag is not used in this method.
        /// </summary>
        public void ShowPopupMenu(View Owner, int MenuResourceID, object Tag = null)
        {            
            PopupMenu popupMenu = new PopupMenu(this, Owner);
            popupMenu.SetOnMenuItemClickListener(this);
            popupMenu.MenuInflater.Inflate(MenuResourceID, popupMenu.Menu);
            
            if (MenuResourceID == Resource.Menu.MenuOptions)
            {
                popupMenu.Menu.FindItem(Resource.Id.MenuOptionsEnableTips).SetCheckable(true).SetChecked(App.Settings.ShowTips);
                // The buy option is hidden once the app is unlocked.
                popupMenu.Menu.FindItem(Resource.Id.MenuOptionsBuyThisApp).SetVisible(!App.Settings.UnlockedStatus);
            }

            else if (MenuResourceID == Resource.Menu.MenuDiseaseOptions)
            {
                popupMenu.Menu.FindItem(Resource.Id.MenuDiseaseOptionsSortAlpha).SetCheckable(true).SetChecked(App.Settings.DiseaseSorting == Diseases<Disease>.Sorting.Alphabetical);
                popupMenu.Menu.FindItem(Resource.Id.MenuDiseaseOptionsSortCategory).SetCheckable(true).SetChecked(App.Settings.DiseaseSorting == Diseases<Disease>.Sorting.Categorical);
            }

            else if (MenuResourceID == Resource.Menu.MenuDiseaseFlipperOptions)
            {
                popupMenu.Menu.FindItem(Resource.Id.MenuDiseaseFlipperOptionsAutoScroll).SetCheckable(true).SetChecked(App.Settings.AnimatePhotos);                
                popupMenu.Menu.FindItem(Resource.Id.MenuDiseaseFlipperOptionsImageCaption).SetCheckable(true).SetChecked(App.Settings.ShowImageCaption);
                // ImageSize 0 shows as Normal, 1 as Large, and any other value as Small.
                popupMenu.Menu.FindItem(Resource.Id.MenuDiseaseFlipperOptionsSizeToggle).SetTitle("Change Size (" + (App.Settings.ImageSize == 0 ? "Normal" : App.Settings.ImageSize == 1 ? "Large" : "Small") + ")");
                // Shown only when the current disease has symptom photos. It is disabled while
                // they are shown and make up all displayed photos. For example, 3 displayed and 3
                // symptom photos disables it, while 5 displayed disables nothing, so at least one
                // photo group always stays visible.
                popupMenu.Menu.FindItem(Resource.Id.MenuDiseaseFlipperOptionsSymptomImageToggle).SetCheckable(true).SetChecked(App.Settings.ShowSymptomImages).SetVisible(App.Settings.CurrentSymptomPhotoCount > 0).SetEnabled(!(App.Settings.ShowSymptomImages && App.Settings.CurrentDisplayedPhotoCount <= App.Settings.CurrentSymptomPhotoCount));                
                popupMenu.Menu.FindItem(Resource.Id.MenuDiseaseFlipperOptionsPostmortemImageToggle).SetCheckable(true).SetChecked(App.Settings.ShowPostmortemImages).SetVisible(App.Settings.CurrentPostmortemPhotoCount > 0).SetEnabled(!(App.Settings.ShowPostmortemImages && App.Settings.CurrentDisplayedPhotoCount <= App.Settings.CurrentPostmortemPhotoCount));
            }
               
            popupMenu.Show();
        }

        bool PopupMenu.IOnMenuItemClickListener.OnMenuItemClick(IMenuItem item)
        {
            // Each handled item returns true to consume the click.
            switch (item.ItemId)
            {                
                case Resource.Id.MenuConsultPostHelpRequest:
                    StartActivity(new Intent(this, typeof(Screen_Consult)));
                    App.Events.Log(App.ApplicationLogging.EventTypes.ConsultActivityOpened);
                    return true;

                case Resource.Id.MenuDiagnosis:
                    App.ShowFeature(this, App.AppFeatures.Diagnosis);
                    return true;

                case Resource.Id.MenuSearch:
                    App.ShowFeature(this, App.AppFeatures.Search);
                    return true;

                case Resource.Id.MenuSymptomsList:
                    App.ShowFeature(this, App.AppFeatures.AllSymptoms);
                    return true;

                case Resource.Id.MenuBiosecurity:
                    App.ShowFeature(this, App.AppFeatures.Biosecurity);
                    return true;

                // Disease Flipper Options
                case Resource.Id.MenuDiseaseFlipperOptionsAutoScroll:
                    ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).ToggleAutoScroll();
                    return true;

                case Resource.Id.MenuDiseaseFlipperOptionsImageCaption:
                    ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).ToggleImageCaption();
                    return true;

                case Resource.Id.MenuDiseaseFlipperOptionsSizeToggle:
                    ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).ToogleImageSize();
                    return true;

                case Resource.Id.MenuDiseaseFlipperOptionsSymptomImageToggle:
                    // The setting is flipped before ReloadImages so the adapter reloads using the
                    // new choice.
                    App.Settings.ShowSymptomImages = !App.Settings.ShowSymptomImages;
                    ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).ReloadImages();
                    return true;

                case Resource.Id.MenuDiseaseFlipperOptionsPostmortemImageToggle:
                    App.Settings.ShowPostmortemImages = !App.Settings.ShowPostmortemImages;
                    ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).ReloadImages();
                    return true;
                                
                // Disease List Options
                case Resource.Id.MenuDiseaseOptionsSortAlpha:
                    // Both sort options store the choice first, because RefreshDiseaseList reads
                    // App.Settings.DiseaseSorting to build its sections.
                    App.Settings.DiseaseSorting = Diseases<Disease>.Sorting.Alphabetical;
                    RefreshDiseaseList();
                    App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseListSorted);
                    return true;
                case Resource.Id.MenuDiseaseOptionsSortCategory:
                    App.Settings.DiseaseSorting = Diseases<Disease>.Sorting.Categorical;
                    RefreshDiseaseList();
                    App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseListSorted);
                    return true;
                case Resource.Id.MenuDiseaseOptionsFilter:
                    // Shows the filter panel. The close button or a back press hides it again.
                    DiseaseFilters.Visibility = ViewStates.Visible;
                    App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseOptionsOpened);
                    return true;
                case Resource.Id.MenuDiseaseOptionsStatistics:
                    App.ShowPrompt(this, "Disease Statistics", App.DiseaseStatistics, true);
                    App.Events.Log(App.ApplicationLogging.EventTypes.DatabaseStatisticsViewed);
                    return true;

                // Options
                case Resource.Id.MenuOptionsBuyThisApp:
                    BuyApp(this);
                    return true;
                case Resource.Id.MenuOptionsNotifications:
                    App.ShowNotificationHistory(this);
                    return true;
                case Resource.Id.MenuOptionsSettings:
                    StartActivity(new Intent(this, typeof(Screen_Settings)));
                    App.Events.Log(App.ApplicationLogging.EventTypes.SettingsOpened);
                    return true;
                case Resource.Id.MenuOptionsContactUs:
                    App.ShowContactUs(this);
                    return true;

                case Resource.Id.MenuTermsOfUse:
                    App.ShowTermsOfUse(this);
                    return true;

                case Resource.Id.MenuOptionsReportAProblem:
                    Utility.ComposeEmail(this, new List<string> { App.CompanyEmail }, "Bug Report (" + App.Settings.AppID + ")", "Report a Problem...", "Error composing email!");
                    App.Events.Log(App.ApplicationLogging.EventTypes.ReportProblemOpened);
                    return true;

                case Resource.Id.MenuOptionsEnableTips:
                    // Turning tips on shows them immediately. Turning them off only stores the
                    // setting.
                    App.Settings.ShowTips = !App.Settings.ShowTips;
                    if (App.Settings.ShowTips)
                        ShowPoultryTips();                    
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);                    
            }            
        }

        /// <summary>
        /// Rebinds the flipper pages, search suggestions and disease list, then reapplies text
        /// appearance from the root layout. An exception stops the remaining steps without being
        /// reported.
        /// </summary>
        public void Refresh()
        {
            try
            {
                ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).NotifyDataSetChanged();
                RefreshDiseaseNames();                          
                RefreshDiseaseList();
                App.UpdateTextAppearance(FindViewById<RelativeLayout>(Resource.Id.RootLayout));            
            }
            catch { }
        }
        
        /// <summary>
        /// Connects to billing, buys the consultation product with a random payload, and on success
        /// saves the consultation with purchase details and queues its upload. The connection is
        /// closed in finally, and the outcome is logged as a bit on every path that reaches the
        /// end.
        /// </summary>
        internal async Task<bool> BuyConsult(Activity Parent, Consult Consultation)
        {
            bool PurchaseResult = false;
            string ProductID = "pdca_global_consultation";

            try
            {                                                
                if (!await CrossInAppBilling.Current.ConnectAsync())
                {
                    App.ShowPrompt(Parent, "Connection Error!", "Please, check that you have a valid internet connection and try again.", false);
                }
                else
                {
                    // The 10-character random key is sent as the purchase payload. It also starts
                    // both the parcel and the consultation's PostIntent.
                    string PayToken = Utility.CreateRandomKey(10);
                    InAppBillingPurchase Purchase = await CrossInAppBilling.Current.PurchaseAsync(ProductID, Plugin.InAppBilling.Abstractions.ItemType.InAppPurchase, PayToken);
                    if (Purchase == null)                
                        App.ShowPrompt(Parent, "Post Help Request", "Your purchase could not be completed. You may wait a few minutes and then try again.", false);                                
                    else
                    {                    
                        Utility.Notify(Parent, "Purchase Successful. Posting Help Request...", false);
                        // Saving runs as a started Task on a pool thread, keeping file writes off
                        // the UI thread. Awaiting it ensures the captured PurchaseResult is set
                        // before the method returns.
                        Task SaveConsultJob = new Task(() =>
                        {
                            try
                            {                            
                                DateTime LogTime = DateTime.Now;
                                // The parcel is five fields joined by "!": payload, purchase id,
                                // purchase token, purchase state and local time.
                                string Parcel = PayToken + "!" + Purchase.Id + "!" + Purchase.PurchaseToken + "!" + Purchase.State.ToString() + "!" + LogTime.ToString();                            
                                List<string> ConsultData = new List<string> { PayToken, Parcel, LogTime.ToString() };
                                // PostIntent holds three "~"-joined items: the payload, the full
                                // parcel and the time.
                                Consultation.PostIntent = Utility.ListToString(ConsultData, "~");                            
                                // The consultation is marked as sending and saved before the
                                // upload call.
                                Consultation.Status = Consult.MessageStatus.Sending;
                                Consultation.Save();

                                // The consultation path is recorded as pending, with the retry
                                // count set to 1, before App.UploadConsultationPurchase is called.
                                App.Settings.PendingConsultPurchaseUploads.Add(Consultation.Path);
                                App.Settings.UploadRetries = 1;
                                App.Settings.Save();

                                App.UploadConsultationPurchase(Consultation);

                                PurchaseResult = true;
                            }                        
                            catch (Exception){ PurchaseResult = false; }
                        });
                        SaveConsultJob.Start();
                        await SaveConsultJob;                    
                    }
                }
            }
            catch
            {                
                // Connection or purchase exceptions show the same message as a null purchase.
                App.ShowPrompt(Parent, "Post Help Request", "Your purchase could not be completed. You may wait a few minutes and then try again.", false);
            }
            finally { await CrossInAppBilling.Current.DisconnectAsync(); }
            // Runs after finally for every outcome that reaches it. A failed connection is logged
            // as false.
            App.Events.Log(App.ApplicationLogging.EventTypes.ConsultPurchaseAttempted, Utility.ToBit(PurchaseResult).ToString());
            return PurchaseResult;
        }
        
        /// <summary>
        /// Connects to billing, buys the unlock product, and on success writes the unlock to the
        /// local store lists, their three source files and settings. It then queues the upload,
        /// refreshes the screen and congratulates the user.
        /// </summary>
        internal async Task<bool> BuyApp(Activity Parent)
        {                                    
            bool PurchaseOK = false;
            string ProductID = "pdca_global_unlock_all";
            try
            {                
                if (!await CrossInAppBilling.Current.ConnectAsync())
                {
                    App.ShowPrompt(Parent, "Connection Error!", "Please, check that you have a valid internet connection and try again after a few minutes.", false);
                    // Returning here skips the event log below, though finally still disconnects.
                    return false;
                }
                
                string PayToken = Utility.CreateRandomKey(10);
                
                InAppBillingPurchase Purchase = await CrossInAppBilling.Current.PurchaseAsync(ProductID,Plugin.InAppBilling.Abstractions.ItemType.InAppPurchase,PayToken);
                if (Purchase == null)
                    App.ShowPrompt(Parent, "Buy and Unlock App!", "Your purchase could not be completed. You may wait a few minutes and then try again. For inquiries or technical support, see Contact Us in the options menu for contact details.", false);                                
                else
                {                    
                    Task SaveAppJob = new Task(() =>
                    {
                        DateTime LogTime = DateTime.Now;
                        string Parcel = PayToken + "!" + Purchase.Id + "!" + Purchase.PurchaseToken + "!" + Purchase.State.ToString() + "!" + LogTime.ToString();
                        // Works on a copy of the store list. Store[1] gets four fields through
                        // WriteState (two "1" flags, the parcel and the time), Store[2] gets the
                        // purchased trial status, and Store[5] gets the time. The updated list is
                        // then passed back to App.GetStore.
                        List<string> Store = new List<string>(App.GetStore());
                        Store[1] = Utility.WriteState(4, Store[1], 0, "1");
                        Store[1] = Utility.WriteState(4, Store[1], 1, "1");
                        Store[1] = Utility.WriteState(4, Store[1], 2, Parcel);
                        Store[1] = Utility.WriteState(4, Store[1], 3, LogTime.ToString());
                        Store[2] = Utility.WriteState(7, Store[2], 0, "" + (int)Settings.FreeTrialStatus.App_purchased);
                        Store[5] = LogTime.ToString();
                        App.GetStore(Store);
                        // The same list is written to all three sources with "±" as the separator.
                        Utility.SaveListFile(App.GetSource(0), Store, "±", true);
                        Utility.SaveListFile(App.GetSource(1), Store, "±", true);
                        Utility.SaveListFile(App.GetSource(2), Store, "±", true);
                        
                        // The pending upload string is the payload followed by the packaged state,
                        // "|1|" and the parcel.
                        string Pack = Web.Package(App.GetState() + "|1|" + Parcel);
                        App.Settings.PendingAppPurchaseUpload = PayToken + Pack;
                        App.Settings.UnlockedStatus = true;
                        App.Settings.UnlockMethod = 1;
                        App.Settings.UnlockDate = LogTime.ToString();
                        App.Settings.UnlockParcel = Parcel;
                        App.Settings.TrialStatus = (int)Settings.FreeTrialStatus.App_purchased;
                        App.Settings.Save();

                        App.UploadAppPurchase();                        
                        // The job runs off the UI thread, so Refresh is sent back to it through
                        // RunOnUiThread.
                        RunOnUiThread(() => { Refresh(); });
                    });
                    SaveAppJob.Start();
                    await SaveAppJob;

                    // The success prompt appears only after the saving job has completed.
                    App.ShowPrompt(Parent, "App Purchase Successful!", "Congratulations, your purchase of the app was completed successfully. All app features are now fully unlocked." + Utility.PARAGRAPH + "Enjoy!", false);
                    PurchaseOK = true;
                }                
            }
            catch 
            {                                
                App.ShowPrompt(Parent, "Buy and Unlock App!", "Your purchase was not completed. You may wait a few minutes and then try again. For inquiries or technical support, see Contact Us in the options menu for contact details.", false);
            }
            finally
            {
                await CrossInAppBilling.Current.DisconnectAsync();
            }
            App.Events.Log(App.ApplicationLogging.EventTypes.BuyAppSelected, Utility.ToBit(PurchaseOK).ToString());
            return PurchaseOK;
        }

        internal void PerformDiseaseListHint()
        {
            // The flag is set before the delay, so OnResume or the free-trial flow will not
            // schedule a second hint. The list opens after 2 seconds and closes 2 seconds later.
            App.HasShownDiseaseListHint = true;
            new Handler().PostDelayed(() => 
            {                                 
                OpenDiseaseList();
                new Handler().PostDelayed(() => { CloseDiseaseList(); }, 2000);                                 
            }, 2000);            
        }

        /// <summary>
        /// The delay is given in seconds. OnResume passes 2, which becomes 2000 ms.
        /// </summary>
        internal void PerformFreeTrialSuggestion(int DelaySeconds = 4)
        {
            new Handler().PostDelayed(() =>
            {
                RunOnUiThread(() => 
                {
                    App.ShowPrompt(this, "Try for free!", "You are currently running this app in <b>free mode</b>. Would you like to try the complete app for free, right now?", false, "YES", "NO", "", async (Prompt, Response) =>
                    {                        
                        Prompt.Dismiss();
                        if (Response == App.DialogResponses.Positive)
                        {                            
                            // Only a YES answer marks the trial as suggested. Answering NO leaves
                            // the flag false, so a later resume may suggest the trial again.
                            App.HasSuggestedFreeTrial = true;
                            // The screen is refreshed only when App.RequestFreeTrial reports
                            // success. The disease list hint may follow for new installs either
                            // way.
                            if (await App.RequestFreeTrial(this))
                                Refresh();

                            if (App.Settings.IsNewInstall && !App.HasShownDiseaseListHint)
                                PerformDiseaseListHint();
                        }
                    });
                });
                
            }, DelaySeconds * 1000);
        }

        /// <summary>
        /// Loads the bundled tips file with one tip per line, shuffles the tips, and shows them as
        /// a tip sequence on the header's parent.
        /// </summary>
        void ShowPoultryTips()
        {            
            List<string> TipsList = new List<string>();
            using (StreamReader Reader = new StreamReader(Assets.Open("BiosecurityTips.txt")))
            {
                TipsList = Utility.ListFromString(Reader.ReadToEnd(), System.Environment.NewLine);
                Reader.Close();
            }            

            // The generator is seeded from Utility.CreateRandomNumber, giving a different order on
            // each call.
            Random RandomSequencer = new Random(Utility.CreateRandomNumber(0, 1000000000));
            List<Tuple<string, string>> RandomTips = new List<Tuple<string, string>>();
            // Each pass picks one remaining tip at random and removes it. The result is a random
            // permutation containing every line once; three tips take three passes.
            do
            {
                int Index = RandomSequencer.Next(0, TipsList.Count);
                RandomTips.Add(new Tuple<string, string>("Poultry Tips", TipsList[Index]));                
                TipsList.RemoveAt(Index);                
            } while (TipsList.Count > 0);
            
            // When the tip display reports back, ShowTips is stored as the opposite of the shown
            // flag.
            App.ShowTip(this, (ViewGroup)DiseaseHeaderName.Parent, RandomTips, 0, Resource.Drawable.IconTips, -1, false, true, true, shown => { App.Settings.ShowTips = !shown; }, 500, true, 5);
            App.Events.Log(App.ApplicationLogging.EventTypes.PoultryTipsSelected);
        }
        
        void ShowDisease(string DiseaseName, bool FlipToDisease = true)
        {            
            // Requests that arrive while a flip is running are ignored.
            if (App.FlipAnimationInProgress) return;

            // The view stack is updated while App.SelectedDisease still holds the old name, before
            // it is overwritten below.
            App.UpdateViewStackBeforeChange(App.SelectedDisease, DiseaseName);

            int OldIndex = SelectedTab;
            int NewIndex = Utility.IndexOf(DiseaseName, TabNames);                        
            App.SelectedDisease = DiseaseName;
            // The header text comes from App.CurrentDisease, which is read after
            // App.SelectedDisease is assigned.
            DiseaseHeaderName.Text = App.CurrentDisease.Name;
            DiseaseHeaderOtherNames.Text = App.CurrentDisease.OtherNames;

            // Only the tab highlight changes here. The flipper is moved below, and only when
            // FlipToDisease is true.
            if (NewIndex != SelectedTab) 
                ChangeTabSelectionState(NewIndex);         

            if (FlipToDisease)
            {
                // We need to control the animation here since 
                // we need to manage the disease stack for 
                // efficient navigation between records.

                App.FlipAnimationInProgress = true;

                // Only neighbouring pages are animated. Old 3 to new 4 calls FlipToNext once,
                // while old 3 to new 7, or the same index, jumps straight there with SetSelection.
                if ((NewIndex > OldIndex) && (NewIndex - OldIndex <= 1))
                {
                    for (int i = 1; i <= NewIndex - OldIndex; i++) 
                        Utility.FlipToNext(this, DiseaseFlipper);                    
                }
                else if ((NewIndex < OldIndex) && (OldIndex - NewIndex <= 1))
                {
                    for (int i = 1; i <= OldIndex - NewIndex; i++)                                                
                        Utility.FlipToPrevious(this, DiseaseFlipper);                                            
                }
                else
                    DiseaseFlipper.SetSelection(NewIndex);

                // The flag is cleared as soon as the flip calls return.
                App.FlipAnimationInProgress = false;
            }
        }

        void ShowSymptoms(string SymptomName, string DiseaseName = "")
        {            
            // The symptom dialog passes a disease name as Tag, and choosing an item navigates
            // there through ShowDisease.
            App.ShowSymptoms(this, SymptomName, DiseaseName, (SymptomDialog, Index, Tag) =>
            {                
                ShowDisease(Tag);
            });
        }

        void ShowPreviousDisease()
        {            
            // Item1 of the popped record is the disease name, and Item2 and Item3 are the scroll
            // position to restore.
            var LastRecord = App.DiseaseViewStack.Pop();
            // Set before ShowDisease, which passes the change to App.UpdateViewStackBeforeChange.
            App.SuspendDiseaseStack = true;
            ShowDisease(LastRecord.Item1);            
            // The scroll is restored 100 ms after the disease is shown, on whatever
            // App.CurrentScroller is at that moment.
            new Handler().PostDelayed(() => { App.CurrentScroller.ScrollTo(LastRecord.Item2, LastRecord.Item3); }, 100);                        
        }

        void ChangeTabSelectionState(int NewSelectedTab)
        {            
            // Names are upper-cased to match the Tabs keys built in OnCreate.
            string CurrentName = TabNames[SelectedTab].ToUpper();
            string NewName = TabNames[NewSelectedTab].ToUpper();
            if (NewSelectedTab != SelectedTab)
            {
                Utility.SetTextAppearance(Tabs[CurrentName].Item1, Resource.Style.TextFlat2);
                Tabs[CurrentName].Item2.SetBackgroundColor(TabNormalColor);                
                // SelectedTab is updated between resetting the old tab and highlighting the new
                // one, so it always names the highlighted tab afterwards.
                SelectedTab = NewSelectedTab;
                // New Tab
                Utility.SetTextAppearance(Tabs[NewName].Item1, Resource.Style.TextFlat2Highlight);
                Tabs[NewName].Item2.SetBackgroundColor(TabHighlightColor);
                
                // Scroll Tab Into View
                new Handler().PostDelayed(() => 
                {
                    RunOnUiThread(() =>
                    {
                        View TabView = (View)Tabs[NewName].Item1.Parent;
                        int TabLeft = TabView.Left;
                        int TabRight = TabView.Right;
                        int ScrollerWidth = TabScroller.Width;
                        // Centres the tab in the scroller. For example, left 500, right 700 and
                        // width 400 give (500 + 700 - 400) / 2 = 400, placing the tab's centre at
                        // 600 in the middle of the visible 400 to 800 range.
                        TabScroller.SmoothScrollTo((TabLeft + TabRight - ScrollerWidth) / 2, 0);
                    });
                }, 100);             
            }            
        }

        void RefreshDiseaseList()
        {            
            // Rebuilds App.DiseaseDisplayList first, then groups it according to the saved sort
            // choice.
            App.UpdateDiseaseDisplayList();
            Dictionary<string, List<Disease>> DiseaseSections = null;
            switch (App.Settings.DiseaseSorting)
            {
                case Diseases<Disease>.Sorting.Alphabetical:
                    DiseaseSections = App.DiseaseDisplayList.SortAlphabetically();
                    break;
                case Diseases<Disease>.Sorting.Categorical:
                    DiseaseSections = App.DiseaseDisplayList.SortCategorically();                    
                    break;
            }

            // Each section becomes a header with its own body adapter. A new adapter replaces the
            // old one on every refresh.
            SectionListAdapter SectionedDiseaseSource = new SectionListAdapter(this);
            foreach (KeyValuePair<string, List<Disease>> Section in DiseaseSections)
            {                
                SectionedDiseaseSource.AddSection(Section.Key, new SectionBodyAdapter(this, Section.Value, true));
            }
            DiseaseListView.Adapter = SectionedDiseaseSource;

            // No sections means the active filters exclude every disease, so the list is hidden
            // and the alert is shown in its place.
            if (DiseaseSections.Count == 0)
            {
                DiseaseListView.Visibility = ViewStates.Gone;                
                DiseaseFilterAlert.Text = "There are no items to show based on your filter selection. Change your filter selection to display disease items here.";
                DiseaseFilterAlert.Visibility = ViewStates.Visible;
            }
            else
            {
                DiseaseFilterAlert.Visibility = ViewStates.Gone;
                DiseaseListView.Visibility = ViewStates.Visible;                
            }            
        }

        void RefreshDiseaseNames()
        {
            try
            {
                // Suggestions are the keys of App.AllDiseaseNames. DiseaseSearch_ItemClick maps
                // the chosen text back to a disease key through the same dictionary.
                ArrayAdapter DiseaseAdapter = new ArrayAdapter(this, Resource.Layout.SpinnerItem, App.AllDiseaseNames.Keys.ToList());
                DiseaseAdapter.SetDropDownViewResource(Resource.Layout.SpinnerItem);
                DiseaseSearch.Adapter = DiseaseAdapter;
            }
            catch { }            
        }
        
        void DiseaseSearch_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // The clicked view's text is the suggestion, which is looked up to find the key that
            // ShowDisease needs.
            string DiseaseName = ((TextView)e.View).Text;
            string Link = App.AllDiseaseNames[DiseaseName];
            CloseDiseaseList();
            ShowDisease(Link);
            App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseNameSearched, App.IndexOf(App.DataKinds.Diseases, DiseaseName).ToString());
        }

        void DiseaseFilter_CheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The check box label is mapped back to its index in DiseaseCategories, which matches
            // the enum order.
            Disease.Categories Filter = (Disease.Categories)DiseaseCategories.IndexOf(((CheckBox)sender).Text);
            if (e.IsChecked)
            {
                // The Contains checks keep each category in the saved filter list at most once.
                if (!App.Settings.DiseaseFilters.Contains(Filter))
                    App.Settings.DiseaseFilters.Add(Filter);
            }
            else
            {
                if (App.Settings.DiseaseFilters.Contains(Filter))
                    App.Settings.DiseaseFilters.Remove(Filter);
            }

            RefreshDiseaseList();
        }

        void DiseaseList_Touch(object c, View.TouchEventArgs e)
        {
            // Touching the list cancels a close armed by a single tap, so taps inside the list
            // leave it open.
            ConfirmCloseDiseaseList = false;            
        }

        void DiseaseFilterCloseButton_Click(object c, EventArgs e)
        {
            DiseaseFilters.Visibility = ViewStates.Gone;
        }

        void DiseaseOptionsButton_Click(object c, EventArgs e)
        {                        
            // Cancels any armed close so that opening the options menu does not also close the
            // list.
            ConfirmCloseDiseaseList = false;
            ShowPopupMenu(this.DiseaseOptionsButton, Resource.Menu.MenuDiseaseOptions);
        }
        
        void DiseaseListView_ItemClick(object sender,Android.Widget.AdapterView.ItemClickEventArgs e)
        {            
            // The list row's standard title view holds the name passed to ShowDisease.
            var DiseaseName = e.View.FindViewById<TextView>(Android.Resource.Id.Title).Text;            
            CloseDiseaseList();            
            ShowDisease(DiseaseName);
            App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseListSelected,App.IndexOf(App.DataKinds.Diseases, DiseaseName).ToString());
        }

        void DiseaseName_Click(object sender, EventArgs e){            
            string Tab = ((TextView)sender).Text;
            // The tab text is upper-cased, so the key comes from the highlight strip's Tag.
            string Tag = Tabs[Tab].Item2.Tag.ToString();            
            ShowDisease(Tag);
            App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseTabSelected,App.IndexOf(App.DataKinds.Diseases, Tag).ToString());
        }

        void ImageTouchGesture()
        {            
            // Starts a 500 ms window in which swipes and double taps act on the image instead of
            // the page.
            ImageTapped = true;
            new Handler().PostDelayed(() => { ImageTapped = false; }, 500);
        }

        void MinorSwipeGestureLeft()
        {            
            // While an image is marked, a minor left swipe goes to the previous image. Otherwise
            // it flips to the previous disease, but only when the touch is below
            // FLIPPER_TOUCH_LIMIT and the list is hidden.
            if (ImageTapped)
            {                
                ImageTapped = false;
                ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).FlipToPreviousImage();
            }
            else if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT && !DiseaseList.IsShown)
            {                
                Utility.FlipToPrevious(this, DiseaseFlipper);
                // The logged index is SelectedTab minus one, using the value at the time of the
                // swipe.
                App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseSwiped, (SelectedTab - 1).ToString());
            }
        }
        private void ConsultButton_Click(object c, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(Screen_Consult)));
            App.Events.Log(App.ApplicationLogging.EventTypes.ConsultActivityOpened);
        }
        void SwipeGestureLeft()
        {                        
            // A full left swipe only opens the list and has no effect if it is already showing.
            OpenDiseaseList();
        }

        void SwipeGestureRight()
        {
            // Closing an open list takes priority, then image flipping within the 500 ms window,
            // then flipping disease pages below the touch limit.
            if (DiseaseList.IsShown)
                CloseDiseaseList();         
            else if (ImageTapped)
            {                
                ImageTapped = false;
                ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).FlipToNextImage();
            }
            else if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT)
            {
                Utility.FlipToNext(this, DiseaseFlipper);
                App.Events.Log(App.ApplicationLogging.EventTypes.DiseaseSwiped, (SelectedTab + 1).ToString());
            }                                            
        }

        /// <summary>
        /// Only arms the close. OnTouchEvent carries it out if the tap reaches the activity.
        /// </summary>
        void SingleTap() { ConfirmCloseDiseaseList = true; }

        void DoubleTap()
        {            
            // A double tap opens the fullscreen image only inside the image-touch window.
            if (ImageTapped)
                ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).ShowFullscreenImage();
        }

        /// <summary>
        /// Both helpers check IsShown first, so calling them when the list is already in that state
        /// does nothing.
        /// </summary>
        void OpenDiseaseList() { if (!DiseaseList.IsShown) ToggleDiseaseList(); }
        void CloseDiseaseList()
        {
            if (DiseaseList.IsShown)
            {
                // Closing clears the search box and hides the keyboard before the list slides
                // away.
                DiseaseSearch.Text = "";
                Utility.HideKeyboard(this, DiseaseSearch);
                ToggleDiseaseList();
            }                            
        }
        void ToggleDiseaseList()
        {            
            // A toggle that starts while another is in progress is ignored.
            if (DiseaseListAnimationInProgress) return;

            DiseaseListAnimationInProgress = true;

            if (DiseaseList.IsShown)
            {
                // Hiding slides the list left by its full measured width over 300 ms while it is
                // set to Gone.
                DiseaseList.Animation = new Android.Views.Animations.TranslateAnimation(0, -DiseaseList.MeasuredWidth, 0, 0);
                DiseaseList.Animation.Duration = 300;
                DiseaseList.Visibility = ViewStates.Gone;                
            }
            else
            {
                // Showing makes the list visible and focused first, then slides it in from one
                // width to the left.
                DiseaseList.Visibility = ViewStates.Visible;
                DiseaseList.RequestFocus();
                DiseaseList.Animation = new Android.Views.Animations.TranslateAnimation(-DiseaseList.MeasuredWidth, 0, 0, 0);
                DiseaseList.Animation.Duration = 300;                                                                
            }
            DiseaseListAnimationInProgress = false;            
        }
    }
}
