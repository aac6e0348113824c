/*
 * Drives the Settings screen through the shared Phone and Device helpers and checks the outcome in
 * three places: the Home screen, the SETTINGS.dat file in the documents folder, and the log upload
 * count read from the web service. OpenSettings and LeaveSettings bracket each visit, and
 * LeaveSettings waits for Home before any Home-side check runs. TextIn, Shown,
 * FirstDiseaseSection, SavedSettings and LogUploads read state without changing it. The first test
 * also restarts the device with a script and checks the dumped Settings screen, so the saved
 * choices must survive a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Widget;
using AndroidHost;
using BelroDex.ProxyServer;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The Settings screen: its choices, the identity and the reset menu.
	/// </summary>
	public class SettingsTests
	{
		#region Helpers

		/// <summary>
		/// Documents folder that these tests read for SETTINGS.dat and the extracted IMAGES folder.
		/// </summary>
		private static readonly string Docs = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

		/// <summary>
		/// Goes to Home (declining the free-trial suggestion that each return shows) and opens Settings.
		/// </summary>
		private static void OpenSettings()
		{
			// Must start from Home because the action bar options button is looked up there.
			Device.StartToHome();
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Phone.PickMenuItem("Settings");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Settings, 5000), "Settings did not open");
		}

		/// <summary>
		/// Leaves Settings by the view given (Back when null) and waits for Home and its trial suggestion.
		/// </summary>
		private static void LeaveSettings(string Logo = null)
		{
			// The logo variant lets the reset test leave by Settings_LoadingLogo instead of Back.
			if (Logo == null) Phone.Back(); else Phone.Tap(Logo);
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home, 5000), "Home did not return");
			// The prompt is optional: if PromptNo does not appear within 5 seconds, the method
			// returns without tapping it.
			if (Phone.WaitFor(() => Phone.Find("PromptNo") != null, 5000)) Phone.Tap("PromptNo");
		}

		/// <summary>
		/// The first text view in the view of that id (a spinner shows its choice in one).
		/// </summary>
		private static TextView TextIn(string Id)
		{
			// Runs inside Phone.Run so the view tree is read through the phone host.
			return Phone.Run(() =>
			{
				// Descends through each group's first child until it reaches a TextView; a spinner
				// therefore yields the text view that shows its choice.
				Android.Views.View View = Phone.Find(Id);
				while (View is Android.Views.ViewGroup Group && !(View is TextView)) View = Group.GetChildAt(0);
				// A null from Find passes through this cast, so Shown would then throw when it
				// reads Text.
				return (TextView)View;
			});
		}

		private static string Shown(string Id) { return TextIn(Id).Text; }

		/// <summary>
		/// The first section header of Home's disease list.
		/// </summary>
		private static string FirstDiseaseSection()
		{
			// Opens the list, reads the first header, and goes Back so the caller is left on Home
			// again.
			Phone.Tap("ImageViewHome_OpenDiseaseList");
			Assert.True(Phone.WaitFor(() => Phone.Find("TextViewExpandHeader_Title") != null, 5000), "no disease list");
			string Header = Shown("TextViewExpandHeader_Title");
			Phone.Back();
			return Header;
		}

		private static Dictionary<string, string> SavedSettings()
		{
			// Reads the settings file as a dictionary using the two separator strings given here;
			// the keys checked are RegisterName, TextSize, UploadRetries and the like.
			return Utility.OpenDictionaryFile(Path.Combine(Docs, "SETTINGS.dat"), "‡", "†", true);
		}

		private static int LogUploads()
		{
			// The using block disposes the service connection after the single query.
			using (var Server = new AgPDWebService())
				return Server.ReadTableColumn("", "PDC_SERVER", "TOKEN", new[] { "TYPE" }, new[] { "INT22" }, false, false, null).Length;
		}

		#endregion

		[Fact]
		public void ChangedSettingsAreSavedShowOnTheScreensAndSurviveARestart()
		{
			Device.StartToHome();
			// Waits up to 10 seconds for a Home photo and at least one extracted image file, so
			// Extracted is not empty when checked later.
			Assert.True(Phone.WaitFor(() => Phone.Find("ImageViewPhotos_Image") != null && Directory.GetFiles(Path.Combine(Docs, "IMAGES")).Length > 0, 10000), "no disease photos");
			string[] Extracted = Directory.GetFiles(Path.Combine(Docs, "IMAGES"));
			OpenSettings();
			Phone.PickItem("spinner_Settings_TextSize", "Large");
			// Picking Large restyles the sorting spinner's text right away, before Settings is
			// left.
			Assert.Equal(Resource.Style.smalltextlargest, TextIn("spinner_Settings_Sorting").TextAppearance);
			Phone.PickItem("spinner_Settings_Sorting", "Categorical");
			// Each box is tapped once, so every one ends opposite to its starting state, e.g.
			// ShowTips becomes True and ShowImages False.
			foreach (string Box in new[] { "ShowTips", "ShowImages", "ShowCaptions", "AnimateImages", "UseWeights", "UseStrictScoring" })
				Phone.Tap("checkbox_Settings_" + Box);
			Phone.PickItem("spinner_Settings_ImageSize", "Small");
			Phone.PickItem("spinner_Settings_AnimationDelay", "1 minute");
			Phone.PickItem("spinner_Settings_MemoryUsage", "Minimal");
			Phone.PickItem("spinner_Settings_ConnectionBehaviour", "Indefinite Retries");
			Phone.Tap("buttonClearResults");
			Assert.Contains("Search History Cleared!", Phone.Toasts);
			LeaveSettings();

			// With categorical sorting, the first disease section is the VIRAL category.
			Assert.Equal("VIRAL", FirstDiseaseSection());
			Assert.Null(Phone.Find("ImageViewPhotos_Image"));
			// None of the image files that existed before the changes may remain.
			Assert.DoesNotContain(Extracted, File.Exists);
			var Saved = SavedSettings();
			// Values are compared in key order; for example, "1 minute" is saved as "60" and
			// "Indefinite Retries" as "-1".
			Assert.Equal(new[] { "3", "True", "2", "False", "False", "0", "False", "60", "True", "True", "True", "-1" },
				new[] { "TextSize", "ShowTips", "DiseaseSorting", "ShowImages", "ShowImageCaption", "ImageSize", "AnimatePhotos", "AnimationDelaySecs",
					"DiagnoseWithSymptomWeights", "DiagnoseWithStrictScoring", "UseMinimalMemory", "UploadRetries" }.Select(K => Saved[K]));

			string Screen = null;
			// The script declines the prompt, opens Settings and dumps the screen; Output is
			// captured into Screen by the callback.
			Device.Restart(Copy => { }, "wait 8\ntap PromptNo\ntap ImageViewHome_ActionBarOptions\nmenu Settings\nwait 1\nshow", (Output, Copy) => Screen = Output);
			// Only the last Settings dump is searched; if the marker is absent, Substring(-1)
			// throws.
			Screen = Screen.Substring(Screen.LastIndexOf("== Screen_Settings =="));
			// In the dump, "[x]" marks a checked box and "[ ]" an unchecked one.
			foreach (string Line in new[] { "TextView \"Large\"", "Show Tips\" [x]", "TextView \"Categorical\"", "Show Images\" [ ]", "Show Image Captions\" [ ]",
				"TextView \"Small\"", "Animate Images\" [ ]", "TextView \"1 minute\"", "Symptom Weights\" [x]", "Strict Scoring\" [x]", "TextView \"Minimal\"", "TextView \"Indefinite Retries\"" })
				Assert.Contains(Line, Screen);
		}

		[Fact]
		public void EditedIdentityIsSavedAndUploadsTheLogsWhileAnEmptyFieldKeepsItsValue()
		{
			OpenSettings();
			// The AppID on screen must match the one in the settings file.
			Assert.Equal(SavedSettings()["AppID"], Shown("textview_Settings_AppID"));
			Phone.Tap("imageview_Settings_AppIDHint");
			Assert.True(Device.WaitForText("Your App ID is a unique code"));
			Phone.Back();
			int Uploads = LogUploads();
			Phone.TypeText("textview_Settings_Name", "Janet Farmer");
			Phone.TypeText("textview_Settings_Phone", "+254 700 000 000");
			// An empty email is typed to check that a blank field keeps the value already stored.
			Phone.TypeText("textview_Settings_Email", "");
			LeaveSettings();

			var Saved = SavedSettings();
			// The email expected here is the value stored before this edit, not the empty text.
			Assert.Equal(new[] { "Janet Farmer", "+254 700 000 000", "jane@example.com" }, new[] { Saved["RegisterName"], Saved["RegisterPhone"], Saved["RegisterEmail"] });
			// Polls for up to 10 seconds, since the upload happens after Settings closes.
			Assert.True(Phone.WaitFor(() => LogUploads() > Uploads, 10000), "no log upload after the identity changed");
		}

		[Fact]
		public void ResetMenuRestoresTheDefaultsAndTheLogoAppliesThemOnHome()
		{
			OpenSettings();
			Phone.PickItem("spinner_Settings_Sorting", "Categorical");
			Phone.PickItem("spinner_Settings_TextSize", "Smallest");
			Phone.Tap("buttonHomeOptions");
			Phone.PickMenuItem("Reset Settings");
			Assert.True(Device.WaitForText("Are you sure you want to reset all settings"));
			Phone.Tap("PromptYes");
			Assert.Contains("Settings Reset to Defaults!", Phone.Toasts);
			// After the reset, the spinners show the defaults immediately.
			Assert.Equal(new[] { "(Default)", "Alphabetical" }, new[] { Shown("spinner_Settings_TextSize"), Shown("spinner_Settings_Sorting") });
			LeaveSettings("Settings_LoadingLogo");

			// With alphabetical sorting, the first header is expected to be one character long.
			Assert.Equal(1, FirstDiseaseSection().Length);
			// The reset defaults are saved as "0" for TextSize and "1" for DiseaseSorting.
			Assert.Equal(new[] { "0", "1" }, new[] { SavedSettings()["TextSize"], SavedSettings()["DiseaseSorting"] });
		}
	}
}
