using UnityEngine;

/// <summary>
/// Build index 2: the SDK's sample buttons, the cross-promo test buttons, an events object and an
/// auto-typing label.
/// </summary>
static class SampleScene
{
    public static void Build ()
    {
        Parts.Sdk ();
        GameObject canvas = Parts.Add (null, "Canvas");
        canvas.AddComponent<Canvas> ();
        Sample sample = Parts.Add (canvas, "Sample").AddComponent<Sample> ();
        sample.text = Parts.Label (canvas, "ClickCountText");
        sample.txtRewarded = Parts.Label (canvas, "RewardedAmountText");
        sample.pnDone = Parts.Add (canvas, "DonePanel", active: false);
        sample.rewObj = Parts.Add (canvas, "RewardedButton");
        Parts.Add (canvas, "TestPromo").AddComponent<TestPromo> ();
        Parts.Add (canvas, "ZalrefenEventsPanel").AddComponent<ZalrefenEvents> ();
        Parts.Add (canvas, "AutoType").AddComponent<ZalrefenAutoType> ();
        Parts.Label (canvas, "AutoTypeText");
    }
}
