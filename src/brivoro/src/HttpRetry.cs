using UnityEngine;
using System.Collections;

// HTTP GET on a coroutine of its owner, tried up to retryTimes times with retryInterval seconds between
// tries; the callback gets the WWW of the first success, or of the last failed try.
public class HttpRetry
{
    public delegate void OnHttpCompleted(WWW www);

    public void HttpGet(MonoBehaviour owner, string url, int retryTimes, float retryInterval, OnHttpCompleted callback)
    {
        owner.StartCoroutine(StartHttpGet(url, retryTimes, retryInterval, callback));
    }

    private IEnumerator StartHttpGet(string url, int retryTimes, float retryInterval, OnHttpCompleted callback)
    {
        if (retryTimes < 1)
        {
            retryTimes = 1;
        }

        WWW www = null;
        for (int i = 1; i <= retryTimes; i++)
        {
            www = new WWW(url);
            yield return www;

            if (www.error == null)
            {
                break;
            }

            Debuger.LogWarning("HttpRetry " + url + " failed (" + i + "/" + retryTimes + "), error:" + www.error);
            if (i < retryTimes)
            {
                yield return new WaitForSeconds(retryInterval);
            }
        }

        if (callback != null)
        {
            callback(www);
        }
    }
}
