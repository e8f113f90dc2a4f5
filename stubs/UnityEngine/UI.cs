// Stand-in for Unity's engine: UI components (state only, nothing is drawn), Canvas, CanvasGroup and UnityEvent.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction ();
    public delegate void UnityAction<T0> (T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction> ();
        public void AddListener (UnityAction call) => calls.Add (call);
        public void Invoke ()
        {
            foreach (var call in calls.ToArray ()) call ();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
        public void AddListener (UnityAction<T0> call) => calls.Add (call);
        public void Invoke (T0 arg0)
        {
            foreach (var call in calls.ToArray ()) call (arg0);
        }
    }

}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01 (value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        float max = 1, current;
        public float maxValue { get => max; set { max = value; this.value = current; } }
        /// <summary>
        /// Values are clamped to the range 0 to maxValue. This stub has no minValue, unlike Unity's
        /// Slider.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp (value, 0, max); }
    }

    public class Dropdown : MonoBehaviour
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        int current;
        public DropdownEvent onValueChanged { get; } = new DropdownEvent ();
        public int value {
            get => current;
            set {
                if (value == current) return;
                current = value;
                onValueChanged.Invoke (value);
            }
        }
    }
}
