using UnityEngine;
using System.IO;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads bundles from StreamingAssets/AssetBundles/&lt;platform&gt;/ and tracks each bundle by
/// name, either loaded or still pending.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    static private AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }

    public const string AssetBundlesFolderName = "AssetBundles";

    private string m_LoadingAssetPath;

    private Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();

    private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

    private AssetBundleManifest m_AssetBundleManifest = null;

    /// <summary>
    /// True while any asynchronous bundle load is still pending; Update clears each entry once its
    /// request is done.
    /// </summary>
    public bool IsLoadAssetBundle
    {
        get
        {
            return m_AssetBundleRequests.Count > 0;
        }
    }

    /// <summary>
    /// Gives the folder and manifest name for the running platform; any other platform, such as the
    /// editor, gets "Android" in an Android build and null in any other.
    /// </summary>
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";
        }
#if UNITY_ANDROID
        return "Android";
#else
        return null;
#endif
    }

    public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
    {
        LoadedAssetBundle = null;
        if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
        {
            return false;
        }
        return true;
    }

    public void Init()
    {
        m_LoadingAssetPath = Path.Combine(Application.streamingAssetsPath, AssetBundlesFolderName);
        // The trailing slash lets bundle names be appended straight onto the path, e.g.
        // ".../AssetBundles/Android/" + "Android".
        m_LoadingAssetPath = Path.Combine(m_LoadingAssetPath, GetPlatformName())+ "/";
        // The manifest bundle has the same name as the platform folder.
        AssetBundle bundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName());
        m_AssetBundleManifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
    }

    /// <summary>
    /// Returns null when the bundle is already loaded. A name that is already pending returns the
    /// same request, so a bundle is never requested twice.
    /// </summary>
    public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
    {
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return null;
        }
        AssetBundleCreateRequest request;
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            return request;
        }
        request = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName);
        m_AssetBundleRequests.Add(assetBundleName, request);
        return request;
    }

    /// <summary>
    /// Returns without loading when the bundle is already loaded or pending. A pending bundle only
    /// appears as loaded after a later Update.
    /// </summary>
    public void LoadAssetBundle(AssetBundleNames assetBundleName)
    {
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return;
        }
        AssetBundleCreateRequest request;
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            return;
        }
        AssetBundle bundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);
        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(bundle));
    }

    /// <summary>
    /// Moves finished async requests into the loaded set once per frame.
    /// </summary>
    void Update()
    {
        List<AssetBundleNames> deleteRequestList = new List<AssetBundleNames>();
        foreach (KeyValuePair<AssetBundleNames, AssetBundleCreateRequest> kv in m_AssetBundleRequests)
        {
            if (kv.Value.isDone)
            {
                //完成
                m_LoadedAssetBundles.Add(kv.Key, new LoadedAssetBundle(kv.Value.assetBundle));
                deleteRequestList.Add(kv.Key);
            }
        }
        // Removal happens after the loop because a Dictionary cannot be changed while it is being
        // enumerated.
        for (int i = 0; i < deleteRequestList.Count; i++)
        {
            m_AssetBundleRequests.Remove(deleteRequestList[i]);
        }
    }

    /// <summary>
    /// 加载指定的资源
    /// </summary> 
    public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : UnityEngine.Object
    {
        LoadedAssetBundle loadedAssetBundle;
        // Works only on bundles that are already loaded; a pending bundle logs an error and gives
        // null.
        if (GetLoadedAssetBundle(AssetBundleName, out loadedAssetBundle))
        {
            return loadedAssetBundle.m_AssetBundle.LoadAsset<T>(AssetName);
        }
        Debug.LogError("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName);
        return null;
    }

    /// <summary>
    /// 异步加载指定的资源
    /// </summary>
    public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null ) where T : UnityEngine.Object
    {
        LoadAssetOperationBase loadOperation = null;
        LoadedAssetBundle loadedAssetBundle;
        // Returns null when the bundle is not loaded yet, and the callback is then never run.
        if (GetLoadedAssetBundle(AssetBundleName, out loadedAssetBundle))
        {

            loadOperation = new LoadAssetOperation(loadedAssetBundle.m_AssetBundle.LoadAssetAsync<T>(AssetName), CallBack); 
        }
        return loadOperation;
    }

    /// <summary>
    /// 加载指定场景
    /// </summary>
    public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
    {
        // The bundle must be loaded first so the scene it holds can be found by name.
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            SceneManager.LoadScene(LevelName, LoadMode);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
        }
    }

    /// <summary>
    /// 异步
    /// </summary>
    public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single, System.Action CallBack = null)
    {
        LoadOperationBase loadOperation = null;
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            loadOperation = new LoadLevelOperation(LevelName, LoadMode, CallBack);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName.ToString());
        }
        return loadOperation;
    }
}
