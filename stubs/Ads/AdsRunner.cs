// Stand-in for the ad networks' native side: a frame-driven runner that delivers their callbacks
// on a later frame. Made lazily and kept across scenes; a host reset destroys it and drops its queue.
using System;
using System.Collections.Generic;
using UnityEngine;

class AdsRunner : MonoBehaviour
{
    static AdsRunner current;
    List<Action> queued = new List<Action> ();

    public static AdsRunner Current {
        get {
            if (current == null) {
                GameObject go = new GameObject ("AdsRunner");
                DontDestroyOnLoad (go);
                current = go.AddComponent<AdsRunner> ();
            }
            return current;
        }
    }

    public static void Later (Action action)
    {
        Current.queued.Add (action);
    }

    // A load is filled on the next frame, or fails there when the device is offline.
    public static void Load (string what, Action<bool> done)
    {
        Later (() => {
            bool filled = Application.internetReachability != NetworkReachability.NotReachable;
            Debug.Log (what + (filled ? " loaded" : " failed to load: no network"));
            done (filled);
        });
    }

    void Update ()
    {
        List<Action> due = queued;
        queued = new List<Action> ();
        foreach (Action action in due)
            action ();
    }
}
