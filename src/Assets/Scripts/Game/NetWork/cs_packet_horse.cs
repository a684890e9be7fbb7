public class cs_packet_horse : cs_packet_event_base
{
    public uint m_u32ID;
    public uint m_u32NextGradID;
    public int m_i32Grad;
    public int m_i32NextGradGrad;
    public int m_i32Bless;
    public int m_i32BlessMax;
    public int m_i32CostMaterialNum;
    public int m_i32CurrProb;
    public int m_i32RequestRoleLevel;
    public int m_i32FightDuration;
    public int m_i32NextGradFightDuration;
    public int m_i32SkillLevelupLimit;
    public int m_i32NextGradSkillLevelupLimit;
    public int m_blSkillCardEnable;
    public int m_i32SkillCardExchangeRmbCost;
    public int m_i32SkillCardMoneyCost;
    public uint[] m_pu32SkillCardId;
    public cs_passive_skill_data[] m_pcsPassiveSkill;
    public int m_blBattleAttrUpdated;
    public int[] m_pBattleAttr;
    public int[] m_pNextGradBattleAttr;
    public int m_i32CombatPower;
}
