/*
 * Shows or hides several foreground objects and renderers together from one boolean, such as a
 * toggle's value.
 */
using UnityEngine;

namespace Tellafen.FarlandSkies.Core.Demo
{
    public class ForegroundToggle : MonoBehaviour {

        public GameObject[] GameObjects;
        public Renderer[] Renderers;

        public void OnValueChanged(bool value)
        {
            foreach (var go in GameObjects) go.SetActive(value);
            foreach (var renderer in Renderers) renderer.enabled = value;
        }
    }
}
