/*
 * Downloads one URL asynchronously with HttpWebRequest, optionally resuming from a byte offset,
 * and reports progress through a single EventNotification handler. HttpGet starts the request, and
 * GetResponseCallback checks the status and starts the first read. GetReadCallback then chains
 * reads into the shared 128 KB buffer, posting each chunk as a DataReceive event until the stream
 * ends. Completion, HTTP errors, timeouts, range errors and other failures all go through
 * DispatchDelegate, which queues one event for the handler, clears the handler, and closes the
 * stream and request. Events are queued on ThreadEventDispatcher instead of being invoked directly
 * from the I/O callbacks, and an instance tracks one request at a time because all request state
 * lives in fields.
 */
using System;
using System.Threading;
using System.Net;
using System.IO;

public class FileRequest
{
    /// <summary>
    /// Kinds of event passed to the handler: DataReceive for each chunk, and the others as the
    /// terminal event. UNKNOW covers non-HTTP exceptions and WebExceptions that carry no response.
    /// </summary>
    public enum EventType
    {
        Completed,
        DataReceive,
        HTTP_ERROR,
        TIMEOUT,
        /// <summary>
        /// Raised when the server answers a ranged request with 416, meaning the resume offset lies
        /// at or past the end of the file.
        /// </summary>
        SIZE_NOT_MATCH,
        UNKNOW,
    };

    /// <summary>
    /// httpError carries the server status only for HTTP_ERROR, and the other events pass OK.
    /// recvData is non-null only for DataReceive and holds a fresh copy of that chunk.
    /// </summary>
    public delegate void EventNotification(EventType eventType, HttpStatusCode httpError, Object userData, byte[] recvData);

    /// <summary>
    /// Cleared by DispatchDelegate once a terminal event is queued, so a second dispatch for the
    /// same request finds no handler.
    /// </summary>
    private EventNotification mEventHandler;
    private Object mUserData;
    /// <summary>
    /// Milliseconds. Zero or less disables the timeout watch on each async step.
    /// </summary>
    private int mTimeout;

    /// <summary>
    /// Non-null only while a request is live. DispatchDelegate treats null as already finished or
    /// cancelled and sends nothing.
    /// </summary>
    private HttpWebRequest mRequest;
    private Stream mCurrentStream;
    /// <summary>
    /// Reused for every read, so each chunk must be copied out before the next BeginRead.
    /// </summary>
    private byte[] mRecvBuffer = new byte[128*1024];
    /// <summary>
    /// Taken from the response headers. HttpWebResponse reports -1 when no length is sent, and for
    /// a ranged request this is the remaining byte count, not the whole file size.
    /// </summary>
    private int mContentLength;

    public FileRequest()
    {
    }

    /// <summary>
    /// Zero until the response callback has run.
    /// </summary>
    public int ContentLength
    {
        get
        {
            return mContentLength;
        }
    }

