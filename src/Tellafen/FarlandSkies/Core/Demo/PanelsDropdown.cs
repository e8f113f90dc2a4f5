/*
 * Shows only the panel whose index matches the dropdown's current selection, hiding every other
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tellafen.FarlandSkies.Core.Demo
{
    public class PanelsDropdown : MonoBehaviour
    {
        [SerializeField]
        protected GameObject[] Panels;

        private Dropdown _dropdown;

        public void Awake()
        {
            _dropdown = GetComponent<Dropdown>();
        }

        public void OnValueChanged()
        {
            var value = _dropdown.value;
            for (var i = 0; i < Panels.Length; i++)
            {
                // A selection beyond the last panel hides them all.
                Panels[i].SetActive(i == value);
            }
        }
    }
}
