/*
 * Tracks time since a stored reward. On Start it reads the local time, parses the last reward time
 * saved under LastRewardTime, and logs how many hours have passed, shifted by a debug offset.
 * GetTimeDifference returns the time left until 24 hours after that reward, also shifted by the
 * offset. GetFormattedTime prints a span as hh:mm:ss.
 */
using System;
using System.Globalization;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public DateTime now;
    public DateTime lastRewardTime;
    public TimeSpan debugTime;

    private const string LAST_REWARD_TIME = "LastRewardTime";
    private const string LAST_REWARD = "LastReward";
    private const string DEBUG_TIME = "DebugTime";
    private const string FMT = "O";

    private void Start()
    {
        InitializeDate();
        TimeSpan timeDiff = GetTimeDifference();
        print(GetFormattedTime(timeDiff));
    }

    private void Update()
    {
    }

    public void InitializeDate()
    {
        now = System.DateTime.Now;
        CheckRewards();
    }

    public void RefreshTime()
    {
        now = System.DateTime.Now;
    }

    public string GetFormattedTime(TimeSpan span)
    {
        // Only hours, minutes and seconds are printed and whole days are dropped, so a span of 1
        // day 2 h prints 02:00:00.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
    }

    public TimeSpan GetTimeDifference()
    {
        // Time left = lastRewardTime - now - debugTime + 24 h; a reward 5 h ago with no offset
        // leaves 19:00:00.
        TimeSpan diff = lastRewardTime - now;
        diff = diff.Subtract(debugTime);
        return diff.Add(new TimeSpan(0, 24, 0, 0));
    }

    public void CheckRewards()
    {
        // When nothing is saved, lastRewardTime keeps its default, the earliest DateTime.
        string rawRewardTime = PlayerPrefs.GetString(GetLastRewardTimeKey());
        if (!string.IsNullOrEmpty(rawRewardTime))
        {
            // ParseExact with the round-trip "O" format only accepts a string written in that same
            // format.
            lastRewardTime = DateTime.ParseExact(rawRewardTime, FMT, CultureInfo.InvariantCulture);
            DateTime fakeTime = now.AddHours(debugTime.TotalHours);
            TimeSpan rewardTimePassed = fakeTime - lastRewardTime;
            Debug.Log(" Last claim was " + (long)rewardTimePassed.TotalHours + " hours ago.");
        }
    }

    private void LoadDebugTime()
    {
        int timeOffset = PlayerPrefs.GetInt(GetDebugTimeKey(), 0);
        // The stored integer is a count of hours.
        debugTime = new TimeSpan(timeOffset, 0, 0);
    }

    private string GetLastRewardTimeKey()
    {
        return LAST_REWARD_TIME;
    }

    private string GetDebugTimeKey()
    {
        return DEBUG_TIME;
    }
}
