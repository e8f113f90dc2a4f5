/*
 * Wraps the Google Mobile Ads calls the SDK needs: a banner, two interstitial slots, the shared
 * rewarded-video instance and a native loader. Each request method except the native one makes its
 * ad object on first use and wires handlers then, so repeated requests reload the same object
 * without stacking handlers. The banner must be requested before it is shown or hidden, and the
 * interstitial show methods report through their return value whether an ad was ready.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// ZalrefenSdk's wrapper over Google Mobile Ads. The ad objects raise their events on a later
/// frame; the interstitial events reach the SDK through the four Interstitial events, a reward and
/// a content ad go straight to ZalrefenSdk.Instance, and an app-install ad is left for the SDK's
/// Update through appInstallAdLoaded.
/// </summary>
public class AdMob
{
    public event Action InterstitialShown;
    public event Action InterstitialFailed;
    public event Action InterstitialLoaded;
    public event Action InterstitialClosed;

    public BannerView bannerView;
    InterstitialAd interstitial;
    InterstitialAd houseInterstitial;

    public RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// True from a load event until the ad opens or a load fails.
    /// </summary>
    public bool isAdmobRewardedLoadedEvent = false;

    public NativeAppInstallAd appInstallAd;
    /// <summary>
    /// Set when an app-install ad arrives; nothing in this class clears it.
    /// </summary>
    public bool appInstallAdLoaded = false;
    public NativeContentAd contentAd;

    AdRequest CreateAdRequest ()
    {
        // A new empty request for each load.
        return new AdRequest.Builder ().Build ();
    }

    void Raise (Action action)
    {
        // A C# event with no subscribers is null, hence the check.
        if (action != null) {
            action ();
        }
    }

    public void RequestBanner (string adUnitId, AdSize size, AdPosition position)
    {
        bannerView = new BannerView (adUnitId, size, position);
        bannerView.LoadAd (CreateAdRequest ());
    }

    public void ShowAdmobBanner ()
    {
        // bannerView is null until RequestBanner runs, so Show or Hide before it throws; each
        // RequestBanner replaces the view with a new one.
        bannerView.Show ();
    }

    public void HideAdmobBanner ()
    {
        bannerView.Hide ();
    }

    /// <summary>
    /// Each slot keeps one interstitial object; a later request loads it again.
    /// </summary>
    public void RequestInterstitial (string adUnitId)
    {
        // The unit id is used only when the object is first made; later calls reload that object
        // and ignore a different id.
        if (interstitial == null) {
            interstitial = CreateInterstitial (adUnitId);
        }
        interstitial.LoadAd (CreateAdRequest ());
    }

    public void RequestHouseInterstitial (string adUnitId)
    {
        if (houseInterstitial == null) {
            houseInterstitial = CreateInterstitial (adUnitId);
        }
        houseInterstitial.LoadAd (CreateAdRequest ());
    }

    InterstitialAd CreateInterstitial (string adUnitId)
    {
        InterstitialAd ad = new InterstitialAd (adUnitId);
        // Both slots are made here and raise the same four events, so a listener can't tell the
        // house slot from the main one.
        ad.OnAdLoaded += (sender, args) => Raise (InterstitialLoaded);
        ad.OnAdFailedToLoad += (sender, args) => {
            Debug.Log ("Admob interstitial failed: " + args.Message);
            Raise (InterstitialFailed);
        };
        ad.OnAdOpening += (sender, args) => Raise (InterstitialShown);
        ad.OnAdClosed += (sender, args) => Raise (InterstitialClosed);
        return ad;
    }

    public bool ShowInterstitial ()
    {
        return ShowLoaded (interstitial);
    }

    public bool ShowHouseInterstitial ()
    {
        return ShowLoaded (houseInterstitial);
    }

    bool ShowLoaded (InterstitialAd ad)
    {
        // False when the slot was never requested or its ad hasn't loaded, and nothing is shown
        // then.
        if (ad != null && ad.IsLoaded ()) {
            ad.Show ();
            return true;
        }
        return false;
    }

    public void RequestRewardBasedVideo (string adUnitId)
    {
        if (rewardBasedVideo == null) {
            // RewardBasedVideoAd.Instance is one shared object, so handlers are attached only on
            // the first call, while the unit id goes with every load.
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdLoaded += (sender, args) => isAdmobRewardedLoadedEvent = true;
            rewardBasedVideo.OnAdFailedToLoad += (sender, args) => {
                Debug.Log ("Admob rewarded failed: " + args.Message);
                isAdmobRewardedLoadedEvent = false;
            };
            rewardBasedVideo.OnAdOpening += (sender, args) => isAdmobRewardedLoadedEvent = false;
            // The reward goes straight to the SDK instance rather than through an event of this
            // class.
            rewardBasedVideo.OnAdRewarded += (sender, reward) => ZalrefenSdk.Instance.rewardedCompletedSuccessfulyGiveReward ();
        }
        rewardBasedVideo.LoadAd (CreateAdRequest (), adUnitId);
    }

    public void RequestNativeAdvanced (string adUnitId)
    {
        // A new loader with new handlers is built on every call, asking for both app-install and
        // content ads.
        AdLoader adLoader = new AdLoader.Builder (adUnitId).ForAppInstallAd ().ForContentAd ().Build ();
        adLoader.OnAppInstallAdLoaded += (sender, args) => {
            appInstallAd = args.nativeAppInstallAd;
            appInstallAdLoaded = true;
        };
        adLoader.OnContentAdLoaded += (sender, args) => {
            contentAd = args.nativeContentAd;
            ZalrefenSdk.Instance.GetContentAdData ();
        };
        adLoader.OnAdFailedToLoad += (sender, args) => {
            Debug.Log ("Admob native failed: " + args.Message);
            // On failure the SDK is asked to request again later.
            ZalrefenSdk.Instance.RequestNativeAdvancedDelayed ();
        };
        adLoader.LoadAd (CreateAdRequest ());
    }
}
