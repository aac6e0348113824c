/*
 * Converts day and session usage logs to and from delimited text. A DailyLog holds a Day and a
 * list of SessionLog objects. Its ToString writes the day followed by each session's text, joined
 * by "+". Its FromString splits that text again and passes each session piece to new
 * SessionLog(...). SessionLog.FromString splits its own text on "!" into a start time, an end time
 * and events. Both parsers rebuild their contents from scratch and fall back to defaults when
 * parsing throws. EventTypes gives a fixed number to each named event.
 */
using System;
using System.Collections.Generic;

namespace BelroDex
{
    internal static partial class App
    {
        internal partial class ApplicationLogging
        {
            public partial class SessionLog
            {
                /// <summary>
                /// Splits the text on "!". Item 0 becomes StartTime, item 1 becomes EndTime, and
                /// every later item becomes a SessionEvent, so "s!e!x!y" yields two events. Any
                /// exception, whether from a bad time or a bad event, goes to the catch. The catch
                /// throws away partial work and leaves no events, with both times set to now.
                /// </summary>
                public void FromString(string Data)
                {
                    try
                    {
                        // Events is replaced rather than added to, so a repeated call drops the
                        // events from the previous parse.
                        Events = new List<SessionEvent>();
                        var EventData = Utility.ListFromString(Data, "!");
                        for (int A = 0; A < EventData.Count; A++)
                        {
                            if (A == 0)
                                StartTime = DateTime.Parse(EventData[A]);
                            else if (A == 1)
                                EndTime = DateTime.Parse(EventData[A]);
                            else
                                Events.Add(new SessionEvent(EventData[A]));
                        }
                    }
                    catch
                    {
                        Events = new List<SessionEvent>();
                        StartTime = DateTime.Now;
                        EndTime = DateTime.Now;
                    }
                }
            }
            /// <summary>
            /// Groups the sessions of one day under a Day value and round-trips them through a
            /// single "+"-separated string.
            /// </summary>
            public class DailyLog
            {
                public List<SessionLog> Sessions = new List<SessionLog>();
                public DateTime Day { get; private set; }

                /// <summary>
                /// Compares keys, not DateTime values, so only the day, month and year count; the
                /// time of day stored in Day is ignored.
                /// </summary>
                public bool IsToday { get { return (Key == GetTodayKey()); } }
                public string Key { get { return GetKey(Day); } }
                /// <summary>
                /// Measures from the first session's StartTime to the last session's EndTime, gaps
                /// included, so it depends on Sessions being in time order. A first session
                /// starting at 09:00 and a last one ending at 17:30 give 8:30 however long the gaps
                /// were. With no sessions the result is a zero span.
                /// </summary>
                public TimeSpan TotalDuration { get { if (Sessions.Count == 0) return new TimeSpan(); else return Sessions[Sessions.Count - 1].EndTime - Sessions[0].StartTime; } }

                public DailyLog(DateTime Day)
                {
                    this.Day = Day;
                }
                public DailyLog(string Data)
                {
                    FromString(Data);
                }
                /// <summary>
                /// Day comes first and each session follows, joined by "+", which is the layout
                /// FromString reads back. A session's text must not contain "+", or it would be
                /// read back as extra sessions.
                /// </summary>
                public string ToString()
                {
                    var Data = new List<string>();
                    Data.Add(Day.ToString());
                    foreach (var Session in Sessions)
                        Data.Add(Session.ToString());
                    return Utility.ListToString(Data, "+");
                }
                public void FromString(string Data)
                {
                    try
                    {
                        // Sessions is replaced, so the parse never merges with the sessions
                        // already held.
                        Sessions = new List<SessionLog>();
                        var SessionData = Utility.ListFromString(Data, "+");
                        for (int S = 0; S < SessionData.Count; S++)
                        {
                            if (S == 0)
                                Day = DateTime.Parse(SessionData[S]);
                            else
                                Sessions.Add(new SessionLog(SessionData[S]));
                        }
                    }
                    catch
                    {
                        Sessions = new List<SessionLog>();
                        // On failure Day becomes the default DateTime, so Key and IsToday then
                        // describe that value rather than a real day.
                        Day = new DateTime();
                    }
                }
                public static string GetTodayKey()
                {
                    return GetKey(DateTime.Now);
                }
                public static string GetKey(DateTime Day)
                {
                    // Builds day_month_year with no zero padding; day 7 of month 11 gives "7_11_"
                    // followed by the year. Because of the missing padding, keys work for equality
                    // checks but not for ordering.
                    return Day.Day + "_" + Day.Month + "_" + Day.Year;
                }
            }

            /// <summary>
            /// Each member has an explicit number, so reordering the members does not change any
            /// value. A new member needs a number that no other member uses.
            /// </summary>
            public enum EventTypes : int
            {
                Unknown = 0,

                LogsFlushed = 1,

                RemoveAdsSelected = 2,
                FreeTrialSelected = 3,
                BuyAppSelected = 4,
                PoultryTipsSelected = 5,
                SettingsOpened = 6,
                TermsOfUseOpened = 7,
                ContactUsOpened = 8,
                NotificationsOpened = 9,
                NotificationViewed = 10,
                ReportProblemOpened = 11,
                RedeemCodesOpened = 12,
                RegistrationOpened = 13,
                BuyAdvertOpened = 14,
                GoogleAdClicked = 15,
                DatabaseStatisticsViewed = 16,

                ImageSwiped = 17,
                ImageCaptionChanged = 18,
                ImageSizeChanged = 19,
                ImageViewedFullscreen = 20,

                DiseaseSwiped = 21,
                DiseaseTabSelected = 22,
                DiseaseListSelected = 23,
                DiseaseNameSearched = 24,
                DiseaseOptionsOpened = 25,
                DiseaseListSorted = 26,
                DiseaseDialogOpened = 27,
                DiseaseSymptomSelected = 28,
                DiseaseSeeAlsoSelected = 3290,
                DiseaseOptionClicked = 29, DiseaseList = 30, SymptomSearchOptionClicked = 37, BiosecurityList = 45,

                SymptomActivityOpened = 31,
                SymptomSwiped = 32,
                SymptomTopicSelected = 33,
                SymptomDialogOpened = 34,
                SymptomAttributeSelected = 35,
                SymptomSeeAlsoSelected = 36,

                BiosecurityActivityOpened = 41,
                BiosecuritySwiped = 42,
                BiosecurityTopicSelected = 43,
                BiosecurityDialogOpened = 44,

                DiagnosisActivityOpened = 51,
                DiagnosisSymptomChecked = 52,
                DiagnosisDiseaseSelected = 53,
                DiagnosisResultSelected = 54,
                DiagnosisResultDialogOpened = 55,
                DiagnosisResultSwiped = 56,
                DiagnosisResultSymptomSelected = 57,
                DiagnosisSelectionDialogOpened = 58,

                ConsultActivityOpened = 61,
                ConsultStepSwiped = 62,
                ConsultHistoryDialogOpened = 63,
                ConsultHistoryItemOpened = 64,
                ConsultPurchaseAttempted = 65,

                SearchActivityOpened = 71,
                SearchKeywordSelected = 72,
                SearchPerformed = 73,
                SearchHistoryOpened = 74,
                SearchSettingsOpened = 75
            }
        }
    }
}
