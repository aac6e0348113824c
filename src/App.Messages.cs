using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.IO;
using System.ComponentModel;
using System.Reflection;

using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Plugin.CurrentActivity;
using Plugin.InAppBilling;
using StackObject = System.Tuple<string, int, int>;

using Debug = System.Diagnostics.Debug;

namespace BelroDex
{
    /// <summary>
    /// Torleto App for (Europoutry Diseases and Treatment)
    /// </summary>
    internal static partial class App
    {
        /// <summary>
        /// The current version of the application
        /// </summary>
        public static readonly string AppVersion = "PDCA 1.1.0";
        /// <summary>
        /// The name of the overall brand
        /// </summary>
        public static readonly string BrandName = "Contoso Labs";
        /// <summary>
        /// Name of the organization producing the app
        /// </summary>
        public static readonly string CompanyName = "Contoso Labs Inc.®";
        /// <summary>
        /// Main email address to communicate issues regarding this app to the Organization
        /// </summary>
        public static readonly string CompanyEmail = "support@contoso.example";
        /// <summary>
        /// Main support contact for the Organization
        /// </summary>
        public static readonly string CompanySupportLine = "+10000000000";
        /// <summary>
        /// Product name of this app
        /// </summary>
        public static readonly string ProductName = "Poultry Disease Center";
        /// <summary>
        /// Product description of this app
        /// </summary>
        public static readonly string ProductDescription = "Poultry Disease Control and Management App";

        /// <summary>
        /// Application settings handler with suoport for local saving and backup
        /// </summary>
        public static ApplicationSettings Settings = null;
        /// <summary>
        /// Application logging handler to track app usage duration and save to storage
        /// </summary>
        public static ApplicationLogging Events = null;
        /// <summary>
        /// A list of all previously searched diseases
        /// </summary>
        public static List<Tuple<string, DateTime>> SearchHistory = null;
        /// <summary>
        /// A list of all previously recieved application notifications
        /// </summary>
        public static List<ApplicationNotification> Notifications = null;
        /// <summary>
        /// A Dictionary with all disease objects sorted for display.
        /// The Dictionary Key represents the class of Diseases in the order they should be displayed (Examples: "FAVORITES", "RECENTS" and "ALL").
        /// Use the DiseaseDisplayList field of the DiseaseListAdapter class with its string (Key) values to display the appropriate list on the UI.
        /// </summary>
        public static Diseases<Disease> DiseaseDisplayList = null;
        /// <summary>
        /// All currently available Disease objects with their associated Symptom tree
        /// </summary>
        public static Dictionary<string, Disease> AllDiseases = null;
        /// <summary>
        /// All the currently available Symptom objects
        /// </summary>
        public static Dictionary<string, Symptom> AllSymptoms = null;
        /// <summary>
        /// All the currently available Disease names
        /// </summary>
        public static Dictionary<string, string> AllDiseaseNames = null;
        /// <summary>
        /// All currently available ClinicalSign objects
        /// </summary>
        public static Dictionary<ClinicalSigns, ClinicalSign> AllSigns = null;
        /// <summary>
        /// All currently available biosecurity topics
        /// </summary>
        public static Dictionary<string, BiosecurityTopic> BiosecurityTopics = null;
        /// <summary>
        /// A Dictionary tha groups all photos (galleried) by their respective subject
        /// </summary>
        public static Dictionary<string, List<Photo>> PhotoLibrary = new Dictionary<string, List<Photo>>();
        /// <summary>
        /// The key of the selected disease or symptom to be displayed on the Disease details view
        /// </summary>
        public static string SelectedDisease = "";
        /// <summary>
        /// The key of the selected disease or symptom statistics to be displayed on the Diagnosis Statistics view
        /// </summary>
        public static string DiseaseStatistics = "";


        /// <summary>
        /// The timer service for the application
        /// </summary>
        static EventTimer ServiceTimer = null;
        /// <summary>
        /// If the timer service task is running or not
        /// </summary>
        static bool ServiceTaskRunning = false;

        /// <summary>
        /// The in memory representation of storage files in use.
        /// </summary>
        static string[] Storage = null;
        static int Pointer = -1;
        /// <summary>
        /// If there is a storage swap and restart is required to validate file entry
        /// </summary>
        static bool PendingStorageViolation = false;
        /// <summary>
        /// If the campaign is still running or has expired
        /// </summary>
        static bool TrialCampaignRunning = true;
        /// <summary>
        /// Wehther the user knows about the trial campaign suspension
        /// </summary>
        static bool UserAknowledgedTrialSuspension = false;
        /// <summary>
        /// The counter of how many times the hint has shown up
        /// </summary>
        static int UserTrialCheckCount = 0;


        /// <summary>
        /// The reference to the Splash activity
        /// </summary>
        internal static Activity Splash = null;
        /// <summary>
        /// The reference to the Home activity containing the application layout
        /// </summary>
        internal static Activity Home = null;
        /// <summary>
        /// The current dialog displayed if any
        /// </summary>
        internal static DialogTypes CurrentDialogType = DialogTypes.None;
        /// <summary>
        /// The reference to the current dialog scroll view
        /// </summary>
        internal static ScrollView CurrentScroller = null;
        /// <summary>
        /// The local address of the current diagnosis image
        /// </summary>
        internal static Android.Net.Uri CurrentDiagnosisFile = null;
        /// <summary>
        /// A stack containing all the disease views in the order they were visted
        /// </summary>
        internal static Stack<StackObject> DiseaseViewStack = new Stack<StackObject>();
        /// <summary>
        /// A record of the vertical and horizontal scroll positions of views when changed.
        /// This record is in the form Key = Disease Name, Value = Scroll.X, Scroll.Y
        /// </summary>
        internal static Dictionary<string, Point> ScrollRecord = new Dictionary<string, Point>();
        /// <summary>
        /// Whether or not it is ok to track and push data to the stack
        /// </summary>
        internal static bool SuspendDiseaseStack = false;
        /// <summary>
        /// Tells if a flip animation is in progress or not
        /// </summary>
        internal static bool FlipAnimationInProgress = false;
        /// <summary>
        /// The status of the poultry tips (if shown at least once to the user ever)
        /// </summary>
        internal static bool PoultryTipsShown = false;
        /// <summary>
        /// Forces the app to check comparison rules on the flip dialog size before flipping
        /// </summary>
        internal static bool FlipContentDialogResized = false;
        /// <summary>
        /// Used by the faospite view to queue disease entries until the catalog has been populated.
        /// </summary>
        internal static string PendingScrollToDisease = "";
        /// <summary>
        /// Dismisses an Alert Dialog for the Symptoms dialog event
        /// </summary>
        internal static bool DialogDismissAlert = false;
        /// <summary>
        /// True if live photos weren't loaded during Diagnosis Symptoms search.
        /// </summary>
        internal static bool ImagesNotLoaded = false;
        /// <summary>
        /// A unique style ID to apply to all textviews within the app.
        /// This is so as to be able to perform global view changes on textview elements while allowing full customization of textviews while specifying this property
        /// </summary>
        internal static string GlobalTextStyleId = Utility.CreateRandomKey(5);
        /// <summary>
        /// Ensures the disease list hint is shown only once for that app session
        /// </summary>
        internal static bool HasShownDiseaseListHint = false;
        /// <summary>
        /// Ensures the free trial campaign is suggested only once in the absence of a back mechanism
        /// </summary>
        internal static bool HasSuggestedFreeTrial = false;

