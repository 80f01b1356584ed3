using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Google Mobile Ads: a bottom banner and one interstitial at a time. Kept across scenes, as the
/// other ad managers are.
/// </summary>
public class Admob_Manager : MonoBehaviour
{
	public string bannerID = "YOUR_ADMOB_BANNER_ID";
	public string interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";

	private BannerView bannerView;
	private InterstitialAd interstitial;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		RequestInterstitial();
	}

	public bool HasInterstitial()
	{
		return interstitial != null && interstitial.IsLoaded();
	}

	/// <summary>
	/// An interstitial is shown once, so each one is replaced by a new request.
	/// </summary>
	public void RequestInterstitial()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(interstitialID);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void ShowInterstitial()
	{
		if (HasInterstitial())
		{
			interstitial.Show();
		}
	}

	/// <summary>
	/// The banner is made on the first show; a loaded banner shows itself.
	/// </summary>
	public void ShowBanner()
	{
		if (bannerView == null)
		{
			bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);
			bannerView.LoadAd(new AdRequest.Builder().Build());
		}
		else
		{
			bannerView.Show();
		}
	}

	public void HideBanner()
	{
		if (bannerView != null)
		{
			bannerView.Hide();
		}
	}
}
