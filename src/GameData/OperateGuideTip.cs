/*
 * Static yes/no checks over the player's current data (Game.PlayerData) and config tables (dbc),
 * one per game feature, with no state of their own, so each call re-reads live values. Most checks
 * first compare main-task progress against one or two unlock thresholds, where a threshold of -1
 * or progress below it means false, and then test a resource, counter or slot condition. The
 * methods near the end join the single checks with short-circuit OR, so they stop at the first
 * check that returns true.
 */
using System;
using System.Collections.Generic;

public class OperateGuideTip
{
	public OperateGuideTip()
	{
	}

	/// <summary>
	/// Needs the horse spell-upgrade tab unlocked. It then takes the first passive skill slot with
	/// a nonzero id whose level is below the horse's level-up limit. Its answer is whether mount
	/// points cover the skill card cost. Later slots are not examined, because the cost compared
	/// does not depend on which skill matched.
	/// </summary>
	public static bool MountSpellTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("horse", "horse_spell_upgrade");
		// GetTabOpenProgress returns -1 when no threshold is found, and that counts as locked, the
		// same as progress below the threshold.
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		for (int i = 0; i < Game.PlayerData.m_csHorse.m_pcsPassiveSkill.Length; i++)
		{
			cs_passive_skill_data pSkillData = Game.PlayerData.m_csHorse.m_pcsPassiveSkill[i];
			if (pSkillData.m_u32Id != 0)
			{
				if (pSkillData.m_i32Level < Game.PlayerData.m_csHorse.m_i32SkillLevelupLimit)
				{
					return Game.PlayerData.m_i32MountPoint >= Game.PlayerData.m_csHorse.m_i32SkillCardMoneyCost;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Needs two unlock gates and a non-negative VIP prerogative entry at column 35 for the current
	/// VIP level. It is true while either the one-draw count or the ten-draw count is still below
	/// its free allowance from server config.
	/// </summary>
	public static bool RunestoneLotteryTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("shop", "shop_runestone_lottery");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_CityTabel.GetFunctionQuestProgress(7);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		if (Game.PlayerData.VipPrerogative.Prerogatives[(int)Game.PlayerData.m_i32VipLevel, 35] < 0)
		{
			return false;
		}
		return Game.PlayerData.mRunestoneLotteryData.u16OneDrawTimes < Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawOneFreeTimes || Game.PlayerData.mRunestoneLotteryData.u16TenDrawTimes < Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawTenFreeTimes;
	}

	public static bool EMallPurchaseTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(7);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return false;
	}

	/// <summary>
	/// The five adventure checks compare the daily activity index with 2, 0, 4, 1 and 3, so for any
	/// index at most one of them is true.
	/// </summary>
	public static bool DefenceInstanceTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("adventure", "adventure_guard_crystal");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex == 2;
	}

