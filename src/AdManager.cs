using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using DG.Tweening;
using System.Security.Cryptography;
using System.Text;
#if UNITY_ANDROID || UNITY_IPHONE || UNITY_EDITOR
using UnityEngine.Advertisements;
#endif

public class AdManager : MonoBehaviour
{
    internal GoogleMobileAds.Api.BannerView m_MobRectBanner;
    internal GoogleMobileAds.Api.BannerView m_MobBanner;
    private GoogleMobileAds.Api.InterstitialAd m_MobInterstitial;

    enum ADMobInfo
    {
        InterFailedToLoad,
        InterClosed,
        RewardClosed,
        Reward,
        RectBannerLoaded,
        RectBannerFailedToLoad,
        BannerLoaded,
        BannerFailedToLoad,
    }
    Queue<ADMobInfo> m_AdmobInfos = new Queue<ADMobInfo>();

    #region 属性
    private static AdManager m_Instance;
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    #endregion
    private Action m_FinishCallBack;

    private Action m_UnityAdFailedCallBack;

    private Action m_FailedCallBack;

    private GoogleMobileAds.Api.AdSize m_MobRectSize;
    private GoogleMobileAds.Api.AdSize m_MobBannerSize;
    #region 变量

    //是否正在播放广告,防止播放
    internal bool m_PlayingAd;

    //Ad是否加载成功
    internal bool m_MobRectLoaded;

    internal bool m_MobBannerLoaded;

    //是否正在展示Banner
    internal bool m_ShowingBanner;
    internal bool m_ShowingRectBanner;

    #endregion
    AdRequest m_Request;

    private int m_Timer;

    private void Update()
    {
        lock (m_AdmobInfos)
        {
            while (m_AdmobInfos.Count > 0)
            {
                ADMobInfo info = m_AdmobInfos.Dequeue();
                Debug.Log("m_AdmobInfos.Dequeue" + info);
                switch (info)
                { 
                    case ADMobInfo.InterFailedToLoad:
                        CoroutineManager.Instance.DelayStart(10f, () =>
                        {
                            LoadAdmobInter();
                        });
                        break;
                    case ADMobInfo.InterClosed:
                        GameManager.Instance.GameTimeScale(1f, true);
                        LoadAdmobInter();
                        m_PlayingAd = false;
                        break;
                    case ADMobInfo.RewardClosed:
                        GameManager.Instance.GameTimeScale(1f, true);
                        m_PlayingAd = false;
                        break;
                    case ADMobInfo.Reward:
                        if (m_FinishCallBack != null)
                        {
                            m_FinishCallBack();
                        }
                        break;
                    case ADMobInfo.RectBannerLoaded:
                        m_MobRectLoaded = true;
                        if (m_ShowingRectBanner)
                        {
                            m_MobRectBanner.Show();
                        }
                        else
                        {
                            m_MobRectBanner.Hide();
                        }
                        UIRoot.Instance.rectBanner.HiddenBanner();
                        break;
                    case ADMobInfo.RectBannerFailedToLoad:
                        m_MobRectLoaded = false;
                        CoroutineManager.Instance.DelayStart(5f, () =>
                        {
                            LoadAdmobRectBanner();
                        });
                        UIRoot.Instance.rectBanner.ShowBanner();
                        break;
                    case ADMobInfo.BannerLoaded:
                        m_MobBannerLoaded = true;
                        if (m_ShowingBanner)
                        {
                            m_MobBanner.Show();
                        }
                        else
                        {
                            m_MobBanner.Hide();
                        }
                        UIRoot.Instance.bottomBanner.HiddenBanner();
                        break;
                    case ADMobInfo.BannerFailedToLoad:
                        m_MobBannerLoaded = false;
                        CoroutineManager.Instance.DelayStart(5f, () =>
                        {
                            LoadAdMobBanner();
                        });
                        UIRoot.Instance.bottomBanner.ShowBanner();
                        break;
                }
            }
        }
    }

