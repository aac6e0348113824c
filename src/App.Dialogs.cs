/*
 * Keeps three in-memory collections in step with their saved state: the photo library grouped by
 * key, the search history and the notification list, each loaded from or saved to a list file with
 * "‡" between entries. It also builds the app's pop-up UI: a tip window that can step through
 * several title/message pairs, yes/no/neutral prompts (callback-based or awaitable), list pickers,
 * and a disease detail dialog that can open nested symptom and disease dialogs. Every dialog
 * builder does its view work inside Parent.RunOnUiThread. Each one records itself through
 * SetCurrentDialog and releases that record through ClearCurrentDialog when dismissed. The disease
 * dialog restores the dialog that was current before it opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Text;
using Android.Locations;
using Android.Util;
using Android.Content.Res;

namespace BelroDex 
{
    static partial class App
    {       
        #region Loading & Saving

        //Images
        	
		static bool PerformImagesUpdate(ContentUpdatePackage Update)
		{
			// Reports true only when PhotoLibrary itself changed; a remove that also hides the
			// image but finds nothing to remove still returns false.
			bool Updated = false;
			
			// Any exception is swallowed, so the caller gets whatever Updated held when it was
			// thrown.
			try
			{			
				switch(Update.Action)
				{
					// For Add, Update.Data is the serialized photo that the Photo constructor
					// parses, and Update.Key picks the list it joins.
					case ContentUpdatePackage.Actions.Add:
						Photo NewPhoto = new Photo(Update.Data);
						
						// Photos whose ID is in HiddenImages are dropped, so an image removed
						// earlier never comes back through a later Add.
						if (!Settings.HiddenImages.Contains(NewPhoto.ID))
                        {
							// Lists are created lazily, so a key only exists in PhotoLibrary once
							// at least one visible photo was added under it.
							if (!App.PhotoLibrary.ContainsKey(Update.Key))
                            {
                            	App.PhotoLibrary.Add(Update.Key, new List<Photo>());
                            }

							App.PhotoLibrary[Update.Key].Add(NewPhoto);
							
							Updated = true;
						}
					break;

					// Remove and Delete are handled the same way, and here Update.Data is just the
					// photo ID, not serialized photo data.
					case ContentUpdatePackage.Actions.Remove:
					case ContentUpdatePackage.Actions.Delete:
						string PhotoToRemove = Update.Data;
						      					
						// This if has no braces and guards only the for loop; the HiddenImages
						// step below runs even when the key is absent.
						if (App.PhotoLibrary.ContainsKey(Update.Key))
						for (int i = 0; i < App.PhotoLibrary[Update.Key].Count; i++)
						{
							// Only the first photo with a matching ID is removed; the break stops
							// the loop, which also avoids skipping an element after RemoveAt
							// shifts the list.
							if (App.PhotoLibrary[Update.Key][i].ID == PhotoToRemove)
							{
								App.PhotoLibrary[Update.Key].RemoveAt(i);
								
								Updated = true;
								
								break;
							}		
						}								
									
						// The ID is hidden whether or not a photo was found, so a later Add of the
						// same photo is ignored.
						if (!Settings.HiddenImages.Contains(PhotoToRemove))
						{							
							Settings.HiddenImages.Add(PhotoToRemove);							
						}						
					break;
				}
			}
			catch
			{			
			}

			return Updated;

		}
		
		//Search history
		
		internal static void LoadSearchHistory()
        {
			try
			{
				// Entries are separated by "‡" and each has the form "term†date", the format
				// written by SaveSearchHistory.
				List<string> HistoryItems = Utility.OpenListFile(SearchHistoryFilePath, "‡", true);

				SearchHistory = new List<Tuple<string, DateTime>>();

				foreach (string History in HistoryItems)
				{
					// Parts[0] is the search term and Parts[1] the time; a term containing '†' or
					// an entry without one breaks this split.
					string[] Parts = History.Split('†');

					// Any entry that fails to split or parse throws and lands in the catch, which
					// discards the whole history rather than just that entry.
					SearchHistory.Add(new Tuple<string, DateTime>(Parts[0], DateTime.Parse(Parts[1])));
				}
			}
			catch
			{
				SearchHistory = new List<Tuple<string, DateTime>>();
			}
		}

		/// <summary>
		/// Rewrites the whole file from the in-memory list; dates go through DateTime.ToString and
		/// come back through DateTime.Parse, both culture-dependent, so reading needs the same
		/// culture that wrote them.
		/// </summary>
		internal static void SaveSearchHistory()
		{
			List<string> SaveList = new List<string>();

			foreach(Tuple<string, DateTime> History in SearchHistory)
			{
				SaveList.Add(History.Item1 + "†" + History.Item2.ToString());
			}

			Utility.SaveListFile(SearchHistoryFilePath, SaveList, "‡", true);
		}

		/// <summary>
		/// Moves a repeated search to the end instead of adding a second copy, so the list runs
		/// from oldest to newest and is saved on every call.
		/// </summary>
		internal static void UpdateSearchHistory(string SearchedWord)
		{
			for (int i = 0; i < SearchHistory.Count; i++)
			{
				// Matching ignores leading and trailing spaces, so " flu" replaces "flu", but the
				// stored text is the new untrimmed SearchedWord.
				if (SearchHistory[i].Item1.Trim() == SearchedWord.Trim())
                {
					SearchHistory.RemoveAt(i);
					
					// Stopping after the first match is enough because this method never lets two
					// trimmed-equal entries build up.
					break;
				}
			}
				
			SearchHistory.Add(new Tuple<string, DateTime>(SearchedWord, DateTime.Now));
			
			SaveSearchHistory();
		}
		
		//Messages

		internal static void LoadNotifications()
		{
			try
			{
				// Each "‡"-separated entry goes to the ApplicationNotification string constructor,
				// which must accept what SaveNotifications writes with ToString().
				List<string> Messages = Utility.OpenListFile(NotificationsFilePath, "‡", true);
				
				Notifications = new List<ApplicationNotification>();
				
				foreach (string Message in Messages)
				{
					Notifications.Add(new ApplicationNotification(Message));
				} 
			}
			catch
			{			
				// A failure on any single message leaves the list empty, not partly loaded.
				Notifications = new List<ApplicationNotification>();
			}  
		}

		internal static void SaveNotifications()
		{
			List<string> SaveList = new List<string>();
			
			foreach (ApplicationNotification Notification in Notifications)
			{
				SaveList.Add(Notification.ToString());
			}
			
			Utility.SaveListFile(NotificationsFilePath, SaveList, "‡", true);
		}

		/// <summary>
		/// Duplicates are detected by ID only; a message whose ID is already present is ignored and
		/// nothing is saved.
		/// </summary>
		internal static void UpdateNotifications(ApplicationNotification NewMessage)
		{
			//Check if notification already exists
			
			foreach (ApplicationNotification AppMessage in Notifications)
			{
				if (AppMessage.ID == NewMessage.ID) { return; }
			}

			//Add notification to end of list
			
			Notifications.Add(NewMessage);
			
			// Saving after each accepted message keeps the file in step with the list.
			SaveNotifications();
		}

		#endregion
		
		#region Dialogs

		#region From Parent

		//Tip
		
		public static void ShowTip(Activity Parent, ViewGroup Anchor, string Title, string Message, int IconResourceID = -1, int DisplayDurationInSeconds = -1, bool CancelOnOutsideTouch = true, bool ShowCancel = true, bool ShowHideCheckbox = false, Action<bool> OnHideChanged = null, int VerticalOffset = 500, Search HighlightSearch = null, bool WrapWidth = false)
		{									
			// The single tip becomes a one-item list, so the Next/Prev buttons are hidden and
			// auto-scroll is off in the call below.
			List<Tuple<string, string>> Items = new List<Tuple<string, string>>(){new Tuple<string, string>(Title, Message)};
			
			ShowTip(Parent, Anchor, Items, 0, IconResourceID, DisplayDurationInSeconds, CancelOnOutsideTouch, ShowCancel, ShowHideCheckbox, OnHideChanged, VerticalOffset, false, 5, HighlightSearch, WrapWidth);			
		}
		
		/// <summary>
		/// Index is captured by the click handlers and the timer below and changed in place, so all
		/// of them share the tip currently on screen.
		/// </summary>
		public static void ShowTip(Activity Parent, ViewGroup Anchor, List<Tuple<string, string>> Items, int Index, int IconResourceID = -1, int DisplayDurationInSeconds = -1, bool CancelOnOutsideTouch = true, bool ShowCancel = true, bool ShowHideCheckbox = false, Action<bool> OnHideChanged = null, int VerticalOffset = 500, bool AutoScroll = false, int ScrollDelaySecs = 5, Search HighlightSearch = null, bool WrapWidth = false)
		{
			// All view creation runs on the UI thread; any exception inside it is shown to the
			// user as a prompt instead of being thrown to the caller.
			Parent.RunOnUiThread(() =>
				{
					try
					{
						PopupWindow PopupWindow = null;
						View PopupView = null;
						
						LayoutInflater Inflater = (LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService);

						// DelayCounter drives the auto-scroll pause after a manual step; -1 means
						// the next tick may advance.
						int DelayCounter = -1;
						// The window takes 85% of Utility.ScreenWidth(true); for a value of 1080
						// that is 918. MaxWidth starts equal to it, so the cap in the constructor
						// below leaves it unchanged.
						int WindowWidth = (int) (Utility.ScreenWidth(true) * 0.85f);
						int MaxWidth = WindowWidth;
						// Cancel, Next and Prev buttons use 80% of the icon width on large
						// screens; with ICON_WIDTH 100 that is 80.
						int MaxIconWidth = (int)(ICON_WIDTH * 0.8);
						bool ManuallyScrolled = false;
						// Set by Next or Prev so the timed dismissal below leaves the window open
						// once the user is browsing.
						bool AbortDismissal = false;
					
						PopupView = Inflater.Inflate(Resource.Layout.tip, Anchor, false);
					
						PopupWindow = new PopupWindow(PopupView, WrapWidth ? ViewGroup.LayoutParams.WrapContent : WindowWidth > MaxWidth ? MaxWidth : WindowWidth, ViewGroup.LayoutParams.WrapContent, true);
						
						// Reads Items[Index] each time it runs, so it always shows whatever Index
						// currently points to.
						EventHandler UpdateTipDisplay = delegate
							{
								if (HighlightSearch != null)
								{
									// With a search, keywords in both texts are marked by
									// HighlightKeyword and the title is also wrapped in bold tags.
									Utility.SetText(PopupView.FindViewById<TextView>(Resource.Id.TipTitle), "<b>" + HighlightSearch.HighlightKeyword(Items[Index].Item1) + "</b>", null, true, true);
									Utility.SetText(PopupView.FindViewById<TextView>(Resource.Id.TipMessage), HighlightSearch.HighlightKeyword(Items[Index].Item2), null, true, true);
								}
								else
								{
									Utility.SetText(PopupView.FindViewById<TextView>(Resource.Id.TipTitle), Items[Index].Item1, null, true, true);
									Utility.SetText(PopupView.FindViewById<TextView>(Resource.Id.TipMessage), Items[Index].Item2, null, true, true);
								}								
							};
						
						//Tip icon
						
						ImageView TipIcon = PopupView.FindViewById<ImageView>(Resource.Id.TipIcon);
						
						if (SCREEN_SIZE == ScreenSizes.Large)
						{
							TipIcon.LayoutParameters.Width = ICON_WIDTH;
							TipIcon.LayoutParameters.Height = ICON_WIDTH;
						}
							  					
						// -1 is the "no icon" value; Gone rather than Invisible lets the layout
						// close the gap.
						if (IconResourceID == -1)
						{
							TipIcon.Visibility = ViewStates.Gone;
						}	
						else
						{
							TipIcon.SetImageResource(IconResourceID);
						}
						
						//Cancel
						
						ImageView Cancel_Button = PopupView.FindViewById<ImageView>(Resource.Id.TipCancelButton);
						
						if (SCREEN_SIZE == ScreenSizes.Large)
						{
							Cancel_Button.LayoutParameters.Width = MaxIconWidth;
							Cancel_Button.LayoutParameters.Height = MaxIconWidth;
						}
													
						Cancel_Button.Click += delegate
						{
							PopupWindow.Dismiss();
						};							
						
						Cancel_Button.Visibility = ShowCancel ? ViewStates.Visible : ViewStates.Gone;
						
						//Hide tips
						
						CheckBox HideTips = PopupView.FindViewById<CheckBox>(Resource.Id.TipDisableTips);
						
						HideTips.Click += delegate
							{
								// The callback gets the new checked state on every click, checked
								// or unchecked.
								OnHideChanged?.Invoke(HideTips.Checked);
								
								if (HideTips.Checked)
								{
									// The one-second delay leaves the checked box visible before
									// the window closes.
									new Handler().PostDelayed(() =>
									{									
										PopupWindow.Dismiss();					
									}, 1000);
								}
							};
						
						HideTips.Visibility = ShowHideCheckbox ? ViewStates.Visible : ViewStates.Gone;
						
						//Next tip
						
						ImageView NextTip_Button = PopupView.FindViewById<ImageView>(Resource.Id.TipNextButton);
						
						if (SCREEN_SIZE == ScreenSizes.Large)
						{
							NextTip_Button.LayoutParameters.Width = MaxIconWidth;
							NextTip_Button.LayoutParameters.Height = MaxIconWidth;
						}
						
						NextTip_Button.Click += delegate
						{
							// Moves forward and wraps: with 3 items, Index 2 becomes 3, which is
							// out of range, so it goes to 0.
							Index = ++Index >= Items.Count ? 0 : Index;
							
							UpdateTipDisplay(null, null);
							
							ManuallyScrolled = true;
							// Both flags are set so the timer pauses auto-scroll and the timed
							// dismissal no longer fires.
							AbortDismissal = true;
						};							
							
						// Navigation buttons only show when there is more than one tip to move
						// between.
						NextTip_Button.Visibility = Items.Count > 1 ? ViewStates.Visible : ViewStates.Gone;
						
						//Prev tip
						
						ImageView PrevTip_Button = PopupView.FindViewById<ImageView>(Resource.Id.TipPrevButton);
						
						if (SCREEN_SIZE == ScreenSizes.Large)
						{
							PrevTip_Button.LayoutParameters.Width = MaxIconWidth;
							PrevTip_Button.LayoutParameters.Height = MaxIconWidth;
						}
						
						PrevTip_Button.Click += delegate
						{
							// Moves back and wraps: from Index 0 it becomes -1, which is replaced
							// with Items.Count - 1.
							Index = --Index < 0 ? Items.Count - 1 : Index;
							
							UpdateTipDisplay(null, null);
							
							ManuallyScrolled = true;
							AbortDismissal = true;
						};							
							
						PrevTip_Button.Visibility = Items.Count > 1 ? ViewStates.Visible : ViewStates.Gone;
						
						//Show tip
						
						Index = Index < 0 || Index >= Items.Count ? 0 : Index;
						
						// The first fill and the font pass happen before the window is shown, so
						// it opens with its final text and size.
						UpdateTipDisplay(null, null);										
						UpdateTextAppearance((ViewGroup)PopupView);										
												
						PopupWindow.AnimationStyle = Android.Resource.Style.AnimationToast;
						
						// PopupWindow.Elevation only exists from API level 21 on, hence the
						// version check.
						if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
						{
							PopupWindow.Elevation = 15f;
						}
						
						PopupWindow.WindowLayoutType = WindowManagerTypes.Application;
				
						// Centered on screen and moved down by VerticalOffset, 500 by default.
						PopupWindow.ShowAtLocation(PopupView, GravityFlags.Center, 0, VerticalOffset);	
						
						if (AutoScroll)
						{
							// Each tick either advances one tip or counts down a pause. After a
							// manual step the next tick sets DelayCounter to 0. The tick after
							// that raises it to 1, which resets it to -1. Only the third tick
							// advances again, so auto-scroll sits out two ticks after any Next or
							// Prev press.
							new EventTimer(EventTimer.Modes.Tick, delegate()
												{
													if (ManuallyScrolled)
													{
														ManuallyScrolled = false;
														
														DelayCounter = 0;
													}
													else
													{
														if (DelayCounter == -1) 
														{ 
															Index++; 
															
															if (Index >= Items.Count) { Index = 0; }
															
															// The display update is posted with RunOnUiThread
															// because it touches views.
															Parent.RunOnUiThread(() =>
																{
																	UpdateTipDisplay(null, null);
																});
														}
														else
														{
															DelayCounter += 1;
															
															if (DelayCounter > 0) { DelayCounter = -1; }
														}
													}
												}, ScrollDelaySecs);
						}
			
						// Zero or negative means the tip stays until closed by hand.
						if (DisplayDurationInSeconds > 0)
						{
							new Handler().PostDelayed(() =>
								{  
									// A tip that was browsed with Next or Prev stays open even
									// when its display time runs out.
									if (AbortDismissal == false && PopupWindow != null)
									{
										PopupWindow.Dismiss();	 
									}
								}, DisplayDurationInSeconds * 1000);
						}
					}
					catch(Exception TipException)
					{	 
						ShowPrompt(Parent, "SHOW TIP ERROR", TipException.Message, false, "OK", "", "", null);
					}
                });
		}		
		
		#endregion

		#region From Anywhere
		
		//Dialog types
				
		public static void SetCurrentDialog(DialogTypes Type, Dialog CurrentDialog)
		{
			// Only one dialog is tracked at a time; setting a new one replaces the previous
			// record.
			CurrentDialogType = Type;
			
			Utility.CurrentDialog = CurrentDialog;
		}
		
		public static void ClearCurrentDialog(Dialog ClearDialog)
		{
			 // Clears only when the dismissed dialog is still the tracked one, so closing an older
			 // dialog does not wipe the record of a newer one.
			 if (Utility.CurrentDialog == ClearDialog)
			 {
				CurrentDialogType = DialogTypes.None;
				
				Utility.CurrentDialog = null;
			 }
		}
				
        //Prompt		
        
        public static AlertDialog ShowPrompt(Activity Parent, string Title, string Message, bool CancelOnOutsideTouch = false, string PositiveButtonText = "OK", string NegativeButtonText = "CANCEL", string NeutralButtonText = "", DialogCallback OnDialogButtonClick = null)
        {
			// Alert is assigned inside the UI-thread action. Called from the UI thread,
			// RunOnUiThread runs that action at once and the return below has the dialog. Called
			// from another thread, the action is queued and the returned value may still be null.
			AlertDialog Alert = null;
			
			try
			{				
	            Parent.RunOnUiThread(() => 
	            	{
			            // Response remembers whether a button was pressed, so the dismiss handler
			            // can report None only when the dialog closed some other way.
			            DialogResponses Response = DialogResponses.None;
				
				//Set view
		           
				    if (OnDialogButtonClick == null) { CancelOnOutsideTouch = true;	}
		           
		            LayoutInflater Inflater = (LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService);
		            
		            View PromptView = Inflater.Inflate(Resource.Layout.prompt, null, false);
				
				//Set content
            
		            TextView AlertTitle = PromptView.FindViewById<TextView>(Resource.Id.PromptTitle);               
		            TextView AlertMessage = PromptView.FindViewById<TextView>(Resource.Id.PromptMessage);  				
		            TextView PositiveButton = PromptView.FindViewById<TextView>(Resource.Id.PromptYes);
		            TextView NegativeButton = PromptView.FindViewById<TextView>(Resource.Id.PromptNo);
		            TextView NeutralButton = PromptView.FindViewById<TextView>(Resource.Id.PromptCancel);

					AlertTitle.Text = Title;
		             
					// HTML messages are rendered through Html.FromHtml; plain text is assigned as
					// is.
					if (Utility.IsHTMLText(Message) == false)
					{
		                AlertMessage.Text = Message;
					}
					else
					{
						AlertMessage.SetText(Android.Text.Html.FromHtml(Message), TextView.BufferType.Spannable);
					}
									                   
		            PositiveButton.Text = PositiveButtonText;
		            NegativeButton.Text = NegativeButtonText;
		            NeutralButton.Text = NeutralButtonText;
		            
		            // An empty or null caption hides its button, so a prompt can show one, two or
		            // three buttons.
		            PositiveButton.Visibility = !string.IsNullOrEmpty(PositiveButtonText) ? ViewStates.Visible : ViewStates.Gone;
		            NegativeButton.Visibility = !string.IsNullOrEmpty(NegativeButtonText) ? ViewStates.Visible : ViewStates.Gone;
		            NeutralButton.Visibility = !string.IsNullOrEmpty(NeutralButtonText) ? ViewStates.Visible : ViewStates.Gone;

					PositiveButton.Click += delegate
		                        {
									Response = DialogResponses.Positive;
									
							        // The button closes the dialog only when it is cancelable;
							        // otherwise the callback must call Dismiss on the dialog it
							        // receives.
							        if (CancelOnOutsideTouch) { Alert.Dismiss(); }
									
									// Response is set before Dismiss, so the dismiss handler sees
									// a real answer and does not raise a second callback with
									// None.
									OnDialogButtonClick?.Invoke(Alert, Response);
									
		                        };

		            NegativeButton.Click += delegate
		                        {
									Response = DialogResponses.Negative;
									
							        if (CancelOnOutsideTouch) { Alert.Dismiss(); }									
							        
							        OnDialogButtonClick?.Invoke(Alert, Response);
									
		                        };

		            NeutralButton.Click += delegate
		                        {	
									Response = DialogResponses.Neutral;
									
									if (CancelOnOutsideTouch) { Alert.Dismiss(); }
									
									OnDialogButtonClick?.Invoke(Alert, Response);
		
		                        };

					// The Tag of each text view holds a FontTypes value as a string, which
					// UpdateTextAppearance reads to style that view.
					AlertTitle.Tag = ((int)FontTypes.Header_SemiBold).ToString();
					AlertMessage.Tag = ((int)FontTypes.Body_Regular).ToString();
					PositiveButton.Tag = ((int)FontTypes.Menu_SemiBold).ToString();
					NegativeButton.Tag = ((int)FontTypes.Menu_SemiBold).ToString();
					NeutralButton.Tag = ((int)FontTypes.Menu_SemiBold).ToString();
					
					UpdateTextAppearance((ViewGroup)PromptView);
									
	            //Create alert
	            
					AlertDialog.Builder Builder = new AlertDialog.Builder(Parent);
					Builder.SetView(PromptView);

					Alert = Builder.Create();

					// The same flag controls Back-button and outside-touch closing and whether the
					// buttons close the dialog.
					Alert.SetCancelable(CancelOnOutsideTouch);										
					
					Alert.DismissEvent += delegate
						{
							// The dismiss handler runs however the dialog closes, so the
							// current-dialog record is always released here.
							ClearCurrentDialog(Alert);
							
							if (Response == DialogResponses.None)
							{
								OnDialogButtonClick?.Invoke(Alert, Response);
							}
						};
					
				//Show alert

		            Alert.Show();
					
					// The record is set after Show, so it only points to a dialog that is on
					// screen.
					SetCurrentDialog(DialogTypes.Prompt, Alert);
					
					Utility.CurrentDialog = Alert;
				});
			}
			catch 
			{
			}

            return Alert;
		}

		/// <summary>
		/// Awaitable form of the prompt: the callback stores the answer and sets Responded, and the
		/// loop polls that flag every 100 ms.
		/// </summary>
		public static async Task<DialogResponses> ShowPrompt(Activity Parent, string Title, string Message, string PositiveButtonText = "OK", string NegativeButtonText = "", string NeutralButtonText = "", bool CancelOnOutsideTouch = false)
		{
			bool Responded = false;
			DialogResponses Response = DialogResponses.None;
			
			ShowPrompt(Parent, Title, Message, CancelOnOutsideTouch, PositiveButtonText, NegativeButtonText, NeutralButtonText, (PromptDialog, PromptResponse) =>
							{
								Response = PromptResponse;
								
								// The callback overload only closes on button clicks when the
								// dialog is cancelable, so this closes a non-cancelable prompt
								// once a button is pressed.
								if (!CancelOnOutsideTouch) { PromptDialog.Dismiss(); }
								
								Responded = true;
							});
			
			do
            {    
                // If the dialog never produces a callback, this loop keeps waiting and the task
                // never completes.
                await Task.Delay(100);
            }
			while (!Responded);
			
			return Response;			
		}
		
		//List		
		      
		public static AlertDialog ShowList (Activity Parent, string Title, string SubTitle, List<ListItem> Items, bool CancelOnOutsideTouch = false, string PositiveButtonText = "OK", string NegativeButtonText = "CANCEL", string NeutralButtonText = "", DialogSelectionCallback OnItemSelected = null, DialogCallback OnDialogButtonClick = null)
        {
			// Returned the same way as in ShowPrompt: set right away on the UI thread, possibly
			// still null when called from elsewhere.
			AlertDialog Alert = null;
			
			try
			{			
				Parent.RunOnUiThread(() => 
					{
            			// Tracks whether a button was pressed, so the dismiss handler reports None
            			// only for other ways of closing.
            			DialogResponses Response = DialogResponses.None;
					    
					    // As in ShowPrompt, a list with no button callback becomes cancelable so
					    // its buttons and Back can close it.
					    if (OnDialogButtonClick == null) { CancelOnOutsideTouch = true; }
					    
					    LayoutInflater Inflater = (LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService);
					    
					    // The local named ListView is the inflated root view; the ListView widget
					    // comes from it below under the name ItemList.
					    View ListView = Inflater.Inflate(Resource.Layout.list, null, false);
					
					//Set content
			            
			            TextView AlertTitle = ListView.FindViewById<TextView>(Resource.Id.ListTitle);
			            TextView AlertSubTitle = ListView.FindViewById<TextView>(Resource.Id.ListSubtitle);
			            
			            ListView ItemList = ListView.FindViewById<ListView>(Resource.Id.ListElements);
			            
			            TextView PositiveButton = ListView.FindViewById<TextView>(Resource.Id.ListYes);
			            TextView NegativeButton = ListView.FindViewById<TextView>(Resource.Id.ListNo);
			            TextView NeutralButton = ListView.FindViewById<TextView>(Resource.Id.ListCancel);
			            
			            AlertTitle.Text = Title;
			            
			            AlertSubTitle.Text = SubTitle;
			            
			            // Without a subtitle its view is collapsed rather than left as an empty
			            // line.
			            if (string.IsNullOrEmpty(SubTitle)) { AlertSubTitle.Visibility = ViewStates.Gone; }
			            
			            ItemList.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e) 
			            	{
								// Item clicks do not close the dialog; the selection callback gets
								// the dialog, the clicked position and that item's Tag, and
								// closing is up to it.
								OnItemSelected?.Invoke(Alert, e.Position, Items[e.Position].Tag);
							};
			            
			            ItemList.Adapter = new ListItemAdapter(Parent, Items);
			                            
			            PositiveButton.Text = PositiveButtonText;
			            NegativeButton.Text = NegativeButtonText;
			            NeutralButton.Text = NeutralButtonText;
			            
			            PositiveButton.Visibility = !string.IsNullOrEmpty(PositiveButtonText) ? ViewStates.Visible : ViewStates.Gone;
			            NegativeButton.Visibility = !string.IsNullOrEmpty(NegativeButtonText) ? ViewStates.Visible : ViewStates.Gone;
			            NeutralButton.Visibility = !string.IsNullOrEmpty(NeutralButtonText) ? ViewStates.Visible : ViewStates.Gone;
			
						PositiveButton.Click += delegate
								{
									Response = DialogResponses.Positive;
									
									// Closes only when cancelable; otherwise OnDialogButtonClick
									// must dismiss it.
									if (CancelOnOutsideTouch) { Alert.Dismiss(); }
									
									OnDialogButtonClick?.Invoke(Alert, Response);
								};
							
			            NegativeButton.Click += delegate
						        {
									Response = DialogResponses.Negative;
									
									if (CancelOnOutsideTouch) { Alert.Dismiss(); }
										    
									OnDialogButtonClick?.Invoke(Alert, Response);
						        };

			            NeutralButton.Click += delegate
						        {
									Response = DialogResponses.Neutral;	
									
									if (CancelOnOutsideTouch) { Alert.Dismiss(); }
										    
									OnDialogButtonClick?.Invoke(Alert, Response);
						        };

						AlertTitle.Tag = ((int)FontTypes.Header_SemiBold).ToString();
						AlertSubTitle.Tag = ((int)FontTypes.Body_Regular).ToString();
						PositiveButton.Tag = ((int)FontTypes.Menu_SemiBold).ToString();
						NegativeButton.Tag = ((int)FontTypes.Menu_SemiBold).ToString();
						NeutralButton.Tag = ((int)FontTypes.Menu_SemiBold).ToString();
						
						UpdateTextAppearance((ViewGroup)ListView);
						
			            //Create dialog
			            
							AlertDialog.Builder Builder = new AlertDialog.Builder(Parent);
							Builder.SetView(ListView);
		
							Alert = Builder.Create();
					
							// Controls Back-button and outside-touch closing and, through the
							// handlers above, whether buttons close the list.
							Alert.SetCancelable(CancelOnOutsideTouch);
														
							Alert.DismissEvent += delegate
													{
														ClearCurrentDialog(Alert);
														
														// Response is still None only if no button was
														// pressed, so the callback is told the list was
														// closed without a choice.
														if (Response == DialogResponses.None)
														{
															OnDialogButtonClick?.Invoke(Alert, Response);
														}
													};
							
						//Show alert

				            Alert.Show();
							
							// Registered as a List dialog after it is shown, replacing whatever
							// was tracked before.
							SetCurrentDialog(DialogTypes.List, Alert);

							Utility.CurrentDialog = Alert;
				});
			}
			catch 
			{
			}
			
			return Alert;
		}
        
		//Disease        
        
        public static void ShowDisease(Activity Parent, string DiseaseName, Search HighlightSearch = null)
        {
			GestureDialog DiseaseDialog = null;
			
			bool ImageTapped = false;
			
			// The dialog that is current now is kept so it can be tracked again when this disease
			// dialog closes, which lets disease and list dialogs stack.
			Dialog ParentDialog = Utility.CurrentDialog;
			DialogTypes ParentDialogType = CurrentDialogType;
        	
        	try
        	{
	            Parent.RunOnUiThread(() => 
		            {
					//Layout
				        
				        LayoutInflater Inflater = (LayoutInflater)Parent.GetSystemService(Context.LayoutInflaterService);
				
				        View DiseaseView = Inflater.Inflate(Resource.Layout.disease, null, false);				        
				        
				        TextView Title = DiseaseView.FindViewById<TextView>(Resource.Id.DiseaseTitle);
				        TextView Subtitle = DiseaseView.FindViewById<TextView>(Resource.Id.DiseaseSubtitle);
				        
				        AdapterViewFlipper DiseaseFlipper = DiseaseView.FindViewById<AdapterViewFlipper>(Resource.Id.DiseaseFlipper);
				        
				        // DiseaseName must be a key of AllDiseases; a missing key throws and the
				        // catch around it drops the whole dialog silently.
				        Title.Text = AllDiseases[DiseaseName].Name;
				        Subtitle.Text = AllDiseases[DiseaseName].OtherNames;
				        
						// Toggled by the selection callback below so that only every other call
						// switches disease.
						bool IsLoadingContent = true;
						
				        DiseaseFlipper.Adapter = new DiseaseFlipperAdapter(
											        		Parent, 
											        		new List<Disease>() {AllDiseases[DiseaseName]},
							                                
							                                //ImageTouched delegate
							                                
							                                () =>
							                                	{								
																	// Marks a touch on an image for 500 ms; swipes and
																	// double taps only act on the images when they
																	// arrive inside that window.
																	ImageTapped = true;
																	
																	new Handler().PostDelayed(() => { ImageTapped = false; }, 500); 	
																},
						                                
						                                	//DiseaseSelectionChanged delegate
						                                
						                                	(string SelectedDisease, bool FlipToDisease) =>
							                                {
						                                		// The first call after content is loaded only clears
						                                		// the flag. The next one switches to
						                                		// SelectedDisease, refreshes the titles and adapter,
						                                		// and sets the flag again.
						                                		if (IsLoadingContent)
						                                		{
						                                			IsLoadingContent = false;
						                                		}
						                                		else
						                                		{
																    IsLoadingContent = true;
																    
											                        DiseaseName = SelectedDisease;
												                        
											                        Title.Text = AllDiseases[DiseaseName].Name;
											                        Subtitle.Text = AllDiseases[DiseaseName].OtherNames;
												                        
											                        ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).Update(new List<Disease>() {AllDiseases[DiseaseName]});
						                                		}
									                        },							
						                                
						                                		//SymptomSelected delegate
						                                
										                        (string SelectedSymptom, string OfDisease) =>
										                        	{
										   					            // Choosing an option in the symptom dialog opens
										   					            // another disease dialog for the option's Tag,
										   					            // stacked on top of this one.
										   					            ShowSymptoms(Parent, SelectedSymptom, "",
										   					            	
					                                            			//Option selected callback
						                                            
						                                            			delegate(Dialog FromDialog, int Index, string Tag)
																				{
																					ShowDisease(Parent, Tag);
																				}, 
						                                            		
						                                            		//Index set
						                                            			
						                                            		true);
														},
															
						                                //Expanded views
						                                
						                                Settings.SummaryViewExpanded, 
						                                Settings.DescriptionViewExpanded, 
						                                Settings.SymptomViewExpanded, 
						                                Settings.TreatmentViewExpanded, 
						                                Settings.PreventionViewExpanded, 
						                                Settings.SeeAlsoViewExpanded,
						                                true,
						                                HighlightSearch);					        
				        
				        // Left and minor-left swipes go to the previous image, right swipes to the
				        // next, and a double tap opens the full-screen image, all only while
				        // ImageTapped is set.
				        GestureListener DiseaseListener = new GestureListener();
				        
				        DiseaseListener.MinorLeftEvent += delegate	{ if (ImageTapped) { ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).FlipToPreviousImage(); }	};
				        DiseaseListener.LeftEvent += delegate 		{ if (ImageTapped) { ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).FlipToPreviousImage(); }	};
				        DiseaseListener.RightEvent += delegate 		{ if (ImageTapped) { ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).FlipToNextImage(); } 		};
				        DiseaseListener.DoubleTapEvent += delegate  { if (ImageTapped) { ((DiseaseFlipperAdapter)DiseaseFlipper.Adapter).ShowFullscreenImage(); } };
				        
				        ImageView CloseButton = DiseaseView.FindViewById<ImageView>(Resource.Id.DiseaseCloseButton);	
				        
						if (SCREEN_SIZE == ScreenSizes.Large)
						{
							CloseButton.LayoutParameters.Width = ICON_WIDTH;
							CloseButton.LayoutParameters.Height = ICON_WIDTH;
						}					        
				        
				        CloseButton.Click += delegate 
				        	{ 
				        		// DiseaseDialog is assigned further down, before the dialog is
				        		// shown, so it is set by the time this click can happen.
				        		DiseaseDialog.Dismiss(); 
				        	};
				        				
						UpdateTextAppearance((ViewGroup) DiseaseView);
				        		
				     //Display content
						
						DiseaseDialog = new GestureDialog(Parent);
				                
		                DiseaseDialog.SetView(DiseaseView);
		                DiseaseDialog.SetGestureListener(DiseaseListener);
			            // Not cancelable, so Back reaches the KeyPress handler below instead of
			            // closing the dialog directly.
			            DiseaseDialog.SetCancelable(false);
					
						DiseaseDialog.KeyPress += delegate(object sender, DialogKeyEventArgs e)
							{
								// DialogDismissAlert is a shared flag set whenever a disease
								// dialog closes. While it is false, Back closes this dialog
								// through its close button. The next key event after a close only
								// clears the flag and is passed on, so the dialog underneath does
								// not close as well.
								if (e.KeyCode == Keycode.Back && DialogDismissAlert == false) 
								{
									CloseButton.PerformClick();
								}
								else
								{
									DialogDismissAlert = false;
									e.Handled = false;
								}
							};
						
						DiseaseDialog.DismissEvent += delegate
							{
								ClearCurrentDialog(DiseaseDialog);
						
								// Clearing the reference after dismissal lets a later close-button
								// click on the dead dialog be seen as a null reference, not a
								// second Dismiss.
								DiseaseDialog = null;
								
								// The dialog that was current when this one opened becomes current
								// again, undoing the record set after Show.
								Utility.CurrentDialog = ParentDialog;
								CurrentDialogType = ParentDialogType;
								
								DialogDismissAlert = true;
							};

					//Show dialog
						
						DiseaseDialog.Window.RequestFeature(WindowFeatures.NoTitle); //Remove title bar
		
			            DiseaseDialog.Show();
						
	                    DiseaseDialog.Window.SetGravity(GravityFlags.Center);
	                    // Width wraps the content and height is the fixed DIALOG_HEIGHT, set on
	                    // the window once it is showing.
	                    DiseaseDialog.Window.SetLayout(Utility.DIALOG_WRAP, DIALOG_HEIGHT);
						
						SetCurrentDialog(DialogTypes.Content, DiseaseDialog);
						
						Utility.CurrentDialog = DiseaseDialog;
					
					//Logging
				
						Events.Log(ApplicationLogging.EventTypes.DiseaseDialogOpened, IndexOf(DataKinds.Diseases, DiseaseName).ToString());   
				});
			}
			catch 
			{
			}
        }
		
        #endregion
        
		#endregion
    }
}
