// Stand-in for Xamarin.GooglePlayServices.Ads (Android.Gms.Ads): an ad service where no ad ever
// loads; every LoadAd ends in AdListener.OnAdFailedToLoad(AdRequest.ErrorCodeNoFill) on the UI thread.
using System;
using Android.Content;

namespace Android.Gms.Ads
{
	/// <summary>An ad request, as Android.Gms.Ads.AdRequest.</summary>
	public class AdRequest : Java.Lang.Object
	{
		/// <summary>Error code: the server had no ad to serve.</summary>
		public const int ErrorCodeNoFill = 3;

		private AdRequest() { }

		/// <summary>Builds an <see cref="AdRequest"/>.</summary>
		public class Builder : Java.Lang.Object
		{
			/// <summary>The request.</summary>
			public AdRequest Build() => new AdRequest();
		}
	}

	/// <summary>Receives ad events, as Android.Gms.Ads.AdListener.</summary>
	public abstract class AdListener : Java.Lang.Object
	{
		/// <summary>An ad was received (never, here).</summary>
		public virtual void OnAdLoaded() { }

		/// <summary>The request failed with ErrorCode.</summary>
		public virtual void OnAdFailedToLoad(int ErrorCode) { }

		/// <summary>The user clicked the ad (never, here).</summary>
		public virtual void OnAdClicked() { }
	}

	/// <summary>A banner ad view, as Android.Gms.Ads.AdView.</summary>
	public class AdView : Android.Views.View
	{
		/// <summary>Creates the view (the inflater uses this constructor).</summary>
		public AdView(Context Context) : base(Context) { }

		/// <summary>The listener told of ad events.</summary>
		public AdListener AdListener { get; set; }

		/// <summary>Requests an ad: none loads, so the listener gets OnAdFailedToLoad on the UI thread.</summary>
		public void LoadAd(AdRequest Request)
		{
			AdListener Listener = AdListener;
			if (Listener != null)
				new Android.OS.Handler().Post(() => Listener.OnAdFailedToLoad(AdRequest.ErrorCodeNoFill));
		}
	}
}
