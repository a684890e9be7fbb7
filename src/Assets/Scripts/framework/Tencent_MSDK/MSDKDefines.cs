/// <summary>
/// Holds the delegate signatures and result enums that MSDKCallback reports to MSDKProxy callers,
/// plus the platform switch. PlatformType.Android is the zero value, so an unset Platform means
/// Android. PayResult and OpenServiceResult order their shared names differently, so their numeric
/// values do not match.
/// </summary>
public class MSDKDefines
{
	public delegate void OnLoginNotify(LoginResult result, MsdkLoginInfo loginInfo);
	public delegate void OnRelationNotify(RelationResult result, System.Collections.Generic.List<MsdkRelationInfo> relationList);
	public delegate void OnPayNotify(MSDKDefines.PayResult result, MsdkPayInfo payInfo);
	public delegate void OnOpenServiceNotify(MSDKDefines.OpenServiceResult result, string msg);
	public delegate void OnShareNotify(ShareResult result);
	
	public enum LoginResult {
		Success,
		Failure,
		UserCancelled,
		WXNotInstall		
	}
	
	public enum RelationResult {
		Success,
		Failure,
	}
	
	public enum PayResult {
		Success,
		OrderFailure,
		TokenExpired,
		PayFailure,
		DistributeGoodsFailure,
	}
	
	public enum OpenServiceResult {
		Success,
		TokenExpired,
		DistributeGoodsFailure,
		PayFailure,
	}
	
	public enum ShareResult {
		Success,
		Failure,
	}
	
	public enum PlatformType {
		Android,
		iOS,
	}
}
