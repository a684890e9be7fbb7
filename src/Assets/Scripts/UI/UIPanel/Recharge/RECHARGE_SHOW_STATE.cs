/// <summary>
/// 充值项在哪些设备上显示 (cs_game_recharge.m_u8ShowState)
/// </summary>
public enum RECHARGE_SHOW_STATE
{
	BOTH = 0,		//都显示
	ANDROID = 1,	//只在安卓上显示
	APPLEIOS = 2,	//只在iOS上显示
}
