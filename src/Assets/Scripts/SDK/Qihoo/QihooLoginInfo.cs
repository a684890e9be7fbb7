public class QihooLoginInfo
{
    public string token;
}
