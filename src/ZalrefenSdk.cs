/*
 * Chooses an ad network from configured sequences and shows it, across AdMob interstitials,
 * rewarded video, banners and native ads, Unity Ads, Mobvista and an in-app cross-promo object.
 * Awake keeps one persistent instance and starts a coroutine that may replace the ad sequences
 * from a JSON file before initialize runs once. initialize picks per-store IDs by platform,
 * creates the cross-promo object and initializes every network named in the sequences and in
 * RewPriority. Callers then use ShowSequence to rotate through a sequence, with the position kept
 * in PlayerPrefs, or use the rewarded helpers. AdMob interstitial events update DoneWithAds, and
 * Update pulls native app-install ad data when AdMob flags a load.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.Analytics;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class ZalrefenSdk : MonoBehaviour
{
    /// <summary>
    /// URL of a JSON file that can override adSequences for this app; null or empty skips the
    /// download and initializes straight away.
    /// </summary>
    [Space (30f)]
    [Header ("ZalrefenSDK Version 2.94 Android IOS ")]

    [Header ("Exceptional Handling Crashlytics,   Vungle removed, Mobvista,    Zalrefen Interstitial,    Googel Mobile Ads 16-Feb-18,    Fabric Crashlytics 04-Aug-18,    Unity Ads v2.0 (17-Mar-18),    ")]
    [Header ("Json Server Address")]
    public string JsonAddress;
    /// <summary>
    /// Ordered ad network lists, indexed by the sequenceId passed to ShowSequence; the coroutine
    /// may replace them before initialization.
    /// </summary>
    [Header ("All Ads Data")]
    public AdSequence[] adSequences;

    /// <summary>
    /// When true, initialize requests an AdMob banner using admobBannerSize and
    /// admobBannerPosition.
    /// </summary>
    public bool admobBanner = false;
    public BannerSize admobBannerSize = BannerSize.SmartBanner;
    public AdPosition admobBannerPosition = AdPosition.Bottom;
    /// <summary>
    /// Set at the end of initialize so repeated calls, such as one from the coroutine's catch path,
    /// do nothing.
    /// </summary>
    bool initialized = false;

    #region Hidden Variables
    /// <summary>
    /// Filled from Application.identifier in Awake and appended to the store rate-us URL prefixes
    /// in initialize.
    /// </summary>
    [Tooltip ("The application identifier. Example value: com.company.app.")]
    string bundleIdentifier = null;
    /// <summary>
    /// Selects the Amazon branch in initialize on non-iOS platforms; no code shown here assigns it.
    /// </summary>
    [Tooltip ("Android Store")]
    AndroidStore androidStore;
    [Header ("Google Play")]
    [Tooltip ("Google Play: More Fun URL")]
    public string gpMoreFunURL;
    /// <summary>
    /// Only a URL prefix: initialize appends bundleIdentifier to it, so the Google Play rate-us
    /// link ends in the app's own identifier.
    /// </summary>
    [Tooltip ("Google Play: Rate Us URL")]
    string gpRateUsURL = "https://play.google.com/store/apps/details?id=";
    [Tooltip ("Google Play: Admob Banner ID")]
    public string gpAdmobBannerID;
    [Tooltip ("Google Play: Admob Interstitial ID")]
    public string gpAdmobInterstitialID;
    [Tooltip ("Google Play: Admob House Interstitial ID")]
    public string gpAdmobHouseInterstitialID;
    [Tooltip ("Google Play: Admob House Interstitial ID")]
    public string gpAdmobRewardedID;
    [Tooltip ("Google Play: Unity Ads ID")]
    public string gpUnityAdsID;
    [Tooltip ("Google Play: NativeAdvnced ID")]
    public string gpNativeAdvancedID;


    /// <summary>
    /// These Google Play Mobvista values are copied into the active Mobvista fields on the Google
    /// branch only; initAdNetwork checks only that they are non-empty.
    /// </summary>
    [Header ("MobvistaNetwork IDS")]
    [Tooltip ("Mobvista App ID for Config")]
    public string gpMobVistaAppID = "YOUR_MOBVISTA_APP_ID";
    public string gpMobVistaApiKey = "YOUR_MOBVISTA_API_KEY";
    public string gpMobVistaInterstitialID = "YOUR_MOBVISTA_INTERSTITIAL_ID";
    public string gpMobVistaRewardedID = "YOUR_MOBVISTA_REWARDED_ID";

    [HideInInspector]
    [Header ("Amazon Store")]
    public string amAdmobBannerID;
    string amRateUsURL = "http://www.amazon.com/gp/mas/dl/android?p=";
    [HideInInspector]
    [Tooltip ("Amazon Store: Admob Interstitial ID")]
    public string amAdmobInterstitialID;
    [HideInInspector]
    public string amAdmobHouseInterstitialID;
    [HideInInspector]
    public string amAdmobRewardedID;

    [Header ("Apple Store")]
    public string aSMoreFunURL;
    [Tooltip ("Apple Store: Rate Us URL")]
    public string aSRateUsURL;
    [Tooltip ("Apple IOS: Admob Banner ID")]
    public string aSAdmobBannerID;
    [Tooltip ("Apple IOS: Admob Interstitial ID")]
    public string aSAdmobInterstitialID;
    [Tooltip ("Apple IOS: Admob House Interstitial ID")]
    public string aSAdmobHouseInterstitialID;
    [Tooltip ("Apple IOS: Admob House Interstitial ID")]

    public string aSAdmobRewardedID;

    [Tooltip ("Apple IOS: Unity Ads ID")]
    public string aSUnityAdsID;
    [Tooltip ("Apple IOS: NativeAdvnced ID")]
    public string aSNativeAdvancedID;

    [Header ("MobvistaNetwork App Store IDS")]
    [Tooltip ("Mobvista App ID for Config")]
    public string asMobVistaAppID;
    public string asMobVistaApiKey;
    public string asMobVistaInterstitialID;
    public string asMobVistaRewardedID;

    #endregion

    /// <summary>
    /// Written only by the AdMob interstitial handlers in OnEnable; it holds the state from the
    /// most recent interstitial event.
    /// </summary>
    [HideInInspector]
    public InterstitalState DoneWithAds;

    /// <summary>
    /// Wrapper for the Google Mobile Ads calls; its flags and events drive DoneWithAds,
    /// isRewAvailable and Update.
    /// </summary>
    public AdMob adMob = new AdMob ();
    /// <summary>
    /// Tracks whether Mobvista is configured and whether its ads are loaded; the show and
    /// availability checks read these flags.
    /// </summary>
    MobvistaZalrefen mobvista = new MobvistaZalrefen ();
    private string MobVistaAppID;
    private string MobVistaApiKey;
    private string MobVistaInterstitialID;
    private string MobVistaRewardedID;

    private string moreFunURL;
    private string rateUsURL;
    private string admobBannerID;
    private string admobInterstitialID;
    private string admobHouseInterstitialID;
    private string admobRewardedID;
    private string unityAdsID;
    /// <summary>
    /// Once-only guards for the AdMob request methods, so a network listed in several sequences is
    /// requested one time at startup.
    /// </summary>
    private bool initAdmobBanner = false;
    private bool initAdmobInterstitial = false;
    private bool initAdmobHouseInterstitial = false;
    private bool initAdmobRewarded = false;
    public Dictionary<string, string> revmobIds;

    private string store;



    /// <summary>
    /// Subscribes lambdas that map each AdMob interstitial event to a DoneWithAds value; the
    /// handlers are added on every OnEnable call.
    /// </summary>
    public void OnEnable ()
    {

        adMob.InterstitialShown += () => {
            DoneWithAds = InterstitalState.Shown;
            Debug.Log ("Interstial is showing sdk");
        };
        adMob.InterstitialFailed += () => {
            DoneWithAds = InterstitalState.NotLoaded;
            Debug.Log ("Interstial is is Unknown Condition");
        };
        adMob.InterstitialLoaded += () => {
            DoneWithAds = InterstitalState.Loaded;
            Debug.Log ("Sdk Interstitial Loaded");
        };
        adMob.InterstitialClosed += () => {
            DoneWithAds = InterstitalState.Closed;
            Debug.Log ("Interstial is closed sdk");
        };


    }

    /// <summary>
    /// Downloads the JSON at JsonAddress and, when this app's identifier appears in its
    /// AllBundleIds, replaces adSequences. Every path ends in initialize, so ads start whether the
    /// fetch succeeds, fails or is skipped.
    /// </summary>
    IEnumerator FecthJsonForNewAdsequence ()
    {
        if (!string.IsNullOrEmpty (JsonAddress)) {
            WWW request = new WWW (JsonAddress);

            // Yields one frame at a time until the download completes, which keeps the main thread
            // running.
            while (!request.isDone)
                yield return null;
            if (string.IsNullOrEmpty (request.error)) {
                try {
                    // A parse error or a missing array lands in the catch below, which logs it and
                    // falls through to initialize with the inspector sequences.
                    Gameslist = JsonUtility.FromJson<AllGamesData> (request.text);

                    string BundleName = Application.identifier;

                    for (int i = 0; i < Gameslist.AllBundleIds.Length; i++) {
                        if (BundleName == Gameslist.AllBundleIds [i]) {
                            adSequences = Gameslist.Adsequence;
                            Debug.Log ("Ad Sequence override from + " + JsonAddress);
                            initialize ();
                            // Ends the coroutine so the fallback initialize after the loop is
                            // skipped once the override has been applied.
                            yield break;
                        }
                    }
                } catch (Exception e) {
                    Debug.Log (e, this);
                }
                initialize ();
            } else {
                Debug.Log ("Error in Fetching Json :  " + request.error);
                // A network error keeps the inspector sequences and still initializes.
                initialize ();
            }

        } else {
            initialize ();
            yield return null;
        }
    }
    /// <summary>
    /// Singleton reference set by Awake or found lazily by Instance.
    /// </summary>
    static ZalrefenSdk _instance;

    /// <summary>
    /// The first instance, or this one again, becomes the singleton, starts the JSON fetch and
    /// persists across scenes; any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake ()
    {

        bundleIdentifier = Application.identifier;
        if (_instance == null || _instance == this) {
            _instance = this;
            StartCoroutine (FecthJsonForNewAdsequence ());


            DontDestroyOnLoad (this);
        } else if (this != _instance) {
            Destroy (gameObject);
        }

    }
    /// <summary>
    /// Returns the singleton and, if Awake has not yet set it, searches the scene for one and marks
    /// it persistent. The result can be null when no instance exists.
    /// </summary>
    public static ZalrefenSdk Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<ZalrefenSdk> ();
                if (_instance && _instance.gameObject)
                    DontDestroyOnLoad (_instance.gameObject);
            }

            return _instance;
        }

    }

    /// <summary>
    /// Sends a Unity Analytics custom event whose name is the given title.
    /// </summary>
    public void LogScreen (string title)
    {
        Analytics.CustomEvent (title);
    }

    /// <summary>
    /// The birth year is the current year minus age; for example, age 30 in year Y is sent as Y -
    /// 30.
    /// </summary>
    public void SetGenderAge (Gender gender, int age)
    {
        Analytics.SetUserGender (gender);
        Analytics.SetUserBirthYear (DateTime.Today.Year - age);
    }

    /// <summary>
    /// Both URL getters return null until initialize has assigned the store-specific values.
    /// </summary>
    public string MoreFunURL ()
    {
        return moreFunURL;
    }

    public string RateUsURL ()
    {
        return rateUsURL;
    }

    /// <summary>
    /// Prefab instantiated under this object in initialize; its CrossPromo child serves the
    /// SABLOINTERSTITIAL slot.
    /// </summary>
    public GameObject ZalrefenCrossPromo;
    private CrossPromo crossPromo;

    /// <summary>
    /// Parsed JSON from the fetch; only AllBundleIds and Adsequence are read.
    /// </summary>
    AllGamesData Gameslist;

    /// <summary>
    /// Runs once. It copies the platform's or store's IDs into the active fields, then creates the
    /// cross promo, then initializes the banner and every network listed in adSequences and
    /// RewPriority. The ID copy has to come first because the init methods read those fields.
    /// </summary>
    void initialize ()
    {
        if (!initialized) {

            // Mobvista and Unity Ads IDs are only assigned in the non-Amazon branches.
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                // Native ads are requested only on the iOS and Google branches; the Amazon branch
                // does not request them.
                RequestNativeAdvanced ();
                store = "apple";
                moreFunURL = aSMoreFunURL;
                rateUsURL = aSRateUsURL;
                admobBannerID = aSAdmobBannerID;
                admobInterstitialID = aSAdmobInterstitialID;
                admobHouseInterstitialID = aSAdmobHouseInterstitialID;
                admobRewardedID = aSAdmobRewardedID;
                MobVistaAppID = asMobVistaAppID;
                MobVistaApiKey = asMobVistaApiKey;
                MobVistaInterstitialID = asMobVistaInterstitialID;
                MobVistaRewardedID = asMobVistaRewardedID;
                unityAdsID = aSUnityAdsID;
            } else if (androidStore == AndroidStore.Amazon) {
                store = "amazon";
                // With Amazon, the more-fun link is the rate-us link plus the showAll=1 query
                // flag.
                rateUsURL = amRateUsURL + bundleIdentifier;
                moreFunURL = rateUsURL + "&showAll=1";
                admobBannerID = amAdmobBannerID;
                admobInterstitialID = amAdmobInterstitialID;
                admobHouseInterstitialID = amAdmobHouseInterstitialID;
                admobRewardedID = amAdmobRewardedID;
            } else {
                RequestNativeAdvanced ();
                store = "google";
                moreFunURL = gpMoreFunURL;
                rateUsURL = gpRateUsURL + bundleIdentifier;
                admobBannerID = gpAdmobBannerID;
                admobInterstitialID = gpAdmobInterstitialID;
                admobHouseInterstitialID = gpAdmobHouseInterstitialID;
                admobRewardedID = gpAdmobRewardedID;
                MobVistaAppID = gpMobVistaAppID;
                MobVistaApiKey = gpMobVistaApiKey;
                MobVistaInterstitialID = gpMobVistaInterstitialID;
                MobVistaRewardedID = gpMobVistaRewardedID;
                unityAdsID = gpUnityAdsID;

            }


            // The cross-promo prefab is parented under this persistent object, so it survives
            // scene loads with it. showZalrefenInterstitial relies on crossPromo being set here.
            GameObject promo = Instantiate (ZalrefenCrossPromo, Vector3.zero, Quaternion.identity);
            promo.transform.SetParent (transform);
            crossPromo = promo.GetComponentInChildren<CrossPromo> ();


            // Banner setup happens here only if admobBanner is set; otherwise
            // initializeAdmobBanner runs only when something else calls it.
            if (admobBanner) {
                initializeAdmobBanner ();
            }
            // Every slot of every sequence is passed to initAdNetwork, so a repeated network
            // reaches its init code once per listing. AdMob ignores the repeats through its flags,
            // but Mobvista does not.
            foreach (var current in adSequences) {
                foreach (var item in current.adSequence) {
                    initAdNetwork (item);
                }
            }
            // Rewarded networks in RewPriority are initialized after the sequences, so they are
            // ready for isRewAvailable and showRewPriority.
            initRewPriority ();
            // Set only after every step succeeds; an exception before this leaves initialize able
            // to run again.
            initialized = true;
        }

    }

    /// <summary>
    /// Prepares a single network from a sequence slot. EMPTY and SABLOINTERSTITIAL need no setup
    /// because the cross promo already exists, and both Unity cases share one Unity Ads
    /// initialization.
    /// </summary>
    private void initAdNetwork (AdNetwork adNetwork)
    {
        switch (adNetwork) {
        case AdNetwork.EMPTY:
            {
                break;
            }
        case AdNetwork.ADMOBINTERSTITIAL:
            {
                initializeAdmobInterstitial ();
                break;
            }
        case AdNetwork.ADMOBHOUSEINTERSTITIAL:
            {
                initializeAdmobHouseInterstitial ();
                break;
            }
        case AdNetwork.ADMOBREWARDEDVIDEO:
            {
                initializeAdmobRewardedVideo ();
                break;
            }
        case AdNetwork.SABLOINTERSTITIAL:
            {
                break;
            }
        // initializeUnityAds skips devices without support and any SDK that is already
        // initialized, so listing both Unity types is harmless.
        case AdNetwork.UnityVideo:
            {
                initializeUnityAds ();
                break;
            }
        case AdNetwork.UnityRewardedVideo:
            {
                initializeUnityAds ();
                break;
            }
        case AdNetwork.MobvistaINTERSTITIAL: {
                // The Mobvista app config is applied once and shared by the interstitial and
                // rewarded paths; missing app ID or key only logs a message.
                if (!mobvista.MobvistaConfigured) {
                    if (!string.IsNullOrEmpty (MobVistaAppID) && !string.IsNullOrEmpty (MobVistaApiKey)) {
                        mobvista.initMobvistaConfig (MobVistaAppID, MobVistaApiKey);
                    } else {
                        Debug.Log ("Mobvista Essentials Missing");
                    }
                }

                if (!string.IsNullOrEmpty (MobVistaInterstitialID)) {
                    mobvista.initializeMobVistaInterstitial (MobVistaInterstitialID);
                    // The first interstitial request runs 5 seconds later through Invoke, which
                    // finds the method by its exact string name, so renaming that method silently
                    // stops the request.
                    Invoke ("DelayedMobvistaInterStitailRequest", 5f);
                } else {
                    Debug.Log ("Mobvista ID missing");
                }

            }
            break;
        case AdNetwork.MobvistaRewarded: {
                initializeMobvistaRewarded ();
            }
            break;
        }

    }

    /// <summary>
    /// Same config-once check as the interstitial case, then a rewarded request deferred by 5
    /// seconds through Invoke by method name.
    /// </summary>
    private void initializeMobvistaRewarded ()
    {
        if (!mobvista.MobvistaConfigured) {
            if (!string.IsNullOrEmpty (MobVistaAppID) && !string.IsNullOrEmpty (MobVistaApiKey)) {
                mobvista.initMobvistaConfig (MobVistaAppID, MobVistaApiKey);
            } else {
                Debug.Log ("Mobvista Essentials Missing");
            }
        }

        if (!string.IsNullOrEmpty (MobVistaRewardedID)) {
            mobvista.initializeMobVistaRewarded (MobVistaRewardedID);
            Invoke ("DelayMobvistaRewardedRequest", 5f);

        } else {
            Debug.Log ("Mobvista Rewarded Missing");
        }

    }

    /// <summary>
    /// Also scheduled after each shown Mobvista interstitial, to load the next one.
    /// </summary>
    private void DelayedMobvistaInterStitailRequest ()
    {
        mobvista.requestMobVistaInterstitial (MobVistaInterstitialID);
        Debug.Log ("Mobvista Reqeusted ");

    }

    private void DelayMobvistaRewardedRequest ()
    {
        mobvista.requestMobVistaRewarded (MobVistaRewardedID);
    }

    /// <summary>
    /// Shows the next ad in the chosen sequence and moves the saved position on only when that ad
    /// counts as shown. An out-of-range sequenceId above the last index does nothing.
    /// </summary>
    public void ShowSequence (int sequenceId)
    {
        if (adSequences.Length - 1 >= sequenceId) {

            var current_sequence = adSequences [sequenceId];
            // The saved position is wrapped by the sequence length, so it stays valid if the
            // sequence shrinks; a stored 5 with 3 entries gives slot 2.
            current_sequence.Count = PlayerPrefs.GetInt ("CurrentSequence" + sequenceId, 0) % current_sequence.adSequence.Length;
            Debug.Log ("Current Seq" + current_sequence.Count);
            // The current slot is skipped only while both skipFirst and IsFirst are true on the
            // AdSequence.
            if (!current_sequence.skipFirst || !current_sequence.IsFirst) {
                currNetwork = current_sequence.adSequence [current_sequence.Count];

                Debug.Log (current_sequence.Count + " Sec. count");
                try {
                    // A network that reports not shown keeps the same slot, so the next call tries
                    // it again.
                    if (showAdNetwork (currNetwork)) {
                        // Worked example: with 3 entries at slot 2, a shown ad stores (2 + 1) % 3
                        // = 0, so the next call starts over at slot 0.
                        current_sequence.Count = (current_sequence.Count + 1) % current_sequence.adSequence.Length;
                        PlayerPrefs.SetInt ("CurrentSequence" + sequenceId, current_sequence.Count);
                        currNetwork = current_sequence.adSequence [current_sequence.Count];
                    }
                } catch (Exception e) {
                    Debug.Log (e, this);
                    // Errors from a network's show call are logged and sent to Crashlytics, which
                    // leaves the position unchanged.
                    Fabric.Crashlytics.Crashlytics.RecordCustomException ("showAdnetwork", "at ZalrefenSDK.cs", e.ToString ());
                }
            }
        }

    }

    /// <summary>
    /// Holds the network to show; after a success it is set to the next slot's network.
    /// </summary>
    AdNetwork currNetwork;

    /// <summary>
    /// Dispatches to one show method and returns whether the ad was shown. Networks that need no
    /// check return true, as does any value not listed in the switch.
    /// </summary>
    public bool showAdNetwork (AdNetwork currNetwork)
    {
        bool shown = true;

        switch (currNetwork) {
        // EMPTY returns true, so ShowSequence steps past empty slots as if an ad had been shown.
        case AdNetwork.EMPTY:
            {
                break;
            }

        case AdNetwork.ADMOBINTERSTITIAL:
            {
                Debug.Log ("Looking for Admob Interstitial");
                shown = ShowAdmobInterstitial ();

                break;
            }
        case AdNetwork.ADMOBHOUSEINTERSTITIAL:
            {
                Debug.Log ("Looking for Admob House");
                shown = ShowAdmobHouseInterstitial ();

                break;
            }
        case AdNetwork.ADMOBREWARDEDVIDEO:
            {
                Debug.Log ("Looking for Admob Rewarded");
                shown = ShowAdmobRewardedVideo ();

                break;
            }
        // The cross-promo slot always counts as shown.
        case AdNetwork.SABLOINTERSTITIAL:
            {
                Debug.Log ("Looking for Zalrefen Interstitial");
                shown = showZalrefenInterstitial ();
                break;
            }
        case AdNetwork.UnityVideo:
            {
                Debug.Log ("Looking for Looking for Unity Video");
                shown = ShowUnityAd ();
                break;
            }
        case AdNetwork.UnityRewardedVideo:
            {
                Debug.Log ("Looking for Looking for Unity Rewarded");
                shown = ShowUnityRewardedAd ();

                break;
            }
        case AdNetwork.MobvistaINTERSTITIAL: {
                Debug.Log ("Looking for MObvista inter");
                shown = ShowMobVistaInterstitial ();
            }
            break;
        case AdNetwork.MobvistaRewarded: {
                Debug.Log ("Looking for MObvista reward");
                shown = ShowMobVistaRewarded ();
            }
            break;
        }

        return shown;
    }

    #region Initialisations
    /// <summary>
    /// Requests the banner once, mapping the inspector BannerSize to the matching AdSize and using
    /// admobBannerPosition. initAdmobBanner blocks later calls.
    /// </summary>
    public void initializeAdmobBanner ()
    {
        if (!initAdmobBanner) {
            switch (admobBannerSize) {
            case BannerSize.Banner: {
                    adMob.RequestBanner (admobBannerID, AdSize.Banner, admobBannerPosition);
                }
                break;

            case BannerSize.IABBanner: {
                    adMob.RequestBanner (admobBannerID, AdSize.IABBanner, admobBannerPosition);
                }
                break;
            case BannerSize.Leaderboard: {
                    adMob.RequestBanner (admobBannerID, AdSize.Leaderboard, admobBannerPosition);
                }
                break;
            case BannerSize.MediumRectangle: {
                    adMob.RequestBanner (admobBannerID, AdSize.MediumRectangle, admobBannerPosition);
                }
                break;
            case BannerSize.SmartBanner: {
                    adMob.RequestBanner (admobBannerID, AdSize.SmartBanner, admobBannerPosition);
                }
                break;
            }
            initAdmobBanner = true;
        }
    }

    /// <summary>
    /// Relies on crossPromo having been set in initialize.
    /// </summary>
    private bool showZalrefenInterstitial ()
    {
        crossPromo.showZalrefenAds ();
        return true;
    }

    /// <summary>
    /// These AdMob init methods each issue one request with the active ID and set their flag;
    /// reloads after showing go through the Delayed methods instead.
    /// </summary>
    void initializeAdmobInterstitial ()
    {
        if (!initAdmobInterstitial) {
            adMob.RequestInterstitial (admobInterstitialID);
            initAdmobInterstitial = true;
        }
    }

    private void initializeAdmobHouseInterstitial ()
    {
        if (!initAdmobHouseInterstitial) {
            adMob.RequestHouseInterstitial (admobHouseInterstitialID);
            initAdmobHouseInterstitial = true;
        }
    }

    void initializeAdmobRewardedVideo ()
    {
        if (!initAdmobRewarded) {
            adMob.RequestRewardBasedVideo (admobRewardedID);
            initAdmobRewarded = true;
        }
    }

    /// <summary>
    /// Unity Ads is initialized with the store's ID only when the platform supports it and the SDK
    /// is not yet initialized.
    /// </summary>
    private void initializeUnityAds ()
    {
        if (Advertisement.isSupported) {
            if (!Advertisement.isInitialized) {
                Advertisement.Initialize (unityAdsID);
            }
        }
    }
    #endregion
    #region ShowFunctions
    /// <summary>
    /// The return value comes from the AdMob wrapper's show call.
    /// </summary>
    private bool ShowAdmobInterstitial ()
    {
        bool shown = adMob.ShowInterstitial ();
        // A reload is scheduled 5 seconds later whether or not the ad showed, so a failed show
        // also starts a new load.
        Invoke ("DelayedAdmobInterstitialReload", 5f);
        return shown;
    }

    void DelayedAdmobInterstitialReload ()
    {
        adMob.RequestInterstitial (admobInterstitialID);
    }

    private bool ShowAdmobHouseInterstitial ()
    {
        bool shown = adMob.ShowHouseInterstitial ();
        Invoke ("DelayedAdmobHouseInterstitialReload", 5f);
        return shown;
    }

    void DelayedAdmobHouseInterstitialReload ()
    {
        adMob.RequestHouseInterstitial (admobHouseInterstitialID);
    }

    /// <summary>
    /// Returns false when no rewarded video is loaded.
    /// </summary>
    public bool ShowAdmobRewardedVideo ()
    {
        bool shown = true;
        if (adMob.rewardBasedVideo.IsLoaded ()) {
            adMob.rewardBasedVideo.Show ();
        } else {
            shown = false;
        }
        // A new rewarded request is made right away on both paths, including right after calling
        // Show.
        adMob.RequestRewardBasedVideo (admobRewardedID);
        return shown;
    }

    /// <summary>
    /// Both banner methods act only once adMob exists and its bannerView is non-null.
    /// </summary>
    public void HideBanner ()
    {
        if (adMob != null)
            if (adMob.bannerView != null) {
                adMob.HideAdmobBanner ();
            }
    }

    /// <summary>
    /// initializeAdmobBanner is a no-op once initAdmobBanner is set, so this call mostly just shows
    /// the existing banner.
    /// </summary>
    public void ShowBanner ()
    {
        if (adMob != null)
            if (adMob.bannerView != null) {
                initializeAdmobBanner ();
                adMob.ShowAdmobBanner ();
            }
    }

    /// <summary>
    /// Shows only a loaded Mobvista interstitial and returns false otherwise; after a show, the
    /// next request is queued 5 seconds later.
    /// </summary>
    public bool ShowMobVistaInterstitial ()
    {
        if (mobvista.MobvistaInterstitialLoaded) {
            mobvista.showInterstitial (MobVistaInterstitialID);
            Invoke ("DelayedMobvistaInterStitailRequest", 5f);
        } else {
            return false;
        }


        return true;
    }

    public bool ShowMobVistaRewarded ()
    {
        if (mobvista.isMobvistaRewardedLoaded) {
            mobvista.ShowMobVistaRewarded (MobVistaRewardedID);
            Invoke ("DelayMobvistaRewardedRequest", 5f);
        } else {
            return false;
        }


        return true;
    }

    public void RequestMobVistaInterstitial ()
    {
        mobvista.requestMobVistaInterstitial (MobVistaInterstitialID);
    }

    public void RequestMobVistaRewarded ()
    {
        mobvista.requestMobVistaRewarded (MobVistaRewardedID);
    }

    /// <summary>
    /// Uses the "video" placement; true means the show call was made, not that the ad finished.
    /// </summary>
    public bool ShowUnityAd ()
    {
        bool shown = true;
        if (Advertisement.IsReady ("video")) {
            Advertisement.Show ("video");
        } else {
            shown = false;
        }
        Debug.Log ("Unity ID: " + unityAdsID);
        return shown;
    }

    public bool isUnityRewardedAvailable ()
    {
        return Advertisement.IsReady ("rewardedVideo");
    }

    /// <summary>
    /// Shows the "rewardedVideo" placement with HandleShowResult as the callback, so the reward
    /// depends on the result that comes back later, not on this return value.
    /// </summary>
    public bool ShowUnityRewardedAd ()
    {
        bool shown = true;

        if (Advertisement.IsReady ("rewardedVideo")) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show ("rewardedVideo", options);
        } else {
            shown = false;
        }
        Debug.Log ("Unity ID: " + unityAdsID);
        return shown;
    }
    /// <summary>
    /// Only ShowResult.Finished grants the reward; skipped and failed results just log a message.
    /// </summary>
    private void HandleShowResult (ShowResult result)
    {
        switch (result) {
        case ShowResult.Finished:
            Debug.Log ("The ad was successfully shown.");
            rewardedCompletedSuccessfulyGiveReward ();
            break;
        case ShowResult.Skipped:
            Debug.Log ("The ad was skipped before reaching the end.");
            break;
        case ShowResult.Failed:
            Debug.LogError ("The ad failed to be shown.");
            break;
        }
    }
    #endregion

    /// <summary>
    /// Chooses the iOS or Google Play native ID by platform; the Amazon fields have no native ID.
    /// </summary>
    public void RequestNativeAdvanced ()
    {
        adMob.RequestNativeAdvanced (Application.platform == RuntimePlatform.IPhonePlayer ? aSNativeAdvancedID : gpNativeAdvancedID);
    }

    /// <summary>
    /// Runs RequestNativeAdvanced after 2 seconds through Invoke by method name.
    /// </summary>
    public void RequestNativeAdvancedDelayed ()
    {
        Invoke ("RequestNativeAdvanced", 2f);
    }

    /// <summary>
    /// Copies every field of AdMob's loaded app-install ad into appInstallAdStorage. Update calls
    /// it when AdMob flags a load.
    /// </summary>
    public void GetAppInstallData ()
    {
        if (Debug.isDebugBuild) {
            Debug.Log ("Geting Data From The AppInstallAd Started:   " + Time.realtimeSinceStartup);
        }
        nativeappinstalltemp = adMob.appInstallAd;
        // Each getter has its own try so one failing field is logged and reported to Crashlytics
        // without stopping the rest.
        try {
            appInstallAdStorage.AdchoicesIcon = nativeappinstalltemp.GetAdChoicesLogoTexture ();
        } catch (Exception e) {
            Debug.Log (e, this);
            Fabric.Crashlytics.Crashlytics.RecordCustomException ("GetAdChoicesLogoTexture", "at ZalrefenSDK.cs 1208", e.ToString ());
        }
        try {
            appInstallAdStorage.AppInstallIcon = nativeappinstalltemp.GetIconTexture ();
        } catch (Exception e) {
            Debug.Log (e, this);
            Fabric.Crashlytics.Crashlytics.RecordCustomException ("GetIconTexture", "at ZalrefenSDK.cs", e.ToString ());
        }
        try {
            appInstallAdStorage.AppInstallHeadLineText = nativeappinstalltemp.GetHeadlineText ();
        } catch (Exception e) {
            Debug.Log (e, this);
            Fabric.Crashlytics.Crashlytics.RecordCustomException ("GetHeadlineText", "at ZalrefenSDK.cs", e.ToString ());
        }
        try {
            appInstallAdStorage.AppInstallBodyText = nativeappinstalltemp.GetBodyText ();
        } catch (Exception e) {
            Debug.Log (e, this);
            Fabric.Crashlytics.Crashlytics.RecordCustomException ("GetBodyText", "at ZalrefenSDK.cs", e.ToString ());
        }
        try {
            appInstallAdStorage.AppInstallCallToAction = nativeappinstalltemp.GetCallToActionText ();
        } catch (Exception e) {
            Debug.Log (e, this);
            Fabric.Crashlytics.Crashlytics.RecordCustomException ("GetCallToActionText", "at ZalrefenSDK.cs", e.ToString ());
        }
        try {
            appInstallAdStorage.AppInstallPrice = nativeappinstalltemp.GetPrice ();
        } catch (Exception e) {
            Debug.Log (e, this);
            Fabric.Crashlytics.Crashlytics.RecordCustomException ("GetPrice", "at ZalrefenSDK.cs", e.ToString ());
        }
        try {
            appInstallAdStorage.AppInstallStore = nativeappinstalltemp.GetStore ();
        } catch (Exception e) {
            Debug.Log (e, this);
            Fabric.Crashlytics.Crashlytics.RecordCustomException ("GetStore", "at ZalrefenSDK.cs", e.ToString ());
        }
        try {
            appInstallAdStorage.AllTextures = nativeappinstalltemp.GetImageTextures ();
        } catch (Exception e) {
            Debug.Log (e, this);
            Fabric.Crashlytics.Crashlytics.RecordCustomException ("GetImageTextures", "at ZalrefenSDK.cs", e.ToString ());
        }
        if (Debug.isDebugBuild) {
            Debug.Log ("Geting Data From The Ad Ended:   " + Time.realtimeSinceStartup);
            Debug.Log ("All Data Fetched and Loaded, Ready To Transfer. AppInstall Ad");
        }
        // Set to true even if some fields failed, so readers may find those fields empty or still
        // holding the previous ad's values.
        NativeAppInstallAdReady = true;

    }

    /// <summary>
    /// Copies the loaded content ad into contentAdStorage with no per-field guard. If any getter
    /// throws, the exception propagates and NativeContentAdReady is not set by this call.
    /// </summary>
    public void GetContentAdData ()
    {
        nativecontentadtemp = adMob.contentAd;
        if (Debug.isDebugBuild) {
            Debug.Log ("Geting Data From The ContentAd Started:   " + Time.realtimeSinceStartup);
        }
        contentAdStorage.AdChoicesLogo = nativecontentadtemp.GetAdChoicesLogoTexture ();
        contentAdStorage.AdvertiserText = nativecontentadtemp.GetAdvertiserText ();
        contentAdStorage.BodyText = nativecontentadtemp.GetBodyText ();
        contentAdStorage.CallToActionText = nativecontentadtemp.GetCallToActionText ();
        contentAdStorage.HeadlineText = nativecontentadtemp.GetHeadlineText ();
        contentAdStorage.ImageTextures = nativecontentadtemp.GetImageTextures ();
        contentAdStorage.LogoTexture = nativecontentadtemp.GetLogoTexture ();
        if (Debug.isDebugBuild) {
            Debug.Log ("Geting Data From The ContentAd Ended:   " + Time.realtimeSinceStartup);
            Debug.Log ("All Data Fetched and Loaded, Ready To Transfer. ContentAd");
        }
        NativeContentAdReady = true;
    }

    /// <summary>
    /// Cached native ad data and ready flags; these methods only set the flags to true and never
    /// reset them.
    /// </summary>
    [HideInInspector]
    public AppInstallThings appInstallAdStorage;
    [HideInInspector]
    public ContentAdThings contentAdStorage;
    [HideInInspector]
    public NativeAppInstallAd nativeappinstalltemp;
    [HideInInspector]
    public NativeContentAd nativecontentadtemp;
    [HideInInspector]
    public bool NativeAppInstallAdReady;
    [HideInInspector]
    public bool NativeContentAdReady;

    /// <summary>
    /// Lists the rewarded networks to initialize at startup; the show and availability methods
    /// below use their own fixed order.
    /// </summary>
    public AdSequence RewPriority;

    /// <summary>
    /// Passes each entry through initAdNetwork; called from initialize after the sequences.
    /// </summary>
    void initRewPriority ()
    {
        foreach (var adSequence in RewPriority.adSequence) {
            Debug.Log ("initializing RwPriority: " + adSequence);
            initAdNetwork (adSequence);
        }
    }

    /// <summary>
    /// Checks the networks in a fixed order, AdMob then the Unity "rewardedVideo" placement then
    /// Mobvista, and returns true on the first one that is ready.
    /// </summary>
    public bool isRewAvailable ()
    {
        if (adMob.isAdmobRewardedLoadedEvent) {
            Debug.Log ("Checking isAdmobRew available");
            return true;
        } else if (Advertisement.IsReady ("rewardedVideo")) {
            Debug.Log ("Checking isUnityRew available");
            return true;
        } else if (mobvista.isMobvistaRewardedLoaded) {
            {
                Debug.Log ("Checking isMobVistaRew available");
                return true;
            }
        } else {
            return false;
        }
    }

    /// <summary>
    /// Shows the first ready network in the same order isRewAvailable uses, ignoring the return
    /// values; if none is ready it does nothing.
    /// </summary>
    public void showRewPriority ()
    {
        if (adMob.isAdmobRewardedLoadedEvent) {
            Debug.Log ("showing isAdmobRew available");
            ShowAdmobRewardedVideo ();
        } else if (Advertisement.IsReady ("rewardedVideo")) {
            Debug.Log ("showing isUnityRew available");
            ShowUnityRewardedAd ();
        } else if (mobvista.isMobvistaRewardedLoaded) {
            {
                Debug.Log ("showing isMobVistaRew available");
                ShowMobVistaRewarded ();
            }
        }
    }

    /// <summary>
    /// Runs when a Unity rewarded ad finishes; it does nothing when no GameManager instance exists.
    /// </summary>
    public void rewardedCompletedSuccessfulyGiveReward ()
    {
        Debug.Log ("any network Completed! give me reward: ");
        if (GameManager.instance != null) {
            GameManager.instance.setPostionsAfterReward ();
        }
    }

    /// <summary>
    /// Polls AdMob's app-install flag each frame.
    /// </summary>
    public void Update ()
    {

        // Clearing the flag before the copy means each load is processed once, even if
        // GetAppInstallData throws.
        if (adMob.appInstallAdLoaded) {
            adMob.appInstallAdLoaded = false;
            GetAppInstallData ();
        }
    }
}
