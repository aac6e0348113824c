/*
 * Tests the app's background service, its timer and the content update packages. All tests but the
 * timer test share one setup through StartAndTick: the test starts a fresh install and stores
 * server records for this device once registration gives its AppID. It then waits for the first
 * tick by tapping through the prompts that tick raises. Later tests check the files that tick left
 * in the data folder and the records on the server. A static flag keeps the setup to one run per
 * test class, so every test reads the state left by the first.
 */
using System;
using System.IO;
using System.Linq;
using AndroidHost;
using BelroDex.ProxyServer;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The background service: one tick on a fresh install uploads the
	/// usage log and downloads the records that the server's operator stored for this device.
	/// </summary>
	public class ServiceTests
	{
		#region Helpers

		private static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		/// <summary>
		/// Once this flag is set, later tests skip the setup even if the first run failed partway.
		/// </summary>
		private static bool Ticked;

		/// <summary>
		/// Waits (up to a tick and a half) until the top prompt shows the text, then taps its OK.
		/// </summary>
		private static void TapThrough(string Text)
		{
			// 150000 ms is a tick and a half, which makes a tick about 100 s.
			Assert.True(Phone.WaitFor(() => Device.ScreenText().Contains(Text), 150000), "not shown: " + Text);
			Phone.Tap("PromptYes");
		}

		/// <summary>
		/// Starts the app on a fresh install, stores the operator's records for this device once the
		/// registration's log upload has given its AppID, and waits for the service's first tick.
		/// </summary>
		private static void StartAndTick()
		{
			if (Ticked) return;
			Ticked = true;
			Device.StartToHome();
			// The AppID is known only after registration uploads a type 22 log; the first such
			// record's ID is used.
			Assert.True(Phone.WaitFor(() => Device.Records(22, "ID").Length > 0, 30000), "no log upload at registration");
			string AppID = Device.Records(22, "ID")[0];
			// A type 3 command for this device carries an update package whose fields are joined
			// by ±.
			Device.Store(AppID, "C1", 3, "42|ALL|ALL||PKG0001±" + DateTime.Now + "±1±9±3±Newcastle Disease±Notifiable in most countries.");
			// An empty ID makes this a broadcast to every device.
			Device.Store("", "B1", 1, "31|ALL|ALL|" + Device.Notice("N1", "Flock Alert", "Vaccinate against Newcastle Disease."));
			Device.Store(AppID, "M1", 2, Device.Notice("N2", "Welcome", "Thanks for registering."));
			Device.Store(AppID, "R1", 16, string.Join("±", "QWERTY", "Dr. Vet", "Give more water.", DateTime.Now.ToString()));
			// The prompts appear one above another, so they are tapped in the order the tick shows
			// them: broadcast, reply, message.
			TapThrough("Vaccinate against Newcastle Disease.");
			TapThrough("Give more water.");
			TapThrough("Thanks for registering.");
		}

		/// <summary>
		/// Saves a content update package in the data folder as the UpdateContent command does:
		/// DistortText(ID±Time±Records±Type±Action±Key±Data) in UPDATES/{CATEGORY}{ID}_{stamp}.package.
		/// </summary>
		private static void SavePackage(string Folder, string Category, string ID, DateTime Time, int Records, int Type, int Action, string Key, string Data)
		{
			// The UPDATES folder is created first because File.WriteAllText does not create
			// missing folders.
			Directory.CreateDirectory(Path.Combine(Folder, "UPDATES"));
			File.WriteAllText(Path.Combine(Folder, "UPDATES", Category + ID + "_" + Utility.CreateTimeStamp(Time, true, true) + ".package"),
				Utility.DistortText(string.Join("±", ID, Time.ToString(), Records, Type, Action, Key, Data)));
		}

		#endregion

		[Fact]
		public void TickUploadsTheUsageLogAndSavesIt()
		{
			StartAndTick();
			// Registration has already uploaded one log, so a second record is needed to show that
			// the tick uploaded another.
			Assert.True(Phone.WaitFor(() => Device.Records(22).Length >= 2, 10000), "the tick uploaded no log");
			// The log is zipped over distorted text, so it is unzipped first and then undistorted.
			string Log = Utility.UnDistortText(Utility.UnZipText(Device.Records(22).Last()));
			Assert.StartsWith("PDCA 1.1.0|", Log);
			Assert.True(File.Exists(Path.Combine(Home, "LOG.dat")));
		}

		[Fact]
		public void TickShowsAndStoresTheNotificationsAndRepliesOfThisDevice()
		{
			StartAndTick();
			var Saved = Utility.OpenListFile(Path.Combine(Home, "MESSAGES.dat"), "‡", true);
			Assert.Contains(Saved, M => M.Contains("Welcome"));
			Assert.Contains(Saved, M => M.Contains("Consultation Response (ID: QWERTY)"));
		}

		[Fact]
		public void BroadcastNoticeIsCarriedOutOnce()
		{
			StartAndTick();
			var Saved = Utility.OpenListFile(Path.Combine(Home, "MESSAGES.dat"), "‡", true);
			// Single shows the broadcast was carried out once. Its token B1 is kept so the
			// broadcast is not carried out again.
			Assert.Single(Saved, M => M.Contains("Flock Alert"));
			Assert.Contains("B1", Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["BroadcastTokens"]);
		}

		[Fact]
		public void FreeTrialRequestEndsUnavailableWithNoCampaignAndStaysLocked()
		{
			StartAndTick();
			Phone.Tap("ImageViewHome_ActionBarDiseaseOptions");
			Phone.PickMenuItem("MenuDiagnosis");
			Phone.Tap("adGetTrial");
			Assert.True(Device.WaitForText("Sorry, free app trials are currently unavailable."), "no 'unavailable' prompt");
			Phone.Tap("PromptNo");
			Phone.Back();
			// The failed trial request leaves no type 12 record on the server.
			Assert.Empty(Device.Records(12));
			Phone.Tap("ImageViewHome_ActionBarDiseaseOptions");
			Phone.PickMenuItem("MenuDiagnosis");
			// Diagnosis still shows the trial advert, so the licence stayed locked.
			Assert.True(Device.WaitForText("GET FREE TRIAL"), "the licence was unlocked");
			Phone.Back();
			Assert.IsType<Screen_Home>(Phone.CurrentActivity);
		}

		[Fact]
		public void DeviceCommandUpdateContentSavesThePackageAndRewritesTheDatabase()
		{
			StartAndTick();
			// Carrying out the command sets its DELIVERED column to 1.
			Assert.Equal("1", Device.Records(3, "DELIVERED")[0]);
			Assert.Single(Directory.GetFiles(Path.Combine(Home, "UPDATES"), "DISEASESPKG0001_*.package"));
			// The updated database has a new stamp and holds the added note, and it must be the
			// only DISEASES database left.
			Assert.True(Phone.WaitFor(() => Directory.GetFiles(Path.Combine(Home, "DATABASE"), "DISEASES_*.dba").Any(F => !F.Contains("20180801") && File.ReadAllText(F).Contains("Notifiable in most countries.")), 10000), "no updated database");
			Assert.Single(Directory.GetFiles(Path.Combine(Home, "DATABASE"), "DISEASES_*.dba"));
		}

		[Fact]
		public void TimerTicksAtAnIntervalSetAfterItIsMade()
		{
			int Ticks = 0;
			// The interval is set after construction. Three ticks within 0.9 s need it to take
			// effect, since a 1 s interval would give none.
			var Timer = new EventTimer(EventTimer.Modes.Tick, () => Ticks++);
			Timer.TickIntervalInSeconds = 0.1;
			Timer.Start();
			bool Ticked = Phone.WaitFor(() => Ticks >= 3, 900);
			Timer.Stop();
			Assert.True(Ticked, "the timer kept its 1-second interval");
		}

		[Fact]
		public void PackagesAppliedAtOneStartEditAndOverwriteListsAndLeaveOneDatabase()
		{
			StartAndTick();
			DateTime Time = DateTime.Now;
			// Restart runs the first callback on the data folder copy before launch, launches with
			// "wait 8", then checks that copy. The packages are 0, 1 and 2 s apart, giving them
			// distinct stamps in that order.
			Device.Restart(Copy =>
			{
				// Types: 2 other names, 15 see also, 25 symptoms of; actions: 2 Edit ("old|new"), 3 Overwrite.
				SavePackage(Copy, "DISEASES", "PKG0002", Time, 1, 2, 2, "Newcastle Disease", "Ranikhet Disease|Ranikhet");
				SavePackage(Copy, "DISEASES", "PKG0003", Time.AddSeconds(1), 1, 15, 3, "Newcastle Disease", "Fowl Cholera|Fowl Pox");
				SavePackage(Copy, "SYMPTOMS", "PKG0004", Time.AddSeconds(2), 2, 25, 3, "Twisted Neck", "Newcastle Disease|Marek's Disease");
			}, "wait 8", (Output, Copy) =>
			{
				string Database = Path.Combine(Copy, "DATABASE");
				string Diseases = Assert.Single(Directory.GetFiles(Database, "DISEASES_*.dba"));
				var Newcastle = new Disease(Utility.OpenDictionaryFile(Diseases, true, "‡", "†")["Newcastle Disease"]);
				// The Edit swaps "Ranikhet Disease" for "Ranikhet" in place among the other names.
				Assert.Equal("ND, Ranikhet, Avian Paramyxovirus 1", Newcastle.OtherNames);
				// The Overwrite replaces the whole see-also list with the package's two names.
				Assert.Equal(new[] { "Fowl Cholera", "Fowl Pox" }, Newcastle.SeeAlso);
				var TwistedNeck = new Symptom(Utility.OpenDictionaryFile(Directory.GetFiles(Database, "SYMPTOMS_*.dba").Single(), true, "‡", "†")["Twisted Neck"]);
				Assert.Equal(new[] { "Newcastle Disease", "Marek's Disease" }, TwistedNeck.SymptomsOf);
			});
		}
	}
}
