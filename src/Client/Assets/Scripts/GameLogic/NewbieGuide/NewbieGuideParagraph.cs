/*
 * Enums describe how a guide step is mounted, completed and saved, and NewbieGuideParagraph holds
 * one step's configuration. Mount looks up a scene object by the paragraph's mName and attaches
 * one indication mark to it, after ClearIcon has destroyed any mark this paragraph made before.
 * Only the Generic mount point type attaches anything. The mark shows an arrow or an elf pointing
 * in the configured direction, set on its NewbieIndicationControl.
 */
using UnityEngine;
using GameDefine;

/// <summary>
/// 完成类型 
/// </summary>
public enum NewbieCompletionTypes
{
	none = 0,
	click = 1,
	panel_open = 2,
	panel_close = 3,
	wait_server_data = 4,
	quest_commit_gossip = 5,
	quest_can_submit = 6,
	elf_finished = 7,
	level_progress = 8,
	fashion_level = 9,
	enter_scene = 10
}

/// <summary>
/// 引导次数类型 
/// </summary>
public enum NewbieGuideTimesType
{
	NONE = 0,
	EQUIP_LOTTERY = 1,
	ESCORT_CARAVAN = 2
}

/// <summary>
/// 挂载点类型 
/// </summary>
public enum NewbieMountPointTypes
{
	Generic = 0,
	QuestCommit = 1,
	QuestComplete = 2
}

/// <summary>
/// 挂载类型 
/// </summary>
public enum NewbieMountTargets
{
	none = 0,
	button_return = 1,
	quest_button_guide = 2,
	quest_button_complete = 3,
	big_map_barrier = 4,
	big_map_button_start_battle = 5,
	equip_wear_equip_slot = 6,
	equip_item = 7,
	equip_change_button_put_on = 8,
	equip_detail_evolve_guide_item = 9,
	equip_evolve_detail_material = 10,
	equip_evolve_button_evolve = 11,
	equip_upgrade_button_auto_select = 12,
	equip_upgrade_button_upgrade = 13,
	battle_result_button_invite = 14,
	caravan_button_open = 15,
	caravan_button_refresh = 16,
	caravan_button_escort = 17,
	gift_equip_button_receive = 18,
	gift_fashion_button_receive = 19,
	fashion_button_upgrade = 20,
	adventure_item = 21,
	demon_invite_button_invite = 22,
	demon_invite_button_toggle = 23,
	fight_comrade_item = 24,
	search_button_area_1 = 25,
	shop_lottery_button_Lottery = 26,
	player_detail_button_add_friend = 27,
	equip_guide_button_wear = 28,
	fashion_button_receive_skill = 29,
	equip_wear_equip_xiongjia = 30,
	gift_fashion_button_jinjie = 31,
	big_map_button_saodang = 32,
	big_map_button_saodangguanbi = 33,
	big_mianban_button_return = 34,
	small_mianban_button_return = 35,
	xianji_button_xianji = 36,
	xianji_button_wodemingge = 37,
	mingge_button_jihuoxingwei = 38,
	mingge_button_yangge = 39,
	mingge_button_fangzhi = 40,
	sheet_tab = 41,
	equip_evolve_tianjiacailiao = 42,
	equip_evolve_shengxing = 43,
	/// <summary>
	/// Max sits one past the last target, at 44.
	/// </summary>
	Max = 44
}

/// <summary>
/// 保存点类型 
/// </summary>
public enum NewbieSavePointTypes
{
	None = 0,
	SaveWhenCompleted = 1,
	SaveWhenIndicationVisible = 2
}

/// <summary>
/// 引导(对话)段落数据结构 
/// </summary>
public class NewbieGuideParagraph
{
	#region member variable
	/// <summary>
	/// 所属新手引导过程 
	/// </summary>
	public NewbieGuideProcedure					mProcedure;
	
	/// <summary>
	/// 实际指引的  
	/// </summary>
	private GameObject							mNewbieGuideIcon;
	
	/// <summary>
	/// 挂载类型 
	/// </summary>
	public NewbieMountTargets					mType;
	
	/// <summary>
	/// 完成类型 
	/// </summary>
	public NewbieCompletionTypes				mCompleted; 
	
	/// <summary>
	/// 内容 
	/// </summary>
	public string								mContent = string.Empty;

	
	/// <summary>
	/// 挂载点 
	/// </summary>
	public NewbieMountPointTypes				mMountPointType;
	
