// Stand-in for the in-game log viewer asset: keeps the messages logged while it is enabled and draws the
// latest of them as labels when ReporterGUI asks it to.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    const int shown = 10;

    readonly List<string> messages = new List<string> ();

    void OnEnable ()
    {
        Application.logMessageReceived += Collect;
    }

    void OnDisable ()
    {
        Application.logMessageReceived -= Collect;
    }

    void Collect (string condition, string stackTrace, LogType type)
    {
        messages.Add (type == LogType.Log ? condition : type + ": " + condition);
    }

    public void OnGUIDraw ()
    {
        for (int i = Mathf.Max (0, messages.Count - shown); i < messages.Count; i++)
            GUILayout.Label (messages[i]);
    }
}
