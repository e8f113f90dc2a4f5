// Stand-in for the tween package (namespace DG.Tweening): a small tween runner driven by the engine's frame loop,
// with the calls the scripts make: DOTween.To, the Transform/RectTransform shortcuts and the chained settings.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback ();
    public delegate T DOGetter<out T> ();
    public delegate void DOSetter<in T> (T pNewValue);

    public enum Ease { OutQuad, Linear, InQuad, InCirc, OutBounce }
    public enum PathType { CatmullRom }
    public enum PathMode { Sidescroller2D }

    public class Tweener
    {
        readonly Object target;
        readonly bool hasTarget;
        readonly float duration;
        readonly System.Action begin;
        readonly System.Action<float> apply;
        float delay, elapsed;
        bool started, unscaled;
        Ease ease;
        TweenCallback onUpdate, onComplete;

        internal Tweener (Object target, float duration, System.Action begin, System.Action<float> apply)
        {
            this.target = target;
            hasTarget = !ReferenceEquals (target, null);
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            TweenRunner.Add (this);
        }

        public Tweener SetEase (Ease ease) { this.ease = ease; return this; }
        public Tweener SetDelay (float delay) { this.delay = delay; return this; }
        public Tweener SetUpdate (bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tweener OnUpdate (TweenCallback action) { onUpdate = action; return this; }
        public Tweener OnComplete (TweenCallback action) { onComplete = action; return this; }

        // One frame of the tween; false once it is over.
        internal bool Step ()
        {
            if (hasTarget && target == null)
                return false;
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!started)
            {
                delay -= dt;
                if (delay > 0)
                    return true;
                started = true;
                dt = -delay;
                begin ();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Min (1, elapsed / duration);
            apply (Eased (t));
            if (onUpdate != null)
                onUpdate ();
            if (t < 1)
                return true;
            if (onComplete != null && !(hasTarget && target == null))
                onComplete ();
            return false;
        }

        float Eased (float t)
        {
            if (t >= 1)
                return 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InCirc: return 1 - (float)System.Math.Sqrt (1 - t * t);
                case Ease.OutBounce:
                    // Four falling parabolas of shrinking height, the last one landing at t = 1.
                    const float k = 7.5625f, w = 2.75f;
                    if (t < 1 / w) return k * t * t;
                    if (t < 2 / w) { t -= 1.5f / w; return k * t * t + 0.75f; }
                    if (t < 2.5f / w) { t -= 2.25f / w; return k * t * t + 0.9375f; }
                    t -= 2.625f / w;
                    return k * t * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    // Runs every live tween once a frame; kept across scene loads and made again when it was dropped.
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner current;
        readonly List<Tweener> tweens = new List<Tweener> ();

        internal static void Add (Tweener tween)
        {
            if (current == null)
            {
                GameObject go = new GameObject ("[DOTween]");
                Object.DontDestroyOnLoad (go);
                current = go.AddComponent<TweenRunner> ();
            }
            current.tweens.Add (tween);
        }

        void Update ()
        {
            foreach (Tweener tween in tweens.ToArray ())
                if (!tween.Step ())
                    tweens.Remove (tween);
        }
    }

    public static class DOTween
    {
        public static Tweener To (DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tweener (null, duration, () => start = getter (),
                e => setter ((int)System.Math.Round (start + (endValue - start) * (double)e)));
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp (Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }

        public static Tweener DOScale (this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener (target, duration, () => start = target.localScale,
                e => target.localScale = Lerp (start, endValue, e));
        }

        public static Tweener DOScale (this Transform target, float endValue, float duration)
        {
            return target.DOScale (new Vector3 (endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// The snapping argument is ignored here; in DOTween, passing true rounds the tweened
        /// position to whole numbers.
        /// </summary>
        public static Tweener DOMove (this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new Tweener (target, duration, () => start = target.position,
                e => target.position = Lerp (start, endValue, e));
        }

        public static Tweener DOAnchorPos (this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = Vector2.zero;
            return new Tweener (target, duration, () => start = target.anchoredPosition,
                e => target.anchoredPosition = start + (endValue - start) * e);
        }

        // Straight from the start to endValue while rising and falling numJumps times, jumpPower high.
        public static Tweener DOJump (this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // DOTween's DOJump takes an extra snapping flag and returns a Sequence, while this one
            // returns a plain Tweener.
            Vector3 start = Vector3.zero;
            return new Tweener (target, duration, () => start = target.position, e =>
            {
                float p = e * numJumps % 1;
                target.position = Lerp (start, endValue, e) + Vector3.up * (jumpPower * 4 * p * (1 - p));
            });
        }

        // A Catmull-Rom curve from the current position through the points, cut into resolution pieces
        // per stretch and travelled at an even speed.
        public static Tweener DOPath (this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            Vector3[] points = (Vector3[])path.Clone ();
            List<Vector3> curve = new List<Vector3> ();
            List<float> length = new List<float> ();
            return new Tweener (target, duration, () =>
            {
                List<Vector3> p = new List<Vector3> { target.position };
                p.AddRange (points);
                int n = p.Count - 1, res = Mathf.Max (1, resolution);
                curve.Add (p[0]);
                length.Add (0);
                for (int i = 0; i < n; i++)
                {
                    Vector3 a = p[Mathf.Max (i - 1, 0)], b = p[i], c = p[i + 1], d = p[Mathf.Min (i + 2, n)];
                    for (int j = 1; j <= res; j++)
                    {
                        float u = (float)j / res, u2 = u * u, u3 = u2 * u;
                        Vector3 q = ((b * 2) + (c - a) * u + (a * 2 - b * 5 + c * 4 - d) * u2 + (b * 3 - a - c * 3 + d) * u3) * 0.5f;
                        length.Add (length[length.Count - 1] + (q - curve[curve.Count - 1]).magnitude);
                        curve.Add (q);
                    }
                }
            }, e =>
            {
                float at = e * length[length.Count - 1];
                int i = 1;
                while (i < curve.Count - 1 && length[i] < at)
                    i++;
                float piece = length[i] - length[i - 1];
                target.position = piece > 0 ? Lerp (curve[i - 1], curve[i], (at - length[i - 1]) / piece) : curve[i];
            });
        }

        // Shakes the scale around where it was, changing direction vibrato times, and puts it back at the end.
        public static Tweener DOShakeScale (this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            Vector3 start = Vector3.zero, offset = Vector3.zero;
            int step = -1;
            return new Tweener (target, duration, () => start = target.localScale, e =>
            {
                if (e >= 1)
                {
                    target.localScale = start;
                    return;
                }
                int now = (int)(e * vibrato);
                if (now != step)
                {
                    step = now;
                    float r = Mathf.Clamp01 (randomness / 180), side = (step % 2 == 0 ? 1 : -1) * (1 - r);
                    offset = new Vector3 (side + Random.Range (-r, r), side + Random.Range (-r, r), side + Random.Range (-r, r));
                }
                target.localScale = start + offset * (strength * (fadeOut ? 1 - e : 1));
            });
        }
    }
}
