/*
 * Handler signatures for WandoujiaCallback, and a platform enum whose default value is Android.
 */
using UnityEngine;

public class WandoujiaSDKDefines
{
    public delegate void OnLoginNotify(WandoujiaLoginInfo loginInfo);
    public delegate void OnPayCallBack(WandoujiaPayCallbackInfo payCallbackInfo);

    public enum PlatformType
    {
        Android,
        iOS,
    }
}