    public void Init()
    {
        Advertisement.Initialize(AppConst.UnityAdId, false);
        m_Request = new AdRequest.Builder().Build();
        float dp = Screen.dpi / 160f;

        m_MobRectSize = new AdSize((int)(620 * UIRoot.Instance.m_Canvas.scaleFactor/dp), (int)(520 * UIRoot.Instance.m_Canvas.scaleFactor / dp));
        m_MobBannerSize = new AdSize(Screen.width, (int)(100 * UIRoot.Instance.m_Canvas.scaleFactor / dp));
        Debug.Log("m_MobRectSize " + m_MobRectSize.Width + "m_MobRectSize.height" + m_MobRectSize.Height
            + "m_MobBannerSize width" + m_MobBannerSize.Width
            + "m_MobBannerSizeheight"+ m_MobBannerSize.Height + "UIRoot.Instance.m_Canvas.scaleFactor" + UIRoot.Instance.m_Canvas.scaleFactor);

        LoadAdMobBanner();
        LoadAdmobRectBanner();
        LoadAdmobInter();

        Vungle.onAdFinishedEvent += onVungleInterFinishedEvent;
        Vungle.init(AppConst.VungleId, AppConst.VungleAdIds);
        Vungle.loadAd(AppConst.VungleAdIds[0]);
        Vungle.loadAd(AppConst.VungleAdIds[1]);
    }

    public void ShowRectBanner ()
    {
        Debug.Log("ShowRectBanner");
        if (GameDataManager.IsBuyAd) return;

        m_ShowingRectBanner = true;
        UIRoot.Instance.rectBanner
            .gameObject.SetActive(true);
        if (m_MobRectLoaded)
        {
            m_MobRectBanner.Show();
        }
        else
        {
            UIRoot.Instance.rectBanner.ShowBanner();
        }
    }

    public void HideRectBanner ()
    {
        Debug.Log("HideRectBanner");
        
        m_MobRectBanner.Hide();
        m_ShowingRectBanner = false;
        UIRoot.Instance.rectBanner
            .gameObject.SetActive(false);
        UIRoot.Instance.rectBanner.HiddenBanner();
    }

    public void ShowBanner ()
    {
        Debug.Log("ShowBanner");
        if (GameDataManager.IsBuyAd) return;

        m_ShowingBanner = true;
        UIRoot.Instance.bottomBanner
           .gameObject.SetActive(true);
        if (m_MobBannerLoaded)
        {
            m_MobBanner.Show();
        }
        else
        {
            UIRoot.Instance.bottomBanner.ShowBanner();
        }
    }

    public void HideBanner ()
    {
        Debug.Log("HideBanner");
        
        m_MobBanner.Hide();
        m_ShowingBanner = false;

        UIRoot.Instance.bottomBanner
           .gameObject.SetActive(false);
        UIRoot.Instance.bottomBanner.HiddenBanner();
    }

    public void LoadAdMobBanner ()
    {
        Debug.Log("LoadAdMobBanner");
        m_MobBannerLoaded = false;
        if (m_MobBanner != null)
        {
            m_MobBanner.Destroy();
        }

        m_MobBanner = new BannerView(AppConst.MobBannerId, AdSize.Banner, AdPosition.Bottom);
        m_MobBanner.OnAdLoaded += OnMobBannerLoaded;
        m_MobBanner.OnAdFailedToLoad += OnMobBannerFailedToLoad;
        m_MobBanner.LoadAd(m_Request);

        m_MobBanner.Hide();
        UIRoot.Instance.bottomBanner.HiddenBanner();
    }

