public class UCLoginInfo
{
    public string token;
}
