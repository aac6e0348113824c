// Stand-in for Mono.Android's Android.App namespace (Activity, Dialog, AlertDialog, ProgressDialog,
// Application, ActionBar, [Activity]).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	#region Attribute and enums

	/// <summary>Declares an activity in the manifest.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		/// <summary>Title.</summary>
		public string Label { get; set; }
		/// <summary>Theme.</summary>
		public string Theme { get; set; }
		/// <summary>Icon.</summary>
		public string Icon { get; set; }
		/// <summary>Whether it is the launcher activity.</summary>
		public bool MainLauncher { get; set; }
		/// <summary>Whether it leaves the back stack when left.</summary>
		public bool NoHistory { get; set; }
		/// <summary>Configuration changes it handles.</summary>
		public ConfigChanges ConfigurationChanges { get; set; }
		/// <summary>Screen orientation.</summary>
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	/// <summary>Activity result codes.</summary>
	public enum Result
	{
		Canceled = 0, Ok = -1, FirstUser = 1
	}

	#endregion

	#region Application and ActionBar

	/// <summary>The application; its static Context is always available.</summary>
	public class Application : Context
	{
		static readonly Application Instance = new Application();
		/// <summary>The application context.</summary>
		public static Context Context { get { return Instance; } }
	}

	/// <summary>The activity's action bar.</summary>
	public class ActionBar : Java.Lang.Object
	{
		/// <summary>Whether shown.</summary>
		public bool IsShowing { get; private set; } = true;
		/// <summary>Title.</summary>
		public string Title { get; set; }
		/// <summary>Hides the bar.</summary>
		public void Hide() { IsShowing = false; }
		/// <summary>Shows the bar.</summary>
		public void Show() { IsShowing = true; }
	}

	#endregion

	#region Activity

	/// <summary>A screen: lifecycle, content view, back stack, results and permissions.</summary>
	public class Activity : Context
	{
		internal View Content;
		internal Activity Caller;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal Intent ResultData;
		internal bool Resumed;
		readonly ActionBar Bar = new ActionBar();
		readonly Window ActivityWindow = new Window();

		/// <summary>Creates an activity (the host does, from an intent).</summary>
		public Activity() { }

		#region Lifecycle

		/// <summary>Called when created.</summary>
		protected virtual void OnCreate(Bundle SavedInstanceState) { }
		/// <summary>Called when becoming visible.</summary>
		protected virtual void OnStart() { }
		/// <summary>Called when coming to the front.</summary>
		protected virtual void OnResume() { }
		/// <summary>Called when leaving the front.</summary>
		protected virtual void OnPause() { }
		/// <summary>Called when no longer visible.</summary>
		protected virtual void OnStop() { }
		/// <summary>Called when destroyed.</summary>
		protected virtual void OnDestroy() { }
		/// <summary>Called to save state.</summary>
		protected virtual void OnSaveInstanceState(Bundle OutState) { }
		/// <summary>Called with the result of StartActivityForResult.</summary>
		protected virtual void OnActivityResult(int RequestCode, [Android.Runtime.GeneratedEnum] Result ResultCode, Intent Data) { }
		/// <summary>Called with the answer to RequestPermissions.</summary>
		public virtual void OnRequestPermissionsResult(int RequestCode, string[] Permissions, [Android.Runtime.GeneratedEnum] Permission[] GrantResults) { }
		/// <summary>Back key: finishes the activity.</summary>
		public virtual void OnBackPressed() { Finish(); }
		/// <summary>Menu item selected (not handled).</summary>
		public virtual bool OnOptionsItemSelected(IMenuItem Item) { return false; }
		/// <summary>Dispatches a touch: to the view under the finger, else to OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent Ev) { return (AndroidHost.Phone.TouchTarget?.DispatchTouchEvent(Ev) ?? false) || OnTouchEvent(Ev); }
		/// <summary>Unhandled touch.</summary>
		public virtual bool OnTouchEvent(MotionEvent Event) { return false; }

		internal void Create(Bundle State) { OnCreate(State); }
		internal void Start() { OnStart(); }
		internal void Resume() { OnResume(); Resumed = true; }
		internal void Pause() { if (Resumed) { Resumed = false; OnPause(); } }
		internal void Stop() { OnStop(); }
		internal void Destroy() { OnDestroy(); }
		internal void DeliverResult(int Code, Result Value, Intent Data) { OnActivityResult(Code, Value, Data); }
		internal void PermissionsResult(int Code, string[] Names, Permission[] Results) { OnRequestPermissionsResult(Code, Names, Results); }

		#endregion

		#region Navigation

		/// <summary>The intent that started the activity.</summary>
		public Intent Intent { get; set; }
		/// <summary>Whether Finish was called.</summary>
		public bool IsFinishing { get; internal set; }
		/// <summary>Whether destroyed.</summary>
		public bool IsDestroyed { get; internal set; }

		/// <summary>Starts an activity for a result delivered to OnActivityResult.</summary>
		public virtual void StartActivityForResult(Intent Intent, int RequestCode) { AndroidHost.Phone.StartFromIntent(Intent, this, RequestCode); }
		/// <summary>Sets the result for the caller.</summary>
		public void SetResult(Result ResultCode) { this.ResultCode = ResultCode; }
		/// <summary>Sets the result and data for the caller.</summary>
		public void SetResult(Result ResultCode, Intent Data) { this.ResultCode = ResultCode; ResultData = Data; }
		/// <summary>Closes the activity; the one below resumes.</summary>
		public virtual void Finish() { AndroidHost.Phone.FinishActivity(this); }
		/// <summary>Closes this and all activities below it.</summary>
		public void FinishAffinity() { AndroidHost.Phone.FinishAll(); }
		/// <summary>Asks for permissions; answered (posted) through OnRequestPermissionsResult.</summary>
		public void RequestPermissions(string[] Permissions, int RequestCode) { AndroidHost.Phone.AnswerPermissions(this, Permissions, RequestCode); }
		/// <summary>Whether a permission is granted.</summary>
		public Permission CheckSelfPermission(string Permission) { return AndroidHost.Phone.GrantPermissions ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied; }
		/// <summary>Runs the action on the UI thread: at once when already on it, else posted.</summary>
		public void RunOnUiThread(Action Action) { if (AndroidHost.UiLoop.IsUiThread) Action(); else AndroidHost.UiLoop.Post(Action, 0); }

		#endregion

		#region Content

		/// <summary>Inflates the layout as the content.</summary>
		public void SetContentView(int LayoutResID) { Content = AndroidHost.Res.InflateLayout(this, LayoutResID); }
		/// <summary>Sets a view as the content.</summary>
		public void SetContentView(View View) { Content = View; }
		/// <summary>Finds a view in the content (null when absent).</summary>
		public View FindViewById(int Id) { return Content?.FindViewById(Id); }
		/// <summary>Finds a view in the content and casts it.</summary>
		public T FindViewById<T>(int Id) where T : View { return (T)FindViewById(Id); }
		/// <summary>The focused view.</summary>
		public View CurrentFocus { get { View F = View.FocusedView; return F != null && Content != null && F.RootView == Content ? F : null; } }

		/// <summary>The action bar.</summary>
		public ActionBar ActionBar { get { return Bar; } }
		/// <summary>The window.</summary>
		public Window Window { get { return ActivityWindow; } }
		/// <summary>The window manager.</summary>
		public IWindowManager WindowManager { get { return new AndroidHost.WindowManagerImpl(); } }
		/// <summary>The layout inflater.</summary>
		public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }
		/// <summary>The menu inflater.</summary>
		public MenuInflater MenuInflater { get { return new MenuInflater(this); } }
		/// <summary>The title.</summary>
		public string Title { get; set; }

		#endregion
	}

	#endregion

	#region Dialogs

	/// <summary>A dialog window shown above the activity.</summary>
	public class Dialog : Java.Lang.Object
	{
		internal View ContentView;
		internal bool Cancelable = true;

		/// <summary>Creates a dialog.</summary>
		public Dialog(Context Context) { this.Context = Context; Window = new Window(); }
		/// <summary>Creates a dialog with a theme.</summary>
		public Dialog(Context Context, int ThemeResId) : this(Context) { }

		/// <summary>The context.</summary>
		public Context Context { get; private set; }
		/// <summary>The window (available before Show).</summary>
		public Window Window { get; private set; }
		/// <summary>Whether shown.</summary>
		public bool IsShowing { get { return AndroidHost.Phone.IsOpen(this); } }

		/// <summary>Raised (posted) after dismissal.</summary>
		public event EventHandler DismissEvent;
		/// <summary>Raised when cancelled.</summary>
		public event EventHandler CancelEvent;
		/// <summary>Raised when shown.</summary>
		public event EventHandler ShowEvent;
		/// <summary>Raised on key presses.</summary>
		public event EventHandler<DialogKeyEventArgs> KeyPress;

		/// <summary>Sets the content view.</summary>
		public virtual void SetContentView(View View) { ContentView = View; }
		/// <summary>Inflates the content view.</summary>
		public void SetContentView(int LayoutResID) { ContentView = AndroidHost.Res.InflateLayout(Context, LayoutResID); }
		/// <summary>Finds a view in the content.</summary>
		public View FindViewById(int Id) { return Root?.FindViewById(Id); }
		/// <summary>Finds a view in the content and casts it.</summary>
		public T FindViewById<T>(int Id) where T : View { return (T)FindViewById(Id); }
		/// <summary>Whether back cancels the dialog.</summary>
		public void SetCancelable(bool Flag) { Cancelable = Flag; }
		/// <summary>Whether a touch outside cancels the dialog.</summary>
		public void SetCanceledOnTouchOutside(bool Cancel) { }
		/// <summary>Sets the title.</summary>
		public virtual void SetTitle(string Title) { this.TitleText = Title; }

		internal string TitleText;
		internal virtual View Root { get { return ContentView; } }

		/// <summary>Shows the dialog above the activity.</summary>
		public virtual void Show()
		{
			if (IsShowing) return;
			AndroidHost.Phone.OpenWindow(this);
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>Hides the dialog.</summary>
		public void Hide() { AndroidHost.Phone.CloseWindow(this); }
		/// <summary>Closes the dialog; DismissEvent follows (posted).</summary>
		public void Dismiss()
		{
			if (!AndroidHost.Phone.CloseWindow(this)) return;
			if (DismissEvent != null) AndroidHost.UiLoop.Post(() => DismissEvent?.Invoke(this, EventArgs.Empty), 0);
		}
		/// <summary>Cancels the dialog (CancelEvent, then Dismiss).</summary>
		public void Cancel()
		{
			if (IsShowing) CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}

		/// <summary>Dispatches a touch: to the view under the finger, else to OnTouchEvent.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent Ev) { return (AndroidHost.Phone.TouchTarget?.DispatchTouchEvent(Ev) ?? false) || OnTouchEvent(Ev); }
		/// <summary>Unhandled touch.</summary>
		public virtual bool OnTouchEvent(MotionEvent Event) { return false; }

		internal bool RaiseKey(Keycode Code, KeyEventActions Action = KeyEventActions.Up)
		{
			EventHandler<DialogKeyEventArgs> Handler = KeyPress;
			if (Handler == null) return false;
			DialogKeyEventArgs Args = new DialogKeyEventArgs(true, Code, new KeyEvent(Action, Code));
			Handler(this, Args);
			return Args.Handled;
		}
	}

	/// <summary>A dialog with a title, message and custom view.</summary>
	public class AlertDialog : Dialog
	{
		View CustomView;
		internal string Message;

		/// <summary>Creates an alert dialog.</summary>
		public AlertDialog(Context Context) : base(Context) { }
		/// <summary>Creates an alert dialog with a theme.</summary>
		public AlertDialog(Context Context, int ThemeResId) : base(Context) { }

		/// <summary>Sets the custom view.</summary>
		public void SetView(View View) { CustomView = View; }
		/// <summary>Sets the message.</summary>
		public virtual void SetMessage(string Message) { this.Message = Message; }

		internal override View Root
		{
			get
			{
				if (ContentView != null) return ContentView;
				if (TitleText == null && Message == null) return CustomView;
				LinearLayout Layout = new LinearLayout(Context);
				if (TitleText != null) Layout.AddView(new TextView(Context) { Text = TitleText });
				if (Message != null) Layout.AddView(new TextView(Context) { Text = Message });
				if (CustomView != null) { (CustomView.Parent as ViewGroup)?.RemoveView(CustomView); Layout.AddView(CustomView); }
				return ContentView = Layout;
			}
		}

		/// <summary>Builds an AlertDialog.</summary>
		public class Builder : Java.Lang.Object
		{
			readonly Context Context;
			View View;
			string Title, Text;
			bool Cancelable = true;

			/// <summary>Creates a builder.</summary>
			public Builder(Context Context) { this.Context = Context; }
			/// <summary>Sets the custom view.</summary>
			public Builder SetView(View View) { this.View = View; return this; }
			/// <summary>Sets the title.</summary>
			public Builder SetTitle(string Title) { this.Title = Title; return this; }
			/// <summary>Sets the message.</summary>
			public Builder SetMessage(string Message) { Text = Message; return this; }
			/// <summary>Sets whether back cancels.</summary>
			public Builder SetCancelable(bool Cancelable) { this.Cancelable = Cancelable; return this; }
			/// <summary>Creates the dialog.</summary>
			public AlertDialog Create()
			{
				AlertDialog Dialog = new AlertDialog(Context);
				Dialog.SetView(View);
				if (Title != null) Dialog.SetTitle(Title);
				if (Text != null) Dialog.SetMessage(Text);
				Dialog.SetCancelable(Cancelable);
				return Dialog;
			}
			/// <summary>Creates and shows the dialog.</summary>
			public AlertDialog Show() { AlertDialog Dialog = Create(); Dialog.Show(); return Dialog; }
		}
	}

	/// <summary>A dialog with a progress message.</summary>
	public class ProgressDialog : AlertDialog
	{
		/// <summary>Creates a progress dialog.</summary>
		public ProgressDialog(Context Context) : base(Context) { }

		/// <summary>Whether the progress is indeterminate.</summary>
		public bool Indeterminate { get; set; }

		/// <summary>Sets the message (also while shown).</summary>
		public override void SetMessage(string Message)
		{
			base.SetMessage(Message);
			if (ContentView is ViewGroup && ((ViewGroup)ContentView).ChildCount > 0)
			{
				TextView Last = ((ViewGroup)ContentView).GetChildAt(((ViewGroup)ContentView).ChildCount - 1) as TextView;
				if (Last != null) Last.Text = Message;
			}
		}

		/// <summary>Creates and shows a progress dialog.</summary>
		public static ProgressDialog Show(Context Context, string Title, string Message) { return Show(Context, Title, Message, true, false); }
		/// <summary>Creates and shows a progress dialog.</summary>
		public static ProgressDialog Show(Context Context, string Title, string Message, bool Indeterminate) { return Show(Context, Title, Message, Indeterminate, false); }
		/// <summary>Creates and shows a progress dialog.</summary>
		public static ProgressDialog Show(Context Context, string Title, string Message, bool Indeterminate, bool Cancelable)
		{
			ProgressDialog Dialog = new ProgressDialog(Context) { Indeterminate = Indeterminate };
			if (!string.IsNullOrEmpty(Title)) Dialog.SetTitle(Title);
			Dialog.SetMessage(Message ?? "");
			Dialog.SetCancelable(Cancelable);
			Dialog.Show();
			return Dialog;
		}
	}

	#endregion
}
