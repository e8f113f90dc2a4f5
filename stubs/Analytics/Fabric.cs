// Stand-in for Fabric's Answers (event tracking) and Crashlytics (crash reports) Unity kits:
// every call is written to the log.
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        public static void LogLevelStart (string levelName)
        {
            Debug.Log ("Answers level start: " + levelName);
        }

        public static void LogLevelEnd (string levelName)
        {
            Debug.Log ("Answers level end: " + levelName);
        }
    }
}

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void RecordCustomException (string name, string reason, string stackTrace)
        {
            Debug.Log ("Crashlytics exception " + name + ": " + reason + "\n" + stackTrace);
        }
    }
}
