/*
 * Runs a single round: it tracks whether play has started, whether the player is dead and whether
 * the level is complete, and it turns travelled distance into the level slider value and meter
 * text and keeps the score shown by GamePlayUi. Each physics step it counts down the fever state
 * and shows the attack graph while the current enemy is in range. Other classes write its internal
 * fields through the static instance, such as playerPosZ set by GamePlayUi.tapToPlay and
 * enemiesCount and currentEnemy set by the spawner. Revives and pauses both end in the countdown
 * that brings Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameManager : MonoBehaviour {
    #region Declaration Region

    public static GameManager instance;
    internal GameObject playerCharacter;

    internal GameObject attackGraph;
    internal bool isPlayerDead;
    private int distance;
    internal int enemiesCount;
    internal int deadNpcCount;
    internal bool isLevelComplete;
    internal bool isGameStarted;
    internal Vector3 playerStartPos;
    internal ParticleSystem weaponEmitRight;
    internal float distanceGraph;
    internal float distToAttackGraph;
    internal int graphShowCounter;
    internal EnemyMotor currentEnemy;
    internal Image graphFillImg;
    internal bool isPerfect;
    internal bool isFever;
    internal float playerPosZ;
    internal bool weaponAttackFlag;
    private Vector3 graphPos;
    private float feverTimer;
    private float feverSpeedTransition;
    private bool feverSpeedFlag;
    internal float feverSpeed;
    public GameObject hitParticle;
    public GameObject Player;
    public int feveredEnemyCounter;
    public GameObject destterctedBox;
    public GameObject pigHitParticle;
    public float timeInSeconds;
    [HideInInspector]
    public int getReviveCounter;
    public int[] charPrices;
    public int[] fixedDaysRetention;
    internal bool isGamePaused;
    public bool isGameResume;
    public float[] enemiesZPos;
    internal Vector3 playerPosRew;
    [HideInInspector]
    public bool isOnResume;
    private GameObject mainCam;
    public MyGameAnalytis myGameAnalytics;

    #endregion

    public int score;

    /// <summary>
    /// Keeps the first GameManager as instance and caps the frame rate at 60.
    /// </summary>
    private void Awake () {

        if (instance == null)
        {
            instance = this;
        }
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Expects Player to carry a playerMotor; the model matching the saved playerId is shown, and
    /// the attack graph starts hidden until FixedUpdate finds an enemy in range. ScoreCheck needs
    /// GamePlayUi.instance already set.
    /// </summary>
    private void Start () {
        mainCam = Camera.main.gameObject;
        playerCharacter = Player.GetComponent<playerMotor> ().playerCharacter;
        characterSelected (DataManager.instance.playerId);
        attackGraph = Player.GetComponent<playerMotor> ().attackGraph;
        graphPos = attackGraph.transform.localPosition;
        graphFillImg = attackGraph.transform.GetChild (0).GetComponent<Image> ();
        attackGraph.SetActive (false);
        playerStartPos = Player.transform.position;
        ScoreCheck ();
    }

    /// <summary>
    /// Snapshots the player position and the z of every enemy slot so setPostionsAfterReward can
    /// put them back; empty slots leave 0 in their entry.
    /// </summary>
    public void getNpcsPositions ()
    {
        enemiesZPos = new float[oneSideHurdleSpawner.instance.enemies.Length];
        playerPosRew = Player.transform.position;
        for (int i = 0; i < enemiesZPos.Length; i++)
        {
            if (oneSideHurdleSpawner.instance.enemies[i] != null)
            {
                enemiesZPos[i] = oneSideHurdleSpawner.instance.enemies[i].transform.position.z;
            }
        }
    }

    /// <summary>
    /// Expects getNpcsPositions to have run on the same enemies array, since it loops over the
    /// length of enemiesZPos. Only z is restored for enemies; their x and y stay as they are.
    /// </summary>
    public void setPostionsAfterReward ()
    {
        getReviveCounter = 1;
        for (int i = 0; i < enemiesZPos.Length; i++)
        {
            if (oneSideHurdleSpawner.instance.enemies[i] != null)
            {
                Vector3 pos = oneSideHurdleSpawner.instance.enemies[i].transform.position;
                oneSideHurdleSpawner.instance.enemies[i].transform.position = new Vector3 (pos.x, pos.y, enemiesZPos[i]);
            }
        }
        // Puts the character and lance back under their motor parents at their stored local poses,
        // with the lance's rigidbody kinematic and without gravity again.
        playerMotor motor = Player.GetComponent<playerMotor> ();
        playerCharacter.transform.SetParent (motor.characterParent);
        playerCharacter.transform.localPosition = motor.characterInitialPos;
        motor.lanceInsPoint_Right.GetComponent<Rigidbody> ().isKinematic = true;
        motor.lanceInsPoint_Right.GetComponent<Rigidbody> ().useGravity = false;
        motor.lanceInsPoint_Right.transform.SetParent (motor.lanceParent);
        motor.lanceInsPoint_Right.transform.localPosition = motor.lanceIniPos;
        motor.lanceInsPoint_Right.transform.localRotation = motor.lanceIniRot;
        // The player returns to the snapshot and then 120 units further back, e.g. a snapshot at z
        // 900 gives z 780.
        Player.transform.position = playerPosRew;
        Vector3 playerPos = Player.transform.position;
        Player.transform.position = new Vector3 (playerPos.x, playerPos.y, playerPos.z - 120f);
        mainCam.GetComponent<EZCameraShake.CameraShaker> ().posAddShake = Vector3.zero;
        mainCam.transform.localPosition = Vector3.zero;
        GamePlayUi.instance.gameOverScreen.SetActive (false);
        characterSelected (DataManager.instance.playerId);
        isPlayerDead = false;
        isGameStarted = true;
        if (GamePlayUi.instance.lvlSliderObj.activeInHierarchy)
        {
            GamePlayUi.instance.earningScoreText.gameObject.SetActive (true);
            GamePlayUi.instance.meterText.gameObject.SetActive (true);
        }
        // Time stops here; OnResume's countdown runs on unscaled time and sets it back to 1 after
        // the GO step.
        Time.timeScale = 0;
        OnResume ();
    }

    /// <summary>
    /// Hides every model in the characters array and shows only the one at id, which must be a
    /// valid index into that array.
    /// </summary>
    public void characterSelected (int id)
    {
        int count = playerCharacter.GetComponent<characterModelSelection> ().characters.Length;
        for (int i = 0; i < count; i++)
        {
            playerCharacter.GetComponent<characterModelSelection> ().characters[i].SetActive (false);
        }
        playerCharacter.GetComponent<characterModelSelection> ().characters[id].SetActive (true);
    }

    /// <summary>
    /// Converts the offline seconds from OfflineTimeManager into whole days, e.g. 200000 seconds
    /// gives 2.31, floored to 2.
    /// </summary>
    public int getDays ()
    {
        return Mathf.FloorToInt (timeInSeconds / 86400f);
    }

    /// <summary>
    /// Starts a three-second fever at speed 200; FixedUpdate counts feverTimer down and starts
    /// easing the speed back once one second is left. If every enemy is dead and the finish has
    /// spawned, the finish gets the stored NPC speed.
    /// </summary>
    public void fever ()
    {
        playerCharacter.GetComponent<Animator> ().SetBool ("IsFever", true);
        Player.GetComponent<playerMotor> ().Speed = 200;
        feverSpeed = 200;
        isFever = true;
        feverTimer = 3;
        Player.GetComponent<playerMotor> ().lanceInsPoint_Right.GetComponent<BoxCollider> ().enabled = true;
        Player.GetComponent<playerMotor> ().lanceInsPoint_Right.transform.GetChild (1).gameObject.SetActive (true);
        GamePlayUi.instance.feverText.gameObject.SetActive (true);
        GamePlayUi.instance.feverBlink.SetActive (true);
        Player.GetComponent<playerMotor> ().horseAnimSpeed ();
        if (instance.deadNpcCount == lvlMnager.instance.MaxEnemies && oneSideHurdleSpawner.instance.finishFlag)
        {
            oneSideHurdleSpawner.instance.spawnedFinish.GetComponent<endPointMove> ().Speed = DataManager.instance.getNpcSpeed;
        }
    }

    /// <summary>
    /// Eases speed from feverSpeed to the motor's initialSpeed as feverSpeedTransition climbs from
    /// 0 to 1 by the step time, so over about one second; halfway from 200 to 30 gives 115. Past 1
    /// it resets the transition and clears the flag, so it runs once per fever.
    /// </summary>
    private void speedAfterFever ()
    {
        if (feverSpeedTransition < 1)
        {
            feverSpeedTransition += Time.deltaTime;
            Player.GetComponent<playerMotor> ().Speed = Mathf.Lerp (feverSpeed, Player.GetComponent<playerMotor> ().initialSpeed, feverSpeedTransition);
        }
        else
        {
            feverSpeedFlag = false;
            feverSpeedTransition = 0;
            Player.GetComponent<playerMotor> ().horseAnimSpeed ();
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime gives the fixed step, so feverTimer falls one unit per
    /// second of game time: from 3 it counts down, at or below 1 it sets feverSpeedFlag, and on the
    /// first step after it reaches 0 the fever effects are hidden.
    /// </summary>
    private void FixedUpdate ()
    {
        if (isFever)
        {
            Player.GetComponent<playerMotor> ().lanceInsPoint_Right.GetComponent<BoxCollider> ().enabled = true;
        }
        if (feverSpeedFlag)
        {
            speedAfterFever ();
        }
        if (feverTimer > 0 && isFever)
        {
            feverTimer -= Time.deltaTime;
            if (feverTimer <= 1)
            {
                feverSpeedFlag = true;
            }
        }
        else if (isFever)
        {
            isFever = false;
            Player.GetComponent<playerMotor> ().lanceInsPoint_Right.transform.GetChild (1).gameObject.SetActive (false);
            GamePlayUi.instance.feverText.gameObject.SetActive (false);
            GamePlayUi.instance.feverBlink.SetActive (false);
            playerCharacter.GetComponent<Animator> ().SetBool ("IsFever", false);
            instance.Player.GetComponent<playerMotor> ().lanceInsPoint_Right.GetComponent<BoxCollider> ().enabled = false;
        }
        if (isGameStarted && !isPlayerDead)
        {
            addDistance ();
        }
        // The attack graph is handled only while enemies remain and fever is off; it needs
        // currentEnemy, which the spawner sets when play starts.
        if (isGameStarted && deadNpcCount != lvlMnager.instance.MaxEnemies && !isFever)
        {
            // The graph shows while the camera distance is strictly between 40 and 90; it is
            // detached from the player so it stays put in the world, and distanceGraph follows the
            // distance.
            if (currentEnemy.camDistance < 90 && currentEnemy.camDistance > 40 && !isPlayerDead)
            {
                if (!attackGraph.activeSelf)
                {
                    attackGraph.SetActive (true);
                    attackGraph.transform.SetParent (null);
                }
                distanceGraph = currentEnemy.camDistance;
            }
            else if (attackGraph.activeSelf || isPlayerDead)
            {
                // Hiding puts the graph back under the player at local z 20, ready to be shown
                // again.
                attackGraph.SetActive (false);
                attackGraph.transform.SetParent (Player.transform);
                attackGraph.transform.localPosition = new Vector3 (attackGraph.transform.localPosition.x, attackGraph.transform.localPosition.y, 20);
            }
        }
        else if (attackGraph.activeSelf)
        {
            attackGraph.SetActive (false);
            attackGraph.transform.SetParent (Player.transform);
            attackGraph.transform.localPosition = new Vector3 (attackGraph.transform.localPosition.x, attackGraph.transform.localPosition.y, 20);
        }
    }

    /// <summary>
    /// A score saved while the level-complete flag is 1 carries over; any other value starts from
    /// 0.
    /// </summary>
    private void ScoreCheck ()
    {
        if (DataManager.instance.getIsLevelCompLoad == 1)
        {
            score = DataManager.instance.getPrevScore;
        }
        else
        {
            score = 0;
        }
        GamePlayUi.instance.setScoreText (score);
    }

    /// <summary>
    /// Each call adds one point whatever isfevered is.
    /// </summary>
    public void addScore (bool isfevered)
    {
        score++;
        GamePlayUi.instance.setScoreText (score);
    }

    public int GetScore ()
    {
        return score;
    }

    /// <summary>
    /// Distance is measured from playerPosZ; the slider takes the raw value and the meter shows
    /// tenths, floored, once past 10 units, e.g. 257 units shows "25 m". Nothing changes after the
    /// level is complete.
    /// </summary>
    public void addDistance ()
    {
        float travelled = playerCharacter.transform.position.z - playerPosZ;
        if (!isLevelComplete)
        {
            GamePlayUi.instance.lvlSlider.value = travelled;
            if (travelled > 10)
            {
                distance = Mathf.FloorToInt (travelled / 10);
                GamePlayUi.instance.meterText.text = distance.ToString () + " m";
            }
        }
    }

    /// <summary>
    /// Unity passes true when the app goes to the background; the game pauses only during a live
    /// run, and on return the countdown runs only if that pause happened.
    /// </summary>
    private void OnApplicationPause (bool status)
    {
        if (status)
        {
            getGamePauseStatus ();
        }
        else if (isGamePaused)
        {
            OnResume ();
        }
    }

    private bool getGamePauseStatus ()
    {
        if (!isPlayerDead && isGameStarted && !isLevelComplete)
        {
            isGamePaused = true;
            Time.timeScale = 0;
            return isGamePaused;
        }
        isGamePaused = false;
        return isGamePaused;
    }

    /// <summary>
    /// Shows 3, 2, 1 and GO for one second each, then sets the time scale to 1, about four seconds
    /// in all. Each step is the OnComplete of a one-second DOScale on this object, and
    /// SetUpdate(true) runs the tweens on unscaled time so they advance while the time scale is 0.
    /// isOnResume stays true throughout, which blocks GamePlayUi.pausePressed.
    /// </summary>
    public void OnResume ()
    {
        isOnResume = true;
        int number = 3;
        GamePlayUi.instance.resumeText.gameObject.SetActive (true);
        GamePlayUi.instance.resumeText.text = number.ToString ();
        gameObject.transform.DOScale (1f, 1f).SetUpdate (true).OnComplete (() =>
        {
            number--;
            GamePlayUi.instance.resumeText.text = number.ToString ();
            gameObject.transform.DOScale (1f, 1f).SetUpdate (true).OnComplete (() =>
            {
                number--;
                GamePlayUi.instance.resumeText.text = number.ToString ();
                gameObject.transform.DOScale (1f, 1f).SetUpdate (true).OnComplete (() =>
                {
                    GamePlayUi.instance.resumeText.text = "GO";
                    gameObject.transform.DOScale (1f, 1f).SetUpdate (true).OnComplete (() =>
                    {
                        GamePlayUi.instance.resumeText.gameObject.SetActive (false);
                        isOnResume = false;
                        Time.timeScale = 1;
                    }).SetUpdate (true);
                }).SetUpdate (true);
            }).SetUpdate (true);
        }).SetUpdate (true);
    }
}
