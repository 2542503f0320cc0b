using UnityEngine;

/// <summary>
/// A level. Its puzzle is not in this code.
/// </summary>
public class MissionBase : MonoBehaviour
{
    public MissionName m_MissionName;

    public virtual void Init(MissionName Name)
    {
        m_MissionName = Name;
    }

    /// <summary>
    /// Shows the level and keeps it as the last one played.
    /// </summary>
    public virtual void Open()
    {
        gameObject.SetActive(true);
        GameDataManager.LastMission = (int)m_MissionName;
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
