public class OppoLoginInfo
{
    public string user_id;
    public string token;
    public string tokensecret;
}
