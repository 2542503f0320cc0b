using UnityEngine;

/// <summary>
/// A bundle that has finished loading.
/// </summary>
public class LoadedAssetBundle
{
    public AssetBundle m_AssetBundle;

    public LoadedAssetBundle(AssetBundle AssetBundle)
    {
        m_AssetBundle = AssetBundle;
    }
}
