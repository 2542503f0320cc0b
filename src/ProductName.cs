/// <summary>
/// The store's products; the first is the non-consumable, the rest are consumables.
/// </summary>
public enum ProductName
{
    r21_removead,
}
