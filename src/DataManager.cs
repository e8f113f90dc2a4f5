/*
 * Stores the game's progress and settings as integers in PlayerPrefs. Each value has a property
 * whose getter reads its key on every access and whose setter writes it at once, so values last
 * across scenes and sessions without an in-memory copy. Awake registers the first instance as the
 * static instance and then seeds defaults, which other classes read through that instance.
 */
using UnityEngine;
using System;

public class DataManager : MonoBehaviour {
    public static DataManager instance;

    /// <summary>
    /// Keeps the first DataManager as instance; a later one does not replace it but still runs
    /// setConsistentData.
    /// </summary>
    private void Awake () {

        if (instance == null)
        {
            instance = this;
        }

        setConsistentData ();
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a key that has never been set, so each of these properties
    /// reads 0 until written; setConsistentData relies on that for levelNo.
    /// </summary>
    public int getLevelNo
    {
        set { PlayerPrefs.SetInt ("levelNo", value); }
        get { return PlayerPrefs.GetInt ("levelNo"); }
    }

    public int getMaxEnemies
    {
        set { PlayerPrefs.SetInt ("MaxEnenmies", value); }
        get { return PlayerPrefs.GetInt ("MaxEnenmies"); }
    }

    public int getHighScore
    {
        set { PlayerPrefs.SetInt ("HighScore", value); }
        get { return PlayerPrefs.GetInt ("HighScore"); }
    }

    public int getPrevScore
    {
        set { PlayerPrefs.SetInt ("Score", value); }
        get { return PlayerPrefs.GetInt ("Score"); }
    }

    public int getIsLevelCompLoad
    {
        set { PlayerPrefs.SetInt ("IsLevelComplete", value); }
        get { return PlayerPrefs.GetInt ("IsLevelComplete"); }
    }

    public int getPlayerSpeed
    {
        set { PlayerPrefs.SetInt ("Speed", value); }
        get { return PlayerPrefs.GetInt ("Speed"); }
    }

    public int getHurdleDistance
    {
        set { PlayerPrefs.SetInt ("hurdleDistance", value); }
        get { return PlayerPrefs.GetInt ("hurdleDistance"); }
    }

    public int getNpcSpeed
    {
        set { PlayerPrefs.SetInt ("NpcSpeed", value); }
        get { return PlayerPrefs.GetInt ("NpcSpeed"); }
    }
    public int getGraphTut
    {
        set { PlayerPrefs.SetInt ("GraphTut", value); }
        get { return PlayerPrefs.GetInt ("GraphTut"); }
    }
    public int getFailCounter
    {
        set { PlayerPrefs.SetInt ("FailCount", value); }
        get { return PlayerPrefs.GetInt ("FailCount"); }
    }

    public int getFailCounterSpeed
    {
        set { PlayerPrefs.SetInt ("FailCountSpeed", value); }
        get { return PlayerPrefs.GetInt ("FailCountSpeed"); }
    }

    public int Coins
    {
        set { PlayerPrefs.SetInt ("Coins", value); }
        get { return PlayerPrefs.GetInt ("Coins"); }
    }

    public int playerId
    {
        set { PlayerPrefs.SetInt ("playerId", value); }
        get { return PlayerPrefs.GetInt ("playerId"); }
    }

    public int getSoundStatus
    {
        set { PlayerPrefs.SetInt ("Sound", value); }
        get { return PlayerPrefs.GetInt ("Sound"); }
    }

    public int getVibrationStatus
    {
        set { PlayerPrefs.SetInt ("Vibration", value); }
        get { return PlayerPrefs.GetInt ("Vibration"); }
    }

    public int getRateUsId
    {
        set { PlayerPrefs.SetInt ("RATE", value); }
        get { return PlayerPrefs.GetInt ("RATE"); }
    }


    /// <summary>
    /// Runs only on a first launch, recognised by levelNo still reading 0; once levelNo is 1 or
    /// more, later calls change nothing. It writes starting values such as 3 enemies, speeds of 30
    /// and a hurdle gap of 200, and turns sound and vibration on. It also records the current time
    /// as ticks under appCloseTime, which OfflineTimeManager parses on start.
    /// </summary>
    public void setConsistentData ()
    {
        if (getLevelNo == 0)
        {
            instance.getLevelNo = 1;

            getMaxEnemies = 3;
            getPlayerSpeed = 30;
            getHurdleDistance = 200;

            getNpcSpeed = 30;
            instance.getGraphTut = 0;
            Coins = 0;
            PlayerPrefs.SetInt ("1", 1);
            getVibrationStatus = 1;
            getSoundStatus = 1;
            getRateUsId = 0;
            PlayerPrefs.SetString ("appCloseTime", System.DateTime.Now.Ticks.ToString ());

        }
    }
}
