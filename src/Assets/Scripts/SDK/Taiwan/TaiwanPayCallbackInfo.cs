// The Taiwan SDK's answer to a payment (OnPayCallBack from the native side: "true" paid, "false" not).
public class TaiwanPayCallbackInfo
{
    public bool isSuccess;
}
