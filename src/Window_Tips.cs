/*
 * Shows the running mission's hint picture, loaded from the textures bundle on each open so that
 * it follows whichever mission is current; a caller may set the close callback, which WindowBase
 * runs once on the next close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The current mission's hint: a picture named after the mission, e.g. Mission1Tip.
/// </summary>
public class Window_Tips : WindowBase
{
    public Text m_TitleText;
    public Image m_TipImage;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_TitleText.SetText(TextID.BtnTip);
    }

    public override void Open()
    {
        base.Open();
        m_TipImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, MissionManager.Instance.m_MissionNow.m_MissionName + "Tip");
        Debug.Log("Tip:" + m_TipImage.sprite.name);
    }

    public void SetCloseCallBack(Action CloseCallBack)
    {
        m_CloseCallBack = CloseCallBack;
    }
}
