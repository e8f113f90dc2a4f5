/*
 * Tests that drive the game through the inherited Boot and Type helpers, which take scripted
 * commands such as scene changes, presses, key presses and waits, and return the log text. The
 * tests then check that text, PlayerPrefs, static picks and live scene objects. Each test starts
 * its own boot. The constructor runs before every test, so state the SDK keeps in statics is reset
 * before any boot. The ad order is stored in PlayerPrefs, not in statics, and
 * AdSequence_KeepsItsPlace relies on it surviving a second boot.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 21-28 of ../shared/jobs.md: the ad SDK, cross promotion, analytics, the SDK's sample scene and the sky demo.
/// The promo lists' pick is static and outlives a start, so each test begins before the first game.
/// </summary>
public class SdkTests : Play
{
    /// <summary>
    /// Prefix of the banner log line; the tests add "shown" or "hidden" to it.
    /// </summary>
    const string Banner = "Admob banner admob-banner-lancejoust (SmartBanner, Bottom) ";
    /// <summary>
    /// Store link prefix; the tests add a game suffix to it and compare the result with the URLs
    /// the engine opened.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/details?id=com.zalrefen.";

    public SdkTests ()
    {
        // xUnit makes a new instance for each test, so this runs before every test and sets both
        // promo picks back to the first game.
        CrossPromo.pickGame = PromoIcon2.pickGame = 0;
    }

    /// <summary>
    /// Boots, opens the sample scene and waits half a second, then returns the log from both steps.
    /// </summary>
    string Sample ()
    {
        return Boot () + Type ("scene Sample", "wait 0.5");
    }

    static int Count (string text, string part)
    {
        // Regex.Escape makes the part match as literal text, so dots and brackets count as
        // themselves; matches that overlap are not counted.
        return Regex.Matches (text, Regex.Escape (part)).Count;
    }

    [Fact]
    public void SdkStart_KeepsOneInstanceAndTakesTheListedSequence ()
    {
        // The SDK starts in Sample and then stays alive through PrivacyPolicy and six seconds of
        // waiting, so a count of one means it configured and loaded only once.
        string log = Boot () + Type ("scene Sample", "scene PrivacyPolicy", "wait 6");
        Assert.Contains ("log: Ad Sequence override", log);
        Assert.Equal (1, Count (log, "Mobvista configured"));
        Assert.Equal (1, Count (log, "Unity Ads unity-lancejoust loaded"));
        Assert.Equal (1, Count (log, "Mobvista interstitial mobvista-interstitial-lancejoust loaded"));
        // Only one SDK object may exist after the scene change, and the cross promo clone must be
        // its child.
        GameObject sdk = Assert.Single (EngineHost.Objects, g => g.GetComponent<ZalrefenSdk> () != null);
        Assert.Same (sdk.transform, Game.Find ("ZalrefenCrossPromo(Clone)").transform.parent);
    }

    [Fact]
    public void SdkStart_KeepsItsOwnSequencesWhenThisAppIsNotListed ()
    {
        // Started as an app that the served sequence file doesn't list, the SDK plays the sequence
        // the scene gave it, AdMob's interstitial first.
        Assert.DoesNotContain ("Ad Sequence override", Boot ("com.zalrefen.unlisted") + Type ("scene Sample", "wait 0.5"));
        Assert.Contains ("Looking for Admob Interstitial", Type ("press Sample ButtonClick"));
    }

    [Fact]
    public void AdSequence_ShowsTheNextNetworkAndMovesOn ()
    {
        // The sequence shown here runs Unity Ads, then AdMob, then Zalrefen, then Mobvista, and
        // position 3 wraps back to 0.
        Sample ();
        Assert.Contains ("log: Unity Ads video opened", Type ("press Sample ButtonClick"));
        Assert.Equal (1, PlayerPrefs.GetInt ("CurrentSequence0"));
        Assert.Contains ("log: Admob interstitial admob-interstitial-lancejoust opened", Type ("press Sample ButtonClick"));
        Assert.Equal (2, PlayerPrefs.GetInt ("CurrentSequence0"));
        // With 6 stored, the press shows the entry at position 2 and stores 3, the same as 6 taken
        // modulo the four entries.
        PlayerPrefs.SetInt ("CurrentSequence0", 6);
        Assert.Contains ("Looking for Zalrefen Interstitial", Type ("press Sample ButtonClick"));
        Assert.Equal (3, PlayerPrefs.GetInt ("CurrentSequence0"));
    }

    [Fact]
    public void AdSequence_KeepsItsPlaceAcrossStartsWaitsForAnUnloadedAdWrapsAndSkipsTheFirstCall ()
    {
        Sample ();
        // Two shows leave CurrentSequence0 at 2, and the second boot must resume from that stored
        // position.
        Type ("press Sample ButtonClick", "press Sample ButtonClick");
        Sample ();
        Assert.Contains ("Looking for Zalrefen Interstitial", Type ("press Sample ButtonClick"));
        // Right after the boot, Mobvista's interstitial has not loaded yet, so the SDK looks for
        // it, opens nothing and stays on position 3.
        string early = Type ("press Sample ButtonClick");
        Assert.Contains ("Looking for MObvista inter", early);
        Assert.DoesNotContain ("Mobvista interstitial mobvista-interstitial-lancejoust opened", early);
        Assert.Equal (3, PlayerPrefs.GetInt ("CurrentSequence0"));
        // Once the ad has loaded, the same position shows it and wraps the index to 0.
        Assert.Contains ("Mobvista interstitial mobvista-interstitial-lancejoust opened", Type ("wait 5", "press Sample ButtonClick"));
        Assert.Equal (0, PlayerPrefs.GetInt ("CurrentSequence0"));
        // The first ShowSequence call for sequence 1 does nothing at all, not even a lookup. Only
        // the second call shows the house ad and moves CurrentSequence1 to 1.
        Assert.DoesNotContain ("Looking for Admob House", Type ("press ZalrefenSdk ShowSequence 1"));
        Assert.Contains ("Admob interstitial admob-house-lancejoust opened", Type ("press ZalrefenSdk ShowSequence 1"));
        Assert.Equal (1, PlayerPrefs.GetInt ("CurrentSequence1"));
    }

    [Fact]
    public void Rewarded_OffersAReadyAdAndGivesItsReward ()
    {
        Assert.Contains ("panels: RewardedButton", Sample ());
        string shown = Type ("press Sample btnRewardAdmob RewardedButton");
        Assert.Contains ("log: Admob rewarded video admob-rewarded-lancejoust opened", shown);
        Assert.Contains ("log: any network Completed! give me reward", shown);
    }

    [Fact]
    public void Rewarded_TakesAdMobThenUnityThenMobvistaWhicheverIsReady ()
    {
        Sample ();
        // The wait lets all three networks load their rewarded ads. Going offline after that stops
        // any reload, so each network can serve only one ad.
        Type ("wait 5");
        EngineHost.Online = false;
        // Each press takes the first ready network in the order AdMob, Unity, Mobvista, and spends
        // its ad. The fourth press finds none and opens nothing.
        string[] shows = Enumerable.Range (0, 4).Select (i => Type ("press Sample btnRewardAdmob RewardedButton")).ToArray ();
        Assert.Contains ("Admob rewarded video admob-rewarded-lancejoust opened", shows[0]);
        Assert.Contains ("Unity Ads rewardedVideo opened", shows[1]);
        Assert.Contains ("Mobvista rewarded mobvista-rewarded-lancejoust opened", shows[2]);
        Assert.All (shows.Take (3), s => Assert.Contains ("any network Completed! give me reward", s));
        Assert.DoesNotContain ("opened", shows[3]);
        Assert.False (ZalrefenSdk.Instance.isRewAvailable ());
    }

    [Fact]
    public void BannerAndNativeAds_BannerFollowsTheButtonsAndNativeAdsAreStored ()
    {
        // The banner starts shown with the sample scene, and the hide and show buttons switch it
        // off and on again.
        Assert.Contains (Banner + "shown", Sample ());
        Assert.Contains (Banner + "hidden", Type ("press Sample btnHideNative"));
        Assert.Contains (Banner + "shown", Type ("press Sample btnShowNative"));
        ZalrefenSdk sdk = ZalrefenSdk.Instance;
        // Both native ads are stored from the same AdMob unit, and their texts name that unit.
        Assert.True (sdk.NativeAppInstallAdReady && sdk.NativeContentAdReady);
        Assert.Equal ("Headline from Admob native admob-native-lancejoust", sdk.appInstallAdStorage.AppInstallHeadLineText);
        Assert.Equal ("Google Play", sdk.appInstallAdStorage.AppInstallStore);
        Assert.NotNull (sdk.appInstallAdStorage.AppInstallIcon);
        Assert.Equal ("Advertiser of Admob native admob-native-lancejoust", sdk.contentAdStorage.AdvertiserText);
        Assert.Single (sdk.contentAdStorage.ImageTextures);
    }

    [Fact]
    public void CrossPromotion_ShowsTheNextGameOpensItAndFetchesTheNext ()
    {
        // Starting the pick at 1 means three presses of showZalrefenAds end on Castle Siege
        // without throwing.
        CrossPromo.pickGame = 1;
        Boot ();
        string first = Type ("press CrossPromoPanel showZalrefenAds", "press CrossPromoPanel showZalrefenAds", "press CrossPromoPanel showZalrefenAds");
        Assert.DoesNotContain ("Exception", first);
        Assert.Contains ("CrossPromoTitle: Castle Siege: storm the walls!", first);
        // Closing the panel and reopening from the sample scene shows the next game, Sky Racer,
        // with its image loaded.
        Type ("press CrossPromoPanel closePromoGame", "scene Sample", "wait 0.5");
        string shown = Type ("press TestPromo btnZalrefenShowAds");
        Assert.Contains ("CrossPromoPanel", shown);
        Assert.Contains ("CrossPromoTitle: Sky Racer: race the clouds!", shown);
        Assert.NotNull (Find<RawImage> ("CrossPromoImage").texture);
        // goPromoGame closes the panel and opens the store link of the game shown. The next show
        // has moved on to Castle Siege.
        Assert.DoesNotContain ("CrossPromoPanel", Type ("press CrossPromoPanel goPromoGame", "wait 0.1"));
        Assert.Equal (Store + "skyracer", EngineHost.OpenedUrls.Last ());
        Assert.Contains ("CrossPromoTitle: Castle Siege: storm the walls!", Type ("press TestPromo btnZalrefenShowAds"));
    }

    [Fact]
    public void PromoIcon_SkipsThisAppAndWrapsToTheFirstGame ()
    {
        Boot ();
        Assert.Contains ("PromoIconButton", Type ("scene GamePlay", "wait 0.1"));
        // Each press opens a store link and moves the pick on, skipping this app, so the third
        // press wraps back to Castle Siege.
        Type ("press PromoIconButton goPromoGame", "wait 0.1", "press PromoIconButton goPromoGame", "wait 0.1", "press PromoIconButton goPromoGame");
        Assert.Equal (new[] { "castlesiege", "skyracer", "castlesiege" }.Select (g => Store + g), EngineHost.OpenedUrls);
    }

    [Fact]
    public void Analytics_EventsReachTheAnalyticsServices ()
    {
        string sample = Sample ();
        Assert.Contains ("log: Answers level start: sample scene", sample);
        Assert.Contains ("log: Analytics event: Main Menu", sample);
        Assert.Contains ("log: Analytics user gender: Male", sample);
        // The sample scene reports a user aged 28, so the birth year is this year minus 28.
        Assert.Contains ("log: Analytics user birth year: " + (DateTime.Today.Year - 28), sample);
        // Loading the next scene ends the menu level in Answers and starts a GameAnalytics
        // progression.
        string game = Type ("press Sample btnLoadNextScene", "wait 0.5");
        Assert.Contains ("log: Answers level end: Main menu end", game);
        Assert.Contains ("log: GameAnalytics progression Start: Game Start", game);
    }

    [Fact]
    public void SdkSampleScene_ButtonsDriveTheSdk ()
    {
        Assert.Contains ("panels: RewardedButton, ZalrefenEventsPanel", Sample ());
        string click = Type ("press Sample ButtonClick");
        Assert.Contains ("panels: DonePanel", click);
        // The text shows 0 on the first click, and the click also logs a level 1 event.
        Assert.Contains ("ClickCountText:  Button Clicked 0", click);
        Assert.Contains ("log: Analytics event: Level : 1", click);
        Assert.DoesNotContain ("DonePanel", Type ("press Sample resetDone"));
        string requested = Type ("press Sample MobvistaInterstitailRequest", "press Sample MobvistaRewardedRequest", "wait 0.1");
        Assert.Contains ("Mobvista interstitial mobvista-interstitial-lancejoust loaded", requested);
        Assert.Contains ("Mobvista rewarded mobvista-rewarded-lancejoust loaded", requested);
        // The trailing newline proves that RewardedButton ends the panel list, so the events panel
        // is closed while DonePanel is open.
        Assert.Contains ("panels: DonePanel, RewardedButton\n", Type ("press Sample ButtonClick", "press Sample btnReward"));
        // Escape brings back the sample's starting panels.
        Assert.Contains ("panels: RewardedButton, ZalrefenEventsPanel", Type ("key Escape", "wait 0.1"));
        // Reloading lands on PrivacyPolicy, the scene SdkStart_KeepsOneInstance also visits.
        Assert.Contains ("scene: PrivacyPolicy", Type ("press Sample btnReloadScene"));
    }

    [Fact]
    public void DemoPanel_ShowsOnePanelTogglesTheForegroundTurnsAndPicksAColour ()
    {
        Boot ();
        Assert.Contains ("panels: SkyPanel", Type ("scene SkyDemo"));
        // The dropdown shows one panel at a time: value 1 opens CloudsPanel and closes SkyPanel.
        string clouds = Type ("press PanelsDropdown value 1");
        Assert.Contains ("panels: CloudsPanel", clouds);
        Assert.DoesNotContain ("SkyPanel", clouds);
        Type ("press ForegroundToggle OnValueChanged false");
        // Turning the foreground off disables the tree and rock objects and the ground's renderer.
        Assert.False (Game.Find ("Trees").activeSelf || Game.Find ("Rocks").activeSelf || Find<MeshRenderer> ("Ground").enabled);
        float turned = Game.Find ("Moon").transform.eulerAngles.y;
        Type ("wait 2");
        // Precision 0 rounds both values to whole degrees, so the moon must turn 60 degrees in two
        // seconds, 30 degrees a second.
        Assert.Equal (60, Game.Find ("Moon").transform.eulerAngles.y - turned, 0);
        Assert.Contains ("ColorPickerPanel", Type ("press PanelsDropdown value 0", "press TopColorButton OnClick"));
        // Clicking a swatch closes the picker and applies that swatch's colour to the button and
        // to the skybox's top colour.
        Assert.DoesNotContain ("ColorPickerPanel", Type ("press ColorPickerPanel OnSwatchClick RedSwatch"));
        Color red = Find<Image> ("RedSwatch").color;
        Assert.Equal (red, Find<Image> ("TopColorButton").color);
        Assert.Equal (red, RenderSettings.skybox.GetColor ("_TopColor"));
    }
}
