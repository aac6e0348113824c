/*
 * Loads, saves and caches the app's reference content in static collections on App: diseases,
 * symptoms, clinical signs, biosecurity topics, disease names and a photo library. LoadDatabase is
 * the entry point. For each record type it reads a .dba file from DatabaseFolder when
 * GetDatabaseFile finds one. Otherwise LoadDefaultDatabase parses the bundled asset text files and
 * writes them back through SaveDatabase, so a later load finds the .dba copy. Photos are built
 * lazily per disease, symptom or topic from asset index files into PhotoLibrary, which
 * SaveImageLibray persists or PurgeImageLibrary trims in minimal-memory mode. ImagesNotLoaded
 * links those two paths by marking that the on-disk image file was not read, so saving has to
 * merge with it rather than overwrite it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;
using Android.Support.V4.Graphics.Drawable;
using Android.Webkit;
using Plugin.InAppBilling;
using Android.Support.V4.Content;

namespace BelroDex
{
    static partial class App
    {
        #region Application bound constants and properties
        /// <summary>
        /// Index constants for a six-slot layout, numbered 0 through 5; the groups below give a
        /// size and per-field indices for four of these slots.
        /// </summary>
        internal const int KEY = 0;
        internal const int LOCK = 1;
        internal const int TRIAL = 2;
        internal const int DISABLE = 3;
        internal const int USER = 4;
        internal const int TIME = 5;

        /// <summary>
        /// Each *_SIZE equals the number of field indices in its group: here 4 covers LOCK_STATUS
        /// through LOCK_DATE. A new field needs the next index and a matching size change.
        /// </summary>
        internal const int LOCK_SIZE = 4;
        internal const int LOCK_STATUS = 0;
        internal const int LOCK_METHOD = 1;
        internal const int LOCK_PARCEL = 2;
        internal const int LOCK_DATE = 3;

        /// <summary>
        /// TRIAL_SIZE of 7 covers indices 0 through 6.
        /// </summary>
        internal const int TRIAL_SIZE = 7;
        internal const int TRIAL_STATUS = 0;
        internal const int TRIAL_SERVERDATE = 1;
        internal const int TRIAL_DEVICEDATE = 2;
        internal const int TRIAL_DURATION = 3;
        internal const int TRIAL_ELAPSED = 4;
        internal const int TRIAL_COUNTDOWN = 5;
        internal const int TRIAL_CHECKTIME = 6;

        internal const int DISABLE_SIZE = 4;
        internal const int DISABLE_STATUS = 0;
        internal const int DISABLE_NOTICE = 1;
        internal const int DISABLE_IMAGES = 2;
        internal const int DISABLE_VERSION = 3;

        /// <summary>
        /// USER_SIZE of 8 covers indices 0 through 7.
        /// </summary>
        internal const int USER_SIZE = 8;
        internal const int USER_ID = 0;
        internal const int USER_NAME = 1;
        internal const int USER_LOCATION = 2;
        internal const int USER_EMAIL = 3;
        internal const int USER_PHONE = 4;
        internal const int USER_INSTALLTIME = 5;
        internal const int USER_REGISTERTIME = 6;
        internal const int USER_CONNECTTIME = 7;

        /// <summary>
        /// The settings, search, messages and log files all sit in the MyDocuments folder.
        /// SettingsBackupFilePath is the exception, pointing at the external storage root.
        /// </summary>
        static string SettingsFilePath
        {
            get { return System.IO.Path.Combine(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyDocuments), "SETTINGS.dat"); }
        }

        static string SettingsBackupFilePath
        {
            get { return System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "BackupData.dat"); }
        }
        static string SearchHistoryFilePath
        {
            get { return System.IO.Path.Combine(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyDocuments), "SEARCH.dat"); }
        }
        static string NotificationsFilePath
        {
            get { return System.IO.Path.Combine(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyDocuments), "MESSAGES.dat"); }
        }
        static string EventLogsFilePath
        {
            get { return System.IO.Path.Combine(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyDocuments), "LOG.dat"); }
        }

        /// <summary>
        /// Each read passes the parent folder and the name to Utility.CreateFolder and returns its
        /// result, so the path is worked out again on every access rather than cached.
        /// </summary>
        internal static string ImagesFolder
        {
            get { return Utility.CreateFolder(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyDocuments), "IMAGES", true); }
        }
        internal static string DatabaseFolder { get { return Utility.CreateFolder(System.Environment.GetFolderPath(
            System.Environment.SpecialFolder.MyDocuments), "DATABASE", true); } }
        internal static string UpdatesFolder { get { return Utility.CreateFolder(System.Environment.GetFolderPath(
            System.Environment.SpecialFolder.MyDocuments), "UPDATES", true); } }
        /// <summary>
        /// Rooted on external storage rather than MyDocuments. ConsultationImagesFolder nests an
        /// IMAGES folder inside this one.
        /// </summary>
        internal static string ConsultationFolder { get { return Utility.CreateFolder(Android.OS.Environment.ExternalStorageDirectory.Path,
            "PDC CONSULTS", true); } }
        internal static string ConsultationImagesFolder { get { return Utility.CreateFolder(ConsultationFolder, "IMAGES", true); } }

        public static Disease CurrentDisease
        {
            get
            {
                // Any failure of the lookup is caught and reported as null, so callers must check
                // for null. This covers SelectedDisease not being a key, SelectedDisease being
                // null, or AllDiseases not yet loaded.
                try
                {
                    return AllDiseases[SelectedDisease];
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion

        #region Default database
        /// <summary>
        /// Rebuilds one record type from the bundled asset text files, replacing that type's
        /// in-memory collection, then optionally writes it to a .dba file. LoadDatabase calls it
        /// with SaveFile true whenever no .dba file is found, so the asset content becomes the
        /// persisted copy.
        /// </summary>
        public static void LoadDefaultDatabase(Context Parent, DatabaseRecords Type, bool SaveFile = true)
        {
            #region Statistics variables
            int Count = 0;
            int CategoryIndex = 0;
            // Eight counters, one per disease category value 0 to 7. A Disease whose Category
            // casts to a value outside that range makes the increment throw
            // IndexOutOfRangeException.
            int[] Categories = { 0, 0, 0, 0, 0, 0, 0, 0 };
            List<string> Lines = null;
            #endregion
            switch (Type)
            {
                #region Diseases
                case DatabaseRecords.Diseases:
                    // Diseases load in two passes and the list file must come first. It creates
                    // each Disease, while the data file only looks up entries that already exist
                    // by name.
                    AllDiseases = new Dictionary<string, Disease>();
                    using (System.IO.Stream Stream = Parent.Assets.Open("DiseaseList.txt"))
                    {
                        Lines = Utility.OpenFileToList(Stream);

                        #region Setup diseases
                        foreach (string Line in Lines)
                        {
                            Disease D = new Disease(Line);
                            // The first disease read becomes the selection only when nothing is
                            // selected yet, so an existing choice is kept across a reload.
                            if (string.IsNullOrEmpty(SelectedDisease))
                            {
                                SelectedDisease = D.Name;
                            }
                            // Example: a disease whose Category casts to 2 raises Categories[2] by
                            // one. Count rises for every line, so it always equals the sum of the
                            // eight counters.
                            CategoryIndex = (int)D.Category;
                            Categories[CategoryIndex] = Categories[CategoryIndex] + 1;
                            Count++;
                            // Dictionary.Add throws on a repeated key, so each line of the list
                            // file must carry a distinct disease name.
                            AllDiseases.Add(D.Name, D);
                        }
                        #endregion
                    }
                    using (System.IO.Stream Stream = Parent.Assets.Open("DiseaseData.txt"))
                    {
                        Lines = Utility.OpenFileToList(Stream);

                        #region Setup diseases
                        foreach (string Line in Lines)
                        {
                            // Every data line must name a disease from the list file; an unknown
                            // name throws KeyNotFoundException and stops the load.
                            Disease D = AllDiseases[Disease.GetName(Line, "|")];
                            string Cache = Line;
                            // Fields 2 to 6 of the '|'-separated line go through Prefetch, which
                            // runs each through Utility.UnDistortText before ReadDetails receives
                            // the line. All other fields pass unchanged.
                            List<int> ToPrefetch = new List<int>();
                            ToPrefetch.Add(2);
                            ToPrefetch.Add(3);
                            ToPrefetch.Add(4);
                            ToPrefetch.Add(5);
                            ToPrefetch.Add(6);
                            D.ReadDetails(Prefetch(Cache, ToPrefetch));
                        }
                        #endregion
                    }
                    // Builds an HTML summary with one line per category: the label, four
                    // non-breaking spaces, a dash, four more spaces and the count, then the bold
                    // total. LoadDatabase builds the same text, so a change to labels or layout
                    // must be made in both places.
                    string Separator = "&nbsp;&nbsp;&nbsp;&nbsp;";
                    DiseaseStatistics = "Viral Diseases" + Separator + "-" + Separator + Categories[0] +
                        "<br>Bacterial Diseases" + Separator + "-" + Separator + Categories[1] +
                        "<br>Fungal Diseases" + Separator + "-" + Separator + Categories[2] +
                        "<br>Internal Parasite Infestations" + Separator + "-" + Separator + Categories[3] +
                        "<br>External Parasite Infestations" + Separator + "-" + Separator + Categories[4] +
                        "<br>Miscellaneous Conditions" + Separator + "-" + Separator + Categories[5] +
                        "<br>Nutritional Deficiencies" + Separator + "-" + Separator + Categories[6] +
                        "<br>Complex Conditons" + Separator + "-" + Separator + Categories[7] +
                        "<p><b>(Total Items = " + Count + ")</b>";
                    break;

                    #endregion

                #region Symptoms
                case DatabaseRecords.Symptoms:
                    // Same two-pass pattern as diseases: the list file creates each Symptom, then
                    // the data file enriches it by name. Only field 2 of each data line goes
                    // through Prefetch.
                    AllSymptoms = new Dictionary<string, Symptom>();
                    using (System.IO.Stream Stream = Parent.Assets.Open("SymptomsList.txt"))
                    {
                        Lines = Utility.OpenFileToList(Stream);

                        #region Setup symptoms
                        foreach (string Line in Lines)
                        {
                            Symptom S = new Symptom(Line);
                            AllSymptoms.Add(S.Name, S);
                        }
                        #endregion
                    }
                    using (System.IO.Stream Stream = Parent.Assets.Open("SymptomsData.txt"))
                    {
                        Lines = Utility.OpenFileToList(Stream);

                        #region Setup symptoms
                        foreach (string Line in Lines)
                        {
                            Symptom S = AllSymptoms[Symptom.GetName(Line, "|")];
                            string Cache = Line;
                            List<int> ToPrefetch = new List<int>();
                            ToPrefetch.Add(2);
                            S.ReadDetails(Prefetch(Cache, ToPrefetch));
                        }
                        #endregion
                    }
                    break;

                    #endregion

                #region Biosecurity
                case DatabaseRecords.Biosecurity:
                    BiosecurityTopics = new Dictionary<string, BiosecurityTopic>();
                    // Unlike the other cases, biosecurity uses a single asset file, and each line
                    // builds a complete topic keyed by its Title. A repeated title throws on Add.
                    Lines = Utility.OpenFileToList(Parent.Assets.Open("BiosecurityData.txt"));
                    foreach (string Line in Lines)
                    {
                        BiosecurityTopic B = new BiosecurityTopic(Line);
                        BiosecurityTopics.Add(B.Title, B);
                    }
                    break;

                #endregion

                #region ClinicalSigns
                case DatabaseRecords.ClinicalSigns:
                    using (System.IO.Stream Stream = Parent.Assets.Open("ClinicalSigns.txt"))
                    {
                        // ClinicalSymptoms.Load parses the clinical signs, and AllSigns is then
                        // taken from it rather than built in this method.
                        ClinicalSymptoms.Load(Utility.OpenDataFile(Stream, false));
                        AllSigns = ClinicalSymptoms.AllClinicalSigns();
                    }
                    break;

                #endregion

                #region Images Database
                case DatabaseRecords.Images:
                    // Images have no asset to read. The library starts empty and fills as photos
                    // are requested by the Load*Images methods.
                    PhotoLibrary = new Dictionary<string, List<Photo>>();
                    break;

                #endregion

                #region Disease names
                case DatabaseRecords.Names:
                    AllDiseaseNames = new Dictionary<string, string>();
                    using (System.IO.Stream Stream = Parent.Assets.Open("DiseaseNames.txt"))
                    {
                        Lines = Utility.OpenFileToList(Stream);
                    }
                    foreach (string Line in Lines)
                    {
                        // Each line is split on '|', with the text before the first bar as the key
                        // and the text after it as the value. A line with no bar throws
                        // IndexOutOfRangeException, and text after a second bar is dropped.
                        string[] Parts = Line.Split(char.Parse("|"));
                        AllDiseaseNames.Add(Parts[0], Parts[1]);
                    }
                    break;

                #endregion
            }
            #region Save database
            // Runs after whichever case was taken, so with SaveFile true even the freshly emptied
            // Images library is written out through SaveDatabase.
            if (SaveFile)
            {
                SaveDatabase(Type);
            }
            #endregion
        }

        #endregion

        #region Databases
        /// <summary>
        /// Fills every content collection in a fixed order, then calls CheckAndUpdateContent. The
        /// order is the photo library, disease names, diseases, symptoms, clinical signs and
        /// biosecurity topics. Each comes from its .dba file when one exists; otherwise
        /// LoadDefaultDatabase fills it from the assets and saves it.
        /// </summary>
        public static void LoadDatabase(Context Parent)
        {
            #region Statistics variables
            int Count = 0;
            int CategoryIndex = 0;
            int[] Categories = { 0, 0, 0, 0, 0, 0, 0, 0 };
            Dictionary<string, string> Entries = null;
            #endregion

            #region Load Images
            string File = "";
            // Runs even in minimal-memory mode. There LoadImageLibrary leaves the library empty
            // and sets ImagesNotLoaded instead of reading the file.
            LoadImageLibrary();
            #endregion

            #region Disease names
            File = GetDatabaseFile(DatabaseRecords.Names);
            if (!string.IsNullOrEmpty(File))
            {
                // Persisted files use "‡" and "†" as delimiters, the same characters SaveDatabase
                // writes with.
                AllDiseaseNames = Utility.OpenDictionaryFile(File, "‡", "†", true);
            }
            else
            {
                LoadDefaultDatabase(Parent, DatabaseRecords.Names, true);
            }
            #endregion

            #region Diseases
            File = GetDatabaseFile(DatabaseRecords.Diseases);
            if (!string.IsNullOrEmpty(File))
            {
                // The counting loop and summary text repeat those in LoadDefaultDatabase, so
                // DiseaseStatistics has the same form whichever source was used.
                Entries = Utility.OpenDictionaryFile(File, true, "‡", "†");
                AllDiseases = new Dictionary<string, Disease>();
                foreach (string Name in Entries.Keys)
                {
                    Disease D = new Disease(Entries[Name]);
                    if (string.IsNullOrEmpty(SelectedDisease))
                    {
                        SelectedDisease = D.Name;
                    }
                    CategoryIndex = (int)D.Category;
                    Categories[CategoryIndex] = Categories[CategoryIndex] + 1;
                    Count++;
                    // Uses the stored key rather than D.Name. SaveDatabase writes the dictionary
                    // key, so keys stay the same across a save and reload.
                    AllDiseases.Add(Name, D);
                }
                string Separator = "&nbsp;&nbsp;&nbsp;&nbsp;";
                DiseaseStatistics = "Viral Diseases" + Separator + "-" + Separator + Categories[0] +
                    "<br>Bacterial Diseases" + Separator + "-" + Separator + Categories[1] +
                    "<br>Fungal Diseases" + Separator + "-" + Separator + Categories[2] +
                    "<br>Internal Parasite Infestations" + Separator + "-" + Separator + Categories[3] +
                    "<br>External Parasite Infestations" + Separator + "-" + Separator + Categories[4] +
                    "<br>Miscellaneous Conditions" + Separator + "-" + Separator + Categories[5] +
                    "<br>Nutritional Deficiencies" + Separator + "-" + Separator + Categories[6] +
                    "<br>Complex Conditons" + Separator + "-" + Separator + Categories[7] +
                    "<p><b>(Total Items = " + Count + ")</b>";
            }
            else
            {
                LoadDefaultDatabase(Parent, DatabaseRecords.Diseases, true);
            }
            #endregion

            #region Symptoms
            File = GetDatabaseFile(DatabaseRecords.Symptoms);
            if (!string.IsNullOrEmpty(File))
            {
                Entries = Utility.OpenDictionaryFile(File, true, "‡", "†");
                AllSymptoms = new Dictionary<string, Symptom>();
                foreach (string Name in Entries.Keys)
                {
                    AllSymptoms.Add(Name, new Symptom(Entries[Name]));
                }
            }
            else
            {
                LoadDefaultDatabase(Parent, DatabaseRecords.Symptoms, true);
            }
            #endregion

            #region ClinicalSigns
            File = GetDatabaseFile(DatabaseRecords.ClinicalSigns);
            if (!string.IsNullOrEmpty(File))
            {
                Entries = Utility.OpenDictionaryFile(File, "‡", "†", true);
                AllSigns = new Dictionary<ClinicalSigns, ClinicalSign>();
                foreach (string Name in Entries.Keys)
                {
                    // Clinical sign keys were saved as the enum's integer value, so they are
                    // parsed back with int.Parse and cast. A non-numeric key throws
                    // FormatException.
                    AllSigns.Add((ClinicalSigns)int.Parse(Name), new ClinicalSign(Entries[Name]));
                }
            }
            else
            {
                LoadDefaultDatabase(Parent, DatabaseRecords.ClinicalSigns, true);
            }
            #endregion

            #region Biosecurity
            File = GetDatabaseFile(DatabaseRecords.Biosecurity);
            if (!string.IsNullOrEmpty(File))
            {
                Entries = Utility.OpenDictionaryFile(File, true, "‡", "†");
                BiosecurityTopics = new Dictionary<string, BiosecurityTopic>();
                foreach (string Title in Entries.Keys)
                {
                    BiosecurityTopics.Add(Title, new BiosecurityTopic(Entries[Title]));
                }
            }
            else
            {
                LoadDefaultDatabase(Parent, DatabaseRecords.Biosecurity, true);
            }
            #endregion

            #region Content updates
            // Runs last, after every collection above has been filled from file or assets.
            CheckAndUpdateContent();
            #endregion
        }
        /// <summary>
        /// Writes one record type back to disk. The target is Path when given, else the existing
        /// .dba file for the type, else a newly created one. Each entry is stored as its key plus
        /// the object's ToString text, which LoadDatabase hands back to the matching constructor.
        /// </summary>
        public static void SaveDatabase(DatabaseRecords Type, string Path = "")
        {
            if (string.IsNullOrEmpty(Path))
            {
                Path = GetDatabaseFile(Type);
                if (string.IsNullOrEmpty(Path))
                {
                    Path = CreateDatabaseFile(Type);
                }
            }
            switch (Type)
            {
                case DatabaseRecords.Diseases:
                    #region Save Diseases
                    Dictionary<string, string> Entries = new Dictionary<string, string>();
                    foreach (string Name in AllDiseases.Keys)
                    {
                        Entries.Add(Name, AllDiseases[Name].ToString());
                    }
                    Utility.SaveDictionaryFile(Path, Entries, "‡", "†", false);
                    #endregion
                    break;
                case DatabaseRecords.Symptoms:
                    #region Save Symptoms
                    Dictionary<string, string> SymptomEntries = new Dictionary<string, string>();
                    foreach (string Name in AllSymptoms.Keys)
                    {
                        SymptomEntries.Add(Name, AllSymptoms[Name].ToString());
                    }
                    Utility.SaveDictionaryFile(Path, SymptomEntries, "‡", "†", false);
                    #endregion
                    break;
                case DatabaseRecords.Biosecurity:
                    #region Save Biosecurity
                    Dictionary<string, string> TopicEntries = new Dictionary<string, string>();
                    foreach (string Title in BiosecurityTopics.Keys)
                    {
                        TopicEntries.Add(Title, BiosecurityTopics[Title].ToString());
                    }
                    Utility.SaveDictionaryFile(Path, TopicEntries, "‡", "†", false);
                    #endregion
                    break;
                case DatabaseRecords.ClinicalSigns:
                    #region Save ClinicalSigns
                    Dictionary<string, string> SignEntries = new Dictionary<string, string>();
                    foreach (ClinicalSigns CS in AllSigns.Keys)
                    {
                        // Enum keys are written as their integer value; a sign whose value is 3 is
                        // stored under "3", which LoadDatabase parses back with int.Parse.
                        SignEntries.Add(((int)CS).ToString(), AllSigns[CS].ToString());
                    }
                    Utility.SaveDictionaryFile(Path, SignEntries, "‡", "†", true);
                    #endregion
                    break;
                case DatabaseRecords.Images:
                    #region Save chached images database
                    // Images ignore the resolved Path, because SaveImageLibray finds or creates
                    // its own file.
                    SaveImageLibray();
                    #endregion
                    break;
                case DatabaseRecords.Names:
                    #region Save disease names
                    // Disease names are already string pairs, so the collection is written as it
                    // is.
                    Utility.SaveDictionaryFile(Path, AllDiseaseNames, "‡", "†", true);
                    #endregion
                    break;
                default:
                    break;
            }
        }

        #region Extra database functions

        /// <summary>
        /// Returns the first .dba file in DatabaseFolder whose full path contains the category name
        /// from ContentUpdatePackage.GetCategoryName, or "" when none matches. Callers treat "" as
        /// "no file yet". The test is a substring match, so the name only has to contain the token.
        /// </summary>
        private static string GetDatabaseFile(DatabaseRecords Type)
        {
            string Token = "";
            Token = ContentUpdatePackage.GetCategoryName(Type);
            foreach (string FullPath in Utility.FindFiles(DatabaseFolder, "dba"))
            {
                if (FullPath.Contains(Token))
                {
                    return FullPath;
                }
            }
            return "";
        }
        /// <summary>
        /// Formats a DateTime with Utility.CreateTimeStamp, then builds the file name through the
        /// string overload.
        /// </summary>
        private static string CreateDatabaseFile(DatabaseRecords Type, DateTime TimeStamp)
        {
            return CreateDatabaseFile(Type, Utility.CreateTimeStamp(TimeStamp, true, true));
        }
        /// <summary>
        /// Builds the file name as category name, "_" and a timestamp, with extension dba. An empty
        /// TimeStamp falls back to a fixed default stamp, so the name always has a stamp after the
        /// underscore.
        /// </summary>
        private static string CreateDatabaseFile(DatabaseRecords Type, string TimeStamp = "")
        {
            string DefaultStamp = Utility.CreateTimeStamp(new DateTime(2018, 8, 01), true, true);
            string Suffix = "_" + (string.IsNullOrEmpty(TimeStamp) ? DefaultStamp : TimeStamp);
            string Prefix = ContentUpdatePackage.GetCategoryName(Type);
            return Utility.CreateFile(DatabaseFolder, Prefix + Suffix, "dba");
        }
        /// <summary>
        /// Reads the timestamp embedded in a .dba file name and returns what Utility.IsNewFromDate
        /// reports for UpdateTime against it. Any failure along the way returns DefaultResult,
        /// which is true unless the caller says otherwise.
        /// </summary>
        private static bool DatabaseFileUpdateCheck(string FilePath, DateTime UpdateTime, bool DefaultResult = true)
        {
            try
            {
                FilePath = FilePath.Replace(".dba", "");
                // Takes everything after the first underscore in the path, once ".dba" is removed,
                // as the stamp text; this mirrors the name CreateDatabaseFile builds.
                DateTime FileTimeStamp = Utility.ReadTimeStamp(FilePath.Substring(FilePath.IndexOf("_") + 1));
                return Utility.IsNewFromDate(UpdateTime, FileTimeStamp);
            }
            catch
            {
                return DefaultResult;
            }
        }

        #endregion
        #endregion

        #region Images database
        /// <summary>
        /// Always replaces PhotoLibrary with a fresh dictionary, then fills it from the images .dba
        /// file unless minimal-memory mode is on.
        /// </summary>
        public static void LoadImageLibrary()
        {
            PhotoLibrary = new Dictionary<string, List<Photo>>();
            string File = GetDatabaseFile(DatabaseRecords.Images);
            if (string.IsNullOrEmpty(File))
            {
                // Makes sure an images file path exists, so the read below has a target even on
                // first run.
                File = CreateDatabaseFile(DatabaseRecords.Images);
            }
            if (Settings.UseMinimalMemory)
            {
                // In minimal-memory mode the cached image folder is deleted and the library stays
                // empty. ImagesNotLoaded tells SaveImageLibray that the disk file was never read.
                Utility.DeleteFolder(ImagesFolder, true);
                ImagesNotLoaded = true;
                return;
            }
            Dictionary<string, string> Cache =
                Utility.OpenDictionaryFile(File, "‡", "†", false);
            // Each key maps to one string holding that key's photos separated by "±". Each piece
            // is parsed back with the Photo string constructor.
            foreach (string Disease in Cache.Keys)
            {
                PhotoLibrary.Add(Disease, new List<Photo>());
                foreach (string PhotoData in Utility.ListFromString(Cache[Disease], "±"))
                {
                    PhotoLibrary[Disease].Add(new Photo(PhotoData));
                }
            }
        }
        /// <summary>
        /// Serialises PhotoLibrary to the images .dba file, the reverse of LoadImageLibrary. Each
        /// key maps to its photos' ToString texts joined by "±".
        /// </summary>
        public static void SaveImageLibray()
        {
            Dictionary<string, string> Cache = new Dictionary<string, string>();
            Dictionary<string, List<Photo>> Others = null;
            string File = GetDatabaseFile(DatabaseRecords.Images);
            if (string.IsNullOrEmpty(File))
            {
                File = CreateDatabaseFile(DatabaseRecords.Images);
            }

            // When the disk file was never read, writing PhotoLibrary alone would drop the entries
            // stored there. The in-memory entries are set aside, the disk entries reloaded, and
            // any in-memory key missing from disk is added, so the file keeps both. For a key
            // present in both, the disk version is written.
            if (ImagesNotLoaded)
            {
                Others = new Dictionary<string, List<Photo>>();
                foreach (string Disease in PhotoLibrary.Keys)
                {
                    Others.Add(Disease, PhotoLibrary[Disease]);
                }
                LoadImageLibrary();
                foreach (string Disease in Others.Keys)
                {
                    if (!PhotoLibrary.ContainsKey(Disease))
                    {
                        PhotoLibrary.Add(Disease, Others[Disease]);
                    }
                }
            }

            foreach (string Disease in PhotoLibrary.Keys)
            {
                List<string> Entries = new List<string>();
                foreach (Photo P in PhotoLibrary[Disease])
                {
                    Entries.Add(P.ToString());
                }
                Cache.Add(Disease, Utility.ListToString(Entries, "±"));
            }

            Utility.SaveDictionaryFile(File, Cache, "‡", "†", false);

            // Puts back the in-memory set captured before the reload, so the merge changes only
            // the file, not what is held in memory.
            if (ImagesNotLoaded)
            {
                PhotoLibrary = Others;
            }
        }

        /// <summary>
        /// Reduces the size of the Photo Library in memory by deleting
        /// entries and their image files once more than 100 photos are cached.
        /// </summary>
        private static void PurgeImageLibrary()
        {
            // Counts photos across all keys first; nothing is removed while the total is 100 or
            // fewer.
            int CachedPhotoCount = 0;
            foreach (string Disease in PhotoLibrary.Keys)
            {
                CachedPhotoCount += PhotoLibrary[Disease].Count;
            }
            if (CachedPhotoCount > 100)
            {
                // Keys are copied with ToList because entries are removed during the loop. Whole
                // keys are dropped in dictionary order, deleting each photo's file, until the
                // total falls below 100. Example: 130 photos whose first two keys hold 20 and 15
                // go to 110, then 95, and stop.
                foreach (string Disease in PhotoLibrary.Keys.ToList<string>())
                {
                    int PhotosInLibrary = PhotoLibrary[Disease].Count;
                    foreach (Photo P in PhotoLibrary[Disease])
                    {
                        System.IO.File.Delete(P.Path);
                    }
                    PhotoLibrary.Remove(Disease);
                    CachedPhotoCount -= PhotosInLibrary;
                    if (CachedPhotoCount < 100)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a disease's photo list, building it from assets on first request. The out
        /// parameters report how many are disease and post-mortem images. For a cached list the
        /// counts are recomputed from each photo's Category.
        /// </summary>
        public static List<Photo> LoadDiseaseImages(Activity Parent, string DiseaseName,
            out int DiseaseImages, out int PostmortemImages, bool NotifyLoading = true)
        {
            DiseaseImages = 0;
            PostmortemImages = 0;
            if (PhotoLibrary.ContainsKey(DiseaseName))
            {
                foreach (Photo P in PhotoLibrary[DiseaseName])
                {
                    if (P.Category == Photo.Categories.DiseaseImage) DiseaseImages++;
                    if (P.Category == Photo.Categories.PostMortemImage) PostmortemImages++;
                }
                return PhotoLibrary[DiseaseName];
            }

            // Index lines have the form name|headers, with headers separated by "~" and each
            // header's fields by "^". Field 1 is parsed as an int, field 2 is the image id, field
            // 3 suffixes the data asset name, field 4 is "Disease" or anything else for
            // post-mortem, and fields 5 and 6 go to the Photo.
            string[] RESOURCE_HEADERS = null;
            string[] RESOURCE = null;
            string RESOURCE_LINE = "";
            string PHOTO_NAME = "";

            if (NotifyLoading)
            {
                // The wording shown depends on UnlockedStatus being set or TrialStatus equal to 1.
                Utility.Notify(Parent, (App.Settings.UnlockedStatus || App.Settings.TrialStatus == 1) ?
                    "Loading Images..." : "Loading...", true);
            }
            using (System.IO.Stream Stream = Parent.Assets.Open("DiseasePhotoResourceIndex.txt"))
            using (System.IO.StreamReader IndexFile = new System.IO.StreamReader(Stream))
            {
                while (!IndexFile.EndOfStream)
                {
                    string[] Parts = IndexFile.ReadLine().Split(char.Parse("|"));
                    // Stops at the first line whose first field matches. The disease must appear
                    // in the index: otherwise RESOURCE_HEADERS stays null, and iterating it below
                    // throws NullReferenceException.
                    if (DiseaseName == Parts[0])
                    {
                        RESOURCE_HEADERS = Parts[1].Split(char.Parse("~"));
                        break;
                    }
                }
            }

            if (!PhotoLibrary.ContainsKey(DiseaseName))
                PhotoLibrary.Add(DiseaseName, new List<Photo>());
            foreach (string Q in RESOURCE_HEADERS)
            {
                RESOURCE = Q.Split(char.Parse("^"));
                // Images whose id is in Settings.HiddenImages are skipped entirely, so they count
                // toward neither total.
                if (!Settings.HiddenImages.Contains(RESOURCE[2]))
                {
                    RESOURCE_LINE = "";
                    // Example: a header whose field 3 is "7" reads the asset
                    // DiseasePhotoData_7.txt and looks for the line whose first field equals the
                    // image id.
                    PHOTO_NAME = "DiseasePhotoData_" + RESOURCE[3] + ".txt";
                    using (System.IO.Stream Stream = Parent.Assets.Open(PHOTO_NAME))
                    using (System.IO.StreamReader ResourceFile = new System.IO.StreamReader(Stream))
                    {
                        while (!ResourceFile.EndOfStream)
                        {
                            string[] Parts = ResourceFile.ReadLine().Split(char.Parse("|"));
                            if (RESOURCE[2] == Parts[0])
                            {
                                // RESOURCE_LINE stays "" when no line matches, and the Photo is
                                // still created with that empty text.
                                RESOURCE_LINE = Parts[1];
                                break;
                            }
                        }
                    }
                    // Any value other than exactly "Disease" counts as post-mortem, the same test
                    // that picks the Photo category below.
                    if (RESOURCE[4] == "Disease") DiseaseImages++; else PostmortemImages++;

                    if (!PhotoLibrary.ContainsKey(DiseaseName))
                        PhotoLibrary.Add(DiseaseName, new List<Photo>());
                    PhotoLibrary[DiseaseName].Add(new Photo(ImagesFolder,
                        (RESOURCE[4] == "Disease") ? Photo.Categories.DiseaseImage
                        : Photo.Categories.PostMortemImage, DiseaseName,
                        RESOURCE_LINE, RESOURCE[5], RESOURCE[2], int.Parse(RESOURCE[1]),
                        RESOURCE[6], true));
                }
            }
            // In minimal-memory mode the library is trimmed and not saved; otherwise it is written
            // out so LoadImageLibrary can restore it later.
            if (App.Settings.UseMinimalMemory)
            {
                PurgeImageLibrary();
            }
            else
            {
                SaveImageLibray();
            }
            return PhotoLibrary[DiseaseName];
        }
        /// <summary>
        /// An index asset gives the start position and the suffix of the data asset. The data asset
        /// lists the symptom's photos, and the list is then rotated so the photo at that start
        /// position comes first. Cached lists are returned unchanged.
        /// </summary>
        public static List<Photo> LoadSymptomImages(Activity Parent, string SymptomName, bool NotifyLoading = true)
        {
            if (PhotoLibrary.ContainsKey(SymptomName))
            {
                return PhotoLibrary[SymptomName];
            }
            int ActivePhotoIndex = 0;
            string PhotoTextFileName = "";
            string PhotoTextFileLine = "";
            if (NotifyLoading)
            {
                Utility.Notify(Parent, (App.Settings.UnlockedStatus || App.Settings.TrialStatus == 1) ?
                    "Loading Images..." : "Loading...", true);
            }
            using (System.IO.Stream Stream = Parent.Assets.Open("SymptomResourceIndex.txt"))
            using (System.IO.StreamReader File = new System.IO.StreamReader(Stream))
            {
                while (!File.EndOfStream)
                {
                    PhotoTextFileLine = File.ReadLine();
                    string[] Parts = PhotoTextFileLine.Split(char.Parse("|"));
                    if (SymptomName == Parts[0])
                    {
                        // Field 2 is the zero-based start position and field 3 the data asset
                        // suffix, so "3" selects SymptomsPhotoData_3.txt. A symptom missing from
                        // the index leaves the file name "", and opening that asset below fails.
                        ActivePhotoIndex = int.Parse(Parts[2]);
                        PhotoTextFileName = "SymptomsPhotoData_" + Parts[3] + ".txt";
                        break;
                    }
                }
            }
            using (System.IO.Stream Stream = Parent.Assets.Open(PhotoTextFileName))
            using (System.IO.StreamReader File = new System.IO.StreamReader(Stream))
            {
                while (!File.EndOfStream)
                {
                    PhotoTextFileLine = File.ReadLine();
                    string[] Parts = PhotoTextFileLine.Split(char.Parse("|"));
                    if (SymptomName == Parts[0])
                    {
                        // Field 2 holds the photos separated by "^", each split on "~". The second
                        // part is passed to Photo before the first.
                        string[] PhotoElements = PhotoTextFileLine.Split(char.Parse("|"))[2].Split(char.Parse("^"));
                        int PhotoIndex = 0;
                        // Add cannot collide here, because a cached key already returned at the
                        // top of the method.
                        PhotoLibrary.Add(SymptomName, new List<Photo>());
                        foreach (string PhotoFileAndCaption in PhotoElements)
                        {
                            PhotoIndex++;
                            // Photo ids are the name plus a one-based counter; the third photo is
                            // the name followed by "_3". The counter advances for hidden photos
                            // too, so the remaining ids stay fixed when some are hidden.
                            if (!Settings.HiddenImages.Contains(SymptomName + "_" + PhotoIndex))
                            {
                                string[] CaptionAndCache = PhotoFileAndCaption.Split(char.Parse("~"));
                                PhotoLibrary[SymptomName].Add(new Photo(ImagesFolder, Photo.Categories.SymptomImage, SymptomName,
                                    CaptionAndCache[1], CaptionAndCache[0], SymptomName + "_" + PhotoIndex, PhotoIndex, "", true));
                            }
                        }
                        break;
                    }
                }
            }
            // Rotates the list so the photo at ActivePhotoIndex leads: with index 2 and photos A B
            // C D E the result is C D E A B. Rotation is skipped when the index is 0 or not below
            // the count after hidden photos were filtered. If the symptom had no line in the data
            // file, no key was added and this lookup throws KeyNotFoundException.
            if (ActivePhotoIndex != 0 && PhotoLibrary[SymptomName].Count > ActivePhotoIndex)
            {
                List<Photo> Rotated = new List<Photo>();
                for (int I = ActivePhotoIndex; I < PhotoLibrary[SymptomName].Count; I++)
                {
                    Rotated.Add(PhotoLibrary[SymptomName][I]);
                }
                PhotoLibrary[SymptomName].RemoveRange(ActivePhotoIndex, Rotated.Count);
                Rotated.AddRange(PhotoLibrary[SymptomName]);
                PhotoLibrary[SymptomName] = Rotated;
            }
            if (App.Settings.UseMinimalMemory)
            {
                PurgeImageLibrary();
            }
            else
            {
                SaveImageLibray();
            }
            return PhotoLibrary[SymptomName];
        }
        /// <summary>
        /// Same flow as LoadSymptomImages, reading BiosecurityResourceIndex.txt and the
        /// BiosecurityPhotoList_ assets and tagging photos as BiosecurityImage. Photo ids are the
        /// topic title plus a one-based counter.
        /// </summary>
        public static List<Photo> LoadBiosecurityImages(Activity Parent, string Topic, bool NotifyLoading = true)
        {
            if (PhotoLibrary.ContainsKey(Topic))
            {
                return PhotoLibrary[Topic];
            }
            int ActivePhotoIndex = 0;
            string PhotoTextFileName = "";
            string PhotoTextFileLine = "";
            if (NotifyLoading)
            {
                Utility.Notify(Parent, (App.Settings.UnlockedStatus || App.Settings.TrialStatus == 1) ?
                    "Loading Images..." : "Loading...", true);
            }
            using (System.IO.Stream Stream = Parent.Assets.Open("BiosecurityResourceIndex.txt"))
            using (System.IO.StreamReader File = new System.IO.StreamReader(Stream))
            {
                while (!File.EndOfStream)
                {
                    PhotoTextFileLine = File.ReadLine();
                    string[] Parts = PhotoTextFileLine.Split(char.Parse("|"));
                    if (Topic == Parts[0])
                    {
                        ActivePhotoIndex = int.Parse(Parts[2]);
                        PhotoTextFileName = "BiosecurityPhotoList_" + Parts[3] + ".txt";
                        break;
                    }
                }
            }
            using (System.IO.Stream Stream = Parent.Assets.Open(PhotoTextFileName))
            using (System.IO.StreamReader File = new System.IO.StreamReader(Stream))
            {
                while (!File.EndOfStream)
                {
                    PhotoTextFileLine = File.ReadLine();
                    string[] Parts = PhotoTextFileLine.Split(char.Parse("|"));
                    if (Topic == Parts[0])
                    {
                        string[] PhotoElements = PhotoTextFileLine.Split(char.Parse("|"))[2].Split(char.Parse("^"));
                        int PhotoIndex = 0;
                        PhotoLibrary.Add(Topic, new List<Photo>());
                        foreach (string PhotoFileAndCaption in PhotoElements)
                        {
                            PhotoIndex++;
                            if (!Settings.HiddenImages.Contains(Topic + "_" + PhotoIndex))
                            {
                                string[] CaptionAndCache = PhotoFileAndCaption.Split(char.Parse("~"));
                                PhotoLibrary[Topic].Add(new Photo(ImagesFolder, Photo.Categories.BiosecurityImage, Topic,
                                    CaptionAndCache[1], CaptionAndCache[0], Topic + "_" + PhotoIndex, PhotoIndex, "", true));
                            }
                        }
                        break;
                    }
                }
            }
            // Same rotation as for symptoms: index 1 over A B C gives B C A.
            if (ActivePhotoIndex != 0 && PhotoLibrary[Topic].Count > ActivePhotoIndex)
            {
                List<Photo> Rotated = new List<Photo>();
                for (int I = ActivePhotoIndex; I < PhotoLibrary[Topic].Count; I++)
                {
                    Rotated.Add(PhotoLibrary[Topic][I]);
                }
                PhotoLibrary[Topic].RemoveRange(ActivePhotoIndex, Rotated.Count);
                Rotated.AddRange(PhotoLibrary[Topic]);
                PhotoLibrary[Topic] = Rotated;
            }
            if (App.Settings.UseMinimalMemory)
            {
                PurgeImageLibrary();
            }
            else
            {
                SaveImageLibray();
            }
            return PhotoLibrary[Topic];
        }
        #endregion

        #region Enhanced viewing
        /// <summary>
        /// Rebuilds DiseaseDisplayList from scratch with only the diseases whose category is in
        /// Settings.DiseaseFilters, in AllDiseases enumeration order. An empty filter set yields an
        /// empty list.
        /// </summary>
        internal static void UpdateDiseaseDisplayList()
        {
            DiseaseDisplayList = new Diseases<Disease>();
            foreach (Disease D in AllDiseases.Values)
            {
                if (App.Settings.DiseaseFilters.Contains(D.Category))
                    DiseaseDisplayList.Add(D);
            }
        }
        /// <summary>
        /// Splits a '|'-separated record, runs Utility.UnDistortText on the fields at the given
        /// indices, and rejoins the fields with '|'. Every index must be below the field count, or
        /// IndexOutOfRangeException is thrown; indices 2 to 6 need at least seven fields.
        /// </summary>
        internal static string Prefetch(string Cache, List<int> Points)
        {
            string[] Parts = Cache.Split(char.Parse("|"));
            foreach (int Index in Points)
            {
                Parts[Index] = Utility.UnDistortText(Parts[Index]);
            }
            string Elements = "";
            for (int I = 0; I < Parts.Length; I++)
            {
                Elements = Elements + ((Elements == "") ? "" : "|") + Parts[I];
            }
            return Elements;
        }

        /// <summary>
        /// !!! IMPORTANT - FUNCTION MUST BE CALLED BEFORE CHANGE OCCURS !!!
        /// Automatically updates the view stack with the current view just
        /// before it is replaced upon navigation.
        /// </summary>
        /// <param name="DiseaseBefore">The disease from the previous view.</param>
        /// <param name="DiseaseAfter">The disease on navigating to.</param>
        internal static void UpdateViewStackBeforeChange(string DiseaseBefore, string DiseaseAfter)
        {
            // One-shot switch: when set, this call records nothing and clears the flag, so only a
            // single navigation is left off the stack.
            if (SuspendDiseaseStack)
            {
                SuspendDiseaseStack = false;
                return;
            }
            // Only a disease with a recorded scroll position is pushed, and moving to the same
            // disease records nothing.
            if (!ScrollRecord.ContainsKey(DiseaseBefore)) return;
            if (DiseaseBefore == DiseaseAfter) return;
            Tuple<string, int, int> E = new Tuple<string, int, int>(DiseaseBefore,
                ScrollRecord[DiseaseBefore].X, ScrollRecord[DiseaseBefore].Y);

            // Consecutive entries for one disease collapse into one. If the top already holds
            // DiseaseBefore it is replaced, keeping that disease's latest scroll position; a top
            // of (X, 0, 120) with E of (X, 0, 340) leaves (X, 0, 340).
            if (App.DiseaseViewStack.Count == 0) DiseaseViewStack.Push(E);
            else
            {
                if (App.DiseaseViewStack.Peek().Item1 != E.Item1) DiseaseViewStack.Push(E);
                else
                {
                    App.DiseaseViewStack.Pop();
                    App.DiseaseViewStack.Push(E);
                }
            }
        }
        #endregion

        #region Utility functions
        /// <summary>
        /// Returns the zero-based position of the first match in the chosen collection's Values
        /// enumeration, or -1 when nothing matches or the kind is not handled. A match on the third
        /// disease returns 2. The position follows dictionary order, the same order
        /// UpdateDiseaseDisplayList walks.
        /// </summary>
        internal static int IndexOf(DataKinds Kind, string NameOrTitle)
        {
            int I = -1;
            switch (Kind)
            {
                case DataKinds.Diseases:
                    foreach (Disease D in App.AllDiseases.Values)
                    {
                        I++;
                        if (D.Name == NameOrTitle)
                        {
                            return I;
                        }
                    }
                    break;

                case DataKinds.Symptoms:
                    foreach (Symptom S in App.AllSymptoms.Values)
                    {
                        I++;
                        if (S.Name == NameOrTitle)
                        {
                            return I;
                        }
                    }
                    break;

                case DataKinds.SymptomAttributes:
                    foreach (ClinicalSign CS in App.AllSigns.Values)
                    {
                        I++;
                        if (CS.Name == NameOrTitle)
                        {
                            return I;
                        }
                    }
                    break;

                case DataKinds.Biosecurity:
                    foreach (BiosecurityTopic B in App.BiosecurityTopics.Values)
                    {
                        I++;
                        if (B.Title == NameOrTitle)
                        {
                            return I;
                        }
                    }
                    break;
                default:
                    break;
            }
            return -1;
        }
        /// <summary>
        /// Compresses each consultation photo toward an equal share of a 50 KB budget, labels each
        /// successfully compressed photo with its size, then saves the consultation. Any exception
        /// is swallowed, and that also skips Consultation.Save.
        /// </summary>
        internal static void CompressAndCacheConsultPhotos(Consult Consultation)
        {
            Point Size = new Point();
            float SizeInBytes = 0;

            // Returning here also keeps the division below from dividing by zero.
            if (Consultation.Photos.Count == 0)
            {
                return;
            }
            try
            {
                // Integer division, so 3 photos get 16 KB each and 50 photos get 1 KB each.
                int TargetSizeInKB = 50 / Consultation.Photos.Count;
                foreach (Photo P in Consultation.Photos)
                {
                    if (P.Compress(TargetSizeInKB, true, out Size, out SizeInBytes))
                    {
                        // The reference text is width, "x", height, then the byte count in KB
                        // rounded to no decimals; 40960 bytes give 40 before formatting.
                        P.SetReference(Size.X + "x" + Size.Y + " ~ " +
                            Utility.FormatNumber((decimal)(SizeInBytes / 1024), 0) + "KB");
                    }
                }
                Consultation.Save();
            }
            catch { }
        }
        #endregion
    }
}
