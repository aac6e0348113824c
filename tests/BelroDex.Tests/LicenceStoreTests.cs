using System;
using System.IO;
using System.Linq;
using AndroidHost;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The licence store: App.GetSource(true) flags a storage violation when no copy is left, but only
	/// once the settings exist and this is not the first run (Settings != null and !Settings.FirstRun). The splash calls it
	/// before it creates the settings, so a start in a new process never flags it; a second start of the splash in the
	/// same process (a warm start, after a start that found the settings saved) does.
	/// </summary>
	public class LicenceStoreTests
	{
		[Fact]
		public void WarmStartWithEveryCopyMissingFlagsTheViolationAndRewritesTheCopies()
		{
			string Home = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			string[] Copies =
			{
				Path.Combine(Home, Utility.EncodeText("Poultry Disease Center").Substring(0, 4)),
				Path.Combine(Home + ".sdcard", "data", Utility.EncodeText("Poultry Disease Control and Management App").Substring(0, 11)),
				Path.Combine(Home + ".sdcard", "log", Utility.EncodeText(Android.OS.Build.Manufacturer).Substring(0, 7))
			};
			Device.RunLauncher(Home, "wait 9\ntype textName Jane Farmer\ntype textEmail jane@example.com\ntype textLocation Nakuru\ntap btnSave\nwait 3\ntap PromptNo");
			// The first start in this process finds the settings saved but does not flag, as the
			// class summary explains.
			Phone.Start(typeof(Screen_Splash));
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home, 30000), "Home did not open");
			// Kept so that the wait below needs a new Home, not this one.
			var First = Phone.CurrentActivity;
			// Gives the settings time to be saved before they are read.
			Phone.Idle(1000);
			Assert.Equal("False", Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["StorageViolation"]);

			// Every copy is gone, so the warm start below finds none left.
			foreach (string Copy in Copies) File.Delete(Copy);
			Phone.Start(typeof(Screen_Splash));
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home && Phone.CurrentActivity != First, 30000), "Home did not open");
			Assert.Equal("True", Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["StorageViolation"]);
			string AppID = Device.Setting("AppID");
			// Record 4 of every copy is rewritten from the settings, starting with the AppID and
			// the name.
			Assert.All(Copies, C => Assert.StartsWith(AppID + "‡Jane Farmer‡", Utility.OpenListFile(C, "±", true)[4]));
		}
	}
}
