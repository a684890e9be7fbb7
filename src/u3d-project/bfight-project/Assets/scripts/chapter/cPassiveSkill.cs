using System.Collections;

/// <summary>
/// 角色的被动技能：按事件（攻击、上马、死亡、进入关卡）以一定概率触发，
/// 生效时把效果值加到被动属性 m_pPassiveSkillBattleAttr 上，到时间或结束事件时去掉
/// </summary>
public class cPassiveSkill
{
    public const int PASSIVE_ATTR_NUM = 19;

    public cs_Int32[] m_pPassiveSkillBattleAttr;
    public ArrayList m_pcPassiveSkillArray;         // 正在生效的被动技能（cPassiveSkillState）

    private ArrayList m_pPassiveSkillList;          // 全部被动技能
    private csRandom m_Random;
    private int m_i32LastFrames;                    // 最近处理的帧

    public cPassiveSkill(csRandom vRandom)
    {
        m_Random = vRandom;
        m_pPassiveSkillBattleAttr = new cs_Int32[PASSIVE_ATTR_NUM];
        for (int i = 0; i < m_pPassiveSkillBattleAttr.Length; i++)
        {
            m_pPassiveSkillBattleAttr[i] = new cs_Int32();
        }
        m_pcPassiveSkillArray = new ArrayList();
        m_pPassiveSkillList = new ArrayList();
    }

    public void Add(cs_passive_skill PassiveSkill, cs_passive_skill_base PassiveSkillBase, int i32Frames, js_ai_role vAiRole)
    {
        if (PassiveSkill == null || PassiveSkillBase == null)
        {
            return;
        }
        cPassiveSkillState cState = new cPassiveSkillState();
        cState.m_u32SkillId = PassiveSkillBase.m_u32Id;
        cState.m_csPassiveSkill = PassiveSkill;
        cState.m_csPassiveSkillBase = PassiveSkillBase;
        cState.m_blActive = false;
        cState.m_i32EndFrames = -1;
        m_pPassiveSkillList.Add(cState);

        if (PassiveSkillBase.m_u32TriggerType == (uint)PASSIVE_SKILL_TRIGGER.FOREVER)
        {
            Activate(cState, i32Frames);
        }
    }

    /// <summary>
    /// 事件（PASSIVE_SKILL_EVENT）：结束以该事件结束的效果，按概率触发由该事件触发的技能
    /// </summary>
    public void OnEvent(int i32EventType, int i32Frames)
    {
        int i;
        m_i32LastFrames = i32Frames;
        for (i = 0; i < m_pPassiveSkillList.Count; i++)
        {
            cPassiveSkillState cState = m_pPassiveSkillList[i] as cPassiveSkillState;
            if (cState.m_blActive && cState.m_csPassiveSkillBase.m_u32EndType != 0
                && cState.m_csPassiveSkillBase.m_u32EndType == (uint)(i32EventType + 1))
            {
                Deactivate(cState);
            }
        }

        for (i = 0; i < m_pPassiveSkillList.Count; i++)
        {
            cPassiveSkillState cState = m_pPassiveSkillList[i] as cPassiveSkillState;
            if (!IsTrigger(cState.m_csPassiveSkillBase.m_u32TriggerType, i32EventType))
            {
                continue;
            }
            if (!TriggerProb(cState))
            {
                continue;
            }
            Activate(cState, i32Frames);
        }
    }

    /// <summary>
    /// 被动技能到时间结束
    /// </summary>
    public void StepProcess(int i32Frames)
    {
        m_i32LastFrames = i32Frames;
        for (int i = 0; i < m_pcPassiveSkillArray.Count; i++)
        {
            cPassiveSkillState cState = m_pcPassiveSkillArray[i] as cPassiveSkillState;
            if (cState.m_i32EndFrames < 0 || i32Frames < cState.m_i32EndFrames)
            {
                continue;
            }
            Deactivate(cState);
            i--;
        }
    }

