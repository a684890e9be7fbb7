public class NGameLoginInfo
{
    public string user_id;
    public string user_token;
}