    public void LoadAdmobRectBanner ()
    {
        Debug.Log("LoadAdmobRectBanner");
        m_MobRectLoaded = false;
        if (m_MobRectBanner != null)
        {
            m_MobRectBanner.Destroy();
        }

        m_MobRectBanner = new BannerView(AppConst.MobRectBannerId, m_MobRectSize, AdPosition.Center);
        m_MobRectBanner.OnAdLoaded += OnMobRectBannerLoaded;
        m_MobRectBanner.OnAdFailedToLoad += OnMobRectBannerFailedToLoad;
        m_MobRectBanner.LoadAd(m_Request);

        m_MobRectBanner.Hide();
        UIRoot.Instance.rectBanner.HiddenBanner();
    }

    private void LoadAdmobInter ()
    {
        Debug.Log("Load AdMob Inter");
        if (m_MobInterstitial != null)
        {
            m_MobInterstitial.Destroy();
        }

        m_MobInterstitial = new InterstitialAd(AppConst.MobInterstitialId);
        m_MobInterstitial.OnAdClosed += OnMobInterClosed;
        m_MobInterstitial.OnAdFailedToLoad += OnMobInterFailedToLoad;

        m_MobInterstitial.LoadAd(m_Request);
    }

    public void ShowAd ()
    {
        Debug.Log("ShowAd");
        Debug.Log("ShowAd IsBuyAd" + GameDataManager.IsBuyAd + "GameDataManager.IsShowAd" + GameDataManager.IsShowAd);
        if (GameDataManager.IsBuyAd || !GameDataManager.IsShowAd) return;

        m_UnityAdFailedCallBack = m_FinishCallBack = m_FailedCallBack = null;

        Debug.Log("IsLoaded m_MobInterstitial.Show()" + m_MobInterstitial.IsLoaded());
        if (m_MobInterstitial.IsLoaded())
        {
            m_MobInterstitial.Show();
        }
        else
        {
            Debug.Log("Advertisement.IsReady ");
            Debug.Log("Vungle.isAdvertAvailable(AppConst.VungleAdIds[0]");
            if (Advertisement.IsReady())
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;

                m_UnityAdFailedCallBack = NormalUnityFailed;

                Advertisement.Show(options);
            }
            else if (Vungle.isAdvertAvailable(AppConst.VungleAdIds[0]))
            {
                Vungle.playAd(AppConst.VungleAdIds[0]);
            }
            else
            {
                return;
            }
        }
        Debug.Log("ShowAd .m_PlayingAd " + m_PlayingAd);
        m_Timer = (int)Time.realtimeSinceStartup;
        GameManager.Instance.GameTimeScale(0, true);
        m_PlayingAd = true;
    }

    private void NormalUnityFailed ()
    {
        Debug.Log("NormalUnityFailed");
        if (Vungle.isAdvertAvailable(AppConst.VungleAdIds[0]))
        {
            Debug.Log("NormalUnityFailed  true");
            Vungle.playAd(AppConst.VungleAdIds[0]);
        }
        else
        {
            Debug.Log("NormalUnityFailed  false");
            GameManager.Instance.GameTimeScale(1, true);
            m_PlayingAd = false;
        }
    }

    public void ShowRewardAd (Action FinishCallBack, Action FailedCallBack)
    {
        Debug.Log("ShowRewardAd");

        m_FinishCallBack = FinishCallBack;
        m_FailedCallBack = FailedCallBack;
        // 检验是否有视频奖励.
        // Check if UnityAds ready before calling Show method.
        if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
        {
            Debug.Log("ShowRewardAd IsReady");
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            m_UnityAdFailedCallBack = () =>
            {
                RewardUnityFailed();
            };

            Advertisement.Show(AppConst.UnityRewardPlaceId, options);
        }
        else
        {
            if (!RewardUnityFailed())
            {
                Debug.Log("ShowRewardAd RewardUnityFailed");
                return;
            }
        }
        GameManager.Instance.GameTimeScale(0, true);
        m_PlayingAd = true;
    }

    private bool RewardUnityFailed ()
    {
        Debug.Log("RewardUnityFailed");
        if (Vungle.isAdvertAvailable(AppConst.VungleAdIds[1]))
        {
            Vungle.playAd(AppConst.VungleAdIds[1]);
            Debug.Log("RewardUnityFailed Vungle");
            GameManager.Instance.GameTimeScale(0, true);
        }
        else
        {
            Debug.Log("ShowRewardAd RewardUnityFailed false");
            GameManager.Instance.GameTimeScale(1, true);
            m_PlayingAd = false;
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady(m_FailedCallBack);
            return false;
        }
        return true;
    }

    void HandleShowResult(ShowResult result)
    {
        Debug.Log("OnUnityInter event received." + result);
        switch (result)
        {

            case ShowResult.Finished:
                GameManager.Instance.GameTimeScale(1, true);
                if (m_FinishCallBack != null)
                {
                    m_FinishCallBack();
                }
                m_FinishCallBack = null;
                m_PlayingAd = false;
                break;
            case ShowResult.Skipped:
                GameManager.Instance.GameTimeScale(1, true);
                m_PlayingAd = false;
                break;
            case ShowResult.Failed:
                if (m_UnityAdFailedCallBack != null)
                {
                    m_UnityAdFailedCallBack();
                }
                m_UnityAdFailedCallBack = null;
                break;
        }
    }

    #region AdMOb

    public void OnMobInterFailedToLoad (object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("OnMobInterFailedToLoad  插屏广告失败 " + args.Message);
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.InterFailedToLoad);
        }
    }

    public void OnMobInterClosed(object sender, EventArgs args)
    {
        Debug.Log("OnMobInterClosed");
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.InterClosed);
        }
    }

    public void OnMobRewardClosed (object sender, EventArgs args)
    {
        Debug.Log("OnMobRewardClosed");
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.RewardClosed);
        }
    }

    public void OnMobReward (object sender, EventArgs args)
    {
        Debug.Log("OnMobReward" + sender + "args " + args);

        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.Reward);
        }
    }

    public void OnMobRectBannerLoaded (object sender, EventArgs args)
    {
        Debug.Log("OnMobRectBannerLoaded 方块广告加载成功 ");
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.RectBannerLoaded);
        }
    }

    public void OnMobRectBannerFailedToLoad (object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("OnMobRectBannerFailedToLoad 方块广告加载失败 " + args.Message);
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.RectBannerFailedToLoad);
        }
    }

    public void OnMobBannerLoaded (object sender, EventArgs args)
    {
        Debug.Log("OnMobBannerLoaded  广告加载成功 ");
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.BannerLoaded);
        }
    }

    public void OnMobBannerFailedToLoad (object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("OnMobBannerFailedToLoad 广告加载失败： " + args.Message);
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(ADMobInfo.BannerFailedToLoad);
        }
    }

    #endregion

    #region Vungle

    public void onVungleInterFinishedEvent(string placeId, AdFinishedEventArgs arg)
    {
        Debug.Log(placeId + " onVungleInterFinishedEvent event received." + "IsCompletedView:" + arg.IsCompletedView + "TimeWatched:" + arg.TimeWatched + "WasCallToActionClicked:" + arg.WasCallToActionClicked);
        GameManager.Instance.GameTimeScale(1, true);
        
        if (arg.IsCompletedView)
        {
            if (m_FinishCallBack != null)
            {
                m_FinishCallBack();
            }
            m_FinishCallBack = null;
        }
        else
        {
            if (m_FailedCallBack != null)
            {
                m_FailedCallBack();
            }
            m_FailedCallBack = null;
        }
        m_PlayingAd = false;
    }

    #endregion

    public static string GetAdMobID()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaObject secure = new AndroidJavaObject("android.provider.Settings$Secure");
        string android_id = secure.CallStatic<string>("getString", contentResolver, "android_id");

        return Md5Sum(android_id).ToUpper();
    }

    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // encrypt bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the encrypted bytes back to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

}