    /// <summary>
    /// 致命伤害时是否触发“死亡召唤坐骑”的被动技能：1 触发
    /// </summary>
    public int DeadCallHorse()
    {
        for (int i = 0; i < m_pPassiveSkillList.Count; i++)
        {
            cPassiveSkillState cState = m_pPassiveSkillList[i] as cPassiveSkillState;
            if (cState.m_csPassiveSkillBase.m_u32TriggerType != (uint)PASSIVE_SKILL_TRIGGER.DEAD_OR_HORSE_MOUNT)
            {
                continue;
            }
            if (!TriggerProb(cState))
            {
                continue;
            }
            Activate(cState, m_i32LastFrames);
            return 1;
        }
        return 0;
    }

    private static bool IsTrigger(uint u32TriggerType, int i32EventType)
    {
        switch ((PASSIVE_SKILL_TRIGGER)u32TriggerType)
        {
        case PASSIVE_SKILL_TRIGGER.ATTACK:
            return i32EventType == (int)PASSIVE_SKILL_EVENT.ATTACK;
        case PASSIVE_SKILL_TRIGGER.HORSE_MOUNT:
            return i32EventType == (int)PASSIVE_SKILL_EVENT.HORSE_MOUNT;
        case PASSIVE_SKILL_TRIGGER.DEAD_OR_HORSE_MOUNT:
            return i32EventType == (int)PASSIVE_SKILL_EVENT.DEAD || i32EventType == (int)PASSIVE_SKILL_EVENT.HORSE_MOUNT;
        case PASSIVE_SKILL_TRIGGER.ENTER_NORMAL_LEVEL:
            return i32EventType == (int)PASSIVE_SKILL_EVENT.ENTER_NORMAL_LEVEL;
        }
        return false;
    }

    private bool TriggerProb(cPassiveSkillState cState)
    {
        int i32Prob = cState.m_csPassiveSkill.m_i32TriggerProb;
        if (i32Prob >= 100)
        {
            return true;
        }
        return m_Random.GetRandom(100) < i32Prob;
    }

    private void Activate(cPassiveSkillState cState, int i32Frames)
    {
        m_i32LastFrames = i32Frames;
        int i32Duration = cState.m_csPassiveSkill.m_i32Duration;
        if (cState.m_csPassiveSkillBase.m_u32TriggerType == (uint)PASSIVE_SKILL_TRIGGER.FOREVER || i32Duration <= 0)
        {
            cState.m_i32EndFrames = -1;
        }
        else
        {
            cState.m_i32EndFrames = i32Frames + i32Duration * 30 / 1000;
        }

        if (cState.m_blActive)
        {
            return;
        }
        cState.m_blActive = true;
        ApplyEffect(cState, 1);
        m_pcPassiveSkillArray.Add(cState);
    }

    private void Deactivate(cPassiveSkillState cState)
    {
        if (!cState.m_blActive)
        {
            return;
        }
        cState.m_blActive = false;
        ApplyEffect(cState, -1);
        m_pcPassiveSkillArray.Remove(cState);
    }

    private void ApplyEffect(cPassiveSkillState cState, int i32Sign)
    {
        uint[] pu32EffectId = cState.m_csPassiveSkillBase.m_pu32EffectId;
        uint[] pu32EffectValue = cState.m_csPassiveSkill.m_pi32EffectValue;
        if (pu32EffectId == null || pu32EffectValue == null)
        {
            return;
        }
        for (int i = 0; i < pu32EffectId.Length && i < pu32EffectValue.Length; i++)
        {
            int i32Attr = (int)pu32EffectId[i] - 1;
            if (i32Attr < 0 || i32Attr >= m_pPassiveSkillBattleAttr.Length)
            {
                continue;
            }
            m_pPassiveSkillBattleAttr[i32Attr].Set(m_pPassiveSkillBattleAttr[i32Attr].Get() + i32Sign * (int)pu32EffectValue[i]);
        }
    }
}
