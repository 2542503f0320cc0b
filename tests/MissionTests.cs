/*
 * Checks the mission lifecycle (start, next, restart, return to start), panels that open behind a
 * black fade, pops and their shared background, and the result window. Each test puts the shared
 * game in the state it needs through Play and the managers' public calls. Some assertions compare
 * a kept reference with == null; under Unity's overloaded equality, that is true once the object
 * has been destroyed, which is how these tests see a mission replaced or cleared. Waits are
 * counted in frames, such as 30 frames for a fade.
 */
using UnityEngine;
using Xunit;

/// <summary>Missions, their panels and pops, and the result window.</summary>
public class MissionTests : GameTest
{
    [Fact]
    public void MissionsStartGoOnRestartAndGoBackToTheStart()
    {
        Play.BackToStart();
        // With no mission saved, Start begins at Mission1, and no interstitial is asked for on
        // that first start.
        GameDataManager.LastMission = -1;
        int mark = Play.Mark();
        Play.Window<Window_Start>(WindowName.Window_Start).Btn_Start();
        Assert.Equal(MissionName.Mission1, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.True(Play.Shown(WindowName.Window_Common));
        Assert.DoesNotContain("ShowAd", Play.Since(mark));

        // GoNext saves the new mission as LastMission and asks for an interstitial; the two frames
        // let it end.
        GameManager.Instance.GoNext();
        MissionBase second = MissionManager.Instance.m_MissionNow;
        Assert.Equal(MissionName.Mission2, second.m_MissionName);
        Assert.Equal((int)MissionName.Mission2, GameDataManager.LastMission);
        Assert.Contains("ShowAd", Play.Since(mark));
        Play.Frames(2);

        // Going to the current mission destroys the old instance and builds a new one.
        GameManager.Instance.GoTo(MissionName.Mission2);
        Assert.True(second == null);
        Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);

        // Start afterwards resumes from the saved LastMission, here Mission2.
        GameManager.Instance.BackToStart();
        Assert.Null(MissionManager.Instance.m_MissionNow);
        Assert.False(Play.Shown(WindowName.Window_Common));
        Play.Window<Window_Start>(WindowName.Window_Start).Btn_Start();
        Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
        Play.Frames(2);
    }

    /// <summary>
    /// Flag 0 asks for the black fade on opening. The panel starts inactive, so the test can see
    /// when it is shown.
    /// </summary>
    private static PanelBase Panel(bool dark)
    {
        PanelBase panel = new GameObject("Panel").AddComponent<PanelBase>();
        panel.m_IsDrakOpenClose[0] = dark;
        panel.gameObject.SetActive(false);
        return panel;
    }

    [Fact]
    public void PanelsOpenAndCloseBehindTheBlackFadeWhenTheyAskForIt()
    {
        PanelBase plain = Panel(false), dark = Panel(true);
        MissionManager.Instance.OpenPanel(plain);
        Assert.True(plain.gameObject.activeSelf);
        // A fading panel stays hidden while the black image covers the screen, and it appears once
        // the 30-frame fade ends.
        MissionManager.Instance.OpenPanel(dark);
        Assert.False(dark.gameObject.activeSelf);
        Assert.True(UIRoot.Instance.m_BlackImage.gameObject.activeSelf);
        Play.Frames(30);
        Assert.True(dark.gameObject.activeSelf);
        Assert.False(UIRoot.Instance.m_BlackImage.gameObject.activeSelf);

        // Closing the dark panel also waits out the fade, while CloseAllPanel hides the plain one
        // at once.
        MissionManager.Instance.ClosePanel();
        Assert.True(dark.gameObject.activeSelf);
        Play.Frames(30);
        Assert.False(dark.gameObject.activeSelf);
        MissionManager.Instance.CloseAllPanel();
        Assert.False(plain.gameObject.activeSelf);
    }

    /// <summary>
    /// m_ShowFg marks a pop that wants the pop background shown.
    /// </summary>
    private static PopBase Pop(string name, bool showFg)
    {
        PopBase pop = new GameObject(name).AddComponent<PopBase>();
        pop.m_ShowFg = showFg;
        return pop;
    }

