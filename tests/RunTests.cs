using System;
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1-10 of ../shared/jobs.md (privacy policy to retry) and the rules they rest on, played through the
/// GamePlay scene with a player's commands.
/// </summary>
public class RunTests : Play
{
    static readonly string[] words = { "EXCELLENT", "BRAVO", "FANTASTIC", "FABULOUS" };

    static float Fill => Find<Image> ("AttackGraphFill").fillAmount;
    static bool GaugeUp => Game.Find ("AttackGraphPanel").activeSelf;
    static float Z (string name) => Game.Find (name).transform.position.z;
    /// <summary>
    /// The rider counts as unhorsed once it has no parent, that is, once it has been taken off the
    /// player.
    /// </summary>
    static bool Unhorsed => Game.Find ("Rider").transform.parent == null;
    /// <summary>
    /// Rebuilt from all live objects on every read. The tests index the result in
    /// EngineHost.Objects order: the first entry is the nearest rider and the last is the farthest.
    /// </summary>
    static EnemyMotor[] Riders => EngineHost.Objects.Select (g => g.GetComponent<EnemyMotor> ()).Where (m => m != null).ToArray ();

    /// <summary>
    /// Distinct drops repeated names, so several active Body1 objects still give a single entry.
    /// </summary>
    static string[] Bodies () => EngineHost.Objects.Where (g => g.name.StartsWith ("Body") && g.activeInHierarchy).Select (g => g.name).Distinct ().ToArray ();

    static float CamDistance (EnemyMotor rider) => Vector3.Distance (rider.transform.position, Game.Find ("Main Camera").transform.position);

    /// <summary>
    /// Single frames until done (at most 10 s); returns the last screen.
    /// </summary>
    string Until (Func<bool> done)
    {
        string shown = "";
        // Gives up after 600 waits of 0.01 s, and the assert below then fails the test. The
        // returned text is only the last frame's screen.
        for (int i = 0; i < 600 && !done (); i++)
            shown = Type ("wait 0.01");
        Assert.True (done ());
        return shown;
    }

    /// <summary>
    /// A tap once the gauge shows more than fill; returns what the tap and the next 0.3 s showed.
    /// </summary>
    string Hit (float fill)
    {
        // The fill must pass the threshold while the gauge is up. If the gauge never rises, Until
        // fails the test.
        Until (() => GaugeUp && Fill > fill);
        return Type ("press Player OneSideAttack", "wait 0.3");
    }

    float PlayerSpeed ()
    {
        float z = Z ("Player");
        Type ("wait 0.1");
        // Worked example: moving 3 units during the 0.1 s wait gives 30 units per second.
        return (Z ("Player") - z) / 0.1f;
    }

    [Fact]
    public void PrivacyPolicy ()
    {
        string first = Boot ();
        Assert.Contains ("scene: PrivacyPolicy", first);
        Assert.Contains ("panels: PrivacyPolicyPanel", first);
        // The privacy button must open exactly one address, the policy page, and the quit button
        // must set Game.Quit.
        Type ("press PrivacyPolicyPanel OnClickPrivayButton");
        Assert.Equal (new[] { "http://games.example/privacy-policy.html" }, EngineHost.OpenedUrls);
        Type ("press PrivacyPolicyPanel OnClickQuitButton");
        Assert.True (Game.Quit);
        // Quitting leaves the policy unaccepted, so the next boot shows it again. Continuing then
        // loads GamePlay.
        Assert.Contains ("panels: PrivacyPolicyPanel", Boot ());
        Assert.Contains ("scene: GamePlay", Type ("press PrivacyPolicyPanel OnClickContinueButton"));
        // A stored level of 3 makes boot skip the policy and go straight to level 3.
        PlayerPrefs.SetInt ("levelNo", 3);
        string later = Boot ();
        Assert.Contains ("scene: GamePlay", later);
        Assert.DoesNotContain ("PrivacyPolicyPanel", later);
        Assert.Contains ("CurrentLevelText: 3", later);
    }

