/// <summary>
/// The numbers in the third column of gamedatas/BagItems.
/// </summary>
public enum ItemType
{
    Tool = 1,
    Clue = 2,
}
