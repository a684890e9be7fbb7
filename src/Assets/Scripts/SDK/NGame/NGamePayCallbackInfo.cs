public class NGamePayCallbackInfo
{
    public bool isSuccess;
}
