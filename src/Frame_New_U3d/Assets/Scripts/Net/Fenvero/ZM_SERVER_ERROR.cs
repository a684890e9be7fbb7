/// <summary>
/// Server result codes with sparse explicit values. A member without an initializer takes the
/// previous value plus one: OVERFLOW is 6, Cheat is 61, DAILY_MEAL_WRONG_TIME is 70 and
/// DAILY_MEAL_INDEX is 71. LEVEL_OVER_PROGRESS is 79, and the values run on to LEVEL_MAX_COUNT at
/// 84. OUT_OF_RMB is 259 and PACKAGE_FABAO_OVERFLOW is 0x3001. Adding a member between two explicit
/// values would shift the implicit values after it.
/// </summary>
public enum ZM_SERVER_ERROR
{
	OK = 0				,
	
	NOT_EXISTS = 5		,
	OVERFLOW			,
	ALREADY_REQUEST_FRIEND	= 9	,

	OFFLINE = 40		,	
	GUILD_ILLEGAL = 48		,	
	CODE_USED = 54		,	
	ALREADY_GET = 55		,	
	VIP_LEVEL_LACK = 58		,	
	OUT_OF_RUNESTONE_BAG	= 60,	
	Cheat					,
    DAILY_MEAL_REWARD_GOT   = 69,
    DAILY_MEAL_WRONG_TIME   ,
    DAILY_MEAL_INDEX        ,
    
	LEVEL_OVER_DBC			   = 78,	
	LEVEL_OVER_PROGRESS        ,																																														
	LEVEL_RESET_NOT_NEED       ,	
    DAILY_MEAL_ADD_MAX         ,
    LEVEL_ONLY_ONCE            ,
    LEVEL_PROCESS              ,       
    LEVEL_MAX_COUNT            ,
	
	OUT_OF_MONEY = 258	,	
	OUT_OF_RMB			,	
	
	OUT_OF_PACKAGE_EQUIP = 272,	
	
	OUT_OF_TIME = 276,	
	OUT_OF_ARENA_COIN	= 280,	

	OUT_OF_PACKAGE_OUTOF_FLOW = 0x3000,
	PACKAGE_FABAO_OVERFLOW,	

	GUILD_GUANKA_NOT_KNIGHT= 0x4003,		

	// adventure
	ADVENTURE_TODAY_NULL = 0x4004,			//副本日程表不存在
	ADVENTURE_LEVEL_INX = 0x4005,			//副本索引不存在
	ADVENTURE_DONE = 0x4006,				//副本已经通关
	ADVENTURE_DONE_PRE = 0x4007,			//副本未能提前预览

	DAILY_ADVENTURE_WRONG_TYPE = 0x400A,	//副本类型不存在
	
	GUILD_REWARD_LEAVE = 0x400C,			//离开军团刑罚CD时间,不可加入

	FRIEND_OTHER_OVERFLOW = 0x6001,	
	
}
