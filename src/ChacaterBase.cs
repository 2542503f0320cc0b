/*
 * Counts scaled seconds in m_timer; subclasses that override Update must call base.Update to keep
 * counting.
 */
using UnityEngine;

public class ChacaterBase : MonoBehaviour
{
    public ChacaterName m_ChacaterName;
    protected float m_timer;
    protected virtual void Update()
    {
        m_timer += Time.deltaTime;
    }
}
