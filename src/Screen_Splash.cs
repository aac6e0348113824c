/*
 * Launcher splash screen that requests runtime permissions, then loads the app state on a
 * background task while a countdown timer runs. Screen_Home opens only after both have finished.
 * The SplashCompleted and LoadingCompleted flags are only touched on the UI thread, and whichever
 * side finishes second starts the app. Loading reads a list-file data store, may halt the app with
 * an expiry prompt, and reconciles unlock, trial and registration records between that store and
 * App.Settings. If anything changed it writes the store back to three sources, then loads the
 * database, notifications, search history and the background service.
 */
using System;
using System.Collections.Generic;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace BelroDex
{
    [Activity(Label = "Poultry Disease Center", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppSplashTheme")]
    public class Screen_Splash : Activity
    {
        EventTimer SplashTimer = new EventTimer(3, 1, false);
        /// <summary>
        /// Matches the permission result in OnRequestPermissionsResult to the request made in
        /// RuntimePermissionRequest.
        /// </summary>
        private const int REQUEST_CODE = 191;

        /// <summary>
        /// Set when the timer ends before loading does, so the loading task starts the app itself.
        /// </summary>
        private bool SplashCompleted;
        /// <summary>
        /// Set when loading ends before the timer does, so the timer handler starts the app.
        /// </summary>
        private bool LoadingCompleted;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Utility.CurrentActivity = this;
            App.Splash = this;
            SetContentView(Resource.Layout.Screen_Splash);

            #region Define Splash Timer

			SplashTimer = new EventTimer(3, 1, false);
			// The timer handler runs on the UI thread, so it reads and writes the flags on the
			// same thread as the final step of the loading task.
			SplashTimer.CountDownCompleted += () => RunOnUiThread(() =>
			{
				if (LoadingCompleted) { StartApplication(); }
				else { SplashCompleted = true; }
			});

            #endregion

            #region Request Permissions

            // Waits 500 ms before checking permissions. When a request is made, loading instead
            // starts from OnRequestPermissionsResult.
            new Handler().PostDelayed(() => 
            {
                bool PermissionsAlreadyGranted = RuntimePermissionRequest();
                if (PermissionsAlreadyGranted) { BeginLoadingApplication(); }
            }, 500);
			
            #endregion
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			if (requestCode == REQUEST_CODE)
			{
				bool PermissionIsGranted = true;
				// A single denial blocks loading. An empty grantResults array leaves
				// PermissionIsGranted true.
				foreach (Permission GrantResult in grantResults) { if (GrantResult == Permission.Denied) { PermissionIsGranted = false; break; } }

				if (PermissionIsGranted) { BeginLoadingApplication(); }
				else
				{
					// Dismissing the prompt closes this activity and all activities below it in
					// the task.
					App.ShowPrompt(this, "Cannot Continue...", "Please, make sure that you have granted all requested permissions to be able to use this app." + Utility.PARAGRAPH + "(See App Permissions in your device settings for details.)", false, "OK", "", "", (Dialog, Response) =>
					{
						FinishAffinity();
					});
				}
			}
		}

		private bool RuntimePermissionRequest()
		{
			try
			{
                // Below API 23 permissions are granted at install time, so this returns true and
                // loading starts at once.
                if ((int)Build.VERSION.SdkInt >= 23)
				{
					string[] permissions = new string[]{ Manifest.Permission.Internet,
					                       				 Manifest.Permission.ReadPhoneState,
														 Manifest.Permission.AccessNetworkState,
					                       				 Manifest.Permission.ReadExternalStorage,
					                       				 Manifest.Permission.WriteExternalStorage };

					RequestPermissions(permissions, REQUEST_CODE);
                    // Returns false even when every permission is already held, because loading
                    // must wait for the callback. Any exception also returns false, and then
                    // nothing starts loading.
                    return false;
				}
                else { return true; }
			}
			catch { return false; }
        }

        private void BeginLoadingApplication()
        {
            // The timer starts before the loading task, so the minimum splash time and the loading
            // overlap.
            SplashTimer.Start();

            ContinueApplicationLoading();
        }

        private void ContinueApplicationLoading()
        {
            new System.Threading.Tasks.Task(() =>
            {
                //Initialize Application
                App.GetSource(true);
                App.Events = new App.ApplicationLogging();
                App.Settings = new App.ApplicationSettings();
                App.EvaluateUISizes();

                bool SettingsChanged = false;
                // Entries of the store are split on "±" and fields within an entry on "‡". The
                // code uses entry 1 for unlock, 2 for trial, 3 for status flags, 4 for
                // registration and 5 for a timestamp.
                List<string> DataStore = Utility.OpenListFile(App.GetSource(false), "±", true);
                // Entry 3 marks the app as expired when field 0 is 1 and field 3 equals
                // App.AppVersion or "ALL". If field 3 names another version, this block is skipped
                // and field 0 is reset further down.
                if (Int32.Parse(Utility.ReadState(DataStore[3], 0, "‡")) == 1 && (Utility.ReadState(DataStore[3], 3, "‡") == App.AppVersion || Utility.ReadState(DataStore[3], 3, "‡") == "ALL"))
                {
                    //Load Expired Notice
                    string SplashMessage = Utility.ReadState(DataStore[3], 1, "‡");
                    if (!String.IsNullOrEmpty(SplashMessage))
                    {
                        // Field 1 holds compressed text that is unzipped and parsed into a title
                        // and message. If both are empty, the generic expiry prompt is shown
                        // instead.
                        App.ApplicationNotification Notification = new App.ApplicationNotification(Utility.UnZipText(SplashMessage));
                        if (!String.IsNullOrEmpty(Notification.Title) || !String.IsNullOrEmpty(Notification.Message))
                        {
                            App.ShowPrompt(this, Notification.Title, Notification.Message, false, "OK", "", "", (Dialog, Response) =>
                            {
                                FinishAffinity();
                            });
                        }
                        else
                        {
                            App.ShowPrompt(this, "App Expired!", "This version of the app has expired and is no longer supported." +
                                Utility.PARAGRAPH + "Please, visit the Google Play Store to download or update to the latest version of the app." +
                                Utility.PARAGRAPH + "For more inquiries, contact us by email at:" + Utility.NEWLINE + "support@helpdesk.example" +
                                Utility.PARAGRAPH + "You may call our support lines:" + Utility.NEWLINE + "+234 800 000 0001" + Utility.NEWLINE + "+234 800 000 0002.", false, "OK", "", "", (Dialog, Response) =>
                                {
                                    FinishAffinity();
                                });
                        }
                    }
                    else
                    {
                        App.ShowPrompt(this, "App Expired!", "This version of the app has expired and is no longer supported." +
                                    Utility.PARAGRAPH + "Please, visit the Google Play Store to download or update to the latest version of the app." +
                                    Utility.PARAGRAPH + "For more inquiries, contact us by email at:" + Utility.NEWLINE + "support@helpdesk.example" +
                                    Utility.PARAGRAPH + "You may call our support lines:" + Utility.NEWLINE + "+234 800 000 0001" + Utility.NEWLINE + "+234 800 000 0002.", false, "OK", "", "", (Dialog, Response) =>
                                    {
                                        FinishAffinity();
                                    });
                    }

                    // Returning here skips the rest of loading, so Screen_Home is never started.
                    // The prompt's FinishAffinity is the only way out.
                    LoadingCompleted = false;
                    return;
                }

                try
                {
                    //Check Unlock Status...
                    App.Settings.ImagesDisabled = Boolean.Parse(Utility.ReadState(DataStore[3], 2, "‡"));

                    List<string> UnlockCheckStates = new List<string> { "0", "0", "", "" };
                    string UnlockedDefaultValue = Utility.ListToString(UnlockCheckStates, "‡");

                    List<string> UnlockStates = Utility.ListFromString(DataStore[1], "‡");
                    // If settings say unlocked while the store still holds the all-default record
                    // "0‡0‡‡", the settings are copied into the store. Otherwise the store wins
                    // and overwrites the unlock settings.
                    if (App.Settings.UnlockedStatus && DataStore[1] == UnlockedDefaultValue)
                    {
                        DataStore[1] = Utility.WriteState(4, DataStore[1], 0, App.Settings.UnlockedStatus ? "1" : "0", "‡");
                        DataStore[1] = Utility.WriteState(4, DataStore[1], 1, App.Settings.UnlockMethod.ToString(), "‡");
                        DataStore[1] = Utility.WriteState(4, DataStore[1], 2, App.Settings.UnlockParcel, "‡");
                        DataStore[1] = Utility.WriteState(4, DataStore[1], 3, App.Settings.UnlockDate, "‡");
                        SettingsChanged = true;
                    }
                    else
                    {
                        App.Settings.UnlockedStatus = Int32.Parse(UnlockStates[0]) == 1 ? true : false;
                        App.Settings.UnlockMethod = Int32.Parse(UnlockStates[1]);
                        App.Settings.UnlockParcel = UnlockStates[2];
                        App.Settings.UnlockDate = UnlockStates[3];
                    }

                    //Check Trial Status...
                    List<string> TrialCheckStates = new List<string> { "0", "", "", "0", "0", "0", "" };
                    string TrialDefaultValue = Utility.ListToString(TrialCheckStates, "‡");

                    List<string> TrialStates = Utility.ListFromString(DataStore[2], "‡");
                    // Same rule as unlock: a nonzero trial status in settings fills a store entry
                    // that still holds the seven defaults. Otherwise the stored values are parsed
                    // into settings.
                    if (App.Settings.TrialStatus != 0 && DataStore[2] == TrialDefaultValue)
                    {
                        DataStore[2] = Utility.WriteState(7, DataStore[2], 0, App.Settings.TrialStatus.ToString(), "‡");
                        DataStore[2] = Utility.WriteState(7, DataStore[2], 1, App.Settings.TrialServerStartDate, "‡");
                        DataStore[2] = Utility.WriteState(7, DataStore[2], 2, App.Settings.TrialDeviceStartDate, "‡");
                        DataStore[2] = Utility.WriteState(7, DataStore[2], 3, App.Settings.TrialDurationInHours.ToString(), "‡");
                        DataStore[2] = Utility.WriteState(7, DataStore[2], 4, App.Settings.TrialElapsedInHours.ToString(), "‡");
                        DataStore[2] = Utility.WriteState(7, DataStore[2], 5, App.Settings.TrialCheckCountdown.ToString(), "‡");
                        DataStore[2] = Utility.WriteState(7, DataStore[2], 6, App.Settings.TrialCheckTime, "‡");
                        SettingsChanged = true;
                    }
                    else
                    {
                        App.Settings.TrialStatus = Int32.Parse(TrialStates[0]);
                        App.Settings.TrialServerStartDate = TrialStates[1];
                        App.Settings.TrialDeviceStartDate = TrialStates[2];
                        App.Settings.TrialDurationInHours = Int32.Parse(TrialStates[3]);
                        App.Settings.TrialElapsedInHours = float.Parse(TrialStates[4]);
                        App.Settings.TrialCheckCountdown = Int32.Parse(TrialStates[5]);
                        App.Settings.TrialCheckTime = TrialStates[6];
                    }

                    //Check Registration Identity...
                    if (App.Settings.IsRegistered && DataStore[4] == "")
                    {
                        DataStore[4] = Utility.WriteState(8, DataStore[4], 0, App.Settings.AppID, "‡");
                        DataStore[4] = Utility.WriteState(8, DataStore[4], 1, App.Settings.RegisterName, "‡");
                        DataStore[4] = Utility.WriteState(8, DataStore[4], 2, App.Settings.RegisterLocation, "‡");
                        DataStore[4] = Utility.WriteState(8, DataStore[4], 3, App.Settings.RegisterEmail, "‡");
                        DataStore[4] = Utility.WriteState(8, DataStore[4], 4, App.Settings.RegisterPhone, "‡");
                        DataStore[4] = Utility.WriteState(8, DataStore[4], 6, App.Settings.DateRegistered, "‡");
                        DataStore[4] = Utility.WriteState(8, DataStore[4], 5, App.Settings.InstallDate, "‡");
                        DataStore[4] = Utility.WriteState(8, DataStore[4], 7, App.Settings.LastConnectionDeviceDate, "‡");
                        SettingsChanged = true;
                    }
                    else if (!App.Settings.IsRegistered && DataStore[4] != "")
                    {
                        List<string> RegisterStates = Utility.ListFromString(DataStore[4], "‡");
                        // Restoring the identity from the store is saved and backed up
                        // immediately, without setting SettingsChanged.
                        App.Settings.SetIdentity(RegisterStates[0], RegisterStates[1], RegisterStates[2], RegisterStates[3], RegisterStates[4], RegisterStates[6], RegisterStates[5], RegisterStates[7], true);
                        App.Settings.Save();
                        App.Settings.Backup();
                    }

                    //Init look at native screen size if new install
                    if (App.Settings.IsNewInstall)
                    {
                        if (App.SCREEN_SIZE == App.ScreenSizes.Large)
                        {
                            App.Settings.TextSize = 1;
                            App.Settings.ImageSize = 2;
                            App.Settings.SummaryViewExpanded = true;
                            App.Settings.DescriptionViewExpanded = true;
                        }
                        else if (App.SCREEN_SIZE == App.ScreenSizes.Small)
                        {
                            App.Settings.TextSize = -1;
                        }
                    }

                    //Check Disabled State
                    if (Int32.Parse(Utility.ReadState(DataStore[3], 0, "‡")) == 1)
                    {
                        App.Settings.DisableStatus = false;
                        App.Settings.DisableNotice = "";

                        DataStore[3] = Utility.WriteState(4, DataStore[3], 0, "0", "‡");
                        DataStore[5] = DateTime.Now.ToString();
                        SettingsChanged = true;
                    }

                    //Save Data Stores
                    App.Settings.Save();
                    if (SettingsChanged)
                    {
                        App.GetStore(DataStore);
                        Utility.SaveListFile(App.GetSource(0), DataStore, "±", true);
                        Utility.SaveListFile(App.GetSource(1), DataStore, "±", true);
                        Utility.SaveListFile(App.GetSource(2), DataStore, "±", true);
                    }
                }
                catch { RunOnUiThread(() => { Utility.Notify(this, "Sync Error!", true); }); }

                //Load Database
                if (App.Settings.IsNewInstall) { ShowLoadingProgress("Preparing Database..."); }
                else { ShowLoadingProgress("Loading Database..."); }

				App.LoadDatabase(this);

				App.LoadNotifications();
				App.LoadSearchHistory();
				App.BeginApplicationService();

                // Second half of the rendezvous with the timer handler: start the app if the
                // splash time has passed, otherwise leave a flag for the timer handler.
                RunOnUiThread(() => { if (SplashCompleted) { StartApplication(); } else { LoadingCompleted = true; } });
            }).Start();
        }

        private void StartApplication() { StartActivity(new Intent(this, typeof(Screen_Home))); }

        /// <summary>
        /// Sets the loading text and shows the loading layout, posted to the UI thread so it can be
        /// called from the loading task.
        /// </summary>
        private void ShowLoadingProgress(string Message)
        {
            RunOnUiThread(() =>
            {
                FindViewById<TextView>(Resource.Id.LoadingMessage).Text = Message;
                FindViewById<LinearLayout>(Resource.Id.LoadingLayout).Visibility = Android.Views.ViewStates.Visible;
            });
        }
    }
}
