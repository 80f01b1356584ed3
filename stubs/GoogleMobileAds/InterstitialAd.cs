// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a full-screen ad that loads at once and is shown once.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			Console.WriteLine("[ad] AdMob: interstitial " + adUnitId + " shown and closed");
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
