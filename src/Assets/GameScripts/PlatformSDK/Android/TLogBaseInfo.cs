// Device information for the TLog reports that go with role creation and login (SdkCommonCallback.OnGetTLogInfomation).
public class TLogBaseInfo
{
	public string Provider = string.Empty;
	public string DeviceId = string.Empty;
	public string ProviderIMEI = string.Empty;
	public string MacId = string.Empty;
	public string DeviceModel = string.Empty;
	public string OsVersion = string.Empty;
	public string NetworkType = string.Empty;
	public string CPUInfo = string.Empty;
	public int TotalMemory;
	public int widthPixels;
	public int heightPixels;
	public int densityDpi;
	public string RendererName = string.Empty;
	public string RendererVersion = string.Empty;
}
