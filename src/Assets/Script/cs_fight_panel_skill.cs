/// <summary>
/// 战斗界面上的一个技能栏
/// </summary>
public class cs_fight_panel_skill
{
    public uint m_u32SkillId;
    public bool m_blLock;           // 未学会
    public bool m_blCdStart;        // 本帧刚释放，开始冷却
    public bool m_blMp;             // 心血足够释放
    public int m_i32Mp;             // 心血消耗
    public int m_i32Cd;             // 冷却时间（毫秒）
}
