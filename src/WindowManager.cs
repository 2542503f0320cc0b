using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens each window from the prefab of its name, once, under UIRoot, and shows it again on each
/// later open.
/// </summary>
public class WindowManager
{
    private static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new WindowManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();
    private Transform m_WindowRoot;

    public void Init()
    {
        m_WindowRoot = UIRoot.Instance.transform;
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (!m_Windows.TryGetValue(Name, out window))
        {
            GameObject obj = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString()));
            obj.name = Name.ToString();
            obj.transform.SetParent(m_WindowRoot, false);
            window = obj.GetComponent<WindowBase>();
            m_Windows.Add(Name, window);
            window.Init(Name);
        }
        Debug.Log("OpenWindow:" + Name);
        window.Open();
        return window as T;
    }

    /// <summary>
    /// A window that was never opened, or is closed already, is left as it is.
    /// </summary>
    public void CloseWindow(WindowName Name)
    {
        WindowBase window;
        if (m_Windows.TryGetValue(Name, out window) && window.gameObject.activeSelf)
        {
            window.Close();
        }
    }

    /// <summary>
    /// Null for a window that was never opened.
    /// </summary>
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        m_Windows.TryGetValue(Name, out window);
        return window as T;
    }
}
