/// <summary>
/// 冷却类型
/// </summary>
public enum CooldownType
{
    CD_DEFENCE_INSTANCE = 0,  //守卫副本冷却
    CD_ENDLESS_INSTANCE = 1,  //无尽副本冷却
    CD_RAPID_INSTANCE   = 2,  //瞬息之暇副本cd
    CD_ARENA_CHALLENGE  = 3,  //择1天谱[一站到最后]，竞技场挑战冷却
    CD_EQUIP_LOTTERY    = 4,  //择1天谱[天外陨落],仙灵坊抽奖冷却
    CD_MOUNT_FIGHT_INSTANCE = 5,//坐骑竞速副本冷却
    CD_QIN_NA_INSTANCE = 6,   //择1天谱[天下归心],被吞日子降临副本冷却
    /// <summary>
    /// MAX is implicitly 7, the number of cooldown kinds above it.
    /// </summary>
    MAX
}