	/// <summary>
	/// 引导图标的方向 
	/// </summary>
	public NewbieIndicationDirections			mIndicationDirection;
	
	/// <summary>
	/// 引导图标的类型 
	/// </summary>
	public NewbieIndicationTypes				mIndicationType; 
	
	/// <summary>
	/// 资源名字 
	/// </summary>
	public string								mName;

    /// <summary>
    /// 保存点设置 
    /// </summary>
    public NewbieSavePointTypes                 mSaveType = NewbieSavePointTypes.None;

    /// <summary>
    /// 提交任务 
    /// </summary>
    public int                                  CommitQuestID;

    /// <summary>
    /// 新增NPC任务 
    /// </summary>
    public int                                  AddCommitQuestID;

    /// <summary>
    /// 强制等待时间 在这个时间结束前玩家的操作均无效 
    /// </summary>
    public int                                  ForceWaitTime;

	/// <summary>
	/// 引导次数类型 
	/// </summary>
	public NewbieGuideTimesType					GuideTimesType;
	#endregion

	#region property
	/// <summary>
	/// 引导对象实例 
	/// </summary>
	public GameObject							IndicationObject
	{
		// Mount keeps its mark in the private mNewbieGuideIcon field, not in this property.
		set;
		get;
	}
	#endregion

	#region methods
	/// <summary>
	/// 挂载引导图标 
	/// </summary>
	public void Mount()
	{
		//清除之前的引导图标（如果有的话） 
		ClearIcon();
				
		// For QuestCommit and QuestComplete, Mount only clears the old mark and attaches nothing.
		if( NewbieMountPointTypes.Generic == mMountPointType )
		{
			// GameObject.Find matches by name or path and returns only active objects.
			GameObject target = GameObject.Find(mName);
			if (null == target)
			{
				Logger.LogProcessFormat("<color=yellow> 引导挂载失败 </color> : {0}", mName);
				return ;
			}

            // A target carrying NotFoundCmpt is treated as a failed mount, just like a missing
            // one.
            if (target.GetComponent<NotFoundCmpt>() != null)
            {
                Logger.LogProcessFormat("<color=red> 引导挂载失败 NotFoundCmpt </color> : {0}", mName);
                return;
            }
			InstantiateIndicationObject(target, mIndicationType, mIndicationDirection, 0, 0 );//挂载自定义指引 
		}		
	}
	
	/// <summary>
	/// 清除引导图标 
	/// </summary>
	public void ClearIcon()
	{
		//清除其他类型的实例化出来的引导对象 
		if (null != mNewbieGuideIcon)
        {
			// Unity destroys the object at the end of the frame; clearing the field now lets the
			// next mount create a new mark at once.
			GameObject.Destroy(mNewbieGuideIcon);
			mNewbieGuideIcon = null;
		}
	}

	/// <summary>
	/// 实例化NewbieIndicationControl类型 
	/// </summary>
    private void InstantiateIndicationObject(GameObject parent, NewbieIndicationTypes type,
                                             NewbieIndicationDirections direction,
                                             int x, int y)
    {
		// A mark is made only when none exists, so without ClearIcon the first mark is kept.
		if( mNewbieGuideIcon == null )
		{
			//实例化自定义的指引对象 
			GameObject obj;

            // A parent with a UIGrid gets the no-clip mark at the parent's local position raised
            // 0.3; any other parent gets a mark offset 0.2 with a 90 degree X rotation.
            if (parent.GetComponent<UIGrid>() != null)
            {
                //icon特殊处理 
                obj = Utility.AttachGuideMarkNoClip(parent, parent.transform.localPosition + new Vector3(0,0.3f,0));
            }
            else
            {
                obj = Utility.AttachGuideMark(parent, new Vector3(0,0.2f,0), new Vector3(90, 0, 0));
            }

         	//设置引导类型及方向
     		NewbieIndicationControl control = obj.GetComponent<NewbieIndicationControl>();
     		control.mType = type;
     		control.mDirection = direction;
     		// The IsVisible setter below calls SetArrowIcon again with mIsVisible true, which is
     		// the call that activates the arrow or elf.
     		control.SetArrowIcon(control.mDirection, control.mType);
     		control.IsVisible = true;

			mNewbieGuideIcon = obj;
		}
    }

	/// <summary>
	/// 参数自动化赋值 
	/// </summary>
	public void AutoConfig()
	{
		return ;
	}
	#endregion
}
