/*
 * A static front that forwards UI open, pop, close and query calls to the CUISystem singleton, and
 * controller lookups to the CUIManager singleton. HideUITop and HideUITopWithPanel have empty
 * bodies.
 */
using UnityEngine;

using GameClient;
using ProtoTable;

//UI管理器 
public class UIManager
{
	public static void ShowUI( UIInfo info, UIMsg msg = null )
	{
		CUISystem.GetInstance().OpenUI( info,msg );
	}

	public static void PopUI( UIInfo info, UIMsg msg = null )
	{
		CUISystem.GetInstance().PopUI( info,msg );
	}

	//Pop的UI栈的清理决定用户流程 
	//UIMgr里面需要UIStack的支持
	public static void PopAllUI()
	{
		CUISystem.GetInstance().PopAllUI();
	}

	//隐藏最顶层的UI 
	public static void HideUITop()
	{
	}

	public static void HideUI( UIInfo info )
	{
		CUISystem.GetInstance().CloseUI( info );
	}
	
	public static void CloseSideUI()
	{
		CUISystem.GetInstance().CloseCommonPanel();
	}
	
	/// <summary>
	/// Makes the same call as CloseSideUI.
	/// </summary>
	public static void ClearUIStack()
	{
		CUISystem.GetInstance().CloseCommonPanel();
	}
	
	public static void HideUITopWithPanel( string path )
	{

	}

	public static T GetUIController<T>() where T : class
	{
		return CUIManager.GetInstance().GetUIController<T>();
	}

	public static bool IsUIOpen( UIInfo info )
	{
		return CUISystem.GetInstance().IsUIOpend( info );
	}
}
