using UnityEngine;
using UnityEngine.UI;

namespace Tellafen.FarlandSkies.Core.Demo
{
    /// <summary>
    /// A panel of colour swatches; the button that opened it gets the colour of the swatch tapped.
    /// </summary>
    public class ColorPicker : MonoBehaviour
    {
        public BaseColorButton ColorButton;

        public void OnSwatchClick(Image swatch)
        {
            ColorButton.ChangeColor(swatch.color);
            gameObject.SetActive(false);
        }
    }
}
