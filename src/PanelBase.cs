using UnityEngine;

/// <summary>
/// A panel of a level, opened and closed through MissionManager.
/// </summary>
public class PanelBase : MonoBehaviour
{
    /// <summary>
    /// Whether the panel opens and closes behind the black fade.
    /// </summary>
    public bool[] m_IsDrakOpenClose = new bool[2];

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
