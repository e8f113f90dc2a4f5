/*
 * Works out the seconds passed since the time saved under appCloseTime and hands them to
 * GameManager.timeInSeconds.
 */
using UnityEngine;
using System;

public class OfflineTimeManager : MonoBehaviour {
    private ulong lastSavedTime;
    private float timeInSeconds;
    private int earning;
    private string lastSavedTimeString;

    private void Start () {
        callInStart ();
    }

    private void callInStart () {

        lastSavedTimeString = PlayerPrefs.GetString ("appCloseTime");
        lastSavedTime = ulong.Parse (PlayerPrefs.GetString ("appCloseTime"));

        long now = DateTime.Now.Ticks;

        // Negative if the clock now reads earlier than the saved time.
        var diff = now - (long) lastSavedTime;

        // Dividing two longs truncates to whole seconds before the value becomes a float, e.g. 25
        // million ticks give 2.
        timeInSeconds = diff / TimeSpan.TicksPerSecond;

        GameManager.instance.timeInSeconds = timeInSeconds;
        PlayerPrefs.SetInt ("test", 1);
    }
}
