/*
 * Handler signatures for BaiduCallback, and a platform enum that defaults to Android.
 */
using UnityEngine;

public class BaiduSDKDefines
{
	public delegate void OnLoginNotify(BaiduLoginInfo loginInfo);
	public delegate void OnPayCallBack(BaiduPayCallbackInfo payCallbackInfo);

	public enum PlatformType
	{
		Android,
		iOS,
	}
}
