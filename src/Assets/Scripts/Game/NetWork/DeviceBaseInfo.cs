public class DeviceBaseInfo
{
}
