/*
 * Drives the diagnosis screen through its views and checks what it shows against DiseaseDiagnosis
 * run directly. Open backs out of any diagnosis screen still on top, starts at Home and launches a
 * new Screen_Diagnosis, so each test begins with nothing ticked. Signs are chosen by picking a
 * group in the symptom list and ticking rows by title. The tests then wait for result rows and
 * read each one as a single joined string. Views are found by resource id name, and by index among
 * views sharing that id, and are read inside Phone.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidHost;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The diagnosis screen's jobs, started directly behind the licence check.
	/// </summary>
	public class DiagnosisTests
	{
		#region Helpers

		/// <summary>
		/// Leaves a diagnosis screen left open, and opens a new one above Home.
		/// </summary>
		private static Screen_Diagnosis Open()
		{
			while (Phone.CurrentActivity is Screen_Diagnosis) Phone.Run(() => Phone.CurrentActivity.OnBackPressed());
			// The loop above backs out of every diagnosis screen left on top, however many there
			// are, before Home is reached.
			Device.StartToHome();
			Phone.Start(typeof(Screen_Diagnosis));
			return (Screen_Diagnosis)Phone.CurrentActivity;
		}

		/// <summary>
		/// Ticks (or unticks) the check box of the visible symptom row with that title.
		/// </summary>
		private static void Check(string Title)
		{
			// Walks the check boxes by index until Find returns null, so only rows present in the
			// view count. The group holding the sign therefore has to be picked first.
			for (int i = 0; Phone.Find("SSI_CheckBox", i) != null; i++)
			{
				View Box = Phone.Find("SSI_CheckBox", i);
				// The title is looked up under the box's parent, which is the row. Tapping a row
				// that is already ticked unticks it.
				if (Phone.Run(() => ((TextView)((View)Box.Parent).FindViewById(Resource.Id.SSI_Title)).Text) == Title) { Phone.Tap("SSI_CheckBox", i); return; }
			}
			// Reached when no present row carries the title, for example when the sign's group has
			// not been picked.
			throw new InvalidOperationException("No symptom row " + Title);
		}

		/// <summary>
		/// The result rows shown: position, name, caption and score.
		/// </summary>
		private static List<string> Results()
		{
			List<string> Rows = new List<string>();
			// The row count comes from the disease name labels, and the other three labels are
			// read at the same index. This gives strings shaped like "1st | Newcastle Disease |
			// Viral (3 of 13 Matched) | N.NN%".
			for (int i = 0; Phone.Find("ResultsLabelDiseaseName", i) != null; i++)
				Rows.Add(string.Join(" | ", new[] { "ResultsLabelPosition", "ResultsLabelDiseaseName", "ResultsLabelCategoryName", "ResultsLabelProb" }.Select(Id => ((TextView)Phone.Find(Id, i)).Text)));
			return Rows;
		}

		/// <summary>
		/// The null-conditional gives null rather than an exception when the view is absent, so
		/// WaitFor conditions can poll for a title before its dialog exists.
		/// </summary>
		private static string Text(string IdName) { return Phone.Run(() => ((TextView)Phone.Find(IdName))?.Text); }

		private static void Menu(string Button, string Item) { Phone.Tap(Button); Phone.PickMenuItem(Item); }

		/// <summary>
		/// Checks Sudden Death, Twisted Neck and Paralysis: three signs of Newcastle Disease.
		/// </summary>
		private static void ChooseNewcastleSigns()
		{
			// Sudden Death sits in Mortality and the other two signs in Nervous, so each group is
			// picked before its rows are ticked.
			Phone.PickItem("ListViewSymptoms", "Mortality");
			Check("Sudden Death");
			Phone.PickItem("ListViewSymptoms", "Nervous");
			Check("Twisted Neck");
			Check("Paralysis");
			// Polls for up to 5 s for the first result row to appear after the ticks.
			Assert.True(Phone.WaitFor(() => Phone.Find("ResultsLabelDiseaseName") != null, 5000), "no results");
		}

		#endregion

		[Fact]
		public void SymptomListIsGroupedInTheAppsOrderWithTheThreeDeathKindsFirst()
		{
			Open();
			// Reads nine group titles by index. A missing group yields null, which fails the
			// comparison instead of throwing.
			List<string> Groups = Enumerable.Range(0, 9).Select(i => Phone.Run(() => ((TextView)Phone.Find("DSG_Title", i))?.Text)).ToList();
			Assert.Equal(new[] { "Mortality", "General", "Nervous", "Respiratory", "Reproductive", "Digestive", "Circulatory", "Skeletal and Muscular", "Skin" }, Groups);
			Phone.PickItem("ListViewSymptoms", "Mortality");
			Assert.Equal(new[] { "Sudden Death", "Sporadic Deaths", "Persistent Deaths" }, Enumerable.Range(0, 3).Select(i => Phone.Run(() => ((TextView)Phone.Find("SSI_Title", i)).Text)));
		}

		[Fact]
		public void ThreeSignsOfNewcastleRankItFirstWithTheScoreDiseaseDiagnosisComputes()
		{
			Open();
			ChooseNewcastleSigns();
			// The expected score comes from DiseaseDiagnosis over the three chosen signs, with
			// weights and strict scoring off, which is the menu's starting state.
			float Expected = Phone.Run(() => new DiseaseDiagnosis(new List<ClinicalSigns> { ClinicalSigns.Death_Sudden, (ClinicalSigns)1200, (ClinicalSigns)1100 }, false, false)
				.PerformDiagnosisAndReturnResults().First(R => R.DiseaseName == "Newcastle Disease").Score);
			// The score is formatted with N2 in the current culture and followed by a percent
			// sign. "3 of 13" is the matched count over the disease's sign count.
			Assert.Equal("1st | Newcastle Disease | Viral (3 of 13 Matched) | " + Expected.ToString("N2") + "%", Results()[0]);
			// The top score's label is compared with a fixed colour.
			Assert.Equal(Android.Graphics.Color.ParseColor("#FF6938"), Phone.Run(() => ((TextView)Phone.Find("ResultsLabelProb")).TextColor));
		}

		[Fact]
		public void ResultsRankOnAPhoneThatWritesDecimalCommas()
		{
			Open();
			// Runs the selection under a culture that writes decimal commas. Only position and
			// name are checked, because the score's text follows the culture.
			Device.InCulture("de-DE", () =>
			{
				ChooseNewcastleSigns();
				Assert.StartsWith("1st | Newcastle Disease | ", Results()[0]);
			});
		}

		[Fact]
		public void UncheckingASignRemovesItsAttributesAndNothingChosenGivesTheEmptyState()
		{
			Screen_Diagnosis Screen = Open();
			Assert.Null(Phone.Find("LayoutResults"));
			Phone.PickItem("ListViewSymptoms", "Nervous");
			Check("Twisted Neck");
			Check("Star-Gazing");
			// Star-Gazing is ticked after Twisted Neck, and the wait confirms that results appear.
			Assert.True(Phone.WaitFor(() => Results().Count > 0, 5000));
			// Unticking Twisted Neck alone must clear Star-Gazing as well. The panel goes and the
			// empty-state alert returns, which needs nothing left selected.
			Check("Twisted Neck");
			Assert.True(Phone.WaitFor(() => Phone.Find("LayoutResults") == null, 5000), "results still shown");
			Assert.StartsWith("Diagnosis results are not yet available.", Phone.Run(() => Screen.FindViewById<TextView>(Resource.Id.TextViewResultsAlert).Text));
		}

		[Fact]
		public void ResultsMenuShowsLowScoresUsesWeightsAndStrictScoringAndMinimises()
		{
			Open();
			ChooseNewcastleSigns();
			Assert.Equal(3, Results().Count);
			Menu("ImageButtonResultsOptions", "Hide Low Scores");
			// Three rows show at first, and picking Hide Low Scores toggles the hiding off, so all
			// six diseases show.
			Assert.Equal(6, Results().Count);
			Menu("ImageButtonResultsOptions", "Use Symptom Weights");
			Menu("ImageButtonResultsOptions", "Use Strict Scoring");
			// With both options now on, the expected score is recomputed with weights and strict
			// scoring true.
			float Expected = Phone.Run(() => new DiseaseDiagnosis(new List<ClinicalSigns> { ClinicalSigns.Death_Sudden, (ClinicalSigns)1200, (ClinicalSigns)1100 }, true, true)
				.PerformDiagnosisAndReturnResults().First(R => R.DiseaseName == "Newcastle Disease").Score);
			Assert.EndsWith(Expected.ToString("N2") + "%", Results()[0]);
			// Picking each item a second time toggles the three options back before Minimize takes
			// the panel away.
			foreach (string Item in new[] { "Hide Low Scores", "Use Symptom Weights", "Use Strict Scoring" }) Menu("ImageButtonResultsOptions", Item);
			Menu("ImageButtonResultsOptions", "Minimize");
			Assert.True(Phone.WaitFor(() => Phone.Find("LayoutResults") == null, 3000), "not minimised");
		}

		[Fact]
		public void ResultRowOpensTabsWithScoreSignsSelectionAndDisease()
		{
			Open();
			ChooseNewcastleSigns();
			// The percent sign is trimmed because the detail view shows the bare number.
			string Score = Text("ResultsLabelProb").TrimEnd('%');
			Phone.Tap("ResultsDiseaseLayout");
			Assert.True(Phone.WaitFor(() => Phone.Find("flipperSymptoms") != null, 5000));
			Assert.Equal(Score, Text("txtSigificantDiseaseScore"));
			Assert.Equal("(3)", Text("txtMatchedCount"));
			// 3 matched and 10 unmatched add up to the disease's 13 signs.
			Assert.Equal("(10)", Text("txtUnMatchedCount"));
			// Tab 1 holds the second-ranked disease, and going back to tab 0 restores the first.
			Phone.Tap("txtTab", 1);
			Assert.True(Phone.WaitFor(() => Text("txtSignificantDiseasePosition") == "(2nd Position)", 3000));
			Phone.Tap("txtTab", 0);
			Assert.True(Phone.WaitFor(() => Text("txtSignificantDiseasePosition") == "(1st Position)", 3000));
			// Each tap below opens a dialog identified by its title, and Back closes it before the
			// next tap.
			Phone.Tap("txtSymptom");
			Assert.True(Phone.WaitFor(() => Text("SymptomTipTitle") == "Sudden Death", 3000), "no sign dialog");
			Phone.Back();
			Phone.Tap("btnSymptomAttributeInfo");
			Assert.True(Phone.WaitFor(() => Text("TipTitle") == "Sudden Death", 3000), "no attribute tip");
			Phone.Back();
			Phone.Tap("txtDiagnosisCaption");
			Assert.True(Phone.WaitFor(() => Text("ListTitle") == "Selected Symptom(s)", 3000), "no selection list");
			Phone.Back();
			Phone.Tap("txtSignificantDiseaseCaption");
			Assert.True(Phone.WaitFor(() => Text("DiseaseTitle") == "Newcastle Disease", 3000), "no disease dialog");
			Phone.Back();
			// Closing the detail view returns the top window to the diagnosis screen.
			Phone.Tap("imgClose");
			Assert.True(Phone.WaitFor(() => Phone.TopWindow is Screen_Diagnosis, 3000));
		}

		[Fact]
		public void ResultIconOpensTheDiseaseAndSymptomRowsExplainThemselves()
		{
			Open();
			ChooseNewcastleSigns();
			Phone.Tap("ResultsOptionsImage");
			Assert.True(Phone.WaitFor(() => Text("DiseaseTitle") == "Newcastle Disease", 3000), "no disease dialog");
			Phone.Back();
			// Row 3 of this list is the Paralysis sign. Row 4 is an attribute row whose tip
			// mentions Leg Paralysis.
			Phone.Tap("LTM_Root", 3);
			Assert.True(Phone.WaitFor(() => Text("SymptomTipTitle") == "Paralysis", 3000), "no symptom dialog");
			Phone.Back();
			Phone.Tap("LTM_Root", 4);
			Assert.True(Phone.WaitFor(() => Text("TipTitle") == "Symptom Attribute", 3000), "no attribute tip");
			Assert.Contains("Leg Paralysis", Text("TipMessage"));
		}

		[Fact]
		public void SavedDiagnosisReopensWithTheSameSelectionAfterReset()
		{
			Open();
			ChooseNewcastleSigns();
			List<string> Before = Results();
			// A new GUID file name keeps the saved file from clashing with an earlier run.
			string File = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			// The same path is set before the save and again before the open, so both menu items
			// use one file.
			Phone.PickFile = File;
			Menu("ActionBarOptionsButton", "Save Diagnosis");
			Assert.True(Phone.WaitFor(() => System.IO.File.Exists(File), 3000), "not saved");
			Menu("ActionBarOptionsButton", "Reset");
			Assert.True(Phone.WaitFor(() => Phone.Find("ResultsLabelDiseaseName") == null, 3000), "not reset");
			Phone.PickFile = File;
			Menu("ActionBarOptionsButton", "Open Diagnosis");
			Assert.True(Phone.WaitFor(() => Results().Count > 0, 5000), "not opened");
			// Reopening must rebuild identical rows, and the file name becomes the action bar
			// subtitle.
			Assert.Equal(Before, Results());
			Assert.Equal(Path.GetFileName(File), Text("ActionBarSubtitle"));
			// Counts ticked boxes among the first 20 indices. A missing row counts as unticked
			// through ?. and == true.
			Assert.Equal(3, Enumerable.Range(0, 20).Count(i => Phone.Run(() => (Phone.Find("SSI_CheckBox", i) as CheckBox)?.Checked == true)));
			System.IO.File.Delete(File);
		}

		[Fact]
		public void MenusScrollUpShowTheDisclaimerToggleDescriptionsAndListTheSelection()
		{
			Open();
			ChooseNewcastleSigns();
			// Descriptions start shown, so the first pick hides the subtitles and the second
			// brings them back.
			Menu("ImageButtonSymptomsOptions", "Show Descriptions");
			Assert.Null(Phone.Find("SSI_Subtitle"));
			Menu("ImageButtonSymptomsOptions", "Show Descriptions");
			Assert.NotNull(Phone.Find("SSI_Subtitle"));
			Menu("ImageButtonSymptomsOptions", "Show Selected");
			Assert.True(Phone.WaitFor(() => Text("ListTitle") == "Selected Symptom(s)", 3000));
			Assert.Contains("Twisted Neck", Device.ScreenText());
			Phone.Back();
			Menu("ActionBarOptionsButton", "About Diagnosis");
			Assert.True(Phone.WaitFor(() => Text("dialogTitleLabel") == "About Diagnosis", 3000));
			Phone.Tap("dialogButtonPositive");
			// Scroll Up takes the results panel off the screen.
			Menu("ActionBarOptionsButton", "Scroll Up");
			Assert.True(Phone.WaitFor(() => Phone.Find("LayoutResults") == null, 3000), "results panel still up");
		}

		[Fact]
		public void DraggingTheResultsHeaderResizesThePanelAndSavesItsHeight()
		{
			Screen_Diagnosis Screen = Open();
			ChooseNewcastleSigns();
			int Height = Phone.Run(() =>
			{
				View Panel = Screen.FindViewById(Resource.Id.LayoutResults), Header = Screen.FindViewById(Resource.Id.ResultsTitlePanel);
				int Before = Panel.LayoutParameters.Height;
				// The down event goes to the screen and then to the header, so the drag starts on
				// the header. Moving from y 600 to y 500 drags up by 100 pixels, and the panel
				// must grow by those 100.
				Screen.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 10, 600, 0));
				Header.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 10, 600, 0));
				Screen.DispatchTouchEvent(MotionEvent.Obtain(0, 50, MotionEventActions.Move, 10, 500, 0));
				Screen.DispatchTouchEvent(MotionEvent.Obtain(0, 100, MotionEventActions.Up, 10, 500, 0));
				Assert.Equal(Before + 100, Panel.LayoutParameters.Height);
				return Panel.LayoutParameters.Height;
			});
			// The new height is saved in SETTINGS.dat under the portrait or landscape key, chosen
			// by the screen's current orientation.
			var Saved = Utility.OpenDictionaryFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SETTINGS.dat"), "‡", "†", true);
			Assert.Equal(Height.ToString(), Saved[Utility.IsPotriatMode(Screen) ? "DiagnosisPanelPotriatHeight" : "DiagnosisPanelLandscapeHeight"]);
		}
	}
}
