using System.IO;
using AndroidHost;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// The start: splash, database, Home and registration (issues 3, 7 and 9).
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void SplashPreparesTheDatabaseAndOpensHomeWithTheFirstDisease()
		{
			Phone.Start(typeof(Screen_Splash));
			Assert.True(Device.WaitForText("Preparing Database..."));
			Device.StartToHome();
			Assert.Contains("Newcastle Disease", Phone.Run(() => ((Android.Widget.TextView)Phone.Find("TextViewHome_DiseaseHeaderName")).Text));
			Assert.True(Directory.GetFiles(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "DATABASE"), "*.dba").Length > 0);
		}
	}
}
