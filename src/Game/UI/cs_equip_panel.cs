using System;

/// <summary>
/// 角色属性面板: computed by cs_player_data from the role's battle attributes (GetEquipPanel, GetOtherRoleEquipPanel)
/// </summary>
public class cs_equip_panel : ICloneable
{
    public int m_i32HP;
    public int m_i32DamageMin;
    public int m_i32DamageMax;
    public int m_i32Defense;
    public int m_i32HitLevel;
    public int m_i32HitProb;
    public int m_i32DodgeLevel;
    public int m_i32DodgeProb;
    public int m_i32CriLevel;
    public int m_i32CriProb;
    public int m_i32CriDamage;
    public int m_i32CriDamageProb;
    public int m_i32EnemyLevel;             //概率对应的目标等级
    public int m_i32Weight;
    public int m_i32WeightMax;

    public object Clone()
    {
        return MemberwiseClone();
    }
}
