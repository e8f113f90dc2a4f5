/*
 * Each builder makes one GameObject or component, sets it up and returns it, so scene code nests
 * calls such as Label on an object from Add. Add sets the parent, then the local position, then
 * the active flag, and the other builders stand on Add. Server addresses come from a folder found
 * once, when the class is first used, by walking up the directory tree. Sdk builds the ad SDK
 * object last, with a cross-promo prefab that is cached across scenes.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// Small builders the scenes share: objects placed in the hierarchy, UI parts, colliders, and the
/// ZalrefenSdk object that three scenes hold.
/// </summary>
static class Parts
{
    /// <summary>
    /// Built by the first Sdk call and reused by later ones.
    /// </summary>
    static GameObject crossPromoPrefab;

    public static GameObject Add (GameObject parent, string name, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject (name);
        // SetParent with false keeps local coordinates, so x, y, z are relative to the parent;
        // with no parent they are world coordinates.
        if (parent != null)
            go.transform.SetParent (parent.transform, false);
        go.transform.localPosition = new Vector3 (x, y, z);
        // The active flag is set last; components added afterwards to an inactive object don't get
        // Awake until it is activated.
        go.SetActive (active);
        return go;
    }

    public static Text Label (GameObject parent, string name, string text = "", bool active = true, string tag = "Untagged")
    {
        GameObject go = Add (parent, name, active: active);
        // The default is Unity's built-in "Untagged"; any other tag must exist in the project's
        // tag list.
        go.tag = tag;
        Text label = go.AddComponent<Text> ();
        label.text = text;
        return label;
    }

    public static Image Picture (GameObject parent, string name, Color color, bool active = true)
    {
        Image image = Add (parent, name, active: active).AddComponent<Image> ();
        image.color = color;
        return image;
    }

    public static BoxCollider Box (GameObject go, float x, float y, float z, bool enabled = true)
    {
        BoxCollider box = go.AddComponent<BoxCollider> ();
        box.size = new Vector3 (x, y, z);
        box.enabled = enabled;
        return box;
    }

    public static Rigidbody Body (GameObject go, bool kinematic)
    {
        Rigidbody body = go.AddComponent<Rigidbody> ();
        body.isKinematic = kinematic;
        // Kinematic bodies get gravity off and dynamic ones get it on, so only non-kinematic parts
        // fall.
        body.useGravity = !kinematic;
        return body;
    }

    /// <summary>
    /// Sets a [SerializeField] field that is not public, as the inspector does.
    /// </summary>
    public static void Set (object target, string field, object value)
    {
        // Looks the field up on the object's runtime type, public or not; GetField returns null
        // for an unknown name, which then throws NullReferenceException, and private fields
        // declared on a base class are not found this way.
        target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);
    }

    /// <summary>
    /// A file:// address in stubs/promo-server, found by walking up to the folder holding Game.slnx
    /// from the program's folder, else from the working folder.
    /// </summary>
    public static string Server (string file)
    {
        return new Uri (Path.Combine (ServerFolder, file)).AbsoluteUri;
    }

    /// <summary>
    /// Computed once when the class initialises; if neither walk finds Game.slnx, Root returns null
    /// and FullName throws, failing that initialisation.
    /// </summary>
    public static readonly string ServerFolder = Path.Combine ((Root (AppContext.BaseDirectory) ?? Root (Directory.GetCurrentDirectory ())).FullName, "stubs", "promo-server");

    static DirectoryInfo Root (string from)
    {
        DirectoryInfo dir = new DirectoryInfo (from);
        // Checks the starting folder first, then each parent; at the filesystem root Parent is
        // null and the loop ends with null.
        while (dir != null && !File.Exists (Path.Combine (dir.FullName, "Game.slnx")))
            dir = dir.Parent;
        return dir;
    }

    public static void Sdk ()
    {
        ZalrefenSdk sdk = Add (null, "ZalrefenSdk").AddComponent<ZalrefenSdk> ();
        sdk.JsonAddress = Server ("ad-sequence.json");
        // Two interstitial sequences, the second flagged skipFirst; the rewarded order is a
        // separate sequence below.
        sdk.adSequences = new[] {
            new AdSequence { adSequence = new[] { AdNetwork.ADMOBINTERSTITIAL, AdNetwork.UnityVideo, AdNetwork.SABLOINTERSTITIAL } },
            new AdSequence { adSequence = new[] { AdNetwork.ADMOBHOUSEINTERSTITIAL }, skipFirst = true }
        };
        sdk.RewPriority = new AdSequence { adSequence = new[] { AdNetwork.ADMOBREWARDEDVIDEO, AdNetwork.UnityRewardedVideo, AdNetwork.MobvistaRewarded } };
        sdk.admobBanner = true;
        // A smart banner at the bottom of the screen.
        sdk.admobBannerSize = BannerSize.SmartBanner;
        sdk.admobBannerPosition = AdPosition.Bottom;
        sdk.gpMoreFunURL = "https://play.google.com/store/apps/developer?id=Zalrefen";
        sdk.gpAdmobBannerID = "admob-banner-lancejoust";
        sdk.gpAdmobInterstitialID = "admob-interstitial-lancejoust";
        sdk.gpAdmobHouseInterstitialID = "admob-house-lancejoust";
        sdk.gpAdmobRewardedID = "admob-rewarded-lancejoust";
        sdk.gpUnityAdsID = "unity-lancejoust";
        sdk.gpNativeAdvancedID = "admob-native-lancejoust";
        sdk.gpMobVistaAppID = "mobvista-app-lancejoust";
        sdk.gpMobVistaApiKey = "mobvista-key-lancejoust";
        sdk.gpMobVistaInterstitialID = "mobvista-interstitial-lancejoust";
        sdk.gpMobVistaRewardedID = "mobvista-rewarded-lancejoust";
        // The cross-promo prefab is the same object for every SDK object made here.
        sdk.ZalrefenCrossPromo = CrossPromoPrefab ();
    }

    static GameObject CrossPromoPrefab ()
    {
        // Unity's bool test makes a destroyed root count as absent, so it is rebuilt.
        if (crossPromoPrefab)
            return crossPromoPrefab;
        GameObject root = Add (null, "ZalrefenCrossPromo");
        root.AddComponent<Canvas> ();
        GameObject panel = Add (root, "CrossPromoPanel");
        CrossPromo promo = panel.AddComponent<CrossPromo> ();
        panel.AddComponent<CanvasGroup> ();
        promo.txtTitle = Label (panel, "CrossPromoTitle");
        promo.imgPromo512 = Add (panel, "CrossPromoImage").AddComponent<RawImage> ();
        // All three platform addresses point to the same local file.
        promo.crossPromoXMLUrlIOS = promo.crossPromoXMLUrlWeb = promo.crossPromoXMLUrlAndroid = Server ("cross-promo.xml");
        EngineHost.MarkPrefab (root);
        return crossPromoPrefab = root;
    }
}
