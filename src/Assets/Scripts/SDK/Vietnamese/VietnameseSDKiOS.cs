/// <summary>
/// Every method here has an empty body, and VietnameseisVisitor returns false, so calls that
/// VietnameseSDKProxy routes here change nothing and leave VietnameseCallback untouched.
/// </summary>
public class VietnameseSDKiOS
{
    VietnameseSDKiOS() {
    }
    
    public static void Init()
    {
    }


    public static void Login()
    {
    }
    
    public static void Logout()
    {
    }

    public static void VietnameseSetServerId()
    {
    }

    public static void VietnameseVisitorBind()
    {
    }

    public static void VietnameseServiceView(string roleName, string gameName)
    {
    }

    public static void VietnameseStoreView(string roleId)
    {
    }

    public static bool VietnameseisVisitor()
    {
        return false;
    }

    public static void VietnameseFBShare(string title, string caption, string description, string link, string pictureUrl)
    {
    }

    public static void VietnameseFansView()
    {
    }
}
