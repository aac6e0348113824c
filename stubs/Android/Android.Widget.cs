// Stand-in for Mono.Android's Android.Widget namespace: widgets, layouts, adapter views, adapters,
// popup menu/window and toast, with state and real events.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;


namespace Android.Widget
{
	#region Enums

	/// <summary>Orientation of a LinearLayout.</summary>
	public enum Orientation
	{
		Horizontal = 0, Vertical = 1
	}

	/// <summary>How long a toast shows.</summary>
	public enum ToastLength
	{
		Short = 0, Long = 1
	}

	#endregion

	#region Text widgets

	/// <summary>A text label; raises TextChanged/AfterTextChanged whenever its text is set.</summary>
	public class TextView : View
	{
		string Value = "";

		/// <summary>Buffer types of SetText.</summary>
		public enum BufferType
		{
			Normal = 0, Spannable = 1, Editable = 2
		}

		/// <summary>Arguments of EditorAction.</summary>
		public class EditorActionEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public EditorActionEventArgs(bool Handled, ImeAction ActionId, KeyEvent Event) { this.Handled = Handled; this.ActionId = ActionId; this.Event = Event; }
			/// <summary>Whether consumed (default true).</summary>
			public bool Handled { get; set; }
			/// <summary>The action.</summary>
			public ImeAction ActionId { get; private set; }
			/// <summary>The key event, if any.</summary>
			public KeyEvent Event { get; private set; }
		}

		/// <summary>Creates a text view.</summary>
		public TextView(Context Context) : base(Context) { }

		/// <summary>Raised before the text changes.</summary>
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		/// <summary>Raised when the text changed.</summary>
		public event EventHandler<TextChangedEventArgs> TextChanged;
		/// <summary>Raised after the text changed.</summary>
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		/// <summary>Raised on an editor action (keyboard enter).</summary>
		public event EventHandler<EditorActionEventArgs> EditorAction;

