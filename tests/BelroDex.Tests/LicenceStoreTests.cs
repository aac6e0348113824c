using System;
using System.IO;
using System.Linq;
using AndroidHost;
using BelroDex.ProxyServer;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The licence store (issue 16 job 7): App.GetSource(true) flags a storage violation when no copy is left, but only
	/// once the settings exist (Settings != null and not the first run), so a start in a new process never flags it; a
	/// second start of the splash in the same process does.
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
			var First = Device.StartToHome();
			using (var Server = new AgPDWebService())
				Assert.True(Phone.WaitFor(() => Server.ReadTableColumn("", "PDC_SERVER", "ID", new[] { "TYPE" }, new[] { "INT22" }, false, false, null).Length > 0, 10000), "no log upload at registration");
			Phone.Idle(1000);
			Assert.Equal("False", Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["StorageViolation"]);

			foreach (string Copy in Copies) File.Delete(Copy);
			Phone.Start(typeof(Screen_Splash));
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home && Phone.CurrentActivity != First, 30000), "Home did not open");
			Assert.Equal("True", Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["StorageViolation"]);
			Assert.All(Copies, C => Assert.Contains("‡Jane Farmer‡", Utility.OpenListFile(C, "±", true)[4]));
		}
	}
}
