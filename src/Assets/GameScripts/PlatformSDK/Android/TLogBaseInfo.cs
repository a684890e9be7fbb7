public class TLogBaseInfo
{
}
