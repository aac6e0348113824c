// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Content
{
	#region Context

	/// <summary>An application environment: services, assets, resources and activity starts.</summary>
	public abstract class Context : Java.Lang.Object
	{
		/// <summary>Service name of the layout inflater.</summary>
		public const string LayoutInflaterService = "layout_inflater";
		/// <summary>Service name of the telephony manager.</summary>
		public const string TelephonyService = "phone";
		/// <summary>Service name of the clipboard.</summary>
		public const string ClipboardService = "clipboard";
		/// <summary>Service name of the input method manager.</summary>
		public const string InputMethodService = "input_method";
		/// <summary>Service name of the window manager.</summary>
		public const string WindowService = "window";

		static readonly ClipboardManager Clipboard = new ClipboardManager();
		static readonly ContentResolver Resolver = new ContentResolver();

		/// <summary>Returns the named system service.</summary>
		public virtual Java.Lang.Object GetSystemService(string Name)
		{
			switch (Name)
			{
				case LayoutInflaterService: return new LayoutInflater(this);
				case ClipboardService: return Clipboard;
				case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
				case WindowService: return new AndroidHost.WindowManagerImpl();
				case TelephonyService:
					Type T = typeof(Context).Assembly.GetType("Android.Telephony.TelephonyManager");
					return T == null ? null : (Java.Lang.Object)Activator.CreateInstance(T, true);
			}
			return null;
		}

		/// <summary>The app's assets (Assets/ beside the app).</summary>
		public virtual AssetManager Assets { get { return AssetManager.Instance; } }
		/// <summary>The content resolver.</summary>
		public virtual ContentResolver ContentResolver { get { return Resolver; } }
		/// <summary>The app's resources (display metrics, configuration).</summary>
		public virtual Resources Resources { get { return Resources.System; } }
		/// <summary>The package manager.</summary>
		public virtual PackageManager PackageManager { get { return PackageManager.Instance; } }
		/// <summary>The package name.</summary>
		public virtual string PackageName { get { return "com.belrodex.poultrydiseasecenter"; } }
		/// <summary>The application context.</summary>
		public virtual Context ApplicationContext { get { return Android.App.Application.Context; } }

		/// <summary>Starts the activity that the intent names (on the UI thread, posted).</summary>
		public virtual void StartActivity(Intent Intent) { AndroidHost.Phone.StartFromIntent(Intent, null, -1); }

		/// <summary>Starts an activity by type.</summary>
		public virtual void StartActivity(Type Type) { StartActivity(new Intent(this, Type)); }
	}

	#endregion

	#region Intent

	/// <summary>Flags of an intent.</summary>
	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 1, GrantWriteUriPermission = 2, GrantPersistableUriPermission = 64,
		NoHistory = 1073741824, ClearTop = 67108864, NewTask = 268435456, ClearTask = 32768
	}

	/// <summary>An intent: target activity or action, data, type, categories and extras.</summary>
	public class Intent : Java.Lang.Object
	{
		/// <summary>Standard actions.</summary>
		public const string ActionMain = "android.intent.action.MAIN", ActionView = "android.intent.action.VIEW",
			ActionSend = "android.intent.action.SEND", ActionSendto = "android.intent.action.SENDTO",
			ActionSendMultiple = "android.intent.action.SEND_MULTIPLE", ActionChooser = "android.intent.action.CHOOSER",
			ActionPick = "android.intent.action.PICK", ActionGetContent = "android.intent.action.GET_CONTENT",
			ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT", ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT",
			ActionDial = "android.intent.action.DIAL";
		/// <summary>Standard categories.</summary>
		public const string CategoryDefault = "android.intent.category.DEFAULT", CategoryOpenable = "android.intent.category.OPENABLE",
			CategoryLauncher = "android.intent.category.LAUNCHER";
		/// <summary>Standard extras.</summary>
		public const string ExtraEmail = "android.intent.extra.EMAIL", ExtraCc = "android.intent.extra.CC", ExtraBcc = "android.intent.extra.BCC",
			ExtraSubject = "android.intent.extra.SUBJECT", ExtraText = "android.intent.extra.TEXT", ExtraStream = "android.intent.extra.STREAM",
			ExtraTitle = "android.intent.extra.TITLE", ExtraIntent = "android.intent.extra.INTENT", ExtraMimeTypes = "android.intent.extra.MIME_TYPES",
			ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE", ExtraLocalOnly = "android.intent.extra.LOCAL_ONLY";

		/// <summary>An empty intent.</summary>
		public Intent() { }
		/// <summary>An intent for an action.</summary>
		public Intent(string Action) { this.Action = Action; }
		/// <summary>An intent for an action on data.</summary>
		public Intent(string Action, Android.Net.Uri Uri) { this.Action = Action; Data = Uri; }
		/// <summary>An intent that starts the given activity class.</summary>
		public Intent(Context PackageContext, Type Type) { Component = Type; }

		/// <summary>The activity class to start, if explicit.</summary>
		public Type Component { get; set; }
		/// <summary>The action.</summary>
		public string Action { get; set; }
		/// <summary>The data uri.</summary>
		public Android.Net.Uri Data { get; set; }
		/// <summary>The MIME type.</summary>
		public string Type { get; set; }
		/// <summary>The flags.</summary>
		public ActivityFlags Flags { get; set; }
		/// <summary>The categories.</summary>
		public ICollection<string> Categories { get; } = new List<string>();
		/// <summary>The extras (null when none).</summary>
		public Bundle Extras { get; private set; }

		Bundle Bag { get { return Extras ?? (Extras = new Bundle()); } }

		/// <summary>Adds a string extra.</summary>
		public Intent PutExtra(string Name, string Value) { Bag.PutString(Name, Value); return this; }
		/// <summary>Adds a string array extra.</summary>
		public Intent PutExtra(string Name, string[] Value) { Bag.Put(Name, Value); return this; }
		/// <summary>Adds an int extra.</summary>
		public Intent PutExtra(string Name, int Value) { Bag.PutInt(Name, Value); return this; }
		/// <summary>Adds a long extra.</summary>
		public Intent PutExtra(string Name, long Value) { Bag.PutLong(Name, Value); return this; }
		/// <summary>Adds a bool extra.</summary>
		public Intent PutExtra(string Name, bool Value) { Bag.PutBoolean(Name, Value); return this; }
		/// <summary>Adds an object extra (uri, intent, bitmap).</summary>
		public Intent PutExtra(string Name, Java.Lang.Object Value) { Bag.Put(Name, Value); return this; }
		/// <summary>Adds a bundle of extras.</summary>
		public Intent PutExtras(Bundle Extras) { Bag.PutAll(Extras); return this; }

		/// <summary>Reads a string extra.</summary>
		public string GetStringExtra(string Name) { return Extras?.GetString(Name); }
		/// <summary>Reads a string array extra.</summary>
		public string[] GetStringArrayExtra(string Name) { return Extras?.GetStringArray(Name); }
		/// <summary>Reads an int extra.</summary>
		public int GetIntExtra(string Name, int DefaultValue) { return Extras == null ? DefaultValue : Extras.GetInt(Name, DefaultValue); }
		/// <summary>Reads a long extra.</summary>
		public long GetLongExtra(string Name, long DefaultValue) { return Extras == null ? DefaultValue : Extras.GetLong(Name, DefaultValue); }
		/// <summary>Reads a bool extra.</summary>
		public bool GetBooleanExtra(string Name, bool DefaultValue) { return Extras == null ? DefaultValue : Extras.GetBoolean(Name, DefaultValue); }
		/// <summary>Whether the extra exists.</summary>
		public bool HasExtra(string Name) { return Extras != null && Extras.ContainsKey(Name); }

		/// <summary>Adds a category.</summary>
		public Intent AddCategory(string Category) { Categories.Add(Category); return this; }
		/// <summary>Sets the MIME type.</summary>
		public Intent SetType(string Type) { this.Type = Type; return this; }
		/// <summary>Sets the action.</summary>
		public Intent SetAction(string Action) { this.Action = Action; return this; }
		/// <summary>Sets the data uri.</summary>
		public Intent SetData(Android.Net.Uri Data) { this.Data = Data; return this; }
		/// <summary>Sets data and type.</summary>
		public Intent SetDataAndType(Android.Net.Uri Data, string Type) { this.Data = Data; this.Type = Type; return this; }
		/// <summary>Replaces the flags.</summary>
		public Intent SetFlags(ActivityFlags Flags) { this.Flags = Flags; return this; }
		/// <summary>Adds flags.</summary>
		public Intent AddFlags(ActivityFlags Flags) { this.Flags |= Flags; return this; }

		/// <summary>Wraps an intent in a chooser.</summary>
		public static Intent CreateChooser(Intent Target, string Title)
		{
			Intent Chooser = new Intent(ActionChooser);
			Chooser.PutExtra(ExtraIntent, Target);
			Chooser.PutExtra(ExtraTitle, Title);
			return Chooser;
		}

		/// <summary>The action or component, for printing.</summary>
		public override string ToString() { return "Intent " + (Action ?? Component?.Name) + (Data != null ? " " + Data.Path : ""); }
	}

	#endregion

	#region Content resolver, clipboard, dialog keys

	/// <summary>Opens uris as files (the uri's Path).</summary>
	public class ContentResolver : Java.Lang.Object
	{
		/// <summary>Opens the uri's file for reading.</summary>
		public Stream OpenInputStream(Android.Net.Uri Uri) { return File.OpenRead(Uri.Path); }
		/// <summary>Opens the uri's file for writing (truncated).</summary>
		public Stream OpenOutputStream(Android.Net.Uri Uri) { return File.Create(Uri.Path); }
		/// <summary>Opens the uri's file for writing in a mode ("w", "wa", "rwt").</summary>
		public Stream OpenOutputStream(Android.Net.Uri Uri, string Mode)
		{
			return Mode != null && Mode.Contains("a") ? new FileStream(Uri.Path, FileMode.Append) : File.Create(Uri.Path);
		}
		/// <summary>Keeps access to a document uri (always allowed here).</summary>
		public void TakePersistableUriPermission(Android.Net.Uri Uri, ActivityFlags ModeFlags) { }
	}

	/// <summary>Clip data: a list of text items.</summary>
	public class ClipData : Java.Lang.Object
	{
		/// <summary>One clip item.</summary>
		public class Item : Java.Lang.Object
		{
			/// <summary>A text item.</summary>
			public Item(string Text) { this.Text = Text; }
			/// <summary>The text.</summary>
			public string Text { get; private set; }
		}

		readonly List<Item> Items = new List<Item>();

		/// <summary>The label.</summary>
		public string Label { get; private set; }
		/// <summary>Number of items.</summary>
		public int ItemCount { get { return Items.Count; } }
		/// <summary>The item at an index.</summary>
		public Item GetItemAt(int Index) { return Items[Index]; }

		/// <summary>A plain-text clip.</summary>
		public static ClipData NewPlainText(string Label, string Text)
		{
			ClipData Clip = new ClipData { Label = Label };
			Clip.Items.Add(new Item(Text));
			return Clip;
		}
	}

	/// <summary>The clipboard; the host reads its text through Phone.ClipboardText.</summary>
	public class ClipboardManager : Java.Lang.Object
	{
		ClipData Clip;

		/// <summary>The primary clip.</summary>
		public ClipData PrimaryClip
		{
			get { return Clip; }
			set { Clip = value; AndroidHost.Phone.ClipboardText = value != null && value.ItemCount > 0 ? value.GetItemAt(0).Text : null; }
		}
		/// <summary>Whether a clip exists.</summary>
		public bool HasPrimaryClip { get { return Clip != null; } }
		/// <summary>The clip's text (older API).</summary>
		public string Text
		{
			get { return AndroidHost.Phone.ClipboardText; }
			set { PrimaryClip = ClipData.NewPlainText("", value); }
		}
	}

	/// <summary>Arguments of Dialog.KeyPress.</summary>
	public class DialogKeyEventArgs : EventArgs
	{
		/// <summary>Creates the arguments.</summary>
		public DialogKeyEventArgs(bool Handled, Keycode KeyCode, KeyEvent Event) { this.Handled = Handled; this.KeyCode = KeyCode; this.Event = Event; }
		/// <summary>Whether the key was consumed.</summary>
		public bool Handled { get; set; }
		/// <summary>The key.</summary>
		public Keycode KeyCode { get; private set; }
		/// <summary>The key event.</summary>
		public KeyEvent Event { get; private set; }
	}

	#endregion
}

