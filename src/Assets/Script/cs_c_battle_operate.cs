/// <summary>
/// 客户端战斗模拟的统计与采样，战斗结束时随领奖请求发给服务器校验
/// </summary>
public class cs_c_battle_operate
{
    public const int SKILL_SAMPLE_NUM = 64;         // 技能采样数
    public const int DAMAGE_SAMPLE_NUM = 16;        // 每组伤害采样数

    public uint m_u32DeadNum;
    public uint m_u32ReviveNum;
    public uint m_u32RoleCareer;

    public cs_c_battle_role_base m_RoleBase = new cs_c_battle_role_base();

    public float m_fMoveTotal;

    public uint[] m_pu32CallSkillNum = new uint[3];
    public uint[] m_pu32LastCallSkillFrame = new uint[3];
    public uint[] m_pu32CallSkillIntervalMin = new uint[3];
    public uint m_u32CallHorseNum;
    public uint m_u32CallFriendNum;
    public uint m_u32CallCatchNum;

    public uint m_u32PlayerAttackCount;
    public uint m_u32PlayerAttackMissCount;
    public uint m_u32PlayerCritCount;
    public uint m_u32PlayerDamageTotal;

    public cs_c_battle_attack_base m_NormalAttack = new cs_c_battle_attack_base();
    public cs_c_battle_attack_base m_Skill1Attack = new cs_c_battle_attack_base();
    public cs_c_battle_attack_base m_Skill2Attack = new cs_c_battle_attack_base();
    public cs_c_battle_attack_base m_DressSkillAttack = new cs_c_battle_attack_base();

    public uint m_u32PlayerCatchCount;
    public uint m_u32PlayerCatchDamageMax;
    public uint m_u32PlayerCatchDamageMin;
    public uint m_u32PlayerCatchDamageTotal;

    public uint m_u32RidingCount;
    public uint m_u32RidingTimeMax;
    public uint m_u32RidingTimeMin;
    public uint m_u32RidingTimeTotal;
    public uint m_u32RidingHittedDownCount;
    public uint m_u32RidingDownCount;

    public cs_c_battle_attack_base m_HorseAttack = new cs_c_battle_attack_base();

    public cs_c_battle_hp_base m_HpBase = new cs_c_battle_hp_base();
    public cs_c_battle_hp_base m_MpBase = new cs_c_battle_hp_base();
    public cs_c_battle_hp_base m_SpBase = new cs_c_battle_hp_base();

    public uint m_u32HittedCount;
    public uint m_u32HittedMissCount;
    public uint m_u32HpRemain;
    public uint m_u32MpRemain;
    public uint m_u32SpRemain;

    public uint m_u32FightOffCount;
    public uint m_u32FightOffCount1;
    public uint m_u32FightOffCountMax;
    public uint m_u32FightOffCountMin;

    public uint[] m_pu32RidingSkillId = new uint[10];
    public uint[] m_pu32RidingSkillDuration = new uint[10];
    public uint[] m_u32SetSkillCount = new uint[4];
    public cs_c_battle_buffer_base m_SetSkill2 = new cs_c_battle_buffer_base();
    public cs_c_battle_buffer_base m_SetSkill3 = new cs_c_battle_buffer_base();
    public cs_c_battle_buffer_base m_SetSkill4 = new cs_c_battle_buffer_base();

    public uint m_u32MonsterBornCount;
    public uint m_u32MonsterDeadCount;
    public uint m_u32MonsterDeadCount2;
    public uint m_u32MonsterDeadUnnormalCount;
    public uint m_u32BossBornCount;
    public uint m_u32BossDeadCount;

    public cs_c_battle_boss_hp_base m_BossHp = new cs_c_battle_boss_hp_base();
    public cs_c_battle_boss_hp_base m_MonsterHp = new cs_c_battle_boss_hp_base();
    public cs_c_battle_boss_ai_base m_BossAi = new cs_c_battle_boss_ai_base();
    public cs_c_battle_boss_ai_base m_MonsterAi = new cs_c_battle_boss_ai_base();

    public uint m_u32SkillSampleNum;
    public cs_c_battle_skill_sample[] m_pSkillSample;
    public cs_c_battle_damage_sample[] m_pDamageSampleRoleAttack;      // 玩家进攻（每 300 帧一次）
    public cs_c_battle_damage_sample[] m_pDamageSampleRoleDefense;     // 玩家被击（每 300 帧一次）
    public cs_c_battle_damage_sample[] m_pDamageSample1;               // 第一个出生的怪物被击
    public cs_c_battle_damage_sample[] m_pDamageSample2;               // Boss、最后一波或对手被击
    public bool blDamageSample1Used;
    public bool blDamageSample2Used;
    public uint m_u32LastDamageSampleAttackFrames;
    public uint m_u32LastDamageSampleDefenseFrames;

    // 公会战与关卡进度
    public int m_blGuildFight;
    public int m_i32CaptureFrames;
    public int m_i32GameFrames;
    public int m_i32TeamIndex;
    public int m_i32Onwer;
    public int m_i32BossTotalNum;
    public int m_i32BossDeadNum;
    public int m_i32MonsterBornNum;
    public int m_i32MonsterTotalNum;
    public int m_i32MonsterCurrentNum;

    public cs_c_battle_operate()
    {
        int i;
        m_pSkillSample = new cs_c_battle_skill_sample[SKILL_SAMPLE_NUM];
        for (i = 0; i < m_pSkillSample.Length; i++)
        {
            m_pSkillSample[i] = new cs_c_battle_skill_sample();
        }
        m_pDamageSampleRoleAttack = NewDamageSample();
        m_pDamageSampleRoleDefense = NewDamageSample();
        m_pDamageSample1 = NewDamageSample();
        m_pDamageSample2 = NewDamageSample();
    }

    private static cs_c_battle_damage_sample[] NewDamageSample()
    {
        cs_c_battle_damage_sample[] pSample = new cs_c_battle_damage_sample[DAMAGE_SAMPLE_NUM];
        for (int i = 0; i < pSample.Length; i++)
        {
            pSample[i] = new cs_c_battle_damage_sample();
        }
        return pSample;
    }
}
