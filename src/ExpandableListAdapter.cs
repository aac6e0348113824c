/*
 * Binds a two-level symptom picker to an Android ExpandableListView. Each group is an
 * ExpandableListItem whose SubItems are SymptomSelectItem objects, and a child with its own
 * ChildSigns hosts a nested ListView driven by SymptomSelectItemAdapter. Row views are reused, so
 * their handlers are attached once at inflation and find their item through the view's Tag, which
 * each bind rewrites. Checkbox changes write IsSelected straight into the shared item objects and
 * then raise CheckBoxClicked, while SetSelectedItems pushes a whole selection in from outside.
 * Only groups of type DiseaseSymptom are filled in.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.Widget;

namespace BelroDex
{
	/* ------------------------------------ */
	/* ExpandableListItem */
	/* ------------------------------------ */
	public class ExpandableListItem : Java.Lang.Object
	{
		public enum Types { None = 0, DiseaseSymptom = 1 }
		public Types Type;
		public string Title = "";
		public string Subtitle1 = "";
		public string Subtitle2 = "";
		public List<object> SubItems;

		public ExpandableListItem(Types Type = Types.None, string Title = "", string Subtitle1 = "", string Subtitle2 = "", List<object> SubItems = null)
		{
			this.Type = Type;
			this.Title = Title;
			this.Subtitle1 = Subtitle1;
			this.Subtitle2 = Subtitle2;
			this.SubItems = SubItems;
		}

		/// <summary>
		/// Counts selected direct children only, not nested ChildSigns. Null SubItems gives 0, and
		/// every entry must be a SymptomSelectItem or the cast throws.
		/// </summary>
		public int SelectedSymptoms()
		{
			int c = 0;
			if (this.SubItems != null)
			{
				foreach (object obj in this.SubItems)
				{
					SymptomSelectItem sY = (SymptomSelectItem)obj;
					if (sY.IsSelected) { c++; }
				}
			}
			return c;
		}
	}

	/* ------------------------------------ */
	/* ExpandableListAdapter */
	/* ------------------------------------ */
	public class ExpandableListAdapter : Android.Widget.BaseExpandableListAdapter
	{
		private readonly Android.App.Activity _Context;
		public readonly List<ExpandableListItem> Items;
		public int IndentSize1;
		public int IndentSize2 = 40;
		public int IndentSize3 = 60;
		public bool ShowIcon;
		public int ExpandIconResource = -1;
		public int CollapseIconResource = -1;
		public int IconSize = 40;
		public bool AddIndent = true;
		public EventHandler ButtonClicked;
		public EventHandler CheckBoxClicked;
		public Color ExpandedHeaderColor = Color.Rgb(252, 248, 222);
		/// <summary>
		/// Captured once from the first group root that is bound, then used to restore the
		/// background of collapsed groups.
		/// </summary>
		public Color NormalHeaderColor;
		/// <summary>
		/// Set while the adapter assigns Checked itself, so the CheckedChange handler ignores that
		/// change.
		/// </summary>
		private bool IsLoading = false;
		private bool IsColorInitialized = false;
		/// <summary>
		/// Keyed by view Id. Rows inflated from the same layout share Ids, so each entry holds
		/// whatever the last row wrote, and GetGroupView clears the map on every call.
		/// </summary>
		private Dictionary<int, string> Tags = new Dictionary<int, string>();
		/// <summary>
		/// Holds the X/Y of the child view that GetChildView bound most recently.
		/// </summary>
		public Point CurrentChildPosition = new Point();

		public ExpandableListAdapter(Android.App.Activity Context, List<ExpandableListItem> Items, bool AddIndent = true, int IndentSize1 = 0, int IndentSize2 = 40, int IndentSize3 = 60, bool ShowIcon = false, int ExpandIconResource = -1, int CollapseIconResource = -1, int IconSize = 40, EventHandler ButtonClicked = null,  EventHandler CheckBoxClicked = null)
		{
			this._Context = Context;
			this.Items = Items;
			this.AddIndent = AddIndent;
			this.IndentSize1 = IndentSize1;
			this.IndentSize2 = IndentSize2;
			this.IndentSize3 = IndentSize3;
			this.ShowIcon = ShowIcon;
			this.IconSize = IconSize;
			this.ExpandIconResource = ExpandIconResource;
			this.CollapseIconResource = CollapseIconResource;
			this.ButtonClicked = ButtonClicked;
			this.CheckBoxClicked = CheckBoxClicked;
		}

		public override bool HasStableIds { get { return true; } }

		public override long GetGroupId(int GroupPosition)
		{
			return GroupPosition;
		}

		public override int GroupCount { get { return Items.Count; } }

		public override Android.Views.View GetGroupView(int GroupPosition, bool IsExpanded, Android.Views.View ConvertView, Android.Views.ViewGroup Parent)
		{
			this.Tags.Clear();
			ExpandableListItem.Types iType = this.Items[GroupPosition].Type;
			if (iType == ExpandableListItem.Types.DiseaseSymptom)
			{
				if (ConvertView == null) { ConvertView = (_Context.GetSystemService(Android.Content.Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.ListView_DiseaseSymptomGroup, Parent, false); }
				Android.Widget.LinearLayout Root = ConvertView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.DSG_Root);
				if (!this.IsColorInitialized)
				{
					this.NormalHeaderColor = Root.DrawingCacheBackgroundColor;
					this.IsColorInitialized = true;
				}
				if (IsExpanded) { Root.SetBackgroundColor(this.ExpandedHeaderColor); }
				else { Root.SetBackgroundColor(this.NormalHeaderColor); }
				ImageView ImgIcon = ConvertView.FindViewById<ImageView>(Resource.Id.DSG_ExpandImage);
				if (this.ShowIcon)
				{
					ImgIcon.SetImageResource(((IsExpanded) ? this.CollapseIconResource : this.ExpandIconResource));
					// The icon width is scaled by 1.25 on large screens, so an IconSize of 40
					// becomes 50 before it is converted to pixels.
					ImgIcon.LayoutParameters.Width = Utility.ToPixels(((App.SCREEN_SIZE == App.ScreenSizes.Large) ? (1.25f * (this.IconSize)) : this.IconSize));
					ImgIcon.Visibility = Android.Views.ViewStates.Visible;
				}
				else { ImgIcon.Visibility = Android.Views.ViewStates.Gone; }
				Android.Widget.Space Space1 = ConvertView.FindViewById<Android.Widget.Space>(Resource.Id.DSG_IndentSpace);
				if (this.AddIndent)
				{
					Space1.LayoutParameters.Width = Utility.ToPixels(this.IndentSize1);
					Space1.Visibility = Android.Views.ViewStates.Visible;
				}
				else { Space1.Visibility = Android.Views.ViewStates.Gone; }
				TextView Text = ConvertView.FindViewById<TextView>(Resource.Id.DSG_Title);
				Text.Tag = new Java.Lang.String("18");
				SetTag(Text, "DSI_TITLE_" + (GroupPosition).ToString());
				Utility.SetText(Text, Items[GroupPosition].Title, null, true, true);
				// The subtitle block is hidden only when both subtitles are null or empty; if
				// either is set, both text views are filled.
				if (string.IsNullOrEmpty(Items[GroupPosition].Subtitle1) && string.IsNullOrEmpty(Items[GroupPosition].Subtitle2)) { ConvertView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.DSG_TitleLayout).Visibility = Android.Views.ViewStates.Gone; }
				else
				{
					ConvertView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.DSG_TitleLayout).Visibility = Android.Views.ViewStates.Visible;
					Text = ConvertView.FindViewById<TextView>(Resource.Id.DSG_Subtitle1);
					Text.Tag = new Java.Lang.String("14");
					SetTag(Text, "DSI_SUBTITLE1_" + (GroupPosition).ToString());
					Utility.SetText(Text, Utility.ToHTMLItalic(Items[GroupPosition].Subtitle1), null, true, true);
					Text = ConvertView.FindViewById<TextView>(Resource.Id.DSG_Subtitle2);
					Text.Tag = new Java.Lang.String("14");
					SetTag(Text, "DSI_SUBTITLE2_" + (GroupPosition).ToString());
					Utility.SetText(Text, Utility.ToHTMLItalic(Items[GroupPosition].Subtitle2), null, true, true);
				}
			}
			App.UpdateTextAppearance((Android.Views.ViewGroup)ConvertView);
			return ConvertView;
		}

		public override Java.Lang.Object GetGroup(int GroupPosition)
		{
			return Items[GroupPosition];
		}

		/// <summary>
		/// A null or empty argument means the field keeps its current value, so this cannot clear a
		/// title. The list refreshes only if at least one field changed.
		/// </summary>
		public void UpdateGroup(int Position, string Title = "", string SubTitle1 = "", string SubTitle2 = "")
		{
			bool change = false;
			if (!string.IsNullOrEmpty(Title)) { Items[Position].Title = Title; change = true; }
			if (!string.IsNullOrEmpty(SubTitle1)) { Items[Position].Subtitle1 = SubTitle1; change = true; }
			if (!string.IsNullOrEmpty(SubTitle2)) { Items[Position].Subtitle2 = SubTitle2; change = true; }
			if (change) { this.NotifyDataSetChanged(); }
		}

		public override long GetChildId(int GroupPosition, int ChildPosition)
		{
			return ChildPosition;
		}

		public override int GetChildrenCount(int GroupPosition)
		{
			// SubItems must be non-null for every group handed to the list.
			return Items[GroupPosition].SubItems.Count;
		}

		public override Android.Views.View GetChildView(int GroupPosition, int ChildPosition, bool IsLastChild, Android.Views.View ConvertView, Android.Views.ViewGroup Parent)
		{
			ExpandableListItem.Types iType = this.Items[GroupPosition].Type;
			if (iType == ExpandableListItem.Types.DiseaseSymptom)
			{
				SymptomSelectItem sSSI = (SymptomSelectItem)Items[GroupPosition].SubItems[ChildPosition];
				// Stores the item's group and row on the item itself; both stay -1 until it is
				// first bound here.
				sSSI.ParentIndex = GroupPosition;
				sSSI.Index = ChildPosition;
				// Handlers are attached only when a view is inflated and reused views keep them.
				// That is why they read the item from sender.Tag instead of capturing sSSI.
				if (ConvertView == null)
				{
					ConvertView = (_Context.GetSystemService(Android.Content.Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.ListView_DiseaseSymptomItem, Parent, false);
					ConvertView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.LTM_Root).Click += delegate (object sender, System.EventArgs e)
					{
						// A row click is forwarded only after the row has been bound to an item.
						if (((Android.Views.View)sender).Tag is SymptomSelectItem) { ButtonClicked?.Invoke(sender, e); }
					};
					ConvertView.FindViewById<Android.Widget.CheckBox>(Resource.Id.SSI_CheckBox).CheckedChange += delegate (object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
					{
						SymptomSelectItem s = (SymptomSelectItem)((Android.Views.View)sender).Tag;
						// Ignores the change the adapter makes itself while binding, and ignores a
						// checkbox that has no item yet.
						if (this.IsLoading || s == null) { return; }
						s.IsSelected = e.IsChecked;
						// A parent with children shows or hides its nested list at once, without
						// waiting for a rebind.
						if (s.HasSubItems) { SetSymptomSubItemsState(ConvertView, s); }
						CheckBoxClicked?.Invoke(sender, e);
					};
				}
				ConvertView.Tag = "ROOT_" + GroupPosition + "_" + ChildPosition;
				CurrentChildPosition = new Point((int)ConvertView.GetX(), (int)ConvertView.GetY());
				ConvertView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.LTM_Root).Tag = sSSI;
				Android.Widget.CheckBox CB_SSI = ConvertView.FindViewById<Android.Widget.CheckBox>(Resource.Id.SSI_CheckBox);
				// Assigning Checked can raise CheckedChange. Without the flag, binding would write
				// the value back to the item and raise CheckBoxClicked.
				this.IsLoading = true;
				CB_SSI.Tag = sSSI;
				CB_SSI.Checked = sSSI.IsSelected;
				this.IsLoading = false;
				Utility.SetText(ConvertView.FindViewById<Android.Widget.TextView>(Resource.Id.SSI_Title), sSSI.Details.Name, new Java.Lang.String("15"), true, true);
				Utility.SetText(ConvertView.FindViewById<Android.Widget.TextView>(Resource.Id.SSI_Subtitle), Utility.ToHTMLItalic(sSSI.Details.Description), new Java.Lang.String("14"), App.Settings.ShowDiagnosisSymptomDescriptions, true);
				ConvertView.FindViewById<Android.Widget.Space>(Resource.Id.SYSI_IndentSpace).LayoutParameters.Width = Utility.ToPixels(this.IndentSize2);
				// The nested list area is shown only for a selected item that has children.
				ConvertView.FindViewById<Android.Widget.LinearLayout>(Resource.Id.SSI_Sublist).Visibility = (sSSI.CanShowSubItems ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone);
				Android.Widget.ListView LV_SI = ConvertView.FindViewById<Android.Widget.ListView>(Resource.Id.SSI_Sublist_List);
				if (sSSI.HasSubItems)
				{
					LV_SI.Adapter = new SymptomSelectItemAdapter(_Context, sSSI.ChildSigns, IndentSize3, App.Settings.ShowDiagnosisSymptomDescriptions, ButtonClicked, CheckBoxClicked);
					// SetSymptomSubItemsState later finds this list in the view tree by this
					// sign-based tag.
					LV_SI.Tag = "DSI_SUBLIST_" + sSSI.Sign;
					Utility.FitListViewHeightToItems(LV_SI, Utility.ToPixels(60));
				}
			}
			App.UpdateTextAppearance((Android.Views.ViewGroup)ConvertView);
			return ConvertView;
		}

		public override Java.Lang.Object GetChild(int GroupPosition, int ChildPosition)
		{
			return (Java.Lang.Object)Items[GroupPosition].SubItems[ChildPosition];
		}

		public override bool IsChildSelectable(int GroupPosition, int ChildPosition)
		{
			return true;
		}

		/// <summary>
		/// Every child and nested child is set from whether its sign's int value is in the list, so
		/// any sign not listed is deselected; e.g. [5] selects only items whose sign value is 5.
		/// Every group's SubItems must be non-null.
		/// </summary>
		public void SetSelectedItems(List<int> SelectedSignValues)
		{
			foreach (ExpandableListItem DSI in Items)
			{
				for (int i = 0; i < DSI.SubItems.Count; i++)
				{
					SymptomSelectItem SSI_P = (SymptomSelectItem)DSI.SubItems[i];
					if (SelectedSignValues.Contains((int)SSI_P.Sign)) { SSI_P.IsSelected = true; }
					else { SSI_P.IsSelected = false; }
					if (SSI_P.HasSubItems)
					{
						for (int j = 0; j < SSI_P.ChildSigns.Count; j++)
						{
							SymptomSelectItem SSI_C = SSI_P.ChildSigns[j];
							if (SelectedSignValues.Contains((int)SSI_C.Sign)) { SSI_C.IsSelected = true; }
							else { SSI_C.IsSelected = false; }
						}
					}
				}
			}
			this.NotifyDataSetChanged();
		}

		private void SetSymptomSubItemsState(Android.Views.View ConvertView, SymptomSelectItem Item)
		{
			// Deselecting a parent clears it and all its direct children first, so a later
			// reselect starts with none selected.
			if (!Item.IsSelected && Item.HasSubItems) { Item.ClearSelection(); }
			// Searches the whole window by tag. The result is null when that list is not in the
			// view tree, and then only the item's state changes.
			Android.Widget.ListView LV_SI = (Android.Widget.ListView)ConvertView.RootView.FindViewWithTag("DSI_SUBLIST_" + Item.Sign);
			if (LV_SI != null)
			{
				LV_SI.Visibility = (Item.IsSelected ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone);
				// On deselect the adapter is detached; on select a fresh adapter over the current
				// children is attached and the list is sized again.
				if (!Item.IsSelected) { LV_SI.Adapter = null; }
				else
				{
					LV_SI.Adapter = new SymptomSelectItemAdapter(_Context, Item.ChildSigns, this.IndentSize3, App.Settings.ShowDiagnosisSymptomDescriptions, this.ButtonClicked, this.CheckBoxClicked);
					Utility.FitListViewHeightToItems(LV_SI, Utility.ToPixels(60));
				}
			}
		}

		private string GetTag(Android.Views.View Owner, string DefaultValue = "")
		{
			// Returns DefaultValue when no entry exists for the view's Id.
			if (Tags.ContainsKey(Owner.Id)) { return Tags[Owner.Id]; }
			return DefaultValue;
		}

		private void SetTag(Android.Views.View Owner, string Data)
		{
			if (!Tags.ContainsKey(Owner.Id)) { Tags.Add(Owner.Id, Data); }
			else { Tags[Owner.Id] = Data; }
		}
	}
}
