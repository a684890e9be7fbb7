/// <summary>
/// Panel display modes numbered 0 to 3, each naming a different way a panel opens.
/// </summary>
public enum UIPanelType
{
    normal = 0,											//自己是什么，就让原先的灭掉
    sheet_form = 1,
	child = 2,											// child，告诉MW_UIMgr这是个子面板
	popup = 3,											// popup，告诉MW_UIMgr直接显示这个面板
}
