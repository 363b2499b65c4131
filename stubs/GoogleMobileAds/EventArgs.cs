// Stand-in for Google Mobile Ads' event argument types: AdFailedToLoadEventArgs (the error message),
// Reward (type and amount of a rewarded video) and CustomNativeEventArgs (named by the game's
// IAdLoaderClient contract).
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
