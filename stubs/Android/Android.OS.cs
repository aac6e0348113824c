// Stand-in for Mono.Android's Android.OS namespace (Bundle, Handler, Looper, Build, Environment).
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.OS
{
	/// <summary>A key/value bag of extras and saved state.</summary>
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		/// <summary>An empty bundle.</summary>
		public Bundle() { }

		internal void Put(string Key, object Value) { lock (Values) Values[Key] = Value; }
		internal void PutAll(Bundle Other) { if (Other != null) foreach (var Pair in Other.Values) Put(Pair.Key, Pair.Value); }
		T Read<T>(string Key, T DefaultValue)
		{
			object Value;
			lock (Values) if (Key != null && Values.TryGetValue(Key, out Value) && Value is T) return (T)Value;
			return DefaultValue;
		}

		/// <summary>Whether the key exists.</summary>
		public bool ContainsKey(string Key) { lock (Values) return Values.ContainsKey(Key); }
		/// <summary>The keys.</summary>
		public ICollection<string> KeySet() { lock (Values) return new List<string>(Values.Keys); }
		/// <summary>Number of entries.</summary>
		public int Size() { lock (Values) return Values.Count; }

		/// <summary>Reads a value as a Java object (texts and numbers as Java strings).</summary>
		public Java.Lang.Object Get(string Key)
		{
			object Value = Read<object>(Key, null);
			return Value == null ? null : Value as Java.Lang.Object ?? new Java.Lang.String(Value.ToString());
		}

		/// <summary>Stores an int.</summary>
		public void PutInt(string Key, int Value) { Put(Key, Value); }
		/// <summary>Stores a long.</summary>
		public void PutLong(string Key, long Value) { Put(Key, Value); }
		/// <summary>Stores a string.</summary>
		public void PutString(string Key, string Value) { Put(Key, Value); }
		/// <summary>Stores a bool.</summary>
		public void PutBoolean(string Key, bool Value) { Put(Key, Value); }
		/// <summary>Stores a string array.</summary>
		public void PutStringArray(string Key, string[] Value) { Put(Key, Value); }

		/// <summary>Reads an int (0 when absent).</summary>
		public int GetInt(string Key) { return Read(Key, 0); }
		/// <summary>Reads an int.</summary>
		public int GetInt(string Key, int DefaultValue) { return Read(Key, DefaultValue); }
		/// <summary>Reads a long.</summary>
		public long GetLong(string Key, long DefaultValue = 0) { return Read(Key, DefaultValue); }
		/// <summary>Reads a string (null when absent).</summary>
		public string GetString(string Key) { return Read<string>(Key, null); }
		/// <summary>Reads a string.</summary>
		public string GetString(string Key, string DefaultValue) { return Read(Key, DefaultValue); }
		/// <summary>Reads a bool (false when absent).</summary>
		public bool GetBoolean(string Key) { return Read(Key, false); }
		/// <summary>Reads a bool.</summary>
		public bool GetBoolean(string Key, bool DefaultValue) { return Read(Key, DefaultValue); }
		/// <summary>Reads a string array.</summary>
		public string[] GetStringArray(string Key) { return Read<string[]>(Key, null); }
	}

	/// <summary>Token of a window (for the input method manager).</summary>
	public interface IBinder
	{
	}

	/// <summary>The UI thread's message loop.</summary>
	public sealed class Looper : Java.Lang.Object
	{
		/// <summary>The main (UI) looper.</summary>
		public static Looper MainLooper { get; } = new Looper();
		/// <summary>The looper of the calling thread (null off the UI thread).</summary>
		public static Looper MyLooper() { return AndroidHost.UiLoop.IsUiThread ? MainLooper : null; }
	}

	/// <summary>Posts work to the UI thread, now or after a delay (wall clock).</summary>
	public class Handler : Java.Lang.Object
	{
		/// <summary>A handler on the UI thread.</summary>
		public Handler() { AndroidHost.UiLoop.Ensure(); }
		/// <summary>A handler on the given looper (always the UI thread here).</summary>
		public Handler(Looper Looper) : this() { }

		/// <summary>Runs the action on the UI thread.</summary>
		public bool Post(Action Action) { AndroidHost.UiLoop.Post(Action, 0); return true; }
		/// <summary>Runs the action on the UI thread after DelayMillis.</summary>
		public bool PostDelayed(Action Action, long DelayMillis) { AndroidHost.UiLoop.Post(Action, DelayMillis); return true; }
	}

	/// <summary>Android API levels.</summary>
	public enum BuildVersionCodes
	{
		Base = 1, Froyo = 8, Gingerbread = 9, Honeycomb = 11, IceCreamSandwich = 14, JellyBean = 16, Kitkat = 19,
		Lollipop = 21, M = 23, N = 24, O = 26, P = 28
	}

	/// <summary>The device's identity (fixed, deterministic values).</summary>
	public static class Build
	{
		/// <summary>Maker.</summary>
		public static string Manufacturer { get { return "StandInPhone"; } }
		/// <summary>Model.</summary>
		public static string Model { get { return "StandIn Model 1"; } }
		/// <summary>Product.</summary>
		public static string Product { get { return "standin_product"; } }
		/// <summary>Brand.</summary>
		public static string Brand { get { return "StandIn"; } }
		/// <summary>Device.</summary>
		public static string Device { get { return "standin"; } }
		/// <summary>Serial number.</summary>
		public static string Serial { get { return "STANDIN0000000001"; } }

		/// <summary>The OS version (Android 9, API 28).</summary>
		public static class VERSION
		{
			/// <summary>API level.</summary>
			public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.P; } }
			/// <summary>API level as text.</summary>
			public static string Sdk { get { return "28"; } }
			/// <summary>Release name.</summary>
			public static string Release { get { return "9"; } }
		}
	}

	/// <summary>Storage folders. External storage is a folder beside the app's private folder (HOME).</summary>
	public static class Environment
	{
		/// <summary>The shared storage folder: "&lt;HOME&gt;.sdcard", created on demand.</summary>
		public static Java.IO.File ExternalStorageDirectory
		{
			get
			{
				string Home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments).TrimEnd('/', '\\');
				string Folder = Home + ".sdcard";
				Directory.CreateDirectory(Folder);
				return new Java.IO.File(Folder);
			}
		}

		/// <summary>State of the external storage (always mounted).</summary>
		public static string ExternalStorageState { get { return MediaMounted; } }
		/// <summary>Mounted state.</summary>
		public const string MediaMounted = "mounted";
	}
}
