using System;
using UnityEngine;

/// <summary>
/// The ad networks in the order initAdNetwork handles them; the server JSON gives them as numbers.
/// </summary>
public enum AdNetwork
{
    EMPTY,
    ADMOBINTERSTITIAL,
    ADMOBHOUSEINTERSTITIAL,
    ADMOBREWARDEDVIDEO,
    SABLOINTERSTITIAL,
    UnityVideo,
    UnityRewardedVideo,
    MobvistaINTERSTITIAL,
    MobvistaRewarded
}

/// <summary>
/// One slot's rotating list of networks. Count is the position ShowSequence reads back from
/// PlayerPrefs; IsFirst is true only the first time it is read in a run.
/// </summary>
[Serializable]
public class AdSequence
{
    public AdNetwork[] adSequence;
    public bool skipFirst;
    [HideInInspector]
    public int Count;

    [NonSerialized]
    bool wasRead;

    public bool IsFirst {
        get {
            bool first = !wasRead;
            wasRead = true;
            return first;
        }
    }
}