    [Fact]
    public void PopsShowTheBackgroundWhileAnyOpenPopWantsIt()
    {
        Play.StartMission(MissionName.Mission3);
        MissionManager missions = MissionManager.Instance;
        GameObject popBg = UIRoot.Instance.m_PopBgImage.gameObject;
        PopBase dark = Pop("DarkPop", true), plain = Pop("PlainPop", false);
        // The background is shown while any open pop wants it. Closing the plain pop leaves the
        // dark one, so the background stays. Closing the last pop hides the whole pop panel.
        missions.OpenPop(dark);
        missions.OpenPop(plain);
        Assert.True(popBg.activeSelf);
        missions.ClosePop();
        Assert.False(plain.gameObject.activeSelf);
        Assert.True(popBg.activeSelf);
        missions.ClosePop();
        Assert.False(UIRoot.Instance.m_PopPanel.gameObject.activeSelf);
        missions.OpenPop(plain);
        Assert.False(popBg.activeSelf);

        // A bag pop is built from a prefab, which gives the "(Clone)" name, and is bound to the
        // current mission. CloseAllPop only hides it, while DestroyBagPop destroys it.
        missions.OpenBagPop("NotePop");
        BagPopBase bagPop = GameObject.Find("NotePop(Clone)").GetComponent<BagPopBase>();
        Assert.Same(missions.m_MissionNow, bagPop.missionBase);
        missions.CloseAllPop();
        Assert.False(plain.gameObject.activeSelf);
        Assert.False(bagPop.gameObject.activeSelf);
        Assert.False(UIRoot.Instance.m_PopPanel.gameObject.activeSelf);
        missions.DestroyBagPop("NotePop");
        Assert.True(bagPop == null);

        // A pop left open when the mission restarts no longer counts, so opening and closing one
        // new pop hides the pop panel.
        missions.OpenPop(dark);
        GameManager.Instance.GoTo(MissionName.Mission3);
        PopBase next = Pop("NextPop", false);
        missions.OpenPop(next);
        missions.ClosePop();
        Assert.False(UIRoot.Instance.m_PopPanel.gameObject.activeSelf);

        MissionBase mission = missions.m_MissionNow;
        // ClearAll destroys the open pops and the current mission.
        missions.ClearAll();
        Assert.True(next == null);
        Assert.True(mission == null);
    }

    [Fact]
    public void TheResultWindowShowsOneResultOverTheRectBannerAndGoesOn()
    {
        Play.StartMission(MissionName.Mission4);
        Window_BackUI backUI = Play.Result(true);
        // A second Open while a result shows is ignored, so the success view from Result(true)
        // stays.
        backUI.Open(false);
        Assert.True(backUI.m_SuccessGo.activeSelf);
        Assert.False(backUI.m_FailedGo.activeSelf);
        Assert.Equal("success", SoundManager.Instance.m_ASEffect.clip.name);
        // Sprite 0 on Next marks a mission that goes on. The last mission gets sprite 1, and its
        // Next asks for a rating instead.
        Assert.Same(backUI.m_evaluationSpite[0], backUI.m_Btn_Next.sprite);
        Assert.True(AdManager.Instance.m_MobRectBanner.IsShowing);
        Assert.False(UIRoot.Instance.bottomBanner.gameObject.activeSelf);

        // Over 30 frames, the success mark's x scale reaches both -1 and 1, which shows that it
        // flips back and forth.
        bool flipped = false, unflipped = false;
        for (int i = 0; i < 30; i++)
        {
            Play.Frames(1);
            flipped |= backUI.m_SuccessTrans.localScale.x == -1;
            unflipped |= backUI.m_SuccessTrans.localScale.x == 1;
        }
        Assert.True(flipped && unflipped);

        // Next moves to Mission5 and hides the result window and the rect banner.
        backUI.Btn_Next();
        Assert.Equal(MissionName.Mission5, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.False(backUI.gameObject.activeSelf);
        Assert.False(AdManager.Instance.m_MobRectBanner.IsShowing);
        Assert.False(UIRoot.Instance.rectBanner.gameObject.activeSelf);
        Play.Frames(2);
    }

    [Fact]
    public void AFailureAnimatesRestartsAndTheLastMissionRatesInsteadOfGoingOn()
    {
        Play.StartMission(MissionName.Mission19);
        Window_BackUI backUI = Play.Result(false);
        // The failed text starts at y 0 and after 20 frames has moved down to -80, checked to 3
        // decimal places.
        Assert.Equal(0f, backUI.m_FailedTextTrans.anchoredPosition.y);
        Assert.Equal("failed", SoundManager.Instance.m_ASEffect.clip.name);
        Play.Frames(20);
        Assert.Equal(-80f, backUI.m_FailedTextTrans.anchoredPosition.y, 3);
        MissionBase failed = MissionManager.Instance.m_MissionNow;
        // Restart destroys the failed instance and rebuilds the same mission.
        backUI.Btn_Restart();
        Assert.True(failed == null);
        Assert.Equal(MissionName.Mission19, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.False(backUI.gameObject.activeSelf);

        Play.StartMission(MissionName.Mission20);
        // The same result window is reused for Mission20, the last mission.
        Play.Result(true);
        Assert.Same(backUI.m_evaluationSpite[1], backUI.m_Btn_Next.sprite);
        int mark = Play.Mark();
        backUI.Btn_Next();
        Assert.Contains("OpenURL: " + AppConst.LikeUrl, Play.Since(mark));
        Assert.Equal(MissionName.Mission20, MissionManager.Instance.m_MissionNow.m_MissionName);
        // Home clears the mission and shows the start window.
        backUI.Btn_Home();
        Assert.Null(MissionManager.Instance.m_MissionNow);
        Assert.True(Play.Shown(WindowName.Window_Start));
        Assert.False(backUI.gameObject.activeSelf);
    }
}
