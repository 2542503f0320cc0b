using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Text m_StartText;
    public Text m_RemoveAdText;
    public GameObject m_RemoveAdGo;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_StartText.SetText(TextID.BtnStart);
        m_RemoveAdText.SetText(TextID.BtnRemoveAd);
        updateAdState();
    }

    /// <summary>
    /// The remove-ads button goes once ads are removed.
    /// </summary>
    public void updateAdState()
    {
        m_RemoveAdGo.SetActive(!GameDataManager.IsBuyAd);
    }

    /// <summary>
    /// Goes on from the last mission played, else from the first.
    /// </summary>
    public void Btn_Start()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        int lastMission = GameDataManager.LastMission;
        GameManager.Instance.StartMission(lastMission < 0 ? MissionName.Mission1 : (MissionName)lastMission, true);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
    }

    public void Btn_RemoveAd()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_AdRemove>(WindowName.Window_AdRemove);
    }
}
