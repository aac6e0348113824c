/*
 * Checks app start-up: the splash creates a .dba file under DATABASE, a fresh launcher home forces
 * registration, and a second launch against the same home loads the saved data instead. Launcher
 * runs take a newline-separated script and return its printed output, which the tests search for
 * text.
 */
using System.IO;
using AndroidHost;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The start: splash, database, Home and registration.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void SplashPreparesTheDatabaseAndOpensHomeWithTheFirstDisease()
		{
			// Starts the splash screen directly, so its first-run message can be seen before Home
			// opens.
			Phone.Start(typeof(Screen_Splash));
			Assert.True(Device.WaitForText("Preparing Database..."));
			Device.StartToHome();
			Assert.Contains("Newcastle Disease", Phone.Run(() => ((Android.Widget.TextView)Phone.Find("TextViewHome_DiseaseHeaderName")).Text));
			Assert.True(Directory.GetFiles(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "DATABASE"), "*.dba").Length > 0);
		}

		[Fact]
		public void RegistrationRefusesAnEmptyNameAndSavesTheUser()
		{
			// Tapping save before typing anything must show the username error first; the Register
			// script then completes registration.
			string Output = Device.RunLauncher(NewHome(), "wait 8\ntap btnSave\n" + Register + "wait 1\nshow");
			Assert.Contains("Please, specify a valid username.", Output);
			Assert.Contains("Toast: Registration Successful!", Output);
			// Only output after the last show is checked, where btnSave must be gone.
			Assert.DoesNotContain("btnSave", Output.Substring(Output.LastIndexOf("> show")));
		}

		[Fact]
		public void SecondStartLoadsTheDatabaseWithTheSavedRegistrationAndSettings()
		{
			string Home = NewHome();
			Device.RunLauncher(Home, "wait 8\n" + Register + "wait 8\ntap PromptNo\ntap ImageViewHome_ActionBarOptions\nmenu Settings\npick spinner_Settings_Sorting Categorical\nback");
			// The show comes before any wait, so the dump captures the loading screen; textName
			// must be absent because registration is already saved.
			string Output = Device.RunLauncher(Home, "show\nwait 8\ntap PromptNo\ntap ImageViewHome_ActionBarOptions\nmenu Settings");
			Assert.Contains("LoadingMessage TextView \"Loading Database...\"", Output);
			Assert.DoesNotContain("textName", Output);
			Assert.Contains("textview_Settings_Name EditText \"Jane Farmer\"", Output);
			// The regex allows any whitespace and one token between the spinner line and its
			// TextView.
			Assert.Matches("spinner_Settings_Sorting Spinner\\s+\\S+ TextView \"Categorical\"", Output);
		}

		#region Helpers

		/// <summary>
		/// Ends with a newline so that further script commands can be appended.
		/// </summary>
		private const string Register = "type textName Jane Farmer\ntype textEmail jane@example.com\ntype textLocation Nakuru\ntap btnSave\n";

		/// <summary>
		/// A new empty data folder for a launcher, inside this class's HOME (so the runner removes it).
		/// </summary>
		private static string NewHome()
		{
			// A random name keeps each launcher's data separate from other tests.
			string Home = Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "Launcher-" + Path.GetRandomFileName());
			Directory.CreateDirectory(Home);
			return Home;
		}

		#endregion
	}
}
