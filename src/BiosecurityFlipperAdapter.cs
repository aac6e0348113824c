/*
 * Binds a list of biosecurity topics to a flipping adapter view, building one page per topic with
 * an auto-flipping photo strip, an expandable description and an expandable list of bullet points.
 * When no view is recycled, GetView inflates the page layout and wires its buttons once. On every
 * call it then refreshes the scroll record, images, description and bullet points for the
 * requested position through ConfigureImages, ConfirgureDescription and ConfigureSubTopic. The
 * fields Root, PhotoFlipper and CurrentPosition describe the most recently bound page, and the
 * public image commands (flip, size, caption, fullscreen) act on that page, so they need GetView
 * to have run first. Per-view strings such as image lists and hidden bullet ids pass between the
 * configure methods and click handlers through the Tags dictionary, keyed by view id and locked
 * because the image loader writes to it from a background task.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Android.Util;
using static Android.Views.ViewGroup;
using PopupMenu = Android.Widget.PopupMenu;

namespace BelroDex
{
    public class BiosecurityFlipperAdapter : BaseAdapter, IContentImageFlipper
    {
        /// <summary>
        /// Signature for the callback run on any touch of the photo flipper.
        /// </summary>
        public delegate void ImageTouched();
        /// <summary>
        /// Callback run from GetView with the title of the topic just bound; GetView passes false
        /// for FlipToTopic.
        /// </summary>
        public delegate void TopicChanged(string NewTopic, bool FlipToTopic = true);
        /// <summary>
        /// Named scroll targets for ScrollToPoint, each mapped to one placeholder layout in the
        /// topic page.
        /// </summary>
        private enum ScrollPoints
        {
            Images,
            Description,
            BulletPoints
        };

        /// <summary>
        /// Activity used to inflate layouts, load animations, start the fullscreen viewer and post
        /// UI work back from the image loader.
        /// </summary>
        private Activity _Context;
        /// <summary>
        /// Topics indexed by adapter position; Count, GetItem and every configure method read from
        /// it.
        /// </summary>
        private IList<BiosecurityTopic> _Items;
        private ImageTouched _OnImageTouchedCallback;
        private TopicChanged _OnTopicChangedCallback;
        /// <summary>
        /// Optional search whose keyword is highlighted in the description and bullet points; null
        /// turns highlighting off.
        /// </summary>
        private Search HighlightSearch;
        /// <summary>
        /// Side table of strings per view id, kept apart from View.Tag, which the configure methods
        /// set to their own string values. It is cleared at the start of each GetView, so entries
        /// live only for the page currently bound.
        /// </summary>
        private Dictionary<Int32, String> Tags = new Dictionary<Int32, String>();
        /// <summary>
        /// Last page returned by GetView; UpdateImageSize, ShowFullscreenImage and ScrollToPoint
        /// look up views under it.
        /// </summary>
        private View Root;
        /// <summary>
        /// Photo flipper of the page, found when the page is first inflated or, if still unset,
        /// when the image loader finishes.
        /// </summary>
        private AdapterViewFlipper PhotoFlipper;
        private Color EnabledButtonColor = Color.ParseColor("#0099CC");
        private Color DisabledButtonColor = Color.ParseColor("#B7B7B7");
        /// <summary>
        /// Number of bullet-point views created so far in the page; ConfigureSubTopic loops up to
        /// this count so that views left over from a topic with more points get hidden.
        /// </summary>
        private Int32 TotalBulletPoints = 0;
        /// <summary>
        /// Position of the last bound topic, -1 before any bind. Click handlers read this field
        /// rather than a captured position, so a recycled page acts on whichever topic it now
        /// shows.
        /// </summary>
        private Int32 CurrentPosition = -1;
        /// <summary>
        /// Path of the photo on screen, sent to the fullscreen viewer as the starting image.
        /// </summary>
        private String CurrentImagePath = "";

        /// <summary>
        /// Expansion state shared by every page; the toggle handlers also save it to App.Settings.
        /// </summary>
        public bool IsDescriptionExpanded, IsBulletPointsExpanded;

        /// <summary>
        /// Only stores its arguments; no view work happens until GetView. Both callbacks are
        /// checked for null before they are called.
        /// </summary>
        public BiosecurityFlipperAdapter(Activity Context, IList<BiosecurityTopic> Items, ImageTouched OnImageTouched, TopicChanged OnTopicChanged, bool IsDescriptionExpanded = false, bool IsBulletPointsExpanded = false, Search HighlightSearch = null)
        {
            _Context = Context;
            _Items = Items;
            _OnImageTouchedCallback = OnImageTouched;
            _OnTopicChangedCallback = OnTopicChanged;
            this.IsDescriptionExpanded = IsDescriptionExpanded;
            this.IsBulletPointsExpanded = IsBulletPointsExpanded;
            this.HighlightSearch = HighlightSearch;
        }

        #region IAdapter

        /// <summary>
        /// The number of items the ViewFlipper contains.
        /// </summary>
        public override int Count
        {
            get
            {
                return _Items.Count;
            }
        }

        public override Java.Lang.Object GetItem(int Position)
        {
            // Returns the topic as a Java.Lang.Object; an out-of-range position throws from the
            // list.
            return _Items[Position];
        }

        public override long GetItemId(int Position)
        {
            // The position doubles as the id.
            return Position;
        }

        public override View GetView(int Position, View ConvertView, ViewGroup Parent)
        {
            // Fixed to true, so only App.Settings.AnimatePhotos decides whether flipping starts.
            Boolean AutoStartScroll = true;

            // Drop data stored for the previous page; the configure methods below write this
            // page's entries again.
            lock (Tags) Tags.Clear();

            CurrentPosition = Position;
            // Handlers are attached only when a fresh page is inflated. A recycled ConvertView
            // keeps the handlers it got then, and these read fields such as CurrentPosition
            // instead of this call's Position.
            if (ConvertView == null)
            {
                LayoutInflater Inflater = (LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService);
                ConvertView = Inflater.Inflate(Resource.Layout.Fragment_BiosecurityTopic, Parent, false);
                PhotoFlipper = ConvertView.FindViewById<AdapterViewFlipper>(Resource.Id.BiosecurityTopic_Images_Flipper);
                PhotoFlipper.Touch += delegate
                  {
                      if (this._OnImageTouchedCallback != null)
                          _OnImageTouchedCallback();
                  };
                
                //configure animations
                PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_left);
                PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_right);
                // The setting is in seconds and the flipper takes milliseconds, e.g. 4 becomes
                // 4000.
                PhotoFlipper.SetFlipInterval(App.Settings.AnimationDelaySecs * 1000);
                if (App.Settings.AnimatePhotos == true && AutoStartScroll == true)
                {
                    PhotoFlipper.StartFlipping();
                }
                else
                {
                    PhotoFlipper.StopFlipping();
                }

                TextView ButtonView = ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_ViewDescription_Button);
                // On large screens the buttons get a minimum height of App.BUTTON_SIZE.
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    ButtonView.SetMinHeight(App.BUTTON_SIZE);
                }
                // Switches between the full description and DescriptionPreview and saves the
                // choice. On collapse it scrolls back to the description block, whose content has
                // just become shorter.
                ButtonView.Click += delegate
                {
                    IsDescriptionExpanded = !IsDescriptionExpanded;
                    App.Settings.BiosecurityTopicExpanded = IsDescriptionExpanded;
                    ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_ViewDescription_Button).Text = IsDescriptionExpanded ? "Show Less" : "Read More...";
                    ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_Description_View).SetText(Html.FromHtml(IsDescriptionExpanded ? _Items[CurrentPosition].Description : _Items[CurrentPosition].DescriptionPreview()), TextView.BufferType.Spannable);
                    if (IsDescriptionExpanded == false)
                    {
                        ScrollToPoint(ScrollPoints.Description);
                    }
                };

                ButtonView = ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_ViewBulletPoints_Button);
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    ButtonView.SetMinHeight(App.BUTTON_SIZE);
                }
                // Shows or hides the bullet views whose ids ConfigureSubTopic stored under this
                // button's id in Tags, parsed back from their '|'-separated form (for five
                // collapsed points, ids 2004 and 2005). It then saves the state and scrolls back
                // to the list on collapse.
                ButtonView.Click += delegate (object sender, EventArgs e)
                  {
                      IsBulletPointsExpanded = !IsBulletPointsExpanded;
                      App.Settings.BiosecuritySubTopicExpanded = IsBulletPointsExpanded;
                      ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_ViewBulletPoints_Button).Text = IsBulletPointsExpanded ? "Show Less" : "Show All";
                      foreach (Int32 Id in Utility.NumericListFromString(GetTag((View)sender), "|"))
                      {
                          ConvertView.FindViewById(Id).Visibility = IsBulletPointsExpanded ? ViewStates.Visible : ViewStates.Gone;
                      }
                      if (IsBulletPointsExpanded == false)
                      {
                          ScrollToPoint(ScrollPoints.BulletPoints);
                      }
                  };

                //view images popup menu
                ImageView ImageView = ConvertView.FindViewById<ImageView>(Resource.Id.BiosecurityTopic_ImageOptions_View);
                // Opens the image-options menu, passing this adapter to App.ShowPopupMenu along
                // with the menu resource.
                ImageView.Click += delegate (object sender, EventArgs e)
                  {
                      App.ShowPopupMenu(_Context, ((View)sender), Resource.Menu.Screen_Symptoms, this);
                  };
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    ImageView.LayoutParameters.Width = App.BUTTON_SIZE;
                    ImageView.LayoutParameters.Height = App.BUTTON_SIZE;
                }

                //show popup with image reference
                ImageView = ConvertView.FindViewById<ImageView>(Resource.Id.BiosecurityTopic_ImageSource_View);
                // Rebuilds the current photo from the string the flipper callback stored under
                // this view's id. It then shows a tip with the category name or the caption,
                // depending on ShowImageCaption, followed by the source, which falls back to
                // '(Google Images)' when the reference is empty.
                ImageView.Click += delegate (object sender, EventArgs e)
                  {
                      Photo Info = new Photo(GetTag((View)sender));
                      App.ShowTip(_Context, (ViewGroup)((View)sender).Parent, Info.Key, (App.Settings.ShowImageCaption ? "(" + Info.CategoryName + " Photos)" : Info.Caption) + "<p><b>Source</b><br>" + (String.IsNullOrEmpty(Info.Reference) ? "(Google Images)" : Info.Reference), Resource.Drawable.powered_by_google_light, 4, true, true, false);
                  };
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    ImageView.LayoutParameters.Width = App.BUTTON_SIZE;
                    ImageView.LayoutParameters.Height = App.BUTTON_SIZE;
                }

                //open image in fullscren mode
                ImageView = ConvertView.FindViewById<ImageView>(Resource.Id.BiosecurityTopic_Fullscreen_View);
                // Starts the image viewer with every photo of the topic (the '±'-joined list
                // stored by ConfigureImages) and the path of the photo on screen; any exception is
                // caught and the tap ends there.
                ImageView.Click += delegate (object sender, EventArgs e)
                  {
                      try
                      {
                          String Images = GetTag((View)sender);
                          Intent FullScreenIntent = new Intent(_Context, typeof(Screen_ImageViewer));
                          FullScreenIntent.PutExtra("IMAGES", Images);
                          FullScreenIntent.PutExtra("CURRENT", CurrentImagePath);
                          Utility.CurrentActivity.StartActivity(FullScreenIntent);
                      }
                      catch
                      {

                      }
                  };
                if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                {
                    ImageView.LayoutParameters.Width = App.BUTTON_SIZE;
                    ImageView.LayoutParameters.Height = App.BUTTON_SIZE;
                }
            }
            // Kept for the public image commands and ScrollToPoint, which work on the last bound
            // page.
            Root = ConvertView;

            if (_OnTopicChangedCallback != null)
            {
                _OnTopicChangedCallback(_Items[Position].Title, false);
            }

            //configure scroll view
            ScrollView Scroll = ConvertView.FindViewById<ScrollView>(Resource.Id.BiosecurityTopic_ScrollView);
            // Published through App.CurrentScroller.
            App.CurrentScroller = Scroll;
            // The title is stored on the scroller's Tag, so the listener records offsets under the
            // topic the view shows at scroll time, not the one bound when the listener was added.
            Scroll.Tag = _Items[Position].Title;
            Scroll.ViewTreeObserver.AddOnScrollChangedListener(new ScrollChangeListener(Scroll, delegate (object sender, Point e)
            {
                String TopicTitle = ((ScrollView)sender).Tag.ToString();
                UpdateScrollChange(TopicTitle, e.X, e.Y);
            }));
            // Record the starting offset now, so the topic has an entry even before any scroll.
            UpdateScrollChange(_Items[Position].Title, Scroll.ScrollX, Scroll.ScrollY);

            ConfigureImages(ConvertView, Position);
            ConfirgureDescription(ConvertView, Position);
            ConfigureSubTopic(ConvertView, Position);
            // Runs last so that it also reaches any bullet-point views ConfigureSubTopic has just
            // added.
            App.UpdateTextAppearance((ViewGroup)ConvertView);
            return ConvertView;
        }

        /// <summary>
        /// Toggle automatic scroll between photos:
        /// </summary>
        public void ToggleAutoScroll()
        {
            // Fixed to true, so the flipper follows only the toggled AnimatePhotos setting.
            Boolean AutoStartScroll = true;

            App.Settings.AnimatePhotos = !App.Settings.AnimatePhotos;
            if (App.Settings.AnimatePhotos == true && AutoStartScroll == true)
            {
                PhotoFlipper.StartFlipping();
            }
            else
            {
                PhotoFlipper.StopFlipping();
            }
        }

        /// <summary>
        /// Toggle image caption:
        /// </summary>
        public void ToggleImageCaption()
        {
            // Flip the setting, then pass it to the PhotoFlipperAdapter that ConfigureImages
            // installs on the flipper.
            App.Settings.ShowImageCaption = !App.Settings.ShowImageCaption;
            ((PhotoFlipperAdapter)PhotoFlipper.Adapter).ToggleImageCaption(App.Settings.ShowImageCaption);

            // Event data: a literal 'B', the topic position and the flipper's selected image,
            // joined with '|'.
            App.Events.Log(App.ApplicationLogging.EventTypes.ImageCaptionChanged, "B" + "|" + CurrentPosition + "|" + PhotoFlipper.SelectedItemPosition);
        }

        /// <summary>
        /// Toggle image size:
        /// </summary>
        public void ToogleImageSize()
        {
            // Cycles 0 to 1 to 2 and back to 0; any stored value that goes above 2 after the
            // increment also wraps to 0.
            App.Settings.ImageSize = (App.Settings.ImageSize + 1);
            if (App.Settings.ImageSize > 2)
            {
                App.Settings.ImageSize = 0;
            }

            UpdateImageSize();
            App.Events.Log(App.ApplicationLogging.EventTypes.ImageSizeChanged, "B" + "|" + CurrentPosition + "|" + PhotoFlipper.SelectedItemPosition + "|" + App.Settings.ImageSize);
        }

        /// <summary>
        /// Update image size:
        /// </summary>
        private void UpdateImageSize()
        {
            Int32 Height;
            // 1 maps to medium, 2 to large, and anything else, including 0, to small.
            switch (App.Settings.ImageSize)
            {
                case 1:
                    Height = App.IMAGESIZE_MEDIUM;
                    break;
                case 2:
                    Height = App.IMAGESIZE_LARGE;
                    break;
                default:
                    Height = App.IMAGESIZE_SMALL;
                    break;
            }

            LinearLayout Image = Root.FindViewById<LinearLayout>(Resource.Id.BiosecurityTopic_Images_Placeholder);
            Image.LayoutParameters.Height = Height;
            // RequestLayout makes the new height take effect.
            Image.RequestLayout();
        }

        /// <summary>
        /// Flip to the previous image:
        /// </summary>
        public void FlipToPreviousImage()
        {
            // Previous uses its own animation pair. FlipToNextImage and GetView set the forward
            // pair again, so the last direction used stays in effect for auto-flipping.
            PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_previous_in);
            PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_previous_out);
            PhotoFlipper.ShowPrevious();

            App.Events.Log(App.ApplicationLogging.EventTypes.ImageSwiped, "B" + "|" + CurrentPosition + "|" + PhotoFlipper.SelectedItemPosition);
        }

        /// <summary>
        /// Flip to the next image:
        /// </summary>
        public void FlipToNextImage()
        {
            PhotoFlipper.SetInAnimation(_Context, Resource.Animation.slide_left);
            PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.slide_right);
            PhotoFlipper.ShowNext();

            App.Events.Log(App.ApplicationLogging.EventTypes.ImageSwiped, "B" + "|" + CurrentPosition + "|" + PhotoFlipper.SelectedItemPosition);
        }

        /// <summary>
        /// View image in fullscreen mode:
        /// </summary>
        public void ShowFullscreenImage()
        {
            // Reuses the fullscreen button's click handler by simulating a tap, so it depends on
            // the image list ConfigureImages stored for that button.
            Root.FindViewById<ImageView>(Resource.Id.BiosecurityTopic_Fullscreen_View).PerformClick();

            App.Events.Log(App.ApplicationLogging.EventTypes.ImageViewedFullscreen, "B" + "|" + CurrentPosition + "|" + PhotoFlipper.SelectedItemPosition);
        }

        /// <summary>
        /// Configure images:
        /// </summary>
        /// <param name="ConvertView"></param>
        /// <param name="Position"></param>
        private void ConfigureImages(View ConvertView, Int32 Position)
        {
            LinearLayout ImagePlaceholder = ConvertView.FindViewById<LinearLayout>(Resource.Id.BiosecurityTopic_Images_Placeholder);
            // Images show only when they are not disabled and are turned on; otherwise the
            // placeholder is removed from layout.
            if (App.Settings.ImagesDisabled == false && App.Settings.ShowImages == true)
            {
                ImagePlaceholder.Visibility = ViewStates.Visible;
                UpdateImageSize();

                // Loading runs on a background task, which is why Tags access is locked; the
                // flipper itself is only touched inside RunOnUiThread.
                Task LoadImages = new Task(() =>
                {
                    List<Photo> Images = new List<Photo>();
                    Images.AddRange(App.LoadBiosecurityImages(_Context, _Items[Position].Title, true));

                    // Publish the current topic's photo count to App.Settings.
                    App.Settings.CurrentTotalPhotoCount = Images.Count;

                    List<String> BrowseImages = new List<string>();
                    foreach (Photo Photo in Images)
                    {
                        BrowseImages.Add(Photo.ToString());
                    }

                    // The string form of every photo, joined with '±', is stored under the
                    // fullscreen button for its click handler.
                    SetTag(ConvertView.FindViewById<ImageView>(Resource.Id.BiosecurityTopic_Fullscreen_View), Utility.ListToString(BrowseImages, "±"));
                    if (Images.Count > 0)
                    {
                        // Start with the first photo so fullscreen opens on it before any flip.
                        CurrentImagePath = Images[0].Path;
                    }

                    // The callback receives the zero-based index and the photo shown. Index 1 of 5
                    // photos sets the counter to '(2 of 5)', and the photo's string is stored for
                    // the source tip.
                    PhotoFlipperAdapter PhotoAdapter = new PhotoFlipperAdapter(_Context, Images, 0, delegate (Int32 Index, Photo Image)
                    {
                        CurrentImagePath = Image.Path;
                        SetTag(ConvertView.FindViewById<ImageView>(Resource.Id.BiosecurityTopic_ImageSource_View), Image.ToString());
                        ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_ImageCount_View).Text = "(" + (Index + 1) + " of " + Images.Count + ")";
                    }, true);

                    _Context.RunOnUiThread(() =>
                    {
                        // PhotoFlipper is looked up here only if no earlier bind has already set
                        // it.
                        if (PhotoFlipper == null)
                        {
                            PhotoFlipper = ConvertView.FindViewById<AdapterViewFlipper>(Resource.Id.BiosecurityTopic_Images_Flipper);
                        }
                        PhotoFlipper.Adapter = PhotoAdapter;
                        // The counter starts at '(1 of N)' for the first photo.
                        ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_ImageCount_View).Text = "(" + "1" + " of " + Images.Count + ")";
                    });
                });
                LoadImages.Start();
            }
            else
            {
                ImagePlaceholder.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Configure description:
        /// </summary>
        /// <param name="ConvertView"></param>
        /// <param name="Position"></param>
        private void ConfirgureDescription(View ConvertView, Int32 Position)
        {
            // A match in the description shows the whole text highlighted and ignores the expanded
            // flag.
            Boolean SearchHighlight = false;
            if(HighlightSearch != null)
            {
                SearchHighlight = HighlightSearch.ContainsKeyword(_Items[Position].Description);
            }
            
            if(SearchHighlight == true)
            {
                ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_Description_View).SetText(Html.FromHtml(HighlightSearch.HighlightKeyword(_Items[Position].Description)), TextView.BufferType.Spannable);
                // When the search hit was in a topic description, the scroll runs 200 ms later,
                // after layout has had a chance to set the description block's Left and Top, which
                // GetScrollPoint reads.
                if(HighlightSearch.Type == SearchResult.Locations.BiosecurityTopic)
                {
                    new Handler().PostDelayed(() =>
                    {
                        ScrollToPoint(ScrollPoints.Description);
                    }, 200);
                }
            }
            else
            {
                ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_Description_View).SetText(Html.FromHtml(IsDescriptionExpanded ? _Items[Position].Description : _Items[Position].DescriptionPreview()), TextView.BufferType.Spannable);
            }

            TextView Button = ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_ViewDescription_Button);
            // The button is live only when there is no highlight and the topic has a shorter
            // preview. Its Tag gets '12' when live and '17' when disabled, the same pair
            // ConfigureSubTopic uses.
            if (SearchHighlight == false && _Items[Position].HasDescriptionPreview() == true)
            {
                Button.Text = IsDescriptionExpanded ? "Show Less" : "Read More...";
                Button.Tag = "12";
                Button.Enabled = true;
                Button.SetTextColor(EnabledButtonColor);
            }
            else
            {
                Button.Text = "Read More";
                Button.Tag = "17";
                Button.Enabled = false;
                Button.SetTextColor(DisabledButtonColor);
            }
        }

        /// <summary>
        /// Configure sub-topic:
        /// </summary>
        /// <param name="ConvertView"></param>
        /// <param name="Position"></param>
        private void ConfigureSubTopic(View ConvertView, Int32 Position)
        {
            // A match anywhere in the bullet points shows every point highlighted and disables
            // collapsing.
            Boolean SearchHighlight = false;
            if (HighlightSearch != null)
            {
                SearchHighlight = HighlightSearch.ContainsKeyword(_Items[Position].AllBulletPoints());
            }

            ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_SubTopic_Title).Text = _Items[Position].SubTopic;

            ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_PlaceholderView).Visibility = ViewStates.Gone;

            LinearLayout BulletPointPlaceholder = ConvertView.FindViewById<LinearLayout>(Resource.Id.BiosecurityTopic_BulletPoints_Placeholder);

            List<String> BulletPoints = _Items[Position].BulletPoints;
            List<String> HiddenBulletPoints = new List<String>();

            // Loop over the larger of this topic's point count and the views created so far. With
            // 4 points after a topic that created 6 views, indexes 4 and 5 find views 2005 and
            // 2006 and hide them.
            Int32 Count = BulletPoints.Count > TotalBulletPoints ? BulletPoints.Count : TotalBulletPoints;

            ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_BulletPointCounter).Text = "(" + BulletPoints.Count + ")";

            for (Int32 Index = 0; Index < Count; Index++)
            {
                Boolean ViewWillExist = (Index < BulletPoints.Count) ? true : false;
                // Bullet views get ids from 2001 upward (2000 plus index plus one), so later binds
                // of this page find the same views again.
                View View = GetBulletPoint(ConvertView, BulletPointPlaceholder, Index, ViewWillExist, 2000, ref TotalBulletPoints);
                if (ViewWillExist == true)
                {
                    TextView Text = View.FindViewById<TextView>(Resource.Id.Fragment_HtmlTextView);
                    Text.Tag = "14";

                    if (SearchHighlight == true)
                    {
                        Utility.SetText(Text, HighlightSearch.HighlightKeyword(BulletPoints[Index]));
                    }
                    else
                    {
                        Utility.SetText(Text, BulletPoints[Index]);
                    }

                    // Newly inflated views have no parent and are appended in index order; reused
                    // views are already in the placeholder.
                    if (View.Parent == null)
                    {
                        BulletPointPlaceholder.AddView(View);
                    }
                    // Without a highlight and while collapsed, only the first three points show.
                    // The fourth point (index 3) and later ones are hidden, and their ids are kept
                    // for the expand button.
                    if ((SearchHighlight == false) && IsBulletPointsExpanded == false && (Index + 1) > 3)
                    {
                        View.Visibility = ViewStates.Gone;
                        HiddenBulletPoints.Add(View.Id.ToString());
                    }
                    else
                    {
                        View.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // Views past this topic's count exist only if an earlier topic created them;
                    // null means no view was ever made for that index.
                    if (View != null)
                    {
                        View.Visibility = ViewStates.Gone;
                    }
                }
            }

            TextView ExpandSubTopic = ConvertView.FindViewById<TextView>(Resource.Id.BiosecurityTopic_ViewBulletPoints_Button);
            if (SearchHighlight == true)
            {
                ExpandSubTopic.Enabled = false;
                ExpandSubTopic.SetTextColor(DisabledButtonColor);
                ExpandSubTopic.Tag = "17";
                ExpandSubTopic.Text = "Show All";
            }
            else
            {
                // More than three points enables the button, labelled 'View All' when collapsed
                // and 'Show Less' when expanded; three or fewer leave it disabled as 'Show All'.
                ExpandSubTopic.Enabled = BulletPoints.Count > 3 ? true : false;
                ExpandSubTopic.SetTextColor(BulletPoints.Count <= 3 ? DisabledButtonColor : EnabledButtonColor);
                ExpandSubTopic.Tag = BulletPoints.Count <= 3 ? "17" : "12";
                ExpandSubTopic.Text = (ExpandSubTopic.Enabled == false) ? "Show All" : ((IsBulletPointsExpanded == true) ? "Show Less" : "View All");
                // Stores the hidden ids under the button's id for its click handler.
                SetTag(ExpandSubTopic, Utility.ListToString(HiddenBulletPoints, "|"));
            }

            // A search hit in a sub-topic scrolls to the bullet points after the same 200 ms delay
            // as the description.
            if (SearchHighlight && HighlightSearch.Type == SearchResult.Locations.BiosecuritySubTopic)
            {
                new Handler().PostDelayed(() =>
                {
                    ScrollToPoint(ScrollPoints.BulletPoints);
                }, 200);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Get a value from the tags list:
        /// </summary>
        /// <param name="Owner"></param>
        /// <returns></returns>
        private String GetTag(View Owner, String DefaultValue = "")
        {
            // Looks up the view's id under the lock and falls back to DefaultValue when nothing is
            // stored; views with equal ids share one entry.
            lock (Tags)
            return (Tags.ContainsKey(Owner.Id)) ? Tags[Owner.Id] : DefaultValue; 
        }

        /// <summary>
        /// Store a value in the tags list:
        /// </summary>
        /// <param name="Owner"></param>
        /// <param name="Data"></param>
        private void SetTag(View Owner, String Data)
        {
            // Adds or overwrites the entry for the view's id under the lock, so the background
            // image loader and the UI-thread handlers do not interleave access.
            lock (Tags)
            if (Tags.ContainsKey(Owner.Id) == false)
            {
                Tags.Add(Owner.Id, Data);
            }
            else
            {
                Tags[Owner.Id] = Data;
            }
        }
        
        /// <summary>
        /// Smoothly scroll to a particular point:
        /// </summary>
        /// <param name="ScrollTo"></param>
        private void ScrollToPoint(ScrollPoints ScrollTo)
        {
            // Finds the chosen placeholder and smooth-scrolls the page to its Left and Top;
            // nothing happens if the scroller or the destination is missing.
            ScrollView Scroller = Root.FindViewById<ScrollView>(Resource.Id.BiosecurityTopic_ScrollView);
            Point Destination = null;
            switch (ScrollTo)
            {
                case ScrollPoints.Images:
                    Destination = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.BiosecurityTopic_Images_Placeholder));
                    break;
                case ScrollPoints.Description:
                    Destination = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.BiosecurityTopic_Description_Placeholder));
                    break;
                case ScrollPoints.BulletPoints:
                    Destination = GetScrollPoint(Root.FindViewById<LinearLayout>(Resource.Id.BiosecurityTopic_BulletPoint_Placeholder));
                    break;
            }
            if (Scroller != null && Destination != null)
            {
                Scroller.SmoothScrollTo(Destination.X, Destination.Y);
            }
        }

        /// <summary>
        /// Update scroll change:
        /// </summary>
        /// <param name="TopicTitle"></param>
        /// <param name="ScrollX"></param>
        /// <param name="ScrollY"></param>
        private void UpdateScrollChange(String TopicTitle, Int32 ScrollX, Int32 ScrollY)
        {
            // Keeps one offset per topic title in App.ScrollRecord and replaces it on each scroll.
            if (App.ScrollRecord.ContainsKey(TopicTitle) == false)
            {
                App.ScrollRecord.Add(TopicTitle, new Point(ScrollX, ScrollY));
            }
            else
            {
                App.ScrollRecord[TopicTitle] = new Point(ScrollX, ScrollY);
            }
        }

        /// <summary>
        /// Get the scroll point of the view:
        /// </summary>
        /// <param name="CheckView"></param>
        /// <returns></returns>
        private Point GetScrollPoint(View CheckView)
        {
            // Left and Top are relative to the view's parent and stay 0 until layout has run.
            return new Point(CheckView.Left, CheckView.Top);
        }

        /// <summary>
        /// Get bullet point:
        /// </summary>
        /// <param name="Root"></param>
        /// <param name="Parent"></param>
        /// <param name="Index"></param>
        /// <param name="MustCreate"></param>
        /// <param name="StartIdIndex"></param>
        /// <param name="ViewCount"></param>
        /// <returns></returns>
        private View GetBulletPoint(View Root, LinearLayout Parent, Int32 Index, Boolean MustCreate, Int32 StartIdIndex, ref Int32 ViewCount)
        {
            // Looks for an existing view with id StartIdIndex + Index + 1, e.g. 2003 for index 2.
            // It inflates a view only when none exists and MustCreate is set, and returns null
            // when none exists and MustCreate is false.
            View View = null;
            View = Root.FindViewById(StartIdIndex + (Index + 1));
            if (View == null)
            {
                if (MustCreate == true)
                {
                    LayoutInflater Inflater = (LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService);
                    View = Inflater.Inflate(Resource.Layout.Fragment_HtmlTextView, Parent, false);
                    View.Id = StartIdIndex + (Index + 1);
                    // ViewCount grows by one for each newly created index beyond it. Because
                    // ConfigureSubTopic creates indexes in order, ViewCount ends at the highest
                    // created index plus one.
                    if ((Index + 1) > ViewCount)
                    {
                        ViewCount = ViewCount + 1;
                    }
                }
            }
            return View;
        }
        #endregion
    }
}
