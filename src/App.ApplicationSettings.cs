/*
 * Holds the app's registration, licence, trial, display, search and diagnosis settings in one
 * object and persists them as a key/value file. The constructor handles two cases. On a first run
 * it resets to defaults, creates an AppID, stamps the install date and saves. On later runs it
 * loads. Load reads the main file, then falls back to the backup and rewrites the main file from
 * it, then falls back to defaults. Compile turns every persisted field into a string entry and
 * OpenFile reads the same keys back, each with a default, so the two must be kept in step key by
 * key. UpdateConnectionDates also rewrites three separate store files.
 */
using System;
using System.Collections.Generic;
using static BelroDex.App.ApplicationLogging;

namespace BelroDex
{
    internal static partial class App
    {
        internal class ApplicationSettings
        {
            /// <summary>
            /// Set by CreateAppID on a first run, by SetIdentity, or from the file; Reset(true)
            /// blanks it.
            /// </summary>
            public string AppID { get; private set; }

            /// <summary>
            /// Kept private so callers read it through FirstRun; only the constructor and
            /// SetIdentity change it.
            /// </summary>
            private bool IsFirstRun;
            /// <summary>
            /// True whenever the main settings file was missing at construction, even if the backup
            /// then restored it.
            /// </summary>
            internal bool IsNewInstall;
            public string RegisterName;
            public string RegisterLocation;
            public string RegisterEmail;
            public string RegisterPhone;
            public string DateRegistered;
            public bool ShowTips;
            public bool ShowImages;
            public bool ShowImageCaption;
            public int ImageSize;
            public int TextSize;
            public int UploadRetries;
            public int MaxUploadRetries;
            public string LastConnectionServerDate;
            public string LastConnectionDeviceDate;
            public bool DeviceReportRequested;
            public string PendingAppPurchaseUpload;
            /// <summary>
            /// Persisted as one string joined with "=", so an item containing "=" would split into
            /// two when reloaded.
            /// </summary>
            public List<string> PendingConsultPurchaseUploads;
            public bool UseMinimalMemory;
            public bool ImagesDisabled;
            public string NextConsultAdTime;
            public string LastSaveTime;
            public string InstallDate;
            public bool UnlockedStatus;
            public int UnlockMethod;
            public string UnlockDate;
            public string UnlockParcel;
            public int TrialStatus;
            public string TrialServerStartDate;
            public string TrialDeviceStartDate;
            public int TrialDurationInHours;
            public float TrialElapsedInHours;
            public int TrialCheckCountdown;
            public string TrialCheckTime;
            public bool DisableStatus;
            public string DisableNotice;
            public List<string> BroadcastTokens;
            public bool StorageViolation;
            public bool HideLowDiagnosisScores;
            public bool ShowDiagnosisSymptomDescriptions;
            public bool DiagnoseWithSymptomWeights;
            public bool DiagnoseWithClassicalBias;
            public bool DiagnoseWithStrictScoring;
            public int DiagnosisPanelPotriatHeight;
            public int DiagnosisPanelLandscapeHeight;
            public string CurrentConsultationFile;
            public int AnimationDelaySecs;
            public bool AnimatePhotos;
            public bool ShowPostmortemImages;
            public bool ShowSymptomImages;
            /// <summary>
            /// Stored as integer category values joined by "#"; see DiseaseFiltersToString and
            /// DiseaseFilterFromString.
            /// </summary>
            public List<Disease.Categories> DiseaseFilters;
            public Diseases<Disease>.Sorting DiseaseSorting;
            public Dictionary<string, string> ContentUpdatePackages;
            public List<string> AppliedUpdates;
            public List<string> HiddenImages;
            public bool SummaryViewExpanded;
            public bool DescriptionViewExpanded;
            public bool SymptomViewExpanded;
            public bool TreatmentViewExpanded;
            public bool PreventionViewExpanded;
            public bool SeeAlsoViewExpanded;
            public bool AttributesViewExpanded;
            public bool AppliesToViewExpanded;
            public bool BiosecurityTopicExpanded;
            public bool BiosecuritySubTopicExpanded;
            public bool SearchDiseases;
            public bool SearchSymptoms;
            public bool SearchBiosecurity;
            public bool SearchMatchword;
            public bool SearchMatchcase;
            /// <summary>
            /// All of these counts except CurrentDisplayedPhotoCount are written by Compile and
            /// read by OpenFile.
            /// </summary>
            internal int CurrentTotalPhotoCount;
            internal int CurrentDisplayedPhotoCount;
            internal int CurrentDiseasePhotoCount;
            internal int CurrentSymptomPhotoCount;
            internal int CurrentPostmortemPhotoCount;

