/*
 * Checks the disease page on Home, reached by tapping the first tab to show Newcastle Disease.
 * Most tests read views by id name and tap the page's togglers and prompts. In free mode,
 * symptoms, treatment and prevention are expected to sit behind an advert or a prompt. Tests that
 * need a trial, changed settings or the full-screen viewer run the app through Device.RunLauncher
 * or Device.Restart and search its printed screens. One test round-trips a JPEG through the Photo
 * cache.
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
	/// The disease page on Home: its sections, the free mode's prompts, the photos and the ads.
	/// </summary>
	public class DiseasePageTests
	{
		#region Sections

		[Fact]
		public void SummaryShowsAllAndLess()
		{
			ToNewcastleDisease();
			// The summary's extra content is absent until the toggler is tapped, and absent again
			// after the second tap.
			Assert.Null(Phone.Find("DiseaseContent1"));
			Phone.Tap("SummaryToggler");
			Assert.Equal("Show Less", Text("SummaryToggler"));
			Assert.Equal("Viral", Text("DiseaseCategory"));
			Assert.Equal("Very high", Text("DiseaseInfectivityLevel"));
			Phone.Tap("SummaryToggler");
			Assert.Equal("Show All", Text("SummaryToggler"));
			Assert.Null(Phone.Find("DiseaseContent1"));
		}

		[Fact]
		public void DescriptionReadsMoreParagraphsAndLess()
		{
			ToNewcastleDisease();
			string First = Text("DiseaseContent2");
			Phone.Tap("DescriptionToggler");
			// Expanded, the description holds three paragraphs, and the first is the collapsed
			// text.
			string[] Paragraphs = Text("DiseaseContent2").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(3, Paragraphs.Length);
			Assert.Equal(First, Paragraphs[0]);
			Assert.Equal("Show Less", Text("DescriptionToggler"));
			Phone.Tap("DescriptionToggler");
			Assert.Equal(First, Text("DiseaseContent2"));
		}

		[Fact]
		public void SymptomsShowTheFirstFiveAndTheRestAsksForTheFullVersion()
		{
			ToNewcastleDisease();
			// The count says 7 signs, but only the first five rows are shown.
			Assert.Equal("(7)", Text("SymptomContentCountView"));
			Assert.Equal(new[] { "Sudden Death", "Depression", "Respiratory Distress", "Twisted Neck", "Paralysis" }, SymptomRows());
			// Each gate opens the free-mode advert for symptom descriptions, and Back closes it.
			// The row count stays at five afterwards.
			foreach (string Gate in new[] { "SymptomsToggler", "symptomtext", "SymptomLogisticPrompter" })
			{
				Phone.Tap(Gate);
				Assert.Equal("The requested feature is unavailable in free mode.", Text("textContent"));
				Assert.StartsWith("View descriptions of disease symptoms", Text("textDescription"));
				Phone.Back();
				Assert.Null(Phone.Find("textContent"));
			}
			Assert.Equal(5, SymptomRows().Length);
		}

		[Fact]
		public void TreatmentAndPreventionOfferATrialAndTheFullVersionOnly()
		{
			ToNewcastleDisease();
			Assert.Null(Phone.Find("TreatmentContentHost"));
			// Treatment content is withheld, and its prompter names the four steps.
			Assert.Equal("Get 4 treatment step(s) including suggested medication for this disease in the full version.", Text("TreatmentAdPrompter"));
			Phone.Tap("TreatmentTrialStatusTextView");
			Assert.True(Phone.WaitFor(() => Phone.Find("PromptTitle") != null, 10000));
			Assert.Equal("Free Trials Unavailable!", Text("PromptTitle"));
			Phone.Tap("PromptNo");
			// Prevention's image opens the advert and its subtitle opens the buy prompt. Accepting
			// that prompt still leaves prevention hidden.
			Phone.Tap("PreventionAdGoImage");
			Assert.Equal("Get the complete app to unlock all premium app features.", Text("textContent"));
			Phone.Back();
			Phone.Tap("PreventionAdSubtitle");
			Assert.True(Phone.WaitFor(() => Phone.Find("PromptTitle") != null, 5000));
			Assert.Equal("Buy and Unlock App!", Text("PromptTitle"));
			Phone.Tap("PromptYes");
			Assert.Null(Phone.Find("PreventionContentHost"));
		}

		[Fact]
		public void SeeAlsoOpensTheRelatedDisease()
		{
			ToNewcastleDisease();
			// The page lists one related disease, and picking it switches the header to that
			// disease.
			Assert.Equal("(1)", Text("SeeAlsoContentCountView"));
			Phone.PickItem("CausativeListView", "Fowl Cholera");
			Assert.True(Phone.WaitFor(() => Text("TextViewHome_DiseaseHeaderName") == "Fowl Cholera", 5000));
		}

		#endregion

		#region Photos and ads

		[Fact]
		public void SwipingThePhotoFlipsThePhotoAndNotTheDisease()
		{
			ToNewcastleDisease();
			Device.DeclineTrialSuggestions();
			string Before = Text("TextViewPhotos_Caption");
			Phone.Swipe(true, "FullscreenImageFlipper");
			// The caption must change while the header stays on Newcastle Disease.
			Assert.True(Phone.WaitFor(() => Text("TextViewPhotos_Caption") != Before), "the photo did not flip");
			Assert.Equal("Newcastle Disease", Text("TextViewHome_DiseaseHeaderName"));
		}

		[Fact]
		public void AdBannersStayHiddenSinceNoAdLoads()
		{
			ToNewcastleDisease();
			// After half a second idle the page is up, yet none of the three ad hosts exists.
			Phone.Idle(500);
			Assert.NotNull(Phone.Find("TextViewPhotos_Caption"));
			foreach (string Host in new[] { "ImagesAdGoButtonHost", "DiseaseContent1Ad", "DiseaseContent2Ad" }) Assert.Null(Phone.Find(Host));
		}

		[Fact]
		public void PhotosFlipInTheViewerAndFollowThePhotoOptionsDuringATrial()
		{
			string Home = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Launcher-Photos");
			Directory.CreateDirectory(Path.Combine(Home, "SERVER"));
			// The server's operator runs a 24-hour free-trial campaign (a TYPE 11 record).
			File.WriteAllText(Path.Combine(Home, "SERVER", "PDC_SERVER.txt"), "TYPE=11\tDATA=24\n");
			// The steps register through the form and accept two prompts, the second of which
			// yields the trial success. They then open the viewer and swipe, and toggle each photo
			// option from the settings menu.
			string[] Steps =
			{
				"wait 8", "type textName Jane Farmer", "type textEmail jane@example.com", "type textLocation Nakuru", "tap btnSave",
				"wait 8", "tap PromptYes", "wait 2", "tap PromptYes",
				"tap DiseaseSettingsButton", "menu Animate Photos",
				"tap DiseaseViewFullButton", "swipe left", "back",
				"tap DiseaseSettingsButton", "menu Show Captions",
				"tap DiseaseSettingsButton", "menu MenuDiseaseFlipperOptionsSizeToggle",
				"tap DiseaseSettingsButton", "menu Symptom Photos",
				"tap DiseaseSettingsButton", "menu Postmortem Photos",
				"tap DiseaseSettingsButton"
			};
			// Splitting on "\n> " makes Screens[k + 1] the output of Steps[k], starting with that
			// step's text, while Screens[0] is what came before the first step. For example,
			// Screens[8] follows Steps[7], "wait 2", and Screens[10] follows the first settings
			// tap.
			string[] Screens = Device.RunLauncher(Home, string.Join("\n", Steps)).Split(new[] { "\n> " }, StringSplitOptions.None);
			// Uses the step's last occurrence, since steps such as "tap DiseaseSettingsButton"
			// repeat.
			Func<string, string> After = Step => Screens[Array.LastIndexOf(Steps, Step) + 1];

			Assert.Contains("Free Trial Successful!", Screens[8]);
			// Before any filter the counter shows 9 photos. Symptom photos narrow it to 2, and
			// postmortem photos to 1.
			Assert.Contains("DiseaseImageCounter TextView \"(1 of 9)\"", Screens[10]);
			string Viewer = After("tap DiseaseViewFullButton"), Swiped = After("swipe left");
			Assert.StartsWith("tap DiseaseViewFullButton\n== Screen_ImageViewer ==", Viewer);
			Assert.Contains("== Screen_ImageViewer ==", Swiped);
			// Swiping in the viewer must change the caption.
			Assert.NotEqual(Caption(Viewer), Caption(Swiped));
			Assert.Contains("TextViewHome_DiseaseHeaderName", After("back"));
			Assert.DoesNotContain("TextViewPhotos_Caption", After("menu Show Captions"));
			Assert.Contains("DiseaseImageCounter TextView \"(1 of 2)\"", After("menu Symptom Photos"));
			Assert.Contains("DiseaseImageCounter TextView \"(1 of 1)\"", After("menu Postmortem Photos"));
			// The last screen is the settings menu after every toggle. Each option there is
			// unticked and the size item reads Small. The trailing newline pins the last item to
			// the end of its line.
			string Menu = Screens[Steps.Length];
			foreach (string Item in new[] { "\"Animate Photos\" [ ]", "\"Show Captions\" [ ]", "\"Change Size (Small)\"", "\"Symptom Photos\" [ ]", "\"Postmortem Photos\" [ ]\n" })
				Assert.Contains(Item, Menu);
		}

		[Fact]
		public void DiseaseWhosePhotosAreAllHiddenShowsItsSymptomPhotos()
		{
			Device.StartToHome();
			// The copied settings hide the listed photo ids before the restart. The script then
			// opens tab 1, and its last screen must show a symptom photo's caption.
			Device.Restart(Copy =>
			{
				string File = Path.Combine(Copy, "SETTINGS.dat");
				var Settings = Utility.OpenDictionaryFile(File, "‡", "†", true);
				Settings["HiddenImages"] = "D021~D022";
				Utility.SaveDictionaryFile(File, Settings, "‡", "†", true);
			}, "wait 8\ntap PromptNo\ntap tab_title 1\nwait 3", (Output, Copy) =>
				Assert.Contains("TextViewPhotos_Caption TextView \"Lesions of the skin, mostly on unfeathered parts (placeholder)\"", Output.Substring(Output.LastIndexOf("> wait 3"))));
		}

		[Fact]
		public void PhotoCacheGivesBackTheWholeImageFile()
		{
			string Jpeg = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg"), Copy = Jpeg + ".copy.jpg";
			// A 400 by 300 JPEG is written, cached through Photo.MakeImageCache and written back
			// to a second path.
			using (var Picture = new System.Drawing.Bitmap(400, 300)) Picture.Save(Jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
			string Cache = Photo.MakeImageCache(Android.Graphics.BitmapFactory.DecodeFile(Jpeg), Jpeg, false);
			// MakeImageFile returns the target path, and the copy must match the original byte for
			// byte.
			Assert.Equal(Copy, Photo.MakeImageFile(Cache, Copy));
			Assert.Equal(File.ReadAllBytes(Jpeg), File.ReadAllBytes(Copy));
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Starts at Home and shows the first disease, Newcastle Disease.
		/// </summary>
		private static void ToNewcastleDisease()
		{
			Device.StartToHome();
			// Tab 0 shows Newcastle Disease, and the wait allows up to 5 s for its header.
			Phone.Tap("tab_title", 0);
			Assert.True(Phone.WaitFor(() => Text("TextViewHome_DiseaseHeaderName") == "Newcastle Disease", 5000));
		}

		private static string Text(string IdName)
		{
			return Phone.Run(() => ((TextView)Phone.Find(IdName)).Text);
		}

		/// <summary>
		/// The symptom rows that the page shows, in order.
		/// </summary>
		private static string[] SymptomRows()
		{
			return Phone.Run(() =>
			{
				LinearLayout Rows = (LinearLayout)Phone.Find("MoreContentHost");
				// Only visible rows count, and each row's first child holds the sign's name.
				return Enumerable.Range(0, Rows.ChildCount).Select(i => (LinearLayout)Rows.GetChildAt(i))
					.Where(Row => Row.Visibility == Android.Views.ViewStates.Visible).Select(Row => ((TextView)Row.GetChildAt(0)).Text).ToArray();
			});
		}

		/// <summary>
		/// The photo caption in a screen printed by the launcher.
		/// </summary>
		private static string Caption(string Screen)
		{
			// The first line naming the caption view, as the launcher prints it.
			return Screen.Split('\n').First(Line => Line.Contains("TextViewPhotos_Caption"));
		}

		#endregion
	}
}
