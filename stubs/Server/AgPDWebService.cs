// Stand-in for the app's web server and its SOAP client proxy `BelroDex.ProxyServer.AgPDWebService`
// (a wsdl-generated proxy of the "AgPD" web service that src/Web.cs calls). The real server can't be had,
// so this class does the server's work in-process: named tables (the app uses PDC_SERVER) of records of
// named columns, kept as files in a folder (StoreFolder). It seeds nothing and grants nothing: only the
// records that something wrote are in the store.
//
// Store layout: one file per table, <StoreFolder>/<Table>.txt (UTF-8); one record a line, in the order
// written; a record is "NAME=value" cells joined by TAB; in names and values '\' is written "\\",
// TAB "\t", CR "\r" and LF "\n". Values come in as the app sends them, with a type prefix
// ("STR", "INT", "BIT"; see Web.IntentParameter.ToWebValue), and are stored and matched without it.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BelroDex.ProxyServer
{
    /// <summary>
    /// The app's web service client: reads and writes the server's tables, here kept in files of a local folder.
    /// </summary>
    public class AgPDWebService : IDisposable
    {
        #region Store

        private static readonly object StoreLock = new object();
        private static string StoreFolderValue = null;

        /// <summary>
        /// The folder that holds the server's tables (default: the app's data folder + "/SERVER").
        /// </summary>
        public static string StoreFolder
        {
            get { return StoreFolderValue ?? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/SERVER"; }
            set { StoreFolderValue = value; }
        }

        private static string TablePath(string Table)
        {
            if (string.IsNullOrEmpty(Table) || Table.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) throw new ArgumentException("Invalid table name.", "Table");
            return Path.Combine(StoreFolder, Table + ".txt");
        }

        private static List<Dictionary<string, string>> Load(string Table)
        {
            var Records = new List<Dictionary<string, string>>();
            string FilePath = TablePath(Table);
            if (!File.Exists(FilePath)) return Records;

            foreach (string Line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                if (Line == "") continue;
                var Record = new Dictionary<string, string>();
                foreach (string Cell in Line.Split('\t'))
                {
                    int Split = Cell.IndexOf('=');
                    if (Split > 0) Record[Unescape(Cell.Substring(0, Split))] = Unescape(Cell.Substring(Split + 1));
                }
                Records.Add(Record);
            }
            return Records;
        }

        private static void Save(string Table, List<Dictionary<string, string>> Records)
        {
            Directory.CreateDirectory(StoreFolder);
            var Lines = Records.Select(Record => string.Join("\t", Record.Select(Cell => Escape(Cell.Key) + "=" + Escape(Cell.Value))));
            File.WriteAllLines(TablePath(Table), Lines, new UTF8Encoding(false));
        }

        private static string Escape(string Text)
        {
            return (Text ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string Text)
        {
            var Builder = new StringBuilder();
            for (int i = 0; i < Text.Length; i++)
            {
                if (Text[i] != '\\' || i + 1 == Text.Length) { Builder.Append(Text[i]); continue; }
                char Code = Text[++i];
                Builder.Append(Code == 't' ? '\t' : Code == 'r' ? '\r' : Code == 'n' ? '\n' : Code);
            }
            return Builder.ToString();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Strips the type prefix ("STR", "INT", "BIT") that the app puts before each value.
        /// </summary>
        private static string Plain(string WebValue)
        {
            if (WebValue == null) return "";
            foreach (string Prefix in new[] { "STR", "INT", "BIT" })
                if (WebValue.StartsWith(Prefix, StringComparison.Ordinal)) return WebValue.Substring(Prefix.Length);
            return WebValue;
        }

        /// <summary>
        /// Whether a record has all (or, with MatchAny, any) of the given column values. No keys match every record.
        /// </summary>
        private static bool Matches(Dictionary<string, string> Record, string[] Keys, string[] Values, bool MatchAny = false)
        {
            if (Keys == null || Keys.Length == 0) return true;
            if (Values == null || Values.Length != Keys.Length) throw new ArgumentException("Keys and values differ in count.");

            int Found = 0;
            for (int i = 0; i < Keys.Length; i++)
            {
                string Value;
                if (Record.TryGetValue(Keys[i], out Value) && Value == Plain(Values[i])) Found++;
            }
            return MatchAny ? Found > 0 : Found == Keys.Length;
        }

        /// <summary>
        /// Writes column values into a record, then stamps the date column if asked.
        /// </summary>
        private static void Put(Dictionary<string, string> Record, string[] Keys, string[] Values, bool UpdateDates, string DateID)
        {
            if (Keys != null)
            {
                if (Values == null || Values.Length != Keys.Length) throw new ArgumentException("Keys and values differ in count.");
                for (int i = 0; i < Keys.Length; i++)
                    Record[Keys[i]] = Plain(Values[i]);
            }
            if (UpdateDates && !string.IsNullOrEmpty(DateID)) Record[DateID] = DateTime.Now.ToString();
        }

        #endregion

        #region Web Methods

        /// <summary>
        /// The server's own clock, as DateTime.ToString() (the app reads it with DateTime.Parse).
        /// </summary>
        public string ServerDate()
        {
            return DateTime.Now.ToString();
        }

        /// <summary>
        /// Reads one column of the first record that matches all the keys, then writes the post values into that record.
        /// Returns "" when no record matches.
        /// </summary>
        public string ReadTableValue(string Authentication, string Table, string ColumnID, string[] Keys, string[] Values, string[] PostKeys, string[] PostValues, bool UpdateDates, string DateID)
        {
            string[] Row = ReadRecord(Table, Keys, Values, PostKeys, PostValues, UpdateDates, DateID, ColumnID);
            return Row == null ? "" : Row[0];
        }

        /// <summary>
        /// Reads the first record that matches all the keys (its values in column order, at most Size of them when Size > 0),
        /// then writes the post values into that record. Returns an empty array when no record matches.
        /// </summary>
        public string[] ReadTableRow(string Authentication, string Table, int Size, string[] Keys, string[] Values, string[] PostKeys, string[] PostValues, bool UpdateDates, string DateID)
        {
            string[] Row = ReadRecord(Table, Keys, Values, PostKeys, PostValues, UpdateDates, DateID, null);
            if (Row == null) return new string[0];
            return Size > 0 ? Row.Take(Size).ToArray() : Row;
        }

        private static string[] ReadRecord(string Table, string[] Keys, string[] Values, string[] PostKeys, string[] PostValues, bool UpdateDates, string DateID, string ColumnID)
        {
            lock (StoreLock)
            {
                var Records = Load(Table);
                var Record = Records.FirstOrDefault(R => Matches(R, Keys, Values));
                if (Record == null) return null;

                string Cell;
                string[] Row = ColumnID == null ? Record.Values.ToArray() : new[] { Record.TryGetValue(ColumnID, out Cell) ? Cell : "" };
                if ((PostKeys != null && PostKeys.Length > 0) || UpdateDates)
                {
                    Put(Record, PostKeys, PostValues, UpdateDates, DateID);
                    Save(Table, Records);
                }
                return Row;
            }
        }

        /// <summary>
        /// Reads one column of every record that matches all (or any) of the keys, in stored order,
        /// optionally without repeats, leaving out the excluded values. Returns an empty array when none match.
        /// </summary>
        public string[] ReadTableColumn(string Authentication, string Table, string ColumnID, string[] Keys, string[] Values, bool MatchAny, bool UniqueValuesOnly, string[] Exclusions)
        {
            lock (StoreLock)
            {
                var Column = new List<string>();
                foreach (var Record in Load(Table))
                {
                    string Cell;
                    if (!Matches(Record, Keys, Values, MatchAny) || !Record.TryGetValue(ColumnID, out Cell)) continue;
                    if (Exclusions != null && Exclusions.Contains(Cell)) continue;
                    if (UniqueValuesOnly && Column.Contains(Cell)) continue;
                    Column.Add(Cell);
                }
                return Column.ToArray();
            }
        }

        /// <summary>
        /// Adds a record of the given columns. With UniqueKeys, nothing is written when a record already has all
        /// (or any) of those columns' values. UpdateIndex sets IndexID to the table's highest index + 1;
        /// UpdateDates sets DateID to the server date.
        /// </summary>
        public bool WriteTable(string Authentication, string Table, string[] Keys, string[] Values, string[] UniqueKeys, bool MatchAny, bool UpdateIndex, string IndexID, bool UpdateDates, string DateID)
        {
            if (Keys == null || Keys.Length == 0) return false;
            lock (StoreLock)
            {
                var Records = Load(Table);
                if (UniqueKeys != null && UniqueKeys.Length > 0)
                {
                    string[] UniqueValues = UniqueKeys.Select(Key => Array.IndexOf(Keys, Key) >= 0 ? Values[Array.IndexOf(Keys, Key)] : null).ToArray();
                    if (Records.Any(R => Matches(R, UniqueKeys, UniqueValues, MatchAny))) return false;
                }

                var Record = new Dictionary<string, string>();
                Put(Record, Keys, Values, UpdateDates, DateID);
                if (UpdateIndex && !string.IsNullOrEmpty(IndexID))
                {
                    int Index = 0, Last;
                    foreach (var R in Records)
                    {
                        string Cell;
                        if (R.TryGetValue(IndexID, out Cell) && int.TryParse(Cell, out Last) && Last > Index) Index = Last;
                    }
                    Record[IndexID] = (Index + 1).ToString();
                }
                Records.Add(Record);
                Save(Table, Records);
                return true;
            }
        }

        /// <summary>
        /// Updates every record that has all the given column values: writes the write columns' values into it,
        /// and sets DateID to the server date when UpdateDates. False when no record matches.
        /// </summary>
        public bool UpdateTable(string Authentication, string Table, string[] Keys, string[] Values, string[] WriteKeys, string[] WriteValues, bool UpdateDates, string DateID)
        {
            lock (StoreLock)
            {
                var Records = Load(Table);
                var Found = Records.Where(R => Matches(R, Keys, Values)).ToList();
                if (Found.Count == 0) return false;

                foreach (var Record in Found) Put(Record, WriteKeys, WriteValues, UpdateDates, DateID);
                Save(Table, Records);
                return true;
            }
        }

        /// <summary>
        /// True when no record of the table has all (or any) of the given column values.
        /// </summary>
        public bool IsTableRecordUnique(string Table, string[] Keys, string[] Values, bool MatchAny)
        {
            lock (StoreLock)
            {
                return !Load(Table).Any(R => Matches(R, Keys, Values, MatchAny));
            }
        }

        #endregion

        /// <summary>
        /// Releases the connection (nothing is held between calls).
        /// </summary>
        public void Dispose() { }
    }
}
