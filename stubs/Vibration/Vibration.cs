// Stand-in for the device vibration plugin: the vibration the phone would make is written to the log.
using UnityEngine;

public static class Vibration
{
    public static void Vibrate (long milliseconds)
    {
        Debug.Log ("Vibrate " + milliseconds + " ms");
    }
}
