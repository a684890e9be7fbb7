// The Qihoo SDK's answer to a payment (OnPayCallBack from the native side: "true" paid, "false" not).
public class QihooPayCallbackInfo
{
    public bool isSuccess;
}
