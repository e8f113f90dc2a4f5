using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game on stored data of its own, as a player would, and types commands into
/// it; each test gets a fresh engine and a fresh data folder.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string data = Path.Combine (Path.GetTempPath (), "lancejoust-test-" + Guid.NewGuid ().ToString ("N"));

    protected string Boot (string identifier = "com.zalrefen.lancejoust")
    {
        return Game.Boot (data, identifier);
    }

    /// <summary>
    /// Types each command, returning all that they printed.
    /// </summary>
    protected string Type (params string[] commands)
    {
        return string.Concat (commands.Select (Game.Execute));
    }

    /// <summary>
    /// A first start that agrees to the policy and lands in GamePlay.
    /// </summary>
    protected string StartGamePlay ()
    {
        Boot ();
        return Type ("press PrivacyPolicyPanel OnClickContinueButton", "wait 0.1");
    }

    /// <summary>
    /// A returning player on that level: after the first start, the tutorial done and these keys
    /// stored, read by a later start of GamePlay; returns its first screen.
    /// </summary>
    protected string Returning (int level, params (string key, object value)[] prefs)
    {
        if (!returning)
            StartGamePlay ();
        returning = true;
        PlayerPrefs.SetInt ("GraphTut", 4);
        return Stored (prefs.Append (("levelNo", level)).ToArray ());
    }

    bool returning;

    /// <summary>
    /// Stores the keys and starts GamePlay again, which reads them.
    /// </summary>
    protected string Stored (params (string key, object value)[] prefs)
    {
        foreach (var (key, value) in prefs)
            if (value is int number)
                PlayerPrefs.SetInt (key, number);
            else
                PlayerPrefs.SetString (key, value.ToString ());
        return Type ("scene GamePlay");
    }

    protected static T Find<T> (string name) where T : Component
    {
        return Game.Find (name).GetComponent<T> ();
    }

    public void Dispose ()
    {
        EngineHost.Reset (data);
        if (Directory.Exists (data))
            Directory.Delete (data, true);
    }
}
