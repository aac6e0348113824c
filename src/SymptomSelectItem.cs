/*
 * Models a selectable symptom sign that may carry child signs, and shows a flat list of such items
 * in a ListView with one checkbox per row. Selection state lives on the SymptomSelectItem objects,
 * so every adapter showing the same items sees the same IsSelected values.
 * SymptomSelectItemAdapter binds rows the same way ExpandableListAdapter binds its children:
 * handlers are attached once per inflated view, the item is found through the view Tag, and an
 * IsLoading flag makes the handler ignore checkbox changes made during binding.
 */
using System;
using System.Collections.Generic;
using Java.Lang;

namespace BelroDex
{
	/* ------------------------------------ */
	/* SymptomSelectItem */
	/* ------------------------------------ */
	public class SymptomSelectItem : Java.Lang.Object
	{
		public ClinicalSigns Sign { get; private set; }
		public List<SymptomSelectItem> ChildSigns { get; private set; }
		public bool IsSelected { get; set; }
		/// <summary>
		/// Looked up in App.AllSigns on each read.
		/// </summary>
		public ClinicalSign Details { get { return App.AllSigns[this.Sign]; } }
		/// <summary>
		/// True whenever ChildSigns is non-null, even if the list is empty.
		/// </summary>
		public bool HasSubItems { get { return (this.ChildSigns == null) ? false : true; } }
		public int SubItemsCount { get { int c = 0; if (ChildSigns != null) { c = ChildSigns.Count; } return c; } }
		public int SelectedSubItemsCount
		{
			get
			{
				int c = 0;
				if (HasSubItems)
				{
					for (int i = 0; i < ChildSigns.Count; i++)
					{
						if (ChildSigns[i].IsSelected)
						{
							c++;
						}
					}
				}
				return c;
			}
		}
		/// <summary>
		/// Children are shown only while this item is selected, so an unselected parent keeps its
		/// children hidden.
		/// </summary>
		public bool CanShowSubItems { get { return (this.HasSubItems && this.IsSelected) ? true : false; } }
		/// <summary>
		/// Both stay -1 until ExpandableListAdapter.GetChildView binds the item.
		/// </summary>
		internal int ParentIndex = -1;
		internal int Index = -1;

		/// <summary>
		/// Leaves ChildSigns null, so HasSubItems is false for items built this way.
		/// </summary>
		public SymptomSelectItem(ClinicalSigns Sign, bool IsSelected = false)
		{
			this.Sign = Sign;
			this.ChildSigns = null;
			this.IsSelected = IsSelected;
		}

		public SymptomSelectItem(ClinicalSigns Sign, List<SymptomSelectItem> ChildSigns = null, bool IsSelected = false)
		{
			this.Sign = Sign;
			this.ChildSigns = ChildSigns;
			this.IsSelected = IsSelected;
		}

		/// <summary>
		/// Clears this item and its direct children only; the children's own ChildSigns are left as
		/// they are.
		/// </summary>
		public void ClearSelection()
		{
			this.IsSelected = false;
			if (this.ChildSigns != null) { foreach (SymptomSelectItem item in ChildSigns) { item.IsSelected = false; } }
		}

		/// <summary>
		/// For example, CountCaption(12) gives "(12 Symptoms)" and SelectedCaption(3) gives "(3
		/// Selected)".
		/// </summary>
		public static string CountCaption(int Count, string Suffix = "Symptoms")
		{
			return "(" + Count.ToString() + " " + Suffix + ")";
		}

		public static string SelectedCaption(int SelectedCount, string Suffix = "Selected")
		{
			return "(" + SelectedCount.ToString() + " " + Suffix + ")";
		}

	}

	/* ------------------------------------ */
	/* SymptomSelectItemAdapter */
	/* ------------------------------------ */
	public class SymptomSelectItemAdapter : Android.Widget.BaseAdapter
	{

		private Android.Content.Context _Context;
		private List<SymptomSelectItem> _Items;
		private EventHandler ButtonClicked;
		private EventHandler CheckBoxClicked;
		/// <summary>
		/// Set around the programmatic Checked assignment so CheckedChange does not treat binding
		/// as a user change.
		/// </summary>
		private bool IsLoading = false;
		private Dictionary<int, string> Tags = new Dictionary<int, string>();
		private int IndentSize = 32;
		private bool ShowDescriptions = true;

