/*
 * Exercises the biosecurity screen, started directly once Home is up, and the topic dialog reached
 * from a search result, by tapping, swiping and reading views by their ids. The Text helper reads
 * views on the UI thread. The last test builds a BiosecurityTopic from a string and checks its
 * description preview without any UI.
 */
using Android.Widget;
using AndroidHost;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// Biosecurity: Screen_Biosecurity, started directly behind the licence gate, and the
	/// topic dialog (App.ShowBiosecurity) opened from a search result.
	/// </summary>
	public class BiosecurityTests
	{
		#region Helpers

		/// <summary>
		/// Opens Screen_Biosecurity at its first topic, with its photo loaded.
		/// </summary>
		static void OpenBiosecurity()
		{
			Device.StartToHome();
			Phone.Start(typeof(Screen_Biosecurity));
			// The counter reads "(1 of 1)" only once the topic's photo has loaded, so callers
			// never read the topic views before the page is filled in.
			Assert.True(Phone.WaitFor(() => Text("BiosecurityTopic_ImageCount_View") == "(1 of 1)"), "the photo did not load");
		}

		static string Text(string Id, int Index = 0)
		{
			// The read runs through Phone.Run so the view is touched on the UI thread; a missing
			// view, or one that is not a TextView, gives null rather than throwing.
			return Phone.Run(() => (Phone.Find(Id, Index) as TextView)?.Text);
		}

		#endregion

		#region Tests

		[Fact]
		public void BiosecurityScreenPagesByTabSwipeAndListAndItsLogoGoesBack()
		{
			OpenBiosecurity();
			Assert.Equal("Key Measures", Text("BiosecurityTopic_SubTopic_Title"));

			// Swipe(true) moves to the next sub-topic, and tapping tab 0 must bring the first one
			// back.
			Phone.Swipe(true);
			Assert.Equal("Steps Between Flocks", Text("BiosecurityTopic_SubTopic_Title"));
			Phone.Tap("tab_title", 0);
			Assert.Equal("Key Measures", Text("BiosecurityTopic_SubTopic_Title"));

			Phone.Tap("options_menu");
			Phone.PickMenuItem("New Birds and Quarantine");
			Assert.Equal("Quarantine Rules", Text("BiosecurityTopic_SubTopic_Title"));
			Assert.StartsWith("New birds can carry diseases", Text("BiosecurityTopic_Description_View"));

			Phone.Tap("topbar_logo");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home));
		}

		[Fact]
		public void TopicPageShowsAllItsPointsThePhotoSourceOptionsAndFullScreen()
		{
			OpenBiosecurity();
			// Collapsed, the counter reads "(5)" and no fourth HTML view (index 3) exists;
			// expanded, the fifth (index 4) exists and the button reads "Show Less"; collapsing
			// again removes index 3.
			Assert.Equal("(5)", Text("BiosecurityTopic_BulletPointCounter"));
			Assert.Null(Phone.Find("Fragment_HtmlTextView", 3));
			Phone.Tap("BiosecurityTopic_ViewBulletPoints_Button");
			Assert.Equal("Show Less", Text("BiosecurityTopic_ViewBulletPoints_Button"));
			Assert.NotNull(Phone.Find("Fragment_HtmlTextView", 4));
			Phone.Tap("BiosecurityTopic_ViewBulletPoints_Button");
			Assert.Null(Phone.Find("Fragment_HtmlTextView", 3));

			Phone.Tap("BiosecurityTopic_ImageSource_View");
			Assert.Equal("Farm Access and Visitors", Text("TipTitle"));
			Assert.Contains("(Google Images)", Text("TipMessage"));
			Phone.Back();

			Phone.Tap("BiosecurityTopic_ImageOptions_View");
			// The caption toggle is picked twice, hiding and then restoring the caption, so the
			// screen is left as it was found.
			Phone.PickMenuItem("ToggleImageCaption");
			Assert.Null(Phone.Find("TextViewPhotos_Caption"));
			Phone.Tap("BiosecurityTopic_ImageOptions_View");
			Phone.PickMenuItem("ToggleImageCaption");
			Assert.NotNull(Phone.Find("TextViewPhotos_Caption"));

			Phone.Tap("BiosecurityTopic_Fullscreen_View");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_ImageViewer), "no full screen");
			// The first Back leaves the image viewer and the second leaves the biosecurity screen
			// for Home.
			Phone.Back();
			Phone.Back();
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home));
		}

		[Fact]
		public void SearchResultOpensTheTopicDialogWithItsPointsHighlighted()
		{
			Device.StartToHome();
			Phone.Start(typeof(Screen_Search));
			Phone.TypeText("txtSearchWord", "quarantine");
			Phone.Tap("btnSearchButton");
			// The search is given 20000 ms, more than the other waits, before its count of three
			// results must show.
			Assert.True(Phone.WaitFor(() => Text("txtSearchListCount") == "Found: 3 Items", 20000), "no search results");

			Phone.PickItem("lstSearch", 2);
			Assert.True(Phone.WaitFor(() => Text("txtTitle") == "New Birds and Quarantine"), "no topic dialog");
			Assert.Equal("Biosecurity Information", Text("txtSubtitle"));
			// In the dialog all five points show at once (index 4 exists), so the expand button is
			// disabled.
			Assert.NotNull(Phone.Find("Fragment_HtmlTextView", 4));
			Assert.False(Phone.Run(() => Phone.Find("BiosecurityTopic_ViewBulletPoints_Button").Enabled));
			Phone.Tap("BiosecurityTopic_ImageSource_View");
			Assert.Equal("New Birds and Quarantine", Text("TipTitle"));
			Phone.Back();

			Phone.Tap("imgClose");
			Assert.Null(Phone.Find("txtTitle"));
			// After the dialog closes, two Backs leave the search screen.
			Phone.Back();
			Phone.Back();
		}

		[Fact]
		public void LargeTextWidensTheTabsAlikeWhereTheDecimalSeparatorIsAComma()
		{
			Device.StartToHome();
			Device.ChooseTextSize("Large");
			Device.InCulture("de-DE", () =>
			{
				// Only the screen's start runs in "de-DE", so the tab width it computes then is
				// worked out under decimal commas.
				Phone.Start(typeof(Screen_Biosecurity));
				Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Biosecurity), "Biosecurity did not open");
			});
			// The expected width is ToPixels(60) × 1.4, truncated, both worked out on the UI
			// thread; if ToPixels(60) were 120, every tab's minimum width must be 168.
			Assert.Equal(Phone.Run(() => (int)(Utility.ToPixels(60) * 1.4f)), Phone.Run(() => Phone.Find("tab_title").MinimumWidth));
			Phone.Back();
		}

		[Fact]
		public void LongDescriptionWithNoStopAfter300CharactersPreviewsItsFirstSentences()
		{
			// The text has 412 characters: a 41-character first sentence with the only full stop,
			// then 12 copies of a 29-character phrase joined by ", ".
			string Description = "Clean the house before new birds arrive. " + string.Join(", ", System.Linq.Enumerable.Repeat("wash the feeders and drinkers", 12));
			// The topic string is pipe-separated, with the description and the point passed
			// through DistortText.
			var Topic = new BiosecurityTopic("Cleaning|" + Utility.DistortText(Description) + "|Steps|" + Utility.DistortText("Sweep") + "|1");
			Assert.True(Topic.HasDescriptionPreview());
			Assert.Equal("Clean the house before new birds arrive.", Topic.DescriptionPreview());
		}

		#endregion
	}
}
