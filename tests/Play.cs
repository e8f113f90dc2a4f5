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