    [Fact]
    public void LevelStart ()
    {
        string screen = StartGamePlay ();
        Assert.Contains ("CurrentLevelText: 1", screen);
        Assert.Contains ("NextLevelText: 2", screen);
        // A fresh start stores level 1 with three riders, both speeds at 30, a hurdle distance of
        // 200 and no coins.
        foreach (var (key, value) in new[] { ("levelNo", 1), ("MaxEnenmies", 3), ("Speed", 30), ("NpcSpeed", 30), ("hurdleDistance", 200), ("Coins", 0) })
            Assert.Equal (value, PlayerPrefs.GetInt (key));
        Assert.Equal ("SkyMeadow", RenderSettings.skybox.name);
        Assert.True (Game.Find ("Environment1").activeSelf);
        Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains ("GameAnalytics progression Start: Game Start", Type ("wait 0.5"));
        Func<float[]> road = () => EngineHost.Objects.Where (g => g.name == "RoadChunk(Clone)" && g.activeSelf).Select (g => g.transform.position.z).OrderBy (z => z).ToArray ();
        // Road chunks 100 apart cover −100 to 300. After 1.5 s at speed 30 (45 units), the
        // rearmost chunk has moved up to 400.
        Assert.Equal (new float[] { -100, 0, 100, 200, 300 }, road ());
        Type ("press Canvas tapToPlay", "wait 1.5");
        Assert.Equal (new float[] { 0, 100, 200, 300, 400 }, road ());
        Assert.Equal (new[] { "Body1" }, Bodies ());

        // Level 4 swaps the skybox, the environment and the rider body for that level's own.
        Stored (("levelNo", 4));
        Type ("press Canvas tapToPlay");
        Assert.Equal ("SkyStorm", RenderSettings.skybox.name);
        Assert.True (Game.Find ("Environment4").activeSelf);
        Assert.False (Game.Find ("Environment1").activeSelf);
        Assert.Equal (new[] { "Body4" }, Bodies ());
    }

    [Fact]
    public void TapToPlay ()
    {
        StartGamePlay ();
        string shown = Type ("press Canvas tapToPlay");
        Assert.DoesNotContain ("PlayScreen", shown);
        Assert.Contains ("HudPanel", shown);
        Assert.Contains ("EarningScoreText: 0", shown);
        Assert.Contains ("CoinsCountText: 0", shown);
        EnemyMotor[] riders = Riders;
        // Only two riders exist at first: the first about 200 ahead of the camera and the next 200
        // further on.
        Assert.Equal (2, riders.Length);
        Assert.InRange (riders[0].transform.position.z - Z ("Main Camera"), 197f, 201f);
        Assert.Equal (200f, riders[1].transform.position.z - riders[0].transform.position.z, 1.5f);
        Assert.Equal (30f, PlayerSpeed (), 1.5f);
        string later = Type ("wait 1");
        Assert.Contains ("MeterText: ", later);
        // After one second the progress slider has passed 30, the distance covered in a second at
        // speed 30.
        Assert.True (Find<Slider> ("LevelProgress").value > 30);
    }

    [Fact]
    public void AttackGaugeAndTutorial ()
    {
        StartGamePlay ();
        Type ("press Canvas tapToPlay");
        Until (() => GaugeUp);
        // The gauge appears when the first rider is 85 to 90 units from the camera.
        Assert.InRange (CamDistance (Riders[0]), 85f, 90f);
        // The first tutorial stop freezes time with the fill between 0.5 and 0.6, and the player
        // stays still until the tap.
        Until (() => Time.timeScale == 0);
        Assert.InRange (Fill, 0.5f, 0.6f);
        float z = Z ("Player");
        Assert.Contains ("TapToHitText: TAP TO HIT", Type ("wait 1"));
        Assert.Equal (z, Z ("Player"));
        // The tap restarts time, scores 1 and moves GraphTut to 2. The second stop comes at a fill
        // of 0.65 to 0.75 with GraphTut at 3, and its tap gives 4.
        string on = Type ("press Player OneSideAttack", "wait 0.5");
        Assert.Equal (1f, Time.timeScale);
        Assert.DoesNotContain ("TAP TO HIT", on);
        Assert.Contains ("EarningScoreText: 1", on);
        Assert.Equal (2, PlayerPrefs.GetInt ("GraphTut"));

        Until (() => Time.timeScale == 0);
        Assert.InRange (Fill, 0.65f, 0.75f);
        Assert.Equal (3, PlayerPrefs.GetInt ("GraphTut"));
        Type ("press Player OneSideAttack", "wait 0.5");
        Assert.Equal (4, PlayerPrefs.GetInt ("GraphTut"));
    }

