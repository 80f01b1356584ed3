// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a banner that loads at once and shows until hidden.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		private readonly string adUnitId;
		private readonly AdSize size;
		// AdPosition is declared by the game's vendored GoogleMobileAds/Api folder, which sits above this
		// assembly, so the position is taken as the enum value it is.
		private readonly Enum position;
		private bool loaded;
		private bool visible = true;

		public BannerView(string adUnitId, AdSize adSize, Enum position)
		{
			this.adUnitId = adUnitId;
			size = adSize;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			if (visible)
			{
				Console.WriteLine("[ad] AdMob: banner " + adUnitId + " (" + size + ") shown at " + position);
			}
		}

		public void Show()
		{
			if (!visible && loaded)
			{
				Console.WriteLine("[ad] AdMob: banner " + adUnitId + " (" + size + ") shown at " + position);
			}
			visible = true;
		}

		public void Hide()
		{
			if (visible && loaded)
			{
				Console.WriteLine("[ad] AdMob: banner " + adUnitId + " hidden");
			}
			visible = false;
		}
	}
}
