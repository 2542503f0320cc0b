/// <summary>
/// The game's constants: ad ids, the ad-info server and the game's own store page.
/// </summary>
public static class AppConst
{
    #region Ads

    public const string UnityAdId = "3581447";
    public const string UnityRewardPlaceId = "rewardedVideo";

    public const string VungleId = "5c8a1d2e9b3f4a0012a7c3d1";
    /// <summary>
    /// 0: interstitial, 1: reward
    /// </summary>
    public static readonly string[] VungleAdIds = { "INTERSTITIAL-0816352", "REWARD-3841277" };

    // Google's sample ad units, which serve test ads only.
    public const string MobBannerId = "ca-app-pub-3940256099942544/6300978111";
    public const string MobRectBannerId = "ca-app-pub-3940256099942544/6300978111";
    public const string MobInterstitialId = "ca-app-pub-3940256099942544/1033173712";

    #endregion

    #region Urls

    /// <summary>
    /// The ad-info server, on this machine.
    /// </summary>
    public const string AdUrl = "http://127.0.0.1:8642/adinfo";
    public const string AdUrlCN = "http://127.0.0.1:8642/adinfo/cn";

    public const string LikeUrl = "https://play.google.com/store/apps/details?id=com.norvario.room21.ggplay";

    #endregion
}
