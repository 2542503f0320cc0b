/*
 * Singleton component, attached to the GameManager object, that owns the mission objects and the
 * panels and pop-ups shown over them. Init preloads every mission prefab named in MissionName
 * asynchronously into a cache. OpenMission closes the current mission, then instantiates the
 * requested one under the mission panel and opens it. Pop-ups and bag pop-ups are parented to the
 * pop panel and tracked in m_OpenedPops in opening order. The last one opened is closed first, and
 * the dim background stays while any open pop asks for it. Closing a mission destroys it together
 * with all pop instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManager:MonoBehaviour
{
    private static MissionManager m_Instance;
    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }
            return m_Instance;
        }
    }

    public RectTransform m_MissionPanel { get; private set; }
    public RectTransform m_PopPanel { get; private set; }
    /// <summary>
    /// Null when no mission is open; CloseMissionNow dereferences it, so it must be set before that
    /// call.
    /// </summary>
    public MissionBase m_MissionNow { get; private set; }

    private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
    private Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();
    private Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Panels close in reverse opening order; ClosePanel takes the latest.
    /// </summary>
    private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();
    /// <summary>
    /// List order is display order, with the last item on top.
    /// </summary>
    private List<PopBase> m_OpenedPops = new List<PopBase>();

    public void Init()
    {
        m_MissionPanel = UIRoot.Instance.m_MissionPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;
        LoadFinishCallBack callBack = asset =>
        {
            // The lock guards the cache shared with OpenMission; if OpenMission's synchronous load
            // already added the prefab, the async copy is ignored.
            lock (m_MissionPrefabDic)
            {
                if (m_MissionPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_MissionPrefabDic.Add(asset.name, asset as GameObject);
            }
        };
        string[] missions = System.Enum.GetNames(typeof(MissionName));
        for (int i = 0; i < missions.Length; i++)
        {
            // Each prefab is loaded by the exact name of its MissionName member, and OpenMission
            // uses the same string as the cache key.
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, missions[i], callBack));
        }
    }
    /// <summary>
    /// 清除所有物体
    /// </summary>
    public void ClearAll()
    {
        foreach (var item in m_BagPopDic)
        {
            Object.Destroy( item.Value.gameObject);
        }
        foreach (var item in m_MissionDic)
        {
            Object.Destroy(item.Value.gameObject);
        }
        foreach (var item in m_PopDic)
        {
            Object.Destroy(item.Value.gameObject);
        }
        m_BagPopDic.Clear();
        m_MissionDic.Clear();
        m_PopDic.Clear();
        m_OpenedPops.Clear();
    }


    /// <summary>
    /// 开启关卡
    /// </summary>
    /// <param name="Name"></param>
    public void OpenMission(MissionName Name)
    {
        Debug.Log("OpenMission:" + Name);
        if (m_MissionNow != null)
        {
            // Opening any mission first destroys the current one, including its pop-ups.
            CloseMissionNow();
        }
        MissionBase mission = null;
        // CloseMissionNow removes missions from this dictionary, so reopening the same mission
        // instantiates a fresh copy.
        if (!m_MissionDic.TryGetValue(Name,out mission))
        {
            GameObject obj;
            lock (m_MissionPrefabDic)
            {
                if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out obj))
                {
                    // If the async preload has not delivered this prefab yet, it is loaded
                    // synchronously and cached.
                    obj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_MissionPrefabDic.Add(Name.ToString(), obj);
                }
            }
            mission = Instantiate(obj).GetComponent<MissionBase>();
            mission.transform.SetParent(m_MissionPanel,false);
            mission.Init(Name);
            m_MissionDic.Add(Name, mission);
        }
        m_MissionNow = mission;
        mission.Open();
    }
    /// <summary>
    /// 关闭当前关卡
    /// </summary>
    public void CloseMissionNow()
    {
        Debug.Log("CloseMissionNow");
        m_MissionNow.Close();
        // Removing the entry keeps ClearAll and later OpenMission calls from reaching the
        // destroyed object.
        m_MissionDic.Remove(m_MissionNow.m_MissionName);
        Destroy(m_MissionNow.gameObject);
        foreach (var item in m_BagPopDic)
        {
            Destroy(item.Value.gameObject);
        }
        foreach (var item in m_PopDic)
        {
            Destroy(item.Value.gameObject);
        }
        m_BagPopDic.Clear();
        m_PopDic.Clear();
        m_OpenedPops.Clear();
        m_MissionNow = null;
    }
    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="PanelBase"></param>
    public void OpenPanel(PanelBase PanelBase)
    {
        m_PanelCloseStacks.Push(PanelBase);
        // Element 0 of m_IsDrakOpenClose decides whether the change happens behind a black fade:
        // the panel opens once the screen is black, and then the fade is removed.
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Open();
                UIRoot.Instance.HideBlack(false, null);
            });
            return;
        }
        PanelBase.Open();
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void ClosePanel()
    {
        // Stack.Pop throws InvalidOperationException when no panel is open.
        PanelBase PanelBase = m_PanelCloseStacks.Pop();
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack(false, null);
            });
            return;
        }
        PanelBase.Close();
    }
    /// <summary>
    /// 关闭所有界面
    /// </summary>
    public void CloseAllPanel()
    {
        while (m_PanelCloseStacks.Count>0)
        {
            // Closes immediately without the black fade, topmost first.
            m_PanelCloseStacks.Pop().Close();
        }
    }

    /// <summary>
    /// 打开Pop提示面板
    /// </summary>
    /// <param name="PopBase"></param>
    public void OpenPop(PopBase PopBase)
    {
        // Pops are keyed by GameObject name; the first time a pop is seen, it is moved under the
        // pop panel.
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel,false);
        }
        // Removing and then adding moves an already open pop to the top instead of listing it
        // twice.
        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);
        bool hasBg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            // The background shows if any open pop has m_ShowFg, e.g. pops A (false) and B (true)
            // give true whichever is on top.
            hasBg |= m_OpenedPops[i].m_ShowFg;
        }
        // The pop background is sized to the newly opened pop's RectTransform.
        UIRoot.Instance.ShowPops(hasBg, PopBase.GetComponent<RectTransform>().sizeDelta);
        PopBase.Open();
    }
    /// <summary>
    /// 打开背包弹出面板
    /// </summary>
    public void OpenBagPop(string BagPopName)
    {
        BagPopBase bagPop;
        if (!m_BagPopDic.TryGetValue(BagPopName,out bagPop))
        {
            GameObject popObj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            bagPop = Instantiate(popObj).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, bagPop);
            // Init receives the prefab name as its only argument.
            bagPop.Init(new string[] { BagPopName });
            bagPop.transform.SetParent(m_PopPanel,false);
        }
        m_OpenedPops.Remove(bagPop);
        m_OpenedPops.Add(bagPop);
        // Each open rebinds the bag pop to the mission that is current at that moment.
        bagPop.missionBase = m_MissionNow;
        bool hasBg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            hasBg |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(hasBg, bagPop.GetComponent<RectTransform>().sizeDelta);
        bagPop.Open();
    }
    
    /// <summary>
    /// 关闭当前的弹出框
    /// </summary>
    public void ClosePop()
    {
        Debug.Log("m_OpenedPops.Count"+m_OpenedPops.Count);
        if (m_OpenedPops.Count > 0)
        {
            // Closes only the top pop; with an empty list the method just hides the pop layer.
            m_OpenedPops[m_OpenedPops.Count - 1].Close();
            m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
        }
        Debug.Log("===m_OpenedPops.Count" + m_OpenedPops.Count);
        if (m_OpenedPops.Count <= 0)
        {
            UIRoot.Instance.HidePops();
            return;
        }
        bool hasBg = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            hasBg |= m_OpenedPops[i].m_ShowFg;
        }
        // The background is resized to the pop that is now on top.
        UIRoot.Instance.ShowPops(hasBg, m_OpenedPops[m_OpenedPops.Count-1].GetComponent<RectTransform>().sizeDelta);


    }

    public void CloseAllPop()
    {
        // Unlike ClosePop, this closes pops in opening order and then hides the pop layer once.
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            m_OpenedPops[i].Close();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    public void DestroyBagPop(string Name)
    {
        // A later OpenBagPop with this name instantiates a new copy from the prefab.
        if (m_BagPopDic.ContainsKey(Name))
        {
            Destroy(m_BagPopDic[Name].gameObject);
            m_BagPopDic.Remove(Name);
        }
    }
}
