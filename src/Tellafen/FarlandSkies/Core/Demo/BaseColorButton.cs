/*
 * Base for demo buttons that open a shared color picker and recolor their own Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tellafen.FarlandSkies.Core.Demo
{
    public abstract class BaseColorButton : MonoBehaviour
    {
        public ColorPicker ColorPicker;

        protected Image ColorImage;

        protected void Awake()
        {
            ColorImage = GetComponent<Image>();
        }

        public void OnClick()
        {
            // The target is set before the picker object is activated.
            ColorPicker.ColorButton = this;
            ColorPicker.gameObject.SetActive(true);
        }

        public virtual void ChangeColor(Color color)
        {
            ColorImage.color = color;
        }
    }
}
