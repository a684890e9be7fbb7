/// <summary>
/// 坐骑被动技能
/// </summary>
public class cs_passive_skill_data
{
    public uint m_u32Id;
    public int m_i32State;
    public int m_i32Level;
    public int m_i32Exp;
    public int m_i32LevelupExp;
    public int m_i32EffectNum;
    public uint[] m_pi32EffectValue;
}
