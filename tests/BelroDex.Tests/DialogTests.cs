/*
 * Exercises the app's dialogs, mostly by tapping views and menu items and then waiting for their
 * text. Notifications are planted with Device.Store and read back from the list dialog and from
 * MESSAGES.dat. The App ID comes from SETTINGS.dat in the documents folder. Tests that need
 * changed settings, a new app folder or a scripted run go through Device.Restart or
 * Device.RunLauncher and assert on the printed screens.
 */
using System;
using System.IO;
using System.Linq;
using Android.Widget;
using AndroidHost;
using BelroDex.ProxyServer;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The App dialogs: notifications, registration tips, the buy advert, contact,
	/// terms, the consultation advert, the diagnosis disclaimer and the tips carousel.
	/// </summary>
	public class DialogTests
	{
		#region Helpers

		/// <summary>
		/// The documents folder, where SETTINGS.dat and MESSAGES.dat are read.
		/// </summary>
		private static readonly string Docs = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

		private static string Text(string Id)
		{
			return Phone.Run(() => ((TextView)Phone.Find(Id)).Text);
		}

		private static void Menu(string Button, string Item)
		{
			Phone.Tap(Button);
			Phone.PickMenuItem(Item);
		}

		/// <summary>
		/// Whether the notification list's row shows highlighted (the bold style of an unseen one).
		/// </summary>
		private static bool Highlighted(int Row)
		{
			// An unseen row is told apart by its title's text appearance being the bold style.
			return Phone.Run(() => ((TextView)((ListView)Phone.Find("ListElements")).GetChildAt(Row).FindViewById(Android.Resource.Id.Title)).TextAppearance) == Resource.Style.MediumTextBold;
		}

		#endregion

		[Fact]
		public void NotificationHistoryOpensMarksAndDeletesTheRightOnes()
		{
			Device.StartToHome();
			Menu("ImageViewHome_ActionBarOptions", "Notifications");
			// With no stored messages, Notifications only shows a toast.
			Assert.Contains("Notifications Unavailable!", Phone.Toasts);
			string AppID = Utility.OpenDictionaryFile(Path.Combine(Docs, "SETTINGS.dat"), "‡", "†", true)["AppID"];
			// One notice is stored under an empty ID and one under this app's ID, and the list
			// must end up holding both.
			Device.Store("", "B1", 1, "31|ALL|ALL|" + Device.Notice("N1", "Flock Alert", "Vaccinate against Newcastle Disease."));
			Device.Store(AppID, "M1", 2, Device.Notice("N2", "Welcome", "Thanks for registering."));
			foreach (string Message in new[] { "Vaccinate against Newcastle Disease.", "Thanks for registering." })
			{
				// Each notice gets up to 150 s to show, and PromptYes dismisses it.
				Assert.True(Phone.WaitFor(() => Device.ScreenText().Contains(Message), 150000), "not received: " + Message);
				Phone.Tap("PromptYes");
			}

			Menu("ImageViewHome_ActionBarOptions", "Notifications");
			Assert.True(Phone.WaitFor(() => Phone.Find("ListElements") != null, 5000), "no notification list");
			// Both rows start bold, since neither has been opened from the list.
			Assert.True(Highlighted(0) && Highlighted(1), "unseen notifications are not highlighted");
			Phone.PickItem("ListElements", 1);
			Assert.True(Device.WaitForText("Thanks for registering."));
			// PromptYes closes the message and ListYes closes the list. On reopening, only the
			// opened row shows as seen.
			Phone.Tap("PromptYes");
			Phone.Tap("ListYes");
			Menu("ImageViewHome_ActionBarOptions", "Notifications");
			Assert.True(Highlighted(0) && !Highlighted(1), "the opened notification is not marked seen");

			Phone.PickItem("ListElements", 0);
			Assert.True(Device.WaitForText("Vaccinate against Newcastle Disease."));
			// On the opened message, PromptCancel leads to a delete confirmation that PromptYes
			// accepts, which leaves only Welcome.
			Phone.Tap("PromptCancel");
			Phone.Tap("PromptYes");
			Assert.Contains("Message Deleted!", Phone.Toasts);
			Assert.Equal(new[] { "Welcome" }, Phone.Run(() => Enumerable.Range(0, ((ListView)Phone.Find("ListElements")).ChildCount)
				.Select(i => ((TextView)((ListView)Phone.Find("ListElements")).GetChildAt(i).FindViewById(Android.Resource.Id.Title)).Text).ToArray()));

			// ListCancel on the list asks to delete all of them. After confirming, the list is
			// gone and MESSAGES.dat holds no entries.
			Phone.Tap("ListCancel");
			Phone.Tap("PromptYes");
			Assert.Contains("Notifications Deleted!", Phone.Toasts);
			Assert.Null(Phone.Find("ListElements"));
			Assert.Empty(Utility.OpenListFile(Path.Combine(Docs, "MESSAGES.dat"), "‡", true));
		}

		[Fact]
		public void RegistrationTipsExplainEachFieldAndAMissingNameIsAsked()
		{
			// Runs the app in a new temp folder, where the registration form comes up. Saving with
			// no name typed brings up the username tip.
			string Output = Device.RunLauncher(Path.Combine(Path.GetTempPath(), "T6-" + Guid.NewGuid().ToString("N")),
				"wait 8\ntap btnPhoneTip\nback\ntap btnAccountTip\nback\ntap btnSave\nshow");
			Assert.Contains("TipTitle TextView \"Phone (Optional)\"", Output);
			Assert.Contains("TipTitle TextView \"About Registration\"", Output);
			Assert.Contains("TipMessage TextView \"Please, specify a valid username.", Output);
		}

		[Fact]
		public void BuyAdvertTriesThePurchaseAndTheTrialAndLeavesTheLicence()
		{
			Device.StartToHome();
			// Every gated feature opens the same advert. Back closes each one except Diagnosis,
			// whose description is then checked.
			foreach (string Feature in new[] { "All Symptoms", "Biosecurity", "Database Search", "Diagnosis" })
			{
				Menu("ImageViewHome_ActionBarDiseaseOptions", Feature);
				Assert.True(Phone.WaitFor(() => Phone.Find("adGetPremium") != null, 5000), "no advert for " + Feature);
				Assert.Equal("The requested feature is unavailable in free mode.", Text("textContent"));
				if (Feature != "Diagnosis") Phone.Back();
			}
			Assert.StartsWith("Perform symptom diagnosis", Text("textDescription"));

			// The purchase fails and the trial is refused, and the trial button keeps its label.
			Phone.Tap("adGetPremium");
			Assert.True(Device.WaitForText("Your purchase could not be completed."));
			Phone.Tap("PromptYes");
			Phone.Tap("adGetTrial");
			Assert.True(Device.WaitForText("Sorry, free app trials are currently unavailable."));
			Phone.Tap("PromptNo");
			Assert.Equal("GET FREE TRIAL", Text("adGetTrial"));
			Phone.Back();

			// Diagnosis is still gated afterwards and Home stays the current activity, so neither
			// attempt changed the licence.
			Menu("ImageViewHome_ActionBarDiseaseOptions", "Diagnosis");
			Assert.True(Phone.WaitFor(() => Phone.Find("adGetPremium") != null, 5000), "the licence changed");
			Assert.IsType<Screen_Home>(Phone.CurrentActivity);
			Phone.Back();
		}

		[Fact]
		public void ContactUsCopiesTheContactsAndTermsOfUseClose()
		{
			Device.StartToHome();
			Menu("ImageViewHome_ActionBarOptions", "Contact Us");
			Assert.True(Device.WaitForText("support@contact.example"));
			// PromptCancel copies the contacts, and the clipboard text includes the App ID from
			// settings.
			Phone.Tap("PromptCancel");
			Assert.Contains("Copied", Phone.Toasts);
			Assert.Contains("App ID: " + Utility.OpenDictionaryFile(Path.Combine(Docs, "SETTINGS.dat"), "‡", "†", true)["AppID"], Phone.ClipboardText);

			Menu("ImageViewHome_ActionBarOptions", "Terms of Use");
			Assert.True(Device.WaitForText("User License Agreement"));
			// Tapping swCopyright closes the terms.
			Phone.Tap("swCopyright");
			Assert.Null(Phone.Find("swCopyright"));
		}

		[Fact]
		public void DueConsultAdvertOpensConsultAndSchedulesTheNextOne()
		{
			Device.StartToHome();
			// A copy of the app's files gets NextConsultAdTime set one day back, so the consult
			// advert is due at the next start.
			Device.Restart(Copy =>
			{
				string File = Path.Combine(Copy, "SETTINGS.dat");
				var Settings = Utility.OpenDictionaryFile(File, "‡", "†", true);
				Settings["NextConsultAdTime"] = DateTime.Now.AddDays(-1).ToString();
				Utility.SaveDictionaryFile(File, Settings, "‡", "†", true);
			}, "wait 8\ntap PromptYes\nwait 2\ntap PromptNo\ntap ImageViewHome_ActionBarOptions\nmenu Settings\nback\nwait 4\ntap advert_yes\nwait 1", (Output, Copy) =>
			{
				Assert.Contains("Connect with experts", Output);
				// Only the output after the advert_yes tap must show Screen_Consult.
				Assert.Contains("== Screen_Consult ==", Output.Substring(Output.LastIndexOf("> tap advert_yes")));
				var Next = DateTime.Parse(Utility.OpenDictionaryFile(Path.Combine(Copy, "SETTINGS.dat"), "‡", "†", true)["NextConsultAdTime"]);
				// The next advert time must land 6 to 12 days ahead.
				Assert.InRange((Next - DateTime.Now).TotalDays, 6, 12);
			});
		}

		[Fact]
		public void DiagnosisDisclaimerReadsAndCloses()
		{
			Device.StartToHome();
			Phone.Start(typeof(Screen_Diagnosis));
			Menu("ActionBarOptionsButton", "About Diagnosis");
			Assert.True(Device.WaitForText("DISCLAIMER"));
			Assert.Equal("About Diagnosis", Text("dialogTitleLabel"));
			Phone.Tap("dialogButtonPositive");
			Assert.Null(Phone.Find("dialogDisplayText"));
			Phone.Back();
			// Back from the diagnosis screen must return to Home within 5 s.
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home, 5000), "Diagnosis did not close");
			// A prompt may appear on Home after the return. It is declined if it shows within 5 s.
			if (Phone.WaitFor(() => Phone.Find("PromptNo") != null, 5000)) Phone.Tap("PromptNo");
		}

		[Fact]
		public void TipsCarouselFlipsAndItsBoxHidesTheTips()
		{
			Device.StartToHome();
			Menu("ImageViewHome_ActionBarOptions", "Show Tips");
			Assert.True(Phone.WaitFor(() => Phone.Find("TipTitle") != null, 5000), "no tips");
			Assert.Equal("Poultry Tips", Text("TipTitle"));
			string First = Text("TipMessage");
			Phone.Tap("TipNextButton");
			// Next shows a different tip, and Prev returns to the first one.
			Assert.NotEqual(First, Text("TipMessage"));
			Phone.Tap("TipPrevButton");
			Assert.Equal(First, Text("TipMessage"));
			// The tips box closes the carousel, and the options menu then shows Show Tips
			// unticked.
			Phone.Tap("TipDisableTips");
			Assert.True(Phone.WaitFor(() => Phone.Find("TipTitle") == null, 3000), "the tips stayed open");
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Assert.Contains("\"Show Tips\" [ ]", Phone.Screen());
			Phone.Back();
		}
	}
}
