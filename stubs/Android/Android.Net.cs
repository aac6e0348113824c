// Stand-in for Mono.Android's Android.Net (Uri) and an anchor for Android.Net.Wifi.
using System;

namespace Android.Net
{
	/// <summary>A resource address, as Android.Net.Uri: "file:///path", "content://..." or a bare path.</summary>
	public abstract class Uri : Java.Lang.Object
	{
		/// <summary>The decoded path part ("/a/b.jpg" for "file:///a/b.jpg" or "/a/b.jpg").</summary>
		public abstract string Path { get; }

		/// <summary>The scheme ("file", "content"), or null for a bare path.</summary>
		public string Scheme { get { string Text = ToString(); return Text.Contains("://") ? Text.Substring(0, Text.IndexOf(':')) : null; } }

		/// <summary>The Uri for UriString.</summary>
		public static Uri Parse(string UriString) => new StringUri(UriString);

		/// <summary>A "file://" Uri for File.</summary>
		public static Uri FromFile(Java.IO.File File) => new StringUri(new System.Uri(File.AbsolutePath).AbsoluteUri);

		private sealed class StringUri : Uri
		{
			private readonly string _Text;

			public StringUri(string Text) { _Text = Text ?? ""; }

			public override string Path
			{
				get
				{
					if (System.Uri.TryCreate(_Text, UriKind.Absolute, out System.Uri Parsed) && _Text.Contains("://"))
						return System.Uri.UnescapeDataString(Parsed.AbsolutePath);
					// An opaque text such as "mailto:a" comes back whole here, while Android gives
					// null for its Path.
					return _Text;
				}
			}

			public override string ToString() => _Text;
		}
	}
}

namespace Android.Net.Wifi
{
	/// <summary>Anchor for the imported Android.Net.Wifi namespace (nothing in it is used).</summary>
	public sealed class WifiManager
	{
		private WifiManager() { }
	}
}
