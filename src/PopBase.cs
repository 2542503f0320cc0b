using UnityEngine;

/// <summary>
/// A pop over a level, opened and closed through MissionManager.
/// </summary>
public class PopBase : MonoBehaviour
{
    /// <summary>
    /// Whether the dark background shows behind it.
    /// </summary>
    public bool m_ShowFg;

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
