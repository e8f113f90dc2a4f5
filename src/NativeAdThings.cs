using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The assets of a native app-install ad as ZalrefenSdk stores them. A struct, so the SDK's
/// field always holds one.
/// </summary>
[Serializable]
public struct AppInstallThings
{
    public Texture2D AdchoicesIcon;
    public Texture2D AppInstallIcon;
    public string AppInstallHeadLineText;
    public string AppInstallBodyText;
    public string AppInstallCallToAction;
    public string AppInstallPrice;
    public string AppInstallStore;
    public List<Texture2D> AllTextures;
}

/// <summary>
/// The assets of a native content ad as ZalrefenSdk stores them.
/// </summary>
[Serializable]
public struct ContentAdThings
{
    public Texture2D AdChoicesLogo;
    public Texture2D LogoTexture;
    public string AdvertiserText;
    public string BodyText;
    public string CallToActionText;
    public string HeadlineText;
    public List<Texture2D> ImageTextures;
}
