/*
 * Holds a bundle request; once LoadOperationBase sees it done, Finish runs a single time and
 * passes its asset to the callback, and a null callback drops it.
 */
using UnityEngine;

/// <summary>
/// Hands the loaded asset to its callback.
/// </summary>
public class LoadAssetOperation : LoadAssetOperationBase
{
    private LoadFinishCallBack m_CallBack;

    public LoadAssetOperation(AssetBundleRequest Request, LoadFinishCallBack CallBack)
    {
        m_Request = Request;
        m_CallBack = CallBack;
    }

    protected override void Finish()
    {
        if (m_CallBack != null)
        {
            m_CallBack(((AssetBundleRequest)m_Request).asset);
        }
    }
}
