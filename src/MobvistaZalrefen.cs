/*
 * Wraps the Mobvista SDK for one interstitial and one rewarded unit, each made on its first load
 * request and afterwards reused. Readiness is read live from the units, and MobvistaConfigured
 * turns true only after initMobvistaConfig has called Init.
 */
using Mobvista;

/// <summary>
/// ZalrefenSdk's wrapper over the Mobvista SDK: one interstitial and one rewarded unit. A finished
/// rewarded video gives the reward through ZalrefenSdk.Instance.
/// </summary>
public class MobvistaZalrefen
{
    public bool MobvistaConfigured = false;

    MobvistaAdUnit interstitial;
    MobvistaAdUnit rewarded;

    public bool MobvistaInterstitialLoaded {
        // False while the unit has not been created.
        get { return interstitial != null && interstitial.IsReady (); }
    }

    public bool isMobvistaRewardedLoaded {
        get { return rewarded != null && rewarded.IsReady (); }
    }

    public void initMobvistaConfig (string appId, string apiKey)
    {
        MobvistaSdk.Init (appId, apiKey);
        MobvistaConfigured = true;
    }

    public void initializeMobVistaInterstitial (string unitId)
    {
        interstitial = new MobvistaAdUnit (unitId, false);
    }

    public void requestMobVistaInterstitial (string unitId)
    {
        // The unit id is used only at creation; later ids are ignored.
        if (interstitial == null) {
            initializeMobVistaInterstitial (unitId);
        }
        interstitial.Load ();
    }

    public void showInterstitial (string unitId)
    {
        // unitId is unused, and Show before any request throws because interstitial is still null.
        interstitial.Show ();
    }

    public void initializeMobVistaRewarded (string unitId)
    {
        // Each call makes a new unit with its own reward handler and replaces any earlier unit in
        // the field.
        rewarded = new MobvistaAdUnit (unitId, true);
        rewarded.Rewarded += () => ZalrefenSdk.Instance.rewardedCompletedSuccessfulyGiveReward ();
    }

    public void requestMobVistaRewarded (string unitId)
    {
        if (rewarded == null) {
            initializeMobVistaRewarded (unitId);
        }
        rewarded.Load ();
    }

    public void ShowMobVistaRewarded (string unitId)
    {
        // unitId is unused; a prior request must have created the unit.
        rewarded.Show ();
    }
}
