using UnityEngine;

/// <summary>
/// Build index 0: the privacy-policy panel and the SDK object.
/// </summary>
static class PrivacyPolicyScene
{
    public static void Build ()
    {
        Parts.Sdk ();
        GameObject canvas = Parts.Add (null, "Canvas");
        canvas.AddComponent<Canvas> ();
        Parts.Add (canvas, "PrivacyPolicyPanel").AddComponent<ZalrefenPrivacyPolicyController> ();
    }
}
