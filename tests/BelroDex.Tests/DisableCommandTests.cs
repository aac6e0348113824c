using System;
using System.IO;
using AndroidHost;
using BelroDex.ProxyServer;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The server's Disable command, aimed at all versions: the tick shows the command's notice and shuts the app down, and the
	/// next start shows the notice as its expired notice.
	/// </summary>
	public class DisableCommandTests
	{
		[Fact]
		public void DeviceCommandDisableShutsDownAndTheNextStartShowsItsNotice()
		{
			string Home = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			Device.StartToHome();
			string Notice = string.Join("±", "N1", "Version Retired", "Please update the app.", DateTime.Now, DateTime.Now, "False");
			using (var Server = new AgPDWebService())
			{
				// The app's ID is read from the first row of this upload type, which appears only
				// after registration.
				Assert.True(Phone.WaitFor(() => Server.ReadTableColumn("", "PDC_SERVER", "ID", new[] { "TYPE" }, new[] { "INT22" }, false, false, null).Length > 0, 30000), "no log upload at registration");
				string AppID = Server.ReadTableColumn("", "PDC_SERVER", "ID", new[] { "TYPE" }, new[] { "INT22" }, false, false, null)[0];
				// The command is written for this app's ID, its text passed through DistortText,
				// with DELIVERED set to 0.
				Server.WriteTable("", "PDC_SERVER", new[] { "ID", "TOKEN", "TYPE", "DATA", "DELIVERED" },
					new[] { "STR" + AppID, "STRC1", "INT3", "STR" + Utility.DistortText("34|ALL|ALL|" + Notice), "BIT0" }, null, false, true, "ITEM_INDEX", true, "DATE");
			}

			Assert.True(Phone.WaitFor(() => Device.ScreenText().Contains("Please update the app."), 150000), "no notice");
			Phone.Tap("PromptYes");
			// Accepting the notice must close every activity.
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity == null), "the app did not shut down");

			// The next start in the same home shows the stored notice as expired and never reaches
			// Home.
			string Output = Device.RunLauncher(Home, "wait 9\nshow\ntap PromptYes\nwait 1\nshow");
			Assert.Contains("Version Retired", Output);
			Assert.DoesNotContain("Screen_Home", Output);
		}
	}
}
