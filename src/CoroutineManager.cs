/*
 * Runs coroutines on one component that is added to the game manager's object on first use, either
 * under a name, where a new one stops and replaces the old, or as delays that call an action after
 * some frames or seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{

    #region 属性


    private static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }



    #endregion

    #region 变量




    /// <summary>
    /// Holds only named coroutines, and an entry stays here after its coroutine ends on its own.
    /// </summary>
    private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();



    #endregion

    #region 添加/移除协程

    public void AddCoroutine (string name, IEnumerator action)
    {
        // Stopping any coroutine under the same name first keeps Add from throwing on a duplicate
        // key.
        RemoveCoroutine(name);
        Coroutine court = StartCoroutine(action);
        m_Coroutines.Add(name, court);
    }

    public void RemoveCoroutine (string name)
    {
        Coroutine court;
        if (m_Coroutines.TryGetValue(name, out court))
        {
            StopCoroutine(court);
            m_Coroutines.Remove(name);
        }
    }

    public void DelayStart (int Frame, System.Action Action)
    {
        StartCoroutine(Delay(Frame, Action));
    }

    public void DelayStart (float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    /// <summary>
    /// With Frame 0 the action runs at once, inside the StartCoroutine call; with 3 it runs three
    /// frames later.
    /// </summary>
    IEnumerator Delay (int Frame, System.Action Action)
    {
        for (int i = 0; i < Frame; i++)
            yield return null;
        Action();
    }

    IEnumerator Delay (float Time, System.Action Action)
    {
        // WaitForSeconds counts scaled time, so while the time scale is 0 the action is held back.
        yield return new WaitForSeconds(Time);
        Action();
    }

    #endregion
}
