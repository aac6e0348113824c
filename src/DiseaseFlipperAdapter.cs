/*
 * Binds a list of Disease records to full-page views, one scrollable page per position, through a
 * BaseAdapter whose GetView inflates and wires a page once and then refills every section for the
 * requested position on each call. Click handlers look up CurrentPosition, the Tags map and the
 * expanded flags only when clicked, so a reused page acts on whatever disease it currently shows.
 * Most content is gated on values parsed from App.GetStore; when that gate fails, trial prompts,
 * purchase prompts and ad banners appear instead. Symptom, treatment and prevention bullet rows
 * get computed view ids, are created on demand and reused, and rows past a fixed count stay hidden
 * until their section is expanded. Scroll offsets are stored per disease name, and text matching a
 * HighlightSearch is highlighted and scrolled to after a short delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Android.Views;
using Android.Gms.Ads;

using static BelroDex.App;

namespace BelroDex
{
    /// <summary>
    /// Also implements IContentImageFlipper. Its public image operations (flip, caption, size,
    /// auto-scroll, fullscreen) act on the last page built, through the Root and PhotoFlipper
    /// fields.
    /// </summary>
    public class DiseaseFlipperAdapter: BaseAdapter, IContentImageFlipper
    {
        /// <summary>
        /// Raised when another disease is chosen, for example from the related-disease list.
        /// GetView raises it with FlipToDisease false to report the page now shown; the
        /// related-disease list relies on the default of true.
        /// </summary>
        public delegate void DiseaseSelectionChanged(string DiseaseName, bool FlipToDisease = true);
        /// <summary>
        /// Raised on every touch event of the photo flipper, so it fires for each touch event and
        /// not only for a completed tap.
        /// </summary>
        public delegate void ImageTouched();
        /// <summary>
        /// Symptom clicks raise this with the symptom and the disease name. The symptom prompt
        /// button passes an empty symptom name and only the disease name.
        /// </summary>
        public delegate void SymptomSelected(string SymptomName, string DiseaseName);
        /// <summary>
        /// The activity that owns the pages. It supplies the layout inflater, runs work on the UI
        /// thread and starts the image viewer.
        /// </summary>
        private Activity _Context;
        /// <summary>
        /// Read by position everywhere. Update swaps the whole list and triggers a rebind.
        /// </summary>
        private IList<Disease> _Items;

        /// <summary>
        /// Handlers are held as delegates and invoked with null-conditional calls, so any of them
        /// may be passed as null.
        /// </summary>
        private ImageTouched _OnImageTouchedCallback = null;
        private DiseaseSelectionChanged _OnDiseaseChangedCallback = null;
        private SymptomSelected _OnSymptomSelectedCallback = null;

        /// <summary>
        /// Text colours for section toggle buttons: the first while a toggle can act, the second
        /// while it is disabled, for example when all rows already fit or search highlighting
        /// forces everything open.
        /// </summary>
        private Color EnabledButtonColor = Color.ParseColor("#0099CC");
        private Color DisabledButtonColor = Color.ParseColor("#B7B7B7");

        /// <summary>
        /// When not null, sections whose text contains the search keyword are shown fully,
        /// highlighted, have their toggles disabled, and are scrolled to if the search location
        /// matches.
        /// </summary>
        private Search HighlightSearch = null;
        /// <summary>
        /// The page built by the latest GetView call. ScrollToPoint, UpdateImageSize, ReloadImages
        /// and ShowFullscreenImage look views up under it, so they act on that page only.
        /// </summary>
        private View Root = null;
        /// <summary>
        /// Set when a page is inflated, or lazily by the image loader if it is still null when the
        /// loader's UI step runs.
        /// </summary>
        private AdapterViewFlipper PhotoFlipper = null;
        /// <summary>
        /// Position of the latest GetView call. Click handlers and log entries use it to index
        /// _Items at the moment they run.
        /// </summary>
        private int CurrentPosition = 0;
        /// <summary>
        /// Number of bullet rows created so far for each section. The configure methods loop up to
        /// the larger of this count and the current item count, so rows left over from a longer
        /// earlier disease get hidden.
        /// </summary>
        private int TotalSymptomViews = 0;
        private int TotalTreatmentViews = 0;
        private int TotalPreventionViews = 0;
        /// <summary>
        /// Maps a view's Id to a string payload for click handlers, such as hidden row ids, a
        /// disease name or an image list. GetView clears it, and each configure method then refills
        /// it for the new position.
        /// </summary>
        private  Dictionary<int, string> Tags = new Dictionary<int, string>();
        /// <summary>
        /// When true, ConfigureAds returns at once, so this page never loads banners.
        /// </summary>
        private bool DialogMode = false;
        /// <summary>
        /// Records which global text style was last applied to the page, so
        /// App.UpdateTextAppearance runs again only when App.GlobalTextStyleId changes.
        /// </summary>
        private string TextStyleId = "";
        /// <summary>
        /// Path of the photo now shown in the flipper. The image loader and the photo adapter's
        /// callback update it, and the fullscreen viewer is opened at it.
        /// </summary>
        private string CurrentImagePath = "";

        /// <summary>
        /// Section expansion flags. Toggle handlers flip them and copy them into App.Settings, and
        /// the configure methods read them so a rebind keeps each section open or closed.
        /// </summary>
        public bool IsSummaryExpanded = false;
        public bool IsDescriptionExpanded = false;
        public bool IsSymptomsExpanded = false;
        public bool IsTreatmentExpanded = false;
        public bool IsPreventionExpanded = false;
        public bool IsSeeAlsoExpanded = false;

        /// <summary>
        /// Only stores its arguments; nothing is inflated or loaded until GetView runs. The
        /// DiaglogMode argument becomes DialogMode.
        /// </summary>
        public DiseaseFlipperAdapter(Activity Context, IList<Disease> Items, ImageTouched OnImageTouched, DiseaseSelectionChanged OnDiseaseChanged, SymptomSelected OnSymptomSelected,
            bool IsSummaryExpanded = false, bool IsDescriptionExpanded = false, bool IsSymptomsExpanded = false, bool IsTreatmentExpanded = false, 
            bool IsPreventionExpanded = false, bool IsSeeAlsoExpanded = false, bool DiaglogMode = false, Search HighlightSearch = null)
        {
            this._Context = Context;
            this._Items = Items;
            this._OnImageTouchedCallback = OnImageTouched;
            this._OnDiseaseChangedCallback = OnDiseaseChanged;
            this._OnSymptomSelectedCallback = OnSymptomSelected;
            this.IsSummaryExpanded = IsSummaryExpanded;
            this.IsDescriptionExpanded = IsDescriptionExpanded;
            this.IsSymptomsExpanded = IsSymptomsExpanded;
            this.IsTreatmentExpanded = IsTreatmentExpanded;
            this.IsPreventionExpanded = IsPreventionExpanded;
            this.IsSeeAlsoExpanded = IsSeeAlsoExpanded;
            this.DialogMode = DiaglogMode;
            this.HighlightSearch = HighlightSearch;
        }

        /// <summary>
        /// One page per disease, so an empty list yields no pages.
        /// </summary>
        public override int Count
        {
            get { return _Items.Count; }
        }

        /// <summary>
        /// Returns the Disease itself. This relies on Disease converting to Java.Lang.Object.
        /// </summary>
        public override Java.Lang.Object GetItem(int Position)
        {
            return _Items[Position];
        }

        /// <summary>
        /// The position doubles as the id, so ids are not stable across Update calls that reorder
        /// the list.
        /// </summary>
        public override long GetItemId(int Position)
        {
            return Position;
        }

        /// <summary>
        /// Builds or refreshes one disease page. A null ConvertView inflates the layout and
        /// attaches every handler once. A reused view only has its ad hosts hidden. In both cases
        /// the scroll tracking is set up and every section is reconfigured for Position.
        /// </summary>
        public override View GetView(int Position, View ConvertView, ViewGroup Parent)
        {
            // Clears all payloads left by the previous position before the configure methods store
            // new ones. Handlers that run later read only the current disease's payloads.
            lock (Tags) Tags.Clear();
            // Stored before any configure step because later click handlers and the image log
            // entries index _Items with it.
            CurrentPosition = Position;
            if (ConvertView == null)
            {
                // A freshly inflated page has no text style applied yet. Clearing the id makes the
                // style check near the end of GetView apply App.UpdateTextAppearance to it.
                TextStyleId = "";
                LayoutInflater Inflator = (LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService);
                // Inflated with attachToRoot false, since the adapter view attaches the returned
                // page itself.
                ConvertView = Inflator.Inflate(Resource.Layout.cellview_disease, Parent, false);

                // Shared by every trial button. If App.RequestFreeTrial reports a change,
                // NotifyDataSetChanged reruns GetView, so the gated sections are rebuilt under the
                // new store values.
                EventHandler TryFullVersionCallback = async (Object c, EventArgs e) =>
                {
                    bool Refresh = await App.RequestFreeTrial(Utility.CurrentActivity);
                    if (Refresh)
                    {
                        NotifyDataSetChanged();
                    }
                };

                // Shared by the images, prompts and ad buttons that open the purchase advert with
                // no specific feature.
                EventHandler BuyFullCallback = (Object c, EventArgs e) =>
                {
                    App.ShowBuyAdvert(Utility.CurrentActivity, App.AppFeatures.None);
                };

                // Attached to the three ad subtitle views. It awaits the purchase flow on the home
                // screen and then logs the selection.
                EventHandler BuyAppCallback = async (Object c, EventArgs e) =>
                {
                    await (App.Home as Screen_Home).BuyApp(Utility.CurrentActivity);
                    App.Events.Log(ApplicationLogging.EventTypes.RemoveAdsSelected, "");
                };

                PhotoFlipper = ConvertView.FindViewById<AdapterViewFlipper>(Resource.Id.FullscreenImageFlipper);
                // Every touch on the flipper goes to the page owner through the image-touched
                // callback.
                PhotoFlipper.Touch += (c, e) =>
                {
                    _OnImageTouchedCallback?.Invoke();
                };

                //Image viewing
                PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_in_right);
                // Forward slide animations by default. FlipToPreviousImage and FlipToNextImage
                // reset both animations before each manual flip.
                PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_out_left);
                // The setting is in seconds and SetFlipInterval takes milliseconds, so a 5 second
                // delay gives 5000.
                PhotoFlipper.SetFlipInterval(App.Settings.AnimationDelaySecs * 1000);
                // Auto-flipping follows the stored setting when the page is built.
                // ToggleAutoScroll changes it later.
                if (App.Settings.AnimatePhotos)
                {
                    PhotoFlipper.StartFlipping();
                }
                else
                {
                    PhotoFlipper.StopFlipping();
                }

                TextView SummaryToggler = null;
                TextView DescriptionToggler = null;
                ImageView SettingsButton = null;
                ImageView SaveButton = null;

                SummaryToggler = ConvertView.FindViewById<TextView>(Resource.Id.SummaryToggler);
                // On large screens every toggle and button is given at least App.BUTTON_SIZE in
                // height (or width and height), and the same pattern repeats for each control
                // below.
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    SummaryToggler.SetMinHeight(App.BUTTON_SIZE);
                }

                // Flips the summary state, saves it to settings, and updates the label and content
                // visibility directly, without a full rebind. Collapsing scrolls back to the
                // summary header so the page does not stay below it.
                SummaryToggler.Click += (c, e) =>
                {
                    IsSummaryExpanded = !IsSummaryExpanded;
                    App.Settings.SummaryViewExpanded = IsSummaryExpanded;
                    // The view is found again under ConvertView at click time instead of reusing
                    // SummaryToggler from the closure.
                    ConvertView.FindViewById<TextView>(Resource.Id.SummaryToggler).Text = IsSummaryExpanded ? "Show Less" : "Show All";
                    ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent1).Visibility = IsSummaryExpanded ? ViewStates.Visible : ViewStates.Gone;
                    if (!IsSummaryExpanded)
                    {
                        ScrollToPoint(ScrollPoints.Summary);
                    }
                };

                DescriptionToggler = ConvertView.FindViewById<TextView>(Resource.Id.DescriptionToggler);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    DescriptionToggler.SetMinHeight(App.BUTTON_SIZE);
                }

                // Expanding swaps the first paragraph for all paragraphs of the description of the
                // disease at CurrentPosition, read at click time, and collapsing swaps them back
                // and scrolls to the description.
                DescriptionToggler.Click += (c, e) =>
                {
                    IsDescriptionExpanded = !IsDescriptionExpanded;
                    App.Settings.DescriptionViewExpanded = IsDescriptionExpanded;
                    ConvertView.FindViewById<TextView>(Resource.Id.DescriptionToggler).Text = IsDescriptionExpanded ? "Show Less" : "Read More...";
                    // Html.FromHtml turns the paragraph markup into styled text, and Spannable
                    // buffering keeps the spans.
                    ConvertView.FindViewById<TextView>(Resource.Id.DiseaseContent2).SetText(Android.Text.Html.FromHtml(IsDescriptionExpanded ? _Items[CurrentPosition].AllParagraphsOfDescription() : _Items[CurrentPosition].FirstParagraphOfDescription()), TextView.BufferType.Spannable);
                    if (!IsDescriptionExpanded)
                    {
                        ScrollToPoint(ScrollPoints.Description);
                    }
                };

                //View symptoms
                TextView TogglerSymptoms = ConvertView.FindViewById<TextView>(Resource.Id.SymptomsToggler);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TogglerSymptoms.SetMinHeight(App.BUTTON_SIZE);
                }
                // Toggles hidden symptom rows only when the store gate passes, otherwise it opens
                // the purchase advert for all symptoms.
                TogglerSymptoms.Click += (sender, e) =>
                {
                    // Parses entry 1 and entry 2 of App.GetStore(null) through Utility.ReadState
                    // and passes if either equals 1. The same test appears throughout the adapter,
                    // and ConfigureSymptoms names it HaveFullVersion.
                    if (int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1 || int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 1)
                    {
                        IsSymptomsExpanded = !IsSymptomsExpanded;
                        App.Settings.SymptomViewExpanded = IsSymptomsExpanded;
                        ConvertView.FindViewById<TextView>(Resource.Id.SymptomsToggler).Text = IsSymptomsExpanded ? "Show Less" : "View All";
                        // ConfigureSymptoms stores the ids of rows hidden by the collapse rule,
                        // joined with "|", under this toggle's Id, for example "1006|1007". Only
                        // those rows are shown or hidden, and the first five are never touched.
                        foreach (int i in Utility.NumericListFromString(GetTag((View)sender), "|"))
                        {
                            ConvertView.FindViewById(i).Visibility = IsSymptomsExpanded ? ViewStates.Visible : ViewStates.Gone;
                        }
                        // Collapsing brings the symptoms header back into view, because the rows
                        // just hidden may have been above the scroll position.
                        if (!IsSymptomsExpanded)
                        {
                            ScrollToPoint(ScrollPoints.Symptoms);
                        }
                    }
                    else
                    {
                        App.ShowBuyAdvert(Utility.CurrentActivity, App.AppFeatures.AllSymptoms);
                    }

                };

                // ConfigureSymptoms tags this prompt with the disease name, which the click passes
                // as the disease argument with an empty symptom name.
                TextView CheckSymptom = ConvertView.FindViewById<TextView>(Resource.Id.SymptomLogisticPrompter);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    CheckSymptom.SetMinHeight(App.BUTTON_SIZE);
                }
                // Raises the symptom callback only when the store gate passes, otherwise it opens
                // the purchase advert for all symptoms.
                CheckSymptom.Click += (sender, e) =>
                {
                    if (int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1 || int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 1)
                    {
                        _OnSymptomSelectedCallback?.Invoke("", GetTag((View)sender));
                    }
                    else
                    {
                        App.ShowBuyAdvert(Utility.CurrentActivity, App.AppFeatures.AllSymptoms);
                    }
                };

                //View treatments
                TextView TogglerTreatment = ConvertView.FindViewById<TextView>(Resource.Id.TreatmentToggler);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TogglerTreatment.SetMinHeight(App.BUTTON_SIZE);
                }
                // Treatment toggle. It has no store gate of its own, because ConfigureTreatment
                // hides the whole treatment content when the gate fails. It reveals or hides the
                // rows listed in its tag.
                TogglerTreatment.Click += (sender, e) =>
                {
                    IsTreatmentExpanded = !IsTreatmentExpanded;
                    App.Settings.TreatmentViewExpanded = IsTreatmentExpanded;
                    ConvertView.FindViewById<TextView>(Resource.Id.TreatmentToggler).Text = IsTreatmentExpanded ? "Show Less" : "Show All";
                    // Ids come from ConfigureTreatment's HiddenViews list. If every treatment fit
                    // within three rows, the stored list is empty and the loop does nothing.
                    foreach (int i in Utility.NumericListFromString(GetTag((View)sender), "|"))
                    {
                        ConvertView.FindViewById(i).Visibility = IsTreatmentExpanded ? ViewStates.Visible : ViewStates.Gone;
                    }
                    if (!IsTreatmentExpanded)
                    {
                        ScrollToPoint(ScrollPoints.Treatment);
                    }
                };

                //View preventions
                TextView TogglerPrevention = ConvertView.FindViewById<TextView>(Resource.Id.PreventionToggler);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TogglerPrevention.SetMinHeight(App.BUTTON_SIZE);
                }
                // Prevention toggle. It mirrors the treatment toggle, using the hidden row ids
                // stored by ConfigurePrevention.
                TogglerPrevention.Click += (sender, e) =>
                {
                    IsPreventionExpanded = !IsPreventionExpanded;
                    App.Settings.PreventionViewExpanded = IsPreventionExpanded;
                    ConvertView.FindViewById<TextView>(Resource.Id.PreventionToggler).Text = IsPreventionExpanded ? "Show Less" : "Show All";
                    foreach (int i in Utility.NumericListFromString(GetTag((View)sender), "|"))
                    {
                        ConvertView.FindViewById(i).Visibility = IsPreventionExpanded ? ViewStates.Visible : ViewStates.Gone;
                    }
                    if (!IsPreventionExpanded)
                    {
                        ScrollToPoint(ScrollPoints.Prevention);
                    }
                };

                //View references
                TextView TogglerSeeAlso = ConvertView.FindViewById<TextView>(Resource.Id.SeeAlsoToggler);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TogglerSeeAlso.SetMinHeight(App.BUTTON_SIZE);
                }
                // Related-disease toggle. Instead of hiding rows, it rebuilds the list adapter
                // through ConfigureSeeAlso with the new expanded flag.
                TogglerSeeAlso.Click += (sender, e) =>
                {
                    IsSeeAlsoExpanded = !IsSeeAlsoExpanded;
                    App.Settings.SeeAlsoViewExpanded = IsSeeAlsoExpanded;
                    // The tag holds the position as text, set by ConfigureSeeAlso, and the list is
                    // rebuilt under Root, the latest page.
                    ConfigureSeeAlso(Root, int.Parse(GetTag((View)sender)));
                    if (!IsSeeAlsoExpanded)
                    {
                        ScrollToPoint(ScrollPoints.SeeAlso);
                    }
                };

                //Settings popup
                SettingsButton = ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseSettingsButton);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    SettingsButton.LayoutParameters.Width = App.BUTTON_SIZE;
                    SettingsButton.LayoutParameters.Height = App.BUTTON_SIZE;
                }
                // Opens the disease options popup menu anchored on the button and passes this
                // adapter to App.ShowPopupMenu.
                SettingsButton.Click += (sender, e) =>
                {
                    App.ShowPopupMenu(_Context, (View)sender, Resource.Menu.MenuDiseaseFlipperOptions, this);
                };

                //Save dialog
                SaveButton = ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseSaveButton);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    SaveButton.LayoutParameters.Width = App.BUTTON_SIZE;
                    SaveButton.LayoutParameters.Height = App.BUTTON_SIZE;
                }
                // The tag is a Photo string written by the photo adapter's callback each time a
                // photo is shown. The Photo is rebuilt from it to show a tip with caption or
                // category and its source.
                SaveButton.Click += (sender, e) =>
                {
                    // The first text part depends on ShowImageCaption: the category name in
                    // brackets when it is on, the photo caption when it is off. An empty Reference
                    // falls back to the fixed source text.
                    Photo CurrentImage = new Photo(GetTag((View)sender));
                    App.ShowTip(_Context, ((View)sender).Parent as ViewGroup, CurrentImage.Key, (App.Settings.ShowImageCaption ? "(" + CurrentImage.CategoryName + " Photos)" : CurrentImage.Caption) + "<p><b>Source</b><br>" + (string.IsNullOrEmpty(CurrentImage.Reference) ? "(Google Images)" : CurrentImage.Reference));
                };

                //Disease image full view popup
                ImageView ViewFullButtonButton = ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseViewFullButton);
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    ViewFullButtonButton.LayoutParameters.Width = App.BUTTON_SIZE;
                    ViewFullButtonButton.LayoutParameters.Height = App.BUTTON_SIZE;
                }
                // Opens Screen_ImageViewer with every displayed image and the one now shown. Any
                // exception while building or starting the intent is caught and discarded.
                ViewFullButtonButton.Click += (sender, e) =>
                {
                    try
                    {
                        // ConfigureImages stores the displayed photos here as Photo strings joined
                        // with "±".
                        string ImagesString = GetTag((View)sender);
                        var NextInfo = new Intent(_Context, typeof(Screen_ImageViewer));
                        NextInfo.PutExtra("IMAGES", ImagesString);
                        // CurrentImagePath starts as the first filtered photo and changes whenever
                        // the photo adapter reports a new photo.
                        NextInfo.PutExtra("CURRENT", CurrentImagePath);
                        (Utility.CurrentActivity).StartActivity(NextInfo);
                    }
                    catch
                    {
                    }
                };

                //Condition that causes the disease
                ListView CausativeListView = ConvertView.FindViewById<ListView>(Resource.Id.CausativeListView);
                // Opens the related disease that was clicked. The list's tag holds the disease
                // position, and e.Position indexes that disease's SeeAlso list.
                CausativeListView.ItemClick += (sender, e) =>
                {
                    //Navigate to causative condition disease section/position
                    int Ind = int.Parse(GetTag((View)sender));
                    // The name is trimmed before lookup and navigation, so stray spaces in SeeAlso
                    // entries do not break the match.
                    string ConditionName = _Items[Ind].SeeAlso[e.Position].Trim();
                    // Logs the clicked disease by its index from App.IndexOf, not by name.
                    App.Events.Log(ApplicationLogging.EventTypes.DiseaseSeeAlsoSelected, App.IndexOf(DataKinds.Diseases, ConditionName).ToString());
                    // Called with the default FlipToDisease of true, unlike the call GetView
                    // makes.
                    _OnDiseaseChangedCallback?.Invoke(ConditionName);
                };

                //Enable the following only if used in full version, else they open up pop up to SHow Info About Full Version
                TextView TryDiseaseImagesButton = ConvertView.FindViewById<TextView>(Resource.Id.MoreImagesPromptText);
                // The four trial text buttons below share TryFullVersionCallback, and the image
                // buttons and ad prompters share BuyFullCallback.
                TryDiseaseImagesButton.Click += TryFullVersionCallback;
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TryDiseaseImagesButton.SetMinHeight(App.BUTTON_SIZE);
                }

                TextView TryDiseaseSummaryButton = ConvertView.FindViewById<TextView>(Resource.Id.DiseaseTrySummaryButton);
                TryDiseaseSummaryButton.Click += TryFullVersionCallback;
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TryDiseaseSummaryButton.SetMinHeight(App.BUTTON_SIZE);
                }

                TextView TryTreatmentButton = ConvertView.FindViewById<TextView>(Resource.Id.TreatmentTrialStatusTextView);
                TryTreatmentButton.Click += TryFullVersionCallback;
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TryTreatmentButton.SetMinHeight(App.BUTTON_SIZE);
                }

                TextView TryPreventionButton = ConvertView.FindViewById<TextView>(Resource.Id.PreventionTrialStatusTextView);
                TryPreventionButton.Click += TryFullVersionCallback;
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TryPreventionButton.SetMinHeight(App.BUTTON_SIZE);
                }

                ImageView TryImagesImage = ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseTryImagesImage);
                TryImagesImage.Click += BuyFullCallback;
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TryImagesImage.LayoutParameters.Width = App.BUTTON_SIZE;
                    TryImagesImage.LayoutParameters.Height = App.BUTTON_SIZE;
                }

                ImageView TrySymptomsPromptImage = ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseTrySymptomsImage);
                TrySymptomsPromptImage.Click += BuyFullCallback;
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TrySymptomsPromptImage.LayoutParameters.Width = App.BUTTON_SIZE;
                    TrySymptomsPromptImage.LayoutParameters.Height = App.BUTTON_SIZE;
                }

                ImageView TryTreatmentImage = ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseTryTreatmentImage);
                TryTreatmentImage.Click += BuyFullCallback;
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TryTreatmentImage.LayoutParameters.Width = App.BUTTON_SIZE;
                    TryTreatmentImage.LayoutParameters.Height = App.BUTTON_SIZE;
                }

                ImageView TryPreventionImage = ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseTryPreventionImage);
                TryPreventionImage.Click += BuyFullCallback;
                if (App.SCREEN_SIZE == ScreenSizes.Large)
                {
                    TryPreventionImage.LayoutParameters.Width = App.BUTTON_SIZE;
                    TryPreventionImage.LayoutParameters.Height = App.BUTTON_SIZE;
                }

                ConvertView.FindViewById<ImageView>(Resource.Id.MoreImagesGoImage).Click += BuyFullCallback;
                ConvertView.FindViewById<ImageView>(Resource.Id.PostmortemAdGoImage).Click += BuyFullCallback;
                ConvertView.FindViewById<ImageView>(Resource.Id.TreatmentAdGoImage).Click += BuyFullCallback;
                ConvertView.FindViewById<ImageView>(Resource.Id.PreventionAdGoImage).Click += BuyFullCallback;
                ConvertView.FindViewById<TextView>(Resource.Id.MoreImagesInfoText).Click += BuyFullCallback;
                ConvertView.FindViewById<TextView>(Resource.Id.PostmortemAdPrompter).Click += BuyFullCallback;
                ConvertView.FindViewById<TextView>(Resource.Id.TreatmentAdPrompter).Click += BuyFullCallback;
                ConvertView.FindViewById<TextView>(Resource.Id.PreventionAdPrompter).Click += BuyFullCallback;
                // Only the ad subtitles start the purchase flow on the home screen. The other ad
                // parts open the purchase advert.
                ConvertView.FindViewById<TextView>(Resource.Id.PostmortemAdSubtitle).Click += BuyAppCallback;
                ConvertView.FindViewById<TextView>(Resource.Id.TreatmentAdSubtitle).Click += BuyAppCallback;
                ConvertView.FindViewById<TextView>(Resource.Id.PreventionAdSubtitle).Click += BuyAppCallback;

                // Each banner gets a CustomAdListener that hides its host right away and shows it
                // only after an ad loads.
                AdView DiseaseImagesAdView = ConvertView.FindViewById<AdView>(Resource.Id.DiseaseImagesAdView);
                DiseaseImagesAdView.AdListener = new CustomAdListener(_Context, ConvertView.FindViewById<LinearLayout>(Resource.Id.ImagesAdGoButtonHost));
                AdView SummaryAdView = ConvertView.FindViewById<AdView>(Resource.Id.DiseaseSummaryAdView);
                SummaryAdView.AdListener = new CustomAdListener(_Context, ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent1Ad));
                AdView ContentAdView = ConvertView.FindViewById<AdView>(Resource.Id.ContentAdView);
                ContentAdView.AdListener = new CustomAdListener(_Context, ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent2Ad));
            }
            else
            {
                // A reused page keeps the listeners it got when inflated, so its ad hosts are
                // hidden here until ConfigureAds reloads them or keeps them hidden.
                ConvertView.FindViewById<LinearLayout>(Resource.Id.ImagesAdGoButtonHost).Visibility = ViewStates.Gone;
                ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent1Ad).Visibility = ViewStates.Gone;
                ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent2Ad).Visibility = ViewStates.Gone;
            }
            // Root must be set before the configure steps and before any ScrollToPoint or
            // UpdateImageSize call, because those look views up under it.
            Root = ConvertView;
            //Choose starting position 
            _OnDiseaseChangedCallback?.Invoke(_Items[Position].Name, false);
            //At this pont, put in place the callback management for scrolling
            ScrollView CurrentScroller = ConvertView.FindViewById<ScrollView>(Resource.Id.DiseaseViewScroller);
            //We need to keep track of that to persists screen
            App.CurrentScroller = CurrentScroller;
            // The scroller's tag holds the disease name, so the scroll listener records offsets
            // for the disease shown at scroll time rather than the one captured when it was added.
            SetTag(CurrentScroller, _Items[Position].Name);
            // A new ScrollChangeListener is added to the view tree observer on every GetView call.
            CurrentScroller.ViewTreeObserver.AddOnScrollChangedListener(new ScrollChangeListener(CurrentScroller, (c, e) =>
            {
                string DisName = GetTag((View)c);
                UpdateScrollChange(DisName, e.X, e.Y);
            }));
            // Records the current offset straight away, so App.ScrollRecord has an entry for this
            // disease before any scrolling happens.
            UpdateScrollChange(_Items[Position].Name, CurrentScroller.ScrollX, CurrentScroller.ScrollY);
            //We are done with scrolling issues at this point in time.

            //Show ads for ads not loaded
            ConfigureAds(ConvertView);
            //Configure diseaseinfo
            ConfigureImages(ConvertView, Position);
            // Sections are configured top to bottom. The ones that match a highlight search post
            // their own delayed scroll, so when several match, the posted calls run in the order
            // they were scheduled.
            ConfigureSummary(ConvertView, Position);
            ConfigureDescription(ConvertView, Position);
            ConfigureSymptoms(ConvertView, Position);
            ConfigureTreatment(ConvertView, Position);
            ConfigurePrevention(ConvertView, Position);
            ConfigureSeeAlso(ConvertView, Position);

            // The text style is reapplied only when the global style id differs from the one last
            // applied, such as on a new page or after a text resize.
            if (App.GlobalTextStyleId != TextStyleId) //After first view creation, and then when resizing is performed
            {
                App.UpdateTextAppearance((ViewGroup)ConvertView);
                // Remembers the applied style so the next GetView call skips the full text pass
                // unless the style changes again.
                TextStyleId = App.GlobalTextStyleId;
            }
            return ConvertView;
        }

        //Exposed Oprations from outside object
        public void ReloadImages()
        {
            // Reloads images for the latest page only, for example after a change to image
            // settings, without rebinding the other sections.
            ConfigureImages(Root, CurrentPosition);
        }

        //Local operations
        public void ToggleAutoScroll()
        {
            // Persists the new auto-flip setting first, then starts or stops the flipper to match
            // it.
            App.Settings.AnimatePhotos = !App.Settings.AnimatePhotos;
            if (App.Settings.AnimatePhotos)
            {
                PhotoFlipper.StartFlipping();
            }
            else
            {
                PhotoFlipper.StopFlipping();
            }
        }

        /// <summary>
        /// Flips the saved caption setting and passes it to the current PhotoFlipperAdapter. This
        /// requires the flipper's adapter to be a PhotoFlipperAdapter, which ConfigureImages sets.
        /// </summary>
        public void ToggleImageCaption()
        {
            App.Settings.ShowImageCaption = !App.Settings.ShowImageCaption;
            ((PhotoFlipperAdapter)PhotoFlipper.Adapter).ToggleImageCaption(App.Settings.ShowImageCaption);
            // Log entries use a "D|position|photo" payload, with the photo number 1-based here.
            App.Events.Log(ApplicationLogging.EventTypes.ImageCaptionChanged, "D|" + CurrentPosition.ToString() + "|" + (PhotoFlipper.SelectedItemPosition + 1).ToString());
        }

        /// <summary>
        /// Cycles the saved image size through 0, 1 and 2: a size of 2 becomes 3, which is out of
        /// range, so it goes back to 0. Then the page is resized and the change logged.
        /// </summary>
        public void ToogleImageSize()
        {
            App.Settings.ImageSize = App.Settings.ImageSize + 1;
            if (App.Settings.ImageSize > 2)
            {
                App.Settings.ImageSize = 0;
            }
            UpdateImageSize();
            App.Events.Log(ApplicationLogging.EventTypes.ImageSizeChanged, "D|" + CurrentPosition.ToString() + "|" + (PhotoFlipper.SelectedItemPosition + 1).ToString() + "|" + App.Settings.ImageSize.ToString());
        }

        /// <summary>
        /// Maps the saved size index to a pixel height on the image host of Root. Any value outside
        /// 0 to 2 falls back to the small size.
        /// </summary>
        private void UpdateImageSize()
        {
            int ImageSize = App.IMAGESIZE_SMALL;
            switch (App.Settings.ImageSize)
            {
                case 0:
                    ImageSize = App.IMAGESIZE_SMALL;
                    break;
                case 1:
                    ImageSize = App.IMAGESIZE_MEDIUM;
                    break;
                case 2:
                    ImageSize = App.IMAGESIZE_LARGE;
                    break;
                default:
                    ImageSize = App.IMAGESIZE_SMALL;
                    break;
            };
            // Changing only the height of the existing layout params needs RequestLayout, or the
            // new height would not be applied until some other layout pass.
            LinearLayout ImageHost = Root.FindViewById<LinearLayout>(Resource.Id.DiseaseImageHost);
            ImageHost.LayoutParameters.Height = ImageSize;
            ImageHost.RequestLayout();
        }

        /// <summary>
        /// Uses the reverse slide animations so a backward flip moves the opposite way, then shows
        /// the previous photo.
        /// </summary>
        public void FlipToPreviousImage()
        {
            PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_in_left);
            PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_out_right);
            PhotoFlipper.ShowPrevious();
            // The logged value is SelectedItemPosition minus one, while FlipToNextImage logs plus
            // one.
            App.Events.Log(ApplicationLogging.EventTypes.ImageSwiped, "D|" + CurrentPosition.ToString() + "|" + (PhotoFlipper.SelectedItemPosition - 1).ToString());
        }

        /// <summary>
        /// Restores the forward slide animations, which FlipToPreviousImage may have changed,
        /// before showing the next photo.
        /// </summary>
        public void FlipToNextImage()
        {
            PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_in_right);
            PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_out_left);
            PhotoFlipper.ShowNext();
            App.Events.Log(ApplicationLogging.EventTypes.ImageSwiped, "D|" + CurrentPosition.ToString() + "|" + (PhotoFlipper.SelectedItemPosition + 1).ToString());
        }

        /// <summary>
        /// Reuses the fullscreen button's click handler by performing a click on it, so the same
        /// image list and current path are used.
        /// </summary>
        public void ShowFullscreenImage()
        {
            Root.FindViewById<ImageView>(Resource.Id.DiseaseViewFullButton).PerformClick();
            App.Events.Log(ApplicationLogging.EventTypes.ImageViewedFullscreen, "D|" + CurrentPosition.ToString() + "|" + PhotoFlipper.SelectedItemPosition.ToString());
        }

        /// <summary>
        /// Replaces the whole list and asks the adapter view to rebind, which reruns GetView for
        /// visible positions.
        /// </summary>
        public void Update(List<Disease> NewItems)
        {
            _Items = NewItems;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Loads ad banners only outside dialog mode and only when entry 1 of the store does not
        /// parse to 1. Otherwise all three hosts are hidden.
        /// </summary>
        private void ConfigureAds(View ConvertView)
        {
            // Dialog pages leave their ad hosts as GetView and the listeners set them, which is
            // hidden.
            if (DialogMode)
            {
                return;
            }
            LinearLayout AdHost0 = ConvertView.FindViewById<LinearLayout>(Resource.Id.ImagesAdGoButtonHost);
            LinearLayout AdHost1 = ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent1Ad);
            LinearLayout AdHost2 = ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent2Ad);
            // This check reads only entry 1, unlike the content gate, which also accepts entry 2.
            if (int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1)
            {
                AdHost0.Visibility = ViewStates.Gone;
                AdHost1.Visibility = ViewStates.Gone;
                AdHost2.Visibility = ViewStates.Gone;
            }
            else
            {
                // The three banner loads are posted to the UI thread. Each host stays hidden until
                // its listener's OnAdLoaded shows it.
                _Context.RunOnUiThread(() =>
                {
                    //Load the Ad Banners at this location
                    AdView DiseaseImagesAdView = ConvertView.FindViewById<AdView>(Resource.Id.DiseaseImagesAdView);
                    AdRequest DiseaseImagesAdRequest = new AdRequest.Builder().Build();
                    DiseaseImagesAdView.LoadAd(DiseaseImagesAdRequest);
                    AdView SummaryAdView = ConvertView.FindViewById<AdView>(Resource.Id.DiseaseSummaryAdView);
                    AdRequest SummaryAdRequest = new AdRequest.Builder().Build();
                    SummaryAdView.LoadAd(SummaryAdRequest);
                    AdView ContentAdView = ConvertView.FindViewById<AdView>(Resource.Id.ContentAdView);
                    AdRequest ContentAdRequest = new AdRequest.Builder().Build();
                    ContentAdView.LoadAd(ContentAdRequest);
                });
            }
        }

        /// <summary>
        /// Fills the photo flipper for the disease at Position on a background task and sets the
        /// image area's visibility on the calling thread. The visible controls depend on the store
        /// gate, ShowImages and ImagesDisabled.
        /// </summary>
        private void ConfigureImages(View ConvertView, int Position)
        {
            LinearLayout ImageHost = ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseImageHost);
            LinearLayout MoreImageHost = ConvertView.FindViewById<LinearLayout>(Resource.Id.MoreImageHost);
            LinearLayout SettingsForImages = ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseSettingsAndSaveButtonSet);
            TextView ImagesCounter = ConvertView.FindViewById<TextView>(Resource.Id.DiseaseImageCounter);
            LinearLayout HostForMoreOptions = ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseViewFullButtonHost);
            LinearLayout HostForMoreOptions0 = ConvertView.FindViewById<LinearLayout>(Resource.Id.ImageTrialOptionsPlaceHolder);
            TextView ImagesPrompter = ConvertView.FindViewById<TextView>(Resource.Id.MoreImagesPromptText);
            TextView ImagesAdInfo = ConvertView.FindViewById<TextView>(Resource.Id.MoreImagesInfoText);

            // Chooses between two prompt texts depending on whether entry 2 of the store parses to
            // 5.
            ImagesPrompter.Text = int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 5 ? "CHECK TRIAL STATUS" : "TRY IT FOR FREE";
            ImagesAdInfo.Visibility = ViewStates.Gone;
            //In case a free version, we show the ads and also prepare the ImageFlipper
            Task LoadImages = new Task(() =>
            {
                //First set counters to zero
                App.Settings.CurrentTotalPhotoCount = 0;
                // The shared photo counters in App.Settings are zeroed at the start of each load.
                // Other code may read them mid-load and see zeros.
                App.Settings.CurrentDiseasePhotoCount = 0;
                App.Settings.CurrentSymptomPhotoCount = 0;
                App.Settings.CurrentPostmortemPhotoCount = 0;
                List<Photo> Images = new List<Photo>();
                //Get disease images
                int count = 0;
                // Disease photos come first, with the disease and postmortem counts filled through
                // out parameters. The count of photos after this call marks where symptom photos
                // begin.
                Images.AddRange(App.LoadDiseaseImages(_Context, _Items[Position].Name, out App.Settings.CurrentDiseasePhotoCount, out App.Settings.CurrentPostmortemPhotoCount, true));
                count = Images.Count;
                //GET SYMPTOM IMAGES, IF ANY
                foreach (string s in _Items[Position].Symptoms)
                {
                    Images.AddRange(App.LoadSymptomImages(_Context, s));
                }
                // The total counts every loaded photo, before filtering by settings.
                App.Settings.CurrentTotalPhotoCount = Images.Count;
                // Symptom photos are the photos added after the disease load. For example, 4
                // disease photos and 6 symptom photos give a total of 10 and a symptom count of 6.
                App.Settings.CurrentSymptomPhotoCount = Math.Abs(Images.Count - count);
                //Filter out symptom if not required
                List<Photo> FilteredPhotos = new List<Photo>();
                // FilteredPhotos feeds the flipper, and ImageCollection holds the same photos as
                // strings for the fullscreen viewer. Both lists stay in the same order and length.
                List<string> ImageCollection = new List<string>();
                foreach (Photo Img in Images)
                {
                    if (Img.Category == Photo.Categories.DiseaseImage)
                    {
                        FilteredPhotos.Add(Img);
                        ImageCollection.Add(Img.ToString());
                    }
                    else if (Img.Category == Photo.Categories.SymptomImage && App.Settings.ShowSymptomImages)
                    {
                        FilteredPhotos.Add(Img);
                        ImageCollection.Add(Img.ToString());
                    }
                    else if (Img.Category == Photo.Categories.PostMortemImage && App.Settings.ShowPostmortemImages)
                    {
                        FilteredPhotos.Add(Img);
                        ImageCollection.Add(Img.ToString());
                    }
                }
                //Set the collection for saving image view
                SetTag(ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseViewFullButton), Utility.ListToString(ImageCollection, "±"));
                // The displayed count is the count after filtering, which can be lower than
                // CurrentTotalPhotoCount when symptom or postmortem photos are switched off.
                App.Settings.CurrentDisplayedPhotoCount = ImageCollection.Count;
                //Save current image viewing
                if (FilteredPhotos.Count > 0)
                {
                    // With no photos, CurrentImagePath keeps its previous value.
                    CurrentImagePath = FilteredPhotos[0].Path;
                }
                // Each time the flipper shows a photo, the callback updates the current path, the
                // save button's tag and the counter. For example, index 2 of 7 displays "(3 of
                // 7)".
                var PhotoAdapter = new PhotoFlipperAdapter(_Context, FilteredPhotos, 0, (int Index, Photo Image) =>
                {
                    CurrentImagePath = Image.Path;
                    //Set the image path for saving...
                    SetTag(ConvertView.FindViewById<ImageView>(Resource.Id.DiseaseSaveButton), Image.ToString());
                    ConvertView.FindViewById<TextView>(Resource.Id.DiseaseImageCounter).Text = "(" + (Index + 1).ToString() + " of " + ImageCollection.Count + ")";
                }, true);
                // View changes must happen on the UI thread, so the flipper adapter, counter and
                // ad text are set from here rather than from the task.
                _Context.RunOnUiThread(() =>
                {
                    // PhotoFlipper is only set when a page is inflated, so it is looked up here if
                    // it is still null.
                    if (PhotoFlipper == null)
                    {
                        PhotoFlipper = ConvertView.FindViewById<AdapterViewFlipper>(Resource.Id.FullscreenImageFlipper);
                    }
                    PhotoFlipper.Adapter = PhotoAdapter;
                    ImagesCounter.Text = "(1 of " + ImageCollection.Count + ")";
                    // The advert text counts every loaded photo, not only the filtered ones, and
                    // adds the postmortem wording when any postmortem photos exist.
                    Utility.SetText(ImagesAdInfo, "View up to <b>" + Images.Count + " symptom" + (App.Settings.CurrentPostmortemPhotoCount > 0 ? "/postmortem" : "") + " photos</b> of this disease in the full version.");
                });
            });
            // The task starts on the thread pool, and the visibility setup below runs right away
            // without waiting for it.
            LoadImages.Start();
            // When the gate passes, the counter, settings buttons and more-images host are shown
            // and the trial placeholders hidden. The image host is shown only if images are both
            // allowed and switched on.
            if (int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1 || int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 1)
            {
                MoreImageHost.Visibility = ViewStates.Visible;
                ImagesCounter.Visibility = ViewStates.Visible;
                SettingsForImages.Visibility = ViewStates.Visible;
                HostForMoreOptions.Visibility = ViewStates.Gone;
                HostForMoreOptions0.Visibility = ViewStates.Gone;
                // ImagesDisabled overrides ShowImages here, but the branch below checks only
                // ShowImages.
                if (!App.Settings.ImagesDisabled && App.Settings.ShowImages)
                {
                    ImageHost.Visibility = ViewStates.Visible;
                    UpdateImageSize();
                }
                else
                {
                    ImageHost.Visibility = ViewStates.Gone;
                }
                return;
            }
            // When the gate fails, the trial and purchase placeholders replace the counter and
            // settings buttons.
            MoreImageHost.Visibility = ViewStates.Gone;
            ImagesCounter.Visibility = ViewStates.Gone;
            SettingsForImages.Visibility = ViewStates.Gone;
            HostForMoreOptions.Visibility = ViewStates.Visible;
            HostForMoreOptions0.Visibility = ViewStates.Visible;
            if (App.Settings.ShowImages)
            {
                ImageHost.Visibility = ViewStates.Visible;
                UpdateImageSize();
            }
            else
            {
                ImageHost.Visibility = ViewStates.Gone;
            }
        }

        private void ConfigureSummary(View ConvertView, int Position)
        {
            //Load the summary data
            bool ContentChangedInText = false;
            // The highlighted layout is used only when a search exists and its keyword appears in
            // the disease's combined summary text.
            if (HighlightSearch != null)
            {
                ContentChangedInText = HighlightSearch.ContainsKeyword(_Items[Position].AllSummary());
            }
            // With a match, every summary field is highlighted and the summary is forced open. The
            // toggle is disabled so the matches cannot be collapsed out of view.
            if (ContentChangedInText)
            {
                Utility.SetText(ConvertView.FindViewById<TextView>(Resource.Id.DiseaseCategory), HighlightSearch.HighlightKeyword(_Items[Position].CategoryName));
                Utility.SetText(ConvertView.FindViewById<TextView>(Resource.Id.DiseaseOccurrence), HighlightSearch.HighlightKeyword(_Items[Position].Occurence));
                Utility.SetText(ConvertView.FindViewById<TextView>(Resource.Id.DiseaseCommonHost), HighlightSearch.HighlightKeyword(_Items[Position].Affects));
                Utility.SetText(ConvertView.FindViewById<TextView>(Resource.Id.DiseaseAnimalAge), HighlightSearch.HighlightKeyword(_Items[Position].AgeAffected));
                Utility.SetText(ConvertView.FindViewById<TextView>(Resource.Id.DiseaseInfectivityLevel), HighlightSearch.HighlightKeyword(_Items[Position].InfectiousLevel));
                Utility.SetText(ConvertView.FindViewById<TextView>(Resource.Id.DiseaseMortalityLevel), HighlightSearch.HighlightKeyword(_Items[Position].MortalityLevel));
                Utility.SetText(ConvertView.FindViewById<TextView>(Resource.Id.DiseaseSpecialNote), HighlightSearch.HighlightKeyword(_Items[Position].SpecialNote));
                ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent1).Visibility = ViewStates.Visible;
                TextView ViewAll = ConvertView.FindViewById<TextView>(Resource.Id.SummaryToggler);
                ViewAll.Text = "Show All";
                ViewAll.Enabled = false;
                ViewAll.SetTextColor(DisabledButtonColor);
                //Scroll
                if (ContentChangedInText && HighlightSearch.Type == SearchResult.Locations.DiseaseSummary)
                {
                    // The scroll is posted 200 ms later, so the page's new layout exists before
                    // ScrollToPoint reads the group position.
                    new Handler().PostDelayed(() =>
                    {
                        ScrollToPoint(ScrollPoints.Summary);
                    }, 200);
                }
            }
            else
            {
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseCategory).Text = _Items[Position].CategoryName;
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseOccurrence).Text = _Items[Position].Occurence;
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseCommonHost).Text = _Items[Position].Affects;
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseAnimalAge).Text = _Items[Position].AgeAffected;
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseInfectivityLevel).Text = _Items[Position].InfectiousLevel;
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseMortalityLevel).Text = _Items[Position].MortalityLevel;
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseSpecialNote).Text = _Items[Position].SpecialNote;
                // Without a match, the summary follows IsSummaryExpanded and the toggle is
                // re-enabled, undoing any disabled state left from a highlighted bind of this
                // reused view.
                ConvertView.FindViewById<LinearLayout>(Resource.Id.DiseaseContent1).Visibility = IsSummaryExpanded ? ViewStates.Visible : ViewStates.Gone;
                TextView ViewAll = ConvertView.FindViewById<TextView>(Resource.Id.SummaryToggler);
                ViewAll.Text = IsSummaryExpanded ? "Show Less" : "Show All";
                ViewAll.Enabled = true;
                ViewAll.SetTextColor(EnabledButtonColor);
            }
        }

        private void ConfigureDescription(View ConvertView, int Position)
        {
            // Shows either the first paragraph or all paragraphs of the description. A search
            // match forces all paragraphs, highlighted, and disables the toggle.
            TextView ViewMore = ConvertView.FindViewById<TextView>(Resource.Id.DescriptionToggler);
            bool ContentChangedInText = false;
            if (HighlightSearch != null)
            {
                ContentChangedInText = HighlightSearch.ContainsKeyword(_Items[Position].Description);
            }
            if (ContentChangedInText)
            {
                // Highlighting is applied to the full description, so a keyword outside the first
                // paragraph is still shown.
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseContent2).SetText(Android.Text.Html.FromHtml(HighlightSearch.HighlightKeyword(_Items[Position].AllParagraphsOfDescription())), TextView.BufferType.Spannable);
                // Scrolls to the description only when the search found its match there.
                if (HighlightSearch.Type == SearchResult.Locations.DiseaseDescription)
                {
                    new Handler().PostDelayed(() =>
                    {
                        ScrollToPoint(ScrollPoints.Description);
                    }, 200);
                }
            }
            else
            {
                ConvertView.FindViewById<TextView>(Resource.Id.DiseaseContent2).SetText(Android.Text.Html.FromHtml(IsDescriptionExpanded ? _Items[Position].AllParagraphsOfDescription() : _Items[Position].FirstParagraphOfDescription()), TextView.BufferType.Spannable);
            }
            // The enabled text is "Read More..." while the disabled text is "Read More" without
            // dots.
            if (!ContentChangedInText)
            {
                ViewMore.Text = IsDescriptionExpanded ? "Show Less" : "Read More...";
                ViewMore.Enabled = true;
                ViewMore.SetTextColor(EnabledButtonColor);
            }
            else
            {
                ViewMore.Text = "Read More";
                ViewMore.Enabled = false;
                ViewMore.SetTextColor(DisabledButtonColor);
            }
        }

        private void ConfigureSeeAlso(View ConvertView, int Position)
        {
            // The list holds at most 3 related diseases when collapsed, or all of them when
            // SeeAlsoList gets -1.
            SectionBodyAdapter SeeAlsoAdapter = new SectionBodyAdapter(_Context, _Items[Position].SeeAlsoList(IsSeeAlsoExpanded ? -1 : 3), false);
            ListView CausativeListView = ConvertView.FindViewById<ListView>(Resource.Id.CausativeListView);
            CausativeListView.Adapter = SeeAlsoAdapter;
            // The position goes into the list's tag and the toggle's tag, so the item click and
            // the toggle both find the disease without reading CurrentPosition.
            SetTag(CausativeListView, Position.ToString());
            // The list's height is fitted to its items, up to 5. RequestLayout then lets the page
            // account for the new height inside the scroller.
            Utility.FitListViewHeightToItems(CausativeListView, maximumitems: 5);
            ConvertView.RequestLayout();
            // The count in brackets is always the full SeeAlso count, even when only 3 are listed.
            ConvertView.FindViewById<TextView>(Resource.Id.SeeAlsoContentCountView).Text = "(" + _Items[Position].SeeAlso.Count + ")";
            TextView ViewAll = ConvertView.FindViewById<TextView>(Resource.Id.SeeAlsoToggler);
            SetTag(ViewAll, Position.ToString());
            // Disabled only when both the listed count and the full count are 3 or fewer. For
            // example, 2 entries give a disabled "Show All", while 7 entries collapsed list 3 and
            // keep the toggle enabled.
            ViewAll.Enabled = SeeAlsoAdapter.Count <= 3 && _Items[Position].SeeAlso.Count <= 3 ? false : true;
            ViewAll.SetTextColor(SeeAlsoAdapter.Count <= 3 && _Items[Position].SeeAlso.Count <= 3 ? DisabledButtonColor : EnabledButtonColor);
            // A disabled toggle always reads "Show All". An enabled one reads "Show Less" or "Show
            // All" from the expanded flag.
            ViewAll.Text = !ViewAll.Enabled ? "Show All" : IsSeeAlsoExpanded ? "Show Less" : "Show All";
        }

        /// <summary>
        /// Shows the prevention text as one entry or as bullet rows when the gate passes, and a
        /// trial notice with the number of measures when it fails. Bullet rows use ids starting at
        /// 3001.
        /// </summary>
        private void ConfigurePrevention(View ConvertView, int Position)
        {
            LinearLayout MoreContent = ConvertView.FindViewById<LinearLayout>(Resource.Id.PreventionContentHost);
            LinearLayout ContentWrapper = ConvertView.FindViewById<LinearLayout>(Resource.Id.PreventionContent);
            TextView ContentCountView = ConvertView.FindViewById<TextView>(Resource.Id.PreventionContentCountView);
            TextView TogglerButton = ConvertView.FindViewById<TextView>(Resource.Id.PreventionToggler);
            LinearLayout MoreNoticeHost = ConvertView.FindViewById<LinearLayout>(Resource.Id.PreventionNoticeHost);
            LinearLayout HostButtons = ConvertView.FindViewById<LinearLayout>(Resource.Id.PreventionPromptButtonHost);
            TextView HostButtonsText = ConvertView.FindViewById<TextView>(Resource.Id.PreventionTrialStatusTextView);
            TextView HostNoticeText = ConvertView.FindViewById<TextView>(Resource.Id.PreventionAdPrompter);

            // The same either-entry store gate used for symptoms and treatment.
            if (int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1 || int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 1)
            {
                MoreContent.Visibility = ViewStates.Visible;
                ContentCountView.Visibility = ViewStates.Visible;
                ContentWrapper.Visibility = ViewStates.Visible;
                MoreNoticeHost.Visibility = ViewStates.Gone;
                HostButtons.Visibility = ViewStates.Gone;

                TextView Content = ConvertView.FindViewById<TextView>(Resource.Id.PreventionContentText);
                bool ContentChangedInText = false;
                if (HighlightSearch != null)
                {
                    ContentChangedInText = HighlightSearch.ContainsKeyword(_Items[Position].Prevention);
                }

                // A text with no ";" is shown whole in the single text view, with no count and a
                // disabled toggle.
                if (!_Items[Position].Prevention.Contains(";")) //We just display it as a single data entry
                {
                    ConvertView.FindViewById<TextView>(Resource.Id.PreventionContentCountView).Text = "";
                    Content.Visibility = ViewStates.Visible;
                    if (ContentChangedInText)
                    {
                        Utility.SetText(Content, HighlightSearch.HighlightKeyword(_Items[Position].Prevention));
                    }
                    else
                    {
                        Utility.SetText(Content, _Items[Position].Prevention);
                    }
                    //We hide other possible views created to ensure that old content is not maintained
                    for (int i = 0; i < TotalPreventionViews; i++)
                    {
                        // MustCreate is false, so no row is inflated here. Rows that exist from an
                        // earlier multi-entry disease are hidden, and missing ids return null.
                        View _Tem = GetBulletPoint(ConvertView, null, i, false, 3000, ref TotalPreventionViews);
                        if (_Tem != null)
                        {
                            _Tem.Visibility = ViewStates.Gone;
                        }
                    }
                    //and ensure that button does not work
                    TogglerButton.Text = "Show All";
                    TogglerButton.Enabled = false;
                    TogglerButton.SetTextColor(DisabledButtonColor);
                    // This sets the view's own Tag property to a fixed string, not the Tags map
                    // entry that the toggle's click handler reads.
                    TogglerButton.Tag = "17";
                    return;
                }
                //At this point there are multiple views to display, Add a list of content to the parent dynamically, and with the count
                Content.Visibility = ViewStates.Gone;
                // Rows come from PreventionList, which is used when the text contains ";".
                List<string> _PreventionList = _Items[Position].PreventionList();
                List<string> HiddenViews = new List<string>();
                // Loops over the larger of the entry count and the rows already created. For
                // example, 4 entries after a disease with 6 rows give len 6, and rows at indices 4
                // and 5 are hidden.
                int len = _PreventionList.Count > TotalPreventionViews ? _PreventionList.Count : TotalPreventionViews;
                ConvertView.FindViewById<TextView>(Resource.Id.PreventionContentCountView).Text = "(" + _PreventionList.Count + ")";
                for (int i = 0; i < len; i++)
                {
                    // Rows are created only for indices that have an entry. Higher indices only
                    // hide rows that already exist.
                    bool MustCreate = i < _PreventionList.Count;
                    View _Temp = GetBulletPoint(ConvertView, MoreContent, i, MustCreate, 3000, ref TotalPreventionViews);
                    if (MustCreate)
                    {
                        TextView _Text = _Temp.FindViewById<TextView>(Resource.Id.symptomtext);
                        _Text.Tag = "14";
                        if (ContentChangedInText)
                        {
                            Utility.SetText(_Text, HighlightSearch.HighlightKeyword(_PreventionList[i]));
                        }
                        else
                        {
                            Utility.SetText(_Text, _PreventionList[i]);
                        }
                        // A reused row is already inside MoreContent, and only a new row with no
                        // parent is added, so no row is added twice.
                        if (_Temp.Parent == null)
                        {
                            MoreContent.AddView(_Temp);
                        }
                        // Without a search match and while collapsed, rows past the third are
                        // hidden, and their ids are joined into the toggle's tag. For example, 5
                        // entries hide the rows with ids 3004 and 3005.
                        if (!ContentChangedInText && !IsPreventionExpanded && i + 1 > 3)
                        {
                            //We hide it, and keep a record of it id.
                            _Temp.Visibility = ViewStates.Gone;
                            HiddenViews.Add(_Temp.Id.ToString());
                        }
                        else
                        {
                            _Temp.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        if (_Temp != null)
                        {
                            _Temp.Visibility = ViewStates.Gone;
                        }
                    }
                }
                //Final check of visibility of toggle button
                if (ContentChangedInText)
                {
                    TogglerButton.Enabled = false;
                    TogglerButton.SetTextColor(DisabledButtonColor);
                    TogglerButton.Text = "Show All";
                    TogglerButton.Tag = "17";
                }
                else
                {
                    // The toggle is enabled only for more than 3 entries, the same limit the hide
                    // rule uses.
                    TogglerButton.Enabled = _PreventionList.Count <= 3 ? false : true;
                    TogglerButton.SetTextColor(_PreventionList.Count <= 3 ? DisabledButtonColor : EnabledButtonColor);
                    TogglerButton.Tag = _PreventionList.Count <= 3 ? "17" : "12";
                    TogglerButton.Text = !TogglerButton.Enabled ? "Show All" : IsPreventionExpanded ? "Show Less" : "View All";
                    // Stores the hidden row ids, joined with "|", for the toggle's click handler.
                    // When expanded, the list is empty, so collapsing through that handler hides
                    // nothing until the next rebind.
                    SetTag(TogglerButton, Utility.ListToString(HiddenViews, "|"));
                }
                //Scroll
                if (ContentChangedInText && HighlightSearch.Type == SearchResult.Locations.DiseasePrevention)
                {
                    new Handler().PostDelayed(() =>
                    {
                        ScrollToPoint(ScrollPoints.Prevention);
                    }, 200);
                }
            }
            else
            {
                MoreContent.Visibility = ViewStates.Gone;
                ContentCountView.Visibility = ViewStates.Gone;
                ContentWrapper.Visibility = ViewStates.Gone;
                MoreNoticeHost.Visibility = ViewStates.Visible;
                HostButtons.Visibility = ViewStates.Visible;
                // When the gate fails, the trial button text follows the same entry-2 check as the
                // images prompt.
                HostButtonsText.Text = int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 5 ? "CHECK TRIAL STATUS" : "START FREE TRIAL";
                if (!_Items[Position].Prevention.Contains(";")) //We just display it as a single data entry
                {
                    Utility.SetText(HostNoticeText, "Learn about how to prevent the occurrence of this disease in the full version.");
                }
                else
                {
                    // The notice counts the measures from PreventionList so the prompt states how
                    // many are withheld.
                    Utility.SetText(HostNoticeText, "Learn about <b>" + _Items[Position].PreventionList().Count + " preventive measures(s)</b> that will help avoid occurrence of this disease in the full version.");
                }
            }
        }

        /// <summary>
        /// Mirrors ConfigurePrevention for the treatment text, with bullet row ids starting at 2001
        /// and TotalTreatmentViews as the count of created rows.
        /// </summary>
        private void ConfigureTreatment(View ConvertView, int Position)
        {
            LinearLayout MoreContent = ConvertView.FindViewById<LinearLayout>(Resource.Id.TreatmentContentHost);
            LinearLayout ContentWrapper = ConvertView.FindViewById<LinearLayout>(Resource.Id.TreatmentContent);
            TextView ContentCountView = ConvertView.FindViewById<TextView>(Resource.Id.TreatmentContentCountView);
            TextView TogglerButton = ConvertView.FindViewById<TextView>(Resource.Id.TreatmentToggler);
            LinearLayout MoreNoticeHost = ConvertView.FindViewById<LinearLayout>(Resource.Id.TreatmentNoticeHost);
            LinearLayout HostButtons = ConvertView.FindViewById<LinearLayout>(Resource.Id.TreatmentPromptButtonHost);
            TextView HostButtonsText = ConvertView.FindViewById<TextView>(Resource.Id.TreatmentTrialStatusTextView);
            TextView HostNoticeText = ConvertView.FindViewById<TextView>(Resource.Id.TreatmentAdPrompter);

            // When the gate fails, the else branch hides the content and shows the trial notice
            // and buttons.
            if (int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1 || int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 1)
            {
                MoreContent.Visibility = ViewStates.Visible;
                ContentCountView.Visibility = ViewStates.Visible;
                ContentWrapper.Visibility = ViewStates.Visible;
                MoreNoticeHost.Visibility = ViewStates.Gone;
                HostButtons.Visibility = ViewStates.Gone;
                TextView Content = ConvertView.FindViewById<TextView>(Resource.Id.TreatmentContentText);
                bool ContentChangedInText = false;
                if (HighlightSearch != null)
                {
                    ContentChangedInText = HighlightSearch.ContainsKeyword(_Items[Position].Treatment);
                }

                // A text with no ";" is a single entry: no count, the whole text in one view, and
                // a disabled toggle.
                if (!_Items[Position].Treatment.Contains(";")) //We just display it as a single data entry
                {
                    ContentCountView.Text = "";
                    Content.Visibility = ViewStates.Visible;
                    if (ContentChangedInText)
                    {
                        Utility.SetText(Content, HighlightSearch.HighlightKeyword(_Items[Position].Treatment));
                    }
                    else
                    {
                        Utility.SetText(Content, _Items[Position].Treatment);
                    }
                    //We hide other possible views created to ensure that old content is not maintained
                    for (int i = 0; i < TotalTreatmentViews; i++)
                    {
                        // Hides treatment rows from earlier binds without creating new ones, since
                        // MustCreate is false.
                        View _Tem = GetBulletPoint(ConvertView, null, i, false, 2000, ref TotalTreatmentViews);
                        if (_Tem != null)
                        {
                            _Tem.Visibility = ViewStates.Gone;
                        }
                    }
                    //and ensure that button does not work
                    TogglerButton.Text = "Show All";
                    TogglerButton.Enabled = false;
                    TogglerButton.SetTextColor(DisabledButtonColor);
                    TogglerButton.Tag = "17";
                    return;
                }
                //At this point there are multiple views to display, Add a list of content to the parent dynamically, and with the count
                Content.Visibility = ViewStates.Gone;
                List<string> _TreatmentList = _Items[Position].TreatmentList();
                List<string> HiddenViews = new List<string>();
                // Takes the larger of the entry count and the rows already created, so rows from a
                // longer earlier treatment list get hidden.
                int len = _TreatmentList.Count > TotalTreatmentViews ? _TreatmentList.Count : TotalTreatmentViews;
                ContentCountView.Text = "(" + _TreatmentList.Count + ")";
                for (int i = 0; i < len; i++)
                {
                    bool MustCreate = i < _TreatmentList.Count;
                    // Row ids are 2000 plus the 1-based index, so index 0 is 2001. They share the
                    // id lookup in Root with the prevention and symptom rows, which start at other
                    // offsets.
                    View _Temp = GetBulletPoint(ConvertView, MoreContent, i, MustCreate, 2000, ref TotalTreatmentViews);
                    if (MustCreate)
                    {
                        TextView _Text = _Temp.FindViewById<TextView>(Resource.Id.symptomtext);
                        _Text.Tag = "14";
                        if (ContentChangedInText)
                        {
                            Utility.SetText(_Text, HighlightSearch.HighlightKeyword(_TreatmentList[i]));
                        }
                        else
                        {
                            Utility.SetText(_Text, _TreatmentList[i]);
                        }
                        if (_Temp.Parent == null)
                        {
                            MoreContent.AddView(_Temp);
                        }
                        // Rows past the third stay hidden while collapsed and unhighlighted, and
                        // their ids are collected for the toggle.
                        if (!ContentChangedInText && !IsTreatmentExpanded && i + 1 > 3)
                        {
                            //We hide it, and keep a record of it id.
                            _Temp.Visibility = ViewStates.Gone;
                            HiddenViews.Add(_Temp.Id.ToString());
                        }
                        else
                        {
                            _Temp.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        if (_Temp != null)
                        {
                            _Temp.Visibility = ViewStates.Gone;
                        }
                    }
                }
                //Final check of visibility of toggle button
                if (ContentChangedInText)
                {
                    TogglerButton.Enabled = false;
                    TogglerButton.SetTextColor(DisabledButtonColor);
                    TogglerButton.Text = "Show All";
                    TogglerButton.Tag = "17";
                }
                else
                {
                    TogglerButton.Enabled = _TreatmentList.Count <= 3 ? false : true;
                    TogglerButton.SetTextColor(_TreatmentList.Count <= 3 ? DisabledButtonColor : EnabledButtonColor);
                    // This sets the view's own Tag property to a fixed string, separate from the
                    // hidden-row list stored in the Tags map.
                    TogglerButton.Tag = _TreatmentList.Count <= 3 ? "17" : "12";
                    TogglerButton.Text = !TogglerButton.Enabled ? "Show All" : IsTreatmentExpanded ? "Show Less" : "View All";
                    SetTag(TogglerButton, Utility.ListToString(HiddenViews, "|"));
                }
                //Scroll
                if (ContentChangedInText && HighlightSearch.Type == SearchResult.Locations.DiseaseTreatment)
                {
                    new Handler().PostDelayed(() =>
                    {
                        ScrollToPoint(ScrollPoints.Treatment);
                    }, 200);
                }
            }
            else
            {
                MoreContent.Visibility = ViewStates.Gone;
                ContentCountView.Visibility = ViewStates.Gone;
                ContentWrapper.Visibility = ViewStates.Gone;
                MoreNoticeHost.Visibility = ViewStates.Visible;
                HostButtons.Visibility = ViewStates.Visible;
                // Trial button text follows the same entry-2 check used elsewhere.
                HostButtonsText.Text = int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 5 ? "CHECK TRIAL STATUS" : "TRY IT FOR FREE";
                if (!_Items[Position].Treatment.Contains(";")) //We just display it as a single data entry
                {
                    Utility.SetText(HostNoticeText, "Get <b>treatment information</b> including suggested medication for this disease in the full version.");
                }
                else
                {
                    Utility.SetText(HostNoticeText, "Get <b>" + _Items[Position].TreatmentList().Count + " treatment step(s)</b> including suggested medication for this disease in the full version.");
                }
            }
        }

        /// <summary>
        /// Builds clickable symptom rows with ids from 1001 and, when notes exist, info icons. Five
        /// rows show unless expanded with the gate passing or a search matches. Postmortem hosts
        /// are hidden at the end.
        /// </summary>
        private void ConfigureSymptoms(View ConvertView, int Position)
        {
            LinearLayout MoreContent = ConvertView.FindViewById<LinearLayout>(Resource.Id.MoreContentHost);
            LinearLayout ContentWrapper = ConvertView.FindViewById<LinearLayout>(Resource.Id.SymptomsContent);
            TextView ContentCountView = ConvertView.FindViewById<TextView>(Resource.Id.SymptomContentCountView);
            TextView TogglerButton = ConvertView.FindViewById<TextView>(Resource.Id.SymptomsToggler);
            // The store gate, computed once here. It also decides whether the expanded state may
            // be kept.
            bool HaveFullVersion = int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1 || int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 1;
            List<string> HiddenViews = new List<string>();
            bool IsNewView = false;
            // Takes the larger of the symptom count and the rows already created, so rows from a
            // disease with more symptoms get hidden.
            int len = _Items[Position].Symptoms.Count > TotalSymptomViews ? _Items[Position].Symptoms.Count : TotalSymptomViews;
            bool ContentChangedInText = false;
            if (HighlightSearch != null)
            {
                // The keyword is checked against all symptom names together, so one match
                // highlights and opens the whole list.
                ContentChangedInText = HighlightSearch.ContainsKeyword(_Items[Position].AllSymptomNames());
            }
            //If we have been demoted, fix to not expanded
            if (!HaveFullVersion)
            {
                // When the gate fails, the expanded flag is forced off in memory, but App.Settings
                // keeps its stored value.
                IsSymptomsExpanded = false;
            }
            ContentCountView.Text = "(" + _Items[Position].Symptoms.Count + ")";
            for (int i = 0; i < len; i++)
            {
                bool MustCreate = i < _Items[Position].Symptoms.Count;
                // Returns an existing row, inflates one when needed, or returns null for an index
                // past the entries with no row. IsNewView tells whether its handlers still need
                // wiring.
                View _Tem = GetBulletButton(ConvertView, MoreContent, i, MustCreate, out IsNewView);
                if (MustCreate)
                {
                    // A new row's children still carry the layout ids, while a reused row's
                    // children were renumbered on an earlier bind. For example, at index 2 a
                    // reused row's text is found under symptomtext minus 200.
                    TextView _Text = _Tem.FindViewById<TextView>(Resource.Id.symptomtext - (IsNewView ? 0 : i * 100));
                    // Renumbering gives each row's text a distinct id, so the Tags map, which is
                    // keyed by Id, holds a separate payload per row. Row 0 keeps the layout id.
                    _Text.Id = Resource.Id.symptomtext - i * 100;
                    _Text.Text = _Items[Position].Symptoms[i];
                    _Text.Tag = "14";
                    if (ContentChangedInText)
                    {
                        Utility.SetText(_Text, HighlightSearch.HighlightKeyword(_Items[Position].Symptoms[i]));
                    }
                    else
                    {
                        Utility.SetText(_Text, _Items[Position].Symptoms[i]);
                    }
                    SetTag(_Text, _Items[Position].Symptoms[i] + "|" + _Items[Position].Name);
                    // The info icon is found and renumbered by the same rule as the text, using
                    // symptominfo minus index times 100.
                    ImageView _Info = _Tem.FindViewById<ImageView>(Resource.Id.symptominfo - (IsNewView ? 0 : i * 100));
                    if (App.SCREEN_SIZE == ScreenSizes.Large)
                    {
                        // On large screens the info icon is set to 80% of the button size, for
                        // example 100 gives 80.
                        _Info.LayoutParameters.Width = (int)(App.BUTTON_SIZE * 0.8);
                        _Info.LayoutParameters.Height = (int)(App.BUTTON_SIZE * 0.8);
                    }
                    _Info.Id = Resource.Id.symptominfo - i * 100;
                    //Following, we can only see more if we have an equivalent note
                    _Info.Visibility = !string.IsNullOrEmpty(_Items[Position].SymptomNotes[i]) ? ViewStates.Visible : ViewStates.Gone;
                    // The icon's tag holds the position and the symptom name joined by "|", which
                    // SymptomNoteClicked splits to find the notes.
                    SetTag(_Info, Position.ToString() + "|" + _Items[Position].Symptoms[i]);
                    // Handlers are attached only to newly inflated rows, so a reused row does not
                    // get the same handler twice. The handlers read the tags, which each bind
                    // refreshes.
                    if (IsNewView)
                    {
                        _Text.Click += SymptomItemClicked;
                        _Info.Click += SymptomNoteClicked;
                    }
                    // Only rows with no parent are added, so reused rows keep their place in
                    // MoreContent.
                    if (_Tem.Parent == null)
                    {
                        MoreContent.AddView(_Tem);
                    }
                    // The limit here is 5 rows rather than 3. Rows stay hidden unless a search
                    // matches, or the gate passes and the section is expanded.
                    if (!ContentChangedInText && (!HaveFullVersion || !IsSymptomsExpanded) && i + 1 > 5)
                    {
                        //We hide it, and keep a record of it id.
                        _Tem.Visibility = ViewStates.Gone;
                        HiddenViews.Add(_Tem.Id.ToString());
                    }
                    else
                    {
                        _Tem.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    if (_Tem != null)
                    {
                        _Tem.Visibility = ViewStates.Gone;
                    }
                }
            }
            // The symptom prompt button's tag gets the disease name for its click handler.
            SetTag(ConvertView.FindViewById<TextView>(Resource.Id.SymptomLogisticPrompter), _Items[Position].Name);
            //I prefer this, and even if we do not have the full version, we can show symptom images
            if (ContentChangedInText)
            {
                TogglerButton.Enabled = false;
                TogglerButton.SetTextColor(DisabledButtonColor);
                TogglerButton.Text = "Show All";
                TogglerButton.Tag = "17";
            }
            else
            {
                // The toggle is enabled for more than 5 symptoms even when the gate fails. Its
                // click handler then opens the purchase advert instead of expanding.
                TogglerButton.Enabled = _Items[Position].Symptoms.Count <= 5 ? false : true;
                TogglerButton.SetTextColor(_Items[Position].Symptoms.Count <= 5 ? DisabledButtonColor : EnabledButtonColor);
                TogglerButton.Tag = _Items[Position].Symptoms.Count <= 5 ? "17" : "12";
                TogglerButton.Text = !TogglerButton.Enabled ? "Show All" : IsSymptomsExpanded ? "Show Less" : "View All";
                SetTag(TogglerButton, Utility.ListToString(HiddenViews, "|"));
            }
            //Scroll
            if (ContentChangedInText && HighlightSearch.Type == SearchResult.Locations.DiseaseSymptomNames)
            {
                // Scrolls to the symptoms only when the search match came from symptom names,
                // after the same 200 ms delay used elsewhere.
                new Handler().PostDelayed(() =>
                {
                    ScrollToPoint(ScrollPoints.Symptoms);
                }, 200);
            }
            //At least don't show this content during postmorten
            LinearLayout HostPostmortemContent = ConvertView.FindViewById<LinearLayout>(Resource.Id.PostmortemContentHost);
            LinearLayout HostNoticeContent = ConvertView.FindViewById<LinearLayout>(Resource.Id.PostmortemNoticeHost);
            // Both postmortem hosts are hidden on every bind, whatever the gate or search state.
            HostPostmortemContent.Visibility = ViewStates.Gone;
            HostNoticeContent.Visibility = ViewStates.Gone;
        }

        //Delegates and other opertaions like the TOOLTIP
        //Since we will have recall the screen, there will be problem will handling these
        private void SymptomNoteClicked(object sender, EventArgs e)
        {
            // Shows a symptom's notes as a tip when the gate passes, otherwise it opens the
            // purchase advert.
            if (int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1 || int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 1)
            {
                // The tag is "position|symptom", as ConfigureSymptoms stores it, so Hints[0]
                // indexes _Items and Hints[1] is matched against the notes.
                string[] Hints = GetTag((View)sender).Split('|');
                List<Tuple<string, string>> SymptomNotes = _Items[int.Parse(Hints[0])].SymptomNotesList();
                int pos = 0;
                // pos becomes the index of the first note whose first item contains the symptom
                // name as a substring, or the list count if none does. For example, "Cough" would
                // also match "Coughing".
                foreach (Tuple<string, string> T in SymptomNotes)
                {
                    if (T.Item1.Contains(Hints[1]))
                    {
                        break;
                    }
                    pos++;
                }
                // ShowTip gets the whole notes list and the starting index, and an empty list
                // shows nothing.
                if (SymptomNotes.Count > 0)
                {
                    App.ShowTip(_Context, ((View)sender).Parent as ViewGroup, SymptomNotes, pos);
                }
            }
            else
            {
                App.ShowBuyAdvert(Utility.CurrentActivity, App.AppFeatures.AllSymptoms);
            }

        }
        private void SymptomItemClicked(object sender, EventArgs e)
        {
            // Reports a clicked symptom and its disease to the owner and logs both by index when
            // the gate passes, otherwise it opens the purchase advert.
            if (int.Parse(Utility.ReadState(App.GetStore(null)[1], 0, "‡", "")) == 1 || int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 1)
            {
                // The text's tag is "symptom|disease". Splitting on '|' assumes neither name
                // contains that character.
                string[] Data = GetTag((View)sender).Split('|');
                _OnSymptomSelectedCallback?.Invoke(Data[0], Data[1]);
                App.Events.Log(ApplicationLogging.EventTypes.DiseaseSymptomSelected, App.IndexOf(DataKinds.Symptoms, Data[0]).ToString() + "|" + App.IndexOf(DataKinds.Diseases, Data[1]).ToString());
            }
            else
            {
                App.ShowBuyAdvert(Utility.CurrentActivity, App.AppFeatures.AllSymptoms);
            }
        }

        #region TAGS
        /// <summary>
        /// Payloads are keyed by view Id, so views with the same Id, including ones that never had
        /// an id set, share one entry. A missing key returns DefaultValue, which is empty by
        /// default.
        /// </summary>
        private string GetTag(View Owner, string DefaultValue = "")
        {
            lock (Tags)
            return (Tags.ContainsKey(Owner.Id)) ? Tags[Owner.Id] : DefaultValue;
        }
        /// <summary>
        /// Adds or replaces the payload for the view's Id under the same lock that GetView's clear
        /// and GetTag use, since the image task writes tags from a background thread.
        /// </summary>
        private void SetTag(View Owner, string Data)
        {
            lock (Tags)
            if (!Tags.ContainsKey(Owner.Id))
            {
                Tags.Add(Owner.Id, Data);
            }
            else
            {
                Tags[Owner.Id] = Data;
            }
        }
        #endregion

        //After making a click event, scroll to the scroll point
        private enum ScrollPoints
        {
            Images, Summary, Description, Symptoms, Treatment, Prevention, SeeAlso
        }
        /// <summary>
        /// Smoothly scrolls the page scroller of Root to the group for the chosen section. The
        /// target is the group's Left and Top, which are relative to its parent.
        /// </summary>
        private void ScrollToPoint(ScrollPoints ScrollTo)
        {
            // The scroller and the groups are looked up under Root, so this always acts on the
            // latest page.
            ScrollView MainScroller = Root.FindViewById< ScrollView>(Resource.Id.DiseaseViewScroller);
            Point _Point = null;
            switch (ScrollTo)
            {
                case ScrollPoints.Images:
                    _Point = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.DiseaseImageHost));
                    break;
                case ScrollPoints.Summary:
                    _Point = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.SummaryViewGroup));
                    break;
                case ScrollPoints.Description:
                    _Point = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.DescriptionViewGroup));
                    break;
                case ScrollPoints.Symptoms:
                    _Point = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.SymptomsViewGroup));
                    break;
                case ScrollPoints.Treatment:
                    _Point = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.TreatmentViewGroup));
                    break;
                case ScrollPoints.Prevention:
                    _Point = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.PreventionViewHost));
                    break;
                case ScrollPoints.SeeAlso:
                    _Point = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.SeeAlsoViewGroup));
                    break;
            };
            // Nothing scrolls if the scroller or the group is missing from the page. A missing
            // group would already have failed inside GetScrollPoint.
            if (MainScroller != null && _Point != null)
            {
                MainScroller.SmoothScrollTo(_Point.X, _Point.Y);
            }
        }

        /// <summary>
        /// Adds or replaces the scroll offset stored for this disease name in App.ScrollRecord.
        /// </summary>
        private void UpdateScrollChange(string DiseaseName, int ScrollX, int ScrollY)
        {
            if (!App.ScrollRecord.ContainsKey(DiseaseName))
            {
                App.ScrollRecord.Add(DiseaseName, new Point(ScrollX, ScrollY));
            }
            else
            {
                App.ScrollRecord[DiseaseName] = new Point(ScrollX, ScrollY);
            }
        }
        /// <summary>
        /// Uses the view's current layout position, which is only up to date after a layout pass.
        /// This is why the search scrolls are posted with a delay.
        /// </summary>
        private Point GetScrollPoint(View CheckView)
        {
            return new Point(CheckView.Left, CheckView.Top);
        }

        /// <summary>
        /// Finds symptom row 1000 plus the 1-based index under Root. If the row is missing and
        /// MustCreate is true, it inflates template_symptom, sets its id and marks it new.
        /// Otherwise it may return null.
        /// </summary>
        private View GetBulletButton(View Root, LinearLayout Parent, int Index, bool MustCreate, out bool IsNew)
        {
            View Template = null;
            IsNew = false;
            // Index 0 maps to id 1001, index 4 to 1005, matching the ids the symptom toggle's
            // hidden list stores.
            Template = Root.FindViewById(1000 + (Index + 1));
            if (Template == null)
            {
                if (MustCreate)
                {
                    LayoutInflater Inflator = (LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService);
                    Template = Inflator.Inflate(Resource.Layout.template_symptom, Parent, false);
                    Template.Id = 1000 + (Index + 1);
                    IsNew = true;
                    // The created-row count grows by one only when a row at a new highest index is
                    // made. For example, index 3 raises it from 3 to 4.
                    if (Index + 1 > TotalSymptomViews)
                    {
                        TotalSymptomViews++;
                    }
                }
            }
            return Template;
        }
        /// <summary>
        /// Same lookup-or-create rule as GetBulletButton, using StartIdIndex plus the 1-based index
        /// and a caller-owned counter passed by ref. It does not report whether the row is new.
        /// </summary>
        private View GetBulletPoint(View Root, LinearLayout Parent, int Index, bool MustCreate, int StartIdIndex, ref int ViewCount)
        {
            View Template = null;
            Template = Root.FindViewById(StartIdIndex + (Index + 1));
            if (Template == null)
            {
                if (MustCreate)
                {
                    LayoutInflater Inflator = (LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService);
                    Template = Inflator.Inflate(Resource.Layout.template_symptom_auto_removal_bullet, Parent, false);
                    Template.Id = StartIdIndex + (Index + 1);
                    // The counter passed by ref is the section's own field, so treatment and
                    // prevention keep separate totals.
                    if (Index + 1 > ViewCount)
                    {
                        ViewCount++;
                    }
                }
            }
            return Template;
        }

        /// <summary>
        /// Keeps an ad's host layout hidden until an ad loads, hides it again on failure, and logs
        /// ad clicks.
        /// </summary>
        private class CustomAdListener : AdListener
        {
            private Activity Context;
            private View AdHost;
            /// <summary>
            /// With HideHost true, the default, the host is hidden on the UI thread when the
            /// listener is created, before any load result.
            /// </summary>
            public CustomAdListener(Activity Context, View AdHost, bool HideHost = true)
            {
                this.Context = Context;
                this.AdHost = AdHost;
                if (HideHost)
                {
                    Context.RunOnUiThread(() =>
                    {
                        AdHost.Visibility = ViewStates.Gone;
                    });
                }
            }

            /// <summary>
            /// On a successful load, a host that is still hidden is shown 2000 ms later on the UI
            /// thread. A host that is already visible is left as it is.
            /// </summary>
            public override void OnAdLoaded()
            {
                base.OnAdLoaded();
                if (AdHost.Visibility == ViewStates.Gone)
                {
                    new Handler().PostDelayed(() =>
                    {
                        Context.RunOnUiThread(() =>
                        {
                            AdHost.Visibility = ViewStates.Visible;
                        });
                    }, 2000);
                }
            }

            /// <summary>
            /// A failed load hides the host on the UI thread, so an empty ad area does not stay on
            /// screen.
            /// </summary>
            public override void OnAdFailedToLoad(int ErrorCode)
            {
                base.OnAdFailedToLoad(ErrorCode);
                Context.RunOnUiThread(() =>
                {
                    AdHost.Visibility = ViewStates.Gone;
                });
            }

            /// <summary>
            /// Each click is logged as an ad click event with an empty payload.
            /// </summary>
            public override void OnAdClicked()
            {
                base.OnAdClicked();
                App.Events.Log(ApplicationLogging.EventTypes.GoogleAdClicked, "");
            }
        }

    }
}
