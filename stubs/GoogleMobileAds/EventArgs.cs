// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the event data the vendored ad-loader interface names.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}
}
