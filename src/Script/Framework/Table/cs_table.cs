/*
 * Builds one cs_table_list per game data table in the constructor and answers lookups by id with
 * single values from the matching cs_table_base row. Many getters follow one pattern: fetch a row
 * with GetTableBase, return a default when it is null, and otherwise return one field. The default
 * is 0, null, -1 or an empty string depending on the getter. Fields are reused across tables for
 * values unrelated to their names, so the getter name, not the field name, says what a value
 * means. Level getters take two hops, from a campaign row's pu32LevelId list into a level table,
 * and numbered table families are loaded into lists by MultiTableListInit. A few setters write
 * values into row objects returned by GetTableBase, into the same fields that other getters read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Holds every loaded table as a public field. Each field is assigned once in the constructor and
/// read by the getters below; because the fields are public, callers can also reach a table
/// directly.
/// </summary>
public class cs_table//拷贝表格
{
	//物品属性的编号 (index into an item's attribute array)
	public enum ATTR_NAME
	{
		/// <summary>
		/// ATTR_COMBAT is 22, the highest slot of the 23-slot array that GetEquipMaterialAttr
		/// builds, so an attribute id of 22 lands in that array's last element.
		/// </summary>
		ATTR_COMBAT = 22,	//战力
	}

	//装备表
	public cs_table_list m_csTableEquip = null;

	//装备品质表
	public cs_table_list m_csTableEquipQuality = null;

	//主角表
	public cs_table_list m_csTableMainChar = null;

	//怪物表
	public cs_table_list m_csTableMonster = null;

	//装备碎片表
	public cs_table_list m_csTableEquipFragment = null;

	//普通副本表
	public cs_table_list m_csTableCampaignNormal = null;

	//精英副本表
	public cs_table_list m_csTableCampaignElite = null;

	//普通关卡表
	public cs_table_list m_csTableLevelNormal = null;

	//精英关卡表
	public cs_table_list m_csTableLevelElite = null;

	//神域关卡表
	public cs_table_list m_csTableLevelGod = null;

	//卡片关卡
	public cs_table_list m_csTableCard = null;

	//搜刮关卡
	public cs_table_list m_csTableSearch = null;

	//搜刮组合
	public cs_table_list m_csTableSearchComb = null;

	//每日冒险n
	public List<cs_table_list> DailyAdventureTables = null;


	//技能表
	public cs_table_list m_csTableSkill = null;

	//取名随机属性表
	public cs_table_list m_csTableNameBattleAttr = null;

	//战斗系数表
	public cs_table_list m_csTableFightComb = null;

	//无尽模式怪物波次描述表
	public List<cs_table_list> EndLessDescTables = null;

	//Error
	public cs_table_list m_csTableErrorInfo = null;

	//tips
	public cs_table_list m_csTableTipsInfo = null;

	//坐骑
	public cs_table_list m_csTableHorse = null;

	//被动技能
	public cs_table_list m_csTablePassiveSkill = null;

	//坐骑技能
	public cs_table_list m_csTableHorseSkillExp = null;

	//骑士团素材表
	public cs_table_list m_csTableHorseMaterial = null;

	//坐骑战斗组队
	public List<cs_table_list> MountFightDescTables = null;


	//装备组合
	public cs_table_list m_csTableEquipComb = null;

	//装备套装
	public cs_table_list m_csTableEquipSet = null;

	//装备图鉴
	public cs_table_list m_csTableEquipHandbook = null;

	//摇奖奖励窗口侧分类表
	public cs_table_list m_csTableRewardSystemType = null;

	//摇奖奖励窗口侧掉落品表
	public cs_table_list m_csTableRewardSystemDrop = null;

	//主线任务
	public cs_table_list m_csTableMainTask = null;

	//任务类型
	public cs_table_list m_csTableTaskType = null;

	//宝箱
	public cs_table_list m_csTableChest = null;

	//装备碎片获取途径
	public cs_table_list m_csTableGetPath = null;

	//道具表
	public cs_table_list m_csTableIconInfo = null;

	//时装
	public cs_table_list m_csTableFashion = null;

	//时装精华
	public cs_table_list m_csTableFashionEssence = null;

	//AI条件表
	public cs_table_list m_csTableAiCondition = null;

	//AI动作表
	public cs_table_list m_csTableAiAction = null;

	//符石
	public cs_table_list m_csTableRunestone = null;

	//符石属性
	public cs_table_list m_csTableRunestoneAttr = null;

	//魔神
	public cs_table_list m_csTableDemonGoddessLevel = null;

	//目标系统
	public cs_table_list m_csTableTargetSystem = null;

	//商队
	public cs_table_list m_csTableCaravan = null;

	//大败指引
	public cs_table_list m_csTableDefeatedGuide = null;

	//功能面板
	public cs_table_list m_csTableFunctionPanel = null;

	//系统帮助
	public cs_table_list m_csTableHelpConfig = null;

	//魂祭
	public cs_table_list m_csTableSoulSacrifice = null;

	//魂系列表
	public cs_table_list m_csTableSoulItem = null;

	//魂系类型
	public cs_table_list m_csTableSoulItemType = null;

	//星座
	public cs_table_list m_csTableHoroscope = null;

	//星位
	public cs_table_list m_csTableStarPosition = null;

	//time limit fashion
	public cs_table_list m_csTableFashion1Task = null;
	/// <summary>
	/// The three fashion task tables are read the same way: each has Name, Desc, RoleLevelRequest,
	/// CombatPowerRequest, RmbCostRequest and Type getters that read identical fields from their
	/// own table.
	/// </summary>
	public cs_table_list m_csTableFashion2Task = null;
	public cs_table_list m_csTableFashion3Task = null;
    /// <summary>
    /// Fashion quality rows supply a maximum level from i32FragmentNum and a level-up probability
    /// from i32ReplaceFragmentNum, read by the two GetFashionQuality getters.
    /// </summary>
    public cs_table_list m_csTableFashionQuality = null;

	//装备进阶材料
	public cs_table_list m_csTableEquipMaterial = null;

	//竞技场商店物品
	public cs_table_list m_csTableArenaShop = null;

	//神武
	public cs_table_list m_csTableHolyWeapon = null;

	//竞技场排名
	public cs_table_list m_csTableArenaRankReward = null;

	//商城
	public cs_table_list m_csTableEmall = null;

	//VIP特权
	public cs_table_list m_csTableVIPPrerogative = null;

	//组队副本
	public cs_table_list m_csTableLevelParty = null;

	//每周开放
	public cs_table_list m_csTableWeekOsaDesc = null;

	//每日餐食礼包
	public cs_table_list m_csTableMealGiftInfo = null;

	//装备升星
	public cs_table_list m_csTableEquipStarInfo = null;

	//公会每日礼物
	public cs_table_list m_csTableGuildDailyGift = null;

    /// <summary>
    /// Each table is built from its data name and a ZM_TABLE_TYPE value passed to cs_table_list.
    /// Every field, the three lists included, is assigned here, so the getters rely on a fully
    /// constructed instance.
    /// </summary>
    public cs_table()
    {
		// The icon info table's m_Id and m_i32Num drive GetIconInfoIndex, and through it
		// GetIconInfoType's mapping from row position to item type.
		m_csTableIconInfo = new cs_table_list("dbc_icon_info", ZM_TABLE_TYPE.ICONINFO);
        m_csTableEquip = new cs_table_list("dbc_equip", ZM_TABLE_TYPE.EQUIP);
		m_csTableEquipQuality = new cs_table_list("dbc_equip_quality", ZM_TABLE_TYPE.equip_quality);
        m_csTableMainChar = new cs_table_list("dbc_mainchar", ZM_TABLE_TYPE.MAINCHAR);
        m_csTableMonster = new cs_table_list("dbc_monster", ZM_TABLE_TYPE.MONSTER);//怪物表
        m_csTableEquipFragment = new cs_table_list("dbc_equipfragment", ZM_TABLE_TYPE.EQUIPFRAGMENT);//装备碎片表
        m_csTableCampaignNormal = new cs_table_list("dbc_campaignnormal", ZM_TABLE_TYPE.CAMPAIGNNORMAL);
        // The elite campaign table is built with the CAMPAIGNNORMAL type value, the same one the
        // normal campaign table uses. GetLevelIndexs and the elite level getters read its
        // pu32LevelId list exactly as they read the normal one.
        m_csTableCampaignElite = new cs_table_list("dbc_campaignelite", ZM_TABLE_TYPE.CAMPAIGNNORMAL);
        m_csTableLevelNormal = new cs_table_list("dbc_levelnormal", ZM_TABLE_TYPE.LEVELNORMAL);
        m_csTableLevelElite = new cs_table_list("dbc_levelelite", ZM_TABLE_TYPE.LEVELELITE);
        m_csTableLevelGod = new cs_table_list("dbc_levelgod", ZM_TABLE_TYPE.LEVELGOD);
        m_csTableCard = new cs_table_list("dbc_card", ZM_TABLE_TYPE.CARD);//卡片
        m_csTableSearch = new cs_table_list("dbc_search", ZM_TABLE_TYPE.SEARCH);//搜刮
        m_csTableSearchComb = new cs_table_list("dbc_search_comb", ZM_TABLE_TYPE.SEARCH_COMB);//搜刮组
        m_csTableSkill = new cs_table_list("dbc_skill", ZM_TABLE_TYPE.SKILL);//技能表
        m_csTableNameBattleAttr = new cs_table_list("dbc_name_battleattr", ZM_TABLE_TYPE.NAME_BATTLEATTR);//取名随机属性表
        // The error and tip tables are both built with ZM_TABLE_TYPE.NAME and are read here only
        // through GetName.
        m_csTableErrorInfo  = new cs_table_list("dbc_error_info", ZM_TABLE_TYPE.NAME);
        m_csTableTipsInfo  = new cs_table_list("dbc_tips_info", ZM_TABLE_TYPE.NAME);
        m_csTableFightComb = new cs_table_list("dbc_fight_comb", ZM_TABLE_TYPE.FIGHTCOMB);
        m_csTableHorse = new cs_table_list("dbc_horse", ZM_TABLE_TYPE.HORSE);
        m_csTablePassiveSkill = new cs_table_list("dbc_passive_skill", ZM_TABLE_TYPE.PASSIVESKILL);
        m_csTableHorseSkillExp = new cs_table_list("dbc_horse_skill_exp", ZM_TABLE_TYPE.HORSE_SKILL_EXP);
        m_csTableHorseMaterial = new cs_table_list("dbc_horse_upgrad_material", ZM_TABLE_TYPE.HORSEMATERIAL);
		m_csTableEquipComb = new cs_table_list("dbc_equipcomb", ZM_TABLE_TYPE.EQUIPCOMB);
		m_csTableEquipSet = new cs_table_list("dbc_equipset", ZM_TABLE_TYPE.EQUIPSET);
		m_csTableEquipHandbook = new cs_table_list("dbc_equiphandbook", ZM_TABLE_TYPE.EQUIPHANDBOOK);
		m_csTableRewardSystemType = new cs_table_list("dbc_reward_system_type", ZM_TABLE_TYPE.REWARDSYSTEMTYPE);
		m_csTableRewardSystemDrop = new cs_table_list("dbc_reward_system_drop", ZM_TABLE_TYPE.REWARDSYSTEMDROP);
		m_csTableMainTask = new cs_table_list("dbc_task_main", ZM_TABLE_TYPE.MAINTASK);
		m_csTableTaskType = new cs_table_list("dbc_task_type", ZM_TABLE_TYPE.TASKTYPE);
		m_csTableChest = new cs_table_list("dbc_chest", ZM_TABLE_TYPE.CHEST);
		m_csTableGetPath = new cs_table_list("dbc_equipgetpath", ZM_TABLE_TYPE.EQUIPGETPATH);
		m_csTableFashion = new cs_table_list("dbc_fashion", ZM_TABLE_TYPE.FASHION);
		m_csTableFashionEssence = new cs_table_list("dbc_staressencesub", ZM_TABLE_TYPE.FASHION_ESSENCE);

		//AI
        m_csTableAiCondition = new cs_table_list("dbc_ai_condition", ZM_TABLE_TYPE.AI_PARAM);
        // Condition and action tables share the AI_PARAM type. Their getters read a type plus
        // three parameters from the same four fields of each row.
        m_csTableAiAction = new cs_table_list("dbc_ai_action", ZM_TABLE_TYPE.AI_PARAM);

		//符石
		m_csTableRunestone = new cs_table_list("dbc_godseal", ZM_TABLE_TYPE.RUNESTONE);
		m_csTableRunestoneAttr = new cs_table_list("dbc_godseal_attr",  ZM_TABLE_TYPE.RUNESTONEATTR);

		//魔神
		m_csTableDemonGoddessLevel = new cs_table_list("dbc_levelgodess", ZM_TABLE_TYPE.LEVELGOD);

		//目标系统
		m_csTableTargetSystem = new cs_table_list("dbc_target_sys", ZM_TABLE_TYPE.TARGET_SYSTEM);

		//世界商队
		m_csTableCaravan = new cs_table_list("dbc_car", ZM_TABLE_TYPE.CARAVAN);

		//大败指引
		m_csTableDefeatedGuide = new cs_table_list("dbc_fail_guide_config", ZM_TABLE_TYPE.DEFEATED_GUIDE);

		//功能面板
		m_csTableFunctionPanel = new cs_table_list("dbc_task_func", ZM_TABLE_TYPE.FUNCTION_PANEL);

		//系统帮助
		m_csTableHelpConfig = new cs_table_list("dbc_help_txt_config", ZM_TABLE_TYPE.HELP_CONFIG);

		//魂系
		m_csTableSoulSacrifice = new cs_table_list("dbc_fabao_recruit", ZM_TABLE_TYPE.SoulSacrifice);
		m_csTableSoulItem = new cs_table_list("dbc_fabao", ZM_TABLE_TYPE.SoulItem);
		m_csTableSoulItemType = new cs_table_list("dbc_fabao_type", ZM_TABLE_TYPE.SoulItemType);
		m_csTableHoroscope = new cs_table_list("dbc_fabao_constellation", ZM_TABLE_TYPE.Horoscope);
		m_csTableStarPosition = new cs_table_list("dbc_fabao_star", ZM_TABLE_TYPE.StarPosition);

		//time limit fashion
		m_csTableFashion1Task = new cs_table_list("dbc_task_fashion_1", ZM_TABLE_TYPE.FASHIONTASK);
		// The second and third fashion task tables share FASHIONTASK with the first, which is why
		// their getters are column-for-column copies.
		m_csTableFashion2Task = new cs_table_list("dbc_task_fashion_2", ZM_TABLE_TYPE.FASHIONTASK);
		m_csTableFashion3Task = new cs_table_list("dbc_task_fashion_3", ZM_TABLE_TYPE.FASHIONTASK);
        m_csTableFashionQuality = new cs_table_list("dbc_fashion_quality", ZM_TABLE_TYPE.FASHIONQUALITY);
		m_csTableEquipMaterial = new cs_table_list("dbc_equip_material", ZM_TABLE_TYPE.EquipMaterial);

		//竞技场
		m_csTableArenaShop = new cs_table_list("dbc_arena_shop", ZM_TABLE_TYPE.ArenaShop);

		//神武
		m_csTableHolyWeapon = new cs_table_list("dbc_shengwu", ZM_TABLE_TYPE.HolyWeapon);
		m_csTableArenaRankReward = new cs_table_list("dbc_arena_reward", ZM_TABLE_TYPE.ArenaRankReward);
		m_csTableEmall = new cs_table_list("dbc_shop", ZM_TABLE_TYPE.Emall);
		m_csTableVIPPrerogative = new cs_table_list("dbc_vip_desc", ZM_TABLE_TYPE.VipPrerogative);

		//组队副本
		m_csTableLevelParty = new cs_table_list("dbc_level_team", ZM_TABLE_TYPE.PartyInstance);

		//every week osa
		m_csTableWeekOsaDesc = new cs_table_list("dbc_main_osa", ZM_TABLE_TYPE.WeekOsaDesc);

		//daily meal gift
		m_csTableMealGiftInfo = new cs_table_list("dbc_daily_meal", ZM_TABLE_TYPE.MealGiftInfo);

		//装备升星
		m_csTableEquipStarInfo = new cs_table_list("dbc_equip_star", ZM_TABLE_TYPE.EquipStar);

		//军团每日礼物
		m_csTableGuildDailyGift = new cs_table_list("dbc_guild_daily_reward", ZM_TABLE_TYPE.GuildDailyGift);

		// daily adventure
		DailyAdventureTables = MultiTableListInit("dbc_daily_adventure_", ZM_TABLE_TYPE.Daily_Adventure);

		// 无尽模式描述
		EndLessDescTables = MultiTableListInit ("dbc_endless_desc", ZM_TABLE_TYPE.END_LESS_DESC);

		// 坐骑战斗描述
		MountFightDescTables = MultiTableListInit ("dbc_horse_endless_desc", ZM_TABLE_TYPE.MOUNT_FIGHT_DESC);

		// Notification text is passed to LocalNotificationTable by data name. dbc_daily_meal
		// appears here as well as in m_csTableMealGiftInfo above, so the two readers load it
		// independently.
		LocalNotificationTable.Instance.Load("dbc_phone_msg", 
		                                     "dbc_phone_msg_loginback", 
		                                     "dbc_phone_msg_fashionlevel",
		                                     "dbc_daily_meal");

    }

    ~cs_table()
    {

    }

	//some tables have many subtables, so start the name with subPath + Number
	//it will generate tables until there are no new tables
	private List<cs_table_list> MultiTableListInit(string subPath, ZM_TABLE_TYPE tableType)
	{
		// Collects sibling tables whose names differ only by a trailing number counted from 0. For
		// subPath dbc_endless_desc it tries dbc_endless_desc0, dbc_endless_desc1 and so on; for
		// dbc_daily_adventure_ it tries dbc_daily_adventure_0 onward.
		List<cs_table_list> retVal = new List<cs_table_list>();
		// The placeholder is appended once so string.Format can insert the counter on every pass.
		subPath += "{0}";

		// The loop has no bound and ends at the first missing name. A gap in the numbering, for
		// example 0, 1 and 3, stops at 2 and table 3 is never read. If index 0 is missing, the
		// result is an empty list rather than null.
		for (int iIndex = 0; ; ++iIndex)
		{
			string tableName = string.Format(subPath, iIndex);
			// Reads the raw text from the data bundle. A result that is not a TextAsset becomes
			// null through the as cast and also ends the loop.
			TextAsset asset = csCommon.LoadText(cs_asset_bundle.m_DbcBundle, string.Empty, tableName) as TextAsset;
			if (null == asset) break;
			// These tables are parsed from the TextAsset already fetched for the existence check,
			// rather than from a name as the single tables are.
			retVal.Add(new cs_table_list(asset, tableType));
		}

		return retVal;
	}

	//装备
	public cs_table_base GetEquipTableBase(uint u32Id)
	{
		// Returns the row object for the id, or whatever GetTableBase gives for an unknown id.
		// Callers that read fields from it must handle null themselves, unlike the wrapped getters
		// below.
		return m_csTableEquip.GetTableBase(u32Id);
	}
	//装备组合
	public cs_table_base GetEquipCombTableBase(uint u32Id)
	{
        return m_csTableEquipComb.GetTableBase(u32Id);
    }
	public string GetEquipName(uint u32Id)
	{
		return m_csTableEquip.GetName(u32Id);
	}

	public string GetEquipIcon(uint u32Id)
	{
		return m_csTableEquip.GetIcon(u32Id);
	}

	public string GetEquipDesc(uint u32Id)
	{
		return m_csTableEquip.GetDesc(u32Id);
	}

    /// <summary>
    /// The type icon of an equipment is stored in the row's second description column.
    /// </summary>
    public string GetEquipTypeIcon(uint u32Id)
    {
        return m_csTableEquip.GetDesc2(u32Id);
    }

	public string GetEquipPrefabName(uint u32Id)
	{
		return m_csTableEquip.GetPrefabName(u32Id);
	}

    public string GetEquipPrefabSubName(uint u32Id)
    {
        return m_csTableEquip.GetPrefabSubName(u32Id);
    }

    /// <summary>
    /// Unknown ids give shine type 0, the same as a row whose shine type is 0, so the result alone
    /// cannot tell the two apart.
    /// </summary>
    public uint GetEquipShineType(uint u32Id)
    {
        cs_table_base info = m_csTableEquip.GetTableBase(u32Id);

        if (info == null)
        {
            return 0;
        }

        return info.u32ShineType;
    }

	public uint GetEquipColor(uint u32Id)
	{
		cs_table_base info = m_csTableEquip.GetTableBase(u32Id);
		if (info == null)
		{
			return 0;
		}
		// u32Color is returned whole here, unlike the fragment, material and icon getters, which
		// keep only its low 8 bits.
		return info.u32Color;
	}

    public int GetEquipGodSeal(uint u32Id)
    {
        cs_table_base info = m_csTableEquip.GetTableBase(u32Id);
        if (info == null)
        {
            return 0;
        }
        // blGodSeal holds a number and is cast to int; a missing row gives 0.
        return (int)info.blGodSeal;
    }

	// 装备类型1攻击 2防御
	public int GetEquipType(uint uiID)
	{
		// The equipment type is read from i32LevelNum. Unknown ids give -1, which stays distinct
		// from the 1 and 2 type codes.
		cs_table_base info = m_csTableEquip.GetTableBase(uiID);
		if( info != null )
		{
			return info.i32LevelNum;
		}
		return -1;
	}

	//装备进化ID = 下一阶ID
	public uint GetEquipEvolutionID(uint uiID)
	{
		// u32EvolutionID holds the id of the next tier; a missing row gives 0.
		cs_table_base info = m_csTableEquip.GetTableBase(uiID);
		if( info != null )
		{
			return info.u32EvolutionID;
		}
		return 0;
	}

	//装备品质名称
	public string GetEquipQualityName(uint u32Id)
	{
		return m_csTableEquipQuality.GetName(u32Id);
	}

	//装备品质颜色
	public uint GetEquipQualityColor(uint u32Id)
	{
		// The quality table keeps its color in u32EvolutionID rather than u32Color, so this getter
		// reads a different field from GetEquipColor.
		cs_table_base info = m_csTableEquipQuality.GetTableBase(u32Id);
		if( info != null )
		{
			return info.u32EvolutionID;
		}
		return 0;
	}

	//装备碎片
	public cs_table_base GetEquipFragTableBase(uint u32Id)
	{
		return m_csTableEquipFragment.GetTableBase(u32Id);
	}
	
	public string GetEquipFragmentName(uint u32Id)
	{
		return m_csTableEquipFragment.GetName(u32Id);
	}

	public string GetEquipFragmentIcon(uint u32Id)
	{
		return m_csTableEquipFragment.GetIcon(u32Id);
	}

    public string GetEquipFragTypeIcon(uint u32Id)
    {
        return m_csTableEquipFragment.GetDesc2(u32Id);
    }

	public string GetEquipFragmentDesc(uint u32Id)
	{
		return m_csTableEquipFragment.GetDesc(u32Id);
	}

	public int GetEquipFragmentNum(uint u32Id)
	{
		cs_table_base Info = m_csTableEquipFragment.GetTableBase(u32Id);
		if (null == Info)
		{
			return 0;
		}
		// i32FragmentNum is the fragment count for the row; an unknown fragment gives 0.
		return Info.i32FragmentNum;
	}

	// 合成途径表ID
	public uint GetEquipFragmentComposeID( uint u32Id )
	{
		cs_table_base Info = m_csTableEquipFragment.GetTableBase( u32Id );
		if( Info == null )
			return 0;
		// On a fragment row, m_uiComposeID is the id it composes into. GetEquipFragmentID searches
		// this field in reverse, and the MaterialFrag branch of GetEquipEvolutionTree follows it
		// into the material table.
		return Info.m_uiComposeID;
	}

	public int GetEquipFragmentReplaceNum(uint u32Id)
	{
		cs_table_base Info = m_csTableEquipFragment.GetTableBase(u32Id);
		if (null == Info)
		{
			return 0;
		}
		// The replacement count comes from i32ReplaceFragmentNum; unknown ids give 0, the same as
		// a row that needs none.
		return Info.i32ReplaceFragmentNum;
	}

	public uint GetEquipFragmentColor(uint u32Id)
	{
		cs_table_base Info = m_csTableEquipFragment.GetTableBase(u32Id);
		if (null == Info)
		{
			return 0;
		}
		// Only the low 8 bits of u32Color are returned; for example, a stored 0x0204 yields 4.
		return Info.u32Color & 0xFF;
	}

	public uint GetEquipFragmentSort(uint u32Id)
	{
		cs_table_base Info = m_csTableEquipFragment.GetTableBase(u32Id);
		if (null == Info)
		{
			return 0;
		}
		// m_u16Sort is widened to uint; unknown fragments sort as 0.
		return Info.m_u16Sort;
	}

    public int GetEquipFragmentGodSeal(uint u32Id)
    {
        cs_table_base Info = m_csTableEquipFragment.GetTableBase(u32Id);
        if (null == Info)
        {
            return 0;
        }
        return (int)Info.blGodSeal;
    }

	public uint GetEquipFragmentShineType(uint u32Id)
	{
		cs_table_base Info = m_csTableEquipFragment.GetTableBase(u32Id);
		if (null == Info)
		{
			return 0;
		}
		return Info.u32ShineType;
	}

	public string GetEquipFragmentPrefabName(uint u32Id)
	{
		return m_csTableEquipFragment.GetPrefabName(u32Id);
	}

    public string GetEquipFragmentPrefabSubName(uint u32Id)
    {
        return m_csTableEquipFragment.GetPrefabSubName(u32Id);
    }

    // 根据物品ID取得装备碎片ID
    public uint GetEquipFragmentID(uint itemID)
    {
        // Linear scan for the first row whose m_uiComposeID equals itemID. The result is m_Id plus
        // the row position, so with m_Id 30000 a match at row 7 gives 30007. Null rows are
        // skipped, and no match gives 0.
        for (uint i = 0; i < m_csTableEquipFragment.m_i32Num; ++i)
        {
            if (m_csTableEquipFragment.m_csTableBase[i] != null && itemID == m_csTableEquipFragment.m_csTableBase[i].m_uiComposeID)
            {
                return m_csTableEquipFragment.m_Id + i;
            }
        }

        return 0;
    }

    //获取装备碎片描述
    public int GetEquipFragmentIndex(uint u32Id)
    {
        // u32Id其实是描述ID，如果小于m_csTableEquipFragment.m_i32Num，当做下标认定有误
        if (u32Id < m_csTableEquipFragment.m_i32Num)
        {
            return (int)u32Id;
        }

        // Otherwise the id must lie in the half-open range m_Id to m_Id + m_i32Num. With m_Id 5000
        // and 100 rows, 42 returns 42 through the branch above, 5042 returns 42 here, and 4999 or
        // 5100 return -1.
        if (u32Id < m_csTableEquipFragment.m_Id || u32Id >= m_csTableEquipFragment.m_Id + m_csTableEquipFragment.m_i32Num)
        {
            return -1;
        }

        // The subtraction is done in uint and is safe because the check above guarantees u32Id is
        // at least m_Id.
        return (int)(u32Id - m_csTableEquipFragment.m_Id);
    }

	//装备组合
	public string GetEquipCombName(uint u32Id)
	{
		return m_csTableEquipComb.GetName(u32Id);
	}

	public string GetEquipCombDesc(uint u32Id)
	{
		return m_csTableEquipComb.GetDesc(u32Id);
	}

	//装备套装
	public string GetEquipSetDesc(uint u32Id)
	{
		return m_csTableEquipSet.GetDesc(u32Id);
	}

	public string GetEquipSetName(uint u32Id)
	{
		return m_csTableEquipSet.GetName(u32Id);
	}

    public string GetEquipSetBuffDesc(uint u32Id)
    {
        return m_csTableEquipSet.GetDesc2(u32Id);
    }

	public uint GetEquipSetQuality(uint u32Id)
	{
		cs_table_base info = m_csTableEquipSet.GetTableBase(u32Id);
		if (null == info)
			return 0;

		return info.u32Color;
	}

    public cs_equip_tree_data GetEquipEvolutionTree(ZM_ITEM_TYPE itemType, uint u32Id)
    {
        // Picks the row that holds the material list for the given item kind, then copies its
        // counts and array references into a new cs_equip_tree_data. Item types other than the
        // three handled leave info null, and the method returns null.
        cs_table_base info = null;
		cs_equip_tree_data evolutionData = null;

        switch (itemType)
        {
        case ZM_ITEM_TYPE.EQUIP:
            info = m_csTableEquip.GetTableBase(u32Id);
            break;
		case ZM_ITEM_TYPE.EquipMaterial:
			// A material that some fragment composes into gets a one-entry tree pointing at that
			// fragment, instead of its own material row. GetEquipFragmentID returns 0 when no
			// fragment matches, and only then is the material table consulted.
			uint fragID = GetEquipFragmentID(u32Id);
			if (fragID != 0)
			{
				evolutionData = new cs_equip_tree_data();
				evolutionData.i32MaterialNum = 1;
                evolutionData.m_aMaterialIDs = new uint[1];
				evolutionData.m_aMaterialIDs[0] = fragID;
				// This short tree sets no acquisition paths, so pi32GetPathId keeps its default
				// value.
				evolutionData.i32GetPathNum = 0;

				return evolutionData;
			}
				
            info = m_csTableEquipMaterial.GetTableBase(u32Id);
            break;
		case ZM_ITEM_TYPE.MaterialFrag:
			// A fragment resolves to the material it composes into, and the tree returned is that
			// material's. A missing fragment or material row leaves info null, so the method
			// returns null.
			info = m_csTableEquipFragment.GetTableBase(u32Id);
			if(null != info)
			{
				info = m_csTableEquipMaterial.GetTableBase(info.m_uiComposeID);
			}
            break;
        default:
            break;
        }

        if (null == info)
			return null;

		evolutionData = new cs_equip_tree_data();
		evolutionData.i32MaterialNum = info.i32MaterialNum;
		// The arrays are assigned by reference, so the tree shares them with the table row;
		// writing into the tree's arrays writes into the row's arrays.
		evolutionData.m_aMaterialIDs = info.m_aMaterialIDs;
		evolutionData.i32GetPathNum = info.i32GetPathNum;
		evolutionData.pi32GetPathId = info.pi32GetPathId;
        return evolutionData;
    }

    //主角
    public string GetMainCharName(uint u32Id)
    {
        return m_csTableMainChar.GetName(u32Id);
    }

    public string GetMainCharDesc(uint u32Id)
    {
        return m_csTableMainChar.GetDesc(u32Id);
    }

    public string GetMainCharPrefabName(uint u32Id)
    {
        return m_csTableMainChar.GetPrefabName(u32Id);
    }

    public string GetMainCharFeatureDesc(uint u32Id)
    {
        return m_csTableMainChar.GetDesc2(u32Id);
    }

	/// <summary>
	/// Share URLs are stored in the main character row's third and fourth description columns.
	/// </summary>
	public string GetMainCharCombatPowerShareUrl(uint u32Id)
	{
		return m_csTableMainChar.GetDesc3(u32Id);
	}

	public string GetMainCharArenaRankShareUrl(uint u32Id)
	{
		return m_csTableMainChar.GetDesc4(u32Id);
	}

    //怪物
    public string GetMonsterName(uint u32Id)
    {
        return m_csTableMonster.GetName(u32Id);
    }

    public string GetMonsterDesc(uint u32Id)
    {
        return m_csTableMonster.GetDesc(u32Id);
    }

    public string GetMonsterPrefabName(uint u32Id)
    {
        return m_csTableMonster.GetPrefabName(u32Id);
    }

    public string GetMonsterIcon(uint u32Id)
    {
        return m_csTableMonster.GetIcon(u32Id);
    }

    //普通副本
    public string GetCampaignNormalName(uint u32Id)
    {
        return m_csTableCampaignNormal.GetName(u32Id);
    }

    public string GetCampaignNormalDesc(uint u32Id)
    {
        return m_csTableCampaignNormal.GetDesc(u32Id);
    }

    public string GetCampaignNormalIcon(uint u32Id)
    {
        return m_csTableCampaignNormal.GetIcon(u32Id);
    }

    public string GetCampaignNormalPrePicture(uint u32Id)
    {
        return m_csTableCampaignNormal.GetPrefabName(u32Id);
    }

	//通过资源ID进行索引，返回 null表示不存在，否则是一个三维数组，第一维是 大的分类，第二维是 关卡资源索引，第三维是关卡ID，如果是组队本用的关卡的话目前第一维为7
	public Vector3 GetLevelIndexs(uint uiLevelID)
	{
		// x is the category: -1 not found, 0 normal campaign, 1 elite campaign, 7 party instance.
		// y is the campaign row and z is the level's position. The starting -1 is what callers get
		// when nothing matches, and Vector3 floats hold these small integers exactly.
		Vector3 vec = new Vector3(-1, 0, 0);
		// Party levels are checked first by id range, from m_Id to m_Id + m_i32Num with both ends
		// included. A hit stores the offset from m_Id in z and leaves y at 0, so with m_Id 8000
		// the id 8003 gives (7, 0, 3).
		if (uiLevelID >= m_csTableLevelParty.m_Id && uiLevelID <= m_csTableLevelParty.m_Id + m_csTableLevelParty.m_i32Num)
		{
			vec.x = 7;
			vec.z = uiLevelID - m_csTableLevelParty.m_Id;
			return vec;
		}
		
		// Campaign rows are fetched by position i. If normal campaign 2 lists levels 101, 102 and
		// 103, level 103 gives (0, 2, 2). A match in the normal campaigns returns before the elite
		// campaigns are searched.
		for (int i = 0; i < m_csTableCampaignNormal.m_i32Num; ++i)
		{
			// info is used without a null check, so every position below m_i32Num must have a row
			// with a non-null pu32LevelId.
			cs_table_base info = m_csTableCampaignNormal.GetTableBase((uint)i);
			for (int j = 0; j < info.pu32LevelId.Length; ++j )
			{
				if (uiLevelID == info.pu32LevelId[j])
				{
					vec.x = 0;
					vec.y = i;
					vec.z = j;
					return vec;
				}
			}
		}
		
		for (int i = 0; i < m_csTableCampaignElite.m_i32Num; ++i)
		{
			cs_table_base info = m_csTableCampaignElite.GetTableBase((uint)i);
			for (int j = 0; j < info.pu32LevelId.Length; ++j )
			{
				if (uiLevelID == info.pu32LevelId[j])
				{
					vec.x = 1;
					vec.y = i;
					vec.z = j;
					return vec; 
				}
			}
		}
		return vec;
	}
	
    /// <summary>
    /// Takes a level id directly and skips the campaign lookup that the two-argument getters below
    /// perform.
    /// </summary>
    public string GetNormalLevelIco(uint levelid)
    {
        return m_csTableLevelNormal.GetIcon(levelid);
    }

    public uint GetLevelNormalId(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return 0;
        }
        // i32LevelIndex is a 0-based position in the campaign's pu32LevelId array and is not
        // range-checked here.
        return baseInfo.pu32LevelId[i32LevelIndex];
    }

    public string GetLevelNormalName(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return null;
        }

        // Turns campaign plus position into a level id, then reads the name from the normal level
        // table. Null means the campaign is unknown.
        return m_csTableLevelNormal.GetName(baseInfo.pu32LevelId[i32LevelIndex]);
    }

    public string GetLevelNormalIcon(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return null;
        }
        return m_csTableLevelNormal.GetIcon(baseInfo.pu32LevelId[i32LevelIndex]);
    }

    public string GetLevelNormalPrefabName(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return null;
        }
        return m_csTableLevelNormal.GetPrefabName(baseInfo.pu32LevelId[i32LevelIndex]);
    }

    public uint GetLevelNormalDropIconId(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return 0;
        }
        // Second hop: the level id from the campaign row keys the level table. A missing level row
        // also gives 0, so 0 cannot distinguish a missing campaign from a missing level.
        baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The first drop icon id is u32DropId. The variants 2 and 3 below read u32EvolutionID and
        // u32EvolutionFromID of the same level row.
        return baseInfo.u32DropId;
    }

	public uint GetLevelNormalDropIconId2(uint u32CampaignNormalId, int i32LevelIndex)
	{
		cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
		if (null == baseInfo)
		{
			return 0;
		}
		baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
		if (null == baseInfo)
		{
			return 0;
		}
		return baseInfo.u32EvolutionID;
	}

	public uint GetLevelNormalDropIconId3(uint u32CampaignNormalId, int i32LevelIndex)
	{
		cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
		if (null == baseInfo)
		{
			return 0;
		}
		baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
		if (null == baseInfo)
		{
			return 0;
		}
		return baseInfo.u32EvolutionFromID;
	}

	public int GetLevelNormalTaskProgress(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The task progress tied to the level is stored in progressTask.
        return baseInfo.progressTask;
    }

	public uint GetLevelNormalStoryTriggerId(uint u32CampaignNormalId, int i32LevelIndex)
	{
		cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
		if (null == baseInfo)
		{
			return 0;
		}
		baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
		if (null == baseInfo)
		{
			return 0;
		}
		return baseInfo.u32StoryTriggerId;
	}

	/// <summary>
	/// Same two hops as the normal story trigger getter, but through the elite campaign and elite
	/// level tables.
	/// </summary>
	public uint GetLevelEliteStoryTriggerId(uint u32CampaignEliteId, int i32LevelIndex)
	{
		cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
		if (null == baseInfo)
		{
			return 0;
		}
		baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
		if (null == baseInfo)
		{
			return 0;
		}
		return baseInfo.u32StoryTriggerId;
	}

    public int GetLevelNormalType(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The level's type code is stored in i32FragmentNum.
        return baseInfo.i32FragmentNum;
    }

	public int GetLevelNormalDropFriendPoint(uint u32CampaignNormalId, int i32LevelIndex)
	{
		cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
		if (null == baseInfo)
		{
			return 0;
		}
		baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
		if (null == baseInfo)
		{
			return 0;
		}
		// The friend point drop is read from i32DropFriendPoint.
		return baseInfo.i32DropFriendPoint;
	}

    //普通副本
    public int GetLevelNormalRequestLevel(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The required player level is i32RequestLevel of the level row.
        return baseInfo.i32RequestLevel;
    }

    // 普通关卡推荐战力
    public uint GetLevelNormalRecommendPower(uint u32CampaignId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The recommended power is kept in m_uiComposeID of the level row.
        return baseInfo.m_uiComposeID;
    }

    // 普通关卡类型（副本or诛天-ZTZM_LEVEL_TYPE）
    public int GetLevelNormalLevelType(uint u32CampaignId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The level kind is read from i32NextProb.
        return baseInfo.i32NextProb;
    }

	public int GetLevelNormalLevelTimes(uint u32CampaignId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignNormal.GetTableBase(u32CampaignId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelNormal.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The times value is read from i32HorseSkillNextProb of the level row.
        return baseInfo.i32HorseSkillNextProb;
    }
	
    public string GetCampaignEliteName(uint u32Id)
    {
        return m_csTableCampaignElite.GetName(u32Id);
    }

    public string GetCampaignEliteDesc(uint u32Id)
    {
        return m_csTableCampaignElite.GetDesc(u32Id);
    }

    public string GetCampaignEliteIcon(uint u32Id)
    {
        return m_csTableCampaignElite.GetIcon(u32Id);
    }

    public string GetCampaignElitePrePicture(uint u32Id)
    {
        return m_csTableCampaignElite.GetPrefabName(u32Id);
    }

    /// <summary>
    /// These take an elite level id directly, without the campaign hop.
    /// </summary>
    public string GetEliteLevelIco(uint levelid)
    {
        return m_csTableLevelElite.GetIcon(levelid);
    }

    public string GetEliteLevelName(uint levelid)
    {
        return m_csTableLevelElite.GetName(levelid);
    }

    public uint GetLevelEliteId(uint u32CampaignNormalId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignNormalId);
        if (null == baseInfo)
        {
            return 0;
        }
        return baseInfo.pu32LevelId[i32LevelIndex];
    }

    /// <summary>
    /// Each two-argument elite getter mirrors its normal counterpart field for field, using
    /// m_csTableCampaignElite and m_csTableLevelElite.
    /// </summary>
    public string GetLevelEliteName(uint u32CampaignEliteId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
        if (null == baseInfo)
        {
            return null;
        }
        return m_csTableLevelElite.GetName(baseInfo.pu32LevelId[i32LevelIndex]);
    }

    public string GetLevelEliteIcon(uint u32CampaignEliteId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
        if (null == baseInfo)
        {
            return null;
        }
        return m_csTableLevelElite.GetIcon(baseInfo.pu32LevelId[i32LevelIndex]);
    }

    public string GetLevelElitePrefabName(uint u32CampaignEliteId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
        if (null == baseInfo)
        {
            return null;
        }
        return m_csTableLevelElite.GetPrefabName(baseInfo.pu32LevelId[i32LevelIndex]);
    }

    public uint GetLevelEliteIconDropId(uint u32CampaignEliteId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        return baseInfo.u32DropId;
    }

	/// <summary>
	/// The second and third elite drop icons come from u32EvolutionID and u32EvolutionFromID, as in
	/// the normal level getters.
	/// </summary>
	public uint GetLevelEliteIconDropId2(uint u32CampaignEliteId, int i32LevelIndex)
	{
		cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
		if (null == baseInfo)
		{
			return 0;
		}
		baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
		if (null == baseInfo)
		{
			return 0;
		}
		return baseInfo.u32EvolutionID;
	}

	public uint GetLevelEliteIconDropId3(uint u32CampaignEliteId, int i32LevelIndex)
	{
		cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
		if (null == baseInfo)
		{
			return 0;
		}
		baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
		if (null == baseInfo)
		{
			return 0;
		}
		return baseInfo.u32EvolutionFromID;
	}

    //精英副本
    public int GetLevelEliteType(uint u32CampaignEliteId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        return baseInfo.i32FragmentNum;
    }

	public int GetLevelEliteDropFriendPoint(uint u32CampaignEliteId, int i32LevelIndex)
	{
		cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
		if (null == baseInfo)
		{
			return 0;
		}
		baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
		if (null == baseInfo)
		{
			return 0;
		}
		return baseInfo.i32DropFriendPoint;
	}

    //精英副本
    public int GetLevelEliteRequestLevel(uint u32CampaignEliteId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignEliteId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        return baseInfo.i32RequestLevel;
    }

    // 精英关卡推荐战力
    public uint GetLevelEliteRecommendPower(uint u32CampaignId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The elite recommended power is also kept in m_uiComposeID.
        return baseInfo.m_uiComposeID;
    }

    public int GetLevelEliteLevelType(uint u32CampaignId, int i32LevelIndex)
    {
        cs_table_base baseInfo = m_csTableCampaignElite.GetTableBase(u32CampaignId);
        if (null == baseInfo)
        {
            return 0;
        }
        baseInfo = m_csTableLevelElite.GetTableBase(baseInfo.pu32LevelId[i32LevelIndex]);
        if (null == baseInfo)
        {
            return 0;
        }
        // The elite level kind is read from i32NextProb, as for normal levels.
        return baseInfo.i32NextProb;
    }

    public string GetLevelGodName(uint u32Id)
    {
        return m_csTableLevelGod.GetName(u32Id);
    }

    public string GetLevelGodPrefabName(uint u32Id)
    {
        return m_csTableLevelGod.GetPrefabName(u32Id);
    }

    /// <summary>
    /// These goddess getters read m_csTableDemonGoddessLevel, not m_csTableLevelGod, although both
    /// tables use the LEVELGOD type.
    /// </summary>
    public string GetLevelGoddessName(uint u32Id)
    {
        return m_csTableDemonGoddessLevel.GetName(u32Id);
    }

    public string GetLevelGoddessPrefabName(uint u32Id)
    {
        return m_csTableDemonGoddessLevel.GetPrefabName(u32Id);
    }

    //卡片组合
    public int GetCardCombNum()
    {
        // m_i32Num is the number of rows loaded for the card table.
        return m_csTableCard.m_i32Num;
    }

    public string GetCardCombName(uint u32Id)
    {
        return m_csTableCard.GetName(u32Id);
    }

    public string GetCardCombDesc(uint u32Id)
    {
        return m_csTableCard.GetDesc(u32Id);
    }

    public int GetCardCombFragment(uint u32Id)
    {
        cs_table_base Info = m_csTableCard.GetTableBase(u32Id);
        if (null == Info)
        {
            return 0;
        }
        // The card combination keeps its fragment count in i32FragmentNum and its probability in
        // i32NextProb.
        return Info.i32FragmentNum;
    }

    public int GetCardCombProb(uint u32Id)
    {
        cs_table_base Info = m_csTableCard.GetTableBase(u32Id);
        if (null == Info)
        {
            return 0;
        }
        return Info.i32NextProb;
    }

    //搜刮区域
    public string GetSearchAreaName(uint u32Id)
    {
        return m_csTableSearch.GetName(u32Id);
    }

    public string GetSearchAreaIcon(uint u32Id)
    {
        return m_csTableSearch.GetIcon(u32Id);
    }

    public string GetSearchAreaLargeIcon(uint u32Id)
    {
        // The large icon is stored in the prefab name column.
        return m_csTableSearch.GetPrefabName(u32Id);
    }

    //搜刮组合
    public uint GetSearchCombDropId(uint u32Id)
    {
        cs_table_base Info = m_csTableSearchComb.GetTableBase(u32Id);
        if (null == Info)
        {
            return 0;
        }
        return Info.u32DropId;
    }

    public string GetSearchCombName(uint u32Id)
    {
        return m_csTableSearchComb.GetName(u32Id);
    }

    public string GetSearchCombColor(uint u32Id)
    {
        // The combination color is stored as text in the description column.
        return m_csTableSearchComb.GetDesc(u32Id);
    }
    
    //技能
    public string GetSkillName(uint u32Id)
    {
        return m_csTableSkill.GetName(u32Id);
    }

    public string GetSkillIcon(uint u32Id)
    {
        return m_csTableSkill.GetIcon(u32Id);
    }

    public string GetSkillDesc(uint u32Id)
    {
        return m_csTableSkill.GetDesc(u32Id);
    }

    public string GetSkillDesc2(uint u32Id)
    {
        return m_csTableSkill.GetDesc2(u32Id);
    }

    public string GetSkillDesc3(uint u32Id)
    {
        return m_csTableSkill.GetDesc3(u32Id);
    }

    public string GetSkillDesc4(uint u32Id)
    {
        return m_csTableSkill.GetDesc4(u32Id);
    }

	public string GetSkillDesc5(uint u32Id)
	{
		return m_csTableSkill.GetDesc5(u32Id);
	}

    public string GetSkillPrefabName(uint u32Id)
    {
        return m_csTableSkill.GetPrefabName(u32Id);
    }

    //取名随机属性表 GetNameBattleAttrAreaName
    public string GetNameBattleAttrAreaName(uint u32Id)
    {
        return m_csTableNameBattleAttr.GetName(u32Id);
    }

    //取名随机属性表 GetNameBattleAttrIsProb
    public uint GetNameBattleAttrIsProb(uint u32Id)
    {
        cs_table_base Info = m_csTableNameBattleAttr.GetTableBase(u32Id);
        if (null == Info)
        {
            return 0;
        }
        // The probability flag is read from u32DropId.
        return Info.u32DropId;
    }

    //战斗系数
    public int GetFightCombDuration(uint u32Id)
    {
        int i = 0;
        int i32Duration = 0;
        // Rows are treated as ascending thresholds: each row's i32FragmentNum is an upper bound,
        // and i32ReplaceFragmentNum is its duration. With bounds 10, 20, 30 and durations 3, 5, 8,
        // id 15 gives 5. Id 40 passes every row and gives the last duration, 8.
        for (i = 0; i < m_csTableFightComb.m_i32Num; ++i)
        {
            // The duration is taken before the comparison, which is why an id above every bound
            // still returns the last row's value. An empty table returns 0.
            i32Duration = m_csTableFightComb.m_csTableBase[i].i32ReplaceFragmentNum;
            // A uint compared with an int is promoted to long on both sides, so a negative bound
            // never matches.
            if (u32Id <= m_csTableFightComb.m_csTableBase[i].i32FragmentNum)
            {
                break;
            }
        }
        return i32Duration;
    }

	//错误提示信息表
	public string GetErrorInfoName(uint u32Id)
	{
		return m_csTableErrorInfo.GetName(u32Id);
	}
 
	//tips提示信息表
	public string GetTipsInfoName(uint u32Id)
	{
        return m_csTableTipsInfo.GetName(u32Id);
	}

	//坐骑表
	public string GetHorseName(uint u32Id)
	{
		return m_csTableHorse.GetName(u32Id);
	}

	public string GetHorseDesc(uint u32Id)
	{
		return m_csTableHorse.GetDesc(u32Id);
	}
	
	public string GetHorsePrefabName(uint u32Id)
	{
		return m_csTableHorse.GetPrefabName(u32Id);
	}
	
	public string GetHorsePrefabSubName(uint u32Id)
	{
		return m_csTableHorse.GetPrefabSubName(u32Id);
	}
	public int GetHorseUpgradMaterialRmb(uint u32Id)
	{
		cs_table_base info = m_csTableHorse.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		// The upgrade cost is i32UpgradMaterialRmb of the horse row; unknown horses give 0.
		return info.i32UpgradMaterialRmb;
	}

	public string GetHorseBigImageShareUrl(uint u32Id)
	{
		// The big image share URL is stored in the horse row's second description column.
		return m_csTableHorse.GetDesc2(u32Id);
	}

	//被动技能
	public string GetPassiveSkillName(uint u32Id)
	{
		return m_csTablePassiveSkill.GetName(u32Id);
	}

	public string GetPassiveSkillIcon(uint u32Id)
	{
		return m_csTablePassiveSkill.GetIcon(u32Id);
	}
	
	public string GetPassiveSkillDesc(uint u32Id)
	{
		return m_csTablePassiveSkill.GetDesc(u32Id);
	}

	public string GetPassiveSkillDesc2(uint u32Id)
	{
		return m_csTablePassiveSkill.GetDesc2(u32Id);
	}

	public string GetPassiveSkillDesc3(uint u32Id)
	{
		return m_csTablePassiveSkill.GetDesc3(u32Id);
	}

	public string GetPassiveSkillDesc4(uint u32Id)
	{
		return m_csTablePassiveSkill.GetDesc4(u32Id);
	}
	// 被动技能-战斗图标
	public string GetPassiveSkillBattleIcon(uint u32Id)
	{
		// The battle icon of a passive skill is stored in the prefab name column.
		return m_csTablePassiveSkill.GetPrefabName(u32Id);
	} 

	//骑士团技能
	public string GetHorseSkillExpName(uint u32Id)
	{
		cs_table_base info = m_csTableHorseSkillExp.GetTableBase(u32Id);
		if(null == info)
		{
			return string.Empty;
		}
		// The skill name is a string held in the field named i32HorseSkillName. A missing row
		// gives an empty string rather than null.
		return info.i32HorseSkillName;
	}

	public int GetHorseSkillExpNextProb(uint u32Id)
	{
		cs_table_base info = m_csTableHorseSkillExp.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.i32HorseSkillNextProb;
	}

	public int GetHorseSkillExpNum(uint u32Id)
	{
		cs_table_base info = m_csTableHorseSkillExp.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.i32HorseSkillNum;
	}

    //骑士团素材表
    public string GetHorseUpgradMaterialName(uint u32Id)
    {
        return m_csTableHorseMaterial.GetName(u32Id);
    }

    public string GetHorseUpgradMaterialIcon(uint u32Id)
    {
        return m_csTableHorseMaterial.GetIcon(u32Id);
    }

    public string GetHorseUpgradMaterialTypeIcon(uint u32Id)
    {
        return m_csTableHorseMaterial.GetDesc2(u32Id);
    }

    public string GetHorseUpgradMaterialDesc(uint u32Id)
    {
        return m_csTableHorseMaterial.GetDesc(u32Id);
    }

    public string GetHorseUpgradMaterialPrefabName(uint u32Id)
    {
        return m_csTableHorseMaterial.GetPrefabName(u32Id);
    }

    public string GetHorseUpgradMaterialPrefabSubName(uint u32Id)
    {
        return m_csTableHorseMaterial.GetPrefabSubName(u32Id);
    }

    //骑士团素材颜色
    public uint GetHorseUpgradMaterialColor(uint u32Id)
    {
        cs_table_base Info = m_csTableHorseMaterial.GetTableBase(u32Id);
        if (null == Info)
        {
            return 0;
        }
        // Only the low 8 bits of u32Color are kept, as for the other material colors.
        return 0xFF & Info.u32Color;
    }

    public uint GetHorseUpgradMaterialShineType(uint u32Id)
    {
        cs_table_base info = m_csTableHorseMaterial.GetTableBase(u32Id);
        if (null == info)
        {
            return 0;
        }
        return info.u32ShineType;
    }

    //Hashtable
    public uint GetHorseUpgradMaterialHashID()
	{
        // m_Id is the id that the index helpers map to row 0.
        return m_csTableHorseMaterial.m_Id;
	}

	//摇奖奖励窗口侧分类表
	public string GetRewardSystemTypeName(uint u32Id)
	{
		return m_csTableRewardSystemType.GetName(u32Id);
	}

	public uint GetRewardSystemTypeSortIndex(uint u32Id)
	{
		cs_table_base info = m_csTableRewardSystemType.GetTableBase(u32Id);
		if (null == info)
			return 0;

		// The sort index is u32DropId and the display type is u32ShineType of the type row.
		return info.u32DropId;
	}

	public uint GetRewardSystemTypeDisplayType(uint u32Id)
	{
		cs_table_base info = m_csTableRewardSystemType.GetTableBase(u32Id);
		if (null == info)
			return 0;

		return info.u32ShineType;
	}

	public uint GetRewardSystemTypeProgressMax(uint u32Id)
	{
		cs_table_base info = m_csTableRewardSystemType.GetTableBase(u32Id);
		if (null == info)
			return 0;

		// i32LevelNum is cast to uint. It also serves as the number of drop rows belonging to this
		// type, which the drop getters below add up to find where a type's rows start.
		return (uint)info.i32LevelNum;
	}

	//摇奖奖励窗口侧掉落品表
	public string GetRewardSystemDropName(int i32RewardSystemType, uint u32Id)
	{
        int i = 0;
        uint u32Sum = 0;
        // Drop rows are stored back to back by type, so the loop sums ProgressMax for types 0 to
        // type minus 1. With maxima 4 and 6, type 2 and id 3 read row 4 + 6 + 3 = 13; type 0 adds
        // nothing.
        for (i = 0; i < i32RewardSystemType; ++i)
        {
            u32Sum += GetRewardSystemTypeProgressMax((uint)i);
        }

		// The offset plus id is passed to GetName as an id. A type missing from the type table
		// contributes 0 to the sum.
		return m_csTableRewardSystemDrop.GetName(u32Sum + u32Id);
	}

	public string GetRewardSystemDropDesc(int i32RewardSystemType, uint u32Id)
	{
        int i = 0;
        uint u32Sum = 0;
        // Same offset calculation as GetRewardSystemDropName, here for the description column.
        for (i = 0; i < i32RewardSystemType; ++i)
        {
            u32Sum += GetRewardSystemTypeProgressMax((uint)i);
        }

		return m_csTableRewardSystemDrop.GetDesc(u32Sum + u32Id);
	}

	public string GetRewardSystemDropDesc2(int i32RewardSystemType, uint u32Id)
	{
        int i = 0;
        uint u32Sum = 0;
        // Same offset calculation, here for the second description column.
        for (i = 0; i < i32RewardSystemType; ++i)
        {
            u32Sum += GetRewardSystemTypeProgressMax((uint)i);
        }

		return m_csTableRewardSystemDrop.GetDesc2(u32Sum + u32Id);
	}

	public string GetRewardSystemDropIcon(int i32RewardSystemType, uint u32Id)
	{
        int i = 0;
        uint u32Sum = 0;
        // Same offset calculation, here for the icon.
        for (i = 0; i < i32RewardSystemType; ++i)
        {
            u32Sum += GetRewardSystemTypeProgressMax((uint)i);
        }

		return m_csTableRewardSystemDrop.GetIcon(u32Sum + u32Id);
	}

	//time limit fashion
	public string GetFashion1TaskName(uint u32Id)
	{
		return m_csTableFashion1Task.GetName(u32Id);
	}

	public string GetFashion1TaskDesc(uint u32Id)
	{
		return m_csTableFashion1Task.GetDesc(u32Id);
	}

	/// <summary>
	/// Fashion task rows keep the role level requirement in u32ShineType, combat power in u32Color,
	/// RMB cost in u32EvolutionID and task type in m_uiComposeID. The Fashion2 and Fashion3 getters
	/// read the same fields from their own tables.
	/// </summary>
	public uint GetFashion1TaskRoleLevelRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion1Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32ShineType;
	}

	public uint GetFashion1TaskCombatPowerRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion1Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32Color;
	}

	public uint GetFashion1TaskRmbCostRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion1Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32EvolutionID;
	}

	public uint GetFashion1TaskType(uint u32Id)
	{
		cs_table_base info = m_csTableFashion1Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.m_uiComposeID;
	}

	public string GetFashion2TaskName(uint u32Id)
	{
		return m_csTableFashion2Task.GetName(u32Id);
	}

	public string GetFashion2TaskDesc(uint u32Id)
	{
		return m_csTableFashion2Task.GetDesc(u32Id);
	}
	
	/// <summary>
	/// Same field as GetFashion1TaskRoleLevelRequest, read from the second fashion task table.
	/// </summary>
	public uint GetFashion2TaskRoleLevelRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion2Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32ShineType;
	}

	public uint GetFashion2TaskCombatPowerRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion2Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32Color;
	}
	
	public uint GetFashion2TaskRmbCostRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion2Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32EvolutionID;
	}
	
	public uint GetFashion2TaskType(uint u32Id)
	{
		cs_table_base info = m_csTableFashion2Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.m_uiComposeID;
	}
    public int GetFashionQualityMaxLevel(uint u32Id)
    {
        cs_table_base info = m_csTableFashionQuality.GetTableBase(u32Id);
        if (null == info)
        {
            return 0;
        }
        return info.i32FragmentNum;
    }
    public int GetFashionQualityLevelupProb(uint u32Id)
    {
        cs_table_base info = m_csTableFashionQuality.GetTableBase(u32Id);
        if (null == info)
        {
            return 0;
        }
        return info.i32ReplaceFragmentNum;
    }
	public string GetFashion3TaskName(uint u32Id)
	{
		return m_csTableFashion3Task.GetName(u32Id);
	}

	public string GetFashion3TaskDesc(uint u32Id)
	{
		return m_csTableFashion3Task.GetDesc(u32Id);
	}
	
	/// <summary>
	/// Same field as GetFashion1TaskRoleLevelRequest, read from the third fashion task table.
	/// </summary>
	public uint GetFashion3TaskRoleLevelRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion3Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32ShineType;
	}
	
	public uint GetFashion3TaskCombatPowerRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion3Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32Color;
	}
	
	public uint GetFashion3TaskRmbCostRequest(uint u32Id)
	{
		cs_table_base info = m_csTableFashion3Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32EvolutionID;
	}
	
	public uint GetFashion3TaskType(uint u32Id)
	{
		cs_table_base info = m_csTableFashion3Task.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.m_uiComposeID;
	}

	//主线任务
	public string GetMainTaskName(uint u32Id)
	{
		return m_csTableMainTask.GetName(u32Id);
	}

	public string GetMainTaskDesc(uint u32Id)
	{
		return m_csTableMainTask.GetDesc(u32Id);
	}

	public string GetMainTaskDesc2(uint u32Id)
	{
		return m_csTableMainTask.GetDesc2(u32Id);
	}

	/// <summary>
	/// The dialogue text is kept in the third description column.
	/// </summary>
	public string GetMainTaskDialogue(uint u32Id)
	{
		return m_csTableMainTask.GetDesc3(u32Id);
	}

	public uint GetMainTaskCompleteNpcId(uint u32Id)
	{
		cs_table_base info = m_csTableMainTask.GetTableBase(u32Id);
		if (null == info)
			return 0;

		// The completing NPC id is in u32ShineType, the task type in u32DropId and the role level
		// in i32ReplaceFragmentNum.
		return info.u32ShineType;
	}

	public uint GetMainTaskType(uint u32Id)
	{
		cs_table_base info = m_csTableMainTask.GetTableBase(u32Id);
		if (null == info)
			return 0;

		return info.u32DropId;
	}

	public int GetMainTaskRoleLevel(uint u32Id)
	{
		cs_table_base info = m_csTableMainTask.GetTableBase(u32Id);
		if (null == info)
			return 0;

		return info.i32ReplaceFragmentNum;
	}

	//任务类型
	public uint GetTaskTypeFunctionId(uint u32Id)
	{
		cs_table_base info = m_csTableTaskType.GetTableBase(u32Id);
		if (null == info)
			return 0;

		// A task type row keeps its function id in u32ShineType and its NPC id in u32DropId.
		return info.u32ShineType;
	}

	public uint GetTaskTypeNpcId(uint u32Id)
	{
		cs_table_base info = m_csTableTaskType.GetTableBase(u32Id);
		if (null == info)
			return 0;

		return info.u32DropId;
	}

	//宝箱
	public string GetChestName(uint u32Id)
	{
		return m_csTableChest.GetName(u32Id);
	}

	public string GetChestPrefabName(uint u32Id)
	{
		return m_csTableChest.GetPrefabName(u32Id);
	}

	public int GetChestStateNum(uint u32Id)
	{
		cs_table_base info = m_csTableChest.GetTableBase(u32Id);
		if (null == info)
			return 0;
		
		// The chest's state count is stored in i32FragmentNum.
		return info.i32FragmentNum;
	}

	//装备碎片获取途径
	public string GetEquipPathName(uint u32Id)
	{
		return m_csTableGetPath.GetName(u32Id);
	}

	public string GetEquipPathIcon(uint u32Id)
	{
		return m_csTableGetPath.GetIcon(u32Id);
	}
	
	public int GetEquipPathFunId(uint u32Id)
	{
		cs_table_base info = m_csTableGetPath.GetTableBase(u32Id);
		if (null == info)
			return 0;
		
		// funcId is the function the path opens; unknown paths give 0.
		return info.funcId;
	}

	//道具表
	public ZM_ITEM_TYPE GetIconInfoType(uint uiID)
	{
		// Resolves the id to a row position first, so either a raw position or an m_Id-based id
		// works. Positions 0 to 9, 13, 17 and 19 map to fixed item types. Every other position,
		// including the -1 for an out-of-range id, gives ZM_ITEM_TYPE.END.
		int index = GetIconInfoIndex(uiID);
		switch(index)
		{
			case 0:
				return ZM_ITEM_TYPE.COIN;
			case 1:
				return ZM_ITEM_TYPE.GOLD_INGOT;
			case 2:
				return ZM_ITEM_TYPE.LOTTERY_GOLD_INGOT;
			case 3:
				return ZM_ITEM_TYPE.FRIEND_POINT;
			case 4:
				return ZM_ITEM_TYPE.VIGOR;
            case 5:
                return ZM_ITEM_TYPE.ArenaCoupon;
            case 6:
                return ZM_ITEM_TYPE.GUILD_MEDAL;
			case 7:
				return ZM_ITEM_TYPE.CAR_POINT;
			case 8:
				return ZM_ITEM_TYPE.LuckCoupon;
			case 9:
				return ZM_ITEM_TYPE.ArenaCoin;
			case 13:
				return ZM_ITEM_TYPE.IconInfoExp;
			case 17:
				return ZM_ITEM_TYPE.SearchToken;
            case 19:
                return ZM_ITEM_TYPE.ArenaScore;
			default:
				return ZM_ITEM_TYPE.END;
		}

	}

	/// <summary>
	/// Values below the row count are taken as positions already, values in the range m_Id to m_Id
	/// + m_i32Num are shifted down by m_Id, and anything else gives -1. With m_Id 1000 and 20 rows,
	/// 7 gives 7, 1007 gives 7 and 1020 gives -1.
	/// </summary>
	public int GetIconInfoIndex(uint u32Id)
	{
		//u32Id 可能为索引
		if( u32Id < m_csTableIconInfo.m_i32Num )
			return (int)u32Id;
		
		// 越界
		if( u32Id < m_csTableIconInfo.m_Id || u32Id >= m_csTableIconInfo.m_Id + m_csTableIconInfo.m_i32Num )
			return -1;
		
		return (int)(u32Id - m_csTableIconInfo.m_Id);
	}

	public uint GetIconInfoHashID() 
	{
		return m_csTableIconInfo.m_Id;
	}

	public string GetIconInfoName(uint u32Id)
	{
		return m_csTableIconInfo.GetName(u32Id);
	}
	
	public string GetIconInfoDesc(uint u32Id)
	{
		return m_csTableIconInfo.GetDesc(u32Id);
	}
	
	public string GetIconInfoIcon(uint u32Id)
	{
		return m_csTableIconInfo.GetIcon(u32Id);
	}

	public string GetIconInfoLittleIcon(uint u32Id)
	{
		// The small icon is kept in the fourth description column.
		return m_csTableIconInfo.GetDesc4(u32Id);
	}

	//装备品质边框
	public string GetIconInfoTypeIcon(uint u32Id)
	{
		return m_csTableIconInfo.GetDesc3(u32Id);
	}

	//装备品质颜色
	public string GetIconInfoNameColor(uint u32Id)
	{
		return m_csTableIconInfo.GetDesc2(u32Id);
	}
	
	public string GetIconInfoPrefabName(uint u32Id)
	{
		return m_csTableIconInfo.GetPrefabName(u32Id);
	}

    public string GetIconInfoPrefabSubName(uint u32Id)
    {
        return m_csTableIconInfo.GetPrefabSubName(u32Id);
    }
	
	public uint GetIconInfoColor(uint u32Id)
	{
		cs_table_base info = m_csTableIconInfo.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		// Only the low 8 bits of u32Color are returned.
		return 0xFF & info.u32Color;
	}
	
	public uint GetIconInfoShineType(uint u32Id)
	{
		cs_table_base info = m_csTableIconInfo.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		return info.u32ShineType;
	}

	//时装
	public string GetFashionName(uint u32Id)
	{
		return m_csTableFashion.GetName(u32Id);
	}

	public string GetFashionDesc(uint u32Id)
	{
		return m_csTableFashion.GetDesc(u32Id);
	}

	public string GetFashionPriceDec(uint u32Id)
	{
		// The price text is stored in the prefab sub-name column.
		return m_csTableFashion.GetPrefabSubName(u32Id);
	}

	public string GetFashionIcon(uint u32Id)
	{
		return m_csTableFashion.GetIcon(u32Id);
	}
	
	public string GetFashionIconLeft(uint u32Id)
	{
		// The left and right icons are the second and third description columns.
		return m_csTableFashion.GetDesc2(u32Id);
	}

	public string GetFashionIconRight(uint u32Id)
	{
		return m_csTableFashion.GetDesc3(u32Id);
	}

	public uint[] GetFashionTaskLisk(uint u32Id)
	{
		cs_table_base info = m_csTableFashion.GetTableBase(u32Id);
		if (null == info)
			return null;
		
		// Returns the row's pu32CombId array itself, or null for an unknown fashion.
		return info.pu32CombId;
	}

	public int GetFashionStarEssenceRmb(uint u32Id, uint level)
	{
		cs_table_base info = m_csTableFashion.GetTableBase(u32Id);
		if (null == info)
			return 0;

		// level is 1-based and is not range-checked: level 1 reads element 0 of
		// pi32StarEssenceRmb, and level n reads element n minus 1.
		return info.pi32StarEssenceRmb[level-1];
	}

	public int GetFashionSkillRequestQuality(uint u32Id)
	{
		cs_table_base info = m_csTableFashion.GetTableBase(u32Id);
		if (null == info)
			return 0;
		
		// The quality needed for the skill is read from i32RequestLevel.
		return info.i32RequestLevel;
	}

	public string GetFashionRole1BigImageShareUrl(uint u32Id)
	{
		// The three role share URLs live in the fourth and fifth description columns and the
		// prefab name column.
		return m_csTableFashion.GetDesc4(u32Id);
	}

	public string GetFashionRole2BigImageShareUrl(uint u32Id)
	{
		return m_csTableFashion.GetDesc5(u32Id);
	}

	public string GetFashionRole3BigImageShareUrl(uint u32Id)
	{
		return m_csTableFashion.GetPrefabName(u32Id);
	}

	//时装精华
	public string GetFashionEssenceName(uint u32Id)
	{
		return m_csTableFashionEssence.GetName(u32Id);
	}

	public string GetFashionEssenceIcon(uint u32Id)
	{
		return m_csTableFashionEssence.GetIcon(u32Id);
	}
	
	public string GetFashionEssenceTypeIcon(uint u32Id)
	{
		return m_csTableFashionEssence.GetDesc2(u32Id);
	}

	public uint GetFashionEssenceColor(uint u32Id)
	{
		cs_table_base info = m_csTableFashionEssence.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}

		// Only the low 8 bits of u32Color are returned.
		return 0xFF & info.u32Color;
	}

	public uint GetFashionEssenceShineType(uint u32Id)
	{
		cs_table_base info = m_csTableFashionEssence.GetTableBase(u32Id);
		if(null == info)
		{
			return 0;
		}
		return info.u32ShineType;
	}

	/// <summary>
	/// Uses the same position scheme as GetIconInfoIndex, but an id outside both ranges gives 0,
	/// the first row, instead of -1. A miss therefore cannot be detected from the result.
	/// </summary>
	public int GetFashionEssenceIndex(uint u32Id)
	{
		//u32Id 可能为索引
		if( u32Id < m_csTableFashionEssence.m_i32Num )
			return (int)u32Id;
		
		// 越界
		if( u32Id < m_csTableFashionEssence.m_Id || u32Id >= m_csTableFashionEssence.m_Id + m_csTableFashionEssence.m_i32Num )
			return 0;
		
		return (int)(u32Id - m_csTableFashionEssence.m_Id);
	}

	public string GetFashionEssencePrefabName(uint u32Id)
	{
		return m_csTableFashionEssence.GetPrefabName(u32Id);
	}

	public string GetFashionEssencePrefabSubName(uint u32Id)
	{
		return m_csTableFashionEssence.GetPrefabSubName(u32Id);
	}

	// 无尽获得金币
	public int GetEndlessRewardMoney(int index, int waveNum)
	{
		// index selects the numbered endless table, 0 for dbc_endless_desc0 and so on, and must
		// not be negative because only its upper bound is checked. waveNum is cast to uint and
		// used as the row id. An index past the loaded list gives 0.
		if(null != EndLessDescTables && index < EndLessDescTables.Count)
		{
			cs_table_base info = EndLessDescTables[index].GetTableBase((uint)waveNum);
			if(null != info)
			{
				// Money comes from i32HorseSkillNum, experience from i32HorseSkillExp and mount
				// points from i32DropFriendPoint.
				return info.i32HorseSkillNum;
			}
		}
		return 0;
	}

	// 无尽获得经验
	public int GetEndlessRewardExp(int index, int waveNum)
	{
		if(null != EndLessDescTables && index < EndLessDescTables.Count)
		{
			cs_table_base info = EndLessDescTables[index].GetTableBase((uint)waveNum);
			if(null != info)
			{
				return info.i32HorseSkillExp;
			}
		}
		return 0;		
	}
	// 无尽获得坐骑培养值
	public int GetEndlessRewardMountPoint(int index, int waveNum)
	{
		if(null != EndLessDescTables && index < EndLessDescTables.Count)
		{
			cs_table_base info = EndLessDescTables[index].GetTableBase((uint)waveNum);
			if(null != info)
			{
				return info.i32DropFriendPoint;
			}
		}
		return 0;	
	}
	// 无尽怪物描述
	public string GetEndlessDesc(int index, int waveNum)
	{
		if(null != EndLessDescTables && index < EndLessDescTables.Count)
		{
			// No row check here: the text comes straight from GetDesc, and only a bad list index
			// gives an empty string.
			return EndLessDescTables[index].GetDesc((uint)waveNum);
		}
		return string.Empty;
	}

	// 坐骑战斗获得金币
	public int GetMountFightRewardMoney(int index, int waveNum)
	{
		// Mirrors the endless getters field for field, against the mount fight tables loaded from
		// dbc_horse_endless_desc0 onward, with the same index rule.
		if(null != MountFightDescTables && index < MountFightDescTables.Count)
		{
			cs_table_base info = MountFightDescTables[index].GetTableBase((uint)waveNum);
			if(null != info)
			{
				return info.i32HorseSkillNum;
			}
		}
		return 0;
	}
	
	// 坐骑战斗获得经验
	public int GetMountFightRewardExp(int index, int waveNum)
	{
		if(null != MountFightDescTables && index < MountFightDescTables.Count)
		{
			cs_table_base info = MountFightDescTables[index].GetTableBase((uint)waveNum);
			if(null != info)
			{
				return info.i32HorseSkillExp;
			}
		}
		return 0;		
	}
	// 坐骑战斗获得坐骑培养值
	public int GetMountFightRewardMountPoint(int index, int waveNum)
	{
		if(null != MountFightDescTables && index < MountFightDescTables.Count)
		{
			cs_table_base info = MountFightDescTables[index].GetTableBase((uint)waveNum);
			if(null != info)
			{
				return info.i32DropFriendPoint;
			}
		}
		return 0;	
	}
	// 坐骑战斗怪物描述
	public string GetMountFightDesc(int index, int waveNum)
	{
		if(null != MountFightDescTables && index < MountFightDescTables.Count)
		{
			return MountFightDescTables[index].GetDesc((uint)waveNum);
		}
		return string.Empty;
	}

	//每日冒险n
	public string GetDailyAdventureNickName(int index, uint u32Id)
	{
		if(null != DailyAdventureTables && index < DailyAdventureTables.Count)
		{
			// The row is fetched only to confirm it exists before the name is read from the same
			// table. A missing row or list index gives an empty string.
			cs_table_base info = DailyAdventureTables[index].GetTableBase(u32Id);
			if(null != info)
			{
				return DailyAdventureTables[index].GetName(u32Id);
			}
		}
		return string.Empty;
	}

	public string GetDailyAdventureLevel(int index, uint u32Id)
	{
		if(null != DailyAdventureTables && index < DailyAdventureTables.Count)
		{
			cs_table_base info = DailyAdventureTables[index].GetTableBase(u32Id);
			if(null != info)
			{
				// The level is stored as text in the prefab name column.
				return DailyAdventureTables[index].GetPrefabName(u32Id);
			}
		}
		return string.Empty;
	}

	public string GetDailyAdventureIconName(int index, uint u32Id)
	{
		if(null != DailyAdventureTables && index < DailyAdventureTables.Count)
		{
			cs_table_base info = DailyAdventureTables[index].GetTableBase(u32Id);
			if(null != info)
			{
				return DailyAdventureTables[index].GetIcon(u32Id);
			}
		}
		return string.Empty;
	}

	public uint GetDailyAdventurePower(int index, uint u32Id)
	{
		if(null != DailyAdventureTables && index < DailyAdventureTables.Count)
		{
			cs_table_base info = DailyAdventureTables[index].GetTableBase(u32Id);
			if(null != info)
			{
				// The power value is u32DropId of the adventure row.
				return info.u32DropId;
			}
		}
		return 0;
	}

	//AI表
	//AI动作
	public uint GetAiActionType(uint u32Id)
	{
        // AI action rows keep the type in u32ShineType and three parameters in u32Color, blGodSeal
        // and u32DropId. The condition getters below read the same fields from the condition
        // table.
        cs_table_base info = m_csTableAiAction.GetTableBase(u32Id);
        if (null == info)
        {
            return 0;
        }
        return info.u32ShineType;
	}
	
	public uint GetAiActionParam1(uint u32Id)
	{
		cs_table_base info = m_csTableAiAction.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		return info.u32Color;
	}
	
	public uint GetAiActionParam2(uint u32Id)
	{
        cs_table_base info = m_csTableAiAction.GetTableBase(u32Id);
        if (null == info)
        {
            return 0;
        }
        return info.blGodSeal;
	}

	public uint GetAiActionParam3(uint u32Id)
	{
		cs_table_base info = m_csTableAiAction.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		return info.u32DropId;
	}

	//AI条件
	public uint GetAiConditionType(uint u32Id)
	{
		// Condition type and parameters use the same four fields as the action getters above.
		cs_table_base info = m_csTableAiCondition.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		return info.u32ShineType;
	}
	
	public uint GetAiConditionParam1(uint u32Id)
	{
		cs_table_base info = m_csTableAiCondition.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		return info.u32Color;
	}
	
	public uint GetAiConditionParam2(uint u32Id)
	{
		cs_table_base info = m_csTableAiCondition.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		return info.blGodSeal;
	}
	
	public uint GetAiConditionParam3(uint u32Id)
	{
		cs_table_base info = m_csTableAiCondition.GetTableBase(u32Id);
		if (null == info)
		{
			return 0;
		}
		return info.u32DropId;
	}

	//符石
	public uint GetRunestoneHashID()
	{
		return m_csTableRunestone.m_Id;
	}

	public string GetRunestoneName(uint uiID)
	{
		return m_csTableRunestone.GetName(uiID);
	}

	public string GetRunestoneIcon(uint uiID)
	{
		return m_csTableRunestone.GetIcon(uiID);
	}
	
	public string GetRunestoneTypeIcon(uint uiID)
	{
		return m_csTableRunestone.GetDesc2(uiID);
	}
	
	public string GetRunestoneDesc(uint uiID)
	{
		return m_csTableRunestone.GetDesc(uiID);
	}

	public string GetRunestonePrefabName(uint uiID)
	{
		return m_csTableRunestone.GetPrefabName(uiID);
	}

	public string GetRunestonePrefabSubName(uint uiID)
	{
		return m_csTableRunestone.GetPrefabSubName(uiID);
	}

	public uint GetRunestoneColor(uint uiID)
	{
		cs_table_base info = m_csTableRunestone.GetTableBase(uiID);
		if (null != info)
		{
			// Only the low 8 bits of u32Color are returned.
			return 0xFF & info.u32Color;
		}
		return 0;
	}

	public uint GetRunestoneShineType(uint uiID)
	{
		cs_table_base info = m_csTableRunestone.GetTableBase(uiID);
		if (null != info)
		{
			return info.u32ShineType;
		}
		return 0;
	}

	//符石镶嵌类型 1-5
	public int GetRunestoneInlayType(uint uiID)
	{
		cs_table_base info = m_csTableRunestone.GetTableBase(uiID); 
		if (null != info)
		{
			// m_u16Sort is widened to int, and -1 marks an unknown id.
			return info.m_u16Sort;
		}
		return -1;
	}

	//符石升级所需经验
	public uint GetRunestoneNeedExp(uint uiID)
	{
		cs_table_base info = m_csTableRunestone.GetTableBase(uiID);
		if (null != info)
		{
			// The upgrade experience is u32EvolutionID, and the hold value below is
			// u32EvolutionFromID.
			return info.u32EvolutionID;
		}
		return 0;
	}

	//符石开孔携带值
	public uint GetRunestoneHoldExp(uint uiID)
	{
		cs_table_base info = m_csTableRunestone.GetTableBase(uiID);
		if (null != info)
		{
			return info.u32EvolutionFromID;
		}
		return 0;
	}

	//随机效果ID
	public uint GetRunestoneRandomId(uint uiID)
	{
		cs_table_base info = m_csTableRunestone.GetTableBase(uiID);
		if (null != info)
		{
			// u32DropId is the id of an attribute row in m_csTableRunestoneAttr.
			return info.u32DropId;
		}
		return 0;
	}

	//需装备进阶
	public uint GetRunestoneNeedEquipStar(uint uiID)
	{
		// Two lookups: the runestone's random effect id is used as an id in the attribute table,
		// whose m_uiComposeID holds the flag. An unknown runestone yields 0 from the first step,
		// and 0 is then looked up in the attribute table like any other id.
		uint id = GetRunestoneRandomId(uiID);
		return GetRunestoneAttrNeedEquipStar(id);
	}

	//符石属性ID
	public uint[] GetRunestoneAttrID(uint uiID)
	{
		cs_table_base info = m_csTableRunestoneAttr.GetTableBase(uiID);
		if (null == info)
		{
			return null;
		}
		// Returns the row's m_aMaterialIDs array itself, or null for an unknown id.
		return info.m_aMaterialIDs;
	}

	//白色阈值下限(1 <= 下限值 <  绿色阈值下限)
	public uint GetRunestoneWhiteThreshold(uint uiID, int battleAttrId)
	{
		cs_table_base info = m_csTableRunestoneAttr.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		// Each color band keeps a per-attribute array in a different field: white in
		// pi32GetPathId, green in pu32LevelId, blue in pu32CombId and purple in
		// pi32StarEssenceRmb. battleAttrId is the position in that array and is not range-checked.
		return (uint)info.pi32GetPathId[battleAttrId];
	}

	//绿色阈值下限(绿色阈值下限 <= 下限值 <  蓝色阈值下限)
	public uint GetRunestoneGreenThreshold(uint uiID, int battleAttrId)
	{
		cs_table_base info = m_csTableRunestoneAttr.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		return info.pu32LevelId[battleAttrId];
	}

	//蓝色阈值下限(蓝色阈值下限 <= 下限值 < 紫色阈值下限)
	public uint GetRunestoneBlueThreshold(uint uiID, int battleAttrId)
	{
		cs_table_base info = m_csTableRunestoneAttr.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		return info.pu32CombId[battleAttrId];
	}

	//紫色阈值下限(紫色阈值下限 <= 下限值 <= 紫色阈值上限)
	public uint GetRunestonePurpleThreshold(uint uiID, int battleAttrId)
	{
		cs_table_base info = m_csTableRunestoneAttr.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		return (uint)info.pi32StarEssenceRmb[battleAttrId];
	}

	//需装备进阶(1.需装备进阶, 0-不需要)
	public uint GetRunestoneAttrNeedEquipStar(uint uiID)
	{
		cs_table_base info = m_csTableRunestoneAttr.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		// The flag is read from m_uiComposeID; unknown ids give 0, the same as the flag's
		// not-needed value.
		return info.m_uiComposeID;
	}

	//属性品质颜色(0-紫色, 1-蓝色, 2-绿色, 3-白色)
	public uint GetRunestoneAttrColor(uint uiID)
	{
		cs_table_base info = m_csTableRunestoneAttr.GetTableBase(uiID);
		if (null != info)
		{
			// Only the low 8 bits of u32Color are returned.
			return 0xFF & info.u32Color;
		}
		return 0;
	}
	
	//属性品质描述
	public string GetRunestoneAttrQualityDesc(uint uiID)
	{
		return m_csTableRunestoneAttr.GetDesc(uiID);
	}

	//根据进度,状态获取目标系统条目
	public int GetTargetSystemIndex(int iQuestProgress, ushort u16QuestState)
	{
		// 根据进度表查找序号
		for (int i = 0; i < m_csTableTargetSystem.m_csTableBase.Length; ++i)
		{
			// Rows are scanned in array order over m_csTableBase.Length, skipping null slots, and
			// the first row whose window holds the progress and state wins; -1 means none did. A
			// row covers progress from progressTask to funcId: strictly inside, any state matches.
			// At progressTask the state must be at least m_u16State, and at funcId at most
			// m_u16Sort.
			if (null != m_csTableTargetSystem.m_csTableBase[i])
			{
				// Example: progressTask 10, funcId 20, m_u16State 3, m_u16Sort 5. Progress 15
				// matches with any state, progress 10 needs state 3 or more, and progress 20 needs
				// state 5 or less. A failed state test does not end the scan, so later rows are
				// still tried.
				if (iQuestProgress == m_csTableTargetSystem.m_csTableBase[i].progressTask)
				{
					// 相等 且 角色状态 大于等于 最小值
					if (u16QuestState >= m_csTableTargetSystem.m_csTableBase[i].m_u16State)
					{
						// The value returned is the position in m_csTableBase.
						return i;
					}
				}
				else if (iQuestProgress == m_csTableTargetSystem.m_csTableBase[i].funcId)
				{// 相等  且 角色状态 小于等于 最大值
					if (u16QuestState <= m_csTableTargetSystem.m_csTableBase[i].m_u16Sort)
					{
						return i;
					}
				}
				else if (iQuestProgress > m_csTableTargetSystem.m_csTableBase[i].progressTask &&
				         iQuestProgress < m_csTableTargetSystem.m_csTableBase[i].funcId)
				{// 大于任务进度， 小于解锁任务进度
					return i;
				}
			}
		}

		return -1;
	}

	//目标系统

	//系统名字 GetTargetSystemName
	//任务进度上限 GetTargetSystemQuestProgressUp	
	//任务进度下限 GetTargetSystemQuestProgressDown 
	//角色状态上限 GetTargetSystemQuestStateUp		
	//角色状态下限 GetTargetSystemQuestStateDown	
	//系统图标 GetTargetSystemIcon
	//目标描述 GetTargetSystemDesc
	//进度描述 GetTargetSystemDesc2

	public string GetTargetSystemName(uint uiID)
	{
		return m_csTableTargetSystem.GetName(uiID);
	}

	public string GetTargetSystemIcon(uint uiID)
	{
		return m_csTableTargetSystem.GetIcon(uiID);
	}

	public string GetTargetSystemDesc(uint uiID)
	{
		return m_csTableTargetSystem.GetDesc(uiID);
	}
	
	public string GetTargetSystemDesc2(uint uiID)
	{
		return m_csTableTargetSystem.GetDesc2(uiID);
	}

	public int GetTargetSystemQuestProgressUp(uint uiID)
	{
		cs_table_base info = m_csTableTargetSystem.GetTableBase(uiID);
		if (null != info)
		{
			// progressTask is the value GetTargetSystemIndex treats as a row's lower progress
			// bound.
			return info.progressTask;
		}
		return 0;
	}

	public int GetTargetSystemQuestProgressDown(uint uiID)
	{
		cs_table_base info = m_csTableTargetSystem.GetTableBase(uiID);
		if (null != info)
		{
			// funcId is the value GetTargetSystemIndex treats as a row's upper progress bound.
			return info.funcId;
		}
		return 0;
	}

	public ushort GetTargetSystemQuestStateUp(uint uiID)
	{
		cs_table_base info = m_csTableTargetSystem.GetTableBase(uiID);
		if (null != info)
		{
			// m_u16State is the minimum state required when progress equals the lower bound.
			return info.m_u16State;
		}
		return 0;
	}

	public ushort GetTargetSystemQuestStateDown(uint uiID)
	{
		cs_table_base info = m_csTableTargetSystem.GetTableBase(uiID);
		if (null != info)
		{
			// m_u16Sort is the maximum state allowed when progress equals the upper bound.
			return info.m_u16Sort;
		}
		return 0;
	}

	//商队表GetCaravanName GetCaravanColor GetCaravanTime GetCaravanRefreshTokenBase

	public string GetCaravanName(uint uiID)
	{
		return m_csTableCaravan.GetName(uiID);
	}

	public string GetCaravanModel(uint uiID)
	{
		return m_csTableCaravan.GetPrefabName(uiID);
	}

	public uint GetCaravanColor(uint uiID)
	{
		cs_table_base info = m_csTableCaravan.GetTableBase(uiID);
		if (null != info)
		{
			// Only the low 8 bits of u32Color are returned.
			return 0xFF & info.u32Color;
		}
		return 0;
	}

	public uint GetCaravanTime(uint uiID)
	{
		cs_table_base info = m_csTableCaravan.GetTableBase(uiID);
		if (null != info)
		{
			// Caravan rows spread their numbers over unrelated fields: time in u32ShineType,
			// refresh token base in blGodSeal, coin base in u32DropId, and reward medals in
			// u32EvolutionID or, for assisting, u32EvolutionFromID.
			return info.u32ShineType;
		}
		return 0;
	}

	public uint GetCaravanRefreshTokenBase(uint uiID)
	{
		cs_table_base info = m_csTableCaravan.GetTableBase(uiID);
		if (null != info)
		{
			return info.blGodSeal;
		}
		return 0;
	}

	public uint GetCaravanCoinBase(uint uiID)
	{
		cs_table_base info = m_csTableCaravan.GetTableBase(uiID);
		if (null != info)
		{
			return info.u32DropId;
		}
		return 0;
	}

	public uint GetCaravanRewardMedal(uint uiID)
	{
		cs_table_base info = m_csTableCaravan.GetTableBase(uiID);
		if (null != info)
		{
			return info.u32EvolutionID;
		}
		return 0;
	}

	public uint GetAssistCaravanRewardMedal(uint uiID)
	{
		cs_table_base info = m_csTableCaravan.GetTableBase(uiID);
		if (null != info)
		{
			return info.u32EvolutionFromID;
		}
		return 0;
	}

	/// <summary>
	/// Gets the caravan icon.
	/// </summary>
	/// <returns>The caravan icon.</returns>
	/// <param name="uiID">Caravan identifier.</param>
	public string GetCaravanIcon(uint uiID)
	{
		return m_csTableCaravan.GetIcon(uiID);
	}

	//大败指引表
	public int[] GetDefeatedGuideStates(int iIndex)
	{
		// Indexes past the last row are clamped to it, so row 10 of a 4-row table returns row 3's
		// states. Negative indexes are not clamped and become large values through the uint cast,
		// and on an empty table the clamp itself gives -1.
		if (iIndex > m_csTableDefeatedGuide.m_i32Num - 1)
			iIndex = m_csTableDefeatedGuide.m_i32Num - 1;
		
		cs_table_base info = m_csTableDefeatedGuide.GetTableBase((uint)iIndex);
		if (null != info)
		{
			// Returns the row's m_pi32States array itself.
			return info.m_pi32States;
		}
		return null;
	}

	//功能面板Icon路径
	public string GetFunctionIcon(int iIndex)
	{
		// The int index is cast to uint and used as the row id, as in the help text and major god
		// getters.
		return m_csTableFunctionPanel.GetIcon((uint)iIndex);
	}

	//系统帮助
	public string GetHelpText(int iIndex)
	{
		return m_csTableHelpConfig.GetDesc((uint)iIndex);
	}

	//魂祭
	public string GetMajorGodName(int index)
	{
		return m_csTableSoulSacrifice.GetName((uint)index);
	}

	public string GetMajorGodIcon(int index)
	{
		return m_csTableSoulSacrifice.GetIcon((uint)index);
	}

	public uint GetMajorGodConsume(uint index)
	{
		cs_table_base info = m_csTableSoulSacrifice.GetTableBase(index);
		if (null != info)
		{
			// The consumption is u32ShineType and the return is u32DropId of the sacrifice row.
			return info.u32ShineType;
		}
		return 0;
	}

	public uint GetMajorGodReturn(uint index)
	{
		cs_table_base info = m_csTableSoulSacrifice.GetTableBase(index);
		if (null != info)
		{
			return info.u32DropId;
		}
		return 0;
	}


    public uint GetSoulHashID()
    {
        return m_csTableSoulItem.m_Id;
    }

	public string GetSoulItemName(uint uiID)
	{
		return m_csTableSoulItem.GetName(uiID);
	}
	
	public string GetSoulItemDesc(uint uiID)
	{
		return m_csTableSoulItem.GetDesc(uiID);
	}
	
	public string GetSoulItemIcon(uint uiID)
	{
		return m_csTableSoulItem.GetIcon(uiID);
	}
	
	public string GetSoulItemTypeIcon(uint uiID)
	{
		return m_csTableSoulItem.GetDesc2(uiID);
	}

	public string GetSoulItemPrefabName(uint uiID)
	{
        return m_csTableSoulItem.GetPrefabName(uiID);
	}

	public uint GetSoulItemType(uint uiID)
	{
		cs_table_base info = m_csTableSoulItem.GetTableBase(uiID);
		if (null != info)
		{
			// The soul type is the low 8 bits of u32EvolutionID; shine type and color below are
			// masked the same way.
			return (0xFF & info.u32EvolutionID);
		}
		return 0;
	}
	
	public uint GetSoulItemShineType(uint uiID)
	{
		cs_table_base info = m_csTableSoulItem.GetTableBase(uiID);
		if (null != info)
		{
            return (0xFF & info.u32ShineType);
		}
		return 0;
	}
	
	public uint GetSoulItemColor(uint uiID)
	{
		cs_table_base info = m_csTableSoulItem.GetTableBase(uiID);
		if (null != info)
		{
			return (0xFF & info.u32Color);
		}
		return 0;
	}

	//魂系类型
	public string GetSoulItemTypeName(uint uiID)
	{
		return m_csTableSoulItemType.GetName(uiID);
	}

	//星座
	public int GetHoroscopeCount()
	{
		return m_csTableHoroscope.m_i32Num;
	}

	public int GetHoroscopeStarPosCount()
	{
		// Reads only row 0 and uses its star position count for all horoscopes, so every row needs
		// the same number of positions. An empty table gives 0.
		cs_table_base info = m_csTableHoroscope.GetTableBase(0);
		if (null != info)
		{
			return info.pu32LevelId.Length;
		}
		return 0;
	}

	public string GetHoroscopeName(int index)
	{
		return m_csTableHoroscope.GetName((uint)index);
	}
	
	public string GetHoroscopeIcon(int index)
	{
		return m_csTableHoroscope.GetIcon((uint)index);
	}
	
	public string GetHoroscopeDesc(int index)
	{
		return m_csTableHoroscope.GetDesc((uint)index);
	}

	public uint[] GetHoroscopeStarPosIDs(int index)
	{
		cs_table_base info = m_csTableHoroscope.GetTableBase((uint)index);
		if (null != info)
		{
			// Returns the row's pu32LevelId array, which holds the star position ids.
			return info.pu32LevelId;
		}
		return null;
	}

	//星位
	public uint GetStarPosRequireSoulType(uint uiID)
	{
		cs_table_base info = m_csTableStarPosition.GetTableBase(uiID);
		if (null != info)
		{
            // Required soul type and color are masked to their low 8 bits; the required power is
            // u32DropId.
            return (0xFF & info.u32ShineType);
		}
		return 0;
	}
	
	public uint GetStarPosRequireSoulColor(uint uiID)
	{
		cs_table_base info = m_csTableStarPosition.GetTableBase(uiID);
		if (null != info)
		{
            return (0xFF & info.u32Color);
		}
		return 0;
	}

	public uint GetStarPosRequireSoulPower(uint uiID)
	{
		cs_table_base info = m_csTableStarPosition.GetTableBase(uiID);
		if (null != info)
		{
			return info.u32DropId;
		}
		return 0;
	}

	// 装备进阶材料
	public string GetEquipMaterialName(uint uiID)
	{
		return m_csTableEquipMaterial.GetName(uiID);
	}

	public string GetEquipMaterialIcon(uint uiID)
	{
		return m_csTableEquipMaterial.GetIcon(uiID);
	}

	public string GetEquipMaterialTypeIcon(uint uiID)
	{
        return m_csTableEquipMaterial.GetDesc2(uiID);
	}

	public string GetEquipMaterialDesc(uint uiID)
	{
		return m_csTableEquipMaterial.GetDesc(uiID);
	}

	public string GetEquipMaterialPrefabName(uint uiID)
	{
		return m_csTableEquipMaterial.GetPrefabName(uiID);
	}

	public string GetEquipMaterialPrefabSubName(uint uiID)
	{
        return m_csTableEquipMaterial.GetPrefabSubName(uiID);
	}

	public uint GetEquipMaterialShineType(uint uiID)
	{
        cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
        if (null == info)
        {
            return 0;
        }
        return info.u32ShineType;
	}

	public uint GetEquipMaterialColor(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		// Only the low 8 bits of u32Color are returned.
		return 0xFF & info.u32Color;
	}

	public uint GetEquipMaterialExp(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		// The experience is u32DropId and the sell price is i32DropFriendPoint of the material
		// row.
		return info.u32DropId;
	}

	public int GetEquipMaterialSellPrice(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		return info.i32DropFriendPoint;
	}

	public uint GetEquipMaterialType(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
        // The material type is the low 8 bits of u32StoryTriggerId.
        return 0xFF & info.u32StoryTriggerId;
	}

	// 可放置时装等级
	public int GetEquipMaterialPlaceNeedLevel(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		return info.i32RequestLevel;
	}

	//进化消耗材料表
	public uint[] GetEquipMaterialEvolveMaterialIDs(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return null;
		}
		// Returns the row's m_aMaterialIDs array itself; GetEquipEvolutionTree shares the same
		// array.
		return info.m_aMaterialIDs;
	}

	//合成材料获取途径
	public int[] GetEquipMaterialObtainPathIDs(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return null;
		}
        return info.pi32GetPathId;
	}

	//材料可合成数量
	public int GetEquipMaterialCount(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
        // i32CombNum holds whatever SetEquipMaterialDynamicInfo last wrote there, or the loaded
        // value before any such call.
        return info.i32CombNum;
	}

	//分解碎片类型
	public uint GetEquipMaterialDecomposeFragID(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		// m_uiComposeID on a material row is the fragment id produced by decomposing it.
		return info.m_uiComposeID;
	}

	//低保次数(分解后最大可得到的碎片数量) 
	public int GetEquipMaterialDecomposeFragMaxNum(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
        // i32FragmentNum is also a field that SetEquipMaterialDynamicInfo overwrites.
        return info.i32FragmentNum;
	}

	//屬性信息(行: 属性；列：数值)
	public int[] GetEquipMaterialAttr(uint uiID)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
		if (null == info)
		{
			return null;
		}

        // m_pi32States lists attribute ids, and pi32StarEssenceRmb holds the value at the same
        // position. A row with no attribute ids gives null.
        if (info.m_pi32States.Length < 1)
        {
            return null;
        }

        // 23 slots let every attribute id from 0 to 22 (ATTR_COMBAT) index directly. Slots for
        // attributes the row does not list stay 0.
        int[] retVal = new int[23];
        for (int i = 0; i < info.m_pi32States.Length; ++i)
        {
            // Ids of 23 or more are skipped. For ids 3 and 22 with values 100 and 50, the result
            // has retVal[3] = 100, retVal[22] = 50 and zeros elsewhere. A repeated id keeps the
            // later value.
            if (info.m_pi32States[i] < retVal.Length)
            {
                retVal[info.m_pi32States[i]] = info.pi32StarEssenceRmb[i];
            }
        }

		return retVal;
	}

	/// <summary>
	/// Writes runtime values into the material row: count goes to i32CombNum and
	/// decomposeMaxFragNum to i32FragmentNum. These are the fields GetEquipMaterialCount and
	/// GetEquipMaterialDecomposeFragMaxNum read. Unknown ids are ignored.
	/// </summary>
	public void SetEquipMaterialDynamicInfo(uint uiID, int count, int decomposeMaxFragNum)
	{
		cs_table_base info = m_csTableEquipMaterial.GetTableBase(uiID);
        if(null == info)
        {
            return;
        }

        info.i32CombNum = count;
        info.i32FragmentNum = decomposeMaxFragNum;
	}
	
	/// <summary>
	/// Uses the same position scheme as GetIconInfoIndex, returning -1 for ids outside both ranges.
	/// </summary>
	public int GetEquipMaterialIndex(uint u32Id)
	{
		//u32Id 可能为索引
		if( u32Id < m_csTableEquipMaterial.m_i32Num )
			return (int)u32Id;
		
		// 越界
		if( u32Id < m_csTableEquipMaterial.m_Id || u32Id >= m_csTableEquipMaterial.m_Id + m_csTableEquipMaterial.m_i32Num )
			return -1;
		
		return (int)(u32Id - m_csTableEquipMaterial.m_Id);
	}
	
	public uint GetEquipMaterialHashID() 
	{
		return m_csTableEquipMaterial.m_Id;
	}

	// 竞技场商店物品 dbc_arena_shop
	public string GetArenaShopItemName(uint uiID)
	{
		return m_csTableArenaShop.GetName(uiID);
	}

	public string GetArenaShopItemPrefabName(uint uiID)
	{
		return m_csTableArenaShop.GetPrefabName(uiID);
	}

	public string GetArenaShopItemPrefabSubName(uint uiID)
	{
        return m_csTableArenaShop.GetPrefabSubName(uiID);
	}

	public uint GetArenaShopItemID(uint uiID)
	{
		cs_table_base info = m_csTableArenaShop.GetTableBase(uiID);
		if (null == info)
			return 0;
		// The item id is m_uiComposeID, the cost is u32DropId and the discounted cost is
		// u32EvolutionID.
		return info.m_uiComposeID;
	}

	public uint GetArenaShopItemCost(uint uiID)
	{
		cs_table_base info = m_csTableArenaShop.GetTableBase(uiID);
		if (null == info)
			return 0;
		return info.u32DropId;
	}
	public uint GetArenaShopItemDiscountCost(uint uiID)
	{
		cs_table_base info = m_csTableArenaShop.GetTableBase(uiID);
		if (null == info)
			return 0;
		return info.u32EvolutionID;
	}
	public int[] GetArenaShopItemDiscountWeek(uint uiID)
	{
		cs_table_base info = m_csTableArenaShop.GetTableBase(uiID);
		// An unknown id gives an empty array, not null, so callers can loop over the result
		// without a null check.
		if (null == info)
			return new int[]{};
		return info.m_pi32States;
	}

	//神武 dbc_shengwu
	public string GetHolyWeaponName(uint uiID)
	{
		return m_csTableHolyWeapon.GetName(uiID);
	}
	
	public string GetHolyWeaponPrefabName(uint uiID)
	{
		return m_csTableHolyWeapon.GetPrefabName(uiID);
	}

	public string GetHolyWeaponSubPrefabName(uint uiID)
	{
        return m_csTableHolyWeapon.GetPrefabSubName(uiID);
	}

	public string GetHolyWeaponRoleSuit(uint uiID)
	{
        // The role suit is kept in the fifth description column.
        return m_csTableHolyWeapon.GetDesc5(uiID);
	}
	
	public uint GetHolyWeaponColor(uint uiID)
	{
		cs_table_base info = m_csTableHolyWeapon.GetTableBase(uiID);
		if (null == info)
		{
			return 0;
		}
		// Only the low 8 bits of u32Color are returned.
		return 0xFF & info.u32Color;
	}
	
	public uint GetHolyWeaponShineType(uint uiID)
	{
        cs_table_base info = m_csTableHolyWeapon.GetTableBase(uiID);
        if (null == info)
        {
            return 0;
        }
        return info.u32ShineType;
	}
	
	public uint GetHolyWeaponHashID() 
	{
		return m_csTableHolyWeapon.m_Id;
	}

	//竞技场排名 dbc_arena_reward
	public int GetArenaRankRewardLower(uint uiID)
	{
		cs_table_base info = m_csTableArenaRankReward.GetTableBase(uiID);
		if(null == info)
		{
			return 0;
		}

		// The lower and upper rank bounds are m_u16State and m_u16Sort, both inclusive in
		// GetArenaRankRewardSplit.
		return info.m_u16State ;
	}

	public int GetArenaRankRewardUpper(uint uiID)
	{
		cs_table_base info = m_csTableArenaRankReward.GetTableBase(uiID);
		if(null == info)
		{
			return 0;
		}
	
		return info.m_u16Sort ;
	}

	//排名划分
	public int GetArenaRankRewardSplit(int rank)
	{
		// Returns the position of the first row whose inclusive range holds rank; with ranges 1-1,
		// 2-10 and 11-50, rank 7 gives 1. A rank in no range returns 0, the same as a rank in the
		// first row.
		for(int i = 0; i < m_csTableArenaRankReward.m_i32Num; ++i)
		{
			cs_table_base csTableBase = m_csTableArenaRankReward.GetTableBase((uint)i);
			if(null == csTableBase)
				continue;
			if(rank >= csTableBase.m_u16State && rank <= csTableBase.m_u16Sort)
			{
				return i;
			}
		}
		return 0;
	}

	public void GetArenaRankRewardItems(uint uiID, int career, List<uint> vaildItemIDs, List<int> vaildItemCounts)
	{
		// Appends to the caller's lists without clearing them. The common items (IconInfoIDs with
		// IconInfoCounts) come first, then one career's pair of arrays. Career 0 reads pu32LevelId
		// and pi32GetPathId, 1 reads pu32CombId and pi32StarEssenceRmb, and 2 reads m_aMaterialIDs
		// and m_pi32States. Any other career gets only the common items.
		cs_table_base info = m_csTableArenaRankReward.GetTableBase(uiID);
		if(null != info)
		{
			GetValidItems(info.IconInfoIDs, info.IconInfoCounts, vaildItemIDs, vaildItemCounts);

			if(0 == career)
			{
				GetValidItems(info.pu32LevelId, info.pi32GetPathId, vaildItemIDs, vaildItemCounts);
			}
			else if(1 == career)
			{
				GetValidItems(info.pu32CombId, info.pi32StarEssenceRmb, vaildItemIDs, vaildItemCounts);
			}
			else if(2 == career)
			{
				GetValidItems(info.m_aMaterialIDs, info.m_pi32States, vaildItemIDs, vaildItemCounts);
			}
		}
	}

	private void GetValidItems(uint[] itemIDs, int[] itemCounts, List<uint> vaildItemIDs, List<int> vaildItemCounts)
	{
		// The whole call is skipped when any array or list is null or the id and count arrays
		// differ in length. A mismatched pair therefore adds nothing rather than part of its
		// entries.
		if(null == itemIDs || null == itemCounts || itemIDs.Length != itemCounts.Length
		   || null == vaildItemIDs|| null == vaildItemCounts)
		{
			return;
		}

		for(int i = 0; i < itemIDs.Length; ++i)
		{
			// An id of 0 marks an empty slot and is dropped together with its count. Ids 5, 0, 7
			// with counts 1, 2, 3 append 5 with 1 and 7 with 3.
			if(itemIDs[i] > 0)
			{
				vaildItemIDs.Add(itemIDs[i]);
				vaildItemCounts.Add(itemCounts[i]);
			}
		}
	}

	//商城 dbc_shop
	public string GetEmallItemName(uint uiID)
	{
		return m_csTableEmall.GetName(uiID);
	}
	
	public string GetEmallItemPrefabName(uint uiID)
	{
		return m_csTableEmall.GetPrefabName(uiID);
	}
	
	public string GetEmallItemPrefabSubName(uint uiID)
	{
		return m_csTableEmall.GetPrefabSubName(uiID);
	}

	public int GetEmallItemSort(uint uiID)
	{
		cs_table_base info = m_csTableEmall.GetTableBase(uiID);
		if (null == info)
			return 0;
		
		// The sort value is m_u16Sort widened to int; unknown items sort as 0.
		return info.m_u16Sort;
	}

	//VIP表
	public string GetVIPTimesDesc(uint uiID)
	{
		string desc = m_csTableVIPPrerogative.GetDesc(uiID);
		// Empty text, the literal 0, and NULL in any letter case all mean no entry and become
		// null, so callers need only a null test.
		if(string.IsNullOrEmpty(desc) || "0" == desc || desc.Equals("NULL", StringComparison.OrdinalIgnoreCase))
		{
			desc = null;
		}

		return desc;
	}

	public string GetVIPPrerogativeDesc(uint uiID)
	{
		string desc = m_csTableVIPPrerogative.GetDesc2(uiID);
		// Same no-entry rule as GetVIPTimesDesc, applied to the second description column.
		if(string.IsNullOrEmpty(desc) || "0" == desc || desc.Equals("NULL", StringComparison.OrdinalIgnoreCase))
		{
			desc = null;
		}

		return desc;
	}

	public int GetVIPTimesDescSort(uint uiID)
	{
		// Empty text or NULL in any case gives 0. Any other text goes to int.Parse, which throws
		// FormatException when it is not a whole number.
		string desc = m_csTableVIPPrerogative.GetDesc3(uiID);
		if(string.IsNullOrEmpty(desc) || desc.Equals("NULL", StringComparison.OrdinalIgnoreCase))
		{
			return 0;
		}
		
		return int.Parse(desc);	
	}
	
	public int GetVIPPrerogativeDescSort(uint uiID)
	{
		// Same parsing rule as GetVIPTimesDescSort, applied to the fourth description column.
		string desc = m_csTableVIPPrerogative.GetDesc4(uiID);
		if(string.IsNullOrEmpty(desc) || desc.Equals("NULL", StringComparison.OrdinalIgnoreCase))
		{
			return 0;
		}
		
		return int.Parse(desc);	
	}

	//组队副本
	/// <summary>
	/// Gets the level party instance name.
	/// </summary>
	/// <returns>The level party instance name.</returns>
	/// <param name="uiID">U32 identifier.</param>
	public string GetLevelPartyInstanceName(uint uiID)
	{
		return m_csTableLevelParty.GetName(uiID);
	}
	
	/// <summary>
	/// Gets the name of the level party level.
	/// </summary>
	/// <returns>The level party level name.</returns>
	/// <param name="uiID">U32 identifier.</param>
	public string GetLevelPartyLevelName(uint uiID)
	{
		return m_csTableLevelParty.GetPrefabName(uiID);
	}

	/// <summary>
	/// Gets the level party instance icon.
	/// </summary>
	/// <returns>The level party instance icon.</returns>
	/// <param name="uiID">U32 identifier.</param>
	public string GetLevelPartyInstanceIcon(uint uiID)
	{
		return m_csTableLevelParty.GetIcon(uiID);
	}

	/// <summary>
	/// Gets the level party recommand power.
	/// </summary>
	/// <returns>The level party recommand power.</returns>
	/// <param name="uiID">U32 identifier.</param>
	public uint GetLevelPartyRecommandPower(uint uiID)
	{
		cs_table_base info = m_csTableLevelParty.GetTableBase(uiID);
		if(null == info)
		{
			return 0;
		}
		
		// The recommended power is u32EvolutionID, the request level is m_uiComposeID and the
		// guild contribution is u32EvolutionFromID.
		return info.u32EvolutionID;
	}

	/// <summary>
	/// Gets the level party request level.
	/// </summary>
	/// <returns>The level party request level.</returns>
	/// <param name="uiID">U32 identifier.</param>
	public uint GetLevelPartyRequestLevel(uint uiID)
	{
		cs_table_base info = m_csTableLevelParty.GetTableBase(uiID);
		if(null == info)
		{
			return 0;
		}
		
		return info.m_uiComposeID;
	}

	/// <summary>
	/// Gets the level party guild contribution.
	/// </summary>
	/// <returns>The level party guild contribution.</returns>
	/// <param name="uiID">U32 identifier.</param>
	public uint GetLevelPartyGuildContribution(uint uiID)
	{
		cs_table_base info = m_csTableLevelParty.GetTableBase(uiID);
		if(null == info)
		{
			return 0;
		}
		
		return info.u32EvolutionFromID;
	}

	/// <summary>
	/// Gets the level party loot item identifiers.
	/// </summary>
	/// <returns>The level party loot item identifiers.</returns>
	/// <param name="uiID">U32 identifier.</param>
	public uint[] GetLevelPartyLootItemIDs(uint uiID)
	{
		cs_table_base info = m_csTableLevelParty.GetTableBase(uiID);
		if(null == info)
		{
			return null;
		}
		
		// The loot ids in pu32LevelId pair by position with the counts in pi32GetPathId from
		// GetLevelPartyLootItemCounts.
		return info.pu32LevelId;
	}

	/// <summary>
	/// Gets the level party loot item counts.
	/// </summary>
	/// <returns>The level party loot item counts.</returns>
	/// <param name="uiID">U32 identifier.</param>
	public int[] GetLevelPartyLootItemCounts(uint uiID)
	{
		cs_table_base info = m_csTableLevelParty.GetTableBase(uiID);
		if(null == info)
		{
			return null;
		}
		
		return info.pi32GetPathId;		
	}

	/// <summary>
	/// Gets the level party progress.
	/// level means current level, get total party instance count and current party instance index
	/// </summary>
	/// <returns>The level party progress.</returns>
	/// <param name="level">Level.</param>
	public int GetLevelPartyProgress(int level)
	{
		// all searched item numbers
		int currentSearch = 0;

		// Counts rows in table order until the first one whose required level (m_uiComposeID) is
		// above level, so the rows must be sorted by required level for the count to be
		// meaningful. With requirements 10, 20, 30 and level 25 the result is 2. Null rows are
		// skipped without being counted or stopping the loop.
		for(int i = 0; i < m_csTableLevelParty.m_i32Num; ++i)
		{
			cs_table_base info = m_csTableLevelParty.GetTableBase((uint)i);
            if (null == info)
                continue;

			// not unlock
			if(level < info.m_uiComposeID)
			{
				break;
			}
			
			++currentSearch;
		}
		
		return currentSearch;
	}

	//每周开放osa
	/// <summary>
	/// Gets the index of the week osa.
	/// </summary>
	/// <returns>The week osa index.</returns>
	/// <param name="uiID">id from net message.</param>
	public uint GetWeekOsaIndex(uint uiID)
	{
		//uiID may be index
		if( uiID < m_csTableWeekOsaDesc.m_i32Num )
			return uiID;
		
		// out of bounds
		if( uiID < m_csTableWeekOsaDesc.m_Id || uiID >= m_csTableWeekOsaDesc.m_Id + m_csTableWeekOsaDesc.m_i32Num )
			return 0;
		
		// An id in the range m_Id to m_Id + m_i32Num becomes its offset from m_Id. The branches
		// above return small ids unchanged and out-of-range ids as 0, which is also a valid
		// position because the uint return type has no -1.
		return (uiID - m_csTableWeekOsaDesc.m_Id);
	}

	/// <summary>
	/// Gets the name of the week osa.
	/// </summary>
	/// <returns>The week osa name.</returns>
	/// <param name="uiID">id from net message.</param>
	public string GetWeekOsaName(uint uiID)
	{
		return m_csTableWeekOsaDesc.GetName(uiID);
	}

	public string GetWeekOsaSlogan(uint uiID)
	{
		return m_csTableWeekOsaDesc.GetDesc(uiID);
	}

	public uint GetWeekOsaSetPoint(uint uiID)
	{
		return m_csTableWeekOsaDesc.GetDataStatSetPoint(uiID);
	}

	public string GetWeekOsaContent(uint uiID)
	{
		return m_csTableWeekOsaDesc.GetDesc2(uiID);
	}

	public string GetWeekOsaTimeDesc(uint uiID)
	{
		return m_csTableWeekOsaDesc.GetDesc3(uiID);
	}

	public string GetWeekOsaValueDesc(uint uiID)
	{
		return m_csTableWeekOsaDesc.GetDesc4(uiID);
	}

	public void SetWeekOsaNoticeImage(uint uiID, string imageName)
	{
		// imageName must not be null, since Equals is called on it. The text NULL in any case is
		// stored as null, so GetWeekOsaNoticeImage then returns null.
		if(imageName.Equals("NULL", StringComparison.OrdinalIgnoreCase))
		{
			imageName = null;
		}
		cs_table_base info = m_csTableWeekOsaDesc.GetTableBase(uiID);
		if(null != info)
		{
			// The image name is kept in the row's string field i32HorseSkillName, which
			// GetWeekOsaNoticeImage reads back. An unknown id discards the value.
			info.i32HorseSkillName = imageName;
		}
	}

	public string GetWeekOsaNoticeImage(uint uiID)
	{
		cs_table_base info = m_csTableWeekOsaDesc.GetTableBase(uiID);
		if(null != info)
		{
			return info.i32HorseSkillName;
		}
		return null;
	}

	//每日餐食礼包
	public uint GetMealGiftStartTime(uint uiID)
	{
		cs_table_base info = m_csTableMealGiftInfo.GetTableBase(uiID);
		if(null != info)
		{
			// The start time is u32EvolutionID and the end time below is u32EvolutionFromID of the
			// meal row.
			return info.u32EvolutionID;
		}
		return 0;
	}

	public uint GetMealGiftEndTime(uint uiID)
	{
		cs_table_base info = m_csTableMealGiftInfo.GetTableBase(uiID);
		if(null != info)
		{
			return info.u32EvolutionFromID;
		}
		return 0;
	}

	public string GetMealGiftAlertTime(uint uiID)
	{
		// The alert time, title and description are the first three description columns.
		return m_csTableMealGiftInfo.GetDesc(uiID);
	}

	public string GetMealGiftAlertTitle(uint uiID)
	{
		return m_csTableMealGiftInfo.GetDesc2(uiID);
	}

	public string GetMealGiftAlertDesc(uint uiID)
	{
		return m_csTableMealGiftInfo.GetDesc3(uiID);
	}

	//装备升星
	public int GetEquipStarMaxLevel(uint uiID)
	{
		cs_table_base info = m_csTableEquipStarInfo.GetTableBase(uiID);
		if(null != info)
		{
			// The maximum star level is i32RequestLevel of the star row.
			return info.i32RequestLevel;
		}
		return 0;
	}

	public uint GetEquipStarNeedMaterialID(uint uiID, int starLevel)
	{
		cs_table_base info = m_csTableEquipStarInfo.GetTableBase(uiID);
		// starLevel is a 0-based position into pu32LevelId. Null arrays, negative values and
		// positions past the end all give 0 instead of throwing.
		if(null == info || null == info.pu32LevelId || starLevel < 0 || starLevel >= info.pu32LevelId.Length)
		{
			return 0;
		}

		return info.pu32LevelId[starLevel];
	}

	public int GetEquipStarNeedMaterialCount(uint uiID, int starLevel)
	{
		cs_table_base info = m_csTableEquipStarInfo.GetTableBase(uiID);
		// The count is read from pi32StarEssenceRmb at the same position, with the same checks, so
		// an id and its count come from matching slots.
		if(null == info || null == info.pi32StarEssenceRmb || starLevel < 0 || starLevel >= info.pi32StarEssenceRmb.Length)
		{
			return 0;
		}
		
		return info.pi32StarEssenceRmb[starLevel];
	}

	//军团每日礼物
	public void GetGuildGiftRewardItems(uint uiID, int career, List<uint> vaildItemIDs, List<int> vaildItemCounts)
	{
		// Same layout and career split as GetArenaRankRewardItems, read from the guild daily gift
		// table and appended to the caller's lists.
		cs_table_base info = m_csTableGuildDailyGift.GetTableBase(uiID);
		if(null != info)
		{
			GetValidItems(info.IconInfoIDs, info.IconInfoCounts, vaildItemIDs, vaildItemCounts);
			
			if(0 == career)
			{
				GetValidItems(info.pu32LevelId, info.pi32GetPathId, vaildItemIDs, vaildItemCounts);
			}
			else if(1 == career)
			{
				GetValidItems(info.pu32CombId, info.pi32StarEssenceRmb, vaildItemIDs, vaildItemCounts);
			}
			else if(2 == career)
			{
				GetValidItems(info.m_aMaterialIDs, info.m_pi32States, vaildItemIDs, vaildItemCounts);
			}
		}
	}
}
