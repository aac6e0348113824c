// Stand-in for Mono.Android's Android.Views namespace (views, view groups, inflation, menus, touch,
// gestures, windows) and Android.Views.Animations, Android.Views.InputMethods, Android.Views.Accessibility.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views.Animations;

namespace Android.Views
{
	#region Enums

	/// <summary>Visibility of a view.</summary>
	public enum ViewStates
	{
		Visible = 0, Invisible = 4, Gone = 8
	}

	/// <summary>Touch actions.</summary>
	[Flags]
	public enum MotionEventActions
	{
		Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Mask = 255
	}

	/// <summary>Key codes.</summary>
	public enum Keycode
	{
		Unknown = 0, Home = 3, Back = 4, Del = 67, Enter = 66, Menu = 82, Search = 84
	}

	/// <summary>Key actions.</summary>
	public enum KeyEventActions
	{
		Down = 0, Up = 1
	}

	/// <summary>Gravity.</summary>
	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48, Bottom = 80,
		Start = 8388611, End = 8388613
	}

	/// <summary>Window features.</summary>
	public enum WindowFeatures
	{
		NoTitle = 1
	}

	/// <summary>Window types.</summary>
	public enum WindowManagerTypes
	{
		Application = 2
	}

	#endregion

	#region Events and input

	/// <summary>A touch event.</summary>
	public class MotionEvent : Java.Lang.Object
	{
		float X, Y;

		/// <summary>Creates a touch event.</summary>
		public static MotionEvent Obtain(long DownTime, long EventTime, MotionEventActions Action, float X, float Y, int MetaState)
		{
			return new MotionEvent { DownTime = DownTime, EventTime = EventTime, Action = Action, X = X, Y = Y };
		}

		/// <summary>The action.</summary>
		public MotionEventActions Action { get; private set; }
		/// <summary>The action without pointer bits.</summary>
		public MotionEventActions ActionMasked { get { return Action & MotionEventActions.Mask; } }
		/// <summary>Time of the first down (ms).</summary>
		public long DownTime { get; private set; }
		/// <summary>Time of this event (ms).</summary>
		public long EventTime { get; private set; }
		/// <summary>Number of pointers (one).</summary>
		public int PointerCount { get { return 1; } }
		/// <summary>X position.</summary>
		public float GetX() { return X; }
		/// <summary>Y position.</summary>
		public float GetY() { return Y; }
		/// <summary>X of a pointer.</summary>
		public float GetX(int PointerIndex) { return X; }
		/// <summary>Y of a pointer.</summary>
		public float GetY(int PointerIndex) { return Y; }
		/// <summary>Screen X.</summary>
		public float RawX { get { return X; } }
		/// <summary>Screen Y.</summary>
		public float RawY { get { return Y; } }
		/// <summary>Index of a pointer id (only pointer 0 exists).</summary>
		public int FindPointerIndex(int PointerId) { return PointerId == 0 ? 0 : -1; }
		/// <summary>Id of the pointer at an index.</summary>
		public int GetPointerId(int PointerIndex) { return 0; }
		/// <summary>Releases the event.</summary>
		public void Recycle() { }
	}

	/// <summary>A key event.</summary>
	public class KeyEvent : Java.Lang.Object
	{
		/// <summary>Creates a key event.</summary>
		public KeyEvent(KeyEventActions Action, Keycode Code) { this.Action = Action; KeyCode = Code; }
		/// <summary>The action.</summary>
		public KeyEventActions Action { get; private set; }
		/// <summary>The key.</summary>
		public Keycode KeyCode { get; private set; }
	}

	/// <summary>Parent of a view.</summary>
	public interface IViewParent
	{
	}

	/// <summary>Turns touch sequences into taps, scrolls and flings.</summary>
	public class GestureDetector : Java.Lang.Object
	{
		/// <summary>Gesture callbacks.</summary>
		public interface IOnGestureListener
		{
			/// <summary>Finger down.</summary>
			bool OnDown(MotionEvent e);
			/// <summary>A fling.</summary>
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			/// <summary>A long press.</summary>
			void OnLongPress(MotionEvent e);
			/// <summary>A scroll.</summary>
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			/// <summary>Pressed, not yet moved.</summary>
			void OnShowPress(MotionEvent e);
			/// <summary>A tap's up.</summary>
			bool OnSingleTapUp(MotionEvent e);
		}

		/// <summary>Double-tap callbacks.</summary>
		public interface IOnDoubleTapListener
		{
			/// <summary>A double tap.</summary>
			bool OnDoubleTap(MotionEvent e);
			/// <summary>An event within a double tap.</summary>
			bool OnDoubleTapEvent(MotionEvent e);
			/// <summary>A single tap that is not a double tap.</summary>
			bool OnSingleTapConfirmed(MotionEvent e);
		}

		const float Slop = 16f;
		readonly IOnGestureListener Listener;
		MotionEvent DownEvent, LastEvent;
		bool Moved;
		long LastTapUp = -10000;

		/// <summary>Creates a detector for the listener.</summary>
		public GestureDetector(Context Context, IOnGestureListener Listener) { this.Listener = Listener; }

		/// <summary>Feeds a touch event; calls the listener for the gesture it completes.</summary>
		public bool OnTouchEvent(MotionEvent e)
		{
			switch (e.Action & MotionEventActions.Mask)
			{
				case MotionEventActions.Down:
					bool Handled = false;
					if (Listener is IOnDoubleTapListener && e.EventTime - LastTapUp < 300)
					{
						Handled |= ((IOnDoubleTapListener)Listener).OnDoubleTap(e);
						LastTapUp = -10000;
					}
					DownEvent = LastEvent = e;
					Moved = false;
					return Listener.OnDown(e) | Handled;
				case MotionEventActions.Move:
					if (DownEvent == null) return false;
					if (!Moved && Math.Abs(e.GetX() - DownEvent.GetX()) < Slop && Math.Abs(e.GetY() - DownEvent.GetY()) < Slop) return false;
					Moved = true;
					bool Scrolled = Listener.OnScroll(DownEvent, e, LastEvent.GetX() - e.GetX(), LastEvent.GetY() - e.GetY());
					LastEvent = e;
					return Scrolled;
				case MotionEventActions.Up:
					if (DownEvent == null) return false;
					MotionEvent Down = DownEvent;
					DownEvent = null;
					if (!Moved && Math.Abs(e.GetX() - Down.GetX()) < Slop && Math.Abs(e.GetY() - Down.GetY()) < Slop)
					{
						LastTapUp = e.EventTime;
						bool Tapped = Listener.OnSingleTapUp(e);
						if (Listener is IOnDoubleTapListener)
						{
							IOnDoubleTapListener DoubleTap = (IOnDoubleTapListener)Listener;
							long Stamp = LastTapUp;
							AndroidHost.UiLoop.Post(() => { if (LastTapUp == Stamp) DoubleTap.OnSingleTapConfirmed(e); }, 300);
						}
						return Tapped;
					}
					float Millis = Math.Max(1, Math.Min(100, e.EventTime - Down.EventTime));
					return Listener.OnFling(Down, e, (e.GetX() - Down.GetX()) * 1000f / Millis, (e.GetY() - Down.GetY()) * 1000f / Millis);
			}
			return false;
		}
	}

	#endregion

	#region View

	/// <summary>A view: id, tag, visibility, layout parameters, events; the base of every widget.</summary>
	public class View : Java.Lang.Object
	{
		/// <summary>No id.</summary>
		public const int NoId = -1;

		ViewGroup.LayoutParams Params;
		ViewTreeObserver Observer;
		bool Focused;
		internal ViewGroup ParentGroup;

		/// <summary>Creates a view.</summary>
		public View(Context Context) { this.Context = Context; }

		/// <summary>The context.</summary>
		public Context Context { get; private set; }
		/// <summary>The id (NoId by default).</summary>
		public virtual int Id { get; set; } = NoId;
		/// <summary>The tag (same instance back).</summary>
		public virtual Java.Lang.Object Tag { get; set; }
		/// <summary>Visibility.</summary>
		public virtual ViewStates Visibility { get; set; }
		/// <summary>Enabled state.</summary>
		public virtual bool Enabled { get; set; } = true;
		/// <summary>Layout parameters (mutable).</summary>
		public virtual ViewGroup.LayoutParams LayoutParameters
		{
			get { return Params ?? (Params = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)); }
			set { Params = value; }
		}
		/// <summary>The parent view group.</summary>
		public IViewParent Parent { get { return ParentGroup; } }
		/// <summary>The topmost ancestor.</summary>
		public View RootView { get { View V = this; while (V.ParentGroup != null) V = V.ParentGroup; return V; } }
		/// <summary>Animation attached to the view.</summary>
		public Android.Views.Animations.Animation Animation { get; set; }
		/// <summary>Background color.</summary>
		public Color DrawingCacheBackgroundColor { get; set; }
		/// <summary>Background resource id.</summary>
		public int BackgroundResource { get; private set; }
		/// <summary>Minimum width.</summary>
		public int MinimumWidth { get; set; }
		/// <summary>Minimum height.</summary>
		public int MinimumHeight { get; set; }
		/// <summary>Window token.</summary>
		public IBinder WindowToken { get { return AndroidHost.WindowManagerImpl.Token; } }
		/// <summary>The scroll observer of this view.</summary>
		public ViewTreeObserver ViewTreeObserver { get { return Observer ?? (Observer = new ViewTreeObserver()); } }

		#region Events

		/// <summary>Raised on a click.</summary>
		public event EventHandler Click;
		/// <summary>Raised on a long click.</summary>
		public event EventHandler<LongClickEventArgs> LongClick;
		/// <summary>Raised on touch events.</summary>
		public event EventHandler<TouchEventArgs> Touch;
		/// <summary>Raised on key events.</summary>
		public event EventHandler<KeyEventArgs> KeyPress;
		/// <summary>Raised when focus changes.</summary>
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		/// <summary>Arguments of Touch.</summary>
		public class TouchEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public TouchEventArgs(bool Handled, MotionEvent Event) { this.Handled = Handled; this.Event = Event; }
			/// <summary>Whether consumed (default true).</summary>
			public bool Handled { get; set; }
			/// <summary>The touch event.</summary>
			public MotionEvent Event { get; private set; }
		}

		/// <summary>Arguments of KeyPress.</summary>
		public class KeyEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public KeyEventArgs(bool Handled, Keycode KeyCode, KeyEvent Event) { this.Handled = Handled; this.KeyCode = KeyCode; this.Event = Event; }
			/// <summary>Whether consumed (default true).</summary>
			public bool Handled { get; set; }
			/// <summary>The key.</summary>
			public Keycode KeyCode { get; private set; }
			/// <summary>The key event.</summary>
			public KeyEvent Event { get; private set; }
		}

		/// <summary>Arguments of LongClick.</summary>
		public class LongClickEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public LongClickEventArgs(bool Handled) { this.Handled = Handled; }
			/// <summary>Whether consumed.</summary>
			public bool Handled { get; set; }
		}

		/// <summary>Arguments of FocusChange.</summary>
		public class FocusChangeEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public FocusChangeEventArgs(bool HasFocus) { this.HasFocus = HasFocus; }
			/// <summary>Whether the view now has focus.</summary>
			public bool HasFocus { get; private set; }
		}

		/// <summary>Raises Click; true when a handler ran.</summary>
		public virtual bool PerformClick()
		{
			EventHandler Handler = Click;
			if (Handler == null) return false;
			Handler(this, EventArgs.Empty);
			return true;
		}

		/// <summary>Raises LongClick; true when handled.</summary>
		public virtual bool PerformLongClick()
		{
			EventHandler<LongClickEventArgs> Handler = LongClick;
			if (Handler == null) return false;
			LongClickEventArgs Args = new LongClickEventArgs(true);
			Handler(this, Args);
			return Args.Handled;
		}

		internal bool HasTouchHandlers { get { return Touch != null; } }
		internal bool HasClickHandlers { get { return Click != null; } }

		/// <summary>Raises Touch; true when consumed.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent Event)
		{
			EventHandler<TouchEventArgs> Handler = Touch;
			if (Handler == null) return false;
			TouchEventArgs Args = new TouchEventArgs(true, Event);
			Handler(this, Args);
			return Args.Handled;
		}

		/// <summary>Raises KeyPress; true when consumed.</summary>
		public virtual bool DispatchKeyEvent(KeyEvent Event)
		{
			EventHandler<KeyEventArgs> Handler = KeyPress;
			if (Handler == null) return false;
			KeyEventArgs Args = new KeyEventArgs(true, Event.KeyCode, Event);
			Handler(this, Args);
			return Args.Handled;
		}

		#endregion

		#region Focus

		internal static View FocusedView;

		/// <summary>Whether this view has focus.</summary>
		public bool HasFocus { get { return Focused; } }
		/// <summary>Whether this view has focus.</summary>
		public bool IsFocused { get { return Focused; } }
		/// <summary>Whether the keyboard would type into this view.</summary>
		public bool IsInputMethodTarget { get { return Focused && this is Android.Widget.EditText; } }

		/// <summary>Gives this view the focus.</summary>
		public bool RequestFocus()
		{
			if (Focused) return true;
			View Old = FocusedView;
			FocusedView = this;
			if (Old != null) Old.SetFocus(false);
			SetFocus(true);
			return true;
		}

		/// <summary>Takes the focus away.</summary>
		public void ClearFocus() { if (Focused) { FocusedView = null; SetFocus(false); } }

		void SetFocus(bool Value)
		{
			Focused = Value;
			FocusChange?.Invoke(this, new FocusChangeEventArgs(Value));
		}

		#endregion

		#region Lookup

		/// <summary>Finds a view by id in this subtree; null when absent.</summary>
		public View FindViewById(int Id) { return FindById(Id); }

		/// <summary>Finds a view by id and casts it (InvalidCastException when of another type).</summary>
		public T FindViewById<T>(int Id) where T : View { return (T)FindById(Id); }

		/// <summary>Finds a view whose tag equals the given one.</summary>
		public View FindViewWithTag(Java.Lang.Object Tag) { return FindByTag(Tag); }

		internal virtual View FindById(int Id) { return this.Id == Id ? this : null; }
		internal virtual View FindByTag(Java.Lang.Object Tag) { return this.Tag != null && Tag != null && (this.Tag.Equals(Tag) || Tag.Equals(this.Tag)) ? this : null; }

		/// <summary>Whether this view and all its ancestors are visible.</summary>
		public bool IsShown
		{
			get { for (View V = this; V != null; V = V.ParentGroup) if (V.Visibility != ViewStates.Visible) return false; return true; }
		}

		#endregion

		#region Layout and drawing (no real layout; sizes follow the layout parameters)

		int Measured = -1;

		/// <summary>Left edge.</summary>
		public int Left { get; set; }
		/// <summary>Top edge.</summary>
		public int Top { get; set; }
		/// <summary>Width.</summary>
		public int Width { get { int W = LayoutParameters.Width; return W > 0 ? W : ParentGroup != null ? ParentGroup.Width : 1080; } }
		/// <summary>Height.</summary>
		public int Height { get { int H = LayoutParameters.Height; return H > 0 ? H : MeasuredHeight; } }
		/// <summary>Right edge.</summary>
		public int Right { get { return Left + Width; } }
		/// <summary>Bottom edge.</summary>
		public int Bottom { get { return Top + Height; } }
		/// <summary>X position.</summary>
		public float GetX() { return Left; }
		/// <summary>Y position.</summary>
		public float GetY() { return Top; }

		/// <summary>Measures the view.</summary>
		public void Measure(int WidthMeasureSpec, int HeightMeasureSpec) { Measured = MeasureHeight(); }
		/// <summary>Measured width.</summary>
		public int MeasuredWidth { get { return Width; } }
		/// <summary>Measured height.</summary>
		public int MeasuredHeight { get { return Measured >= 0 ? Measured : MeasureHeight(); } }

		internal virtual int MeasureHeight()
		{
			if (Visibility == ViewStates.Gone) return 0;
			int H = LayoutParameters.Height;
			return H > 0 ? H : Math.Max(MinimumHeight, 48);
		}

		/// <summary>Horizontal scroll.</summary>
		public int ScrollX { get; private set; }
		/// <summary>Vertical scroll.</summary>
		public int ScrollY { get; private set; }

		/// <summary>Scrolls the content and tells the scroll observers.</summary>
		public virtual void ScrollTo(int X, int Y)
		{
			if (X == ScrollX && Y == ScrollY) return;
			ScrollX = X; ScrollY = Y;
			Observer?.DispatchScrollChanged();
		}

		/// <summary>Lays the view out again (nothing to do).</summary>
		public void RequestLayout() { }
		/// <summary>Redraws (nothing to do).</summary>
		public void Invalidate() { }
		/// <summary>Sets the background color.</summary>
		public void SetBackgroundColor(Color Color) { DrawingCacheBackgroundColor = Color; }
		/// <summary>Sets the background resource.</summary>
		public void SetBackgroundResource(int ResId) { BackgroundResource = ResId; }
		/// <summary>Sets the minimum width.</summary>
		public void SetMinimumWidth(int Width) { MinimumWidth = Width; }
		/// <summary>Sets the minimum height.</summary>
		public void SetMinimumHeight(int Height) { MinimumHeight = Height; }
		/// <summary>Sets the padding.</summary>
		public void SetPadding(int Left, int Top, int Right, int Bottom) { }
		/// <summary>Starts an animation (finishes at once).</summary>
		public void StartAnimation(Android.Views.Animations.Animation Animation) { this.Animation = Animation; }
		/// <summary>Clears the animation.</summary>
		public void ClearAnimation() { Animation = null; }

		/// <summary>Runs the action on the UI thread.</summary>
		public bool Post(Action Action) { AndroidHost.UiLoop.Post(Action, 0); return true; }
		/// <summary>Runs the action on the UI thread after a delay.</summary>
		public bool PostDelayed(Action Action, long DelayMillis) { AndroidHost.UiLoop.Post(Action, DelayMillis); return true; }

		#endregion
	}

	/// <summary>Scroll-change observer of a view.</summary>
	public class ViewTreeObserver : Java.Lang.Object
	{
		/// <summary>Scroll-change callback.</summary>
		public interface IOnScrollChangedListener
		{
			/// <summary>The view scrolled.</summary>
			void OnScrollChanged();
		}

		readonly List<IOnScrollChangedListener> Listeners = new List<IOnScrollChangedListener>();

		/// <summary>Adds a listener.</summary>
		public void AddOnScrollChangedListener(IOnScrollChangedListener Listener) { Listeners.Add(Listener); }
		/// <summary>Removes a listener.</summary>
		public void RemoveOnScrollChangedListener(IOnScrollChangedListener Listener) { Listeners.Remove(Listener); }
		internal void DispatchScrollChanged() { foreach (var L in Listeners.ToArray()) L.OnScrollChanged(); }
	}

	#endregion

	#region ViewGroup

	/// <summary>A view holding child views.</summary>
	public class ViewGroup : View, IViewParent
	{
		/// <summary>Width and height of a child.</summary>
		public class LayoutParams : Java.Lang.Object
		{
			/// <summary>Fill the parent.</summary>
			public const int MatchParent = -1, FillParent = -1;
			/// <summary>Fit the content.</summary>
			public const int WrapContent = -2;
			/// <summary>Creates parameters.</summary>
			public LayoutParams(int Width, int Height) { this.Width = Width; this.Height = Height; }
			/// <summary>Width (px, MatchParent or WrapContent).</summary>
			public int Width { get; set; }
			/// <summary>Height (px, MatchParent or WrapContent).</summary>
			public int Height { get; set; }
		}

		/// <summary>Layout parameters with margins.</summary>
		public class MarginLayoutParams : LayoutParams
		{
			/// <summary>Creates parameters.</summary>
			public MarginLayoutParams(int Width, int Height) : base(Width, Height) { }
			/// <summary>Margins.</summary>
			public int LeftMargin { get; set; }
			/// <summary>Margins.</summary>
			public int TopMargin { get; set; }
			/// <summary>Margins.</summary>
			public int RightMargin { get; set; }
			/// <summary>Margins.</summary>
			public int BottomMargin { get; set; }
			/// <summary>Sets the margins.</summary>
			public void SetMargins(int Left, int Top, int Right, int Bottom) { LeftMargin = Left; TopMargin = Top; RightMargin = Right; BottomMargin = Bottom; }
		}

		internal readonly List<View> Children = new List<View>();

		/// <summary>Creates a view group.</summary>
		public ViewGroup(Context Context) : base(Context) { }

		/// <summary>Number of children.</summary>
		public int ChildCount { get { lock (Children) return Children.Count; } }
		/// <summary>The child at an index (null when out of range).</summary>
		public View GetChildAt(int Index) { lock (Children) return Index >= 0 && Index < Children.Count ? Children[Index] : null; }
		/// <summary>Index of a child.</summary>
		public int IndexOfChild(View Child) { lock (Children) return Children.IndexOf(Child); }

		/// <summary>Adds a child at the end.</summary>
		public virtual void AddView(View Child) { AddView(Child, -1); }
		/// <summary>Adds a child with layout parameters.</summary>
		public virtual void AddView(View Child, LayoutParams Params) { Child.LayoutParameters = Params; AddView(Child, -1); }
		/// <summary>Adds a child at an index.</summary>
		public virtual void AddView(View Child, int Index)
		{
			if (Child.ParentGroup != null) throw new InvalidOperationException("The specified child already has a parent.");
			lock (Children) { if (Index < 0 || Index > Children.Count) Children.Add(Child); else Children.Insert(Index, Child); }
			Child.ParentGroup = this;
		}
		/// <summary>Removes a child.</summary>
		public virtual void RemoveView(View Child)
		{
			lock (Children) if (!Children.Remove(Child)) return;
			Child.ParentGroup = null;
		}
		/// <summary>Removes the child at an index.</summary>
		public void RemoveViewAt(int Index) { View Child = GetChildAt(Index); if (Child != null) RemoveView(Child); }
		/// <summary>Removes all children.</summary>
		public virtual void RemoveAllViews()
		{
			View[] Old;
			lock (Children) { Old = Children.ToArray(); Children.Clear(); }
			foreach (View Child in Old) Child.ParentGroup = null;
		}

		internal View[] Snapshot() { lock (Children) return Children.ToArray(); }

		internal override View FindById(int Id)
		{
			if (this.Id == Id) return this;
			foreach (View Child in Snapshot()) { View Found = Child.FindById(Id); if (Found != null) return Found; }
			return null;
		}

		internal override View FindByTag(Java.Lang.Object Tag)
		{
			if (base.FindByTag(Tag) != null) return this;
			foreach (View Child in Snapshot()) { View Found = Child.FindByTag(Tag); if (Found != null) return Found; }
			return null;
		}

		internal override int MeasureHeight()
		{
			if (Visibility == ViewStates.Gone) return 0;
			if (LayoutParameters.Height > 0) return LayoutParameters.Height;
			int Sum = 0;
			foreach (View Child in Snapshot()) Sum += Child.MeasureHeight();
			return Math.Max(Sum, MinimumHeight);
		}
	}

	#endregion

	#region Inflation and menus

	/// <summary>Builds views from Resources/layout/&lt;name&gt;.axml.</summary>
	public class LayoutInflater : Java.Lang.Object
	{
		internal LayoutInflater(Context Context) { this.Context = Context; }

		/// <summary>The inflater of a context.</summary>
		public static LayoutInflater From(Context Context) { return new LayoutInflater(Context); }
		/// <summary>The context.</summary>
		public Context Context { get; private set; }

		/// <summary>Inflates a layout; attaches it to Root when Root is given.</summary>
		public View Inflate(int Resource, ViewGroup Root) { return Inflate(Resource, Root, Root != null); }

		/// <summary>Inflates a layout; returns Root when attached, else the new view.</summary>
		public View Inflate(int Resource, ViewGroup Root, bool AttachToRoot)
		{
			View View = AndroidHost.Res.InflateLayout(Context, Resource);
			if (Root != null && AttachToRoot) { Root.AddView(View); return Root; }
			return View;
		}
	}

	/// <summary>A menu.</summary>
	public interface IMenu
	{
		/// <summary>Adds an item.</summary>
		IMenuItem Add(int GroupId, int ItemId, int Order, string Title);
		/// <summary>Adds an item with a title.</summary>
		IMenuItem Add(string Title);
		/// <summary>Finds an item by id (null when absent).</summary>
		IMenuItem FindItem(int Id);
		/// <summary>The item at an index.</summary>
		IMenuItem GetItem(int Index);
		/// <summary>Number of items.</summary>
		int Size();
		/// <summary>Removes an item.</summary>
		void RemoveItem(int Id);
		/// <summary>Removes all items.</summary>
		void Clear();
	}

	/// <summary>A menu item; setters return the item for chaining.</summary>
	public interface IMenuItem
	{
		/// <summary>The id.</summary>
		int ItemId { get; }
		/// <summary>The group id.</summary>
		int GroupId { get; }
		/// <summary>The order.</summary>
		int Order { get; }
		/// <summary>The title.</summary>
		string Title { get; }
		/// <summary>Whether checkable.</summary>
		bool IsCheckable { get; }
		/// <summary>Whether checked.</summary>
		bool IsChecked { get; }
		/// <summary>Whether visible.</summary>
		bool IsVisible { get; }
		/// <summary>Whether enabled.</summary>
		bool IsEnabled { get; }
		/// <summary>Sets the title.</summary>
		IMenuItem SetTitle(string Title);
		/// <summary>Sets checkable.</summary>
		IMenuItem SetCheckable(bool Checkable);
		/// <summary>Sets checked.</summary>
		IMenuItem SetChecked(bool Checked);
		/// <summary>Sets visible.</summary>
		IMenuItem SetVisible(bool Visible);
		/// <summary>Sets enabled.</summary>
		IMenuItem SetEnabled(bool Enabled);
	}

	/// <summary>Fills a menu from Resources/menu/&lt;name&gt;.xml.</summary>
	public class MenuInflater : Java.Lang.Object
	{
		/// <summary>Creates a menu inflater.</summary>
		public MenuInflater(Context Context) { }
		/// <summary>Adds the items of the menu resource to the menu.</summary>
		public void Inflate(int MenuRes, IMenu Menu) { AndroidHost.Res.InflateMenu(MenuRes, Menu); }
	}

	#endregion

	#region Windows

	/// <summary>The window of an activity or dialog.</summary>
	public class Window : Java.Lang.Object
	{
		/// <summary>Width set by SetLayout.</summary>
		public int LayoutWidth { get; private set; } = -2;
		/// <summary>Height set by SetLayout.</summary>
		public int LayoutHeight { get; private set; } = -2;
		/// <summary>Gravity.</summary>
		public GravityFlags Gravity { get; private set; }
		/// <summary>Requests a feature.</summary>
		public bool RequestFeature(WindowFeatures FeatureId) { return true; }
		/// <summary>Sets the gravity.</summary>
		public void SetGravity(GravityFlags Gravity) { this.Gravity = Gravity; }
		/// <summary>Sets the size.</summary>
		public void SetLayout(int Width, int Height) { LayoutWidth = Width; LayoutHeight = Height; }
		/// <summary>Sets the background.</summary>
		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable Drawable) { }
		/// <summary>Sets the background resource.</summary>
		public void SetBackgroundDrawableResource(int ResId) { }
	}

	/// <summary>The window manager.</summary>
	public interface IWindowManager
	{
		/// <summary>The screen.</summary>
		Display DefaultDisplay { get; }
	}

	/// <summary>The screen (1080x1920).</summary>
	public class Display : Java.Lang.Object
	{
		/// <summary>Writes the screen size into the point.</summary>
		public void GetSize(Point OutSize) { var M = Android.Content.Res.Resources.System.DisplayMetrics; OutSize.Set(M.WidthPixels, M.HeightPixels); }
		/// <summary>Copies the display metrics.</summary>
		public void GetMetrics(Android.Util.DisplayMetrics OutMetrics)
		{
			var M = Android.Content.Res.Resources.System.DisplayMetrics;
			OutMetrics.WidthPixels = M.WidthPixels; OutMetrics.HeightPixels = M.HeightPixels; OutMetrics.Density = M.Density;
			OutMetrics.ScaledDensity = M.ScaledDensity; OutMetrics.DensityDpi = M.DensityDpi;
		}
		/// <summary>Screen width.</summary>
		public int Width { get { return Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels; } }
		/// <summary>Screen height.</summary>
		public int Height { get { return Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels; } }
	}

	#endregion
}

