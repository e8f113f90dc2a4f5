/// <summary>
/// Enums naming the banner sizes, Android stores and interstitial ad states.
/// </summary>
public enum BannerSize
{
    Banner,
    IABBanner,
    Leaderboard,
    MediumRectangle,
    SmartBanner
}

public enum AndroidStore
{
    GooglePlay,
    Amazon
}

public enum InterstitalState
{
    NotLoaded,
    Loaded,
    Shown,
    Closed
}
