// The device's memory as the native side reports it (SdkCommonCallback.OnGetMemoryInfomation).
public class DeviceMemoryInfo
{
	public int sys_mem_total;
	public int sys_mem_free;
	public int app_mem_use;
}