		public SymptomSelectItemAdapter(Android.Content.Context Context, List<SymptomSelectItem> Items, int IndentSize = 32, bool ShowDescriptions = true, EventHandler ButtonClicked = null, EventHandler CheckBoxClicked = null) : base()
		{
			this._Context = Context;
			this._Items = Items;
			this.IndentSize = IndentSize;
			this.ShowDescriptions = ShowDescriptions;
			this.ButtonClicked = ButtonClicked;
			this.CheckBoxClicked = CheckBoxClicked;
		}

		public override int Count { get { return _Items.Count; } }

		public override Java.Lang.Object GetItem(int Position)
		{
			return _Items[Position];
		}

		public override long GetItemId(int Position)
		{
			return Position;
		}

		public override Android.Views.View GetView(int Position, Android.Views.View ConvertView, Android.Views.ViewGroup Parent)
		{
			// Because the map is cleared on every call, Tags only holds the entries of the row
			// being bound.
			this.Tags.Clear();
			if (ConvertView == null)
			{
				ConvertView = (_Context.GetSystemService(Android.Content.Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.ListView_Symptom, Parent, false);
				// Attached once per inflated view. Reused rows keep these handlers and read their
				// current item from sender.Tag.
				ConvertView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.LTM_Root).Click += delegate (object sender, EventArgs e)
				{
					if (((Android.Views.View)sender).Tag is SymptomSelectItem) { ButtonClicked?.Invoke(sender, e); }
				};
				ConvertView.FindViewById<Android.Widget.CheckBox>(Resource.Id.SSI_CheckBox).CheckedChange += delegate (object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
				{
					SymptomSelectItem s = (SymptomSelectItem)((Android.Views.View)sender).Tag;
					if (this.IsLoading || s == null) { return; }
					// Unlike the group adapter's handler, checking a row here updates only its own
					// item before forwarding the event.
					s.IsSelected = e.IsChecked;
					CheckBoxClicked?.Invoke(sender, e);
				};
			}
			ConvertView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.LTM_Root).Tag = _Items[Position];
			this.IsLoading = true;
			Android.Widget.CheckBox cb = ConvertView.FindViewById<Android.Widget.CheckBox>(Resource.Id.SSI_CheckBox);
			cb.Tag = _Items[Position];
			cb.Checked = _Items[Position].IsSelected;
			this.IsLoading = false;
			ClinicalSign sign = App.AllSigns[_Items[Position].Sign];
			Android.Widget.TextView tv = null;
			tv = ConvertView.FindViewById<Android.Widget.TextView>(Resource.Id.SSI_Title);
			tv.Tag = "15";
			SetTag(tv, "DSLI_TITLE_" + Position.ToString());
			Utility.SetText(tv, sign.Name, null, true, true);
			tv = ConvertView.FindViewById<Android.Widget.TextView>(Resource.Id.SSI_Subtitle);
			tv.Tag = "14";
			SetTag(tv, "DSLI_SUBTITLE_" + Position.ToString());
			// Descriptions show or hide according to ShowDescriptions, which ToggleDescription
			// flips for all rows.
			Utility.SetText(tv, Utility.ToHTMLItalic(sign.Description), null, this.ShowDescriptions, true);
			App.UpdateTextAppearance((Android.Views.ViewGroup)ConvertView);
			return ConvertView;
		}

		public void ToggleDescription()
		{
			// Flips the flag and refreshes so every visible row rebinds with the new setting.
			this.ShowDescriptions = !this.ShowDescriptions;
			this.NotifyDataSetChanged();
		}

		internal string GetTag(Android.Views.View Owner, string DefaultValue = "")
		{
			// Returns DefaultValue when no entry exists for the view's Id. Ids repeat across rows,
			// so an entry reflects the last row written.
			if (Tags.ContainsKey(Owner.Id)) { return Tags[Owner.Id]; }
			return DefaultValue;
		}

		internal void SetTag(Android.Views.View Owner, string Data)
		{
			if (!Tags.ContainsKey(Owner.Id)) { Tags.Add(Owner.Id, Data); }
			else { Tags[Owner.Id] = Data; }
		}

	}
}
