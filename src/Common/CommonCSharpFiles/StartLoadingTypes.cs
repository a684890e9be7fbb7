/*
	启动更新界面，进度场景的提示类型
*/
public enum StartLoadingTypes
{
	/// <summary>
	/// None is 0, and the six scene kinds follow as 1 to 6.
	/// </summary>
	None,									//	空
	FirstRun,                               //  第一次跑资源加载更新界面进度场景
	FewAssets,                              //  少量资源加载更新界面进度场景
	LotAssets,                              //  大量资源加载更新界面进度场景
	UpdateProgram,                          //  加载正式主程序更新界面进度场景
	LoadAssetBundle,                        //  预加载资源包更新界面进度场景
	LoadLevel,                              //  加载关卡更新界面进度场景
}
