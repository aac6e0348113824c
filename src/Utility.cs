// Utility: the app's general helper class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace BelroDex
{
    /// <summary>
    /// General helpers of the app: delimited records and files, text transforms, paths,
    /// time stamps, keys, text search and the UI helpers.
    /// </summary>
    public static class Utility
    {
        #region Constants and Types

        /// <summary>
        /// Window size that wraps its content (ViewGroup.LayoutParams.WrapContent).
        /// </summary>
        public const int DIALOG_WRAP = -2;
        /// <summary>
        /// A line break in HTML text.
        /// </summary>
        public const string NEWLINE = "<br>";
        /// <summary>
        /// A paragraph break in HTML text.
        /// </summary>
        public const string PARAGRAPH = "<p>";

        /// <summary>
        /// The reasons for choosing a file; each value is also the request code of its activity request.
        /// </summary>
        public enum ChooseFileReasons { Open = 0, Save = 1, SelectImage = 2, CaptureImage = 3 }
        /// <summary>
        /// The alphabets of random keys.
        /// </summary>
        public enum KeyTypes { AlphaNumeric, Alphabetical }

        #endregion Constants and Types

        #region Current State

        /// <summary>
        /// The activity currently shown (each activity sets itself when created or resumed).
        /// </summary>
        public static Activity CurrentActivity { get; set; }
        /// <summary>
        /// The dialog currently shown.
        /// </summary>
        public static Dialog CurrentDialog { get; set; }
        /// <summary>
        /// The file that a camera capture is written to.
        /// </summary>
        public static string CameraCapturePath { get; set; } = "";

        private static readonly Random Randomizer = new Random();
        private static EventHandler<Android.Net.Uri> ChooseFileCallback;
        private static object ChooseFileSender;

        #endregion Current State

        #region Lists and Records

        /// <summary>
        /// Splits a text on the whole delimiter, keeping empty fields. Null or empty gives an empty list.
        /// </summary>
        public static List<string> ListFromString(string Data, string Delimiter)
        {
            if (string.IsNullOrEmpty(Data)) return new List<string>();
            // An empty delimiter cannot split, so the whole text is the single item.
            if (string.IsNullOrEmpty(Delimiter)) return new List<string> { Data };
            // Splitting on a string array splits on the whole delimiter, not on its single
            // characters. None keeps empty fields: "a‡‡b" gives three items and "a‡" gives two. A
            // list holding one empty item joins to "" and reads back as an empty list.
            return Data.Split(new string[] { Delimiter }, StringSplitOptions.None).ToList();
        }
        /// <summary>
        /// Joins the items of a list with the delimiter.
        /// </summary>
        public static string ListToString<T>(IEnumerable<T> List, string Delimiter)
        {
            if (List == null) return "";
            // A null delimiter joins without separators, and null items become "".
            return string.Join(Delimiter ?? "", List);
        }
        /// <summary>
        /// Splits a text on the delimiter into integers; blank items are skipped.
        /// </summary>
        public static List<int> NumericListFromString(string Data, string Delimiter)
        {
            var Numbers = new List<int>();
            foreach (string Item in ListFromString(Data, Delimiter))
                if (!string.IsNullOrWhiteSpace(Item)) Numbers.Add(int.Parse(Item.Trim()));
            return Numbers;
        }
        /// <summary>
        /// Returns item Index of the text split on the delimiter, or Default when there is none.
        /// </summary>
        public static string SplitAndReturnValue(string Text, int Index, string Delimiter, string Default, bool TrimValue = true)
        {
            var Items = ListFromString(Text, Delimiter);
            if (Index < 0 || Index >= Items.Count) return Default;
            return TrimValue ? Items[Index].Trim() : Items[Index];
        }
        /// <summary>
        /// Returns the option at Index, or Default when Index is out of range.
        /// </summary>
        public static string Choose(int Index, List<string> Options, string Default)
        {
            if (Options == null || Index < 0 || Index >= Options.Count) return Default;
            return Options[Index];
        }
        /// <summary>
        /// Returns the index of Item in the list, or Default when it is not found.
        /// </summary>
        public static int IndexOf(string Item, List<string> List, int Default = -1, bool MatchCase = true)
        {
            if (List == null) return Default;
            // Ordinal comparison does not depend on the culture. A null Item matches a null entry.
            var Comparison = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int i = 0; i < List.Count; i++)
                if (string.Equals(List[i], Item, Comparison)) return i;
            return Default;
        }
        /// <summary>
        /// Reads field Index of a delimited state record, or Default when the record has no such field.
        /// </summary>
        public static string ReadState(string State, int Index = 0, string Delimiter = "‡", string Default = "")
        {
            var Fields = ListFromString(State, Delimiter);
            if (Index < 0 || Index >= Fields.Count) return Default;
            return Fields[Index];
        }
        /// <summary>
        /// Returns the state record of FieldCount fields (padded with empty fields) with field Index set to Value.
        /// </summary>
        public static string WriteState(int FieldCount, string State, int Index, string Value, string Delimiter = "‡")
        {
            var Fields = ListFromString(State, Delimiter);
            while (Fields.Count < FieldCount || Fields.Count <= Index) Fields.Add("");
            Fields[Index] = Value ?? "";
            return ListToString(Fields, Delimiter);
        }
        /// <summary>
        /// Parses "key(KeyValueDelimiter)value" entries joined by PairDelimiter. Null or empty gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> DictionaryFromString(string Data, string PairDelimiter, string KeyValueDelimiter)
        {
            var Result = new Dictionary<string, string>();
            foreach (string Pair in ListFromString(Data, PairDelimiter))
            {
                // Only the first KeyValueDelimiter splits a pair, so values may contain it but
                // keys cannot: "a=b=c" gives key "a" and value "b=c". A repeated key keeps its
                // last value. An empty pair, such as one left by a trailing PairDelimiter, adds
                // the key "".
                int Split = Pair.IndexOf(KeyValueDelimiter, StringComparison.Ordinal);
                if (Split < 0) Result[Pair] = "";
                else Result[Pair.Substring(0, Split)] = Pair.Substring(Split + KeyValueDelimiter.Length);
            }
            return Result;
        }
        /// <summary>
        /// Joins the entries of a dictionary as "key(KeyValueDelimiter)value" with PairDelimiter.
        /// </summary>
        public static string DictionaryToString(Dictionary<string, string> Data, string PairDelimiter, string KeyValueDelimiter)
        {
            if (Data == null) return "";
            // Nothing is escaped, so the text reads back the same only when keys hold neither
            // delimiter and values do not hold PairDelimiter.
            return string.Join(PairDelimiter, Data.Select(Entry => Entry.Key + KeyValueDelimiter + Entry.Value));
        }
        /// <summary>
        /// Reads a text value, or Default when the key is missing.
        /// </summary>
        public static string ReadDictionary(Dictionary<string, string> D, string Key, string Default)
        {
            string Value;
            return (D != null && Key != null && D.TryGetValue(Key, out Value)) ? Value : Default;
        }
        /// <summary>
        /// Reads a boolean value, or Default when the key is missing or not a boolean.
        /// </summary>
        public static bool ReadDictionary(Dictionary<string, string> D, string Key, bool Default)
        {
            bool Value;
            // The cast selects the string overload; a missing key gives null, which TryParse
            // rejects, so Default is returned. bool.TryParse accepts "true" and "false" in any
            // case.
            return bool.TryParse(ReadDictionary(D, Key, (string)null), out Value) ? Value : Default;
        }
        /// <summary>
        /// Reads an integer value, or Default when the key is missing or not an integer.
        /// </summary>
        public static int ReadDictionary(Dictionary<string, string> D, string Key, int Default)
        {
            int Value;
            return int.TryParse(ReadDictionary(D, Key, (string)null), out Value) ? Value : Default;
        }
        /// <summary>
        /// Reads a number value, or Default when the key is missing or not a number.
        /// </summary>
        public static float ReadDictionary(Dictionary<string, string> D, string Key, float Default)
        {
            float Value;
            // float.TryParse uses the device's current culture, so the decimal separator it
            // accepts depends on the phone's settings.
            return float.TryParse(ReadDictionary(D, Key, (string)null), out Value) ? Value : Default;
        }
        /// <summary>
        /// Sets (adds or replaces) the value of a key, creating the dictionary when it is null.
        /// </summary>
        public static void WriteDictionary(ref Dictionary<string, string> D, string Key, string Value)
        {
            if (D == null) D = new Dictionary<string, string>();
            // A null value is stored as "", so the text readers never return null for a present
            // key.
            D[Key] = Value ?? "";
        }
        /// <summary>
        /// Parses a string as an integer, or gives Default when it is not one.
        /// </summary>
        public static int ToInteger(this string Text, int Default = 0)
        {
            int Value;
            return int.TryParse(Text, out Value) ? Value : Default;
        }

        #endregion Lists and Records

        #region Files and Folders

        /// <summary>
        /// Reads a list file written by SaveListFile; Decode un-distorts an obfuscated file. A missing file gives an empty list.
        /// </summary>
        public static List<string> OpenListFile(string Path, string Delimiter, bool Decode)
        {
            // An empty path or a missing file reads as "", giving an empty list. Decoding a plain
            // file throws FormatException.
            return ListFromString(ReadFileText(Path, Decode), Delimiter);
        }
        /// <summary>
        /// Reads a list file; IsPlainText reads a plain file (as written by SaveListFile with Encode false).
        /// </summary>
        public static List<string> OpenListFile(string Path, bool IsPlainText, string Delimiter)
        {
            return OpenListFile(Path, Delimiter, !IsPlainText);
        }
        /// <summary>
        /// Writes a list joined by the delimiter to a file, obfuscated when Encode is set.
        /// </summary>
        public static void SaveListFile(string Path, IEnumerable<string> List, string Delimiter, bool Encode = true)
        {
            WriteFileText(Path, ListToString(List, Delimiter), Encode);
        }
        /// <summary>
        /// Reads a dictionary file written by SaveDictionaryFile; Decode un-distorts an obfuscated file. A missing file gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> OpenDictionaryFile(string Path, string PairDelimiter, string KeyValueDelimiter, bool Decode)
        {
            return DictionaryFromString(ReadFileText(Path, Decode), PairDelimiter, KeyValueDelimiter);
        }
        /// <summary>
        /// Reads a dictionary file; IsPlainText reads a plain file (as written by SaveDictionaryFile with Encode false).
        /// </summary>
        public static Dictionary<string, string> OpenDictionaryFile(string Path, bool IsPlainText, string PairDelimiter, string KeyValueDelimiter)
        {
            return OpenDictionaryFile(Path, PairDelimiter, KeyValueDelimiter, !IsPlainText);
        }
        /// <summary>
        /// Writes a dictionary to a file, obfuscated when Encode is set.
        /// </summary>
        public static void SaveDictionaryFile(string Path, Dictionary<string, string> Data, string PairDelimiter, string KeyValueDelimiter, bool Encode)
        {
            WriteFileText(Path, DictionaryToString(Data, PairDelimiter, KeyValueDelimiter), Encode);
        }
        /// <summary>
        /// Reads the lines of a stream, skipping blank lines.
        /// </summary>
        public static List<string> OpenFileToList(Stream Stream)
        {
            var Lines = new List<string>();
            // Disposing the reader also closes the stream.
            using (var Reader = new StreamReader(Stream, Encoding.UTF8))
            {
                string Line;
                while ((Line = Reader.ReadLine()) != null)
                    if (!string.IsNullOrWhiteSpace(Line)) Lines.Add(Line);
            }
            return Lines;
        }
        /// <summary>
        /// Reads the whole text of a stream; LeaveOpen keeps the stream open for the caller to close.
        /// </summary>
        public static string OpenDataFile(Stream Stream, bool LeaveOpen = false)
        {
            // A byte order mark at the start is detected and dropped from the text.
            using (var Reader = new StreamReader(Stream, Encoding.UTF8, true, 4096, LeaveOpen))
                return Reader.ReadToEnd();
        }
        /// <summary>
        /// Writes a text to a stream (left open for the caller to close).
        /// </summary>
        public static void SaveDataFile(Stream Stream, string Data)
        {
            // No byte order mark is written, and leaveOpen keeps the caller's stream open.
            // Disposing the writer flushes the text.
            using (var Writer = new StreamWriter(Stream, new UTF8Encoding(false), 4096, true))
                Writer.Write(Data ?? "");
        }
        /// <summary>
        /// Returns the path Folder/Name.Extension (the file itself is not created).
        /// </summary>
        public static string CreateFile(string Folder, string Name, string Extension)
        {
            // Extension is given without its dot; an empty one gives no trailing dot.
            return System.IO.Path.Combine(Folder ?? "", Name + (string.IsNullOrEmpty(Extension) ? "" : "." + Extension));
        }
        /// <summary>
        /// Returns the path ParentFolder/Name, creating the folder when CreateIfMissing is set.
        /// </summary>
        public static string CreateFolder(string ParentFolder, string Name, bool CreateIfMissing)
        {
            string Folder = System.IO.Path.Combine(ParentFolder ?? "", Name);
            if (CreateIfMissing) Directory.CreateDirectory(Folder);
            return Folder;
        }
        /// <summary>
        /// Lists the full paths of the files in a folder with the given extension (without dot).
        /// </summary>
        public static List<string> FindFiles(string Folder, string Extension)
        {
            if (string.IsNullOrEmpty(Folder) || !Directory.Exists(Folder)) return new List<string>();
            // The extension is compared with a leading dot added and case ignored, so "txt"
            // matches "a.TXT". Only the folder's top level is listed, sorted ordinally for an
            // order that does not depend on the culture.
            return Directory.GetFiles(Folder)
                .Where(F => string.Equals(System.IO.Path.GetExtension(F), "." + Extension, StringComparison.OrdinalIgnoreCase))
                .OrderBy(F => F, StringComparer.Ordinal).ToList();
        }
        /// <summary>
        /// Deletes every file in the list that exists.
        /// </summary>
        public static void DeleteFiles(List<string> Paths)
        {
            if (Paths == null) return;
            foreach (string Path in Paths)
                if (File.Exists(Path)) File.Delete(Path);
        }
        /// <summary>
        /// Deletes a folder (with its contents when Recursive is set), if it exists.
        /// </summary>
        public static void DeleteFolder(string Path, bool Recursive)
        {
            // A non-recursive delete throws IOException when the folder is not empty.
            if (Directory.Exists(Path)) Directory.Delete(Path, Recursive);
        }
        /// <summary>
        /// Saves a bitmap as a JPEG file, scaled to ResizePercent of its size when Resize is set.
        /// </summary>
        public static void SaveImageToFile(Android.Graphics.Bitmap Image, string Path, bool Resize = false, float ResizePercent = 100f)
        {
            // The folder must exist before the FileStream is opened.
            EnsureFolder(Path);
            Android.Graphics.Bitmap Output = Image;
            if (Resize)
                Output = Android.Graphics.Bitmap.CreateScaledBitmap(Image, Math.Max(1, (int)(Image.Width * ResizePercent / 100f)), Math.Max(1, (int)(Image.Height * ResizePercent / 100f)), true);
            using (var Stream = new FileStream(Path, FileMode.Create))
                Output.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, Stream);
            // Only a bitmap made here is disposed; the caller's bitmap, also when it was used as
            // it is, stays the caller's.
            if (Output != Image) Output.Dispose();
        }

        // The app saves its files from the UI thread, the service's timer and its web tasks at once; one file at a time is read or written.
        private static readonly object FileLock = new object();
        private static string ReadFileText(string Path, bool Decode)
        {
            if (string.IsNullOrEmpty(Path) || !File.Exists(Path)) return "";
            string Text;
            // Every read and write through these helpers takes the same lock, so a read never
            // interleaves with a WriteFileText to the same file. Decoding happens after the lock
            // is released.
            lock (FileLock)
                Text = File.ReadAllText(Path);
            return Decode ? UnDistortText(Text) : Text;
        }
        private static void WriteFileText(string Path, string Text, bool Encode)
        {
            EnsureFolder(Path);
            lock (FileLock)
                File.WriteAllText(Path, Encode ? DistortText(Text) : Text);
        }
        private static void EnsureFolder(string Path)
        {
            string Folder = System.IO.Path.GetDirectoryName(Path);
            // A bare file name has no folder part, so nothing is created. CreateDirectory also
            // makes every missing parent and does nothing when the folder exists.
            if (!string.IsNullOrEmpty(Folder)) Directory.CreateDirectory(Folder);
        }

        #endregion Files and Folders

        #region Text Transforms

        /// <summary>
        /// Reversibly obfuscates a text: the Base64 form of its UTF-8 bytes, reversed.
        /// The result holds only letters, digits, '+', '/' and '='. Null or empty gives "".
        /// </summary>
        public static string DistortText(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return "";
            // "Hi" gives the UTF-8 bytes 48 69, the Base64 "SGk=", and reversed "=kGS". Reversing
            // moves any padding to the front.
            char[] Chars = Convert.ToBase64String(Encoding.UTF8.GetBytes(Text)).ToCharArray();
            Array.Reverse(Chars);
            return new string(Chars);
        }
        /// <summary>
        /// Restores a text obfuscated by <see cref="DistortText"/>. Null or empty gives "".
        /// </summary>
        public static string UnDistortText(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return "";
            // Trim drops line breaks around the stored text, and the reversal undoes
            // DistortText's. Text that is not reversed Base64 throws FormatException.
            char[] Chars = Text.Trim().ToCharArray();
            Array.Reverse(Chars);
            return Encoding.UTF8.GetString(Convert.FromBase64String(new string(Chars)));
        }
        /// <summary>
        /// Compresses a text: the Base64 form of the GZip of its UTF-8 bytes. Null or empty gives "".
        /// </summary>
        public static string ZipText(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return "";
            byte[] Bytes = Encoding.UTF8.GetBytes(Text);
            using (var Output = new MemoryStream())
            {
                // The GZipStream must be disposed before ToArray, because disposing writes the
                // final compressed block and the GZip footer; reading Output inside the inner
                // block would give truncated data. ToArray still works after the GZipStream has
                // closed the MemoryStream.
                using (var Zip = new GZipStream(Output, CompressionMode.Compress)) Zip.Write(Bytes, 0, Bytes.Length);
                return Convert.ToBase64String(Output.ToArray());
            }
        }
        /// <summary>
        /// Restores a text compressed by <see cref="ZipText"/>. Null or empty gives "".
        /// </summary>
        public static string UnZipText(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return "";
            // Text that is not Base64 throws FormatException, and Base64 that is not GZip data
            // throws InvalidDataException.
            using (var Input = new MemoryStream(Convert.FromBase64String(Text.Trim())))
            using (var Zip = new GZipStream(Input, CompressionMode.Decompress))
            using (var Reader = new StreamReader(Zip, Encoding.UTF8))
                return Reader.ReadToEnd();
        }
        /// <summary>
        /// Deterministic, file-name-safe code of a text: the 40 hex digits of its SHA-1 hash.
        /// </summary>
        public static string EncodeText(string Text)
        {
            using (var Hash = SHA1.Create())
                return string.Concat(Hash.ComputeHash(Encoding.UTF8.GetBytes(Text ?? "")).Select(B => B.ToString("X2")));
        }
        /// <summary>
        /// Deterministic numeric code of Digits digits (the first one not zero) derived from a source and a password.
        /// </summary>
        public static string IDKeyCode(string Source, int Digits, string Password)
        {
            byte[] Bytes;
            using (var Hash = SHA256.Create())
                Bytes = Hash.ComputeHash(Encoding.UTF8.GetBytes((Password ?? "") + "|" + (Source ?? "")));
            var Code = new StringBuilder();
            for (int i = 0; i < Digits; i++)
            {
                // After 32 digits the hash bytes are reused, and each pass adds i / 32 (1 on the
                // second pass, 2 on the third), so a code longer than 32 digits does not simply
                // repeat its first 32. For example, a byte of 200 gives '3' as the first digit
                // (200 % 9 = 2) and '0' elsewhere.
                int Byte = Bytes[i % Bytes.Length] + i / Bytes.Length;
                // The first digit lies in 1..9, so the code never starts with zero and keeps its
                // length when read as a number. Digits of zero or less gives "".
                Code.Append(i == 0 ? (char)('1' + Byte % 9) : (char)('0' + Byte % 10));
            }
            return Code.ToString();
        }
        /// <summary>
        /// Returns the text with a closing period (unless it already ends a sentence).
        /// </summary>
        public static string AttachPeriod(string Text)
        {
            string Trimmed = (Text ?? "").TrimEnd();
            // Trailing whitespace is dropped even when no period is added, and an empty text stays
            // "".
            if (Trimmed == "" || Trimmed.EndsWith(".") || Trimmed.EndsWith("!") || Trimmed.EndsWith("?")) return Trimmed;
            return Trimmed + ".";
        }
        /// <summary>
        /// Wraps a text in HTML italics.
        /// </summary>
        public static string ToHTMLItalic(string Text)
        {
            return "<i>" + (Text ?? "") + "</i>";
        }
        /// <summary>
        /// Whether a text holds HTML markup (a tag or an entity).
        /// </summary>
        public static bool IsHTMLText(string Text)
        {
            // This matches a tag that begins with a letter after an optional "/", or an entity
            // such as "&amp;" or "&#39;". So "a < b" and "x & y" count as plain text.
            return !string.IsNullOrEmpty(Text) && Regex.IsMatch(Text, @"<\s*/?\s*[a-zA-Z][^<>]*>|&#?[a-zA-Z0-9]+;");
        }
        /// <summary>
        /// Formats a number with the given number of decimals and group separators.
        /// </summary>
        public static string FormatNumber(decimal Value, int Decimals)
        {
            // The N format uses the current culture's separators: 1234.5 with 2 decimals is
            // "1,234.50" in English. Negative Decimals counts as 0.
            return Value.ToString("N" + Math.Max(0, Decimals));
        }
        /// <summary>
        /// 1 for true, 0 for false.
        /// </summary>
        public static int ToBit(bool Value)
        {
            return Value ? 1 : 0;
        }

        #endregion Text Transforms

        #region Search

        /// <summary>
        /// Finds every match of Keyword in Text (honouring MatchCase and, with MatchWord, whole words only),
        /// puts their start positions in Positions and tells whether there was any.
        /// </summary>
        public static bool SearchText(string Keyword, string Text, ref List<int> Positions, bool MatchCase, bool MatchWord)
        {
            Positions = new List<int>();
            if (string.IsNullOrEmpty(Keyword) || string.IsNullOrEmpty(Text)) return false;
            // Ordinal comparisons keep every match exactly Keyword.Length characters long at a
            // plain char index, which the highlighting relies on when it cuts out WordLength
            // characters.
            var Comparison = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int Start = Text.IndexOf(Keyword, 0, Comparison);
            while (Start >= 0)
            {
                bool Found = !MatchWord || IsWholeWord(Text, Start, Keyword.Length);
                if (Found) Positions.Add(Start);
                // After a kept match the search resumes past it, so matches never overlap: "aa" in
                // "aaaa" gives 0 and 2. After a candidate rejected as not a whole word, it moves
                // on by one, so a later start overlapping that candidate is still tried.
                int Next = Start + (Found ? Keyword.Length : 1);
                Start = Next < Text.Length ? Text.IndexOf(Keyword, Next, Comparison) : -1;
            }
            return Positions.Count > 0;
        }
        /// <summary>
        /// Returns an HTML sample of about SamplingLength characters of Text around the word at Position
        /// (of WordLength characters), with that word and, up to HighlightCount in all, its other matches
        /// in the sample (by MatchCase and MatchWord) in bold in the given colour.
        /// </summary>
        public static string HTMLHightlightWordInSampledText(string Text, int Position, int WordLength, int SamplingLength, bool MatchCase, bool MatchWord, int HighlightCount, string HighlightColor)
        {
            if (string.IsNullOrEmpty(Text)) return "";
            Position = Math.Max(0, Math.Min(Position, Text.Length));
            WordLength = Math.Max(0, Math.Min(WordLength, Text.Length - Position));
            int Length = Math.Max(SamplingLength, WordLength);
            // Centres the window on the word, then pulls Start back so the sample keeps its full
            // length near the end of the text. With text length 100, Position 90, WordLength 5 and
            // SamplingLength 20: Start 83, End 100, Start 80, so the sample is 80..100.
            int Start = Math.Max(0, Position - (Length - WordLength) / 2);
            int End = Math.Min(Text.Length, Start + Length);
            Start = Math.Max(0, End - Length);
            string Sample = Text.Substring(Start, End - Start);

            // The word's index inside the sample. It stays first until the sort and is the main
            // match the others are measured against.
            var Highlights = new List<int> { Position - Start };
            List<int> Others = null;
            if (WordLength > 0 && SearchText(Text.Substring(Position, WordLength), Sample, ref Others, MatchCase, MatchWord))
                foreach (int Other in Others)
                    if ((HighlightCount <= 0 || Highlights.Count < HighlightCount) && !Highlights.Contains(Other) && Math.Abs(Other - Highlights[0]) >= WordLength) Highlights.Add(Other);
            Highlights.Sort();

            var Html = new StringBuilder(Start > 0 ? "..." : "");
            int Cursor = 0;
            foreach (int Highlight in Highlights)
            {
                // A highlight that starts inside the previous bold span is skipped, so the Append
                // count never goes negative.
                if (Highlight < Cursor) continue;
                Html.Append(Sample, Cursor, Highlight - Cursor);
                Html.Append("<b><font color=\"" + HighlightColor + "\">" + Sample.Substring(Highlight, WordLength) + "</font></b>");
                Cursor = Highlight + WordLength;
            }
            Html.Append(Sample.Substring(Cursor));
            if (End < Text.Length) Html.Append("...");
            // "\r\n" must be replaced before "\n"; the other order would leave a stray "\r" before
            // each <br>.
            return Html.ToString().Replace("\r\n", NEWLINE).Replace("\n", NEWLINE);
        }

        private static bool IsWholeWord(string Text, int Start, int Length)
        {
            // Any character that is not a letter or digit is a boundary, so "cat" is a whole word
            // in "cat_s".
            bool Before = Start == 0 || !char.IsLetterOrDigit(Text[Start - 1]);
            bool After = Start + Length >= Text.Length || !char.IsLetterOrDigit(Text[Start + Length]);
            return Before && After;
        }

        #endregion Search

        #region Time and Keys

        /// <summary>
        /// A file-name-safe time stamp (yyyyMMdd and/or HHmmss, no "_"), read back by ReadTimeStamp.
        /// </summary>
        public static string CreateTimeStamp(DateTime Time, bool IncludeDate, bool IncludeTime)
        {
            // With both flags false the stamp is "". With both set it is 14 digits.
            return (IncludeDate ? DeflateTime(Time, true) : "") + (IncludeTime ? DeflateTime(Time, false) : "");
        }
        /// <summary>
        /// Reads a time stamp made by CreateTimeStamp.
        /// </summary>
        public static DateTime ReadTimeStamp(string Stamp)
        {
            Stamp = (Stamp ?? "").Trim();
            // The format is chosen by length: 14 digits is date and time, 8 is date only, and
            // anything else is read as time only, so a malformed stamp throws FormatException. A
            // time-only stamp gets today's date.
            string Format = Stamp.Length == 14 ? "yyyyMMddHHmmss" : Stamp.Length == 8 ? "yyyyMMdd" : "HHmmss";
            return DateTime.ParseExact(Stamp, Format, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Compact digits of a time's date part (yyyyMMdd) or time part (HHmmss).
        /// </summary>
        public static string DeflateTime(DateTime Time, bool DatePart)
        {
            // Invariant culture keeps the digits and the Gregorian year independent of the
            // device's settings, so the stamp reads back anywhere.
            return Time.ToString(DatePart ? "yyyyMMdd" : "HHmmss", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Whether the date lies after now.
        /// </summary>
        public static bool IsFutureDate(DateTime D)
        {
            return D > DateTime.Now;
        }
        /// <summary>
        /// Whether the date is today.
        /// </summary>
        public static bool IsToday(DateTime D)
        {
            // Only the date parts are compared, so any time today counts.
            return D.Date == DateTime.Today;
        }
        /// <summary>
        /// Whether the first date is newer than the second.
        /// </summary>
        public static bool IsNewFromDate(DateTime NewDate, DateTime OldDate)
        {
            return NewDate > OldDate;
        }
        /// <summary>
        /// A random key of the given length: letters and digits, or letters only.
        /// </summary>
        public static string CreateRandomKey(int Length, KeyTypes Type = KeyTypes.AlphaNumeric)
        {
            const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            string Alphabet = Type == KeyTypes.Alphabetical ? Letters : Letters + "0123456789";
            var Key = new StringBuilder();
            // System.Random is not thread-safe, so the shared instance is always used under a
            // lock. A Length of zero or less gives "".
            lock (Randomizer)
                for (int i = 0; i < Length; i++) Key.Append(Alphabet[Randomizer.Next(Alphabet.Length)]);
            return Key.ToString();
        }
        /// <summary>
        /// A random integer from Min to Max (both included).
        /// </summary>
        public static int CreateRandomNumber(int Min, int Max)
        {
            lock (Randomizer)
                return Randomizer.Next(Math.Min(Min, Max), Math.Max(Min, Max) + 1);
        }

        #endregion Time and Keys

        #region Screen

        /// <summary>
        /// Screen size (width, height) in dp, or in pixels when InPixels is set.
        /// </summary>
        public static Android.Graphics.Point ScreenSize(Activity Parent = null, bool InPixels = false)
        {
            var Metrics = AppResources(Parent).DisplayMetrics;
            // Density is pixels per dp: 1080 pixels at density 2.625 is 411 dp (411.43 truncated).
            float Scale = InPixels ? 1f : Metrics.Density;
            return new Android.Graphics.Point((int)(Metrics.WidthPixels / Scale), (int)(Metrics.HeightPixels / Scale));
        }
        /// <summary>
        /// Screen width in pixels (InPixels) or dp.
        /// </summary>
        public static int ScreenWidth(bool InPixels)
        {
            return ScreenSize(null, InPixels).X;
        }
        /// <summary>
        /// Screen height in pixels (InPixels) or dp.
        /// </summary>
        public static int ScreenHeight(bool InPixels)
        {
            return ScreenSize(null, InPixels).Y;
        }
        /// <summary>
        /// Converts dp to pixels.
        /// </summary>
        public static int ToPixels(float Dp)
        {
            // This rounds rather than truncates: 16 dp at density 2.625 is 42 pixels.
            return (int)Math.Round(Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, Dp, AppResources().DisplayMetrics));
        }
        /// <summary>
        /// Whether the activity is in portrait orientation.
        /// </summary>
        public static bool IsPotriatMode(Activity Parent)
        {
            return AppResources(Parent).Configuration.Orientation == Android.Content.Res.Orientation.Portrait;
        }
        /// <summary>
        /// Whether the device has a camera.
        /// </summary>
        public static bool DeviceHasCamera()
        {
            // Falls back to the application when no activity is current.
            Context Host = (Context)CurrentActivity ?? Application.Context;
            return Host.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCamera);
        }

        private static Android.Content.Res.Resources AppResources(Context Parent = null)
        {
            // Parent is used first, then the current activity, then the application.
            return (Parent ?? (Context)CurrentActivity ?? Application.Context).Resources;
        }

        #endregion Screen

        #region Views

        /// <summary>
        /// Sets the text of a view, rendering HTML text.
        /// </summary>
        public static void SetText(TextView View, string Text)
        {
            if (View == null) return;
            if (IsHTMLText(Text)) View.SetText(Android.Text.Html.FromHtml(Text), TextView.BufferType.Spannable);
            else View.Text = Text ?? "";
        }
        /// <summary>
        /// Sets the text of a view (rendering HTML text), its tag when Parent is given, shows it when
        /// HighlightMatches is set (else hides it) and enables it when ShowAsText is set (else makes it read-only).
        /// </summary>
        public static void SetText(TextView View, string Text, Java.Lang.Object Parent, bool HighlightMatches, bool ShowAsText)
        {
            if (View == null) return;
            SetText(View, Text);
            if (Parent != null) View.Tag = Parent;
            View.Visibility = HighlightMatches ? ViewStates.Visible : ViewStates.Gone;
            View.Enabled = ShowAsText;
        }
        /// <summary>
        /// Applies a text style resource to a view.
        /// </summary>
        public static void SetTextAppearance(TextView View, int StyleResourceId)
        {
            if (View == null) return;
            View.SetTextAppearance(View.Context ?? CurrentActivity, StyleResourceId);
        }
        /// <summary>
        /// Sets a list's height to fit its items (at most maximumitems of them when not negative),
        /// each ItemHeight pixels high, or measured when ItemHeight is 0.
        /// </summary>
        public static void FitListViewHeightToItems(ListView List, int ItemHeight = 0, int maximumitems = -1)
        {
            var Adapter = List?.Adapter;
            if (Adapter == null) return;
            // A negative maximumitems counts every item.
            int Count = (maximumitems >= 0) ? Math.Min(Adapter.Count, maximumitems) : Adapter.Count;
            int Height = 0;
            for (int i = 0; i < Count; i++)
            {
                // A fixed ItemHeight avoids creating a view for each item.
                if (ItemHeight > 0) { Height += ItemHeight; continue; }
                View Item = Adapter.GetView(i, null, List);
                // Measure(0, 0) asks each item for its natural size.
                Item.Measure(0, 0);
                Height += Item.MeasuredHeight;
            }
            // The list must already have layout parameters.
            List.LayoutParameters.Height = Height;
            List.RequestLayout();
        }
        /// <summary>
        /// Shows the next item of a flipper, sliding in from the right.
        /// </summary>
        public static void FlipToNext(Activity Parent, AdapterViewFlipper Flipper)
        {
            Flipper.SetInAnimation(Parent, Resource.Animation.slide_in_right);
            Flipper.SetOutAnimation(Parent, Resource.Animation.slide_out_left);
            Flipper.ShowNext();
        }
        /// <summary>
        /// Shows the previous item of a flipper, sliding in from the left.
        /// </summary>
        public static void FlipToPrevious(Activity Parent, AdapterViewFlipper Flipper)
        {
            Flipper.SetInAnimation(Parent, Resource.Animation.slide_in_left);
            Flipper.SetOutAnimation(Parent, Resource.Animation.slide_out_right);
            Flipper.ShowPrevious();
        }
        /// <summary>
        /// Moves a flipper of Count items from FromIndex to ToIndex: by FlipNext / FlipPrevious for a
        /// neighbouring item (wrapping around), otherwise directly.
        /// </summary>
        public static void FlipTo(Activity Parent, AdapterViewFlipper Flipper, int ToIndex, int FromIndex, int Count, Action FlipNext, Action FlipPrevious)
        {
            if (ToIndex == FromIndex) return;
            // Next is tested before previous, so with two items both 0→1 and 1→0 flip to the next
            // item. Moving from the last item to the first is also a next.
            if (ToIndex == FromIndex + 1 || (Count > 1 && FromIndex == Count - 1 && ToIndex == 0)) FlipNext?.Invoke();
            else if (ToIndex == FromIndex - 1 || (Count > 1 && FromIndex == 0 && ToIndex == Count - 1)) FlipPrevious?.Invoke();
            else Flipper.SetSelection(ToIndex);
        }

        #endregion Views

        #region Messages and Input

        /// <summary>
        /// Shows a toast (long when LongDuration is set).
        /// </summary>
        public static void Notify(Context Parent, string Message, bool LongDuration = false)
        {
            if (Parent == null) return;
            Action Show = () => Toast.MakeText(Parent, Message ?? "", LongDuration ? ToastLength.Long : ToastLength.Short).Show();
            // A toast must be shown on the UI thread; for an activity it is posted there, and any
            // other context shows it on the calling thread.
            if (Parent is Activity) ((Activity)Parent).RunOnUiThread(Show);
            else Show();
        }
        /// <summary>
        /// Shows a toast over the current activity.
        /// </summary>
        public static void Notify(string Message)
        {
            Notify(CurrentActivity, Message, false);
        }
        /// <summary>
        /// Hides the soft keyboard of a view.
        /// </summary>
        public static void HideKeyboard(Activity Parent, View View)
        {
            var Keyboard = Parent?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (Keyboard != null && View != null) Keyboard.HideSoftInputFromWindow(View.WindowToken, HideSoftInputFlags.None);
        }
        /// <summary>
        /// Shows the soft keyboard for a view.
        /// </summary>
        public static void ShowKeyboard(Activity Parent, View View)
        {
            var Keyboard = Parent?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (Keyboard != null && View != null) Keyboard.ShowSoftInput(View, ShowFlags.Implicit);
        }
        /// <summary>
        /// Copies a text to the clipboard.
        /// </summary>
        public static void CopyToClipboard(Activity Parent, string Text)
        {
            var Clipboard = Parent?.GetSystemService(Context.ClipboardService) as ClipboardManager;
            if (Clipboard != null) Clipboard.PrimaryClip = ClipData.NewPlainText("Text", Text ?? "");
        }
        /// <summary>
        /// Opens an e-mail to the recipients through the phone's mail apps; shows ErrorMessage when that fails.
        /// </summary>
        public static void ComposeEmail(Activity Parent, List<string> To, string Subject, string Body, string ErrorMessage)
        {
            try
            {
                var Email = new Intent(Intent.ActionSend);
                // ExtraEmail takes a string array.
                Email.PutExtra(Intent.ExtraEmail, (To ?? new List<string>()).ToArray());
                Email.PutExtra(Intent.ExtraSubject, Subject ?? "");
                Email.PutExtra(Intent.ExtraText, Body ?? "");
                // This MIME type narrows the chooser to mail apps.
                Email.SetType("message/rfc822");
                // Any failure, such as no app to handle the mail or a null Parent, ends in
                // ErrorMessage.
                Parent.StartActivity(Intent.CreateChooser(Email, "Send Email"));
            }
            catch
            {
                Notify(Parent, ErrorMessage, true);
            }
        }
        /// <summary>
        /// Creates and shows a progress dialog with the message.
        /// </summary>
        public static ProgressDialog ShowProgressDialog(Activity Parent, string Message)
        {
            var Dialog = new ProgressDialog(Parent);
            Dialog.SetMessage(Message ?? "");
            // The user cannot cancel it, so it stays up until CloseProgressDialog.
            Dialog.SetCancelable(false);
            Dialog.Show();
            return Dialog;
        }
        /// <summary>
        /// Changes the message of a progress dialog (on the UI thread).
        /// </summary>
        public static void UpdateProgressDialogMessage(Activity Parent, ProgressDialog Dialog, string Message)
        {
            // RunOnUiThread lets background tasks update the dialog.
            if (Parent != null && Dialog != null) Parent.RunOnUiThread(() => Dialog.SetMessage(Message ?? ""));
        }
        /// <summary>
        /// Dismisses a progress dialog (on the UI thread).
        /// </summary>
        public static void CloseProgressDialog(Activity Parent, ProgressDialog Dialog)
        {
            if (Parent != null && Dialog != null) Parent.RunOnUiThread(() => Dialog.Dismiss());
        }

        #endregion Messages and Input

        #region Choosing Files

        /// <summary>
        /// Asks the phone for a file to open or create, an image from the gallery, or a camera capture
        /// (written to Data, else to a new file), with request code (int)Reason. The activity's
        /// OnActivityResult passes the result to FinishChooseFile, which calls OnChosen.
        /// </summary>
        public static void StartChooseFile(Activity Parent, ChooseFileReasons Reason, EventHandler<Android.Net.Uri> OnChosen, string MimeType, string DefaultName, string Title = "", string Data = "")
        {
            string Type = string.IsNullOrEmpty(MimeType) ? "*/*" : MimeType;
            Intent Request;
            switch (Reason)
            {
                case ChooseFileReasons.Save:
                    Request = new Intent(Intent.ActionCreateDocument);
                    Request.SetType(Type);
                    Request.PutExtra(Intent.ExtraTitle, DefaultName ?? "");
                    break;
                case ChooseFileReasons.SelectImage:
                    Request = new Intent(Intent.ActionGetContent);
                    // The gallery defaults to images of any type.
                    Request.SetType(string.IsNullOrEmpty(MimeType) ? "image/*" : MimeType);
                    Request = Intent.CreateChooser(Request, Title ?? "");
                    break;
                case ChooseFileReasons.CaptureImage:
                    // The camera writes to the address given in ExtraOutput, so the target path is
                    // chosen here and kept in CameraCapturePath until the result arrives. The
                    // default name is 20 random letters and digits.
                    CameraCapturePath = string.IsNullOrEmpty(Data) ? CreateFile(App.ConsultationImagesFolder, CreateRandomKey(20), "jpg") : Data;
                    EnsureFolder(CameraCapturePath);
                    Request = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                    // Another app is given the file as a content address through the FileProvider,
                    // whose authority must be the package name + ".fileprovider". A file address
                    // cannot be shared with another app on newer Android.
                    Request.PutExtra(Android.Provider.MediaStore.ExtraOutput, Android.Support.V4.Content.FileProvider.GetUriForFile(Parent, Parent.PackageName + ".fileprovider", new Java.IO.File(CameraCapturePath)));
                    // Lets the camera app write to that address.
                    Request.AddFlags(ActivityFlags.GrantWriteUriPermission);
                    break;
                default:
                    Request = new Intent(Intent.ActionOpenDocument);
                    Request.SetType(Type);
                    break;
            }
            // Only one request is pending at a time; a new one replaces the callback of the last.
            ChooseFileCallback = OnChosen;
            ChooseFileSender = Parent;
            Parent.StartActivityForResult(Request, (int)Reason);
        }
        /// <summary>
        /// Completes the pending StartChooseFile request: calls its callback with the chosen file (not when cancelled, i.e. null).
        /// </summary>
        public static void FinishChooseFile(Android.Net.Uri Result)
        {
            // The pending callback is cleared before it runs, so a cancelled request (null) is
            // dropped and a callback that starts a new choice keeps its own.
            var Callback = ChooseFileCallback;
            ChooseFileCallback = null;
            if (Result != null) Callback?.Invoke(ChooseFileSender, Result);
        }
        /// <summary>
        /// Keeps the app's right to read and write a chosen document (a content address); for a plain file, makes sure that its folder exists.
        /// </summary>
        public static void RequestFileTypePermission(Activity Parent, Android.Net.Uri Uri)
        {
            // Keeps access to a content address across restarts. Android allows this only for
            // addresses that carry a persistable grant, such as those from ActionOpenDocument and
            // ActionCreateDocument.
            if (Uri?.Scheme == "content") Parent.ContentResolver.TakePersistableUriPermission(Uri, ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
            else if (!string.IsNullOrEmpty(Uri?.Path)) EnsureFolder(Uri.Path);
        }
        /// <summary>
        /// The file name of a chosen file.
        /// </summary>
        public static string FileName(Activity Parent, Android.Net.Uri Uri)
        {
            if (Uri == null) return "";
            // An address without a path falls back to the whole address text.
            return System.IO.Path.GetFileName(string.IsNullOrEmpty(Uri.Path) ? Uri.ToString() : Uri.Path);
        }
        /// <summary>
        /// The file Uri of a path.
        /// </summary>
        public static Android.Net.Uri ToUri(string Path)
        {
            return Android.Net.Uri.FromFile(new Java.IO.File(Path));
        }

        #endregion Choosing Files
    }
}
