using UnityEngine.SceneManagement;

/// <summary>
/// Loads a level and calls back once it has loaded.
/// </summary>
public class LoadLevelOperation : LoadOperationBase
{
    private System.Action m_CallBack;

    public LoadLevelOperation(string LevelName, LoadSceneMode LoadMode, System.Action CallBack)
    {
        m_Request = SceneManager.LoadSceneAsync(LevelName, LoadMode);
        m_CallBack = CallBack;
    }

    protected override void Finish()
    {
        if (m_CallBack != null)
        {
            m_CallBack();
        }
    }
}
