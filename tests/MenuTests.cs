/*
 * Plays the menu, reward and effect features through the GamePlay scene. Each test checks screen
 * text, stored PlayerPrefs, the time scale and the addresses opened afterwards. Games start
 * through the base class's Returning or StartGamePlay and are then driven by Type commands such as
 * press, wait, scene, background and foreground, whose returned text the tests search. Hit, Win
 * and Countdown wrap the recurring command loops. Shown is the shared visibility check, and it
 * treats a missing object as hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 11-20 of ../shared/jobs.md (level complete, pause, settings, shop, day rewards, rate us, more games,
/// coins, effects, log overlay) and the rules they rest on, played through the GamePlay scene.
/// </summary>
public class MenuTests : Play
{
    /// <summary>
    /// The address the rate panel's submit button must open for three or more stars. Tests compare
    /// it with the last entry of EngineHost.OpenedUrls.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/details?id=com.zalrefen.lancejoust";

    static string Ago (double days)
    {
        // The result is a tick count, the form in which these tests store appCloseTime. For
        // example, Ago (3) is DateTime.Now.Ticks minus 3 × 864,000,000,000.
        return (DateTime.Now.Ticks - (long)(days * TimeSpan.TicksPerDay)).ToString ();
    }

    static bool Shown (string name)
    {
        // A name that finds nothing counts as hidden. activeInHierarchy is also false under an
        // inactive parent, so a screen's children read as hidden once the screen is off.
        GameObject found = Game.Find (name);
        return found != null && found.activeInHierarchy;
    }

    /// <summary>
    /// Waits until the gauge of the coming rider passes fill, then taps.
    /// </summary>
    string Hit (float fill = 0.8f)
    {
        string seen = "";
        // Gives up after 200 waits of 0.05 s (10 s of game time), and stops early once the
        // level-complete screen shows. In every case it still taps.
        for (int i = 0; i < 200 && !Shown ("LevelCompleteScreen") && !(Shown ("AttackGraphFill") && Find<Image> ("AttackGraphFill").fillAmount > fill); i++)
            seen += Type ("wait 0.05");
        // The 0.1 s wait lets the tap's effects reach the screen text. That text is returned
        // together with everything seen while waiting.
        return seen + Type ("press Player OneSideAttack", "wait 0.1");
    }

    /// <summary>
    /// Taps every rider (without fever at the default fill) until the level-complete screen shows.
    /// </summary>
    string Win (float fill = 0.6f)
    {
        // Win presses tap-to-play itself, and each of its at most 12 rounds is one Hit.
        string seen = Type ("press Canvas tapToPlay");
        for (int i = 0; i < 12 && !Shown ("LevelCompleteScreen"); i++)
            seen += Hit (fill);
        return seen;
    }

    /// <summary>
    /// The texts the resume countdown shows after the command, checking time stands still meanwhile.
    /// </summary>
    List<string> Countdown (string command)
    {
        List<string> texts = new List<string> ();
        Type (command);
        // The loop takes up to 60 samples 0.1 s apart (6 s), and the time scale must stay at 0 for
        // as long as the countdown text is visible.
        for (int i = 0; i < 60 && Shown ("ResumeText"); i++)
        {
            Assert.Equal (0f, Time.timeScale);
            string text = Find<Text> ("ResumeText").text;
            // Only changes are recorded, so a number held across several samples appears once: 3,
            // 3, 2, 2, 1, GO becomes 3, 2, 1, GO.
            if (texts.LastOrDefault () != text)
                texts.Add (text);
            Type ("wait 0.1");
        }
        Assert.Equal (1f, Time.timeScale);
        return texts;
    }

    [Fact]
    public void LevelComplete ()
    {
        // Level 2 with three stored riders plays four riders. The stored best of 2 is one the
        // score of 4 must beat.
        Returning (2, ("MaxEnenmies", 3), ("FailCount", 1), ("FailCountSpeed", 1), ("HighScore", 2));
        Camera camera = Find<Camera> ("Main Camera");
        Type ("press Canvas tapToPlay");
        for (int i = 0; i < 4; i++)
            Hit (0.6f);
        Assert.Equal (45f, Find<playerMotor> ("Player").Speed);
        // The camera's field of view leaving 60 marks the finish. The completion screen must still
        // be hidden at that moment and appear within 1.1 s more.
        for (int i = 0; i < 200 && camera.fieldOfView == 60; i++)
            Type ("wait 0.05");
        Assert.False (Shown ("LevelCompleteScreen"));
        string screen = Type ("wait 1.1");
        Assert.Contains ("LevelCompleteText: LEVEL 2   COMPLETE", screen);
        Assert.Contains ("LevelCompleteScoreText: 4", screen);
        Assert.Contains ("LevelCompleteBestText: 4", screen);
        Type ("wait 1.5");
        // 1.5 s later the view has widened. The stored progress has moved to level 3 with four
        // riders and both speeds at 32, and both failure counters are back to 0.
        Assert.True (camera.fieldOfView > 60);
        Assert.Equal (3, PlayerPrefs.GetInt ("levelNo"));
        Assert.Equal (32, PlayerPrefs.GetInt ("Speed"));
        Assert.Equal (32, PlayerPrefs.GetInt ("NpcSpeed"));
        Assert.Equal (4, PlayerPrefs.GetInt ("MaxEnenmies"));
        Assert.Equal (0, PlayerPrefs.GetInt ("FailCount") + PlayerPrefs.GetInt ("FailCountSpeed"));
        Assert.Equal (1, PlayerPrefs.GetInt ("CurrentSequence0"));
        // The next level shows 3 as its current number, and starting it keeps the score of 4.
        Assert.Contains ("CurrentLevelText: 3", Type ("press LevelCompleteScreen nextLevel"));
        Assert.Contains ("EarningScoreText: 4", Type ("press Canvas tapToPlay"));
    }

    [Fact]
    public void Pause ()
    {
        Returning (3);
        Transform player = Game.Find ("Player").transform;
        // Pausing half a second into the run must show the pause screen and freeze the player: its
        // z is unchanged a second later.
        Assert.Contains ("PauseScreen", Type ("press Canvas tapToPlay", "wait 0.5", "press Canvas pausePressed"));
        float z = player.position.z;
        Type ("wait 1");
        Assert.Equal (z, player.position.z);
        Assert.Equal (new[] { "3", "2", "1", "GO" }, Countdown ("press Canvas pauseTapToPlay"));
        Assert.False (Shown ("PauseScreen"));
        // Going to the background stops time without showing the pause screen. Coming back runs
        // the same four-step countdown, after which the player moves on.
        Type ("background");
        Assert.Equal (0f, Time.timeScale);
        Assert.Equal (new[] { "3", "2", "1", "GO" }, Countdown ("foreground"));
        Assert.True (player.position.z > z);
    }

    [Fact]
    public void Settings ()
    {
        Returning (3);
        string shown = Type ("press Canvas SettingsPressed");
        Assert.Contains ("SoundOnButton", shown);
        Assert.Contains ("VibrationOnButton", shown);
        Type ("press SettingsScreen SoundActivePressed", "press SettingsScreen VibrationActivePressed", "press Canvas SettingsBackPressed");
        // Both toggles switched off must persist: after reloading the scene only the off buttons
        // show.
        Assert.Equal (0, PlayerPrefs.GetInt ("Sound") + PlayerPrefs.GetInt ("Vibration"));
        shown = Type ("scene GamePlay", "press Canvas SettingsPressed");
        Assert.Contains ("SoundOffButton, VibrationOffButton", shown);
        Assert.DoesNotContain ("OnButton", shown);
        // With both off, a scoring hit logs no vibration and leaves the hit particle's sound
        // silent. Switching both back on restores the 20 ms vibration and the sound.
        string hit = Type ("press Canvas SettingsBackPressed", "press Canvas tapToPlay") + Hit ();
        Assert.Contains ("EarningScoreText: 1", hit);
        Assert.DoesNotContain ("Vibrate", hit);
        Assert.False (Find<AudioSource> ("HitParticle(Clone)").isPlaying);

        Type ("scene GamePlay", "press Canvas SettingsPressed", "press SettingsScreen SoundDeactivePressed", "press SettingsScreen VibrationDeactivePressed");
        hit = Type ("press Canvas SettingsBackPressed", "press Canvas tapToPlay") + Hit ();
        Assert.Contains ("log: Vibrate 20 ms", hit);
        Assert.True (Find<AudioSource> ("HitParticle(Clone)").isPlaying);
    }

    [Fact]
    public void CharacterShop ()
    {
        Returning (3, ("Coins", 250));
        string shop = Type ("press Canvas CharSelectionPressed");
        Assert.Contains ("ShopCoinsText: 250", shop);
        Assert.Contains ("Character2PriceText: 100", shop);
        Assert.Contains ("Character7PriceText: 500", shop);
        // Character 2 costs 100, so buying it from 250 leaves 150, both on screen and in the Coins
        // pref.
        shop = Type ("press Character2Item lockedPressed");
        Assert.Contains ("ShopCoinsText: 150", shop);
        Assert.DoesNotContain ("Character2LockedButton", shop);
        Assert.Equal (150, PlayerPrefs.GetInt ("Coins"));
        // Select buttons take a zero-based index: SelectBtn 1 picks Character2, stores playerId 1,
        // shows its lance and returns to the play screen. The choice survives a scene reload.
        Assert.Contains ("PlayScreen", Type ("press Character2Item SelectBtn 1"));
        Assert.Equal (1, PlayerPrefs.GetInt ("playerId"));
        Assert.True (Shown ("Lance2") && !Shown ("Character1"));
        Type ("scene GamePlay");
        Assert.True (Shown ("Character2") && !Shown ("Character1"));
        // Selecting index 0 switches back to Character1 with Lance1, and the run still scores
        // normally.
        Type ("press Canvas CharSelectionPressed", "press Character1Item SelectBtn 0");
        Assert.Equal (0, PlayerPrefs.GetInt ("playerId"));
        Assert.True (Shown ("Character1") && Shown ("Lance1") && !Shown ("Character2"));
        Assert.Contains ("EarningScoreText: 1", Type ("press Canvas tapToPlay") + Hit ());
    }

    [Fact]
    public void DayRewards ()
    {
        // Closing the app three whole days ago unlocks Character5, stored as pref 5 = 1. The shop
        // shows Character8 at 3 of its 5 days.
        Returning (3, ("appCloseTime", Ago (3)));
        string shop = Type ("press Canvas CharSelectionPressed");
        Assert.DoesNotContain ("Character5DaysBadge", shop);
        Assert.Equal (1, PlayerPrefs.GetInt ("5"));
        Assert.Contains ("Character8DaysText: 3", shop);
        Assert.Contains ("Character8DaysNeededText: /5", shop);
        // Leaving the shop shows the badge for the new unlock. Selecting Character5 clears the
        // badge and sets R1 to 1.
        Assert.Contains ("ShopBadge", Type ("press Canvas charSlectionBackBtn"));
        Assert.DoesNotContain ("ShopBadge", Type ("press Canvas CharSelectionPressed", "press Character5Item SelectBtn 4"));
        Assert.True (Shown ("Character5"));
        Assert.Equal (1, PlayerPrefs.GetInt ("R1"));
    }

    [Fact]
    public void RateUs ()
    {
        StartGamePlay ();
        int opened = EngineHost.OpenedUrls.Count;
        Assert.Contains ("RateUsPanel", Type ("press Canvas rateUs"));
        // Two stars followed by notNow close the panel without opening anything, so the count of
        // opened addresses is unchanged.
        Type ("press RateUsPanel starPressed 2", "press RateUsPanel notNow");
        Assert.False (Shown ("RateUsPanel"));
        Assert.Equal (opened, EngineHost.OpenedUrls.Count);
        Type ("press Canvas rateUs", "press RateUsPanel starPressed 4");
        // StarOrange and StarGrey serve as colour references: at four stars, stars 1 to 4 must be
        // orange and star 5 grey.
        Color orange = Find<Image> ("StarOrange").color, grey = Find<Image> ("StarGrey").color;
        Assert.All (new[] { 1, 2, 3, 4 }, i => Assert.Equal (orange, Find<Image> ("Star" + i).color));
        Assert.Equal (grey, Find<Image> ("Star5").color);
        // Submitting at four stars opens the store page, closes the panel and stores RATE = 1.
        Type ("press RateUsPanel SubmitPressed");
        Assert.Equal (Store, EngineHost.OpenedUrls.Last ());
        Assert.False (Shown ("RateUsPanel"));
        Assert.Equal (1, PlayerPrefs.GetInt ("RATE"));
    }

    [Fact]
    public void MoreGames ()
    {
        StartGamePlay ();
        Type ("press Canvas moreGames");
        // The more-games button must open the developer's store listing as the latest address.
        Assert.Equal ("https://play.google.com/store/apps/developer?id=Zalrefen", EngineHost.OpenedUrls.Last ());
    }

    /// <summary>
    /// The end events wait for more than ten coins to land: three hits' coins and three level
    /// ends' coins give one each, whatever count an earlier game left.
    /// </summary>
    [Fact]
    public void CoinsFlying ()
    {
        Returning (1, ("MaxEnenmies", 3));
        int ends = 0, uiEnds = 0;
        // Listen attaches to whatever UICoin components Find returns at the time, so it is called
        // again after each Returning.
        void Listen ()
        {
            for (int i = 1; i <= 5; i++)
                Find<CoinsAnimation> ("UICoin" + i).end.AddListener (() => uiEnds++);
        }
        for (int i = 1; i <= 5; i++)
            Find<coinsMove> ("Coin" + i).end.AddListener (() => ends++);
        Listen ();
        Transform coin = Game.Find ("Coin1").transform, counter = Game.Find ("CoinIcon").transform, uiCounter = Game.Find ("UICoinIcon").transform;
        // The counter's scale and the UI counter's position are recorded before play, to check
        // afterwards that both counters settle back.
        Vector3 restingScale = counter.localScale, restingPlace = uiCounter.position;
        Type ("press Canvas tapToPlay");
        Hit ();
        Assert.True (Shown ("CoinsMove"));
        float far = Vector3.Distance (coin.position, counter.position);
        Type ("wait 1");
        // One second into the flight the coin has shrunk to 0.3, to two decimal places, and is
        // closer to the counter than it was at the hit.
        Assert.Equal (0.3f, coin.localScale.x, 2);
        Assert.True (Vector3.Distance (coin.position, counter.position) < far);
        Type ("wait 1.5");
        Assert.False (Shown ("CoinsMove"));
        Assert.Equal (restingScale, counter.localScale);
        Assert.True (counter.GetComponent<AudioSource> ().isPlaying);
        Hit (0.6f);
        Hit (0.6f);
        // After two more hits and 9.5 s the level is over. The 3D coins' end event has fired once,
        // and the UI coins are hidden again.
        Type ("wait 9.5");
        Assert.Equal (1, ends);
        Assert.True (Shown ("LevelCompleteScreen"));
        Assert.False (Find<Image> ("UICoin1").enabled);
        Assert.Equal (restingPlace, uiCounter.position);
        // Two more single-rider wins make three level ends in all, after which the UI coins' end
        // event must have fired exactly once.
        for (int i = 0; i < 2; i++)
        {
            Returning (1, ("MaxEnenmies", 1));
            Listen ();
            Win ();
            Type ("wait 5");
        }
        Assert.Equal (1, uiEnds);
    }

    [Fact]
    public void Effects ()
    {
        // A last reward 20 h 30 min 30 s ago reads as 20 whole hours. The log starting 03:29:
        // matches the 3 h 29 min 30 s left of 24 hours.
        string start = Returning (3, ("LastRewardTime", DateTime.Now.AddHours (-20.5).AddSeconds (-30).ToString ("O")));
        Assert.Contains ("Last claim was 20 hours ago.", start);
        Assert.Contains ("log: 03:29:", start);
        Transform icon = Game.Find ("CoinIcon").transform;
        float angle = icon.eulerAngles.y;
        Type ("wait 0.5");
        // Adding 360 before the modulo keeps the turn positive across the 0/360 wrap. For example,
        // going from 350 to 40 gives (40 − 350 + 360) % 360 = 50, inside the 45 to 55 expected for
        // half a second.
        Assert.InRange ((icon.eulerAngles.y - angle + 360) % 360, 45f, 55f);

        Type ("press Canvas tapToPlay");
        // The default Hit waits for a fill above 0.8, which gives OUTSTANDING, and three such taps
        // in a row start fever.
        Assert.Contains ("PerfectText: OUTSTANDING", Hit ());
        Type ("wait 1");
        Assert.False (Shown ("PerfectText"));
        Hit ();
        Hit ();
        Assert.True (Shown ("FeverText"));
        List<Color> text = new List<Color> (), blink = new List<Color> ();
        // Twenty samples 0.01 s apart must see the fever text's green channel swing from below 0.6
        // to above 0.9. The blink panel's blue channel must vary by more than 0.5.
        for (int i = 0; i < 20; i++)
        {
            Type ("wait 0.01");
            text.Add (Find<Text> ("FeverText").color);
            blink.Add (Find<Image> ("FeverBlinkPanel").color);
        }
        Assert.True (text.Min (c => c.g) < 0.6f && text.Max (c => c.g) > 0.9f);
        Assert.True (blink.Max (c => c.b) - blink.Min (c => c.b) > 0.5f);

        Hit ();
        Transform gate = Game.Find ("FinishGate(Clone)").transform;
        float z = gate.position.z;
        Type ("wait 0.2");
        // The gate must come 5 to 7 units closer within 0.2 s.
        Assert.InRange (z - gate.position.z, 5f, 7f);

        Type ("press GameManager playHitSound");
        AudioSource sound = Find<AudioSource> ("GameManager");
        Assert.True (sound.isPlaying && sound.clip.name == "LanceHit");

        // The Sample scene's auto-typer shows the first letter at once, two to four letters after
        // 0.5 s, and the whole text after 3.5 s. xUnit's StartsWith takes the expected start
        // first, so this line checks that the shown text is a prefix of the full one.
        Type ("scene Sample", "press AutoType typeText AutoTypeText Hello rider");
        Text typed = Find<Text> ("AutoTypeText");
        Assert.Equal ("H", typed.text);
        Type ("wait 0.5");
        Assert.InRange (typed.text.Length, 2, 4);
        Assert.StartsWith (typed.text, "Hello rider");
        Type ("wait 3");
        Assert.Equal ("Hello rider", typed.text);
    }

    [Fact]
    public void LogOverlay ()
    {
        StartGamePlay ();
        Type ("press Canvas tapToPlay", "wait 1");
        // The log command shows the overlay, which must already hold the analytics start event.
        Assert.Contains ("overlay: GameAnalytics progression Start: Game Start", Type ("log"));
    }

    [Fact]
    public void LevelUpCapsPlayerAt120AndRidersAt70 ()
    {
        // One case starts just under each cap and the other starts at it. Winning a level must
        // leave the player at 120 and the riders at 70 either way.
        foreach (var (speed, npc) in new[] { (118, 70), (120, 68) })
        {
            Returning (1, ("MaxEnenmies", 1), ("Speed", speed), ("NpcSpeed", npc));
            Win ();
            Assert.Equal (120, PlayerPrefs.GetInt ("Speed"));
            Assert.Equal (70, PlayerPrefs.GetInt ("NpcSpeed"));
        }
    }

    /// <summary>
    /// The progress bar spans the riders, 200 apart, and 70 more to the gate.
    /// </summary>
    [Fact]
    public void RiderCountGrowsBy7PercentRoundedUpFromLevel2 ()
    {
        // Worked examples: 3 × 1.07 = 3.21 rounds up to 4, 14 × 1.07 = 14.98 to 15, and 15 × 1.07
        // = 16.05 to 17, while level 1 keeps the stored 3. With 4 riders, maxValue is 200 × 4 + 70
        // = 870.
        foreach (var (level, stored, riders) in new[] { (1, 3, 3), (2, 3, 4), (5, 14, 15), (9, 15, 17) })
        {
            Returning (level, ("MaxEnenmies", stored));
            Assert.Equal (200 * riders + 70, Find<Slider> ("LevelProgress").maxValue);
        }
    }

    [Fact]
    public void PauseOnlyInLivePlayAfterTutorialAndNotDuringCountdown ()
    {
        // Before the tutorial is done (GraphTut 0), pausing does nothing before or during the run.
        // Background and foreground start no countdown, and time keeps running.
        Returning (1, ("GraphTut", 0));
        Type ("press Canvas pausePressed", "background", "foreground");
        Assert.False (Shown ("PauseScreen") || Shown ("ResumeText"));
        Type ("press Canvas tapToPlay", "wait 0.5", "press Canvas pausePressed");
        Assert.False (Shown ("PauseScreen"));
        Assert.Equal (1f, Time.timeScale);

        Returning (3);
        // At level 3, a pause pressed 1.5 s into the resume countdown is ignored, and the
        // countdown carries on at 2.
        Type ("press Canvas tapToPlay", "wait 0.5", "press Canvas pausePressed", "press Canvas pauseTapToPlay", "wait 1.5", "press Canvas pausePressed");
        Assert.False (Shown ("PauseScreen"));
        Assert.Equal ("2", Find<Text> ("ResumeText").text);
        // Left alone, the run ends in game over, where neither pausing nor going to the background
        // stops time.
        Type ("wait 6");
        Assert.True (Shown ("GameOverScreen"));
        Type ("press Canvas pausePressed", "background");
        Assert.False (Shown ("PauseScreen"));
        Assert.Equal (1f, Time.timeScale);
    }

    [Fact]
    public void PurchaseNeedsEnoughCoinsAndBadgeShowsAnAffordableLockedCharacter ()
    {
        // With Character 2 owned (pref 2 = 1) and 300 coins, the shop badge shows. Buying
        // Character4 then spends all 300.
        Assert.Contains ("ShopBadge", Returning (3, ("Coins", 300), ("2", 1)));
        Type ("press Canvas CharSelectionPressed", "press Character4Item lockedPressed");
        Assert.Equal (0, PlayerPrefs.GetInt ("Coins"));
        // With no coins left, Character3 stays locked, its pref stays 0 and the badge is gone.
        string shop = Type ("press Character3Item lockedPressed");
        Assert.Contains ("Character3LockedButton", shop);
        Assert.Contains ("ShopCoinsText: 0", shop);
        Assert.Equal (0, PlayerPrefs.GetInt ("3"));
        Assert.DoesNotContain ("ShopBadge", Type ("press Canvas charSlectionBackBtn"));
        // Setting 150 coins directly still gives no badge after the reload.
        PlayerPrefs.SetInt ("Coins", 150);
        Assert.DoesNotContain ("ShopBadge", Type ("scene GamePlay"));
    }

    [Fact]
    public void DayRewardsNeedWholeDays ()
    {
        // 1.999 days count as 1, below the 2 that Character5 needs, so it stays locked and no
        // badge shows.
        Returning (3, ("appCloseTime", Ago (2 - 0.001)));
        string shop = Type ("press Canvas CharSelectionPressed");
        Assert.Contains ("Character5DaysText: 1", shop);
        Assert.Contains ("Character5DaysNeededText: /2", shop);
        Assert.DoesNotContain ("ShopBadge", Type ("press Canvas charSlectionBackBtn"));
        Assert.Equal (0, PlayerPrefs.GetInt ("5"));
    }

    [Fact]
    public void RateUsAskedEvery4thLevelUntilSubmittedStoreFromThreeStarsMailBelowOnlyOnline ()
    {
        // Winning level 4 must ask for a rating, and winning levels 6 or 8 must not.
        foreach (var (level, asked) in new[] { (6, false), (4, true), (8, false) })
        {
            Returning (level, ("MaxEnenmies", 1));
            Win ();
            Type ("wait 1");
            Assert.Equal (asked, Shown ("RateUsPanel"));
            if (!asked)
                continue;
            int opened = EngineHost.OpenedUrls.Count;
            // Offline, submitting shows the connection error and opens nothing.
            EngineHost.Online = false;
            Assert.Contains ("Error. Check internet connection!", Type ("press RateUsPanel SubmitPressed"));
            EngineHost.Online = true;
            Assert.Equal (opened, EngineHost.OpenedUrls.Count);
        }
        // From the menu, three stars open the store page and two stars open a mail link instead.
        Type ("press Canvas rateUs", "press RateUsPanel starPressed 3", "press RateUsPanel SubmitPressed");
        Assert.Equal (Store, EngineHost.OpenedUrls.Last ());
        Type ("press Canvas rateUs", "press RateUsPanel starPressed 2", "press RateUsPanel SubmitPressed");
        Assert.StartsWith ("mailto:", EngineHost.OpenedUrls.Last ());
    }
}
