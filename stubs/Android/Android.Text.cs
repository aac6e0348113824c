// Stand-in for Mono.Android's Android.Text namespace (Html, ISpanned, text-change event args) and the
// empty anchors Android.Text.Method and Android.Text.Style.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Android.Text
{
	/// <summary>Styled text.</summary>
	public interface ISpanned : ICharSequence
	{
	}

	/// <summary>Options for Html.FromHtml.</summary>
	public enum FromHtmlOptions
	{
		ModeLegacy = 0, ModeCompact = 63
	}

	/// <summary>HTML to styled text; the stand-in keeps the plain text (tags dropped, breaks kept).</summary>
	public static class Html
	{
		sealed class Spanned : Java.Lang.Object, ISpanned
		{
			readonly string Text;
			public Spanned(string Text) { this.Text = Text; }
			public override string ToString() { return Text; }
		}

		/// <summary>Parses HTML into styled text.</summary>
		public static ISpanned FromHtml(string Source)
		{
			string Text = Regex.Replace(Source ?? "", @"\s+", " ");
			Text = Regex.Replace(Text, @"<\s*(br|/?p|/div|/li)\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
			Text = Regex.Replace(Text, "<[^>]*>", "");
			return new Spanned(WebUtility.HtmlDecode(Text).Trim());
		}

		/// <summary>Parses HTML into styled text (API 24 form).</summary>
		public static ISpanned FromHtml(string Source, FromHtmlOptions Flags) { return FromHtml(Source); }
	}

	/// <summary>Arguments of TextView.TextChanged / BeforeTextChanged.</summary>
	public class TextChangedEventArgs : EventArgs
	{
		/// <summary>Creates the arguments.</summary>
		public TextChangedEventArgs(IEnumerable<char> Text, int Start, int BeforeCount, int AfterCount)
		{
			this.Text = Text; this.Start = Start; this.BeforeCount = BeforeCount; this.AfterCount = AfterCount;
		}
		/// <summary>The text.</summary>
		public IEnumerable<char> Text { get; private set; }
		/// <summary>Start of the change.</summary>
		public int Start { get; private set; }
		/// <summary>Length replaced.</summary>
		public int BeforeCount { get; private set; }
		/// <summary>Length inserted.</summary>
		public int AfterCount { get; private set; }
	}

	/// <summary>Arguments of TextView.AfterTextChanged.</summary>
	public class AfterTextChangedEventArgs : EventArgs
	{
	}
}

namespace Android.Text.Method
{
	/// <summary>Anchor for the imported namespace.</summary>
	public class ScrollingMovementMethod : Java.Lang.Object
	{
	}
}

namespace Android.Text.Style
{
	/// <summary>Anchor for the imported namespace.</summary>
	public class StyleSpan : Java.Lang.Object
	{
	}
}
