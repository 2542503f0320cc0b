/// <summary>
/// Each bundle is a folder under StreamingAssets/AssetBundles/&lt;platform&gt;/ of the same name.
/// </summary>
public enum AssetBundleNames
{
    gamedatas,
    prefabs,
    textures,
    sounds,
}
