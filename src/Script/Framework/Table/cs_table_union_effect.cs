//公会技能某一级的效果 (a guild spell at one level)
public class cs_table_union_effect
{
    public int m_i32SkillPointsCost;    //升到下一级所需的公会贡献
    public int[] m_pBattleAttr;         //属性加成, by battle attribute index
}
