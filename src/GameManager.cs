/*
 * Bootstrap component: Awake starts async loads of every asset bundle in AssetBundleNames, and a
 * coroutine polls until loading ends and then calls Init. Init builds the UI root, initialises the
 * other managers, requests ad settings from a server chosen by system language and opens the start
 * window. The remaining methods move between missions and the start screen through MissionManager
 * and WindowManager, showing ads between missions. OnApplicationPause opens the pause window when
 * the app goes to the background, unless a purchase or ad is running or a back or pause window is
 * already visible.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public bool isPause;
    public static GameManager Instance { get; private set; }
    private void Awake()
    {
        // Set first because HttpRequestManager and MissionManager attach themselves to this object
        // through Instance.
        Instance = this;
        Application.runInBackground = true;
        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        AssetBundleManager.Instance.Init();
        AssetBundleNames[] names = (AssetBundleNames[])Enum.GetValues(typeof(AssetBundleNames));
        for (int i = 0; i < names.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync(names[i]);
        }
        StartCoroutine(WaitForLoadAllAssetBundles());
    }

    public void Init()
    {
        PlayerPrefs.SetInt(MissionName.Mission1.ToString(), 1);
        UIRoot uiRoot = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot")).GetComponent<UIRoot>();
        // UIRoot has to be ready before MissionManager.Init, which reads its mission and pop
        // panels.
        uiRoot.Init();

        WindowManager.Instance.Init();
        MissionManager.Instance.Init();
        SoundManager.Instance.Init();
        LanguageManager.Instance.Init();
        AdManager.Instance.Init();

        switch (Application.systemLanguage)
		{
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
			// Both branches pass true for the failure-default and retry flags, so the callback
			// also runs with a default AdInfo when a request fails.
			HttpRequestManager.Instance.Request<AdInfo>(AppConst.AdUrlCN, info => { ServerBackInfo(info); }, true, true);
            break;
        default:
            HttpRequestManager.Instance.Request<AdInfo>(AppConst.AdUrl, info => { ServerBackInfo(info); }, true, true);
			break;
		}



        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    #region 读取服务器信息后的操作
    [Serializable]
    public class AdInfo
    {
        public bool showInters = true;
        public string chinaView = string.Empty;
        public string moregame = string.Empty;
        public long time = 0;
    }
    void ServerBackInfo(AdInfo info)
    {
        GameDataManager.ServerBackInfo = true;
        GameDataManager.IsShowAd = true;
    }
    #endregion

    IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAssetBundle)
        {
            // Checks once per frame until IsLoadAssetBundle turns false.
            yield return 0;
        }
        Init();
    }

    public void StartMission(MissionName MissionIndex,bool showInter)
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        MissionManager.Instance.OpenMission(MissionIndex);
        // Mission1 opens without an ad; any other mission calls ShowAd.
        if (MissionIndex != MissionName.Mission1)
        {
            AdManager.Instance.ShowAd();
        }
    }

    public void GoNext()
    {
        // The next mission is the current MissionName value plus one, so the enum members must be
        // declared in play order.
        MissionName mission = MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        MissionManager.Instance.OpenMission(mission);
        AdManager.Instance.ShowAd();
        
    }

    public void GoTo(MissionName MissionIndex)
    {
        MissionManager.Instance.OpenMission(MissionIndex);
    }

    public void BackToStart()
    {
        MissionManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    public void GameTimeScale(float Scale, bool isSound = true)
    {
        Time.timeScale = Scale;
        if (isSound)
		{
			// Music and effect pitch follow the time scale, e.g. a scale of 0.5 also halves the
			// pitch.
			SoundManager.Instance.m_ASBGM.pitch =SoundManager.Instance.m_ASEffect.pitch =Scale;
		}
    }



    void OnApplicationPause(bool value)
    {
        // value is true when the app is being paused; resuming, an active purchase or a playing ad
        // leaves the screen unchanged.
        if (!value || IAPManager.Instance.m_IsPurchasing || AdManager.Instance.m_PlayingAd)
        {
            return;
        }

        Window_BackUI wBackUI = WindowManager.Instance.GetWindow<Window_BackUI>(WindowName.Window_BackUI);
        if (wBackUI)
        {
            if (wBackUI.gameObject.activeInHierarchy)
            {
                return;
            }
        }
        
        var window= WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
        if (window)
        {
            if (window.gameObject.activeInHierarchy)
            {
                return;
            }
        }
        WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
    }
}
