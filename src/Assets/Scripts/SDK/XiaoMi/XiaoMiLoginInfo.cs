public class XiaoMiLoginInfo
{
    public string user_id;
    public string session;
    public string original_uid;
}
