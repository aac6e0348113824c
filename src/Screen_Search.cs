/*
 * Android screen that searches the app's database for a keyword and lists the matches. The user
 * types a word, picks one from the autocomplete list or picks one from the search history.
 * PerformSearch then scans diseases, symptoms and biosecurity topics on a background task,
 * according to the scope and match flags in App.Settings. Each text field that matches becomes a
 * SearchResult holding an HTML-highlighted sample, and tapping it opens the matching content
 * through OpenSearchResult. SearchedWord, SearchResults and CancelSearch are shared between the UI
 * thread and the search task, and a disabled SearchBox marks a search in progress. The searched
 * word, its results and the settings-panel visibility survive recreation through the
 * saved-instance bundle.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Graphics.Drawables;
using Java.Lang;
using System.IO;
using System.Collections.Generic;

namespace BelroDex
{
    [Activity(Label = "Database Search", Theme = "@style/DefaultAppTheme")]
    public class Screen_Search : Activity, PopupMenu.IOnMenuItemClickListener
    {
        #region "Variable Declarations"
        ListView SearchList;
        /// <summary>
        /// Results of the last completed search, in the order the search found them; the list
        /// adapter and OpenSearchResult index into this list.
        /// </summary>
        List<SearchResult> SearchResults = new List<SearchResult>();
        TextView SearchAlert;
        AutoCompleteTextView SearchBox;
        LinearLayout SearchSettings;
        LinearLayout SearchListParent;
        TextView SearchListCount;
        /// <summary>
        /// Word of the last completed search; empty means no search is on screen, which
        /// RefreshDisplay and the New Search menu item both check.
        /// </summary>
        string SearchedWord = "";
        /// <summary>
        /// CancelSearch is written by AbortSearch on the UI thread and polled by the search task
        /// after each item. IsFromHistory stops a search picked from history from being added to
        /// history again.
        /// </summary>
        bool CancelSearch, IsShowingSettings, IsLoadingSettings, IsFromHistory;
        /// <summary>
        /// Set only when the image gallery menu is shown, and read and cleared by that menu's item
        /// handlers.
        /// </summary>
        object PopupMenuTag;
        int SamplingLength = 120; //No. of characters to be sampled when displaying search results
        #endregion

        #region "Activity Interface Methods"
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Utility.CurrentActivity = this;
            SetContentView(Resource.Layout.Screen_Search);
            SearchList = FindViewById<ListView>(Resource.Id.lstSearch);
            SearchAlert = FindViewById<TextView>(Resource.Id.txtSearchAlert);
            SearchBox = FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchWord);
            SearchSettings = FindViewById<LinearLayout>(Resource.Id.linSearchSettings);
            SearchListParent = FindViewById<LinearLayout>(Resource.Id.linSearchListParent);
            SearchListCount = FindViewById<TextView>(Resource.Id.txtSearchListCount);
            ActionBar.Hide();

            //Check to see if any saved state is available to restore.
            if (bundle != null)
            {
                // Restores the last search and its serialised results so the list can be rebuilt
                // by RefreshDisplay at the end of OnCreate without searching again.
                SearchedWord = bundle.GetString("SearchedWord");
                SearchResults = SearchResultsFromString(bundle.GetString("SearchResults"));
                IsShowingSettings = bundle.GetBoolean("IsShowingSettings");
            }

            //Set up the screen event handlers
            EventHandler SettingChanged = (sender, e) =>
            {
                // Shared by all five option checkboxes: the clicked box's id picks which
                // App.Settings flag takes its new checked state.
                CheckBox Checkbox = ((CheckBox)sender);
                bool Checked = Checkbox.Checked;
                switch (Checkbox.Id)
                {
                    case Resource.Id.chkSettingSearchDiseases:
                        App.Settings.SearchDiseases = Checked;
                        break;
                    case Resource.Id.chkSettingSearchSymptoms:
                        App.Settings.SearchSymptoms = Checked;
                        break;
                    case Resource.Id.chkSettingSearchBiosecurity:
                        App.Settings.SearchBiosecurity = Checked;
                        break;
                    case Resource.Id.chkSettingMatchCase:
                        App.Settings.SearchMatchcase = Checked;
                        break;
                    case Resource.Id.chkSettingMatchWord:
                        App.Settings.SearchMatchword = Checked;
                        break;
                }

                //If a word is already searched, perform a new search for the new settings
                if (!string.IsNullOrEmpty(SearchedWord))
                {
                    // Reruns the last word so the list always reflects the current scope and match
                    // options.
                    PerformSearch(SearchedWord);
                }
            };
            FindViewById<CheckBox>(Resource.Id.chkSettingSearchDiseases).Click += SettingChanged;
            FindViewById<CheckBox>(Resource.Id.chkSettingSearchSymptoms).Click += SettingChanged;
            FindViewById<CheckBox>(Resource.Id.chkSettingSearchBiosecurity).Click += SettingChanged;
            FindViewById<CheckBox>(Resource.Id.chkSettingMatchCase).Click += SettingChanged;
            FindViewById<CheckBox>(Resource.Id.chkSettingMatchWord).Click += SettingChanged;
            FindViewById<ImageView>(Resource.Id.btnHideSettings).Click += (object c, System.EventArgs e) =>
            {
                if (SearchSettings.Visibility == ViewStates.Visible)
                {
                    HideSearchOptions();
                }
            };
            // Touch fires for every touch event on the alert text, so HideSearchOptions may run
            // more than once per gesture; it only sets a flag and a visibility, so repeats are
            // harmless.
            FindViewById<TextView>(Resource.Id.txtSearchAlert).Touch += (object c, View.TouchEventArgs e) =>
            {
                //Hide the settings when the search result alert is being touched
                HideSearchOptions();
            };
            FindViewById<ImageView>(Resource.Id.btnSearchTip).Click += (object c, System.EventArgs e) =>
            {
                Utility.HideKeyboard(this, SearchBox);
                App.ShowTip(this, SearchSettings, "Hint",
                    "Control the scope of your searches by specifying where in the database to look up your search word." + 
                    "\n\nSelect \'Match Case\' to limit search results to words that appear in the same letter case (upper, lower or mixed case) exactly as you have entered it." +
                    "\n\nSelect \'Match Word\' to limit search results to whole words only (i.e. words where the search word is embedded within it would be ignored)." + Utility.NEWLINE,
                    Resource.Drawable.Button_TipInfo);
            };

            //Restore view state
            SearchSettings.Visibility = IsShowingSettings ? ViewStates.Visible : ViewStates.Gone;

            //Connect the event handler-based controls
            ImageView OptionsButton = FindViewById<ImageView>(Resource.Id.btnMainMenu);
            OptionsButton.Click += (object c, System.EventArgs e) =>
            {
                // The main menu's New Search item is enabled or disabled inside ShowPopupMenu,
                // based on SearchedWord.
                ShowPopupMenu(OptionsButton, Resource.Menu.MenuMain);
            };
            FindViewById<ImageView>(Resource.Id.btnSearchButton).Click += (object c, System.EventArgs e) =>
            {
                // An empty box starts no search; unlike the Enter key path, the text is not
                // trimmed here.
                if (!string.IsNullOrEmpty(SearchBox.Text))
                {
                    PerformSearch(SearchBox.Text);
                }
            };

            //Setup AutoComplete Search History
            List<string> SearchHistory = null;
            // Autocomplete keywords come from a bundled asset as one "|"-separated string; the
            // using block disposes the stream once the list is built.
            using (Stream HistoryResource = Assets.Open("DatabaseSearchKeywords.txt"))
            {                                
                SearchHistory = Utility.ListFromString(Utility.OpenDataFile(HistoryResource), "|");
            }
            ArrayAdapter SearchHistoryAdapter = new ArrayAdapter(this, Resource.Layout.ListItem_AutoComplete, SearchHistory);
            SearchHistoryAdapter.SetDropDownViewResource(Resource.Layout.ListItem_AutoComplete);
            SearchBox.Adapter = SearchHistoryAdapter;

            //Attach event handlers
            SearchBox.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
            {
                //Get the value clicked and perform a search using it.
                string Value = ((TextView)e.View).Text;
                // The field is set to the control that raised the event before the keyboard is
                // hidden for it.
                SearchBox = (AutoCompleteTextView)sender;
                Utility.HideKeyboard(this, SearchBox);
                // A pick from the autocomplete list counts as a new search, so a search with
                // results is recorded in history.
                IsFromHistory = false;
                PerformSearch(Value);
                App.Events.Log(App.ApplicationLogging.EventTypes.SearchKeywordSelected, Value);
            };
            SearchBox.KeyPress += (object sender, View.KeyEventArgs e) =>
            {
                if (e.KeyCode == Keycode.Enter)
                {
                    // Surrounding spaces are trimmed, so a word made only of spaces starts no
                    // search, but Enter is still consumed.
                    string Keyword = ((AutoCompleteTextView)sender).Text.Trim();
                    IsFromHistory = false;
                    if (!string.IsNullOrEmpty(Keyword))
                    {
                        PerformSearch(Keyword);
                        App.Events.Log(App.ApplicationLogging.EventTypes.SearchPerformed, Keyword);
                    }

                    //Prevent the soft keyboard from creating new line when ENTER key is pressed.
                    //This will prevent the KeyPress from being handled elsewhere (i.e. has reached a dead-end for key handlers.)
                    e.Handled = true;
                }
                else
                {
                    // Every key other than Enter is marked unhandled so the text box still
                    // processes it as normal typing.
                    e.Handled = false;
                }

            };

            //Remove the divider between items on the search results list since we use background colors to differentiate the items.
            SearchList.Divider = null;
            SearchList.DividerHeight = 0;

            // Rebuilds the list or the alert from any restored state, or shows an empty screen on
            // a fresh start.
            RefreshDisplay();
            App.UpdateTextAppearance(FindViewById<LinearLayout>(Resource.Id.linSearchAll));
        }
        protected override void OnSaveInstanceState(Bundle outState)
        {
            // All three values are read back in OnCreate under the same keys.
            outState.PutString("SearchedWord", SearchedWord);
            // The results are flattened to one delimited string. SearchResultsFromString splits on
            // that delimiter, so it must not occur inside a serialised result.
            outState.PutString("SearchResults", SearchResultsToString(SearchResults));
            outState.PutBoolean("IsShowingSettings", IsShowingSettings);

            //Always call the base implementation
            base.OnSaveInstanceState(outState);
        }
        protected override void OnResume()
        {
            base.OnResume();
            Utility.CurrentActivity = this;
            // Any exception from resizing the current dialog is ignored, so resuming carries on.
            try
            {
                App.ResizeCurrentDialog();
            }
            catch { }
        }
        public override void OnBackPressed()
        {
            // Back is handled in priority order. First it closes the settings panel, then it
            // cancels a running search, then it clears a typed word, and only then does it leave
            // the screen. For example, with the panel open during a search, the first press closes
            // the panel and the second cancels the search.
            if (SearchSettings.Visibility == ViewStates.Visible)
            {
                HideSearchOptions();
            }
            else if (!SearchBox.Enabled)
            {
                AbortSearch();
            }
            else if (!string.IsNullOrEmpty(SearchBox.Text))
            {
                ClearSearch();
            }
            else
            {                
                // Only clears the shared current-activity reference if it still points here, so
                // another activity that registered itself is not affected.
                if (Utility.CurrentActivity == this)
                {
                    Utility.CurrentActivity = null;
                }
                Finish();
            }
        }

        #endregion

        #region "Search Helpers"
        bool PopupMenu.IOnMenuItemClickListener.OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.mnuMainMenuNewSearch:
                    ClearSearch();
                    return true;
                case Resource.Id.mnuMainMenuSearchHistory:
                    // The history dialog calls back with the chosen entry as Tag. The dialog is
                    // cancelled, the word is put in the box and searched, and IsFromHistory keeps
                    // it from being re-recorded.
                    App.ShowSearchHistory(this, (Dialog Parent, int Index, string Tag) =>
                    {
                        Parent.Cancel();
                        SearchBox.Text = Tag;
                        IsFromHistory = true;
                        PerformSearch(Tag);
                        return;
                    });
                    return true;
                case Resource.Id.mnuMainMenuSettings:
                    ShowSearchOptions();
                    return true;

                // The three gallery items act on the image flipper stored by ShowPopupMenu and
                // then drop the reference.
                case Resource.Id.mnuImageGalleryAnimatePhotos:
                    ((IContentImageFlipper)PopupMenuTag).ToggleAutoScroll();
                    PopupMenuTag = null;
                    return true;
                case Resource.Id.mnuImageGalleryHideCaption:
                    ((IContentImageFlipper)PopupMenuTag).ToggleImageCaption();
                    PopupMenuTag = null;
                    return true;
                case Resource.Id.mnuImageGalleryChangeSize:
                    ((IContentImageFlipper)PopupMenuTag).ToogleImageSize();
                    PopupMenuTag = null;
                    return true;
            }

            // Ids not matched above are passed to the activity's options-item handling.
            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// The activity itself is the click listener, so all popup choices end in OnMenuItemClick.
        /// Tag is only kept for the image gallery menu.
        /// </summary>
        public void ShowPopupMenu(View Owner, int MenuResourceID, object Tag = null)
        {
            //Create popup menu
            PopupMenu Menu = new PopupMenu(this, Owner);
            Menu.SetOnMenuItemClickListener(this);
            Menu.MenuInflater.Inflate(MenuResourceID, Menu.Menu);
            if (MenuResourceID == Resource.Menu.MenuMain)
            {
                Menu.Menu.FindItem(Resource.Id.mnuMainMenuNewSearch).SetEnabled(!string.IsNullOrEmpty(SearchedWord));
            }
            else if (MenuResourceID == Resource.Menu.MenuImageGallery)
            {
                PopupMenuTag = Tag;
                Menu.Menu.FindItem(Resource.Id.mnuImageGalleryAnimatePhotos).SetCheckable(true).SetChecked(App.Settings.AnimatePhotos);
                Menu.Menu.FindItem(Resource.Id.mnuImageGalleryHideCaption).SetCheckable(true).SetChecked(App.Settings.ShowImageCaption);
                // The title shows the current size. ImageSize 0 gives "Change Size (Normal)", 1
                // gives "(Large)", and any other value gives "(Small)".
                Menu.Menu.FindItem(Resource.Id.mnuImageGalleryChangeSize).SetTitle("Change Size (" + (App.Settings.ImageSize == 0 ? "Normal" : ((App.Settings.ImageSize == 1) ? "Large" : "Small")) + ")");
                // Overview and Fullscreen are hidden on this screen, so only the animate, caption
                // and size items can reach OnMenuItemClick.
                Menu.Menu.FindItem(Resource.Id.mnuImageGalleryShowOverview).SetVisible(false);
                Menu.Menu.FindItem(Resource.Id.mnuImageGalleryFullscreen).SetVisible(false);

            }
            Menu.Show();
        }
        /// <summary>
        /// async void, so the caller does not wait. The box is disabled on the UI thread, the scan
        /// runs on a started Task, and the code after the await updates the screen. A disabled
        /// SearchBox is how OnBackPressed and AbortSearch tell that a search is running.
        /// </summary>
        private async void PerformSearch(string SearchWord)
        {
            //Hide the soft keyboard and eliminate focus from the textbox
            Utility.HideKeyboard(this, SearchBox);
            SearchBox.ClearFocus();
            // Disabling the box blocks new input and also marks the search as running for
            // AbortSearch and OnBackPressed.
            SearchBox.Enabled = false;

            //Perform the search
            ShowAlert("Searching...");
            // The task body runs off the UI thread. It touches views only through ShowAlert and
            // UpdateFoundItems, which both post to the UI thread.
            Task<List<SearchResult>> SearchTask = new Task<List<SearchResult>>(() =>
            {
                //Search all available text in the application database for matches (Diseases & Symptoms)
                int ItemIndex = 0;
                // The cancel flag is reset at the start of each scan, so an earlier abort does not
                // stop this one.
                CancelSearch = false;
                List<SearchResult> Results = new List<SearchResult>();
                // Passed by ref to each SearchText call. FormatSearchOutput reads it right after a
                // call returns true, so it only ever uses the positions of the field just matched.
                List<int> Positions = null;

                //Search diseases, if needed
                if (App.Settings.SearchDiseases)
                {
                    // ItemIndex starts at -1 and is incremented first, so the first item is 0. It
                    // is the item's position in the collection's enumeration order and is stored
                    // as the result's SourceIndex.
                    ItemIndex = -1;
                    SearchResult Result;
                    foreach (Disease ThisDisease in App.AllDiseases.Values)
                    {
                        ItemIndex++;
                        // Each disease is checked in six separate texts, and each text that
                        // matches adds its own result. One disease can therefore give up to six
                        // entries, each tagged with the location it came from.
                        if (Utility.SearchText(SearchWord, ThisDisease.Name + ", " + ThisDisease.OtherNames, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.DiseaseNames, ItemIndex, ThisDisease.Name, SearchWord, ThisDisease.Name + "\n" + ThisDisease.OtherNames, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        if (Utility.SearchText(SearchWord, ThisDisease.AllSummary() + "; " + ThisDisease.SpecialNote, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.DiseaseSummary, ItemIndex, ThisDisease.Name, SearchWord, ThisDisease.AllSummary() + "\n" + ThisDisease.SpecialNote, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        if (Utility.SearchText(SearchWord, ThisDisease.Description, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.DiseaseDescription, ItemIndex, ThisDisease.Name, SearchWord, ThisDisease.Description, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        if (Utility.SearchText(SearchWord, ThisDisease.Treatment, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.DiseaseTreatment, ItemIndex, ThisDisease.Name, SearchWord, ThisDisease.Treatment, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        if (Utility.SearchText(SearchWord, ThisDisease.Prevention, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.DiseasePrevention, ItemIndex, ThisDisease.Name, SearchWord, ThisDisease.Prevention, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        string AllSymptomNotes = ThisDisease.AllSymptomNotes();
                        if (Utility.SearchText(SearchWord, AllSymptomNotes, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.DiseaseSymptomNotes, ItemIndex, ThisDisease.Name, SearchWord, AllSymptomNotes, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        // The progress count is one-based, so the third of 40 diseases shows "(3
                        // of 40)".
                        ShowAlert("Searching " + ThisDisease.Name + "... (" + (ItemIndex + 1) + " of " + App.AllDiseases.Count + ")");
                        UpdateFoundItems();
                        // Cancel is checked after each whole item, so an abort takes effect once
                        // the current item's fields are done. The partial list returned here is
                        // discarded after the await.
                        if (CancelSearch) { return Results; }
                    }
                }

                //Search symptoms, if needed
                if (App.Settings.SearchSymptoms)
                {
                    ItemIndex = -1;
                    SearchResult Result;
                    foreach (Symptom ThisSymptom in App.AllSymptoms.Values)
                    {
                        ItemIndex++;
                        // Symptom name and definition are matched together as one text, giving at
                        // most one SymptomDefinition result per symptom.
                        if (Utility.SearchText(SearchWord, ThisSymptom.Name + ": " + ThisSymptom.Definition, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.SymptomDefinition, ItemIndex, ThisSymptom.Name, SearchWord, ThisSymptom.Name + "\n" + ThisSymptom.Definition, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        if (Utility.SearchText(SearchWord, ThisSymptom.Description, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.SymptomDescription, ItemIndex, ThisSymptom.Name, SearchWord, ThisSymptom.Description, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        string AllClinicalSignNames = ThisSymptom.AllAttributeNames();
                        if (Utility.SearchText(SearchWord, AllClinicalSignNames, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.SymptomAttributeNames, ItemIndex, ThisSymptom.Name, SearchWord, AllClinicalSignNames, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        // The variable is reused for the attribute definitions, which are matched
                        // and reported separately from the attribute names.
                        AllClinicalSignNames = ThisSymptom.AllAttributeDefinitions();
                        if (Utility.SearchText(SearchWord, AllClinicalSignNames, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.SymptomAttributeDefinitions, ItemIndex, ThisSymptom.Name, SearchWord, AllClinicalSignNames, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        ShowAlert("Searching " + ThisSymptom.Name + "... (" + (ItemIndex + 1) + " of " + App.AllSymptoms.Count + ")");
                        UpdateFoundItems();
                        if (CancelSearch) { return Results; }
                    }
                }

                //Search biosecurity, if needed
                if (App.Settings.SearchBiosecurity)
                {
                    ItemIndex = -1;
                    SearchResult Result;
                    foreach (BiosecurityTopic ThisTopic in App.BiosecurityTopics.Values)
                    {
                        ItemIndex++;
                        // A topic is matched on its title with description, then on its subtopic
                        // with all bullet points, giving up to two results per topic.
                        if (Utility.SearchText(SearchWord, ThisTopic.Title + "\n" + ThisTopic.Description, ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.BiosecurityTopic, ItemIndex, ThisTopic.Title, SearchWord, ThisTopic.Title + "\n" + ThisTopic.Description, Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        if (Utility.SearchText(SearchWord, ThisTopic.SubTopic + "\n" + ThisTopic.AllBulletPoints(), ref Positions, App.Settings.SearchMatchcase, App.Settings.SearchMatchword))
                        {
                            Result = FormatSearchOutput(SearchResult.Locations.BiosecuritySubTopic, ItemIndex, ThisTopic.Title, SearchWord, ThisTopic.SubTopic + "\n" + ThisTopic.AllBulletPoints(), Positions, SamplingLength);
                            Results.Add(Result);
                        }
                        ShowAlert("Searching " + ThisTopic.Title + "... (" + (ItemIndex + 1) + " of " + App.BiosecurityTopics.Count + ")");
                        UpdateFoundItems();
                        if (CancelSearch) { return Results; }
                    }
                }
                ShowAlert("Finalizing...");
                UpdateFoundItems();
                return Results;
            });
            // The task is created cold and only starts here, after the "Searching..." alert has
            // been posted.
            SearchTask.Start();
            List<SearchResult> FoundResults = await SearchTask;
            await Task.Yield(); //Let the progress messages that the search posted show before the results

            //Process the search results
            if (CancelSearch) { return; }
            SearchResults = FoundResults;
            SearchedWord = SearchWord;
            RefreshDisplay();
            UpdateFoundItems();
            // Only searches that found something, and that were not started from history, are
            // added to the search history.
            if (SearchResults.Count > 0 && !IsFromHistory) { App.UpdateSearchHistory(SearchedWord); }

            //Restore the search interface.
            SearchBox.Enabled = true;
        }
        private SearchResult FormatSearchOutput(SearchResult.Locations Type, int SourceIndex, string SourceName, string Keyword, string SourceText, List<int> Positions, int SamplingLength)
        {
            // Replacing one character with one keeps the text the same length, so the character
            // offsets in Positions still point into the replaced text.
            SourceText = SourceText.Replace("+", " ");
            // Samples SamplingLength characters around the first match at Positions[0] and
            // highlights Keyword.Length characters there. Positions must hold at least one entry,
            // which holds when the SearchText call just before returned true.
            string Text = Utility.HTMLHightlightWordInSampledText(SourceText, Positions[0], Keyword.Length, SamplingLength, true, true, 1, "#F08080");
            // The result keeps the first match offset and the number of matches, Positions.Count,
            // along with the highlighted sample.
            return new SearchResult(SourceIndex, Type, SourceName, Text, Positions[0], Positions.Count);
        }
        private void AbortSearch()
        {
            // Does nothing when no search is running. Otherwise it flags the task to stop and
            // gives the box back to the user at once, without waiting for the task.
            if (!SearchBox.Enabled)
            {
                CancelSearch = true;
                SearchBox.Enabled = true;
            }
        }
        /// <summary>
        /// Stops any running search, then resets the word, results, list, count and text box to the
        /// empty state. Focus goes back to the box, and the keyboard opens unless ShowKeyboard is
        /// false.
        /// </summary>
        private void ClearSearch(bool ShowKeyboard = true)
        {
            AbortSearch();
            SearchedWord = "";
            SearchResults.Clear();
            HideAlert();
            SearchList.Adapter = null;
            SearchListCount.Text = "";
            SearchBox.Text = "";
            SearchBox.RequestFocus();
            if (ShowKeyboard)
            {
                Utility.ShowKeyboard(this, SearchBox);
            }
        }
        private void RefreshDisplay()
        {
            // Three outcomes are possible. No searched word gives an empty screen. A word with no
            // results shows the not-found alert. A word with results binds a new adapter and shows
            // the list.
            if (!string.IsNullOrEmpty(SearchedWord))
            {
                if (SearchResults.Count == 0)
                {
                    ShowAlert("The search word specified could not be found. Please, adjust your settings and try again.");
                }
                else
                {
                    // The adapter calls back with the tapped position. That position indexes
                    // SearchResults, so the adapter and the list must stay in step, which they do
                    // because each refresh builds a new adapter.
                    SearchList.Adapter = new SearchResultAdapter(this, SearchResults, (int Index) => {
                        if (SearchSettings.Visibility == ViewStates.Visible)
                        {
                            HideSearchOptions();
                        }
                        OpenSearchResult(Index);
                    });
                    HideAlert();
                }
                UpdateFoundItems();
            }
            else
            {
                SearchList.Adapter = null;
                SearchListCount.Text = "";
                HideAlert();
            }
        }
        /// <summary>
        /// Chooses how to open a result from where it matched. Name and definition matches open a
        /// short tip; note and attribute matches open a tip with one page per matching entry; other
        /// matches open the full disease, symptom or biosecurity view. The Search object passes the
        /// word and location to that view.
        /// </summary>
        private void OpenSearchResult(int Index)
        {
            // Built from SearchedWord, not from the result, so it always carries the word of the
            // search that produced the current list.
            Search S = new Search(SearchedWord, SearchResults[Index].Type);

            switch (SearchResults[Index].Type)
            {
                case SearchResult.Locations.DiseaseNames:
                    //Only the disease name & other names changed.
                    App.ShowTip(this, SearchListParent, "Disease Name(s)", 
                        "<b>Name:</b><br>" + SearchResults[Index].SourceName + "<p><b>Other Name(s)</b><br>" + App.AllDiseases[SearchResults[Index].SourceName].OtherNames, 
                        -1, -1, false, true, false, null, 0, S);
                    break;
                case SearchResult.Locations.DiseaseSymptomNotes:
                    //Sorting the disease symptoms, so we present the correct note(s)
                    List<Tuple<string, string>> SortedSymptomNotes = new List<Tuple<string, string>>();
                    // Notes are paired with Symptoms[i] at the same index, so the two lists are
                    // read as parallel. Only notes that contain the keyword become pages,
                    // according to the Search object's matching.
                    List<string> Notes = App.AllDiseases[SearchResults[Index].SourceName].SymptomNotes;
                    for (int i = 0; i < Notes.Count; i++)
                    {
                        if (S.ContainsKeyword(Notes[i]))
                        {
                            SortedSymptomNotes.Add(new Tuple<string, string>("Disease Symptom Notes", 
                                "<b>Disease:</b><br>" + SearchResults[Index].SourceName + 
                                "<p><b>Symptom:</b><br>" + App.AllDiseases[SearchResults[Index].SourceName].Symptoms[i] + 
                                "<p><b>Notes:</b><br>" + Notes[i]
                                ));
                        }                        
                    }
                    // Pages appear in the order the disease stores its symptom notes, one per
                    // matching note.
                    App.ShowTip(this, SearchListParent, SortedSymptomNotes, 0, -1, -1, false, true, false, null, 0, true, 5, S);
                    break;
                case SearchResult.Locations.DiseaseSummary:
                case SearchResult.Locations.DiseaseDescription:
                case SearchResult.Locations.DiseaseTreatment:
                case SearchResult.Locations.DiseasePrevention:
                case SearchResult.Locations.DiseaseSymptomNames:
                    //Open the Disease
                    App.ShowDisease(this, SearchResults[Index].SourceName, S);
                    break;
                case SearchResult.Locations.SymptomDefinition:
                    //Only the symptom name & definition changed.
                    App.ShowTip(this, SearchListParent, "Symptom Definition", 
                        "<b>Symptom:</b><br>" + SearchResults[Index].SourceName + 
                        "<p><b>Definition:</b><br>" + App.AllSymptoms[SearchResults[Index].SourceName].Definition, 
                        -1, -1, false, true, false, null, 0, S);
                    break;
                case SearchResult.Locations.SymptomAttributeDefinitions:
                    //Sorting the symptom attributes, so we present the correct name(s) & description
                    List<Tuple<string, string>> SortedSymptomAttributes = new List<Tuple<string, string>>();
                    // Each pair is an attribute name and its definition. Only pairs whose
                    // definition contains the keyword get a page, labelled with the symptom they
                    // belong to.
                    foreach (Tuple<string, string> ThisPair in App.AllSymptoms[SearchResults[Index].SourceName].ClinicalSignDefinitions())
                    {
                        if (S.ContainsKeyword(ThisPair.Item2))
                        {
                            SortedSymptomAttributes.Add(new Tuple<string, string>("Symptom Attribute",
                                "<b>Attribute:</b><br>" + ThisPair.Item1 +
                                "<p><b>Description:</b><br>" + ThisPair.Item2 +
                                "<p><b>Of Symptom</b><br>" + SearchResults[Index].SourceName
                                ));
                        }                        
                    }
                    App.ShowTip(this, SearchListParent, SortedSymptomAttributes, 0, -1, -1, false, true, false, null, 0, true, 5, S);
                    break;
                case SearchResult.Locations.SymptomDescription:
                case SearchResult.Locations.SymptomAttributeNames:
                    //Open the Symptom
                    App.ShowSymptoms(this, SearchResults[Index].SourceName, "", (Dialog SymptomDialog, int SelectionIndex, string Tag) => {
                            App.ShowDisease(this, Tag);
                        }, true, false, false, S
                        );
                    break;
                case SearchResult.Locations.BiosecurityTopic:
                case SearchResult.Locations.BiosecuritySubTopic:
                    //Open the Biosecurity Topic
                    App.ShowBiosecurity(this, SearchResults[Index].SourceName, S);
                    break;
            }

        }
        private void ShowAlert(string AlertMessage = "The search word specified could not be found. Please, adjust your settings and try again.")
        {
            // Posted to the UI thread so the search task can call it. The alert and the results
            // list are shown one at a time, never both.
            RunOnUiThread(new System.Action(() => {
                SearchAlert.Text = AlertMessage;
                SearchAlert.Visibility = ViewStates.Visible;
                SearchListParent.Visibility = ViewStates.Gone;
            }));
        }
        /// <summary>
        /// Unlike ShowAlert, this changes views directly, so it must only be called on the UI
        /// thread.
        /// </summary>
        private void HideAlert()
        {
            SearchAlert.Visibility = ViewStates.Gone;
            SearchListParent.Visibility = ViewStates.Visible;
        }
        private void ShowSearchOptions()
        {
            // Marks the panel as shown so the state is saved, then loads each checkbox from
            // App.Settings before the panel becomes visible.
            IsShowingSettings = true;
            IsLoadingSettings = true;
            ((CheckBox)FindViewById(Resource.Id.chkSettingSearchDiseases)).Checked = App.Settings.SearchDiseases;
            ((CheckBox)FindViewById(Resource.Id.chkSettingSearchSymptoms)).Checked = App.Settings.SearchSymptoms;
            ((CheckBox)FindViewById(Resource.Id.chkSettingSearchBiosecurity)).Checked = App.Settings.SearchBiosecurity;
            ((CheckBox)FindViewById(Resource.Id.chkSettingMatchCase)).Checked = App.Settings.SearchMatchcase;
            ((CheckBox)FindViewById(Resource.Id.chkSettingMatchWord)).Checked = App.Settings.SearchMatchword;
            IsLoadingSettings = false;
            SearchSettings.Visibility = ViewStates.Visible;
            App.Events.Log(App.ApplicationLogging.EventTypes.SearchSettingsOpened, "");
        }
        private void HideSearchOptions()
        {
            IsShowingSettings = false;
            SearchSettings.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Joins each result's ToString with the delimiter and no trailing delimiter. Two results
        /// give "a±b", and an empty list gives "".
        /// </summary>
        private string SearchResultsToString(List<SearchResult> Results, string Delimiter = "±")
        {
            string RetVal = "";
            foreach (SearchResult ThisResult in Results)
            {
                RetVal += (RetVal == "" ? "" : Delimiter) + ThisResult.ToString();
            }
            return RetVal;
        }
        private List<SearchResult> SearchResultsFromString(string Data, string Delimiter = "±")
        {
            List<SearchResult> RetVal = new List<SearchResult>();
            if (!string.IsNullOrEmpty(Data))
            {
                // char.Parse needs a one-character string, so the delimiter must be exactly one
                // character. Null or empty data returns an empty list without splitting.
                string[] Strings = Data.Split(char.Parse(Delimiter));
                foreach (string ThisString in Strings)
                {
                    // Each piece is parsed back by the string constructor of SearchResult, the
                    // counterpart of its ToString.
                    RetVal.Add(new SearchResult(ThisString));
                }
            }
            return RetVal;
        }
        private void UpdateFoundItems()
        {
            // Posted to the UI thread because the search task calls it after every item.
            RunOnUiThread(new System.Action(() => {
                if (SearchResults.Count == 0)
                {
                    SearchListCount.Text = "Found: 0 Item(s)";
                }
                else
                {
                    // N0 adds digit grouping with no decimals, and a single result uses the
                    // singular word. For example, 1 gives "Found: 1 Item", and 1234 gives "Found:
                    // 1,234 Items" under a culture that groups with commas.
                    SearchListCount.Text = "Found: " + string.Format("{0:N0}", SearchResults.Count) + (SearchResults.Count == 1 ? " Item" : " Items");
                }
            }));
        }
        #endregion
    }

}