    [Fact]
    public void UnhorseARider ()
    {
        Returning (1);
        Type ("press Canvas tapToPlay");
        EnemyMotor first = Riders[0];
        string shown = Hit (0.8f);
        Assert.Contains ("PerfectText: OUTSTANDING", shown);
        Assert.Contains ("EarningScoreText: 1", shown);
        Assert.Contains ("log: Vibrate 20 ms", shown);
        // A hit frees the rider's body from its parent and makes its rigidbody non-kinematic, so
        // it can fall. The lance point is freed as well.
        Transform body = first.humanCharacter.transform;
        Assert.Null (body.parent);
        Assert.False (body.GetComponentInChildren<Rigidbody> ().isKinematic);
        Assert.Null (first.lanceInsPoint_Right.transform.parent);
        Assert.True (Find<AudioSource> ("HitParticle(Clone)").isPlaying);
        EnemyMotor[] riders = Riders;
        // A third rider is added 200 beyond the second, which keeps the spacing.
        Assert.Equal (3, riders.Length);
        Assert.Equal (200f, riders[2].transform.position.z - riders[1].transform.position.z, 1.5f);
        // Each hit is worth 5 coins, and the total is also written to the Coins pref.
        Assert.Contains ("CoinsCountText: 5", Type ("wait 1"));
        Assert.Equal (5, PlayerPrefs.GetInt ("Coins"));
        Type ("wait 1.5");
        // Unity's bool conversion makes a destroyed object read false, so the first rider must be
        // gone 2.5 s after the hit.
        Assert.False (first);
    }

    [Fact]
    public void Fever ()
    {
        Returning (2);
        Type ("press Canvas tapToPlay");
        Hit (0.8f);
        Hit (0.8f);
        Until (() => GaugeUp && Fill > 0.8f);
        EnemyMotor[] before = Riders;
        EnemyMotor next = before.Last ();
        // hitZ is the nearest rider still ahead of the player, the one this tap strikes. nextZ is
        // where the farthest rider stood before fever.
        float nextZ = next.transform.position.z, hitZ = before.Select (r => r.transform.position.z).Where (z => z > Z ("Player")).Min ();
        float slider = Find<Slider> ("LevelProgress").maxValue;
        string shown = Type ("press Player OneSideAttack");
        Assert.Contains ("PerfectText: OUTSTANDING", shown);
        Assert.Contains ("FeverText: FEVER", shown);
        Assert.Contains ("FeverBlinkPanel", shown);
        Assert.True (Game.Find ("FeverFlames1").activeSelf);
        // Fever adds three riders: the first 150 beyond the struck one, then the others 100 apart.
        // It also pushes the farthest rider 600 back and lengthens the progress bar by 500.
        float[] extra = Riders.Except (before).Select (r => r.transform.position.z - hitZ).ToArray ();
        Assert.Equal (3, extra.Length);
        Assert.InRange (extra[0], 148f, 151f);
        Assert.Equal (100f, extra[1] - extra[0], 0.5f);
        Assert.Equal (100f, extra[2] - extra[1], 0.5f);
        Assert.InRange (next.transform.position.z - nextZ, 598f, 600f);
        Assert.Equal (slider + 500, Find<Slider> ("LevelProgress").maxValue);
        // The player runs at 200 for about two seconds, then slows to 60 to 170 while the fever
        // text is still up. Once the text has gone, the speed is back at 30 and the score is 6.
        Assert.Equal (200f, PlayerSpeed (), 1.5f);
        Type ("wait 1.7");
        Assert.Equal (200f, PlayerSpeed (), 1.5f);
        Type ("wait 0.5");
        Assert.InRange (PlayerSpeed (), 60f, 170f);
        Assert.Contains ("FeverText: FEVER", Type ("wait 0.3"));
        string after = Type ("wait 0.3");
        Assert.DoesNotContain ("FEVER", after);
        Assert.False (Game.Find ("FeverFlames1").activeSelf);
        Assert.Contains ("EarningScoreText: 6", after);
        Assert.Equal (30f, PlayerSpeed (), 1.5f);
    }

