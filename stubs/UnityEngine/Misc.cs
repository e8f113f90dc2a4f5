// Stand-in for Unity's engine: Debug, Application, PlayerPrefs (a key=value file), WWW, JsonUtility, Input,
// Screen, RenderSettings and the immediate-mode GUI labels (GUILayout.Label).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum LogType { Error, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// This is always false here, whereas Unity reports true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log (object message) => Write (LogType.Log, message, "");
        public static void Log (object message, Object context) => Log (message);
        public static void LogError (object message) => Write (LogType.Error, message, "");
        public static void LogException (Exception exception) =>
            Write (LogType.Exception, exception.GetType ().Name + ": " + exception.Message, exception.StackTrace ?? "");

        static void Write (LogType type, object message, string stackTrace)
        {
            // Messages are only passed to logMessageReceived handlers and are not printed
            // anywhere. A message logged from inside a handler is dropped by the raising guard.
            Application.Raise (message?.ToString () ?? "Null", stackTrace, type);
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback (string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static bool raising;

        public static string identifier => EngineHost.Identifier;
        /// <summary>
        /// The platform is always Android here, whatever the host is.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability =>
            EngineHost.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static int loadedLevel => EngineHost.sceneIndex;

        public static void LoadLevel (int index) => EngineHost.RequestScene (index);
        public static void LoadLevel (string name) => EngineHost.RequestScene (name);
        public static void Quit () => EngineHost.QuitRequested = true;

        public static void OpenURL (string url)
        {
            EngineHost.OpenedUrls.Add (url);
            Debug.Log ("Application.OpenURL: " + url);
        }

        internal static void Raise (string condition, string stackTrace, LogType type)
        {
            if (raising) return;
            raising = true;
            try {
                logMessageReceived?.Invoke (condition, stackTrace, type);
            } finally {
                raising = false;
            }
        }

        internal static void Clear ()
        {
            logMessageReceived = null;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string> ();
        static string FilePath => Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Load ()
        {
            values.Clear ();
            if (!File.Exists (FilePath)) return;
            foreach (var line in File.ReadAllLines (FilePath)) {
                int i = line.IndexOf ('=');
                if (i > 0) values[line.Substring (0, i)] = line.Substring (i + 1).Replace ("\\n", "\n");
            }
        }

        /// <summary>
        /// Every Set rewrites the whole file at once, whereas Unity writes preferences on Save or
        /// on quit.
        /// </summary>
        static void Set (string key, string value)
        {
            values[key] = value;
            Directory.CreateDirectory (Application.persistentDataPath);
            File.WriteAllLines (FilePath, values.Select (p => p.Key + "=" + p.Value.Replace ("\n", "\\n")));
        }

        public static int GetInt (string key, int defaultValue = 0) =>
            values.TryGetValue (key, out var v) && int.TryParse (v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static void SetInt (string key, int value) => Set (key, value.ToString (CultureInfo.InvariantCulture));
        public static string GetString (string key) => values.TryGetValue (key, out var v) ? v : "";
        public static void SetString (string key, string value) => Set (key, value ?? "");
        public static bool HasKey (string key) => values.ContainsKey (key);
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (20) };
        readonly Task task;
        readonly bool local;
        byte[] data = Array.Empty<byte> ();
        string failure;

        public WWW (string url)
        {
            local = !url.Contains ("://") || url.StartsWith ("file:", StringComparison.OrdinalIgnoreCase);
            task = Task.Run (async () => {
                try {
                    data = local ? File.ReadAllBytes (url.Contains ("://") ? new Uri (url).LocalPath : url) : await client.GetByteArrayAsync (url);
                } catch (Exception e) {
                    failure = e.Message;
                }
            });
        }

        public bool isDone {
            get {
                // For a local path this blocks until the read ends, so a local load is always
                // complete on its first check, whereas Unity's isDone never blocks.
                if (local) task.Wait ();
                return task.IsCompleted;
            }
        }
        /// <summary>
        /// Progress is only ever 0 or 1, with no partial values.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public string error => isDone ? failure : null;
        public byte[] bytes => isDone ? data : Array.Empty<byte> ();
        public string text => Encoding.UTF8.GetString (bytes);
        /// <summary>
        /// This always returns a new empty Texture2D, and the downloaded bytes are not used.
        /// </summary>
        public Texture2D texture => new Texture2D ();
    }

    public static class JsonUtility
    {
        public static T FromJson<T> (string json)
        {
            using var doc = JsonDocument.Parse (json);
            return (T)Read (doc.RootElement, typeof (T));
        }

        static object Read (JsonElement e, Type t)
        {
            if (t == typeof (string)) return e.ValueKind == JsonValueKind.String ? e.GetString () : null;
            if (t == typeof (bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return e.ValueKind == JsonValueKind.Number ? Enum.ToObject (t, e.GetInt64 ()) : Enum.Parse (t, e.GetString ());
            if (t.IsPrimitive) return Convert.ChangeType (e.GetDouble (), t, CultureInfo.InvariantCulture);
            if (t.IsArray) {
                Type item = t.GetElementType ();
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray ().Select (x => Read (x, item)).ToList () : new List<object> ();
                var array = Array.CreateInstance (item, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue (items[i], i);
                return array;
            }
            object o = Activator.CreateInstance (t, true);
            if (e.ValueKind != JsonValueKind.Object) return o;
            foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined (typeof (SerializeField))) && !f.IsDefined (typeof (NonSerializedAttribute))
                    && e.TryGetProperty (f.Name, out var v) && v.ValueKind != JsonValueKind.Null)
                    f.SetValue (o, Read (v, f.FieldType));
            return o;
        }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown (KeyCode key) => EngineHost.keysNow.Contains (key);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class GUILayout
    {
        public static void Label (string text) => EngineHost.GuiLabels.Add (text);
    }
}
