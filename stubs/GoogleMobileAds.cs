// Stand-in for the Google Mobile Ads (AdMob) SDK; no ad network is reached. A load gives an ad
// unless MobileAds.NoAd is set (by a test's own call, or ADMOB_NO_AD=1 for the start); a shown
// interstitial plays at once to its end and is closed on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool NoAd = Environment.GetEnvironmentVariable("ADMOB_NO_AD") == "1";
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public enum AdPosition { Top, Bottom, Center }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        private readonly string m_AdUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
        }

        /// <summary>Not in the SDK: whether the banner is on the screen.</summary>
        public bool IsShowing { get; private set; }

        /// <summary>
        /// The load events fire inside LoadAd, before it returns, unlike the SDK, which raises them
        /// later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (MobileAds.NoAd)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
            else
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            IsShowing = true;
            Console.WriteLine("[AdMob] banner " + m_AdUnitId + " shows");
        }

        public void Hide()
        {
            IsShowing = false;
        }

        public void Destroy()
        {
            IsShowing = false;
        }
    }

    public class InterstitialAd
    {
        private readonly string m_AdUnitId;
        private bool m_Loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // As with the banner, the failure is raised before LoadAd returns.
            m_Loaded = !MobileAds.NoAd;
            if (!m_Loaded)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
            {
                return;
            }
            m_Loaded = false;
            Console.WriteLine("[AdMob] interstitial " + m_AdUnitId + " plays");
            Host.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy()
        {
            m_Loaded = false;
        }
    }
}
