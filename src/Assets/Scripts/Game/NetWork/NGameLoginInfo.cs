public class NGameLoginInfo
{
}
