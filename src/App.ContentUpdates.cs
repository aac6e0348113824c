/*
 * Derives layout sizes from the screen, restyles tagged text views to the user's text-size
 * setting, and applies update packages found on disk to the in-memory disease, symptom,
 * biosecurity, clinical-sign and name collections. EvaluateUISizes fills shared static size fields
 * that the rest of the app reads. The two UpdateTextAppearance overloads walk a view tree and turn
 * each view's numeric Tag into a style resource, chosen through GetUpdatedTextStyle and
 * Settings.TextSize, and into a text color. For content, FindContentUpdatePackages maps package
 * timestamps to file names in Settings.ContentUpdatePackages. CheckAndUpdateContent filters that
 * map by record type and by age against the current database file, then dispatches each package to
 * a per-type Perform method. When a package succeeds, it writes a new timestamped database file,
 * deletes the old one and records the package ID in Settings.AppliedUpdates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using Android.Content.PM;
using Android.App;
using Android.Content.Res;
using Android.Preferences;

namespace BelroDex
{
	internal static partial class App
	{
        /// <summary>
        /// Recomputes every size field from the current screen each time it runs, and caches
        /// nothing, so it must be called again whenever those fields should reflect a new screen.
        /// Width is taken as the shorter side and height as the longer side, so the results are the
        /// same in either orientation.
        /// </summary>
        internal static void EvaluateUISizes()
        {
            // Rotation aware width and height variables.
            Point _Size = Utility.ScreenSize();
            // For a 640x360 landscape reading this gives width 360 and height 640, the same values
            // as in portrait.
            SCREEN_WIDTH = Math.Min(_Size.X, _Size.Y);
            // These feed the classification below. Large needs both sides above 360 and 600, and
            // Small needs either side below them. Medium is left only for boundary cases. For
            // example, 480x800 is Large, 320x480 is Small, and 360x640 is Medium because 360 is
            // neither above nor below 360.
            SCREEN_HEIGHT = Math.Max(_Size.X, _Size.Y);

            // Evaluate device size.
            if (SCREEN_WIDTH > 360 && SCREEN_HEIGHT > 600)
            { SCREEN_SIZE = ScreenSizes.Large; }
            else if (SCREEN_WIDTH < 360 || SCREEN_HEIGHT < 600)
            { SCREEN_SIZE = ScreenSizes.Small; }
            else { SCREEN_SIZE = ScreenSizes.Medium; }

            // Action bar heights.
            if (SCREEN_SIZE == ScreenSizes.Large)
            { ACTIONBAR_HOME = Utility.ToPixels(SCREEN_HEIGHT) / 10; ACTIONBAR_OTHER = (int)(0.8 * ACTIONBAR_HOME); }
            else
            { ACTIONBAR_HOME = Utility.ToPixels(55); ACTIONBAR_OTHER = Utility.ToPixels(45); }

            // Dialog space.
            int _Gap = SCREEN_HEIGHT / 15;
            // SCREEN_WIDTH and SCREEN_HEIGHT stay in the unit ToPixels takes and are converted
            // only here, so the DIALOG values are pixels. The dialog spans the full short side,
            // and the long side minus a fifteenth taken by integer division: height 640 gives a
            // gap of 42, so the height is ToPixels(598). The action bars above scale with the long
            // side only on Large screens, at a tenth of it with the other bar at 80% truncated;
            // smaller screens use fixed sizes.
            DIALOG_WIDTH = Utility.ToPixels(SCREEN_WIDTH);
            DIALOG_HEIGHT = Utility.ToPixels(SCREEN_HEIGHT - _Gap);

            // Layout widths.
            if (SCREEN_SIZE == ScreenSizes.Large)
            { LOGO_WIDTH = Utility.ToPixels(80); ICON_WIDTH = Utility.ToPixels(50); BUTTON_SIZE = Utility.ToPixels(40); }
            else
            { LOGO_WIDTH = Utility.ToPixels(55); ICON_WIDTH = Utility.ToPixels(40); BUTTON_SIZE = Utility.ToPixels(35); }

            // Button widths.
            TABWIDTH_MIN = (SCREEN_SIZE == ScreenSizes.Large) ? Utility.ToPixels(90) : Utility.ToPixels(60);
            // The maximum is exactly twice the already converted minimum: if ToPixels(60) returned
            // 120, the maximum would be 240 pixels.
            TABWIDTH_MAX = TABWIDTH_MIN * 2;

            // Image size to use with camera capture.
            // Min. height of 250dp to keep image full in capture area.
            int _MinSize = Utility.ToPixels(250);

            // Medium is a third of the converted long side by integer division, raised to the
            // 250-unit minimum when smaller. If ToPixels(640) were 1280 and ToPixels(250) were
            // 500, the third would be 426, so 500 is used.
            IMAGESIZE_MEDIUM = Utility.ToPixels(SCREEN_HEIGHT) / 3;
            if (IMAGESIZE_MEDIUM < _MinSize)
            { IMAGESIZE_MEDIUM = _MinSize; }

            // Small and large are 75% and 125% of the final, clamped medium value and are
            // truncated; with medium 500 they are 375 and 625. They must be computed after the
            // clamp above or they would scale from the unclamped value.
            IMAGESIZE_SMALL = (int)(0.75F * IMAGESIZE_MEDIUM);
            IMAGESIZE_LARGE = (int)(1.25F * IMAGESIZE_MEDIUM);
        }

        /// <summary>
        /// Walks the direct children of Root, recursing into containers and handing every other
        /// child that has a non-null Tag to the single-view overload. Containers are detected by
        /// exact runtime type. A subclass of a listed layout, or a view group type not in the list,
        /// is therefore not descended into; if it is tagged, it is treated as a single view
        /// instead.
        /// </summary>
        internal static void UpdateTextAppearance(ViewGroup Root)
        {
            for (int _Index = 0; _Index < Root.ChildCount; _Index++)
            {
                // The try wraps each child separately, so a child that throws is silently skipped
                // and the remaining siblings are still processed.
                try
                {
                    View _FrameView = Root.GetChildAt(_Index);
                    if (typeof(LinearLayout) == _FrameView.GetType() || typeof(RelativeLayout) == _FrameView.GetType() || typeof(TableLayout) == _FrameView.GetType() || typeof(GridLayout) == _FrameView.GetType()
                        || typeof(FrameLayout) == _FrameView.GetType() || typeof(RadioGroup) == _FrameView.GetType() || typeof(ScrollView) == _FrameView.GetType() || typeof(HorizontalScrollView) == _FrameView.GetType())
                    { UpdateTextAppearance((ViewGroup)_FrameView); }
                    else if (_FrameView.Tag != null)
                    { UpdateTextAppearance(_FrameView); }
                }
                catch { }
            }
        }

        /// <summary>
        /// Reads the view's Tag as an integer TextAppearances value and derives two independent
        /// changes from it: a style resource id sized by Settings.TextSize, and an explicit text
        /// color. Each change has its own "leave unchanged" sentinel, -1 and Color.Transparent, so
        /// an appearance missing from one switch still gets the other change. A Tag that is null or
        /// is not an integer string throws inside the try and leaves the view untouched.
        /// </summary>
        internal static void UpdateTextAppearance(View UpdateView)
        {
            try
            {
                TextAppearances _Appearance = (TextAppearances)int.Parse(UpdateView.Tag.ToString());

                #region Text size.

                // The value stays -1 only for appearances not listed below. GetUpdatedTextStyle
                // also returns -1 for an unknown base size at the default text level.
                int _ToTextStyle = -1;
                switch (_Appearance)
                {
                    // Each group maps an appearance to a base size and a bold flag. For example,
                    // MediumBlueBold becomes GetUpdatedTextStyle(Medium, true), which at
                    // Settings.TextSize 2 yields mediumtextboldlarge.
                    case TextAppearances.LargeGreen:
                    case TextAppearances.LargeWhite:
                        { _ToTextStyle = GetUpdatedTextStyle(TextSizes.Large); } break;
                    case TextAppearances.LargeGreenBold:
                        { _ToTextStyle = GetUpdatedTextStyle(TextSizes.Large, true); } break;

                    case TextAppearances.MediumGreen:
                    case TextAppearances.MediumBlue:
                    case TextAppearances.MediumLightGrey:
                    case TextAppearances.MediumGrey:
                    case TextAppearances.MediumDarkGrey:
                    case TextAppearances.MediumBlack:
                    case TextAppearances.MediumWhite:
                    case TextAppearances.MediumOffWhite:
                        { _ToTextStyle = GetUpdatedTextStyle(TextSizes.Medium); } break;
                    case TextAppearances.MediumBlueBold:
                        { _ToTextStyle = GetUpdatedTextStyle(TextSizes.Medium, true); } break;

                    case TextAppearances.SmallGreen:
                    case TextAppearances.SmallBlue:
                    case TextAppearances.SmallWhite:
                    case TextAppearances.SmallGrey:
                    case TextAppearances.SmallLightGrey:
                    case TextAppearances.SmallBlack:
                        { _ToTextStyle = GetUpdatedTextStyle(TextSizes.Small); } break;
                    // All four Diagnosis appearances use the small bold style and differ only in
                    // the color chosen in the next switch.
                    case TextAppearances.Diagnosis100:
                    case TextAppearances.Diagnosis75:
                    case TextAppearances.Diagnosis50:
                    case TextAppearances.Diagnosis25:
                    case TextAppearances.SmallGreyBold:
                    case TextAppearances.SmallBlueBold:
                    case TextAppearances.SmallWhiteBold:
                    case TextAppearances.SmallOffWhiteBold:
                    case TextAppearances.SmallGreenBold:
                    case TextAppearances.SmallLightGreyBold:
                        { _ToTextStyle = GetUpdatedTextStyle(TextSizes.Small, true); } break;
                }

                #endregion

                #region Text color.

                // Transparent means no color change, so this method cannot deliberately give a
                // view transparent text.
                Color _UpdateColor = Color.Transparent;
                switch (_Appearance)
                {
                    case TextAppearances.LargeGreen:
                    case TextAppearances.MediumGreen:
                    case TextAppearances.SmallGreen:
                    case TextAppearances.SmallGreenBold:
                    case TextAppearances.LargeGreenBold:
                        _UpdateColor = Color.ParseColor("#217346");

                        break;
                    // SmallWhite shares its value with MediumOffWhite, not with the Color.White
                    // used by LargeWhite, MediumWhite and SmallWhiteBold.
                    case TextAppearances.SmallWhite:
                        _UpdateColor = Color.ParseColor("#F0F0F0");
                        break;
                    case TextAppearances.LargeWhite:
                    case TextAppearances.MediumWhite:
                        _UpdateColor = Color.White;
                        break;
                    case TextAppearances.MediumBlue:
                    case TextAppearances.SmallBlue:
                    case TextAppearances.SmallBlueBold:
                    case TextAppearances.MediumBlueBold:
                        _UpdateColor = Color.ParseColor("#0099cc");
                        break;
                    case TextAppearances.SmallGrey:
                    case TextAppearances.SmallGreyBold:
                    case TextAppearances.MediumGrey:
                        _UpdateColor = Color.ParseColor("#676767");
                        break;
                    case TextAppearances.SmallLightGrey:
                    case TextAppearances.SmallLightGreyBold:
                        _UpdateColor = Color.ParseColor("#B3B3B3");
                        break;
                    case TextAppearances.MediumOffWhite:
                        _UpdateColor = Color.ParseColor("#F0F0F0");
                        break;
                    case TextAppearances.MediumLightGrey:
                        _UpdateColor = Color.ParseColor("#B3B3B3");
                        break;
                    case TextAppearances.MediumDarkGrey:
                        _UpdateColor = Color.ParseColor("#A3A3A3");
                        break;
                    case TextAppearances.SmallWhiteBold:
                        _UpdateColor = Color.White;
                        break;
                    case TextAppearances.SmallOffWhiteBold:
                        _UpdateColor = Color.ParseColor("#B7B7B7");
                        break;
                    case TextAppearances.MediumBlack:
                    case TextAppearances.SmallBlack:
                        _UpdateColor = Color.Black;
                        break;
                    case TextAppearances.Diagnosis25:
                        _UpdateColor = Color.ParseColor("#FF0000");
                        break;
                    case TextAppearances.Diagnosis50:
                        _UpdateColor = Color.ParseColor("#FF6938");
                        break;
                    case TextAppearances.Diagnosis75:
                        _UpdateColor = Color.ParseColor("#FF6600");
                        break;
                    case TextAppearances.Diagnosis100:
                        _UpdateColor = Color.ParseColor("#08A800");
                        break;

                }

                #endregion

                // Texts.
                if (typeof(TextView) == UpdateView.GetType() || typeof(EditText) == UpdateView.GetType() || typeof(AutoCompleteTextView) == UpdateView.GetType() || typeof(CheckBox) == UpdateView.GetType() || typeof(RadioButton) == UpdateView.GetType())
                {
                    // Reached only for views whose exact type is TextView, EditText,
                    // AutoCompleteTextView, CheckBox or RadioButton. A Button or any other
                    // TextView subclass fails the exact-type test above, so its Tag has no effect.
                    if (_ToTextStyle != -1)
                    { Utility.SetTextAppearance((TextView)UpdateView, _ToTextStyle); }
                    // The color is set after the style, so if the style resource also carries a
                    // text color, the explicit color from the switch is the one left on the view.
                    if (_UpdateColor != Color.Transparent)
                    { ((TextView)UpdateView).SetTextColor(_UpdateColor); }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Picks the style resource for a base size and bold flag from the user's Settings.TextSize
        /// level. Levels -2, -1, 1, 2 and 3 select the smallest, small, normal, large and largest
        /// variants. Any other value, 0 included, falls to the plain SmallText, MediumText and
        /// LargeText styles. Within a numbered level an unrecognised base size falls back to the
        /// small style. At the default level it returns -1 instead, which UpdateTextAppearance
        /// reads as "keep the current style".
        /// </summary>
        private static int GetUpdatedTextStyle(TextSizes DefaultSize, bool IsBold = false)
        {
            // Get the updated text style.
            switch (Settings.TextSize)
            {
                case -2:
                    switch (DefaultSize)
                    {
                        case TextSizes.Small: { return IsBold ? Resource.Style.smalltextboldsmallest : Resource.Style.smalltextsmallest; };
                        case TextSizes.Medium: { return IsBold ? Resource.Style.mediumtextboldsmallest : Resource.Style.mediumtextsmallest; };
                        case TextSizes.Large: { return IsBold ? Resource.Style.largetextboldsmallest : Resource.Style.largetextsmallest; };
                        default: { return IsBold ? Resource.Style.smalltextboldsmallest : Resource.Style.smalltextsmallest; };
                    }
                case -1:
                    switch (DefaultSize)
                    {
                        case TextSizes.Small: { return IsBold ? Resource.Style.smalltextboldsmall : Resource.Style.smalltextsmall; };
                        case TextSizes.Medium: { return IsBold ? Resource.Style.mediumtextboldsmall : Resource.Style.mediumtextsmall; };
                        case TextSizes.Large: { return IsBold ? Resource.Style.largetextboldsmall : Resource.Style.largetextsmall; };
                        default: { return IsBold ? Resource.Style.smalltextboldsmall : Resource.Style.smalltextsmall; };
                    }
                case 1:
                    switch (DefaultSize)
                    {
                        case TextSizes.Small: { return IsBold ? Resource.Style.smalltextboldnormal : Resource.Style.smalltextnormal; };
                        case TextSizes.Medium: { return IsBold ? Resource.Style.mediumtextboldnormal : Resource.Style.mediumtextnormal; };
                        case TextSizes.Large: { return IsBold ? Resource.Style.largetextboldnormal : Resource.Style.largetextnormal; };
                        default: { return IsBold ? Resource.Style.smalltextboldnormal : Resource.Style.smalltextnormal; };
                    }
                case 2:
                    switch (DefaultSize)
                    {
                        case TextSizes.Small: { return IsBold ? Resource.Style.smalltextboldlarge : Resource.Style.smalltextlarge; };
                        case TextSizes.Medium: { return IsBold ? Resource.Style.mediumtextboldlarge : Resource.Style.mediumtextlarge; };
                        case TextSizes.Large: { return IsBold ? Resource.Style.largetextboldlarge : Resource.Style.largetextlarge; };
                        default: { return IsBold ? Resource.Style.smalltextboldlarge : Resource.Style.smalltextlarge; };
                    }
                case 3:
                    switch (DefaultSize)
                    {
                        case TextSizes.Small: { return IsBold ? Resource.Style.smalltextboldlargest : Resource.Style.smalltextlargest; };
                        case TextSizes.Medium: { return IsBold ? Resource.Style.mediumtextboldlargest : Resource.Style.mediumtextlargest; };
                        case TextSizes.Large: { return IsBold ? Resource.Style.largetextboldlargest : Resource.Style.largetextlargest; };
                        default: { return IsBold ? Resource.Style.smalltextboldlargest : Resource.Style.smalltextlargest; };
                    }
                default:
                    switch (DefaultSize)
                    {
                        case TextSizes.Small: { return IsBold ? Resource.Style.SmallTextBold : Resource.Style.SmallText; };
                        case TextSizes.Medium: { return IsBold ? Resource.Style.MediumTextBold : Resource.Style.MediumText; };
                        case TextSizes.Large: { return IsBold ? Resource.Style.LargeTextBold : Resource.Style.LargeText; };
                        default: { return -1; }
                    }
            }
        }

        /// <summary>
        /// Builds a map from package timestamp to file name for every file in UpdatesFolder with
        /// the package extension. The timestamp is the second underscore-separated part of the name
        /// once the extension is removed, so prefix_stamp.ext yields stamp and anything after a
        /// further underscore is ignored. The key is the text of Utility.ReadTimeStamp's result.
        /// CheckAndUpdateContent later reads it back with DateTime.Parse, so both must agree on
        /// format.
        /// </summary>
        internal static Dictionary<string, string> FindContentUpdatePackages()
        {
            var _Packages = new Dictionary<string, string>();

            foreach (string _FileName in Utility.FindFiles(UpdatesFolder, ContentUpdatePackage.FileExtension))
            {
                // Replace removes every occurrence of the dotted extension, not only a trailing
                // one. A name with no underscore makes the [1] index throw, and nothing here
                // catches it.
                string _Timestamp = _FileName.Replace("." + ContentUpdatePackage.FileExtension, "").Split(new char[] { char.Parse("_") })[1];
                // Add throws if two files resolve to the same timestamp text, so each package in
                // the folder needs a distinct timestamp.
                _Packages.Add(Utility.ReadTimeStamp(_Timestamp).ToString(), _FileName);
            }

            // With no matching files the map is empty, and the per-type update loop then does
            // nothing.
            return _Packages;
        }

        /// <summary>
        /// Runs the full update pass on a new Task started on the current scheduler and returns
        /// without waiting. The caller gets no completion signal, and an exception inside the task
        /// is not observed here.
        /// </summary>
        internal static void CheckAndUpdateContent()
        {
            var _Task = new Task(() =>
            {
                // The folder is scanned once for the whole pass and the result stored in Settings.
                // The per-type calls below keep their default ScanForUpdatePackages of false and
                // reuse this map.
                Settings.ContentUpdatePackages = FindContentUpdatePackages();

                // Loops over DatabaseRecords by integer value from Diseases to Names, so it relies
                // on every record type lying in that contiguous range. Types run one after
                // another, and an exception from one type ends the loop for the rest.
                for (int _DBType = (int)DatabaseRecords.Diseases; _DBType <= (int)DatabaseRecords.Names; _DBType++)
                { CheckAndUpdateContent((DatabaseRecords)_DBType); }
            });
            _Task.Start();
        }

        /// <summary>
        /// For one record type, applies each known package that is newer than the current database
        /// file, chaining them so that each successful package becomes the new baseline. Pass
        /// ScanForUpdatePackages as true when calling this on its own so the map reflects the
        /// folder; otherwise the map from the last scan is used.
        /// </summary>
        internal static void CheckAndUpdateContent(DatabaseRecords Type, bool ScanForUpdatePackages = false)
        {
            string _DBFile = GetDatabaseFile(Type);
            // An empty string from GetDatabaseFile means no file exists for this type. One is
            // created so the newer-than check below has a file to compare against.
            if (_DBFile == "") { _DBFile = CreateDatabaseFile(Type, ""); }

            if (ScanForUpdatePackages)
            { Settings.ContentUpdatePackages = FindContentUpdatePackages(); }

            // Check which updated packages have timestamps that are after the latest timestamp on the device.
            foreach (string _TimeStamp in Settings.ContentUpdatePackages.Keys)
            {
                // A package must match this record type and pass DatabaseFileUpdateCheck against
                // the current file; the key text is parsed back to a DateTime for that check. Keys
                // are visited in the dictionary's enumeration order, and nothing here sorts them
                // by time.
                if (ContentUpdatePackage.GetPackageType(Settings.ContentUpdatePackages[_TimeStamp]) == Type && DatabaseFileUpdateCheck(_DBFile, DateTime.Parse(_TimeStamp), true))
                {
                    // The file is opened only after both checks pass. A failure in OpenFile is not
                    // caught and stops processing for this type.
                    ContentUpdatePackage _UpdatePackage = ContentUpdatePackage.OpenFile(Settings.ContentUpdatePackages[_TimeStamp]);
                    bool _UpdateApplied = false;

                    // Dispatch uses the Category read from the package, not the Type argument. A
                    // category outside these cases leaves _UpdateApplied false, so the package
                    // changes nothing and is checked again on the next pass.
                    switch (_UpdatePackage.Category)
                    {
                        case DatabaseRecords.Diseases:
                            {
                                _UpdateApplied = PerformDiseaseUpdate(_UpdatePackage);
                            } break;

                        case DatabaseRecords.Symptoms:
                            {
                                _UpdateApplied = PerformSymptomUpdate(_UpdatePackage);
                            } break;

                        case DatabaseRecords.Biosecurity:
                            {
                                _UpdateApplied = PerformBiosecurityUpdate(_UpdatePackage);
                            } break;

                        case DatabaseRecords.ClinicalSigns:
                            {
                                _UpdateApplied = PerformSignsUpdate(_UpdatePackage);
                            } break;

                        case DatabaseRecords.Images:
                            {
                                _UpdateApplied = PerformImagesUpdate(_UpdatePackage);
                            } break;

                        case DatabaseRecords.Names:
                            {
                                _UpdateApplied = PerformNamesUpdate(_UpdatePackage);
                            } break;
                    }

                    // If the update was applied, save the new db file and remove the old one.
                    if (_UpdateApplied)
                    {
                        // The new file takes the package's Time, and _DBFile is reassigned below.
                        // The next package in the loop is therefore compared against this newer
                        // file; without the reassignment, later packages would still be checked
                        // against the original file.
                        string _NewDBFile = CreateDatabaseFile(_UpdatePackage.Category, _UpdatePackage.Time);
                        SaveDatabase(_UpdatePackage.Category, _NewDBFile);
                        // The old file is deleted only after SaveDatabase returns, so a throw
                        // while saving leaves the previous file in place.
                        if (File.Exists(_DBFile)) { File.Delete(_DBFile); }
                        _DBFile = _NewDBFile;

                        // Mark this update as applied.
                        if (!Settings.AppliedUpdates.Contains(_UpdatePackage.ID))
                        {
                            // Each ID is recorded once, and Settings.Save runs only when the list
                            // actually grows, so reapplying a package whose ID is already known
                            // writes nothing further to settings.
                            Settings.AppliedUpdates.Add(_UpdatePackage.ID);
                            Settings.Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one disease package to AllDiseases in memory and reports whether it counts as
        /// applied. Update.Type names the entry or field, Update.Action the operation and
        /// Update.Data the value. Edit data is "old|new", and Overwrite on a list field is a
        /// '|'-separated list. Any exception, for example from int.Parse on a non-numeric category
        /// or from _Split[1] when Edit data has no '|', is swallowed and returns false. Changes
        /// made before the throw stay in memory.
        /// </summary>
        private static bool PerformDiseaseUpdate(ContentUpdatePackage Update)
        {
            string _DiseaseKey = Update.Key;
            int _Index = -1;
            string[] _Split = null;
            // This separator splits Edit pairs and Overwrite lists. The numeric list fields
            // further down use ',' instead.
            char _Separator = char.Parse("|");

            bool _UpdateApplied = false;

            try
            {
                switch (Update.Type)
                {
                    case ContentUpdatePackage.Types.DISEASE:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Add:
                                    {
                                        // Add never replaces an existing disease, and Delete needs
                                        // the disease to exist. On either mismatch, or for any
                                        // other action, the result stays false and no new database
                                        // file is written.
                                        if (!AllDiseases.ContainsKey(_DiseaseKey))
                                        {
                                            AllDiseases.Add(_DiseaseKey, new Disease(Update.Data));
                                            _UpdateApplied = true;
                                        }
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Delete:
                                    {
                                        if (AllDiseases.ContainsKey(_DiseaseKey))
                                        {
                                            AllDiseases.Remove(_DiseaseKey);
                                            _UpdateApplied = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_OtherNames:
                        {
                            // OtherNames is held as one ", "-joined string in which "-" stands for
                            // no names. It is turned into a plain comma list before splitting, so
                            // "A, B" becomes the list [A, B]. The normalised string is written
                            // back to the disease before the action runs.
                            AllDiseases[_DiseaseKey].OtherNames = (AllDiseases[_DiseaseKey].OtherNames == "-" ? "" : AllDiseases[_DiseaseKey].OtherNames).Replace(", ", ",");
                            List<string> _List = Utility.ListFromString(AllDiseases[_DiseaseKey].OtherNames, ",");

                            switch (Update.Action)
                            {
                                // Add appends without checking for duplicates, so the same name
                                // can appear twice.
                                case ContentUpdatePackage.Actions.Add: { _List.Add(Update.Data); } break;

                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        // Only the first exact match of the old value is replaced.
                                        // If the old value is absent, the list is unchanged but
                                        // the update still counts as applied.
                                        _Index = _List.IndexOf(_Split[0]);
                                        if (_Index != -1) { _List[_Index] = _Split[1]; }
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite:
                                    {
                                        // Overwrite splits on '|', not on the comma of the stored
                                        // string, so Data "A|B" is written back as "A, B".
                                        _List = Utility.ListFromString(Update.Data, _Separator.ToString());
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Delete:
                                    {
                                        // List.Remove drops only the first matching entry.
                                        if (_List.Contains(Update.Data)) { _List.Remove(Update.Data); }
                                    }
                                    break;
                            }

                            // The list is rejoined with ", ", the form the normalisation at the
                            // top of this case expects next time. _UpdateApplied is set whatever
                            // the action was, including actions this switch does not handle.
                            AllDiseases[_DiseaseKey].OtherNames = Utility.ListToString(_List, ", ");
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_Category:
                        {
                            // The parsed integer is cast to the enum without a range check, so any
                            // integer is stored; only a non-integer string fails.
                            AllDiseases[_DiseaseKey].Category = (Disease.Categories)int.Parse(Update.Data);
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_Affects:
                        {
                            // Single-value fields take Data verbatim and ignore Update.Action.
                            AllDiseases[_DiseaseKey].Affects = Update.Data;
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_AgeAffected:
                        {
                            AllDiseases[_DiseaseKey].AgeAffected = Update.Data;
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_Occurrence:
                        {
                            AllDiseases[_DiseaseKey].Occurence = Update.Data;
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_InfectiousLevel:
                        {
                            AllDiseases[_DiseaseKey].InfectiousLevel = Update.Data;
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_MortalityLevel:
                        {
                            AllDiseases[_DiseaseKey].MortalityLevel = Update.Data;
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_SpecialNote:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        // Edit on a text field replaces every occurrence of the
                                        // old substring with the new one; Data "daily|twice daily"
                                        // changes each "daily". Only the first two '|' parts are
                                        // used.
                                        AllDiseases[_DiseaseKey].SpecialNote = AllDiseases[_DiseaseKey].SpecialNote.Replace(_Split[0], _Split[1]);
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite: { AllDiseases[_DiseaseKey].SpecialNote = Update.Data; } break;
                            }
                            // Actions other than Edit and Overwrite change nothing here yet still
                            // count as applied.
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_Description:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        AllDiseases[_DiseaseKey].Description = AllDiseases[_DiseaseKey].Description.Replace(_Split[0], _Split[1]);
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite: { AllDiseases[_DiseaseKey].Description = Update.Data; } break;
                            }
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_Treatment:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        AllDiseases[_DiseaseKey].Treatment = AllDiseases[_DiseaseKey].Treatment.Replace(_Split[0], _Split[1]);
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite: { AllDiseases[_DiseaseKey].Treatment = Update.Data; } break;
                            }
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_Prevention:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        AllDiseases[_DiseaseKey].Prevention = AllDiseases[_DiseaseKey].Prevention.Replace(_Split[0], _Split[1]);
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite: { AllDiseases[_DiseaseKey].Prevention = Update.Data; } break;
                            }
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_SymptomNotes:
                        {
                            switch (Update.Action)
                            {
                                // The list fields SymptomNotes, Symptoms and SeeAlso follow the
                                // OtherNames rules for Add, Edit, Overwrite and Delete, but act on
                                // the stored list directly, with no string conversion.
                                case ContentUpdatePackage.Actions.Add: { AllDiseases[_DiseaseKey].SymptomNotes.Add(Update.Data); } break;

                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        _Index = AllDiseases[_DiseaseKey].SymptomNotes.IndexOf(_Split[0]);
                                        if (_Index != -1) { AllDiseases[_DiseaseKey].SymptomNotes[_Index] = _Split[1]; }
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite:
                                    {
                                        AllDiseases[_DiseaseKey].SymptomNotes = Utility.ListFromString(Update.Data, _Separator.ToString());
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Delete:
                                    {
                                        if (AllDiseases[_DiseaseKey].SymptomNotes.Contains(Update.Data))
                                        { AllDiseases[_DiseaseKey].SymptomNotes.Remove(Update.Data); }
                                    }
                                    break;
                            }
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_Symptoms:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Add: { AllDiseases[_DiseaseKey].Symptoms.Add(Update.Data); } break;

                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        _Index = AllDiseases[_DiseaseKey].Symptoms.IndexOf(_Split[0]);
                                        if (_Index != -1) { AllDiseases[_DiseaseKey].Symptoms[_Index] = _Split[1]; }
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite:
                                    {
                                        AllDiseases[_DiseaseKey].Symptoms = Utility.ListFromString(Update.Data, _Separator.ToString());
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Delete:
                                    {
                                        if (AllDiseases[_DiseaseKey].Symptoms.Contains(Update.Data))
                                        { AllDiseases[_DiseaseKey].Symptoms.Remove(Update.Data); }
                                    }
                                    break;
                            }
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_SeeAlso:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Add: { AllDiseases[_DiseaseKey].SeeAlso.Add(Update.Data); } break;

                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        _Index = AllDiseases[_DiseaseKey].SeeAlso.IndexOf(_Split[0]);
                                        if (_Index != -1) { AllDiseases[_DiseaseKey].SeeAlso[_Index] = _Split[1]; }
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite:
                                    {
                                        AllDiseases[_DiseaseKey].SeeAlso = Utility.ListFromString(Update.Data, _Separator.ToString());
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Delete:
                                    {
                                        if (AllDiseases[_DiseaseKey].SeeAlso.Contains(Update.Data))
                                        { AllDiseases[_DiseaseKey].SeeAlso.Remove(Update.Data); }
                                    }
                                    break;
                            }
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.DISEASE_DiagnosisWeights:
                    {
                        // Numeric lists are parsed from ','-separated Data and replace the whole
                        // list whatever the action.
                        AllDiseases[_DiseaseKey].DiagnosisWeights = Utility.NumericListFromString(Update.Data, ",");
                        _UpdateApplied = true;
                    } break;

                    case ContentUpdatePackage.Types.DISEASE_BirdDiagnosisConstants:
                    {
                        AllDiseases[_DiseaseKey].BirdDiagnosisConstants = Utility.NumericListFromString(Update.Data, ",");
                        _UpdateApplied = true;
                    } break;

                    case ContentUpdatePackage.Types.DISEASE_SymptomDiagnosisConstants:
                    {
                        AllDiseases[_DiseaseKey].SymptomDiagnosisConstants = Utility.NumericListFromString(Update.Data, ",");
                        _UpdateApplied = true;
                    } break;
                }
            }
            catch { }

            return _UpdateApplied;
        }

        /// <summary>
        /// Follows the same pattern as PerformDiseaseUpdate, applied to AllSymptoms. The
        /// whole-entry SYMPTOM type supports only Add of a key not yet present; there is no Delete,
        /// and other actions return false.
        /// </summary>
        private static bool PerformSymptomUpdate(ContentUpdatePackage Update)
        {
            string _SymptomKey = Update.Key;
            int _Index = -1;
            string[] _Split = null;
            char _Separator = char.Parse("|");

            bool _UpdateApplied = false;

            try
            {
                switch (Update.Type)
                {
                    case ContentUpdatePackage.Types.SYMPTOM:
                        {
                            if (Update.Action == ContentUpdatePackage.Actions.Add)
                            {
                                if (!AllSymptoms.ContainsKey(_SymptomKey))
                                {
                                    AllSymptoms.Add(_SymptomKey, new Symptom(Update.Data));
                                    _UpdateApplied = true;
                                }
                            }
                        }
                        break;

                    case ContentUpdatePackage.Types.SYMPTOM_Definition:
                        {
                            AllSymptoms[_SymptomKey].Definition = Update.Data;
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.SYMPTOM_Category:
                        {
                            AllSymptoms[_SymptomKey].Category = Update.Data;
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.SYMPTOM_PhotoCount:
                        {
                            // int.Parse throws on non-numeric Data, which the catch turns into a
                            // false result with nothing changed.
                            AllSymptoms[_SymptomKey].PhotoCount = int.Parse(Update.Data);
                            _UpdateApplied = true;
                        }
                        break;

                    // SymptomsOf follows the same Add, Edit, Overwrite and Delete rules as the
                    // disease list fields and counts as applied for any action.
                    case ContentUpdatePackage.Types.SYMPTOM_SymptomsOf:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Add: { AllSymptoms[_SymptomKey].SymptomsOf.Add(Update.Data); } break;

                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        _Index = AllSymptoms[_SymptomKey].SymptomsOf.IndexOf(_Split[0]);
                                        if (_Index != -1) { AllSymptoms[_SymptomKey].SymptomsOf[_Index] = _Split[1]; }
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite:
                                    {
                                        AllSymptoms[_SymptomKey].SymptomsOf = Utility.ListFromString(Update.Data, _Separator.ToString());
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Delete:
                                    {
                                        if (AllSymptoms[_SymptomKey].SymptomsOf.Contains(Update.Data))
                                        { AllSymptoms[_SymptomKey].SymptomsOf.Remove(Update.Data); }
                                    }
                                    break;
                            }
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.SYMPTOM_DiagnosisConstants:
                        {
                            AllSymptoms[_SymptomKey].DiagnosisConstants = Utility.NumericListFromString(Update.Data, ",");
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.SYMPTOM_Description:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        // Every occurrence of the old substring is replaced,
                                        // exactly as in the disease text fields.
                                        AllSymptoms[_SymptomKey].Description = AllSymptoms[_SymptomKey].Description.Replace(_Split[0], _Split[1]);
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite: { AllSymptoms[_SymptomKey].Description = Update.Data; } break;
                            }
                            _UpdateApplied = true;
                        }
                        break;
                }
            }
            catch { }

            return _UpdateApplied;
        }

        /// <summary>
        /// Biosecurity topics follow the disease rules. Whole-topic Add and Delete depend on
        /// whether the key is present, Edit on Description replaces substrings, and BulletPoints
        /// behaves like the disease list fields. SubTopic is replaced verbatim whatever the action.
        /// </summary>
        private static bool PerformBiosecurityUpdate(ContentUpdatePackage Update)
        {
            string _TopicKey = Update.Key;
            int _Index = -1;
            string[] _Split = null;
            char _Separator = char.Parse("|");

            bool _UpdateApplied = false;

            try
            {
                switch (Update.Type)
                {
                    case ContentUpdatePackage.Types.BIOSECURITY:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Add:
                                    {
                                        if (!BiosecurityTopics.ContainsKey(_TopicKey))
                                        {
                                            BiosecurityTopics.Add(_TopicKey, new BiosecurityTopic(Update.Data));
                                            _UpdateApplied = true;
                                        }
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Delete:
                                    {
                                        if (BiosecurityTopics.ContainsKey(_TopicKey))
                                        {
                                            BiosecurityTopics.Remove(_TopicKey);
                                            _UpdateApplied = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;

                    case ContentUpdatePackage.Types.BIOSECURITY_Description:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        BiosecurityTopics[_TopicKey].Description = BiosecurityTopics[_TopicKey].Description.Replace(_Split[0], _Split[1]);
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite: { BiosecurityTopics[_TopicKey].Description = Update.Data; } break;
                            }
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.BIOSECURITY_SubTopic:
                        {
                            BiosecurityTopics[_TopicKey].SubTopic = Update.Data;
                            _UpdateApplied = true;
                        }
                        break;

                    case ContentUpdatePackage.Types.BIOSECURITY_BulletPoints:
                        {
                            switch (Update.Action)
                            {
                                case ContentUpdatePackage.Actions.Add: { BiosecurityTopics[_TopicKey].BulletPoints.Add(Update.Data); } break;

                                case ContentUpdatePackage.Actions.Edit:
                                    {
                                        _Split = Update.Data.Split(_Separator);
                                        _Index = BiosecurityTopics[_TopicKey].BulletPoints.IndexOf(_Split[0]);
                                        if (_Index != -1) { BiosecurityTopics[_TopicKey].BulletPoints[_Index] = _Split[1]; }
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Overwrite:
                                    {
                                        BiosecurityTopics[_TopicKey].BulletPoints = Utility.ListFromString(Update.Data, _Separator.ToString());
                                    }
                                    break;

                                case ContentUpdatePackage.Actions.Delete:
                                    {
                                        if (BiosecurityTopics[_TopicKey].BulletPoints.Contains(Update.Data))
                                        { BiosecurityTopics[_TopicKey].BulletPoints.Remove(Update.Data); }
                                    }
                                    break;
                            }
                            // Set for any action, so an action BulletPoints does not handle still
                            // counts as applied.
                            _UpdateApplied = true;
                        }
                        break;
                }
            }
            catch { }
            return _UpdateApplied;
        }

        /// <summary>
        /// Clinical-sign packages identify the sign by a numeric Key cast to ClinicalSigns and
        /// change it through the sign's setter methods rather than by assigning fields.
        /// Update.Action is ignored: each listed Type replaces its value. A non-numeric Key or Data
        /// throws and yields false.
        /// </summary>
        private static bool PerformSignsUpdate(ContentUpdatePackage Update)
        {
            bool _UpdateApplied = false;

            try
            {
                // The key is parsed inside the try, so a bad key returns false instead of escaping
                // to CheckAndUpdateContent.
                ClinicalSigns _SignKey = (ClinicalSigns)int.Parse(Update.Key);

                switch (Update.Type)
                {
                    case ContentUpdatePackage.Types.SIGNS_SignCode:
                    {
                        // The sign and category codes are parsed as integers; the names and
                        // description are passed through as text.
                        AllSigns[_SignKey].SetSignCode(int.Parse(Update.Data));
                        _UpdateApplied = true;
                    } break;

                    case ContentUpdatePackage.Types.SIGNS_CategoryCode:
                    {
                        AllSigns[_SignKey].SetCategoryCode(int.Parse(Update.Data));
                        _UpdateApplied = true;
                    } break;

                    case ContentUpdatePackage.Types.SIGNS_CategoryName:
                    {
                        AllSigns[_SignKey].SetCategoryName(Update.Data);
                        _UpdateApplied = true;
                    } break;

                    case ContentUpdatePackage.Types.SIGNS_SignName:
                    {
                        AllSigns[_SignKey].SetSignName(Update.Data);
                        _UpdateApplied = true;
                    } break;

                    case ContentUpdatePackage.Types.SIGNS_Description:
                    {
                        AllSigns[_SignKey].SetDescription(Update.Data);
                        _UpdateApplied = true;
                    } break;
                }
            }
            catch { }

            return _UpdateApplied;
        }

        /// <summary>
        /// Name packages work on AllDiseaseNames directly, keyed by Update.Key with Update.Data as
        /// the value. Update.Type is not consulted.
        /// </summary>
        private static bool PerformNamesUpdate(ContentUpdatePackage Update)
        {
            bool _UpdateApplied = false;

            try
            {
                switch (Update.Action)
                {
                    case ContentUpdatePackage.Actions.Add:
                    {
                        // If Add throws, for example for a key already present, the catch returns
                        // false and no new database file is written.
                        AllDiseaseNames.Add(Update.Key, Update.Data);
                        _UpdateApplied = true;
                    } break;

                    case ContentUpdatePackage.Actions.Edit:
                    case ContentUpdatePackage.Actions.Overwrite:
                    {
                        // Edit and Overwrite are handled identically, both assigning Data through
                        // the indexer.
                        AllDiseaseNames[Update.Key] = Update.Data;
                        _UpdateApplied = true;
                    } break;

                    case ContentUpdatePackage.Actions.Delete:
                    {
                        // The result is true whether or not Update.Key was present, so a new
                        // database file is written either way.
                        AllDiseaseNames.Remove(Update.Key);
                        _UpdateApplied = true;
                    } break;
                }
            }
            catch { }

            return _UpdateApplied;
        }
    }
}
