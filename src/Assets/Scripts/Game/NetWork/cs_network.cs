public class cs_network
{
    public enum ConnectResult
    {
        Success,
    }

    public delegate void ConnectCallback(ConnectResult result);
}
