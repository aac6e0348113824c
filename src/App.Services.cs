/*
 * Shows the app's in-app prompts and keeps its licensing and free-trial state. The state is a
 * six-entry list, held in memory as `Storage` and saved as three copies of one file.
 * `GetSource(bool)` picks the newest copy at startup and loads it. `DeviceKey` builds a device
 * identifier from telephony and build IDs and caches it in entry 0. `ShowFeature` and
 * `BeginApplicationService` read the trial and purchase fields of that list. `RequestFreeTrial`
 * and `GetFreeTrial` ask the server for trial hours and write the granted trial back into every
 * copy, into `Settings`, and into memory.
 */
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Views;
using Android.Graphics;
using Android.Content;

namespace BelroDex
{
    static partial class App
    {
        #region UI

        /// <summary>
        /// Inflates the consult advert layout into a focusable popup centred on screen. It then
        /// schedules the next advert time. Everything runs inside `RunOnUiThread` because the popup
        /// must be built on the UI thread.
        /// </summary>
        public static void ShowConsultAd(Activity Parent, ViewGroup Anchor)
        {
            Parent.RunOnUiThread(() =>
            {
                // Any failure is swallowed, so a broken layout shows nothing. In that case
                // `NextConsultAdTime` is left unchanged and the advert is tried again later.
                try
                {
                    // The popup is declared before the click handlers so they can capture it and
                    // dismiss it. It is assigned before `ShowAtLocation`, so no handler can run
                    // while it is still null.
                    PopupWindow Window = null;
                    View Advert = null;
                    LayoutInflater Inflater = (LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService);
                    Advert = Inflater.Inflate(Resource.Layout.advert, Anchor, false);
                    Window = new PopupWindow(Advert, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, true);
                    Utility.SetText(Advert.FindViewById<TextView>(Resource.Id.advert_cap), "<b>Connect with experts</b> to tackle your poultry health challenges using this app. It's simple and instant.", null, true, true);
                    Advert.FindViewById<ImageView>(Resource.Id.advert_close).Click += (c, e) =>
                        {
                            Window.Dismiss();
                        };
                    Advert.FindViewById<TextView>(Resource.Id.advert_nothanks).Click += (c, e) =>
                        {
                            Window.Dismiss();
                        };
                    Advert.FindViewById<TextView>(Resource.Id.advert_yes).Click += (c, e) =>
                        {
                            Window.Dismiss();
                            // `Home` is the intent's context, but `Utility.CurrentActivity` starts
                            // the activity, so the consult screen opens over whatever screen is in
                            // front.
                            Utility.CurrentActivity.StartActivity(new Intent(Home, typeof(Screen_Consult)));
                            Events.Log(App.ApplicationLogging.EventTypes.ConsultActivityOpened, "");
                        };
                    UpdateTextAppearance((ViewGroup)Advert);
                    Window.AnimationStyle = global::Android.Resource.Style.AnimationDialog;
                    Window.Elevation = 15f;
                    Window.WindowLayoutType = global::Android.Views.WindowManagerTypes.Application;
                    Window.ShowAtLocation(Advert, GravityFlags.Center, 0, 0);
                    // The next advert is pushed 6 days plus a random number of days ahead. For
                    // example, if `CreateRandomNumber` returns 3, the advert is due in 9 days. The
                    // value is stored as a string and saved at once so it survives a restart.
                    Settings.NextConsultAdTime = DateTime.Now.AddDays(6 + Utility.CreateRandomNumber(1, 6)).ToString();
                    Settings.Save();
                }
                catch { }
            });
        }

        /// <summary>
        /// Opens the requested premium screen only when the app is unlocked. Otherwise it shows the
        /// purchase advert for that feature.
        /// </summary>
        internal static void ShowFeature(Activity Parent, AppFeatures RequestedFeature)
        {
            // The feature is unlocked when field 0 of entry 1 or field 0 of entry 2 reads "1".
            // Entry 2 holds the trial state, and "1" there means an active trial. A missing field
            // defaults to "0", which counts as locked. A non-numeric field makes `int.Parse`
            // throw.
            if (int.Parse(Utility.ReadState(Storage[1], 0, "‡", "0")) == 1 || int.Parse(Utility.ReadState(Storage[2], 0, "‡", "0")) == 1)
            {
                // Each opened screen also logs its own event type. An `AppFeatures` value with no
                // case here does nothing, and no advert is shown for it.
                switch (RequestedFeature)
                {
                    case AppFeatures.Diagnosis:
                        Parent.StartActivity(new Intent(Parent, typeof(Screen_Diagnosis)));
                        Events.Log(ApplicationLogging.EventTypes.DiagnosisActivityOpened, "");
                        break;
                    case AppFeatures.Search:
                        Parent.StartActivity(new Intent(Parent, typeof(Screen_Search)));
                        Events.Log(ApplicationLogging.EventTypes.SearchActivityOpened, "");
                        break;
                    case AppFeatures.AllSymptoms:
                        Parent.StartActivity(new Intent(Parent, typeof(Screen_Symptoms)));
                        Events.Log(ApplicationLogging.EventTypes.SymptomActivityOpened, "");                        
                        break;
                    case AppFeatures.Biosecurity:
                        Parent.StartActivity(new Intent(Parent, typeof(Screen_Biosecurity)));
                        Events.Log(ApplicationLogging.EventTypes.BiosecurityActivityOpened, "");
                        break;
                }
            }
            else
                ShowBuyAdvert(Parent, RequestedFeature);
        }

