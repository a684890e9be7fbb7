using UnityEngine;

namespace Debugger
{
	/// <summary>
	/// 调试输出: 写到 Unity 的日志
	/// </summary>
	public static class DebugHelper
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
