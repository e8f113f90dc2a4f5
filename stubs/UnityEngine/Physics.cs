// Stand-in for Unity's engine: plain physics. Colliders are the world-aligned bounds of their boxes; bodies move
// by their velocity; colliders that start to overlap get OnCollisionEnter / OnTriggerEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal virtual (Vector3 min, Vector3 max) Bounds () => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds ()
        {
            Vector3 c = transform.TransformPoint (center), h = Vector3.Scale (size, transform.lossyScale) / 2;
            Quaternion r = transform.rotation;
            Vector3 e = Abs (r * new Vector3 (h.x, 0, 0)) + Abs (r * new Vector3 (0, h.y, 0)) + Abs (r * new Vector3 (0, 0, h.z));
            return (c - e, c + e);
        }

        static Vector3 Abs (Vector3 v) => new Vector3 (Math.Abs (v.x), Math.Abs (v.y), Math.Abs (v.z));
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>
        /// Mass is ignored here: both modes add to velocity as if the mass were 1, whereas Unity
        /// divides by the body's mass.
        /// </summary>
        public void AddForce (Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        }

        public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 dir = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = Vector3.Distance (transform.position, explosionPosition);
            if (explosionRadius > 0 && distance > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
            AddForce ((dir.sqrMagnitude > 0 ? dir.normalized : Vector3.up) * (explosionForce * falloff), ForceMode.Force);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        internal Collider collider;
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        static int NameToLayer (string layerName)
        {
            // An unknown name becomes a new layer in this stub, whereas Unity's NameToLayer
            // returns -1 for it and GetMask skips it.
            if (!names.Contains (layerName)) names.Add (layerName);
            return names.IndexOf (layerName);
        }

        public static int GetMask (params string[] layerNames) => layerNames.Aggregate (0, (mask, n) => mask | 1 << NameToLayer (n));
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3 (0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> (PairComparer.Instance);

        static List<Collider> Colliders () => EngineHost.Active<Collider> ().FindAll (c => c.enabled);

        /// <summary>
        /// This stub takes no layer mask and tests colliders by their axis-aligned bounds, whereas
        /// Unity tests their actual shape.
        /// </summary>
        public static Collider[] OverlapSphere (Vector3 position, float radius) =>
            Colliders ().Where (c => {
                var b = c.Bounds ();
                return (Vector3.Max (b.min, Vector3.Min (position, b.max)) - position).sqrMagnitude <= radius * radius;
            }).ToArray ();

        internal static void Step (float dt)
        {
            foreach (var body in EngineHost.Active<Rigidbody> ())
                if (!body.isKinematic) {
                    if (body.useGravity) body.velocity += gravity * dt;
                    body.transform.position += body.velocity * dt;
                }
            var cols = Colliders ();
            var boxes = cols.Select (c => c.Bounds ()).ToList ();
            var now = new HashSet<(Collider, Collider)> (PairComparer.Instance);
            var started = new List<(Collider, Collider, Vector3)> ();
            // Contact messages here need no Rigidbody and overlapping colliders are never pushed
            // apart, unlike Unity. No Stay or Exit message is sent.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++) {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (cols[i].gameObject == cols[j].gameObject || a.max.x < b.min.x || b.max.x < a.min.x
                        || a.max.y < b.min.y || b.max.y < a.min.y || a.max.z < b.min.z || b.max.z < a.min.z) continue;
                    now.Add ((cols[i], cols[j]));
                    if (!touching.Contains ((cols[i], cols[j])))
                        started.Add ((cols[i], cols[j], (Vector3.Max (a.min, b.min) + Vector3.Min (a.max, b.max)) / 2));
                }
            touching = now;
            foreach (var (a, b, point) in started) {
                Touch (a, b, point);
                Touch (b, a, point);
            }
        }

        static void Touch (Collider self, Collider other, Vector3 point)
        {
            if (!self || !other) return;
            bool trigger = self.isTrigger || other.isTrigger;
            object arg = trigger ? other : new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
            foreach (var m in self.gameObject.comps.OfType<MonoBehaviour> ().Where (m => m.awoken).ToList ())
                EngineHost.Call (m, trigger ? "OnTriggerEnter" : "OnCollisionEnter", new[] { arg });
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public static readonly PairComparer Instance = new PairComparer ();
            public bool Equals ((Collider, Collider) x, (Collider, Collider) y) => ReferenceEquals (x.Item1, y.Item1) && ReferenceEquals (x.Item2, y.Item2);
            public int GetHashCode ((Collider, Collider) p) => HashCode.Combine (p.Item1.GetHashCode (), p.Item2.GetHashCode ());
        }
    }
}
