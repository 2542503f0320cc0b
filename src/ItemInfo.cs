using UnityEngine;

/// <summary>
/// 道具信息
/// </summary>
public class ItemInfo
{
    public string m_ItemName;
    public ItemType m_ItemType;
    public Sprite m_Sprite;
    /// <summary>
    /// Null for an item that has no big picture.
    /// </summary>
    public Sprite m_BigSprite;

    public ItemInfo(string ItemName, ItemType ItemType)
    {
        m_ItemName = ItemName;
        m_ItemType = ItemType;
    }
}
