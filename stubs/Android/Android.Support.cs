// Stand-in for the Xamarin.Android.Support v4 library (SupportActivity, ActivityCompat, ContextCompat, FileProvider,
// anchors) and for the Plugin.CurrentActivity package.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Android.Support.V4.App
{
	/// <summary>Support-library activity: behaves as Activity.</summary>
	public class SupportActivity : Activity
	{
	}

	/// <summary>Activity helpers.</summary>
	public static class ActivityCompat
	{
		/// <summary>Asks for permissions; the answer arrives through OnRequestPermissionsResult.</summary>
		public static void RequestPermissions(Activity Activity, string[] Permissions, int RequestCode)
		{
			Activity.RequestPermissions(Permissions, RequestCode);
		}
	}
}

namespace Android.Support.V4.Content
{
	/// <summary>Context helpers.</summary>
	public static class ContextCompat
	{
		/// <summary>Whether a permission is granted (as the host's user decided).</summary>
		public static Permission CheckSelfPermission(Context Context, string Permission)
		{
			// Context and Permission are ignored, so every permission gets the host's one answer;
			// Android checks each permission named.
			return AndroidHost.Phone.GrantPermissions ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
		}
	}

	/// <summary>Content addresses for the app's own files, to hand to other apps; here the address keeps the file's path as its path.</summary>
	public class FileProvider
	{
		/// <summary>The content address of File under Authority.</summary>
		public static Android.Net.Uri GetUriForFile(Context Context, string Authority, Java.IO.File File)
		{
			return Android.Net.Uri.Parse("content://" + Authority + new System.Uri(File.AbsolutePath).AbsolutePath);
		}
	}
}

namespace Android.Support.V4.View
{
	/// <summary>Anchor for the imported namespace.</summary>
	public static class ViewCompat
	{
	}
}

namespace Android.Support.V4.Widget
{
	/// <summary>Anchor for the imported namespace.</summary>
	public static class TextViewCompat
	{
	}
}

namespace Android.Support.V4.Graphics.Drawable
{
	/// <summary>Anchor for the imported namespace.</summary>
	public static class DrawableCompat
	{
	}
}

namespace Plugin.CurrentActivity
{
	/// <summary>The current activity plugin.</summary>
	public class CrossCurrentActivity
	{
		/// <summary>The plugin instance.</summary>
		public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

		/// <summary>The activity on top of the back stack.</summary>
		public Activity Activity { get { return AndroidHost.Phone.CurrentActivity; } }
	}
}