	public static bool EndlessInstanceTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("adventure", "adventure_endless_challenge");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex == 0;
	}

	public static bool RapidInstanceTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("adventure", "adventure_rapid_snatch");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex == 4;
	}

	public static bool MountFightInstanceTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("adventure", "adventure_mount_fight");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex == 1;
	}

	public static bool QinNaInstanceTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("adventure", "adventure_qin_na");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.m_csDailyAdventureData.m_i32ActivityIndex == 3;
	}

	/// <summary>
	/// Requires guild membership (a non-empty union name and loaded union info), a guild level at
	/// the configured minimum, the current time inside one of the daily windows, and at least one
	/// unlocked party stage with fights left today.
	/// </summary>
	public static bool PartyInstanceTip()
	{
		if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
		{
			return false;
		}
		if (Game.PlayerData.m_UnionInfo == null)
		{
			return false;
		}
		if (Game.PlayerData.m_UnionInfo.i32Level < Game.PlayerData.m_csServerConfig.GuildInstanceOpenGuildLevel)
		{
			return false;
		}
		// The epoch plus server UTC seconds plus the time-zone offset gives a wall-clock time, and
		// its TimeOfDay is seconds since that midnight. For example, a window of 72000 to 75600
		// matches 20:30 but not exactly 20:00:00 or 21:00:00, because both comparisons are strict.
		DateTime date = DateTime.Parse("1970-01-01 00:00:00").AddSeconds((double)(Game.PlayerData.GetServerUtc() + Game.PlayerData.m_csServerConfig.m_iTimeZoneOff));
		bool bInTime = false;
		for (int i = 0; i < Game.PlayerData.m_csServerConfig.GuildInstanceStartTimePerDay.Length; i++)
		{
			if (date.TimeOfDay.TotalSeconds > (double)((float)Game.PlayerData.m_csServerConfig.GuildInstanceStartTimePerDay[i]))
			{
				if (date.TimeOfDay.TotalSeconds < (double)((float)Game.PlayerData.m_csServerConfig.GuildInstanceEndTimePerDay[i]))
				{
					bInTime = true;
				}
			}
		}
		if (!bInTime)
		{
			return false;
		}
		// The character level maps to how many party stages count, and each of those stages' fight
		// counts is compared with the per-day limit. A result of 0 skips the loop and gives false.
		int levelProgress = dbc.m_Table.GetLevelPartyProgress(Game.PlayerData.m_MainChar.m_i32Level);
		for (int j = 0; j < levelProgress; j++)
		{
			if (Game.PlayerData.m_TeamCampaignInfo.m_i32FightTimes[j] < Game.PlayerData.m_csServerConfig.PartyInstanceTimesPerDay)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only members at union position 0 or 1 qualify, and the check is true once the union info
	/// reports a positive join count.
	/// </summary>
	public static bool GuildValidateTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(15);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
		{
			return false;
		}
		if (Game.PlayerData.m_UnionInfo == null)
		{
			return false;
		}
		if (!(Game.PlayerData.m_i16UnionPosition == 0 || Game.PlayerData.m_i16UnionPosition == 1))
		{
			return false;
		}
		return Game.PlayerData.m_UnionInfo.i32JoinNum > 0;
	}

	/// <summary>
	/// A null panel counts as false, and otherwise the panel's own OsaTip decides.
	/// </summary>
	public static bool OsaTip(cs_osa_info_base_panel osaBase)
	{
		if (osaBase == null)
		{
			return false;
		}
		return osaBase.OsaTip();
	}

	/// <summary>
	/// A missing id gives false. Otherwise it is true at the first panel in the list whose check
	/// passes.
	/// </summary>
	public static bool OsaTip(BigOsaID bigOsaID)
	{
		List<cs_osa_info_base_panel> list;
		if (!Game.PlayerData.GameOsaInfos.TryGetValue((uint)bigOsaID, out list))
		{
			return false;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (OperateGuideTip.OsaTip(list[i]))
			{
				return true;
			}
		}
		return false;
	}

	public static bool CaravanInstanceTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(35);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		// True when there is no own caravan detail and the escort count is above zero.
		return Game.PlayerData.m_kCaravanOperateAnswer.m_kSelfCaravanDetail == null && Game.PlayerData.m_kCaravanEventInfo.m_kCaravanProgress.m_u16EscortTimes > 0;
	}

	public static bool FashionShowTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(34);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.m_FashionData.CheckGetFashionState() || Game.PlayerData.m_FashionData.CheckFashionSpellState();
	}

	/// <summary>
	/// No unlock gate. It needs positive arena points and cooldown 3 below 1.
	/// </summary>
	public static bool ArenaInstanceTip()
	{
		return Game.PlayerData.m_i32FightArenaPoint > 0 && Game.PlayerData.CooldownTime(3u) < 1;
	}

	public static bool EquipLotteryTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(7);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_uiTable.GetTabOpenProgress("shop", "shop_equip_lottery");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		// True only when the purchase panel's equip counter is below 1.
		return Game.PlayerData.GetPurchasePanel().m_i32EquipRmb < 1;
	}

	public static bool AreaSearchTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("adventure", "adventure_area_search");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_CityTabel.GetFunctionQuestProgress(11);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.m_i32SearchToken > 0;
	}

	public static bool SoulSacrificeTip()
	{
		int match = dbc.m_uiTable.GetTabOpenProgress("adventure", "adventure_soul_sacrifice");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_CityTabel.GetFunctionQuestProgress(11);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.m_i32FabaoRecruitFreeNum > 0;
	}

	/// <summary>
	/// Scans bag items with equip type 0 to 9 that match the player's career. It is true when the
	/// equipped slot of that type is empty or holds lower combat power. The type is used directly
	/// as the index into m_pEquip.
	/// </summary>
	public static bool EquipWearTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(1);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		cs_item_data[] item = Game.PlayerData.m_pItem;
		cs_item_data[] array = item;
		for (int index = 0; index < array.Length; index++)
		{
			if (array[index] != null && array[index].m_u32EquipType <= 9u)
			{
				if (Game.PlayerData.IsSameCareerType(array[index]))
				{
					cs_item_data mainEquip = Game.PlayerData.m_MainChar.m_pEquip[array[index].m_u32EquipType];
					if (mainEquip == null || array[index].m_i32CombatPower > mainEquip.m_i32CombatPower)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Finds the smallest exp among held materials of type 10, then asks whether any equipped item
	/// below max level can afford one feed of it.
	/// </summary>
	public static bool EquipUpgradeTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(1);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_uiTable.GetTabOpenProgress("equip", "equip_upgrade");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		cs_item_data[] equip = Game.PlayerData.m_MainChar.m_pEquip;
		int minExp = 0;
		for (int i = 0; i < dbc.m_Table.m_csTableEquipMaterial.m_i32Num; i++)
		{
			uint u32ItemID = dbc.m_Table.GetEquipMaterialType((uint)i);
			if (u32ItemID == 10u)
			{
				int itemNum = dbc.m_Table.GetEquipMaterialCount((uint)i);
				if (itemNum >= 1)
				{
					// A value of 0 means nothing has been found yet. A material whose exp is 0
					// therefore leaves minExp unset, and the next held material replaces it.
					if (minExp == 0)
					{
						minExp = (int)dbc.m_Table.GetEquipMaterialExp((uint)i);
					}
					else
					{
						minExp = UnityEngine.Mathf.Min(minExp, (int)dbc.m_Table.GetEquipMaterialExp((uint)i));
					}
				}
			}
		}
		// When no type-10 material is held, minExp stays 0 and the check is false.
		if (minExp < 1)
		{
			return false;
		}
		for (int j = 0; j < equip.Length; j++)
		{
			if (equip[j] != null)
			{
				if (equip[j].m_i32Level < equip[j].m_i32EquipMaxLevel)
				{
					int maxLevelExp = equip[j].m_i32MaxLevelExp - equip[j].m_i32Exp;
					if (maxLevelExp >= 1)
					{
						// The exp fed is capped at what the item still needs. For example, with
						// minExp 50, 30 exp left and a rate of 10, the cost is 300 money.
						int useExp = ((minExp <= maxLevelExp) ? minExp : maxLevelExp) * Game.PlayerData.m_csServerConfig.m_i32EquipExpMoney;
						// Both sides are widened to long, so the unsigned money amount compares
						// over its full range.
						if (useExp <= (long)((ulong)Game.PlayerData.m_u32Money))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Looks only at equipped items with god seal flag 1 whose quality id plus 1 reaches the
	/// configured inlay quality.
	/// </summary>
	public static bool EquipInlayTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(1);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_uiTable.GetTabOpenProgress("equip", "equip_inlay");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		cs_runestone_item[] runestones = Game.PlayerData.m_kRunestoneItemData.m_kItem;
		cs_item_data[] equip = Game.PlayerData.m_MainChar.m_pEquip;
		ushort req = Game.PlayerData.m_csServerConfig.m_u16EquipInlayNeedQuality;
		for (int i = 0; i < equip.Length; i++)
		{
			if (equip[i] != null)
			{
				if (equip[i].m_i32blGodSeal == 1)
				{
					if (equip[i].m_u32QualityId + 1u >= (uint)req)
					{
						// The runestone index is 1-based and 0 means empty. Index 3 reads
						// runestones[2] and asks whether a stronger stone exists for the item's
						// star level. An empty socket instead asks whether any stone fits the
						// equip type.
						if (equip[i].m_u16RunestoneIndex > 0)
						{
							cs_runestone_item inlayedRunestone = runestones[equip[i].m_u16RunestoneIndex - 1];
							if (Game.PlayerData.m_kRunestoneItemData.MaxPowerRunestoneExsit(inlayedRunestone, equip[i].m_iStartLevel))
							{
								return true;
							}
						}
						else if (Game.PlayerData.m_kRunestoneItemData.RunestoneCanBeInlayed(equip[i].m_u32EquipType, equip[i].m_iStartLevel))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// For each equipped item with an upgrade sort index and at least one evolve material, it
	/// checks star-up first, then the evolve material slots.
	/// </summary>
	public static bool EquipEvolveTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(1);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_uiTable.GetTabOpenProgress("equip", "equip_evolve");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		cs_item_data[] equip = Game.PlayerData.m_MainChar.m_pEquip;
		for (int i = 0; i < equip.Length; i++)
		{
			if (equip[i] != null && equip[i].m_i32UpgradeSortIndex >= 1 && equip[i].m_i32MaterialNum >= 1)
			{
				if (equip[i].m_iStartLevel < (int)equip[i].m_u16MaxStarLevel)
				{
					uint starMatID = dbc.m_Table.GetEquipStarNeedMaterialID(equip[i].m_u32EquipType, equip[i].m_iStartLevel);
					// True when the held count of the star-up material for the current star level
					// reaches the required count.
					if (dbc.m_Table.GetEquipMaterialCount(starMatID) >= dbc.m_Table.GetEquipStarNeedMaterialCount(equip[i].m_u32EquipType, equip[i].m_iStartLevel))
					{
						return true;
					}
				}
				bool resourceFull = true;
				for (int j = 0; j < equip[i].m_i32MaterialNum; j++)
				{
					// Bit j of EvolvePlacedFlag marks material slot j as already placed, and only
					// unplaced slots are checked. With 3 materials and a flag of 0b101, only slot
					// 1 is checked.
					if ((1 << j & equip[i].EvolvePlacedFlag) == 0)
					{
						EvolveState matState = Game.PlayerData.CheckMaterial(equip[i].m_pu32MaterialId[j], null, null);
						// Returns true for the CannotEvolve, CanEvolve or CanCompose states. Any
						// other state marks the item as not fully supplied.
						if (matState == EvolveState.CannotEvolve || matState == EvolveState.CanEvolve || matState == EvolveState.CanCompose)
						{
							return true;
						}
						resourceFull = false;
					}
				}
				// Stays true only when every slot's bit is set, as with a flag of 0b111 for 3
				// materials, so that no unplaced slot was found.
				if (resourceFull)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Entry 2 of the fragment counts is used as a pool that covers any shortfall. A held fragment
	/// type whose table row has a compose id passes when (needed − held), floored at 0, is no more
	/// than that pool.
	/// </summary>
	public static bool EquipComposeTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(1);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_uiTable.GetTabOpenProgress("equip", "equip_compose");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		cs_equip_fragment_data equipFrag = Game.PlayerData.m_csEquipFragment;
		int forgetstone = equipFrag.m_pi32FragmentNum[2];
		for (int i = 0; i < equipFrag.m_pi32FragmentNum.Length; i++)
		{
			if (equipFrag.m_pi32FragmentNum[i] >= 1)
			{
				cs_table_base csEquipFrag = dbc.m_Table.GetEquipFragTableBase((uint)i);
				if (csEquipFrag != null && csEquipFrag.m_uiComposeID != 0u)
				{
					// For example, needing 10, holding 7 and having 3 in entry 2 gives a shortfall
					// of 3, which is ≤ 3, so the check is true.
					int needCount = csEquipFrag.i32FragmentNum - equipFrag.m_pi32FragmentNum[i];
					if (needCount < 0)
					{
						needCount = 0;
					}
					if (needCount <= forgetstone)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static bool FashionUpgradeTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(28);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		// Runs the same two fashion checks as FashionShowTip before scanning the package fashions.
		if (Game.PlayerData.m_FashionData.CheckGetFashionState() || Game.PlayerData.m_FashionData.CheckFashionSpellState())
		{
			return true;
		}
		int essenceCount = 0;
		cs_package_fashion_base[] fashionBase = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase;
		for (int i = 0; i < fashionBase.Length; i++)
		{
			if (fashionBase[i] != null)
			{
				if (fashionBase[i].m_i32EssenceIndex >= 0)
				{
					// Only fashions at level 34 or below in state -3 are compared. Their essence
					// index selects which essence count is checked against the required amount.
					if (fashionBase[i].m_i32Level <= 34 && fashionBase[i].m_iState == -3)
					{
						essenceCount = Game.PlayerData.m_FashionData.m_pEssenceNum[fashionBase[i].m_i32EssenceIndex];
						if (essenceCount >= fashionBase[i].m_i32FashionEssence)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	public static bool MountAdvanceTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(2);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_uiTable.GetTabOpenProgress("horse", "horse_advance");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		// Sums material counts only for entries where both the count and the expire-days value are
		// nonzero. The check is true when the sum reaches the horse's material cost.
		int itemCount = 0;
		for (int i = 0; i < Game.PlayerData.m_csHorseUpgradMaterial.m_pi32ExpireCount.Length; i++)
		{
			if (Game.PlayerData.m_csHorseUpgradMaterial.m_pi32ExpireCount[i] != 0)
			{
				if (Game.PlayerData.m_csHorseUpgradMaterial.m_pi32ExpireDays[i] != 0)
				{
					itemCount += Game.PlayerData.m_csHorseUpgradMaterial.m_pi32ExpireCount[i];
				}
			}
		}
		return itemCount >= Game.PlayerData.m_csHorse.m_i32CostMaterialNum;
	}

	/// <summary>
	/// Star positions are numbered across all horoscope pages: page = progress / positions per
	/// page, and slot = progress % positions per page. With 8 positions per page and progress 19,
	/// that is page 2, slot 3.
	/// </summary>
	public static bool SoulInfoTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(33);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		cs_table csTable = dbc.m_Table;
		int horoscopeCount = csTable.GetHoroscopeCount();
		if (horoscopeCount < 1)
		{
			return false;
		}
		int starposCount = csTable.GetHoroscopeStarPosCount();
		if (starposCount < 1)
		{
			return false;
		}
		int page = Game.PlayerData.m_MainChar.m_i32StarPosProgress / starposCount;
		// Skipped once progress has passed the last position of the last page. Otherwise it is
		// true when soul power covers the next position's requirement.
		if (page < horoscopeCount && Game.PlayerData.m_MainChar.m_i32StarPosProgress < starposCount * horoscopeCount)
		{
			uint[] starposIDs = csTable.GetHoroscopeStarPosIDs(page);
			uint needSoulPower = csTable.GetStarPosRequireSoulPower(starposIDs[Game.PlayerData.m_MainChar.m_i32StarPosProgress % starposCount]);
			if (Game.PlayerData.SoulPower >= (long)((ulong)needSoulPower))
			{
				return true;
			}
		}
		// For each unlocked position that also has an index in m_pFabao, an empty slot looks for
		// any soul of the required type and colour. A filled slot looks for one better than the
		// current soul's combat power.
		cs_fabao_data[] fabao = Game.PlayerData.m_MainChar.m_pFabao;
		for (int i = 0; i < Game.PlayerData.m_MainChar.m_i32StarPosProgress && i < fabao.Length; i++)
		{
			if (fabao[i] == null)
			{
				uint[] starposIDs = csTable.GetHoroscopeStarPosIDs(i / starposCount);
				uint needSoulType = csTable.GetStarPosRequireSoulType(starposIDs[i % starposCount]);
				uint needSoulColor = csTable.GetStarPosRequireSoulColor(starposIDs[i % starposCount]);
				if (Game.PlayerData.HasSuperiorSoulItem(needSoulType, needSoulColor, 0))
				{
					return true;
				}
			}
			else if (Game.PlayerData.HasSuperiorSoulItem(fabao[i].m_u32FabaoType, fabao[i].m_u32Color, fabao[i].m_i32CombatPower))
			{
				return true;
			}
		}
		return false;
	}

	public static bool SoulUpgradeTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(33);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_uiTable.GetTabOpenProgress("horoscope", "horoscope_soul_upgrade");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		cs_fabao_data[] fabao = Game.PlayerData.m_MainChar.m_pFabao;
		cs_fabao_data[] bag = Game.PlayerData.m_pFabao;
		// True when any unlocked, equipped soul is below its max level and the bag holds any soul
		// of colour 2 or lower. The bag scan does not depend on which soul matched.
		for (int i = 0; i < Game.PlayerData.m_MainChar.m_i32StarPosProgress && i < fabao.Length; i++)
		{
			if (!(fabao[i] == null || fabao[i].m_i32Level >= fabao[i].m_i32MaxLevel))
			{
				for (int j = 0; j < bag.Length; j++)
				{
					if (bag[j] != null && bag[j].m_u32Color <= 2u)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static bool FriendValidateTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(3);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		return Game.PlayerData.GetFriendRequestPanel().m_i32Num > 0;
	}

	public static bool FriendGiveMeGiftTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(3);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		match = dbc.m_uiTable.GetTabOpenProgress("friend", "vigor_gift");
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		// Needs at least one pending vigor gift and a received count still below the maximum.
		return Game.PlayerData.Id2VigorGift.Count > 0 && Game.PlayerData.HasGotVigorGiftFromFriendNum < Game.PlayerData.MaxGotVigorGiftFromFriendNum;
	}

	public static bool GuildInfoTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(15);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
		{
			return false;
		}
		if (Game.PlayerData.m_UnionInfo == null)
		{
			return false;
		}
		return Game.PlayerData.m_i32GuildMedal > 0;
	}

	public static bool GuildGiftTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(15);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
		{
			return false;
		}
		if (Game.PlayerData.m_UnionInfo == null)
		{
			return false;
		}
		// Bit (guild level − 1) of the received flag covers the current guild level. At level 3
		// the mask is 4, and a clear bit gives true.
		return (Game.PlayerData.m_i32GuildGiftReceivedFlag & 1 << Game.PlayerData.m_UnionInfo.i32Level - 1) == 0;
	}

	public static bool GuildSpellTip()
	{
		int match = dbc.m_CityTabel.GetFunctionQuestProgress(15);
		if (match == -1 || Game.PlayerData.m_i32MainTaskProgress < match)
		{
			return false;
		}
		if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
		{
			return false;
		}
		if (Game.PlayerData.m_UnionInfo == null)
		{
			return false;
		}
		if (Game.PlayerData.m_i32GuildSpellPoint < 1 || Game.PlayerData.GuildSpellLevels == null || Game.PlayerData.GuildSpellLevels.Length < 1)
		{
			return false;
		}
		int lenSkill = Game.PlayerData.GuildSpellLevels.Length;
		// Guild levels are 1-based, so level L reads SpellUpperLimits[L − 1].
		int upperLimit = dbc.m_TableUnion.SpellUpperLimits[Game.PlayerData.m_UnionInfo.i32Level - 1];
		for (int i = 0; i < lenSkill; i++)
		{
			if (Game.PlayerData.m_UnionInfo.i32Level >= dbc.m_TableUnion.m_pSkills[i].m_i32NeedGuildLevel && Game.PlayerData.GuildSpellLevels[i] < upperLimit)
			{
				// A spell at level n reads the cost of its next level from m_pEffect[n] and
				// compares it with the available spell points.
				if (dbc.m_TableUnion.m_pSkills[i].m_pEffect[Game.PlayerData.GuildSpellLevels[i]].m_i32SkillPointsCost <= Game.PlayerData.m_i32GuildSpellPoint)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool EmailPanelTip()
	{
		if (Game.PlayerData.mEmailListSystem == null)
		{
			return false;
		}
		return Game.PlayerData.mEmailListSystem.HasNotReadEmail();
	}

	public static bool EmailPanelRewardTip()
	{
		if (Game.PlayerData.mEmailListReward == null)
		{
			return false;
		}
		return Game.PlayerData.mEmailListReward.HasNotReadEmail();
	}

	/// <summary>
	/// Stops at the first equipment check that returns true, in the order listed.
	/// </summary>
	public static bool EquipTip()
	{
		return OperateGuideTip.EquipWearTip() || OperateGuideTip.EquipUpgradeTip() || OperateGuideTip.EquipInlayTip() || OperateGuideTip.EquipEvolveTip() || OperateGuideTip.EquipComposeTip();
	}

	public static bool HoroscopeTip()
	{
		return OperateGuideTip.SoulInfoTip() || OperateGuideTip.SoulUpgradeTip();
	}

	public static bool FriendTip()
	{
		return OperateGuideTip.FriendValidateTip() || OperateGuideTip.FriendGiveMeGiftTip();
	}

	public static bool GuildTip()
	{
		return OperateGuideTip.GuildInfoTip() || OperateGuideTip.GuildGiftTip() || OperateGuideTip.GuildSpellTip();
	}

	/// <summary>
	/// Walks the enum values from activity_first_top_up up to 44, skipping 0, 16 to 20 and 42 to
	/// 44. It is true at the first id whose panels pass OsaTip.
	/// </summary>
	public static bool SplendidActivityTip()
	{
		for (BigOsaID bigOsaID = BigOsaID.activity_first_top_up; bigOsaID < (BigOsaID)45; bigOsaID++)
		{
			if (bigOsaID != (BigOsaID)0 && (bigOsaID < (BigOsaID)16 || bigOsaID > (BigOsaID)20) && (bigOsaID < (BigOsaID)42 || bigOsaID > (BigOsaID)44))
			{
				if (OperateGuideTip.OsaTip(bigOsaID))
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool SignInTip()
	{
		return OperateGuideTip.OsaTip(BigOsaID.activity_cumulative_login_days) || OperateGuideTip.OsaTip(BigOsaID.activity_continuous_login_days);
	}

	public static bool EmailSystemTip()
	{
		return OperateGuideTip.EmailPanelTip() || OperateGuideTip.EmailPanelRewardTip();
	}

	public static bool AdventureActivityTip()
	{
		return OperateGuideTip.AreaSearchTip() || OperateGuideTip.SoulSacrificeTip();
	}

	public static bool TopUpTip()
	{
		return OperateGuideTip.OsaTip(BigOsaID.activity_first_top_up) || OperateGuideTip.OsaTip(BigOsaID.activity_vip_level_reward);
	}

	/// <summary>
	/// Combines friend, equip lottery, guild, mount advance, equipment, fashion upgrade, horoscope
	/// and email checks, and stops at the first true one.
	/// </summary>
	public static bool ExpandBtnTip()
	{
		return OperateGuideTip.FriendTip() || OperateGuideTip.EquipLotteryTip() || OperateGuideTip.GuildTip() || OperateGuideTip.MountAdvanceTip() || OperateGuideTip.EquipTip() || OperateGuideTip.FashionUpgradeTip() || OperateGuideTip.HoroscopeTip() || OperateGuideTip.EmailSystemTip();
	}
}
