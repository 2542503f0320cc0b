/*
 * Fetches a URL in a coroutine, treats the body as Base64-encoded UTF-8 JSON and passes the parsed
 * object to a callback. The component adds itself to the GameManager object on first access. On an
 * error or timeout it can pass a default-constructed object to the callback and start the same
 * request again.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class HttpRequestManager : MonoBehaviour
{
    private static HttpRequestManager m_Instance;
    public static HttpRequestManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
            }
            return m_Instance;
        }
    }

    
    public void Request<T>(string URL, Action<T> FinishCallBack = null, bool FailedDefaultInit = true, bool FailedRequest = true)
    {
        StartCoroutine(RequestCoroutine<T>(URL, FinishCallBack, FailedDefaultInit, FailedRequest));
    }
    private IEnumerator RequestCoroutine<T>(string url, Action<T> finishCallBack, bool FailedDefaultInit, bool FailedRequest)
    {
        float timer = 0;
        string error = string.Empty;
        WWW request = new WWW(url);
        while (true)
        {
            error = request.error;
            // Time.deltaTime is scaled time, so the 10 second limit stretches when Time.timeScale
            // is lowered.
            timer += Time.deltaTime;
            if (request.isDone || !string.IsNullOrEmpty(error))
            {
                break;
            }
            if (timer > 10)
            {
                error = "OverTime!";
                break;
            }
            yield return 0;
        }
        if (request.isDone && string.IsNullOrEmpty(error))
        {
            byte[] data = Convert.FromBase64String(request.text);
            string jsonStr = UTF8Encoding.UTF8.GetString(data);
            Debug.Log(string.Format("Receive:{0}", jsonStr));
            T info = JsonUtility.FromJson<T>(jsonStr);
            if (finishCallBack != null)
            {
                finishCallBack(info);
            }
        }
        else
        {
            Debug.LogError("Request Server Failled : " + error);
            if (FailedDefaultInit)
            {
                Type type = typeof(T);
                // Creates T through its parameterless constructor, so field initialisers supply
                // the defaults, e.g. AdInfo.showInters is true.
                T info = (T)type.Assembly.CreateInstance(type.FullName);
                if (finishCallBack!=null)
                {
                    finishCallBack(info);
                }
            }
            if (FailedRequest)
            {
                // Starts a new coroutine with the same arguments; with FailedRequest true this
                // repeats after every failure, calling the callback each time if FailedDefaultInit
                // is also true.
                Request<T>(url, finishCallBack, FailedDefaultInit, FailedRequest);
            }
        }
    }
}