    [Fact]
    public void Boar ()
    {
        Returning (2);
        Type ("press Canvas tapToPlay");
        for (int i = 0; i < 4; i++)
            Hit (0.6f);
        Type ("wait 1");
        // The boar comes after the four riders, and the tap is given once it is less than 35 units
        // ahead.
        Until (() => Game.Find ("Boar(Clone)") && Z ("Boar(Clone)") - Z ("Player") < 35);
        string shown = Type ("press Player OneSideAttack", "wait 0.1");
        Assert.Contains ("BoarCoinsText: +20", shown);
        Assert.False (Game.Find ("PigBox").activeSelf);
        Rigidbody[] pieces = Game.Find ("BrokenBox(Clone)").GetComponentsInChildren<Rigidbody> ();
        Assert.Equal (4, pieces.Length);
        Assert.All (pieces, p => Assert.True (p.velocity.magnitude > 1));
        Type ("wait 1");
        // The 40 coins are 4 hits × 5 plus the boar's 20.
        Assert.Equal (40, PlayerPrefs.GetInt ("Coins"));
        Type ("wait 1");
        // The broken box is gone two seconds after it breaks.
        Assert.False (Game.Find ("BrokenBox(Clone)"));
    }

    [Fact]
    public void BeingUnhorsed ()
    {
        Returning (1);
        Type ("press Canvas tapToPlay");
        // Without any tap, the first rider knocks the player off, and the returned frame must log
        // the vibration.
        string death = Until (() => Unhorsed);
        Assert.Contains ("log: Vibrate 20 ms", death);
        // The game over screen is delayed: it is absent 0.6 s after the fall and present after 1.0
        // s. Meanwhile the camera shakes and the lance falls free under gravity.
        Assert.DoesNotContain ("GameOverScreen", Type ("wait 0.6"));
        Assert.True (Find<CameraShaker> ("Main Camera").posAddShake != Vector3.zero);
        Rigidbody lance = Find<Rigidbody> ("Lance1");
        Assert.Null (lance.transform.parent);
        Assert.False (lance.isKinematic);
        Assert.True (lance.useGravity);
        Slider progress = Find<Slider> ("LevelProgress");
        string over = Type ("wait 0.4");
        Assert.Contains ("GameOverScreen", over);
        Assert.Contains ("ReviveButton", over);
        Assert.Contains ("GameOverScoreText: 0", over);
        Assert.Contains ("GameOverBestText: 0", over);
        // Format "0" rounds to a whole percent. For example, a value of 250 on a bar of 670 (three
        // riders) reads 37 %.
        Assert.Contains ("ProgressText: " + (progress.value / progress.maxValue * 100).ToString ("0") + " % COMPLETED", over);
        Assert.Contains ("log: GameAnalytics progression Complete: Level Failed 1", over);
        Assert.Equal (1, PlayerPrefs.GetInt ("FailCount"));
        // The revive offer is withdrawn two seconds later.
        Assert.DoesNotContain ("ReviveButton", Type ("wait 2"));
    }

