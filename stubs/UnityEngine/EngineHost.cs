// Stand-in for Unity's engine: the host side (what the Unity player does around the scripts): scenes, prefabs,
// the object registry, Destroy and Instantiate. The scripts never call EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static List<GameObject> objects = new List<GameObject> ();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
        static List<(string name, Action build)> scenes = new List<(string, Action)> ();
        internal static int sceneIndex = -1;
        static int pendingScene = -1;
        internal static bool building;
        static List<(Object obj, double due)> doomed = new List<(Object, double)> ();

        public static string Identifier { get; set; } = "com.example.game";
        public static bool Online { get; set; } = true;
        public static bool QuitRequested { get; internal set; }
        public static List<string> GuiLabels { get; } = new List<string> ();
        public static List<string> OpenedUrls { get; } = new List<string> ();
        public static IEnumerable<GameObject> Objects => Live ().ToList ();

        internal static IEnumerable<GameObject> Live () => objects.Where (g => !g.destroyed && !g.IsAsset);

        internal static List<T> Active<T> () => Live ().Where (g => g.activeInHierarchy).SelectMany (g => g.comps.OfType<T> ()).ToList ();

        public static void Reset (string persistentDataPath)
        {
            foreach (var g in objects) {
                g.destroyed = true;
                g.comps.ForEach (c => c.destroyed = true);
            }
            objects.Clear ();
            behaviours.Clear ();
            scenes.Clear ();
            doomed.Clear ();
            routines.Clear ();
            invokes.Clear ();
            animEvents.Clear ();
            keysNow.Clear ();
            keysNext.Clear ();
            GuiLabels.Clear ();
            OpenedUrls.Clear ();
            Physics.touching.Clear ();
            sceneIndex = pendingScene = -1;
            QuitRequested = false;
            Online = true;
            frameCount = 0;
            clock = fixedClock = unscaledClock = 0;
            delta = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            RenderSettings.skybox = null;
            Application.Clear ();
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Load ();
            // Every reset seeds Random with the same value, so runs repeat exactly, whereas Unity
            // seeds it differently on each start.
            Random.InitState (0);
        }

        public static void RegisterScene (string name, Action build) => scenes.Add ((name, build));

        public static void MarkPrefab (GameObject root)
        {
            foreach (var t in root.transform.Subtree ()) t.gameObject.asset = true;
        }

        public static void PressKey (KeyCode key) => keysNext.Add (key);

        public static void SetBackground (bool background)
        {
            foreach (var m in behaviours.ToArray ())
                if (m.awoken && !m.destroyed && m.gameObject.activeInHierarchy)
                    Call (m, "OnApplicationPause", new object[] { background });
        }

        public static void AddAnimationEvent (Animator animator, string trigger, float seconds, string method) =>
            animator.events.Add ((trigger, seconds, method));

        internal static string SceneName (int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";

        internal static void RequestScene (string name)
        {
            int i = scenes.FindIndex (s => s.name == name);
            if (i < 0) Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else pendingScene = i;
        }

        internal static void RequestScene (int index)
        {
            if (index < 0 || index >= scenes.Count) Debug.LogError ("Scene with build index " + index + " couldn't be loaded");
            else pendingScene = index;
        }

        static void LoadPending ()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (var g in Live ().Where (g => g.transform.parentT == null && !g.keep).ToList ()) DestroyNow (g);
            sceneIndex = index;
            building = true;
            try {
                scenes[index].build ();
            } finally {
                building = false;
            }
            var fresh = objects.Where (g => g.dormant).ToList ();
            fresh.ForEach (g => g.dormant = false);
            Awaken (fresh);
        }

        internal static Component AddComponent (GameObject go, Type type)
        {
            bool rect = type == typeof (RectTransform) || type.Namespace == "UnityEngine.UI" || typeof (Canvas).IsAssignableFrom (type);
            if (rect && !(go.transform is RectTransform)) MakeRect (go);
            if (typeof (Transform).IsAssignableFrom (type)) return go.transform;
            var c = Attach (go, type);
            if (c is MonoBehaviour) Awaken (new[] { go });
            return c;
        }

        static Component Attach (GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance (type, true);
            c.gameObject = go;
            go.comps.Add (c);
            if (c is MonoBehaviour m) behaviours.Add (m);
            return c;
        }

        static void MakeRect (GameObject go)
        {
            Transform old = go.transform;
            var r = new RectTransform { gameObject = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            r.parentT = old.parentT;
            r.children = old.children;
            r.children.ForEach (c => c.parentT = r);
            if (r.parentT != null) r.parentT.children[r.parentT.children.IndexOf (old)] = r;
            go.comps[go.comps.IndexOf (old)] = r;
            go.transform = r;
            old.destroyed = true;
        }

        internal static void Destroy (Object obj, float t)
        {
            if (obj) doomed.Add ((obj, t > 0 ? clock + t : -1));
        }

        static void FlushDestroyed ()
        {
            var due = doomed.Where (d => d.due <= clock).ToList ();
            doomed.RemoveAll (d => d.due <= clock);
            due.ForEach (d => DestroyNow (d.obj));
            objects.RemoveAll (g => g.destroyed);
            behaviours.RemoveAll (m => m.destroyed);
        }

        internal static void DestroyNow (Object obj)
        {
            // Only a GameObject is taken apart here, so a component or any other Object handed to
            // Destroy leaves the queue with nothing done, whereas Unity removes a destroyed
            // component from its object.
            if (!(obj is GameObject g) || !g) return;
            var all = g.transform.Subtree ().Select (t => t.gameObject).ToList ();
            var ms = all.SelectMany (o => o.comps.OfType<MonoBehaviour> ()).ToList ();
            foreach (var m in ms.Where (m => m.live)) {
                m.live = false;
                Call (m, "OnDisable", null);
            }
            foreach (var m in ms.Where (m => m.awoken)) Call (m, "OnDestroy", null);
            g.transform.parentT?.children.Remove (g.transform);
            foreach (var o in all) {
                o.destroyed = true;
                o.comps.ForEach (c => c.destroyed = true);
            }
        }

        internal static void ChangeActive (GameObject go, Action change)
        {
            var all = go.transform.Subtree ().Select (t => t.gameObject).ToList ();
            var before = all.Select (g => g.activeInHierarchy).ToList ();
            change ();
            var woken = new List<GameObject> ();
            for (int i = 0; i < all.Count; i++) {
                if (all[i].activeInHierarchy == before[i]) continue;
                if (before[i]) {
                    routines.RemoveAll (r => r.owner.gameObject == all[i]);
                    all[i].comps.OfType<MonoBehaviour> ().ToList ().ForEach (Refresh);
                } else woken.Add (all[i]);
            }
            Awaken (woken);
        }

        internal static void Awaken (IEnumerable<GameObject> gos)
        {
            var ms = gos.Where (g => !g.dormant && !g.IsAsset).SelectMany (g => g.comps.OfType<MonoBehaviour> ()).ToList ();
            foreach (var m in ms)
                if (!m.awoken && !m.destroyed && m.gameObject.activeInHierarchy) {
                    m.awoken = true;
                    Call (m, "Awake", null);
                }
            ms.ForEach (Refresh);
        }

        internal static void Refresh (MonoBehaviour m)
        {
            bool want = m.awoken && !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;
            if (want == m.live) return;
            m.live = want;
            Call (m, want ? "OnEnable" : "OnDisable", null);
        }

        internal static T Clone<T> (T original, Vector3? position, Quaternion rotation) where T : Object
        {
            if (!original) throw new ArgumentException ("The Object you want to instantiate is null.");
            // Only a GameObject original is handled here, whereas Unity's Instantiate also takes a
            // component, copies that component's whole object and returns the copy's matching
            // component.
            GameObject src = original as GameObject;
            var map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
            Transform root = CopyTree (src.transform, null, map);
            foreach (var pair in map.ToList ())
                if (pair.Key is Component c) {
                    CopyFields (c, pair.Value, c.GetType (), map);
                    if (c is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
                }
            root.name = src.name + "(Clone)";
            root.position = position ?? src.transform.position;
            root.rotation = position.HasValue ? rotation : src.transform.rotation;
            Awaken (root.Subtree ().Select (t => t.gameObject).Where (g => g.activeInHierarchy).ToList ());
            return (T)map[original];
        }

        static Transform CopyTree (Transform t, Transform parent, Dictionary<object, object> map)
        {
            GameObject o = t.gameObject, g = new GameObject (o.name) { tag = o.tag, selfActive = o.selfActive };
            if (t is RectTransform) MakeRect (g);
            map[o] = g;
            map[t] = g.transform;
            foreach (var c in o.comps.Where (c => !(c is Transform))) map[c] = Attach (g, c.GetType ());
            g.transform.parentT = parent;
            parent?.children.Add (g.transform);
            foreach (var child in t.children) CopyTree (child, g.transform, map);
            return g.transform;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]> ();

        static FieldInfo[] Stored (Type type)
        {
            if (fieldCache.TryGetValue (type, out var found)) return found;
            var list = new List<FieldInfo> ();
            for (Type k = type; k != null && k != typeof (Component) && k != typeof (Behaviour) && k != typeof (MonoBehaviour) && k != typeof (Object) && k != typeof (object); k = k.BaseType) {
                bool engine = Engine (k);
                foreach (var f in k.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined (typeof (NonSerializedAttribute)) && (engine || (f.IsPublic || f.IsDefined (typeof (SerializeField))) && !f.IsInitOnly && Storable (f.FieldType)))
                        list.Add (f);
            }
            return fieldCache[type] = list.ToArray ();
        }

        static bool Engine (Type t) => t.Assembly == typeof (Object).Assembly && (t.Namespace ?? "").StartsWith ("UnityEngine");

        /// <summary>
        /// Fields of type List&lt;T&gt; or of [Serializable] classes count as not storable here, so
        /// a clone keeps the values set when it was created, whereas Unity's Instantiate copies
        /// such fields.
        /// </summary>
        static bool Storable (Type t)
        {
            if (t.IsArray) return Storable (t.GetElementType ());
            return t.IsValueType || t == typeof (string) || typeof (Object).IsAssignableFrom (t);
        }

        static void CopyFields (object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (var f in Stored (type))
                f.SetValue (to, CopyValue (f.GetValue (from), map));
        }

        static object CopyValue (object v, Dictionary<object, object> map)
        {
            switch (v) {
            case Object o:
                return map.TryGetValue (o, out var mapped) ? mapped : o;
            case Array a:
                var array = (Array)a.Clone ();
                if (!a.GetType ().GetElementType ().IsPrimitive)
                    for (int i = 0; i < a.Length; i++) array.SetValue (CopyValue (a.GetValue (i), map), i);
                return array;
            }
            return v;
        }
    }
}
