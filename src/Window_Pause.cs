using UnityEngine.UI;

/// <summary>
/// Game time stands while it is open; its close button resumes.
/// </summary>
public class Window_Pause : WindowBase
{
    public Text m_ResumeText;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_ResumeText.SetText(TextID.BtnResume);
    }

    public override void Open()
    {
        base.Open();
        GameManager.Instance.GameTimeScale(0, true);
    }

    public override void Close()
    {
        base.Close();
        GameManager.Instance.GameTimeScale(1, true);
    }
}
