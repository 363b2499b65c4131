// Stand-in for Google Mobile Ads' RewardBasedVideoAd singleton: LoadAd marks it loaded and raises
// OnAdLoaded; Show of a loaded video raises OnAdOpening, OnAdStarted, OnAdRewarded, OnAdClosed and
// leaves it unloaded. The reward is the one configured for the ad unit (here: 1 "coins").
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private const string RewardType = "coins";
        private const double RewardAmount = 1;

        private bool loaded;
        private string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                Console.WriteLine("[Ads] rewarded video not ready");
                return;
            }
            loaded = false;
            Console.WriteLine("[Ads] rewarded video " + adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = RewardType, Amount = RewardAmount });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