        /// <summary>
        /// The width of the screen used by the app when the app was last started
        /// </summary>
        internal static int SCREEN_WIDTH = 0;
        /// <summary>
        /// The height of the screen used by the app when the app was last started
        /// </summary>
        internal static int SCREEN_HEIGHT = 0;
        /// <summary>
        /// Whether it's a large workable screen or not
        /// </summary>
        internal static ScreenSizes SCREEN_SIZE = ScreenSizes.Unknown;
        /// <summary>
        /// Actionbar height in home screen (Tabs + Title, in pixel)
        /// </summary>
        internal static int ACTIONBAR_HOME = 0;
        /// <summary>
        /// Actionbar height in other activities (Title, in pixel)
        /// </summary>
        internal static int ACTIONBAR_OTHER = 0;
        /// <summary>
        /// Width of most dialogs (in pixel)
        /// </summary>
        internal static int DIALOG_WIDTH = 0;
        /// <summary>
        /// Height of most dialogs (in pixel)
        /// </summary>
        internal static int DIALOG_HEIGHT = 0;
        /// <summary>
        /// Width of the logo at app startup (in pixel)
        /// </summary>
        internal static int LOGO_WIDTH = 0;
        /// <summary>
        /// Size of most widget's icons (in pixel)
        /// </summary>
        internal static int ICON_WIDTH = 0;
        /// <summary>
        /// Size of Tab icons (in pixel)
        /// </summary>
        internal static int BUTTON_SIZE = 0;
        /// <summary>
        /// Minimum width of a row of three tabs (in pixel)
        /// </summary>
        internal static int TABWIDTH_MIN = 0;
        /// <summary>
        /// Maximum width of a row of three tabs (in pixel)
        /// </summary>
        internal static int TABWIDTH_MAX = 0;
        /// <summary>
        /// Small image width (in pixel)
        /// </summary>
        internal static int IMAGESIZE_SMALL = 0;
        /// <summary>
        /// Medium image width (in pixel)
        /// </summary>
        internal static int IMAGESIZE_MEDIUM = 0;
        /// <summary>
        /// Large image width (in pixel)
        /// </summary>
        internal static int IMAGESIZE_LARGE = 0;

