/// <summary>
/// Android is the first member, so a Platform that was never set means Android.
/// </summary>
public class ZalmeviaSDKDefines
{
	public delegate void OnLoginNotify(ZalmeviaLoginInfo loginInfo);
	
	
	public delegate void OnExitGame ();
	
	
	public enum PlatformType {
		Android,
		iOS,
	}
}
