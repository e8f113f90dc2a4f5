// Stand-in for Unity's engine: cameras, renderers, materials, textures, audio, particles and animators, keeping
// only their state (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main =>
            EngineHost.Live ().Where (g => g.tag == "MainCamera" && g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c && c.enabled);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, whereas Unity's Shader.Find returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find (string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();

        public Material (Shader shader) { name = shader?.name; }
        public void SetColor (string name, Color value) => colors[name] = value;
        public Color GetColor (string name) => colors.TryGetValue (name, out var c) ? c : Color.white;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class Renderer : Behaviour
    {
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never turns false again in this stub, while Unity clears it once playback
        /// ends.
        /// </summary>
        public void Play () => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public void Play () { }
    }

    public class Animator : Behaviour
    {
        internal List<(string trigger, float seconds, string method)> events = new List<(string, float, string)> ();
        [NonSerialized] Dictionary<string, object> values = new Dictionary<string, object> ();

        public void SetFloat (string name, float value) => values[name] = value;
        public float GetFloat (string name) => values.TryGetValue (name, out var v) && v is float f ? f : 0;
        public void SetBool (string name, bool value) => values[name] = value;

        public void SetTrigger (string name)
        {
            values[name] = true;
            foreach (var e in events.Where (e => e.trigger == name))
                EngineHost.animEvents.Add ((this, EngineHost.clock + e.seconds, e.method));
        }
    }

    public class Animation : Behaviour
    {
        public void Play () { }
    }
}