        /// <summary>
        /// Passes a popup-menu request to the hosting screen's own `ShowPopupMenu`. The screen is
        /// chosen by its exact runtime type, so a subclass of these screens matches nothing and no
        /// menu appears.
        /// </summary>
        public static void ShowPopupMenu(Activity Parent, View Owner, int MenuResourceID, Object Tag = null)
        {
            if (typeof(Screen_Home) == Parent.GetType())
            {
                ((Screen_Home)Parent).ShowPopupMenu(Owner, MenuResourceID, Tag);
            }
            else if (typeof(Screen_Symptoms) == Parent.GetType())
            {
                ((Screen_Symptoms)Parent).ShowPopupMenu(Owner, MenuResourceID, Tag);
            }
            else if (typeof(Screen_Biosecurity) == Parent.GetType())
            {
                ((Screen_Biosecurity)Parent).ShowPopupMenu(Owner, MenuResourceID, Tag);
            }
            else if (typeof(Screen_Search) == Parent.GetType())
            {
                ((Screen_Search)Parent).ShowPopupMenu(Owner, Resource.Menu.MenuImageGallery, Tag);
            }
            else if (typeof(Screen_Consult) == Parent.GetType())
            {
                ((Screen_Consult)Parent).ShowPopupMenu(Owner, MenuResourceID, Tag);
            }
            else if (typeof(Screen_Diagnosis) == Parent.GetType())
            {
                ((Screen_Diagnosis)Parent).ShowPopupMenu(Owner, MenuResourceID, Tag);
            }
            else if (typeof(Screen_Settings) == Parent.GetType())
            {
                ((Screen_Settings)Parent).ShowPopupMenu(Owner, MenuResourceID, Tag);
            }
        }

        /// <summary>
        /// Resizes the open dialog to fit the current screen, for example after a rotation. It does
        /// nothing when no dialog is open or the dialog is hidden.
        /// </summary>
        public static void ResizeCurrentDialog()
        {
            if (Utility.CurrentDialog != null && Utility.CurrentDialog.IsShowing)
            {
                switch (CurrentDialogType)
                {
                    case App.DialogTypes.Prompt:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.DIALOG_WRAP);
                        break;

                    case App.DialogTypes.List:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.DIALOG_WRAP);
                        break;

                    // Content-style dialogs get a height of the screen height minus 150, leaving a
                    // margin. On a 1920-pixel-high screen the dialog is 1770 high. Prompt-style
                    // dialogs simply wrap their content.
                    case App.DialogTypes.Content:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.ScreenHeight(true) - 150);
                        break;

                    case App.DialogTypes.Symptom:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.ScreenHeight(true) - 150);
                        // Only the Symptom and Diagnosis dialogs raise `FlipContentDialogResized`
                        // after resizing.
                        FlipContentDialogResized = true;
                        break;

