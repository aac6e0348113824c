/*
 * Builds the app's information and list dialogs: search history, clinical sign details, selected
 * symptoms, the diagnosis disclaimer, consultation history and replies, notifications, user
 * registration and the premium advert. List dialogs turn shared state (SearchHistory,
 * Notifications, consultation files, AllSigns) into ListItem rows. They pass the rows to ShowList
 * with an item callback and a button callback, and the neutral button clears or deletes.
 * Custom-view dialogs inflate a layout inside RunOnUiThread and tag each TextView with a
 * TextDecoration value before UpdateTextAppearance runs. They then create an AlertDialog, register
 * it through SetCurrentDialog and Utility.CurrentDialog, and undo that registration in the
 * DismissEvent handler. Each deletion is followed by SaveSearchHistory or SaveNotifications, so
 * the persisted copy matches the list in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Web;
using System.Web.Services;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Web.Services.Configuration;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

using Android;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Runtime;
using Android.Telephony;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.Accessibility;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Provider;
using Android.AccessibilityServices;



namespace BelroDex
{
	#region "Application State Management"

	internal static partial class App
	{
		// Method Members


        public static void ShowSearchHistory(Activity Parent, DialogSelectionCallback OnItemSelected)
        {
            // With no history entries the user only sees a toast: no dialog opens and no event is
            // logged.
            if (SearchHistory.Count == 0)
            {
                Utility.Notify(Parent, "No Search History", true);
                return;
            }

            // The index starts at -1 and is incremented before use, so the first row gets 0. Three
            // entries give rows 0, 1 and 2, matching their positions in SearchHistory.
            int index = -1;
            List<ListItem> Items = new List<ListItem>();

            foreach (var item in SearchHistory)
            {
                index++;
                // Each entry is a tuple: Item1 is the search text, used both as the row title and
                // as the tag handed to OnItemSelected. Item2 is a DateTime split into a short date
                // column and a short time column.
                Items.Add(new ListItem(index, item.Item1, item.Item2.ToShortDateString(), item.Item2.ToShortTimeString(), item.Item1));
            }

            // Buttons are CANCEL (positive), none (negative) and CLEAR (neutral). Any response
            // other than Neutral just cancels the list.
            ShowList(Parent, "Search History", "", Items, true, "CANCEL", "", "CLEAR", OnItemSelected, (ParentDialog, Response) => 
            {
                if (Response == DialogResponses.Neutral)
                {
                    // Clears the in-memory list first and then persists it, so the saved history
                    // is empty too. The dialog is cancelled before the confirmation toast appears.
                    SearchHistory.Clear();
					SaveSearchHistory();
                    ParentDialog.Cancel();

                    Utility.Notify(Parent, "Search History Cleared", true);
                }
                else
                    ParentDialog.Cancel();
            });

            // The logged detail is the number of rows that were shown.
            Events.Log(ApplicationLogging.EventTypes.SearchHistoryOpened, Items.Count.ToString());
        }

		/// <summary>
		/// Looks the sign up in AllSigns and chooses a view for it. The three death signs and any
		/// category sign open ShowSymptoms, and selecting an entry there opens ShowDisease with the
		/// selected tag. Every other sign is an attribute, shown as an HTML tip anchored on Anchor
		/// with its name, description and the name of its CategorySign.
		/// </summary>
		public static void ShowClinicalSign(Activity Parent, ClinicalSigns Sign, ViewGroup Anchor = null)
		{
			// AllSigns is indexed by the enum value, so a sign missing from it throws before any
			// dialog is built.
			var _sign = AllSigns[Sign];

			switch (_sign.Sign)
			{
				// These three signs take the symptom-list path whether or not they are marked as
				// categories.
				case ClinicalSigns.Death_Persistent:
				case ClinicalSigns.Death_Sudden:
				case ClinicalSigns.Death_Sporadic:
					ShowSymptoms(Parent, AllSigns[_sign.Sign].Name, "",
						(DialogParent, SelectionIndex, SelectionTag) => ShowDisease(Parent, SelectionTag));
					return;
				default:

					// Category signs reuse the same symptom list as the death signs.
					if (AllSigns[_sign.Sign].IsCategory)
					{
						ShowSymptoms(Parent, AllSigns[_sign.Sign].Name, "",
						(DialogParent, SelectionIndex, SelectionTag) => ShowDisease(Parent, SelectionTag));
						return;
					}
					else
                        ShowTip(Parent, Anchor, "Symptom Attribute",
                            "<b>Name:</b><br>" + AllSigns[_sign.Sign].Name +
                            "<p><b>Description:</b><br>" + AllSigns[_sign.Sign].Description +
                            "<p><b>Of Symptom:</b><br>" + AllSigns[AllSigns[_sign.Sign].CategorySign].Name, -1, -1, true, true, false, null, 0);

					return;
			}
		}

		/// <summary>
		/// Each int in SelectedSymptoms is cast to ClinicalSigns. The row says "Symptom" for a
		/// category and "Attribute" otherwise, and attributes also show their parent category's
		/// name. The tag is the sign's int value as a string, which the selection callback parses
		/// back to reopen the sign through ShowClinicalSign with the same Anchor.
		/// </summary>
		public static void ShowSelectedSymptoms(Activity Parent, List<int> SelectedSymptoms, ViewGroup Anchor = null)
		{
			List<ListItem> items = new List<ListItem>();
			ClinicalSign _sign = null;

			// Same pre-increment indexing as the history lists: the first row is 0.
			int i = -1;
			foreach (int item in SelectedSymptoms)
			{
				_sign = AllSigns[(ClinicalSigns)item];
				i++;

				items.Add(new ListItem(i, _sign.Name, _sign.IsCategory ? "Symptom" : "Attribute", _sign.IsCategory ? "" : AllSigns[_sign.CategorySign].Name, ((int)_sign.Sign).ToString()));
			}

			// Only an OK button is shown, and any button response simply dismisses the list.
			ShowList(Parent, "Selected Symptom(s)", "", items, true, "OK", "", "", (ParentDialog, SelectedIndex, Tag) => ShowClinicalSign(Parent, (ClinicalSigns)int.Parse(Tag), Anchor), (ParentDialog, Response) => 
			{
				ParentDialog.Dismiss();
			});

			// Logged with an empty detail string.
			Events.Log(ApplicationLogging.EventTypes.DiagnosisSelectionDialogOpened, "");
		}

		/// <summary>
		/// Shows a fixed HTML disclaimer in the information layout. The dialog can only be closed
		/// with its Done button.
		/// </summary>
		public static void ShowDiagnosisDisclaimer(Activity Parent)
		{
            // Declared outside the lambda so the Done click handler and the DismissEvent handler,
            // both created before Create assigns it, capture the variable and see the dialog once
            // it exists.
            AlertDialog AboutDiagnosisDialog = null;

            try
            {
                // All view work happens on the UI thread. The surrounding try/catch covers only
                // the RunOnUiThread call itself.
                Parent.RunOnUiThread(() => 
                {
                    string AboutDiagnosis = "<b>DISCLAIMER</b><br><i>Most poultry diseases require <b>laboratory testing and analysis</b> to confirm diagnosis. This tool attempts to diagnose diseases by symptoms alone and thus cannot make <b>conclusive diagnosis</b>.</i>"
                        + "<p><br><b>ABOUT SYMPTOM DIAGNOSIS</b><br>This tool aims at providing a shortlist of probable causes (likely diseases) based on the disease symptoms that you have specified. The goal here is to enable you begin taking <b>early remedial action</b> to control the disease challenge (based on what you may have learned while using this tool) to hopefully prevent a full-blown disease outbreak and avoid or minimize losses."
						+ "<p>Symptom diagnosis works by utilizing all the information that you provide about the disease symptoms you have observed in the sick bird. Note that this process is entirely subjective such that if you provide <b>wrong inputs</b>, the diagnosis results generated would be <b>inaccurate</b>. Here are some important tips to help you get the most from using this tool:"
						+ "<p>1.\t\tDiagnosis results are generated instantly as you select symptoms from the list provided. As a rule, only provide information that you are sure of. <b>Avoid guess work</b> to reduce the introduction errors in the results. Consequently, it is important that you are able to observe the sick bird while using this tool so as to accurately specify all the symptoms as observed."
						+ "<p>2.\t\tThe <b>accuracy</b> of the diagnosis <b>improves</b> as you provide <b>more information</b> (i.e. select more symptoms). Specific symptoms such as <i>Neck Twisting</i> are very helpful in improving diagnosis accuracy compared to general or non-specific symptoms such as <i>Depression, Loss of Appetite or Poor Growth</i>. Look out for specific symptoms in the sick bird and be sure to specify them."
						+ "<p>3.\t\tDiagnosis results comprises of a list of diseases whose characteristics <b>closely match</b> the symptoms you specified. The score included for each disease gives a sense of how well matched the diseases are to your inputs. <b>A high score does not neccesarily mean a good diagnosis</b>. Instead, it implies that you should consider and <b>investigate the disease further</b> as a likely cause of the problem. A low score however means that the diagnosis is probably inaccurate or more information is required."
						+ "<p>If you are having any trouble using this tool, kindly send us a feedback message so we can provide you with further assistance.";

					View _content = ((LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.dialog_display_information, null, false);

					TextView
						Title = _content.FindViewById<TextView>(Resource.Id.dialogTitleLabel),
						SubTitle = _content.FindViewById<TextView>(Resource.Id.dialogSubTitleLabel),
						Display = _content.FindViewById<TextView>(Resource.Id.dialogDisplayText),
						DoneButton = _content.FindViewById<TextView>(Resource.Id.dialogButtonPositive);

					Title.Text = "About Diagnosis";
					SubTitle.Text = "Read the following information carefully before using this tool.";

					// IsHTMLText chooses between plain text and Html.FromHtml rendered as a
					// Spannable buffer.
					if (!Utility.IsHTMLText(AboutDiagnosis))
						Display.Text = AboutDiagnosis;
					else
						Display.SetText(Html.FromHtml(AboutDiagnosis), TextView.BufferType.Spannable);

					DoneButton.Click += (c, e) => AboutDiagnosisDialog.Dismiss();

					// Each tag holds a TextDecoration value as an int string. The tags are set
					// before UpdateTextAppearance is called on the whole content tree.
					Title.Tag = ((int)TextDecoration.Key1).ToString();
					SubTitle.Tag = ((int)TextDecoration.Paragraph).ToString();
					Display.Tag = ((int)TextDecoration.Key2).ToString();
					DoneButton.Tag = ((int)TextDecoration.Button).ToString();

					UpdateTextAppearance((ViewGroup)_content);

					AlertDialog.Builder builderSingle = new AlertDialog.Builder(Parent);

					builderSingle.SetView(_content);

					AboutDiagnosisDialog = builderSingle.Create();
					// Non-cancelable, so back presses and outside touches are ignored and only the
					// Done button closes it.
					AboutDiagnosisDialog.SetCancelable(false);
					// On dismissal the dialog is removed from the current-dialog registration and
					// the captured reference is nulled.
					AboutDiagnosisDialog.DismissEvent += (c, e) =>
					{
						ClearCurrentDialog(AboutDiagnosisDialog);
						AboutDiagnosisDialog = null;
					};

					// The window is sized only after Show. Its height is
					// Utility.ScreenHeight(true) minus 150, so a value of 1920 gives a 1770-pixel
					// dialog, and its width wraps the content.
					AboutDiagnosisDialog.Show();
					AboutDiagnosisDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.ScreenHeight(true) - 150);

					// Registered as a Prompt dialog type.
					SetCurrentDialog(App.DialogTypes.Prompt, AboutDiagnosisDialog);
					Utility.CurrentDialog = AboutDiagnosisDialog;
				});
			}
            catch { } // ignore dialog already exists exception
		}

        /// <summary>
        /// Finds files with Consult.FileExtension in ConsultationFolder. Each file is opened with
        /// Consult.OpenFile inside a using block, just long enough to read its title, modified date
        /// and status name.
        /// </summary>
        public static void ShowConsultationHistory(Activity Parent, DialogSelectionCallback OnItemSelected, EventHandler OnDeleteAll)
        {
            List<string> ConsultFiles = Utility.FindFiles(App.ConsultationFolder, Consult.FileExtension);

            // With no files the user only sees a toast, and no dialog opens.
            if (ConsultFiles.Count == 0)
            {
                Utility.Notify(Parent, "No Consultation History!", true);
                return;
            }

            int index = -1;
            List<ListItem> Items = new List<ListItem>();

            foreach (var file in ConsultFiles)
            {
                using (Consult _history = Consult.OpenFile(file))
                {
                    index++;
                    
                    // The date column shows "Today" for files modified today and the short date
                    // otherwise. The file path is passed as the constructor's final argument.
                    ListItem _listItem = new ListItem(index, "ID: " + _history.FileTitle, Utility.IsToday(_history.DateModified) ? "Today" : _history.DateModified.ToShortDateString(), _history.StatusName, file);
                    // The Tag property is then reassigned to the item's own ToString() result.
                    _listItem.Tag = _listItem.ToString();

                    Items.Add(_listItem);
                }
            }

            // DELETE ALL asks for confirmation first. Every other response cancels the list.
            ShowList(Parent, "Consultation History", "", Items, true, "CANCEL", "", "DELETE ALL", OnItemSelected, (ParentDialog, Response) => 
            {
                if (Response == DialogResponses.Neutral)
                {
                    // Choosing NO does nothing in this callback, so the history list stays as it
                    // was.
                    ShowPrompt(Parent, "Delete Consultation History?", "Are you sure you want to permanently delete all consultaton files?", true, "YES", "NO", "", (PromptParent, PromptResponse) => 
                    {
                        if (PromptResponse == DialogResponses.Positive)
                        {
                            // The current-file setting is blanked before deletion so it no longer
                            // names one of the files removed. ConsultFiles is the list captured
                            // when the dialog opened, so exactly those files are deleted.
                            App.Settings.CurrentConsultationFile = "";
                            Utility.DeleteFiles(ConsultFiles);

                            Utility.Notify(Parent, "Consultation History Deleted!", true);

                            // The callback receives null for both sender and event args, and only
                            // after the files are deleted.
                            OnDeleteAll?.Invoke(null, null);
                        }
                    });
                }
                else
                    ParentDialog.Cancel();
            });
        }

		/// <summary>
		/// Shows a consultation's reply message, title and received date in the shared information
		/// layout. Like the disclaimer, it can only be closed with its Done button.
		/// </summary>
		public static void ShowConsultationReply(Activity Parent, Consult Consultation)
		{
            AlertDialog ReplyDialog = null;

            try
            {
                Parent.RunOnUiThread(() =>
                {
                    View _content = ((LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.dialog_display_information, null, false);

                    TextView
                        Title = _content.FindViewById<TextView>(Resource.Id.dialogTitleLabel),
                        SubTitle = _content.FindViewById<TextView>(Resource.Id.dialogSubTitleLabel),
                        Display = _content.FindViewById<TextView>(Resource.Id.dialogDisplayText),
                        DoneButton = _content.FindViewById<TextView>(Resource.Id.dialogButtonPositive);

                    Title.Text = "Reply Message";
                    // The received date uses DateTime.ToString() in its default format, not the
                    // short date form used in the lists.
                    SubTitle.Text = Consultation.FileTitle + " (Recieved on: " + Consultation.DateRecieved.ToString() + ")";

                    // Plain replies are set directly, and HTML replies are rendered through
                    // Html.FromHtml.
                    if (!Utility.IsHTMLText(Consultation.ReplyHTMLMessage))
                        Display.Text = Consultation.ReplyHTMLMessage;
                    else
                        Display.SetText(Html.FromHtml(Consultation.ReplyHTMLMessage), TextView.BufferType.Spannable);

                    DoneButton.Click += (c, e) => ReplyDialog.Dismiss();

                    Title.Tag = ((int)TextDecoration.Key1).ToString();
                    SubTitle.Tag = ((int)TextDecoration.Paragraph).ToString();
                    Display.Tag = ((int)TextDecoration.Key2).ToString();
                    DoneButton.Tag = ((int)TextDecoration.Button).ToString();

                    UpdateTextAppearance((ViewGroup)_content);

                    AlertDialog.Builder builderSingle = new AlertDialog.Builder(Parent);

                    builderSingle.SetView(_content);

                    ReplyDialog = builderSingle.Create();
                    // Non-cancelable: the Done button is the only way to close it.
                    ReplyDialog.SetCancelable(false);
                    ReplyDialog.DismissEvent += (c, e) =>
                    {
                        ClearCurrentDialog(ReplyDialog);
                        ReplyDialog = null;
                    };

                    ReplyDialog.Show();
                    ReplyDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.ScreenHeight(true) - 150);

                    // Registered as a Content dialog type, unlike the disclaimer, which registers
                    // as Prompt.
                    SetCurrentDialog(App.DialogTypes.Content, ReplyDialog);
                    Utility.CurrentDialog = ReplyDialog;
                });
            }
            catch { } // ignore dialog already exists exception
		}

		/// <summary>
		/// Lists stored notifications newest-first in whatever order Notifications holds. Opening a
		/// row marks it seen, and deletions are persisted with SaveNotifications.
		/// </summary>
		public static void ShowNotificationHistory(Activity Parent)
		{
            // With no notifications the user only sees a toast: no dialog opens and no event is
            // logged.
            if (Notifications.Count == 0)
            {
                Utility.Notify(Parent, "Notifications Unavailable!", true);
                return;
            }

            int index = -1;
            List<ListItem> Items = new List<ListItem>();

            foreach (var item in Notifications)
            {
                index++;
                // The tag is the row index as a string. The final argument, !item.Seen, is true
                // for notifications not yet opened.
                Items.Add(new ListItem(index, item.Title, Utility.IsToday(item.RecievedDate) ? "Today" : item.RecievedDate.ToShortDateString(), item.RecievedDate.ToShortTimeString(), index.ToString(), !item.Seen));
            }

            ShowList(Parent, "Notifications", "", Items, true, "CANCEL", "", "DELETE ALL", (ParentDialog, SelectedIndex, Tag) => 
            {
                // SelectedIndex is used directly as an index into Notifications, which relies on
                // the rows being built in the same order. The row is marked seen, the ListElements
                // adapter is refreshed and the change is saved before the notification opens.
                Notifications[SelectedIndex].Seen = true;

                ((ListItemAdapter)ParentDialog.FindViewById<ListView>(Resource.Id.ListElements).Adapter).Refresh();
                SaveNotifications();

                // This callback runs only after a delete is confirmed inside ShowNotification. It
                // closes the confirmation, then closes the list if nothing is left, or removes the
                // row at SelectedIndex and refreshes the adapter.
                ShowNotification(Parent, Notifications[SelectedIndex], (PromptDialog, Response) => 
                {
                    PromptDialog.Dismiss();

                    if (Notifications.Count == 0)
                        ParentDialog.Dismiss();
                    else
                    {
                        Items.RemoveAt(SelectedIndex);
                        ((ListItemAdapter)ParentDialog.FindViewById<ListView>(Resource.Id.ListElements).Adapter).Refresh();
                    }
                });
            }, (ParentDialog, Response) => 
            {
                // DELETE ALL asks for confirmation first. Every other response cancels the list.
                if (Response == DialogResponses.Neutral)
                {
                    ShowPrompt(Parent, "Delete All?", "Are you sure you want to permanently delete all notifications?", true, "YES", "NO", "", (PromptDialog, PromptResponse) =>
					{
						if (PromptResponse == DialogResponses.Positive)
						{
							// Both dialogs are closed before the data is cleared. Null checks
							// guard against either reference being absent.
							if (PromptDialog != null)
								PromptDialog.Dismiss();

							if (ParentDialog != null)
								ParentDialog.Dismiss();

							// The list is cleared and then persisted, so the saved notifications
							// are emptied too.
							Notifications.Clear();
							SaveNotifications();

							Utility.Notify(Parent, "Notifications Deleted!", true);
						}
						else
						{
							if (PromptDialog != null)
								PromptDialog.Dismiss();
						}
					});
				}
                else
                    ParentDialog.Cancel();
            });

            // The logged detail is the number of notification rows shown.
            Events.Log(ApplicationLogging.EventTypes.NotificationsOpened, Items.Count.ToString());
		}

		/// <summary>
		/// Shows one notification as HTML, with its title, message and sent date under bold
		/// headings. DELETE asks for confirmation, then removes and saves it.
		/// </summary>
		public static void ShowNotification(Activity Parent, ApplicationNotification Notice, DialogCallback OnDelete = null)
		{
			string Message = "<b>TITLE</b><br>" + Notice.Title + "<p><b>MESSAGE</b><br>" + Notice.Message + "<p><b>SENT DATE</b><br>" + Notice.SentDate;

            // OK (or any non-neutral response) dismisses the prompt. DELETE opens a nested
            // confirmation on top of it.
            ShowPrompt(Parent, "Notification", Message, true, "OK", "", "DELETE", (ParentDialog, Response) => 
            {
                if (Response == DialogResponses.Neutral)
                {
                    ShowPrompt(Parent, "Delete?", "Are you sure you want to permanently this message?", true, "YES", "NO", "", (PromptDialog, PromptResponse) => 
                    {
                        if (PromptResponse == DialogResponses.Positive)
                        {
                            // Notice is removed by reference from Notifications and the list is
                            // saved. OnDelete then receives the confirmation dialog with a
                            // Positive response so the caller can close it.
                            Notifications.Remove(Notice);
                            SaveNotifications();

                            OnDelete?.Invoke(PromptDialog, DialogResponses.Positive);
                            Utility.Notify(Parent, "Message Deleted!", true);
                        }
                        else
                            PromptDialog.Dismiss();
                    });
                }
                else
                    ParentDialog.Dismiss();
            });

            // Logs the notification's ID every time one is displayed.
            Events.Log(ApplicationLogging.EventTypes.NotificationViewed, Notice.ID);
		}

        /// <summary>
        /// Shows the registration form. On a valid save it writes the entered details into the
        /// stored state list, saves that list to three sources, mirrors the values into Settings
        /// and uploads the logs.
        /// </summary>
        public static void ShowUserRegistration(Activity Parent)
        {
            AlertDialog RegistrationDialog = null;

            try
            {

				Parent.RunOnUiThread(() =>
				{
					LayoutInflater _inflater = (LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService);
					ViewGroup DialogView = (ViewGroup)_inflater.Inflate(Resource.Layout.dialog_account, null, false);

					EditText
						NameText = DialogView.FindViewById<EditText>(Resource.Id.textName),
						EmailText = DialogView.FindViewById<EditText>(Resource.Id.textEmail),
						PhoneText = DialogView.FindViewById<EditText>(Resource.Id.textPhone),
						LocationText = DialogView.FindViewById<EditText>(Resource.Id.textLocation);

					ImageView
						NameTip = DialogView.FindViewById<ImageView>(Resource.Id.btnNameTip),
						EmailTip = DialogView.FindViewById<ImageView>(Resource.Id.btnEmailTip),
						PhoneTip = DialogView.FindViewById<ImageView>(Resource.Id.btnPhoneTip),
						LocationTip = DialogView.FindViewById<ImageView>(Resource.Id.btnLocationTip),
						HelpTip = DialogView.FindViewById<ImageView>(Resource.Id.btnAccountTip);

					// Show tips
					NameTip.Click += (c, e) => ShowTip(Parent, DialogView, "Name", "Please, indicate your username. (Your real name is not required.)", Resource.Drawable.info_icon, 10);
					// Each tip icon opens ShowTip anchored on the form's own view with the info
					// icon and 10 as the final argument. The help tip uses the help icon and -1.
					EmailTip.Click += (c, e) => ShowTip(Parent, DialogView, "Email", "Please, specify a valid email address. This may be required for verification purposes.", Resource.Drawable.info_icon, 10);
					PhoneTip.Click += (c, e) => ShowTip(Parent, DialogView, "Phone (Optional)", "You may optionally indicate your phone number to enable us contact you, if required. (Make sure to include your country code e.g +44 for UK)." + Utility.PARAGRAPH + "Our contact lines are also available to you. See Contact Us in the options menu of the app for details.", Resource.Drawable.info_icon, 10);
					LocationTip.Click += (c, e) => ShowTip(Parent, DialogView, "Farm Type", "Please, indicate your farm location in the format - State, Country (e.g Texas, US). This is for statistical purposes only.", Resource.Drawable.info_icon, 10);
					HelpTip.Click += (c, e) => ShowTip(Parent, DialogView, "About Registration", "Register your copy of the app to recieve exclusive offers, benefits and premium services." + Utility.PARAGRAPH + "Make sure to specify a valid email address to enable us contact you when required. You may optionally provide a phone number (with country code) so we can reach you instantly by call or sms. (Our contacts are available in the options menu of the app.)", Resource.Drawable.help_icon, -1);


					// Save
					DialogView.FindViewById<TextView>(Resource.Id.btnSave).Click += (c, e) => 
					{
						// Fields are checked in order: name, email, then location. The first empty
						// one shows a tip and returns with the form still open. Phone is optional,
						// and only emptiness is tested, so whitespace passes.
						if (string.IsNullOrEmpty(NameText.Text)) 
                        {
                            ShowTip(Parent, DialogView, "", "Please, specify a valid username.   ", -1, 2, true, false, false, null, 100, null, true);
                            return;
						}
						else if (string.IsNullOrEmpty(EmailText.Text))
						{
							ShowTip(Parent, DialogView, "", "Please, specify a valid email address.   ", -1, 2, true, false, false, null, 100, null, true);
							return;
						}
						else if (string.IsNullOrEmpty(LocationText.Text))
						{
							ShowTip(Parent, DialogView, "", "Please, specify a valid farm location.   ", -1, 2, true, false, false, null, 100, null, true);
							return;
						}

						// The form closes as soon as validation passes, before any data is
						// written.
						RegistrationDialog.Dismiss();

						// One timestamp is taken so the store entries and Settings.DateRegistered
						// hold the same value.
						DateTime dtTime = DateTime.Now;

						// The values from GetStore() are copied into a new list, edited, then
						// handed back through GetStore(Store).
						List<string> Store = new List<string>();
						Store.AddRange(GetStore());

						// WriteState is called with 8 and the "‡" separator to fill positions 0,
						// 1, 2, 3, 4 and 6 of entry 4. Position 5 is not written here, and the
						// timestamp is also put into entry 5.
						Store[4] = Utility.WriteState(8, Store[4], 0, App.Settings.AppID, "‡");
						Store[4] = Utility.WriteState(8, Store[4], 1, NameText.Text, "‡");
						Store[4] = Utility.WriteState(8, Store[4], 2, LocationText.Text, "‡");
						Store[4] = Utility.WriteState(8, Store[4], 3, EmailText.Text, "‡");
						Store[4] = Utility.WriteState(8, Store[4], 4, PhoneText.Text, "‡");
						Store[4] = Utility.WriteState(8, Store[4], 6, dtTime.ToString(), "‡"); Store[5] = dtTime.ToString();

						GetStore(Store); // save update

						// The same updated list is written to GetSource(0), GetSource(1) and
						// GetSource(2), each with "±" as the separator.
						Utility.SaveListFile(App.GetSource(0), Store, "±");
						Utility.SaveListFile(App.GetSource(1), Store, "±");
						Utility.SaveListFile(App.GetSource(2), Store, "±");

						// Update settings and commit
						App.Settings.RegisterName = NameText.Text;
						// Settings receive the same values that were written to the store, and
						// Save commits them.
						App.Settings.RegisterEmail = EmailText.Text;
						App.Settings.RegisterPhone = PhoneText.Text;
						App.Settings.RegisterLocation = LocationText.Text;
						App.Settings.DateRegistered = dtTime.ToString();

						App.Settings.Save();

						// Logs are uploaded only after the settings are saved.
						UploadLogs();

						Utility.Notify(Parent, "Registration Successful!", true);
					};


					// Arrange
					UpdateTextAppearance(DialogView);

					AlertDialog.Builder builderSingle = new AlertDialog.Builder(Parent);
					builderSingle.SetView(DialogView);

					RegistrationDialog = builderSingle.Create();
					// Non-cancelable, so the form only closes through a Save that passes
					// validation.
					RegistrationDialog.SetCancelable(false);
					// Besides clearing the dialog registration, dismissal casts Home to
					// Screen_Home and triggers its disease-list hint and its free-trial suggestion
					// with 6.
					RegistrationDialog.DismissEvent += (c, e) =>
					{
						ClearCurrentDialog(RegistrationDialog);
						RegistrationDialog = null;

						((Screen_Home)Home).PerformDiseaseListHint();
						((Screen_Home)Home).PerformFreeTrialSuggestion(6);
					};

					RegistrationDialog.Show();
					// Both dimensions wrap the content.
					RegistrationDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.DIALOG_WRAP);

					// Show Dialog
					SetCurrentDialog(App.DialogTypes.Registration, RegistrationDialog);
					Utility.CurrentDialog = RegistrationDialog;

					// Logged each time the form is built, with an empty detail.
					Events.Log(ApplicationLogging.EventTypes.RegistrationOpened, "");
				});
			}
            catch { } // ignore dialog already exists exception
        }

		/// <summary>
		/// Shows the upgrade advert. Its wording and icon depend on which feature was requested,
		/// and it offers a purchase or a free trial.
		/// </summary>
		public static void ShowBuyAdvert(Activity Parent, AppFeatures RequestedFeature = AppFeatures.None)
		{
            AlertDialog AdvertDialog = null;

            try
            {
                Parent.RunOnUiThread(() => 
                {
			        View _content = ((LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.ad_advert, null, false);

			        TextView
				        Title = _content.FindViewById<TextView>(Resource.Id.textTitle),
				        Content = _content.FindViewById<TextView>(Resource.Id.textContent),
				        Message = _content.FindViewById<TextView>(Resource.Id.textMessage),
				        Description = _content.FindViewById<TextView>(Resource.Id.textDescription),

				        GetPremium = _content.FindViewById<TextView>(Resource.Id.adGetPremium),
				        GetTrial = _content.FindViewById<TextView>(Resource.Id.adGetTrial);

			        ImageView Logo = _content.FindViewById<ImageView>(Resource.Id.imageIcon);

			        // Only AllSymptoms, Biosecurity, Diagnosis and Search get feature-specific
			        // text and icons. None and every other value fall through to the generic
			        // free-mode message.
			        switch (RequestedFeature)
			        {
				        case AppFeatures.AllSymptoms:

					        Content.Text = "The requested feature is unavailable in free mode.";
					        Description.Text = "View descriptions of disease symptoms with photos for more than 40 symptom categories and over 200 symptom attributes.";
					        Message.Text = "Get the complete app to unlock all premium features.";
					        Logo.SetImageResource(Resource.Drawable.thumb_symptom);
					        break;

				        case AppFeatures.Biosecurity:

					        Content.Text = "The requested feature is unavailable in free mode.";
					        Description.Text = "Learn about standard farming practices that are essential for preventing the introduction and spread of poultry diseases.";
					        Message.Text = "Get the complete app to unlock all premium features.";
					        Logo.SetImageResource(Resource.Drawable.thumb_biosecurity);
					        break;

				        case AppFeatures.Diagnosis:

					        Content.Text = "The requested feature is unavailable in free mode.";
					        Description.Text = "Perform symptom diagnosis to quickly determine a shortlist of likely causes whenever signs of illness are observed in poultry.";
					        Message.Text = "Get the complete app to unlock all premium features.";
					        Logo.SetImageResource(Resource.Drawable.thumb_diagnosis);
					        break;

				        case AppFeatures.Search:

					        Content.Text = "The requested feature is unavailable in free mode.";
					        Description.Text = "Find any keyword or search term in the offline database of poultry diseases and symptoms.";
					        Message.Text = "Get the complete app to unlock all premium features.";
					        Logo.SetImageResource(Resource.Drawable.thumb_search);
					        break;

				        default:

					        Content.Text = "Get the complete app to unlock all premium app features.";
					        Description.Text = "You are currently running in free mode. Some app features are not available in this mode.";
					        Message.Text = "Get the complete app now or try it for free!";
					        Logo.SetImageResource(Resource.Drawable.thumb_decision);
					        break;
			        }



			        // The advert closes only when BuyApp resolves to true. The purchase runs
			        // against Utility.CurrentActivity, not Parent.
			        GetPremium.Click += async (c, e) => 
			        {
				        if (await ((Screen_Home)Home).BuyApp(Utility.CurrentActivity))
				        {
					        AdvertDialog.Dismiss();
				        }
			        };

			        // Same rule for trials: the advert stays open unless RequestFreeTrial returns
			        // true.
			        GetTrial.Click += async (c, e) => 
			        {
				        if (await App.RequestFreeTrial(Utility.CurrentActivity))
					        AdvertDialog.Dismiss();
			        };

			        // Reads position 0 of stored entry 2 as an int. A value of 5 changes the
			        // button label to CHECK TRIAL STATUS; any other integer keeps GET FREE TRIAL.
			        GetTrial.Text = int.Parse(Utility.ReadState(GetStore()[2], 0, "‡")) == 5 ? "CHECK TRIAL STATUS" : "GET FREE TRIAL"; // in case the user somehow returns (maybe after uninstalling)


			        Title.Tag = ((int)TextDecoration.Key1).ToString();
			        Content.Tag = ((int)TextDecoration.Key2).ToString();
			        Description.Tag = ((int)TextDecoration.Paragraph).ToString();
			        Message.Tag = ((int)TextDecoration.Paragraph).ToString();
			        GetTrial.Tag = ((int)TextDecoration.Button).ToString();
			        GetPremium.Tag = ((int)TextDecoration.Button).ToString();

			        UpdateTextAppearance((ViewGroup)_content);

			        AlertDialog.Builder builderSingle = new AlertDialog.Builder(Parent);

			        builderSingle.SetView(_content);

			        AdvertDialog = builderSingle.Create();
			        // Cancelable, unlike the other dialogs here. A back press or outside touch
			        // also closes it and still runs the DismissEvent cleanup.
			        AdvertDialog.SetCancelable(true);
			        AdvertDialog.DismissEvent += (c, e) =>
			        {
				        ClearCurrentDialog(AdvertDialog);
				        AdvertDialog = null;
			        };

			        AdvertDialog.Show();
			        AdvertDialog.Window.SetLayout(Utility.DIALOG_WRAP, Utility.DIALOG_WRAP);

			        // Show Dialog
			        SetCurrentDialog(App.DialogTypes.BuyAdvert, AdvertDialog);
			        // Mirrors the registration made through SetCurrentDialog, as the other
			        // custom-view dialogs do.
			        Utility.CurrentDialog = AdvertDialog;

			        // Logged each time the advert is built, with an empty detail.
			        Events.Log(App.ApplicationLogging.EventTypes.BuyAdvertOpened, "");
                });
            }
            catch { }
		}
	}
	#endregion
}
