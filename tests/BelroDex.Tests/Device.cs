using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using AndroidHost;
using BelroDex.ProxyServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelroDex.Tests
{
	/// <summary>
	/// Drives the app as the launcher does. Each test class runs in a process of its own with a new
	/// empty HOME (see tests/run), so the app starts once a class, on a fresh install.
	/// </summary>
	public static class Device
	{
		#region Start

		/// <summary>
		/// This is once per process. Each class gets a fresh HOME, so the first start of a class is
		/// the one that registers.
		/// </summary>
		private static bool Registered;

		/// <summary>
		/// Starts the app from its splash screen, waits for Home and, on the first start, registers the
		/// user and declines the free-trial suggestion, as a new user would.
		/// </summary>
		public static Screen_Home StartToHome()
		{
			// The splash is skipped when Home is already showing, so tests can call this freely.
			if (!(Phone.CurrentActivity is Screen_Home))
			{
				Phone.Start(typeof(Screen_Splash));
				Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home, 30000), "Home did not open");
			}
			if (!Registered)
			{
				Assert.True(Phone.WaitFor(() => Phone.Find("textName") != null), "no registration dialog");
				Phone.TypeText("textName", "Jane Farmer");
				Phone.TypeText("textEmail", "jane@example.com");
				Phone.TypeText("textLocation", "Nakuru");
				Phone.Tap("btnSave");
				// The trial suggestion may not come. If the wait times out, the start goes on.
				if (Phone.WaitFor(() => Phone.Find("PromptNo") != null, 30000)) Phone.Tap("PromptNo");
				Registered = true;
			}
			return (Screen_Home)Phone.CurrentActivity;
		}

		/// <summary>
		/// Answers NO to each "Try for free!" suggestion that Home shows on a return to it (it asks on
		/// every return until the user says YES).
		/// </summary>
		public static void DeclineTrialSuggestions()
		{
			// The pause gives Home time to raise the prompt. The loop stops at the first title
			// that is not the suggestion, or when no prompt is shown.
			Phone.Idle(2500);
			while (Phone.Run(() => (Phone.Find("PromptTitle") as Android.Widget.TextView)?.Text) == "Try for free!") Phone.Tap("PromptNo");
		}

		/// <summary>
		/// Picks a text size on the settings screen, opened from Home's options, and goes back to Home.
		/// </summary>
		public static void ChooseTextSize(string Size)
		{
			Phone.Tap("ImageViewHome_ActionBarOptions");
			Phone.PickMenuItem("Settings");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Settings, 5000), "Settings did not open");
			Phone.PickItem("spinner_Settings_TextSize", Size);
			Phone.Back();
		}

		/// <summary>
		/// Takes the steps with the UI thread in a culture of the phone's (as "de-DE", which writes decimal commas), then puts its culture back.
		/// </summary>
		public static void InCulture(string Name, Action Steps)
		{
			CultureInfo Culture = Phone.Run(() => CultureInfo.CurrentCulture);
			// CurrentCulture is per thread, so it is set on the UI thread. Setting it on the test
			// thread would leave the app unchanged.
			Phone.Run(() => CultureInfo.CurrentCulture = new CultureInfo(Name));
			// The culture is restored even when the steps throw.
			try { Steps(); }
			finally { Phone.Run(() => CultureInfo.CurrentCulture = Culture); }
		}

		/// <summary>
		/// Waits until the visible screen shows the text.
		/// </summary>
		public static bool WaitForText(string Text, int TimeoutMs = 10000)
		{
			return Phone.WaitFor(() => ScreenText().Contains(Text), TimeoutMs);
		}

		/// <summary>
		/// The text of every visible view in the open windows, without taking the toasts.
		/// </summary>
		public static string ScreenText()
		{
			return Phone.Run(() => Text(Phone.TopRoot));
		}

		private static string Text(Android.Views.View View)
		{
			// A view that is not visible contributes nothing, and neither do its children.
			if (View == null || View.Visibility != Android.Views.ViewStates.Visible) return "";
			// The parent's text comes first, then its children in order, each text ending in a
			// newline.
			string Result = View is Android.Widget.TextView T ? T.Text + "\n" : "";
			if (View is Android.Views.ViewGroup G)
			{
				for (int i = 0; i < G.ChildCount; i++) Result += Text(G.GetChildAt(i));
			}
			return Result;
		}

		#endregion

		#region Server and files

		/// <summary>
		/// A column of the server's records of a message type.
		/// </summary>
		public static string[] Records(int Type, string Column = "DATA")
		{
			using (var Server = new AgPDWebService())
				return Server.ReadTableColumn("", "PDC_SERVER", Column, new[] { "TYPE" }, new[] { "INT" + Type }, false, false, null);
		}

		/// <summary>
		/// Stores a record as the server's operator would.
		/// </summary>
		public static void Store(string ID, string Token, int Type, string Data)
		{
			using (var Server = new AgPDWebService())
				Server.WriteTable("", "PDC_SERVER", new[] { "ID", "TOKEN", "TYPE", "DATA", "DELIVERED" },
					new[] { "STR" + ID, "STR" + Token, "INT" + Type, "STR" + Utility.DistortText(Data), "BIT0" }, null, false, true, "ITEM_INDEX", true, "DATE");
		}

		/// <summary>
		/// A notification in the app's form: ID±Title±Message±SentDate±RecievedDate±Seen.
		/// </summary>
		public static string Notice(string ID, string Title, string Message)
		{
			// Both dates are written in the current culture.
			return string.Join("±", ID, Title, Message, DateTime.Now.ToString(), DateTime.Now.ToString(), "False");
		}

		/// <summary>
		/// Waits for a condition on files that the app may be writing at that moment (a read that fails counts as not yet).
		/// </summary>
		public static bool Until(Func<bool> Condition, int TimeoutMs)
		{
			// Any exception, such as a file caught mid-write, counts as false and the wait goes
			// on.
			return Phone.WaitFor(() => { try { return Condition(); } catch (Exception) { return false; } }, TimeoutMs);
		}

		/// <summary>
		/// A value of the saved settings.
		/// </summary>
		public static string Setting(string Name)
		{
			return Utility.OpenDictionaryFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SETTINGS.dat"), "‡", "†", true)[Name];
		}

		#endregion

		#region Launcher

		/// <summary>
		/// Runs the launcher in a process of its own on the data folder given, feeding it the steps, and
		/// returns what it printed.
		/// </summary>
		public static string RunLauncher(string Home, string Steps)
		{
			var Info = new ProcessStartInfo("mono", Path.Combine(Path.GetDirectoryName(typeof(Device).Assembly.Location), "Launcher.exe"))
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false
			};
			Info.EnvironmentVariables["HOME"] = Home;
			using (var Launcher = Process.Start(Info))
			{
				// "quit" ends the launcher after the steps, and closing the input marks that no
				// more steps follow.
				Launcher.StandardInput.Write(Steps + "\nquit\n");
				Launcher.StandardInput.Close();
				// The output is read to the end before waiting, so a full pipe cannot hold the
				// launcher up.
				string Output = Launcher.StandardOutput.ReadToEnd();
				Launcher.WaitForExit(120000);
				return Output;
			}
		}


		/// <summary>
		/// Copies the app's data folders, lets the caller change the copy, starts the launcher on it
		/// (a later start on the same data) and hands the output and the copy's folder to the check.
		/// </summary>
		public static void Restart(Action<string> Prepare, string Steps, Action<string, string> Check)
		{
			string Home = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			string Copy = Path.Combine(Path.GetTempPath(), "Restart-" + Guid.NewGuid().ToString("N"));
			try
			{
				// HOME and its ".sdcard" sibling are both copied, keeping their relative paths.
				foreach (string Suffix in new[] { "", ".sdcard" })
				{
					if (!Directory.Exists(Home + Suffix)) continue;
					Directory.CreateDirectory(Copy + Suffix);
					// Folders are created first, including empty ones, so every copied file has
					// its folder.
					foreach (string Dir in Directory.GetDirectories(Home + Suffix, "*", SearchOption.AllDirectories))
						Directory.CreateDirectory(Copy + Suffix + Dir.Substring((Home + Suffix).Length));
					foreach (string File in Directory.GetFiles(Home + Suffix, "*", SearchOption.AllDirectories))
						System.IO.File.Copy(File, Copy + Suffix + File.Substring((Home + Suffix).Length));
				}
				// Prepare changes only the copy, so the running app's files stay as they were.
				Prepare(Copy);
				Check(RunLauncher(Copy, Steps), Copy);
			}
			finally
			{
				// The copies are deleted even when the check fails.
				foreach (string Suffix in new[] { "", ".sdcard" })
					if (Directory.Exists(Copy + Suffix)) Directory.Delete(Copy + Suffix, true);
			}
		}

		#endregion
	}
}
