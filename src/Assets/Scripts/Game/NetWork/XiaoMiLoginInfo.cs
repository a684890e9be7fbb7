public class XiaoMiLoginInfo
{
}
