/*
 * Drives the game's hint, interstitial and banner flows through Play and checks what the game
 * logs, Time.timeScale and AdManager's flags. NoAd flags on AdMob, Unity Ads and Vungle make each
 * network report no ad, which forces the fallbacks. Play.Mark takes the log length before an
 * action, and Play.Since returns only what the game printed after it. Stub ads deliver their
 * results on the next frame, so a test steps one frame before it checks the outcome. The flags are
 * static and outlive a test, so each test that changes them resets them in a finally block.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The hint, interstitials and banners.</summary>
public class AdTests : GameTest
{
    /// <summary>
    /// Any flag left true would starve later tests of that network, so callers reset all three to
    /// false.
    /// </summary>
    private static void NoAds(bool admob, bool unity, bool vungle)
    {
        MobileAds.NoAd = admob;
        Advertisement.NoAd = unity;
        Vungle.NoAd = vungle;
    }

    [Fact]
    public void AnUnratedGameOffersRatingWhichOpensTheStoreAndGivesTheHint()
    {
        Play.StartMission(MissionName.Mission6);
        // This is set after the mission starts, so the hint button takes the rating path rather
        // than the reward-ad path.
        GameDataManager.IsApprise = false;
        Window_BackUI backUI = Play.Result(false);
        backUI.Btn_GetHint();
        // The rect banner stays hidden while the confirm window is up and comes back only when the
        // tips window closes.
        Assert.False(AdManager.Instance.m_ShowingRectBanner);
        Window_CW confirm = Play.Window<Window_CW>(WindowName.Window_CW);
        Assert.Equal(Play.Text(TextID.AppraiseConfirm), confirm.m_ContentText.text);
        int mark = Play.Mark();
        confirm.Btn_Confirm();
        Assert.Contains("OpenURL: " + AppConst.LikeUrl, Play.Since(mark));
        Assert.True(GameDataManager.IsApprise);
        Assert.True(GameDataManager.IsGetTip);
        Window_Tips tips = Play.Window<Window_Tips>(WindowName.Window_Tips);
        Assert.Equal("Mission6Tip", tips.m_TipImage.sprite.name);
        tips.Btn_Close();
        Assert.True(AdManager.Instance.m_ShowingRectBanner);

        // IsGetTip is now true, so a second press opens the tips directly without the confirm
        // window.
        backUI.Btn_GetHint();
        Assert.True(tips.gameObject.activeSelf);
        Assert.False(confirm.gameObject.activeSelf);
        tips.Btn_Close();
        backUI.Close();
    }

    [Fact]
    public void ARatedGameOffersARewardAdWhichGivesTheHint()
    {
        Play.StartMission(MissionName.Mission7);
        GameDataManager.IsApprise = true;
        Window_BackUI backUI = Play.Result(false);
        backUI.Btn_GetHint();
        Window_CW confirm = Play.Window<Window_CW>(WindowName.Window_CW);
        Assert.Equal(Play.Text(TextID.ADConfirm), confirm.m_ContentText.text);
        int mark = Play.Mark();
        confirm.Btn_Confirm();
        // Game time stands at 0 while the reward ad is out. The Unity Ads result arrives one frame
        // later and restores a time scale of 1.
        Assert.Equal(0f, Time.timeScale);
        Play.Frames(1);
        Assert.Contains("[Unity Ads] " + AppConst.UnityRewardPlaceId + " plays", Play.Since(mark));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameDataManager.IsGetTip);
        Window_Tips tips = Play.Window<Window_Tips>(WindowName.Window_Tips);
        Assert.True(tips.gameObject.activeSelf);
        tips.Btn_Close();
        Assert.True(AdManager.Instance.m_ShowingRectBanner);
        backUI.Close();
    }

    [Fact]
    public void TheRewardAdFallsBackToVungleThenToAdNotReady()
    {
        // A rated game makes the hint offer a reward ad, which is the path whose fallbacks are
        // checked here.
        GameDataManager.IsApprise = true;
        try
        {
            // With Unity Ads off and Vungle on, the reward ad plays on Vungle's placement
            // VungleAdIds[1]. Vungle's finished event is delivered on the next frame.
            NoAds(false, true, false);
            Play.StartMission(MissionName.Mission8);
            Play.Result(false).Btn_GetHint();
            int mark = Play.Mark();
            Play.Window<Window_CW>(WindowName.Window_CW).Btn_Confirm();
            Play.Frames(1);
            Assert.Contains("[Vungle] " + AppConst.VungleAdIds[1] + " plays", Play.Since(mark));
            Assert.True(Play.Shown(WindowName.Window_Tips));

            // With both networks off, the confirm window stays open with the AdNotReady text, no
            // tip is given, and game time is not paused.
            NoAds(false, true, true);
            Play.StartMission(MissionName.Mission9);
            Play.Result(false).Btn_GetHint();
            Window_CW confirm = Play.Window<Window_CW>(WindowName.Window_CW);
            confirm.Btn_Confirm();
            Assert.True(confirm.gameObject.activeSelf);
            Assert.Equal(Play.Text(TextID.AdNotReady), confirm.m_ContentText.text);
            Assert.False(GameDataManager.IsGetTip);
            Assert.Equal(1f, Time.timeScale);
            // Confirming the not-ready message closes it, and the rect banner shows again.
            confirm.Btn_Confirm();
            Assert.True(AdManager.Instance.m_ShowingRectBanner);
        }
        finally
        {
            NoAds(false, false, false);
            Play.BackToStart();
        }
    }

    [Fact]
    public void AMissionChangeShowsAnInterstitialWhileGameTimeStands()
    {
        Play.StartMission(MissionName.Mission10);
        int mark = Play.Mark();
        // The interstitial starts at once: time stands and m_PlayingAd stays set until its result
        // comes the next frame.
        GameManager.Instance.GoNext();
        Assert.Contains("[AdMob] interstitial", Play.Since(mark));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AdManager.Instance.m_PlayingAd);
        Play.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AdManager.Instance.m_PlayingAd);
    }

    [Fact]
    public void InterstitialsFallBackFromAdMobToUnityAdsToVungleAndStopOnceAdsAreRemoved()
    {
        Play.StartMission(MissionName.Mission11);
        try
        {
            // Only the second mission change is checked; the first is stepped one frame so that
            // its ad has finished before the mark.
            NoAds(true, false, false);
            GameManager.Instance.GoNext();
            Play.Frames(1);
            int mark = Play.Mark();
            GameManager.Instance.GoNext();
            Play.Frames(1);
            // Unity Ads shows under its default placement, "video", when no placement is named.
            Assert.Contains("[Unity Ads] video plays", Play.Since(mark));

            NoAds(true, true, false);
            mark = Play.Mark();
            GameManager.Instance.GoNext();
            Play.Frames(1);
            Assert.Contains("[Vungle] " + AppConst.VungleAdIds[0] + " plays", Play.Since(mark));
            Assert.Equal(1f, Time.timeScale);

            // With every network off, nothing plays and game time is not paused.
            NoAds(true, true, true);
            mark = Play.Mark();
            GameManager.Instance.GoNext();
            Assert.DoesNotContain(" plays", Play.Since(mark));
            Assert.Equal(1f, Time.timeScale);

            mark = Play.Mark();
            // At the 30 frames per second that the timer tests show, 300 frames is ten seconds,
            // within which the game logs an attempt to reload the AdMob interstitial.
            Play.Frames(300);
            Assert.Contains("Load AdMob Inter", Play.Since(mark));

            NoAds(false, false, false);
            // These frames let the reload succeed before removing ads is checked.
            Play.Frames(300);
            GameDataManager.IsBuyAd = true;
            mark = Play.Mark();
            GameManager.Instance.GoNext();
            Assert.DoesNotContain(" plays", Play.Since(mark));
        }
        finally
        {
            NoAds(false, false, false);
            // The check after this block expects an AdMob interstitial again, so clearing this key
            // must undo IsBuyAd.
            PlayerPrefs.SetInt(ProductName.r21_removead.ToString(), 0);
        }
        int again = Play.Mark();
        GameManager.Instance.GoNext();
        Assert.Contains("[AdMob] interstitial", Play.Since(again));
        // Lets that interstitial finish so that game time is running for the next test.
        Play.Frames(1);
    }

    [Fact]
    public void BannersShowAdMobsOrElseTheHouseBannerThatLinksToItsGame()
    {
        AdManager ads = AdManager.Instance;
        // With AdMob loaded, ShowBanner shows both the AdMob banner and the bottomBanner object,
        // and HideBanner hides both.
        ads.ShowBanner();
        Assert.True(ads.m_MobBanner.IsShowing);
        Assert.True(UIRoot.Instance.bottomBanner.gameObject.activeSelf);
        ads.HideBanner();
        Assert.False(ads.m_MobBanner.IsShowing);
        Assert.False(UIRoot.Instance.bottomBanner.gameObject.activeSelf);

        try
        {
            NoAds(true, false, false);
            // The banner is reloaded with AdMob off, and one frame lets the failed load land, so
            // that ShowBanner falls back to the house banner.
            ads.LoadAdMobBanner();
            Play.Frames(1);
            ads.ShowBanner();
            BottomBanner house = UIRoot.Instance.bottomBanner;
            Assert.False(ads.m_MobBanner.IsShowing);
            // The house banner is shown and hidden through its image's alpha: 1 while shown, 0
            // once hidden.
            Assert.Equal(1f, house.m_BannerImage.color.a);
            // The four suffixes below match m_BannerSprite by position, so a sprite at index 2
            // expects a link ending in room12.
            int index = Array.IndexOf(house.m_BannerSprite, house.m_BannerImage.sprite);
            int mark = Play.Mark();
            house.Btn_AdClick();
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.norvario.room" + new[] { "17", "14", "12", "16" }[index] + ".ggplay", Play.Since(mark));
            ads.HideBanner();
            Assert.Equal(0f, house.m_BannerImage.color.a);
        }
        finally
        {
            NoAds(false, false, false);
            // AdMob's banner is reloaded so that later tests start with it loaded.
            ads.LoadAdMobBanner();
            Play.Frames(1);
        }
    }
}
