/*
 * Drives Screen_Consult's help request wizard from Home. OpenConsult opens it, and ToStep moves
 * forward through the Footers buttons. Leave backs out to Home so the next test starts there.
 * Drafts are stored as .xml files in "PDC CONSULTS" on external storage; Files, Saved and
 * Consult.OpenFile read them back. What reaches the server is checked through AgPDWebService:
 * Requests lists the type-15 records, and the paid test writes a type-16 reply for the app to
 * fetch. Image makes JPEG files that Phone.PickFile hands to the gallery and camera picks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using AndroidHost;
using BelroDex.ProxyServer;
using Plugin.InAppBilling;
using Xunit;

namespace BelroDex.Tests
{
	/// <summary>
	/// Consultation: Screen_Consult's help request wizard, photos, posting, history and replies.
	/// </summary>
	public class ConsultTests
	{
		#region Helpers

		/// <summary>
		/// Footers[i] leaves step i, so ToStep(6) taps all six and ends on the conclusion page with
		/// Conclusion_Post.
		/// </summary>
		private static readonly string[] Footers = { "GetStarted", "ProblemCollection_Footer_Continue", "AboutBirds_Footer_Continue",
			"ClassicalSigns_Footer_Continue", "SpecificSigns_Footer_Continue", "AddPhoto_Continue" };

		private static string Folder { get { return Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "PDC CONSULTS"); } }

		/// <summary>
		/// With no folder yet, before any draft is saved, this gives an empty array rather than
		/// throwing.
		/// </summary>
		private static string[] Files() { return Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.xml") : new string[0]; }

		private static string Text(string Id) { return Phone.Run(() => ((Android.Widget.TextView)Phone.Find(Id)).Text); }

		private static bool Enabled(string Id) { return Phone.Run(() => Phone.Find(Id).Enabled); }

		/// <summary>
		/// Opens the consultation from Home's button, answering "Reset or Continue?" when it is asked.
		/// </summary>
		private static bool OpenConsult(string Answer = "PromptNo")
		{
			Device.StartToHome();
			Phone.Tap("ImageViewHome_ConsultExpertButton");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Consult));
			// The prompt appears only when a draft exists; returning whether it was asked lets a
			// test assert that a draft was found.
			bool Asked = Device.ScreenText().Contains("Reset or Continue?");
			if (Asked) Phone.Tap(Answer);
			return Asked;
		}

		/// <summary>
		/// Goes forward from the introduction to a step by its footer buttons, typing the problem on the way.
		/// </summary>
		private static void ToStep(int Step, string Problem = "Birds coughing")
		{
			for (int i = 0; i < Step; i++)
			{
				Phone.Tap(Footers[i]);
				// The problem is typed right after GetStarted, while the problem page is showing;
				// a null problem leaves the field empty.
				if (i == 0 && Problem != null) Phone.TypeText("ProblemCollection_Body_Edit", Problem);
			}
		}

		private static void Leave()
		{
			while (!(Phone.CurrentActivity is Screen_Home) && Phone.CurrentActivity != null) Phone.Back();
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Home));
		}

		private static string Image(int Width, int Height)
		{
			// A Guid name keeps every picture distinct, and the saved copy can be matched by this
			// name as a prefix.
			string File = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
			using (var Picture = new Bitmap(Width, Height))
			{
				// Only the size matters to the tests, so the picture is one solid colour.
				using (var Paint = Graphics.FromImage(Picture)) Paint.Clear(Color.SaddleBrown);
				Picture.Save(File, ImageFormat.Jpeg);
			}
			return File;
		}

		private static string Saved(string Problem)
		{
			// The problem is the first ±-separated field of a draft; Single throws unless exactly
			// one file starts with it, so each test uses its own problem text.
			return Files().Single(F => File.ReadAllText(F).StartsWith(Problem + "±"));
		}

		private static string[] Requests()
		{
			// Values carry their type as a prefix ("INT15"), as in Device.Store; the IDs of
			// type-15 records are the sent requests.
			using (var Server = new AgPDWebService())
				return Server.ReadTableColumn("", "PDC_SERVER", "ID", new[] { "TYPE" }, new[] { "INT15" }, false, false, null);
		}

		#endregion

		[Fact]
		public void WizardKeepsTheAnswersThroughButtonsAndSwipesAndShowsTips()
		{
			OpenConsult();
			ToStep(1);
			Phone.Tap("ProblemCollection_Footer_Help");
			Assert.Equal("Problem Description", Text("TipTitle"));
			Phone.Back();
			Phone.Tap("ProblemCollection_Footer_Continue");
			Phone.TypeText("AboutBirds_BirdType_Edit", "Layers");
			Phone.Tap("AboutBirds_MultiAge_Yes");
			Phone.Tap("AboutFarm_Housing_Other");
			Phone.TypeText("AboutFarm_Housing_Other_Edit", "Slatted floor");
			Phone.Tap("AboutBirds_Footer_Continue");
			Phone.Tap("ClassicalSigns_Depression_Yes");
			// The swipes go back and forth across pages to check that each page keeps its answers
			// when it is shown again.
			Phone.Swipe(true);
			Assert.Equal("Other Observations", Text("StepDetailsTitle"));
			Phone.Tap("SpecificSigns_BeakProblem_Yes");
			Phone.TypeText("SpecificSigns_BeakProblemDetails_Edit", "Overgrown beak");
			Phone.Tap("SpecificSigns_BehaviourProblem_Yes");
			Phone.TypeText("SpecificSigns_BehaviourProblemDetails_Edit", "Feather pecking");
			Phone.Swipe(false);
			Assert.True(Phone.Run(() => ((Android.Widget.RadioButton)Phone.Find("ClassicalSigns_Depression_Yes")).Checked));
			Phone.Swipe(false);
			Assert.Equal("Layers", Text("AboutBirds_BirdType_Edit"));
			Assert.Equal("Slatted floor", Text("AboutFarm_Housing_Other_Edit"));
			Assert.True(Phone.Run(() => ((Android.Widget.RadioButton)Phone.Find("AboutBirds_MultiAge_Yes")).Checked && ((Android.Widget.RadioButton)Phone.Find("AboutFarm_Housing_Other")).Checked));
			Phone.Swipe(false);
			Assert.Equal("Birds coughing", Text("ProblemCollection_Body_Edit"));
			Phone.Swipe(true); Phone.Swipe(true); Phone.Swipe(true);
			Assert.Equal("Overgrown beak", Text("SpecificSigns_BeakProblemDetails_Edit"));
			Assert.Equal("Feather pecking", Text("SpecificSigns_BehaviourProblemDetails_Edit"));
			Phone.Idle(500);
			// Idle lets pending work finish, and the shared error list is locked while it is
			// searched; any error passing through ConsultFlipperAdapter fails the test.
			lock (Phone.Errors) Assert.DoesNotContain(Phone.Errors, E => E.StackTrace.Contains("ConsultFlipperAdapter"));
			Leave();
		}

		[Fact]
		public void DraftIsSavedOnLeavingAndContinueRestoresIt()
		{
			OpenConsult();
			ToStep(2, "Sudden deaths at night");
			Phone.TypeText("AboutBirds_BirdType_Edit", "Broilers");
			Phone.Tap("AboutFarm_Housing_Cage");
			Phone.Tap("AboutFarm_Food_Other");
			Phone.TypeText("AboutFarm_Food_Other_Edit", "Kitchen scraps");
			Leave();
			// Leaving saves the draft and shows "Changes Saved!".
			Assert.Contains("Changes Saved!", Phone.Toasts);
			Assert.Contains(Files(), F => File.ReadAllText(F).Contains("Sudden deaths at night±Broilers"));
			var Draft = Consult.OpenFile(Saved("Sudden deaths at night"));
			// The chosen radio gives Housing "Cage" and the Other field gives FeedType, while the
			// untouched WaterSource stays "".
			Assert.Equal(new[] { "Cage", "Kitchen scraps", "" }, new[] { Draft.Housing, Draft.FeedType, Draft.WaterSource });

			Assert.True(OpenConsult("PromptYes"), "no Reset or Continue? prompt");
			// Continuing resumes at the step that was left, Bird Information, and one swipe back
			// shows the problem.
			Assert.Equal("Bird Information", Text("StepDetailsTitle"));
			Assert.Equal("Broilers", Text("AboutBirds_BirdType_Edit"));
			Phone.Swipe(false);
			Assert.Equal("Sudden deaths at night", Text("ProblemCollection_Body_Edit"));
			Leave();
		}

		[Fact]
		public void PhotosAreAddedCaptionedShownAndDeleted()
		{
			OpenConsult();
			ToStep(5);
			string Large = Image(1600, 1200);
			Phone.PickFile = Large;
			Phone.Tap("AddPhoto_From_Gallery");
			Assert.True(Phone.WaitFor(() => Enabled("AddPhoto_FlipLine_Pic1")), "the gallery photo was not added");
			// The saved copy in IMAGES is named after the picked file, and a 1600-pixel-wide
			// picture is stored 500 pixels wide.
			string Saved = Directory.GetFiles(Path.Combine(Folder, "IMAGES"), Path.GetFileName(Large) + "*").Single();
			using (var Compressed = new Bitmap(Saved)) Assert.Equal(500, Compressed.Width);

			Phone.PickFile = Image(400, 300);
			Phone.Tap("AddPhoto_From_Camera");
			Assert.True(Phone.WaitFor(() => Enabled("AddPhoto_FlipLine_Pic2")), "the camera photo was not added");
			Phone.TypeText("AddPhotosFlipper_PhotoNote_Edit", "Swollen eye");
			Phone.Tap("AddPhoto_FlipLine_Pic1");
			// Each photo keeps its own note: the first, which got none, shows "Caption".
			Assert.Equal("Caption", Text("AddPhotosFlipper_PhotoNote_Edit"));
			Phone.Tap("AddPhoto_FlipLine_Pic2");
			Assert.Equal("Swollen eye", Text("AddPhotosFlipper_PhotoNote_Edit"));

			Phone.Tap("AddPhotosFlipper_Options");
			Phone.PickMenuItem("StepOptionsViewDetails");
			Assert.Contains("2 Photo(s) Added", Text("TipMessage"));
			// Details give the picked picture's 1600x1200 and the stored file's size in KB,
			// formatted N0; a 40,960-byte file gives "40KB".
			Assert.Contains("1600x1200 ~ " + (new FileInfo(Saved).Length / 1024m).ToString("N0") + "KB", Text("TipMessage"));
			Phone.Back();
			Phone.Tap("AddPhotosFlipper_Options");
			// The change-size menu line is captured before picking it; after the pick the reopened
			// menu must no longer show that line.
			string Size = Phone.Screen().Split('\n').Single(L => L.Contains("StepOptionsChangeSize"));
			Phone.PickMenuItem("StepOptionsChangeSize");
			Phone.Tap("AddPhotosFlipper_Options");
			Assert.DoesNotContain(Size, Phone.Screen());
			Phone.Back();

			Phone.Tap("AddPhotosFlipper_Fullscreen");
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_ImageViewer), "no full screen view");
			Phone.Back();
			Assert.True(Phone.WaitFor(() => Phone.CurrentActivity is Screen_Consult));

			Phone.Tap("RemovePhoto");
			Phone.Tap("PromptYes");
			Assert.True(Phone.WaitFor(() => !Enabled("AddPhoto_FlipLine_Pic2")), "the photo was not removed");
			// After photo 2 is removed, this loop adds photos 2 to 10, reaching ten, and the
			// gallery button is then disabled.
			for (int i = 2; i <= 10; i++)
			{
				Phone.PickFile = Image(400, 300);
				Phone.Tap("AddPhoto_From_Gallery");
				Assert.True(Phone.WaitFor(() => Enabled("AddPhoto_FlipLine_Pic" + i)), "photo " + i + " was not added");
			}
			Assert.False(Enabled("AddPhoto_From_Gallery"));
			Phone.Tap("AddPhotosFlipper_Options");
			Phone.PickMenuItem("StepOptionsRemoveAll");
			Phone.Tap("PromptYes");
			Assert.True(Phone.WaitFor(() => !Enabled("AddPhoto_FlipLine_Pic1") && !Enabled("RemovePhoto")), "the photos were not removed");
			// Remove all must enable both add buttons again.
			Assert.True(Enabled("AddPhoto_From_Gallery") && Enabled("AddPhoto_From_Camera"), "no photo can be added after removing ten");
			Leave();
		}

		[Fact]
		public void TheLaunchersFileStepAnswersTheGalleryPick()
		{
			// The launcher gets a data folder of its own, so its fresh install leaves this
			// process's data alone.
			string Home = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Launcher-Consult");
			Directory.CreateDirectory(Home);
			// The script registers, declines the prompt and opens the wizard; Skip(1).Take(4) taps
			// the four Continue buttons up to the photo page, and "file" supplies the picture for
			// the next gallery pick.
			string Output = Device.RunLauncher(Home, "wait 8\ntype textName Jane Farmer\ntype textEmail jane@example.com\ntype textLocation Nakuru\ntap btnSave\n" +
				"wait 8\ntap PromptNo\ntap ImageViewHome_ConsultExpertButton\ntap GetStarted\ntype ProblemCollection_Body_Edit Birds coughing\n" +
				string.Join("\n", Footers.Skip(1).Take(4).Select(F => "tap " + F)) + "\nfile " + Image(400, 300) + "\ntap AddPhoto_From_Gallery\nwait 2");
			// Only the output after the last "> wait 2" echo is checked, and it must list the
			// first photo slot as an ImageView.
			Assert.Contains("AddPhoto_FlipLine_Pic1 ImageView\n", Output.Substring(Output.LastIndexOf("> wait 2")));
		}

		[Fact]
		public void UnpaidPostStaysAnUnsentDraft()
		{
			OpenConsult();
			ToStep(6, "Swollen heads");
			// Counting requests before posting lets the unchanged count show that nothing was
			// sent.
			int Sent = Requests().Length;
			Phone.Tap("Conclusion_Post");
			// No purchase was approved here, so posting ends in this message.
			Assert.True(Device.WaitForText("Your purchase could not be completed."));
			Phone.Tap("PromptYes");
			var Draft = Consult.OpenFile(Saved("Swollen heads"));
			Assert.Equal(Consult.MessageStatus.Draft, Draft.Status);
			// The draft's last ±-field stays empty.
			Assert.Equal("", File.ReadAllText(Saved("Swollen heads")).Split('±').Last());
			Assert.Equal(Sent, Requests().Length);
			Leave();
		}

		[Fact]
		public void PostNamesTheMissingProblemNameOrEmail()
		{
			OpenConsult();
			ToStep(6, null);
			Phone.Tap("Conclusion_Post");
			// Five swipes back reach the problem page from the conclusion, and five forward return
			// there.
			Phone.Swipe(false); Phone.Swipe(false); Phone.Swipe(false); Phone.Swipe(false); Phone.Swipe(false);
			Phone.TypeText("ProblemCollection_Body_Edit", "Swollen heads");
			Phone.Swipe(true); Phone.Swipe(true); Phone.Swipe(true); Phone.Swipe(true); Phone.Swipe(true);
			Phone.TypeText("Conclusion_Name_Edit", "");
			Phone.Tap("Conclusion_Post");
			Phone.TypeText("Conclusion_Name_Edit", "Jane");
			Phone.TypeText("Conclusion_Email_Edit", "");
			Phone.Tap("Conclusion_Post");
			// The three posts give one toast each: no problem, an empty name, then an empty email,
			// and no prompt opens.
			Assert.Contains("Please, enter the problem description in Step 1.", Phone.Toasts);
			Assert.Contains("Please, indicate your name or username.", Phone.Toasts);
			Assert.Contains("Please, specify a valid email address to send your request and recieve a response.", Phone.Toasts);
			Assert.Null(Phone.Find("PromptTitle"));
			Leave();
		}

		[Fact]
		public void HistoryListsOpensAndDeletesAllRequests()
		{
			OpenConsult();
			ToStep(2, "Pale combs");
			Leave();
			OpenConsult("PromptYes");
			Phone.Tap("ActionBarMoreButton");
			Phone.PickMenuItem("Reset");
			Assert.Equal("Consult an Expert", Text("SubTitle"));
			ToStep(1, "Wet litter");
			Phone.Tap("ActionBarMoreButton");
			Phone.PickMenuItem("History");
			Assert.True(Device.WaitForText("Consultation History"));
			Assert.Contains("Draft", Device.ScreenText());
			// A history entry is named by its file name without extension. Picking it saves the
			// current draft, Wet litter, and reopens the old one at its last step.
			Phone.PickItem("ListElements", "ID: " + Path.GetFileNameWithoutExtension(Saved("Pale combs")));
			Assert.True(Phone.WaitFor(() => Phone.Find("ListElements") == null));
			Assert.Contains(Files(), F => File.ReadAllText(F).StartsWith("Wet litter±"));
			Assert.Equal("Bird Information", Text("StepDetailsTitle"));
			Phone.Swipe(false);
			Assert.Equal("Pale combs", Text("ProblemCollection_Body_Edit"));

			Phone.Tap("ActionBarMoreButton");
			Phone.PickMenuItem("History");
			// ListCancel offers to delete the whole history; once confirmed, no files remain and
			// the wizard starts over.
			Phone.Tap("ListCancel");
			Assert.True(Device.WaitForText("Delete Consultation History?"));
			Phone.Tap("PromptYes");
			Assert.True(Phone.WaitFor(() => Files().Length == 0), "the files were not deleted");
			Assert.Equal("Consult an Expert", Text("SubTitle"));
			Phone.Tap("ActionBarMoreButton");
			Phone.PickMenuItem("History");
			// An empty history gives a toast instead of a list.
			Assert.Contains("No Consultation History!", Phone.Toasts);
			Leave();
		}

		[Fact]
		public void ResetAndDeleteDiscardTheCurrentRequest()
		{
			OpenConsult();
			ToStep(2, "Twisted necks");
			Phone.Tap("ActionBarMoreButton");
			Phone.PickMenuItem("Reset");
			Assert.True(Device.WaitForText("Reset?"));
			Phone.Tap("PromptYes");
			Assert.Equal("Consult an Expert", Text("SubTitle"));

			ToStep(2, "Limping birds");
			Leave();
			OpenConsult("PromptYes");
			Phone.Tap("ActionBarMoreButton");
			Phone.PickMenuItem("Delete");
			Phone.Tap("PromptYes");
			Assert.Equal("Consult an Expert", Text("SubTitle"));
			// Neither the reset draft nor the deleted one is left in any file.
			Assert.DoesNotContain(Files(), F => File.ReadAllText(F).Contains("Limping birds") || File.ReadAllText(F).Contains("Twisted necks"));
			Leave();
		}

		[Fact]
		public void PaidRequestIsSentAndItsReplyIsDownloadedAndViewed()
		{
			OpenConsult();
			ToStep(6, "Blood in droppings");
			// Approving the next purchase of this product lets the post go through to the server.
			CrossInAppBilling.ApproveNextPurchase("pdca_global_consultation");
			Phone.Tap("Conclusion_Post");
			// Files are read again on each call so status changes written to disk are seen; before
			// the file exists this gives null, hence the ?.
			Func<Consult> Sent = () => Files().Select(Consult.OpenFile).SingleOrDefault(C => C.ProblemDescription == "Blood in droppings");
			Assert.True(Phone.WaitFor(() => Sent()?.Status == Consult.MessageStatus.SendingOK, 20000), "the request was not sent");
			Assert.Contains(Sent().AppID, Requests());

			// The reply is a type-16 record keyed by the request's AppID. Its data joins the
			// ConsultID, a responder name, the reply text and the date with ±, and is distorted as
			// in Device.Store.
			using (var Server = new AgPDWebService())
				Server.WriteTable("", "PDC_SERVER", new[] { "ID", "TOKEN", "TYPE", "DATA", "DELIVERED" },
					new[] { "STR" + Sent().AppID, "STRR2", "INT16", "STR" + Utility.DistortText(string.Join("±", Sent().ConsultID, "Dr. Vet", "Treat for coccidiosis.", DateTime.Now.ToString())), "BIT0" },
					null, false, true, "ITEM_INDEX", true, "DATE");
			// The app has up to 135000 ms to fetch the reply and mark the request Replied.
			Assert.True(Phone.WaitFor(() => Sent().Status == Consult.MessageStatus.Replied, 135000), "the reply was not downloaded");
			Leave();
			// The downloaded reply shows in a dialog once Home is back, which is then dismissed.
			Assert.True(Device.WaitForText("Treat for coccidiosis."));
			Phone.Tap("dialogButtonPositive");

			OpenConsult();
			Phone.Tap("ActionBarMoreButton");
			Phone.PickMenuItem("History");
			Assert.True(Device.WaitForText("Replied"));
			Phone.PickItem("ListElements", "ID: " + Path.GetFileNameWithoutExtension(Saved("Blood in droppings")));
			Assert.True(Device.WaitForText("Reply Available"));
			// On a replied request the post button shows the reply.
			Phone.Tap("Conclusion_Post");
			Assert.True(Device.WaitForText("Treat for coccidiosis."));
			Phone.Tap("dialogButtonPositive");
			Leave();
		}
	}
}
