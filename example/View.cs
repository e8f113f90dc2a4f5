using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the screen shows, as text: the scene, the panels (objects named ...Screen, ...Panel,
/// ...Button or ...Badge) that are shown, and every shown Text that has something to say. Shown
/// means active, under no disabled Canvas and no transparent CanvasGroup; a panel whose images are
/// all switched off is not shown.
/// </summary>
static class View
{
    static readonly string[] panelNames = { "Screen", "Panel", "Button", "Badge" };

    public static string Show (StringBuilder logs)
    {
        StringBuilder screen = new StringBuilder (logs.ToString ());
        logs.Clear ();
        GameObject[] all = EngineHost.Objects.Where (Shown).ToArray ();
        screen.AppendLine ("scene: " + SceneManager.GetActiveScene ().name);
        screen.AppendLine ("panels: " + string.Join (", ", all.Where (Panel).Select (g => g.name)));
        foreach (Text text in all.Select (g => g.GetComponent<Text> ()).Where (t => t != null && t.enabled && !string.IsNullOrEmpty (t.text)))
            screen.AppendLine ("  " + text.name + ": " + text.text.Replace ('\n', ' '));
        return screen.ToString ();
    }

    static bool Shown (GameObject go)
    {
        if (!go.activeInHierarchy)
            return false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas> ();
            CanvasGroup group = t.GetComponent<CanvasGroup> ();
            if (canvas != null && !canvas.enabled || group != null && group.alpha == 0)
                return false;
        }
        return true;
    }

    static bool Panel (GameObject go)
    {
        Graphic[] graphics = go.GetComponentsInChildren<Graphic> ();
        return panelNames.Any (go.name.EndsWith) && (graphics.Length == 0 || graphics.Any (g => g.enabled));
    }
}
