/// <summary>
/// 角色拥有的一个被动技能：等级、经验、效果值、持续时间（毫秒）、触发概率（百分比）
/// </summary>
public class cs_passive_skill
{
    public int m_i32Index;
    public int m_i32Exp;
    public int m_blLevelDataUpdate;
    public int m_i32Level;
    public int m_i32LevelupExp;
    public uint[] m_pi32EffectValue = new uint[3];
    public int m_i32Duration;
    public int m_i32TriggerProb;
    public int m_i32CombatPower;
}