        /// <summary>
        /// Executes a remote command message received by the app
        /// </summary>
        /// <param name="Context">The activity on which prompts are shown</param>
        /// <param name="Data">The result carrying the command message</param>
        /// <returns>How the app should proceed after the command</returns>
        private static async Task<ExecutionResults> ExecuteMessage(Activity Context, Web.IntentResult Data)
        {
            var Result = ExecutionResults.None;
            List<string> State = null;
            try
            {
                // After UnDistortText the message is split on "|" into: [0] command number, [1]
                // target AppVersion or "ALL", [2] target device key or "ALL", [3] notice text (may
                // be empty), [4] and [5] command arguments. For example, a reset aimed at every
                // device reads "<Reset number>|ALL|ALL||True|False". No field, including a package
                // in [4], can contain "|".
                var Parts = Utility.ListFromString(Utility.UnDistortText((string)Data.Result), "|");
                // A non-numeric command, or a message with fewer than four fields, throws and ends
                // in the catch with None. Casting any int to the enum succeeds; an unknown number
                // matches no case, but the notice in [3] is still shown.
                var Command = (Web.WebCommands)int.Parse(Parts[0]);

                // Ignore commands meant for other versions or devices
                if ((Parts[1] != "ALL" && Parts[1] != AppVersion) || (Parts[2] != "ALL" && Parts[2] != DeviceKey()))
                {
                    // This returns Continue, not None, so a message aimed at another version or
                    // device counts as handled.
                    return ExecutionResults.Continue;
                }

                switch (Command)
                {
                    // The notice is stored here and, because [3] is not empty, shown again by the
                    // prompt after the switch.
                    case Web.WebCommands.Notice:
                        {
                            if (!string.IsNullOrEmpty(Parts[3]))
                            {
                                // On a parse failure, Title and Message are empty and nothing is
                                // stored.
                                var Notification = new ApplicationNotification(Parts[3]);
                                // The received time and the unseen state are set locally,
                                // replacing whatever came in the text.
                                Notification.SetRecievedDate(DateTime.Now);
                                Notification.SetSeen(false);
                                if (!string.IsNullOrEmpty(Notification.Title) || !string.IsNullOrEmpty(Notification.Message))
                                {
                                    UpdateNotifications(Notification);
                                }
                            }
                            break;
                        }
                    case Web.WebCommands.Reset:
                        {
                            // Both flags are parsed before anything is stopped or written, so a
                            // malformed flag leaves state untouched.
                            bool FullReset = bool.Parse(Parts[4]);
                            bool Restart = bool.Parse(Parts[5]);
                            // The timer stays stopped on the Shutdown paths. It is only restarted
                            // when the app continues.
                            ServiceTimer.Stop();

                            // The store has six entries: [0] device key; [1] unlock fields
                            // (status, method, parcel, date); [2] trial fields (status, server
                            // start, device start, hours, elapsed, countdown, check time); [3]
                            // disable fields (status, notice, images disabled, version); [4] kept
                            // across a partial reset; [5] last write time. Fields inside an entry
                            // are joined with "‡".
                            State = new List<string> { "", "", "", "", "", "" };
                            State[0] = DeviceKey();
                            State[1] = Utility.ListToString(new List<string> { "0", "0", "", "" }, "‡");
                            State[2] = Utility.ListToString(new List<string> { "0", "", "", "0", "0", "0", "" }, "‡");
                            State[3] = Utility.ListToString(new List<string> { "0", "", false.ToString(), "" }, "‡");
                            // Storage must already be loaded here. Entry 4 survives unless
                            // FullReset is set.
                            State[4] = FullReset ? "" : Storage[4];
                            State[5] = DateTime.Now.ToString();
                            // The in-memory copy is replaced before the files are written, so both
                            // hold the same list.
                            Storage = State.ToArray();
                            for (int i = 0; i <= 2; i++)
                            {
                                // The same list goes to all three sources, and every command in
                                // this method rewrites all three.
                                Utility.SaveListFile(GetSource(i), State, "±", true);
                            }

                            // Settings are reset, saved and then backed up, so the backup matches
                            // as well.
                            Settings.Reset(FullReset);
                            Settings.Save();
                            Settings.Backup();

                            if (FullReset)
                            {
                                // A full reset deletes the files just written, together with the
                                // settings file and its backup, so none of the old state remains
                                // on disk.
                                var Sources = new[] { GetSource(0), GetSource(1), GetSource(2), SettingsFilePath, SettingsBackupFilePath };
                                foreach (var Source in Sources)
                                {
                                    if (File.Exists(Source))
                                    {
                                        File.Delete(Source);
                                    }
                                }
                            }
                            else if (!Restart)
                            {
                                // Refresh touches views, so it is posted to the UI thread, since
                                // this method can run off it. It is skipped when a shutdown
                                // follows.
                                Home.RunOnUiThread(() => ((Screen_Home)Home).Refresh());
                            }

                            if (FullReset || Restart)
                            {
                                Result = ExecutionResults.Shutdown;
                            }
                            else
                            {
                                Result = ExecutionResults.Continue;
                                ServiceTimer.ReStart();
                            }
                            break;
                        }
                    case Web.WebCommands.Unlock:
                        {
                            // 2 marks an unlock by redeem code (no intent), and 3 marks one that
                            // arrived as a command with an intent. The same value goes into the
                            // store and into Settings.
                            int Method = (Data.Intent == null) ? 2 : 3;
                            string Parcel = (Data.Intent != null) ? "COMMAND" : "REDEEM CODE";

                            State = new List<string>(GetStore(null));
                            // WriteState's first argument matches the number of fields in that
                            // entry: 4 for entries 1 and 3, 7 for entry 2.
                            State[1] = Utility.WriteState(4, State[1], 0, "1", "‡");
                            State[1] = Utility.WriteState(4, State[1], 1, Method.ToString(), "‡");
                            State[1] = Utility.WriteState(4, State[1], 2, Parcel, "‡");
                            State[1] = Utility.WriteState(4, State[1], 3, DateTime.Now.ToString(), "‡");
                            // Trial status 4 is written alongside the unlock and mirrored in
                            // Settings.TrialStatus below.
                            State[2] = Utility.WriteState(7, State[2], 0, "4", "‡");
                            State[5] = DateTime.Now.ToString();
                            // The changed list is handed back with GetStore(State) before the
                            // three files are written.
                            GetStore(State);
                            for (int i = 0; i <= 2; i++)
                            {
                                Utility.SaveListFile(GetSource(i), State, "±", true);
                            }

                            Settings.UnlockedStatus = true;
                            Settings.UnlockMethod = Method;
                            Settings.UnlockDate = DateTime.Now.ToString();
                            Settings.UnlockParcel = Parcel;
                            Settings.TrialStatus = 4;
                            Settings.Save();

                            Home.RunOnUiThread(() => ((Screen_Home)Home).Refresh());
                            Result = ExecutionResults.Continue;
                            break;
                        }
                    case Web.WebCommands.Disable:
                        {
                            // The timer is stopped and never restarted here. This command always
                            // ends in Shutdown.
                            ServiceTimer.Stop();

                            State = new List<string>(GetStore(null));
                            State[3] = Utility.WriteState(4, State[3], 0, "1", "‡");
                            // Field 3 records the version target from [1], which may be "ALL".
                            State[3] = Utility.WriteState(4, State[3], 3, Parts[1], "‡");
                            // The store keeps the notice through ZipText, while Settings keeps it
                            // as received. The same notice is also shown by the prompt after the
                            // switch, before Shutdown is returned.
                            State[3] = Utility.WriteState(4, State[3], 1, Utility.ZipText(Parts[3]), "‡");
                            State[5] = DateTime.Now.ToString();
                            GetStore(State);
                            for (int i = 0; i <= 2; i++)
                            {
                                Utility.SaveListFile(GetSource(i), State, "±", true);
                            }

                            Settings.DisableStatus = true;
                            Settings.DisableNotice = Parts[3];
                            Settings.Save();
                            Settings.Backup();

                            Result = ExecutionResults.Shutdown;
                            break;
                        }
                    case Web.WebCommands.FreeTrial:
                        {
                            // Both arguments are parsed before anything is written.
                            int TrialStatus = int.Parse(Parts[4]);
                            int TrialHours = int.Parse(Parts[5]);

                            State = new List<string>(GetStore(null));
                            State[2] = Utility.WriteState(7, State[2], 0, TrialStatus.ToString(), "‡");
                            // Only status 1 starts a trial: server start from Data.Time, device
                            // start now, elapsed 0, countdown 60, next check now. Any other status
                            // changes field 0 only and keeps the earlier trial dates.
                            if (TrialStatus == 1)
                            {
                                string Now = DateTime.Now.ToString();
                                State[2] = Utility.WriteState(7, State[2], 1, Data.Time, "‡");
                                State[2] = Utility.WriteState(7, State[2], 2, Now, "‡");
                                State[2] = Utility.WriteState(7, State[2], 3, TrialHours.ToString(), "‡");
                                State[2] = Utility.WriteState(7, State[2], 4, "0", "‡");
                                State[2] = Utility.WriteState(7, State[2], 5, "60", "‡");
                                State[2] = Utility.WriteState(7, State[2], 6, Now, "‡");

                                Settings.TrialServerStartDate = Data.Time;
                                Settings.TrialDeviceStartDate = Now;
                                Settings.TrialDurationInHours = TrialHours;
                                Settings.TrialElapsedInHours = 0f;
                                Settings.TrialCheckCountdown = 60;
                                Settings.TrialCheckTime = Now;
                            }
                            State[5] = DateTime.Now.ToString();
                            GetStore(State);
                            for (int i = 0; i <= 2; i++)
                            {
                                Utility.SaveListFile(GetSource(i), State, "±", true);
                            }

                            Settings.TrialStatus = TrialStatus;
                            Settings.Save();

                            Home.RunOnUiThread(() => ((Screen_Home)Home).Refresh());
                            Result = ExecutionResults.Continue;
                            break;
                        }
                    case Web.WebCommands.SendReport:
                        {
                            // This only sets and saves the flag.
                            Settings.DeviceReportRequested = true;
                            Settings.Save();
                            Result = ExecutionResults.Continue;
                            break;
                        }
                    case Web.WebCommands.UpdateContent:
                        {
                            // The package in [4] is saved under UpdatesFolder first and then
                            // applied by CheckAndUpdateContent. A package that fails to parse is
                            // still saved, as a blank one.
                            new ContentUpdatePackage(Parts[4]).Save();
                            CheckAndUpdateContent();
                            Result = ExecutionResults.Continue;
                            break;
                        }
                    case Web.WebCommands.DisableImages:
                        {
                            State = new List<string>(GetStore(null));
                            // Field 2 of entry 3 holds the images-disabled flag, written as
                            // "True".
                            State[3] = Utility.WriteState(4, State[3], 2, true.ToString(), "‡");
                            State[5] = DateTime.Now.ToString();
                            GetStore(State);
                            for (int i = 0; i <= 2; i++)
                            {
                                Utility.SaveListFile(GetSource(i), State, "±", true);
                            }

                            Settings.ImagesDisabled = true;
                            Settings.Save();
                            Settings.Backup();

                            Home.RunOnUiThread(() => ((Screen_Home)Home).Refresh());
                            Result = ExecutionResults.Continue;
                            break;
                        }
                }

                // Show any message attached to the command
                if (!string.IsNullOrEmpty(Parts[3]))
                {
                    // This runs for every command that gets this far, including Reset and Disable
                    // before their Shutdown result is returned.
                    var Notice = new ApplicationNotification(Parts[3]);
                    if (!string.IsNullOrEmpty(Notice.Title) || !string.IsNullOrEmpty(Notice.Message))
                    {
                        await ShowPrompt(Context, Notice.Title, Notice.Message, "OK", "", "", true);
                    }
                }
            }
            catch
            {
                // Any exception returns None. Steps already completed, such as files written or
                // the timer stopped, are not undone.
                Result = ExecutionResults.None;
            }
            return Result;
        }

