/*
 * Appends diagnostic lines to a thread log file, but only for key and seek checkpoints enabled by
 * the JSON rules given to Init. Init also creates the log directory and truncates the file to a
 * date header. Each line holds the time, managed thread id, memory use and message, appended under
 * a lock so writers on different threads do not interleave.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Threading;
using LitJson;

public class ThreadLog
{

    private static readonly object mLock = new object();
    /// <summary>
    /// Maps each key to the seek numbers to record. Before Init it is empty, so every SaveThreadLog
    /// call writes nothing.
    /// </summary>
    private static Dictionary<string, List<int>> threadLogRule = new Dictionary<string, List<int>>();

    private static string mThreadLogDir = string.Empty;

    private static string mContent = string.Empty;

    public static void Init(JsonData json)
    {
        string s = JsonMapper.ToJson (json);
        threadLogRule = JsonMapper.ToObject<Dictionary<string, List<int>>> (s);
        InitThreadLogDirectory ();
    }

    public static void SaveThreadLog(string content)
    {
    }

    public static void SaveThreadLog(string key, int seek, string content)
    {
        List<int> list = new List<int>();
        // For example, rules {"HttpGet":[1,4]} record only checkpoints 1 and 4 of HttpGet.
        if (ThreadLog.threadLogRule.TryGetValue (key, out list) && list.Contains (seek))
        {

            lock (mLock) {
                string p = mThreadLogDir + "/thread_log.txt";
                mContent = DateTime.Now.ToString() + "\tThreadId:" + Thread.CurrentThread.ManagedThreadId + "\tUseMemory:" + (DeviceProxy.GetApplicationMemoryUse() + "\t" + content + "\n");
                File.AppendAllText (p, mContent);
            }

        }
    }

    private static void InitThreadLogDirectory()
    {
        // iOS uses the app's persistent data path, and every other platform uses a fixed
        // external-storage path.
        mThreadLogDir = "/sdcard/telleza/thread_log";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mThreadLogDir = Application.persistentDataPath + "/thread_log";
        }
        if (!Directory.Exists(mThreadLogDir))
        {
            Directory.CreateDirectory(mThreadLogDir);
        }
        File.WriteAllText(mThreadLogDir + "/thread_log.txt", DateTime.Today.ToString() + "\r\n");
    }
}
