// What the device tells about itself (SdkCommonCallback.OnGetDeviceInfomation, DeviceProxy.GetDeviceInfomation);
// the bug report sends its model, manufacturer and OS version.
public class DeviceBaseInfo
{
	public string device_id = string.Empty;
	public string os_version = string.Empty;
	public string device_manufacturer = string.Empty;
	public string device_model = string.Empty;
	public int performanceLevel;
	public int memoryLevel;
}
