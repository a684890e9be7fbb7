/*
 * Runs one Unity WWW download at a time as a coroutine on the owner MonoBehaviour, either a plain
 * GET or a versioned, cached asset bundle load, and hands the finished WWW to the caller's
 * callback.
 */
using UnityEngine;

public class WWWRequest
{
    private MonoBehaviour _owner;
    private OnHttpCompleted _onCompleted;
    private bool _working;

    public delegate void OnHttpCompleted(WWW www);

    public WWWRequest(MonoBehaviour owner)
    {
        _owner = owner;
    }

    public void HttpGet(string url, OnHttpCompleted callback)
    {
        // A second request while one is running is logged and dropped, and its callback is never
        // invoked.
        if (_working)
        {
            Debuger.LogError("WWWRequest is working, HttpGet will be cancelled");
            return;
        }
        _working = true;
        _onCompleted = callback;
        _owner.StartCoroutine(StartHttpGet(url));
    }

    public void LoadAssetBundle(string url, int version, OnHttpCompleted callback)
    {
        if (_working)
        {
            Debuger.LogError("WWWRequest is working, LoadAssetBundle will be cancelled");
            return;
        }
        _working = true;
        _onCompleted = callback;
        _owner.StartCoroutine(StartLoadAssetBundle(url, version));
    }

    private System.Collections.IEnumerator StartHttpGet(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        DoCallback(www);
    }
    private System.Collections.IEnumerator StartLoadAssetBundle(string url, int version)
    {
        // A cached bundle with this version is reused instead of being downloaded again.
        WWW www = WWW.LoadFromCacheOrDownload(url, version);
        yield return www;
        DoCallback(www);
    }

    private void DoCallback(WWW www)
    {
        // State is reset before the callback runs, so the callback can start another request on
        // this instance.
        _working = false;
        OnHttpCompleted callback = _onCompleted;
        _onCompleted = null;
        callback(www);
    }
}
