/*
 * Tests the database search screen through the Phone test host, sharing one Screen_Search between
 * tests where one is already open. Open resets that screen, Search types a word and waits, and
 * Rows and Text read the results. The signal that a search has ended is the word box being enabled
 * again. Back on this screen undoes one layer at a time: an open window, then the settings panel,
 * then the word, then leaving. SavedHistory reads the history file straight from the data folder.
 */
using System;
using System.IO;
using System.Linq;
using Android.Widget;
using AndroidHost;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The database search: Screen_Search, started directly behind the licence gate.
	/// </summary>
	public class SearchTests
	{
		#region Helpers

		/// <summary>
		/// The same alert appears when a setting excludes the only match, as the settings test
		/// shows.
		/// </summary>
		const string NotFound = "The search word specified could not be found. Please, adjust your settings and try again.";

		/// <summary>
		/// Opens the search screen with no window above it, the settings hidden and no word.
		/// </summary>
		static void Open()
		{
			// Home and the search screen are started only when the search is not already current,
			// so earlier state such as settings carries over.
			if (!(Phone.CurrentActivity is Screen_Search))
			{
				Device.StartToHome();
				Phone.Start(typeof(Screen_Search));
			}
			// At most five Backs close windows above the screen. The cap stops the loop if the
			// screen never comes back on top.
			for (int i = 0; i < 5 && !(Phone.TopWindow is Screen_Search); i++) Phone.Back();
			// These two Backs are ordered: the first hides the settings panel, and a later Back
			// clears the word. Each is taken only when its layer is present, so no Back leaves the
			// screen.
			if (Phone.Find("linSearchSettings") != null) Phone.Back();
			if (Text("txtSearchWord") != "") Phone.Back();
		}

		/// <summary>
		/// Types the word, taps the search button and waits for the search to end.
		/// </summary>
		static void Search(string Word)
		{
			Phone.TypeText("txtSearchWord", Word);
			Phone.Tap("btnSearchButton");
			WaitForSearch();
		}

		static void WaitForSearch()
		{
			// The word box is disabled while a search runs, so its return to enabled marks the
			// end. The wait allows up to 20 s.
			Assert.True(Phone.WaitFor(() => Phone.Find("txtSearchWord").Enabled, 20000), "the search did not end");
		}

		static string Text(string Id, int Index = 0)
		{
			// The as cast and ?. give null both for a missing view and for a view that is not a
			// TextView.
			return Phone.Run(() => (Phone.Find(Id, Index) as TextView)?.Text);
		}

		/// <summary>
		/// The result rows as "source: location".
		/// </summary>
		static string[] Rows()
		{
			return Phone.Run(() =>
			{
				// Only the ListView's current children are read, meaning the rows laid out on
				// screen, not every item of its adapter.
				ListView List = (ListView)Phone.CurrentActivity.FindViewById(Resource.Id.lstSearch);
				return Enumerable.Range(0, List.ChildCount).Select(i => List.GetChildAt(i)).Select(Row =>
					Row.FindViewById<TextView>(Resource.Id.TextViewSearchSample_Source).Text + ": " + Row.FindViewById<TextView>(Resource.Id.TextViewSearchSample_Description).Text).ToArray();
			});
		}

		static void Menu(string Item)
		{
			Phone.Tap("btnMainMenu");
			Phone.PickMenuItem(Item);
		}

		static string[] SavedHistory()
		{
			string Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SEARCH.dat");
			// A missing history file counts as empty history. Entries are split on ‡ and start
			// with the word followed by †.
			return File.Exists(Path) ? Utility.OpenListFile(Path, "‡", true).ToArray() : new string[0];
		}

		#endregion

		#region Jobs

		[Fact]
		public void SearchListsOneRowPerMatchingBlockInTheAppsOrder()
		{
			Open();
			Search("Newcastle");
			// Ten matching blocks give ten rows. Row 1 is Newcastle's description, whose preview
			// is checked below.
			Assert.Equal("Found: 10 Items", Text("txtSearchListCount"));
			Assert.Equal(new[] { "Newcastle Disease: Disease Names", "Newcastle Disease: Disease Description", "Newcastle Disease: Disease Prevention",
				"Sudden Death: Symptom Description", "Paralysis: Symptom Description", "Twisted Neck: Symptom Description", "Respiratory Distress: Symptom Description",
				"Drop in Egg Production: Symptom Description", "Diarrhoea: Symptom Description", "Farm Access and Visitors: Biosecurity Topic" }, Rows());
			Assert.Equal("1 match", Text("TextViewSearchSample_WordCount"));
			Assert.StartsWith("Newcastle disease is a highly contagious", Text("TextViewSearchSample_Preview", 1));

			// A word found in one block only gives a single row.
			Search("herpesvirus");
			Assert.Equal(new[] { "Marek's Disease: Disease Description" }, Rows());
		}

		[Fact]
		public void SearchSettingsChangeWhatIsFoundAndAreKept()
		{
			Open();
			Search("Herpes");
			Assert.Equal(new[] { "Marek's Disease: Disease Description" }, Rows());
			Menu("Search Settings");
			// The defaults are diseases searched and match word off.
			Assert.True(Phone.Run(() => ((CheckBox)Phone.Find("chkSettingSearchDiseases")).Checked && !((CheckBox)Phone.Find("chkSettingMatchWord")).Checked));

			// Each change searches the word again.
			foreach (string Setting in new[] { "chkSettingMatchCase", "chkSettingMatchWord", "chkSettingSearchDiseases" })
			{
				// Each checkbox change starts a new search, so the alert must be awaited. Turning
				// any one of the three on alone loses the only hit, and turning it back off
				// restores it.
				Phone.Tap(Setting);
				WaitForSearch();
				Assert.Equal(NotFound, Text("txtSearchAlert"));
				Phone.Tap(Setting);
				WaitForSearch();
				Assert.Equal("Found: 1 Item", Text("txtSearchListCount"));
			}

			// A setting stays when the screen is left and opened again.
			Phone.Tap("chkSettingMatchWord");
			WaitForSearch();
			Phone.Tap("btnHideSettings");
			Assert.Null(Phone.Find("linSearchSettings"));
			// The first Back clears the word and the second leaves the screen. Match word stays on
			// and must survive the reopen.
			Phone.Back();
			Phone.Back();
			Assert.True(Phone.WaitFor(() => !(Phone.CurrentActivity is Screen_Search)), "Back did not leave the search");
			Phone.Start(typeof(Screen_Search));
			Menu("Search Settings");
			Assert.True(Phone.Run(() => ((CheckBox)Phone.Find("chkSettingMatchWord")).Checked));
			// Match word is turned off again so later tests sharing this screen start from the
			// default.
			Phone.Tap("chkSettingMatchWord");
		}

		[Fact]
		public void EachKindOfResultOpensItsViewWithTheWord()
		{
			Open();
			Search("Newcastle");
			// Row 0 is the Disease Names block, which opens a tip listing the names, one of them
			// an alias.
			Phone.PickItem("lstSearch", 0);
			Assert.Equal("Disease Name(s)", Text("TipTitle"));
			Assert.Contains("Ranikhet Disease", Text("TipMessage"));
			Phone.Back();

			// The disease opens with the description that holds the word in full.
			Search("herpesvirus");
			Phone.PickItem("lstSearch", 0);
			Assert.True(Phone.WaitFor(() => Phone.Find("DiseaseTitle") != null));
			Assert.Equal("Marek's Disease", Text("DiseaseTitle"));
			Assert.Contains("The virus is shed in feather dander", Text("DiseaseContent2"));
			Assert.Equal("Read More", Text("DescriptionToggler"));
			Phone.Back();

			Search("lying");
			Phone.PickItem("lstSearch", 0);
			Assert.True(Phone.WaitFor(() => Phone.Find("SymptomTipTitle") != null));
			Assert.Equal("Paralysis", Text("SymptomTipTitle"));
			Assert.Contains("A bird lying with one leg", Text("Description"));
			Phone.Back();

			// The topic opens with all its bullet points, past the first three, since one holds the word.
			Search("footbath");
			Phone.PickItem("lstSearch", 0);
			Assert.True(Phone.WaitFor(() => Phone.Find("txtTitle") != null));
			Assert.Equal("Farm Access and Visitors", Text("txtTitle"));
			// The bullet points are separate views, so the whole screen text is searched.
			Assert.Contains("Place a footbath with fresh disinfectant at each house entrance", Device.ScreenText());
			Phone.Back();
		}

		[Fact]
		public void PhotoOptionsOfAnOpenedResultActOnItsGallery()
		{
			Open();
			Search("lying");
			Phone.PickItem("lstSearch", 0);
			// A symptom result opens its photo gallery with captions shown. Show Captions toggles
			// them off and then on again.
			Assert.True(Phone.WaitFor(() => Phone.Find("TextViewPhotos_Caption") != null));
			Phone.Tap("ButtonMore");
			Phone.PickMenuItem("Show Captions");
			Assert.Null(Phone.Find("TextViewPhotos_Caption"));
			Phone.Tap("ButtonMore");
			Phone.PickMenuItem("Show Captions");
			Assert.NotNull(Phone.Find("TextViewPhotos_Caption"));
			Phone.Back();
		}

		[Fact]
		public void SuccessfulSearchIsSavedAndTheHistoryReRunsOrClearsIt()
		{
			Open();
			Search("footbath");
			Search("zzzq");
			// Only a search that found something is saved, so the second word, which finds
			// nothing, adds no entry.
			Assert.Contains(SavedHistory(), H => H.StartsWith("footbath†"));
			Assert.DoesNotContain(SavedHistory(), H => H.StartsWith("zzzq"));

			Menu("Search History");
			// Picking an entry puts its word back in the box and runs the search again.
			Phone.PickItem("ListElements", "footbath");
			WaitForSearch();
			Assert.Equal("footbath", Text("txtSearchWord"));
			Assert.Equal(new[] { "Farm Access and Visitors: Biosecurity Sub Topic" }, Rows());

			Menu("Search History");
			// ListCancel in the history window clears the saved history and shows a toast.
			Phone.Tap("ListCancel");
			Assert.Contains("Search History Cleared", Phone.Toasts);
			Assert.Empty(SavedHistory());
		}

		[Fact]
		public void NewSearchClearsAndBackCancelsARunningSearch()
		{
			Open();
			Search("wattles");
			Menu("New Search");
			Assert.Equal("", Text("txtSearchWord"));
			Assert.Equal("", Text("txtSearchListCount"));
			Assert.Empty(Rows());

			// Back while the search runs stops it and keeps the word; then it clears the word, then leaves.
			Phone.TypeText("txtSearchWord", "wattles");
			// Tap and Back run in one Phone.Run call so Back lands while the search is still
			// running. The word box is therefore enabled again at once and the word is kept.
			Phone.Run(() => { Phone.Tap("btnSearchButton"); Phone.Back(); });
			Assert.True(Phone.Find("txtSearchWord").Enabled);
			Assert.Equal("wattles", Text("txtSearchWord"));
			// The short idle lets the cancelled search settle before the next Back clears the
			// word.
			Phone.Idle(500);
			Phone.Back();
			Assert.Equal("", Text("txtSearchWord"));
			Phone.Back();
			// Leaving lands on Home because Open started the search screen from Home.
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home), "Back did not leave the search");
		}

		#endregion

		#region Rules

		[Fact]
		public void EnterKeyAndAutocompletePickSearchToo()
		{
			Open();
			Phone.TypeText("txtSearchWord", "lying");
			// Enter in the word box starts a search just as the button does.
			Phone.PressEnter("txtSearchWord");
			WaitForSearch();
			Assert.Equal(new[] { "Paralysis: Symptom Description" }, Rows());

			Phone.TypeText("txtSearchWord", "quar");
			// Picking an autocomplete suggestion fills in the full word and starts the search.
			Phone.PickItem("txtSearchWord", "quarantine");
			WaitForSearch();
			Assert.Contains("New Birds and Quarantine: Biosecurity Topic", Rows());
		}

		[Fact]
		public void UnknownWordGivesTheAlertAndAnEmptyWordStartsNoSearch()
		{
			Open();
			// A tap with an empty word and Enter on a word of only spaces both start no search, so
			// neither an alert nor a count appears.
			Phone.Tap("btnSearchButton");
			Phone.TypeText("txtSearchWord", "   ");
			Phone.PressEnter("txtSearchWord");
			Assert.Null(Phone.Find("txtSearchAlert"));
			Assert.Equal("", Text("txtSearchListCount"));

			Search("zzzq");
			Assert.Equal(NotFound, Text("txtSearchAlert"));
		}

		[Fact]
		public void TipsOfNotesAndAttributesShowOnlyTheEntriesWithTheWord()
		{
			Open();
			Search("huddle");
			Phone.PickItem("lstSearch", 0);
			// A note result's tip lists only the notes holding the word.
			Assert.Equal("Disease Symptom Notes", Text("TipTitle"));
			Assert.Contains("Ruffled Feathers", Text("TipMessage"));
			Phone.Back();

			Search("sunken");
			Phone.PickItem("lstSearch", 0);
			Assert.Equal("Symptom Attribute", Text("TipTitle"));
			Assert.Contains("Dehydration", Text("TipMessage"));
			Phone.Back();
		}

		#endregion
	}
}