        /// <summary>
        /// A content update package that can be stored to and loaded from a file
        /// </summary>
        internal class ContentUpdatePackage
        {
            /// <summary>
            /// Describes the package types that can be downloaded
            /// </summary>
            public enum Actions
            {
                /// <summary>
                /// Undefined 
                /// </summary>
                None,
                /// <summary>
                /// The operation is to be interpreted as an insert
                /// </summary>
                Add,
                /// <summary>
                /// The operation is to be interpreted as an increamental update
                /// </summary>
                Edit,
                /// <summary>
                /// The operation is to be interpreted as a complete record overwrite
                /// </summary>
                Overwrite,
                /// <summary>
                /// The operation is to be interpreted as a records delete
                /// </summary>
                Delete,
                /// <summary>
                /// The operation is to be interpreted as a records disable but not delete
                /// </summary>
                Disable,
                /// <summary>
                /// The operation is to be interpreted as a records removal (handled like Delete)
                /// </summary>
                Remove
            }
            /// <summary>
            /// Describes the package types that can be downloaded
            /// </summary>
            public enum Types
            {
                /// <summary>
                /// Undefined 
                /// </summary>
                None = 0,
                /// <summary>
                /// A new disease, leave the value empty, this will be used in Translate()
                /// </summary>
                DISEASE = 1,
                /// <summary>
                /// Update disease's other names
                /// </summary>
                DISEASE_OtherNames = 2,
                /// <summary>
                /// Update disease's category
                /// </summary>
                DISEASE_Category = 3,
                /// <summary>
                /// Update disease's affects
                /// </summary>
                DISEASE_Affects = 4,
                /// <summary>
                /// Update diseases's age effected
                /// </summary>
                DISEASE_AgeAffected = 5,
                /// <summary>
                /// Update disease's occurrence
                /// </summary>
                DISEASE_Occurrence = 6,
                /// <summary>
                /// Update disease's infectious level
                /// </summary>
                DISEASE_InfectiousLevel = 7,
                /// <summary>
                /// Update disease's mortality level
                /// </summary>
                DISEASE_MortalityLevel = 8,
                /// <summary>
                /// Update disease's special notes
                /// </summary>
                DISEASE_SpecialNote = 9,
                /// <summary>
                /// Update disease's description
                /// </summary>
                DISEASE_Description = 10,
                /// <summary>
                /// Update disease's treatment
                /// </summary>
                DISEASE_Treatment = 11,
                /// <summary>
                /// Update disease's prevention
                /// </summary>
                DISEASE_Prevention = 12,
                /// <summary>
                /// Update disease's symptom notes
                /// </summary>
                DISEASE_SymptomNotes = 13,
                /// <summary>
                /// Update disease's symptoms tree
                /// </summary>
                DISEASE_Symptoms = 14,
                /// <summary>
                /// Update disease's see also references
                /// </summary>
                DISEASE_SeeAlso = 15,
                /// <summary>
                /// Update disease's diagnosis weights tree
                /// </summary>
                DISEASE_DiagnosisWeights = 16,
                /// <summary>
                /// Update disease's diagnosis constants across all birds
                /// </summary>
                DISEASE_BirdDiagnosisConstants = 17,
                /// <summary>
                /// Update disease's diagnosis constants the respective symptoms
                /// </summary>
                DISEASE_SymptomDiagnosisConstants = 18,

                /// <summary>
                /// A new symptom, leave the value empty, this will be used in Translate()
                /// </summary>
                SYMPTOM = 21,
                /// <summary>
                /// Update symptom's definition
                /// </summary>
                SYMPTOM_Definition = 22,
                /// <summary>
                /// Update symptom's category
                /// </summary>
                SYMPTOM_Category = 23,
                /// <summary>
                /// Update symptom's photo count
                /// </summary>
                SYMPTOM_PhotoCount = 24,
                /// <summary>
                /// Update symptom's diseases tree
                /// </summary>
                SYMPTOM_SymptomsOf = 25,
                /// <summary>
                /// Update symptom's diagnosis constants
                /// </summary>
                SYMPTOM_DiagnosisConstants = 26,
                /// <summary>
                /// Update symptom's description
                /// </summary>
                SYMPTOM_Description = 27,

                /// <summary>
                /// A new Biosecurity topic, leave the value empty, this will be used in Translate()
                /// </summary>
                BIOSECURITY = 31,
                /// <summary>
                /// Update biosecurity's description
                /// </summary>
                BIOSECURITY_Description = 32,
                /// <summary>
                /// Update biosecurity's sub topic
                /// </summary>
                BIOSECURITY_SubTopic = 33,
                /// <summary>
                /// Update biosecurity's bullet points
                /// </summary>
                BIOSECURITY_BulletPoints = 34,

                /// <summary>
                /// A new sign entry
                /// </summary>
                SIGNS_SignCode = 41,
                /// <summary>
                /// Update sign category code
                /// </summary>
                SIGNS_CategoryCode = 42,
                /// <summary>
                /// Update sign category name
                /// </summary>
                SIGNS_CategoryName = 43,
                /// <summary>
                /// Update sign's sign name
                /// </summary>
                SIGNS_SignName = 44,
                /// <summary>
                /// Update sign's description
                /// </summary>
                SIGNS_Description = 45,

                /// <summary>
                /// A new disease's list of other names
                /// </summary>
                DISEASE_NAMES = 51,

                /// <summary>
                /// A new photo entry
                /// </summary>
                IMAGES = 61,
            }

            /// <summary>
            /// Base category of this package
            /// </summary>
            public DatabaseRecords Category { get; private set; }
            /// <summary>
            /// Specific package type of this package
            /// </summary>
            public Types Type { get; private set; }
            /// <summary>
            /// Package action to be performed
            /// </summary>
            public Actions Action { get; private set; }
            /// <summary>
            /// Date and time this package was created
            /// </summary>
            public DateTime Time { get; private set; }
            /// <summary>
            /// Unique identity string of this package
            /// </summary>
            public string Key { get; private set; } = "";
            /// <summary>
            /// The payload in this package
            /// </summary>
            public string Data { get; private set; } = "";
            /// <summary>
            /// The unique identity of this package. Useful for downloaded images
            /// </summary>
            public string ID { get; private set; } = "";
            /// <summary>
            /// Resolves the Category property int to a more human friendly string.
            /// Values are: DISEASES, SYMPTOMS, BIOSECURITY, SIGNS, IMAGES or empty if "Category" is not within any of these selections.
            /// </summary>
            public string CategoryName { get { return GetCategoryName( Category ); } }
            /// <summary>
            /// Full path of the file storing this package
            /// </summary>
            public string Path { get { return Utility.CreateFile( UpdatesFolder, FileTitle, FileExtension ); } }
            /// <summary>
            /// The file title of this package
            /// </summary>
            public string FileTitle { get { return CategoryName + ID + "_" + Utility.CreateTimeStamp( Time, true, true ); } }
            /// <summary>
            /// The file extension of this package
            /// </summary>
            public static string FileExtension { get { return "package"; } }


