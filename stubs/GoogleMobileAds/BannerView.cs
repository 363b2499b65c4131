// Stand-in for Google Mobile Ads' BannerView. The position is a System.Enum because AdPosition is
// declared in the game's assembly. Loading raises OnAdLoaded; Show/Hide set the visible state
// (Showing) that the host reads, and print a line.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public static bool Showing { get; private set; }

        private readonly string adUnitId;
        private readonly AdSize adSize;
        private readonly Enum position;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, Enum position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            Showing = true;
            Console.WriteLine("[Ads] banner " + adSize + (loaded ? "" : " (not loaded)") + " shown at " + position);
        }

        public void Hide()
        {
            Showing = false;
            Console.WriteLine("[Ads] banner hidden");
        }
    }
}
