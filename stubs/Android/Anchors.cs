// Anchors for namespaces that the app imports but uses nothing from (Mono.Android's Android.Animation,
// .Database(.Sqlite), .Hardware, .Icu.Util, .Locations, .Media, .Preferences, .Webkit, .AccessibilityServices,
// Java.Net, Java.Util(.Regex), Java.Security, Java.Interop, Javax.Net.Ssl): one empty public type each,
// named so that it clashes with no name the app uses unqualified.

namespace Android.Animation
{
	/// <summary>Anchor for Android.Animation (nothing in it is used).</summary>
	public static class ValueAnimator
	{
	}
}

namespace Android.Database
{
	/// <summary>Anchor for Android.Database (nothing in it is used).</summary>
	public static class DatabaseUtils
	{
	}
}

namespace Android.Database.Sqlite
{
	/// <summary>Anchor for Android.Database.Sqlite (nothing in it is used).</summary>
	public static class SQLiteDatabase
	{
	}
}

namespace Android.Hardware
{
	/// <summary>Anchor for Android.Hardware (nothing in it is used).</summary>
	public static class SensorManager
	{
	}
}

namespace Android.Icu.Util
{
	/// <summary>Anchor for Android.Icu.Util (nothing in it is used).</summary>
	public static class ULocale
	{
	}
}

namespace Android.Locations
{
	/// <summary>Anchor for Android.Locations (nothing in it is used).</summary>
	public static class LocationManager
	{
	}
}

namespace Android.Media
{
	/// <summary>Anchor for Android.Media (nothing in it is used).</summary>
	public static class MediaPlayer
	{
	}
}

namespace Android.Preferences
{
	/// <summary>Anchor for Android.Preferences (nothing in it is used).</summary>
	public static class PreferenceManager
	{
	}
}

namespace Android.Webkit
{
	/// <summary>Anchor for Android.Webkit (nothing in it is used).</summary>
	public static class WebView
	{
	}
}

namespace Android.AccessibilityServices
{
	/// <summary>Anchor for Android.AccessibilityServices (nothing in it is used).</summary>
	public static class AccessibilityService
	{
	}
}

namespace Java.Net
{
	/// <summary>Anchor for Java.Net (nothing in it is used).</summary>
	public static class URLEncoder
	{
	}
}

namespace Java.Util
{
	/// <summary>Anchor for Java.Util (nothing in it is used).</summary>
	public static class StringTokenizer
	{
	}
}

namespace Java.Util.Regex
{
	/// <summary>Anchor for Java.Util.Regex (nothing in it is used).</summary>
	public static class Pattern
	{
	}
}

namespace Java.Security
{
	/// <summary>Anchor for Java.Security (nothing in it is used).</summary>
	public static class MessageDigest
	{
	}
}

namespace Java.Interop
{
	/// <summary>Anchor for Java.Interop (nothing in it is used).</summary>
	public static class JniRuntime
	{
	}
}

namespace Javax.Net.Ssl
{
	/// <summary>Anchor for Javax.Net.Ssl (nothing in it is used).</summary>
	public static class SSLContext
	{
	}
}
