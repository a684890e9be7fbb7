public enum SKILL_BATTLE_ATTR
{
	DAMAGE = 0,			// 按刚体积攻击力
	PER_DAMAGE = 1,		// 按百分比扣除怪物血量
	/// <summary>
	/// END is 2, the count of attribute kinds, so keep it last.
	/// </summary>
	END
};
