// Host side of the Android stand-in (no Android counterpart): the UI thread (a looper with a
// SynchronizationContext), resource lookup and inflation through the app's Resource class, the back
// stack and open windows, and Phone: the hooks the launcher and the tests use to see the screen and
// act as the phone's user.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace AndroidHost
{
	#region UI thread

	/// <summary>The UI thread: runs posted work in due-time order on the wall clock.</summary>
	internal static class UiLoop
	{
		/// <summary>
		/// Runs posted work on one background thread in due-time order, builds view trees and menus
		/// from the layout and menu XML named by the app's Resource constants, and keeps the
		/// activity back stack and open windows. Phone reads and drives all of this from other
		/// threads by posting through Run and waiting. The parts that stand in for Android's
		/// inflaters, menus and activity lifecycle are simpler than Android where noted.
		/// </summary>
		sealed class Item { public long Due, Seq; public Action Work; }

		sealed class UiContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback D, object State) { UiLoop.Post(() => D(State), 0); }
			public override void Send(SendOrPostCallback D, object State) { Phone.Run(() => D(State)); }
			public override SynchronizationContext CreateCopy() { return this; }
		}

		static readonly object Gate = new object();
		static readonly List<Item> Queue = new List<Item>();
		static readonly Stopwatch Clock = Stopwatch.StartNew();
		static Thread Ui;
		static long Counter;

		/// <summary>Milliseconds since start.</summary>
		public static long Now { get { return Clock.ElapsedMilliseconds; } }
		/// <summary>Whether the caller is the UI thread.</summary>
		public static bool IsUiThread { get { return Thread.CurrentThread == Ui; } }

		/// <summary>Starts the UI thread if needed.</summary>
		public static void Ensure()
		{
			lock (Gate)
			{
				if (Ui != null) return;
				Ui = new Thread(Loop) { IsBackground = true, Name = "Android UI" };
				Ui.Start();
			}
		}

		/// <summary>Queues work after a delay.</summary>
		public static void Post(Action Work, long DelayMillis)
		{
			Ensure();
			lock (Gate)
			{
				Queue.Add(new Item { Due = Now + Math.Max(0, DelayMillis), Seq = Counter++, Work = Work });
				Monitor.PulseAll(Gate);
			}
		}

		static void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new UiContext());
			while (true)
			{
				Item Next;
				lock (Gate)
				{
					while (true)
					{
						Next = null;
						foreach (Item I in Queue) if (Next == null || I.Due < Next.Due || (I.Due == Next.Due && I.Seq < Next.Seq)) Next = I;
						if (Next != null && Next.Due <= Now) { Queue.Remove(Next); break; }
						Monitor.Wait(Gate, Next == null ? Timeout.Infinite : (int)Math.Max(1, Next.Due - Now));
					}
				}
				try { Next.Work(); }
				catch (Exception E) { Phone.Report(E); }
			}
		}
	}

	#endregion

	#region Resources and inflation

	/// <summary>Resource names and values through the app's Resource class; layouts and menus from its files.</summary>
	internal static class Res
	{
		const string AndroidNs = "http://schemas.android.com/apk/res/android";
		static Type AppResource;
		static readonly Dictionary<string, Dictionary<int, string>> Names = new Dictionary<string, Dictionary<int, string>>();
		static readonly Dictionary<string, int> ExtraIds = new Dictionary<string, int>();
		static readonly Dictionary<string, Type> ViewTypes = new Dictionary<string, Type>();

		static Type FindResourceClass()
		{
			if (AppResource != null) return AppResource;
			foreach (Assembly A in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (A == typeof(Res).Assembly || A.IsDynamic) continue;
				string N = A.GetName().Name;
				if (N == "mscorlib" || N.StartsWith("System") || N.StartsWith("Microsoft") || N.StartsWith("xunit")) continue;
				Type[] Types;
				try { Types = A.GetTypes(); } catch (ReflectionTypeLoadException E) { Types = E.Types.Where(T => T != null).ToArray(); }
				foreach (Type T in Types)
					if (T.Name == "Resource" && T.GetNestedType("Layout") != null) return AppResource = T;
			}
			throw new InvalidOperationException("No Resource class with a nested Layout class is loaded.");
		}

		/// <summary>The app's folder: the one that holds the assembly of its Resource class, with its Resources and Assets.</summary>
		internal static string AppFolder { get { return Path.GetDirectoryName(FindResourceClass().Assembly.Location); } }

		static Dictionary<int, string> Table(string Kind)
		{
			lock (Names)
			{
				Dictionary<int, string> Map;
				if (Names.TryGetValue(Kind, out Map)) return Map;
				Map = new Dictionary<int, string>();
				Type Nested = FindResourceClass().GetNestedType(Kind);
				if (Nested != null)
					foreach (FieldInfo F in Nested.GetFields(BindingFlags.Public | BindingFlags.Static))
						if (F.FieldType == typeof(int)) { int V = (int)F.GetValue(null); if (!Map.ContainsKey(V)) Map[V] = F.Name; }
				return Names[Kind] = Map;
			}
		}

		/// <summary>The Resource.Id name of an id, or null.</summary>
		public static string IdName(int Id)
		{
			string Name;
			if (Table("Id").TryGetValue(Id, out Name)) return Name;
			lock (ExtraIds) foreach (var Pair in ExtraIds) if (Pair.Value == Id) return Pair.Key;
			return Id == Android.Resource.Id.Title ? "android:title" : null;
		}

		/// <summary>The value of a Resource.Id name (ids only in layouts get a generated one); -1 when unknown.</summary>
		public static int IdValue(string Name, bool Create = false)
		{
			if (Name == "android:title" || Name == "title") return Android.Resource.Id.Title;
			foreach (var Pair in Table("Id")) if (Pair.Value == Name) return Pair.Key;
			lock (ExtraIds)
			{
				int Value;
				if (ExtraIds.TryGetValue(Name, out Value)) return Value;
				if (!Create) return -1;
				return ExtraIds[Name] = 0x7f7f0000 + ExtraIds.Count;
			}
		}

		static string FilePath(string Kind, int Id, params string[] Extensions)
		{
			string Name;
			string Folder = Kind == "Layout" ? "layout" : "menu";
			if (!Table(Kind).TryGetValue(Id, out Name)) throw new InvalidOperationException("Resource." + Kind + " has no constant with value " + Id + ".");
			foreach (string Ext in Extensions)
			{
				string P = Path.Combine(AppFolder, "Resources", Folder, Name + Ext);
				if (File.Exists(P)) return P;
			}
			throw new FileNotFoundException("Missing resource file Resources/" + Folder + "/" + Name + Extensions[0]);
		}

		/// <summary>Builds the view tree of a layout.</summary>
		public static View InflateLayout(Context Context, int LayoutId)
		{
			return Build(Context, XDocument.Load(FilePath("Layout", LayoutId, ".axml", ".xml")).Root);
		}

		static string Attr(XElement E, string Name)
		{
			XAttribute A = E.Attribute(XName.Get(Name, AndroidNs)) ?? E.Attributes().FirstOrDefault(X => X.Name.LocalName == Name);
			return A?.Value;
		}

		static int ParseId(string Value)
		{
			if (Value.StartsWith("@android:id/"))
			{
				string Short = Value.Substring(12);
				FieldInfo F = typeof(Android.Resource.Id).GetFields().FirstOrDefault(X => string.Equals(X.Name, Short, StringComparison.OrdinalIgnoreCase));
				return F != null ? (int)F.GetValue(null) : IdValue("android:" + Short, true);
			}
			return IdValue(Value.Substring(Value.IndexOf('/') + 1), true);
		}

		static int ParseSize(string Value)
		{
			if (Value == null || Value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
			if (Value == "match_parent" || Value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
			float Number;
			string Digits = new string(Value.TakeWhile(C => char.IsDigit(C) || C == '.').ToArray());
			if (!float.TryParse(Digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Number)) return ViewGroup.LayoutParams.WrapContent;
			return (int)(Value.EndsWith("px") ? Number : Number * Android.Content.Res.Resources.System.DisplayMetrics.Density);
		}

		static Type ViewType(string ElementName)
		{
			string Short = ElementName.Substring(ElementName.LastIndexOf('.') + 1);
			lock (ViewTypes)
			{
				Type T;
				if (ViewTypes.TryGetValue(Short, out T)) return T;
				T = typeof(View).Assembly.GetTypes().FirstOrDefault(X => X.Name == Short && !X.IsAbstract && typeof(View).IsAssignableFrom(X)
					&& (X.Namespace == "Android.Widget" || X.Namespace == "Android.Views" || X.Namespace == "Android.Gms.Ads"));
				if (T == null) throw new InvalidOperationException("Unknown view type in layout: " + ElementName);
				return ViewTypes[Short] = T;
			}
		}

		static View Build(Context Context, XElement E)
		{
			if (E.Name.LocalName == "include")
			{
				// Only the id is carried over from an include tag; Android also applies its
				// layout_width, layout_height and visibility to the included root.
				string Layout = E.Attribute("layout")?.Value ?? "";
				string Name = Layout.Substring(Layout.IndexOf('/') + 1);
				int LayoutId = Table("Layout").First(P => P.Value == Name).Key;
				View Included = InflateLayout(Context, LayoutId);
				string IncludedId = Attr(E, "id");
				if (IncludedId != null) Included.Id = ParseId(IncludedId);
				return Included;
			}
			// A merge root is not handled: no view type is named merge, so ViewType throws, while
			// Android's inflater accepts it.
			Type T = ViewType(E.Name.LocalName);
			View V = (View)Activator.CreateInstance(T, Context);
			string A;
			if ((A = Attr(E, "id")) != null) V.Id = ParseId(A);
			V.LayoutParameters = new ViewGroup.LayoutParams(ParseSize(Attr(E, "layout_width")), ParseSize(Attr(E, "layout_height")));
			if ((A = Attr(E, "tag")) != null) V.Tag = A;
			if ((A = Attr(E, "visibility")) != null) V.Visibility = A == "gone" ? ViewStates.Gone : A == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			if ((A = Attr(E, "enabled")) != null) V.Enabled = A != "false";
			if (V is TextView)
			{
				// Text and hint are set as written, so @string/name shows as that literal text,
				// where Android shows the string resource's value.
				if ((A = Attr(E, "text")) != null) ((TextView)V).Text = A;
				if ((A = Attr(E, "hint")) != null) ((TextView)V).Hint = A;
			}
			if (V is CompoundButton && (A = Attr(E, "checked")) != null) ((CompoundButton)V).Checked = A == "true";
			if (V is LinearLayout && Attr(E, "orientation") == "vertical") ((LinearLayout)V).Orientation = Android.Widget.Orientation.Vertical;
			if (V is ViewGroup)
				foreach (XElement Child in E.Elements())
					if (Child.Name.LocalName != "requestFocus") ((ViewGroup)V).AddView(Build(Context, Child));
			return V;
		}

		/// <summary>Adds the items of a menu resource to the menu.</summary>
		public static void InflateMenu(int MenuId, IMenu Menu)
		{
			XElement Root = XDocument.Load(FilePath("Menu", MenuId, ".xml", ".axml")).Root;
			int Order = 0;
			foreach (XElement E in Root.Descendants().Where(X => X.Name.LocalName == "item"))
			{
				XElement Group = E.Parent != null && E.Parent.Name.LocalName == "group" ? E.Parent : null;
				string Id = Attr(E, "id"), GroupId = Group == null ? null : Attr(Group, "id");
				IMenuItem Item = Menu.Add(GroupId == null ? 0 : ParseId(GroupId), Id == null ? 0 : ParseId(Id), Order++, Attr(E, "title") ?? "");
				string A;
				// With any checkableBehavior but none, items only become checkable; for single,
				// Android also unchecks the group's other items when one is checked, which
				// SetChecked here does not do.
				bool GroupCheckable = Group != null && (Attr(Group, "checkableBehavior") ?? "none") != "none";
				if (GroupCheckable || (A = Attr(E, "checkable")) == "true") Item.SetCheckable(true);
				if (Attr(E, "checked") == "true") Item.SetChecked(true);
				if ((A = Attr(E, "visible") ?? (Group == null ? null : Attr(Group, "visible"))) == "false") Item.SetVisible(false);
				if ((A = Attr(E, "enabled") ?? (Group == null ? null : Attr(Group, "enabled"))) == "false") Item.SetEnabled(false);
			}
		}
	}

	/// <summary>A menu's items.</summary>
	internal sealed class MenuImpl : Java.Lang.Object, IMenu
	{
		/// <summary>
		/// Items stay in insertion order; Android sorts a menu's items by their order value, so
		/// GetItem can differ when orders are added out of sequence.
		/// </summary>
		internal readonly List<MenuItemImpl> Items = new List<MenuItemImpl>();

		public IMenuItem Add(int GroupId, int ItemId, int Order, string Title)
		{
			MenuItemImpl Item = new MenuItemImpl { ItemId = ItemId, GroupId = GroupId, Order = Order, Title = Title };
			Items.Add(Item);
			return Item;
		}
		public IMenuItem Add(string Title) { return Add(0, 0, Items.Count, Title); }
		public IMenuItem FindItem(int Id) { return Items.FirstOrDefault(I => I.ItemId == Id); }
		public IMenuItem GetItem(int Index) { return Items[Index]; }
		public int Size() { return Items.Count; }
		/// <summary>
		/// Removes every item with the id; Android's removeItem removes only the first match.
		/// </summary>
		public void RemoveItem(int Id) { Items.RemoveAll(I => I.ItemId == Id); }
		public void Clear() { Items.Clear(); }
	}

	/// <summary>A menu item.</summary>
	internal sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
	{
		public int ItemId { get; set; }
		public int GroupId { get; set; }
		public int Order { get; set; }
		public string Title { get; set; }
		public bool IsCheckable { get; private set; }
		public bool IsChecked { get; private set; }
		public bool IsVisible { get; private set; } = true;
		public bool IsEnabled { get; private set; } = true;
		public IMenuItem SetTitle(string Title) { this.Title = Title; return this; }
		public IMenuItem SetCheckable(bool Checkable) { IsCheckable = Checkable; return this; }
		public IMenuItem SetChecked(bool Checked) { IsChecked = Checked; return this; }
		public IMenuItem SetVisible(bool Visible) { IsVisible = Visible; return this; }
		public IMenuItem SetEnabled(bool Enabled) { IsEnabled = Enabled; return this; }
		public override string ToString() { return Title; }
	}

	/// <summary>The window manager service.</summary>
	internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		sealed class Binder : Android.OS.IBinder { }
		internal static readonly Android.OS.IBinder Token = new Binder();
		public Display DefaultDisplay { get { return new Display(); } }
	}

	#endregion

	/// <summary>The phone as the launcher and the tests see it: start the app, read the screen, act as its user.</summary>
	public static class Phone
	{
		static readonly List<Activity> Stack = new List<Activity>();
		static readonly List<object> Windows = new List<object>();
		static int ToastsPrinted;

		#region State

		/// <summary>The activity on top of the back stack; null when none.</summary>
		public static Activity CurrentActivity { get { lock (Stack) return Stack.LastOrDefault(A => !A.IsFinishing); } }
		/// <summary>The back stack, bottom first.</summary>
		public static IList<Activity> Activities { get { lock (Stack) return Stack.ToList(); } }
		/// <summary>Every toast text shown, in order.</summary>
		public static List<string> Toasts { get; } = new List<string>();
		/// <summary>The clipboard's text.</summary>
		public static string ClipboardText { get; internal set; }
		/// <summary>Intents with an action that went to other apps (email, view, share...).</summary>
		public static List<Intent> SentIntents { get; } = new List<Intent>();
		/// <summary>File handed in for the next camera/gallery/document request; null answers "cancelled". Consumed when used.</summary>
		public static string PickFile { get; set; }
		/// <summary>Whether the user grants permission requests.</summary>
		public static bool GrantPermissions { get; set; } = true;
		/// <summary>Exceptions thrown by posted work.</summary>
		public static List<Exception> Errors { get; } = new List<Exception>();

		/// <summary>The top window: an open Dialog, PopupWindow or PopupMenu of the current activity, else the activity.</summary>
		public static object TopWindow { get { return Run(() => Layers().Select(L => L.Key).FirstOrDefault()); } }
		/// <summary>Root view of the top window that has one.</summary>
		public static View TopRoot { get { return Run(() => Layers().Select(L => L.Value).FirstOrDefault(V => V != null)); } }

		internal static void Report(Exception E)
		{
			lock (Errors) Errors.Add(E);
			Console.Error.WriteLine("Posted work failed: " + E);
		}

		internal static void AddToast(string Text) { lock (Toasts) Toasts.Add(Text ?? ""); }

		#endregion

		#region Threading

		/// <summary>Runs the action on the UI thread and waits; its exception is rethrown.</summary>
		public static void Run(Action A) { Run<object>(() => { A(); return null; }); }

		/// <summary>Runs the function on the UI thread and waits; its exception is rethrown.</summary>
		public static T Run<T>(Func<T> F)
		{
			if (UiLoop.IsUiThread) return F();
			T Result = default(T);
			ExceptionDispatchInfo Error = null;
			using (ManualResetEventSlim Done = new ManualResetEventSlim())
			{
				UiLoop.Post(() =>
				{
					try { Result = F(); }
					catch (Exception E) { Error = ExceptionDispatchInfo.Capture(E); }
					finally { Done.Set(); }
				}, 0);
				Done.Wait();
			}
			Error?.Throw();
			return Result;
		}

		/// <summary>Polls the condition (on the UI thread) until true or the time-out passes.</summary>
		public static bool WaitFor(Func<bool> Condition, int TimeoutMs = 15000)
		{
			Stopwatch Watch = Stopwatch.StartNew();
			while (true)
			{
				if (Run(Condition)) return true;
				if (Watch.ElapsedMilliseconds > TimeoutMs) return false;
				Thread.Sleep(50);
			}
		}

		/// <summary>Lets the UI thread run what falls due within ms.</summary>
		public static void Idle(int Ms = 300)
		{
			if (UiLoop.IsUiThread) return;
			UiLoop.Ensure();
			Thread.Sleep(Ms);
			Run(() => { });
		}

		static void Act(Action A) { Run(A); Idle(100); }

		#endregion

		#region Activities

		/// <summary>Starts the activity on the UI thread; returns once its OnResume ran.</summary>
		public static void Start(Type ActivityType)
		{
			UiLoop.Ensure();
			Run(() => Launch(new Intent(Application.Context, ActivityType), null, -1));
		}

		static bool IsPick(Intent I)
		{
			return I.Action == Android.Provider.MediaStore.ActionImageCapture || I.Action == Intent.ActionPick || I.Action == Intent.ActionGetContent
				|| I.Action == Intent.ActionOpenDocument || I.Action == Intent.ActionCreateDocument;
		}

		internal static void StartFromIntent(Intent I, Activity Caller, int RequestCode)
		{
			if (I.Component != null) { UiLoop.Post(() => Launch(I, Caller, RequestCode), 0); return; }
			Intent Inner = I.Action == Intent.ActionChooser ? I.Extras?.Get(Intent.ExtraIntent) as Intent ?? I : I;
			if (Caller == null || RequestCode < 0 || !IsPick(Inner)) { lock (SentIntents) SentIntents.Add(I); return; }
			string File = PickFile;
			PickFile = null;
			UiLoop.Post(() =>
			{
				if (File == null) { Caller.DeliverResult(RequestCode, Result.Canceled, null); return; }
				Intent Data = new Intent();
				Android.Net.Uri Output = Inner.Extras?.Get("output") as Android.Net.Uri;
				if (Output != null && Output.Path != File) System.IO.File.Copy(File, Output.Path, true);
				Data.Data = Output ?? Android.Net.Uri.FromFile(new Java.IO.File(File));
				if (Inner.Action == Android.Provider.MediaStore.ActionImageCapture) Data.PutExtra("data", Android.Graphics.BitmapFactory.DecodeFile(File));
				Caller.DeliverResult(RequestCode, Result.Ok, Data);
			}, 0);
		}

		static void Launch(Intent I, Activity Caller, int RequestCode)
		{
			Activity A = (Activity)Activator.CreateInstance(I.Component);
			A.Intent = I;
			A.Caller = Caller;
			A.RequestCode = RequestCode;
			Activity Below = CurrentActivity;
			// The activity below is paused but never stopped here, while Android stops an activity
			// covered by a new full-screen one.
			Below?.Pause();
			lock (Stack) Stack.Add(A);
			A.Create(null);
			if (A.IsFinishing) return;
			A.Start();
			A.Resume();
			if (Below != null)
			{
				ActivityAttribute Info = Below.GetType().GetCustomAttribute<ActivityAttribute>();
				if (Info != null && Info.NoHistory) Below.Finish();
			}
		}

		internal static void FinishActivity(Activity A)
		{
			if (A.IsFinishing) return;
			A.IsFinishing = true;
			UiLoop.Post(() => Remove(A), 0);
		}

		internal static void FinishAll()
		{
			foreach (Activity A in Activities) FinishActivity(A);
		}

		static void Remove(Activity A)
		{
			bool WasTop;
			lock (Stack) { WasTop = Stack.LastOrDefault() == A; Stack.Remove(A); }
			A.Pause();
			lock (Windows) Windows.RemoveAll(W => Owner(W) == A);
			Activity Top = CurrentActivity;
			if (A.Caller != null && A.RequestCode >= 0 && !A.Caller.IsFinishing) A.Caller.DeliverResult(A.RequestCode, A.ResultCode, A.ResultData);
			// The activity returned to gets only Resume here; Android runs onRestart and onStart
			// before onResume.
			if (WasTop && Top != null && !Top.Resumed) Top.Resume();
			A.Stop();
			A.Destroy();
			A.IsDestroyed = true;
		}

		internal static void AnswerPermissions(Activity A, string[] Names, int RequestCode)
		{
			// All requested permissions get the single answer from GrantPermissions, with no
			// prompt; Android asks the user and can answer each one differently.
			Permission[] Results = Names.Select(N => GrantPermissions ? Permission.Granted : Permission.Denied).ToArray();
			UiLoop.Post(() => A.PermissionsResult(RequestCode, Names, Results), 0);
		}

		#endregion

		#region Windows

		internal static void OpenWindow(object W) { lock (Windows) if (!Windows.Contains(W)) Windows.Add(W); }
		internal static bool CloseWindow(object W) { lock (Windows) return Windows.Remove(W); }
		internal static bool IsOpen(object W) { lock (Windows) return Windows.Contains(W); }

		static Activity Owner(object W)
		{
			if (W is Dialog) return ((Dialog)W).Context as Activity;
			if (W is PopupMenu) return ((PopupMenu)W).Context as Activity;
			if (W is PopupWindow) return ((PopupWindow)W).ContentView?.Context as Activity;
			return null;
		}

		static View RootOf(object W)
		{
			if (W is Activity) return ((Activity)W).Content;
			if (W is Dialog) return ((Dialog)W).Root;
			if (W is PopupWindow) return ((PopupWindow)W).ContentView;
			return null;
		}

		/// <summary>The current activity's windows, top first, then the activity.</summary>
		static List<KeyValuePair<object, View>> Layers()
		{
			Activity Top = CurrentActivity;
			List<object> Open;
			lock (Windows) Open = Windows.Where(W => Owner(W) == null || Owner(W) == Top).Reverse().ToList();
			if (Top != null) Open.Add(Top);
			return Open.Select(W => new KeyValuePair<object, View>(W, RootOf(W))).ToList();
		}

		internal static bool IsAttached(View V)
		{
			View Root = V.RootView;
			lock (Stack) if (Stack.Any(A => A.Content == Root)) return true;
			lock (Windows) return Windows.Any(W => RootOf(W) == Root);
		}

		#endregion

		#region Reading the screen

		/// <summary>The Resource.Id name of an id, or the number.</summary>
		public static string IdName(int Id) { return Res.IdName(Id) ?? Id.ToString(); }

		internal static TextView FirstTextView(View V)
		{
			if (V is TextView) return (TextView)V;
			if (V is ViewGroup) foreach (View Child in ((ViewGroup)V).Snapshot()) { TextView T = FirstTextView(Child); if (T != null) return T; }
			return null;
		}

		static string TextOf(View V) { return FirstTextView(V)?.Text ?? ""; }

		static IEnumerable<View> Visible(View V)
		{
			if (V == null || V.Visibility != ViewStates.Visible) yield break;
			yield return V;
			IEnumerable<View> Children = V is ViewGroup ? ((ViewGroup)V).Snapshot() : V is AutoCompleteTextView ? ((AutoCompleteTextView)V).DropDown.ToArray() : new View[0];
			foreach (View Child in Children) foreach (View D in Visible(Child)) yield return D;
		}

		static View FindCore(string IdNameText, int Index)
		{
			int Id;
			if (!int.TryParse(IdNameText, out Id)) Id = Res.IdValue(IdNameText);
			return Layers().SelectMany(L => Visible(L.Value)).Where(V => V.Id == Id).Skip(Index).FirstOrDefault();
		}

		/// <summary>The index-th visible view with that id name in the top window, then lower ones; null if none.</summary>
		public static View Find(string IdName, int Index = 0) { return Run(() => FindCore(IdName, Index)); }

		static View Need(string IdName, int Index)
		{
			View V = FindCore(IdName, Index);
			if (V == null) throw new InvalidOperationException("No visible view '" + IdName + "'" + (Index > 0 ? " #" + Index : "") + " on the screen.");
			return V;
		}

		static void Dump(StringBuilder Out, View V, int Depth)
		{
			if (V == null || V.Visibility != ViewStates.Visible) return;
			Out.Append(new string(' ', Depth * 2)).Append(V.Id == View.NoId ? "-" : IdName(V.Id)).Append(' ').Append(V.GetType().Name);
			if (V is TextView) Out.Append(" \"").Append(((TextView)V).Text.Replace("\r", "").Replace("\n", "\\n")).Append('"');
			if (V is CompoundButton) Out.Append(((CompoundButton)V).Checked ? " [x]" : " [ ]");
			if (!V.Enabled) Out.Append(" (disabled)");
			Out.AppendLine();
			if (V is ViewGroup) foreach (View Child in ((ViewGroup)V).Snapshot()) Dump(Out, Child, Depth + 1);
			if (V is AutoCompleteTextView) foreach (View Row in ((AutoCompleteTextView)V).DropDown.ToArray()) Dump(Out, Row, Depth + 1);
		}

		/// <summary>The visible screen as text: the activity, each open window above it, then new toasts.</summary>
		public static string Screen()
		{
			return Run(() =>
			{
				StringBuilder Out = new StringBuilder();
				List<KeyValuePair<object, View>> All = Layers();
				All.Reverse();
				foreach (var L in All)
				{
					Out.Append("== ").Append(L.Key.GetType().Name).AppendLine(" ==");
					if (L.Key is PopupMenu)
						foreach (MenuItemImpl Item in ((MenuImpl)((PopupMenu)L.Key).Menu).Items.Where(I => I.IsVisible))
							Out.Append("  ").Append(IdName(Item.ItemId)).Append(" \"").Append(Item.Title).Append('"')
								.Append(Item.IsCheckable ? (Item.IsChecked ? " [x]" : " [ ]") : "").AppendLine(Item.IsEnabled ? "" : " (disabled)");
					else Dump(Out, L.Value, 1);
				}
				lock (Toasts) { for (; ToastsPrinted < Toasts.Count; ToastsPrinted++) Out.Append("Toast: ").AppendLine(Toasts[ToastsPrinted]); }
				return Out.ToString();
			});
		}

		#endregion

		#region Acting as the user

		static void UserTap(View V)
		{
			if (!V.Enabled) return;
			if (V.HasTouchHandlers)
			{
				long T = UiLoop.Now;
				bool Down = V.DispatchTouchEvent(MotionEvent.Obtain(T, T, MotionEventActions.Down, 10, 10, 0));
				bool Up = V.DispatchTouchEvent(MotionEvent.Obtain(T, T + 50, MotionEventActions.Up, 10, 10, 0));
				if (Down || Up) return;
			}
			if (V is EditText) V.RequestFocus();
			if (V is CompoundButton) ((CompoundButton)V).Toggle();
			if (V.PerformClick() || V is CompoundButton) return;
			for (View Row = V; Row.Parent is ViewGroup; Row = (View)Row.Parent)
			{
				if (Row.Parent is ExpandableListView) { ExpandableListView E = (ExpandableListView)Row.Parent; E.ClickRow(E.IndexOfChild(Row)); return; }
				if (Row.Parent is ListView) { ListView L = (ListView)Row.Parent; int P = L.IndexOfChild(Row); if (L.Adapter == null || L.Adapter.IsEnabled(P)) L.PerformItemClick(Row, P, L.Source.GetItemId(P)); return; }
			}
		}

		/// <summary>Taps a view as a user: touch, toggle for check boxes and radio buttons, click.</summary>
		public static void Tap(string IdName, int Index = 0) { Act(() => UserTap(Need(IdName, Index))); }

		/// <summary>Long-taps a view.</summary>
		public static void LongTap(string IdName, int Index = 0) { Act(() => { View V = Need(IdName, Index); if (V.Enabled) V.PerformLongClick(); }); }

		/// <summary>Types text into a field (TextChanged and AfterTextChanged follow).</summary>
		public static void TypeText(string IdName, string Text)
		{
			Act(() =>
			{
				TextView V = Need(IdName, 0) as TextView;
				if (V == null) throw new InvalidOperationException("'" + IdName + "' is not a text field.");
				V.RequestFocus();
				V.Text = Text;
			});
		}

		/// <summary>Presses the keyboard's enter key on a field: EditorAction, else KeyPress Enter.</summary>
		public static void PressEnter(string IdName)
		{
			Act(() =>
			{
				View V = Need(IdName, 0);
				TextView T = V as TextView;
				if (T != null && T.OnEditorAction(T.ImeOptions == ImeAction.Unspecified ? ImeAction.Done : T.ImeOptions)) return;
				V.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Enter));
			});
		}

		static List<string> RowTexts(View V)
		{
			if (V is AutoCompleteTextView) return ((AutoCompleteTextView)V).DropDown.ToArray().Select(TextOf).ToList();
			if (V is Spinner)
			{
				Spinner S = (Spinner)V;
				return Enumerable.Range(0, S.Count).Select(I => TextOf(S.Adapter.GetDropDownView(I, null, S))).ToList();
			}
			if (V is ViewGroup) return ((ViewGroup)V).Snapshot().Select(TextOf).ToList();
			return new List<string>();
		}

		static void Pick(View V, int Position)
		{
			if (V is AutoCompleteTextView) ((AutoCompleteTextView)V).PickRow(Position);
			else if (V is ExpandableListView) ((ExpandableListView)V).ClickRow(Position);
			else if (V is Spinner) ((Spinner)V).SetSelection(Position);
			else if (V is AdapterViewFlipper) ((AdapterViewFlipper)V).SetSelection(Position);
			else if (V is ListView)
			{
				ListView L = (ListView)V;
				View Row = L.GetChildAt(Position) ?? throw new ArgumentOutOfRangeException(nameof(Position));
				if (L.Adapter == null || L.Adapter.IsEnabled(Position)) L.PerformItemClick(Row, Position, L.Source.GetItemId(Position));
			}
			else throw new InvalidOperationException("'" + IdName(V.Id) + "' is not a list.");
		}

		/// <summary>Picks the item at a displayed position of a list, spinner, drop-down or expandable list.</summary>
		public static void PickItem(string IdName, int Position) { Act(() => Pick(Need(IdName, 0), Position)); }

		/// <summary>Picks the first item whose view shows the text.</summary>
		public static void PickItem(string IdName, string Text)
		{
			Act(() =>
			{
				View V = Need(IdName, 0);
				List<string> Texts = RowTexts(V);
				int Position = Texts.IndexOf(Text);
				if (Position < 0) Position = Texts.FindIndex(T => T.IndexOf(Text, StringComparison.OrdinalIgnoreCase) >= 0);
				if (Position < 0) throw new InvalidOperationException("No item showing '" + Text + "' in '" + IdName + "'.");
				Pick(V, Position);
			});
		}

		/// <summary>Clicks an item of the open popup menu by title or id name, then closes the menu.</summary>
		public static void PickMenuItem(string TitleOrIdName)
		{
			Act(() =>
			{
				PopupMenu Menu = Layers().Select(L => L.Key).OfType<PopupMenu>().FirstOrDefault()
					?? throw new InvalidOperationException("No popup menu is open.");
				MenuItemImpl Item = ((MenuImpl)Menu.Menu).Items.FirstOrDefault(I => I.IsVisible && (I.Title == TitleOrIdName || IdName(I.ItemId) == TitleOrIdName))
					?? throw new InvalidOperationException("No menu item '" + TitleOrIdName + "'.");
				if (!Item.IsEnabled) throw new InvalidOperationException("Menu item '" + TitleOrIdName + "' is disabled.");
				Menu.Click(Item);
			});
		}

		/// <summary>The view under the finger during a swipe on a view, if any.</summary>
		internal static View TouchTarget;

		/// <summary>A 400 px horizontal fling through the top activity's or dialog's DispatchTouchEvent, on the view with that id name if one is given.</summary>
		public static void Swipe(bool ToLeft, string IdName = null)
		{
			Act(() =>
			{
				object Top = Layers().Select(L => L.Key).FirstOrDefault(W => W is Activity || W is Dialog);
				Func<MotionEvent, bool> Send = Top is Dialog ? (Func<MotionEvent, bool>)((Dialog)Top).DispatchTouchEvent : ((Activity)Top).DispatchTouchEvent;
				float From = ToLeft ? 740 : 340, To = ToLeft ? 340 : 740;
				long T = UiLoop.Now;
				TouchTarget = IdName == null ? null : FindCore(IdName, 0) ?? throw new InvalidOperationException("No visible view '" + IdName + "' on the screen.");
				try
				{
					Send(MotionEvent.Obtain(T, T, MotionEventActions.Down, From, 960, 0));
					Send(MotionEvent.Obtain(T, T + 50, MotionEventActions.Move, (From + To) / 2, 960, 0));
					Send(MotionEvent.Obtain(T, T + 100, MotionEventActions.Move, To, 960, 0));
					Send(MotionEvent.Obtain(T, T + 100, MotionEventActions.Up, To, 960, 0));
				}
				finally { TouchTarget = null; }
			});
		}

		/// <summary>The back key: closes the top popup, sends the top dialog's KeyPress a down then, while it is open, an up (cancels it unless handled), else OnBackPressed.</summary>
		public static void Back()
		{
			Act(() =>
			{
				object Top = Layers().Select(L => L.Key).FirstOrDefault();
				if (Top is PopupMenu) ((PopupMenu)Top).Dismiss();
				else if (Top is PopupWindow) ((PopupWindow)Top).Dismiss();
				else if (Top is Dialog) { Dialog D = (Dialog)Top; bool Down = D.RaiseKey(Keycode.Back, KeyEventActions.Down); if (IsOpen(D) && !D.RaiseKey(Keycode.Back) && !Down && D.Cancelable) D.Cancel(); }
				else CurrentActivity?.OnBackPressed();
			});
		}

		#endregion
	}
}
