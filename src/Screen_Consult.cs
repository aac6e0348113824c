/*
 * Runs a multi-step consultation form as a set of pages inside an AdapterViewFlipper, holding the
 * working Consult object and the current step index as shared state for the whole activity.
 * OnResume either starts a new consultation or offers to continue the saved draft, then LoadSteps
 * builds a ConsultFlipperAdapter whose callbacks route page changes to ShowStep and button presses
 * to EvaluateUserInputAction. Touches pass through DispatchTouchEvent into a GestureDetector,
 * whose swipe and tap handlers flip steps or photos. Photo and file requests finish in
 * OnActivityResult and OnRequestPermissionsResult. Drafts are written by PerformCheckAndSave and
 * submitted by PostRequest.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Java.Lang;
using System;
using System.IO;

namespace BelroDex
{
    [Android.App.Activity(Theme = "@style/DefaultAppTheme", Label = "Consult Information")]
    public partial class Screen_Consult : Android.Support.V4.App.SupportActivity, Android.Widget.PopupMenu.IOnMenuItemClickListener
    {
        #region Global Variables
        /// <summary>
        /// Receives every dispatched touch event and reports gestures to gestureListener.
        /// </summary>
        private GestureDetector gestureDetector;
        /// <summary>
        /// Raises the swipe and tap events that OnCreate wires to the handlers at the end of this
        /// class.
        /// </summary>
        private GestureListener gestureListener;
        private TextView ActionBarTitle;
        private LinearLayout StepDetailsPanel;
        private TextView StepDetailsTitle;
        private TextView StepDetailsSubtitle;
        private TextView StepDetailsSteps;
        private ImageView StepDetailsHintButton;

        /// <summary>
        /// Filled with the display size in OnCreate.
        /// </summary>
        private Android.Graphics.Point WindowSize = new Android.Graphics.Point();
        private AdapterViewFlipper StepFlipper;
        private ConsultFlipperAdapter StepAdapter;
        private Consult Consultation;
        /// <summary>
        /// Index of the page being shown, cast to and from ConsultFlipperAdapter.ConsultSteps;
        /// saved in the instance bundle so it survives recreation.
        /// </summary>
        private int CurrentStep;
        /// <summary>
        /// True only while LoadSteps rebuilds the adapter, so that ShowStep ignores page-change
        /// callbacks during the rebuild.
        /// </summary>
        private bool IsLoading;
        /// <summary>
        /// Set by a swipe just before it flips the flipper, so the next ShowStep records the step
        /// in Consultation.CurrentPage even when it is told not to flip; ShowStep clears it.
        /// </summary>
        private bool ManualFlip;
        /// <summary>
        /// Position of the most recently dispatched touch event, read by the swipe handlers to
        /// ignore swipes that begin over the header.
        /// </summary>
        private Android.Graphics.PointF LastTouchPoint;
        /// <summary>
        /// Raised by the adapter when a photo is touched and dropped 500 ms later; while raised,
        /// swipes move between photos instead of steps.
        /// </summary>
        private bool ImageTapped;

        /// <summary>
        /// True until OnResume has run its start-up check once; restored from the bundle so
        /// recreation does not prompt again.
        /// </summary>
        private bool IsStarting = true;
        /// <summary>
        /// Minimum touch Y, in pixels, for a swipe to change step; computed in OnResume from the
        /// header height.
        /// </summary>
        private float FLIPPER_TOUCH_LIMIT;

        /// <summary>
        /// Request code shared by RuntimeCameraPermissionRequest and OnRequestPermissionsResult to
        /// match the camera permission reply to its request.
        /// </summary>
        private const int REQUEST_CODE = 181;
        /// <summary>
        /// Callback stored by RuntimeCameraPermissionRequest and run once the camera permission is
        /// granted.
        /// </summary>
        private System.EventHandler OnAccessCamera;
        #endregion

        #region Activity Events 
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Records this activity as current; OnResume sets it again and OnBackPressed clears it
            // only if it still points here.
            Utility.CurrentActivity = this;

            //Link view to controller;
            SetContentView(Resource.Layout.Screen_Consult);

            //Retrieve objects from layout
            ActionBarTitle = FindViewById<TextView>(Resource.Id.ActionBarTitle);
            StepDetailsPanel = FindViewById<LinearLayout>(Resource.Id.StepDetailsPanel);
            StepDetailsTitle = FindViewById<TextView>(Resource.Id.StepDetailsTitle);
            StepDetailsSubtitle = FindViewById<TextView>(Resource.Id.StepDetailsSubtitle);
            StepDetailsSteps = FindViewById<TextView>(Resource.Id.StepDetailsSteps);
            StepDetailsHintButton = FindViewById<ImageView>(Resource.Id.StepDetailsHintButton);
            
            // The stock action bar is hidden because the layout supplies its own bar with title,
            // logo and menu button.
            ActionBar.Hide();

            //Restore activity instance
            if (bundle != null)
            {
                // Rebuilds the consultation from the string that OnSaveInstanceState stored with
                // Consultation.ToString(), so the two must stay in the same format.
                Consultation = new Consult(bundle.GetString("Consultation"));
                CurrentStep = bundle.GetInt("CurrentStep", 0);
                IsStarting = bundle.GetBoolean("IsStarting", true);
            }

            //Determine window dimensions
            WindowManager.DefaultDisplay.GetSize(WindowSize);

            //Acutal bar actual width
            if (App.SCREEN_SIZE == App.ScreenSizes.Large) { FindViewById<LinearLayout>(Resource.Id.ActionBarView).LayoutParameters.Height = App.ACTIONBAR_OTHER; }
            
            //Logo
            var Logo = FindViewById<ImageView>(Resource.Id.ActionBarLogo);
            // On large screens the logo is shrunk to 80 percent of App.LOGO_WIDTH; for example a
            // width of 200 becomes 160.
            if (App.SCREEN_SIZE == App.ScreenSizes.Large) { Logo.LayoutParameters.Width = (int)(App.LOGO_WIDTH * 0.8); }
            Logo.Click += delegate (object c, EventArgs e) { OnBackPressed(); };

            //Option Menu
            var OptionsButton = FindViewById<ImageView>(Resource.Id.ActionBarMoreButton);
            // Large screens also get a fixed icon width for the options button, matching the
            // reduced action bar height set above.
            if (App.SCREEN_SIZE == App.ScreenSizes.Large) { OptionsButton.LayoutParameters.Width = App.ICON_WIDTH; }
            OptionsButton.Click += delegate (object c, EventArgs e) { ShowPopupMenu(OptionsButton, Resource.Menu.MoreMenu); };

            //Gesture Detection
            gestureListener = new GestureListener();
            // Left and minor-left swipes share one handler (SwipeGestureLeft just calls
            // MinorSwipeGestureLeft), so both step back.
            gestureListener.MinorLeftEvent += MinorSwipeGestureLeft;
            gestureListener.LeftEvent += SwipeGestureLeft;
            gestureListener.RightEvent += SwipeGestureRight;

            gestureListener.SingleTapEvent += SingleTap;
            gestureListener.DoubleTapEvent += DoubleTap;

            // The detector only sees events because DispatchTouchEvent feeds every touch to it;
            // child views never consume them first.
            gestureDetector = new GestureDetector(this, gestureListener);

            //Step Flipper
            StepFlipper = FindViewById<AdapterViewFlipper>(Resource.Id.StepFlipper);
            
            //Restyle App
            App.UpdateTextAppearance(FindViewById<ViewGroup>(Resource.Id.ContentView));
        }
        protected override void OnResume()
        {
            base.OnResume();
            Utility.CurrentActivity = this;

            //Calculate the touch limits based on height the header layout
            var Header = FindViewById<LinearLayout>(Resource.Id.HeaderView);
            // Measuring with zero specs (unspecified mode) gives the header its natural height
            // even before the layout pass has run.
            Header.Measure(0, 0);
            // The swipe limit sits 14 units (converted by Utility.ToPixels) below the header; for
            // example a 120 px header with 42 px added gives a limit of 162 px.
            FLIPPER_TOUCH_LIMIT = Header.MeasuredHeight + Utility.ToPixels(14f);

            //Starting the consultation
            if (IsStarting)
            {
                //Is this a new or existing consultation (current)?
                if (App.Settings.CurrentConsultationFile == "" || System.IO.File.Exists(App.Settings.CurrentConsultationFile) == false)
                {
                    //Create a new consultation
                    Consultation = new Consult();
                }
                else
                {
                    //Load existing
                    Consultation = Consult.OpenFile(App.Settings.CurrentConsultationFile);

                    //Did we ever make this settings real (i.e submit ok)
                    if (Consultation.ViewedIntroduction == false)
                    {
                        //No, create a new one
                        Consultation = new Consult();
                    }
                    else
                    {
                        //Prompt if they want to continue or start over
                        App.ShowPrompt(this, "Reset or Continue?", "Do you want to contiue your last session or do you want to reset?" + Utility.PARAGRAPH +
                           "(Note: If you reset, all data entered in your last session would be permanently discarded.)", true, "CONTINUE", "RESET", "", (ParentDialog, Response) =>
                            {
                                // The continue answer resumes at the page stored in the saved
                                // consultation; any other answer deletes the saved file and starts
                                // fresh.
                                if (Response == App.DialogResponses.Positive)
                                {
                                    //Continue, go to the last step
                                    CurrentStep = Consultation.CurrentPage;
                                }
                                else
                                {
                                    //Cancel, reset
                                    System.IO.File.Delete(Consultation.Path);
                                    // Clearing the tracked file means later starts will not offer
                                    // this deleted draft again.
                                    App.Settings.CurrentConsultationFile = "";

                                    //This is new
                                    Consultation = new Consult();
                                }

                                //Show content
                                LoadSteps();
                            });
                    }
                }

                // Cleared after the first check so later resumes of this instance only rebuild the
                // steps without prompting.
                IsStarting = false;
            }

            // Rebuilds the adapter on every resume; when the continue/reset prompt is shown, its
            // callback runs LoadSteps again after the user's choice.
            LoadSteps();
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            //Backup screen state
            outState.PutString("Consultation", Consultation.ToString());
            // Together with the consultation string and IsStarting, this is all the state OnCreate
            // restores.
            outState.PutInt("CurrentStep", CurrentStep);
            outState.PutBoolean("IsStarting", IsStarting);

            base.OnSaveInstanceState(outState);
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Stored before the detector runs so the swipe handlers it triggers read this event's
            // position.
            LastTouchPoint = new Android.Graphics.PointF(ev.GetX(), ev.GetY());
            gestureDetector.OnTouchEvent(ev);
            // Gesture detection only observes; the event still goes through normal dispatch to the
            // views.
            return base.DispatchTouchEvent(ev);
        }
        public override void OnBackPressed()
        {
            //Leaving/Draft state - revert to last post
            PerformCheckAndSave(true);

            //Fire events
            if (Utility.CurrentActivity == this) { Utility.CurrentActivity = null; }
            // Saves the draft (when it has changes) before finishing, so leaving the screen keeps
            // entered data.
            Finish();

            base.OnBackPressed();
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            Android.Net.Uri ActionUri = null;

            // ActionUri stays null unless the result is OK with data and the request code matches
            // one of the choose-file reasons below.
            if ((int)resultCode == (int)Result.Ok && data != null)
            {
                if (requestCode == (int)Utility.ChooseFileReasons.Open) //Requesting file
                {
                    ActionUri = data.Data;
                }

                if (requestCode == (int)Utility.ChooseFileReasons.SelectImage) //Requesting image
                {
                    ActionUri = data.Data;
                }
            }

            // Directory selection for saving is handled the same way, returning the picked
            // location's URI.
            if (((int)resultCode == (int)Result.Ok && data != null))
            {
                if (requestCode == (int)Utility.ChooseFileReasons.Save) //Requesting directory
                {
                    ActionUri = data.Data;
                }
            }

            if (((int)resultCode == (int)Result.Ok && data != null))
            {
                if (requestCode == (int)Utility.ChooseFileReasons.CaptureImage) //Capturing image from camera 
                {
                    // The camera returns a bitmap in the "data" extra; the using block releases it
                    // once it is written to Utility.CameraCapturePath.
                    using (Android.Graphics.Bitmap CameraImage = (Android.Graphics.Bitmap)data.Extras.Get("data"))
                    {
                        //Save the image and reprocess the uri
                        Utility.SaveImageToFile(CameraImage, Utility.CameraCapturePath);
                    }

                    //Reprocess the uri to get at the path
                    ActionUri = Utility.ToUri(Utility.CameraCapturePath);
                }
            }
            
            // Always called, with null when the request was cancelled or unmatched, so Utility can
            // complete or drop the pending choose-file callback.
            Utility.FinishChooseFile(ActionUri);
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            //Fire a permission request
            if (requestCode == REQUEST_CODE && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                // Runs the stored camera callback; the early return skips the unavailable prompt.
                OnAccessCamera?.Invoke(null, null);
                return;
            }
            
            // Reached on a denial, on an empty result, or for any other request code, directing
            // the user to the gallery instead.
            App.ShowPrompt(this, "Camera Unavailable", "Please, add photos from your device gallery or storage.", false, "OK", "", "", null);
        }
        #endregion
 
        //Shows a popup menu
        public void ShowPopupMenu(View Owner, int MenuResourceID, object Tag = null)
        {
            // The activity itself handles item clicks through OnMenuItemClick, for both the step
            // menu and the options menu.
            PopupMenu PopupMenu = new PopupMenu(this, Owner);
            PopupMenu.SetOnMenuItemClickListener(this);
            PopupMenu.MenuInflater.Inflate(MenuResourceID, PopupMenu.Menu);
            
            //Determine options
            if (MenuResourceID == Resource.Menu.ConsultStepMenu)
            {
                //Photo menu
                PopupMenu.Menu.FindItem(Resource.Id.StepOptionsAnimatePhotos).SetCheckable(true).SetChecked(App.Settings.AnimatePhotos);
                // App.Settings.ImageSize 0 shows "Normal", 1 shows "Large" and any other value
                // "Small"; for example 2 gives "Change Size (Small)".
                PopupMenu.Menu.FindItem(Resource.Id.StepOptionsChangeSize).SetTitle("Change Size (" + (App.Settings.ImageSize == 0 ? "Normal" : (App.Settings.ImageSize == 1 ? "Large" : "Small")) + ")");
                // Removing all photos is disabled once the consultation has been sent, since sent
                // consultations are shown read-only.
                PopupMenu.Menu.FindItem(Resource.Id.StepOptionsRemoveAll).SetEnabled(Consultation.IsSent == false);
            }
            else if (MenuResourceID == Resource.Menu.MoreMenu)
            {
                //Options Menu
                PopupMenu.Menu.FindItem(Resource.Id.ActionBarMenuOption_Delete).SetVisible(Consultation.IsSaved == true);
                // Delete appears only for a consultation saved to a file, and Reset is enabled
                // only after the introduction has been passed.
                PopupMenu.Menu.FindItem(Resource.Id.ActionBarMenuOption_Reset).SetEnabled(Consultation.ViewedIntroduction == true);
            }
            
            PopupMenu.Show();
        }
        public bool OnMenuItemClick(IMenuItem item)
        {
            // Options items act on the activity; step items are forwarded to the current
            // StepAdapter, which LoadSteps replaces on each rebuild.
            switch (item.ItemId)
            {
                //Options Menu
                case Resource.Id.ActionBarMenuOption_Reset:
                    Reset();
                    return true;

                case Resource.Id.ActionBarMenuOption_Delete:
                    Delete();
                    return true;

                case Resource.Id.ActionBarMenuOption_History:
                    ShowHistory();
                    return true;

                //Step Menu
                case Resource.Id.StepOptionsAnimatePhotos:
                    StepAdapter.ToggleAutoScroll();
                    return true;

                case Resource.Id.StepOptionsChangeSize:
                    StepAdapter.ToogleImageSize();
                    return true;

                case Resource.Id.StepOptionsViewDetails:
                    StepAdapter.ViewImageDetails();
                    return true;

                case Resource.Id.StepOptionsRemoveAll:
                    StepAdapter.RemoveAllPhotos();
                    return true;
            }
            // Unhandled ids fall through to the base options handler, whose result is returned.
            return base.OnOptionsItemSelected(item);
        }

        internal bool RuntimeCameraPermissionRequest(System.EventHandler CameraAccessOK)
        {
            // Stored first so that OnRequestPermissionsResult can run it when the system reply
            // arrives.
            OnAccessCamera = CameraAccessOK;

            try
            {
                //Check the persmission
                if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
                {
                    // From API 23 the permission is requested at runtime, and the caller must wait
                    // for OnRequestPermissionsResult.
                    var Permissions = new System.String[] { Android.Manifest.Permission.Camera };
                    ActivityCompat.RequestPermissions(this, Permissions, REQUEST_CODE);
                    // False tells the caller not to run the callback now; it runs later from the
                    // permission result.
                    return false;
                }
                else
                {
                    // Below API 23 the manifest grant applies, so true tells the caller to run the
                    // callback immediately.
                    return true;
                }
            }
            catch
            {
                // A failed request also returns false, and the callback then does not run from
                // here.
                return false;
            }
        }
        
        #region Functions
        private void ShowHistory()
        {
            // The first callback opens a chosen history item; the second starts a new
            // consultation.
            App.ShowConsultationHistory(this, (DialogParent, Index, Tag) =>
            {
                //Item selected
                var SelectedItem = new ListItem(Tag);

                //Save the current draft, then open item and determine action
                PerformCheckAndSave(true);
                // The current draft is saved before the field is replaced, because the loaded file
                // takes over Consultation.
                Consultation = Consult.OpenFile(SelectedItem.Tag);

                // The item's status name in Subtitle2 decides whether to edit the draft, retry its
                // upload, or show its conclusion page.
                switch (Consult.FromStatusName(SelectedItem.Subtitle2))
                {
                    case Consult.MessageStatus.Draft:
                        //Locally save to storage
                        PerformCheckAndSave(true);

                        //Update UI
                        CurrentStep = Consultation.CurrentPage;
                        LoadSteps();

                        break;

                    // A consultation still marked Sending is retried with one upload attempt; the
                    // flipper is not rebuilt in this case.
                    case Consult.MessageStatus.Sending:
                        Utility.Notify(this, "Posting Message...Please, wait!");
                        App.Settings.UploadRetries = 1; //Re-try uploading
                        App.UploadConsultationPurchase(Consultation);
                        break;

                    case Consult.MessageStatus.SendingOK:
                    case Consult.MessageStatus.SendingFailed: //Show message and go to the step 0.
                    case Consult.MessageStatus.Replied:
                        PerformCheckAndSave(true);

                        //Update UI
                        Consultation.CurrentPage = (int)ConsultFlipperAdapter.ConsultSteps.Conclusion;
                        // Finished consultations open on the Conclusion page, with CurrentPage
                        // stored so the same page is restored later.
                        CurrentStep = Consultation.CurrentPage;
                        LoadSteps();

                        break;
                }

                //Log
                App.Events.Log(App.ApplicationLogging.EventTypes.ConsultHistoryItemOpened, SelectedItem.Subtitle2);

                //Dismiss and finish
                DialogParent.Dismiss();

            }, (Screen, Data) =>
            {
                //Start from new
                PerformReset();
            });

            //Log
            App.Events.Log(App.ApplicationLogging.EventTypes.ConsultHistoryDialogOpened);
        }
        /// <summary>
        /// Confirms, then removes the consultation's file and starts a blank consultation.
        /// </summary>
        private void Delete()
        {
            // Only a positive answer deletes; dismissing or answering no leaves everything
            // unchanged.
            App.ShowPrompt(this, "Delete?", "Are you sure you want to permanently this consultation and all associated data?", true, "YES", "NO", "", (ParentDialog, Response) =>
            {
                if (Response == App.DialogResponses.Positive)
                {
                    File.Delete(Consultation.Path);
                    PerformReset();
                }
            });
        }
        /// <summary>
        /// Confirmation is asked only for an unsent consultation past its introduction with unsaved
        /// changes; otherwise the reset is immediate and no file is deleted.
        /// </summary>
        private void Reset()
        {
            //If not sent and data exists, prompt for reset action
            if (Consultation.IsSent == false && Consultation.ViewedIntroduction == true && Consultation.ChangesMade == true)
            {
                App.ShowPrompt(this, "Reset?", "Are you sure you want to reset this session? If you reset, all data entered so far would be permanently discarded." + Utility.NEWLINE + "Do you want to continue?", true, "YES", "NO", "", (ParentDialog, Response) =>
                {
                    if (Response == App.DialogResponses.Positive)
                    {
                        // The file is removed before the reset so the discarded draft cannot be
                        // reopened from history.
                        File.Delete(Consultation.Path);
                        PerformReset();
                    }
                });
            }
            else
            {
                PerformReset();
            }
        }
        /// <summary>
        /// Marks the consultation as Sending, saves it, then either uploads it directly or waits
        /// for a purchase before resetting the screen.
        /// </summary>
        private async void PostRequest()
        {
            //Check input
            if (Consultation.Validate() == false) { return; }

            //Change status
            Consultation.Status = Consult.MessageStatus.Sending;
            // Saved with Sending status before any upload, so the history lists it as in progress.
            Consultation.Save();

            //Send action
            if (string.IsNullOrEmpty(Consultation.PostIntent) == false)
            {
                //Internal purchase
                App.Settings.UploadRetries = 1; //Reset upload tries
                // Settings are saved so the retry count persists for the upload.
                App.Settings.Save();
                App.UploadConsultationPurchase(Consultation);

                //Show a notification
                App.ShowTip(this, StepDetailsPanel, "Posting Request...", $"Your request (ID: " + Consultation.FileTitle + ") is currently being uploaded. You will be notified when completed." + "<p>" +
                    $"If successfully sent, you will recieve a response (via email and sms) within the hour. You shall also be duly notified when your response becomes available.");

                //Reset
                PerformReset();
            }
            else
            {
                // Any exception from the purchase is caught and ignored, leaving the
                // consultation's status as Sending.
                try
                {
                    //Wait until the purchase is made, if not, reset the consult status
                    System.Boolean BuyOK = await ((Screen_Home)App.Home).BuyConsult(this, Consultation);

                    // Only a completed purchase starts the reset; a refused one reverts the status
                    // to Draft and saves it.
                    if (BuyOK == true)
                    {
                        //Show a notification
                        App.ShowTip(this, StepDetailsPanel, "Posting Request...", $"Your request (ID: " + Consultation.FileTitle + ") is currently being uploaded. You will be notified when completed." + "<p>" +
                            $"If successfully sent, you will recieve a response (via email and sms) within the hour. You shall also be duly notified when your response becomes available.");

                        //Reset
                        PerformReset();
                    }
                    else
                    {
                        Consultation.Status = Consult.MessageStatus.Draft;
                        Consultation.Save();
                    }

                }
                catch { }
            }
        }

        /// <summary>
        /// Replaces the adapter with one built from Consultation and CurrentStep, then updates the
        /// header and step panel to match.
        /// </summary>
        private void LoadSteps()
        {
            //Suppress some activities while loading
            IsLoading = true;

            //Update and load content
            StepAdapter = new ConsultFlipperAdapter(this, Consultation, (ConsultFlipperAdapter.ConsultSteps)CurrentStep, Consultation.IsSent,
                new ConsultFlipperAdapter.ImageTouched(() => { ImageTapped = true; new Handler().PostDelayed(delegate { ImageTapped = false; }, 500); }),
                new ConsultFlipperAdapter.ConsultStepChanged(ShowStep),
                new ConsultFlipperAdapter.ConsultInputAction(EvaluateUserInputAction));

            // Setting the adapter and selection here is what moves the flipper; IsLoading keeps
            // ShowStep from reacting while it happens.
            StepFlipper.Adapter = StepAdapter;
            // CurrentStep must already be set by the caller, as PerformReset and ShowHistory do
            // before calling this.
            StepFlipper.SetSelection(CurrentStep);

            //Update header if read-only
            if (Consultation.IsSent) { ActionBarTitle.Text = Consultation.FileTitle + " (Read-only)"; }

            //Update the details panel visible (for steps > 0 only)
            UpdateStepDetailsPanel();

            //Reset loading indicator
            IsLoading = false;
        }
        /// <summary>
        /// Records the new step, refreshes the panel, hides the keyboard and, when FlipToStep is
        /// true, moves the flipper to that step.
        /// </summary>
        private void ShowStep(ConsultFlipperAdapter.ConsultSteps Step, bool FlipToStep = true)
        {
            //Prevent actions
            if (App.FlipAnimationInProgress == true || IsLoading == true) { return; }

            //Update consult current page
            if (FlipToStep == true || ManualFlip == true) { Consultation.CurrentPage = (int)Step; }

            //Update to new step
            int PreviousStep = CurrentStep;
            // PreviousStep is captured first so the flip direction and distance can be computed.
            CurrentStep = (int)Step;

            //Update steps visible panel
            UpdateStepDetailsPanel();

            //Hide any summoned keyboard
            HideActiveKeyboard();

            //Move to the new page only if a flip is needed
            if (FlipToStep == true)
            {
                //Start a new session record
                App.FlipAnimationInProgress = true;

                //Perform the flip based on page selection
                if (CurrentStep > PreviousStep && (CurrentStep - PreviousStep) <= 1)
                {
                    // A one-step move forward animates with a single next flip; for example step 2
                    // to 3 gives FlipSteps 1.
                    int FlipSteps = CurrentStep - PreviousStep;
                    for (int k = 1; k <= FlipSteps; k++)
                    {
                        Utility.FlipToNext(this, StepFlipper);
                    }
                }
                else if (CurrentStep < PreviousStep && (PreviousStep - CurrentStep) <= 1)
                {
                    // A one-step move back likewise animates with a single previous flip, for
                    // example step 4 to 3.
                    int FlipSteps = PreviousStep - CurrentStep;
                    for (int k = 1; k <= FlipSteps; k++)
                    {
                        Utility.FlipToPrevious(this, StepFlipper);
                    }
                }
                else
                {
                    //Direct
                    StepFlipper.SetSelection(CurrentStep);
                }

                //Close the session
                App.FlipAnimationInProgress = false;
            }

            // Cleared so that a later non-flipping call does not overwrite CurrentPage.
            ManualFlip = false;
        }
        
        private void EvaluateUserInputAction(ConsultFlipperAdapter.ConsultInputViews Source, ConsultFlipperAdapter.ConsultInputActions Action, string Data)
        {
            // Only button clicks are handled; other input actions reported by the adapter are
            // ignored here.
            if (Action == ConsultFlipperAdapter.ConsultInputActions.ButtonClicked)
            {
                switch (Source)
                {
                   
                    case ConsultFlipperAdapter.ConsultInputViews.GetStartedButton:
                        //Flip to first step
                        ShowStep(ConsultFlipperAdapter.ConsultSteps.ProblemDescription);
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.ProblemDescriptionFooterContinue:
                        //Flip to second step
                        ShowStep(ConsultFlipperAdapter.ConsultSteps.BirdInformation);
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.BirdInformationFooterContinue:
                        //Flip to third step
                        ShowStep(ConsultFlipperAdapter.ConsultSteps.ClassicalSigns);
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.BehaviourFooterContinue:
                        //Flip to fourth step
                        ShowStep(ConsultFlipperAdapter.ConsultSteps.SpecificSigns);
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.MiscFooterContinue:
                        //Flip to fith step
                        ShowStep(ConsultFlipperAdapter.ConsultSteps.Photos);
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.AddPhotoFromGallery:
                        //Request a photo from gallery
                        Utility.StartChooseFile(this, Utility.ChooseFileReasons.SelectImage, delegate (object sender, Android.Net.Uri Url)
                        {
                            //Add to post
                            StepAdapter.AddPhoto(Url);
                        }, "", "", "Select Photo", "");
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.AddPhotoFromCamera:
                        //Request a camera access perm
                        System.EventHandler CameraAccessOK = delegate
                        {
                            //Request a photo from camera
                            Utility.StartChooseFile(this, Utility.ChooseFileReasons.CaptureImage, delegate (object sender, Android.Net.Uri Url)
                            {
                                //Add to post
                                StepAdapter.AddPhoto(Url.Path);

                            }, "", "", "", Data);
                        };

                        // True means no runtime request was needed, so the capture starts at once;
                        // false means it starts from OnRequestPermissionsResult.
                        if (RuntimeCameraPermissionRequest(CameraAccessOK) == true) { CameraAccessOK.Invoke(null, null); }
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.DeletePhoto:
                        //Remove a photo
                        StepAdapter.RemoveCurrentPhoto();
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.ThumbnailContinue: //Only available on phones
                        //Go to the last step from the Photos screen
                        ShowStep(ConsultFlipperAdapter.ConsultSteps.Conclusion);
                        break;

                    case ConsultFlipperAdapter.ConsultInputViews.PostHelpRequestButton:
                        //Check reply status
                        if (Consultation.Status == Consult.MessageStatus.Replied) { App.ShowConsultationReply(this, Consultation); return; }

                        //Post
                        PostRequest();
                        break;
                }
            }
        }
        
        /// <summary>
        /// Sets the step counter text and shows the side panel with a title and subtitle for the
        /// form steps, hiding it on the introduction and conclusion.
        /// </summary>
        private void UpdateStepDetailsPanel()
        {
            //Hide some views
            StepDetailsHintButton.Visibility = ViewStates.Gone;

            //Update current steps
            StepDetailsSteps.Text = "(" + CurrentStep.ToString() + " of 5)";

            //Right panel
            if (CurrentStep == (int)ConsultFlipperAdapter.ConsultSteps.Introduction || CurrentStep == (int)ConsultFlipperAdapter.ConsultSteps.Conclusion) { StepDetailsPanel.Visibility = ViewStates.Gone; return; }
            // Each step sets its title, subtitle and visibility and returns, so only one branch
            // applies; a step not listed leaves the panel unchanged.
            if (CurrentStep == (int)ConsultFlipperAdapter.ConsultSteps.ProblemDescription) { StepDetailsTitle.Text = "Problem Description"; StepDetailsSubtitle.Text = "Tell us about the problem."; StepDetailsPanel.Visibility = ViewStates.Visible; return; }
            if (CurrentStep == (int)ConsultFlipperAdapter.ConsultSteps.BirdInformation) { StepDetailsTitle.Text = "Bird Information"; StepDetailsSubtitle.Text = "Provide information about your bird(s)."; StepDetailsPanel.Visibility = ViewStates.Visible; return; }
            if (CurrentStep == (int)ConsultFlipperAdapter.ConsultSteps.ClassicalSigns) { StepDetailsTitle.Text = "Appearance and Behaviour"; StepDetailsSubtitle.Text = "Give details about overall look of bird(s)."; StepDetailsPanel.Visibility = ViewStates.Visible; return; }
            if (CurrentStep == (int)ConsultFlipperAdapter.ConsultSteps.SpecificSigns) { StepDetailsTitle.Text = "Other Observations"; StepDetailsSubtitle.Text = "Answer specific questions about bird(s)."; StepDetailsPanel.Visibility = ViewStates.Visible; return; }
            if (CurrentStep == (int)ConsultFlipperAdapter.ConsultSteps.Photos) { StepDetailsTitle.Text = "Photos"; StepDetailsSubtitle.Text = "Add photos highlighting the problem."; StepDetailsPanel.Visibility = ViewStates.Visible; return; }
        }

        /// <summary>
        /// Writes the consultation only when it has unsaved changes and the introduction has been
        /// passed, then tracks it as the draft to resume.
        /// </summary>
        private void PerformCheckAndSave(bool Notify = true)
        {
            //Only save if successfull crossing page 1
            if (Consultation.ChangesMade == true && Consultation.ViewedIntroduction == true)
            {
                //Save first
                Consultation.Save();
                // Cleared after saving so repeated calls, as in ShowHistory, do not save or notify
                // again without new changes.
                Consultation.ChangesMade = false;

                //Track the active draft
                App.Settings.CurrentConsultationFile = Consultation.Path;
                // Persisting the path lets OnResume find this draft and offer to continue it.
                App.Settings.Save();

                //Notify
                if (Notify == true)
                {
                    // Notify defaults to true, so every shown caller gets the toast when a save
                    // happens.
                    Utility.Notify(this, "Changes Saved!", true);
                }
            }
        }
        private void PerformReset()
        {
            // Starts a blank consultation at the introduction; the previous file, if any, is left
            // as it is.
            Consultation = new Consult();
            CurrentStep = (int)ConsultFlipperAdapter.ConsultSteps.Introduction;
            LoadSteps();
        }
        private void HideActiveKeyboard()
        {
            // Delayed by 200 ms so it runs after the flip or selection has started, acting on the
            // adapter current at that time.
            new Handler().PostDelayed(delegate { StepAdapter.HideKeyboard(); }, 200);
        }
        #endregion

        #region Touch and Gesture Events
        /// <summary>
        /// Steps back one page, or moves to the previous photo when a photo was touched within the
        /// last 500 ms.
        /// </summary>
        private void MinorSwipeGestureLeft() 
        {
            //Handle a tap - previous image
            if (ImageTapped == true)
            {
                //Reset
                ImageTapped = false;

                //Flip to previous image
                StepAdapter.FlipToPreviousImage();
                // The return keeps a photo swipe from also changing the step.
                return;
            }

            //Step to previous step
            if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT && StepAdapter.CanFlipToPreviousStep() == true)
            {
                // Marks the flip as user-made so ShowStep still records the new page in
                // CurrentPage.
                ManualFlip = true;

                //Hide any summoned keyboard
                HideActiveKeyboard();

                //Flip animation
                Utility.FlipToPrevious(this, StepFlipper);

                //Log
                App.Events.Log(App.ApplicationLogging.EventTypes.ConsultStepSwiped, (CurrentStep - 1).ToString());
            }
        }
        /// <summary>
        /// A full left swipe behaves the same as a minor one.
        /// </summary>
        private void SwipeGestureLeft() 
        {
            MinorSwipeGestureLeft();
        }

        /// <summary>
        /// Mirror of MinorSwipeGestureLeft: steps forward one page, or moves to the next photo
        /// after a recent photo touch.
        /// </summary>
        private void SwipeGestureRight()
        { 
            //Handle a tap - next image
            if (ImageTapped == true)
            {
                //Reset
                ImageTapped = false;

                //Flip to next image
                StepAdapter.FlipToNextImage();
                return;
            }

            //Step to next step
            if (LastTouchPoint.Y >= FLIPPER_TOUCH_LIMIT && StepAdapter.CanFlipToNextStep() == true)
            {
                // Swipes from above FLIPPER_TOUCH_LIMIT or past the adapter's allowed range do
                // nothing.
                ManualFlip = true;

                //Hide any summoned keyboard
                HideActiveKeyboard();

                //Flip animation
                Utility.FlipToNext(this, StepFlipper);

                //Log
                App.Events.Log(App.ApplicationLogging.EventTypes.ConsultStepSwiped, (CurrentStep + 1).ToString());
            }
        }
        /// <summary>
        /// Single taps are detected but take no action.
        /// </summary>
        private void SingleTap() { }
        /// <summary>
        /// A double tap opens the photo full screen only when it lands on a photo, since the
        /// adapter's touch callback raises ImageTapped.
        /// </summary>
        private void DoubleTap()
        {
            //Only on image step
            if (ImageTapped == true) { StepAdapter.ShowFullscreenImage(); }
        }
        #endregion
    }
}
