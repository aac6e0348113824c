// Stand-in for Mono.Android's Android.Provider (Settings.Secure, MediaStore).
using System;
using Android.Content;
using Android.Graphics;

namespace Android.Provider
{
	/// <summary>System settings, as Android.Provider.Settings.</summary>
	public static class Settings
	{
		/// <summary>Secure system settings.</summary>
		public static class Secure
		{
			/// <summary>Name of the device id setting.</summary>
			public const string AndroidId = "android_id";

			/// <summary>The value of setting Name: a fixed device id for AndroidId, else null.</summary>
			public static string GetString(ContentResolver Resolver, string Name) => Name == AndroidId ? "5f2c8e1a9b3d7046" : null;
		}
	}

	/// <summary>The media provider, as Android.Provider.MediaStore.</summary>
	public static class MediaStore
	{
		/// <summary>Intent action that asks the camera for a photo.</summary>
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";

		/// <summary>Intent extra naming the Uri where the camera writes the photo.</summary>
		public const string ExtraOutput = "output";

		/// <summary>Images in the media store.</summary>
		public static class Images
		{
			/// <summary>Image files.</summary>
			public static class Media
			{
				/// <summary>Decodes the file behind Url; throws FileNotFoundException if it is missing.</summary>
				public static Bitmap GetBitmap(ContentResolver Resolver, Android.Net.Uri Url)
				{
					string PathName = Url?.Path;
					if (string.IsNullOrEmpty(PathName) || !System.IO.File.Exists(PathName))
						throw new System.IO.FileNotFoundException("No file for " + Url, PathName);
					return BitmapFactory.DecodeFile(PathName);
				}
			}
		}
	}
}
