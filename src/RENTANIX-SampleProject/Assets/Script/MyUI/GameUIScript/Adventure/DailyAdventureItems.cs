/*
 * Fills one card of a daily adventure list and starts its battle. Init stores the adventure type
 * and index and calls ItemUpdate. ItemUpdate reads the name, recommended power and icon from the
 * table, the rewards from the player's daily adventure data, and the completion state from the
 * m_i32Done bitmask. A click goes through ItemClick to one of five challenge methods chosen by
 * type. Each compares the player's combat power with the table's requirement and either starts at
 * once or passes its Start method to a low-power prompt as the action to continue with. Every
 * Start method sets Game.Battle's type and sub id before the request or panel that follows.
 */
using System;
using UnityEngine;
using LitJson;

public class DailyAdventureItems: MonoBehaviour
{
	//public
	public UILabel m_kItemName;
	public UILabel m_kRecommendedPower;
	public UISprite m_kIcon;
	
	public GameObject FinishMask;

	public GameObject ChallengBtn;
	public UILabel m_kBtnName;
	
	public ItemIcons[] RewardIcon;

	//private
	private DailyAdventureType m_eDailyAdventureType;
	
	private PopupPanel m_kPopupPanel;
	
	private int m_iIndex = -1;
	/// <summary>
	/// Absolute adventure index, including the start of the open range; -1 until Init runs.
	/// </summary>
	public int Index{
		get{
			return m_iIndex;
		}
	}	
	
	public void Init (DailyAdventureType eDailyAdventure,int iIndex)
	{
		//设置数据 
		m_eDailyAdventureType = eDailyAdventure;
		m_iIndex = iIndex;
		ItemUpdate();
	}
	

	/// <summary>
	/// Can be called again to refresh the card; EndlessLevelPanel does this when its item count is
	/// unchanged.
	/// </summary>
	public void ItemUpdate(){
		cs_table csTable = dbc.m_Table;
        m_kItemName.text = csTable.GetDailyAdventureNickName((int)m_eDailyAdventureType, (uint)m_iIndex);
        // Red when the player's power is below the recommendation, green otherwise; the required
        // number is appended after the localized label.
        if (Game.PlayerData.GetRoleCombatPower() < csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex))
        {
            m_kRecommendedPower.text = "[ff0000]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_recommend_combat_power) + csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex);
        }
        else
        {
            m_kRecommendedPower.text = "[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_recommend_combat_power) + csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex);
        }
        m_kIcon.spriteName = csTable.GetDailyAdventureIconName((int)m_eDailyAdventureType, (uint)m_iIndex);
		
		// The data array holds only the open entries, so the absolute index is shifted; e.g. index
		// 4 with begin 3 reads element 1.
		daily_adventure_base tDailyAdventure = Game.PlayerData.m_csDailyAdventureData.m_pcsDailAdventureBase[m_iIndex - Game.PlayerData.m_csDailyAdventureData.m_i32OpenIndexBegin];
		// A currency reward fills slot 2 and replaces the item drops entirely.
		if(!ShowOtherRewardInfo(tDailyAdventure)) {
			// With a single drop, slot 0 is pointed at slot 2's icon so the lone drop is shown
			// there; this changes the array for later refreshes as well.
			if(tDailyAdventure.m_i32DropNum == 1) {
				RewardIcon[0] = RewardIcon[2];
			}
			for(int i = 0; i < tDailyAdventure.m_i32DropNum; i++){
				uint dropItemId = (uint)tDailyAdventure.m_pcsDropItemId[i];
				int dropItemNum = tDailyAdventure.m_pcsDropItemNum[i];
				ZM_ITEM_TYPE type = Game.PlayerData.GetItemType(dropItemId);
				
				// Types without a case leave the icon as it was, but the count text and activation
				// below still run.
				switch (type)
	            {
		            case ZM_ITEM_TYPE.EQUIP:
		                RewardIcon[i].BaseItemInit(dropItemId,true);
		                break;
		            case ZM_ITEM_TYPE.MaterialFrag:
		                RewardIcon[i].MaterialFragInit(dropItemId,true);
		                break;
		            case ZM_ITEM_TYPE.FASHION_ESSENCE:
		                RewardIcon[i].FashionEssenceInit(dropItemId,true);
		                break;
		            case ZM_ITEM_TYPE.ITEM://坐骑进阶丹
		                RewardIcon[i].MountAdvancePillInit(dropItemId,true);
		                break;
		            case ZM_ITEM_TYPE.RUNESTONE://符石
		                RewardIcon[i].BaseRunestoneInit(dropItemId,true);
		                break;
					case ZM_ITEM_TYPE.EquipMaterial://装备材料
						RewardIcon[i].EquipMaterialInit(dropItemId,true);
						break;
	            }
	            // Appends the quantity in green on a new line after closing the previous color
	            // tag.
	            RewardIcon[i].Name.text += "[-]\nx[00ff00]" + dropItemNum;
	            RewardIcon[i].gameObject.SetActive(true);
			}
		}
		
