// Stand-in for the Mobvista ad SDK's Unity side: the app config and interstitial / rewarded units;
// a load fills on the next frame, a show closes a frame later (a rewarded one rewards).
using System;
using UnityEngine;

namespace Mobvista
{
    public static class MobvistaSdk
    {
        public static void Init (string appId, string apiKey)
        {
            Debug.Log ("Mobvista configured for app " + appId);
        }
    }

    public class MobvistaAdUnit
    {
        readonly string label;
        readonly bool rewardedUnit;
        bool loaded;

        public event Action Rewarded;

        public MobvistaAdUnit (string unitId, bool rewardedUnit)
        {
            this.rewardedUnit = rewardedUnit;
            label = (rewardedUnit ? "Mobvista rewarded " : "Mobvista interstitial ") + unitId;
        }

        public void Load ()
        {
            AdsRunner.Load (label, filled => loaded = filled);
        }

        public bool IsReady ()
        {
            return loaded;
        }

        public void Show ()
        {
            loaded = false;
            Debug.Log (label + " opened");
            AdsRunner.Later (() => {
                Debug.Log (label + " closed");
                if (rewardedUnit)
                    Rewarded?.Invoke ();
            });
        }
    }
}
