// The UC SDK's answer to a payment (OnPayCallBack from the native side: "true" paid, "false" not).
public class UCPayCallbackInfo
{
    public bool isSuccess;
}
