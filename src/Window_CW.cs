using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The confirm window: a message, with a cancel button where there is something to confirm. The
/// close callback runs when the window closes, or, once a hint is given, when Window_Tips closes.
/// </summary>
public class Window_CW : WindowBase
{
    public Text m_ContentText;
    public Text m_ConfirmText;
    public Text m_CancelText;
    public GameObject m_CancelGo;

    private Action<Action> m_ConfirmAction;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_ConfirmText.SetText(TextID.BtnConfirm);
        m_CancelText.SetText(TextID.BtnCancel);
    }

    public void ShowAdNotReady(Action CloseCallBack)
    {
        Show(TextID.AdNotReady, null, CloseCallBack);
    }

    public void ShowConnectionFailed()
    {
        Show(TextID.ConnectionFailed, null, null);
    }

    public void ShowAppraiseConfirm(Action CloseCallBack)
    {
        Show(TextID.AppraiseConfirm, Appraise, CloseCallBack);
    }

    public void ShowADConfirm(Action CloseCallBack)
    {
        Show(TextID.ADConfirm, WatchAd, CloseCallBack);
    }

    private void Show(TextID Id, Action<Action> ConfirmAction, Action CloseCallBack)
    {
        m_ContentText.SetText(Id);
        Debug.Log("Window_CW:" + m_ContentText.text);
        m_CancelGo.SetActive(ConfirmAction != null);
        m_ConfirmAction = ConfirmAction;
        m_CloseCallBack = CloseCallBack;
    }

    public void Btn_Confirm()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Action<Action> confirmAction = m_ConfirmAction;
        Action closeCallBack = m_CloseCallBack;
        if (confirmAction == null)
        {
            Close();
            return;
        }
        // The hint window takes the close callback on.
        m_CloseCallBack = null;
        Close();
        confirmAction(closeCallBack);
    }

    /// <summary>
    /// Rating gives the hint.
    /// </summary>
    private void Appraise(Action CloseCallBack)
    {
        Application.OpenURL(AppConst.LikeUrl);
        GameDataManager.IsApprise = true;
        ShowTips(CloseCallBack);
    }

    /// <summary>
    /// A reward ad watched through gives the hint.
    /// </summary>
    private void WatchAd(Action CloseCallBack)
    {
        AdManager.Instance.ShowRewardAd(() => ShowTips(CloseCallBack), CloseCallBack);
    }

    private static void ShowTips(Action CloseCallBack)
    {
        GameDataManager.IsGetTip = true;
        WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips).SetCloseCallBack(CloseCallBack);
    }
}
