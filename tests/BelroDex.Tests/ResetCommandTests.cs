/*
 * Checks that a server command can wipe the app. After registration uploads a log of type 22, the
 * test reads that record's ID from the server and writes an undelivered type 3 command for it. The
 * test then waits for the app to close and checks that the private store copy, the settings and
 * the shared backup are gone. It also checks that a fresh launch shows the registration form
 * again.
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
	/// The server's Reset command: a full reset deletes the licence store and the settings and shuts the
	/// app down, so that the next start is a new install's.
	/// </summary>
	public class ResetCommandTests
	{
		[Fact]
		public void DeviceCommandFullResetDeletesTheStoreAndSettingsAndTheNextStartRegistersAnew()
		{
			string Home = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			Device.StartToHome();
			using (var Server = new AgPDWebService())
			{
				Assert.True(Phone.WaitFor(() => Server.ReadTableColumn("", "PDC_SERVER", "ID", new[] { "TYPE" }, new[] { "INT22" }, false, false, null).Length > 0, 30000), "no log upload at registration");
				string AppID = Server.ReadTableColumn("", "PDC_SERVER", "ID", new[] { "TYPE" }, new[] { "INT22" }, false, false, null)[0];
				// DELIVERED is written as BIT0 so the service picks the command up on its next
				// tick.
				Server.WriteTable("", "PDC_SERVER", new[] { "ID", "TOKEN", "TYPE", "DATA", "DELIVERED" },
					new[] { "STR" + AppID, "STRC1", "INT3", "STR" + Utility.DistortText("32|ALL|ALL||True|False"), "BIT0" }, null, false, true, "ITEM_INDEX", true, "DATE");
			}
			string Copy = Path.Combine(Home, Utility.EncodeText("Poultry Disease Center").Substring(0, 4));
			Assert.True(File.Exists(Copy));

			// The 150 s wait leaves room for the service's tick to fetch and carry out the
			// command.
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity == null, 150000), "the app did not shut down");
			Assert.False(File.Exists(Copy));
			Assert.False(File.Exists(Path.Combine(Home, "SETTINGS.dat")));
			Assert.False(File.Exists(Path.Combine(Home + ".sdcard", "BackupData.dat")));

			// The textName field in the launcher's output means the start was treated as a new
			// install.
			Assert.Contains("textName", Device.RunLauncher(Home, "wait 9\nshow"));
		}
	}
}