                    case App.DialogTypes.Diagnosis:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.ScreenHeight(true) - 150);
                        FlipContentDialogResized = true;
                        break;

                    case App.DialogTypes.Registration:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.DIALOG_WRAP);
                        break;

                    case App.DialogTypes.RedeemCode:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.DIALOG_WRAP);
                        break;

                    case App.DialogTypes.BuyAdvert:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.DIALOG_WRAP);
                        break;

                    case App.DialogTypes.TermsOfUse:
                        Utility.CurrentDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.ScreenHeight(true) - 150);
                        break;
                }
            }
        }

        #endregion UI

        #region Services

        /// <summary>
        /// Builds an app ID from the device key and a random key. The random key comes from
        /// `WebKey`, so each call gives a different ID.
        /// </summary>
        private static string CreateAppID()
        {
            string Key = "";
            // `AppKey` must encode to a whole number, because it is added to each key part below.
            string AppKey = Utility.IDKeyCode(WebKey(), 4, "YOUR_ID_KEY_PASSWORD");
            string[] Chars = DeviceKey().Split(char.Parse("-"));
            // Each dash-separated part of the device key is parsed as an integer, added to
            // `AppKey`, and cut to its first four digits. For example, part 1234 plus key 5678
            // gives 6912, and 12000 plus 5678 gives "1767" from 17678. The parts are rejoined with
            // dashes, and `AppKey` is appended as the last part.
            foreach(string Char in Chars) Key += (Key == "" ? "" : "-") + (int.Parse(Char) + int.Parse(AppKey)).ToString().Substring(0, 4);
            return Key + "-" + AppKey;
        }

        /// <summary>
        /// Returns a new 30-character random key on every call.
        /// </summary>
        private static string WebKey()
        {
            return Utility.CreateRandomKey(30);
        }

        /// <summary>
        /// Returns the manufacturer, model, product, OS release, SDK level and screen size,
        /// separated by "!". `GetState` sends this string to the server.
        /// </summary>
        internal static string DeviceMake()
        {
            return Android.OS.Build.Manufacturer + "!" + Android.OS.Build.Model + "!" + Android.OS.Build.Product + "!" + Android.OS.Build.VERSION.Release + "!" + Android.OS.Build.VERSION.Sdk + "!" + Utility.ScreenSize(Home, false);
        }

        /// <summary>
        /// Returns the device key, cached in entry 0 of `Storage` once storage is loaded. Before
        /// `Storage` exists, the key is rebuilt on every call. The identifier parts are discarded
        /// here, and only the joined key is used.
        /// </summary>
        internal static string DeviceKey()
        {
            string HardwareID = "";
            string SoftwareID = "";
            string BuildSerialNumber = "";
            string SimSerialNumber = "";
            string PhoneNumber = "";
            if(Storage == null)
            {
                return DeviceKey(out HardwareID, out SoftwareID, out BuildSerialNumber, out SimSerialNumber, out PhoneNumber);
            }
            else
            {
                // The key is computed only when entry 0 is empty. After that, the stored value
                // wins, even if the device IDs later change.
                if(string.IsNullOrEmpty(Storage[0]))
                {
                    Storage[0] = DeviceKey(out HardwareID, out SoftwareID, out BuildSerialNumber, out SimSerialNumber, out PhoneNumber);
                }
                return Storage[0];
            }
        }

        /// <summary>
        /// Reads the raw device IDs and replaces each empty one with a fixed app constant. It then
        /// encodes each with `IDKeyCode` and joins them as hardware-build-software-SIM with dashes.
        /// </summary>
        private static string DeviceKey(out string HardwareID, out string SoftwareID, out string BuildSerialNumber, out string SimSerialNumber, out string PhoneNumber)
        {
            HardwareID = "";
            SoftwareID = "";
            BuildSerialNumber = "";
            SimSerialNumber = "";
            PhoneNumber = "";
            string H = "";
            string S = "";
            string D = "";
            string I = "";
            string P = "";
            DeviceID(out H, out S, out D, out I, out P);
            // A fallback keeps every part non-empty, so the key always has four parts. For
            // example, a device with no telephony service still gets a hardware part from
            // `CompanyName`.
            if (string.IsNullOrEmpty(H))
                H = CompanyName;
            H = Utility.IDKeyCode(H, 4, "YOUR_ID_KEY_PASSWORD");
            if (string.IsNullOrEmpty(D))
                D = ProductName;
            D = Utility.IDKeyCode(D, 4, "YOUR_ID_KEY_PASSWORD");
            if (string.IsNullOrEmpty(S))
                S = ProductDescription;
            S = Utility.IDKeyCode(S, 4, "YOUR_ID_KEY_PASSWORD");
            if (string.IsNullOrEmpty(I))
                I = CompanyEmail;
            I = Utility.IDKeyCode(I, 4, "YOUR_ID_KEY_PASSWORD");
            HardwareID = H;
            SoftwareID = S;
            BuildSerialNumber = D;
            SimSerialNumber = I;
            // The phone number is passed out raw and unencoded, and it is not part of the returned
            // key.
            PhoneNumber = P;
            string SEPARATOR = "-";
            return H + SEPARATOR + D + SEPARATOR + S + SEPARATOR + I;
        }

        /// <summary>
        /// Collects the telephony IDs, the secure Android ID and the build serial, each defaulting
        /// to an empty string. Every read is wrapped on its own, so one that throws, for example
        /// when a permission is denied, does not stop the others.
        /// </summary>
        private static void DeviceID(out string HardwareID, out string SoftwareID, out string BuildSerialNumber, out string SimSerialNumber, out string PhoneNumber)
        {
            HardwareID = "";
            SoftwareID = "";
            BuildSerialNumber = "";
            SimSerialNumber = "";
            PhoneNumber = "";
            // When the telephony service is unavailable, the phone number, device ID and SIM
            // serial stay empty. The caller then falls back to its constants.
            global::Android.Telephony.TelephonyManager Manager = (global::Android.Telephony.TelephonyManager)global::Android.App.Application.Context.GetSystemService(global::Android.App.Application.TelephonyService);
            if (Manager != null)
            {
                try
                {
                    PhoneNumber = Manager.Line1Number;
                    if (string.IsNullOrEmpty(PhoneNumber))
                        PhoneNumber = "";
                }
                catch
                {
                    PhoneNumber = "";
                }
                try
                {
                    HardwareID = Manager.DeviceId;
                    if (string.IsNullOrEmpty(HardwareID)) HardwareID = "";
                }
                catch
                {
                    HardwareID = "";
                }
                try
                {
                    SimSerialNumber = Manager.SimSerialNumber;
                    if (string.IsNullOrEmpty(SimSerialNumber))
                        SimSerialNumber = "";
                }
                catch
                {
                    SimSerialNumber = "";
                }
            }
            try
            {
                // The secure Android ID becomes the software part of the device key.
                SoftwareID = Android.Provider.Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
                if (string.IsNullOrEmpty(SoftwareID))
                    SoftwareID = "";
            }
            catch
            {
                SoftwareID = "";
            }
            // The build serial is read only when the SDK level is above 8. On older versions it
            // stays empty.
            if ((int)Android.OS.Build.VERSION.SdkInt > 8)
            {
                BuildSerialNumber = Android.OS.Build.Serial;
                if (string.IsNullOrEmpty(BuildSerialNumber))
                    BuildSerialNumber = "";
            }
            Manager.Dispose();
        }

        /// <summary>
        /// Returns the full path of one of the three state-file copies. Type 0 is in the app's
        /// private personal folder. Types 1 and 2 are under the "data" and "log" folders of
        /// external storage, which are created if missing. Any other type rotates the shared
        /// `Pointer` and returns that copy. Any exception gives an empty string.
        /// </summary>
        internal static string GetSource(int Type)
        {
            string Path = "";
            try
            {
                string FolderName = "";
                switch (Type)
                {
                    case 0:
                        // Each file name is a fixed-length prefix of an encoded app or device
                        // string. The name therefore stays the same across runs on the same
                        // device.
                        FolderName = Utility.EncodeText(ProductName).Substring(0, 4);
                        Path = global::System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), FolderName);
                        break;
                    case 1:
                        FolderName = Utility.EncodeText(ProductDescription).Substring(0, 11);
                        Path = global::System.IO.Path.Combine(System.IO.Directory.CreateDirectory(global::System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "data")).FullName, FolderName);
                        break;
                    case 2:
                        FolderName = Utility.EncodeText(Android.OS.Build.Manufacturer).Substring(0, 7);
                        Path = global::System.IO.Path.Combine(System.IO.Directory.CreateDirectory(global::System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "log")).FullName, FolderName);
                        break;
                    // Rotation goes 0 to 1 to 2 and back to 0. For example, a `Pointer` of 2
                    // becomes 3 and wraps to 0. A negative `Pointer` is reset to 0.
                    // `GetSource(-1)` therefore spreads successive saves across all three copies.
                    default:
                        Pointer++;
                        if (Pointer > 2) Pointer = 0;
                        else if (Pointer < 0) Pointer = 0;
                        Path = App.GetSource(Pointer);
                        break;
                }
            }
            catch { }
            return Path;
        }

        /// <summary>
        /// Loads the state into `Storage` from the newest readable copy of the state file and
        /// returns that copy's path. If no copy is readable, it creates a fresh state in all three
        /// locations. With `Reset`, the chosen copy overwrites the other two.
        /// </summary>
        internal static string GetSource(bool Reset = false)
        {
            string Path = "";
            double Lastone = -1;
            bool NewOne = false;
            for (int I = 0; I < 3; I++)
            {
                string Location = GetSource(I);
                try
                {
                    if (File.Exists(Location))
                    {
                        List<string> Store = Utility.OpenListFile(Location, "±", true);
                        // Entry 5 of each copy is its last save time, and the smallest elapsed
                        // time wins. For example, copies saved 300 s and 10 s ago pick the 10 s
                        // one. On a tie, the later location wins because of `<=`.
                        TimeSpan TimeSpan = DateTime.Now - DateTime.Parse(Store[5]);
                        if (Lastone == -1)
                            Lastone = TimeSpan.TotalSeconds;
                        if (TimeSpan.TotalSeconds <= Lastone)
                        {
                            Path = Location;
                            Lastone = TimeSpan.TotalSeconds;
                        }
                        NewOne = true;
                    }
                }
                catch (Exception)
                {
                    // A copy that exists but cannot be read or parsed is skipped and raises
                    // `PendingStorageViolation`. The other copies are still considered.
                    PendingStorageViolation = true;
                }
            }
            if (!NewOne)
            {
                // Missing state after the first run is recorded as a storage violation in
                // `Settings`.
                if (Settings != null && !Settings.FirstRun)
                {
                    Settings.StorageViolation = true;
                    Settings.Save();
                }
                // The fresh state has six entries. Entry 0 is the device key, entries 1 to 3 are
                // separator-joined field lists of 4, 7 and 4 fields, entry 4 is empty, and entry 5
                // is the save time. In entry 2, field 0 starts at "0", which `RequestFreeTrial`
                // treats as trial not yet taken.
                List<string> State = new List<string>()
                {
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                };
                State[0] = DeviceKey();
                State[1] = Utility.ListToString(new List<string>()
                {
                    "0",
                    "0",
                    "",
                    "",
                }, "‡");
                State[2] = Utility.ListToString(new List<string>()
                {
                    "0",
                    "",
                    "",
                    "0",
                    "0",
                    "0",
                    ""
                }, "‡");
                State[3] = Utility.ListToString(new List<string>()
                {
                    "0",
                    "",
                    false.ToString(),
                    ""
                }, "‡");
                State[4] = "";
                State[5] = DateTime.Now.ToString();
                Utility.SaveListFile(App.GetSource(0), State, "±", true);
                Utility.SaveListFile(App.GetSource(1), State, "±", true);
                Utility.SaveListFile(App.GetSource(2), State, "±", true);
                // After a fresh start, the private copy becomes the active one.
                Path = App.GetSource(0);
            }
            else if (NewOne)
            {
                if (Reset)
                {
                    List<string> State = Utility.OpenListFile(Path, "±", true);
                    if (App.GetSource(0) != Path) Utility.SaveListFile(App.GetSource(0), State, "±", true);
                    if (App.GetSource(1) != Path) Utility.SaveListFile(App.GetSource(1), State, "±", true);
                    if (App.GetSource(2) != Path) Utility.SaveListFile(App.GetSource(2), State, "±", true);
                }
            }
            // The chosen file is reread even without a reset, so `Storage` always reflects what is
            // on disk at `Path`.
            Storage = Utility.OpenListFile(Path, "±", true).ToArray();
            return Path;
        }

        /// <summary>
        /// Reads or replaces the in-memory state. A null argument returns the current array. A list
        /// replaces `Storage` with a copy of it and returns null.
        /// </summary>
        internal static string[] GetStore(List<string> Params = null)
        {
            if(Params == null)
            {
                return Storage;
            }
            else
            {
                Storage = Params.ToArray();
                return null;
            }
        }

        /// <summary>
        /// Builds the pipe-separated report sent to the server. It holds the version, app ID,
        /// device key, device make, the current time, the state entries joined by "~", and today's
        /// log entry.
        /// </summary>
        internal static string GetState()
        {
            // Today's log must already exist in `Events.Logs`, or the indexer lookup fails.
            string LogEntry = Events.Logs[ApplicationLogging.DailyLog.GetTodayKey()].ToString();
            return AppVersion + "|" + Settings.AppID + "|" + DeviceKey() + "|" + DeviceMake() + "|" + DateTime.Now.ToString() + "|" + Utility.ListToString(Storage.ToList(), "~") + "|" + LogEntry;
        }

        /// <summary>
        /// Starts a repeating timer, with 60 passed as its interval, that keeps trial state,
        /// pending uploads and backups up to date.
        /// </summary>
        internal static void BeginApplicationService()
        {
            ServiceTimer = new EventTimer(EventTimer.Modes.Tick, () =>
            {
                // The flag stops a new tick from starting while an earlier one is still working.
                // It is cleared after the catch, so a failing tick does not block later ones.
                if (ServiceTaskRunning) return;
                ServiceTaskRunning = true;
                try
                {
                    // Trial status "1" is an active trial. Its elapsed time is refreshed on every
                    // tick.
                    if(Utility.ReadState(Storage[2], 0, "‡", "") == "1")
                    {
                        // A full server check runs when the last check was not today or the
                        // countdown has run out. Otherwise the countdown drops by one per tick,
                        // starting from the 60 set when the trial began.
                        if(!(Utility.IsToday(DateTime.Parse(Settings.TrialCheckTime))) || Settings.TrialCheckCountdown <= 0)
                        {
                            CheckFreeTrialStatus();
                        }
                        else Settings.TrialCheckCountdown -= 1;
                        // Elapsed hours are measured between server-supplied dates, not the device
                        // clock. For example, a start at 10:00 and a last connection at 13:30 the
                        // next day give 27.5 hours. That value is written into field 4 of the
                        // trial state.
                        float Hours = (float)(DateTime.Parse(Settings.LastConnectionServerDate) - DateTime.Parse(Settings.TrialServerStartDate)).TotalHours;
                        Settings.TrialElapsedInHours = Hours;
                        Settings.Save();
                        Storage[2] = Utility.WriteState(7, Storage[2], 4, Hours.ToString(), "‡");
                        Storage[5] = DateTime.Now.ToString();
                        // Each save goes to the next copy in the `GetSource` rotation, so the
                        // three copies are refreshed in turn.
                        Utility.SaveListFile(App.GetSource(-1), Storage.ToList(), "±", true);
                    }
                    else if(Utility.ReadState(Storage[2], 0, "‡", "") == "5")
                    {
                        CheckFreeTrialStatus();
                    }
                    if(!string.IsNullOrEmpty(Settings.PendingAppPurchaseUpload))
                    {
                        UploadAppPurchase();
                    }
                    // Consultation purchase uploads are retried only while retries remain.
                    if(Settings.PendingConsultPurchaseUploads.Count > 0 && Settings.UploadRetries > 0)
                    {
                        UploadConsultationPurchase(null);
                    }
                    if(Settings.DeviceReportRequested)
                    {
                        SendReport();
                    }
                    UploadLogs();
                    DownloadPendingMessages();
                    Settings.Backup();
                    Events.Save();
                    Storage[5] = DateTime.Now.ToString();
                    Utility.SaveListFile(App.GetSource(-1), Storage.ToList(), "±", true);
                }
                catch { }
                ServiceTaskRunning = false;
            }, 60, null, 0, true);
        }

        /// <summary>
        /// Handles the user's free-trial request and returns true only when a new trial was granted
        /// just now. A status of 5 means the previous trial check is still pending, so another
        /// server check is started instead.
        /// </summary>
        internal static async Task<bool> RequestFreeTrial(Activity Parent)
        {
            if (int.Parse(Utility.ReadState(App.GetStore(null)[2], 0, "‡", "")) == 5)
            {
                UserTrialCheckCount++;
                // Every third tap while the check is pending shows a connectivity prompt and
                // resets the count. The other taps show a short "Checking" toast.
                if(UserTrialCheckCount >= 3)
                {
                    UserTrialCheckCount = 0;
                    App.ShowPrompt(Utility.CurrentActivity, "Free Trial Check!", "Your free app trial verification is taking longer than expected. This may be due to network connectivity issues." + Utility.PARAGRAPH + "Please, make sure you have a valid internet connection and try again after a few minutes.", false, "OK", "", "", null);
                }
                else Utility.Notify(Parent, Web.RunningIntents.Contains(Web.Intents.FreeTrialStatus) ? "Checking...Please, wait" : "Checking...", false);
                UserAknowledgedTrialSuspension = false;
                CheckFreeTrialStatus();
                return false;
            }
            else
            {
                bool RequestOK = false;
                // The alerts are built as handlers so that several status outcomes can share the
                // same prompt.
                EventHandler ConnectErrorAlert = (c, e) =>
                {
                    App.ShowPrompt(Parent, "Free App Trial", "Your free app trial request could not be completed. This may be due to connection problems." + Utility.PARAGRAPH + "Make sure you have a good internet connection and try again after a few minutes.", false, "OK", "", "",
                        (Prompt, Response) =>
                        {
                            Prompt.Dismiss();
                        });
                };
                EventHandler TrialExpiredAlert = (c, e) =>
                {
                    App.ShowPrompt(Parent, "Free Trial Expired!", "Your free app trial has expired." + Utility.PARAGRAPH + "Please, consider purchasing the app to unlock all premium features.", false, "BUY APP", "CANCEL", "CONTACT US",
                        async (Prompt, Response) =>
                        {
                            Prompt.Dismiss();
                            switch (Response)
                            {
                                case DialogResponses.Positive: await ((Screen_Home)Home).BuyApp(Parent); break;
                                case DialogResponses.Neutral: App.ShowContactUs(Parent); break;
                            }
                        });
                };
                EventHandler TrialsSuspendedAlert = (c, e) =>
                {
                    App.ShowPrompt(Parent, "Free Trials Unavailable!", "Sorry, free app trials are no longer available." + Utility.PARAGRAPH + "Please, consider purchasing the app to unlock all premium features.", false, "OK", "", "",
                        (Prompt, Response) =>
                        {
                            Prompt.Dismiss();
                        });
                };
                EventHandler TrialsNotRunningAlert = (c, e) =>
                {
                    App.ShowPrompt(Parent, "Free Trials Unavailable!", "Sorry, free app trials are currently unavailable." + Utility.PARAGRAPH + "Please, consider purchasing the app to unlock all premium features.", false, "BUY APP", "CANCEL", "CONTACT US",
                        async (Prompt, Response) =>
                        {
                            Prompt.Dismiss();
                            switch (Response)
                            {
                                case DialogResponses.Positive: await ((Screen_Home)Home).BuyApp(Parent); break;
                                case DialogResponses.Neutral: App.ShowContactUs(Parent); break;
                            }
                        });
                };
                if (TrialCampaignRunning)
                {
                    // A missing trial field reads as 5 here. A status of 1, or any status not
                    // listed, shows nothing and returns false.
                    int TrialCampaignStatus = int.Parse(Utility.ReadState(Storage[2], 0, "‡", "5"));
                    switch (TrialCampaignStatus)
                    {
                        case 0:
                            ProgressDialog Status = Utility.ShowProgressDialog(Parent, "Connecting...Please, wait");
                            // The progress dialog is updated through the status callback and
                            // closed through the completion callback. Both are raised from the
                            // background task in `GetFreeTrial`.
                            int TrialHours = await GetFreeTrial(new EventHandler<string>((object sender, string StatusMessage) =>
                                {
                                    Utility.UpdateProgressDialogMessage(Parent, Status, StatusMessage);
                                }),
                                new EventHandler<string>((object sender, string FinalMessage) =>
                                {
                                    Utility.CloseProgressDialog(Parent, Status);
                                }));
                            // A positive result is the number of hours granted, 0 means trials are
                            // not offered, and -1 means a connection failure.
                            if (TrialHours > 0)
                            {
                                RequestOK = true;
                                App.ShowPrompt(Parent, "Free Trial Successful!", "Your free app trial request was successful and you have recieved <b>" + TrialHours.ToString() + " hour(s)</b> to try the complete app for free.<p>All premium features are now fully unlocked. Enjoy!", false, "OK", "", "",
                                (Prompt, Response) =>
                                {
                                    Prompt.Dismiss();
                                });
                            }
                            else if(TrialHours == 0)
                            {
                                TrialsNotRunningAlert(null, null);
                            }
                            else if(TrialHours == -1)
                            {
                                ConnectErrorAlert(null, null);
                            }
                            break;
                        case 2:
                            TrialExpiredAlert(null, null);
                            break;
                        case 3:
                            TrialsSuspendedAlert(null, null);
                            break;
                        case 5:
                            ConnectErrorAlert(null, null);
                            break;
                    }
                }
                else TrialsNotRunningAlert(null, null);
                return RequestOK;
            }
        }
        
        /// <summary>
        /// Asks the server whether trials are offered and whether this device has already had one.
        /// It then registers the trial and saves it locally. It returns the hours granted, 0 when
        /// no trial is available, or -1 on any connection failure. Only one request can run at a
        /// time, and a second call returns -1 at once.
        /// </summary>
        private static async Task<int> GetFreeTrial(EventHandler<string> OnStatusChanged = null, EventHandler<string> OnCompleteAlert = null)
        {
            if (Web.RunningIntents.Contains(Web.Intents.FreeTrialRequest)) return -1;
            Web.RunningIntents.Add(Web.Intents.FreeTrialRequest);
            // The network work runs in a task on a background thread and is awaited, so the
            // caller's thread is not blocked.
            Task<int> Process = new Task<int>(() =>
            {
                int Hours = -1;
                float Elapsed = 0f;
                try
                {
                    Web.OpenConnection();
                    Web.ReadIntent MIntent = new Web.ReadIntent
                    {
                        ID = "PDC_SERVER",
                        Authentication = "alvaNix SoftWorks",
                        Action = Web.IntentActions.ReadCell,
                        ReadMethod = Web.ReadPattern.MatchAll,
                        Parameters = new List<Web.IntentParameter>
                    {
                        new Web.IntentParameter("1", "TYPE", 11)
                    },
                        ReadKeys = new List<string>
                    {
                        "1"
                    },
                        ReadID = "DATA"
                    };
                    Web.IntentResult RIntent = Web.ExecuteIntent(MIntent);
                    // The first read returns the offered trial length in hours as text. An empty
                    // result counts as trials unavailable.
                    if (RIntent.StatusOK && !string.IsNullOrEmpty((string)RIntent.Result))
                    {
                        Hours = int.Parse((string)RIntent.Result);
                        if (Hours > 0)
                        {
                            OnStatusChanged?.Invoke(null, "Checking...");
                            List<string> Patterns = new List<string>();
                            MIntent.Action = Web.IntentActions.ReadColumn;
                            MIntent.ReadMethod = Web.ReadPattern.MatchAll;
                            MIntent.Parameters.Clear();
                            MIntent.Parameters.Add(new Web.IntentParameter("1", "TYPE", 14));
                            MIntent.ReadKeys = new List<string> { "1" };
                            MIntent.ReadID = "DATA";
                            RIntent = Web.ExecuteIntent(MIntent);
                            // The second read returns a list of keys. If this device's key is in
                            // the list, the device is refused a trial, and 0 is returned.
                            if (RIntent.StatusOK && RIntent.Result != null)
                            {
                                Patterns.AddRange((List<string>)RIntent.Result);
                                if (!Patterns.Contains(DeviceKey()))
                                {
                                    // The server time is the trial's reference start, and the
                                    // device time is kept beside it for comparison.
                                    DateTime CurrentServerDate = DateTime.Parse(Web.GetServerTime());
                                    DateTime DeviceDate = DateTime.Now;
                                    // The record sent holds the full `GetState` report plus the
                                    // granted hours and both start times, packed by `Web.Package`.
                                    string DataMatrix = Web.Package(GetState() + "|" + Hours.ToString() + "|" + CurrentServerDate.ToString() + "|" + DeviceDate.ToString());
                                    Web.WriteIntent WIntent = new Web.WriteIntent
                                    {
                                        ID = "PDC_SERVER",
                                        Authentication = "alvaNix SoftWorks",
                                        DateID = "DATE",
                                        IndexID = "ITEM_INDEX",
                                        UpdateDates = true,
                                        UpdateIndex = true,
                                        Action = Web.IntentActions.WriteRecord,
                                        FindMethod = Web.ReadPattern.MatchAll,
                                        Parameters = new List<Web.IntentParameter>()
                                        {
                                            new Web.IntentParameter("1", "ID", Settings.AppID),
                                            new Web.IntentParameter("2", "TOKEN", Utility.CreateRandomKey(10)),
                                            new Web.IntentParameter("3", "TYPE", 12),
                                            new Web.IntentParameter("4", "DATA", DataMatrix),
                                            new Web.IntentParameter("5", "DELIVERED", false)
                                        },
                                        WriteKeys = new List<string>
                                        {
                                            "1",
                                            "2",
                                            "3",
                                            "4",
                                            "5"
                                        },
                                        FindKeys = new List<string>()
                                        {
                                            "1",
                                            "2",
                                            "3"
                                        }
                                    };
                                    if (Web.ExecuteIntent(WIntent).StatusOK)
                                    {
                                        OnStatusChanged?.Invoke(null, "Starting Free Trial...");
                                        List<string> StorageUpdate = new List<string>();
                                        StorageUpdate.AddRange(App.GetStore(null));
                                        // Trial fields in entry 2 are set to: status 1, server
                                        // start, device start, duration, elapsed 0, countdown 60,
                                        // and last check time. The updated state goes into memory
                                        // and into all three copies, so every later startup sees
                                        // the trial whichever copy it loads.
                                        StorageUpdate[2] = Utility.WriteState(7, StorageUpdate[2], 0, "1", "‡");
                                        StorageUpdate[2] = Utility.WriteState(7, StorageUpdate[2], 1, CurrentServerDate.ToString(), "‡");
                                        StorageUpdate[2] = Utility.WriteState(7, StorageUpdate[2], 2, DeviceDate.ToString(), "‡");
                                        StorageUpdate[2] = Utility.WriteState(7, StorageUpdate[2], 3, Hours.ToString(), "‡");
                                        StorageUpdate[2] = Utility.WriteState(7, StorageUpdate[2], 4, Elapsed.ToString(), "‡");
                                        StorageUpdate[2] = Utility.WriteState(7, StorageUpdate[2], 5, "60", "‡");
                                        StorageUpdate[2] = Utility.WriteState(7, StorageUpdate[2], 6, CurrentServerDate.ToString(), "‡");
                                        StorageUpdate[5] = DeviceDate.ToString();
                                        App.GetStore(StorageUpdate);
                                        Utility.SaveListFile(App.GetSource(0), StorageUpdate, "±", true);
                                        Utility.SaveListFile(App.GetSource(1), StorageUpdate, "±", true);
                                        Utility.SaveListFile(App.GetSource(2), StorageUpdate, "±", true);
                                        Settings.TrialStatus = 1;
                                        Settings.TrialServerStartDate = CurrentServerDate.ToString();
                                        Settings.TrialDeviceStartDate = DeviceDate.ToString();
                                        Settings.TrialDurationInHours = Hours;
                                        Settings.TrialElapsedInHours = Elapsed;
                                        Settings.TrialCheckCountdown = 60;
                                        Settings.TrialCheckTime = CurrentServerDate.ToString();
                                        Settings.Save();
                                        // The home screen is refreshed on the UI thread so the
                                        // unlocked features show at once.
                                        Home.RunOnUiThread(new Action(() =>
                                        {
                                            ((Screen_Home)Home).Refresh();
                                        }));
                                        OnCompleteAlert?.Invoke(null, "Free Trial Request Successful!");
                                    }
                                    else
                                    {
                                        OnCompleteAlert?.Invoke(null, "Connection Error! Check your internet connection and try again later.");
                                        Hours = -1;
                                    }
                                }
                                else
                                {
                                    OnCompleteAlert?.Invoke(null, "Free Trials No Longer Available!");
                                    Hours = 0;
                                }
                            }
                            else
                            {
                                OnCompleteAlert?.Invoke(null, "Connection Error! Check your internet connection and try again later.");
                                Hours = -1;
                            }
                        }
                        else
                        {
                            // A zero or negative offer from the server also clears
                            // `TrialCampaignRunning`. Later requests then go straight to the
                            // unavailable prompt without asking the server.
                            OnCompleteAlert?.Invoke(null, "Free Trials Currently Unavailable!");
                            Hours = 0;
                            TrialCampaignRunning = false;
                        }
                    }
                    else
                    {
                        OnCompleteAlert?.Invoke(null, "Free Trials Currently Unavailable!");
                        Hours = 0;
                    }
                    Web.CloseConnection();
                    Web.RunningIntents.Remove(Web.Intents.FreeTrialRequest);
                    return Hours;
                }
                catch
                {
                    // Any exception, including a non-numeric hours value, is reported as a
                    // connection error. The request is also unmarked so it can be tried again.
                    OnCompleteAlert?.Invoke(null, "Connection Error! Check your internet connection and try again later.");
                    Web.RunningIntents.Remove(Web.Intents.FreeTrialRequest);
                    Hours = -1;
                    return Hours;
                }
            });
            Process.Start();
            return await Process;
        }
        
        #endregion Services
    }
}
