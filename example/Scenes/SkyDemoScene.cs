/*
 * Builds a sky demo in code: a sky material set as the scene skybox, a foreground of trees, rocks
 * and ground handed to a toggle, a rotating moon, and a canvas with three panels listed for a
 * dropdown. Two colour buttons share one hidden colour picker and each names the shader colour it
 * works on; the material's starting colours are set equal to the buttons' own colours.
 */
using UnityEngine;
using UnityEngine.UI;
using Tellafen.FarlandSkies.Core.Demo;

/// <summary>
/// Build index 3: the sky asset's demo panel: a dropdown choosing a panel, the foreground toggle, a
/// turning object, two sky colour buttons and the colour picker they open.
/// </summary>
static class SkyDemoScene
{
    public static void Build ()
    {
        Material sky = new Material (Shader.Find ("Skybox/Farland"));
        sky.name = "FarlandSky";
        // Set as the scene's skybox before anything else is built.
        RenderSettings.skybox = sky;

        GameObject foreground = Parts.Add (null, "Foreground");
        GameObject trees = Parts.Add (foreground, "Trees");
        GameObject rocks = Parts.Add (foreground, "Rocks");
        MeshRenderer ground = Parts.Add (foreground, "Ground").AddComponent<MeshRenderer> ();
        ObjectRotator rotator = Parts.Add (null, "Moon", 0, 40, 100).AddComponent<ObjectRotator> ();
        // EulerAngles is a non-public field, so it is set by reflection through Parts.Set.
        Parts.Set (rotator, "EulerAngles", new Vector3 (0, 30, 0));

        GameObject canvas = Parts.Add (null, "Canvas");
        canvas.AddComponent<Canvas> ();
        GameObject skyPanel = Parts.Add (canvas, "SkyPanel");
        // Only SkyPanel starts active; the array below lists sky, clouds, celestials in that
        // order.
        GameObject cloudsPanel = Parts.Add (canvas, "CloudsPanel", active: false);
        GameObject celestialsPanel = Parts.Add (canvas, "CelestialsPanel", active: false);

        GameObject dropdownObject = Parts.Add (canvas, "PanelsDropdown");
        Dropdown dropdown = dropdownObject.AddComponent<Dropdown> ();
        PanelsDropdown panels = dropdownObject.AddComponent<PanelsDropdown> ();
        Parts.Set (panels, "Panels", new[] { skyPanel, cloudsPanel, celestialsPanel });
        // The listener drops the chosen index, since OnValueChanged takes no argument.
        dropdown.onValueChanged.AddListener (value => panels.OnValueChanged ());

        ForegroundToggle toggle = Parts.Add (canvas, "ForegroundToggle").AddComponent<ForegroundToggle> ();
        toggle.GameObjects = new[] { trees, rocks };
        // Only the ground goes in as a renderer; trees and rocks go in as whole objects.
        toggle.Renderers = new Renderer[] { ground };

        // The picker starts hidden, with four colour swatches under it.
        ColorPicker picker = Parts.Add (canvas, "ColorPickerPanel", active: false).AddComponent<ColorPicker> ();
        Parts.Picture (picker.gameObject, "RedSwatch", new Color (0.9f, 0.2f, 0.2f));
        Parts.Picture (picker.gameObject, "OrangeSwatch", new Color (1f, 0.6f, 0.2f));
        Parts.Picture (picker.gameObject, "BlueSwatch", new Color (0.3f, 0.5f, 1f));
        Parts.Picture (picker.gameObject, "WhiteSwatch", Color.white);

        SkyColorButton top = Parts.Picture (skyPanel, "TopColorButton", new Color (0.3f, 0.5f, 1f)).gameObject.AddComponent<SkyColorButton> ();
        top.ColorPicker = picker;
        top.ColorProperty = "_TopColor";
        SkyColorButton bottom = Parts.Picture (skyPanel, "BottomColorButton", new Color (1f, 0.6f, 0.2f)).gameObject.AddComponent<SkyColorButton> ();
        bottom.ColorPicker = picker;
        bottom.ColorProperty = "_BottomColor";
        // The same two colours as the buttons, so sky and buttons start in step.
        sky.SetColor ("_TopColor", new Color (0.3f, 0.5f, 1f));
        sky.SetColor ("_BottomColor", new Color (1f, 0.6f, 0.2f));
    }
}
