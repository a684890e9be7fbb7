/// <summary>
/// Numbers battle effect outcomes 0 to 3; END, valued 4, gives their count.
/// </summary>
enum BATTLE_EFFECT
{
	DAMAGE = 0,
	CRIT   = 1,
	DODGE  = 2,
	CURE   = 3,
	END
}