    /// <summary>
    /// Starts the download and returns at once, and results arrive through eventHandler. A positive
    /// downloadOffset sends a Range header from that byte to the end, so resuming at 1000 asks for
    /// byte 1000 onward and expects a 206 reply.
    /// </summary>
    public void HttpGet(string url, int downloadOffset, int timeout, Object userData, EventNotification eventHandler)
    {
        ThreadLog.SaveThreadLog ("HttpGet", 0, "File:FileRequest method:HttpGet seek:0");
        mTimeout = timeout;
        mUserData = userData;
        mEventHandler = eventHandler;
        try
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.KeepAlive = false;
            request.AllowAutoRedirect = true;
            // Bypasses any system proxy.
            request.Proxy = null;
            request.Method = "GET";
            if(downloadOffset > 0)
            {
                request.AddRange(downloadOffset);
            }
            mRequest = request;
            ThreadLog.SaveThreadLog ("HttpGet", 1, "File:FileRequest method:HttpGet seek:1");
            IAsyncResult result = request.BeginGetResponse(new AsyncCallback(GetResponseCallback), this);
            ThreadLog.SaveThreadLog ("HttpGet", 2, "File:FileRequest method:HttpGet seek:2");
            // The wait handle signals when the response arrives. If mTimeout milliseconds pass
            // first, TimeoutCallback gets timedOut true and ends the request with TIMEOUT.
            if (mTimeout > 0) {
                ThreadPool.RegisterWaitForSingleObject (result.AsyncWaitHandle, new WaitOrTimerCallback (TimeoutCallback), this, mTimeout, true);
            }
        }
        catch(Exception ex)
        {
            Debuger.Log(ex.Message);
            // Once mRequest is set, DispatchDelegate can report and clean up. Before that it would
            // return early, so the handler is taken and queued here directly.
            if (mRequest != null)
            {
                this.SetHttpFailure(HttpStatusCode.NotFound);
            }
            else
            {
                EventNotification callback = mEventHandler;
                mEventHandler = null;
                if (callback != null)
                {
                    Singleton<ThreadEventDispatcher>.Instance.AddEvent(new Callback(()=>
                        {
                            callback(EventType.HTTP_ERROR, HttpStatusCode.NotFound, mUserData, null);
                        }
                        ));
                }
            }
            ThreadLog.SaveThreadLog ("HttpGet", 3, "File:FileRequest method:HttpGet seek:3");
            return;
        }
        ThreadLog.SaveThreadLog ("HttpGet", 4, "File:FileRequest method:HttpGet seek:4");
    }

    /// <summary>
    /// Closes the stream and aborts the request without notifying the handler. Nulling mRequest
    /// makes DispatchDelegate send nothing for any callback of this request that still arrives.
    /// </summary>
    public void Cancel()
    {
        if(mCurrentStream != null)
        {
            mCurrentStream.Close();
            mCurrentStream = null;
        }
        if(mRequest != null)
        {
            mRequest.Abort();
            mRequest = null;
        }
    }

    /// <summary>
    /// Runs on a thread-pool thread. timedOut is false when the handle signalled in time, and then
    /// nothing happens.
    /// </summary>
    private void TimeoutCallback(object state, bool timedOut)
    {
        ThreadLog.SaveThreadLog ("TimeoutCallback", 0, "File:FileRequest method:TimeoutCallback seek:0");
        if (timedOut) {
            SetFailure (EventType.TIMEOUT);
        }
        ThreadLog.SaveThreadLog ("TimeoutCallback", 1, "File:FileRequest method:TimeoutCallback seek:1");
    }

    private void GetResponseCallback(IAsyncResult asyncResult)
    {
        ThreadLog.SaveThreadLog ("GetResponseCallback", 0, "File:FileRequest method:GetResponseCallback seek:0");
        try
        {
            if (asyncResult == null) {
                ThreadLog.SaveThreadLog ("GetResponseCallback", 1, "File:FileRequest method:GetResponseCallback seek:1");
                return;
            }

            // Reads the field rather than the state object, so after Cancel this throws, and the
            // resulting failure is dropped by DispatchDelegate because mRequest is null.
            HttpWebResponse response = mRequest.EndGetResponse(asyncResult) as HttpWebResponse;
            if(response != null)
            {
                // Only 200 for a plain request and 206 for a ranged one are accepted, and any
                // other status ends with HTTP_ERROR.
                if(response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.PartialContent)
                {
                    SetHttpFailure(response.StatusCode);
                    ThreadLog.SaveThreadLog ("GetResponseCallback", 2, "File:FileRequest method:GetResponseCallback seek:2");
                    return;
                }
                ThreadLog.SaveThreadLog ("GetResponseCallback", 3, "File:FileRequest method:GetResponseCallback seek:3");
                mContentLength = (int)response.ContentLength;
                ThreadLog.SaveThreadLog ("GetResponseCallback", 4, "File:FileRequest method:GetResponseCallback seek:4");
                mCurrentStream = response.GetResponseStream();
                ThreadLog.SaveThreadLog ("GetResponseCallback", 5, "File:FileRequest method:GetResponseCallback seek:5");
                IAsyncResult result = mCurrentStream.BeginRead(mRecvBuffer, 0, mRecvBuffer.Length, new AsyncCallback(GetReadCallback), this);
                ThreadLog.SaveThreadLog ("GetResponseCallback", 6, "File:FileRequest method:GetResponseCallback seek:6");
                // Same timeout rule as for the request, now guarding the first read.
                if (mTimeout > 0) {
                    ThreadPool.RegisterWaitForSingleObject (result.AsyncWaitHandle, new WaitOrTimerCallback (TimeoutCallback), this, mTimeout, true);
                }
                ThreadLog.SaveThreadLog ("GetResponseCallback", 7, "File:FileRequest method:GetResponseCallback seek:7");
            }
        }
        catch(WebException ex)
        {
            ThreadLog.SaveThreadLog ("GetResponseCallback", 8, "File:FileRequest method:GetResponseCallback seek:8");
            // HttpWebRequest raises error statuses as WebException, so the status is read from the
            // attached response when there is one.
            HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
            if(errorResponse!= null)
            {
                // A ranged request past the end of the file gets 416. For example, offset 5000 on
                // a 5000-byte file is reported as SIZE_NOT_MATCH instead of a plain HTTP error.
                if(errorResponse.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                {
                    SetFailure(EventType.SIZE_NOT_MATCH);
                    ThreadLog.SaveThreadLog ("GetResponseCallback", 9, "File:FileRequest method:GetResponseCallback seek:9");
                    return;
                }
                SetHttpFailure(errorResponse.StatusCode);
                ThreadLog.SaveThreadLog ("GetResponseCallback", 10, "File:FileRequest method:GetResponseCallback seek:10");
            }
            else
            {
                // No attached response means a failure below HTTP, such as a name lookup error, a
                // lost connection or an abort.
                SetFailure(EventType.UNKNOW);
                ThreadLog.SaveThreadLog ("GetResponseCallback", 11, "File:FileRequest method:GetResponseCallback seek:11");
            }
            return;
        }
        catch(Exception ex)
        {
            Debuger.Log(ex.Message);
            SetFailure(EventType.UNKNOW);
            ThreadLog.SaveThreadLog ("GetResponseCallback", 12, "File:FileRequest method:GetResponseCallback seek:12");
            return;
        }
        ThreadLog.SaveThreadLog ("GetResponseCallback", 13, "File:FileRequest method:GetResponseCallback seek:13");
    }

    /// <summary>
    /// Handles one finished read and, unless the stream has ended or failed, starts the next, so
    /// reads form a chain with one outstanding at a time.
    /// </summary>
    private void GetReadCallback(IAsyncResult asyncResult)
    {
        ThreadLog.SaveThreadLog ("GetReadCallback", 0, "File:FileRequest method:GetReadCallback seek:0");
        int bytesRead = 0;
        try
        {
            bytesRead = mCurrentStream.EndRead(asyncResult);
        }
        catch(WebException ex)
        {
            ThreadLog.SaveThreadLog ("GetReadCallback", 1, "File:FileRequest method:GetReadCallback seek:1");
            HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
            if(errorResponse != null)
            {
                SetHttpFailure(errorResponse.StatusCode);
            }else{
                SetFailure(EventType.UNKNOW);
            }
            ThreadLog.SaveThreadLog ("GetReadCallback", 2, "File:FileRequest method:GetReadCallback seek:2");
            return;
        }
        catch(Exception ex)
        {
            ThreadLog.SaveThreadLog ("GetReadCallback", 3, "File:FileRequest method:GetReadCallback seek:3");
            Debuger.Log(ex.Message);
            SetFailure(EventType.UNKNOW);
            ThreadLog.SaveThreadLog ("GetReadCallback", 4, "File:FileRequest method:GetReadCallback seek:4");
            return;
        }
        // EndRead returning 0 marks end of stream, and the download then completes whatever
        // ContentLength promised.
        if(bytesRead <= 0)
        {
            SetCompleted();
            ThreadLog.SaveThreadLog ("GetReadCallback", 5, "File:FileRequest method:GetReadCallback seek:5");
        }
        else
        {
            try
            {
                ThreadLog.SaveThreadLog ("GetReadCallback", 6, "File:FileRequest method:GetReadCallback seek:6");
                // Copy first, because the queued event may run after the next BeginRead has
                // already overwritten mRecvBuffer.
                byte[] newData = new byte[bytesRead];
                ThreadLog.SaveThreadLog ("GetReadCallback", 7, "File:FileRequest method:GetReadCallback seek:7");
                Array.Copy(mRecvBuffer, newData, bytesRead);
                ThreadLog.SaveThreadLog ("GetReadCallback", 8, "File:FileRequest method:GetReadCallback seek:8");
                // The handler is captured now. DataReceive events never clear it; only terminal
                // events do.
                EventNotification callback = mEventHandler;
                ThreadLog.SaveThreadLog ("GetReadCallback", 9, "File:FileRequest method:GetReadCallback seek:9");
                Singleton<ThreadEventDispatcher>.Instance.AddEvent(new Callback(()=>
                    {
                        callback(EventType.DataReceive, HttpStatusCode.OK, mUserData, newData);
                    }
                ));
                ThreadLog.SaveThreadLog ("GetReadCallback", 10, "File:FileRequest method:GetReadCallback seek:10");
                IAsyncResult result = mCurrentStream.BeginRead(mRecvBuffer, 0, mRecvBuffer.Length, new AsyncCallback(GetReadCallback), this);
                ThreadLog.SaveThreadLog ("GetReadCallback", 11, "File:FileRequest method:GetReadCallback seek:11");
                // On iOS devices, reads after the first are not watched by a timeout. Elsewhere
                // each read gets its own watch.
                if (mTimeout > 0 && config.device != DEVICE_TYPES.ios) {
                    ThreadPool.RegisterWaitForSingleObject (result.AsyncWaitHandle, new WaitOrTimerCallback (TimeoutCallback), this, mTimeout, true);
                }
                ThreadLog.SaveThreadLog ("GetReadCallback", 12, "File:FileRequest method:GetReadCallback seek:12");
            }
            catch(Exception ex)
            {
                Debuger.Log(ex.Message);
                ThreadLog.SaveThreadLog ("GetReadCallback", 13, "File:FileRequest method:GetReadCallback seek:13");
            }
        }
        ThreadLog.SaveThreadLog ("GetReadCallback", 14, "File:FileRequest method:GetReadCallback seek:14");
    }

    /// <summary>
    /// Non-HTTP failures pass OK as the status, so handlers must branch on the event type, not on
    /// the status.
    /// </summary>
    private void SetFailure(EventType errorCode)
    {
        DispatchDelegate(errorCode, HttpStatusCode.OK);
    }

    private void SetHttpFailure(HttpStatusCode status)
    {
        DispatchDelegate(EventType.HTTP_ERROR, status);
    }

    private void SetCompleted()
    {
        DispatchDelegate(EventType.Completed, HttpStatusCode.OK);
    }

    /// <summary>
    /// Returns early when mRequest is null and clears mEventHandler before queuing, so a later call
    /// for the same request sends nothing. It then closes the stream and aborts the request, which
    /// makes any pending async callback fail and come back here as a no-op.
    /// </summary>
    private void DispatchDelegate(EventType errorCode, HttpStatusCode httpError)
    {
        ThreadLog.SaveThreadLog ("DispatchDelegate", 0, "File:FileRequest method:DispatchDelegate seek:0");
        try
        {
            if (mRequest == null) {
                ThreadLog.SaveThreadLog ("DispatchDelegate", 1, "File:FileRequest method:DispatchDelegate seek:1");
                return;
            }

            EventNotification callback = null;
            callback = mEventHandler;
            mEventHandler = null;
            ThreadLog.SaveThreadLog ("DispatchDelegate", 2, "File:FileRequest method:DispatchDelegate seek:2");
            if (callback != null)
            {
                Singleton<ThreadEventDispatcher>.Instance.AddEvent(new Callback(()=>
                    {
                        callback(errorCode, httpError, mUserData, null);
                    }
                    ));
            }
            ThreadLog.SaveThreadLog ("DispatchDelegate", 3, "File:FileRequest method:DispatchDelegate seek:3");

            if(mCurrentStream != null)
            {
                mCurrentStream.Close();
                ThreadLog.SaveThreadLog ("DispatchDelegate", 4, "File:FileRequest method:DispatchDelegate seek:4");
                mCurrentStream = null;
            }
            ThreadLog.SaveThreadLog ("DispatchDelegate", 5, "File:FileRequest method:DispatchDelegate seek:5");
            if(mRequest != null)
            {
                mRequest.Abort();
                ThreadLog.SaveThreadLog ("DispatchDelegate", 6, "File:FileRequest method:DispatchDelegate seek:6");
                mRequest = null;
            }
        }
        catch(Exception)
        {
            ThreadLog.SaveThreadLog ("DispatchDelegate", 7, "File:FileRequest method:DispatchDelegate seek:7");
        }
        ThreadLog.SaveThreadLog ("DispatchDelegate", 8, "File:FileRequest method:DispatchDelegate seek:8");
    }
}
