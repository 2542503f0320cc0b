/*
 * Static store for game settings and progress kept in PlayerPrefs as integer flags, plus a table
 * of bag-item definitions read once from the "BagItems" JSON in the gamedatas asset bundle. The
 * static constructor runs on first access to any member, so the asset bundles must already be
 * loaded by then. GetItemInfo turns a stored row into an ItemInfo with its sprites. Booleans are
 * stored as 1 or 0, and each getter supplies its own default when the key is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    /// <summary>
    /// Keyed by column 0 of each row; GetItemInfo reads column 1 as the sprite name, column 2 as
    /// the ItemType number and column 3 as an optional large sprite name.
    /// </summary>
    private static Dictionary<string, string[]> m_BagItemDic = new Dictionary<string,string[]>();
    public static bool ServerBackInfo = false;
    public static bool IsShowAd = true;
    
    static GameDataManager()
    {
        TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems");
        GameDatas gameDatas = JsonUtility.FromJson<GameDatas>(asset.text);
        for (int i = 0; i < gameDatas.Infos.Length; i++)
        {
            // Add throws on a repeated column-0 key, and an exception here makes the static
            // constructor fail for every later access to the class.
            m_BagItemDic.Add(gameDatas.Infos[i].Texts[0], gameDatas.Infos[i].Texts);
        }
    }
    /// <summary>
    /// 每个场景是否操作
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public static bool GetOperationData(string Key)
    {
        // The stored key is "Operation" joined to the given key, e.g. "A" gives "OperationA"; a
        // key never saved reads as 0, so false.
        return PlayerPrefs.GetInt("Operation" + Key, 0) == 1;
    }
    /// <summary>
    /// 每个场景是否操作
    /// </summary>
    /// <param name="Key"></param>
    public static void SaveOperationData(string Key)
    {
        PlayerPrefs.SetInt("Operation" + Key, 1);
    }
    /// <summary>
    /// 最后一次进入的关卡
    /// </summary>
    public static int LastMission
    {
        // -1 means no level has been entered yet.
        get { return PlayerPrefs.GetInt("LastMission", -1);}
        set { PlayerPrefs.SetInt("LastMission", value);}
    }
    /// <summary>
    /// 获取道具信息
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public static ItemInfo GetItemInfo(string ItemName)
    {
        string[] arrs;
        if (m_BagItemDic.TryGetValue(ItemName, out arrs)) 
        {
            ItemInfo itemInfo = new ItemInfo(ItemName, (ItemType)int.Parse(arrs[2]));
            itemInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, arrs[1]);
            if (!string.IsNullOrEmpty(arrs[3]))
            {
                itemInfo.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, arrs[3]);
            }
            return itemInfo;
        }
        Debug.LogError("没有道具:" + ItemName + "的信息");
        return null;
    }
    /// <summary>
    /// 该关是否已获得提示
    /// </summary>
    /// <returns></returns>
    public static bool IsGetTip
    {
        // The key is built from the current mission's name, so MissionManager must have a mission
        // open when this is read or written.
        get { return PlayerPrefs.GetInt(MissionManager.Instance.m_MissionNow.m_MissionName + "Tip", 0) == 1;}
        set { PlayerPrefs.SetInt(MissionManager.Instance.m_MissionNow.m_MissionName + "Tip", value ? 1 : 0); }
    }
    /// <summary>
    /// 是否购买了去广告服务
    /// </summary>
    public static bool IsBuyAd
    {
        get { return PlayerPrefs.GetInt(ProductName.r21_removead.ToString(), 0) == 1; }
        set { PlayerPrefs.SetInt(ProductName.r21_removead.ToString(), 1); }
    }
    /// <summary>
    /// 是否给过好评
    /// </summary>
    /// <returns></returns>
    public static bool IsApprise
    {
        get { return PlayerPrefs.GetInt("IsApprise", 0) == 1; }
        set { PlayerPrefs.SetInt("IsApprise", value ? 1 : 0); }
    }
    /// <summary>
    /// 声音是否开启
    /// </summary>
    public static bool IsOpenSound
    {
        // Sound counts as on until it is switched off once.
        get { return PlayerPrefs.GetInt("Sound", 1) == 1; }
        set { PlayerPrefs.SetInt("Sound", value ? 1 : 0); }
    }
    /// <summary>
    /// 语言
    /// </summary>
    public static int Language
    {
        // -1 marks an unset language; LanguageManager.Init replaces it with a detected column
        // index and saves it.
        get { return PlayerPrefs.GetInt("Language", -1); }
        set { PlayerPrefs.SetInt("Language", value); }
    }
}
