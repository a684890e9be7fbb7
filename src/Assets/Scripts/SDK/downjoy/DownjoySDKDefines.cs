/*
 * Handler signatures for DownjoyCallback, and a platform enum whose default is Android.
 */
using UnityEngine;

public class DownjoySDKDefines
{
	public delegate void OnLoginNotify(DownjoyLoginInfo loginInfo);
	public delegate void OnPayCallBack(DownjoyPayCallbackInfo payCallbackInfo);

	public enum PlatformType
	{
		Android,
		iOS,
	}
}
