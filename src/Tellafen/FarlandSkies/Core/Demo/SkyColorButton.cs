using UnityEngine;

namespace Tellafen.FarlandSkies.Core.Demo
{
    /// <summary>
    /// Tints one colour property of the skybox material along with its own image.
    /// </summary>
    public class SkyColorButton : BaseColorButton
    {
        public string ColorProperty;

        public override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            RenderSettings.skybox.SetColor(ColorProperty, color);
        }
    }
}