            // Calculated on the fly
            internal int CurrentNonSymptomPhotoCount { get { return CurrentTotalPhotoCount - CurrentSymptomPhotoCount; } }
            
            // Property Accessors
            public bool FirstRun { get { return IsFirstRun; } }
            /// <summary>
            /// Registration is judged only by DateRegistered being non-empty. Reset(true) empties
            /// it, and SetIdentity can set it.
            /// </summary>
            public bool IsRegistered { get { return (DateRegistered != ""); } }

            /// <summary>
            /// Loads the saved settings, or on the first run sets the defaults, a new AppID and the install date, and saves them.
            /// </summary>
            public ApplicationSettings()
            {
                // A missing main file marks a new install, but it is only a first run when the
                // backup is missing too. If a backup exists, Load restores from it.
                IsNewInstall = !System.IO.File.Exists(SettingsFilePath);
                IsFirstRun = IsNewInstall && !System.IO.File.Exists(SettingsBackupFilePath);
                // On the Load path nothing else is set up, so AppID and InstallDate come from
                // whichever file opens.
                if (!IsFirstRun) { Load(); return; }
                // Order matters here. Reset(true) blanks AppID and InstallDate, so both are
                // assigned afterwards, and Save then writes the main file so the next start is not
                // treated as a first run.
                Reset(true);
                AppID = CreateAppID();
                InstallDate = DateTime.Now.ToString();
                Save();
            }

            /// <summary>
            /// Sets the identity structure of the device.
            /// </summary>
            internal void SetIdentity(string AppID, string Name, string Type, string Email, string Phone, string RegisterDate, string InstallDate, string ConnectDate, bool ResetFlags = true)
            {
                // Assigns the fields in memory only; nothing is saved, so a caller must call Save
                // to keep the identity. Both connection dates receive the same ConnectDate.
                this.AppID = AppID;
                RegisterName = Name;
                RegisterLocation = Type;
                RegisterEmail = Email;
                RegisterPhone = Phone;
                DateRegistered = RegisterDate;
                this.InstallDate = InstallDate;
                LastConnectionDeviceDate = ConnectDate;
                LastConnectionServerDate = ConnectDate;
                // With ResetFlags true, FirstRun reads false afterwards. IsNewInstall is left
                // unchanged either way.
                if (ResetFlags)
                    IsFirstRun = false;
            }
            public string Identity()
            {
                // Joins the five registration fields with "!" in a fixed order. A field that
                // itself contains "!" would shift the parts for any reader that splits on it.
                return RegisterName + "!" + RegisterLocation + "!" + RegisterEmail + "!" + RegisterPhone + "!" + DateRegistered;
            }

            /// <summary>
            /// Updates the connection date and also saves the current
            /// state using that date. This should be the preferred
            /// method of updating the connection dates instead of doing
            /// so manually. In addition, save must be called immediately
            /// so we don't risk periodically losing connection data.
            /// </summary>
            public void UpdateConnectionDates(string ServerDate, string DeviceDate)
            {
                // Update the settings' connection dates
                LastConnectionServerDate = ServerDate;
                // The server and device dates are kept separately here, unlike SetIdentity, which
                // uses one date for both.
                LastConnectionDeviceDate = DeviceDate;

                // Save the devices current state using the new connection dates
                Save();

                // Update the saved states' connection dates too
                var Store = new List<string>();
                // GetStore(null) supplies the current store entries. The list must hold at least
                // six entries, because entries 4 and 5 are overwritten below.
                Store.AddRange(GetStore(null));
                // Entry 4 is rewritten through Utility.WriteState with the new device date, and
                // entry 5 takes the current time.
                Store[4] = Utility.WriteState(8, Store[4], 7, DeviceDate, "‡");
                Store[5] = DateTime.Now.ToString();
                // The edited list is passed back to GetStore before being written out; the return
                // value is not used.
                GetStore(Store);
                // The same list goes to all three sources, so they match each other after this
                // call.
                Utility.SaveListFile(GetSource(0), Store, "±", true);
                Utility.SaveListFile(GetSource(1), Store, "±", true);
                Utility.SaveListFile(GetSource(2), Store, "±", true);
            }