namespace Android.Content.PM
{
	/// <summary>Configuration changes an activity handles itself.</summary>
	[Flags]
	public enum ConfigChanges
	{
		Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenLayout = 256, ScreenSize = 1024
	}

	/// <summary>Screen orientation of an activity.</summary>
	public enum ScreenOrientation
	{
		Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4
	}

	/// <summary>Permission result.</summary>
	public enum Permission
	{
		Granted = 0, Denied = -1
	}

	/// <summary>Package manager: device features.</summary>
	public class PackageManager : Java.Lang.Object
	{
		/// <summary>Feature names.</summary>
		public const string FeatureCamera = "android.hardware.camera", FeatureCameraAny = "android.hardware.camera.any";
		internal static readonly PackageManager Instance = new PackageManager();

		/// <summary>The stand-in phone has a camera (the host hands in the photo).</summary>
		public bool HasSystemFeature(string Name) { return Name != null && Name.StartsWith("android.hardware.camera"); }
	}
}

namespace Android.Content.Res
{
	/// <summary>Opens files under Assets/ in the app's folder.</summary>
	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager();
		static string Root { get { return Path.Combine(AndroidHost.Res.AppFolder, "Assets"); } }

		/// <summary>Opens an asset for reading.</summary>
		public Stream Open(string FileName) { return File.OpenRead(Path.Combine(Root, FileName)); }

		/// <summary>Lists the assets in a folder.</summary>
		public string[] List(string FolderPath)
		{
			string Folder = Path.Combine(Root, FolderPath ?? "");
			if (!Directory.Exists(Folder)) return new string[0];
			List<string> Names = new List<string>();
			foreach (string Entry in Directory.GetFileSystemEntries(Folder)) Names.Add(Path.GetFileName(Entry));
			Names.Sort(StringComparer.Ordinal);
			return Names.ToArray();
		}
	}

	/// <summary>Screen orientation in a configuration.</summary>
	public enum Orientation
	{
		Undefined = 0, Portrait = 1, Landscape = 2
	}

	/// <summary>Device configuration (a portrait phone).</summary>
	public class Configuration : Java.Lang.Object
	{
		/// <summary>The orientation.</summary>
		public Orientation Orientation { get; set; } = Orientation.Portrait;
	}

	/// <summary>App resources: display metrics and configuration.</summary>
	public class Resources : Java.Lang.Object
	{
		/// <summary>The system resources.</summary>
		public static Resources System { get; } = new Resources();
		/// <summary>The display metrics.</summary>
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
		/// <summary>The configuration.</summary>
		public Configuration Configuration { get; } = new Configuration();
	}
}
