using System;

/// <summary>
/// The server JSON: the bundle ids it applies to and the ad sequences that replace the scene's.
/// </summary>
[Serializable]
public class AllGamesData
{
    public string[] AllBundleIds;
    public AdSequence[] Adsequence;
}
