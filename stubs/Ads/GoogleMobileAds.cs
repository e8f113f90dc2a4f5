// Stand-in for Google Mobile Ads' Unity API (GoogleMobileAds.Api): banner, interstitial, rewarded
// video and native ads; loads fill on the next frame, a show opens at once and closes a frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build ()
            {
                return new AdRequest ();
            }
        }
    }

    /// <summary>
    /// Each size holds only a name, which ToString returns, whereas the library's AdSize also
    /// carries a width and a height.
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize ("Banner");
        public static readonly AdSize IABBanner = new AdSize ("IABBanner");
        public static readonly AdSize Leaderboard = new AdSize ("Leaderboard");
        public static readonly AdSize MediumRectangle = new AdSize ("MediumRectangle");
        public static readonly AdSize SmartBanner = new AdSize ("SmartBanner");

        readonly string name;

        AdSize (string name)
        {
            this.name = name;
        }

        public override string ToString ()
        {
            return name;
        }
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    /// <summary>
    /// Empty in this stub, while the library's Reward carries the reward's Type and Amount.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        readonly string label;
        bool loaded, visible = true;

        public BannerView (string adUnitId, AdSize size, AdPosition position)
        {
            label = "Admob banner " + adUnitId + " (" + size + ", " + position + ")";
        }

        public void LoadAd (AdRequest request)
        {
            AdsRunner.Load (label, filled => {
                loaded = filled;
                Report ();
            });
        }

        public void Show ()
        {
            visible = true;
            Report ();
        }

        public void Hide ()
        {
            visible = false;
            Report ();
        }

        void Report ()
        {
            Debug.Log (label + (loaded && visible ? " shown" : " hidden"));
        }
    }

    // What the interstitial and the rewarded video share: a load filled on the next frame, and the
    // opening of a show, which uses the load up.
    public abstract class FullScreenAd
    {
        protected string label;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load ()
        {
            AdsRunner.Load (label, filled => {
                loaded = filled;
                if (filled)
                    OnAdLoaded?.Invoke (this, EventArgs.Empty);
                else
                    OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "No fill" });
            });
        }

        public bool IsLoaded ()
        {
            return loaded;
        }

        protected void Open ()
        {
            loaded = false;
            Debug.Log (label + " opened");
            OnAdOpening?.Invoke (this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd (string adUnitId)
        {
            label = "Admob interstitial " + adUnitId;
        }

        public void LoadAd (AdRequest request)
        {
            Load ();
        }

        public void Show ()
        {
            Open ();
            AdsRunner.Later (() => {
                Debug.Log (label + " closed");
                OnAdClosed?.Invoke (this, EventArgs.Empty);
            });
        }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        static RewardBasedVideoAd instance;
        AdsRunner runner;

        public event EventHandler<Reward> OnAdRewarded;

        // One per run: a host reset destroys the runner, and with it the previous run's instance.
        public static RewardBasedVideoAd Instance {
            get {
                if (instance == null || instance.runner == null)
                    instance = new RewardBasedVideoAd { runner = AdsRunner.Current };
                return instance;
            }
        }

        public void LoadAd (AdRequest request, string adUnitId)
        {
            label = "Admob rewarded video " + adUnitId;
            Load ();
        }

        public void Show ()
        {
            Open ();
            AdsRunner.Later (() => {
                Debug.Log (label + " watched and closed: reward");
                OnAdRewarded?.Invoke (this, new Reward ());
            });
        }
    }

    public class NativeAd
    {
        protected readonly string source;
        readonly Texture2D adChoices = new Texture2D ();
        readonly List<Texture2D> images = new List<Texture2D> { new Texture2D () };

        protected NativeAd (string source)
        {
            this.source = source;
        }

        public Texture2D GetAdChoicesLogoTexture () { return adChoices; }
        public string GetHeadlineText () { return "Headline from " + source; }
        public string GetBodyText () { return "Body text from " + source; }
        /// <summary>
        /// Fixed here, whereas the library returns the call to action of the ad that was served.
        /// </summary>
        public string GetCallToActionText () { return "Install"; }
        public List<Texture2D> GetImageTextures () { return images; }
    }

    public class NativeAppInstallAd : NativeAd
    {
        readonly Texture2D icon = new Texture2D ();

        public NativeAppInstallAd (string source) : base (source) { }

        public Texture2D GetIconTexture () { return icon; }
        /// <summary>
        /// Price and store are fixed strings in this stub, while the library returns those of the
        /// served ad.
        /// </summary>
        public string GetPrice () { return "Free"; }
        public string GetStore () { return "Google Play"; }
    }

    public class NativeContentAd : NativeAd
    {
        readonly Texture2D logo = new Texture2D ();

        public NativeContentAd (string source) : base (source) { }

        public Texture2D GetLogoTexture () { return logo; }
        public string GetAdvertiserText () { return "Advertiser of " + source; }
    }

    public class AppInstallAdEventArgs : EventArgs
    {
        public NativeAppInstallAd nativeAppInstallAd;
    }

    public class ContentAdEventArgs : EventArgs
    {
        public NativeContentAd nativeContentAd;
    }

    // Fills each format it was built for with one ad.
    public class AdLoader
    {
        readonly string adUnitId;
        readonly bool appInstall, content;

        public event EventHandler<AppInstallAdEventArgs> OnAppInstallAdLoaded;
        public event EventHandler<ContentAdEventArgs> OnContentAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        AdLoader (Builder builder)
        {
            adUnitId = builder.adUnitId;
            appInstall = builder.appInstall;
            content = builder.content;
        }

        public void LoadAd (AdRequest request)
        {
            string label = "Admob native " + adUnitId;
            AdsRunner.Load (label, filled => {
                if (!filled)
                    OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "No fill" });
                if (filled && appInstall)
                    OnAppInstallAdLoaded?.Invoke (this, new AppInstallAdEventArgs { nativeAppInstallAd = new NativeAppInstallAd (label) });
                if (filled && content)
                    OnContentAdLoaded?.Invoke (this, new ContentAdEventArgs { nativeContentAd = new NativeContentAd (label) });
            });
        }

        public class Builder
        {
            internal readonly string adUnitId;
            internal bool appInstall, content;

            public Builder (string adUnitId)
            {
                this.adUnitId = adUnitId;
            }

            public Builder ForAppInstallAd ()
            {
                appInstall = true;
                return this;
            }

            public Builder ForContentAd ()
            {
                content = true;
                return this;
            }

            public AdLoader Build ()
            {
                return new AdLoader (this);
            }
        }
    }
}
