/*
 * Drives the in-game screens: start, play HUD, pause, settings, character selection, game over and
 * level complete, plus the coin and score texts. Start shows the level numbers and the start
 * screen, and tapToPlay begins the run by setting GameManager state and asking the spawner for the
 * first enemies. Progress is read and written through DataManager, and fever, pause and resume go
 * through GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamePlayUi : MonoBehaviour {

    public static GamePlayUi instance;

    #region Main Screens

    public GameObject perfectImg;
    public GameObject mainPlayScreen;
    public GameObject gameOverScreen;
    public GameObject lvlCompleteScreen;
    public GameObject settingsScreen;
    public GameObject pauseScreen;
    public Text earningScoreText;
    public Text meterText;
    public Text currentLvlNo;
    public Text nextLvlNo;
    public GameObject lvlSliderObj;
    private GameObject projector;
    public Text perfectTxt;
    internal int perfectCount;
    public Slider lvlSlider;
    public Text tapToHit;
    public Text feverText;
    public GameObject charSelectionPanel;

    public Text coinsText;
    public GameObject coinsMove;
    public Text coinsCollect;

    public GameObject boarCoins;
    public GameObject feverBlink;
    public Text pigCoinsTxt;
    public Text resumeText;
    public GameObject rewardedVideoBtn;
    public GameObject rateUsPanel;
    #endregion

    /// <summary>
    /// Keeps the first GamePlayUi as instance; GameManager and lvlMnager reach its texts and slider
    /// through it.
    /// </summary>
    private void Awake () {

        if (instance == null)
        {
            instance = this;
        }
    }
    private void Start () {

        lvlNoAssign ();
        showPlayScreen ();
        lvlNoAssign ();
    }

    #region PointsRegion
    /// <summary>
    /// Boar coins show a "+value" label on boarCoins, other coins show coinsMove. Each tweened step
    /// goes through the Coins setter into PlayerPrefs, so adding 10 to 50 writes the values in
    /// between until 60, refreshing coinsCollect on every update.
    /// </summary>
    public void setScore (int value, bool fromBoar = false)
    {
        if (!fromBoar)
        {
            this.coinsMove.SetActive (true);
        }
        else
        {
            boarCoins.SetActive (true);
            pigCoinsTxt.text = "+" + value.ToString ();
        }
        // Tweens the stored coin count over 1 second of unscaled time.
        DOTween.To (() => DataManager.instance.Coins, coins => DataManager.instance.Coins = coins, DataManager.instance.Coins + value, 1).SetEase (Ease.Linear).OnUpdate (() =>
            {
                coinsCollect.text = DataManager.instance.Coins.ToString ();
            }).OnComplete (() =>
            {

            }

            ).SetUpdate (true);
    }

    #endregion

    public void setScoreText (int s)
    {
        earningScoreText.text = s.ToString ();
    }

    /// <summary>
    /// Counts perfect hits only while enemies remain; the third triggers fever, spawns three
    /// fevered enemies ahead of obj and starts the count again.
    /// </summary>
    public void Perfect (GameObject obj)
    {
        if (GameManager.instance.deadNpcCount != lvlMnager.instance.MaxEnemies)
        {
            perfectCount += 1;
            if (perfectCount == 3)
            {
                GameManager.instance.fever ();
                oneSideHurdleSpawner.instance.feverIns (obj);
                perfectCount = 0;
            }
        }
    }

    /// <summary>
    /// Shows the saved level and the next one, e.g. level 4 gives "4" and "5".
    /// </summary>
    public void lvlNoAssign ()
    {
        currentLvlNo.text = (DataManager.instance.getLevelNo).ToString ();
        nextLvlNo.text = (DataManager.instance.getLevelNo + 1).ToString ();
    }

    /// <summary>
    /// Restores the time scale to 1 and gives the player a slow speed of 5 on the start screen; the
    /// level slider stays hidden until tapToPlay.
    /// </summary>
    private void showPlayScreen ()
    {
        lvlSliderObj.SetActive (false);
        Time.timeScale = 1;
        mainPlayScreen.SetActive (true);
        GameManager.instance.Player.GetComponent<playerMotor> ().Speed = 5;
    }
    /// <summary>
    /// Records the player's z so GameManager.addDistance measures from here, and marks the run
    /// started before spawning the first enemies, since the spawner reads GameManager state.
    /// </summary>
    public void tapToPlay ()
    {
        mainPlayScreen.SetActive (false);
        GameManager.instance.playerPosZ = GameManager.instance.Player.transform.position.z;
        GameManager.instance.isGameStarted = true;
        GameManager.instance.Player.GetComponent<playerMotor> ().playerSpeed ();
        GameManager.instance.Player.GetComponent<Animator> ().SetBool ("IsRun", true);
        if (oneSideHurdleSpawner.instance != null)
        {
            oneSideHurdleSpawner.instance.spawnObjectsAtStart ();
        }
       lvlSliderObj.SetActive (true);
        coinsCollect.text = DataManager.instance.Coins.ToString ();
        GameManager.instance.Player.GetComponent<playerMotor> ().playerSpeed ();

    }

    public void gameOver ()
    {
        gameOverScreen.SetActive (true);
    }

    #region Level Complete Region
    public void levelComplete ()
    {
        StartCoroutine (levelComp (1f));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the delay stretches if the time scale is below 1; the
    /// screen then opens with time slowed to 0.3.
    /// </summary>
    IEnumerator levelComp (float time)
    {

        yield return new WaitForSeconds (time);
        lvlCompleteScreen.SetActive (true);
        Time.timeScale = 0.3f;
    }

    #endregion

    #region Pause Region
    public void CharSelectionPressed ()
    {
        charSelectionPanel.SetActive (true);
        mainPlayScreen.SetActive (false);
    }
    public void charSlectionBackBtn ()
    {
        charSelectionPanel.SetActive (false);
        mainPlayScreen.SetActive (true);
    }
    #endregion

    #region Pause Screen
    public void SettingsPressed ()
    {
        instance.settingsScreen.SetActive (true);
        instance.mainPlayScreen.SetActive (false);
    }
    public void SettingsBackPressed ()
    {
        instance.settingsScreen.SetActive (false);
        instance.mainPlayScreen.SetActive (true);
    }
    #endregion

    #region BrandingAndCrossPromo

    /// <summary>
    /// Pauses only during a live run, once GraphTut has reached 4, and never while the resume
    /// countdown runs.
    /// </summary>
    public void pausePressed ()
    {
        if (GameManager.instance != null && GameManager.instance.isGameStarted && !GameManager.instance.isPlayerDead && !GameManager.instance.isLevelComplete && DataManager.instance.getGraphTut >= 4 && !GameManager.instance.isOnResume)
        {
            pauseScreen.SetActive (true);
            Time.timeScale = 0;
        }

    }
    /// <summary>
    /// Resumes through GameManager's countdown instead of setting the time scale back at once.
    /// </summary>
    public void pauseTapToPlay ()
    {
        pauseScreen.SetActive (false);
        GameManager.instance.OnResume ();
    }
    
    public void moreGames ()
    {
        Application.OpenURL (ZalrefenSdk.Instance.MoreFunURL ());
    }
    public void rateUs ()
    {
        rateUsPanel.SetActive (true);
    }
    #endregion

    public void rewardedVidPressed ()
    {
        ZalrefenSdk.Instance.showRewPriority ();
    }
}
