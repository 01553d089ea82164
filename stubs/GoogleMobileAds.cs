// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), not the ad service: only the members that Ads calls.
// Nothing is fetched: a loaded ad is ready, and a banner that loads or an interstitial that shows prints one line saying so.
using System;

namespace GoogleMobileAds.Api {

	public static class MobileAds {
		/// <summary>
		/// Empty here; in the real library this call initializes the Mobile Ads SDK.
		/// </summary>
		public static void Initialize(string appId) {
		}
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class BannerView {
		readonly string adUnitId;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request) {
			Console.WriteLine("Banner (" + position + "): " + adUnitId);
		}
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void Show() {
			loaded = false;
			Console.WriteLine("Interstitial: " + adUnitId);
		}
	}
}
