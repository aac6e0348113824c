using System;
using System.IO;
using System.Linq;
using AndroidHost;
using BelroDex.ProxyServer;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The server's SendReport and DisableImages commands and the upload of earlier days' usage logs:
	/// the first tick carries out the commands, the second uploads the device report.
	/// </summary>
	public class CommandTests
	{
		#region Helpers

		private static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		private static readonly DateTime Yesterday = DateTime.Now.AddDays(-1);
		private static string AppID;

		/// <summary>
		/// Starts the app on a fresh install that holds a usage log of yesterday, and stores the operator's SendReport
		/// command for this device and a DisableImages broadcast once the registration's log upload has given the AppID.
		/// </summary>
		private static void StartAndStoreCommands()
		{
			// AppID doubles as a once-only flag. All three tests share one start and one pair of
			// stored commands, since the class runs on a single fresh install.
			if (AppID != null) return;
			// No start can change the day, so an earlier day's log is the LOG.dat that ApplicationLogging.Save leaves after a session
			// of yesterday (App.Messages.cs Save, App.ApplicationLogging.cs DailyLog):
			// FlushCount|LastUpdateTime|DeleteKeys|DailyLog; DailyLog = Day+Session; Session = Start!End!Event; Event = Type>Data>Seconds.
			string Start = Yesterday.ToString(), End = Yesterday.AddMinutes(5).ToString();
			// This is written before the first start, so that start finds a log from an earlier
			// day to upload.
			Utility.SaveListFile(Path.Combine(Home, "LOG.dat"), new[] { "0", End, "", Start + "+" + Start + "!" + End + "!13>>0" }, "|", false);
			Device.StartToHome();
			// The ID column of the first log upload gives the AppID that the device command is
			// addressed to.
			Assert.True(Phone.WaitFor(() => Device.Records(22, "ID").Length > 0, 30000), "no log upload at registration");
			AppID = Device.Records(22, "ID")[0];
			Device.Store(AppID, "C1", 3, "41|ALL|ALL|");
			// An empty ID makes this a broadcast rather than a command for one device.
			Device.Store("", "B1", 1, "43|ALL|ALL|");
		}

		#endregion

		[Fact]
		public void DeviceCommandSendReportUploadsTheDeviceReportAtTheNextTick()
		{
			StartAndStoreCommands();
			// The timeout spans two ticks: the first carries out the command and the second
			// uploads the report.
			Assert.True(Phone.WaitFor(() => Device.Records(23).Length > 0, 210000), "no device report");
			string Report = Utility.UnDistortText(Utility.UnZipText(Device.Records(23).Single()));
			Assert.StartsWith("PDCA 1.1.0|" + AppID + "|", Report);
			Assert.Equal(new[] { "1" }, Device.Records(3, "DELIVERED"));
			Assert.True(Device.Until(() => Device.Setting("DeviceReportRequested") == "False", 5000), "the report stays requested");
		}

		[Fact]
		public void BroadcastDisableImagesDisablesTheImagesSetting()
		{
			StartAndStoreCommands();
			Assert.True(Device.Until(() => Device.Setting("ImagesDisabled") == "True", 150000), "images not disabled");
			// Images must also be off in the copy stored under this name, not only in
			// SETTINGS.dat.
			string Copy = Path.Combine(Home, Utility.EncodeText("Poultry Disease Center").Substring(0, 4));
			Assert.True(Device.Until(() => Utility.ReadState(Utility.OpenListFile(Copy, "±", true)[3], 2, "‡") == "True", 5000), "the store keeps the images");
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Phone.PickMenuItem("Settings");
			Assert.True(Phone.WaitFor(() => Phone.Find("checkbox_Settings_ShowImages") != null), "no settings screen");
			Assert.False(Phone.Find("checkbox_Settings_ShowImages").Enabled);
			Phone.Back();
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home), "Home did not come back");
		}

		[Fact]
		public void EarlierDaysLogUploadsAndIsMarkedForDeletion()
		{
			StartAndStoreCommands();
			string Uploaded = Utility.UnDistortText(Utility.UnZipText(Device.Records(22).First()));
			// Yesterday is formatted in the current culture, the same way as Start at the top, so
			// the uploaded session carries the same text.
			Assert.Contains("+" + Yesterday + "+" + Yesterday + "!", Uploaded);
			// Unpadded Day_Month_Year, e.g. day 5 of month 3 gives "5_3_" followed by the year.
			string Key = Yesterday.Day + "_" + Yesterday.Month + "_" + Yesterday.Year;
			// DeleteKeys is the third '|' field of LOG.dat, per the layout written above.
			Assert.True(Device.Until(() => File.ReadAllText(Path.Combine(Home, "LOG.dat")).Split('|')[2] == Key, 150000), "not marked for deletion");
		}
	}
}
