/*
 * Builds read and write requests ("intents") for a remote table service, runs them against an
 * AgPDWebService, and turns them to and from delimited strings. Each intent maps its keyed
 * parameters to web names and typed values, updates the client's connection dates from the
 * server's date, calls the service method chosen by its Action, and wraps the outcome in an
 * IntentResult. The static Web members keep one shared service instance behind a lock, so intents
 * run through Web execute one at a time and open that instance on first use. Intents can also run
 * on a background task, with a callback or an awaitable result. Parameters, parameter lists and
 * whole intents are serialized with three different separator characters so the levels can nest.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Java.Net;
using BelroDex.ProxyServer;

namespace BelroDex
{
    /// <summary>
    /// Provides functionalities related to web connectivity and by extension, web messaging.
    /// </summary>
    internal static class Web
    {
        /// <summary>
        /// Shared service instance, where null means no connection is held. It is only replaced or
        /// disposed while WebServerLock is held.
        /// </summary>
        private static AgPDWebService WebServer = null;
        private static readonly object WebServerLock = new object();
        public static List<Intents> RunningIntents = new List<Intents>();

        /// <summary>
        /// Reports only whether a service instance is held, not whether the remote end can be
        /// reached.
        /// </summary>
        public static bool IsConnectionOpen()
        {
            if (WebServer != null) return true; else return false;
        }
        public static void OpenConnection()
        {
            // Callers in this class reach this only after IsConnectionOpen returned false under
            // the same lock, so no held instance is replaced there. C# locks are reentrant, so
            // taking WebServerLock again from inside ExecuteIntent or GetServerTime does not
            // block.
            lock (WebServerLock) WebServer = new AgPDWebService();
        }
        public static void CloseConnection()
        {
            lock (WebServerLock)
            {
                // Disposal and clearing happen under the lock, so this waits for any intent that
                // ExecuteIntent is running on the shared instance.
                if (WebServer != null) WebServer.Dispose();
                WebServer = null;
            }
        }

        public static IntentResult ExecuteIntent(IWebIntent Intent)
        {
            // The lock is held for the whole call, so intents run through Web are serialized on
            // the one instance and it can't be closed mid-call. Because the shared instance is
            // passed in, the intent's own Execute does not dispose it.
            lock (WebServerLock)
            {
                // Lazily opens the connection on first use or after CloseConnection.
                if (!IsConnectionOpen()) OpenConnection();

                return Intent.Execute(WebServer);
            }
        }
        public static void ExecuteIntent(IWebIntent Intent, IntentExecutionCallback OnExecutionCompleted = null)
        {
            // Returns right away. The work runs on a started task, and the callback is invoked on
            // that task's thread rather than the caller's. With no callback, the result is
            // discarded.
            Task intentTask = new Task( () => {
                // With one argument this resolves to the synchronous overload, because C# prefers
                // the candidate that needs no default arguments, so it does not recurse.
                IntentResult Result = ExecuteIntent(Intent);
                if(OnExecutionCompleted != null) OnExecutionCompleted(Result);
            });
            intentTask.Start();
        }
        public async static Task<IntentResult> ExecuteIntentAsync(IWebIntent Intent)
        {
            // The synchronous version, including any wait on WebServerLock, runs on the task, so
            // awaiting it doesn't block the caller's thread.
            Task<IntentResult> intentTask = new Task<IntentResult>(() => {
                return ExecuteIntent(Intent);
            });
            intentTask.Start();
            return await intentTask;
        }

        /// <summary>
        /// Uses the same lock and lazy opening as ExecuteIntent, so it waits behind any running
        /// intent.
        /// </summary>
        public static string GetServerTime()
        {
			lock (WebServerLock)
			{
				if (!IsConnectionOpen()) OpenConnection();

				return WebServer.ServerDate();
			}
		}
		public static string Package(string Data)
        {
            // DistortText is applied first and ZipText second. Unpackage runs the matching Un-
            // steps in the opposite order, so the two methods must change together.
            return Utility.ZipText(Utility.DistortText(Data)); 
        }
        public static string Unpackage(string PackedData)
        {
            return Utility.UnDistortText(Utility.UnZipText(PackedData));
        }
        internal static string ParametersToString(List<IntentParameter> Parameters)
        {
            List<string> Strings = new List<string>();
            // Each parameter becomes its own '‡'-separated string, and the list of those strings
            // is joined with '±'. ParametersFromString splits in the same two stages.
            foreach (IntentParameter Param in Parameters) Strings.Add(Param.ToString());

            return Utility.ListToString(Strings, "±");
        }
        internal static List<IntentParameter> ParametersFromString(string Source)
        {
            List<IntentParameter> Parameters = new List<IntentParameter>();
            List<string> Strings = Utility.ListFromString(Source, "±");

            // A single string argument picks the parsing IntentParameter(string Data) constructor:
            // the other one-string candidates would need default arguments, and C# prefers the
            // overload that needs none.
            foreach(string String in Strings) Parameters.Add(new IntentParameter(String));

            return Parameters;
        }
        /// <summary>
        /// One named, typed value an intent can send. Key is the local handle that ReadKeys,
        /// PostKeys, FindKeys and WriteKeys refer to, Name is what is sent to the server, and Value
        /// is always held as text.
        /// </summary>
        public class IntentParameter
        {
            /// <summary>
            /// Prefixes that ToWebValue puts in front of the value so the server sees its type.
            /// </summary>
            private const string TYPE_INTEGER = "INT";
            private const string TYPE_STRING = "STR";
            private const string TYPE_BIT = "BIT";
            /// <summary>
            /// Set by each typed constructor. The parameterless constructor leaves it None (0).
            /// </summary>
            public IntentParameters Type { get; set; }
            public string Key { get; set; } = "";
            public string Name { get; set; } = "";
            public string Value { get; set; } = "";
            public IntentParameter() { }
            public IntentParameter(string Key = "", string Name = "", string Value = "")
            {
                Type = IntentParameters.String;
                this.Key = Key;
                this.Name = Name;
                this.Value = Value;
            }
            /// <summary>
            /// Stores the number as text, so 42 becomes "42". The type of the Value argument is
            /// what selects among these overloads.
            /// </summary>
            public IntentParameter(string Key = "", string Name = "", int Value = 0)
            {
                Type = IntentParameters.Integer;
                this.Key = Key;
                this.Name = Name;
                this.Value = Value.ToString();
            }
            public IntentParameter(string Key = "", string Name = "", bool Value = false)
            {
                Type = IntentParameters.Bit;
                this.Key = Key;
                this.Name = Name;
                // Stores whatever Utility.ToBit returns for the flag, as text.
                this.Value = Utility.ToBit(Value).ToString();
            }
            /// <summary>
            /// The only constructor that takes Type explicitly. Value is stored as given, with no
            /// conversion.
            /// </summary>
            public IntentParameter(IntentParameters Type = IntentParameters.None, string Key = "", string Name = "", string Value = "")
            {
                this.Key = Key;
                this.Type = Type;
                this.Name = Name;
                this.Value = Value;
            }
            public IntentParameter(string Data)
            {
                // Malformed data leaves a None parameter with empty fields; see FromString.
                FromString(Data);
            }
            public string ToWebName()
            {
                // The server sees Name, never Key, so two parameters can share a Name as long as
                // their Keys differ.
                return Name;
            }
            public string ToWebValue()
            {
                // Type prefix followed by the raw value. An Integer with Value "7" gives "INT7", a
                // String with "abc" gives "STRabc", and a None type adds no prefix.
                return TypeString(Type) + Value;
            }
            public static string TypeString(IntentParameters Type)
            {
                switch (Type)
                {
                    case IntentParameters.String:
                        return TYPE_STRING;
                    case IntentParameters.Integer:
                        return TYPE_INTEGER;
                    case IntentParameters.Bit:
                        return TYPE_BIT;
                    default:
                        return "";
                }
            }

            /// <summary>
            /// Fields go in a fixed order: Type (as its number, so Integer is "2"), Key, Name,
            /// Value, joined with '‡'. FromString reads them back by position 0 to 3, so the order
            /// must match. Field text must not contain '‡' or the list separator '±', or splitting
            /// will misalign.
            /// </summary>
            public string ToString()
            {
                List<string> Strings = new List<string>();
                Strings.Add(((int)Type).ToString());
                Strings.Add(Key);
                Strings.Add(Name);
                Strings.Add(Value);
                return Utility.ListToString(Strings, "‡");
            }
            /// <summary>
            /// Any failure, such as fewer than four parts or a non-numeric type, is caught and
            /// resets the parameter to None with empty strings. A number outside IntentParameters
            /// still parses, since enum casts aren't range-checked.
            /// </summary>
            internal void FromString(string Source)
            {
                try
                {
                    List<string> Strings = Utility.ListFromString(Source, "‡");

                    Type = (IntentParameters)int.Parse(Strings[0]);
                    Key = Strings[1];
                    Name = Strings[2];
                    Value = Strings[3];
                }
                catch
                {
                    Type = IntentParameters.None;
                    Key = "";
                    Name = "";
                    Value = "";
                }
            }
        }
        /// <summary>
        /// Outcome of one intent. StatusOK is true only when the service call returned non-null or
        /// true. Time is the server date string read before the call, or null when an exception
        /// occurred.
        /// </summary>
        public class IntentResult
        {
            public IWebIntent Intent { get; private set; }
            public string Time { get; private set; } = "";
            public bool StatusOK { get; private set; }
            /// <summary>
            /// A string for ReadCell, a List&lt;string&gt; for ReadRecord and ReadColumn (empty
            /// when the call returned null), and null for write actions and failures.
            /// </summary>
            public Object Result { get; private set; }
            public IntentResult(IWebIntent Intent, bool StatusOK, Object Result = null, string Time = "")
            {
                this.Intent = Intent;
                this.StatusOK = StatusOK;
                this.Result = Result;
                this.Time = Time;
            }
        }
        /// <summary>
        /// Read request against the table named by ID. ReadKeys and PostKeys pick, by Key, which
        /// Parameters go into the two name/value array pairs sent to the service.
        /// </summary>
        public class ReadIntent : IWebIntent
        {
            public Intents Type { get; set; }
            public IntentKinds Kind { get; } = IntentKinds.Read;
            public IntentActions Action { get; set; }
            public List<IntentParameter> Parameters { get; set; } = new List<IntentParameter>();
            public List<string> ReadKeys { get; set; }
            public List<string> PostKeys { get; set; }
            public string ID { get; set; } = "";
            public string Authentication { get; set; } = "";

            public ReadPattern ReadMethod { get; set; } //Used by ActionColumn
            public string ReadID { get; set; } = ""; //Used by ActionCell and ActionColumn
            public int ReadSize { get; set; } //Used by ActionRecord
            public bool ReadUniqueValuesOnly { get; set; } //Used by ActionColumn
            public List<string> ReadExclusions { get; set; } //Used by ActionColumn

            /// <summary>
            /// Leaves ReadKeys null, so Execute fails until ReadKeys is set.
            /// </summary>
            public ReadIntent() {}
            public ReadIntent(string ID, string Authentication, Intents Type, IntentActions Action, List<IntentParameter> Parameters, List<string> ReadKeys, ReadPattern ReadMethod = ReadPattern.MatchAll, 
                string ReadID = "", int ReadSize = 0, bool ReadUniqueValuesOnly = false, List<string> ReadExclusions = null, List<string> PostKeys = null)
            {
                this.ID = ID;
                this.Authentication = Authentication;
                this.Type = Type;
                this.Action = Action;
                this.Parameters = Parameters;
                this.ReadKeys = ReadKeys;
                this.ReadMethod = ReadMethod;
                this.ReadID = ReadID;
                this.ReadSize = ReadSize;
                this.ReadUniqueValuesOnly = ReadUniqueValuesOnly;
                this.ReadExclusions = ReadExclusions;
                this.PostKeys = PostKeys;
            }
            public ReadIntent(string Data)
            {
                FromString(Data);
            }

            /// <summary>
            /// Builds web arrays from the parameters, creates its own service if none was passed,
            /// records the server date, then calls the service method chosen by Action. Every
            /// failure, including missing or duplicate keys and service exceptions, comes back as
            /// an IntentResult with StatusOK false rather than as an exception.
            /// </summary>
            public IntentResult Execute(AgPDWebService WebServer = null)
            {
                bool DisposeWebServer = false;
                IntentResult Result = null;
                try
                {
                    //Translate Parameters into Web-ready names and values
                    List<string> WebReadKeys = new List<string>();
                    List<string> WebReadValues = new List<string>();
                    List<string> WebPostKeys = new List<string>();
                    List<string> WebPostValues = new List<string>();
                    Dictionary<string, IntentParameter> ParametersDictionary = new Dictionary<string, IntentParameter>();
                    // Parameter Keys must be unique: a duplicate makes Add throw, and the whole
                    // intent fails via the catch. A null Parameters list fails the same way.
                    foreach (IntentParameter Parameter in Parameters) ParametersDictionary.Add(Parameter.Key, Parameter);
                    // ReadKeys must be non-null, and each entry must match a parameter Key, or the
                    // lookup throws and the intent fails. The order of ReadKeys sets the order of
                    // the arrays. For example, Key "u", Name "UserID", Integer 7 adds "UserID" and
                    // "INT7" at the same index.
                    foreach (string Key in ReadKeys)
                    {
                        WebReadKeys.Add(ParametersDictionary[Key].ToWebName());
                        WebReadValues.Add(ParametersDictionary[Key].ToWebValue());
                    }
                    // PostKeys are optional; when null, the post arrays are sent empty.
                    if (PostKeys != null)
                    {
                        foreach (string Key in PostKeys)
                        {
                            WebPostKeys.Add(ParametersDictionary[Key].ToWebName());
                            WebPostValues.Add(ParametersDictionary[Key].ToWebValue());
                        }
                    }

                    //If no web server provided, create a new one.
                    if (WebServer == null)
                    {
                        WebServer = new BelroDex.ProxyServer.AgPDWebService();
                        // Marks the instance as owned here so it is disposed after the call. An
                        // instance passed in stays the caller's to dispose.
                        DisposeWebServer = true;
                    }

                    //Synchronizing client datetime with server's async datetime update
                    string ServerDateTime = WebServer.ServerDate();
                    // Passes the server's date string along with the local clock's string. The
                    // same server string becomes the result's Time.
                    App.Settings.UpdateConnectionDates(ServerDateTime, DateTime.Now.ToString());

                    //Execute web method appropriate to the Action
                    switch (Action)
                    {
                        case IntentActions.ReadCell:
                            // Success is judged only by a non-null reply, so an empty string still
                            // counts as OK. ReadCell uses ReadID, while ReadRecord uses ReadSize.
                            string ReadCell = WebServer.ReadTableValue(Authentication, ID, ReadID, WebReadKeys.ToArray(), WebReadValues.ToArray(), WebPostKeys.ToArray(), WebPostValues.ToArray(), false, "");
                            Result = new IntentResult(this, (ReadCell == null ? false : true), ReadCell, ServerDateTime);
                            break;
                        case IntentActions.ReadRecord:
                            string[] ReadRecord = WebServer.ReadTableRow(Authentication, ID, ReadSize, WebReadKeys.ToArray(), WebReadValues.ToArray(), WebPostKeys.ToArray(), WebPostValues.ToArray(), false, "");
                            List<string> ReadRecordList = new List<string>();
                            // Copying into a list keeps Result a List<string> even when the reply
                            // is null, so callers see the same type on success and failure.
                            if (ReadRecord != null) ReadRecordList.AddRange(ReadRecord);
                            Result = new IntentResult(this, (ReadRecord == null ? false : true), ReadRecordList, ServerDateTime);
                            break;
                        case IntentActions.ReadColumn:
                            // ReadColumn sends the read arrays, the match mode, the unique flag
                            // and the exclusions; the post arrays play no part here.
                            string[] ExceptionsArray = null;
                            if (ReadExclusions != null) ExceptionsArray = ReadExclusions.ToArray();

                            // MatchAny becomes true, while MatchAll and None both become false.
                            string[] ReadGrid = WebServer.ReadTableColumn(Authentication, ID, ReadID, WebReadKeys.ToArray(), WebReadValues.ToArray(), ReadMethod == ReadPattern.MatchAny ? true : false, ReadUniqueValuesOnly, ExceptionsArray);
                            List<string> ReadGridList = new List<string>();
                            if (ReadGrid != null) ReadGridList.AddRange(ReadGrid);
                            Result = new IntentResult(this, (ReadGrid == null ? false : true), ReadGridList, ServerDateTime);
                            break;
                        default:
                            // Write actions and None land here and fail, but they still carry the
                            // server time because the date call already succeeded.
                            Result = new IntentResult(this, false, null, ServerDateTime);
                            break;
                    }
                }
                catch
                {
                    // Time is null here, which tells an exception apart from a failed service call
                    // that still reports ServerDateTime.
                    Result = new IntentResult(this, false, null, null);
                }

                //If this method created a new web server, dispose of it
                if (DisposeWebServer)
                {
                    // Runs after the catch, so an owned instance is released even when the call
                    // threw after the instance was created.
                    WebServer.Dispose();
                    WebServer = null;
                }

                return Result;
            }
            /// <summary>
            /// The callback comes first, which keeps this overload distinct from
            /// Execute(AgPDWebService). The callback runs on the task's thread.
            /// </summary>
            public void Execute(IntentExecutionCallback OnExecutionCompleted, AgPDWebService WebServer = null)
            {
                Task intentTask = new Task( () => {
                    IntentResult Result = Execute(WebServer);
                    if(OnExecutionCompleted != null) OnExecutionCompleted(Result);
                });
                intentTask.Start();
            }
            /// <summary>
            /// Runs the synchronous Execute on a started task and awaits it, so the caller's thread
            /// isn't blocked on the network call.
            /// </summary>
            public async Task<IntentResult> ExecuteAsync(AgPDWebService WebServer = null)
            {
                Task<IntentResult> intentTask = new Task<IntentResult>(() => {
                    return Execute(WebServer);
                });
                intentTask.Start();
                return await intentTask;
            }

            /// <summary>
            /// Writes twelve '†'-separated fields in the order FromString reads them: ID,
            /// Authentication, Type, Action, ReadMethod (enums as numbers), ReadID, ReadSize,
            /// ReadUniqueValuesOnly, Parameters, ReadExclusions, ReadKeys, PostKeys. Adding or
            /// moving a field means changing both methods at the same position.
            /// </summary>
            public string ToString()
            {
                List<string> Strings = new List<string>();

                Strings.Add(ID);
                Strings.Add(Authentication);

                Strings.Add(((int)Type).ToString());
                Strings.Add(((int)Action).ToString());
                Strings.Add(((int)ReadMethod).ToString());

                Strings.Add(ReadID);

                Strings.Add(ReadSize.ToString());
                // bool.ToString writes "True" or "False", which bool.Parse in FromString accepts.
                Strings.Add(ReadUniqueValuesOnly.ToString());

                // A null list is written as an empty field, and FromString turns an empty field
                // back into null.
                if (Parameters == null) Strings.Add("");
                else Strings.Add(ParametersToString(Parameters));

                if (ReadExclusions == null) Strings.Add("");
                else Strings.Add(Utility.ListToString(ReadExclusions, "±"));

                if (ReadKeys == null) Strings.Add("");
                else Strings.Add(Utility.ListToString(ReadKeys, "±"));

                if (PostKeys == null) Strings.Add("");
                else Strings.Add(Utility.ListToString(PostKeys, "±"));

                return Utility.ListToString(Strings, "†");

            }
            internal void FromString(string Source)
            {
                try
                {
                    // Fields are taken by position, 0 to 11; see ToString for the layout.
                    List<string> Strings = Utility.ListFromString(Source, "†");

                    ID = Strings[0];
                    Authentication = Strings[1];

                    Type = (Intents)int.Parse(Strings[2]);
                    Action = (IntentActions)int.Parse(Strings[3]);
                    ReadMethod = (ReadPattern)int.Parse(Strings[4]);

                    ReadID = Strings[5];

                    ReadSize = int.Parse(Strings[6]);
                    ReadUniqueValuesOnly = bool.Parse(Strings[7]);

                    if (Strings[8] == "") Parameters = null;
                    else Parameters = ParametersFromString(Strings[8]);

                    if (Strings[9] == "") ReadExclusions = null;
                    else ReadExclusions = Utility.ListFromString(Strings[9], "±");

                    if (Strings[10] == "") ReadKeys = null;
                    else ReadKeys = Utility.ListFromString(Strings[10], "±");

                    if (Strings[11] == "") PostKeys = null;
                    else PostKeys = Utility.ListFromString(Strings[11], "±");
                }
                catch
                {
                    // Any parse failure, such as too few fields or a non-numeric enum, resets
                    // every field. Parameters becomes null here rather than an empty list, so
                    // executing such an intent fails.
                    ID = "";
                    Authentication = "";
                    Type = Intents.None;
                    Action = IntentActions.None;
                    Parameters = null;
                    ReadKeys = null;
                    ReadMethod = ReadPattern.None;
                    ReadID = "";
                    ReadSize = 0;
                    ReadUniqueValuesOnly = false;
                    ReadExclusions = null;
                    PostKeys = null;
                }
            }
        }
        /// <summary>
        /// Write request against the table named by ID. WriteKeys pick the parameters that are
        /// written, and FindKeys pick those that WriteOrUpdateRecord uses for the uniqueness check
        /// and to select rows to update.
        /// </summary>
        public class WriteIntent : IWebIntent
        {
            public Intents Type { get; set; }
            public IntentKinds Kind { get; } = IntentKinds.Write;
            public IntentActions Action { get; set; }
            public List<IntentParameter> Parameters { get; set; } = new List<IntentParameter>();
            public List<string> FindKeys { get; set; }
            public List<string> WriteKeys { get; set; }
            public string ID { get; set; } = "";
            public string Authentication { get; set; } = "";
            /// <summary>
            /// IndexID and DateID are passed to the service only alongside the UpdateIndex and
            /// UpdateDates flags.
            /// </summary>
            public string IndexID { get; set; } = "";
            public string DateID { get; set; } = "";

            public ReadPattern FindMethod { get; set; } //Used by all actions.
            public bool UpdateIndex { get; set; } //Used by all actions.
            public bool UpdateDates { get; set; } //Used by all actions.


            /// <summary>
            /// Leaves WriteKeys null, so Execute fails until WriteKeys is set.
            /// </summary>
            public WriteIntent() {}
            public WriteIntent(string ID, string Authentication, Intents Type, IntentActions Action, List<IntentParameter> Parameters, List<string> FindKeys, List<string> WriteKeys, 
                ReadPattern FindMethod = ReadPattern.MatchAll, bool UpdateIndex = false, string IndexID = "", bool UpdateDates = false, string DateID = "")
            {
                this.ID = ID;
                this.Authentication = Authentication;
                this.Type = Type;
                this.Action = Action;
                this.Parameters = Parameters;
                this.FindKeys = FindKeys;
                this.WriteKeys = WriteKeys;
                this.FindMethod = FindMethod;
                this.UpdateIndex = UpdateIndex;
                this.IndexID = IndexID;
                this.UpdateDates = UpdateDates;
                this.DateID = DateID;
            }
            public WriteIntent(string Data)
            {
                FromString(Data);
            }

            /// <summary>
            /// Follows the same flow as ReadIntent.Execute: map parameters to web arrays, use or
            /// create a service, record the server date, call by Action, and turn any exception
            /// into a failed IntentResult with null Time.
            /// </summary>
            public IntentResult Execute(AgPDWebService WebServer = null)
            {
                bool DisposeWebServer = false;
                IntentResult Result = null;
                try
                {
                    //Translate Parameters into Web-ready names and values
                    List<string> WebWriteKeys = new List<string>();
                    List<string> WebWriteValues = new List<string>();
                    List<string> WebFindKeys = new List<string>();
                    List<string> WebFindValues = new List<string>();
                    List<string> WebWriteExceptionKeys = new List<string>(); //After doing a database check on whether a record is unique based on FindKeys,
                    List<string> WebWriteExceptionValues = new List<string>(); //... it's possible to then pass along exceptions so as not to rewrite timestamps (creation timestamps).
                    Dictionary<string, IntentParameter> ParametersDictionary = new Dictionary<string, IntentParameter>();
                    foreach (IntentParameter Parameter in Parameters) ParametersDictionary.Add(Parameter.Key, Parameter);
                    // WriteKeys must be non-null, and every entry must name a parameter Key, or
                    // the lookup throws and the intent fails. For example, Key "c", Name "Count",
                    // Integer 3 sends "Count" with the value "INT3".
                    foreach (string Key in WriteKeys)
                    {
                        WebWriteKeys.Add(ParametersDictionary[Key].ToWebName());
                        WebWriteValues.Add(ParametersDictionary[Key].ToWebValue());
                    }
                    // FindKeys may be null. WriteRecord does not use them, and WriteOrUpdateRecord
                    // then checks uniqueness with empty arrays.
                    if(FindKeys != null)
                    {
                        foreach (string Key in FindKeys)
                        {
                            WebFindKeys.Add(ParametersDictionary[Key].ToWebName());
                            WebFindValues.Add(ParametersDictionary[Key].ToWebValue());

                            //Add find keys whose values are NOT to be updated to the exceptions list (for when the action is update)
                            if (!WriteKeys.Contains(Key))
                            {
                                WebWriteExceptionKeys.Add(ParametersDictionary[Key].ToWebName());
                                WebWriteExceptionValues.Add(ParametersDictionary[Key].ToWebValue());
                            }
                        }
                    }

                    //If no web server provided, create a new one.
                    if (WebServer == null)
                    {
                        WebServer = new BelroDex.ProxyServer.AgPDWebService();
                        DisposeWebServer = true;
                    }

                    //Synchronizing client datetime with server's async datetime update
                    string ServerDateTime = WebServer.ServerDate();
                    App.Settings.UpdateConnectionDates(ServerDateTime, DateTime.Now.ToString());

                    //Execute web method appropriate to the Action
                    switch (Action)
                    {
                        case IntentActions.WriteRecord:
                            // A plain insert: FindKeys play no part, and success is the service's
                            // boolean reply.
                            if(WebServer.WriteTable(Authentication, ID, WebWriteKeys.ToArray(), WebWriteValues.ToArray(), null, FindMethod == ReadPattern.MatchAny ? true : false, UpdateIndex, IndexID, UpdateDates, DateID)) Result = new IntentResult(this, true, null, ServerDateTime); 
                            else Result = new IntentResult(this, false, null, ServerDateTime);

                            break;
                        case IntentActions.WriteOrUpdateRecord:
                            // If the service reports the find values as unique, a new row is
                            // written as in WriteRecord; otherwise UpdateTable is called with the
                            // find arrays to select rows and the write arrays as the new values.
                            // For example, FindKeys ["d"] and WriteKeys ["c"] send the "d" pair to
                            // both calls and write only the "c" pair. The update call takes no
                            // index options.
                            if (WebServer.IsTableRecordUnique(ID, WebFindKeys.ToArray(), WebFindValues.ToArray(), FindMethod == ReadPattern.MatchAny ? true : false))
                            {
                                if(WebServer.WriteTable(Authentication, ID, WebWriteKeys.ToArray(), WebWriteValues.ToArray(), null, FindMethod == ReadPattern.MatchAny ? true : false, UpdateIndex, IndexID, UpdateDates, DateID)) Result = new IntentResult(this, true, null, ServerDateTime); 
                                else Result = new IntentResult(this, false, null, ServerDateTime);
                            }
                            else
                            {
                                if (WebServer.UpdateTable(Authentication, ID, WebFindKeys.ToArray(), WebFindValues.ToArray(), WebWriteKeys.ToArray(), WebWriteValues.ToArray(), UpdateDates, DateID)) Result = new IntentResult(this, true, null, ServerDateTime);
                                else Result = new IntentResult(this, false, null, ServerDateTime);
                            }
                            break;
                        default:
                            // Read actions and None fail here, with the server time still set.
                            Result = new IntentResult(this, false, null, ServerDateTime);
                            break;
                    }
                }
                catch
                {
                    Result = new IntentResult(this, false, null, null);
                }

                //If this method created a new web server, dispose of it
                if (DisposeWebServer)
                {
                    // Runs after the catch, so a service created here is disposed even if the call
                    // failed.
                    WebServer.Dispose();
                    WebServer = null;
                }

                return Result;

            }
            /// <summary>
            /// Starts the synchronous Execute on a task and hands its result to the callback on
            /// that task's thread. Nothing is returned to the caller.
            /// </summary>
            public void Execute(IntentExecutionCallback OnExecutionCompleted, AgPDWebService WebServer = null)
            {
                Task intentTask = new Task( () => {
                    IntentResult Result = Execute(WebServer);
                    if(OnExecutionCompleted != null) OnExecutionCompleted(Result);
                });
                intentTask.Start();
            }
            public async Task<IntentResult> ExecuteAsync(AgPDWebService WebServer = null)
            {
                Task<IntentResult> intentTask = new Task<IntentResult>(() => {
                    return Execute(WebServer);
                });
                intentTask.Start();
                return await intentTask;
            }

            /// <summary>
            /// Twelve '†'-separated fields in the order FromString reads them: ID, Authentication,
            /// Type, Action, FindMethod, UpdateIndex, IndexID, UpdateDates, DateID, Parameters,
            /// FindKeys, WriteKeys. The layout differs from ReadIntent's, so a string can only be
            /// read back by the class that wrote it.
            /// </summary>
            public string ToString()
            {
                List<string> Strings = new List<string>();

                Strings.Add(ID);
                Strings.Add(Authentication);

                Strings.Add(((int)Type).ToString());
                Strings.Add(((int)Action).ToString());
                Strings.Add(((int)FindMethod).ToString());

                Strings.Add(UpdateIndex.ToString());
                Strings.Add(IndexID);
                Strings.Add(UpdateDates.ToString());
                Strings.Add(DateID);

                if (Parameters == null) Strings.Add("");
                else Strings.Add(ParametersToString(Parameters));

                if (FindKeys == null) Strings.Add("");
                else Strings.Add(Utility.ListToString(FindKeys, "±"));

                if (WriteKeys == null) Strings.Add("");
                else Strings.Add(Utility.ListToString(WriteKeys, "±"));

                return Utility.ListToString(Strings, "†");

            }
            internal void FromString(string Source)
            {
                try
                {
                    List<string> Strings = Utility.ListFromString(Source, "†");

                    ID = Strings[0];
                    Authentication = Strings[1];

                    Type = (Intents)int.Parse(Strings[2]);
                    Action = (IntentActions)int.Parse(Strings[3]);
                    FindMethod = (ReadPattern)int.Parse(Strings[4]);

                    UpdateIndex = bool.Parse(Strings[5]);
                    IndexID = Strings[6];
                    UpdateDates = bool.Parse(Strings[7]);
                    DateID = Strings[8];

                    if (Strings[9] == "") Parameters = null;
                    else Parameters = ParametersFromString(Strings[9]);

                    if (Strings[10] == "") FindKeys = null;
                    else FindKeys = Utility.ListFromString(Strings[10], "±");

                    if (Strings[11] == "") WriteKeys = null;
                    else WriteKeys = Utility.ListFromString(Strings[11], "±");
                }
                catch
                {
                    // Any parse failure resets every field, leaving WriteKeys and Parameters null
                    // so the intent cannot execute successfully.
                    ID = "";
                    Authentication = "";
                    Type = Intents.None;
                    Action = IntentActions.None;
                    FindMethod = ReadPattern.None;
                    UpdateIndex = false;
                    IndexID = "";
                    UpdateDates = false;
                    DateID = "";
                    Parameters = null;
                    FindKeys = null;
                    WriteKeys = null;
                }
            }
        }

        /// <summary>
        /// Lists the kinds of web messaging.
        /// </summary>
        public enum Intents
        {
            DownloadingMessages = -1, //Do not use. Special value to signify that a message download is happening, hence, do not send out more message download requests.

            /// <summary>
            /// Intent strings store these members as numbers, so existing members must keep their
            /// values. None is the value FromString falls back to.
            /// </summary>
            None = 0,

            Broadcast = 1,
            Notification = 2,
            Command = 3,

            FreeTrialCampaign = 11,
            FreeTrialRequest = 12,
            FreeTrialStatus = 13,
            FreeTrialBlacklist = 14,

            ConsultationRequest = 15,
            ConsultationResponse = 16,

            AppPurchase = 21,
            EventLogs = 22,
            DeviceReport = 23
        }

        /// <summary>
        /// Lists the kinds of packets posted to the server (same numbers as Intents).
        /// </summary>
        public enum PacketTypes { Consultation_Message = 15 }

        /// <summary>
        /// Apart from None, no value here equals an Intents value.
        /// </summary>
        internal enum WebCommands
        {
            None = 0,
            Notice = 31,
            Reset = 32,
            Unlock = 33,
            Disable = 34,
            FreeTrial = 35,

            SendReport = 41,
            UpdateContent = 42,
            DisableImages = 43
        }



        /// <summary>
        /// ReadIntent and WriteIntent fix Kind to Read and Write; neither sets Unknown.
        /// </summary>
        public enum IntentKinds
        {
            Unknown = 0,
            Read = 1,
            Write = 2
        }
        /// <summary>
        /// ReadIntent handles only 1 to 3, and WriteIntent only 11 and 12. Any other Action gives a
        /// failed result. Serialized intents store these numbers, so they must stay stable.
        /// </summary>
        public enum IntentActions
        {
            None = 0,
            ReadCell = 1,
            ReadRecord = 2,
            ReadColumn = 3,

            WriteRecord = 11,
            WriteOrUpdateRecord = 12
        }
        /// <summary>
        /// Selects the prefix that ToWebValue adds, and None adds nothing. Serialized parameters
        /// store the number, so Bit is written as "3".
        /// </summary>
        public enum IntentParameters
        {
            None = 0,
            String = 1,
            Integer = 2,
            Bit = 3
        }
        /// <summary>
        /// Execute maps MatchAny to true for the service's boolean flag. MatchAll and None both map
        /// to false, so None behaves like MatchAll.
        /// </summary>
        public enum ReadPattern
        {
            None = 0,
            MatchAny = 1,
            MatchAll = 2
        }
        /// <summary>
        /// The common shape of ReadIntent and WriteIntent that Web.ExecuteIntent runs.
        /// </summary>
        public interface IWebIntent
        {
            IntentKinds Kind { get; }
            Intents Type { get; set; }
            IntentActions Action { get; set; }
            List<IntentParameter> Parameters { get; set; }
            IntentResult Execute(AgPDWebService WebServer);
            /// <summary>
            /// Declaring ToString here makes each class's own serializing ToString reachable
            /// through an IWebIntent reference, since those methods hide object.ToString rather
            /// than override it.
            /// </summary>
            String ToString();
        }
        /// <summary>
        /// Called with the finished result from the background task that ran the intent, on that
        /// task's thread.
        /// </summary>
        public delegate void IntentExecutionCallback(IntentResult Result);
    }
}
