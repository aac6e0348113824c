/*
 * Shows a list of photos passed in through the intent in a flipper, starting at the chosen one,
 * with swipe navigation and optional automatic cycling. OnCreate builds the photos and the
 * adapter, and OnResume selects the current index and starts or stops flipping. Every touch goes
 * through DispatchTouchEvent to a GestureDetector, whose listener events call FlipToPrevious or
 * FlipToNext.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace BelroDex
{
	[Activity(Label = "Image Viewer", Theme = "@style/AppSplashTheme", NoHistory = true)]
	public class Screen_ImageViewer : Activity
	{
		/// <summary>
		/// Receives every touch that reaches the activity, before the views do.
		/// </summary>
		private GestureDetector gestureDetector;
		private GestureListener gestureListener;

		private LinearLayout ImagesHost;
		private AdapterViewFlipper ImageFlipper;
		/// <summary>
		/// Index of the photo being shown. It is saved in OnSaveInstanceState and read back in
		/// OnCreate, so recreating the activity keeps the same photo.
		/// </summary>
		private int CurrentIndex;
		/// <summary>
		/// True from OnCreate until the end of OnResume. While it is set, the adapter callback
		/// cannot overwrite CurrentIndex during the first layout.
		/// </summary>
		private bool IsLoading;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			Utility.CurrentActivity = this;
			// A saved index takes precedence: the loop below only picks the index from the CURRENT
			// extra when there is no bundle.
			if (bundle != null) { CurrentIndex = bundle.GetInt("CurrentIndex", 0); }

			SetContentView(Resource.Layout.Screen_ImageViewer);
			ImagesHost = FindViewById<LinearLayout>(Resource.Id.ImagesHost);
			ImageFlipper = FindViewById<AdapterViewFlipper>(Resource.Id.ImageFlipper);
			IsLoading = true;

			#region Initialize Views

			// Starts at -1 so the first increment gives 0, matching the photo's position in
			// Images. For example, if CURRENT equals the third entry, CurrentIndex becomes 2.
			int Index = -1;
			string CurrentUri = Intent.GetStringExtra("CURRENT");
			List<string> ImageUris = Utility.ListFromString(Intent.GetStringExtra("IMAGES"), "±");
			List<Photo> Images = new List<Photo>();
			foreach (string Uri in ImageUris)
			{
				Index = Index + 1;
				Images.Add(new Photo(Uri));
				if (bundle == null && Images[Index].Path == CurrentUri) { CurrentIndex = Index; }
			}

			ImageFlipper.AutoStart = false;
			// Seconds are converted to milliseconds, so a 5-second setting gives 5000.
			ImageFlipper.SetFlipInterval(App.Settings.AnimationDelaySecs * 1000);
			ImageFlipper.Adapter = new PhotoFlipperAdapter(this, Images, CurrentIndex, (int ImageIndex, Photo Image) =>
			{
				// Keeps CurrentIndex in step with what the adapter reports, but only after loading
				// has finished.
				if (!IsLoading) { this.CurrentIndex = ImageIndex; }
			}, true);

			#endregion

			#region Initialize Gestures

			gestureListener = new GestureListener();
			gestureListener.MinorLeftEvent += new System.Action(MinorSwipeGestureLeft);
			gestureListener.LeftEvent += new System.Action(SwipeGestureLeft);
			gestureListener.RightEvent += new System.Action(SwipeGestureRight);
			gestureListener.SingleTapEvent += new System.Action(SingleTap);
			gestureListener.DoubleTapEvent += new System.Action(DoubleTap);

			gestureDetector = new GestureDetector(this, gestureListener);

			#endregion
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			outState.PutInt("CurrentIndex", CurrentIndex);
			base.OnSaveInstanceState(outState);
		}

		protected override void OnResume()
		{
			base.OnResume();

			ImageFlipper.SetSelection(CurrentIndex);
			// The first automatic flip starts one full interval after resuming, not straight away.
			if (App.Settings.AnimatePhotos) { new Android.OS.Handler().PostDelayed(() => { ImageFlipper.StartFlipping(); }, App.Settings.AnimationDelaySecs * 1000); }
			else { ImageFlipper.StopFlipping(); }

			IsLoading = false;
		}

		public override void OnBackPressed()
		{
			if (Utility.CurrentActivity == this) { Utility.CurrentActivity = null; }
			Finish();
			base.OnBackPressed();
		}

		public override bool DispatchTouchEvent(MotionEvent ev)
		{
			// The detector's result is ignored and base dispatch still runs, so child views
			// receive the same touches.
			gestureDetector.OnTouchEvent(ev);
			return base.DispatchTouchEvent(ev);
		}

		private void FlipToPrevious(AdapterViewFlipper Flipper)
		{
			Flipper.SetInAnimation(this, Resource.Animation.fadein);
			Flipper.SetOutAnimation(this, Resource.Animation.fadeout);
			Flipper.ShowPrevious();
		}

		private void FlipToNext(AdapterViewFlipper Flipper)
		{
			Flipper.SetInAnimation(this, Resource.Animation.fadein_reverse);
			Flipper.SetOutAnimation(this, Resource.Animation.fadeout_reverse);
			Flipper.ShowNext();
		}

		/// <summary>
		/// Both left-swipe events go to the previous photo, and a right swipe goes to the next one.
		/// </summary>
		private void MinorSwipeGestureLeft() { FlipToPrevious(ImageFlipper); }
		private void SwipeGestureLeft() { FlipToPrevious(ImageFlipper); }
		private void SwipeGestureRight() { FlipToNext(ImageFlipper); }
		private void SingleTap() { }
		private void DoubleTap() { }
	}
}