		/// <summary>The text.</summary>
		public string Text
		{
			get { return Value; }
			set
			{
				string Old = Value, New = value ?? "";
				BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(Old, 0, Old.Length, New.Length));
				Value = New;
				TextChanged?.Invoke(this, new TextChangedEventArgs(New, 0, Old.Length, New.Length));
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
				OnTextSet();
			}
		}

		internal virtual void OnTextSet() { }

		/// <summary>The text as a char sequence.</summary>
		public Java.Lang.ICharSequence TextFormatted
		{
			get { return new Java.Lang.String(Value); }
			set { Text = value?.ToString(); }
		}

		/// <summary>Sets the text.</summary>
		public void SetText(Java.Lang.ICharSequence Text, BufferType Type) { this.Text = Text?.ToString(); }
		/// <summary>Sets the text.</summary>
		public void SetText(string Text, BufferType Type) { this.Text = Text; }
		/// <summary>Appends text.</summary>
		public void Append(string Text) { this.Text = Value + Text; }

		/// <summary>Hint shown when empty.</summary>
		public string Hint { get; set; }
		/// <summary>Gravity of the text.</summary>
		public GravityFlags Gravity { get; set; }
		/// <summary>Editor action of the keyboard's enter key.</summary>
		public ImeAction ImeOptions { get; set; }
		/// <summary>Text size (px).</summary>
		public float TextSize { get; set; } = 42f;
		/// <summary>Text color.</summary>
		public Color TextColor { get; private set; }
		/// <summary>The last text appearance style set.</summary>
		public int TextAppearance { get; private set; }

		/// <summary>Sets the text color.</summary>
		public void SetTextColor(Color Color) { TextColor = Color; }
		/// <summary>Sets the text size in a unit.</summary>
		public void SetTextSize(ComplexUnitType Unit, float Size) { TextSize = TypedValue.ApplyDimension(Unit, Size, Android.Content.Res.Resources.System.DisplayMetrics); }
		/// <summary>Sets the text appearance style.</summary>
		public void SetTextAppearance(Context Context, int ResId) { TextAppearance = ResId; }
		/// <summary>Sets the text appearance style.</summary>
		public void SetTextAppearance(int ResId) { TextAppearance = ResId; }
		/// <summary>Sets the minimum height.</summary>
		public void SetMinHeight(int MinHeight) { MinimumHeight = MinHeight; }
		/// <summary>Sets the minimum width.</summary>
		public void SetMinWidth(int MinWidth) { MinimumWidth = MinWidth; }
		/// <summary>Sets the maximum width.</summary>
		public void SetMaxWidth(int MaxWidth) { }
		/// <summary>Sets the maximum number of lines.</summary>
		public void SetMaxLines(int MaxLines) { }

		/// <summary>Raises EditorAction; true when handled.</summary>
		public bool OnEditorAction(ImeAction ActionCode)
		{
			EventHandler<EditorActionEventArgs> Handler = EditorAction;
			if (Handler == null) return false;
			EditorActionEventArgs Args = new EditorActionEventArgs(true, ActionCode, null);
			Handler(this, Args);
			return Args.Handled;
		}
	}

	/// <summary>An editable text field.</summary>
	public class EditText : TextView
	{
		/// <summary>Creates an edit text.</summary>
		public EditText(Context Context) : base(Context) { }
		/// <summary>Moves the cursor.</summary>
		public void SetSelection(int Index) { }
		/// <summary>Selects all text.</summary>
		public void SelectAll() { }
	}

	/// <summary>An edit text with a drop-down of matching adapter items.</summary>
	public class AutoCompleteTextView : EditText
	{
		IListAdapter ListAdapter;
		bool Dismissed;
		internal readonly List<View> DropDown = new List<View>();
		internal readonly List<int> DropDownPositions = new List<int>();

		/// <summary>Creates the view.</summary>
		public AutoCompleteTextView(Context Context) : base(Context) { }

		/// <summary>Raised when a drop-down item is picked.</summary>
		public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

		/// <summary>Characters typed before the drop-down shows.</summary>
		public int Threshold { get; set; } = 2;

		/// <summary>The items' adapter.</summary>
		public IListAdapter Adapter
		{
			get { return ListAdapter; }
			set
			{
				if (ListAdapter is BaseAdapter) ((BaseAdapter)ListAdapter).Changed -= Refresh;
				ListAdapter = value;
				if (value is BaseAdapter) ((BaseAdapter)value).Changed += Refresh;
				Refresh();
			}
		}

		/// <summary>Whether the drop-down shows.</summary>
		public bool IsPopupShowing { get { lock (DropDown) return DropDown.Count > 0; } }
		/// <summary>Hides the drop-down.</summary>
		public void DismissDropDown() { Dismissed = true; Refresh(); }
		/// <summary>Shows the drop-down.</summary>
		public void ShowDropDown() { Dismissed = false; Refresh(); }

		internal override void OnTextSet() { Dismissed = false; Refresh(); }

		void Refresh()
		{
			lock (DropDown) { DropDown.Clear(); DropDownPositions.Clear(); }
			if (ListAdapter == null || Dismissed || Text.Length < System.Math.Max(1, Threshold)) return;
			string Typed = Text.ToLowerInvariant();
			for (int i = 0; i < ListAdapter.Count; i++)
			{
				string Item = (ListAdapter.GetItem(i)?.ToString() ?? "").ToLowerInvariant();
				bool Match = Item.StartsWith(Typed);
				foreach (string Word in Item.Split(' ')) Match |= Word.StartsWith(Typed);
				if (!Match) continue;
				View Row = ListAdapter.GetView(i, null, null);
				lock (DropDown) { DropDown.Add(Row); DropDownPositions.Add(i); }
			}
		}

		/// <summary>Picks the drop-down row: text replaced, drop-down closed, ItemClick raised.</summary>
		internal void PickRow(int Row)
		{
			View ItemView; int Position;
			lock (DropDown) { ItemView = DropDown[Row]; Position = DropDownPositions[Row]; }
			Text = ListAdapter.GetItem(Position)?.ToString();
			DismissDropDown();
			ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, ItemView, Position, ListAdapter.GetItemId(Position)));
		}
	}

	/// <summary>A button.</summary>
	public class Button : TextView
	{
		/// <summary>Creates a button.</summary>
		public Button(Context Context) : base(Context) { }
	}

	/// <summary>A two-state button; raises CheckedChange whenever Checked changes.</summary>
	public abstract class CompoundButton : Button
	{
		bool IsOn;

		/// <summary>Arguments of CheckedChange.</summary>
		public class CheckedChangeEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public CheckedChangeEventArgs(bool IsChecked) { this.IsChecked = IsChecked; }
			/// <summary>The new state.</summary>
			public bool IsChecked { get; private set; }
		}

		/// <summary>Creates the button.</summary>
		protected CompoundButton(Context Context) : base(Context) { }

		/// <summary>Raised when Checked changes.</summary>
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		/// <summary>The checked state.</summary>
		public bool Checked
		{
			get { return IsOn; }
			set
			{
				if (value == IsOn) return;
				IsOn = value;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
				OnCheckedSet();
			}
		}

		internal virtual void OnCheckedSet() { }

		/// <summary>Flips the state.</summary>
		public virtual void Toggle() { Checked = !Checked; }
	}

	/// <summary>A check box.</summary>
	public class CheckBox : CompoundButton
	{
		/// <summary>Creates a check box.</summary>
		public CheckBox(Context Context) : base(Context) { }
	}

	/// <summary>A radio button: a tap only checks it; in a RadioGroup the others uncheck.</summary>
	public class RadioButton : CompoundButton
	{
		/// <summary>Creates a radio button.</summary>
		public RadioButton(Context Context) : base(Context) { }

		/// <summary>Checks it (a checked radio button stays checked).</summary>
		public override void Toggle() { if (!Checked) Checked = true; }

		internal override void OnCheckedSet() { if (Checked && ParentGroup is RadioGroup) ((RadioGroup)ParentGroup).Checked(this); }
	}

	/// <summary>An image.</summary>
	public class ImageView : View
	{
		/// <summary>Creates an image view.</summary>
		public ImageView(Context Context) : base(Context) { }

		/// <summary>The image resource id set last.</summary>
		public int ImageResource { get; private set; }
		/// <summary>The bitmap set last.</summary>
		public Bitmap ImageBitmap { get; private set; }
		/// <summary>The uri set last.</summary>
		public Android.Net.Uri ImageUri { get; private set; }

		/// <summary>Shows a drawable resource.</summary>
		public void SetImageResource(int ResId) { ImageResource = ResId; ImageBitmap = null; ImageUri = null; }
		/// <summary>Shows a bitmap.</summary>
		public void SetImageBitmap(Bitmap Bitmap) { ImageBitmap = Bitmap; ImageResource = 0; ImageUri = null; }
		/// <summary>Shows the image at a uri.</summary>
		public void SetImageURI(Android.Net.Uri Uri) { ImageUri = Uri; ImageBitmap = null; ImageResource = 0; }
		/// <summary>Shows a drawable.</summary>
		public void SetImageDrawable(Drawable Drawable) { }
	}

	/// <summary>An image button.</summary>
	public class ImageButton : ImageView
	{
		/// <summary>Creates an image button.</summary>
		public ImageButton(Context Context) : base(Context) { }
	}

	/// <summary>Empty space.</summary>
	public class Space : View
	{
		/// <summary>Creates a space.</summary>
		public Space(Context Context) : base(Context) { }
	}

	#endregion

	#region Layouts

	/// <summary>A row or column of children.</summary>
	public class LinearLayout : ViewGroup
	{
		/// <summary>Layout parameters with weight.</summary>
		public new class LayoutParams : MarginLayoutParams
		{
			/// <summary>Creates parameters.</summary>
			public LayoutParams(int Width, int Height) : base(Width, Height) { }
			/// <summary>Creates parameters with weight.</summary>
			public LayoutParams(int Width, int Height, float Weight) : base(Width, Height) { this.Weight = Weight; }
			/// <summary>Weight.</summary>
			public float Weight { get; set; }
			/// <summary>Gravity.</summary>
			public GravityFlags Gravity { get; set; }
		}

		/// <summary>Creates a linear layout.</summary>
		public LinearLayout(Context Context) : base(Context) { }
		/// <summary>Direction of the children.</summary>
		public Orientation Orientation { get; set; }
	}

	/// <summary>Children placed relative to each other.</summary>
	public class RelativeLayout : ViewGroup
	{
		/// <summary>Creates a relative layout.</summary>
		public RelativeLayout(Context Context) : base(Context) { }
	}

	/// <summary>Stacked children.</summary>
	public class FrameLayout : ViewGroup
	{
		/// <summary>Creates a frame layout.</summary>
		public FrameLayout(Context Context) : base(Context) { }
	}

	/// <summary>Rows of a table.</summary>
	public class TableLayout : LinearLayout
	{
		/// <summary>Creates a table layout.</summary>
		public TableLayout(Context Context) : base(Context) { }
	}

	/// <summary>A grid.</summary>
	public class GridLayout : ViewGroup
	{
		/// <summary>Creates a grid layout.</summary>
		public GridLayout(Context Context) : base(Context) { }
	}

	/// <summary>A group of radio buttons, one checked at a time.</summary>
	public class RadioGroup : LinearLayout
	{
		/// <summary>Arguments of CheckedChange.</summary>
		public class CheckedChangeEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public CheckedChangeEventArgs(int CheckedId) { this.CheckedId = CheckedId; }
			/// <summary>The checked button's id.</summary>
			public int CheckedId { get; private set; }
		}

		/// <summary>Creates a radio group.</summary>
		public RadioGroup(Context Context) : base(Context) { }

		/// <summary>Raised when the checked button changes.</summary>
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		/// <summary>Id of the checked button (-1 when none).</summary>
		public int CheckedRadioButtonId { get; private set; } = -1;

		/// <summary>Checks the button with the id.</summary>
		public void Check(int Id) { RadioButton Button = FindViewById(Id) as RadioButton; if (Button != null) Button.Checked = true; }
		/// <summary>Unchecks all.</summary>
		public void ClearCheck() { foreach (View Child in Snapshot()) if (Child is RadioButton) ((RadioButton)Child).Checked = false; CheckedRadioButtonId = -1; }

		internal void Checked(RadioButton Button)
		{
			foreach (View Child in Snapshot()) if (Child != Button && Child is RadioButton) ((RadioButton)Child).Checked = false;
			CheckedRadioButtonId = Button.Id;
			CheckedChange?.Invoke(this, new CheckedChangeEventArgs(Button.Id));
		}
	}

	/// <summary>A vertically scrolling frame.</summary>
	public class ScrollView : FrameLayout
	{
		/// <summary>Creates a scroll view.</summary>
		public ScrollView(Context Context) : base(Context) { }
		/// <summary>Scrolls (at once).</summary>
		public void SmoothScrollTo(int X, int Y) { ScrollTo(X, Y); }
	}

	/// <summary>A horizontally scrolling frame.</summary>
	public class HorizontalScrollView : FrameLayout
	{
		/// <summary>Creates a horizontal scroll view.</summary>
		public HorizontalScrollView(Context Context) : base(Context) { }
		/// <summary>Scrolls (at once).</summary>
		public void SmoothScrollTo(int X, int Y) { ScrollTo(X, Y); }
	}

	#endregion

	#region Adapters

	/// <summary>Supplies item views.</summary>
	public interface IAdapter
	{
		/// <summary>Number of items.</summary>
		int Count { get; }
		/// <summary>The item at a position.</summary>
		Java.Lang.Object GetItem(int Position);
		/// <summary>The id of an item.</summary>
		long GetItemId(int Position);
		/// <summary>The view of an item.</summary>
		View GetView(int Position, View ConvertView, ViewGroup Parent);
	}

	/// <summary>Adapter of list views.</summary>
	public interface IListAdapter : IAdapter
	{
		/// <summary>Whether every item can be clicked.</summary>
		bool AreAllItemsEnabled();
		/// <summary>Whether the item can be clicked; a list doesn't click a disabled one.</summary>
		bool IsEnabled(int Position);
	}

	/// <summary>Adapter of spinners.</summary>
	public interface ISpinnerAdapter : IAdapter
	{
		/// <summary>The drop-down view of an item.</summary>
		View GetDropDownView(int Position, View ConvertView, ViewGroup Parent);
	}

	/// <summary>Adapter of expandable lists.</summary>
	public interface IExpandableListAdapter
	{
		/// <summary>Number of groups.</summary>
		int GroupCount { get; }
		/// <summary>Number of children of a group.</summary>
		int GetChildrenCount(int GroupPosition);
		/// <summary>A group.</summary>
		Java.Lang.Object GetGroup(int GroupPosition);
		/// <summary>A child.</summary>
		Java.Lang.Object GetChild(int GroupPosition, int ChildPosition);
		/// <summary>A group's id.</summary>
		long GetGroupId(int GroupPosition);
		/// <summary>A child's id.</summary>
		long GetChildId(int GroupPosition, int ChildPosition);
		/// <summary>Whether ids are stable.</summary>
		bool HasStableIds { get; }
		/// <summary>A group's view.</summary>
		View GetGroupView(int GroupPosition, bool IsExpanded, View ConvertView, ViewGroup Parent);
		/// <summary>A child's view.</summary>
		View GetChildView(int GroupPosition, int ChildPosition, bool IsLastChild, View ConvertView, ViewGroup Parent);
		/// <summary>Whether a child can be selected.</summary>
		bool IsChildSelectable(int GroupPosition, int ChildPosition);
	}

	/// <summary>Base of the app's adapters; NotifyDataSetChanged re-renders the views showing it.</summary>
	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		internal event Action Changed;

		/// <summary>Creates the adapter.</summary>
		public BaseAdapter() { }

		/// <summary>Number of items.</summary>
		public abstract int Count { get; }
		/// <summary>The item at a position.</summary>
		public abstract Java.Lang.Object GetItem(int Position);
		/// <summary>The id of an item.</summary>
		public abstract long GetItemId(int Position);
		/// <summary>The view of an item.</summary>
		public abstract View GetView(int Position, View ConvertView, ViewGroup Parent);
		/// <summary>The drop-down view of an item (its view).</summary>
		public virtual View GetDropDownView(int Position, View ConvertView, ViewGroup Parent) { return GetView(Position, ConvertView, Parent); }
		/// <summary>Whether ids are stable.</summary>
		public virtual bool HasStableIds { get { return false; } }
		/// <summary>Whether empty.</summary>
		public virtual bool IsEmpty { get { return Count == 0; } }
		/// <summary>Whether every item can be clicked.</summary>
		public virtual bool AreAllItemsEnabled() { return true; }
		/// <summary>Whether the item can be clicked.</summary>
		public virtual bool IsEnabled(int Position) { return true; }
		/// <summary>Number of view types.</summary>
		public virtual int ViewTypeCount { get { return 1; } }
		/// <summary>View type of an item.</summary>
		public virtual int GetItemViewType(int Position) { return 0; }

		/// <summary>Tells the views showing this adapter to render again.</summary>
		public void NotifyDataSetChanged() { Changed?.Invoke(); }
		/// <summary>Tells the views showing this adapter to render again.</summary>
		public void NotifyDataSetInvalidated() { Changed?.Invoke(); }
	}

	/// <summary>An adapter over a list; its default view is the layout's TextView showing item.ToString().</summary>
	public class ArrayAdapter : BaseAdapter
	{
		readonly int Resource;
		int DropDownResource;
		internal readonly List<object> Items = new List<object>();

		/// <summary>Creates an empty adapter.</summary>
		public ArrayAdapter(Context Context, int Resource) { this.Context = Context; this.Resource = DropDownResource = Resource; }
		/// <summary>Creates an adapter over a copy of the list.</summary>
		public ArrayAdapter(Context Context, int Resource, IList Objects) : this(Context, Resource) { foreach (object Item in Objects) Items.Add(Item); }

		/// <summary>The context.</summary>
		public Context Context { get; private set; }
		/// <summary>Number of items.</summary>
		public override int Count { get { lock (Items) return Items.Count; } }
		/// <summary>The item (texts as Java strings).</summary>
		public override Java.Lang.Object GetItem(int Position)
		{
			object Item;
			lock (Items) Item = Items[Position];
			return Item == null ? null : Item as Java.Lang.Object ?? new Java.Lang.String(Item.ToString());
		}
		/// <summary>The position.</summary>
		public override long GetItemId(int Position) { return Position; }
		/// <summary>Inflates the layout and shows the item's text.</summary>
		public override View GetView(int Position, View ConvertView, ViewGroup Parent) { return MakeView(Position, ConvertView, Parent, Resource); }
		/// <summary>Inflates the drop-down layout and shows the item's text.</summary>
		public override View GetDropDownView(int Position, View ConvertView, ViewGroup Parent) { return MakeView(Position, ConvertView, Parent, DropDownResource); }
		/// <summary>Sets the drop-down layout.</summary>
		public void SetDropDownViewResource(int Resource) { DropDownResource = Resource; }

		/// <summary>Adds an item.</summary>
		public void Add(Java.Lang.Object Item) { lock (Items) Items.Add(Item); NotifyDataSetChanged(); }
		/// <summary>Removes all items.</summary>
		public void Clear() { lock (Items) Items.Clear(); NotifyDataSetChanged(); }

		View MakeView(int Position, View ConvertView, ViewGroup Parent, int Layout)
		{
			View Row = ConvertView ?? new LayoutInflater(Context).Inflate(Layout, Parent, false);
			TextView Label = Row as TextView ?? Row.FindViewById(Android.Resource.Id.Title) as TextView ?? AndroidHost.Phone.FirstTextView(Row);
			if (Label != null) Label.Text = GetItem(Position)?.ToString();
			return Row;
		}
	}

	/// <summary>A typed array adapter.</summary>
	public class ArrayAdapter<T> : ArrayAdapter
	{
		/// <summary>Creates an empty adapter.</summary>
		public ArrayAdapter(Context Context, int Resource) : base(Context, Resource) { }
		/// <summary>Creates an adapter over a copy of the list.</summary>
		public ArrayAdapter(Context Context, int Resource, IList<T> Objects) : base(Context, Resource, new List<T>(Objects)) { }
		/// <summary>Creates an adapter over a copy of the array.</summary>
		public ArrayAdapter(Context Context, int Resource, T[] Objects) : base(Context, Resource, Objects) { }
		/// <summary>Adds an item.</summary>
		public void Add(T Item) { lock (Items) Items.Add(Item); NotifyDataSetChanged(); }
	}

	/// <summary>Base of expandable list adapters.</summary>
	public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
	{
		internal event Action Changed;

		/// <summary>Number of groups.</summary>
		public abstract int GroupCount { get; }
		/// <summary>Number of children of a group.</summary>
		public abstract int GetChildrenCount(int GroupPosition);
		/// <summary>A group.</summary>
		public abstract Java.Lang.Object GetGroup(int GroupPosition);
		/// <summary>A child.</summary>
		public abstract Java.Lang.Object GetChild(int GroupPosition, int ChildPosition);
		/// <summary>A group's id.</summary>
		public abstract long GetGroupId(int GroupPosition);
		/// <summary>A child's id.</summary>
		public abstract long GetChildId(int GroupPosition, int ChildPosition);
		/// <summary>Whether ids are stable.</summary>
		public abstract bool HasStableIds { get; }
		/// <summary>A group's view.</summary>
		public abstract View GetGroupView(int GroupPosition, bool IsExpanded, View ConvertView, ViewGroup Parent);
		/// <summary>A child's view.</summary>
		public abstract View GetChildView(int GroupPosition, int ChildPosition, bool IsLastChild, View ConvertView, ViewGroup Parent);
		/// <summary>Whether a child can be selected.</summary>
		public abstract bool IsChildSelectable(int GroupPosition, int ChildPosition);

		/// <summary>Tells the list to render again.</summary>
		public void NotifyDataSetChanged() { Changed?.Invoke(); }
		/// <summary>Tells the list to render again.</summary>
		public void NotifyDataSetInvalidated() { Changed?.Invoke(); }
	}

	#endregion

	#region Adapter views

	/// <summary>A view whose children come from an adapter.</summary>
	public abstract class AdapterView : ViewGroup
	{
		/// <summary>Arguments of ItemClick.</summary>
		public class ItemClickEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public ItemClickEventArgs(AdapterView Parent, View View, int Position, long Id) { this.Parent = Parent; this.View = View; this.Position = Position; this.Id = Id; }
			/// <summary>The adapter view.</summary>
			public AdapterView Parent { get; private set; }
			/// <summary>The item's view.</summary>
			public View View { get; private set; }
			/// <summary>The item's position.</summary>
			public int Position { get; private set; }
			/// <summary>The item's id.</summary>
			public long Id { get; private set; }
		}

		/// <summary>Arguments of ItemSelected.</summary>
		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public ItemSelectedEventArgs(AdapterView Parent, View View, int Position, long Id) : base(Parent, View, Position, Id) { }
		}

		internal IAdapter Source;
		bool RenderPosted;

		/// <summary>Creates the view.</summary>
		protected AdapterView(Context Context) : base(Context) { }

		/// <summary>Raised when an item is clicked.</summary>
		public event EventHandler<ItemClickEventArgs> ItemClick;
		/// <summary>Raised when the selected item changes.</summary>
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		/// <summary>Number of items.</summary>
		public int Count { get { return Source?.Count ?? 0; } }
		/// <summary>The item at a position.</summary>
		public Java.Lang.Object GetItemAtPosition(int Position) { return Source?.GetItem(Position); }
		/// <summary>The selected position.</summary>
		public virtual int SelectedItemPosition { get { return Selected; } }
		/// <summary>The selected item.</summary>
		public Java.Lang.Object SelectedItem { get { return Selected >= 0 && Selected < Count ? Source.GetItem(Selected) : null; } }
		/// <summary>Selects a position.</summary>
		public virtual void SetSelection(int Position) { Selected = Position; }
		internal int Selected = -1;

		/// <summary>Raises ItemClick; true when a handler ran.</summary>
		public bool PerformItemClick(View View, int Position, long Id)
		{
			EventHandler<ItemClickEventArgs> Handler = ItemClick;
			if (Handler == null) return false;
			Handler(this, new ItemClickEventArgs(this, View, Position, Id));
			return true;
		}

		internal void RaiseItemSelected(int Position)
		{
			ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), Position, Position));
		}

		internal void Attach(IAdapter Adapter)
		{
			if (Source is BaseAdapter) ((BaseAdapter)Source).Changed -= ScheduleRender;
			Source = Adapter;
			if (Adapter is BaseAdapter) ((BaseAdapter)Adapter).Changed += ScheduleRender;
		}

		internal void ScheduleRender()
		{
			if (RenderPosted) return;
			RenderPosted = true;
			AndroidHost.UiLoop.Post(() => { RenderPosted = false; Render(); }, 0);
		}

		internal virtual void Render() { }

		internal void Show(View Row)
		{
			if (Row == null) return;
			(Row.Parent as ViewGroup)?.RemoveView(Row);
			AddView(Row);
		}
	}

	/// <summary>Base of list views.</summary>
	public abstract class AbsListView : AdapterView
	{
		/// <summary>Creates the view.</summary>
		protected AbsListView(Context Context) : base(Context) { }
		/// <summary>Scrolls to a position.</summary>
		public void SmoothScrollToPosition(int Position) { }
	}

	/// <summary>A vertical list of all the adapter's item views.</summary>
	public class ListView : AbsListView
	{
		/// <summary>Creates a list view.</summary>
		public ListView(Context Context) : base(Context) { }

		/// <summary>The adapter; its items are rendered (posted) as children.</summary>
		public IListAdapter Adapter
		{
			get { return Source as IListAdapter; }
			set { Attach(value); ScheduleRender(); }
		}
		/// <summary>Divider between rows.</summary>
		public Drawable Divider { get; set; }
		/// <summary>Divider height.</summary>
		public int DividerHeight { get; set; }

		internal override void Render()
		{
			RemoveAllViews();
			for (int i = 0; Source != null && i < Source.Count; i++) Show(Source.GetView(i, null, this));
		}
	}

	/// <summary>A list of groups whose children show when expanded.</summary>
	public class ExpandableListView : ListView
	{
		IExpandableListAdapter GroupSource;
		readonly HashSet<int> Expanded = new HashSet<int>();
		internal readonly List<int[]> Rows = new List<int[]>();

		/// <summary>Arguments of GroupExpand.</summary>
		public class GroupExpandEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public GroupExpandEventArgs(int GroupPosition) { this.GroupPosition = GroupPosition; }
			/// <summary>The group.</summary>
			public int GroupPosition { get; private set; }
		}

		/// <summary>Arguments of GroupCollapse.</summary>
		public class GroupCollapseEventArgs : GroupExpandEventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public GroupCollapseEventArgs(int GroupPosition) : base(GroupPosition) { }
		}

		/// <summary>Arguments of GroupClick.</summary>
		public class GroupClickEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public GroupClickEventArgs(bool Handled, ExpandableListView Parent, View ClickedView, int GroupPosition, long Id)
			{ this.Handled = Handled; this.Parent = Parent; this.ClickedView = ClickedView; this.GroupPosition = GroupPosition; this.Id = Id; }
			/// <summary>Whether consumed (default true: no expand/collapse).</summary>
			public bool Handled { get; set; }
			/// <summary>The list.</summary>
			public ExpandableListView Parent { get; private set; }
			/// <summary>The group's view.</summary>
			public View ClickedView { get; private set; }
			/// <summary>The group.</summary>
			public int GroupPosition { get; private set; }
			/// <summary>The group's id.</summary>
			public long Id { get; private set; }
		}

		/// <summary>Arguments of ChildClick.</summary>
		public class ChildClickEventArgs : GroupClickEventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public ChildClickEventArgs(bool Handled, ExpandableListView Parent, View ClickedView, int GroupPosition, int ChildPosition, long Id)
				: base(Handled, Parent, ClickedView, GroupPosition, Id) { this.ChildPosition = ChildPosition; }
			/// <summary>The child.</summary>
			public int ChildPosition { get; private set; }
		}

		/// <summary>Creates the list.</summary>
		public ExpandableListView(Context Context) : base(Context) { }

		/// <summary>Raised when a group expands.</summary>
		public event EventHandler<GroupExpandEventArgs> GroupExpand;
		/// <summary>Raised when a group collapses.</summary>
		public event EventHandler<GroupCollapseEventArgs> GroupCollapse;
		/// <summary>Raised when a group row is clicked.</summary>
		public event EventHandler<GroupClickEventArgs> GroupClick;
		/// <summary>Raised when a child row is clicked.</summary>
		public event EventHandler<ChildClickEventArgs> ChildClick;

		/// <summary>The adapter.</summary>
		public IExpandableListAdapter ExpandableListAdapter { get { return GroupSource; } }

		/// <summary>Sets the adapter; groups render (posted).</summary>
		public void SetAdapter(IExpandableListAdapter Adapter)
		{
			if (GroupSource is BaseExpandableListAdapter) ((BaseExpandableListAdapter)GroupSource).Changed -= ScheduleRender;
			GroupSource = Adapter;
			if (Adapter is BaseExpandableListAdapter) ((BaseExpandableListAdapter)Adapter).Changed += ScheduleRender;
			Expanded.Clear();
			ScheduleRender();
		}

		/// <summary>Sets the group indicator.</summary>
		public void SetGroupIndicator(Drawable GroupIndicator) { }
		/// <summary>Whether a group is expanded.</summary>
		public bool IsGroupExpanded(int GroupPosition) { return Expanded.Contains(GroupPosition); }
		/// <summary>Expands a group (GroupExpand).</summary>
		public bool ExpandGroup(int GroupPosition) { return ExpandGroup(GroupPosition, false); }
		/// <summary>Expands a group (GroupExpand).</summary>
		public bool ExpandGroup(int GroupPosition, bool Animate)
		{
			if (GroupSource == null || GroupPosition < 0 || GroupPosition >= GroupSource.GroupCount || !Expanded.Add(GroupPosition)) return false;
			GroupExpand?.Invoke(this, new GroupExpandEventArgs(GroupPosition));
			ScheduleRender();
			return true;
		}
		/// <summary>Collapses a group (GroupCollapse).</summary>
		public bool CollapseGroup(int GroupPosition)
		{
			if (!Expanded.Remove(GroupPosition)) return false;
			GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(GroupPosition));
			ScheduleRender();
			return true;
		}
		/// <summary>Selects a child, expanding its group if asked.</summary>
		public bool SetSelectedChild(int GroupPosition, int ChildPosition, bool ShouldExpandGroup)
		{
			if (ShouldExpandGroup) ExpandGroup(GroupPosition);
			return IsGroupExpanded(GroupPosition);
		}
		/// <summary>Selects a group.</summary>
		public void SetSelectedGroup(int GroupPosition) { }

		internal override void Render()
		{
			RemoveAllViews();
			lock (Rows) Rows.Clear();
			if (GroupSource == null) return;
			for (int g = 0; g < GroupSource.GroupCount; g++)
			{
				bool Open = Expanded.Contains(g);
				Show(GroupSource.GetGroupView(g, Open, null, this));
				lock (Rows) Rows.Add(new[] { g, -1 });
				if (!Open) continue;
				int Children = GroupSource.GetChildrenCount(g);
				for (int c = 0; c < Children; c++)
				{
					Show(GroupSource.GetChildView(g, c, c == Children - 1, null, this));
					lock (Rows) Rows.Add(new[] { g, c });
				}
			}
		}

		/// <summary>A user's click on a displayed row: a group toggles, a child raises ChildClick.</summary>
		internal void ClickRow(int Row)
		{
			int[] Entry;
			lock (Rows) Entry = Rows[Row];
			View RowView = GetChildAt(Row);
			if (Entry[1] < 0)
			{
				GroupClickEventArgs Args = new GroupClickEventArgs(true, this, RowView, Entry[0], GroupSource.GetGroupId(Entry[0]));
				if (GroupClick != null) { GroupClick(this, Args); if (Args.Handled) return; }
				if (IsGroupExpanded(Entry[0])) CollapseGroup(Entry[0]); else ExpandGroup(Entry[0]);
			}
			else
			{
				ChildClick?.Invoke(this, new ChildClickEventArgs(true, this, RowView, Entry[0], Entry[1], GroupSource.GetChildId(Entry[0], Entry[1])));
			}
		}
	}

	/// <summary>Base of spinners.</summary>
	public abstract class AbsSpinner : AdapterView
	{
		/// <summary>Creates the view.</summary>
		protected AbsSpinner(Context Context) : base(Context) { }
	}

	/// <summary>A drop-down choice showing the selected item; ItemSelected is raised (posted) when the selection changes.</summary>
	public class Spinner : AbsSpinner
	{
		int Reported = -1;
		bool ReportPosted;

		/// <summary>Creates a spinner.</summary>
		public Spinner(Context Context) : base(Context) { }

		/// <summary>The adapter.</summary>
		public ISpinnerAdapter Adapter
		{
			get { return Source as ISpinnerAdapter; }
			set
			{
				Attach(value);
				Selected = value != null && value.Count > 0 ? 0 : -1;
				Reported = -1;
				ScheduleRender();
				ScheduleReport();
			}
		}

		/// <summary>Selects a position (ItemSelected follows, posted).</summary>
		public override void SetSelection(int Position)
		{
			if (Source == null || Position < 0 || Position >= Source.Count) return;
			Selected = Position;
			ScheduleRender();
			ScheduleReport();
		}
		/// <summary>Selects a position.</summary>
		public void SetSelection(int Position, bool Animate) { SetSelection(Position); }

		void ScheduleReport()
		{
			if (ReportPosted) return;
			ReportPosted = true;
			AndroidHost.UiLoop.Post(() =>
			{
				ReportPosted = false;
				if (Selected >= 0 && Selected != Reported) { Reported = Selected; RaiseItemSelected(Selected); }
			}, 0);
		}

		internal override void Render()
		{
			RemoveAllViews();
			if (Source != null && Selected >= 0 && Selected < Source.Count) Show(Source.GetView(Selected, null, this));
		}
	}

	/// <summary>Base of adapter animators.</summary>
	public abstract class AdapterViewAnimator : AdapterView
	{
		/// <summary>Creates the view.</summary>
		protected AdapterViewAnimator(Context Context) : base(Context) { }
	}

	/// <summary>Shows one adapter item at a time; flips on request or on a timer. As on Android, each newly shown item's view comes from GetView(position, null, this).</summary>
	public class AdapterViewFlipper : AdapterViewAnimator
	{
		View Current;
		int Interval = 10000, Generation;

		/// <summary>Creates a flipper.</summary>
		public AdapterViewFlipper(Context Context) : base(Context) { }

		/// <summary>The adapter; item 0 shows at once.</summary>
		public IAdapter Adapter
		{
			get { return Source; }
			set { Attach(value); Selected = 0; Current = null; RemoveAllViews(); ShowOnly(); }
		}

		/// <summary>Whether flipping starts when attached.</summary>
		public bool AutoStart { get; set; }
		/// <summary>Whether flipping.</summary>
		public bool IsFlipping { get; private set; }
		/// <summary>The shown position.</summary>
		public int DisplayedChild { get { return Selected; } set { SetSelection(value); } }
		/// <summary>The shown item's view.</summary>
		public View CurrentView { get { return Current; } }
		/// <summary>The shown item's view.</summary>
		public View SelectedView { get { return Current; } }

		/// <summary>Shows a position (wrapping around).</summary>
		public override void SetSelection(int Position)
		{
			int Total = Count;
			if (Total == 0) { Selected = Position; return; }
			Position = Position >= Total ? 0 : Position < 0 ? Total - 1 : Position;
			if (Position == Selected && Current != null) return;
			Selected = Position;
			ShowOnly();
		}
		/// <summary>Shows the next item.</summary>
		public void ShowNext() { SetSelection(Selected + 1); }
		/// <summary>Shows the previous item.</summary>
		public void ShowPrevious() { SetSelection(Selected - 1); }
		/// <summary>Sets the in-animation (instant here).</summary>
		public void SetInAnimation(Context Context, int ResourceId) { }
		/// <summary>Sets the out-animation (instant here).</summary>
		public void SetOutAnimation(Context Context, int ResourceId) { }
		/// <summary>Sets the flip interval (ms).</summary>
		public void SetFlipInterval(int Milliseconds) { Interval = Milliseconds; }

		/// <summary>Starts flipping every interval.</summary>
		public void StartFlipping()
		{
			if (IsFlipping) return;
			IsFlipping = true;
			int Mine = ++Generation;
			Action Tick = null;
			Tick = () =>
			{
				if (!IsFlipping || Mine != Generation) return;
				if (!AndroidHost.Phone.IsAttached(this)) { IsFlipping = false; return; }
				if (IsShown && Count > 1) ShowNext();
				AndroidHost.UiLoop.Post(Tick, Interval);
			};
			AndroidHost.UiLoop.Post(Tick, Interval);
		}
		/// <summary>Stops flipping.</summary>
		public void StopFlipping() { IsFlipping = false; Generation++; }

		internal override void Render()
		{
			if (Count == 0) return;
			Selected = Math.Min(Math.Max(Selected, 0), Count - 1);
			ShowOnly();
		}

		void ShowOnly()
		{
			if (Source == null || Selected < 0 || Selected >= Source.Count) return;
			View Previous = Current;
			View Next = Source.GetView(Selected, null, this);
			if (Next != Previous)
			{
				if (Previous != null) RemoveView(Previous);
				Show(Next);
			}
			Current = Next;
		}
	}

	#endregion

	#region Popups and toast

	/// <summary>A popup menu anchored to a view.</summary>
	public class PopupMenu : Java.Lang.Object
	{
		/// <summary>Item click callback.</summary>
		public interface IOnMenuItemClickListener
		{
			/// <summary>An item was clicked.</summary>
			bool OnMenuItemClick(IMenuItem Item);
		}

		/// <summary>Arguments of MenuItemClick.</summary>
		public class MenuItemClickEventArgs : EventArgs
		{
			/// <summary>Creates the arguments.</summary>
			public MenuItemClickEventArgs(bool Handled, IMenuItem Item) { this.Handled = Handled; this.Item = Item; }
			/// <summary>Whether consumed.</summary>
			public bool Handled { get; set; }
			/// <summary>The item.</summary>
			public IMenuItem Item { get; private set; }
		}

		readonly AndroidHost.MenuImpl Items = new AndroidHost.MenuImpl();
		IOnMenuItemClickListener Listener;

		/// <summary>Creates a popup menu.</summary>
		public PopupMenu(Context Context, View Anchor) { this.Context = Context; this.Anchor = Anchor; }

		/// <summary>The context.</summary>
		public Context Context { get; private set; }
		/// <summary>The anchor view.</summary>
		public View Anchor { get; private set; }
		/// <summary>The menu.</summary>
		public IMenu Menu { get { return Items; } }
		/// <summary>A menu inflater.</summary>
		public MenuInflater MenuInflater { get { return new MenuInflater(Context); } }
		/// <summary>Raised when an item is clicked.</summary>
		public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

		/// <summary>Fills the menu from a resource.</summary>
		public void Inflate(int MenuRes) { MenuInflater.Inflate(MenuRes, Menu); }
		/// <summary>Sets the item click listener.</summary>
		public void SetOnMenuItemClickListener(IOnMenuItemClickListener Listener) { this.Listener = Listener; }
		/// <summary>Shows the menu.</summary>
		public void Show() { AndroidHost.Phone.OpenWindow(this); }
		/// <summary>Closes the menu.</summary>
		public void Dismiss() { AndroidHost.Phone.CloseWindow(this); }

		internal void Click(IMenuItem Item)
		{
			Dismiss();
			MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, Item));
			Listener?.OnMenuItemClick(Item);
		}
	}

	/// <summary>A popup window with a content view.</summary>
	public class PopupWindow : Java.Lang.Object
	{
		/// <summary>Creates an empty popup window.</summary>
		public PopupWindow(Context Context) { }
		/// <summary>Creates a popup window with content and size.</summary>
		public PopupWindow(View ContentView, int Width, int Height) : this(ContentView, Width, Height, false) { }
		/// <summary>Creates a popup window with content, size and focusability.</summary>
		public PopupWindow(View ContentView, int Width, int Height, bool Focusable)
		{
			this.ContentView = ContentView; this.Width = Width; this.Height = Height; this.Focusable = Focusable;
		}

		/// <summary>The content.</summary>
		public View ContentView { get; set; }
		/// <summary>Width.</summary>
		public int Width { get; set; }
		/// <summary>Height.</summary>
		public int Height { get; set; }
		/// <summary>Whether focusable.</summary>
		public bool Focusable { get; set; }
		/// <summary>Whether a touch outside dismisses it.</summary>
		public bool OutsideTouchable { get; set; }
		/// <summary>Animation style.</summary>
		public int AnimationStyle { get; set; }
		/// <summary>Elevation.</summary>
		public float Elevation { get; set; }
		/// <summary>Window type.</summary>
		public WindowManagerTypes WindowLayoutType { get; set; }
		/// <summary>Whether shown.</summary>
		public bool IsShowing { get { return AndroidHost.Phone.IsOpen(this); } }
		/// <summary>Raised when dismissed.</summary>
		public event EventHandler DismissEvent;

		/// <summary>Sets the background.</summary>
		public void SetBackgroundDrawable(Drawable Background) { }
		/// <summary>Shows the window.</summary>
		public void ShowAtLocation(View Parent, GravityFlags Gravity, int X, int Y) { AndroidHost.Phone.OpenWindow(this); }
		/// <summary>Shows the window below the anchor.</summary>
		public void ShowAsDropDown(View Anchor) { AndroidHost.Phone.OpenWindow(this); }
		/// <summary>Shows the window below the anchor.</summary>
		public void ShowAsDropDown(View Anchor, int XOff, int YOff) { AndroidHost.Phone.OpenWindow(this); }
		/// <summary>Closes the window.</summary>
		public void Dismiss() { if (AndroidHost.Phone.CloseWindow(this)) DismissEvent?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>A short message; the host keeps its text (Phone.Toasts).</summary>
	public class Toast : Java.Lang.Object
	{
		/// <summary>The text.</summary>
		public string Text { get; private set; }
		/// <summary>The duration.</summary>
		public ToastLength Duration { get; set; }

		/// <summary>Creates a toast.</summary>
		public static Toast MakeText(Context Context, string Text, ToastLength Duration) { return new Toast { Text = Text, Duration = Duration }; }
		/// <summary>Creates a toast.</summary>
		public static Toast MakeText(Context Context, Java.Lang.ICharSequence Text, ToastLength Duration) { return MakeText(Context, Text?.ToString(), Duration); }
		/// <summary>Sets the text.</summary>
		public void SetText(string Text) { this.Text = Text; }
		/// <summary>Sets the position.</summary>
		public void SetGravity(GravityFlags Gravity, int XOffset, int YOffset) { }
		/// <summary>Shows the toast.</summary>
		public void Show() { AndroidHost.Phone.AddToast(Text); }
		/// <summary>Hides the toast.</summary>
		public void Cancel() { }
	}

	#endregion
}
