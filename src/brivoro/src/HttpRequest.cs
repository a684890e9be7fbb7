/*
 * Fetches a URL as UTF-8 text, either asynchronously through HttpGet with a completion handler or
 * synchronously through SyncGet. HttpGet replaces any running request, wraps the new one in a
 * RequestTask and passes that task as the async state. As a result, GetResponseCallback and the
 * chained GetReadCallback reads always work on their own task, even after a newer one has started.
 * Chunks are decoded into the task's Content. End of stream and every failure go through
 * CallDelegate, which takes the handler under the lock, closes the stream and queues a single call
 * on ThreadEventDispatcher. Abort detaches the handler, so an aborted task finishes silently.
 */
using UnityEngine;
using System;
using System.Text;
using System.Net;
using System.IO;

public class HttpRequest
{
    public delegate void CompletedHandler(string content, HttpStatusCode errorCode);

    /// <summary>
    /// Holds all per-request state, so an aborted or replaced request keeps its own buffers and
    /// cannot write into its successor.
    /// </summary>
    class RequestTask
    {
        public CompletedHandler OnCompleted;
        public HttpWebRequest Request;
        public Stream CurrentStream;
        public byte[] ContentBuffer = new byte[64 * 1024];
        public string Content = string.Empty;
        /// <summary>
        /// A stateful decoder holds the bytes of a multi-byte UTF-8 character split across two
        /// reads, for example a 3-byte character arriving as 2 bytes then 1, and emits the
        /// character once it is complete.
        /// </summary>
        public Decoder ContentDecoder = Encoding.UTF8.GetDecoder();
        /// <summary>
        /// Large enough for the characters of any one 64 KB chunk plus a character carried over by
        /// the decoder.
        /// </summary>
        public char[] CharBuffer = new char[Encoding.UTF8.GetMaxCharCount(64 * 1024)];
        public int ContentLength;
        public float Progress;
    }

    private RequestTask mCurrentTask;
    /// <summary>
    /// Static, so one lock is shared by every HttpRequest instance. It guards mCurrentTask and each
    /// task's OnCompleted.
    /// </summary>
    private static readonly object mLockObject = new object();

    /// <summary>
    /// Aborts a still-running request when the instance is collected.
    /// </summary>
    ~HttpRequest()
    {
        Abort();
    }