    [Fact]
    public void Revive ()
    {
        Returning (1);
        Type ("press Canvas tapToPlay");
        Until (() => Unhorsed);
        // Rider and player positions are recorded at the fall, before the game over screen
        // appears.
        float[] snapshot = Riders.Select (r => r.transform.position.z).ToArray ();
        float playerZ = Z ("Player");
        Type ("wait 1.2");
        // Reviving hides game over and starts a countdown with time at 0. The riders stay within
        // 1.5 of where they were, the player is set 120 back, and the rider and lance return to
        // the player and the character.
        string counting = Type ("press GameOverScreen showVideoPressed");
        Assert.DoesNotContain ("GameOverScreen", counting);
        Assert.Contains ("ResumeText: 3", counting);
        Assert.Equal (0f, Time.timeScale);
        Assert.Equal (snapshot, Riders.Select (r => r.transform.position.z).ToArray (), (a, b) => Math.Abs (a - b) < 1.5f);
        Assert.Equal (playerZ - 120, Z ("Player"), 1.5f);
        Assert.Equal ("Player", Game.Find ("Rider").transform.parent.name);
        Assert.Equal ("Character1", Game.Find ("Lance1").transform.parent.name);
        // Each countdown step lasts about a second, and the first wait of 1.5 s also covers the
        // press frame. The player does not move during the countdown.
        Assert.Contains ("ResumeText: 2", Type ("wait 1.5"));
        Assert.Contains ("ResumeText: 1", Type ("wait 1"));
        Assert.Contains ("ResumeText: GO", Type ("wait 1"));
        Assert.Equal (playerZ - 120, Z ("Player"), 1.5f);
        Assert.DoesNotContain ("ResumeText", Type ("wait 1"));
        Assert.Equal (1f, Time.timeScale);
        // A second fall in the same run brings game over without a revive button.
        Until (() => Unhorsed);
        string again = Type ("wait 1.2");
        Assert.Contains ("GameOverScreen", again);
        Assert.DoesNotContain ("ReviveButton", again);
    }

    [Fact]
    public void Retry ()
    {
        // A stored score of 7 with the level-complete flag shows 7 on starting, and one hit makes
        // it 8.
        Returning (1, ("Score", 7), ("IsLevelComplete", 1));
        Assert.Contains ("EarningScoreText: 7", Type ("press Canvas tapToPlay"));
        Hit (0.8f);
        Until (() => Unhorsed);
        Assert.Contains ("GameOverScoreText: 8", Type ("wait 1.2"));
        // Retry resets the score and the flag to 0, puts the player back near z 0 and sets up two
        // riders again.
        string again = Type ("press GameOverScreen retry");
        Assert.Contains ("panels: PlayScreen", again);
        Assert.Contains ("CurrentLevelText: 1", again);
        Assert.Equal (0, GameManager.instance.score);
        Assert.Equal (0, PlayerPrefs.GetInt ("IsLevelComplete"));
        Assert.InRange (Z ("Player"), 0f, 1f);
        Assert.Contains ("EarningScoreText: 0", Type ("press Canvas tapToPlay"));
        Assert.Equal (2, Riders.Length);
    }

    /// <summary>
    /// The player's speed picks the horse's run and attack rates and the riders' spacing (kept
    /// below 30), and each rider's attack distance.
    /// </summary>
    [Fact]
    public void SpeedBands ()
    {
        StartGamePlay ();
        // The rows sit on band edges: 29/30, 49/50 and 85/86 each change some value. 85 and 86
        // share run and attack rates but differ in reach.
        foreach (var (speed, spacing, run, attack, reach) in new[] {
            (19, 200f, 1.1f, 1.5f, 50f), (29, 200f, 1.6f, 1.3f, 60f), (30, 200f, 1.7f, 1.4f, 65f), (49, 210f, 1.8f, 1.5f, 70f),
            (50, 220f, 1.95f, 1.6f, 75f), (85, 250f, 2.4f, 1.9f, 90f), (86, 250f, 2.4f, 1.9f, 100f), (120, 310f, 2.8f, 2.2f, 100f),
            (200, 390f, 3.6f, 2.5f, 100f) })
        {
            // Each row stores its speed and taps to play again, and the checks read the riders and
            // animators of that new run.
            Stored (("Speed", speed));
            Type ("press Canvas tapToPlay");
            EnemyMotor[] riders = Riders;
            Assert.Equal (spacing, riders[1].transform.position.z - riders[0].transform.position.z, 1.5f);
            Assert.Equal (run, Find<Animator> ("Player").GetFloat ("HorseRun"));
            Assert.Equal (attack, Find<Animator> ("Rider").GetFloat ("AttackMul"));
            Assert.All (riders, r => Assert.Equal (reach, r.distToAttack));
        }
    }

