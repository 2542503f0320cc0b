using System.Collections;
using UnityEngine;

/// <summary>
/// A coroutine that runs until its request is done, then finishes once.
/// </summary>
public abstract class LoadOperationBase : IEnumerator
{
    protected AsyncOperation m_Request;
    private bool m_Finished;

    public object Current
    {
        get { return null; }
    }

    public bool MoveNext()
    {
        if (!m_Request.isDone)
        {
            return true;
        }
        if (!m_Finished)
        {
            m_Finished = true;
            Finish();
        }
        return false;
    }

    public void Reset()
    {
    }

    protected abstract void Finish();
}
