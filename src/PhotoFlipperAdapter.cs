using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace BelroDex
{
	/* ------------------------------------ */
	/* PhotoFlipperAdapter */
	/* ------------------------------------ */
	/// <summary>
	/// The photo gallery of the content pages and of the image viewer: one page per photo, with its caption.
	/// </summary>
	public class PhotoFlipperAdapter : BaseAdapter
	{
		#region Enums and Delegates

		/// <summary>
		/// The photo sizes that App.Settings.ImageSize cycles through.
		/// </summary>
		public enum ImageSizes { Small = 0, Medium = 1, Large = 2 }

		/// <summary>
		/// Called when another photo is shown.
		/// </summary>
		public delegate void PhotoChanged(int Index, Photo Image);

		#endregion

		#region Fields

		private Activity _Context;
		private List<Photo> _Items;
		private PhotoChanged OnPhotoChanged;
		private bool AllowCaption;
		private bool ShowCaption;
		private int CurrentIndex;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a gallery over the photos, StartIndex being the photo shown first. AllowCaption shows captions
		/// (as App.Settings.ShowImageCaption says); false where the caption is edited elsewhere.
		/// </summary>
		public PhotoFlipperAdapter(Activity Context, List<Photo> Photos, int StartIndex, PhotoChanged OnPhotoChanged, bool AllowCaption)
		{
			_Context = Context;
			_Items = Photos ?? new List<Photo>();
			CurrentIndex = StartIndex;
			this.OnPhotoChanged = OnPhotoChanged;
			this.AllowCaption = AllowCaption;
			ShowCaption = AllowCaption && App.Settings.ShowImageCaption;
		}

		#endregion

		#region BaseAdapter Overrides

		/// <summary>
		/// The number of photos.
		/// </summary>
		public override int Count { get { return _Items.Count; } }

		/// <summary>
		/// The photo.
		/// </summary>
		public override Java.Lang.Object GetItem(int Position) { return _Items[Position]; }

		/// <summary>
		/// The position is used as the item id.
		/// </summary>
		public override long GetItemId(int Position) { return Position; }

		/// <summary>
		/// A photo page: the image read from the photo's file and its caption. Tells the callback which photo is shown.
		/// </summary>
		public override View GetView(int Position, View ConvertView, ViewGroup Parent)
		{
			Photo Item = _Items[Position];
			View Page = _Context.LayoutInflater.Inflate(Resource.Layout.View_ImageViewer, Parent, false);
			ImageView Image = Page.FindViewById<ImageView>(Resource.Id.ImageViewPhotos_Image);
			if (Item.Exists()) { Image.SetImageBitmap(BitmapFactory.DecodeFile(Item.Path)); }

			TextView Caption = Page.FindViewById<TextView>(Resource.Id.TextViewPhotos_Caption);
			Caption.Text = Item.Caption;
			Caption.Visibility = ShowCaption && !string.IsNullOrEmpty(Item.Caption) ? ViewStates.Visible : ViewStates.Gone;

			CurrentIndex = Position;
			OnPhotoChanged?.Invoke(Position, Item);
			return Page;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Shows or hides the captions.
		/// </summary>
		public void ToggleImageCaption(bool Show)
		{
			ShowCaption = AllowCaption && Show;
			NotifyDataSetChanged();
		}

		#endregion
	}
}
