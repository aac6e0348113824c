/*
 * Binds data lists to Android views. DiagnosisResultAdapter turns each DiagnosisResult into a list
 * row showing the disease name, the category with its matching caption, the position and the
 * score; the row is faded or highlighted depending on whether the result matched.
 * CustomArrayAdapter fills text rows from a string list, using separate layouts for the normal
 * view and the dropdown view. Both adapters reuse recycled row views, rewrite the text and a
 * numeric style tag on every call, then pass the row to App.UpdateTextAppearance. Row clicks reach
 * the optional constructor handlers as the list position.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Widget;

namespace BelroDex
{
	public class DiagnosisResultAdapter : BaseAdapter
	{
		Android.Content.Context _Context;
		/// <summary>
		/// The list is held by reference, not copied; Count and every row read it live.
		/// </summary>
		List<DiagnosisResult> _Items;
		public Android.Graphics.Color GoodColor = Android.Graphics.Color.Green;
		public Android.Graphics.Color BadColor = Android.Graphics.Color.Red;
		public Android.Graphics.Color NormalColor = Android.Graphics.Color.ParseColor ("#0099cc");
		public Android.Graphics.Color NormalSubColor = Android.Graphics.Color.ParseColor ("#676767");
		public Android.Graphics.Color FadeColor = Android.Graphics.Color.ParseColor ("#B3B3B3");
		/// <summary>
		/// Optional callbacks that receive the clicked view and the row position parsed from its
		/// tag; when a callback is null the click is ignored.
		/// </summary>
		EventHandler<int> NameButtonClicked, OptionsButtonClicked;

		public DiagnosisResultAdapter (Android.Content.Context Context, List<DiagnosisResult> Items,
			EventHandler<int> NameButtonClicked = null, EventHandler<int> OptionsButtonClicked = null)
		{
			this._Context = Context;
			_Items = Items;
			this.NameButtonClicked = NameButtonClicked;
			this.OptionsButtonClicked = OptionsButtonClicked;
		}

		public override int Count
		{
			get
			{
				return _Items.Count;
			}
		}

		public override Java.Lang.Object GetItem(int Position)
		{
			return _Items[Position];
		}
		
		/// <summary>
		/// The row id is just the position, so ids shift when the list is reordered.
		/// </summary>
		public override long GetItemId(int Position)
		{
			return Position;
		}

		public override Android.Views.View GetView(int Position, Android.Views.View ConvertView, Android.Views.ViewGroup Parent)
		{
			// Handlers are attached only when a row is first inflated, and recycled rows keep
			// them. That is why they read the position from the tag at click time instead of
			// capturing Position.
			if (ConvertView == null)
			{
				// Inflate the layout for each item of the ListView
				ConvertView = ((Android.Views.LayoutInflater)_Context.GetSystemService(Android.Content.Context.LayoutInflaterService)).Inflate(Resource.Layout.DiagnosisResultsListItem, Parent, false);

				// To be able to capture touches of the above sub-views of ListView item, you need to attach a handling delegate to it.
				// You need this when you need to do non-standard operations on, or in addition to, the standard ListView operations:
				ConvertView.FindViewById<LinearLayout>(Resource.Id.ResultsDiseaseLayout).Click += (object sender, EventArgs e) =>
				{
					if (NameButtonClicked != null)
						NameButtonClicked(sender, int.Parse(((Android.Views.View)sender).Tag.ToString()));
				};

				ConvertView.FindViewById<ImageView>(Resource.Id.ResultsOptionsImage).Click += (object sender, EventArgs e) =>
				{
					if (OptionsButtonClicked != null)
						OptionsButtonClicked(sender, int.Parse(((Android.Views.View)sender).Tag.ToString()));
				};
			}

			// Position normally starts from 0, so the first DiagnosisResultsListItem is on 0. Tag values will always be int as set below.
			ConvertView.FindViewById<LinearLayout>(Resource.Id.ResultsDiseaseLayout).Tag = Position;
			// Both tags must be rewritten on every call, since a recycled row still carries the
			// position of the row it showed before, and the click handlers parse this value.
			ConvertView.FindViewById<ImageView>(Resource.Id.ResultsOptionsImage).Tag = Position;

			// Set DiagnosisResultsListItem items:
			Android.Widget.TextView lblDiseaseName = ConvertView.FindViewById<Android.Widget.TextView>(Resource.Id.ResultsLabelDiseaseName);
			Android.Widget.TextView lblCategoryName = ConvertView.FindViewById<Android.Widget.TextView>(Resource.Id.ResultsLabelCategoryName);
			Android.Widget.TextView lblPosition = ConvertView.FindViewById<Android.Widget.TextView>(Resource.Id.ResultsLabelPosition);
			Android.Widget.TextView lblProbability = ConvertView.FindViewById<Android.Widget.TextView>(Resource.Id.ResultsLabelProb);
            
			// A result counts as matched only if it matched a specific sign and scores above 60;
			// e.g. a score of exactly 60, or 90 without a specific sign, renders faded.
			bool isMatched = _Items[Position].MatchedSpecificSign && _Items[Position].Score > 60 ? true : false;
                
			lblDiseaseName.Text = _Items[Position].DiseaseName;
			lblDiseaseName.SetTextColor(isMatched ? NormalColor : FadeColor);
			lblDiseaseName.Tag = isMatched ? "16" : "28"; // i.e., different styles based on whether it is matched or not
                
			// The category is looked up in the global disease table by name, so a result whose
			// name is missing from App.AllDiseases throws here.
			Utility.SetText(lblCategoryName, App.AllDiseases[_Items[Position].DiseaseName].CategoryName + " <i>(" + _Items[Position].MatchingCaption (false) + ")</i>", null, true, true);
			lblCategoryName.SetTextColor(isMatched ? NormalSubColor : FadeColor);
			lblCategoryName.Tag = isMatched ? "14" : "17"; // i.e., different styles based on whether it is matched or not
                

			Utility.SetText(lblPosition, _Items[Position].PositionCaption(), null, true, true);
			lblPosition.SetTextColor(isMatched ? NormalSubColor : FadeColor);
			lblPosition.Tag = isMatched ? "14" : "17"; // i.e., different styles based on whether it is matched or not
                
			Utility.SetText(lblProbability, _Items[Position].ScoreCaption("%"), null, true, true);
			// Colour and style of the probability follow the score bands in PickColor and
			// PickStyle, whatever isMatched is.
			lblProbability.SetTextColor(PickColor(_Items[Position].Score));
			lblProbability.Tag = ((int)PickStyle (_Items[Position].Score)).ToString ();

			// Update text-appearances if needed
			App.UpdateTextAppearance ((Android.Views.ViewGroup)ConvertView);

			return ConvertView;
		}

		/// <summary>
		/// Maps a score to one of four bands: below 25, 25 to below 50, 50 to below 75, and 75 or
		/// more. E.g. 74.9 falls in the third band and 75 in the last. The colour string is parsed
		/// anew on each call.
		/// </summary>
		Android.Graphics.Color PickColor (float Percent)
		{
			if (Percent < 25) {				
				return Android.Graphics.Color.ParseColor ("#FF0000");

			} else if (Percent >= 25 && Percent < 50) {				
				return Android.Graphics.Color.ParseColor ("#FF6938");

			} else if (Percent >= 50 && Percent < 75) {				
				return Android.Graphics.Color.ParseColor ("#FF6600");

			} else {				
				return Android.Graphics.Color.ParseColor ("#08A800");
			}
		}

		/// <summary>
		/// Uses the same four bands as PickColor, so colour and text appearance always fall in the
		/// same band; the enum value ends up as a string in the label's tag.
		/// </summary>
		App.TextAppearances PickStyle (float Percent)
		{
			if (Percent < 25) {				
				return App.TextAppearances.Diagnosis25;
			} else if (Percent >= 25 && Percent < 50) {				
				return App.TextAppearances.Diagnosis50;
			} else if (Percent >= 50 && Percent < 75) {				
				return App.TextAppearances.Diagnosis75;
			} else {				
				return App.TextAppearances.Diagnosis100;
			}
		}

	}

	/// <summary>
	/// Array adapter that inflates its own layouts so both views carry a TextAppearances tag and
	/// pass through App.UpdateTextAppearance.
	/// </summary>
	class CustomArrayAdapter : ArrayAdapter
	{
		Activity _Context;
		List<string> _Items;
        App.TextAppearances TextStyle, DropDownTextStyle;
		/// <summary>
		/// The -1 defaults are replaced in the constructor. The ids passed in must exist in the
		/// inflated layouts, or FindViewById returns null and setting the text throws.
		/// </summary>
		int TextViewLayoutResource = -1, DropDownLayoutResource = -1, TextViewId = -1, DropDownTextViewId = -1;
		public CustomArrayAdapter(Activity Context, List<string> Items, int TextViewLayoutResource, int DropDownLayoutResource, 
			int TextViewId, int DropDownTextViewId, App.TextAppearances TextStyle, App.TextAppearances DropDownTextStyle)
			: base(Context, TextViewLayoutResource, Items)
		{
			// Registers the dropdown layout with the base adapter as well, although
			// GetDropDownView inflates it directly.
			this.SetDropDownViewResource (DropDownLayoutResource);
			this._Context = Context;
			_Items = Items;
			this.TextStyle = TextStyle;
			this.DropDownTextStyle = DropDownTextStyle;
			this.TextViewLayoutResource = TextViewLayoutResource;
			this.DropDownLayoutResource = DropDownLayoutResource;
			this.TextViewId = TextViewId;
			this.DropDownTextViewId = DropDownTextViewId;
		}

        /// <summary>
        /// Recycled views are reused as they are; text and tag are overwritten on every call, so
        /// stale content is replaced.
        /// </summary>
        public override Android.Views.View GetView(int Position, Android.Views.View ConvertView, Android.Views.ViewGroup Parent)
        {
            if (ConvertView == null)
            {
				ConvertView = ((Android.Views.LayoutInflater)_Context.GetSystemService(Android.Content.Context.LayoutInflaterService)).Inflate(TextViewLayoutResource, Parent, false);
            }
			Android.Widget.TextView textView = ConvertView.FindViewById<Android.Widget.TextView>(TextViewId);
			textView.Text = _Items[Position];
			textView.Tag = ((int)TextStyle).ToString ();
			App.UpdateTextAppearance (ConvertView);
            return ConvertView;
		}

		/// <summary>
		/// Works like GetView, but with the dropdown layout, its text view id and its style.
		/// </summary>
		public override Android.Views.View GetDropDownView(int Position, Android.Views.View ConvertView, Android.Views.ViewGroup Parent)
		{
            if (ConvertView == null)
            {
				ConvertView = ((Android.Views.LayoutInflater)_Context.GetSystemService(Android.Content.Context.LayoutInflaterService)).Inflate(DropDownLayoutResource, Parent, false);
            }
			Android.Widget.TextView textView = ConvertView.FindViewById<Android.Widget.TextView>(DropDownTextViewId);
			textView.Text = _Items[Position];
			textView.Tag = ((int)DropDownTextStyle).ToString ();
			App.UpdateTextAppearance (ConvertView);
            return ConvertView;
        }
	}
}
