//公会技能 (a guild spell)
public class cs_table_union_skill
{
    public string m_szSkillName;                //名字
    public string m_szSkillIcon;                //图标
    public int m_i32NeedGuildLevel;             //开启所需的公会等级
    public int m_i32MaxLevel;                   //最高等级
    public cs_table_union_effect[] m_pEffect;   //每一级的效果, [0 .. m_i32MaxLevel]
}
