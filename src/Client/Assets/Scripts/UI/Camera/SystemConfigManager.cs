/// <summary>
/// 系统设置
/// </summary>
public static class SystemConfigManager
{
	/// <summary>
	/// 角色烙印的渲染等级 (-1: 鬼附体, 见 CameraManager.SetKaneState)
	/// </summary>
	public static int ImprintLevel;
}
