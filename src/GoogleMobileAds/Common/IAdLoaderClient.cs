/*
 * Internal contract for ad loading: LoadAd takes a request, and the outcome arrives through the
 * loaded or failed-to-load event.
 */
#region

using System;
using GoogleMobileAds.Api;

#endregion

namespace GoogleMobileAds.Common
{
    // A layer of abstraction.
    internal interface IAdLoaderClient
    {
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        void LoadAd(AdRequest request);
    }
}