		// Bit m_iIndex of m_i32Done marks a finished adventure, which shows the mask and hides the
		// button; e.g. with Done 1 only index 0 is finished.
		if((1 << m_iIndex & Game.PlayerData.m_csDailyAdventureData.m_i32Done) != 0){
			FinishMask.SetActive(true);
			ChallengBtn.SetActive(false);
		} else{
			// An unfinished entry is playable only when the previous index is done or it is the
			// first open index; e.g. with Done 1 and begin 0, index 1 gets an enabled button and
			// index 2 a disabled one.
			if((1 << (m_iIndex - 1) & Game.PlayerData.m_csDailyAdventureData.m_i32Done) != 0
				|| m_iIndex == Game.PlayerData.m_csDailyAdventureData.m_i32OpenIndexBegin) {
				if((1 << m_iIndex & Game.PlayerData.m_csDailyAdventureData.m_i32Done) == 0){
					FinishMask.SetActive(false);
					ChallengBtn.SetActive(true);
				}else{
					FinishMask.SetActive(false);
					ChallengBtn.SetActive(true);
					GameUITool.EnableButton(ChallengBtn.GetComponent<UIButton>(),m_kBtnName,false);
				}
			} else{
				FinishMask.SetActive(false);
				ChallengBtn.SetActive(true);
				GameUITool.EnableButton(ChallengBtn.GetComponent<UIButton>(),m_kBtnName,false);
			}
		}
	}
	
	/// <summary>
	/// Picks the first positive currency in the order money, car points, luck coupons, guild
	/// medals, search tokens. Only that one is shown, in slot 2, and returning true tells
	/// ItemUpdate to skip the item drops.
	/// </summary>
	private bool ShowOtherRewardInfo(daily_adventure_base tDailyAdventure) {
		cs_table csTable = dbc.m_Table;
		uint curIconId = 0;
		int curCount = 0;
		if(tDailyAdventure.m_i32Money > 0) {
			curIconId = Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.COIN);
			curCount = tDailyAdventure.m_i32Money;
		} else if(tDailyAdventure.m_i32CarPoint > 0) {
			curIconId = Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.CAR_POINT);
			curCount = tDailyAdventure.m_i32CarPoint;
		} else if(tDailyAdventure.m_i32LuckCoupon > 0) {
			curIconId = Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.LuckCoupon);
			curCount = tDailyAdventure.m_i32LuckCoupon;
		} else if(tDailyAdventure.m_i32GuildMedal > 0) {
			curIconId = Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.GUILD_MEDAL);
			curCount = tDailyAdventure.m_i32GuildMedal;
		} else if(tDailyAdventure.m_i32SearchToken > 0) {
			curIconId = Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.SearchToken);
			curCount = tDailyAdventure.m_i32SearchToken;
		}
		
		// A count of zero means no currency applies, so it returns false and leaves every icon
		// unchanged.
		if(curCount > 0) {
			RewardIcon[2].IconInfoInit(curIconId, true, false, 0u, false);
			RewardIcon[2].Name.text += "[-]\nx[00ff00]" + curCount;
			RewardIcon[2].gameObject.SetActive(true);
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Types without a case do nothing; szParam is not read.
	/// </summary>
	private void ItemClick(string szParam){
		switch(m_eDailyAdventureType)
		{
		case DailyAdventureType.DailyAdventureTypeGuard:		
			GuardChallenge();
			break;
		case DailyAdventureType.DailyAdventureTypeEndless:
			EndlessChallenge();
			break;
		case DailyAdventureType.DailyAdventureTypeHorse:
			MountFightChallenge();
			break;
		case DailyAdventureType.DailyAdventureTypeQin:
			QinNaChallenge();
			break;
		case DailyAdventureType.DailyAdventureTypeBoss:
			RapidChallenge();
			break;
		}
	}
	
	/*
	 * 守城
	 */
	private void GuardChallenge(){
		// When power is below the recommendation, the low-power prompt gets the required value and
		// StartGuardChallenge to continue with; otherwise the challenge starts directly.
		cs_table csTable = dbc.m_Table;
		if (Game.PlayerData.GetRoleCombatPower() < csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex))
        {
            UI.PromptUI.ShowLowCombatPowerTips(csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex), StartGuardChallenge);
        }
        else
        {
            StartGuardChallenge();
        }
	}
	
	private void StartGuardChallenge(){
        // When any fight friends are available, the comrade picker opens instead of a direct
        // request; both branches set the battle type and sub id first so that whatever runs next
        // can read them.
        if (Game.PlayerData.GetFightFriendPanel().i32Num > 0)
        {
            Game.Battle.type = ZM_FIGHT_DATA_TYPE.GUARD;
            Game.Battle.fightSubId = m_iIndex;
            //进入战斗前选择队友
            GameUI.OpenPanel("fight_comrade");
        }
        else
        {
            Game.Battle.type = ZM_FIGHT_DATA_TYPE.GUARD;
            Game.Battle.fightSubId = m_iIndex;
            //进入战斗
            Game.NetworkRequest.RequestBattleGuard(string.Empty,m_iIndex);
        }
	}
	/*
	 * 无尽试炼
	 */
	private void EndlessChallenge(){
		// Same power check as the guard challenge, continuing with StartEndlessChallenge.
		cs_table csTable = dbc.m_Table;
		if (Game.PlayerData.GetRoleCombatPower() < csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex))
        {
            UI.PromptUI.ShowLowCombatPowerTips(csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex), StartEndlessChallenge);
        }
        else
        {
            StartEndlessChallenge();
        }
	}
	
	private void StartEndlessChallenge(){
        // Battle state is set before the request, so later battle handling reads this adventure's
        // type and absolute index.
        Game.Battle.type = ZM_FIGHT_DATA_TYPE.ENDLESS;
        Game.Battle.fightSubId = m_iIndex;
        Game.NetworkRequest.RequestBattleEndless(m_iIndex);
	}
	
	/*
	 * 坐骑试炼
	 */
	private void MountFightChallenge(){
		// Same power check, continuing with StartMountFightChallenge.
		cs_table csTable = dbc.m_Table;
		if (Game.PlayerData.GetRoleCombatPower() < csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex))
        {
            UI.PromptUI.ShowLowCombatPowerTips(csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex), StartMountFightChallenge);
        }
        else
        {
            StartMountFightChallenge();
        }
	}
	
	private void StartMountFightChallenge(){
        Game.Battle.type = ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS;
        Game.Battle.fightSubId = m_iIndex;
        Game.NetworkRequest.RequestBattleMountFight(m_iIndex);
	}
	
	/*
	 * 守卫琴娘
	 */
	private void QinNaChallenge(){
		// Same power check, continuing with StartQinNaChallenge.
		cs_table csTable = dbc.m_Table;
		if (Game.PlayerData.GetRoleCombatPower() < csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex))
        {
            UI.PromptUI.ShowLowCombatPowerTips(csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex), StartQinNaChallenge);
        }
        else
        {
            StartQinNaChallenge();
        }
	}
	
	private void StartQinNaChallenge(){
        Game.Battle.type = ZM_FIGHT_DATA_TYPE.QIN_GUARD;
        Game.Battle.fightSubId = m_iIndex;
        Game.NetworkRequest.RequestBattleQinNa(m_iIndex);
	}
	
	/*
	 * 攻略boss
	 */
	private void RapidChallenge(){
		// Same power check, continuing with StartRapidChallenge.
		cs_table csTable = dbc.m_Table;
		if (Game.PlayerData.GetRoleCombatPower() < csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex))
        {
            UI.PromptUI.ShowLowCombatPowerTips(csTable.GetDailyAdventurePower((int)m_eDailyAdventureType, (uint)m_iIndex), StartRapidChallenge);
        }
        else
        {
            StartRapidChallenge();
        }
	}
	
	private void StartRapidChallenge(){
        Game.Battle.type = ZM_FIGHT_DATA_TYPE.FAST;
        Game.Battle.fightSubId = m_iIndex;
        Game.NetworkRequest.RequestBattleFast(m_iIndex);
	}
	
}