            /// <summary>
            /// Initializes an instance of this class
            /// </summary>
            /// <param name="Data">A string expected to be generated with the ToString() and Translate methods</param>
            public ContentUpdatePackage(string Data)
            {
                // FromString never throws. An unreadable string gives a package with None
                // category, type and action and with an empty key and data.
                FromString(Data);
            }

            /// <summary>
            /// Gets the type of ContentUpdatePackage at an indicated absolute/full path
            /// </summary>
            /// <param name="Path">The absolute path of the file to check for the package type</param>
            /// <returns>An item in the DatabaseRecords enum</returns>
            public static DatabaseRecords GetPackageType(string Path)
            {
                string Name = "";
                DatabaseRecords Type = DatabaseRecords.None;
                // Each DatabaseRecords value from Diseases to Names is tried in order, and the
                // first whose name occurs anywhere in the path wins, folder names included. Every
                // value in that range needs a name in GetCategoryName, because an empty name
                // matches any path (string.Contains("") is true).
                for (int i = (int)DatabaseRecords.Diseases; i <= (int)DatabaseRecords.Names; i++)
                {
                    Type = (DatabaseRecords)i;
                    Name = GetCategoryName( Type );
                    if (Path.Contains(Name))
                    {
                        return Type;
                    }
                }
                return DatabaseRecords.None;
            }
            /// <summary>
            /// Resolves the Type (DatabaseRecords) int to a more human friendly string.
            /// Values are: DISEASES, SYMPTOMS, BIOSECURITY, SIGNS, IMAGES, NAMES or empty if "Type" is not within any of these selections.
            /// </summary>
            /// <param name="Type">The type to resolve</param>
            /// <returns>A human friendly string of the Category property int</returns>
            public static string GetCategoryName(DatabaseRecords Type)
            {
                // These words also start every package file title and are what GetPackageType
                // searches for. Changing one stops files saved under the old word from being
                // recognised.
                switch (Type)
                {
                    case DatabaseRecords.Diseases:
                        return "DISEASES";
                    case DatabaseRecords.Symptoms:
                        return "SYMPTOMS";
                    case DatabaseRecords.Biosecurity:
                        return "BIOSECURITY";
                    case DatabaseRecords.ClinicalSigns:
                        return "SIGNS";
                    case DatabaseRecords.Images:
                        return "IMAGES";
                    case DatabaseRecords.Names:
                        return "NAMES";
                    default:
                        return "";
                }
            }
            /// <summary>
            /// Opens an ContentUpdatePackage from a path
            /// </summary>
            /// <param name="Path">The file to load</param>
            /// <returns>A ContentUpdatePackage loaded from the file</returns>
            public static ContentUpdatePackage OpenFile(string Path)
            {
                // This throws if the file cannot be read. Content that cannot be parsed still
                // yields a blank package.
                return new ContentUpdatePackage(Utility.UnDistortText(File.ReadAllText(Path)));
            }
            /// <summary>
            /// Opens a ContentUpdatePackage from a path
            /// </summary>
            /// <param name="Path">The file to load</param>
            /// <returns>True if successful, otherwise false</returns>
            public bool Open(string Path)
            {
                try
                {
                    // This returns true even when the content fails to parse, since FromString
                    // handles that itself. Only file errors give false.
                    FromString(Utility.UnDistortText(File.ReadAllText(Path)));
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            /// <summary>
            /// Saves this package
            /// </summary>
            /// <returns>True if successful, otherwise false</returns>
            public bool Save()
            {
                // The path is derived from category, ID and Time, so a blank package is saved
                // under a name built from default values. File.WriteAllText overwrites, so two
                // packages with the same category, ID and time share one file and the later save
                // wins.
                return SaveTo(Path);
            }
            /// <summary>
            /// Saves this package with obfuscated contents to the specified path
            /// </summary>
            /// <param name="Path">Where to save the file</param>
            /// <returns>True if successful, otherwise false</returns>
            public bool SaveTo(string Path)
            {
                try
                {
                    // The text is written through DistortText, and OpenFile and Open reverse it
                    // with UnDistortText. A file written any other way will not read back.
                    File.WriteAllText(Path, Utility.DistortText(ToString()));
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            /// <summary>
            /// Gets the string equivalent of this package
            /// </summary>
            /// <returns>A string of all the elements in this instance</returns>
            public new string ToString()
            {
                // This field order must match the indexes in FromString: ID, Time, Category, Type,
                // Action, Key, Data. Key and Data must not contain "±".
                var Array = new List<string>();
                Array.Add(ID);
                // Time is written in the current culture's format, which DateTime.Parse in
                // FromString expects. A file read under a different culture may fail to parse and
                // become a blank package.
                Array.Add(Time.ToString());
                Array.Add(((int)Category).ToString());
                Array.Add(((int)Type).ToString());
                Array.Add(((int)Action).ToString());
                Array.Add(Key);
                Array.Add(Data);
                // Because of new, this hides object.ToString rather than overriding it. Only calls
                // made through this type reach it; string interpolation or a call through an
                // object reference returns the type name instead.
                return Utility.ListToString(Array, "±");
            }
            /// <summary>
            /// Converts a string to the equivalent elements of this package
            /// </summary>
            /// <param name="Data">A valid string from the ToString method of this class</param>
            internal void FromString(string Data)
            {
                try
                {
                    // Any failure, including a missing field, resets all seven fields, so a
                    // package is never left half filled.
                    var Array = Utility.ListFromString(Data, "±");
                    ID = Array[0];
                    Time = DateTime.Parse(Array[1]);
                    Category = (DatabaseRecords)int.Parse(Array[2]);
                    Type = (Types)int.Parse(Array[3]);
                    Action = (Actions)int.Parse(Array[4]);
                    Key = Array[5];
                    this.Data = Array[6];
                }
                catch
                {
                    ID = "";
                    Time = default(DateTime);
                    Category = DatabaseRecords.None;
                    Type = Types.None;
                    Action = Actions.None;
                    Key = "";
                    this.Data = "";
                }
            }
        }
        /// <summary>
        /// A means of storyng remote application notifications for audit from within the App
        /// </summary>
        internal class ApplicationNotification
        {
            /// <summary>
            /// The unique identity of the notification. Never the same as the time of sending or recieving
            /// </summary>
            public string ID { get; private set; } = "";
            /// <summary>
            /// Notification Title
            /// </summary>
            public string Title { get; private set; } = "";
            /// <summary>
            /// Notification message content
            /// </summary>
            public string Message { get; private set; } = "";
            /// <summary>
            /// Time the remote message was sent
            /// </summary>
            public DateTime SentDate { get; private set; }
            /// <summary>
            /// Time the message was recieved
            /// </summary>
            public DateTime RecievedDate { get; private set; }
            /// <summary>
            /// Whether or not the message has been seen
            /// </summary>
            public bool Seen { get; set; }

            /// <summary>
            /// Initializes a new instance of this class with an option to set the initial content
            /// </summary>
            /// <param name="Title">The title of the messages</param>
            /// <param name="Message">The remote message</param>
            /// <param name="SentDate">The date/time the message was sent</param>
            /// <param name="RecievedDate">The date/time the message was recieved</param>
            /// <param name="Seen">True if its been seen, otherwise false</param>
            public ApplicationNotification(string ID = "", string Title = "", string Message = "", DateTime SentDate = default(DateTime), DateTime RecievedDate = default(DateTime), bool Seen = false)
            {
                this.ID = ID;
                this.Title = Title;
                this.Message = Message;
                this.SentDate = SentDate;
                this.RecievedDate = RecievedDate;
                this.Seen = Seen;
            }
            /// <summary>
            /// Initializes a new instance of this class with an initial string content
            /// </summary>
            /// <param name="Data">The string to translate into the object</param>
            public ApplicationNotification(string Data)
            {
                // With one string argument, C# picks this constructor over the one with optional
                // parameters, because overload resolution prefers the candidate that needs no
                // default arguments filled in. new ApplicationNotification(text) therefore parses
                // the text rather than using it as the ID.
                FromString(Data);
            }

            /// <summary>
            /// Sets the date/time the message was recieved
            /// </summary>
            /// <param name="RecievedDate"></param>
            internal void SetRecievedDate( DateTime RecievedDate )
            {
                this.RecievedDate = RecievedDate;
            }
            /// <summary>
            /// Sets whether or not the message has been seen
            /// </summary>
            /// <param name="Seen">True if its been seen, otherwise false</param>
            internal void SetSeen(bool Seen)
            {
                this.Seen = Seen;
            }
            /// <summary>
            /// Gets the single string equivalent of the objects parameters
            /// </summary>
            /// <returns>A string equivalent of the various objects parameters</returns>
            public new string ToString()
            {
                var Data = new List<string>();

                Data.Add(ID);
                Data.Add(Title);
                Data.Add(Message);
                Data.Add(SentDate.ToString());
                Data.Add(RecievedDate.ToString());
                Data.Add(Seen.ToString());

                // This order must match FromString. Text containing "±" shifts the fields read
                // back.
                return Utility.ListToString(Data, "±");
            }
            /// <summary>
            /// Translates a string to an ApplicationNotification
            /// </summary>
            /// <param name="Data">The string to translate into the object</param>
            internal void FromString(string Data)
            {
                try
                {
                    var Array = Utility.ListFromString(Data, "±");

                    ID = Array[0];
                    Title = Array[1];
                    Message = Array[2];
                    // bool.Parse accepts the "True" or "False" that bool.ToString writes, in any
                    // case.
                    SentDate = DateTime.Parse(Array[3]);
                    RecievedDate = DateTime.Parse(Array[4]);
                    Seen = bool.Parse(Array[5]);
                }
                catch
                {
                    // Any failure blanks every field. Callers treat an empty Title and Message as
                    // a notice that cannot be used.
                    ID = "";
                    Title = "";
                    Message = "";
                    SentDate = default(DateTime);
                    RecievedDate = default(DateTime);
                    Seen = false;
                }
            }
        }
        /// <summary>
        /// The class that handles the applications event logging
        /// </summary>
        internal partial class ApplicationLogging
        {
            /// <summary>
            /// List of keys to  remove because they've been uploaded
            /// </summary>
            private List<string> DeleteKeys = new List<string>();
            /// <summary>
            /// The dictionary of all the logs from the app. 
            /// The key needs to be an identifier of the day that session log is recording.
            /// Should be created as DailyLog.GetKey() from the clasds static method using the date/time your log is being created.
            /// </summary>
            internal Dictionary<string, ApplicationLogging.DailyLog> Logs = new Dictionary<string, ApplicationLogging.DailyLog>();
            /// <summary>
            /// Number of times the logs were flushed
            /// </summary>
            private int FlushCount = 0;
            /// <summary>
            /// The last time an update was made to the logs
            /// </summary>
            private DateTime LastUpdateTime;
            /// <summary>
            /// A counter for the number of save calles since the last save method
            /// </summary>
            private int SaveCounter = 0;

            /// <summary>
            /// Gets the current session of logs. Also handles checkpoints for yesterday and prev. tasks and other maintenance tasks too.
            /// </summary>
            private SessionLog CurrentSession
            {
                get
                {
                    var Now = DateTime.Now;
                    string Key = DailyLog.GetKey(Now);

                    // Check to end last session if it hasnt been ended
                    if (LastUpdateTime.Year != new DateTime().Year)
                    {
                        // EndSession saves, and Save moves LastUpdateTime to now. After the first
                        // call on a new day the two keys match, so this branch fires once per day
                        // change, not on every read.
                        if (DailyLog.GetKey(LastUpdateTime) != Key && LastSession != null)
                        {
                            EndSession(LastSession);
                        }
                    }

                    // Now pick current session
                    if (!Logs.ContainsKey(Key))
                    {
                        // This runs after the previous-day check so that yesterday's open session
                        // is closed before today's entry is added. Reading this property therefore
                        // has side effects: it may close a session, create a day, begin a session
                        // and save.
                        Logs.Add(Key, new DailyLog(Now));
                    }

                    // A day with no sessions, or whose last session has ended, gets a new one, so
                    // callers always receive an open session.
                    if (Logs[Key].Sessions.Count == 0)
                    {
                        BeginSession(Key);
                    }
                    else
                    {
                        if (Logs[Key].Sessions[Logs[Key].Sessions.Count - 1].HasEnded)
                        {
                            BeginSession(Key);
                        }
                    }

                    return Logs[Key].Sessions[Logs[Key].Sessions.Count - 1]; // its always the last one that should be active
                }
            }
            /// <summary>
            /// Gets the last session of the day of the last update, null if none existed yet
            /// </summary>
            private SessionLog LastSession
            {
                get
                {
                    // This uses the same year-1 marker: with no activity recorded yet, there is no
                    // last session.
                    if (LastUpdateTime.Year == new DateTime().Year)
                    {
                        return null;
                    }
                    string Key = DailyLog.GetKey( LastUpdateTime );
                    if ( !Logs.ContainsKey( Key ) )
                    {
                        return null;
                    }
                    if ( Logs[Key].Sessions.Count == 0 ){
                        return null;
                    }
                    // The session is returned whether or not it has already ended. A caller that
                    // ends it again overwrites its EndTime.
                    return Logs[Key].Sessions[Logs[Key].Sessions.Count - 1];
                }
            }

            /// <summary>
            /// Holds daily logs. On_Resume events should create instances of this class and hold on to it, then quickly log the on_pause event and update the creators UpdateLogging() method each on_pause.
            /// All logs should reference a DailyLog class object to avoid having large amounts of logs in string format.
            /// </summary>
            public partial class SessionLog
            {
                /// <summary>
                /// The collection of events recoded in this session
                /// </summary>
                public List<SessionEvent> Events { get; private set; } = new List<SessionEvent>();
                /// <summary>
                /// Time this session began
                /// </summary>
                public DateTime StartTime { get; private set; } = DateTime.Now;
                /// <summary>
                /// Time this session ended
                /// </summary>
                public DateTime EndTime { get; private set; }
                /// <summary>
                /// If this session has ended or not
                /// </summary>
                public bool HasEnded { get { return EndTime.Year != new DateTime().Year; } }
                /// <summary>
                /// How long this session lasted (If ended)
                /// </summary>
                public TimeSpan Duration { get { return EndTime - StartTime; } }

                /// <summary>
                /// Initializes an instance of this class
                /// </summary>
                /// <param name="StartTime">Time this session began</param>
                public SessionLog( DateTime StartTime )
                {
                    // The given start replaces the DateTime.Now initializer.
                    this.StartTime = StartTime;
                }
                /// <summary>
                /// Initializes an instance of this class
                /// </summary>
                /// <param name="Data">A string created from the ToString() method in this class</param>
                public SessionLog(string Data)
                {
                    FromString( Data );
                }

                /// <summary>
                /// Sets the time this session was started
                /// </summary>
                /// <param name="StartingTime">Starting time of the session (Most often, DateTime.Now)</param>
                public void BeginSession( DateTime StartingTime )
                {
                    StartTime = StartingTime;
                }
                /// <summary>
                /// Sets the time this session has ended
                /// </summary>
                /// <param name="EndingTime">The end time of the session</param>
                public void EndSession( DateTime EndingTime )
                {
                    // While EndTime is year 1 the session counts as open. Duration only makes
                    // sense after this is called; before that it is negative.
                    EndTime = EndingTime;
                }
                /// <summary>
                /// Converts this SessionLog to a string fo persitance
                /// </summary>
                /// <returns>A string representation of this class</returns>
                public new string ToString()
                {
                    var Array = new List<string>();

                    Array.Add(StartTime.ToString());
                    Array.Add(EndTime.ToString());
                    foreach (var Event in Events)
                    {
                        Array.Add(Event.ToString());
                    }
                    
                    // The layout is start time, end time, then one "!" entry per event. Events use
                    // ">" internally.
                    return Utility.ListToString(Array, "!");
                }
            }
            /// <summary>
            /// Optional event (activity from what was the original On_Resume) that can be created in the instance of the containing DailyLog.SessionLog timeframe to analyze individual elements of time/session
            /// </summary>
            public class SessionEvent
            {
                /// <summary>
                /// The type of event
                /// </summary>
                public EventTypes Type { get; private set; }
                /// <summary>
                /// Data about the event (Subject)
                /// </summary>
                public string Data { get; private set; } = "";
                /// <summary>
                /// When the event was started on (Since session start time)
                /// </summary>
                public long StartedOn { get; private set; }
                
                /// <summary>
                /// Initializes an instance of this class
                /// </summary>
                /// <param name="StartedOn">The time this event occured</param>
                /// <param name="Type">The type of this event</param>
                /// <param name="Data">Data of the subject</param>
                public SessionEvent( long StartedOn, EventTypes Type, string Data = "" )
                {
                    this.StartedOn = StartedOn;
                    this.Type = Type;
                    this.Data = Data;
                }
                /// <summary>
                /// Initializes an instance of this class
                /// </summary>
                /// <param name="Data">A string created from the ToString() method in this class</param>
                public SessionEvent(string Data)
                {
                    FromString(Data);
                }
                /// <summary>
                /// Converts this SessionEvent to a string fo persitance
                /// </summary>
                /// <returns>A string representation of this class</returns>
                public new string ToString()
                {
                    // Fields are written in the order type, data, offset, joined with ">". A ">"
                    // inside Data shifts the fields read back, and since the result is nested in
                    // SessionLog's "!" list, Data must not contain "!" either.
                    var Array = new List<string>();

                    Array.Add(((int)Type).ToString());
                    Array.Add(Data);
                    Array.Add(StartedOn.ToString());

                    return Utility.ListToString(Array, ">");
                }
                /// <summary>
                /// Reconstructs a SessionEvent instance from a valid string
                /// </summary>
                /// <param name="Data">Valid string returned by the ToString() of this class</param>
                public void FromString(string Data)
                {
                    try
                    {
                        var Array = Utility.ListFromString(Data, ">");

                        Type = (EventTypes)int.Parse(Array[0]);
                        this.Data = Array[1];
                        StartedOn = long.Parse(Array[2]);
                    }
                    catch
                    {
                        // An unreadable entry becomes an Unknown event at offset 0 instead of
                        // failing the whole session.
                        Type = EventTypes.Unknown;
                        this.Data = "";
                        StartedOn = 0L;
                    }
                }

                /// <summary>
                /// Gets the date and time this event began
                /// </summary>
                /// <param name="SessionStartTime">The time the session started</param>
                /// <returns>Date and time time this event began</returns>
                public DateTime StartTime(DateTime SessionStartTime)
                {
                    // For example, a session that started at 10:00:00 with StartedOn 90 gives
                    // 10:01:30.
                    return SessionStartTime.AddSeconds(StartedOn);
                }
                /// <summary>
                /// Gets the date and time this event ended
                /// </summary>
                /// <param name="SessionStartTime">The time the session started</param>
                /// <param name="NextLoggedTime">The time of the event following this event in the collection</param>
                /// <returns>Date and time time this event ended</returns>
                public DateTime EndTime(DateTime SessionStartTime, DateTime NextLoggedTime)
                {
                    // This always equals NextLoggedTime.
                    return StartTime(SessionStartTime).Add(Duration(SessionStartTime, NextLoggedTime));
                }
                /// <summary>
                /// Gets the duration of this event
                /// </summary>
                /// <param name="SessionStartTime">The time the session started</param>
                /// <param name="NextLoggedTime">The time of the event following this event in the collection</param>
                /// <returns>The duration of this event</returns>
                public TimeSpan Duration(DateTime SessionStartTime, DateTime NextLoggedTime)
                {
                    // An event lasts until the next logged time the caller supplies. Continuing
                    // the example, a next event at 10:04:00 gives 2 min 30 s.
                    return NextLoggedTime - StartTime(SessionStartTime);
                }

                /// <summary>
                /// Gets how many seconds into the session the event occured
                /// </summary>
                public static long GetEventStartedOn( DateTime EventStartTime, DateTime SessionStartTime )
                {
                    // The cast truncates toward zero and drops fractions. An event before the
                    // session start gives a negative value.
                    return (long)(EventStartTime - SessionStartTime).TotalSeconds;
                }
            }
            
            /// <summary>
            /// Intializes a new instance of this class
            /// </summary>
            public ApplicationLogging()
            {
                // Open the logs
                Open();

                // Check to end last not ended
                if (LastSession != null)
                {
                    // The session left open by the previous run is closed at its last activity
                    // time as read from the file. If Open has just pruned delete keys, it has
                    // already saved, and that save moved LastUpdateTime to now.
                    EndSession(LastSession);
                }
                
                // Begin a new session
                CurrentSession.BeginSession(DateTime.Now);

                // Log if flushed
                if (FlushCount > 0)
                {
                    // FlushCount holds the line count of the file that Open discarded. It is
                    // logged once and then zeroed, so later saves write 0 and the next start does
                    // not log it again.
                    Log(EventTypes.LogsFlushed, FlushCount.ToString());
                    FlushCount = 0;
                }
            }

            /// <summary>
            /// Logs the specified type, unless the last recorded event has the same type and data.
            /// </summary>
            /// <param name="Type">The event to record</param>
            /// <param name="Data">Any event specific data to inlcude</param>
            public void Log(EventTypes Type, string Data = "")
            {
                var Session = CurrentSession;
                // Only the immediately preceding event is compared. A, A keeps one entry, while A,
                // B, A is recorded in full.
                if ((Session.Events.Count > 0) && (Session.Events[Session.Events.Count - 1].Type == Type && Session.Events[Session.Events.Count - 1].Data == Data))
                {
                    return;
                }

                // StartedOn is whole seconds since the session started. For example, an event
                // logged 95.7 s after the start is stored as 95.
                Session.Events.Add( new SessionEvent( SessionEvent.GetEventStartedOn( DateTime.Now, Session.StartTime ), Type, Data));
                LastUpdateTime = DateTime.Now;

                // Save every few events
                SaveCounter++;
                // A save happens on every fifth recorded event, so up to four events can exist
                // only in memory. Events skipped as duplicates do not count toward the five.
                if (SaveCounter >= 5)
                {
                    Save();
                    SaveCounter = 0;
                }
            }
            /// <summary>
            /// Marks the daily logs by key that has been succesfully uploaded to the server and needs to be deleted.
            /// Call after saving the logs on the servers.
            /// </summary>
            /// <param name="Keys">A list keys to be marked by the "DailyLog.GetKey()" method.</param>
            public void MarkForDelete(List<string> Keys)
            {
                // Keys are only collected here. The logs stay in memory until Open removes them on
                // the next start, after Save has written this list to the file.
                DeleteKeys.AddRange( Keys );
            }
            /// <summary>
            /// Gets the keys of logs of previous dates that are not yet marked for deletion and gathers their data for upload.
            /// The server should call the MarkForDelete method for logs that have been successfully saved to the server.
            /// This serves as a batch approach to the data ready for upload.
            /// </summary>
            /// <param name="UploadCache">The data back to send to the server</param>
            /// <returns>The list of keys marked to be uploaded</returns>
            public List<string> GetUploadKeys(out string UploadCache)
            {
                // Today's log is never offered for upload, because its session is still being
                // written.
                string TodaysKey = DailyLog.GetKey(DateTime.Now);
                // Keys are walked in the reverse of the dictionary's enumeration order.
                var Keys = Logs.Keys.Reverse().ToList();
                var Results = new List<string>();

                UploadCache = "";
                foreach (var Key in Keys)
                {
                    if (Key != TodaysKey)
                    {
                        if (!DeleteKeys.Contains(Key))
                        {
                            Results.Add(Key);
                        }
                        else
                        {
                            // Logs already marked for delete add nothing to the keys or the cache.
                            continue;
                        }

                        // Every returned key has its log in the cache, and each log is prefixed
                        // with "+".
                        UploadCache += "+" + Logs[Key].ToString();
                        // The limit is checked after appending, so the log that crosses 500
                        // characters is still included. For example, logs of 300 and 250
                        // characters give a cache of 301 + 251 = 552 characters and return both
                        // keys.
                        if (UploadCache.Length >= 500) 
                        {
                            break;
                        }
                    }
                }
                return Results;
            }

            /// <summary>
            /// Opens the corresponding datalog from last state of persistance
            /// </summary>
            internal void Open()
            {
                try
                {
                    if (File.Exists(EventLogsFilePath))
                    {
                        var List = Utility.OpenListFile(EventLogsFilePath, true, "|");

                        // 367 lines means 3 header lines plus 364 daily logs. Reaching that count
                        // discards the whole file instead of trimming it, and FlushCount records
                        // how many lines were dropped.
                        if (List.Count >= 367) // 1 year worth + 2 days to have no undelted logs or new day began
                        {
                            FlushCount = List.Count;
                            LastUpdateTime = default(DateTime);
                            DeleteKeys = new List<string>();
                            Logs = new Dictionary<string, DailyLog>();
                            File.Delete(EventLogsFilePath);
                        }
                        else
                        {
                            // The line layout written by Save is: [0] flush count, [1] last update
                            // time, [2] delete keys joined by ";", then one DailyLog per line.
                            FlushCount = List[0].ToInteger(0);
                            // DateTime.Parse uses the current culture, as ToString did in Save. A
                            // value that fails to parse lands in the catch below, and Logs starts
                            // empty.
                            LastUpdateTime = DateTime.Parse(List[1]);
                            DeleteKeys = Utility.ListFromString(List[2], ";");
                            Logs = new Dictionary<string, DailyLog>();

                            for (int i = 3; i < List.Count; i++)
                            {
                                var Log = new DailyLog(List[i]);
                                string Key = DailyLog.GetKey(Log.Day);
                                // If two lines hold the same day, the first one is kept and later
                                // ones are ignored.
                                if (!Logs.ContainsKey(Key))
                                {
                                    Logs.Add(Key, Log);
                                }
                            }

                            // Keys marked by MarkForDelete are only removed here, on the next
                            // open. Save keeps them in the file until then; here they are cleared
                            // and the pruned logs are saved straight away.
                            if (DeleteKeys.Count > 0)
                            {
                                foreach (var Key in DeleteKeys)
                                {
                                    if (Logs.ContainsKey(Key))
                                    {
                                        Logs.Remove(Key);
                                    }
                                }
                                DeleteKeys.Clear();
                                Save();
                            }
                        }
                    }
                    else
                    {
                        LastUpdateTime = default(DateTime);
                        DeleteKeys = new List<string>();
                        Logs = new Dictionary<string, DailyLog>();
                    }
                }
                catch (Exception)
                {
                    // Any read or parse failure starts with empty logs. FlushCount keeps whatever
                    // value it already held.
                    LastUpdateTime = default(DateTime);
                    DeleteKeys = new List<string>();
                    Logs = new Dictionary<string, DailyLog>();
                }
            }
            /// <summary>
            /// Saves the changes made to the event logging
            /// </summary>
            internal void Save()
            {
                var List = new List<string>();

                // Every save also moves LastUpdateTime to now, and both CurrentSession and
                // EndSession depend on this.
                LastUpdateTime = DateTime.Now;
                List.Add(FlushCount.ToString());
                List.Add(LastUpdateTime.ToString());
                List.Add(Utility.ListToString(DeleteKeys, ";"));
                
                foreach (var Log in Logs.Values)
                {
                    List.Add(Log.ToString());
                }

                // The whole dictionary is rewritten on every save.
                Utility.SaveListFile(EventLogsFilePath, List, "|", false);
            }


            /// <summary>
            /// Begins a new session
            /// </summary>
            void BeginSession( string Key )
            {
                Logs[Key].Sessions.Add(new SessionLog(DateTime.Now));
            }
            /// <summary>
            /// Ends an ongoing session
            /// </summary>
            void EndSession(SessionLog ClosingSession)
            {
                // The end time is the last recorded activity, read before Save runs. Save moves
                // LastUpdateTime to the current time, so swapping these two lines would stamp
                // every closed session with the moment it was closed rather than when it was last
                // used.
                ClosingSession.EndSession(LastUpdateTime);
                Save();
            }
        }
    }
}
