/// <summary>
/// 角色状态
/// </summary>
public enum CHAR_STATE
{
	IDLE       = 0 ,
	WALK       = 1 ,  
	RUN        = 2 ,
	ATTACK     = 3 ,
	HITTED     = 4 ,
	ROLL       = 5 ,
	CHARGE     = 6 ,
	SKILL      = 7 ,
	CATCH      = 8 ,
	HORSE      = 9 ,
	DEAD       = 10 ,
	WEAK       = 11 ,
	WEAKOUT    = 12 ,
	BACKWALK   = 13 ,
	RUNAFTER   = 14 ,
    JUMPIN     = 15 ,
    JUMPOUT    = 16 ,
    INTO       = 17 ,
    SPECIALATTACK = 18 ,

    VICTORY     = 19,
    VICTORY_IDLE = 20,
    VICTORY_LEVELUP = 21,
    VICTORY_OUT = 22,
    ROB_FLAG = 23,

    /// <summary>
    /// END is 24, one past ROB_FLAG, so main states span 0 to 23.
    /// </summary>
    END        = 24 ,

    // 骑乘时的子状态（m_pBaseAttr[4]）
    HORSE_IDLE   = 0,
    /// <summary>
    /// HORSE_ values mirror the CHAR_HORSE_STATE numbers but, as integers, equal IDLE, WALK, RUN
    /// and ROLL here.
    /// </summary>
    HORSE_RUN    = 1,
    HORSE_ATTACK = 2,
    HORSE_SKILL  = 5,
};
