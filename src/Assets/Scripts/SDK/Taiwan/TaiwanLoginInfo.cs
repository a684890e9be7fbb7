public class TaiwanLoginInfo
{
    public string user_id;
    public string token;
}
