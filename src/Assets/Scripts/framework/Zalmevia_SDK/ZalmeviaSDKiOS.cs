/// <summary>
/// Static iOS bridge for the Zalmevia SDK. Each method calls a native function by name through
/// iOSObjectCClass, which packs any string arguments into one JSON object keyed arg0, arg1 and so
/// on. Calls without arguments send a null params string. ZalmeviaisVisitor reads a bool back
/// through iOSCall, and ZalmeviaSProxySDK's ReLogin calls ZalmeviaLogout before logging in again.
/// </summary>
public class ZalmeviaSDKiOS {
		
	private ZalmeviaSDKiOS()
	{
	}

	#region Interface

	public static void Init()
	{
		iOSObjectCClass.VoidCall("_zalmeviaInit");
	}

	public static void ZalmeviaLogin(){
		iOSObjectCClass.VoidCall("_zalmeviaLogin");
	}

	public static void ZalmeviaLogout(){
		iOSObjectCClass.VoidCall("_zalmeviarExitsTheGame");
	}

	public static void ZalmeviaSetServerId(){
		iOSObjectCClass.VoidCall("_zalmeviaSetServerId");
	}

	public static void ZalmeviaVisitorBind(){
		iOSObjectCClass.VoidCall("_zalmeviaVisitorBind");
	}

	public static void ZalmeviaServiceView(string roleName,string gameName){
		iOSObjectCClass.VoidCall("_zalmeviaServiceView",roleName,gameName);
	}

	public static void ZalmeviaStoreView(string roleId){
		iOSObjectCClass.VoidCall("_zalmeviaStoreView",roleId);
	}

	public static bool ZalmeviaisVisitor(){
		return iOSObjectCClass.iOSCall<bool>("_zalmeviaisVisitor");
	}
	
	public static void ZalmeviaFBShare(string title,string caption,string description,string link,string pictureUrl){
		iOSObjectCClass.VoidCall("_FBShare", title, caption, description, link, pictureUrl);
	}
	
	public static void ZalmeviaFansView(){
		iOSObjectCClass.VoidCall("_FBFansView");
	}
#endregion
}
