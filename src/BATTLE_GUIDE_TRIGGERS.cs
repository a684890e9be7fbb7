/// <summary>
/// 战斗中新手引导的触发条件
/// </summary>
public enum BATTLE_GUIDE_TRIGGERS
{
    /// <summary>
    /// 进入战斗
    /// </summary>
    INTO_BATTLE = 1,
    /// <summary>
    /// 接近特定怪物
    /// </summary>
    CLOSE_TO_MONSTER = 2,
    /// <summary>
    /// 进入QTE模式
    /// </summary>
    QTE = 3,
    /// <summary>
    /// 获得红玉
    /// </summary>
    RED_SOUL = 4,
    /// <summary>
    /// 获得兰玉
    /// </summary>
    BLUE_SOUL = 5, 
    /// <summary>
    /// 蓝量到达一定比例
    /// </summary>
    MANA_PERCENT = 6,
    /// <summary>
    /// BOSS施法
    /// </summary>
    BOSS_CAST = 7,
    /// <summary>
    /// BOSS可被抓取
    /// </summary>
    BOSS_CAN_CATCH = 8,
    /// <summary>
    /// 坐骑系统
    /// </summary>
    RIDE = 9,
    /// <summary>
    /// 场上怪物剩interMonster,进入boss战
    /// </summary>
    MONSTER_COUNT = 10,
    /// <summary>
    ///英雄低血量
    /// </summary>
    LOW_HP = 11,
}
