/// <summary>
/// Purchase command codes numbered implicitly from VIGOR at 0, so each value depends on its
/// position. Inserting a member in the middle shifts every later value, END included, and END
/// equals the number of commands before it. Adding members just before END, as the last block does,
/// keeps the earlier values unchanged.
/// </summary>
public enum ZM_PURCHASE_COMMAND
{
	VIGOR,
	MONEY,
	ArenaCoupon,
	FRIEND_POINT,
	
	ExpPotion1,
	ExpPotion2,
	ExpPotion3,
	ExpPotion4,

	FashionEssence1,
	FashionEssence2,
	FashionEssence3,
	FashionEssence4,
	FashionEssence5,
	
	SEARCH_TOKEN,
	ESCORT_TOKEN,
	EQUIP_PACKAGE_GRID,
	EQUIP, 
	REFRESH_EQUIP, 
	LOTTERY,
	INVEST,
	GUARD,
	GUARD_FRIEND,
	ENDLESS,
	FAST,
	MOUNT_POINT,
	REVIVE,
    RunestoneLottery,
    SoulSacrificeAll,
    DAILY_ADVENTURE_DROP,
	escort_count,
	escort_assist_times,
	escort_rob_times,
	
	//===========5101新增==========
	EQUIP_10,											//十连购买装备
	RESET_ELITE_LEVEL,
	RESET_TEAM_LEVEL,
    DAILY_MEAL_ADD,
	EQUIP_10_VIP,										//VIP十连购买装备
	//===========================
    
	END
}
