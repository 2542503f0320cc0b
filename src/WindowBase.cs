using System;
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public WindowName m_WindowName;

    /// <summary>
    /// Runs once on the window's next close.
    /// </summary>
    protected Action m_CloseCallBack;

    /// <summary>
    /// Once, when the window is first built.
    /// </summary>
    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
    }

    /// <summary>
    /// On each open.
    /// </summary>
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        Action callBack = m_CloseCallBack;
        m_CloseCallBack = null;
        if (callBack != null)
        {
            callBack();
        }
    }

    public void Btn_Close()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
    }
}
