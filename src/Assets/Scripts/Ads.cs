/*
 * Keeps its object alive across scenes, starts the mobile ads SDK, shows a smart banner at the
 * bottom and preloads one interstitial. ShowVideo shows that interstitial only if it is loaded and
 * more than 15 seconds have passed since the last show, then starts loading the next one.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour {
	BannerView bannerView;
	InterstitialAd interstitial;

	/// <summary>
	/// Starting at -30 puts the first ShowVideo call at least 30 seconds past this mark, so it
	/// passes the 15-second gap.
	/// </summary>
	float lastTime = -30;
	string bannerAd = "YOUR_BANNER_AD_UNIT_ID";
	string interstitialAd = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	string nativeAd = "YOUR_NATIVE_AD_UNIT_ID";

	public void Start () {
		DontDestroyOnLoad (gameObject);
		MobileAds.Initialize ("YOUR_ADMOB_APP_ID");
		RequestBanner ();
		interstitial = new InterstitialAd (interstitialAd);
		AdRequest r = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (r);
	}

	private void RequestBanner(){
		bannerView = new BannerView (bannerAd, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public void ShowVideo(){
		if (Time.time - lastTime > 15) {
			if (interstitial.IsLoaded ()) {
				interstitial.Show ();
				interstitial = new InterstitialAd (interstitialAd);
				AdRequest r = new AdRequest.Builder ().Build ();
				interstitial.LoadAd (r);
				lastTime = Time.time;
			}
		}
	}

}