    public float progress
    {
        get
        {
            lock (mLockObject)
            {
                if (mCurrentTask != null)
                {
                    return mCurrentTask.Progress;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Aborts the previous task first, so at most one task per instance has a live handler. A
    /// failure while creating the request is reported as NotFound through the normal failure path.
    /// </summary>
    public void HttpGet(string url, CompletedHandler onCompleted)
    {
        Abort();
        RequestTask task = new RequestTask();
        task.OnCompleted = onCompleted;

        try
        {
            task.Request = WebRequest.Create(url) as HttpWebRequest;
            task.Request.KeepAlive = true;
            task.Request.AllowAutoRedirect = true;
            task.Request.Proxy = null;
            task.Request.Method = "GET";
            lock (mLockObject)
            {
                mCurrentTask = task;
            }
            task.Request.BeginGetResponse(new AsyncCallback(GetResponseCallback), task);
        }
        catch (Exception ex)
        {
            Debuger.Log(ex.Message);
            OnFailure(task, HttpStatusCode.NotFound);
            return;
        }
    }

    /// <summary>
    /// Clearing OnCompleted under the lock is what keeps the aborted task's late callbacks from
    /// invoking the handler. The abort itself makes its pending EndGetResponse or EndRead throw.
    /// </summary>
    public void Abort()
    {
        lock (mLockObject)
        {
            if (mCurrentTask != null)
            {
                mCurrentTask.OnCompleted = null;
                mCurrentTask.Request.Abort();
            }
            mCurrentTask = null;
        }
    }

    /// <summary>
    /// Blocks until the whole body is read and appends it to ret, so any text already in ret stays
    /// in front. Returns OK on success, the server status for HTTP errors, and NotFound for
    /// WebExceptions without a response. Other exceptions propagate after the finally block closes
    /// everything.
    /// </summary>
    public static HttpStatusCode SyncGet(string url, ref string ret)
    {
        HttpWebRequest request = null;
        HttpWebResponse response = null;
        Stream responseStream = null;
        try
        {
            request = WebRequest.Create(url) as HttpWebRequest;
            request.KeepAlive = true;
            request.AllowAutoRedirect = true;
            request.Proxy = null;
            request.Method = "GET";

            response = request.GetResponse() as HttpWebResponse;
            if (response != null)
            {
                responseStream = response.GetResponseStream();
                if (responseStream != null)
                {
                    byte[] contentBuffer = new byte[64 * 1024];
                    Decoder decoder = Encoding.UTF8.GetDecoder();
                    char[] charBuffer = new char[Encoding.UTF8.GetMaxCharCount(contentBuffer.Length)];
                    int bytesRead = responseStream.Read(contentBuffer, 0, contentBuffer.Length);
                    while (bytesRead > 0)
                    {
                        ret += new string(charBuffer, 0, decoder.GetChars(contentBuffer, 0, bytesRead, charBuffer, 0));
                        bytesRead = responseStream.Read(contentBuffer, 0, contentBuffer.Length);
                    }

                    return HttpStatusCode.OK;
                }
            }
        }
        catch (WebException ex)
        {
            HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
            if (errorResponse != null)
            {
                return errorResponse.StatusCode;
            }
        }
        finally
        {
            if (responseStream != null)
            {
                responseStream.Close();
            }
            if (response != null)
            {
                response.Close();
            }
            if (request != null)
            {
                request.Abort();
            }
        }

        return HttpStatusCode.NotFound;
    }

    private void GetResponseCallback(IAsyncResult asyncResult)
    {
        RequestTask task = asyncResult.AsyncState as RequestTask;
        try
        {
            HttpWebResponse response = task.Request.EndGetResponse(asyncResult) as HttpWebResponse;
            if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.PartialContent)
            {
                OnFailure(task, response.StatusCode);
                return;
            }
            task.ContentLength = (int)response.ContentLength;
            task.CurrentStream = response.GetResponseStream();
            task.CurrentStream.BeginRead(task.ContentBuffer, 0, task.ContentBuffer.Length, new AsyncCallback(GetReadCallback), task);
        }
        catch (WebException ex)
        {
            HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
            if (errorResponse != null)
            {
                OnFailure(task, errorResponse.StatusCode);
            }
            else
            {
                // A WebException with no attached response, such as a connection failure or an
                // abort, is reported as NotFound.
                OnFailure(task, HttpStatusCode.NotFound);
            }
            return;
        }
    }

    private void GetReadCallback(IAsyncResult asyncResult)
    {
        RequestTask task = asyncResult.AsyncState as RequestTask;

        int bytesRead = 0;
        try
        {
            bytesRead = task.CurrentStream.EndRead(asyncResult);
        }
        catch (Exception ex)
        {
            Debuger.Log(ex.Message);
            OnFailure(task, HttpStatusCode.NotFound);
            return;
        }

        // A read of zero bytes is end of stream and completes with OK.
        if (bytesRead <= 0)
        {
            OnCompleted(task);
        }
        else
        {
            // Skipped when the server sent no length (-1) or zero, leaving Progress at its last
            // value.
            if (task.ContentLength > 0)
            {
                task.Progress = task.Content.Length / task.ContentLength;
            }
            task.Content += new string(task.CharBuffer, 0, task.ContentDecoder.GetChars(task.ContentBuffer, 0, bytesRead, task.CharBuffer, 0));
            task.CurrentStream.BeginRead(task.ContentBuffer, 0, task.ContentBuffer.Length, new AsyncCallback(GetReadCallback), task);
        }
    }

    private void OnFailure(RequestTask task, HttpStatusCode status)
    {
        task.Progress = 0;
        CallDelegate(task, status);
    }

    private void OnCompleted(RequestTask task)
    {
        task.Progress = 1;
        CallDelegate(task, HttpStatusCode.OK);
    }

    /// <summary>
    /// Content is passed even on failure, so the handler may receive partial text or an empty
    /// string. Taking and clearing OnCompleted under the lock means the handler runs at most once
    /// per task.
    /// </summary>
    private void CallDelegate(RequestTask task, HttpStatusCode errorCode)
    {
        if (task.CurrentStream != null)
        {
            task.CurrentStream.Close();
            task.CurrentStream = null;
        }

        CompletedHandler callback = null;
        lock (mLockObject)
        {
            callback = task.OnCompleted;
            task.OnCompleted = null;
        }
        if (callback == null)
        {
            return;
        }
        Singleton<ThreadEventDispatcher>.Instance.AddEvent(new Callback(()=>
        {
            callback(task.Content, errorCode);
        }
        ));
    }
}
