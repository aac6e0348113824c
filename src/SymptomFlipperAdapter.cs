/*
 * Builds one scrollable page per symptom name for an Android adapter view, filling in photos, an
 * optional disease-specific note, the description, clinical-sign attributes and a list of diseases
 * the symptom applies to. GetView inflates the page layout only when no recycled view is passed
 * in, and wires the click handlers of that new view at that point; on every call it then refreshes
 * the content for the requested position. The handlers do not capture the symptom; they read
 * per-view strings from the shared Tags dictionary, which GetView clears and the Configure methods
 * fill again, so a recycled page acts on whatever symptom it currently shows. Root, RootParent,
 * PhotoFlipper and CurrentPosition describe the most recently rendered page, and the public image
 * methods and scroll helpers act on that page, so GetView must have run first. Photos load on a
 * background task that hands the flipper its adapter on the UI thread.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using static BelroDex.Utility;

namespace BelroDex
{
    /// <summary>
    /// Shows the symptoms in a list, one page per symptom.
    /// </summary>
    public class SymptomFlipperAdapter : BaseAdapter, IContentImageFlipper
    {
        #region -=[ Private Fields ]=-

        /// <summary>
        /// Activity used to inflate layouts, load animations, anchor tips and get back onto the UI
        /// thread.
        /// </summary>
        private Android.App.Activity _Context;
        /// <summary>
        /// Symptom names, one per page; each name is also the key into App.AllSymptoms.
        /// </summary>
        private IList<String> _Items;
        private ImageTouched _OnImageTouchedCallback;
        private DiseaseSelected _OnDiseaseSelectedCallback;
        private SymptomSelectionChanged _OnSymptomChangedCallback;
        /// <summary>
        /// When set, matching keywords are highlighted and the matching section is shown in full
        /// and scrolled into view.
        /// </summary>
        private Search HighlightSearch;
        private Boolean ShowSpecialNote;
        /// <summary>
        /// Maps a view Id to a string payload that click handlers read later, such as a symptom
        /// name, joined photo keys or the Ids of hidden bullets. Because it is keyed by Id, views
        /// sharing an Id share one entry, which is why attribute text views get unique Ids. It is
        /// locked because the background image task writes to it.
        /// </summary>
        private Dictionary<Int32, String> Tags = new Dictionary<int, string>();
        private Boolean ShowImages = true;
        /// <summary>
        /// An empty name means there is no disease context, so the notes section stays hidden.
        /// </summary>
        private String DiseaseName = "";
        private Color EnabledButtonColor = Color.ParseColor("#0099CC");
        private Color DisabledButtonColor = Color.ParseColor("#B7B7B7");
        /// <summary>
        /// Position of the last page rendered by GetView; it only appears in event log payloads.
        /// </summary>
        private Int32 CurrentPosition = -1;
        /// <summary>
        /// Path of the photo currently on screen, passed to the full-screen viewer as its starting
        /// image. It is set when photos load and again by the flipper callback.
        /// </summary>
        private String CurrentImagePath = "";
        /// <summary>
        /// Parent of the last rendered page; the definitions tip is anchored to it.
        /// </summary>
        private ViewGroup RootParent = null;
        /// <summary>
        /// Last page returned by GetView; the image, scroll and applies-to code looks views up
        /// inside it.
        /// </summary>
        private View Root = null;
        /// <summary>
        /// Found at inflate time when ShowImages is true, otherwise looked up in ConfigureImages.
        /// The public image methods use it without a null check, so they need a page with images to
        /// have been rendered.
        /// </summary>
        private AdapterViewFlipper PhotoFlipper = null;
        /// <summary>
        /// Highest number of attribute bullet views inflated so far. It lets ConfigureAttributes
        /// reach and hide leftover bullets from an earlier symptom that had more attributes.
        /// </summary>
        private Int32 TotalAttributeViews;

        #endregion

        #region -=[ Public Instance Members ]=-

        /// <summary>
        /// Expansion states read on every render and toggled by the section labels, which also
        /// store them in App.Settings. One set of flags serves every page.
        /// </summary>
        public Boolean IsDescriptionExpanded;
        public Boolean IsAttributesExpanded;
        public Boolean IsAppliesToExpanded;

        #endregion

        #region -=[ Constructors ]=-

        /// <summary>
        /// Only stores the arguments; no view work happens until GetView. The three callbacks may
        /// be null, since every call to them uses ?.Invoke.
        /// </summary>
        public SymptomFlipperAdapter(Android.App.Activity Context, IList<String> Items,
            Boolean ShowSpecialNote, Boolean ShowImages, ImageTouched OnImageTouched,
            SymptomSelectionChanged OnSymptomChanged, DiseaseSelected OnDiseaseSelected, String DiseaseName = "",
            Boolean IsDescriptionExpanded = false, Boolean IsAttributesExpanded = false, Boolean IsAppliesToExpanded = false, Search HighlightSearch = null)
        {
            _Context = Context;
            _Items = Items;
            _OnImageTouchedCallback = OnImageTouched;
            _OnDiseaseSelectedCallback = OnDiseaseSelected;
            _OnSymptomChangedCallback = OnSymptomChanged;
            this.ShowImages = ShowImages;
            this.ShowSpecialNote = ShowSpecialNote;
            this.DiseaseName = DiseaseName;
            this.IsDescriptionExpanded = IsDescriptionExpanded;
            this.IsAttributesExpanded = IsAttributesExpanded;
            this.IsAppliesToExpanded = IsAppliesToExpanded;
            this.HighlightSearch = HighlightSearch;
        }
        #endregion

        #region -=[ BaseAdapter Overrides ]=-
        public override Int32 Count
        {
            get { return _Items.Count; }
        }

        /// <summary>
        /// The string is returned through Xamarin's implicit conversion from string to
        /// Java.Lang.Object.
        /// </summary>
        public override Java.Lang.Object GetItem(Int32 Position)
        {
            return _Items[Position];
        }

        /// <summary>
        /// The position is used as the item id.
        /// </summary>
        public override Int64 GetItemId(Int32 Position)
        {
            return Position;
        }

        /// <summary>
        /// GET VIEW! Get a view that displays the data at the specified position in the data set.
        /// </summary>
        /// <param name="Position">The position of the symptom.</param>
        /// <param name="ConvertView">The view of one symptom page, reused if present.</param>
        /// <param name="Parent">ViewGroup that holds the symptom page.</param>
        /// <returns></returns>
        public override View GetView(Int32 Position, View ConvertView, ViewGroup Parent)
        {
            // Drops the payloads of the previously rendered symptom so handlers cannot act on
            // stale data; every entry this page needs is set again further down.
            lock (Tags) Tags.Clear();
            CurrentPosition = Position;
            // Get the requested row object.
            String SymptomName = _Items[Position];
            bool HasDisease = !String.IsNullOrEmpty(DiseaseName);

            // Recycle ConvertView if it exists
            if (ConvertView == null)
            {
                // Inflate the view since it does not exist
                ConvertView = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.Symptom, Parent, false);
                
                // Create image flipper if created
                if (ShowImages)
                {
                    PhotoFlipper = ConvertView.FindViewById<AdapterViewFlipper>(Resource.Id.ImageFlipper);
                    // Touches anywhere on the photo area are forwarded to the owner's callback.
                    PhotoFlipper.Touch += delegate (object c, View.TouchEventArgs e) 
                    {
                        _OnImageTouchedCallback?.Invoke();
                    };
                    PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_in_right);
                    PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_out_left);
                    // The setting is in seconds and the flipper takes milliseconds, so a value of
                    // 3 becomes 3000.
                    PhotoFlipper.SetFlipInterval(App.Settings.AnimationDelaySecs * 1000);
                    if (App.Settings.AnimatePhotos == true)
                    {
                        PhotoFlipper.StartFlipping();
                    }
                    else
                    {
                        PhotoFlipper.StopFlipping();
                    }

                }
                else
                {
                    // Hidden here at inflate time and again on each render below, since ShowImages
                    // is fixed for the adapter.
                    ConvertView.FindViewById<LinearLayout>(Resource.Id.PhotosContainer).Visibility = global::Android.Views.ViewStates.Gone;
                }

                //Configure Notes Container
                ConvertView.FindViewById<LinearLayout>(Resource.Id.NotesContainer).Visibility = ShowSpecialNote ? ViewStates.Visible : ViewStates.Gone; ;

                ImageView Icon = null;
                TextView Caption = null;

                // Configure the Note button.
                Icon = ConvertView.FindViewById<ImageView>(Resource.Id.ButtonNotes);
                // On large screens each button is forced to App.BUTTON_SIZE square and each text
                // label gets that minimum height; the same pattern repeats for every control
                // below.
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    Icon.LayoutParameters.Width = App.BUTTON_SIZE;
                    Icon.LayoutParameters.Height = App.BUTTON_SIZE;
                }
                Icon.Click += delegate (object sender, EventArgs e)
                {
                    // The tag is set only when the disease has a non-empty note for this symptom;
                    // otherwise the empty default goes into the tip text.
                    String NotesDisease = GetTag((View)sender);
                    App.ShowTip(_Context, (ViewGroup)((View)sender).Parent, "About Notes", String.Format("Symptom notes are additional information about the current symptom and how it is seen in the specified disease (in this case, {0}).", NotesDisease), Resource.Drawable.BulletInfo, 10, true, true, false, null, 0);
                };

                // Configure the Description container.
                TextView DescLabel = ConvertView.FindViewById<TextView>(Resource.Id.DescriptionLabel);
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    DescLabel.SetMinHeight(App.BUTTON_SIZE);
                }
                // The handlers use the ConvertView captured in this closure, which is the view
                // just inflated and not reassigned afterwards.
                DescLabel.Click += delegate (object c, EventArgs e) {
                    IsDescriptionExpanded = !IsDescriptionExpanded;
                    App.Settings.DescriptionViewExpanded = IsDescriptionExpanded;
                    ConvertView.FindViewById<TextView>(Resource.Id.DescriptionLabel).Text = IsDescriptionExpanded ? "Show Less" : "Read More...";
                    // The label's tag holds the symptom name, so the text switches between the
                    // full description and its preview for whatever symptom is shown now.
                    ConvertView.FindViewById<TextView>(Resource.Id.Description).SetText(Android.Text.Html.FromHtml(IsDescriptionExpanded ? App.AllSymptoms[GetTag((View)c)].Description : App.AllSymptoms[GetTag((View)c)].DescriptionPreview()), TextView.BufferType.Spannable);
                    // Collapsing shortens the text, so the page scrolls back to the top of the
                    // description section to keep it in view.
                    if (!IsDescriptionExpanded) { ScrollToPoint(ScrollPoints.Description); }
                };

                // Configure the Attributes container.
                TextView AttribLabel = ConvertView.FindViewById<TextView>(Resource.Id.AttributesLabel);
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    AttribLabel.SetMinHeight(App.BUTTON_SIZE);
                }
                AttribLabel.Click += delegate (object sender, EventArgs e) {
                    IsAttributesExpanded = !IsAttributesExpanded;
                    App.Settings.AttributesViewExpanded = IsAttributesExpanded;
                    ConvertView.FindViewById<TextView>(Resource.Id.AttributesLabel).Text = IsAttributesExpanded ? "Show Less" : "Show All";
                    // The tag holds the Ids of bullets hidden beyond the fifth, joined with "|" by
                    // ConfigureAttributes; with seven attributes it is "1006|1007".
                    List<Int32> Hidden = NumericListFromString(GetTag((View)sender), "|");
                    foreach(Int32 ID in Hidden)
                    {
                        ConvertView.FindViewById(ID).Visibility = IsAttributesExpanded ? ViewStates.Visible : ViewStates.Gone;
                    }
                    if (!IsAttributesExpanded) { ScrollToPoint(ScrollPoints.Attributes); }
                };

                // Configure the Descriptions dialog button.
                Caption = ConvertView.FindViewById<TextView>(Resource.Id.DefinitionsLabel);
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    Caption.SetMinHeight(App.BUTTON_SIZE);
                }
                // Shows the symptom's clinical sign definitions in a tip anchored to the page's
                // parent.
                Caption.Click += delegate (object sender, EventArgs e) {
                    String TagSymptom = GetTag((View)sender);
                    App.ShowTip(_Context, RootParent, App.AllSymptoms[TagSymptom].ClinicalSignDefinitions(), 0, Resource.Drawable.BulletBook, 10, true, true, false, null, 500, false, 5);
                };

                // Configure Applies To Section
                TextView AppliesLbl = ConvertView.FindViewById<TextView>(Resource.Id.AppliesToLabel);
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    AppliesLbl.SetMinHeight(App.BUTTON_SIZE);
                }
                AppliesLbl.Click += delegate (object sender, EventArgs e) {
                    IsAppliesToExpanded = !IsAppliesToExpanded;
                    App.Settings.AppliesToViewExpanded = IsAppliesToExpanded;
                    // Rebuilds the list on Root, the most recently rendered page, rather than on
                    // the captured ConvertView.
                    ConfigureAppliesTo(Root, GetTag((View)sender));
                    if (!IsAppliesToExpanded) { ScrollToPoint(ScrollPoints.AppliesTo); }
                };

                // Configure the Options menu button.
                Icon = ConvertView.FindViewById<ImageView>(Resource.Id.ButtonMore);
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    Icon.LayoutParameters.Width = App.BUTTON_SIZE;
                    Icon.LayoutParameters.Height = App.BUTTON_SIZE;
                }
                // Passes this adapter, which implements IContentImageFlipper, to the popup menu
                // for this screen.
                Icon.Click += delegate (object sender, EventArgs e) { App.ShowPopupMenu(_Context, (View)sender, Resource.Menu.Screen_Symptoms, this); };

                // Configure approved label button (equal to agrosource label).
                Icon = ConvertView.FindViewById<ImageView>(Resource.Id.ButtonApproved2);

                // The tag holds the ToString form of the photo now shown, set by the
                // PhotoFlipperAdapter callback, and is turned back into a Photo. The tip shows the
                // category name when captions are on, otherwise the caption, and a placeholder
                // source when Reference is empty.
                Icon.Click += delegate (object sender, EventArgs e) {
                    Photo InfoPhoto = new Photo(GetTag((View)sender));
                    App.ShowTip(_Context, (ViewGroup)((View)sender).Parent, InfoPhoto.Key, (App.Settings.ShowImageCaption ? "(" + InfoPhoto.CategoryName + " Photos)" : InfoPhoto.Caption) +
                        "<p><b>Source</b><br>" + (String.IsNullOrEmpty(InfoPhoto.Reference) ? "(Google Images)" : InfoPhoto.Reference), Resource.Drawable.BulletInfo, 4, true, true, false, null, 500);
                };                
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    Icon.LayoutParameters.Width = App.BUTTON_SIZE;
                    Icon.LayoutParameters.Height = App.BUTTON_SIZE;
                }


                // Configure the Zoom button.
                Icon = ConvertView.FindViewById<ImageView>(Resource.Id.ButtonFullView1);
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    Icon.LayoutParameters.Width = App.BUTTON_SIZE;
                    Icon.LayoutParameters.Height = App.BUTTON_SIZE;
                }
                Icon.Click += delegate (object sender, EventArgs e)
                {
                    try
                    {
                        // The tag holds every photo key joined with "±", set by ConfigureImages;
                        // the viewer opens at CurrentImagePath. Any exception during the launch is
                        // swallowed.
                        String ImagesString = GetTag((View)sender);

                        Intent ImageViewerIntent = new Intent(_Context, typeof(Screen_ImageViewer));
                        ImageViewerIntent.PutExtra("IMAGES", ImagesString);
                        ImageViewerIntent.PutExtra("CURRENT", CurrentImagePath);
                        Utility.CurrentActivity.StartActivity(ImageViewerIntent);
                    }
                    catch { }
                };


                // Configure the List view for applies to itmes
                AdapterView AppliesListView = ConvertView.FindViewById<ListView>(Resource.Id.AppliesToListView);
                AppliesListView.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e) 
                {
                    // Sender is the list view itself, whose tag holds the symptom name set by
                    // ConfigureAppliesTo; the clicked row position is used as an index into that
                    // symptom's SymptomsOf list.
                    String TagSymptom = GetTag((View)sender);
                    String NewDisease = App.AllSymptoms[TagSymptom].SymptomsOf[e.Position].Trim();
                    App.Events.Log(App.ApplicationLogging.EventTypes.SymptomSeeAlsoSelected, NewDisease);

                    _OnDiseaseSelectedCallback?.Invoke(NewDisease);
                };
            }

            // Stored on every render so the image, scroll and applies-to methods act on the page
            // shown last.
            Root = ConvertView;
            RootParent = Parent;

            // ConvertView is the root, Parent is the parent.
            // Configure and populate each view as specified in the XML file.
            _OnSymptomChangedCallback?.Invoke(SymptomName, false);

            // Configure/toggle the photos
            if(ShowImages)
            {
                // Photos load asynchronously, so the flipper may still be empty when this method
                // returns.
                ConfigureImages(ConvertView, Position);
            }
            else
            {
                ConvertView.FindViewById<LinearLayout>(Resource.Id.PhotosContainer).Visibility = global::Android.Views.ViewStates.Gone;
            }

            // Configure/toggle notes
            if (ShowSpecialNote)
            {
                if (HasDisease)
                {
                    // A disease's SymptomNotes list runs parallel to its Symptoms list, so the
                    // note sits at the same index as the symptom name.
                    String Special = App.AllDiseases[DiseaseName].SymptomNotes[IndexOf(SymptomName, App.AllDiseases[DiseaseName].Symptoms)];
                    if (!String.IsNullOrEmpty(Special))
                    {
                        ConvertView.FindViewById<LinearLayout>(Resource.Id.NotesContainer).Visibility = ViewStates.Visible;
                        ConvertView.FindViewById<TextView>(Resource.Id.NotesDiseaseName).Text = DiseaseName;
                        ConvertView.FindViewById<TextView>(Resource.Id.Note).Text = Special;
                        SetTag(ConvertView.FindViewById<ImageView>(Resource.Id.ButtonNotes), DiseaseName);
                    }
                    else
                    {
                        ConvertView.FindViewById<LinearLayout>(Resource.Id.NotesContainer).Visibility =  ViewStates.Gone;
                    }
                }
                else
                {
                    ConvertView.FindViewById<LinearLayout>(Resource.Id.NotesContainer).Visibility = ViewStates.Gone;
                }
            }
            else
            {
                ConvertView.FindViewById<LinearLayout>(Resource.Id.NotesContainer).Visibility = ViewStates.Gone;
            }

            // Show the description
            // ---------------------------------------
            TextView DescriptionLabel;
            bool DescIsHighlighted = false;

            //Highlight search results
            if(HighlightSearch != null)
            {
                // Checks the full description, not the preview, for the search keyword.
                DescIsHighlighted = HighlightSearch.ContainsKeyword(App.AllSymptoms[SymptomName].Description);
            }

            if (DescIsHighlighted)
            {
                ConvertView.FindViewById<TextView>(Resource.Id.Description).SetText(Android.Text.Html.FromHtml(HighlightSearch.HighlightKeyword(App.AllSymptoms[SymptomName].Description)), TextView.BufferType.Spannable);

                if (HighlightSearch.Type == global::BelroDex.SearchResult.Locations.SymptomDescription)
                {
                    // The scroll is posted with a 200 ms delay so it runs after the new content is
                    // laid out, since the target position comes from the container's Top.
                    new Handler().PostDelayed(() => { ScrollToPoint(ScrollPoints.Description); }, 200);
                }
            }
            else
            {
                ConvertView.FindViewById<TextView>(Resource.Id.Description).SetText(Android.Text.Html.FromHtml(IsDescriptionExpanded ? App.AllSymptoms[SymptomName].Description : App.AllSymptoms[SymptomName].DescriptionPreview()), TextView.BufferType.Spannable);
            }

            DescriptionLabel = ConvertView.FindViewById<TextView>(Resource.Id.DescriptionLabel);
            SetTag(DescriptionLabel, SymptomName);

            // The toggle is disabled when the highlighted full text is already shown or when the
            // symptom has no shorter preview.
            if (!DescIsHighlighted && App.AllSymptoms[SymptomName].HasDescriptionPreview())
            {
                DescriptionLabel.Text = IsDescriptionExpanded ? "Show Less" : "Read More...";
                DescriptionLabel.Enabled = true;
                // These set the view's own Java Tag to a string marker, separate from the Tags
                // dictionary; the enabled state uses "12" and the disabled state "17", the same
                // pairing the other labels use.
                DescriptionLabel.Tag = "12";
                DescriptionLabel.SetTextColor(EnabledButtonColor);
            }
            else
            {
                DescriptionLabel.Text = "Read More";
                DescriptionLabel.Enabled = false;
                DescriptionLabel.Tag = "17";
                DescriptionLabel.SetTextColor(DisabledButtonColor);
            }

            // Show the Symptom Attribute + Values.
            // ---------------------------------------
            List<ClinicalSign> CSigns = Symptom.GetClinicalSigns(SymptomName);
            // The attributes section is hidden entirely when the symptom has no clinical signs.
            if (CSigns.Count > 0)
            {
                ConvertView.FindViewById<LinearLayout>(Resource.Id.Container2).Visibility = global::Android.Views.ViewStates.Visible;
                ConfigureAttributes(ConvertView, CSigns, SymptomName);
            } else
            {
                ConvertView.FindViewById<LinearLayout>(Resource.Id.Container2).Visibility = global::Android.Views.ViewStates.Gone;
            }

            // Show Where Applies.
            // ---------------------------------------
            ConfigureAppliesTo(ConvertView, SymptomName);

            App.UpdateTextAppearance((ViewGroup)ConvertView);

            return ConvertView;
        }

        #endregion

        #region -=[ Image Container Methods ]=-

        /// <summary>
        /// Flips the stored setting and applies it to the flipper of the last rendered page.
        /// </summary>
        public void ToggleAutoScroll()
        {
            App.Settings.AnimatePhotos = !App.Settings.AnimatePhotos;
            if (App.Settings.AnimatePhotos == true)
            {
                PhotoFlipper.StartFlipping();
            }
            else
            {
                PhotoFlipper.StopFlipping();
            }
        }

        public void ToggleImageCaption()
        {
            App.Settings.ShowImageCaption = !App.Settings.ShowImageCaption;
            ((PhotoFlipperAdapter)PhotoFlipper.Adapter).ToggleImageCaption(App.Settings.ShowImageCaption);
            // Logs "S|" followed by the page position and the flipper position.
            App.Events.Log(App.ApplicationLogging.EventTypes.ImageCaptionChanged, "S|" + CurrentPosition + "|" + PhotoFlipper.SelectedItemPosition);
        }

        /// <summary>
        /// Increments the stored size and wraps to Small once it passes Large, then resizes the
        /// photo container to match.
        /// </summary>
        public void ToogleImageSize()
        {
            // Change the setting
            App.Settings.ImageSize += 1;
            if (App.Settings.ImageSize > (Int32)PhotoFlipperAdapter.ImageSizes.Large)
            {
                App.Settings.ImageSize = (Int32)PhotoFlipperAdapter.ImageSizes.Small;
            }

            // Set the size of the LinearLayout images frame to match the setting.
            UpdateImageSize();
            App.Events.Log(App.ApplicationLogging.EventTypes.ImageSizeChanged, "S|" + CurrentPosition + "|" + PhotoFlipper.SelectedItemPosition + "|" + App.Settings.ImageSize);
        }

        /// <summary>
        /// Maps the size setting to a pixel height; any value outside the three sizes falls back to
        /// the small height.
        /// </summary>
        private void UpdateImageSize()
        {
            Int32 NewHeight = global::BelroDex.App.IMAGESIZE_SMALL;
            switch (App.Settings.ImageSize)
            {
                case (Int32)PhotoFlipperAdapter.ImageSizes.Small:
                    NewHeight = global::BelroDex.App.IMAGESIZE_SMALL;
                    break;
                case (Int32)PhotoFlipperAdapter.ImageSizes.Medium:
                    NewHeight = global::BelroDex.App.IMAGESIZE_MEDIUM;
                    break;
                case (Int32)PhotoFlipperAdapter.ImageSizes.Large:
                    NewHeight = global::BelroDex.App.IMAGESIZE_LARGE;
                    break;
                default:
                    NewHeight = global::BelroDex.App.IMAGESIZE_SMALL;
                    break;
            }

            // Resizes the container on Root, the page rendered last.
            LinearLayout PhotosContainer = Root.FindViewById<LinearLayout>(Resource.Id.PhotosContainer);
            PhotosContainer.LayoutParameters.Height = NewHeight;
            PhotosContainer.RequestLayout();
        }

        /// <summary>
        /// Reverses the slide animations so the previous photo comes in from the left;
        /// FlipToNextImage restores the direction set at inflate time.
        /// </summary>
        public void FlipToPreviousImage()
        {
            PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_in_left);
            PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_out_right);
            PhotoFlipper.ShowPrevious();
            App.Events.Log(App.ApplicationLogging.EventTypes.ImageSwiped, "S|" + CurrentPosition + "|" + (PhotoFlipper.SelectedItemPosition - 1));
        }

        public void FlipToNextImage()
        {
            PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_in_right);
            PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_out_left);
            PhotoFlipper.ShowNext();
            App.Events.Log(App.ApplicationLogging.EventTypes.ImageSwiped, "S|" + CurrentPosition + "|" + (PhotoFlipper.SelectedItemPosition + 1));
        }

        /// <summary>
        /// Reuses the zoom button's click handler, so full-screen viewing has a single launch path.
        /// </summary>
        public void ShowFullscreenImage()
        {
            Root.FindViewById<ImageView>(Resource.Id.ButtonFullView1).PerformClick();
            App.Events.Log(App.ApplicationLogging.EventTypes.ImageViewedFullscreen, "S|" + CurrentPosition + "|" + PhotoFlipper.SelectedItemPosition);
        }
        #endregion

        #region -=[ Private Methods ]=-
        private void ConfigureImages(View ConvertView, Int32 Position)
        {
            LinearLayout Container1 = ConvertView.FindViewById<LinearLayout>(Resource.Id.PhotosContainer);
            // Photos show only when they are not disabled and the image setting is on; otherwise
            // the container is removed from layout.
            if (!App.Settings.ImagesDisabled && App.Settings.ShowImages)
            {
                Container1.Visibility = ViewStates.Visible;

                // Configure the images.
                UpdateImageSize();

                // Loading runs off the UI thread; the task is started and not awaited, so GetView
                // returns before the photos arrive.
                var Ts = new Task(() =>
                {

                    // Counts are reset first, so they read zero while loading.
                    App.Settings.CurrentTotalPhotoCount = 0;
                    App.Settings.CurrentSymptomPhotoCount = 0;

                    List<Photo> Images = new List<Photo>();
                    Images.AddRange(App.LoadSymptomImages(_Context, _Items[Position], true));

                    App.Settings.CurrentSymptomPhotoCount = Images.Count;
                    App.Settings.CurrentTotalPhotoCount = Images.Count;
                    List<String> PhotoKeys = new List<string>();
                    foreach(Photo p in Images)
                    {
                        PhotoKeys.Add(p.ToString());
                    }
                    // Written from the background task, which is why Tags access is locked.
                    SetTag(ConvertView.FindViewById<ImageView>(Resource.Id.ButtonFullView1), ListToString(PhotoKeys, "±"));
                    
                    if (Images.Count > 0) { CurrentImagePath = Images[0].Path; }
                    // The callback runs as the flipper shows a photo and updates CurrentImagePath,
                    // the info button's tag and the counter; Index is zero-based, so Index 2 of 5
                    // photos shows "(3 of 5)".
                    PhotoFlipperAdapter PhotoAdapter = new PhotoFlipperAdapter(_Context, Images, 0, (Index, Image) =>
                    {
                        this.CurrentImagePath = Image.Path;
                        SetTag(ConvertView.FindViewById<ImageView>(Resource.Id.ButtonApproved2), Image.ToString());
                        ConvertView.FindViewById<TextView>(Resource.Id.ImageCount).Text = $"({Index + 1} of {Images.Count })";  
                    }, true);

                    // Setting adapter must be done on the UI thread.
                    _Context.RunOnUiThread(delegate () {

                        // Falls back to finding the flipper on this page when none is stored.
                        if (PhotoFlipper == null) { PhotoFlipper = ConvertView.FindViewById<AdapterViewFlipper>(Resource.Id.ImageFlipper); }
                        PhotoFlipper.Adapter = PhotoAdapter;
                        ConvertView.FindViewById<TextView>(Resource.Id.ImageCount).Text = "(1 of " +  Images.Count + ")";
                        
                    });

                });
                Ts.Start();

            }
            else
            {
                Container1.Visibility = ViewStates.Gone;
            }
        }

        private void ConfigureAppliesTo(View ConvertView, String SymptomName)
        {
            // Asks AppliesToList for 3 rows when collapsed and passes -1 when expanded.
            SectionBodyAdapter Items = new SectionBodyAdapter(_Context, App.AllSymptoms[SymptomName].AppliesToList(IsAppliesToExpanded ? -1 : 3), false);
            ListView List = ConvertView.FindViewById<ListView>(Resource.Id.AppliesToListView);
            List.Adapter = Items;
            SetTag(List, SymptomName);
            FitListViewHeightToItems(List, 0, 5);
            ConvertView.RequestLayout();
            ConvertView.FindViewById<TextView>(Resource.Id.CountApplies).Text = "(" + App.AllSymptoms[SymptomName].SymptomsOf.Count + ")";
            TextView Button = ConvertView.FindViewById<TextView>(Resource.Id.AppliesToLabel);
            SetTag(Button, SymptomName);
            // The toggle is disabled only when both the rows shown and the total count are three
            // or fewer: 2 diseases leaves it disabled, 7 enables it.
            Button.Enabled = !(Items.Count <= 3 && App.AllSymptoms[SymptomName].SymptomsOf.Count <= 3);
            Button.Tag = !Button.Enabled ? "17" : "12";
            Button.SetTextColor(!Button.Enabled ? DisabledButtonColor : EnabledButtonColor);
            Button.Text = !Button.Enabled ? "Show All" : IsAppliesToExpanded ? "Show Less" : "Show All";
        }

        /// <summary>
        /// Fills the attribute bullets, reusing bullet views already in the page and hiding
        /// leftovers from earlier symptoms.
        /// </summary>
        private void ConfigureAttributes(View ConvertView, List<ClinicalSign> Attributes, String SymptomName)
        {
            LinearLayout Bag = ConvertView.FindViewById<LinearLayout>(Resource.Id.AttributesCon);
            List<String> HideIDs = new List<String>();
            Symptom SelectedSymptom = App.AllSymptoms[SymptomName];
            // Loops over the larger of the attribute count and the bullets ever inflated; with 8
            // bullets from an earlier symptom and 3 attributes now, indices 3 to 7 get hidden.
            Int32 MaxValue = Attributes.Count > TotalAttributeViews ? Attributes.Count : TotalAttributeViews;
            Boolean IsClickable = false;
            Boolean AttribIsHighlighted = false;
            if (HighlightSearch != null)
            {
                AttribIsHighlighted = HighlightSearch.ContainsKeyword(SelectedSymptom.AllAttributeNames());
            }

            ConvertView.FindViewById<TextView>(Resource.Id.AttributeCount).Text = "(" + Attributes.Count + ")";

            for (Int32 x = 0; x < MaxValue; x++)
            {
                Boolean MustCreate = x < Attributes.Count;
                View BulletButton = GetBulletButton(ConvertView, Bag, x, MustCreate, out IsClickable);

                if (MustCreate)
                {
                    // A freshly inflated bullet still has the layout Id; a reused one already
                    // carries the renamed Id set below.
                    TextView Attribute = BulletButton.FindViewById<TextView>(Resource.Id.AttributeName) ?? BulletButton.FindViewById<TextView>(Resource.Id.AttributeName - 100 * (x + 1));
                    if(AttribIsHighlighted)
                    {
                        SetText(Attribute, HighlightSearch.HighlightKeyword(Attributes[x].Name));
                    }
                    else
                    {
                        SetText(Attribute, Attributes[x].Name);
                    }
                    // Gives each bullet's text a unique Id so every attribute gets its own Tags
                    // entry; x = 0 gives AttributeName - 100.
                    Attribute.Id = Resource.Id.AttributeName - 100 * (x + 1);
                    Attribute.Tag = "14";
                    SetTag(Attribute,Attributes[x].Name + "|" + Attributes[x].Description);
                    BulletButton.FindViewById<ImageView>(Resource.Id.IconSource).Visibility = ViewStates.Gone;

                    // Handlers and AddView apply only to newly inflated bullets, so reused bullets
                    // are neither subscribed twice nor added twice.
                    if (IsClickable == true)
                    {
                        Attribute.Click += this.SymptomAttributeClicked;
                    }
                    if (IsClickable == true) { Bag.AddView(BulletButton); }
                    
                    // Bullets past the fifth are hidden while collapsed unless the search matched
                    // attribute names; their Ids are recorded for the toggle.
                    if(!AttribIsHighlighted && IsAttributesExpanded == false && x + 1 > 5)
                    {
                       BulletButton.Visibility = ViewStates.Gone;
                       HideIDs.Add(BulletButton.Id.ToString());
                    }
                    else
                    {
                       BulletButton.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // GetBulletButton returns null when no bullet exists at this index and none
                    // needs creating.
                    if (BulletButton != null)
                    {
                        BulletButton.Visibility = ViewStates.Gone;
                    }
                }
            }

            TextView ReadDefinitions = ConvertView.FindViewById<TextView>(Resource.Id.DefinitionsLabel);
            ReadDefinitions.Tag = "12";
            SetTag(ReadDefinitions, SymptomName);

            TextView AttribLabel = ConvertView.FindViewById<TextView>(Resource.Id.AttributesLabel);
            if (AttribIsHighlighted)
            {
                AttribLabel.Enabled = false;
                AttribLabel.Tag = "17";
                AttribLabel.SetTextColor(DisabledButtonColor);
                AttribLabel.Text = "Show All";
            }
            else
            {
                // Enabled when more than five bullet slots, leftovers included, are in play.
                AttribLabel.Enabled = (MaxValue > 5);
                AttribLabel.Tag = MaxValue > 5 ? "12" : "17";
                AttribLabel.SetTextColor(MaxValue > 5 ? EnabledButtonColor : DisabledButtonColor);
                AttribLabel.Text = !AttribLabel.Enabled ? "Show All" : IsAttributesExpanded ? "Show Less" : "View All";
                // When highlighted, nothing was hidden and this tag is left unset after the clear
                // in GetView.
                SetTag(AttribLabel, ListToString(HideIDs, "|"));
            }

            if(AttribIsHighlighted && HighlightSearch.Type == global::BelroDex.SearchResult.Locations.SymptomAttributeNames)
            {
                new Handler().PostDelayed(() => { ScrollToPoint(ScrollPoints.Attributes); }, 200);
            }
        }

        /// <summary>
        /// The tag is "Name|Description"; splitting on "|" gives the tip title and body, and the
        /// unsplit string is logged.
        /// </summary>
        private void SymptomAttributeClicked(object sender, EventArgs e)
        {
            String AttribData = GetTag((View)sender); 
            String[] SplitData = AttribData.Split(char.Parse("|"));

            App.ShowTip(_Context, (ViewGroup)((View)sender).Parent, SplitData[0], SplitData[1], Resource.Drawable.BulletInfo, 10, true, true, false, null, 500);
            App.Events.Log(App.ApplicationLogging.EventTypes.SymptomAttributeSelected, AttribData);
        }

        /// <summary>
        /// Looks up the payload by the view's Id, returning DefaultValue when nothing was set since
        /// the last clear.
        /// </summary>
        private String GetTag(View Owner, String DefaultValue = "")
        {
            lock (Tags)
            if (Tags.ContainsKey(Owner.Id))
            {
                return Tags[Owner.Id];
            }
            return DefaultValue;
        }

        /// <summary>
        /// Adds a new entry or overwrites the existing one for the view's Id.
        /// </summary>
        private void SetTag(View Owner, String Data)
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

        #region -=[ Scroll Methods ]=-

        /// <summary>
        /// Smooth-scrolls the page's ScrollView to the chosen section; nothing happens when the
        /// ScrollView is missing or no point was chosen.
        /// </summary>
        private void ScrollToPoint(ScrollPoints ScrollTo)
        {
            ScrollView Bag = Root.FindViewById<ScrollView>(Resource.Id.ViewBag);
            Point SCrollPoint = null;

            switch (ScrollTo)
            {
                case ScrollPoints.Notes: SCrollPoint = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.NotesContainer)); break;
                case ScrollPoints.Images: SCrollPoint = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.PhotosContainer)); break;
                case ScrollPoints.Description: SCrollPoint = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.DescriptionContainer)); break;
                case ScrollPoints.Attributes: SCrollPoint = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.Container2)); break;
                case ScrollPoints.AppliesTo: SCrollPoint = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.AppliesToContainer)); break;
            }
            if (Bag != null && SCrollPoint != null)
            {
                Bag.SmoothScrollTo(SCrollPoint.X, SCrollPoint.Y);
            }
        }

        /// <summary>
        /// Uses Left and Top, which Android measures relative to the view's parent.
        /// </summary>
        private Point GetScrollPoint(View CheckView)
        {
            return new Point(CheckView.Left, CheckView.Top);
        }
        #endregion

        #region -=[ Cleverly Reusable Bullet Layout ]=-
        /// <summary>
        /// Finds the bullet with Id 1000 + (Index + 1) in Root, so Index 0 is 1001. It inflates one
        /// without attaching it when missing and MustCreate is true; IsNew is true only then, and
        /// null comes back when neither holds.
        /// </summary>
        private View GetBulletButton(View Root, LinearLayout Parent, Int32 Index, Boolean MustCreate, out Boolean IsNew)
        {
            View Output = null;
            IsNew = false;

            // Find the view with the ID.
            Output = Root.FindViewById(1000 + (Index + 1));
            if (Output == null)
            {
                if (MustCreate == true)
                {
                    // Inflate if the view does not exist.
                    Output = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.BulletButton, Parent, false);
                    Output.Id = 1000 + (Index + 1);
                    IsNew = true;

                    // We need to keep track of the LinearLayouts in the bag.
                    if (Index + 1 > TotalAttributeViews)
                    {
                        // Grows only when a bullet beyond the current highest is created, so it
                        // counts the bullets in the page.
                        TotalAttributeViews += 1;
                    }
                }
            }

            return Output;
        }
        #endregion

        #region -=[ Interfaces: Callbacks ]=-

        /// <summary>
        /// Raised with the disease name picked from the applies-to list.
        /// </summary>
        public delegate void DiseaseSelected(String DiseaseName);

        public delegate void ImageTouched();

        private enum ScrollPoints
        {
            Notes,
            Images,
            Description,
            Attributes,
            AppliesTo
        }
        /// <summary>
        /// GetView raises this with FlipToSymptom set to false for each rendered symptom.
        /// </summary>
        public delegate void SymptomSelectionChanged(String SymptomName, Boolean FlipToSymptom = true);

        #endregion

    }
}
