/*
 * Shows the app's settings as spinners, checkboxes and text fields and writes each change straight
 * into App.Settings as the control fires. On creation it records a pipe-joined snapshot of the
 * settings, the identity string and the memory flag, or restores them from the saved bundle. The
 * back handler compares these snapshots with the current settings to decide what to do. It may
 * reload the image library, refill blank registration fields, schedule a log upload, or save the
 * settings and refresh the home screen. The RefreshUI closure built in OnCreate pushes the current
 * settings back into every control, and is reused after a text size change and after a reset.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace BelroDex
{
    [Activity(Label = "Settings", Theme = "@style/DefaultAppTheme")]
    public class Screen_Settings : Activity, PopupMenu.IOnMenuItemClickListener
    {
        /// <summary>
        /// Assigned near the end of OnCreate. Handlers call it with ?.Invoke, so an event raised
        /// before that assignment does nothing.
        /// </summary>
        private EventHandler RefreshUI;
        /// <summary>
        /// Snapshot from GetState taken before the user edits anything; OnBackPressed compares it
        /// with a fresh GetState to decide whether to save and refresh the home screen.
        /// </summary>
        private string InitialState = "";
        /// <summary>
        /// Identity string at entry, used both to detect a changed identity on exit and as the
        /// source ValidateUserInformation refills blank registration fields from.
        /// </summary>
        private string InitialIdentity = "";
        private bool InitialMemoryUse = false;
        /// <summary>
        /// Kept current by the scroll listener, saved in the bundle and reapplied by RefreshUI.
        /// </summary>
        private int ScrollPosition = 0;


        #region Overridden and Implemented Methods
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();
            Utility.CurrentActivity = this;

            // After recreation the snapshots come from the bundle, so they still describe the
            // settings as they were when the screen first opened, not the already edited ones; the
            // fallbacks only apply if a key is missing.
            if (bundle != null)
            {
                ScrollPosition = bundle.GetInt("ScrollPosition", 0);

                InitialState = bundle.GetString("InitialState", GetState());
                InitialIdentity = bundle.GetString("InitialIdentity", App.Settings.Identity());
                InitialMemoryUse = bundle.GetBoolean("InitialMemoryUse", App.Settings.UseMinimalMemory);
            }
            else
            {
                ScrollPosition = 0;

                InitialState = GetState();
                InitialIdentity = App.Settings.Identity();
                InitialMemoryUse = App.Settings.UseMinimalMemory;
            }

            SetContentView(Resource.Layout.Screen_Settings);

            var Scroller = FindViewById<ScrollView>(Resource.Id.scroller);
            var TextSize = FindViewById<Spinner>(Resource.Id.spinner_Settings_TextSize);
            var ShowTips = FindViewById<CheckBox>(Resource.Id.checkbox_Settings_ShowTips);
            var DiseaseSorting = FindViewById<Spinner>(Resource.Id.spinner_Settings_Sorting);
            var ClearResults = FindViewById<TextView>(Resource.Id.buttonClearResults);
            var ShowImages = FindViewById<CheckBox>(Resource.Id.checkbox_Settings_ShowImages);
            var ShowCaptions = FindViewById<CheckBox>(Resource.Id.checkbox_Settings_ShowCaptions);
            var ImageSize = FindViewById<Spinner>(Resource.Id.spinner_Settings_ImageSize);
            var AnimateImages = FindViewById<CheckBox>(Resource.Id.checkbox_Settings_AnimateImages);
            var AnimationDelay = FindViewById<Spinner>(Resource.Id.spinner_Settings_AnimationDelay);
            var UseWeights = FindViewById<CheckBox>(Resource.Id.checkbox_Settings_UseWeights);
            var UseStrictScoring = FindViewById<CheckBox>(Resource.Id.checkbox_Settings_UseStrictScoring);
            var MemoryUsage = FindViewById<Spinner>(Resource.Id.spinner_Settings_MemoryUsage);
            var ConnectBehaviour = FindViewById<Spinner>(Resource.Id.spinner_Settings_ConnectionBehaviour);
            var AppIDHint = FindViewById<ImageView>(Resource.Id.imageview_Settings_AppIDHint);
            var AppID = FindViewById<EditText>(Resource.Id.textview_Settings_AppID);
            var Name = FindViewById<EditText>(Resource.Id.textview_Settings_Name);
            var Email = FindViewById<EditText>(Resource.Id.textview_Settings_Email);
            var Phone = FindViewById<EditText>(Resource.Id.textview_Settings_Phone);
            var Location = FindViewById<EditText>(Resource.Id.textview_Settings_Location);


            // On large screens the title bar, logo and options icon are resized from App
            // constants.
            if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                FindViewById<LinearLayout>(Resource.Id.Settings_LayoutTitle).LayoutParameters.Height = App.ACTIONBAR_OTHER;

            var LogoImage = FindViewById<ImageView>(Resource.Id.Settings_LoadingLogo);
            if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                LogoImage.LayoutParameters.Width = (int)(App.LOGO_WIDTH * 0.8);
            LogoImage.Click += (c, e) => { OnBackPressed(); };


            var OptionsButton = FindViewById<ImageView>(Resource.Id.buttonHomeOptions);
            if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                OptionsButton.LayoutParameters.Width = App.ICON_WIDTH;
            OptionsButton.Click += (c, e) => { ShowPopupMenu(OptionsButton, Resource.Menu.menu_settings); };


            //--Configure ScrollView
            Scroller.ViewTreeObserver.AddOnScrollChangedListener(new ScrollChangeListener(Scroller, (sender, e) =>
            {
                ScrollPosition = e.Y;
            }));


            //--Configure Text Size Spinner
            ConfigureSpinner(TextSize, new List<string> { "Smallest", "Smaller", "(Default)", "Small", "Medium", "Large" }, (sender, e) =>
            {
                // Spinner positions 0 to 5 map to TextSize -2 to 3, so "(Default)" at position 2
                // stores 0 and "Large" at position 5 stores 3. Comparing against the previous
                // value means a selection that matches the stored size, such as the one RefreshUI
                // sets, does not start another refresh.
                int PreviousTextSize = App.Settings.TextSize;

                App.Settings.TextSize = e.Position - 2;
                if (PreviousTextSize != App.Settings.TextSize)
                    RefreshUI?.Invoke(null, null);
            }, App.Settings.TextSize + 2);


            //--Configure Show Tips Checker
            ConfigureChecker(ShowTips, (sender, e) =>
            {
                App.Settings.ShowTips = e.IsChecked;
            }, App.Settings.ShowTips);


            //--Configure Clear History
            ConfigureButtonClick(ClearResults, (c, e) =>
            {
                // The history is only cleared and saved when it holds entries, but the notice is
                // shown either way.
                if (App.SearchHistory.Count > 0)
                {
                    App.SearchHistory.Clear();
                    App.SaveSearchHistory();
                }

                Utility.Notify(this, "Search History Cleared!", true);
            }, true);


            //--Configure Disease Sorting Spinner
            ConfigureSpinner(DiseaseSorting, new List<string> { "Alphabetical", "Categorical" }, (sender, e) =>
            {
                // Sorting values are offset by one from spinner positions: position 0 stores value
                // 1 and position 1 stores value 2, and the initial selection subtracts 1 to
                // reverse this.
                App.Settings.DiseaseSorting = (Diseases<Disease>.Sorting)(e.Position + 1);
            }, (int)App.Settings.DiseaseSorting - 1);


            //--Configure Show Images Checker
            ConfigureChecker(ShowImages, (sender, e) =>
            {
                // While images are disabled the change is ignored; RefreshUI also forces this box
                // unchecked and disabled in that case.
                if (!App.Settings.ImagesDisabled) App.Settings.ShowImages = e.IsChecked;
            }, App.Settings.ShowImages);


            //--Configure Show Image Caption Checker
            ConfigureChecker(ShowCaptions, (sender, e) =>
            {
                App.Settings.ShowImageCaption = e.IsChecked;
            }, App.Settings.ShowImageCaption);


            //--Configure Image Size Spinner
            ConfigureSpinner(ImageSize, new List<string> { "Small", "Normal", "Large" }, (sender, e) =>
            {
                // Spinner position is stored directly, so Small, Normal and Large are 0, 1 and 2.
                App.Settings.ImageSize = e.Position;
            }, App.Settings.ImageSize);


            //--Configure Animate Images Checker
            ConfigureChecker(AnimateImages, (sender, e) =>
            {
                App.Settings.AnimatePhotos = e.IsChecked;
            }, App.Settings.AnimatePhotos);


            //--Configure Animation Delay Spinner
            ConfigureSpinner(AnimationDelay, new List<string> { "3 seconds", "6 seconds", "10 seconds", "15 seconds", "30 seconds", "1 minute" }, (sender, e) =>
            {
                // Position picks a seconds string from the parallel list, e.g. position 5 gives
                // "60" stored as 60. The initial selection turns the stored number back into a
                // string and finds it in the same list, so both lists must stay in step with the
                // labels.
                App.Settings.AnimationDelaySecs = int.Parse(Utility.Choose(e.Position, new List<string> { "3", "6", "10", "15", "30", "60" }, "6"));
            }, Utility.IndexOf(App.Settings.AnimationDelaySecs.ToString(), new List<string> { "3", "6", "10", "15", "30", "60" }, 1, false));


            //--Configure Use Weights Checker
            ConfigureChecker(UseWeights, (sender, e) =>
            {
                App.Settings.DiagnoseWithSymptomWeights = e.IsChecked;
            }, App.Settings.DiagnoseWithSymptomWeights);


            //--Configure Use Strict Scoring Checker
            ConfigureChecker(UseStrictScoring, (sender, e) =>
            {
                App.Settings.DiagnoseWithStrictScoring = e.IsChecked;
            }, App.Settings.DiagnoseWithStrictScoring);


            //--Configure Memory Usage Spinner
            ConfigureSpinner(MemoryUsage, new List<string> { "Minimal", "Normal" }, (sender, e) =>
            {
                // "Minimal" at position 0 sets UseMinimalMemory true and any other position sets
                // it false; the initial selection reverses this.
                App.Settings.UseMinimalMemory = e.Position != 0 ? false : true;
            }, App.Settings.UseMinimalMemory ? 0 : 1);


            //--Configure Connect Behaviour Spinner
            ConfigureSpinner(ConnectBehaviour, new List<string> { "Indefinite Retries", "Limit Attempts" }, (sender, e) =>
            {
                // "Indefinite Retries" stores -1 and "Limit Attempts" stores 1; any stored value
                // other than -1 is shown as "Limit Attempts".
                App.Settings.UploadRetries = e.Position == 0 ? -1 : 1;
            }, App.Settings.UploadRetries == -1 ? 0 : 1);


            //--Configure App ID Hint Image
            AppIDHint.Click += (c, e) =>
            {
                // The tip is drawn over the activity's root view.
                App.ShowTip(this, (ViewGroup)AppIDHint.RootView,
                    "App ID", "Your App ID is a unique code used to identify the installation of the app on this device.", Resource.Drawable.symbol_tip);
            };


            //--Configure Registration Information
            Name.AfterTextChanged += (c, e) => { App.Settings.RegisterName = Name.Text; };
            // Like Name above, each registration field copies its text into App.Settings after
            // every edit, so a field can be left empty; ValidateUserInformation refills empty ones
            // on exit.
            Email.AfterTextChanged += (c, e) => { App.Settings.RegisterEmail = Email.Text; };
            Phone.AfterTextChanged += (c, e) => { App.Settings.RegisterPhone = Phone.Text; };
            Location.AfterTextChanged += (c, e) => { App.Settings.RegisterLocation = Location.Text; };


            //--Configure Refresh UI
            RefreshUI = (s, e) =>
            {
                // Reapplies text appearance to the whole layout, then each spinner adapter is
                // notified so its item views redraw with the new appearance.
                App.UpdateTextAppearance(FindViewById<RelativeLayout>(Resource.Id.mainLayout));


                (TextSize.Adapter as CustomArrayAdapter).NotifyDataSetChanged();
                (DiseaseSorting.Adapter as CustomArrayAdapter).NotifyDataSetChanged();
                (ImageSize.Adapter as CustomArrayAdapter).NotifyDataSetChanged();
                (AnimationDelay.Adapter as CustomArrayAdapter).NotifyDataSetChanged();
                (MemoryUsage.Adapter as CustomArrayAdapter).NotifyDataSetChanged();
                (ConnectBehaviour.Adapter as CustomArrayAdapter).NotifyDataSetChanged();


                // Each control is set back from App.Settings. Setting Checked or a selection can
                // raise the handlers above, which write the same value back.
                TextSize.SetSelection(App.Settings.TextSize + 2);

                ShowTips.Checked = App.Settings.ShowTips;
                DiseaseSorting.SetSelection((int)App.Settings.DiseaseSorting - 1);
                // When images are disabled the box shows unchecked and cannot be changed, whatever
                // ShowImages holds.
                ShowImages.Checked = App.Settings.ImagesDisabled ? false : App.Settings.ShowImages;
                ShowImages.Enabled = !App.Settings.ImagesDisabled;
                ShowCaptions.Checked = App.Settings.ShowImageCaption;
                ImageSize.SetSelection(App.Settings.ImageSize);
                AnimateImages.Checked = App.Settings.AnimatePhotos;
                AnimationDelay.SetSelection(Utility.IndexOf(App.Settings.AnimationDelaySecs.ToString(), new List<string> { "3", "6", "10", "15", "30", "60" }, 1, false));
                UseWeights.Checked = App.Settings.DiagnoseWithSymptomWeights;
                UseStrictScoring.Checked = App.Settings.DiagnoseWithStrictScoring;
                MemoryUsage.SetSelection(App.Settings.UseMinimalMemory ? 0 : 1);
                ConnectBehaviour.SetSelection(App.Settings.UploadRetries == -1 ? 0 : 1);


                // AppID is only displayed; no handler writes its text back to the settings.
                AppID.Text = App.Settings.AppID;
                Name.Text = App.Settings.RegisterName;
                Email.Text = App.Settings.RegisterEmail;
                Phone.Text = App.Settings.RegisterPhone;
                Location.Text = App.Settings.RegisterLocation;

                // Restores the scroll offset, which matters after recreation when ScrollPosition
                // came from the bundle.
                Scroller.ScrollTo(0, ScrollPosition);
            };
            // First run fills every control from the current settings.
            RefreshUI(null, null);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Reclaims CurrentActivity when returning from another screen.
            Utility.CurrentActivity = this;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Settings are saved whenever instance state is saved, so edits persist even if the
            // activity is then destroyed.
            App.Settings.Save();

            outState.PutInt("ScrollPosition", ScrollPosition);

            outState.PutString("InitialState", InitialState);
            outState.PutString("InitialIdentity", InitialIdentity);
            outState.PutBoolean("InitialMemoryUse", InitialMemoryUse);

            base.OnSaveInstanceState(outState);
        }

        public override void OnBackPressed()
        {
            // A changed memory mode reloads the image library.
            if (App.Settings.UseMinimalMemory != InitialMemoryUse)
                App.LoadImageLibrary();


            // Refilling blanks runs before the identity comparison, so a field emptied and left
            // blank counts as unchanged.
            ValidateUserInformation();


            // The upload is posted to run 2000 ms later on a Handler created here.
            if (InitialIdentity != App.Settings.Identity())
                new Handler().PostDelayed(() => { App.UploadLogs(); }, 2000);


            // Any difference in the joined state string, including identity, triggers a save, a
            // new random text style key and a refresh of the home screen.
            bool Restart = InitialState != GetState();
            if (Restart) App.Settings.Save();


            if (Restart)
            {
                App.GlobalTextStyleId = Utility.CreateRandomKey(5);
                ((Screen_Home)App.Home).Refresh();
            }

            // Cleared only if no other activity has claimed CurrentActivity since.
            if (Utility.CurrentActivity == this) Utility.CurrentActivity = null;
            Finish();
            base.OnBackPressed();
        }

        public void ShowPopupMenu(View Owner, int MenuResourceID, object Tag = null)
        {
            PopupMenu OptionsMenu = new PopupMenu(this, Owner);
            OptionsMenu.SetOnMenuItemClickListener(this);
            OptionsMenu.MenuInflater.Inflate(MenuResourceID, OptionsMenu.Menu);
            OptionsMenu.Show();
        }

        /// <summary>
        /// The reset item asks for confirmation first. On "YES" it resets, saves and refreshes the
        /// controls, and any other item is passed to the base options handler.
        /// </summary>
        bool PopupMenu.IOnMenuItemClickListener.OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menuResetSettings:
                    App.ShowPrompt(this, "Reset?", "Are you sure you want to reset all settings to their default values?",
                        false, "YES", "NO", "", (Prompt, Response) =>
                        {
                            Prompt.Dismiss();
                            if (Response == App.DialogResponses.Positive)
                            {
                                App.Settings.Reset(false);
                                App.Settings.Save();
                                RefreshUI?.Invoke(null, null);
                                Utility.Notify(this, "Settings Reset to Defaults!", false);
                            }
                        });
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        #endregion


        #region Methods
        private string GetState()
        {
            // Joins thirteen values with "|", ending with the identity string. Any setting left
            // out here would not trigger a save and home refresh on exit.
            return App.Settings.ShowTips + "|" + App.Settings.DiseaseSorting + "|" + App.Settings.ShowImages + "|" + App.Settings.ShowImageCaption + "|" +
                App.Settings.ImageSize + "|" + App.Settings.TextSize + "|" + App.Settings.AnimatePhotos + "|" + App.Settings.AnimationDelaySecs + "|" +
                App.Settings.DiagnoseWithStrictScoring + "|" + App.Settings.DiagnoseWithSymptomWeights + "|" + App.Settings.UseMinimalMemory + "|" +
                App.Settings.UploadRetries + "|" + App.Settings.Identity();
        }

        private void ValidateUserInformation()
        {
            // Splits the starting identity on "!" and reads pieces 0 to 3 as name, location, email
            // and phone, so a field cleared by the user gets its starting value back.
            var List = Utility.ListFromString(InitialIdentity, "!");

            if (string.IsNullOrEmpty(App.Settings.RegisterName)) App.Settings.RegisterName = List[0];
            if (string.IsNullOrEmpty(App.Settings.RegisterLocation)) App.Settings.RegisterLocation = List[1];
            if (string.IsNullOrEmpty(App.Settings.RegisterEmail)) App.Settings.RegisterEmail = List[2];
            if (string.IsNullOrEmpty(App.Settings.RegisterPhone)) App.Settings.RegisterPhone = List[3];
        }
        #endregion


        #region Configure UI Elements
        private void ConfigureButtonClick(View Button, EventHandler OnButtonClick, bool IsEnabled)
        {
            // A disabled button still has its click handler attached.
            Button.Enabled = IsEnabled;
            Button.Click += OnButtonClick;
        }

        private void ConfigureChecker(CheckBox CheckerView, EventHandler<CompoundButton.CheckedChangeEventArgs> OnCheckedChange, bool IsChecked)
        {
            // Checked is set before the handler is attached, so the initial value does not run the
            // handler.
            CheckerView.Checked = IsChecked;
            CheckerView.CheckedChange += OnCheckedChange;
        }

        private void ConfigureSpinner(Spinner SpinnerView, List<string> List, EventHandler<AdapterView.ItemSelectedEventArgs> OnItemSelected, int Selection = -1)
        {
            // Every spinner gets the same layouts and text appearances; RefreshUI relies on this
            // adapter type when it casts each spinner's adapter.
            SpinnerView.Adapter = new CustomArrayAdapter(this, List, Resource.Layout.control_spinner_layout, Resource.Layout.control_spinner_item, Android.Resource.Id.Title, 
                Android.Resource.Id.Title, App.TextAppearances.SmallGrey, App.TextAppearances.MediumBlack);
            // A selection of -1 leaves the spinner at its default position. Otherwise the
            // selection is set before ItemSelected is attached.
            if (Selection != -1) SpinnerView.SetSelection(Selection);
            SpinnerView.ItemSelected += OnItemSelected;
        }
        #endregion
    }
}
