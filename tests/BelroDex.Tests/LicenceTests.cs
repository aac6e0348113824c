using System;
using System.IO;
using System.Linq;
using AndroidHost;
using BelroDex.ProxyServer;
using Plugin.InAppBilling;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The licence: buying the app, and the licence store's three copies.
	/// </summary>
	public class LicenceTests
	{
		#region Helpers

		/// <summary>
		/// The three copies of the licence store of a data folder: private, shared "data" and shared "log".
		/// </summary>
		private static string[] Copies(string Home)
		{
			return new[]
			{
				Path.Combine(Home, Utility.EncodeText("Poultry Disease Center").Substring(0, 4)),
				Path.Combine(Home + ".sdcard", "data", Utility.EncodeText("Poultry Disease Control and Management App").Substring(0, 11)),
				Path.Combine(Home + ".sdcard", "log", Utility.EncodeText(Android.OS.Build.Manufacturer).Substring(0, 7))
			};
		}

		/// <summary>
		/// A record of a licence store copy (0 key, 1 lock, 2 trial, 3 disable, 4 user, 5 time).
		/// </summary>
		private static string Record(string Copy, int Index)
		{
			return Utility.OpenListFile(Copy, "±", true)[Index];
		}

		private static void BuyFromOptionsMenu(string Outcome)
		{
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Phone.PickMenuItem("MenuOptionsBuyThisApp");
			Assert.True(Device.WaitForText(Outcome), "no prompt: " + Outcome);
			Phone.Tap("PromptYes");
		}

		#endregion

		[Fact]
		public void BuyingTheAppUnlocksOnlyWhenThePurchaseCompletes()
		{
			string Home = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			Device.StartToHome();
			BuyFromOptionsMenu("Your purchase could not be completed.");
			// A failed purchase leaves the lock record at "0‡" in all three copies.
			Assert.All(Copies(Home), C => Assert.StartsWith("0‡", Record(C, 1)));

			// The test billing plugin approves the next purchase of this product.
			CrossInAppBilling.ApproveNextPurchase("pdca_global_unlock_all");
			BuyFromOptionsMenu("App Purchase Successful!");
			// "1‡1‡" is unlocked by purchase, unlike "1‡3‡" by command.
			Assert.All(Copies(Home), C => Assert.StartsWith("1‡1‡", Record(C, 1)));
			Assert.All(Copies(Home), C => Assert.StartsWith("4‡", Record(C, 2)));
			using (var Server = new AgPDWebService())
				Assert.True(Phone.WaitFor(() => Server.ReadTableColumn("", "PDC_SERVER", "DATA", new[] { "TYPE" }, new[] { "INT21" }, false, false, null).Length == 1, 5000), "no purchase record");
			// The pending upload mark is emptied only after the upload.
			Assert.True(Phone.WaitFor(() => Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["PendingAppPurchaseUpload"] == ""), "the upload stays pending");

			Phone.Tap("ImageViewHome_ActionBarDiseaseOptions");
			Phone.PickMenuItem("MenuDiagnosis");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Diagnosis), "Diagnosis stays locked");
			Phone.Back();
		}

		[Fact]
		public void StoreCopiesOnSharedStorageOutliveClearedDataAndATamperedCopyIsRepairedAndFlagged()
		{
			// A folder of its own, so clearing app data does not touch the shared Documents
			// folder. Its ".sdcard" sibling holds the shared copies.
			string Home = Path.Combine(Path.GetTempPath(), "T7-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Home);
			try
			{
				Device.RunLauncher(Home, "wait 9\ntype textName Ann Grower\ntype textEmail ann@x.org\ntype textLocation Eldoret\ntap btnSave\nwait 2");
				string[] Copy = Copies(Home);
				Assert.Contains("‡Ann Grower‡", Record(Copy[1], 4));
				string AppID = Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["AppID"];

				// Cleared app data (and no settings backup): the shared copies restore the user and the private copy.
				foreach (string F in Directory.GetFiles(Home)) File.Delete(F);
				// With the settings backup gone too, the user can only come back from the shared
				// copies.
				File.Delete(Path.Combine(Home + ".sdcard", "BackupData.dat"));
				string Output = Device.RunLauncher(Home, "wait 9\nshow");
				// No registration form means the user was restored.
				Assert.DoesNotContain("textName", Output);
				Assert.Equal(Record(Copy[1], 4), Record(Copy[0], 4));
				Assert.Equal(AppID, Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["AppID"]);

				// A tampered copy: flagged in the settings, and rewritten from the newest copy.
				File.WriteAllText(Copy[2], "tampered");
				Device.RunLauncher(Home, "wait 9");
				Assert.Equal("True", Utility.OpenDictionaryFile(Path.Combine(Home, "SETTINGS.dat"), "‡", "†", true)["StorageViolation"]);
				// Copy 2 now holds the same user record as the private copy.
				Assert.Equal(Record(Copy[0], 4), Record(Copy[2], 4));
			}
			finally
			{
				Directory.Delete(Home, true);
				// The shared folder may not exist if the launcher stopped early.
				if (Directory.Exists(Home + ".sdcard")) Directory.Delete(Home + ".sdcard", true);
			}
		}
	}
}
