public class UCLoginInfo
{
}
