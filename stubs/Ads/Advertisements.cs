// Stand-in for Unity's ad network (UnityEngine.Advertisements): placements are ready a frame after
// Initialize and again a frame after each show; a show finishes on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // The state belongs to the runner of the run that initialized it; a host reset clears both.
        static AdsRunner owner;
        static bool ready;

        public static bool isSupported {
            get { return true; }
        }

        public static bool isInitialized {
            get { return owner != null; }
        }

        public static void Initialize (string gameId)
        {
            owner = AdsRunner.Current;
            ready = false;
            AdsRunner.Load ("Unity Ads " + gameId, filled => ready = filled);
        }

        public static bool IsReady (string placementId)
        {
            return isInitialized && ready;
        }

        public static void Show (string placementId)
        {
            Show (placementId, null);
        }

        public static void Show (string placementId, ShowOptions options)
        {
            ready = false;
            Debug.Log ("Unity Ads " + placementId + " opened");
            AdsRunner.Later (() => {
                Debug.Log ("Unity Ads " + placementId + " finished");
                options?.resultCallback?.Invoke (ShowResult.Finished);
                AdsRunner.Load ("Unity Ads " + placementId, filled => ready = filled);
            });
        }
    }
}
