// Stand-in for Unity's engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, ScriptableObject) and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;
        public virtual string name { get => objName; set => objName = value; }
        public override string ToString () => name + " (" + GetType ().FullName + ")";

        static bool Dead (Object o) => o is null || o.destroyed;
        public static bool operator == (Object a, Object b) => Dead (a) || Dead (b) ? Dead (a) && Dead (b) : ReferenceEquals (a, b);
        public static bool operator != (Object a, Object b) => !(a == b);
        public static implicit operator bool (Object o) => !Dead (o);
        public override bool Equals (object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode () => base.GetHashCode ();

        public static void Destroy (Object obj) => Destroy (obj, 0);
        public static void Destroy (Object obj, float t) => EngineHost.Destroy (obj, t);
        public static void DontDestroyOnLoad (Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T> (T original) where T : Object => EngineHost.Clone (original, null, default);
        public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => EngineHost.Clone (original, position, rotation);

        public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T> ().FirstOrDefault ();
        public static T[] FindObjectsOfType<T> () where T : Object => EngineHost.Active<T> ().ToArray ();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component> ();
        internal bool selfActive = true, keep, asset, dormant = EngineHost.building;
        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject (string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            comps.Add (transform);
            EngineHost.objects.Add (this);
        }

        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
        internal bool IsAsset => asset || transform.root.gameObject.asset;

        public void SetActive (bool value)
        {
            if (value != selfActive) EngineHost.ChangeActive (this, () => selfActive = value);
        }

        public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
        public Component AddComponent (Type type) => EngineHost.AddComponent (this, type);

        public T GetComponent<T> () => comps.OfType<T> ().FirstOrDefault ();
        public T[] GetComponents<T> () => comps.OfType<T> ().ToArray ();
        public T GetComponentInChildren<T> () => GetComponentsInChildren<T> ().FirstOrDefault ();
        public T[] GetComponentsInChildren<T> () =>
            transform.Subtree ().Select (t => t.gameObject).Where (g => g.activeInHierarchy).SelectMany (g => g.comps.OfType<T> ()).ToArray ();
        /// <summary>
        /// Inactive objects are searched too, whereas Unity's default GetComponentInParent skips
        /// components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T> ()
        {
            for (Transform t = transform; t != null; t = t.parentT) {
                T c = t.gameObject.GetComponent<T> ();
                if (c != null) return c;
            }
            return default;
        }
        public bool CompareTag (string tag) => this.tag == tag;

        /// <summary>
        /// A name that no behaviour implements is silently ignored, whereas Unity's default
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage (string methodName)
        {
            foreach (var m in comps.OfType<MonoBehaviour> ().ToList ()) EngineHost.Call (m, methodName, null);
        }

        static IEnumerable<GameObject> Active () => EngineHost.Live ().Where (g => g.activeInHierarchy);

        /// <summary>
        /// Only an exact name match is found, so a path such as "Parent/Child" never matches,
        /// whereas Unity's Find accepts hierarchy paths.
        /// </summary>
        public static GameObject Find (string name) => Active ().FirstOrDefault (g => g.name == name);
        public static GameObject FindGameObjectWithTag (string tag) => Active ().FirstOrDefault (g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T> () => gameObject.GetComponent<T> ();
        public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
        public T[] GetComponentsInChildren<T> () => gameObject.GetComponentsInChildren<T> ();
        public T GetComponentInParent<T> () => gameObject.GetComponentInParent<T> ();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled {
            get => on;
            set {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour m) EngineHost.Refresh (m);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine (IEnumerator routine) => EngineHost.StartCoroutine (this, routine);
        public Coroutine StartCoroutine (string methodName) => StartCoroutine (methodName, null);
        public Coroutine StartCoroutine (string methodName, object value) =>
            StartCoroutine ((IEnumerator)EngineHost.Call (this, methodName, value == null ? null : new[] { value }));
        public void Invoke (string methodName, float time) => InvokeRepeating (methodName, time, -1);
        public void InvokeRepeating (string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add (new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke (string methodName) => EngineHost.invokes.RemoveAll (i => i.owner == this && i.method == methodName);
        public void StopAllCoroutines () => EngineHost.routines.RemoveAll (c => c.owner == this);
        public static void print (object message) => Debug.Log (message);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform> ();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position {
            get => parentT == null ? localPosition : parentT.TransformPoint (localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint (value);
        }
        public Quaternion rotation {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale (parentT.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint (Vector3 p)
        {
            Vector3 v = localRotation * Vector3.Scale (localScale, p) + localPosition;
            return parentT == null ? v : parentT.TransformPoint (v);
        }
        public Vector3 InverseTransformPoint (Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint (p);
            Vector3 v = Quaternion.Inverse (localRotation) * (p - localPosition), s = localScale;
            return new Vector3 (s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }

        public Transform parent { get => parentT; set => SetParent (value, true); }
        public void SetParent (Transform p) => SetParent (p, true);
        public void SetParent (Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            EngineHost.ChangeActive (gameObject, () => {
                parentT?.children.Remove (this);
                parentT = p;
                p?.children.Add (this);
            });
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3 (ps.x != 0 ? scale.x / ps.x : 0, ps.y != 0 ? scale.y / ps.y : 0, ps.z != 0 ? scale.z / ps.z : 0);
        }
        public Transform root => parentT == null ? this : parentT.root;
        public Transform GetChild (int index) => children[index];
        internal IEnumerable<Transform> Subtree () => children.ToList ().SelectMany (c => c.Subtree ()).Prepend (this);

        public void Translate (float x, float y, float z) => Translate (new Vector3 (x, y, z));
        public void Translate (Vector3 translation) => position += rotation * translation;
        public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This maps straight to localPosition x and y and ignores anchors and pivot, whereas Unity
        /// measures anchoredPosition from the anchors.
        /// </summary>
        public Vector2 anchoredPosition {
            get => new Vector2 (localPosition.x, localPosition.y);
            set => localPosition = new Vector3 (value.x, value.y, localPosition.z);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The instance is named after its type here, whereas Unity gives a new ScriptableObject an
        /// empty name.
        /// </summary>
        public static T CreateInstance<T> () where T : ScriptableObject, new() => new T { name = typeof (T).Name };
    }

    [AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage (AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute (float height) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute (string tooltip) { } }
    public class CreateAssetMenuAttribute : Attribute { public string menuName, fileName; public int order; }
}
