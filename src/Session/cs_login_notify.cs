public class cs_login_notify
{
}