namespace Android.Views.Animations
{
	/// <summary>A view animation (ends at once in the stand-in).</summary>
	public class Animation : Java.Lang.Object
	{
		/// <summary>Duration in ms.</summary>
		public long Duration { get; set; }
		/// <summary>Whether the end state stays.</summary>
		public bool FillAfter { get; set; }
	}

	/// <summary>A move animation.</summary>
	public class TranslateAnimation : Animation
	{
		/// <summary>Creates a move from/to deltas.</summary>
		public TranslateAnimation(float FromXDelta, float ToXDelta, float FromYDelta, float ToYDelta) { }
	}

	/// <summary>Loads animations by id.</summary>
	public static class AnimationUtils
	{
		/// <summary>An animation for the resource id.</summary>
		public static Animation LoadAnimation(Context Context, int Id) { return new Animation(); }
	}
}

namespace Android.Views.InputMethods
{
	/// <summary>Editor actions.</summary>
	public enum ImeAction
	{
		Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6
	}

	/// <summary>Flags of HideSoftInputFromWindow.</summary>
	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0, ImplicitOnly = 1, NotAlways = 2
	}

	/// <summary>Flags of ShowSoftInput.</summary>
	[Flags]
	public enum ShowFlags
	{
		Implicit = 1, Forced = 2
	}

	/// <summary>The soft keyboard (headless: only its shown state).</summary>
	public class InputMethodManager : Java.Lang.Object
	{
		internal static bool Shown;
		/// <summary>Hides the keyboard.</summary>
		public bool HideSoftInputFromWindow(IBinder WindowToken, HideSoftInputFlags Flags) { bool Was = Shown; Shown = false; return Was; }
		/// <summary>Shows the keyboard for a view.</summary>
		public bool ShowSoftInput(View View, ShowFlags Flags) { Shown = true; return true; }
		/// <summary>Toggles the keyboard.</summary>
		public void ToggleSoftInput(ShowFlags ShowFlags, HideSoftInputFlags HideFlags) { Shown = !Shown; }
	}
}

namespace Android.Views.Accessibility
{
	/// <summary>Anchor for the imported namespace.</summary>
	public class AccessibilityEvent : Java.Lang.Object
	{
	}
}
