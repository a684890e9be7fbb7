/// <summary>
/// 一场战斗的结果：胜负、连击、受击、伤害、波数、帧数、校验和与两个防作弊标志
/// （防作弊标志正常时为 111，检测到钩子或数据被改时置 1）
/// </summary>
public class cs_fight_result
{
    public const int CHEAT_FLAG_OK = 111;

    public cs_Int32 m_i32FightResult = new cs_Int32(-1);    // -1：战斗中，0：失败，1：胜利
    public cs_Int32 m_i32AttackCombNum = new cs_Int32();     // 最大连击数
    public cs_Int32 m_i32Hitted = new cs_Int32();            // 受击次数
    public cs_Int32 m_i32Damage = new cs_Int32();            // 对魔神造成的伤害
    public cs_Int32 m_i32WaveNum = new cs_Int32();           // 打到的波数
    public cs_Int32 m_i32Frames = new cs_Int32();            // 战斗帧数
    public int m_i32CheckSum;                                // 以上各项之和加随机种子低 3 位
    public int m_i32CheatFlagHook = CHEAT_FLAG_OK;           // 钩子（加速、改帧）标志
    public int m_i32CheatFlagModifyData = CHEAT_FLAG_OK;     // 数据被改标志

    /// <summary>
    /// 战斗开始（或复活）时重置
    /// </summary>
    public void Init()
    {
        m_i32FightResult.Set(-1);
        m_i32AttackCombNum.Set(0);
        m_i32Hitted.Set(0);
        m_i32Damage.Set(0);
        m_i32WaveNum.Set(0);
        m_i32Frames.Set(0);
        m_i32CheckSum = 0;
        m_i32CheatFlagHook = CHEAT_FLAG_OK;
        m_i32CheatFlagModifyData = CHEAT_FLAG_OK;
    }
}
