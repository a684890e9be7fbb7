/// <summary>
/// Names the startup and update messages by number. none is 0, and each later member counts up by
/// one in declaration order, so its value depends on everything above it. Inserting or moving a
/// member renumbers all the members after it. Any table or stored number matched against these
/// values would then point at a different message.
/// </summary>
public enum StartTextType
{
	none = 0,												//none
	check_versions,                                         //检查版本更新
	/// <summary>
	/// tips_1 has the value 2, not 1, because check_versions comes before it; tips_13 therefore
	/// ends at 14.
	/// </summary>
	tips_1,                                                 //无可用网络
	tips_2,                                                 //人机交互确认协议获取appstore出错
	tips_3,                                                 //人机交互确认协议获取外网版本配置出错
	tips_4,                                                 //人机交互确认协议获取默认服务器信息出错
	tips_5,                                                 //人机交互确认协议返回检查更新获取信息出错
	tips_6,                                                 //人机交互确认协议获取外网论坛失败
	tips_7,                                                 //网络连接出错超时
	tips_8,                                                 //请取消关闭wifi或者关闭全局代理比如手机安全助手，否则后果自负
	tips_9,                                                 //请注意：您手机的wifi连接，可能开启了全局代理，这样会导致游戏下载资源失败不能进入游戏
	tips_10,                                                //游戏加载资源失败
	tips_11,                                                //游戏更新资源失败
	tips_12,                                                //下载游戏WIFI插件失败
	tips_13,                                                //下载游戏WIFI插件版本配置失败
	get_versions_info,                                      //正在获取版本信息
	StartProcedureUpdateAssets_1,                           //正在检查更新信息
	ProgressPanel_1,                                        //正在加载资源
	ProgressPanel_2,                                        //%70是基础资源加载完毕的进度，%30是额外资源加载的进度
	/// <summary>
	/// The tips numbering picks up again here after four other entries, so tips_14 is 19, not 15,
	/// and tips_18 closes the enum at 23.
	/// </summary>
	tips_14,                                                //人机交互可变大量加载
	tips_15,                                                //人机交互可变少量资源
	tips_16,                                                //检测及下载资源版本失败
	tips_17,                                                //检测及下载插件版本失败
	tips_18,                                                //人机交互确认协议出错

}
