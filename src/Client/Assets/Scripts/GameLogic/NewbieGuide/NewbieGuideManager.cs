/*
 * Keeps guide paragraphs by integer ID, creating each on first request, and opens or hides the
 * newbie guide tips UI through UIManager. GetInstance lazily creates a single shared instance.
 */
using USpeedUI;
using UnityEngine;
using System.Collections.Generic;
using ProtoTable;
using GameDefine;

/// <summary>
/// 新手引导段落管理器 
/// </summary>
public class NewbieGuideManager
{
	#region member variable
	/// <summary>
	/// 段落集合 
	/// </summary>
	private Dictionary<int, NewbieGuideParagraph>		mParagraphList = new Dictionary<int, NewbieGuideParagraph>();
	
	/// <summary>
	/// 当前段落 
	/// </summary>
	private NewbieGuideParagraph						mCurParagraph;

	/// <summary>
	/// 当前段落ID
	/// </summary>
	private int											mCurPID;
	#endregion

	#region methods
	/// <summary>
	/// 查询或创建指定ID的引导段落 
	/// </summary>
	public NewbieGuideParagraph GetParagraph( int paragraphID )
	{
		NewbieGuideParagraph np;
		// A missing ID creates and stores an empty paragraph, so this never returns null.
		if( !mParagraphList.TryGetValue( paragraphID, out np ) )
		{
			np = new NewbieGuideParagraph();
			mParagraphList.Add( paragraphID, np );
		}
		return np;
	}

	/// <summary>
	/// 展示额外提示面板 
	/// </summary>
	public void ShowExtraTipsPanel( NewbieIndicationDirections direction, string content )
	{
		// Null or empty content opens no panel at all.
		if (string.IsNullOrEmpty(content))
		{
			return ;
		}

		UIManager.ShowUI( UIInfo.NewbieGuideTips );
		NewbieGuideTipsUIController p = UIManager.GetUIController<NewbieGuideTipsUIController>();
		// If no controller is found, the panel stays open without its text set.
		if (null != p)
		{
			p.mLabelContent.text = content;
		}
	}

	/// <summary>
	/// 清除气泡型指引图标 
	/// </summary>
	public void ClearGuideIcon()
	{
		UIManager.HideUI( UIInfo.NewbieGuideTips );
	}
	#endregion


    public static NewbieGuideManager instance;
    public static NewbieGuideManager GetInstance()
    {
        // Created on the first call and reused afterwards.
        if (instance == null) instance = new NewbieGuideManager();
        return instance;
    }
}
