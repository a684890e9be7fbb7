using UnityEngine;

namespace GameDefine
{
    /// <summary>
    /// 日志: 流程信息写到 Unity 的日志
    /// </summary>
    public static class Logger
    {
        public static void LogProcessFormat(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }
    }
}
