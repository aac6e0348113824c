/*
 * Tests the Home screen through the Phone and Device test host, with each test starting at Home
 * either directly or through Options. Each test acts by view id names, list positions and menu
 * titles, then asserts on the text the views show or on the current activity. Helpers read
 * TextViews inside Phone.Run and poll with Phone.WaitFor for up to 5 s. BackToHome must follow any
 * screen opened above Home, because Home's resume raises a free-trial prompt that would otherwise
 * cover the next tap. Several expectations depend on the fixed content of six diseases.
 */
using System.Linq;
using Android.Content;
using Android.Widget;
using AndroidHost;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// Home: paging, the disease list drawer, its sorting, filters, statistics and name search, Back, the options
	/// and consult menus. The app runs in free mode throughout.
	/// </summary>
	public class HomeTests
	{
		#region Paging and the disease list

		/// <summary>
		/// Tabs are picked by index among the "tab_title" views. Swipe(true) goes from Newcastle
		/// Disease to the next page, Fowl Pox, and Swipe(false) goes back.
		/// </summary>
		[Fact]
		public void SwipesAndTabsPageThroughTheDiseases()
		{
			Device.StartToHome();
			Phone.Tap("tab_title", 0);
			Assert.True(ShowsDisease("Newcastle Disease"));
			Phone.Swipe(true);
			Assert.True(ShowsDisease("Fowl Pox"));
			Phone.Swipe(false);
			Assert.True(ShowsDisease("Newcastle Disease"));
			Phone.Tap("tab_title", 3);
			Assert.True(ShowsDisease("Coccidiosis"));
		}

		/// <summary>
		/// Back closes the open drawer without leaving Home. List item 0 is a section header, so
		/// picking it must leave the drawer open and the shown disease unchanged. Picking a disease
		/// by name shows it and closes the drawer.
		/// </summary>
		[Fact]
		public void TheDrawerOpensAndClosesAndPicksADiseaseButNotASectionHeader()
		{
			Device.StartToHome();
			Phone.Tap("ImageViewHome_ActionBarIcon");
			Assert.True(DrawerOpen());
			Phone.Back();
			Assert.False(DrawerOpen());
			Phone.Tap("ImageViewHome_OpenDiseaseList");
			Assert.True(DrawerOpen());
			// The header is captured here so that picking the section header can be shown to
			// change nothing.
			string Before = Header();
			Phone.PickItem("ListViewHome_DiseaseList", 0);
			Assert.True(DrawerOpen());
			Assert.Equal(Before, Header());
			Phone.PickItem("ListViewHome_DiseaseList", "Marek's Disease");
			Assert.True(ShowsDisease("Marek's Disease"));
			Assert.False(DrawerOpen());
		}

		/// <summary>
		/// The category sort lists only categories that hold diseases, so there are three headers
		/// although there are eight filters.
		/// </summary>
		[Fact]
		public void TheListSortsByCategoryAndFiltersUntilTheAppsAlert()
		{
			Device.StartToHome();
			Phone.Tap("ImageViewHome_OpenDiseaseList");
			ListMenu("Sort by Category");
			Assert.Equal(new[] { "VIRAL", "BACTERIAL", "INTERNAL PARASITES" }, Sections());
			ListMenu("Filter");
			string[] Filters = { "Viral", "Bacterial", "Fungal", "InternalParasite", "ExternalParasite", "Condition", "Deficiency", "Complex" };
			Phone.Tap("CheckBoxHome_ViralFilter");
			Assert.Equal(new[] { "BACTERIAL", "INTERNAL PARASITES" }, Sections());
			// Skip(1) leaves out Viral, which is already unchecked; tapping it again would check
			// it and the list would not empty.
			foreach (string Filter in Filters.Skip(1)) Phone.Tap("CheckBoxHome_" + Filter + "Filter");
			// With every category filtered out, the list view is gone and the alert takes its
			// place.
			Assert.Null(Phone.Find("ListViewHome_DiseaseList"));
			Assert.StartsWith("There are no items to show", Text("TextViewHome_FilterAlert"));
			// Each checkbox toggles, so tapping all eight checks every filter again. Without this
			// the alphabetical sort below would have nothing to show.
			foreach (string Filter in Filters) Phone.Tap("CheckBoxHome_" + Filter + "Filter");
			Phone.Tap("ImageViewHome_CloseDiseaseFilters");
			ListMenu("Sort Alphabetically");
			// The alphabetical headers are the initial letters of the six diseases. Fowl Pox and
			// Fowl Cholera share F, so six names give five headers.
			Assert.Equal(new[] { "C", "F", "I", "M", "N" }, Sections());
			Phone.Back();
		}

		[Fact]
		public void StatisticsCountTheDiseasesOfEachCategory()
		{
			Device.StartToHome();
			Phone.Tap("ImageViewHome_OpenDiseaseList");
			ListMenu("Statistics");
			Assert.Equal("Disease Statistics", Text("PromptTitle"));
			// The prompt pads its lines with non-breaking spaces; they are turned into plain
			// spaces so the expected text can be written with ordinary spaces.
			string Message = Text("PromptMessage").Replace('\u00A0', ' ');
			// The four listed counts, 3 + 2 + 0 + 1, already add up to the total of 6 checked
			// below.
			Assert.Contains("Viral Diseases    -    3\nBacterial Diseases    -    2\nFungal Diseases    -    0\nInternal Parasite Infestations    -    1", Message);
			Assert.EndsWith("\n(Total Items = 6)", Message);
			// PromptYes dismisses the statistics prompt, and Back then closes the drawer.
			Phone.Tap("PromptYes");
			Phone.Back();
		}

		/// <summary>
		/// The typed word is an alias, not a disease name. Picking its suggestion shows the disease
		/// it belongs to and closes the drawer.
		/// </summary>
		[Fact]
		public void TheSearchBoxFindsADiseaseByAnAlias()
		{
			Device.StartToHome();
			Phone.Tap("ImageViewHome_OpenDiseaseList");
			Phone.TypeText("AutoCompleteTextViewHome_Search", "Roup");
			Phone.PickItem("AutoCompleteTextViewHome_Search", "Roup");
			Assert.True(ShowsDisease("Infectious Coryza"));
			Assert.False(DrawerOpen());
		}

		/// <summary>
		/// The visited tabs 1, 5 and 2 form a history. Back steps back through it to tab 5 (Fowl
		/// Cholera) and then tab 1 (Fowl Pox) before the app is left.
		/// </summary>
		[Fact]
		public void BackGoesThroughTheVisitedDiseasesThenLeavesTheApp()
		{
			Device.StartToHome();
			Phone.Tap("tab_title", 1);
			Phone.Tap("tab_title", 5);
			Phone.Tap("tab_title", 2);
			Phone.Back();
			Assert.True(ShowsDisease("Fowl Cholera"));
			Phone.Back();
			Assert.True(ShowsDisease("Fowl Pox"));
			// The limit of 30 stops the loop if Back never closes the app. The loop ends early
			// once no activity is current.
			for (int i = 0; i < 30 && Phone.CurrentActivity != null; i++) Phone.Back();
			// Phone.Screen() is the failure message, so a failing run shows what was still on
			// screen.
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity == null, 5000), Phone.Screen());
		}

		#endregion

		#region Options menu

		[Fact]
		public void NotificationsWithoutAnyTellTheUser()
		{
			// Options starts Home itself. The toast is the only outcome when there are no
			// notifications.
			Options("Notifications");
			Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Notifications Unavailable!"), 5000));
		}

		[Fact]
		public void SettingsOpensItsScreenWithTheRegistration()
		{
			Options("Settings");
			// The Settings screen shows the name entered at registration. After Back, BackToHome
			// is needed to clear Home's free-trial prompt.
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Settings, 5000));
			Assert.Equal("Jane Farmer", Text("textview_Settings_Name"));
			Phone.Back();
			BackToHome();
		}

		[Fact]
		public void ContactUsCopiesTheContactsAndAppIdToTheClipboard()
		{
			Options("Contact Us");
			Assert.Equal("Contact Us", Text("PromptTitle"));
			// The app ID is the last line of the prompt text. It is read before Cancel closes the
			// prompt, and the clipboard text must end with that same ID.
			string AppId = Text("PromptMessage").Split('\n').Last();
			Phone.Tap("PromptCancel");
			Assert.Matches(@"^\d{4}(-\d{4}){4}$", AppId);
			Assert.Equal("Email: support@contact.example; Mobile: +000 000 000 0001, +000 000 000 0002; App ID: " + AppId, Phone.ClipboardText);
			Assert.Contains("Copied", Phone.Toasts);
			Assert.Null(Phone.Find("PromptTitle"));
		}

		[Fact]
		public void TermsOfUseShowsTheTermsUntilClosed()
		{
			// The terms window is closed by tapping the swCopyright view, after which its title
			// view no longer exists.
			Options("Terms of Use");
			Assert.Equal("Terms of Use", Text("title2"));
			Assert.StartsWith("TERMS AND CONDITIONS", Text("content"));
			Phone.Tap("swCopyright");
			Assert.Null(Phone.Find("title2"));
		}

		[Fact]
		public void ReportAProblemSendsAnEmailNamingTheAppId()
		{
			Options("Report a Problem");
			// The last sent intent is a chooser that wraps the email intent in ExtraIntent. The
			// subject carries the app ID, in the same format as the contact prompt, in brackets.
			Intent Chooser = Phone.SentIntents.Last();
			Intent Email = (Intent)Chooser.Extras.Get(Intent.ExtraIntent);
			Assert.Equal(Intent.ActionSend, Email.Action);
			Assert.Matches(@"^Bug Report \(\d{4}(-\d{4}){4}\)$", Email.GetStringExtra(Intent.ExtraSubject));
			Assert.Equal(new[] { "support@contoso.example" }, Email.GetStringArrayExtra(Intent.ExtraEmail));
		}

		[Fact]
		public void PoultryTipsSwitchOnShowingATipFromTheAssetAndOff()
		{
			Options("Show Tips");
			Assert.True(Phone.WaitFor(() => Phone.Find("TipMessage") != null, 5000));
			Assert.Equal("Poultry Tips", Text("TipTitle"));
			// The tip asset is read from the test assembly's folder, so the shown tip can be
			// checked against every line of the file.
			string[] Tips = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Device).Assembly.Location), "Assets", "BiosecurityTips.txt"));
			Assert.Contains(Text("TipMessage"), Tips);
			Phone.Tap("TipCancelButton");
			// The menu is opened again only to read its check mark from the screen dump: [x] after
			// the first pick, [ ] after the second.
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Assert.Contains("MenuOptionsEnableTips \"Show Tips\" [x]", Phone.Screen());
			Phone.PickMenuItem("Show Tips");
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Assert.Contains("MenuOptionsEnableTips \"Show Tips\" [ ]", Phone.Screen());
			// Back closes the options menu that was left open to read the check mark.
			Phone.Back();
		}

		[Fact]
		public void BuyThisAppShowsTheAppsOutcomeWhenThePurchaseFails()
		{
			// With no purchase approved, billing fails. Once the prompt is dismissed, the menu
			// still offers Buy This App, which shows that nothing was unlocked.
			Options("Buy This App");
			Assert.True(Phone.WaitFor(() => Phone.Find("PromptTitle") != null, 5000));
			Assert.Equal("Buy and Unlock App!", Text("PromptTitle"));
			Assert.StartsWith("Your purchase could not be completed.", Text("PromptMessage"));
			Phone.Tap("PromptYes");
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Assert.Contains("MenuOptionsBuyThisApp \"Buy This App\"", Phone.Screen());
			Phone.Back();
		}

		#endregion

		#region Consult menu

		/// <summary>
		/// Consult is reached both by the button and by the disease options menu. Each return to
		/// Home must decline the free-trial prompt before the next tap.
		/// </summary>
		[Fact]
		public void PostHelpRequestOpensConsultFromTheButtonAndTheMenu()
		{
			Device.StartToHome();
			Phone.Tap("ImageViewHome_ConsultExpertButton");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Consult, 5000));
			Phone.Back();
			BackToHome();
			Phone.Tap("ImageViewHome_ActionBarDiseaseOptions");
			Phone.PickMenuItem("Consult an Expert");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Consult, 5000));
			Phone.Back();
			BackToHome();
		}

		[Fact]
		public void GatedFeaturesShowTheirBuyAdvertInFreeMode()
		{
			Device.StartToHome();
			string[] Features = { "Diagnosis", "Database Search", "All Symptoms", "Biosecurity" };
			// Select is lazy, so the ToList below is what runs the four menu visits, in order.
			// Each advert shows the same free-mode text but its own description, and Back must
			// close it and leave Home current.
			var Descriptions = Features.Select(Feature =>
			{
				Phone.Tap("ImageViewHome_ActionBarDiseaseOptions");
				Phone.PickMenuItem(Feature);
				Assert.Equal("The requested feature is unavailable in free mode.", Text("textContent"));
				string Description = Text("textDescription");
				Phone.Back();
				Assert.True(Phone.Find("textContent") == null, Phone.Screen());
				Assert.True(Phone.CurrentActivity is Screen_Home);
				return Description;
			}).ToList();
			// Four distinct descriptions prove that each feature's advert describes that feature.
			Assert.Equal(4, Descriptions.Distinct().Count());
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Waits for Home once the screen above it closed, and declines the free-trial suggestion that its resume brings.
		/// </summary>
		private static void BackToHome()
		{
			// Both waits are capped at 5 s. A missing suggestion fails with its own message
			// instead of letting the next tap hit the prompt.
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home, 5000));
			Assert.True(Phone.WaitFor(() => Phone.Find("PromptNo") != null, 5000), "no free-trial suggestion");
			Phone.Tap("PromptNo");
		}

		/// <summary>
		/// Starts at Home, opens the options menu and picks the item.
		/// </summary>
		private static void Options(string Title)
		{
			// Each options test starts Home afresh, so it does not depend on a menu or prompt left
			// by another test.
			Device.StartToHome();
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Phone.PickMenuItem(Title);
		}

		/// <summary>
		/// Opens the disease list's options menu and picks the item.
		/// </summary>
		private static void ListMenu(string Title)
		{
			Phone.Tap("ImageViewHome_DiseaseListOptions");
			Phone.PickMenuItem(Title);
		}

		private static string Text(string IdName)
		{
			// A missing view gives a null cast, and reading Text from it throws. A view that is
			// not a TextView makes the cast throw.
			return Phone.Run(() => ((TextView)Phone.Find(IdName)).Text);
		}

		private static string Header()
		{
			return Text("TextViewHome_DiseaseHeaderName");
		}

		private static bool ShowsDisease(string Name)
		{
			// Polls the header for up to 5 s and returns false rather than failing, which is why
			// callers wrap it in Assert.True.
			return Phone.WaitFor(() => Header() == Name, 5000);
		}

		private static bool DrawerOpen()
		{
			// The drawer counts as open exactly while its layout can be found.
			return Phone.Find("LinearLayoutHome_DiseaseList") != null;
		}

		/// <summary>
		/// The section headers that the disease list shows.
		/// </summary>
		private static string[] Sections()
		{
			// Idle lets the list redraw after a sort or filter. Headers are read by index from 0
			// and stop at the first one missing, up to 20; the category sort, for example, stops
			// at index 3 after three headers.
			Phone.Idle();
			return Phone.Run(() => Enumerable.Range(0, 20).Select(i => Phone.Find("TextViewExpandHeader_Title", i) as TextView).TakeWhile(T => T != null).Select(T => T.Text).ToArray());
		}

		#endregion
	}
}
