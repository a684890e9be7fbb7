public class XiaoMiPayCallbackInfo
{
    public bool isSuccess;
}