    /// <summary>
    /// The first failure keeps the speeds; each later one lowers player and riders by 1, not below 36.
    /// </summary>
    [Fact]
    public void FailureSlowDownFloor ()
    {
        Returning (1, ("Speed", 37), ("NpcSpeed", 36));
        // Starting from 37/36: the first failure keeps 37/36, and the second lowers the player to
        // 36 while the riders are already at the floor. The third failure changes nothing.
        foreach (var (player, riders) in new[] { (37, 36), (36, 36), (36, 36) })
        {
            Type ("press Canvas tapToPlay");
            Until (() => Game.Find ("GameOverScreen").activeSelf);
            Assert.Equal (player, PlayerPrefs.GetInt ("Speed"));
            Assert.Equal (riders, PlayerPrefs.GetInt ("NpcSpeed"));
            Type ("press GameOverScreen retry");
        }
        Type ("press Canvas tapToPlay");
        // The next run really moves at the floored speed of 36.
        Assert.Equal (36f, PlayerSpeed (), 1.5f);
    }

    /// <summary>
    /// The gauge fills from 0 at the rider's attack distance + 10 to 1 at 45 from the camera and
    /// hides under 40; from level 3 it shows only after two failures, three times a run.
    /// </summary>
    [Fact]
    public void GaugeShowRulesAndFill ()
    {
        Returning (1);
        Type ("press Canvas tapToPlay");
        EnemyMotor rider = Riders[0];
        Until (() => GaugeUp);
        while (GaugeUp)
        {
            Assert.InRange (CamDistance (rider), 37f, 90f);
            // At speed 30, distToAttack is 65 (see SpeedBands), so the fill is 0 at 75 units and 1
            // at 45. At 60 units it is 0.5.
            Assert.Equal (Mathf.InverseLerp (rider.distToAttack + 10, 45, CamDistance (rider)), Fill, 0.06f);
            Type ("wait 0.01");
        }

        Stored (("levelNo", 3));
        Type ("press Canvas tapToPlay");
        Until (() => GaugeUp);
        // At level 3 the panel switches on but must not appear on the screen text that Type
        // returns.
        Assert.DoesNotContain ("AttackGraphPanel", Type ("wait 0.01"));

        Stored (("FailCount", 2));
        Type ("press Canvas tapToPlay");
        for (int shows = 0; shows < 4; shows++)
        {
            Until (() => GaugeUp);
            // With two stored failures the panel appears on the first three gauges and not on the
            // fourth.
            Assert.Equal (shows < 3, Type ("wait 0.01").Contains ("AttackGraphPanel"));
            Hit (0.6f);
        }
    }

    /// <summary>
    /// Above 0.75 OUTSTANDING, above 0.55 one of four words, above 0.3 GOOD; only OUTSTANDING keeps
    /// the fever streak.
    /// </summary>
    [Fact]
    public void PraiseThresholds ()
    {
        Returning (1, ("MaxEnenmies", 5));
        Type ("press Canvas tapToPlay");
        Assert.Contains ("PerfectText: OUTSTANDING", Hit (0.8f));
        // The GOOD tap breaks the OUTSTANDING streak, so the two OUTSTANDING taps that follow do
        // not reach fever.
        Assert.Contains ("PerfectText: GOOD", Hit (0.35f));
        Assert.Contains ("PerfectText: OUTSTANDING", Hit (0.8f));
        string fourth = Hit (0.8f);
        Assert.Contains ("PerfectText: OUTSTANDING", fourth);
        Assert.DoesNotContain ("FEVER", fourth);
        // A fill just above 0.6 lands in the four-word band, and five riders hit give a score of
        // 5.
        string word = Hit (0.6f);
        Assert.Contains (words, w => word.Contains ("PerfectText: " + w));
        Assert.Contains ("EarningScoreText: 5", word);
    }
}
