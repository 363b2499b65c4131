/*
 * Platform client contract for loading native ads: LoadAd takes an AdRequest, and the result
 * arrives through OnCustomNativeTemplateAdLoaded or OnAdFailedToLoad.
 */
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Occurs when an ad loader fails to retrieve an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Occurs when a new
        /// <see cref="GoogleMobileAds.Api.CustomNativeTemplateAd"/> is received.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads the ad.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);
    }
}
