// Stand-in for the Google Mobile Ads plugin (an ad service: plain). A BannerView keeps whether it
// was loaded, shown, hidden or destroyed and prints each.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		/// <summary>The banner made last.</summary>
		public static BannerView current;
		static BannerView() { Host.resets += () => current = null; }
		public bool loaded, shown, destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { current = this; }
		public void LoadAd(AdRequest request) { loaded = true; Debug.Log("Banner loaded"); }
		public void Show() { shown = true; Debug.Log("Banner shown"); }
		public void Hide() { shown = false; Debug.Log("Banner hidden"); }
		public void Destroy() { destroyed = true; shown = false; Debug.Log("Banner destroyed"); }
	}
}
