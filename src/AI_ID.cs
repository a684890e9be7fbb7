/// <summary>
/// Numbers AI kinds for roles, monsters and chests, 0 to 6; END follows at 7.
/// </summary>
public enum AI_ID
{
    ROLE_NORMAL = 0,
    MONSTER_NORMAL = 1,
    MONSTER_BOSS = 2,
    MONSTER_GOD = 3,
    ROLE_FRIEND = 4,
    ROLE_ARENA = 5,
    CHEST = 6,            
    END
}
