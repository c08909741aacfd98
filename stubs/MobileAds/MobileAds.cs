// Stand-in for the mobile ad service (banner, interstitial, rewarded video). Nothing is fetched
// or shown: a requested ad loads at once, a shown ad reports that it opened and closed, and a
// shown rewarded video reports its reward before it closes.
using System;

namespace MobileAds
{
    public class Ad
    {
        public event Action OnAdOpened;
        public event Action OnAdClosed;
        bool loaded;

        public void LoadAd() { loaded = true; }
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            OnAdOpened?.Invoke();
            shown();
        }

        protected virtual void shown()
        {
            OnAdClosed?.Invoke();
        }

        public void Destroy() { loaded = false; }
    }

    // A banner stays on screen until it is destroyed.
    public class BannerAd : Ad
    {
        protected override void shown() { }
    }

    public class InterstitialAd : Ad { }

    public class RewardedVideoAd : Ad
    {
        public event Action OnAdRewarded;

        protected override void shown()
        {
            OnAdRewarded?.Invoke();
            base.shown();
        }
    }
}
