public class DeviceMemoryInfo
{
}
