/*
 * Runs the app's background exchanges with the server: a free-trial check, uploads of a pending
 * app purchase, consultation posts, event logs and a device report, and one pass that downloads
 * pending messages. Each method first checks Web.RunningIntents and returns if its intent is
 * already listed. Otherwise it adds the intent, starts an unawaited Task for the network work, and
 * removes the intent at the end of both the normal and the catch path. Results are kept in
 * Settings, saved with Settings.Save(), and the trial check also rewrites the list from GetStore
 * and saves it to three sources. Server records are written and matched by the columns ID, TOKEN,
 * TYPE, DATA and DELIVERED.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Plugin.CurrentActivity;

namespace BelroDex
{
     internal static partial class App
     {
          #region Trial Information

          /// <summary>
          /// Reads from the server the list of keys stored under the DeviceKey message type. If
          /// this device's key is in that list, status 3 is applied; a failed read or any exception
          /// applies status 5. Otherwise the trial is timed against server time: once the stored
          /// duration has passed, status 2 is applied, and before that status 1 is written locally.
          /// </summary>
          private static void CheckFreeTrialStatus()
          {
               #region Check

               // Only one trial check runs at a time; a second call while one is listed returns at
               // once.
               if (Web.RunningIntents.Contains(Web.Intents.FreeTrialStatus))
                    return;

               // The intent is added on the calling thread before the task starts, so any call
               // made after this one returns sees it and exits.
               Web.RunningIntents.Add(Web.Intents.FreeTrialStatus);

               var CheckTask = new Task(() =>
               {
                    // Local handler, typed as EventHandler<int> and called directly with a null
                    // sender, that applies a non-active status. It writes the status into the
                    // store and Settings, refreshes Home, shows a prompt for the status, and
                    // closes some screens.
                    EventHandler<int> ProcessTrialStatus = (sender, NewStatus) =>
                    {
                         // The update is built on a fresh copy of the store and then handed back
                         // through GetStore(NewState), so the store is replaced as a whole list.
                         var NewState = new List<string>();

                         NewState.AddRange(GetStore());

                         // Field 0 of store entry 2, separated by "‡", holds the status, and entry
                         // 5 is stamped with the local time of the change.
                         NewState[2] = Utility.WriteState((int)StateTable.Trial, NewState[2], 0, NewStatus.ToString(), "‡");
                         NewState[5] = DateTime.Now.ToString();

                         GetStore(NewState);

                         // The same list is written with the "±" separator to each of sources 0, 1
                         // and 2, so all three hold the same state.
                         Utility.SaveListFile(GetSource(0), NewState, "±", true);
                         Utility.SaveListFile(GetSource(1), NewState, "±", true);
                         Utility.SaveListFile(GetSource(2), NewState, "±", true);

                         // Status 2 sets DeviceReportRequested, which SendReport clears after a
                         // successful upload.
                         if (NewStatus == 2)
                              Settings.DeviceReportRequested = true;

                         Settings.TrialStatus = NewStatus;
                         Settings.Save();

                         #region Callbacks

                         // The handler runs on the task's thread, so the Home refresh is posted to
                         // the UI thread. Home is cast to Screen_Home for Refresh.
                         Home.RunOnUiThread(() => { (Home as Screen_Home).Refresh(); });

                         // Statuses 2 and 3 always prompt. Status 5 prompts only until the user
                         // has acknowledged it, and any other value shows no prompt.
                         switch (NewStatus)
                         {
                              case 2:
                                   ShowPrompt(Utility.CurrentActivity, "Free Trial Expired!",
                                        "Your free app trial has ended." + Utility.PARAGRAPH +
                                        "To continue using the full app, please consider purchasing the app. Select Buy Now from the options menu.",
                                        false,
                                        "OK");
                                   break;

                              case 3:
                                   ShowPrompt(Utility.CurrentActivity, "Free Trial Discontinued!",
                                        "Free app trials are currently unavailable." + Utility.PARAGRAPH +
                                        "To continue using the full app, please consider purchasing the app. Select Buy Now from the options menu.",
                                        false,
                                        "OK");
                                   break;

                              case 5:
                                   // The flag is set only in this prompt's callback, so later
                                   // status-5 results stay silent once the prompt has been
                                   // dismissed; nothing in this file resets it.
                                   if (!UserAknowledgedTrialSuspension)
                                   {
                                        App.ShowPrompt(Utility.CurrentActivity, "Free Trial Status!",
                                             "Your free app trial could not be verified and has been suspended." + Utility.PARAGRAPH +
                                             "Please, make sure you have a valid internet connection to resume your free trial.",
                                             false,
                                             "OK", "", "",
                                             (Prompt, Response) =>
                                             {
                                                  UserAknowledgedTrialSuspension = true;
                                                  Prompt.Dismiss();
                                             });
                                   }
                                   break;
                         }

                         // The check compares exact runtime types, so subclasses of these four
                         // screens are not closed. When one of them is current, it is finished and
                         // CurrentActivity is cleared after the prompt call above.
                         if (typeof(Screen_Search) == Utility.CurrentActivity.GetType() ||
                             typeof(Screen_Biosecurity) == Utility.CurrentActivity.GetType() ||
                             typeof(Screen_Symptoms) == Utility.CurrentActivity.GetType() ||
                             typeof(Screen_Diagnosis) == Utility.CurrentActivity.GetType())
                         {
                              Utility.CurrentActivity.Finish();
                              Utility.CurrentActivity = null;
                         }

                         #endregion
                    };

                    // Everything from opening the connection to calling the handler runs inside
                    // this try, so a parse error, a network error or an exception thrown by the
                    // handler all lead to status 5.
                    try
                    {
                         // The connection stays open for the read and for the server time request,
                         // and is closed after the evaluation.
                         Web.OpenConnection();

                         var DeviceKeys = new List<string>();

                         // Reads the DATA column of every record whose TYPE, key "1", equals the
                         // DeviceKey message type. The result is cast to a list of device keys.
                         Web.ReadIntent TrialReadIntent = new Web.ReadIntent()
                         {
                              ID = "PDC_SERVER",
                              Authentication = "AUTHENTICATION_KEY",
                              Action = Web.IntentActions.ReadColumn,
                              ReadMethod = Web.ReadPattern.MatchAll,

                              Parameters = { new Web.IntentParameter("1", "TYPE", (int)MessageTypes.DeviceKey) },
                              ReadKeys = new List<string> { "1" },
                              ReadID = "DATA"
                         };

                         Web.IntentResult Result = Web.ExecuteIntent(TrialReadIntent);

                         // A failed call or a null result is treated like an unverifiable trial
                         // (status 5), not as a trial that has ended.
                         if (Result.StatusOK && Result.Result != null)
                         {
                              DeviceKeys.AddRange((List<string>)Result.Result);

                              // A listed key goes to status 3. Only an unlisted device has its
                              // trial timed.
                              if (!DeviceKeys.Contains(DeviceKey()))
                              {
                                   // Duration in hours is field 3 and start time is field 1 of
                                   // store entry 2. Current time comes from the server, not from
                                   // the device clock. A value that does not parse throws, and the
                                   // catch applies status 5.
                                   int TrialDurationInHours = int.Parse(Utility.ReadState(Storage[2], 3, "‡", ""));
                                   DateTime TrialStart = DateTime.Parse(Utility.ReadState(Storage[2], 1, "‡", ""));
                                   DateTime CurrentTime = DateTime.Parse(Web.GetServerTime());

                                   // Example: a start of 10:00 on day 1 with a duration of 72
                                   // gives 72.0 hours at 10:00 on day 4, which is >= 72, so the
                                   // trial has expired (status 2). At 09:59 on day 4 the elapsed
                                   // time is about 71.98 hours and the trial stays active.
                                   if ((CurrentTime - TrialStart).TotalHours >= TrialDurationInHours)
                                        ProcessTrialStatus(null, 2);
                                   else
                                   {
                                        // Active path: Settings records status 1, the server time
                                        // of this check and a countdown of 60, then saves.
                                        Settings.TrialStatus = 1;
                                        Settings.TrialCheckTime = CurrentTime.ToString();
                                        Settings.TrialCheckCountdown = 60;
                                        Settings.Save();

                                        var NewState = new List<string>();

                                        NewState.AddRange(GetStore());

                                        // The change test reads field 0 before it is overwritten,
                                        // so Home is refreshed only when the stored status was not
                                        // already "1".
                                        var StatusChanged = Utility.ReadState(NewState[2], 0, "‡", "") != "1";

                                        // Field 0 is set to "1", field 5 to "0" and field 6 to the
                                        // server time. Entry 5 gets the local time, as in the
                                        // handler.
                                        NewState[2] = Utility.WriteState((int)StateTable.Trial, NewState[2], 0, "1", "‡");
                                        NewState[2] = Utility.WriteState((int)StateTable.Trial, NewState[2], 5, "0", "‡");
                                        NewState[2] = Utility.WriteState((int)StateTable.Trial, NewState[2], 6, CurrentTime.ToString(), "‡");
                                        NewState[5] = DateTime.Now.ToString();

                                        // The new list replaces the store and is then saved to all
                                        // three sources, matching the handler's write order.
                                        GetStore(NewState);

                                        Utility.SaveListFile(GetSource(0), NewState, "±", true);
                                        Utility.SaveListFile(GetSource(1), NewState, "±", true);
                                        Utility.SaveListFile(GetSource(2), NewState, "±", true);

                                        if (StatusChanged)
                                             Home.RunOnUiThread(() => { (Home as Screen_Home).Refresh(); });
                                   }
                              }

                              else
                                   ProcessTrialStatus(null, 3);
                         }

                         else
                              ProcessTrialStatus(null, 5);

                         // The intent is removed only after the connection is closed on the normal
                         // path.
                         Web.CloseConnection();
                         Web.RunningIntents.Remove(Web.Intents.FreeTrialStatus);
                    }

                    catch
                    {
                         // Any exception on the way, including one thrown inside the handler's
                         // earlier calls, applies status 5 and clears the running intent.
                         ProcessTrialStatus(null, 5);
                         Web.RunningIntents.Remove(Web.Intents.FreeTrialStatus);
                    }
               });

               // The task is created cold and started here without being awaited, so the method
               // returns before the check finishes.
               CheckTask.Start();

               #endregion
          }

          #endregion

          #region Internal Messaging

          /// <summary>
          /// Uploads the purchase string held in Settings.PendingAppPurchaseUpload, and does
          /// nothing if it is empty or an upload is already running. The first 10 characters go to
          /// TOKEN and the rest to DATA.
          /// </summary>
          internal static void UploadAppPurchase()
          {
               #region Check

               // An empty pending value means there is nothing to send, so the intent is never
               // added.
               if (Web.RunningIntents.Contains(Web.Intents.AppPurchase) || string.IsNullOrEmpty(Settings.PendingAppPurchaseUpload))
                    return;

               Web.RunningIntents.Add(Web.Intents.AppPurchase);

               var UploadTask = new Task(() =>
               {
                    try
                    {
                         // Writes one new record (FindKeys is null) with ID, TOKEN, TYPE
                         // AppPurchase, DATA and DELIVERED false. DATE and ITEM_INDEX are named as
                         // the date and index columns to update.
                         var WriteIntent = new Web.WriteIntent()
                         {
                              ID = "PDC_SERVER",
                              Authentication = "AUTHENTICATION_KEY",

                              DateID = "DATE",
                              IndexID = "ITEM_INDEX",
                              UpdateDates = true,
                              UpdateIndex = true,

                              Action = Web.IntentActions.WriteRecord,
                              FindMethod = Web.ReadPattern.MatchAll,

                              Parameters =
                              {
                                   new Web.IntentParameter("1", "ID", Settings.AppID),
                                   new Web.IntentParameter("2", "TOKEN",
                                        Settings.PendingAppPurchaseUpload.Substring(0, 10)),
                                   new Web.IntentParameter("3", "TYPE", (int)MessageTypes.AppPurchase),
                                   new Web.IntentParameter("4", "DATA",
                                                      Settings.PendingAppPurchaseUpload.Substring(10)),
                                   new Web.IntentParameter("5", "DELIVERED", false)
                              },
                              WriteKeys = new List<string> { "1", "2", "3", "4", "5" },
                              FindKeys = null
                         };

                         // The pending value is cleared only after a successful write, so a failed
                         // upload is sent again on a later call. A value shorter than 10
                         // characters makes Substring throw inside the try, and the value is kept.
                         if (WriteIntent.Execute().StatusOK)
                         {
                              Settings.PendingAppPurchaseUpload = "";
                              Settings.Save();
                         }

                         Web.RunningIntents.Remove(Web.Intents.AppPurchase);
                    }
                    catch
                    {
                         // On an exception the pending value is left untouched.
                         Web.RunningIntents.Remove(Web.Intents.AppPurchase);
                    }
               });

               UploadTask.Start();

               #endregion
          }


          /// <summary>
          /// With a consultation, posts it first and then drains
          /// Settings.PendingConsultPurchaseUploads. With null, only drains that list. Any failed
          /// post stops the method before further posts. Failures share one retry counter,
          /// Settings.UploadRetries, across all consultations.
          /// </summary>
          internal static void UploadConsultationPurchase(Consult Consultation = null)
          {
               #region Check

               if (Web.RunningIntents.Contains(Web.Intents.ConsultationRequest))
                    return;

               // A consultation with no PostIntent returns before the intent is added, so
               // RunningIntents is left unchanged.
               if (Consultation != null && string.IsNullOrEmpty(Consultation.PostIntent))
                    return;

               Web.RunningIntents.Add(Web.Intents.ConsultationRequest);

               var UploadTask = new Task(() =>
               {
                    try
                    {
                         if (Consultation != null)
                         {
                              // Success marks the message SendingOK with the send time, saves it,
                              // and drops its path from the pending list if it was queued earlier.
                              if (Consult.CreatePostIntent(Consultation).Execute().StatusOK)
                              {
                                   Consultation.Status = Consult.MessageStatus.SendingOK;
                                   Consultation.DateSent = DateTime.Now;
                                   Consultation.Save();

                                   if (Settings.PendingConsultPurchaseUploads.Contains(Consultation.Path))
                                   {
                                        Settings.PendingConsultPurchaseUploads.Remove(Consultation.Path);
                                        Settings.Save();
                                   }

                                   Utility.Notify(Home, "Help Request (ID: " + Consultation.ConsultID + ") Posted Successfully!");
                              }

                              else
                              {
                                   // Example with MaxUploadRetries of 3 and a counter starting at
                                   // 0: failures at counts 0, 1 and 2 queue the path and raise the
                                   // counter to 3. The next failure marks the message
                                   // SendingFailed, resets the counter to 0 and prompts the user.
                                   if (Settings.UploadRetries < Settings.MaxUploadRetries)
                                   {
                                        // The contains check keeps each path in the list once,
                                        // however often its post fails.
                                        if (!Settings.PendingConsultPurchaseUploads.Contains(Consultation.Path))
                                             Settings.PendingConsultPurchaseUploads.Add(Consultation.Path);

                                        Settings.UploadRetries++;
                                        Settings.Save();
                                   }

                                   else
                                   {
                                        Consultation.Status = Consult.MessageStatus.SendingFailed;
                                        Consultation.Save();

                                        Settings.UploadRetries = 0;
                                        Settings.Save();

                                        App.ShowPrompt(Home, "Connection Error!",
                                                       "Your Help Request (ID:" + Consultation.ConsultID +
                                                       ") could not be sent. Please, check that you have a valid internet connection and try again." +
                                                       Utility.PARAGRAPH + "If this issue persists, please contact us. See Contact Us in options menu for contact information.",
                                                       false, "OK");
                                   }

                                   // After a failed direct post the method returns here, so queued
                                   // uploads are not tried in the same run.
                                   Web.RunningIntents.Remove(Web.Intents.ConsultationRequest);
                                   return;
                              }
                         }

                         // ToList iterates a snapshot, because successful posts remove paths from
                         // the live list; removing while enumerating that list itself would throw.
                         foreach (var FilePath in Settings.PendingConsultPurchaseUploads.ToList())
                         {
                              // Each message file is opened in a using block, so it is disposed
                              // after its own attempt.
                              using (var Message = Consult.OpenFile(FilePath))
                              {
                                   if (Consult.CreatePostIntent(Message).Execute().StatusOK)
                                   {
                                        Message.Status = Consult.MessageStatus.SendingOK;
                                        Message.DateSent = DateTime.Now;
                                        Message.Save();

                                        Settings.PendingConsultPurchaseUploads.Remove(Message.Path);
                                        Settings.Save();

                                        Utility.Notify(Home, "Help Request (ID: " + Message.ConsultID + ") Posted Successfully!");
                                   }

                                   else
                                   {
                                        // In the drain, a failure only increases the shared
                                        // counter and leaves the path queued. Reaching the limit
                                        // marks that message SendingFailed and resets the counter.
                                        if (Settings.UploadRetries < Settings.MaxUploadRetries)
                                        {
                                             Settings.UploadRetries++;
                                             Settings.Save();
                                        }

                                        else
                                        {
                                             Message.Status = Consult.MessageStatus.SendingFailed;
                                             Message.Save();

                                             Settings.UploadRetries = 0;
                                             Settings.Save();

                                             App.ShowPrompt(Home, "Connection Error!",
                                                            "Your Help Request (ID:" + Message.ConsultID +
                                                            ") could not be sent. Please, check that you have a valid internet connection and try again." +
                                                            Utility.PARAGRAPH + "If this issue persists, please contact us. See Contact Us in options menu for contact information.",
                                                            false, "OK");
                                        }

                                        // The first failure ends the drain, and the remaining
                                        // paths stay queued for a later call.
                                        Web.RunningIntents.Remove(Web.Intents.ConsultationRequest);
                                        return;
                                   }
                              }
                         }

                         // Reached only when every queued post succeeded or the list was empty.
                         Web.RunningIntents.Remove(Web.Intents.ConsultationRequest);
                    }

                    catch
                    {
                         Web.RunningIntents.Remove(Web.Intents.ConsultationRequest);
                    }
               });

               UploadTask.Start();

               #endregion
          }


          /// <summary>
          /// Sends event logs as one record and marks the sent entries for deletion only after the
          /// server accepts the write.
          /// </summary>
          internal static void UploadLogs()
          {
               #region Check

               if (Web.RunningIntents.Contains(Web.Intents.EventLogs))
                    return;

               Web.RunningIntents.Add(Web.Intents.EventLogs);

               // Keys and log text are gathered on the calling thread before the task starts, so
               // only the entries collected here are marked later, even if more logs are added
               // meanwhile.
               var ArchiveKeys = Events.GetUploadKeys(out var Logs);
               // The payload is the app state, then "|", then the logs, passed through
               // Web.Package.
               var Data = Web.Package(GetState() + "|" + Logs);

               var UploadTask = new Task(() =>
               {
                    try
                    {
                         // TOKEN is a fresh random 10-character key for each upload, and FindKeys
                         // is null, so each call writes a new record.
                         var WriteIntent = new Web.WriteIntent()
                         {
                              ID = "PDC_SERVER",
                              Authentication = "AUTHENTICATION_KEY",

                              DateID = "DATE",
                              IndexID = "ITEM_INDEX",
                              UpdateDates = true,
                              UpdateIndex = true,

                              Action = Web.IntentActions.WriteRecord,
                              FindMethod = Web.ReadPattern.MatchAll,

                              Parameters =
                              {
                                   new Web.IntentParameter("1", "ID", Settings.AppID),
                                   new Web.IntentParameter("2", "TOKEN", Utility.CreateRandomKey(10)),
                                   new Web.IntentParameter("3", "TYPE", (int)MessageTypes.EventLogging),
                                   new Web.IntentParameter("4", "DATA", Data),
                                   new Web.IntentParameter("5", "DELIVERED", false)
                              },
                              WriteKeys = new List<string> { "1", "2", "3", "4", "5" },
                              FindKeys = null
                         };

                         // On failure or exception nothing is marked, and the logs remain stored
                         // locally.
                         if (WriteIntent.Execute().StatusOK)
                              Events.MarkForDelete(ArchiveKeys);

                         Web.RunningIntents.Remove(Web.Intents.EventLogs);
                    }
                    catch
                    {
                         Web.RunningIntents.Remove(Web.Intents.EventLogs);
                    }
               });

               UploadTask.Start();

               #endregion
          }


          /// <summary>
          /// Builds a device report on the calling thread and writes it to the server as a
          /// DeviceReport record. DeviceReportRequested is cleared only when the write succeeds.
          /// </summary>
          private static void SendReport()
          {
               #region Check

               if (Web.RunningIntents.Contains(Web.Intents.DeviceReport))
                    return;

               Web.RunningIntents.Add(Web.Intents.DeviceReport);

               // The consultation files are gathered only for their count in the report.
               var ConsultFiles = Utility.FindFiles(ConsultationFolder, Consult.FileExtension);

               // DeviceKey returns the device ID and fills the manufacturer, model, OS version,
               // name and phone number strings through its out parameters.
               var DeviceID = DeviceKey(out string DeviceManufacturer, out string DeviceModel, out string DeviceOSVersion, out string DeviceName,
                         out string DevicePhoneNos);

               // Fields are positional and joined by "|", so adding or moving one shifts every
               // field after it. Settings are flattened with "‡" and "†" so they stay inside a
               // single field, followed by counts of logs, history, notifications, consultation
               // files, signs, topics and photos, plus DiseaseStatistics.
               var Data = Web.Package(GetState() + "|" + DeviceID + "|" + DeviceManufacturer + "|" + DeviceModel + "|" +
                                      DeviceOSVersion + "|" + DeviceName + "|" + DevicePhoneNos + "|" +
                                      Utility.DictionaryToString(Settings.Compile(), "‡", "†") + "|" +
                                      Events.Logs.Count + "|" + SearchHistory.Count + "|" + Notifications.Count + "|" + ConsultFiles.Count + "|" +
                                      DiseaseStatistics + "|" + AllSigns.Count + "|" +BiosecurityTopics.Count + "|" + PhotoLibrary.Count);

               var ExecuteTask = new Task(() =>
               {
                    try
                    {
                         // Unlike the other uploads, FindKeys names ID, TOKEN and TYPE as the keys
                         // used to find a record. TOKEN is random for each call.
                         var WriteIntent = new Web.WriteIntent()
                         {
                              ID = "PDC_SERVER",
                              Authentication = "AUTHENTICATION_KEY",

                              DateID = "DATE",
                              IndexID = "ITEM_INDEX",
                              UpdateDates = true,
                              UpdateIndex = true,

                              Action = Web.IntentActions.WriteRecord,
                              FindMethod = Web.ReadPattern.MatchAll,

                              Parameters =
                              {
                                   new Web.IntentParameter("1", "ID", Settings.AppID),
                                   new Web.IntentParameter("2", "TOKEN", Utility.CreateRandomKey(10)),
                                   new Web.IntentParameter("3", "TYPE", (int)MessageTypes.DeviceReport),
                                   new Web.IntentParameter("4", "DATA", Data),
                                   new Web.IntentParameter("5", "DELIVERED", false)
                              },
                              WriteKeys = new List<string> { "1", "2", "3", "4", "5" },
                              FindKeys = new List<string> { "1", "2", "3" }
                         };

                         // A failed report leaves DeviceReportRequested set, so the report can be
                         // sent again.
                         if (WriteIntent.Execute().StatusOK)
                         {
                              Settings.DeviceReportRequested = false;
                              Settings.Save();
                         }

                         Web.RunningIntents.Remove(Web.Intents.DeviceReport);
                    }

                    catch
                    {
                         Web.RunningIntents.Remove(Web.Intents.DeviceReport);
                    }
               });

               ExecuteTask.Start();

               #endregion
          }


          /// <summary>
          /// Makes one pass over a single connection, in a fixed order: a processed device report,
          /// one new broadcast, an app notification and a consultation reply. Reports and
          /// broadcasts go through ExecuteMessage, and an Abort or Shutdown result ends the pass
          /// early.
          /// </summary>
          private static void DownloadPendingMessages()
          {
               #region Check

               if (Web.RunningIntents.Contains(Web.Intents.DownloadingMessages))
                    return;

               Web.RunningIntents.Add(Web.Intents.DownloadingMessages);

               // The task body is an async lambda because ExecuteMessage is awaited between reads.
               var ExecuteTask = new Task(async () =>
               {
                    Web.ReadIntent ReadIntent = null;
                    Web.IntentResult Result = null;
                    ExecutionResults Execution = ExecutionResults.None;

                    try
                    {
                         Web.OpenConnection();

                         #region Reports

                         // Matches this app's ID, TYPE DeviceReportProcessed and DELIVERED false
                         // (keys 1 to 3), and reads DATA from the matching cell. Key 4, listed
                         // only in PostKeys, carries DELIVERED true for the post step.
                         ReadIntent = new Web.ReadIntent()
                         {
                              ID = "PDC_SERVER",
                              Authentication = "AUTHENTICATION_KEY",
                              Action = Web.IntentActions.ReadCell,
                              ReadMethod = Web.ReadPattern.MatchAll,

                              Parameters =
                              {
                                   new Web.IntentParameter("1", "ID", Settings.AppID),
                                   new Web.IntentParameter("2", "TYPE", (int)MessageTypes.DeviceReportProcessed),
                                   new Web.IntentParameter("3", "DELIVERED", false),
                                   new Web.IntentParameter("4", "DELIVERED", true)
                              },

                              ReadID = "DATA",
                              ReadKeys = new List<string> { "1", "2", "3" },
                              PostKeys = new List<string> { "4" }
                         };

                         Result = Web.ExecuteIntent(ReadIntent);

                         // The result is a string here, and an empty one means nothing is pending.
                         if (Result.StatusOK && !string.IsNullOrEmpty((string)Result.Result))
                         {
                              Execution = await ExecuteMessage(Home, Result);

                              // Abort and Shutdown close the connection and clear the intent
                              // before returning, so later sections are skipped. Any other result
                              // lets the pass continue.
                              if (Execution == ExecutionResults.Abort || Execution == ExecutionResults.Shutdown)
                              {
                                   Web.RunningIntents.Remove(Web.Intents.DownloadingMessages);
                                   Web.CloseConnection();

                                   // FinishAffinity closes Home together with the activities below
                                   // it in its task.
                                   if (Execution == ExecutionResults.Shutdown)
                                        Home.FinishAffinity();

                                   return;
                              }
                         }

                         #endregion

                         #region Broadcasts

                         // Broadcasts are not filtered by app ID. This reads the distinct TOKEN
                         // values of Broadcast records, excluding tokens already in
                         // Settings.BroadcastTokens, so each broadcast is handled once per
                         // install.
                         ReadIntent = new Web.ReadIntent()
                         {
                              ID = "PDC_SERVER",
                              Authentication = "AUTHENTICATION_KEY",
                              Action = Web.IntentActions.ReadColumn,
                              ReadMethod = Web.ReadPattern.MatchAll,

                              Parameters =
                              {
                                   new Web.IntentParameter("1", "TYPE", (int)MessageTypes.Broadcast)
                              },

                              ReadID = "TOKEN",
                              ReadKeys = new List<string> { "1" },
                              ReadUniqueValuesOnly = true,
                              ReadExclusions = Settings.BroadcastTokens
                         };

                         Result = Web.ExecuteIntent(ReadIntent);

                         if (Result.StatusOK && Result.Result != null)
                         {
                              var PendingTokens = new List<string>();

                              PendingTokens.AddRange((List<string>)Result.Result);

                              // Only the first pending token is handled in each pass; the others
                              // wait for later calls. The same intent is switched to a cell read
                              // of DATA matched on TYPE and TOKEN, and the post, exclusion and
                              // uniqueness settings are cleared.
                              if (PendingTokens.Count > 0)
                              {
                                   ReadIntent.Action = Web.IntentActions.ReadCell;
                                   ReadIntent.ReadID = "DATA";
                                   ReadIntent.Parameters.Add(new Web.IntentParameter("2", "TOKEN", PendingTokens[0]));
                                   ReadIntent.ReadKeys = new List<string>() { "1", "2" };
                                   ReadIntent.PostKeys = null;
                                   ReadIntent.ReadExclusions = null;
                                   ReadIntent.ReadUniqueValuesOnly = false;

                                   Result = Web.ExecuteIntent(ReadIntent);

                                   if (Result.StatusOK && Result.Result != null)
                                   {
                                        // The token is recorded and saved before the message runs,
                                        // so it is not fetched again even if executing it aborts,
                                        // shuts down or throws.
                                        Settings.BroadcastTokens.Add(PendingTokens[0]);
                                        Settings.Save();

                                        Execution = await ExecuteMessage(Home, Result);

                                        if (Execution == ExecutionResults.Abort || Execution == ExecutionResults.Shutdown)
                                        {
                                             Web.RunningIntents.Remove(Web.Intents.DownloadingMessages);
                                             Web.CloseConnection();

                                             if (Execution == ExecutionResults.Shutdown)
                                                  Home.FinishAffinity();

                                             return;
                                        }
                                   }
                              }
                         }

                         #endregion

                         #region App Notifications

                         // Same read pattern as the reports, for TYPE AppNotification addressed to
                         // this app.
                         ReadIntent = new Web.ReadIntent()
                         {
                              ID = "PDC_SERVER",
                              Authentication = "AUTHENTICATION_KEY",
                              Action = Web.IntentActions.ReadCell,
                              ReadMethod = Web.ReadPattern.MatchAll,

                              Parameters =
                              {
                                   new Web.IntentParameter("1", "ID", Settings.AppID),
                                   new Web.IntentParameter("2", "TYPE", (int)MessageTypes.AppNotification),
                                   new Web.IntentParameter("3", "DELIVERED", false),
                                   new Web.IntentParameter("4", "DELIVERED", true)
                              },

                              ReadID = "DATA",
                              ReadKeys = new List<string> { "1", "2", "3" },
                              PostKeys = new List<string> { "4" }
                         };

                         Result = Web.ExecuteIntent(ReadIntent);

                         if (Result.StatusOK && !string.IsNullOrEmpty((string)Result.Result))
                         {
                              // The text goes through UnDistortText before the notification is
                              // built from it. It gets the current received time and is marked
                              // unseen, then it is stored through UpdateNotifications and shown.
                              var NewNotification =
                                   new ApplicationNotification(Utility.UnDistortText((string)Result.Result));

                              NewNotification.SetRecievedDate(DateTime.Now);
                              NewNotification.SetSeen(false);

                              UpdateNotifications(NewNotification);

                              ShowNotification(Home, NewNotification);
                         }

                         #endregion

                         #region Consultation Replies

                         // Same read pattern again, for replies of TYPE ServiceResponse.
                         ReadIntent = new Web.ReadIntent()
                         {
                              ID = "PDC_SERVER",
                              Authentication = "AUTHENTICATION_KEY",
                              Action = Web.IntentActions.ReadCell,
                              ReadMethod = Web.ReadPattern.MatchAll,

                              Parameters =
                              {
                                   new Web.IntentParameter("1", "ID", Settings.AppID),
                                   new Web.IntentParameter("2", "TYPE", (int)MessageTypes.ServiceResponse),
                                   new Web.IntentParameter("3", "DELIVERED", false),
                                   new Web.IntentParameter("4", "DELIVERED", true)
                              },

                              ReadID = "DATA",
                              ReadKeys = new List<string> { "1", "2", "3" },
                              PostKeys = new List<string> { "4" }
                         };

                         Result = Web.ExecuteIntent(ReadIntent);

                         if (Result.StatusOK && !string.IsNullOrEmpty((string)Result.Result))
                         {
                              // Fields split on "±" are used as follows: [0] is the consultation
                              // ID, [1] is text appended after the reply, [2] is the reply HTML,
                              // and [3] is a date string parsed for the notification.
                              var ReplyData = Utility.ListFromString(Utility.UnDistortText((string)Result.Result), "±");
                              var File = "";

                              // Files are matched by checking whether their path contains the ID,
                              // and the first match is used.
                              foreach (var Item in Utility.FindFiles(ConsultationFolder, Consult.FileExtension))
                              {
                                   if (Item.Contains(ReplyData[0]))
                                   {
                                        File = Item;
                                        break;
                                   }
                              }

                              // A matched file is marked Replied, given the reply HTML and the
                              // received time, saved and shown. Without a file, the reply is
                              // turned into a notification instead.
                              if (!string.IsNullOrEmpty(File))
                              {
                                   using (var Message = Consult.OpenFile(File))
                                   {
                                        Message.Status = Consult.MessageStatus.Replied;
                                        Message.ReplyRecieved = true;
                                        Message.ReplyHTMLMessage = ReplyData[2];
                                        Message.DateRecieved = DateTime.Now;
                                        Message.Save();
                                        
                                        ShowConsultationReply(Home, Message);
                                   }
                              }

                              else
                              {
                                   // The notification uses the ID, a title holding the ID, the
                                   // reply HTML followed by "<p><p>" and field 1, the parsed date
                                   // from field 3, the current time, and unseen.
                                   var NewNotification = new ApplicationNotification(
                                        ReplyData[0],
                                        "Consultation Response (ID: " + ReplyData[0] + ")",
                                        ReplyData[2] + "<p><p>" + ReplyData[1],
                                        DateTime.Parse(ReplyData[3]),
                                        DateTime.Now,
                                        false);

                                   UpdateNotifications(NewNotification);
                                   ShowNotification(Home, NewNotification);
                              }
                         }

                         #endregion

                         // The normal end closes the connection before clearing the intent, in the
                         // same order as the catch below.
                         Web.CloseConnection();
                         Web.RunningIntents.Remove(Web.Intents.DownloadingMessages);
                    }

                    catch
                    {
                         // Unlike the trial check's catch, this one also closes the connection.
                         Web.CloseConnection();
                         Web.RunningIntents.Remove(Web.Intents.DownloadingMessages);
                    }
               });

               // Started and not awaited, so the caller returns before any download runs.
               ExecuteTask.Start();

               #endregion
          }

          #endregion
     }
}
