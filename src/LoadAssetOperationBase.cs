/// <summary>
/// An operation that loads an asset.
/// </summary>
public abstract class LoadAssetOperationBase : LoadOperationBase
{
}
