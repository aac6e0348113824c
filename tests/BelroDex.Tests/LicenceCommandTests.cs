using System;
using System.IO;
using System.Linq;
using AndroidHost;
using BelroDex.ProxyServer;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The server's Unlock and FreeTrial commands: one tick carries out an Unlock command for this device
	/// and a FreeTrial broadcast. These are the only tests that let a command pass the licence.
	/// </summary>
	public class LicenceCommandTests
	{
		#region Helpers

		private static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		/// <summary>
		/// Static, because xUnit makes a new instance per test. The commands are stored only once
		/// for both tests.
		/// </summary>
		private static bool Stored;

		/// <summary>
		/// A record of every licence store copy (1 lock, 2 trial): private, shared "data" and shared "log".
		/// </summary>
		private static string[] Copies(int Index)
		{
			// Each copy is a list file split on "±". Index picks the same record from all three
			// copies.
			return new[]
			{
				Path.Combine(Home, Utility.EncodeText("Poultry Disease Center").Substring(0, 4)),
				Path.Combine(Home + ".sdcard", "data", Utility.EncodeText("Poultry Disease Control and Management App").Substring(0, 11)),
				Path.Combine(Home + ".sdcard", "log", Utility.EncodeText(Android.OS.Build.Manufacturer).Substring(0, 7))
			}.Select(C => Utility.OpenListFile(C, "±", true)[Index]).ToArray();
		}

		private static void StartAndStoreCommands()
		{
			if (Stored) return;
			Stored = true;
			Device.StartToHome();
			// The registration's log upload (type 22) gives this device's AppID.
			Assert.True(Phone.WaitFor(() => Device.Records(22, "ID").Length > 0, 30000), "no log upload at registration");
			Device.Store(Device.Records(22, "ID")[0], "C1", 3, "33|ALL|ALL|");
			// An empty ID makes this a broadcast. The trial asserted below lasts 48 hours.
			Device.Store("", "B1", 1, "35|ALL|ALL||1|48");
		}

		#endregion

		[Fact]
		public void DeviceCommandUnlockUnlocksByCommandAndOpensTheGatedScreens()
		{
			StartAndStoreCommands();
			// 150 s is a tick and a half. A lock record starting "1‡3‡" goes with UnlockMethod
			// "3", unlocked by command.
			Assert.True(Device.Until(() => Copies(1).All(L => L.StartsWith("1‡3‡COMMAND‡")), 150000), "not unlocked");
			Assert.True(Device.Until(() => Device.Setting("UnlockedStatus") == "True" && Device.Setting("UnlockMethod") == "3", 5000), "settings not unlocked by command");
			Phone.Tap("ImageViewHome_ActionBarDiseaseOptions");
			Phone.PickMenuItem("MenuDiagnosis");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Diagnosis), "Diagnosis stays locked");
			Phone.Back();
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home), "Home did not come back");
		}

		[Fact]
		public void BroadcastFreeTrialStartsATrialOfTheGivenHoursAtServerTime()
		{
			StartAndStoreCommands();
			string[] Trial = null;
			Assert.True(Device.Until(() => (Trial = Copies(2)[0].Split('‡'))[0] == "1", 150000), "no trial");
			Assert.Equal("48", Trial[3]);
			// The trial's start time must be within 3 minutes of now.
			Assert.True(DateTime.Now - DateTime.Parse(Trial[1]) < TimeSpan.FromMinutes(3));
			Assert.True(Device.Until(() => Device.Setting("TrialStatus") == "1", 5000), "settings show no trial");
		}
	}
}
