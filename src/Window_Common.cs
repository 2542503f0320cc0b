using UnityEngine;

/// <summary>
/// The bar over a running mission.
/// </summary>
public class Window_Common : WindowBase
{
    public GameObject m_RemoveAdGo;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        UpdateAdButton();
    }

    /// <summary>
    /// The remove-ads button goes once ads are removed.
    /// </summary>
    public void UpdateAdButton()
    {
        m_RemoveAdGo.SetActive(!GameDataManager.IsBuyAd);
    }

    /// <summary>
    /// Closes the bag that the bar opens.
    /// </summary>
    public void Btn_OtherClose()
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
    }
}
