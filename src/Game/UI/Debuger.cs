using UnityEngine;

// The game's logging wrapper: Log and LogWarning print only while IsDebug is on (cs_start sets it from
// its openDebugLog switch, the chat commands .OpenLog/.CloseLog turn it on and off); errors always print.
public static class Debuger
{
	public static bool IsDebug = true;

	public static void Log(object message)
	{
		if (IsDebug)
		{
			Debug.Log(message);
		}
	}

	public static void LogWarning(object message)
	{
		if (IsDebug)
		{
			Debug.LogWarning(message);
		}
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
