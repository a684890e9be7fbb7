/// <summary>
/// 坐骑: the player's horse, its next grade and its skills (cs_player_data.UpdateHorse)
/// </summary>
public class cs_horse_data
{
    public uint m_u32ID;
    public uint m_u32NextGradID;
    public int m_i32Grad;
    public int m_i32NextGradGrad;
    public int m_i32Bless;                      //祝福值
    public int m_i32BlessMax;
    public int m_i32CostMaterialNum;            //进阶消耗的进阶丹
    public int m_i32CurrProb;                   //技能升级成功率
    public int m_i32RequestRoleLevel;
    public int m_i32FightDuration;
    public int m_i32NextGradFightDuration;
    public int m_i32SkillLevelupLimit;
    public int m_i32NextGradSkillLevelupLimit;
    public int m_blSkillCardEnable;
    public int m_i32SkillCardExchangeRmbCost;
    public int m_i32SkillCardMoneyCost;
    public uint[] m_pu32SkillCardId;
    public cs_passive_skill_data[] m_pcsPassiveSkill = new cs_passive_skill_data[0];
    public int m_i32CombatPower;
    public int[] m_pBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
    public int[] m_pNextGradBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];

    public int GetCombatPower()
    {
        return m_i32CombatPower;
    }
}
