/*
 * Runs a seven-page poultry help-request form inside an Android flipper. GetView inflates one
 * layout per step, fills its text boxes, radio groups, help buttons and photo gallery from a
 * shared Consult object, and attaches handlers that write each edit straight back into that
 * object. Views are identified through a private dictionary that maps Android view ids to string
 * tags such as enum values, id lists or serialised photo lists. That dictionary is cleared on
 * every GetView, so only the page most recently built can be resolved. Buttons that move the flow
 * forward go to the host through the action callback, while help buttons show a tip here. Photo
 * work keeps Consult.Photos, SelectedPhotoIndex, the ten thumbnails, the caption box and an inner
 * AdapterViewFlipper in step, and several flags mute handlers while the code changes views itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

using Android.Graphics;
using Android.Net;
using Android.Text;

using static BelroDex.App;
using static BelroDex.Utility;

namespace BelroDex
{
	/// <summary>
	/// The public photo methods, such as ToggleAutoScroll, FlipToNextImage, AddPhoto and
	/// RemoveCurrentPhoto, use PhotoFlipper, PhotoRoot and the other photo fields. Those fields are
	/// assigned only in ConfigurePhotos, so the Photos page must have been built before any of
	/// these methods is called.
	/// </summary>
	public class ConsultFlipperAdapter : BaseAdapter, IContentImageFlipper
	{
		/// <summary>
		/// The hosting activity. It is used to inflate layouts, load animations, run work on the UI
		/// thread, open content through its resolver and anchor notifications, prompts and tips.
		/// </summary>
		private Activity _Context;

		/// <summary>
		/// The values 0 to 6 double as adapter positions. GetView casts a position to a step and
		/// also casts a step back to a position, so the order here must match the order of the
		/// Steps list.
		/// </summary>
		public enum ConsultSteps
		{
			Introduction = 0,
			ProblemDescription, BirdInformation,
			ClassicalSigns, SpecificSigns, Photos, Conclusion
		}

		/// <summary>
		/// Every interactive view stores its member's numeric value, as a string, in the Tags
		/// dictionary, and the handlers parse it back to decide what was touched. Members are
		/// grouped in blocks of ten or so per section. OptionSelected treats any member whose name
		/// contains "_Yes" as a yes answer, so each Yes member must keep that suffix and each No
		/// member must not contain it. Renaming members therefore changes behaviour, not just
		/// spelling.
		/// </summary>
		public enum ConsultInputViews
		{
			None = 0,

			GetStartedButton = 1,

			ProblemDescriptionHeaderHelp = 10,
			ProblemDescriptionText = 11,
			ProblemDescriptionHint = 12,
			ProblemDescriptionFooterHelp = 13,
			ProblemDescriptionFooterContinue = 14,

			AboutBirdsHeaderHelp = 21,
			BirdTypeText = 22,
			BirdTypeHint = 23,
			BirdAgeText = 24,
			BirdAgeHint = 25,
			FlockSizeText = 26,
			FlockSizeHint = 27,
			MultiAge_Yes = 28,
			MultiAge_No = 29,
			MixedFlock_Yes = 30,
			MixedFlock_No = 31,
			MixedFlockDetails = 32,
			MixedFlockDetailsBody = 33,

			AboutFarmHelp = 41,
			Housing_FreeRange = 42,
			Housing_DeepLitter = 43,
			Housing_Cage = 44,
			Housing_Other = 45,
			Housing_OtherDetails = 46,
			Housing_OtherHint = 47,
			Feed_SelfMilled = 51,
			Feed_Commercial = 52,
			Feed_Other = 53,
			Feed_OtherDetails = 54,
			Feed_OtherHint = 55,
			Water_Natural = 61,
			Water_Public = 62,
			Water_Underground = 63,
			Water_Other = 64,
			Water_OtherDetails = 65,
			Water_OtherHint = 66,
			CountryLocatedText = 71,
			CountryLocatedHint = 72,
			CurrentWeatherText = 73,
			CurrentWeatherHint = 74,
			BirdInformationFooterHelp = 75,
			BirdInformationFooterContinue = 76,

			AppearanceHeaderHelp = 81,
			Depression_Yes = 82,
			Depresssion_No = 83,
			DepressionHint = 84,
			Weakness_Yes = 85,
			Weakness_No = 86,
			WeaknessHint = 87,
			Emaciation_Yes = 88,
			Emaciation_No = 89,
			EmaciationHint = 90,
			RuffledFeathers_Yes = 91,
			RuffledFeathers_No = 92,
			RuffledFeathersHint = 93,
			Unthrifty_Yes = 94,
			Unthrifty_No = 95,
			UnthriftyHint = 96,
			PoorGrowth_Yes = 97,
			PoorGrowth_No = 98,
			PoorGrowthHint = 99,

			BehaviourHeaderHelp = 101,
			Anorexia_Yes = 102,
			Anorexia_No = 103,
			AnorexiaHint = 104,
			Lethargy_Yes = 105,
			Lethargy_No = 106,
			LethargyHint = 107,
			Huddling_Yes = 108,
			Huddling_No = 109,
			HuddlingHint = 110,
			BehaviourFooterHelp = 111,
			BehaviourFooterContinue = 112,

			OtherObservationsHeaderHelp = 121,
			EyeProblem_Yes = 122,
			EyeProblem_No = 123,
			EyeProblemHint = 124,
			EyeProblemDetails = 125,
			EyeProblemDetailsBody = 126,
			SkinProblem_Yes = 127,
			SkinProblem_No = 128,
			SkinProblemHint = 129,
			SkinProblemDetails = 130,
			SkinProblemDetailsBody = 131,
			LegProblem_Yes = 132,
			LegProblem_No = 133,
			LegProblemHint = 134,
			LegProblemDetails = 135,
			LegProblemDetailsBody = 136,
			BeakProblem_Yes = 137,
			BeakProblem_No = 138,
			BeakProblemHint = 139,
			BeakProblemDetails = 140,
			BeakProblemDetailsBody = 141,
			RespiratoryProblem_Yes = 142,
			RespiratoryProblem_No = 143,
			RespiratoryProblemHint = 144,
			RespiratoryProblemDetails = 145,
			RespiratoryProblemDetailsBody = 146,
			BehaviourProblem_Yes = 147,
			BehaviourProblem_No = 148,
			BehaviourProblemHint = 149,
			BehaviourProblemDetails = 150,
			BehaviourProblemDetailsBody = 151,
			ProductivityProblem_Yes = 152,
			ProductivityProblem_No = 153,
			ProductivityProblemHint = 154,
			ProductivityProblemDetails = 155,
			ProductivityProblemDetailsBody = 156,
			OtherProblem_Yes = 157,
			OtherProblem_No = 158,
			OtherProblemHint = 159,
			OtherProblemDetails = 160,
			OtherProblemDetailsBody = 161,

			MiscHeaderHelp = 171,
			Mortality_Yes = 172,
			Mortality_No = 173,
			MortalityHint = 174,
			MortalityDetails = 175,
			MortalityDetailsBody = 176,
			Diarrhea_Yes = 177,
			Diarrhea_No = 178,
			DiarrheaHint = 179,
			DiarrheaDetails = 180,
			DiarrheaDetailsBody = 181,
			Swelling_Yes = 182,
			Swelling_No = 183,
			SwellingHint = 184,
			SwellingDetails = 185,
			SwellingDetailsBody = 186,
			FeatherLoss_Yes = 187,
			FeatherLoss_No = 188,
			FeatherLossHint = 189,
			FeatherLossDetails = 190,
			FeatherLossDetailsBody = 191,
			WetLitter_Yes = 192,
			WetLitter_No = 193,
			WetLitterHint = 194,
			Thirst_Yes = 195,
			Thirst_No = 196,
			ThirstHint = 197,
			Vomit_Yes = 198,
			Vomit_No = 199,
			VomitHint = 200,
			NoSign_Yes = 201,
			NoSign_No = 202,
			NoSignHint = 203,
			MiscFooterHelp = 204,
			MiscFooterContinue = 205,

			AddPhotoFromGallery = 211,
			AddPhotoFromCamera = 212,
			PhotoCaptionText = 213,
			DeletePhoto = 214,
			ThumbnailsHeaderHelpButton = 215,
			/// <summary>
			/// The ten thumbnail image views are tagged with their zero-based index in
			/// ConfigurePhotos, not with these values. IsThumbnail recognises these members.
			/// </summary>
			Thumbnail_1 = 221,
			Thumbnail_2 = 222,
			Thumbnail_3 = 223,
			Thumbnail_4 = 224,
			Thumbnail_5 = 225,
			Thumbnail_6 = 226,
			Thumbnail_7 = 227,
			Thumbnail_8 = 228,
			Thumbnail_9 = 229,
			Thumbnail_10 = 230,
			ThumbnailOptions = 231,
			ThumbnailFullscreen = 232,
			ThumbnailContinue = 233,

			SenderName = 241,
			SenderNameHint = 242,
			SenderEmail = 243,
			SenderEmailHint = 244,
			SenderPhone = 245,
			SenderPhoneHint = 246,
			PostHelpRequestButton = 247
		}

		/// <summary>
		/// ButtonClicked is the only action this class raises, and it reaches the host through
		/// ConsultInputAction.
		/// </summary>
		public enum ConsultInputActions
		{
			None = 0,

			ButtonClicked = 1
		}

		/// <summary>
		/// Data is empty for most buttons. For the camera button it carries a freshly created jpg
		/// path, and for the post button it carries the button's current caption (see
		/// ButtonClicked).
		/// </summary>
		public delegate void ConsultInputAction(ConsultInputViews Source, ConsultInputActions Action, string Data);
		/// <summary>
		/// GetView always passes FlipToStep as false. It is reporting a page that has already been
		/// built, not asking the host to flip to it.
		/// </summary>
		public delegate void ConsultStepChanged(ConsultSteps CurrentStep, bool FlipToStep = true);
		/// <summary>
		/// Raised on every touch event on the photo flipper, with no arguments.
		/// </summary>
		public delegate void ImageTouched();

		private ImageTouched _OnImageTouchedCallback = null;
		private ConsultStepChanged _OnStepChangedCallback = null;
		private ConsultInputAction _OnActionCallback = null;

		/// <summary>
		/// The single model object behind all pages. Configure methods read it, handlers write to
		/// it, and ChangesMade is set to true after every edit made through this adapter.
		/// </summary>
		private Consult Consultation;
		/// <summary>
		/// When true, text boxes, radios, caption and photo add or delete controls are disabled,
		/// and the Get Started button is hidden. Help and continue buttons stay usable.
		/// </summary>
		private bool IsReadOnly;
		/// <summary>
		/// Only Count is read from this list. It fixes the adapter at seven pages, one per
		/// ConsultSteps member.
		/// </summary>
		private List<ConsultSteps> Steps = new List<ConsultSteps>()
				{
					ConsultSteps.Introduction, ConsultSteps.ProblemDescription,
					ConsultSteps.BirdInformation, ConsultSteps.ClassicalSigns,
					ConsultSteps.SpecificSigns, ConsultSteps.Photos, ConsultSteps.Conclusion
				};
		/// <summary>
		/// The step whose page was built last. Scroll saving, the flip checks and the step callback
		/// all key off this value.
		/// </summary>
		private ConsultSteps CurrentStep;
		/// <summary>
		/// Keyed by Android view id, so ids must be unique within a page or one view's tag
		/// overwrites another's. Values are enum numbers, "`"-joined id lists, "PARENT_" markers or
		/// the "±"-joined photo list.
		/// </summary>
		private Dictionary<int, string> Tags = new Dictionary<int, string>();

		/// <summary>
		/// The Photos page root and its controls, all cached by ConfigurePhotos. UpdatePhotos,
		/// UpdateCaption and UpdateThumbnails dereference them without checks.
		/// </summary>
		private View PhotoRoot;
		private List<ImageView> Thumbnails;
		private AdapterViewFlipper PhotoFlipper;
		private EditText PhotoCaptionEdit;
		private TextView NoPhotoAlert;
		private ImageView AddFromGalleryButton, AddFromCameraButton;
		private ImageView DeletePhotoButton, PhotoOptionsButton, ShowFullscreenButton;

		/// <summary>
		/// The last edit box that gained focus as the input-method target. HideKeyboard and the
		/// click handlers clear its focus, so its focus-lost handler can restore the hint before
		/// the action runs.
		/// </summary>
		private EditText EditViewInFocus = null;
		/// <summary>
		/// The ScrollView of the current page. It is null for the intro, problem description and
		/// conclusion pages, and ScrollToLastPoint then does nothing.
		/// </summary>
		private ScrollView CurrentScroller = null;
		/// <summary>
		/// Text colours used for real input (EnabledColor) and for hint placeholder text
		/// (DisabledColor).
		/// </summary>
		private Color EnabledColor = Color.ParseColor("#000000"), DisabledColor = Color.ParseColor("#B7B7B7");
		/// <summary>
		/// The post button caption captured by ConfigureConclusion, such as "Re-Send" or "View
		/// Reply". It is sent to the host so it can tell which action the button stands for.
		/// </summary>
		private string PostCaption = "";

		/// <summary>
		/// True only until the first GetView. That first call ignores the requested position and
		/// builds the step given to the constructor.
		/// </summary>
		private bool IsLoading = true;
		/// <summary>
		/// Set while SetupOptions initialises radios and while OptionSelected runs, so Checked
		/// changes made in code do not re-enter OptionSelected.
		/// </summary>
		private bool IsLoadingOptions = false;
		/// <summary>
		/// Set while UpdatePhotos installs a new PhotoFlipperAdapter, so selection reports from
		/// that adapter are ignored until setup ends.
		/// </summary>
		private bool IsLoadingPhotos = false;
		/// <summary>
		/// While true, the caption box's TextChanged handler does not copy text into the selected
		/// photo. This stops hint text or a reloaded caption from being written back as a caption.
		/// </summary>
		private bool SuspendCaptionEdit = false;

		/// <summary>
		/// Only stores the callbacks and state. No view is built until the flipper first calls
		/// GetView.
		/// </summary>
		public ConsultFlipperAdapter(Activity Context, Consult Consultation,
										ConsultSteps CurrentStep, bool IsReadOnly,
										ImageTouched OnImageTouched, ConsultStepChanged OnStepChanged, ConsultInputAction OnAction)
		{
			_Context = Context;

			_OnImageTouchedCallback = OnImageTouched;
			_OnStepChangedCallback = OnStepChanged;
			_OnActionCallback = OnAction;

			this.Consultation = Consultation;
			this.CurrentStep = CurrentStep;
			this.IsReadOnly = IsReadOnly;
		}

		public override int Count
		{
			get
			{
				// Always seven, one page per step.
				return Steps.Count;
			}
		}

		public override Java.Lang.Object GetItem(int Position)
		{
			// Every position returns the same Consult object, because all pages edit that one
			// object.
			return Consultation;
		}

		public override long GetItemId(int Position)
		{
			return Position;
		}

		/// <summary>
		/// Builds a new page on every call and ignores the recycled view. It clears the tag map,
		/// picks the step (the constructor's step on the first call, the position afterwards),
		/// inflates and binds that step's layout, reports the step to the host, restores the saved
		/// scroll offset and applies text styling.
		/// </summary>
		public override View GetView(int Position, View ConvertView, ViewGroup Parent)
		{
			// Tags from any earlier page are discarded here. Only views on the page built by this
			// call can be looked up afterwards through GetTag, IsTagged or FindViewFromTag.
			Tags.Clear();

			// Example: constructed with CurrentStep = Photos while the flipper asks for position
			// 0. The first call builds the Photos page and leaves CurrentStep at Photos, and later
			// calls follow the position they are given.
			if (IsLoading)
			{
				Position = (int)CurrentStep;
				IsLoading = false;
			}
			else
				CurrentStep = (ConsultSteps)Position;

			// Clearing the recycled view means every page is inflated fresh, so handlers are never
			// attached twice to one view.
			ConvertView = null;
			switch (CurrentStep)
			{
				case ConsultSteps.Introduction:
					ConvertView = ConfigureIntroduction(Parent);
					break;
				case ConsultSteps.ProblemDescription:
					// Reaching the problem description page is what marks the introduction as seen
					// on the model.
					Consultation.ViewedIntroduction = true;
					CurrentStep = ConsultSteps.ProblemDescription;
					ConvertView = ConfigureProblemDescription(Parent);
					break;
				case ConsultSteps.BirdInformation:
					ConvertView = ConfigureBirdInformation(Parent);
					break;
				case ConsultSteps.ClassicalSigns:
					ConvertView = ConfigureClassicalSigns(Parent);
					break;
				case ConsultSteps.SpecificSigns:
					ConvertView = ConfigureSpecificSigns(Parent);
					break;
				case ConsultSteps.Photos:
					ConvertView = ConfigurePhotos(Parent);
					break;
				case ConsultSteps.Conclusion:
					ConvertView = ConfigureConclusion(Parent);
					break;
			}

			// The callback receives false because the flip has already happened. The host only
			// updates its own state, such as its navigation buttons.
			_OnStepChangedCallback?.Invoke(CurrentStep, false);
			// Must follow the switch, because each Configure method sets CurrentScroller for its
			// own page.
			ScrollToLastPoint(CurrentStep);
			UpdateTextAppearance((ViewGroup)ConvertView);

			return ConvertView;
		}

		/// <summary>
		/// Inverts the stored AnimatePhotos setting and starts or stops flipping immediately.
		/// Unlike UpdatePhotoFlipping, there is no start delay here.
		/// </summary>
		public void ToggleAutoScroll()
		{
			App.Settings.AnimatePhotos = !App.Settings.AnimatePhotos;
			if (App.Settings.AnimatePhotos == true)
				PhotoFlipper.StartFlipping();
			else
				PhotoFlipper.StopFlipping();
		}

		/// <summary>
		/// Inverts the stored caption setting and pushes it to the inner adapter. This relies on
		/// UpdatePhotos having installed a PhotoFlipperAdapter on PhotoFlipper.
		/// </summary>
		public void ToggleImageCaption()
		{
			App.Settings.ShowImageCaption = !App.Settings.ShowImageCaption;
			((PhotoFlipperAdapter)PhotoFlipper.Adapter).ToggleImageCaption(App.Settings.ShowImageCaption);
		}

		/// <summary>
		/// Cycles the stored size setting Small, Medium, Large and back to Small, then resizes the
		/// gallery. Example: with the setting at Large, adding one goes past Large, so it wraps to
		/// Small.
		/// </summary>
		public void ToogleImageSize()
		{
			App.Settings.ImageSize += 1;
			if (App.Settings.ImageSize > (int)PhotoFlipperAdapter.ImageSizes.Large)
				App.Settings.ImageSize = (int)PhotoFlipperAdapter.ImageSizes.Small;
			UpdateImageSize();
		}

		/// <summary>
		/// Turns the stored size setting into one of the IMAGESIZE pixel heights, falling back to
		/// the small height for any unknown value. That height is applied to the gallery body, and
		/// RequestLayout makes the new height take effect at once.
		/// </summary>
		private void UpdateImageSize()
		{
			int ImageSize = IMAGESIZE_SMALL;
			switch (App.Settings.ImageSize)
			{
				case (int)PhotoFlipperAdapter.ImageSizes.Small: ImageSize = IMAGESIZE_SMALL; break;
				case (int)PhotoFlipperAdapter.ImageSizes.Medium: ImageSize = IMAGESIZE_MEDIUM; break;
				case (int)PhotoFlipperAdapter.ImageSizes.Large: ImageSize = IMAGESIZE_LARGE; break;
			}

			LinearLayout PhotoBody = PhotoRoot.FindViewById<LinearLayout>(Resource.Id.AddPhotosFlipper_Body);
			PhotoBody.LayoutParameters.Height = ImageSize;
			PhotoBody.RequestLayout();
		}

		public void FlipToPreviousImage()
		{
			// Animations are set before each manual flip because the flipper keeps whichever pair
			// was set last. This method uses the right-to-left pair, and FlipToNextImage uses the
			// left-to-right pair.
			PhotoFlipper.SetInAnimation(_Context, Resource.Animation.flipper_rtol_in);
			PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.flipper_rtol_out);
			PhotoFlipper.ShowPrevious();
		}

		public void FlipToNextImage()
		{
			PhotoFlipper.SetInAnimation(_Context, Resource.Animation.flipper_ltor_in);
			PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.flipper_ltor_out);
			PhotoFlipper.ShowNext();
		}

		/// <summary>
		/// Simulates a click on the fullscreen button, so this shares that button's handler and the
		/// photo list stored in its tag.
		/// </summary>
		public void ShowFullscreenImage()
		{
			PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhotosFlipper_Fullscreen).PerformClick();
		}

		/// <summary>
		/// Decodes the file into a bitmap and hands it on with the path as its key. The using block
		/// disposes the bitmap once the cached copy has been written.
		/// </summary>
		public void AddPhoto(string Path)
		{
			using (Bitmap SourceImage = BitmapFactory.DecodeFile(Path))
				AddPhoto(Path, SourceImage);
		}

		/// <summary>
		/// Loads the bitmap for a content Uri through MediaStore. Source.Path becomes the duplicate
		/// key and is also the name base for the new cached file.
		/// </summary>
		public void AddPhoto(Android.Net.Uri Source)
		{
			using (Bitmap SourceImage = MediaStore.Images.Media.GetBitmap(_Context.ContentResolver, Source))
				AddPhoto(Source.Path, SourceImage);
		}

		/// <summary>
		/// Rejects the photo at ten photos or when the key is already present. Otherwise it writes
		/// a scaled jpg cache, builds a Photo whose Index equals its list position, appends it,
		/// selects it and refreshes the page. If anything throws, a notice is shown and the model
		/// is left unchanged.
		/// </summary>
		private void AddPhoto(string SourcePath, Bitmap SourceImage)
		{
			// Ten matches the ten thumbnail slots wired in ConfigurePhotos and the ten-slot loop
			// in UpdateThumbnails.
			if (Consultation.Photos.Count == 10)
			{
				Utility.Notify(_Context, "Photo Limit Reached!", true);
				return;
			}

			// Duplicates are found only by comparing Key with the source path, so the same image
			// reached through two different paths is accepted twice.
			foreach (Photo CurrentPhoto in Consultation.Photos)
			{
				if (CurrentPhoto.Key == SourcePath)
				{
					Utility.Notify(_Context, "Photo Already Added!", true);
					return;
				}
			}

			// Auto-flipping is paused during the file work. UpdatePhotos restarts it on success,
			// and the else branch at the end restarts it after a failure.
			UpdatePhotoFlipping(false);
			Photo NewPhoto = null;
			try
			{
				bool Compress = false;
				float CompressLimit = 50;
				// When the longest side exceeds 1000 pixels, CompressLimit becomes 500 divided by
				// that side, as a percentage, with a floor of 5. Example: 4000x3000 gives
				// 500/4000*100 = 12.5, and a 12000-pixel side gives about 4.17, which is raised to
				// 5. At 1000 pixels or less, Compress stays false.
				if (Math.Max(SourceImage.Width, SourceImage.Height) > 1000)
				{
					Compress = true;
					CompressLimit = ((500F / Math.Max(SourceImage.Width, SourceImage.Height)) * 100);
					if (CompressLimit < 5)
						CompressLimit = 5;
				}

				// The cached copy is created in ConsultationImagesFolder, named after the source
				// file's name, with a jpg extension.
				string NewImagePath = Utility.CreateFile(ConsultationImagesFolder, new System.IO.FileInfo(SourcePath).Name, "jpg");
				// The byte size of the written cache is divided by 1024 to get kilobytes, then
				// formatted with no decimals and a "KB" suffix.
				decimal FileSize = (decimal)(Photo.ImageCacheSizeInBytes(Photo.MakeImageCache(SourceImage, NewImagePath, Compress, CompressLimit)) / 1024F);
				string FileSizeStr = Utility.FormatNumber(FileSize, 0) + "KB";
				// Reference takes the form "WidthxHeight ~ sizeKB", for example "4000x3000 ~
				// 812KB". ViewImageDetails later parses the part after the tilde. Index is the
				// current count, so the new photo's Index equals its position in the list.
				NewPhoto = new Photo(Photo.Categories.ConsultationPhotos, Consultation.Photos.Count,
										SourcePath, "", NewImagePath, "", SourceImage.Width + "x" + SourceImage.Height + " ~ " + FileSizeStr, Consultation.ConsultID);
			}
			catch
			{
				// Any exception from decoding, file creation or caching ends up here. NewPhoto
				// stays null, so nothing is added.
				Utility.Notify(_Context, "Unexpected Error! Photo could not be added.", false);
				NewPhoto = null;
			}

			if (NewPhoto != null)
			{
				Consultation.Photos.Add(NewPhoto);
				// The newly added photo becomes the selected one, so the gallery opens on it.
				Consultation.SelectedPhotoIndex = Consultation.Photos.Count - 1;
				UpdatePhotos();
				Consultation.ChangesMade = true;
			}
			else
				UpdatePhotoFlipping(App.Settings.AnimatePhotos);
		}

		/// <summary>
		/// Asks for confirmation, then removes the selected photo. Each later photo is rebuilt with
		/// Index equal to its new position, and the selection moves back one. Example: with five
		/// photos and index 2 deleted, the old indexes 3 and 4 become 2 and 3, and the selection
		/// becomes 1.
		/// </summary>
		public void RemoveCurrentPhoto()
		{
			UpdatePhotoFlipping(false);
			// The index is captured before the prompt opens, so the photo named in the prompt is
			// the one removed even if the selection changes while the dialog is open.
			var DeleteIndex = Consultation.SelectedPhotoIndex;
			App.ShowPrompt(_Context, "Remove Current Photo?", "Are you sure you want to remove the current photo (No: " + (DeleteIndex + 1) + ")?", true, "YES", "NO", "", delegate (Dialog ParentDialog, App.DialogResponses Response)
			{
				if (Response == App.DialogResponses.Positive)
				{
					Consultation.Photos.RemoveAt(DeleteIndex);
					// Photo is rebuilt through its constructor with only Index changed. This keeps
					// Index equal to list position, which ViewImageDetails relies on for its
					// numbering.
					for (int Count = DeleteIndex; Count < Consultation.Photos.Count; Count++)
						Consultation.Photos[Count] = new Photo(Consultation.Photos[Count].Category, Count, Consultation.Photos[Count].Key, Consultation.Photos[Count].Cache,
											Consultation.Photos[Count].Path, Consultation.Photos[Count].Caption, Consultation.Photos[Count].Reference, Consultation.Photos[Count].ID);
					// Deleting index 0 gives -1, which is clamped to 0. Deleting the only photo
					// leaves an empty list, and the check below then sets -1.
					Consultation.SelectedPhotoIndex = DeleteIndex - 1;
					if (Consultation.SelectedPhotoIndex < 0)
						Consultation.SelectedPhotoIndex = 0;
					else if (Consultation.SelectedPhotoIndex >= Consultation.Photos.Count)
						Consultation.SelectedPhotoIndex = Consultation.Photos.Count - 1;

					if (Consultation.Photos.Count == 0)
						Consultation.SelectedPhotoIndex = -1;

					UpdatePhotos();
					Consultation.ChangesMade = true;
				}
				else if (App.Settings.AnimatePhotos == true)
					PhotoFlipper.StartFlipping();
			});
		}

		/// <summary>
		/// Clears every photo after confirmation, leaving no selection (-1). Flipping is stopped
		/// only on "Yes". On "No" nothing changes.
		/// </summary>
		public void RemoveAllPhotos()
		{
			App.ShowPrompt(_Context, "Remove Photos?", "Are you sure you want to remove all photos?", true, "YES", "NO", "", delegate (Dialog ParentDialog, App.DialogResponses Response)
			{
				if (Response == App.DialogResponses.Positive)
				{
					UpdatePhotoFlipping(false);
					Consultation.Photos.Clear();
					Consultation.SelectedPhotoIndex = -1;
					UpdatePhotos();
					Consultation.ChangesMade = true;
				}
			});
		}

		/// <summary>
		/// Lists each photo as its Index plus one followed by its Reference, and adds up the sizes
		/// for the header. Each size is taken from Reference by removing "KB" and commas, keeping
		/// the part after "~" (or "0" if there is none), parsing it and multiplying by 1024.
		/// Example: "800x600 ~ 1,234KB" and "640x480 ~ 66KB" give 1300KB in total.
		/// </summary>
		public void ViewImageDetails()
		{
			float TotalSizeBytes = 0;
			string Data = "";
			foreach (Photo PicObj in Consultation.Photos)
			{
				Data += (string.IsNullOrEmpty(Data) ? "" : NEWLINE) + (PicObj.Index + 1) + ".    " + PicObj.Reference;
				TotalSizeBytes += int.Parse(SplitAndReturnValue(PicObj.Reference.Replace("KB", "").Replace(",", ""), 1, "~", "0")) * 1024;
			}

			// The total in bytes is divided back by 1024 for display, so the figure shown is the
			// sum of the rounded KB values recorded when each photo was added.
			App.ShowTip(_Context, (ViewGroup)PhotoRoot, "Photo Collection Details",
						Consultation.Photos.Count + " Photo(s) Added (Total Size: " + Utility.FormatNumber((decimal)(TotalSizeBytes / 1024), 0) + "KB)" + PARAGRAPH + Data);
		}

		/// <summary>
		/// Backward flips are refused on the introduction and on the problem description page, so
		/// the user cannot flip back to the introduction.
		/// </summary>
		public bool CanFlipToPreviousStep()
		{
			if (CurrentStep == ConsultSteps.Introduction || CurrentStep == ConsultSteps.ProblemDescription)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Forward flips are refused on the introduction, which is left through its Get Started
		/// button, and on the conclusion, which is the last page.
		/// </summary>
		public bool CanFlipToNextStep()
		{
			if (CurrentStep == ConsultSteps.Introduction || CurrentStep == ConsultSteps.Conclusion)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Clears focus first so the focus-lost handler restores any hint, then hides the soft
		/// keyboard and forgets the view.
		/// </summary>
		public void HideKeyboard()
		{
			if (EditViewInFocus != null)
			{
				EditViewInFocus.ClearFocus();
				Utility.HideKeyboard(_Context, EditViewInFocus);
				EditViewInFocus = null;
			}
		}

		#region Page Configurations

		/// <summary>
		/// Builds the introduction page. It has no scroller, and its only input is the Get Started
		/// button.
		/// </summary>
		private View ConfigureIntroduction(ViewGroup Parent)
		{
			View ConvertView = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.fragment_consult_step1, Parent, false);
			CurrentScroller = null;

			// Large screens get a 50sp subtitle.
			if (SCREEN_SIZE == ScreenSizes.Large)
				ConvertView.FindViewById<TextView>(Resource.Id.SubTitle).SetTextSize(Android.Util.ComplexUnitType.Sp, 50F);

			// The third argument is visibility, so Get Started is hidden altogether in read-only
			// mode rather than disabled.
			SetupButton(ConvertView.FindViewById<LinearLayout>(Resource.Id.GetStarted), ConsultInputViews.GetStartedButton, !IsReadOnly);

			return ConvertView;
		}

		/// <summary>
		/// Builds the problem description page: one free-text box, a continue button, and help
		/// buttons. The header help is hidden because its IsVisible argument is false.
		/// </summary>
		private View ConfigureProblemDescription(ViewGroup Parent)
		{
			View ConvertView = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.fragment_consult_step2, Parent, false);
			CurrentScroller = null;

			SetupButton(ConvertView.FindViewById<TextView>(Resource.Id.ProblemCollection_Footer_Continue), ConsultInputViews.ProblemDescriptionFooterContinue);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ProblemCollection_Header_Help), ConsultInputViews.ProblemDescriptionHeaderHelp, false);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ProblemCollection_Footer_Help), ConsultInputViews.ProblemDescriptionFooterHelp);
			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.ProblemCollection_Body_Edit), ConsultInputViews.ProblemDescriptionText, !IsReadOnly);

			return ConvertView;
		}

		/// <summary>
		/// Builds the bird and farm page. It has three text boxes, two yes/no groups (MixedFlock
		/// with a details box), three multiple-choice groups whose last radio is "Other" with its
		/// own text box, two more text boxes, hint buttons and footer buttons.
		/// </summary>
		private View ConfigureBirdInformation(ViewGroup Parent)
		{
			View ConvertView = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.fragment_consult_step3, Parent, false);
			CurrentScroller = ConvertView.FindViewById<ScrollView>(Resource.Id.AboutBirds_Body);
			// The listener saves every scroll change for this step into the model. GetView then
			// uses the saved value through ScrollToLastPoint when the page is rebuilt.
			CurrentScroller.ViewTreeObserver.AddOnScrollChangedListener(new ScrollChangeListener(CurrentScroller, delegate (object sender, Point e) { ScrollChanged(e); }));

			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.AboutBirds_BirdType_Edit), ConsultInputViews.BirdTypeText, !IsReadOnly);
			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.AboutBirds_Age_Edit), ConsultInputViews.BirdAgeText, !IsReadOnly);
			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.AboutBirds_FlockSize_Edit), ConsultInputViews.FlockSizeText, !IsReadOnly);
			// The arguments are IsEnabled, IsOtherType and HasDetails, then the root view, the
			// option types and the matching radio ids. The two lists are parallel, and for yes/no
			// groups the Yes entry comes first, matching GetYesNoOptionIndex.
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.MultiAge_Yes, ConsultInputViews.MultiAge_No },
							new List<int> { Resource.Id.AboutBirds_MultiAge_Yes, Resource.Id.AboutBirds_MultiAge_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.MixedFlock_Yes, ConsultInputViews.MixedFlock_No },
							new List<int> { Resource.Id.AboutBirds_MixedFlock_Yes, Resource.Id.AboutBirds_MixedFlock_No });

			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutBirds_Header_Help), ConsultInputViews.AboutBirdsHeaderHelp);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutBirds_BirdType_Info), ConsultInputViews.BirdTypeHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutBirds_Age_Info), ConsultInputViews.BirdAgeHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutBirds_FlockSize_Info), ConsultInputViews.FlockSizeHint);

			// The radio order must match the indexes 0 to 3 written by OptionSelected and read by
			// GetOtherOptionIndex. The last entry must be the Other option, whose text box
			// SetupOptions wires.
			SetupOptions(!IsReadOnly, true, false, ConvertView,
							new List<ConsultInputViews> { ConsultInputViews.Housing_FreeRange, ConsultInputViews.Housing_DeepLitter,
															ConsultInputViews.Housing_Cage, ConsultInputViews.Housing_Other },
							new List<int> { Resource.Id.AboutFarm_Housing_FreeRange, Resource.Id.AboutFarm_Housing_DeepLitter,
											Resource.Id.AboutFarm_Housing_Cage, Resource.Id.AboutFarm_Housing_Other });
			SetupOptions(!IsReadOnly, true, false, ConvertView,
							new List<ConsultInputViews> { ConsultInputViews.Feed_SelfMilled, ConsultInputViews.Feed_Commercial, ConsultInputViews.Feed_Other },
							new List<int> { Resource.Id.AboutFarm_Food_SelfMilled, Resource.Id.AboutFarm_Food_Commercial, Resource.Id.AboutFarm_Food_Other });
			SetupOptions(!IsReadOnly, true, false, ConvertView,
							new List<ConsultInputViews> { ConsultInputViews.Water_Natural, ConsultInputViews.Water_Public, ConsultInputViews.Water_Underground, ConsultInputViews.Water_Other },
							new List<int> { Resource.Id.AboutFarm_Water_Natural, Resource.Id.AboutFarm_Water_Public, Resource.Id.AboutFarm_Water_Underground, Resource.Id.AboutFarm_Water_Other });
			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.AboutFarm_Country_Edit), ConsultInputViews.CountryLocatedText, !IsReadOnly);
			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.AboutFarm_Weather_Edit), ConsultInputViews.CurrentWeatherText, !IsReadOnly);

			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutFarm_Header_Help), ConsultInputViews.AboutFarmHelp);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutFarm_Housing_Other_Info), ConsultInputViews.Housing_OtherHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutFarm_Food_Other_Info), ConsultInputViews.Feed_OtherHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutFarm_Water_Other_Info), ConsultInputViews.Water_OtherHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutFarm_Country_Info), ConsultInputViews.CountryLocatedHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutFarm_Weather_Info), ConsultInputViews.CurrentWeatherHint);
			// The footer help button is set up hidden, because IsVisible is false.
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.AboutBirds_Footer_Help), ConsultInputViews.BirdInformationFooterHelp, false);
			SetupButton(ConvertView.FindViewById<TextView>(Resource.Id.AboutBirds_Footer_Continue), ConsultInputViews.BirdInformationFooterContinue);

			return ConvertView;
		}

		/// <summary>
		/// Builds the classical signs page: nine yes/no groups without details boxes, split into
		/// appearance and behaviour sections, each with its own hint button, followed by footer
		/// help and continue buttons.
		/// </summary>
		private View ConfigureClassicalSigns(ViewGroup Parent)
		{
			View ConvertView = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.fragment_consult_step4, Parent, false);
			CurrentScroller = ConvertView.FindViewById<ScrollView>(Resource.Id.ClassicalSigns_Body);
			CurrentScroller.ViewTreeObserver.AddOnScrollChangedListener(new ScrollChangeListener(CurrentScroller, delegate (object sender, Point e) { ScrollChanged(e); }));

			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Depression_Yes, ConsultInputViews.Depresssion_No },
							new List<int> { Resource.Id.ClassicalSigns_Depression_Yes, Resource.Id.ClassicalSigns_Depression_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Weakness_Yes, ConsultInputViews.Weakness_No },
							new List<int> { Resource.Id.ClassicalSigns_Weakness_Yes, Resource.Id.ClassicalSigns_Weakness_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Emaciation_Yes, ConsultInputViews.Emaciation_No },
							new List<int> { Resource.Id.ClassicalSigns_Emaciation_Yes, Resource.Id.ClassicalSigns_Emaciation_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.RuffledFeathers_Yes, ConsultInputViews.RuffledFeathers_No },
							new List<int> { Resource.Id.ClassicalSigns_RuffledFeathers_Yes, Resource.Id.ClassicalSigns_RuffledFeathers_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Unthrifty_Yes, ConsultInputViews.Unthrifty_No },
							new List<int> { Resource.Id.ClassicalSigns_Unthrifty_Yes, Resource.Id.ClassicalSigns_Unthrifty_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.PoorGrowth_Yes, ConsultInputViews.PoorGrowth_No },
							new List<int> { Resource.Id.ClassicalSigns_PoorGrowth_Yes, Resource.Id.ClassicalSigns_PoorGrowth_No });

			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Header_Help), ConsultInputViews.AppearanceHeaderHelp);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Depression_Info), ConsultInputViews.DepressionHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Weakness_Info), ConsultInputViews.WeaknessHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Emaciation_Info), ConsultInputViews.EmaciationHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_RuffledFeathers_Info), ConsultInputViews.RuffledFeathersHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Unthrifty_Info), ConsultInputViews.UnthriftyHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Growth_Info), ConsultInputViews.PoorGrowthHint);

			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Anorexia_Yes, ConsultInputViews.Anorexia_No },
							new List<int> { Resource.Id.ClassicalSigns_Anorexia_Yes, Resource.Id.ClassicalSigns_Anorexia_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Lethargy_Yes, ConsultInputViews.Lethargy_No },
							new List<int> { Resource.Id.ClassicalSigns_Lethargy_Yes, Resource.Id.ClassicalSigns_Lethargy_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Huddling_Yes, ConsultInputViews.Huddling_No },
							new List<int> { Resource.Id.ClassicalSigns_Huddling_Yes, Resource.Id.ClassicalSigns_Huddling_No });

			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Header_Help_B), ConsultInputViews.BehaviourHeaderHelp);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Anorexia_Info), ConsultInputViews.AnorexiaHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Lethargy_Info), ConsultInputViews.LethargyHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Huddling_Info), ConsultInputViews.HuddlingHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.ClassicalSigns_Footer_Help), ConsultInputViews.BehaviourFooterHelp, false);
			SetupButton(ConvertView.FindViewById<TextView>(Resource.Id.ClassicalSigns_Footer_Continue), ConsultInputViews.BehaviourFooterContinue);

			return ConvertView;
		}

		/// <summary>
		/// Builds the specific signs page. Twelve yes/no groups pass HasDetails, so each gets a
		/// details box shown only when the answer is Yes. Wet litter, thirst and vomit have no
		/// details box.
		/// </summary>
		private View ConfigureSpecificSigns(ViewGroup Parent)
		{
			View ConvertView = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.fragment_consult_step5, Parent, false);
			CurrentScroller = ConvertView.FindViewById<ScrollView>(Resource.Id.SpecificSigns_Body);
			CurrentScroller.ViewTreeObserver.AddOnScrollChangedListener(new ScrollChangeListener(CurrentScroller, delegate (object sender, Point e) { ScrollChanged(e); }));

			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.EyeProblem_Yes, ConsultInputViews.EyeProblem_No },
							new List<int> { Resource.Id.SpecificSigns_EyeProblem_Yes, Resource.Id.SpecificSigns_EyeProblem_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.SkinProblem_Yes, ConsultInputViews.SkinProblem_No },
							new List<int> { Resource.Id.SpecificSigns_SkinProblem_Yes, Resource.Id.SpecificSigns_SkinProblem_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.LegProblem_Yes, ConsultInputViews.LegProblem_No },
							new List<int> { Resource.Id.SpecificSigns_LegProblem_Yes, Resource.Id.SpecificSigns_LegProblem_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.BeakProblem_Yes, ConsultInputViews.BeakProblem_No },
							new List<int> { Resource.Id.SpecificSigns_BeakProblem_Yes, Resource.Id.SpecificSigns_BeakProblem_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.RespiratoryProblem_Yes, ConsultInputViews.RespiratoryProblem_No },
							new List<int> { Resource.Id.SpecificSigns_RespiratoryProblem_Yes, Resource.Id.SpecificSigns_RespiratoryProblem_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.BehaviourProblem_Yes, ConsultInputViews.BehaviourProblem_No },
							new List<int> { Resource.Id.SpecificSigns_BehaviourProblem_Yes, Resource.Id.SpecificSigns_BehaviourProblem_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.ProductivityProblem_Yes, ConsultInputViews.ProductivityProblem_No },
							new List<int> { Resource.Id.SpecificSigns_ProductivityProblem_Yes, Resource.Id.SpecificSigns_ProductivityProblem_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.OtherProblem_Yes, ConsultInputViews.OtherProblem_No },
							new List<int> { Resource.Id.SpecificSigns_OtherProblem_Yes, Resource.Id.SpecificSigns_OtherProblem_No });

			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_Header_Help), ConsultInputViews.OtherObservationsHeaderHelp);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_EyeProblem_Info), ConsultInputViews.EyeProblemHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_SkinProblem_Info), ConsultInputViews.SkinProblemHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_LegProblem_Info), ConsultInputViews.LegProblemHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_BeakProblem_Info), ConsultInputViews.BeakProblemHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_RespiratoryProblem_Info), ConsultInputViews.RespiratoryProblemHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_BehaviourProblem_Info), ConsultInputViews.BehaviourProblemHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_ProductivityProblem_Info), ConsultInputViews.ProductivityProblemHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_OtherProblem_Info), ConsultInputViews.OtherProblemHint);

			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Mortality_Yes, ConsultInputViews.Mortality_No },
							new List<int> { Resource.Id.SpecificSigns_Mortality_Yes, Resource.Id.SpecificSigns_Mortality_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Diarrhea_Yes, ConsultInputViews.Diarrhea_No },
							new List<int> { Resource.Id.SpecificSigns_Diarrhea_Yes, Resource.Id.SpecificSigns_Diarrhea_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Swelling_Yes, ConsultInputViews.Swelling_No },
							new List<int> { Resource.Id.SpecificSigns_Swelling_Yes, Resource.Id.SpecificSigns_Swelling_No });
			SetupOptions(!IsReadOnly, false, true, ConvertView, new List<ConsultInputViews> { ConsultInputViews.FeatherLoss_Yes, ConsultInputViews.FeatherLoss_No },
							new List<int> { Resource.Id.SpecificSigns_FeatherLoss_Yes, Resource.Id.SpecificSigns_FeatherLoss_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.WetLitter_Yes, ConsultInputViews.WetLitter_No },
							new List<int> { Resource.Id.SpecificSigns_WetLitter_Yes, Resource.Id.SpecificSigns_WetLitter_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Thirst_Yes, ConsultInputViews.Thirst_No },
							new List<int> { Resource.Id.SpecificSigns_Thirst_Yes, Resource.Id.SpecificSigns_Thirst_No });
			SetupOptions(!IsReadOnly, false, false, ConvertView, new List<ConsultInputViews> { ConsultInputViews.Vomit_Yes, ConsultInputViews.Vomit_No },
							new List<int> { Resource.Id.SpecificSigns_Vomit_Yes, Resource.Id.SpecificSigns_Vomit_No });

			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_Header_Help), ConsultInputViews.OtherObservationsHeaderHelp);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_Mortality_Info), ConsultInputViews.MortalityHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_Diarrhea_Info), ConsultInputViews.DiarrheaHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_Swelling_Info), ConsultInputViews.SwellingHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_FeatherLoss_Info), ConsultInputViews.FeatherLossHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_WetLitter_Info), ConsultInputViews.WetLitterHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_Thirst_Info), ConsultInputViews.ThirstHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_Vomit_Info), ConsultInputViews.VomitHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.SpecificSigns_Footer_Help), ConsultInputViews.MiscFooterHelp, false);
			SetupButton(ConvertView.FindViewById<TextView>(Resource.Id.SpecificSigns_Footer_Continue), ConsultInputViews.MiscFooterContinue);

			return ConvertView;
		}

		/// <summary>
		/// Builds the photo page. It caches the controls in fields, wires thumbnails, flipper
		/// touch, the options menu, fullscreen, add and delete buttons and the caption box, and
		/// then fills everything through UpdatePhotos. The public photo methods work only after
		/// this has run.
		/// </summary>
		private View ConfigurePhotos(ViewGroup Parent)
		{
			View InflatedView = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.fragment_consult_step6, Parent, false);
			CurrentScroller = InflatedView.FindViewById<ScrollView>(Resource.Id.AddPhotos_Main);
			CurrentScroller.ViewTreeObserver.AddOnScrollChangedListener(new ScrollChangeListener(CurrentScroller, delegate (object sender, Point e) { ScrollChanged(e); }));

			PhotoRoot = InflatedView;
			PhotoFlipper = InflatedView.FindViewById<AdapterViewFlipper>(Resource.Id.AddPhotosFlipper_Body_Flipper);
			PhotoOptionsButton = InflatedView.FindViewById<ImageView>(Resource.Id.AddPhotosFlipper_Options);
			ShowFullscreenButton = InflatedView.FindViewById<ImageView>(Resource.Id.AddPhotosFlipper_Fullscreen);
			AddFromGalleryButton = InflatedView.FindViewById<ImageView>(Resource.Id.AddPhoto_From_Gallery);
			AddFromCameraButton = InflatedView.FindViewById<ImageView>(Resource.Id.AddPhoto_From_Camera);
			DeletePhotoButton = InflatedView.FindViewById<ImageView>(Resource.Id.RemovePhoto);
			NoPhotoAlert = InflatedView.FindViewById<TextView>(Resource.Id.AddPhotosFlipper_FootNote);
			PhotoCaptionEdit = InflatedView.FindViewById<EditText>(Resource.Id.AddPhotosFlipper_PhotoNote_Edit);
			// Thumbnails are added in slot order, so Thumbnails[i] always shows Photos[i].
			// UpdateThumbnails and ThumbnailClicked both depend on this.
			Thumbnails = new List<ImageView>();
			for (int Count = 1; Count <= 10; Count++)
			{
				switch (Count)
				{
					case 1: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic1)); break;
					case 2: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic2)); break;
					case 3: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic3)); break;
					case 4: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic4)); break;
					case 5: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic5)); break;
					case 6: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic6)); break;
					case 7: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic7)); break;
					case 8: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic8)); break;
					case 9: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic9)); break;
					case 10: Thumbnails.Add(PhotoRoot.FindViewById<ImageView>(Resource.Id.AddPhoto_FlipLine_Pic10)); break;
				}
			}
			// Needs PhotoRoot, which was assigned just above.
			UpdateImageSize();

			// Every touch on the flipper, whether down, move or up, is forwarded to the host
			// callback.
			PhotoFlipper.Touch += delegate (object c, View.TouchEventArgs e)
			{
				_OnImageTouchedCallback?.Invoke();
			};
			PhotoFlipper.SetInAnimation(_Context, Resource.Animation.flipper_ltor_in);
			PhotoFlipper.SetOutAnimation(_Context, Resource.Animation.flipper_ltor_out);
			// The delay setting is in seconds and the flipper expects milliseconds. For example, 4
			// seconds becomes 4000.
			PhotoFlipper.SetFlipInterval(App.Settings.AnimationDelaySecs * 1000);

			// Each thumbnail is tagged with its zero-based slot as a string ("0" to "9"), which
			// ThumbnailClicked parses back into a photo index.
			int Pointer = -1;
			foreach (ImageView Thumbnail in Thumbnails)
			{
				Pointer++;
				SetTag(Thumbnail, Pointer.ToString());
				Thumbnail.Click += new EventHandler(ThumbnailClicked);
			}

			PhotoOptionsButton.Click += delegate (object sender, EventArgs e)
			{
				// Opens ConsultStepMenu anchored on the options button, passing this adapter along
				// with the menu resource.
				App.ShowPopupMenu(_Context, (View)sender, Resource.Menu.ConsultStepMenu, this);
			};

			// Starts the image viewer with the "±"-joined photo list that UpdatePhotos stored in
			// this button's tag, plus the path of the selected photo. Any exception is swallowed,
			// so a failed launch simply does nothing.
			ShowFullscreenButton.Click += delegate (object sender, EventArgs e)
			{
				try
				{
					string Photos = GetTag((View)sender);
					Intent FullscreenImageIntent = new Intent(App.Home, typeof(Screen_ImageViewer));
					FullscreenImageIntent.PutExtra("IMAGES", Photos);
					FullscreenImageIntent.PutExtra("CURRENT", Consultation.Photos[Consultation.SelectedPhotoIndex].Path);
					Utility.CurrentActivity.StartActivity(FullscreenImageIntent);
				}
				catch { }
			};

			// Gallery, camera and delete buttons are disabled in read-only mode. The camera button
			// is shown only when the device reports a camera. UpdatePhotos later recomputes these
			// Enabled states from the photo count.
			SetupButton(AddFromGalleryButton, ConsultInputViews.AddPhotoFromGallery, true, !IsReadOnly);
			SetupButton(AddFromCameraButton, ConsultInputViews.AddPhotoFromCamera, Utility.DeviceHasCamera(), !IsReadOnly);
			SetupButton(DeletePhotoButton, ConsultInputViews.DeletePhoto, true, !IsReadOnly);
			SetupButton(InflatedView.FindViewById<ImageView>(Resource.Id.AddPhoto_Header_Help), ConsultInputViews.ThumbnailsHeaderHelpButton);
			SetupButton(InflatedView.FindViewById<TextView>(Resource.Id.AddPhoto_Continue), ConsultInputViews.ThumbnailContinue);

			PhotoCaptionEdit.Enabled = !IsReadOnly;
			// On gaining focus while the hint is shown, the box is cleared and flipping stops, so
			// the photo does not change while a caption is typed. On losing focus while empty, the
			// hint is put back with SuspendCaptionEdit set, so it is not stored as the caption,
			// and flipping is rescheduled.
			PhotoCaptionEdit.FocusChange += delegate (object sender, View.FocusChangeEventArgs e)
			{
				if (e.HasFocus && PhotoCaptionEdit.IsInputMethodTarget)
					EditViewInFocus = PhotoCaptionEdit;
				string Hint = GetInputHint(ConsultInputViews.PhotoCaptionText);
				if (e.HasFocus && PhotoCaptionEdit.IsInputMethodTarget && PhotoCaptionEdit.Text == Hint)
				{
					UpdatePhotoFlipping(false);
					PhotoCaptionEdit.Text = "";
				}
				else if (!e.HasFocus && string.IsNullOrEmpty(PhotoCaptionEdit.Text))
				{
					SuspendCaptionEdit = true;
					PhotoCaptionEdit.Text = Hint;
					SuspendCaptionEdit = false;
					UpdatePhotoFlipping(true);
				}
			};
			// Each keystroke is copied into the selected photo's caption. UpdateCaption disables
			// the box when nothing is selected, which keeps this from indexing Photos with -1.
			PhotoCaptionEdit.TextChanged += delegate (object c, Android.Text.TextChangedEventArgs e)
			{
				if (SuspendCaptionEdit == false)
					Consultation.Photos[Consultation.SelectedPhotoIndex].SetCaption(PhotoCaptionEdit.Text);
			};

			UpdatePhotos();

			return InflatedView;
		}

		/// <summary>
		/// Builds the last page: sender name, email and phone boxes with hint buttons, plus a
		/// status area and post button whose texts depend on Consultation.Status. Any status not
		/// listed keeps the texts from the layout.
		/// </summary>
		private View ConfigureConclusion(ViewGroup Parent)
		{
			View ConvertView = ((LayoutInflater)_Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.fragment_consult_step7, Parent, false);
			CurrentScroller = null;

			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.Conclusion_Name_Edit), ConsultInputViews.SenderName, !IsReadOnly);
			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.Conclusion_Email_Edit), ConsultInputViews.SenderEmail, !IsReadOnly);
			SetupEditText(ConvertView.FindViewById<EditText>(Resource.Id.Conclusion_Phone_Edit), ConsultInputViews.SenderPhone, !IsReadOnly);

			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.Conclusion_Name_Info), ConsultInputViews.SenderNameHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.Conclusion_Email_Info), ConsultInputViews.SenderEmailHint);
			SetupButton(ConvertView.FindViewById<ImageView>(Resource.Id.Conclusion_Phone_Info), ConsultInputViews.SenderPhoneHint);

			TextView Header = ConvertView.FindViewById<TextView>(Resource.Id.Conclusion_Header);
			TextView Subheader = ConvertView.FindViewById<TextView>(Resource.Id.Conclusion_Subheader);
			TextView Alert = ConvertView.FindViewById<TextView>(Resource.Id.Conclusion_Alert);
			LinearLayout PostButton = ConvertView.FindViewById<LinearLayout>(Resource.Id.Conclusion_Post);
			ImageView PostButtonImage = ConvertView.FindViewById<ImageView>(Resource.Id.Conclusion_Post_ImgView);
			TextView PostButtonText = ConvertView.FindViewById<TextView>(Resource.Id.Conclusion_Post_TextView);

			if (SCREEN_SIZE == ScreenSizes.Large)
				Header.SetTextSize(Android.Util.ComplexUnitType.Sp, 50F);

			SetupButton(PostButton, ConsultInputViews.PostHelpRequestButton);

			switch (Consultation.Status)
			{
				case Consult.MessageStatus.SendingOK:
					Header.Text = "Sent!";
					Subheader.Text = "Your message was sent successfully on " + Consultation.DateSent + ". You will be notified when a response is recieved.";
					Alert.Text = "*If you do not recieve a response after an extended period, please contact us. See contact information in the options menu of the home screen.";
					// Invisible rather than Gone keeps the button's space in the layout after a
					// successful send.
					PostButton.Visibility = ViewStates.Invisible;
					break;
				case Consult.MessageStatus.SendingFailed:
					Header.Text = "Not Sent!";
					Subheader.Text = "Your message could not be sent. Please, ensure that you have a valid internet connection and tap Re-Send.";
					Alert.Text = "*For assistance with using this tool, please contact us. See contact information in the options menu of the home screen.";
					PostButtonText.Text = "Re-Send";
					break;
				case Consult.MessageStatus.Replied:
					Header.Text = "Reply Available";
					Subheader.Text = "Your help request message sent on " + Consultation.DateSent + " has been replied. Tap View Reply to see details.";
					Alert.Text = "";
					PostButtonText.Text = "View Reply";
					PostButtonImage.SetImageResource(Resource.Drawable.icon_replies_white18);
					break;
			}
			// Read after the switch so it holds the caption actually shown, whether from the
			// layout or one of the cases. ButtonClicked passes it to the host.
			PostCaption = PostButtonText.Text;

			return ConvertView;
		}

		#endregion Page Configurations

		#region Interaction

		/// <summary>
		/// Saves the offset under whichever step is current when the scroll event fires.
		/// </summary>
		private void ScrollChanged(Point e)
		{
			Consultation.SetScrollPosition(CurrentStep, e.X, e.Y);
		}

		/// <summary>
		/// The scroll is posted 200 ms later so the new page has been laid out before it is
		/// scrolled. Only the saved Y offset is restored, and X is always 0. The scroller is copied
		/// to a local variable so the delayed work targets this page's scroller.
		/// </summary>
		private void ScrollToLastPoint(ConsultSteps Page)
		{
			if (CurrentScroller == null)
				return;
			ScrollView Scroller = CurrentScroller;
			new Handler().PostDelayed(delegate
			{
				Scroller.ScrollTo(0, Consultation.GetScrollPosition(Page).Y);
			}, 200);
		}

		/// <summary>
		/// Refreshes the whole photo section from Consultation.Photos. With no photos, it hides the
		/// flipper, shows the notice and disables photo controls. Otherwise it serialises the list
		/// for the fullscreen viewer, installs a new PhotoFlipperAdapter at the selected index,
		/// updates caption and thumbnails, sets button states and resumes flipping.
		/// </summary>
		private void UpdatePhotos()
		{
			UpdatePhotoFlipping(false);

			// An empty list always leaves the selection at -1, which UpdateCaption and
			// GetInputText treat as "no photo".
			if (Consultation.Photos.Count == 0)
			{
				Consultation.SelectedPhotoIndex = -1;
				PhotoFlipper.Visibility = ViewStates.Gone;
				NoPhotoAlert.Visibility = ViewStates.Visible;
				UpdateCaption();
				UpdateThumbnails();
				DeletePhotoButton.Enabled = false;
				PhotoOptionsButton.Enabled = false;
				ShowFullscreenButton.Enabled = false;
				AddFromGalleryButton.Enabled = !IsReadOnly;
				AddFromCameraButton.Enabled = !IsReadOnly;
				return;
			}

			// RunSynchronously below runs this body on the calling thread, and RunOnUiThread runs
			// its work at once when that thread is already the UI thread.
			Task UpdateTask = new Task(delegate
		   {
				IsLoadingPhotos = true;

				// Coming from an empty state, the first photo is selected.
				if (Consultation.SelectedPhotoIndex == -1)
					Consultation.SelectedPhotoIndex = 0;

				List<string> PhotoList = new List<string>();
				foreach (Photo PicObj in Consultation.Photos)
				{
					// Each photo is copied with an empty Cache field before ToString, and the
					// copies are joined with "±" for the viewer intent.
					Photo CurrentPicObj = new Photo(PicObj.Category, PicObj.Index, PicObj.Key, "", PicObj.Path, PicObj.Caption, PicObj.Reference, PicObj.ID);
					PhotoList.Add(CurrentPicObj.ToString());
				}
				SetTag(ShowFullscreenButton, ListToString(PhotoList, "±"));

				PhotoFlipperAdapter PhotoAdapter = new PhotoFlipperAdapter(_Context, Consultation.Photos, Consultation.SelectedPhotoIndex,
				delegate (int Index, Photo Image)
				{
					// The selection callback is ignored during setup. Once IsLoadingPhotos is
					// cleared, each report from the adapter updates the selection, caption and
					// thumbnails.
					if (IsLoadingPhotos == true)
						return;
					Consultation.SelectedPhotoIndex = Index;
					UpdateCaption();
					UpdateThumbnails();
				}, false);

				_Context.RunOnUiThread(delegate
				{
					// PhotoFlipper is looked up again from PhotoRoot if it was cleared.
					if (PhotoFlipper == null)
						PhotoFlipper = PhotoRoot.FindViewById<AdapterViewFlipper>(Resource.Id.AddPhotosFlipper_Body_Flipper);
					PhotoFlipper.Adapter = PhotoAdapter;
					PhotoFlipper.SetSelection(Consultation.SelectedPhotoIndex);

					NoPhotoAlert.Visibility = ViewStates.Gone;
					PhotoFlipper.Visibility = ViewStates.Visible;
					UpdateCaption();
					UpdateThumbnails();
					// Adding is allowed only below ten photos and when not read-only. Delete needs
					// at least one photo. Options and fullscreen are always enabled here, because
					// this branch only runs when photos exist.
					AddFromGalleryButton.Enabled = Consultation.Photos.Count < 10 ? !IsReadOnly : false;
					AddFromCameraButton.Enabled = Consultation.Photos.Count < 10 ? !IsReadOnly : false;
					DeletePhotoButton.Enabled = Consultation.Photos.Count > 0 ? !IsReadOnly : false;
					PhotoOptionsButton.Enabled = true;
					ShowFullscreenButton.Enabled = true;

					// Flipping is rescheduled before the loading flag is cleared. The start itself
					// is delayed, so it does not fire during setup.
					UpdatePhotoFlipping(true);
					IsLoadingPhotos = false;
				});
		   });
			UpdateTask.RunSynchronously();
		}

		/// <summary>
		/// Passing true schedules StartFlipping after the configured delay, and only when
		/// AnimatePhotos is on. Passing false stops flipping immediately.
		/// </summary>
		private void UpdatePhotoFlipping(bool IsEnabled)
		{
			if (IsEnabled == true)
			{
				if (App.Settings.AnimatePhotos == true)
					new Handler().PostDelayed(delegate
					{
						PhotoFlipper.StartFlipping();
					}, App.Settings.AnimationDelaySecs * 1000);
			}
			else
				PhotoFlipper.StopFlipping();
		}

		/// <summary>
		/// Shows the selected photo's caption, or the "Caption" hint when it has none. With no
		/// selection, the box is emptied and disabled. SuspendCaptionEdit wraps the change so the
		/// TextChanged handler does not write it back.
		/// </summary>
		private void UpdateCaption()
		{
			SuspendCaptionEdit = true;
			if (Consultation.SelectedPhotoIndex == -1)
			{
				PhotoCaptionEdit.Text = "";
				PhotoCaptionEdit.Enabled = false;
			}
			else
			{
				string Hint = GetInputHint(ConsultInputViews.PhotoCaptionText);
				string PhotoCaption = Consultation.Photos[Consultation.SelectedPhotoIndex].Caption;
				PhotoCaptionEdit.Text = string.IsNullOrEmpty(PhotoCaption) ? Hint : PhotoCaption;
				PhotoCaptionEdit.Enabled = !IsReadOnly;
			}
			SuspendCaptionEdit = false;
		}

		/// <summary>
		/// Walks all ten slots. A slot with a photo shows the image from its path, gets the
		/// selected background if it is the current photo, and is enabled. An empty slot is
		/// cleared, gets the unselected background and is disabled, so it cannot be clicked.
		/// </summary>
		private void UpdateThumbnails()
		{
			for (int Count = 0; Count < 10; Count++)
			{
				if (Count < Consultation.Photos.Count)
				{
					Thumbnails[Count].SetImageURI(Utility.ToUri(Consultation.Photos[Count].Path));
					Thumbnails[Count].SetBackgroundResource(Count == Consultation.SelectedPhotoIndex ? Resource.Drawable.background_photo_select : Resource.Drawable.background_photo_unselect);
					Thumbnails[Count].Enabled = true;
				}
				else
				{
					Thumbnails[Count].SetImageBitmap(null);
					Thumbnails[Count].SetBackgroundResource(Resource.Drawable.background_photo_unselect);
					Thumbnails[Count].Enabled = false;
				}
			}
		}

		/// <summary>
		/// Moves the gallery to the tapped photo. A neighbour one step away is reached with an
		/// animated flip, and anything farther is reached with SetSelection. Example: from photo 2,
		/// tapping 3 flips forward once, and tapping 6 jumps straight to 6. This method does not
		/// set SelectedPhotoIndex itself.
		/// </summary>
		private void ThumbnailClicked(object sender, EventArgs e)
		{
			UpdatePhotoFlipping(false);
			// Clearing focus first lets the caption box's focus handler restore the hint and
			// reschedule flipping before the photo changes.
			if (EditViewInFocus != null && EditViewInFocus.HasFocus)
				EditViewInFocus.ClearFocus();

			int CurrentPhotoIndex = Consultation.SelectedPhotoIndex;
			int ClickedPhotoIndex = int.Parse(GetTag((View)sender));

			if (ClickedPhotoIndex > CurrentPhotoIndex && ClickedPhotoIndex - CurrentPhotoIndex <= 1)
				for (int Count = 1; Count <= ClickedPhotoIndex - CurrentPhotoIndex; Count++)
					FlipToNextImage();
			else if (ClickedPhotoIndex < CurrentPhotoIndex && CurrentPhotoIndex - ClickedPhotoIndex <= 1)
				for (int Count = 1; Count <= CurrentPhotoIndex - ClickedPhotoIndex; Count++)
					FlipToPreviousImage();
			else
				PhotoFlipper.SetSelection(ClickedPhotoIndex);

			UpdatePhotoFlipping(true);
		}

		/// <summary>
		/// Wires one radio group. Each radio is tagged with its enum value, the group's "`"-joined
		/// id list is stored on each radio's parent, and the stored answer is checked. For Other
		/// groups, the Other text box is wired and coloured. For groups with details, the details
		/// box is shown only when the stored answer is Yes.
		/// </summary>
		private void SetupOptions(bool IsEnabled, bool IsOtherType, bool HasDetails, View ConvertView, List<ConsultInputViews> OptionTypes, List<int> OptionIDs)
		{
			string OptionIDsData = Utility.ListToString(OptionIDs, "`");
			int SelectedIndex = -1;
			bool HasRadioChecked = false;
			bool LastRadioChecked = false;

			IsLoadingOptions = true;

			// The first type is enough to find the model field, because every type in a group maps
			// to the same field. Yes/no groups give 0 for Yes, 1 for No and -1 when unanswered,
			// and Other groups give the stored index.
			if (!IsOtherType)
				SelectedIndex = GetYesNoOptionIndex(OptionTypes[0]);
			else
				SelectedIndex = GetOtherOptionIndex(OptionTypes[0]);

			for (int Count = 0; Count < OptionIDs.Count; Count++)
			{
				RadioButton Radio = ConvertView.FindViewById<RadioButton>(OptionIDs[Count]);

				Radio.Enabled = IsEnabled;
				SetTag(Radio, ((int)OptionTypes[Count]).ToString());
				// Every radio in a group writes the same id list to its parent. OptionSelected
				// reads it back to find the group's last radio, which is the Other option.
				SetTag((View)Radio.Parent, OptionIDsData);

				if (HasRadioChecked == false && Count == SelectedIndex)
				{
					Radio.Checked = true;
					HasRadioChecked = true;
					// Records whether the checked radio is the last, or Other, option. Only then
					// does the Other box get the enabled colour.
					LastRadioChecked = Count == OptionIDs.Count - 1 ? true : false;
				}

				// The handler is attached after Checked is set, so the initial check does not
				// count as a user change.
				Radio.CheckedChange += new EventHandler<CompoundButton.CheckedChangeEventArgs>(OptionSelected);
			}

			//Setup edittext for Other options
			if (IsOtherType)
			{
				ConsultInputViews EditType = FindOptionEditType(OptionTypes[OptionTypes.Count - 1]);
				EditText Edit = FindOptionEditText(EditType, ConvertView);
				SetTag((View)Edit.Parent, "PARENT_" + ((int)OptionTypes[OptionTypes.Count - 1]).ToString());
				SetupEditText(Edit, EditType, IsEnabled);
				Edit.SetTextColor(LastRadioChecked && Edit.Text != GetInputHint(EditType) ? EnabledColor : DisabledColor);
				// Edit.Tag is the Android view tag, separate from the Tags dictionary. It holds
				// "27" when the box shows real input and "17" otherwise, the same rule
				// SetupEditText and the handlers follow.
				Edit.Tag = LastRadioChecked && Edit.Text != GetInputHint(EditType) ? "27" : "17";
				Edit.RequestLayout();
			}

			//Setup details
			if (HasDetails)
			{
				ConsultInputViews EditType = FindOptionEditType(OptionTypes[0]);
				EditText Edit = FindOptionEditText(EditType, ConvertView);
				SetupEditText(Edit, EditType, IsEnabled);

				ConsultInputViews EditParentType = FindOptionEditParentType(OptionTypes[OptionTypes.Count - 1]);
				View DetailsBody = FindOptionEditParent(EditParentType, ConvertView);
				SetTag(DetailsBody, ((int)EditParentType).ToString());
				DetailsBody.Visibility = GetYesNoOption(OptionTypes[0]) == YesNoNull.Yes ? ViewStates.Visible : ViewStates.Gone;
			}

			IsLoadingOptions = false;
		}

		/// <summary>
		/// Handles a radio being checked. Unchecks and loading-time changes return early. Yes/no
		/// groups store Yes or No in the matching model field and show or hide the details box.
		/// Other groups store the option index and, 200 ms later, grey or colour the Other text
		/// box. ChangesMade is then set.
		/// </summary>
		private void OptionSelected(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			if (IsLoadingOptions || !e.IsChecked)
				return;

			// Setting the flag here keeps any Checked changes made while handling this event from
			// re-entering the method.
			IsLoadingOptions = true;

			RadioButton CheckedRadio = (RadioButton)sender;
			ConsultInputViews Type = (ConsultInputViews)int.Parse(GetTag(CheckedRadio));

			if (!IsOtherType(Type))
			{
				YesNoNull OptValue = YesNoNull.Null;
				if (e.IsChecked)
				{
					// Unchecked events have already returned, so the answer comes from the checked
					// radio's enum name: "_Yes" means Yes, anything else means No.
					if (Type.ToString().Contains("_Yes"))
						OptValue = YesNoNull.Yes;
					else
						OptValue = YesNoNull.No;
				}
				else
				{
					if (Type.ToString().Contains("_Yes"))
						OptValue = YesNoNull.No;
					else
						OptValue = YesNoNull.Yes;
				}

				switch (Type)
				{
					case ConsultInputViews.MultiAge_Yes:
					case ConsultInputViews.MultiAge_No: Consultation.MultiAge = OptValue; break;

					case ConsultInputViews.MixedFlock_Yes:
					case ConsultInputViews.MixedFlock_No: Consultation.MixedFlock = OptValue; break;

					case ConsultInputViews.Depression_Yes:
					case ConsultInputViews.Depresssion_No: Consultation.Depression = OptValue; break;

					case ConsultInputViews.Weakness_Yes:
					case ConsultInputViews.Weakness_No: Consultation.Weakness = OptValue; break;

					case ConsultInputViews.Emaciation_Yes:
					case ConsultInputViews.Emaciation_No: Consultation.Emaciation = OptValue; break;

					case ConsultInputViews.RuffledFeathers_Yes:
					case ConsultInputViews.RuffledFeathers_No: Consultation.RuffledFeathers = OptValue; break;

					case ConsultInputViews.Unthrifty_Yes:
					case ConsultInputViews.Unthrifty_No: Consultation.Unthriftiness = OptValue; break;

					case ConsultInputViews.PoorGrowth_Yes:
					case ConsultInputViews.PoorGrowth_No: Consultation.PoorGrowth = OptValue; break;

					case ConsultInputViews.Anorexia_Yes:
					case ConsultInputViews.Anorexia_No: Consultation.Anorexia = OptValue; break;

					case ConsultInputViews.Lethargy_Yes:
					case ConsultInputViews.Lethargy_No: Consultation.Lethargy = OptValue; break;

					case ConsultInputViews.Huddling_Yes:
					case ConsultInputViews.Huddling_No: Consultation.Huddling = OptValue; break;

					case ConsultInputViews.EyeProblem_Yes:
					case ConsultInputViews.EyeProblem_No: Consultation.EyeProblems = OptValue; break;

					case ConsultInputViews.SkinProblem_Yes:
					case ConsultInputViews.SkinProblem_No: Consultation.SkinProblems = OptValue; break;

					case ConsultInputViews.LegProblem_Yes:
					case ConsultInputViews.LegProblem_No: Consultation.LegProblems = OptValue; break;

					case ConsultInputViews.BeakProblem_Yes:
					case ConsultInputViews.BeakProblem_No: Consultation.BeakProblems = OptValue; break;

					case ConsultInputViews.RespiratoryProblem_Yes:
					case ConsultInputViews.RespiratoryProblem_No: Consultation.RespiratoryProblems = OptValue; break;

					case ConsultInputViews.BehaviourProblem_Yes:
					case ConsultInputViews.BehaviourProblem_No: Consultation.BehaviourProblems = OptValue; break;

					case ConsultInputViews.ProductivityProblem_Yes:
					case ConsultInputViews.ProductivityProblem_No: Consultation.ProductivityProblems = OptValue; break;

					case ConsultInputViews.OtherProblem_Yes:
					case ConsultInputViews.OtherProblem_No: Consultation.OtherProblems = OptValue; break;

					case ConsultInputViews.Mortality_Yes:
					case ConsultInputViews.Mortality_No: Consultation.MortalitySeen = OptValue; break;

					case ConsultInputViews.Diarrhea_Yes:
					case ConsultInputViews.Diarrhea_No: Consultation.DiarrheaSeen = OptValue; break;

					case ConsultInputViews.Swelling_Yes:
					case ConsultInputViews.Swelling_No: Consultation.SwellingSeen = OptValue; break;

					case ConsultInputViews.FeatherLoss_Yes:
					case ConsultInputViews.FeatherLoss_No: Consultation.FeatherLossSeen = OptValue; break;

					case ConsultInputViews.WetLitter_Yes:
					case ConsultInputViews.WetLitter_No: Consultation.WetLitterSeen = OptValue; break;

					case ConsultInputViews.Thirst_Yes:
					case ConsultInputViews.Thirst_No: Consultation.ThirstSeen = OptValue; break;

					case ConsultInputViews.Vomit_Yes:
					case ConsultInputViews.Vomit_No: Consultation.VomittingSeen = OptValue; break;

					case ConsultInputViews.NoSign_Yes:
					case ConsultInputViews.NoSign_No: Consultation.NoSignsSeen = OptValue; break;
				}

				// Looks up the details container from the radio's root view. Groups without one,
				// such as MultiAge or WetLitter, map to None and get null, so nothing is toggled.
				LinearLayout DetailsBody = FindOptionEditParent(FindOptionEditParentType(Type), CheckedRadio.RootView);
				if (DetailsBody != null)
					DetailsBody.Visibility = OptValue == YesNoNull.Yes ? ViewStates.Visible : ViewStates.Gone;
			}
			else
			{
				// These indexes must match the radio order given to SetupOptions in
				// ConfigureBirdInformation, because GetOtherOptionIndex returns them as the radio
				// to check on rebuild.
				switch (Type)
				{
					case ConsultInputViews.Housing_FreeRange: Consultation.HousingSelectIndex = 0; break;
					case ConsultInputViews.Housing_DeepLitter: Consultation.HousingSelectIndex = 1; break;
					case ConsultInputViews.Housing_Cage: Consultation.HousingSelectIndex = 2; break;
					case ConsultInputViews.Housing_Other: Consultation.HousingSelectIndex = 3; break;

					case ConsultInputViews.Feed_SelfMilled: Consultation.FeedSelectIndex = 0; break;
					case ConsultInputViews.Feed_Commercial: Consultation.FeedSelectIndex = 1; break;
					case ConsultInputViews.Feed_Other: Consultation.FeedSelectIndex = 2; break;

					case ConsultInputViews.Water_Natural: Consultation.WaterSelectIndex = 0; break;
					case ConsultInputViews.Water_Public: Consultation.WaterSelectIndex = 1; break;
					case ConsultInputViews.Water_Underground: Consultation.WaterSelectIndex = 2; break;
					case ConsultInputViews.Water_Other: Consultation.WaterSelectIndex = 3; break;
				}

				// The parent's tag holds the group's radio ids. The last id is the Other radio,
				// whose text box is styled below.
				List<int> RadioIDs = Utility.NumericListFromString(GetTag((View)CheckedRadio.Parent), "`");
				RadioButton OtherOptionRadio = CheckedRadio.RootView.FindViewById<RadioButton>(RadioIDs[RadioIDs.Count - 1]);

				ConsultInputViews OtherOptionType = (ConsultInputViews)int.Parse(GetTag(OtherOptionRadio));
				ConsultInputViews OtherOptionEditType = FindOptionEditType(OtherOptionType);
				EditText OtherOptionEdit = FindOptionEditText(OtherOptionEditType, OtherOptionRadio.RootView);

				// Posted 200 ms later so the styling is applied after the radio change settles.
				// Picking a non-Other option hides the keyboard, greys and unfocuses the Other
				// box. Picking Other colours the box as real text unless it still shows its hint.
				new Handler().PostDelayed(delegate
				{
					if (Type != OtherOptionType && e.IsChecked)
					{
						HideKeyboard();
						OtherOptionEdit.SetTextColor(DisabledColor);
						OtherOptionEdit.Tag = "17";
						OtherOptionEdit.ClearFocus();
					}
					else if (Type == OtherOptionType && e.IsChecked)
					{
						OtherOptionEdit.SetTextColor(OtherOptionEdit.Text != GetInputHint(OtherOptionEditType) ? EnabledColor : DisabledColor);
						OtherOptionEdit.Tag = OtherOptionEdit.Text != GetInputHint(OtherOptionEditType) ? "27" : "17";
					}
					OtherOptionEdit.RequestLayout();
				}, 200);
			}

			IsLoadingOptions = false;
			Consultation.ChangesMade = true;
		}

		/// <summary>
		/// Resizes small buttons on large screens, except Get Started and Post. It then applies the
		/// enabled state, tags the button with its enum value, sets visibility and adds the shared
		/// click handler. A view whose exact type is TextView gets a minimum height, and any other
		/// type, including TextView subclasses, gets a fixed width and height.
		/// </summary>
		private void SetupButton(View Button, ConsultInputViews Type, bool IsVisible = true, bool IsEnabled = true)
		{
			if (SCREEN_SIZE == ScreenSizes.Large &&
					Type != ConsultInputViews.GetStartedButton &&
					Type != ConsultInputViews.PostHelpRequestButton)
			{
				if (typeof(TextView) == Button.GetType())
					((TextView)Button).SetMinHeight(BUTTON_SIZE);
				else
				{
					Button.LayoutParameters.Width = BUTTON_SIZE;
					Button.LayoutParameters.Height = BUTTON_SIZE;
				}
			}

			Button.Enabled = IsEnabled;
			SetTag(Button, ((int)Type).ToString());
			Button.Visibility = IsVisible == true ? ViewStates.Visible : ViewStates.Gone;
			Button.Click += new EventHandler(ButtonClicked);
		}

		/// <summary>
		/// Clears focus from the active text box, then reads the button's enum value from its tag.
		/// Forward-flow buttons go to the host with optional data. Every other type shows a help
		/// tip built by GetHelp, anchored on the button's parent. Any exception becomes a generic
		/// notice.
		/// </summary>
		private void ButtonClicked(object sender, System.EventArgs e)
		{
			try
			{
				View ClickedButton = (View)sender;
				ConsultInputViews Type = (ConsultInputViews)int.Parse(GetTag(ClickedButton));

				if (EditViewInFocus != null && EditViewInFocus.HasFocus)
					EditViewInFocus.ClearFocus();

				if (IsOrdinaryButton(Type))
				{
					string AdditionalData = "";
					// The camera button gets a new jpg path in the images folder, named with a
					// 20-character random key, which the host can use as the capture target.
					if (Type == ConsultInputViews.AddPhotoFromCamera)
						AdditionalData = Utility.CreateFile(ConsultationImagesFolder, Utility.CreateRandomKey(20), "jpg");
					if (Type == ConsultInputViews.PostHelpRequestButton)
						AdditionalData = PostCaption;
					_OnActionCallback?.Invoke(Type, ConsultInputActions.ButtonClicked, AdditionalData);
				}
				else
				{
					Tuple<string, string> HelpMsg = GetHelp(Type);
					App.ShowTip(_Context, (ViewGroup)ClickedButton.Parent, HelpMsg.Item1, HelpMsg.Item2, Resource.Drawable.ICON_HELP3);
				}
			}
			catch { Utility.Notify(_Context, "Unexpected Error!", false); }
		}

		/// <summary>
		/// Shows the stored text, or the hint when it is empty, through Utility.SetText with the
		/// enabled state. It then tags the box with its type, sets colour and the "27" or "17"
		/// Android tag by whether real text is present, and attaches the focus and after-text
		/// handlers.
		/// </summary>
		private void SetupEditText(EditText EditView, ConsultInputViews Type, bool IsEnabled = true)
		{
			string EditText = GetInputText(Type);
			string EditHint = GetInputHint(Type);
			Utility.SetText(EditView, !string.IsNullOrEmpty(EditText) ? EditText : EditHint, null, true, IsEnabled);
			SetTag(EditView, ((int)Type).ToString());
			EditView.SetTextColor(!string.IsNullOrEmpty(EditText) ? EnabledColor : DisabledColor);
			EditView.Tag = !string.IsNullOrEmpty(EditText) ? "27" : "17";
			EditView.FocusChange += new EventHandler<View.FocusChangeEventArgs>(EditViewFocusChanged);
			EditView.AfterTextChanged += new EventHandler<Android.Text.AfterTextChangedEventArgs>(EditViewTextChanged);
		}

		#endregion Interaction

		#region Events

		/// <summary>
		/// Swaps between hint and empty text on focus change. When a box inside a tagged container
		/// gains focus, it checks the matching Other radio. It then recolours the box and repeats
		/// the colour 100 ms later. Any exception is ignored.
		/// </summary>
		private void EditViewFocusChanged(object sender, View.FocusChangeEventArgs e)
		{
			try
			{
				EditText EditView = (EditText)sender;
				ConsultInputViews Type = (ConsultInputViews)int.Parse(GetTag(EditView));
				if (e.HasFocus && EditView.IsInputMethodTarget)
					EditViewInFocus = EditView;

				string Hint = GetInputHint(Type);
				// On focus the hint is removed so typing starts from empty. On blur an empty box
				// gets its hint back, which EditViewTextChanged ignores, so the model field keeps
				// its last real text.
				if (e.HasFocus && EditView.Text == Hint)
				{
					EditView.Text = "";
				}
				else if (!e.HasFocus && string.IsNullOrEmpty(EditView.Text))
				{
					EditView.Text = Hint;
				}

				if (e.HasFocus && EditView.IsInputMethodTarget)
				{
					View ParentView = (View)EditView.Parent;
					if (ParentView.Tag != null)
					{
						// Removing "PARENT_" leaves the Other radio's enum value. FindViewFromTag
						// then finds the view whose tag holds that value, which is the Other
						// radio.
						RadioButton ParentRadio = (RadioButton)FindViewFromTag(GetTag(ParentView).Replace("PARENT_", ""), ParentView.RootView);
						if (!ParentRadio.Checked)
							ParentRadio.Checked = true;
					}
				}
				EditView.SetTextColor(EditView.Text != Hint ? EnabledColor : DisabledColor);
				EditView.Tag = EditView.Text != Hint ? "27" : "17";

				// The colour is applied a second time after 100 ms so it holds once the text
				// change above has been processed.
				new Handler().PostDelayed(delegate
				{
					EditView.SetTextColor(EditView.Text != Hint ? EnabledColor : DisabledColor);
				}, 100);
			}
			catch { }
		}

		/// <summary>
		/// Copies real text from a box into its model field. Text equal to the box's hint is
		/// skipped, so a placeholder is never saved. Example: typing "broilers" in the bird type
		/// box sets BirdType to "broilers". If the box sits in a tagged container, its Other radio
		/// is checked as well.
		/// </summary>
		private void EditViewTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
		{
			EditText EditView = (EditText)sender;
			ConsultInputViews Type = (ConsultInputViews)int.Parse(GetTag(EditView));

			if (EditView.Text == GetInputHint(Type))
				return;

			switch (Type)
			{
				case ConsultInputViews.ProblemDescriptionText: Consultation.ProblemDescription = EditView.Text; break;
				case ConsultInputViews.BirdTypeText: Consultation.BirdType = EditView.Text; break;
				case ConsultInputViews.BirdAgeText: Consultation.BirdAge = EditView.Text; break;
				case ConsultInputViews.FlockSizeText: Consultation.FlockSize = EditView.Text; break;
				case ConsultInputViews.MixedFlockDetails: Consultation.MixedFlockAnimals = EditView.Text; break;

				case ConsultInputViews.Housing_OtherDetails: Consultation.OtherHousing = EditView.Text; break;
				case ConsultInputViews.Feed_OtherDetails: Consultation.OtherFeedType = EditView.Text; break;
				case ConsultInputViews.Water_OtherDetails: Consultation.OtherWaterSource = EditView.Text; break;
				case ConsultInputViews.CountryLocatedText: Consultation.CountryLocated = EditView.Text; break;
				case ConsultInputViews.CurrentWeatherText: Consultation.CurrentWeather = EditView.Text; break;

				case ConsultInputViews.EyeProblemDetails: Consultation.EyeProblemsDetails = EditView.Text; break;
				case ConsultInputViews.SkinProblemDetails: Consultation.SkinProblemsDetails = EditView.Text; break;
				case ConsultInputViews.LegProblemDetails: Consultation.LegProblemsDetails = EditView.Text; break;
				case ConsultInputViews.BeakProblemDetails: Consultation.BeakProblemsDetails = EditView.Text; break;
				case ConsultInputViews.RespiratoryProblemDetails: Consultation.RespiratoryProblemsDetails = EditView.Text; break;
				case ConsultInputViews.BehaviourProblemDetails: Consultation.BehaviourProblemsDetails = EditView.Text; break;
				case ConsultInputViews.ProductivityProblemDetails: Consultation.ProductivityProblemsDetails = EditView.Text; break;
				case ConsultInputViews.OtherProblemDetails: Consultation.OtherProblemsDetails = EditView.Text; break;

				case ConsultInputViews.MortalityDetails: Consultation.MortalityDetails = EditView.Text; break;
				case ConsultInputViews.DiarrheaDetails: Consultation.DiarrheaDetails = EditView.Text; break;
				case ConsultInputViews.SwellingDetails: Consultation.SwellingDetails = EditView.Text; break;
				case ConsultInputViews.FeatherLossDetails: Consultation.FeatherLossDetails = EditView.Text; break;

				case ConsultInputViews.SenderName: Consultation.SenderName = EditView.Text; break;
				case ConsultInputViews.SenderEmail: Consultation.SendToEmail = EditView.Text; break;
				case ConsultInputViews.SenderPhone: Consultation.ReplyAlertPhoneNo = EditView.Text; break;
			}

			View ParentView = (View)EditView.Parent;
			// Only the Other boxes' parents are tagged, by SetupOptions, so typing in any other
			// box never checks a radio.
			if (IsTagged(ParentView))
			{
				RadioButton ParentRadio = (RadioButton)FindViewFromTag(GetTag(ParentView).Replace("PARENT_", ""), ParentView.RootView);
				if (!ParentRadio.Checked)
					ParentRadio.Checked = true;
			}
			Consultation.ChangesMade = true;
		}

		#endregion Events

		#region Data

		/// <summary>
		/// Returns the model text behind a text box. The photo caption comes from the selected
		/// photo, or is empty with no selection. Unmapped types return an empty string, which
		/// SetupEditText treats as "show the hint".
		/// </summary>
		private string GetInputText(ConsultInputViews Type)
		{
			switch (Type)
			{
				case ConsultInputViews.ProblemDescriptionText: return Consultation.ProblemDescription;

				case ConsultInputViews.BirdTypeText: return Consultation.BirdType;
				case ConsultInputViews.BirdAgeText: return Consultation.BirdAge;
				case ConsultInputViews.FlockSizeText: return Consultation.FlockSize;
				case ConsultInputViews.MixedFlockDetails: return Consultation.MixedFlockAnimals;

				case ConsultInputViews.Housing_OtherDetails: return Consultation.OtherHousing;
				case ConsultInputViews.Feed_OtherDetails: return Consultation.OtherFeedType;
				case ConsultInputViews.Water_OtherDetails: return Consultation.OtherWaterSource;
				case ConsultInputViews.CountryLocatedText: return Consultation.CountryLocated;
				case ConsultInputViews.CurrentWeatherText: return Consultation.CurrentWeather;

				case ConsultInputViews.EyeProblemDetails: return Consultation.EyeProblemsDetails;
				case ConsultInputViews.SkinProblemDetails: return Consultation.SkinProblemsDetails;
				case ConsultInputViews.LegProblemDetails: return Consultation.LegProblemsDetails;
				case ConsultInputViews.BeakProblemDetails: return Consultation.BeakProblemsDetails;
				case ConsultInputViews.RespiratoryProblemDetails: return Consultation.RespiratoryProblemsDetails;
				case ConsultInputViews.BehaviourProblemDetails: return Consultation.BehaviourProblemsDetails;
				case ConsultInputViews.ProductivityProblemDetails: return Consultation.ProductivityProblemsDetails;
				case ConsultInputViews.OtherProblemDetails: return Consultation.OtherProblemsDetails;

				case ConsultInputViews.MortalityDetails: return Consultation.MortalityDetails;
				case ConsultInputViews.DiarrheaDetails: return Consultation.DiarrheaDetails;
				case ConsultInputViews.SwellingDetails: return Consultation.SwellingDetails;
				case ConsultInputViews.FeatherLossDetails: return Consultation.FeatherLossDetails;

				case ConsultInputViews.PhotoCaptionText:
					if (Consultation.SelectedPhotoIndex == -1)
						return "";
					else
						return Consultation.Photos[Consultation.SelectedPhotoIndex].Caption;

				case ConsultInputViews.SenderName: return Consultation.SenderName;
				case ConsultInputViews.SenderEmail: return Consultation.SendToEmail;
				case ConsultInputViews.SenderPhone: return Consultation.ReplyAlertPhoneNo;

				default: return "";
			}
		}

		/// <summary>
		/// The hint is also the test for "no real input": anywhere the box text equals this string
		/// it is treated as empty. Text typed by the user that exactly equals the hint is therefore
		/// never saved.
		/// </summary>
		private string GetInputHint(ConsultInputViews Type)
		{
			switch (Type)
			{
				case ConsultInputViews.ProblemDescriptionText: return "(Describe the problem here)";

				case ConsultInputViews.BirdTypeText: return "(Enter answer here)";
				case ConsultInputViews.BirdAgeText: return "(Enter answer here)";
				case ConsultInputViews.FlockSizeText: return "(Enter answer here)";
				case ConsultInputViews.MixedFlockDetails: return "(Enter details here)";

				case ConsultInputViews.Housing_OtherDetails: return "(Enter housing type here)";
				case ConsultInputViews.Feed_OtherDetails: return "(Enter feed type here)";
				case ConsultInputViews.Water_OtherDetails: return "(Enter water source here)";
				case ConsultInputViews.CountryLocatedText: return "(Enter country name here)";
				case ConsultInputViews.CurrentWeatherText: return "(Enter weather type here)";

				case ConsultInputViews.EyeProblemDetails: return "(Enter details here)";
				case ConsultInputViews.SkinProblemDetails: return "(Enter details here)";
				case ConsultInputViews.LegProblemDetails: return "(Enter details here)";
				case ConsultInputViews.BeakProblemDetails: return "(Enter details here)";
				case ConsultInputViews.RespiratoryProblemDetails: return "(Enter details here)";
				case ConsultInputViews.BehaviourProblemDetails: return "(Enter details here)";
				case ConsultInputViews.ProductivityProblemDetails: return "(Enter details here)";
				case ConsultInputViews.OtherProblemDetails: return "(Enter details here)";

				case ConsultInputViews.MortalityDetails: return "(Enter details here)";
				case ConsultInputViews.DiarrheaDetails: return "(Enter details here)";
				case ConsultInputViews.SwellingDetails: return "(Enter details here)";
				case ConsultInputViews.FeatherLossDetails: return "(Enter details here)";

				case ConsultInputViews.PhotoCaptionText: return "Caption";

				case ConsultInputViews.SenderName: return "Enter your name here";
				case ConsultInputViews.SenderEmail: return "Enter email address here";
				case ConsultInputViews.SenderPhone: return "Enter phone no. with country code";

				default: return "";
			}
		}

		/// <summary>
		/// Both members of each Yes/No pair map to the same model field, so either one can be used
		/// to read the stored answer. Unmapped types return Null.
		/// </summary>
		private YesNoNull GetYesNoOption(ConsultInputViews Type)
		{
			switch (Type)
			{
				case ConsultInputViews.MultiAge_Yes:
				case ConsultInputViews.MultiAge_No: return Consultation.MultiAge;

				case ConsultInputViews.MixedFlock_Yes:
				case ConsultInputViews.MixedFlock_No: return Consultation.MixedFlock;

				case ConsultInputViews.Depression_Yes:
				case ConsultInputViews.Depresssion_No: return Consultation.Depression;

				case ConsultInputViews.Weakness_Yes:
				case ConsultInputViews.Weakness_No: return Consultation.Weakness;

				case ConsultInputViews.Emaciation_Yes:
				case ConsultInputViews.Emaciation_No: return Consultation.Emaciation;

				case ConsultInputViews.RuffledFeathers_Yes:
				case ConsultInputViews.RuffledFeathers_No: return Consultation.RuffledFeathers;

				case ConsultInputViews.Unthrifty_Yes:
				case ConsultInputViews.Unthrifty_No: return Consultation.Unthriftiness;

				case ConsultInputViews.PoorGrowth_Yes:
				case ConsultInputViews.PoorGrowth_No: return Consultation.PoorGrowth;

				case ConsultInputViews.Anorexia_Yes:
				case ConsultInputViews.Anorexia_No: return Consultation.Anorexia;

				case ConsultInputViews.Lethargy_Yes:
				case ConsultInputViews.Lethargy_No: return Consultation.Lethargy;

				case ConsultInputViews.Huddling_Yes:
				case ConsultInputViews.Huddling_No: return Consultation.Huddling;

				case ConsultInputViews.EyeProblem_Yes:
				case ConsultInputViews.EyeProblem_No: return Consultation.EyeProblems;

				case ConsultInputViews.SkinProblem_Yes:
				case ConsultInputViews.SkinProblem_No: return Consultation.SkinProblems;

				case ConsultInputViews.LegProblem_Yes:
				case ConsultInputViews.LegProblem_No: return Consultation.LegProblems;

				case ConsultInputViews.BeakProblem_Yes:
				case ConsultInputViews.BeakProblem_No: return Consultation.BeakProblems;

				case ConsultInputViews.RespiratoryProblem_Yes:
				case ConsultInputViews.RespiratoryProblem_No: return Consultation.RespiratoryProblems;

				case ConsultInputViews.BehaviourProblem_Yes:
				case ConsultInputViews.BehaviourProblem_No: return Consultation.BehaviourProblems;

				case ConsultInputViews.ProductivityProblem_Yes:
				case ConsultInputViews.ProductivityProblem_No: return Consultation.ProductivityProblems;

				case ConsultInputViews.OtherProblem_Yes:
				case ConsultInputViews.OtherProblem_No: return Consultation.OtherProblems;

				case ConsultInputViews.Mortality_Yes:
				case ConsultInputViews.Mortality_No: return Consultation.MortalitySeen;

				case ConsultInputViews.Diarrhea_Yes:
				case ConsultInputViews.Diarrhea_No: return Consultation.DiarrheaSeen;

				case ConsultInputViews.Swelling_Yes:
				case ConsultInputViews.Swelling_No: return Consultation.SwellingSeen;

				case ConsultInputViews.FeatherLoss_Yes:
				case ConsultInputViews.FeatherLoss_No: return Consultation.FeatherLossSeen;

				case ConsultInputViews.WetLitter_Yes:
				case ConsultInputViews.WetLitter_No: return Consultation.WetLitterSeen;

				case ConsultInputViews.Thirst_Yes:
				case ConsultInputViews.Thirst_No: return Consultation.ThirstSeen;

				case ConsultInputViews.Vomit_Yes:
				case ConsultInputViews.Vomit_No: return Consultation.VomittingSeen;

				case ConsultInputViews.NoSign_Yes:
				case ConsultInputViews.NoSign_No: return Consultation.NoSignsSeen;

				default: return YesNoNull.Null;
			}
		}

		/// <summary>
		/// 0 for Yes and 1 for No match the Yes-first order of the lists given to SetupOptions. Any
		/// other value gives -1, and no radio is checked.
		/// </summary>
		private int GetYesNoOptionIndex(ConsultInputViews Type)
		{
			switch (GetYesNoOption(Type))
			{
				case YesNoNull.Yes: return 0;
				case YesNoNull.No: return 1;
				default: return -1;
			}
		}

		/// <summary>
		/// Any member of a group returns that group's stored index. Unknown types return -1, and no
		/// radio is checked.
		/// </summary>
		private int GetOtherOptionIndex(ConsultInputViews OtherType)
		{
			switch (OtherType)
			{
				case ConsultInputViews.Housing_FreeRange:
				case ConsultInputViews.Housing_DeepLitter:
				case ConsultInputViews.Housing_Cage:
				case ConsultInputViews.Housing_Other: return Consultation.HousingSelectIndex;

				case ConsultInputViews.Feed_SelfMilled:
				case ConsultInputViews.Feed_Commercial:
				case ConsultInputViews.Feed_Other: return Consultation.FeedSelectIndex;

				case ConsultInputViews.Water_Natural:
				case ConsultInputViews.Water_Public:
				case ConsultInputViews.Water_Underground:
				case ConsultInputViews.Water_Other: return Consultation.WaterSelectIndex;

				default: return -1;
			}
		}

		/// <summary>
		/// Gives the title and body shown by ButtonClicked for each help or hint button. The bodies
		/// contain simple HTML such as "&lt;p&gt;" and "&lt;b&gt;", so the tip is expected to
		/// render markup. Unlisted types return empty strings and show an empty tip.
		/// </summary>
		private Tuple<string, string> GetHelp(ConsultInputViews Type)
		{
			switch (Type)
			{
				case ConsultInputViews.ProblemDescriptionFooterHelp:
					return new Tuple<string, string>("Problem Description", "Feel free to share all your observations, thoughts and concerns about your current disease challenge." + "<p>" +
						"No information is too much as every bit you provide can give insight about the underlying disease or condition." + "<p>" + "Please, share as much as you can.");

				case ConsultInputViews.AboutBirdsHeaderHelp:
					return new Tuple<string, string>("About Bird(s)", "Answer a few questions about your birds/flock. Your answers may provide valuable insights in narrowing down the cause of your current disease challenge.");
				case ConsultInputViews.BirdTypeHint:
					return new Tuple<string, string>("Bird Type", "Specify the type or breed of birds. For example cockrel, layers, broilers, turkey etc.");
				case ConsultInputViews.BirdAgeHint:
					return new Tuple<string, string>("Bird Age", "Specify the age of birds in weeks or months (e.g. 12 weeks, 4 months, less than 1 week etc) or age range (e.g. 1-2 weeks, over 2 years etc).");
				case ConsultInputViews.FlockSizeHint:
					return new Tuple<string, string>("Flock Size", "Indicate to total number of birds in the flock. <b>Flock</b> refers to the group of birds with the disease challenge.");

				case ConsultInputViews.AboutFarmHelp:
					return new Tuple<string, string>("About Farm", "Answer a few questions about the living conditions or your birds and the environment. Your answers may provide valuable insights in narrowing down the cause of your current disease challenge.");
				case ConsultInputViews.Housing_OtherHint:
					return new Tuple<string, string>("Bird Housing", "Choose the option that best describes the type of housing where the birds are kept or enter housing type in the field provided.");
				case ConsultInputViews.Feed_OtherHint:
					return new Tuple<string, string>("Feed Type", "Choose the option that best describes what method is used in feeding the birds otherwise enter an answer in the field provided.");
				case ConsultInputViews.Water_OtherHint:
					return new Tuple<string, string>("Water Source", "Choose the option that best describes the source of water used in the poultry farm. This includes drinking water for birds and other purposes. If none of the options are suitable, please indicate your answer in the field provided.");
				case ConsultInputViews.CountryLocatedHint:
					return new Tuple<string, string>("Country Located:", "Specify the name of the country where the poultry farm is located e.g. Brazil, Indonesia, Ghana etc.");
				case ConsultInputViews.CurrentWeatherHint:
					return new Tuple<string, string>("Current Weather", "Specify the current weather in the area where the poultry farm is located e.g Dry/Rainy Season or Summer, Autumn, Spring, Winter.");

				case ConsultInputViews.AppearanceHeaderHelp:
					return new Tuple<string, string>("Appearance", "Diseases can alter the physical appearance of afflicted birds and this alteration sometimes vary with diseases. Your answers can be helpful in identifying the underlying cause of your current disease challenge.");
				case ConsultInputViews.DepressionHint:
					return new Tuple<string, string>("Dull and Unlively", "Does your bird seem unusually slow and uninterested in or unreactive to usual stimulation such as food?");
				case ConsultInputViews.WeaknessHint:
					return new Tuple<string, string>("Weak", "Does your bird appear too weak to carry on normal activities including feeding, drinking or walking by itself?");
				case ConsultInputViews.EmaciationHint:
					return new Tuple<string, string>("Weight Loss", "Has the bird lost weight compared to before or compared to other flock members of the same age?");
				case ConsultInputViews.RuffledFeathersHint:
					return new Tuple<string, string>("Ruffled Feathers", "Does the feathers of the sick bird appear slightly raised from the usual flattened arrangement? (See Ruffled Feathers under Disease Symptoms to learn more.)");
				case ConsultInputViews.UnthriftyHint:
					return new Tuple<string, string>("Poor Condition", "Is the bird looking ungroomed, unkempt, sick-looking or in poor body condition?");
				case ConsultInputViews.PoorGrowthHint:
					return new Tuple<string, string>("Retarded Growth", "Does it appear as though the growth of the sick bird is poor when compared to healthy birds of the same age?");

				case ConsultInputViews.BehaviourHeaderHelp:
					return new Tuple<string, string>("Behaviour", "Diseases often alter the behaviour of afflicted birds in ways that sometimes gives insight to the cause/disease. Answer a few questions about your birds bahaviour.");
				case ConsultInputViews.AnorexiaHint:
					return new Tuple<string, string>("Loss of Appetite", "Are the sick birds eating and drinking normally?");
				case ConsultInputViews.LethargyHint:
					return new Tuple<string, string>("Unusual Sleepiness", "Are the sick birds sleeping more than normal especially during the day while other flock are active? Are the birds standing or sitting with closed eyelids more often than usual?");
				case ConsultInputViews.HuddlingHint:
					return new Tuple<string, string>("Huddling", "Are the sick birds standing together in small groups or along the edges and corners of the pen as if cold? (See Huddling under Disease Symptoms to learn more.)");

				case ConsultInputViews.OtherObservationsHeaderHelp:
					return new Tuple<string, string>("Specific Problems", "Use this section to indicate and describe specific abnormalities with respect to your current disease challenge. Please ensure that you can see the sick bird(s) so as to provide accurate answers. Avoid guesswork which can potentially result in a misdiagnosis.");
				case ConsultInputViews.EyeProblemHint:
					return new Tuple<string, string>("Eye Problems", "Eye problems may include swellings, distortions, redness, cloudiness or other discolorations, fluid discharge, blindness etc." + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.SkinProblemHint:
					return new Tuple<string, string>("Skin Problems", "Skin problems may include sores/wounds, bumps, bruises, scabs, discoloration etc." + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.LegProblemHint:
					return new Tuple<string, string>("Leg/Mobility Problems", "Leg problems may include leg malformations, abnormal leg orientation, joint swelling, lameness (difficulty walking), leg paralysis (inability to walk) etc." + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.BeakProblemHint:
					return new Tuple<string, string>("Beak/Mouth Problems", "These may include beak distortion and sores or growths around and within the mouth." + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.RespiratoryProblemHint:
					return new Tuple<string, string>("Respiratory Problems", "Breathing difficulty, coughing, sneezing, nasal discharge, noisy breathing etc are forms of respiration problems." + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.BehaviourProblemHint:
					return new Tuple<string, string>("Behaviour Problems", "All unusual mannerism and actions fall within this category. Examples include walking in circles or backwards, constant chirping, odd body stance or posture, neck twisting etc." + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.ProductivityProblemHint:
					return new Tuple<string, string>("Productivity/Performance Problems", "These may include reduced weight-gain for meat-type poultry, reduced egg production, reduced egg sizes or increase in production of abnormal eggs." + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.OtherProblemHint:
					return new Tuple<string, string>("Other Problems", "Please, indicate any other specific problem not already described above.");

				case ConsultInputViews.MiscHeaderHelp:
					return new Tuple<string, string>("Miscellaneous Conditions", "Answer a few more questions about conditions and circumstances surrounding your current disease challenge. Avoid guesswork and provide accurate answers (as observed) only.");
				case ConsultInputViews.MortalityHint:
					return new Tuple<string, string>("Deaths", "If there is an increase in death rate, please describe how the deaths are occurring. For example is it sudden or random? in large numbers?, increasing daily or constant?" + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.DiarrheaHint:
					return new Tuple<string, string>("Diarrhea", "Are the dropping of the sick birds loose or watery and unsually coloured (e.g. greenish, yellowish, whitish, bloody etc)?" + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.SwellingHint:
					return new Tuple<string, string>("Inflammations", "Carefully look all over the birds body and within the feathers for swellings. Check the joints and abdomen (underside from the crop to the vent)." + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.FeatherLossHint:
					return new Tuple<string, string>("Feather Loss", "Have you noticed excessive feathers on the floor than normal? Are the birds loosing feathers in specific parts of the body?" + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.WetLitterHint:
					return new Tuple<string, string>("Wet Litter", "Have you noticed usual wetness of litter? Is there a water leak that is spilling into the pen?" + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.ThirstHint:
					return new Tuple<string, string>("Increased Water Consumption", "Have you noticed that the birds are drinking more water than usual, sometimes prefering to drink than eat?" + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");
				case ConsultInputViews.VomitHint:
					return new Tuple<string, string>("Regurgitation", "Have you noticed constant regurrgitation or vomitting in the sick bird?" + "<p>" +
						"Observe the sick bird closely and compare your findings with healthy birds. Report all abnormalities here.");

				case ConsultInputViews.ThumbnailsHeaderHelpButton:
					return new Tuple<string, string>("Add Photos", "Pictures are worth more than words! Add up to 10 photos (if possible) that highlight the problem. Endeavour to take close-up photos so the point of interest can be clearly seen. You add photos from your device gallery or directly take shots with the app (Tap the camera button). If possible, include everyday objects (such as a coin or door key) in the photos to give a sense of scale.");

				case ConsultInputViews.SenderNameHint:
					return new Tuple<string, string>("Name", "Please, indicate the name (or username) of the person sending this help request.");
				case ConsultInputViews.SenderEmailHint:
					return new Tuple<string, string>("Email", "Please, specify a valid email address by which your help request would be sent.");
				case ConsultInputViews.SenderPhoneHint:
					return new Tuple<string, string>("Phone", "Please, specify a phone number to which an sms alert message would be sent when your help request has been replied. Make sure to indicate your country code (For example +44 for the UK)");

				default: return new Tuple<string, string>("", "");
			}
		}

		/// <summary>
		/// Maps an option to the type of its text box. For yes/no groups both members map to the
		/// details box. For Other groups only the Other member maps, which is why SetupOptions and
		/// OptionSelected pass the group's last type. Everything else gives None.
		/// </summary>
		private ConsultInputViews FindOptionEditType(ConsultInputViews FromOptionType)
		{
			switch (FromOptionType)
			{
				case ConsultInputViews.MixedFlock_Yes:
				case ConsultInputViews.MixedFlock_No: return ConsultInputViews.MixedFlockDetails;

				case ConsultInputViews.Housing_Other: return ConsultInputViews.Housing_OtherDetails;
				case ConsultInputViews.Feed_Other: return ConsultInputViews.Feed_OtherDetails;
				case ConsultInputViews.Water_Other: return ConsultInputViews.Water_OtherDetails;

				case ConsultInputViews.EyeProblem_Yes:
				case ConsultInputViews.EyeProblem_No: return ConsultInputViews.EyeProblemDetails;

				case ConsultInputViews.SkinProblem_Yes:
				case ConsultInputViews.SkinProblem_No: return ConsultInputViews.SkinProblemDetails;

				case ConsultInputViews.LegProblem_Yes:
				case ConsultInputViews.LegProblem_No: return ConsultInputViews.LegProblemDetails;

				case ConsultInputViews.BeakProblem_Yes:
				case ConsultInputViews.BeakProblem_No: return ConsultInputViews.BeakProblemDetails;

				case ConsultInputViews.RespiratoryProblem_Yes:
				case ConsultInputViews.RespiratoryProblem_No: return ConsultInputViews.RespiratoryProblemDetails;

				case ConsultInputViews.BehaviourProblem_Yes:
				case ConsultInputViews.BehaviourProblem_No: return ConsultInputViews.BehaviourProblemDetails;

				case ConsultInputViews.ProductivityProblem_Yes:
				case ConsultInputViews.ProductivityProblem_No: return ConsultInputViews.ProductivityProblemDetails;

				case ConsultInputViews.OtherProblem_Yes:
				case ConsultInputViews.OtherProblem_No: return ConsultInputViews.OtherProblemDetails;

				case ConsultInputViews.Mortality_Yes:
				case ConsultInputViews.Mortality_No: return ConsultInputViews.MortalityDetails;

				case ConsultInputViews.Diarrhea_Yes:
				case ConsultInputViews.Diarrhea_No: return ConsultInputViews.DiarrheaDetails;

				case ConsultInputViews.Swelling_Yes:
				case ConsultInputViews.Swelling_No: return ConsultInputViews.SwellingDetails;

				case ConsultInputViews.FeatherLoss_Yes:
				case ConsultInputViews.FeatherLoss_No: return ConsultInputViews.FeatherLossDetails;

				default: return ConsultInputViews.None;
			}
		}

		/// <summary>
		/// Maps a yes/no option to the container that wraps its details box. Groups without details
		/// give None, and FindOptionEditParent then returns null.
		/// </summary>
		private ConsultInputViews FindOptionEditParentType(ConsultInputViews FromOptionType)
		{
			switch (FromOptionType)
			{
				case ConsultInputViews.MixedFlock_Yes:
				case ConsultInputViews.MixedFlock_No: return ConsultInputViews.MixedFlockDetailsBody;

				case ConsultInputViews.EyeProblem_Yes:
				case ConsultInputViews.EyeProblem_No: return ConsultInputViews.EyeProblemDetailsBody;

				case ConsultInputViews.SkinProblem_Yes:
				case ConsultInputViews.SkinProblem_No: return ConsultInputViews.SkinProblemDetailsBody;

				case ConsultInputViews.LegProblem_Yes:
				case ConsultInputViews.LegProblem_No: return ConsultInputViews.LegProblemDetailsBody;

				case ConsultInputViews.BeakProblem_Yes:
				case ConsultInputViews.BeakProblem_No: return ConsultInputViews.BeakProblemDetailsBody;

				case ConsultInputViews.RespiratoryProblem_Yes:
				case ConsultInputViews.RespiratoryProblem_No: return ConsultInputViews.RespiratoryProblemDetailsBody;

				case ConsultInputViews.BehaviourProblem_Yes:
				case ConsultInputViews.BehaviourProblem_No: return ConsultInputViews.BehaviourProblemDetailsBody;

				case ConsultInputViews.ProductivityProblem_Yes:
				case ConsultInputViews.ProductivityProblem_No: return ConsultInputViews.ProductivityProblemDetailsBody;

				case ConsultInputViews.OtherProblem_Yes:
				case ConsultInputViews.OtherProblem_No: return ConsultInputViews.OtherProblemDetailsBody;

				case ConsultInputViews.Mortality_Yes:
				case ConsultInputViews.Mortality_No: return ConsultInputViews.MortalityDetailsBody;

				case ConsultInputViews.Diarrhea_Yes:
				case ConsultInputViews.Diarrhea_No: return ConsultInputViews.DiarrheaDetailsBody;

				case ConsultInputViews.Swelling_Yes:
				case ConsultInputViews.Swelling_No: return ConsultInputViews.SwellingDetailsBody;

				case ConsultInputViews.FeatherLoss_Yes:
				case ConsultInputViews.FeatherLoss_No: return ConsultInputViews.FeatherLossDetailsBody;

				default: return ConsultInputViews.None;
			}
		}

		/// <summary>
		/// Finds the text box for a detail or Other type under the given root. Types with no box
		/// return null.
		/// </summary>
		private EditText FindOptionEditText(ConsultInputViews Type, View Root)
		{
			switch (Type)
			{
				case ConsultInputViews.Housing_OtherDetails: return Root.FindViewById<EditText>(Resource.Id.AboutFarm_Housing_Other_Edit);
				case ConsultInputViews.Feed_OtherDetails: return Root.FindViewById<EditText>(Resource.Id.AboutFarm_Food_Other_Edit);
				case ConsultInputViews.Water_OtherDetails: return Root.FindViewById<EditText>(Resource.Id.AboutFarm_Water_Other_Edit);
				case ConsultInputViews.MixedFlockDetails: return Root.FindViewById<EditText>(Resource.Id.AboutBirds_MixedFlockDetails_Edit);

				case ConsultInputViews.EyeProblemDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_EyeProblemDetails_Edit);
				case ConsultInputViews.SkinProblemDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_SkinProblemDetails_Edit);
				case ConsultInputViews.LegProblemDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_LegProblemDetails_Edit);
				case ConsultInputViews.BeakProblemDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_BeakProblemDetails_Edit);
				case ConsultInputViews.RespiratoryProblemDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_RespiratoryProblemDetails_Edit);
				case ConsultInputViews.BehaviourProblemDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_BehaviourProblemDetails_Edit);
				case ConsultInputViews.ProductivityProblemDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_ProductivityProblemDetails_Edit);
				case ConsultInputViews.OtherProblemDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_OtherProblemDetails_Edit);

				case ConsultInputViews.MortalityDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_MortalityDetails_Edit);
				case ConsultInputViews.DiarrheaDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_DiarrheaDetails_Edit);
				case ConsultInputViews.SwellingDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_SwellingDetails_Edit);
				case ConsultInputViews.FeatherLossDetails: return Root.FindViewById<EditText>(Resource.Id.SpecificSigns_FeatherLossDetails_Edit);

				default: return null;
			}
		}

		/// <summary>
		/// Finds a details container under the given root. A null result tells OptionSelected there
		/// is nothing to show or hide.
		/// </summary>
		private LinearLayout FindOptionEditParent(ConsultInputViews Type, View Root)
		{
			switch (Type)
			{
				case ConsultInputViews.MixedFlockDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.AboutBirds_MixedFlockDetails_Body);

				case ConsultInputViews.EyeProblemDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_EyeProblemDetails_Body);
				case ConsultInputViews.SkinProblemDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_SkinProblemDetails_Body);
				case ConsultInputViews.LegProblemDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_LegProblemDetails_Body);
				case ConsultInputViews.BeakProblemDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_BeakProblemDetails_Body);
				case ConsultInputViews.RespiratoryProblemDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_RespiratoryProblemDetails_Body);
				case ConsultInputViews.BehaviourProblemDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_BehaviourProblemDetails_Body);
				case ConsultInputViews.ProductivityProblemDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_ProductivityProblemDetails_Body);
				case ConsultInputViews.OtherProblemDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_OtherProblemDetails_Body);

				case ConsultInputViews.MortalityDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_MortalityDetails_Body);
				case ConsultInputViews.DiarrheaDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_DiarrheaDetails_Body);
				case ConsultInputViews.SwellingDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_SwellingDetails_Body);
				case ConsultInputViews.FeatherLossDetailsBody: return Root.FindViewById<LinearLayout>(Resource.Id.SpecificSigns_FeatherLossDetails_Body);

				default: return null;
			}
		}

		/// <summary>
		/// These buttons are forwarded to the host. ButtonClicked treats every other type as a help
		/// button.
		/// </summary>
		private bool IsOrdinaryButton(ConsultInputViews Type)
		{
			switch (Type)
			{
				case ConsultInputViews.GetStartedButton:
				case ConsultInputViews.ProblemDescriptionFooterContinue:
				case ConsultInputViews.BirdInformationFooterContinue:
				case ConsultInputViews.BehaviourFooterContinue:
				case ConsultInputViews.MiscFooterContinue:
				case ConsultInputViews.AddPhotoFromGallery:
				case ConsultInputViews.AddPhotoFromCamera:
				case ConsultInputViews.DeletePhoto:
				case ConsultInputViews.ThumbnailOptions:
				case ConsultInputViews.ThumbnailFullscreen:
				case ConsultInputViews.ThumbnailContinue:
				case ConsultInputViews.PostHelpRequestButton: return true;
				default: return false;
			}
		}

		/// <summary>
		/// True for the ten thumbnail members only.
		/// </summary>
		private bool IsThumbnail(ConsultInputViews Type)
		{
			switch (Type)
			{
				case ConsultInputViews.Thumbnail_1:
				case ConsultInputViews.Thumbnail_2:
				case ConsultInputViews.Thumbnail_3:
				case ConsultInputViews.Thumbnail_4:
				case ConsultInputViews.Thumbnail_5:
				case ConsultInputViews.Thumbnail_6:
				case ConsultInputViews.Thumbnail_7:
				case ConsultInputViews.Thumbnail_8:
				case ConsultInputViews.Thumbnail_9:
				case ConsultInputViews.Thumbnail_10: return true;
				default: return false;
			}
		}

		/// <summary>
		/// Marks the housing, feed and water members as multiple-choice groups that store an index.
		/// All other radios are yes/no.
		/// </summary>
		private bool IsOtherType(ConsultInputViews Type)
		{
			switch (Type)
			{
				case ConsultInputViews.Housing_FreeRange:
				case ConsultInputViews.Housing_DeepLitter:
				case ConsultInputViews.Housing_Cage:
				case ConsultInputViews.Housing_Other:

				case ConsultInputViews.Feed_SelfMilled:
				case ConsultInputViews.Feed_Commercial:
				case ConsultInputViews.Feed_Other:

				case ConsultInputViews.Water_Natural:
				case ConsultInputViews.Water_Public:
				case ConsultInputViews.Water_Underground:
				case ConsultInputViews.Water_Other: return true;
				default: return false;
			}
		}

		/// <summary>
		/// Looks a tag up by view id and returns DefaultValue, empty unless given, when the view
		/// has none.
		/// </summary>
		private string GetTag(View Owner, string DefaultValue = "")
		{
			if (Tags.ContainsKey(Owner.Id))
				return Tags[Owner.Id];
			return DefaultValue;
		}

		/// <summary>
		/// Adds or overwrites, so re-tagging a view (as SetupOptions does for each radio's shared
		/// parent) keeps only the last value.
		/// </summary>
		private void SetTag(View Owner, string Data)
		{
			if (!Tags.ContainsKey(Owner.Id))
				Tags.Add(Owner.Id, Data);
			else
				Tags[Owner.Id] = Data;
		}

		/// <summary>
		/// Reports whether the view's id has an entry in the tag map, regardless of its value.
		/// </summary>
		private bool IsTagged(View Owner)
		{
			return Tags.ContainsKey(Owner.Id);
		}

		/// <summary>
		/// Returns the view for the first entry whose value equals the given tag, looked up by id
		/// under Root, or null when none matches.
		/// </summary>
		private View FindViewFromTag(string Tag, View Root)
		{
			foreach (var MyTag in Tags)
				if (MyTag.Value == Tag)
					return Root.FindViewById(MyTag.Key);
			return null;
		}

		#endregion Data
	}
}