            /// <summary>
            /// With Full false, the identity fields and InstallDate are kept, which lets Load fall
            /// back to defaults without losing identity. The values set here match the defaults
            /// OpenFile uses for missing keys, so a change to one should be made in both.
            /// </summary>
            public void Reset(bool Full = false)
            {
                if (Full)
                {
                    AppID = "";
                    RegisterName = "";
                    RegisterLocation = "";
                    RegisterEmail = "";
                    RegisterPhone = "";
                    DateRegistered = "";
                    InstallDate = "";
                }
                ShowTips = false;
                ShowImages = true;
                ShowImageCaption = true;
                ImageSize = 1;
                TextSize = 0;
                UploadRetries = 0;
                MaxUploadRetries = 10;
                LastConnectionServerDate = "";
                LastConnectionDeviceDate = "";
                DeviceReportRequested = false;
                PendingAppPurchaseUpload = "";
                PendingConsultPurchaseUploads = new List<string>();
                UseMinimalMemory = false;
                // Every reset schedules the next consult ad a random number of days ahead, drawn
                // from Utility.CreateRandomNumber(1, 7).
                NextConsultAdTime = DateTime.Now.AddDays(Utility.CreateRandomNumber(1, 7)).ToString();
                UnlockedStatus = false;
                UnlockMethod = 0;
                UnlockDate = "";
                UnlockParcel = "";
                TrialStatus = 0;
                TrialServerStartDate = "";
                TrialDeviceStartDate = "";
                TrialDurationInHours = 0;
                TrialElapsedInHours = 0f;
                TrialCheckCountdown = 60;
                TrialCheckTime = "";
                DisableStatus = false;
                DisableNotice = "";
                BroadcastTokens = new List<string>();
                StorageViolation = false;
                HideLowDiagnosisScores = true;
                ShowDiagnosisSymptomDescriptions = true;
                DiagnoseWithSymptomWeights = false;
                DiagnoseWithClassicalBias = false;
                DiagnoseWithStrictScoring = false;
                DiagnosisPanelPotriatHeight = 0;
                DiagnosisPanelLandscapeHeight = 0;
                CurrentConsultationFile = "";
                AnimationDelaySecs = 6;
                AnimatePhotos = true;
                ShowPostmortemImages = true;
                ShowSymptomImages = true;
                // Filters start with these eight categories selected.
                DiseaseFilters = new List<Disease.Categories> { Disease.Categories.Viral, Disease.Categories.Bacterial, Disease.Categories.Fungal, Disease.Categories.Condition, Disease.Categories.Complex, Disease.Categories.Deficiency, Disease.Categories.InternalParasite, Disease.Categories.ExternalParasite };
                DiseaseSorting = Diseases<Disease>.Sorting.Alphabetical;
                // Rebuilt by calling FindContentUpdatePackages rather than simply emptied.
                ContentUpdatePackages = FindContentUpdatePackages();
                AppliedUpdates = new List<string>();
                HiddenImages = new List<string>();
                SummaryViewExpanded = false;
                DescriptionViewExpanded = false;
                SymptomViewExpanded = false;
                TreatmentViewExpanded = false;
                PreventionViewExpanded = false;
                SeeAlsoViewExpanded = false;
                AttributesViewExpanded = false;
                AppliesToViewExpanded = false;
                BiosecurityTopicExpanded = false;
                BiosecuritySubTopicExpanded = false;
                SearchDiseases = true;
                SearchSymptoms = true;
                SearchBiosecurity = true;
                SearchMatchword = false;
                SearchMatchcase = false;
                CurrentTotalPhotoCount = 0;
                CurrentDiseasePhotoCount = 0;
                CurrentSymptomPhotoCount = 0;
                CurrentPostmortemPhotoCount = 0;
            }
            /// <summary>
            /// Tries the main file first, then the backup. When only the backup opens, Save copies
            /// it into the main file. When both fail, Reset(false) applies defaults but keeps any
            /// identity values already held, and nothing is saved. OpenFile assigns fields one at a
            /// time, so a file that fails partway has already overwritten the earlier fields before
            /// the fallback runs.
            /// </summary>
            public void Load()
            {
                if (!OpenFile(SettingsFilePath))
                {
                    if (!OpenFile(SettingsBackupFilePath))
                    {
                        Reset(false);
                        return;
                    }
                    else
                        Save();
                }
            }
            /// <summary>
            /// Writes only the main file; Backup writes the other one. A pending storage violation
            /// is copied into StorageViolation and then cleared, so it is written once and stays
            /// set from then on.
            /// </summary>
            public void Save()
            {
                // Set a pending storage violation if it occurred
                if (PendingStorageViolation)
                {
                    StorageViolation = true;
                    PendingStorageViolation = false;
                }

                // Save the file
                SaveFile(SettingsFilePath);
            }
            public void Backup()
            {
                // Uses the same layout as Save but skips the pending storage violation step, and
                // like every save it refreshes LastSaveTime through Compile.
                SaveFile(SettingsBackupFilePath);
            }
            /// <summary>
            /// Returns false when the file is missing or when any read throws. Every key has a
            /// default, mostly the same as Reset's, so a file that lacks some keys still loads.
            /// </summary>
            public bool OpenFile(string Path)
            {
                try
                {
                    if (!System.IO.File.Exists(Path)) return false;
                    // These two separators must match the ones SaveFile passes to
                    // Utility.SaveDictionaryFile, or the file will not read back.
                    var Settings = Utility.OpenDictionaryFile(Path, "‡", "†", true);
                    AppID = Utility.ReadDictionary(Settings, "AppID", "");
                    RegisterName = Utility.ReadDictionary(Settings, "RegisterName", "");
                    RegisterLocation = Utility.ReadDictionary(Settings, "RegisterLocation", "");
                    RegisterEmail = Utility.ReadDictionary(Settings, "RegisterEmail", "");
                    RegisterPhone = Utility.ReadDictionary(Settings, "RegisterPhone", "");
                    DateRegistered = Utility.ReadDictionary(Settings, "DateRegistered", "");
                    ShowTips = Utility.ReadDictionary(Settings, "ShowTips", false);
                    ShowImages = Utility.ReadDictionary(Settings, "ShowImages", true);
                    ShowImageCaption = Utility.ReadDictionary(Settings, "ShowImageCaption", true);
                    ImageSize = Utility.ReadDictionary(Settings, "ImageSize", 1);
                    TextSize = Utility.ReadDictionary(Settings, "TextSize", 0);
                    UploadRetries = Utility.ReadDictionary(Settings, "UploadRetries", 0);
                    MaxUploadRetries = Utility.ReadDictionary(Settings, "MaxUploadRetries", 10);
                    LastConnectionServerDate = Utility.ReadDictionary(Settings, "LastConnectionServerDate", "");
                    LastConnectionDeviceDate = Utility.ReadDictionary(Settings, "LastConnectionDeviceDate", "");
                    DeviceReportRequested = Utility.ReadDictionary(Settings, "DeviceReportRequested", false);
                    PendingAppPurchaseUpload = Utility.ReadDictionary(Settings, "PendingAppPurchaseUpload", "");
                    PendingConsultPurchaseUploads = Utility.ListFromString(Utility.ReadDictionary(Settings, "PendingConsultPurchaseUploads", ""), "=");
                    UseMinimalMemory = Utility.ReadDictionary(Settings, "UseMinimalMemory", false);
                    ImagesDisabled = Utility.ReadDictionary(Settings, "ImagesDisabled", false);
                    // A missing NextConsultAdTime gets a fresh random time rather than a fixed
                    // default.
                    NextConsultAdTime = Utility.ReadDictionary(Settings, "NextConsultAdTime", DateTime.Now.AddDays(Utility.CreateRandomNumber(1, 7)).ToString());
                    LastSaveTime = Utility.ReadDictionary(Settings, "LastSaveTime", "");
                    InstallDate = Utility.ReadDictionary(Settings, "InstallDate", "");
                    UnlockedStatus = Utility.ReadDictionary(Settings, "UnlockedStatus", false);
                    UnlockMethod = Utility.ReadDictionary(Settings, "UnlockMethod", 0);
                    // UnlockDate and UnlockParcel default to their current values, so a missing
                    // key leaves them as they were before the call.
                    UnlockDate = Utility.ReadDictionary(Settings, "UnlockDate", UnlockDate);
                    UnlockParcel = Utility.ReadDictionary(Settings, "UnlockParcel", UnlockParcel);
                    TrialStatus = Utility.ReadDictionary(Settings, "TrialStatus", 0);
                    TrialServerStartDate = Utility.ReadDictionary(Settings, "TrialServerStartDate", "");
                    TrialDeviceStartDate = Utility.ReadDictionary(Settings, "TrialDeviceStartDate", "");
                    TrialDurationInHours = Utility.ReadDictionary(Settings, "TrialDurationInHours", 0);
                    TrialElapsedInHours = Utility.ReadDictionary(Settings, "TrialElapsedInHours", 0f);
                    TrialCheckCountdown = Utility.ReadDictionary(Settings, "TrialCheckCountdown", 60);
                    TrialCheckTime = Utility.ReadDictionary(Settings, "TrialCheckTime", "");
                    DisableStatus = Utility.ReadDictionary(Settings, "DisableStatus", false);
                    DisableNotice = Utility.ReadDictionary(Settings, "DisableNotice", "");
                    // Uses the same "=" separator as Compile's ListToString call for
                    // BroadcastTokens.
                    BroadcastTokens = Utility.ListFromString(Utility.ReadDictionary(Settings, "BroadcastTokens", ""), "=");
                    StorageViolation = Utility.ReadDictionary(Settings, "StorageViolation", false);
                    HideLowDiagnosisScores = Utility.ReadDictionary(Settings, "HideLowDiagnosisScores", true);
                    ShowDiagnosisSymptomDescriptions = Utility.ReadDictionary(Settings, "ShowDiagnosisSymptomDescriptions", true);
                    DiagnoseWithSymptomWeights = Utility.ReadDictionary(Settings, "DiagnoseWithSymptomWeights", false);
                    DiagnoseWithClassicalBias = Utility.ReadDictionary(Settings, "DiagnoseWithClassicalBias", false);
                    DiagnoseWithStrictScoring = Utility.ReadDictionary(Settings, "DiagnoseWithStrictScoring", false);
                    DiagnosisPanelPotriatHeight = Utility.ReadDictionary(Settings, "DiagnosisPanelPotriatHeight", 0);
                    DiagnosisPanelLandscapeHeight = Utility.ReadDictionary(Settings, "DiagnosisPanelLandscapeHeight", 0);
                    CurrentConsultationFile = Utility.ReadDictionary(Settings, "CurrentConsultationFile", "");
                    AnimationDelaySecs = Utility.ReadDictionary(Settings, "AnimationDelaySecs", 6);
                    AnimatePhotos = Utility.ReadDictionary(Settings, "AnimatePhotos", true);
                    ShowPostmortemImages = Utility.ReadDictionary(Settings, "ShowPostmortemImages", true);
                    ShowSymptomImages = Utility.ReadDictionary(Settings, "ShowSymptomImages", true);
                    // A malformed value gives an empty filter list rather than failing the whole
                    // load.
                    DiseaseFilters = DiseaseFilterFromString(Utility.ReadDictionary(Settings, "DiseaseFilters", ""));
                    // Stored as an int and cast back with no range check, so any stored number
                    // becomes a Sorting value. Renumbering members would change what saved files
                    // mean.
                    DiseaseSorting = (Diseases<Disease>.Sorting)Utility.ReadDictionary(Settings, "DiseaseSorting", (int)Diseases<Disease>.Sorting.Alphabetical);
                    // Uses the same "^" and "~" pair that Compile passes to
                    // Utility.DictionaryToString; AppliedUpdates and HiddenImages reuse "~" as
                    // their list separator.
                    ContentUpdatePackages = Utility.DictionaryFromString(Utility.ReadDictionary(Settings, "ContentUpdatePackages", ""), "^", "~");
                    AppliedUpdates = Utility.ListFromString(Utility.ReadDictionary(Settings, "AppliedUpdates", ""), "~");
                    HiddenImages = Utility.ListFromString(Utility.ReadDictionary(Settings, "HiddenImages", ""), "~");
                    SummaryViewExpanded = Utility.ReadDictionary(Settings, "SummaryViewExpanded", false);
                    DescriptionViewExpanded = Utility.ReadDictionary(Settings, "DescriptionViewExpanded", false);
                    SymptomViewExpanded = Utility.ReadDictionary(Settings, "SymptomViewExpanded", false);
                    TreatmentViewExpanded = Utility.ReadDictionary(Settings, "TreatmentViewExpanded", false);
                    PreventionViewExpanded = Utility.ReadDictionary(Settings, "PreventionViewExpanded", false);
                    SeeAlsoViewExpanded = Utility.ReadDictionary(Settings, "SeeAlsoViewExpanded", false);
                    AttributesViewExpanded = Utility.ReadDictionary(Settings, "AttributesViewExpanded", false);
                    AppliesToViewExpanded = Utility.ReadDictionary(Settings, "AppliesToViewExpanded", false);
                    BiosecurityTopicExpanded = Utility.ReadDictionary(Settings, "BiosecurityTopicExpanded", false);
                    BiosecuritySubTopicExpanded = Utility.ReadDictionary(Settings, "BiosecuritySubTopicExpanded", false);
                    SearchDiseases = Utility.ReadDictionary(Settings, "SearchDiseases", true);
                    SearchSymptoms = Utility.ReadDictionary(Settings, "SearchSymptoms", true);
                    SearchBiosecurity = Utility.ReadDictionary(Settings, "SearchBiosecurity", true);
                    SearchMatchword = Utility.ReadDictionary(Settings, "SearchMatchword", false);
                    SearchMatchcase = Utility.ReadDictionary(Settings, "SearchMatchcase", false);
                    CurrentTotalPhotoCount = Utility.ReadDictionary(Settings, "CurrentTotalPhotoCount", 0);
                    CurrentDiseasePhotoCount = Utility.ReadDictionary(Settings, "CurrentDiseasePhotoCount", 0);
                    CurrentSymptomPhotoCount = Utility.ReadDictionary(Settings, "CurrentSymptomPhotoCount", 0);
                    CurrentPostmortemPhotoCount = Utility.ReadDictionary(Settings, "CurrentPostmortemPhotoCount", 0);
                    // Reaching this point means every key was read without an exception.
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            /// <summary>
            /// The shared writer behind Save and Backup; because it calls Compile each time,
            /// LastSaveTime changes on every write.
            /// </summary>
            void SaveFile(string Path)
            {
                // Compile the settings into a string and save it
                Utility.SaveDictionaryFile(Path, Compile(), "‡", "†", true);
            }
            /// <summary>
            /// Builds the key/value form of every persisted field. It also sets LastSaveTime to now
            /// before writing it, so compiling has that side effect even if the result is never
            /// saved. Booleans and numbers are written with ToString and read back through the
            /// typed ReadDictionary calls in OpenFile. A key added here needs a matching read
            /// there.
            /// </summary>
            internal Dictionary<string, string> Compile()
            {
                Dictionary<string, string> Settings = new Dictionary<string, string>();
                LastSaveTime = DateTime.Now.ToString();
                Utility.WriteDictionary(ref Settings, "AppID", AppID);
                Utility.WriteDictionary(ref Settings, "RegisterName", RegisterName);
                Utility.WriteDictionary(ref Settings, "RegisterLocation", RegisterLocation);
                Utility.WriteDictionary(ref Settings, "RegisterEmail", RegisterEmail);
                Utility.WriteDictionary(ref Settings, "RegisterPhone", RegisterPhone);
                Utility.WriteDictionary(ref Settings, "DateRegistered", DateRegistered);
                Utility.WriteDictionary(ref Settings, "ShowTips", ShowTips.ToString());
                Utility.WriteDictionary(ref Settings, "ShowImages", ShowImages.ToString());
                Utility.WriteDictionary(ref Settings, "ShowImageCaption", ShowImageCaption.ToString());
                Utility.WriteDictionary(ref Settings, "ImageSize", ImageSize.ToString());
                Utility.WriteDictionary(ref Settings, "TextSize", TextSize.ToString());
                Utility.WriteDictionary(ref Settings, "UploadRetries", UploadRetries.ToString());
                Utility.WriteDictionary(ref Settings, "MaxUploadRetries", MaxUploadRetries.ToString());
                Utility.WriteDictionary(ref Settings, "LastConnectionServerDate", LastConnectionServerDate);
                Utility.WriteDictionary(ref Settings, "LastConnectionDeviceDate", LastConnectionDeviceDate);
                Utility.WriteDictionary(ref Settings, "DeviceReportRequested", DeviceReportRequested.ToString());
                Utility.WriteDictionary(ref Settings, "PendingAppPurchaseUpload", PendingAppPurchaseUpload);
                // Lists and dictionaries are flattened into single strings first, using the same
                // separators that OpenFile splits on.
                Utility.WriteDictionary(ref Settings, "PendingConsultPurchaseUploads", Utility.ListToString(PendingConsultPurchaseUploads, "="));
                Utility.WriteDictionary(ref Settings, "UseMinimalMemory", UseMinimalMemory.ToString());
                Utility.WriteDictionary(ref Settings, "ImagesDisabled", ImagesDisabled.ToString());
                Utility.WriteDictionary(ref Settings, "NextConsultAdTime", NextConsultAdTime);
                Utility.WriteDictionary(ref Settings, "LastSaveTime", LastSaveTime);
                Utility.WriteDictionary(ref Settings, "InstallDate", InstallDate);
                Utility.WriteDictionary(ref Settings, "UnlockedStatus", UnlockedStatus.ToString());
                Utility.WriteDictionary(ref Settings, "UnlockMethod", UnlockMethod.ToString());
                Utility.WriteDictionary(ref Settings, "UnlockDate", UnlockDate);
                Utility.WriteDictionary(ref Settings, "UnlockParcel", UnlockParcel);
                Utility.WriteDictionary(ref Settings, "TrialStatus", TrialStatus.ToString());
                Utility.WriteDictionary(ref Settings, "TrialServerStartDate", TrialServerStartDate);
                Utility.WriteDictionary(ref Settings, "TrialDeviceStartDate", TrialDeviceStartDate);
                Utility.WriteDictionary(ref Settings, "TrialDurationInHours", TrialDurationInHours.ToString());
                Utility.WriteDictionary(ref Settings, "TrialElapsedInHours", TrialElapsedInHours.ToString());
                Utility.WriteDictionary(ref Settings, "TrialCheckCountdown", TrialCheckCountdown.ToString());
                Utility.WriteDictionary(ref Settings, "TrialCheckTime", TrialCheckTime);
                Utility.WriteDictionary(ref Settings, "DisableStatus", DisableStatus.ToString());
                Utility.WriteDictionary(ref Settings, "DisableNotice", DisableNotice);
                Utility.WriteDictionary(ref Settings, "BroadcastTokens", Utility.ListToString(BroadcastTokens, "="));
                Utility.WriteDictionary(ref Settings, "StorageViolation", StorageViolation.ToString());
                Utility.WriteDictionary(ref Settings, "HideLowDiagnosisScores", HideLowDiagnosisScores.ToString());
                Utility.WriteDictionary(ref Settings, "ShowDiagnosisSymptomDescriptions", ShowDiagnosisSymptomDescriptions.ToString());
                Utility.WriteDictionary(ref Settings, "DiagnoseWithSymptomWeights", DiagnoseWithSymptomWeights.ToString());
                Utility.WriteDictionary(ref Settings, "DiagnoseWithClassicalBias", DiagnoseWithClassicalBias.ToString());
                Utility.WriteDictionary(ref Settings, "DiagnoseWithStrictScoring", DiagnoseWithStrictScoring.ToString());
                Utility.WriteDictionary(ref Settings, "DiagnosisPanelPotriatHeight", DiagnosisPanelPotriatHeight.ToString());
                Utility.WriteDictionary(ref Settings, "DiagnosisPanelLandscapeHeight", DiagnosisPanelLandscapeHeight.ToString());
                Utility.WriteDictionary(ref Settings, "CurrentConsultationFile", CurrentConsultationFile);
                Utility.WriteDictionary(ref Settings, "AnimationDelaySecs", AnimationDelaySecs.ToString());
                Utility.WriteDictionary(ref Settings, "AnimatePhotos", AnimatePhotos.ToString());
                Utility.WriteDictionary(ref Settings, "ShowPostmortemImages", ShowPostmortemImages.ToString());
                Utility.WriteDictionary(ref Settings, "ShowSymptomImages", ShowSymptomImages.ToString());
                Utility.WriteDictionary(ref Settings, "DiseaseFilters", DiseaseFiltersToString());
                // Sorting is written as its integer value, which is what OpenFile casts back.
                Utility.WriteDictionary(ref Settings, "DiseaseSorting", ((int)DiseaseSorting).ToString());
                Utility.WriteDictionary(ref Settings, "ContentUpdatePackages", Utility.DictionaryToString(ContentUpdatePackages, "^", "~"));
                Utility.WriteDictionary(ref Settings, "AppliedUpdates", Utility.ListToString(AppliedUpdates, "~"));
                Utility.WriteDictionary(ref Settings, "HiddenImages", Utility.ListToString(HiddenImages, "~"));
                Utility.WriteDictionary(ref Settings, "SummaryViewExpanded", (SummaryViewExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "DescriptionViewExpanded", (DescriptionViewExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "SymptomViewExpanded", (SymptomViewExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "TreatmentViewExpanded", (TreatmentViewExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "PreventionViewExpanded", (PreventionViewExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "SeeAlsoViewExpanded", (SeeAlsoViewExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "AttributesViewExpanded", (AttributesViewExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "AppliesToViewExpanded", (AppliesToViewExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "BiosecurityTopicExpanded", (BiosecurityTopicExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "BiosecuritySubTopicExpanded", (BiosecuritySubTopicExpanded).ToString());
                Utility.WriteDictionary(ref Settings, "SearchDiseases", (SearchDiseases).ToString());
                Utility.WriteDictionary(ref Settings, "SearchSymptoms", (SearchSymptoms).ToString());
                Utility.WriteDictionary(ref Settings, "SearchBiosecurity", (SearchBiosecurity).ToString());
                Utility.WriteDictionary(ref Settings, "SearchMatchword", (SearchMatchword).ToString());
                Utility.WriteDictionary(ref Settings, "SearchMatchcase", (SearchMatchcase).ToString());
                Utility.WriteDictionary(ref Settings, "CurrentTotalPhotoCount", (CurrentTotalPhotoCount).ToString());
                Utility.WriteDictionary(ref Settings, "CurrentDiseasePhotoCount", (CurrentDiseasePhotoCount).ToString());
                Utility.WriteDictionary(ref Settings, "CurrentSymptomPhotoCount", (CurrentSymptomPhotoCount).ToString());
                Utility.WriteDictionary(ref Settings, "CurrentPostmortemPhotoCount", (CurrentPostmortemPhotoCount).ToString());
                return Settings;
            }
            /// <summary>
            /// Writes each selected category as its integer value, joined by "#", which is the form
            /// DiseaseFilterFromString parses.
            /// </summary>
            string DiseaseFiltersToString()
            {
                var Filters = new List<int>();
                foreach (var Filter in DiseaseFilters)
                    Filters.Add((int)Filter);
                return Utility.ListToString(Filters, "#");
            }
            /// <summary>
            /// Reverses DiseaseFiltersToString. Each number is cast to a category without checking
            /// that such a member exists. Any exception while parsing returns an empty list,
            /// leaving DiseaseFilters empty.
            /// </summary>
            List<Disease.Categories> DiseaseFilterFromString(string Source)
            {
                try
                {
                    var Filters = new List<Disease.Categories>();
                    foreach (var Filter in Utility.NumericListFromString(Source, "#"))
                        Filters.Add((Disease.Categories)Filter);
                    return Filters;
                }
                catch
                {
                    return new List<Disease.Categories>();
                }
            }
        }
    }
}
