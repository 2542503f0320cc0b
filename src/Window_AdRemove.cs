/*
 * Shows the remove-ads offer window. Init fills the labels from text IDs, shows the store price of
 * the r21_removead product, hides the restore button and sizes the tip panel to fit its text. The
 * buy and restore buttons each pass the request to IAPManager, play a click and then close the
 * window right after the call.
 */
using Stores;
using UnityEngine;
using UnityEngine.UI;

public class Window_AdRemove : WindowBase
{
    public Text m_TipText;
    public Text m_RestoreText;

    public Text m_TipPriceText;
    public Text m_TipInfoText;

    public RectTransform m_TipTrans;

    public GameObject m_RestoreGo;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        
        m_TipText.SetText(TextID.BtnTip);
        m_TipInfoText.SetText(TextID.TipText);
        m_RestoreText.SetText(TextID.BtnRestorePurchase);
        RefreshMoney();

        m_RestoreGo.SetActive(false);
        // The panel height follows the laid-out info text plus 250 units of room, so a text 300
        // high gives a panel 550 high.
        m_TipTrans.sizeDelta=new Vector2(m_TipTrans.sizeDelta.x,m_TipInfoText.preferredHeight+250);
    }

    public void RefreshMoney()
    {
        Debug.Log("pice = "+IAPManager.Instance.GetProductPrice(ProductName.r21_removead.ToString()));
        m_TipPriceText.text = IAPManager.Instance.GetProductPrice(ProductName.r21_removead.ToString());
    }

    public void Btn_BuyAd()
    {
        IAPManager.Instance.BuyProduct(ProductName.r21_removead.ToString());
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
    }

    public void Btn_RestorePurchase()
    {
        IAPManager.Instance.RestoreTransaction();
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
    }
    
}
