/*
 * Tests Screen_Symptoms and the symptom dialog by driving the Phone host and reading views by id
 * and index. Text returns null for a missing view, and IndexOf relies on that null to stop its
 * scan. AttributeName computes a layout id arithmetically. Two tests change the text size and then
 * open a screen under the de-DE culture, checking tab widths against ToPixels(60) times 1.4 for
 * Large or 1.2 for Small. The last test calls Symptom.ReadDetails directly, without any UI.
 */
using Android.Widget;
using AndroidHost;
using Plugin.InAppBilling;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// Symptoms: Screen_Symptoms, started directly behind the licence gate, and the symptom
	/// dialog (App.ShowSymptoms, App.ShowClinicalSign) opened from a disease page and from the diagnosis.
	/// </summary>
	public class SymptomsTests
	{
		#region Helpers

		/// <summary>
		/// Opens Screen_Symptoms at its first symptom, with its photo loaded.
		/// </summary>
		static void OpenSymptoms()
		{
			Device.StartToHome();
			Phone.Start(typeof(Screen_Symptoms));
			// The counter reading "(1 of 1)" shows that the first symptom's photo has loaded.
			Assert.True(Phone.WaitFor(() => Text("ImageCount") == "(1 of 1)"), "the photo did not load");
		}

		/// <summary>
		/// Opens Screen_Diagnosis with the named symptom group expanded.
		/// </summary>
		static void OpenDiagnosis(string Group)
		{
			Device.StartToHome();
			Phone.Start(typeof(Screen_Diagnosis));
			Phone.PickItem("ListViewSymptoms", Group);
		}

		/// <summary>
		/// Returns null when no view exists at that index or the view is not a TextView.
		/// </summary>
		static string Text(string Id, int Index = 0)
		{
			return Phone.Run(() => (Phone.Find(Id, Index) as TextView)?.Text);
		}

		/// <summary>
		/// The index of the visible view with the id that shows Title; -1 if none.
		/// </summary>
		static int IndexOf(string Id, string Title)
		{
			// The loop has no upper bound and stops at the first null; for example, titles "A",
			// "Sudden Death" give 1, and a title that is not found gives -1.
			for (int i = 0; ; i++)
			{
				string Shown = Text(Id, i);
				if (Shown == null || Shown == Title) return Shown == null ? -1 : i;
			}
		}

		/// <summary>
		/// The id name that the symptom page gives its attribute name at that index (their layout id less 100 for each place).
		/// </summary>
		static string AttributeName(int Index) { return (Resource.Id.AttributeName - 100 * (Index + 1)).ToString(); }

		#endregion

		#region Screen_Symptoms

		[Fact]
		public void SymptomsScreenPagesByTabSwipeAndListAndItsLogoGoesBack()
		{
			OpenSymptoms();
			Assert.StartsWith("Birds are found dead", Text("Description"));

			// Index 3 is the fourth tab.
			Phone.Tap("tab_title", 3);
			Assert.StartsWith("Depressed birds", Text("Description"));
			// Swipe(true) moves to the next symptom, which is checked through its photo caption.
			Phone.Swipe(true);
			Assert.True(Phone.WaitFor(() => Text("TextViewPhotos_Caption") == "Feathers held erect and untidy (placeholder)"), "no swipe to the next symptom");

			Phone.Tap("options_menu");
			Phone.PickMenuItem("Respiratory Distress");
			Assert.StartsWith("Birds breathe with the beak open", Text("Description"));
			// Respiratory Distress has four attributes.
			Assert.Equal("(4)", Text("AttributeCount"));

			Phone.Tap("topbar_logo");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home));
		}

		[Fact]
		public void SymptomPageExplainsItsAttributesAndOpensADiseaseItAppliesTo()
		{
			OpenSymptoms();
			Phone.Tap("options_menu");
			Phone.PickMenuItem("Respiratory Distress");

			// AttributeName(0) is the AttributeName id minus 100, and AttributeName(3) is that id
			// minus 400.
			Phone.Tap(AttributeName(0));
			Assert.Equal("Gasping", Text("TipTitle"));
			Phone.Back();
			Phone.Tap(AttributeName(3));
			Assert.Equal("Rales", Text("TipTitle"));
			Phone.Back();
			// Definitions start at the first attribute, and TipNextButton steps to the second.
			Phone.Tap("DefinitionsLabel");
			Assert.Equal("Gasping", Text("TipTitle"));
			Phone.Tap("TipNextButton");
			Assert.Equal("Coughing", Text("TipTitle"));
			Phone.Back();

			// Before expanding, there is no fourth title in the applies-to list; tapping the label
			// shows it and changes the label to Show Less.
			Assert.Null(Phone.Find("android:title", 3));
			Phone.Tap("AppliesToLabel");
			Assert.Equal("Fowl Cholera", Text("android:title", 3));
			Assert.Equal("Show Less", Text("AppliesToLabel"));

			Phone.PickItem("AppliesToListView", "Infectious Coryza");
			Assert.True(Phone.WaitFor(() => Text("DiseaseTitle") == "Infectious Coryza"), "no disease dialog");
			// The first Back closes the disease dialog and the second leaves the symptoms screen.
			Phone.Back();
			Phone.Back();
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home));
		}

		[Fact]
		public void SymptomPhotoOptionsToggleTheCaptionAndSizeAndShowThePhotoSourceAndFullScreen()
		{
			OpenSymptoms();
			Phone.Tap("ButtonApproved2");
			Assert.Equal("Sudden Death", Text("TipTitle"));
			// The tip for this button names the photo's source.
			Assert.Contains("(Google Images)", Text("TipMessage"));
			Phone.Back();

			Phone.Tap("ButtonMore");
			// The menu label shows Large before the size change and Small after it.
			Assert.Contains("ChangeImageSize \"Change Size (Large)\"", Phone.Screen());
			// The caption is toggled twice, hidden and then shown again, so the test ends with it
			// visible.
			Phone.PickMenuItem("ToggleImageCaption");
			Assert.Null(Phone.Find("TextViewPhotos_Caption"));
			Phone.Tap("ButtonMore");
			Phone.PickMenuItem("ChangeImageSize");
			Phone.Tap("ButtonMore");
			Assert.Contains("ChangeImageSize \"Change Size (Small)\"", Phone.Screen());
			Phone.PickMenuItem("ToggleImageCaption");
			Assert.NotNull(Phone.Find("TextViewPhotos_Caption"));

			Phone.Tap("ButtonFullView1");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_ImageViewer), "no full screen");
			// The first Back leaves the viewer and the second leaves the symptoms screen.
			Phone.Back();
			Phone.Back();
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home));
		}

		[Fact]
		public void TabsWidenWithTheTextSizeOnAPhoneThatWritesDecimalCommas()
		{
			Device.StartToHome();
			Device.ChooseTextSize("Large");
			Device.InCulture("de-DE", () =>
			{
				Phone.Start(typeof(Screen_Symptoms));
				Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Symptoms), "Symptoms did not open");
			});
			// Under Large, the tab's minimum width is ToPixels(60) times 1.4, truncated; for
			// example, 90 pixels gives 126.
			Assert.Equal(Phone.Run(() => (int)(Utility.ToPixels(60) * 1.4f)), Phone.Run(() => ((TextView)Phone.Find("tab_title")).MinimumWidth));
		}

		#endregion

		#region App.ShowSymptoms and App.ShowClinicalSign

		[Fact]
		public void DiseaseSymptomOpensTabsOverTheDiseaseSymptomsWithNotesOnceTheAppIsBought()
		{
			Device.StartToHome();
			Device.DeclineTrialSuggestions();
			Phone.Tap("symptomtext");
			// A free install shows the premium advert inside the symptom dialog.
			Assert.True(Phone.WaitFor(() => Phone.Find("adGetPremium") != null), "free mode shows no advert");

			// The next purchase of this product id is approved without a real store.
			CrossInAppBilling.ApproveNextPurchase("pdca_global_unlock_all");
			Phone.Tap("adGetPremium");
			Assert.True(Phone.WaitFor(() => Text("PromptTitle") == "App Purchase Successful!"), "the purchase did not complete");
			Phone.Tap("PromptYes");
			Device.ChooseTextSize("Small");

			Device.InCulture("de-DE", () =>
			{
				Phone.Tap("symptomtext");
				// The dialog opens at the first of the disease's seven symptoms.
				Assert.True(Phone.WaitFor(() => Text("SymptomTipCounterText") == "(1 of 7)"), "no symptom dialog");
			});
			Assert.Equal((int)(Utility.ToPixels(60) * 1.2f), Phone.Run(() => Phone.Find("SymptomTabText").MinimumWidth));
			Assert.Equal("Newcastle Disease", Text("SymptomTipDetails"));
			// The third tab jumps to symptom 3 of 7, whose note is shown now that the app is
			// bought.
			Phone.Tap("SymptomTabText", 2);
			Assert.Equal("Respiratory Distress", Text("SymptomTipTitle"));
			Assert.Equal("(3 of 7)", Text("SymptomTipCounterText"));
			Assert.Equal("Gasping and coughing are often the first signs", Text("Note"));
			Phone.Swipe(true);
			Assert.Equal("Twisted Neck", Text("SymptomTipTitle"));

			// Picking the first disease closes the dialog and shows that disease on Home.
			Phone.PickItem("AppliesToListView", 0);
			Assert.True(Phone.WaitFor(() => Phone.Find("SymptomTipTitle") == null), "the dialog stayed open");
			Assert.Equal("Newcastle Disease", Text("TextViewHome_DiseaseHeaderName"));
		}

		[Fact]
		public void DiagnosisSymptomOpensASingleSymptomWhoseDiseaseOpensAboveIt()
		{
			OpenDiagnosis("Mortality");
			// IndexOf finds the row showing Sudden Death, and the matching LTM_Root is tapped.
			Phone.Tap("LTM_Root", IndexOf("SSI_Title", "Sudden Death"));
			Assert.True(Phone.WaitFor(() => Text("SymptomTipTitle") == "Sudden Death"), "no symptom dialog");
			Assert.Equal("Disease Symptom", Text("SymptomTipDetails"));
			// A symptom opened from the diagnosis shows no tab bar.
			Assert.Null(Phone.Find("SymptomTabsScroller"));

			Phone.PickItem("AppliesToListView", "Fowl Cholera");
			Assert.True(Phone.WaitFor(() => Text("DiseaseTitle") == "Fowl Cholera"), "no disease dialog");
			// Back closes only the disease dialog, leaving the symptom dialog underneath.
			Phone.Back();
			Assert.Equal("Sudden Death", Text("SymptomTipTitle"));
			Phone.Tap("SymptomTipClose");
			Assert.Null(Phone.Find("SymptomTipTitle"));
			Phone.Back();
		}

		[Fact]
		public void SelectedSignOpensItsSymptomForACategoryAndATipForAnAttribute()
		{
			OpenDiagnosis("Respiratory");
			// Checks a category and one of its attributes, so the list holds one item of each
			// kind.
			Phone.Tap("SSI_CheckBox", IndexOf("SSI_Title", "Respiratory Distress"));
			Phone.Tap("SSI_CheckBox", IndexOf("SSI_Title", "Gasping"));
			Phone.Tap("ImageButtonSymptomsOptions");
			Phone.PickMenuItem("menu_ShowList");

			Phone.PickItem("ListElements", "Respiratory Distress");
			Assert.True(Phone.WaitFor(() => Text("SymptomTipTitle") == "Respiratory Distress"), "no symptom dialog");
			Phone.Tap("SymptomTipClose");

			Phone.PickItem("ListElements", "Gasping");
			// An attribute opens a tip that names its symptom instead of the symptom dialog.
			Assert.Equal("Symptom Attribute", Text("TipTitle"));
			Assert.Contains("Of Symptom:\nRespiratory Distress", Text("TipMessage"));
			// Presses Back at most four times until Home is the top window.
			for (int i = 0; i < 4 && !(Phone.TopWindow is Screen_Home); i++) Phone.Back();
		}

		[Fact]
		public void LongDescriptionWithNoStopAfter300CharactersPreviewsItsFirstSentences()
		{
			var Symptom = new Symptom();
			// The description has one 21-character sentence and then 398 characters with commas
			// but no stop, 420 in all with the space after that sentence.
			Symptom.ReadDetails("1|Coughing|Birds cough at night. " + string.Join(", ", System.Linq.Enumerable.Repeat("more often in dusty and crowded houses", 10)));
			// The preview is expected to contain only the first sentence.
			Assert.Equal("Birds cough at night.", Symptom.DescriptionPreview());
		}

		#endregion
	}
}
