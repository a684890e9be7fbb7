public class cs_login_notify
{
    public string m_szTitle;
    public string m_szContent;
}
