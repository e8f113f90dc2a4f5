// Stand-in for the camera-shake package (namespace EZCameraShake): the shaker on the camera sums its live
// shakes each frame into posAddShake and puts the camera there, around its resting local position.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        const float unitsPerMagnitude = 0.1f;

        public static CameraShaker Instance;
        public Vector3 posAddShake;
        public Vector3 restPosition;

        readonly List<Shake> shakes = new List<Shake> ();

        class Shake
        {
            public float magnitude, roughness, fadeIn, fadeOut, age, seed;
        }

        void Awake ()
        {
            Instance = this;
            restPosition = transform.localPosition;
        }

        // Starts a shake of that strength; roughness is how fast it wobbles. It grows over fadeInTime, then dies
        // away over fadeOutTime.
        public void ShakeOnce (float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            shakes.Add (new Shake { magnitude = magnitude, roughness = roughness, fadeIn = fadeInTime,
                fadeOut = fadeOutTime, seed = Random.Range (0f, 100f) });
        }

        void LateUpdate ()
        {
            posAddShake = Vector3.zero;
            foreach (Shake s in shakes.ToArray ())
            {
                s.age += Time.deltaTime;
                float fade = s.age < s.fadeIn ? s.age / s.fadeIn : 1 - (s.age - s.fadeIn) / Mathf.Max (s.fadeOut, 0.0001f);
                if (fade <= 0)
                {
                    shakes.Remove (s);
                    continue;
                }
                float t = s.age * s.roughness;
                posAddShake += new Vector3 (Wave (s.seed, t), Wave (s.seed + 31, t), Wave (s.seed + 67, t))
                    * (s.magnitude * fade * unitsPerMagnitude);
            }
            transform.localPosition = restPosition + posAddShake;
        }

        // A smooth wobble between -1 and 1 that differs for every seed.
        static float Wave (float seed, float t)
        {
            return Mathf.Sin (seed + t * 6.1f) * 0.6f + Mathf.Sin (seed * 1.7f + t * 13.3f) * 0.4f;
        }
    }
}
