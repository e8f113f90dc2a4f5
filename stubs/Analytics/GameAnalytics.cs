// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): every call is written to the log.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start, Complete }

    public static class GameAnalytics
    {
        public static void Initialize ()
        {
            Debug.Log ("GameAnalytics initialized");
        }

        public static void NewProgressionEvent (GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log ("GameAnalytics progression " + progressionStatus + ": " + progression01);
        }
    }
}
