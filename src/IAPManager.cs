/*
 * Unity IAP store listener kept as a lazily created singleton. Init registers every ProductName
 * entry with the store, and the store then calls OnInitialized or OnInitializeFailed. Buying or
 * restoring shows a loading overlay, sets m_IsPurchasing and starts a 60 second "PurchaseFailed"
 * coroutine. Store callbacks cancel that timer, close the overlay and start "DelayShowPause",
 * which clears m_IsPurchasing three seconds later. GameManager reads m_IsPurchasing so it does not
 * open the pause window while a purchase is in progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class IAPManager : IStoreListener
{
    private static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Set only by OnInitialized; each public call that needs the controller checks it first.
    /// </summary>
    private bool m_Inited = false;
    private IStoreController m_controller;
    private IExtensionProvider m_extensions;
    /// <summary>
    /// Stays true until DelayShowPause finishes, so pause events arriving just after the store
    /// responds are still ignored by GameManager.
    /// </summary>
    internal bool m_IsPurchasing;

    /// <summary>
    /// 初始购买配置
    /// </summary>
    public void Init()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        string[] names = System.Enum.GetNames(typeof(ProductName));
        // Whichever ProductName entry is declared first is registered as non-consumable; every
        // later entry is consumable.
        builder.AddProduct(names[0], ProductType.NonConsumable);
        for (int i = 1; i < names.Length; i++)
        {
            builder.AddProduct(names[i], ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    /// <param name="ProductId"></param>
    public void BuyProduct(string ProductId)
    {
        // Before initialisation the call only starts Init and drops this purchase, so the caller
        // has to try again.
        if (!m_Inited)
        {
            Init();
            return;
        }
        UIRoot.Instance.ShowTransLoading();
        // Cancels a pending reset so an earlier timer cannot clear m_IsPurchasing during this
        // purchase.
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        m_IsPurchasing = true;
        // After 60 seconds this shows a connection-failed window, unless a store callback removes
        // the coroutine first.
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(60));
        m_controller.InitiatePurchase(ProductId);
    }

    /// <summary>
    /// 获取商品价格
    /// </summary>
    /// <param name="ProductId"></param>
    /// <returns></returns>
    public string GetProductPrice(string ProductId)
    {
        if (!m_Inited)
        {
            Init();
            return string.Empty;
        }
        // Linear search over all registered products; an unknown id returns an empty string.
        Product[] productArr = m_controller.products.all;
        Debug.Log("==============获取到的产品数量===================" + productArr.Length);
        for (int i = 0; i < productArr.Length; i++)
        {
            if (productArr[i].definition.id.Equals(ProductId))
            {
                Debug.Log("=============ProductId:"+ProductId+"  =================Price:" + productArr[i].metadata.localizedPriceString);
                return productArr[i].metadata.localizedPriceString;
            }
        }
        return string.Empty;
    }

	/// <summary>
	/// 恢复购买
	/// </summary>
    public void RestoreTransaction()
    {
        Debug.Log("准备恢复购买。。。。。。。。。");
        UIRoot.Instance.ShowTransLoading();
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(60));
        m_IsPurchasing = true;
        // Restore results arrive in this callback, which shows success or failure text, closes the
        // overlay and schedules the m_IsPurchasing reset.
        m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            Debug.Log("恢复购买。。。。。。。。。");
            if (result)
            {
                UIRoot.Instance.ShowFloatingText(TextID.RestoreSuccess, true);
            }
            else
            {
                UIRoot.Instance.ShowFloatingText(TextID.RestoreFailed, true);
            }
            UIRoot.Instance.CloseLoading(false);
            CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        });
    }

    public void ProcessPurchase(string ProductId)
    {
        // Ad removal saves the persisted flag and refreshes the ad controls on the start and
        // common windows if they exist; any other product only shows a success message.
        if (ProductId.Equals(ProductName.r21_removead.ToString()))
        {
            GameDataManager.IsBuyAd = true;
            UIRoot.Instance.ShowFloatingText(TextID.BtnRemoveAd, true);

            Window_Start startWindow = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            if (startWindow)
            {
                startWindow.updateAdState();
            }
            Window_Common windowCommon = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (windowCommon)
            {
                windowCommon.UpdateAdButton();
            }
        }
        else
        {
            UIRoot.Instance.ShowFloatingText(TextID.PurchaseSuccess, true);
        }
    }
    
    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("IAP初始化成功............");
        this.m_controller = controller;
        this.m_extensions = extensions;
        m_Inited=true;

        // Refreshes the ad-removal window, because GetProductPrice no longer returns empty strings
        // now that the controller is set.
        var window= WindowManager.Instance.GetWindow<Window_AdRemove>(WindowName.Window_AdRemove);

        if (window!=null)
            window.RefreshMoney();

    }

    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
        m_Inited = false;
        if (error == InitializationFailureReason.PurchasingUnavailable)
        {
            Debug.Log("手机设置了禁止APP内购");
        }
        Debug.Log("IAP初始化失败............");
    }

    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
    {
        ProcessPurchase(e.purchasedProduct.definition.id);
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        UIRoot.Instance.CloseLoading(false);
        Debug.Log("购买成功 == " + PurchaseProcessingResult.Complete);
        // Complete tells Unity IAP that the purchase is handled and need not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("支付失败失败");
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.storeSpecificId, p));

        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        UIRoot.Instance.CloseLoading(false);
        UIRoot.Instance.ShowFloatingText(TextID.PurchaseFailed, true);
    }


    /// <summary>
    /// The body runs only if no store callback removed this coroutine during the wait.
    /// </summary>
    IEnumerator PurchaseFailed(float time)
    {
        yield return new WaitForSeconds(time);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowConnectionFailed();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
    }

    IEnumerator DelayShowPause()
    {
        // Three seconds after the store responds, pauses are handled normally again.
        yield return new WaitForSeconds(3);
        m_IsPurchasing = false;
    }
}
