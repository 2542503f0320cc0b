/*
 * Drives the game through its test helpers to check the remove-ads purchase against a fake store,
 * the rating window and the pause window shown on going to the background. Each test reaches a
 * known screen first, then presses window buttons, steps frames with Play.Frames and reads window
 * fields, shared manager flags or the captured log. Store.Pays and Store.Silent switch how the
 * fake store answers, and the tests that set them reset them in finally blocks, because the
 * managers and windows are shared across tests.
 */
using Stores;
using UnityEngine;
using Xunit;

/// <summary>The remove-ads purchase, the rating window and the pause.</summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// Opens the window directly and steps one frame so its contents are set before the caller
    /// presses a button.
    /// </summary>
    private static Window_AdRemove OpenAdRemove()
    {
        Window_AdRemove adRemove = WindowManager.Instance.OpenWindow<Window_AdRemove>(WindowName.Window_AdRemove);
        Play.Frames(1);
        return adRemove;
    }

    [Fact]
    public void RemoveAdsShowsThePriceAndTheUnpaidStoreFailsAndRestoresNothing()
    {
        Play.BackToStart();
        Play.Window<Window_Start>(WindowName.Window_Start).Btn_RemoveAd();
        Play.Frames(1);
        Window_AdRemove adRemove = Play.Window<Window_AdRemove>(WindowName.Window_AdRemove);
        Assert.Equal(Store.Price, adRemove.m_TipPriceText.text);
        adRemove.Btn_BuyAd();
        Assert.False(adRemove.gameObject.activeSelf);
        // The window hides at once while the purchase stays pending; the failure reply only
        // arrives after the next frame.
        Assert.True(IAPManager.Instance.m_IsPurchasing);
        Assert.True(UIRoot.Instance.m_LoadingGo.activeSelf);
        Play.Frames(1);
        Assert.False(UIRoot.Instance.m_LoadingGo.activeSelf);
        Assert.Equal("购买失败", UIRoot.Instance.m_FloatingText.text);
        Assert.False(GameDataManager.IsBuyAd);

        // The store is still unpaid here, so restoring finds nothing and shows the restore-failed
        // text.
        OpenAdRemove().Btn_RestorePurchase();
        Play.Frames(1);
        Assert.Equal(Play.Text(TextID.RestoreFailed), UIRoot.Instance.m_FloatingText.text);
    }

    [Fact]
    public void APaidPurchaseRemovesAdsAndNoReplyIsAConnectionFailure()
    {
        Play.StartMission(MissionName.Mission12);
        Window_Start start = Play.Window<Window_Start>(WindowName.Window_Start);
        Window_Common common = Play.Window<Window_Common>(WindowName.Window_Common);
        try
        {
            Store.Pays = true;
            OpenAdRemove().Btn_BuyAd();
            Play.Frames(1);
            Assert.True(GameDataManager.IsBuyAd);
            Assert.False(start.m_RemoveAdGo.activeSelf);
            Assert.False(common.m_RemoveAdGo.activeSelf);
        }
        finally
        {
            Store.Pays = false;
            // Writes 0 under the product's key and refreshes both ad buttons, so the unpaid state
            // comes back even if an assert above fails.
            PlayerPrefs.SetInt(ProductName.r21_removead.ToString(), 0);
            start.updateAdState();
            common.UpdateAdButton();
        }

        // Closing the confirm window first means the checks below see a new opening, not one left
        // from an earlier test.
        WindowManager.Instance.CloseWindow(WindowName.Window_CW);
        try
        {
            Store.Silent = true;
            OpenAdRemove().Btn_BuyAd();
            // With a silent store, the check at 1790 frames (60 × 30 − 10) finds no window, and
            // the one at 1810 finds it, so the timeout falls within that span.
            Play.Frames(60 * 30 - 10);
            Assert.False(Play.Shown(WindowName.Window_CW));
            Play.Frames(20);
            Window_CW confirm = Play.Window<Window_CW>(WindowName.Window_CW);
            Assert.True(confirm.gameObject.activeSelf);
            Assert.Equal(Play.Text(TextID.ConnectionFailed), confirm.m_ContentText.text);
            confirm.Btn_Confirm();
        }
        finally
        {
            Store.Silent = false;
        }
    }

    [Fact]
    public void TheRatingWindowOpensTheStoreAndEveryExitReturnsToTheStart()
    {
        Play.StartMission(MissionName.Mission20);
        Window_Aprise aprise = WindowManager.Instance.OpenWindow<Window_Aprise>(WindowName.Window_Aprise);
        Assert.Equal(Play.Text(TextID.BtnAppraise), aprise.m_ApriseText.text);
        Assert.Equal(LanguageManager.Instance.GetText("2049"), aprise.m_ContentText.text);
        Assert.Equal(UIRoot.Instance.m_FullScreenSize.y, aprise.m_MaskTrans.sizeDelta.y);
        // The mark lets Since return only the log lines written after this point.
        int mark = Play.Mark();
        aprise.Btn_Aprise();
        Assert.Contains("OpenURL: " + AppConst.LikeUrl, Play.Since(mark));
        Assert.False(aprise.gameObject.activeSelf);
        Assert.Null(MissionManager.Instance.m_MissionNow);
        Assert.True(Play.Shown(WindowName.Window_Start));
    }

    [Fact]
    public void GoingToTheBackgroundOpensThePauseWindowAndStopsTime()
    {
        // A purchase left pending from another test would stop the pause window from opening.
        IAPManager.Instance.m_IsPurchasing = false;
        Host.Pause(true);
        Assert.True(Play.Shown(WindowName.Window_Pause));
        Assert.Equal(0f, Time.timeScale);
        Play.Window<Window_Pause>(WindowName.Window_Pause).Btn_Close();
        Assert.False(Play.Shown(WindowName.Window_Pause));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void NoPauseWindowOnResumeWhilePurchasingWhileAnAdPlaysOrOverTheResultOrPauseWindow()
    {
        IAPManager.Instance.m_IsPurchasing = false;
        WindowManager.Instance.CloseWindow(WindowName.Window_Pause);
        // Pausing with false does not open the pause window.
        Host.Pause(false);
        Assert.False(Play.Shown(WindowName.Window_Pause));
        IAPManager.Instance.m_IsPurchasing = true;
        Host.Pause(true);
        IAPManager.Instance.m_IsPurchasing = false;
        Assert.False(Play.Shown(WindowName.Window_Pause));
        AdManager.Instance.m_PlayingAd = true;
        Host.Pause(true);
        AdManager.Instance.m_PlayingAd = false;
        Assert.False(Play.Shown(WindowName.Window_Pause));
        Play.StartMission(MissionName.Mission13);
        // A lost mission shows the result window, and going to the background over it opens no
        // pause window.
        Play.Result(false);
        Host.Pause(true);
        Assert.False(Play.Shown(WindowName.Window_Pause));
        Play.BackToStart();

        Host.Pause(true);
        // The pause window is already open from the call above, so a second background event must
        // not open it again.
        int mark = Play.Mark();
        Host.Pause(true);
        Assert.DoesNotContain("OpenWindow:Window_Pause", Play.Since(mark));
        Play.Window<Window_Pause>(WindowName.Window_Pause).Btn_Close();
    }
}
