/*
 * Holds one banner ad, which Request creates and loads, and which Hide, Show and Destroy then act
 * on. Awake keeps the object alive across scene loads.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdScript : MonoBehaviour {
	private BannerView bannerView;
	private AdRequest request;

	void Awake()
    {
		DontDestroyOnLoad (gameObject);
	}

	public void Request(GoogleMobileAds.Api.AdSize size, GoogleMobileAds.Api.AdPosition position)
    {
		bannerView = new BannerView ("YOUR_ADMOB_BANNER_UNIT_ID", size, position);
		request = new AdRequest.Builder ().AddTestDevice (AdRequest.TestDeviceSimulator).AddTestDevice ("YOUR_TEST_DEVICE_ID").Build ();
		bannerView.LoadAd (request);
	}

	/// <summary>
	/// Needs an earlier Request call, since bannerView stays null until then.
	/// </summary>
	public void Destroy() {
		bannerView.Destroy();
	}
	public void Hide() {
		bannerView.Hide ();
	}

	public void Show() {
		bannerView.Show ();
	}
}
