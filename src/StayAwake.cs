/*
 * Keeps the first instance alive across scene loads and destroys later copies, using a static
 * flag, and stops the screen from dimming.
 */
using UnityEngine;

public class StayAwake : MonoBehaviour {
    static bool created = false;
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
        }

        // This runs for duplicates too, before they are destroyed.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
