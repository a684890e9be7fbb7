/*
 * Holds one fighter's battle numbers and action state for the AI, and resolves combat between two
 * fighters. Init allocates the base-state array and the battle-attribute array, and every other
 * member reads them. m_pBaseAttr[3] and [4] carry the current state and sub-state, which the
 * static Char*Enable gates test and CharGetAnimationString maps to an animation name. CharAttack
 * and CharCatch take an attacker and a defender, compute the result from both sides' attributes
 * and passive skills, and write it into a caller-supplied effect array, then change the defender's
 * HP and state and feed battle statistics. UpdateFrames must run once per frame: it stores the
 * frame count that cooldowns and hit tables compare against, ticks timers and applies periodic
 * recovery.
 */
using UnityEngine;

/// <summary>
/// 用于存放AI所需要数据接口类
/// </summary>
public class cCharacter
{

    /// <summary>
    /// Animation names indexed by the state in m_pBaseAttr[3]. CharGetAnimationString falls back to
    /// this table for states that have no stored action name, so any such state must lie in 0..23.
    /// </summary>
    private string[] m_strState = new string[24] 
    {
       "idle",
       "walk",
       "run",
       "gongji",
       "shouji",
       "gun",
       "qinna-f",
       "skill",
       "qinna",
       "horse",
       "dead",
       "weak",
       "weakout",
       "back-walk",
       "run_after",
       "tiao",
       "tiaochu",
       "into",
       "specialattack",
       "win",
       "win_idle",
       "win_up",
       "win_outto",
       "idle-duoqi"
    };

    /// <summary>
    /// Horse animation names indexed by the sub-state in m_pBaseAttr[4] while the state is 9.
    /// HorseMount writes sub-state 3 and HorseDismount writes sub-state 4, which select the fourth
    /// and fifth entries.
    /// </summary>
    private string[] m_strHorseState = new string[5]
    {
        "horse-idle",
        "horse-run",
        "horse-gongji",
        "horse-up",
        "horse-down"
    };

    /// <summary>
    /// Per-action animation names. They are set by the Set*ActionName methods, or by CharAttack and
    /// CharCatch on the defender, and CharGetAnimationString returns them in place of the table
    /// entry for their state.
    /// </summary>
    private string m_SkillActionName;
    private string m_AttackActionName;
    private string m_SpecialAttackActionName;
    private string m_HittedActionName;
    private string m_DeadActionName;
    private string m_IntoActionName;
    private string m_CatchActionName;
    private string m_HorseAttackActionName;

    /// <summary>
    /// Integer state slots. Index 2 selects the bonus and statistics category in CharAttack and
    /// BattleStatistics, index 3 is the current state and index 4 is its sub-state. Init allocates
    /// 8 entries.
    /// </summary>
    public int[] m_pBaseAttr;
    /// <summary>
    /// Battle attributes, 22 entries after Init. The accessors read current HP, MP and SP from
    /// indices 3, 4 and 5 and their maxima from 0, 1 and 2; CharAttack reads the attack, defense
    /// and crit slots.
    /// </summary>
    public cs_Int32[] m_pBattleAttr;

    /// <summary>
    /// Nonzero while mounted. HorseMount sets it to 1 and HorseDismount sets it back to 0.
    /// </summary>
    private cs_Int32 m_blHorseEnable = new cs_Int32();
    /// <summary>
    /// Counts HorseMount calls. CharAttack only turns a lethal hit into a horse call while this is
    /// still zero.
    /// </summary>
    private cs_Int32 m_i32HorseCallNum = new cs_Int32();

    /// <summary>
    /// Countdown timers for periodic SP, HP and MP recovery. UpdateFrames lowers each by one per
    /// frame; when one reaches zero it applies one recovery and restarts the timer at 90.
    /// </summary>
    private cs_Int32 m_i32SpRecover = new cs_Int32(90);
    private cs_Int32 m_i32HpRecover = new cs_Int32(90);
    private cs_Int32 m_i32MpRecover = new cs_Int32(90);
    /// <summary>
    /// Set to 1 once UpdateFrames has granted the one-time SP bonus from the passive skill, so the
    /// bonus is not repeated.
    /// </summary>
    public cs_Int32 m_blInitSpRecover = new cs_Int32();
    
    /// <summary>
    /// Remaining mounted frames and mounted invincibility frames. HorseMount loads them from the
    /// Back fields below, and UpdateFrames counts them down.
    /// </summary>
    public cs_Int32 m_i32HorseFrames = new cs_Int32();
    public cs_Int32 m_i32HorseInvincibleFrames = new cs_Int32();
    /// <summary>
    /// Durations in frames, stored by HorseSetParam and copied into the live counters on each
    /// mount.
    /// </summary>
    private cs_Int32 m_i32HorseFramesBack = new cs_Int32();
    private cs_Int32 m_i32HorseInvincibleFramesBack = new cs_Int32();
    /// <summary>
    /// Percentage that HorseMount applies to the mounted duration. Init sets it to 100, so the
    /// duration stays unchanged until HorseSetParam supplies another value.
    /// </summary>
    private cs_Int32 m_i32HorseMountTimeProb = new cs_Int32();
    /// <summary>
    /// Frames left during which CharDefenseEnable returns 0. CharAttack and CharCatch set it on the
    /// defender, and each UpdateFrames lowers it by one.
    /// </summary>
    public cs_Int32 m_iHittedEnableFrames = new cs_Int32();
    /// <summary>
    /// Frame at which the current action began. CharDefenseEnable subtracts it from m_Frames to
    /// index m_pblJudgeHittedEnable.
    /// </summary>
    public cs_Int32 m_HittedEnableStartFrames = new cs_Int32();
    /// <summary>
    /// First frame at which a normal attack is allowed again; SetAttackActionName sets it.
    /// </summary>
    public cs_Int32 m_AttackEnableFrames = new cs_Int32();

    /// <summary>
    /// Per-frame table for the current action. On a frame whose entry is 1, CharDefenseEnable
    /// returns 0; on a frame whose entry is 0, it returns 1. Null disables the check.
    /// </summary>
    public int[] m_pblJudgeHittedEnable;
    /// <summary>
    /// Current frame number as last passed to UpdateFrames; cooldowns and the hit table compare
    /// against it.
    /// </summary>
    public int m_Frames;

    /// <summary>
    /// Damping constant used in CharAttack, defaulting to 50. It is added to the defense when
    /// scaling damage and to the crit level when computing crit chance, and it divides the crit
    /// damage.
    /// </summary>
    public cs_Int32 m_u32FightProb = new cs_Int32(50);

    public js_ai_horse m_aiHorse;
    public js_ai_role m_aiRole;

    public cPassiveSkill m_PassiveSkill;

	int m_i32CheckSum;

	public cCharacter ()
	{
	}

    /// <summary>
    /// 技能可用性判断
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharSkillEnable(cCharacter Char)
    {
        // Returns 1 when the state in m_pBaseAttr[3] is one of 0, 1, 2, 3, 4, 13, 14 or 15,
        // otherwise 0. CharChargeEnable, CharRollEnable and CharHorseUpEnable all end with this
        // same test.
        if (Char.m_pBaseAttr[3] == 2 ||
            Char.m_pBaseAttr[3] == 1 ||
            Char.m_pBaseAttr[3] == 13 ||
            Char.m_pBaseAttr[3] == 14 ||
            Char.m_pBaseAttr[3] == 4 ||
            Char.m_pBaseAttr[3] == 15 ||
            Char.m_pBaseAttr[3] == 0 ||
            Char.m_pBaseAttr[3] == 3)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 坐骑技能可用性判断
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharHorseSkillEnable(cCharacter Char)
    {
        // Mounted state 9 with sub-state 0, 1 or 2 allows horse skills. CharHorseRunEnable and
        // CharHorseAttackEnable apply the identical test.
        if (Char.m_pBaseAttr[3] == 9)
        {
            if (Char.m_pBaseAttr[4] == 1 || Char.m_pBaseAttr[4] == 0 || Char.m_pBaseAttr[4] == 2)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 坐骑冲锋可用性判断
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharHorseRunEnable(cCharacter Char)
    {
        if (Char.m_pBaseAttr[3] == 9)
        {
            if (Char.m_pBaseAttr[4] == 1 || Char.m_pBaseAttr[4] == 0 || Char.m_pBaseAttr[4] == 2)
            {
                return 1;
            }
        }

        return 0;
    } 

    /// <summary>
    /// 判断角色普通攻击可用性
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharAttackEnable(cCharacter Char)
    {
        // Cooldown check. SetAttackActionName moved m_AttackEnableFrames ahead of the frame the
        // attack started, so attacks are refused until m_Frames catches up. Example: an attack
        // started at frame 100 with an interval of 0.5 sets the limit to 115, so frames 100 to 114
        // return 0.
        if (Char.m_AttackEnableFrames.Get() > Char.m_Frames)
        {
            return 0;
        }

        // Once the cooldown has passed, only states 1, 2, 3, 13 and 14 permit a normal attack.
        if (Char.m_pBaseAttr[3] == 2
            || Char.m_pBaseAttr[3] == 1
            || Char.m_pBaseAttr[3] == 13
            || Char.m_pBaseAttr[3] == 3
            || Char.m_pBaseAttr[3] == 14)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 判断角色必杀技能可用性
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharSpecialAttackEnable(cCharacter Char)
    {
        // Same state set as CharSkillEnable, plus state 18, which CharGetAnimationString maps to
        // the special attack name.
        if (Char.m_pBaseAttr[3] == 2
            || Char.m_pBaseAttr[3] == 1
            || Char.m_pBaseAttr[3] == 13
            || Char.m_pBaseAttr[3] == 14
            || Char.m_pBaseAttr[3] == 4
            || Char.m_pBaseAttr[3] == 15
            || Char.m_pBaseAttr[3] == 0
            || Char.m_pBaseAttr[3] == 3
            || Char.m_pBaseAttr[3] == 18)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 抓取花费的体力
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharCatchSpCost(cCharacter Char)
    {
        int i32Sp;

        // The base cost comes from attribute 18 and is lowered by the passive skill's slot 14. The
        // result is not clamped, so a large passive value can make it zero or negative.
        i32Sp = Char.m_pBattleAttr[18].Get();
        if (Char.m_PassiveSkill != null)
        {
            i32Sp -= Char.m_PassiveSkill.m_pPassiveSkillBattleAttr[14].Get();
        }

        return i32Sp;
    }

    /// <summary>
    /// 翻滚花费的体力
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharRollSpCost(cCharacter Char)
    {
        int i32Sp;

        // Same pattern as CharCatchSpCost, using base attribute 20 and passive slot 15.
        i32Sp = Char.m_pBattleAttr[20].Get();
        if (Char.m_PassiveSkill != null)
        {
            i32Sp -= Char.m_PassiveSkill.m_pPassiveSkillBattleAttr[15].Get();
        }

        return i32Sp;
    }

    /// <summary>
    /// 判断角色是否可以蓄力
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharChargeEnable(cCharacter Char)
    {
        // Charging is priced with the catch SP cost from CharCatchSpCost. If current SP in
        // attribute 5 is below that cost the answer is 0; otherwise the CharSkillEnable state test
        // decides.
        if (CharCatchSpCost(Char) > Char.m_pBattleAttr[5].Get())
        {
            return 0;
        }

        return CharSkillEnable(Char);
    }

    /// <summary>
    /// 判断角色是否可以翻滚
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharRollEnable(cCharacter Char)
    {
        // Refuses when current SP is below the roll cost, otherwise defers to CharSkillEnable.
        // CharRollCost deducts the same cost.
        if (CharRollSpCost(Char) > Char.m_pBattleAttr[5].Get())
        {
            return 0;
        }

        return CharSkillEnable(Char);
    }

    /// <summary>
    /// 判断角色是否可以跑
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharRunEnable(cCharacter Char)
    {
        // States 0, 1, 2, 3, 13 and 14 allow running.
        if (Char.m_pBaseAttr[3] == 1 ||
            Char.m_pBaseAttr[3] == 14 ||
            Char.m_pBaseAttr[3] == 13 ||
            Char.m_pBaseAttr[3] == 2 ||
            Char.m_pBaseAttr[3] == 0 ||
            Char.m_pBaseAttr[3] == 3)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 判断角色坐骑攻击可用性
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharHorseAttackEnable(cCharacter Char)
    {
        if (Char.m_pBaseAttr[3] == 9)
        {
            if (Char.m_pBaseAttr[4] == 1 || Char.m_pBaseAttr[4] == 0 || Char.m_pBaseAttr[4] == 2)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 武器夺取可用性
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharRobFlagEnable(cCharacter Char)
    {
        // Same states as CharRunEnable, except state 3.
        if (Char.m_pBaseAttr[3] == 1 ||
            Char.m_pBaseAttr[3] == 14 ||
            Char.m_pBaseAttr[3] == 13 ||
            Char.m_pBaseAttr[3] == 2 ||
            Char.m_pBaseAttr[3] == 0)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 抓取可用性判断
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharCatchEnable(cCharacter Char)
    {
        // Only state 6 allows a catch.
        if (Char.m_pBaseAttr[3] == 6)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 坐骑上马可用性
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharHorseUpEnable(cCharacter Char)
    {
        // Mounting is refused while already mounted; otherwise the CharSkillEnable state test
        // decides.
        if (Char.m_blHorseEnable.Get() != 0)
        {
            return 0;
        }

        return CharSkillEnable(Char);
    }

    /// <summary>
    /// 坐骑下马可用性
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharHorseDownEnable(cCharacter Char)
    {
        // Dismounting is allowed whenever the mounted flag is set, regardless of state.
        if (Char.m_blHorseEnable.Get() == 0)
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// 翻越墙可用性
    /// </summary>
    /// <param name="Char">角色</param>
    /// <returns></returns>
    public static int CharJumpoutEnable(cCharacter Char)
    {
        // Always returns 1; the argument is not read.
        return 1;
    }

    public static int CharDefenseEnable(cCharacter Char)
    {
        // Returns 0 while mounted invincibility frames remain. That counter only runs down in
        // UpdateFrames while the character is mounted.
        if (Char.m_blHorseEnable.Get() == 1)
        {
            if (Char.m_i32HorseInvincibleFrames.Get() > 0)
            {
                return 0;
            }
        }

        // A positive hit-lock counter left by CharAttack or CharCatch forces 0 in every state.
        if (Char.m_iHittedEnableFrames.Get() > 0)
        {
            return 0;
        }

        // These states return 1 outright, including mounted state 9 once its invincibility has run
        // out.
        if (Char.m_pBaseAttr[3] == 2
            || Char.m_pBaseAttr[3] == 1
            || Char.m_pBaseAttr[3] == 0
            || Char.m_pBaseAttr[3] == 4
            || Char.m_pBaseAttr[3] == 9
            || Char.m_pBaseAttr[3] == 11
            || Char.m_pBaseAttr[3] == 12
            || Char.m_pBaseAttr[3] == 13
            || Char.m_pBaseAttr[3] == 14
            || Char.m_pBaseAttr[3] == 23)
        {
            return 1;
        }
        else if (Char.m_pBaseAttr[3] == 3
            || Char.m_pBaseAttr[3] == 8
            || Char.m_pBaseAttr[3] == 7
            || Char.m_pBaseAttr[3] == 18
            || Char.m_pBaseAttr[3] == 17)
        {
            // Action states 3, 7, 8, 17 and 18 consult the per-frame table that was set with the
            // action; without a table they return 1.
            if (Char.m_pblJudgeHittedEnable == null)
            {
                return 1;
            }

            int i32Frames;
            // The frames elapsed since the action began index the table. Example: an action
            // started at frame 100 with table {0,0,1,1}; at frame 103 the index is 3, which holds
            // 1, so the method returns 0. At frame 104 the index is past the end and the result is
            // 1.
            i32Frames = Char.m_Frames - Char.m_HittedEnableStartFrames.Get();
            if (i32Frames >= 0 && i32Frames < Char.m_pblJudgeHittedEnable.Length)
            {
                return 1 - Char.m_pblJudgeHittedEnable[i32Frames];
            }
            else
            {
                return 1;
            }
        }

        // Any other state returns 0.
        return 0;
    }

    /// <summary>
    /// Adds a percentage of the base to itself, using integer division. Example: CalcPer(200, 50)
    /// is 200 + 10000 / 100 = 300, and CalcPer(200, -25) is 150.
    /// </summary>
    private static int CalcPer(int i32Base, int i32Per)
    {
        return i32Base + i32Base * i32Per / 100;
    }

    private static void BattleStatistics(
            cCharacter Defense,
            cs_c_battle_operate vBattleOperate,
            uint iHp,
            uint iDamageTemp,
            bool blCalcDamageTotal
        )
    {
        // The category in m_pBaseAttr[2] picks the record: 0 and 1 go to m_MonsterHp, 2 and 3 go
        // to m_BossHp, and any other value records nothing.
        switch (Defense.m_pBaseAttr[2])
        {
           case 0:
           case 1:
                 // The defender's starting HP is recorded only before its first hit. CharAttack
                 // and CharCatch set m_blHitted after calling this method, so each defender
                 // contributes its initial HP once.
                 if (Defense.m_aiRole.m_blHitted == false)
                 {
                     cCommon.UpdateMaxMin(ref vBattleOperate.m_MonsterHp.m_u32BossInitHpMax,
                                          ref vBattleOperate.m_MonsterHp.m_u32BossInitHpMin,
                                          iHp);
                     vBattleOperate.m_MonsterHp.m_u32BossInitHpTotal += iHp;
                 }

                 cCommon.UpdateMaxMin(ref vBattleOperate.m_MonsterHp.m_u32BossDamageMax,
                                      ref vBattleOperate.m_MonsterHp.m_u32BossDamageMin,
                                      iDamageTemp);
                 // Max and min damage are always updated, but the total only grows when the caller
                 // asks for it. Both callers in this class pass true.
                 if (blCalcDamageTotal == true)
                 {
                     vBattleOperate.m_MonsterHp.m_u32BossDamageTotal += iDamageTemp;
                 }
                 break;
           case 2:
           case 3:
                 if (Defense.m_aiRole.m_blHitted == false)
                 {
                   cCommon.UpdateMaxMin(ref vBattleOperate.m_BossHp.m_u32BossInitHpMax,
                                        ref vBattleOperate.m_BossHp.m_u32BossInitHpMin,
                                        iHp);
                     vBattleOperate.m_BossHp.m_u32BossInitHpTotal += iHp;
                 }

                 cCommon.UpdateMaxMin(ref vBattleOperate.m_BossHp.m_u32BossDamageMax,
                                      ref vBattleOperate.m_BossHp.m_u32BossDamageMin,
                                      iDamageTemp);
                 if (blCalcDamageTotal == true)
                 {
                     vBattleOperate.m_BossHp.m_u32BossDamageTotal += iDamageTemp;
                 }
                 break;
        }        
    }

    /// <summary>
    /// 角色普通攻击
    /// </summary>
    /// <param name="Attack">攻击方</param>
    /// <param name="Defense">被攻击方</param>
    /// <param name="piBattleEffect">战斗效果</param>
    /// <param name="vHittedActionName">被击动作名</param>
    /// <param name="viHittedEnableFrames">无敌时间</param>
    /// <param name="vDeadActionName">死亡动作名</param>
    /// <param name="blHitted">是否判断硬直状态，非0：判断，0：不判断</param>
    public static void CharAttack(cCharacter Attack,
        int[] pSkillBattleAttr,
        cCharacter Defense, 
        int[] piBattleEffect,
        string vHittedActionName,
        int viHittedEnableFrames,
        string vDeadActionName,
        int blHitted,
        float fDamageProb
        )
    {
        int i32CritProb = 0;
        int i32Atlk = 0;

        cs_c_battle_operate BattleOperateA = Attack.m_aiRole.m_BattleOperate;
        cs_c_battle_attack_base BattleAttackBase = Attack.m_aiRole.m_BattleAttackBase;
        cs_c_battle_operate BattleOperateD = Defense.m_aiRole.m_BattleOperate;

        // Output slots, all starting at 0. Slot 0 holds the damage or heal amount, slot 1 is set
        // when a crit happened, slot 2 when a lethal hit was turned into a horse call, and slot 3
        // when the attacker heals instead of damaging.
        piBattleEffect[0] = 0;
        piBattleEffect[2] = 0;
        piBattleEffect[1] = 0;
        piBattleEffect[3] = 0;

        if (BattleOperateA != null)
        {
            BattleOperateA.m_u32PlayerAttackCount++;
        }
        // Attribute 10 is a percentage added on top of base attribute 7 for the upper bound, and
        // attribute 9 is added on top of base 6 for the lower bound. The passive skill's slots 1
        // and 0 add to those percentages before CalcPer applies them.
        int i32AttackMax = Attack.m_pBattleAttr[10].Get();
        int i32AttackMin = Attack.m_pBattleAttr[9].Get();

        if (Attack.m_PassiveSkill != null)
        {
            i32AttackMax += Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[1].Get();
            i32AttackMin += Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[0].Get();
        }

        i32AttackMax = CalcPer(Attack.m_pBattleAttr[7].Get(), i32AttackMax);
        i32AttackMin = CalcPer(Attack.m_pBattleAttr[6].Get(), i32AttackMin);

        // Rolls the raw attack between the two bounds by adding GetRandom of the span plus one to
        // the lower bound. Example: bounds of 80 and 120 add GetRandom(41) to 80.
        i32Atlk = i32AttackMin + Attack.m_aiRole.m_vjsSceneControl.m_Random.GetRandom(i32AttackMax - i32AttackMin + 1);

        // A role config of type 1 skips all defense and crit math. The rolled value is added to
        // the defender's HP, slot 3 is set, and nothing is recorded in the statistics.
        if (Attack.m_aiRole.m_jsRoleConfig.m_Type == 1)
        {
            piBattleEffect[0] = i32Atlk;
            Defense.ModifyHp(i32Atlk);
            piBattleEffect[3] = 1;
            return;
        }

        // Defense uses the same percentage scheme: attribute 11 plus passive slot 2 is the percent
        // applied to base attribute 8.
        int i32Defense = Defense.m_pBattleAttr[11].Get();

        if (Defense.m_PassiveSkill != null)
        {
            i32Defense += Defense.m_PassiveSkill.m_pPassiveSkillBattleAttr[2].Get();
        }
        i32Defense = CalcPer(Defense.m_pBattleAttr[8].Get(), i32Defense);

        // Damage is scaled by FightProb / (defense + FightProb), computed in 64 bits so the
        // product cannot overflow. Example: a roll of 100 with FightProb 50 and defense 50 gives
        // 100*50/100 = 50, while defense 0 leaves it at 100. A result of 0 or below is raised to
        // 1.
        long i64A = (long)i32Atlk *
                    (long)Attack.m_u32FightProb.Get();
        i32Atlk = (int)(i64A / (i32Defense + Attack.m_u32FightProb.Get()));
        if (i32Atlk <= 0)
        {
            i32Atlk = 1;
        }

        // Crit chance on a fixed-point scale of 65536, computed as critLevel*65536/(critLevel +
        // defender FightProb). Example: crit level 50 against FightProb 50 gives 32768, half the
        // scale, which is compared with a GetRandom(65536) roll.
        i64A = Attack.m_pBattleAttr[14].Get() * 65536L;
        i32CritProb = (int)(i64A / (Attack.m_pBattleAttr[14].Get() + Defense.m_u32FightProb.Get()));
        if (i32CritProb > Attack.m_aiRole.m_vjsSceneControl.m_Random.GetRandom(65536))
        {
            piBattleEffect[1] = 1;

            // The crit bonus factor, also on the 65536 scale, is crit damage divided by the
            // defender's FightProb, capped at 196608 (three times the scale). A crit therefore
            // adds at most three times the damage. Example: crit damage 100 against FightProb 50
            // gives 131072, so 50 damage gains 100 and becomes 150.
            i64A = Attack.m_pBattleAttr[15].Get() * 65536L;
            i64A /= Defense.m_u32FightProb.Get();
            if (i64A > 196608)
            {
                i64A = 196608;
            }

            i32Atlk += (int)(i64A * i32Atlk / 65536);
            if (BattleOperateA != null)
            {
                BattleOperateA.m_u32PlayerCritCount++;
            }
        }

        // The float multiplier becomes a whole percent, truncated: 0.5 gives 50, and 0.999 gives
        // 99.
        int i32DamageProb = (int)(fDamageProb * 100);

        // A skill replaces the scaling with flat slot 0 plus slot 1 percent of the current damage.
        // Example: {20, 150} on 50 damage gives 20 + 75 = 95, which the damage percent then
        // scales.
        if (pSkillBattleAttr != null)
        {
            i32Atlk = pSkillBattleAttr[0] +
                      i32Atlk * pSkillBattleAttr[1] / 100;
        }

        i32Atlk = i32Atlk * i32DamageProb / 100;

        // Floor of 1 again, because the skill and percent steps can bring damage to zero or below.
        if (i32Atlk <= 0)
        {
            i32Atlk = 1;
        }

        if (Attack.m_PassiveSkill != null)
        {
            // Passive damage bonuses depend on the defender's category in m_pBaseAttr[2]: category
            // 1 uses passive slot 4, category 2 uses slot 5 and category 3 uses slot 8. Category 0
            // and any other value get no bonus.
            switch (Defense.m_pBaseAttr[2])
            {
                case 1:
                    i32Atlk = CalcPer(i32Atlk, Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[4].Get());
                    break;

                case 2:
                    i32Atlk = CalcPer(i32Atlk, Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[5].Get());
                    break;

                case 3:
                    i32Atlk = CalcPer(i32Atlk, Attack.m_PassiveSkill.m_pPassiveSkillBattleAttr[8].Get());
                    break;
            }
        }

        piBattleEffect[0] = i32Atlk;

        // A lethal hit is cancelled when the defender has m_i32HorseNum above 0, has not mounted
        // yet, has a passive skill that allows it, and has AI input. The AI is told to mount, slot
        // 2 is set and the crit flag cleared, and no HP or statistics change; slot 0 still holds
        // the computed damage.
        if (Defense.m_aiRole.m_i32HorseNum > 0 &&
            Defense.m_i32HorseCallNum.Get() == 0 &&
            i32Atlk >= Defense.GetHp() &&
            Defense.m_PassiveSkill != null &&
            Defense.m_PassiveSkill.DeadCallHorse() != 0 &&
            Defense.m_aiRole.m_AiInput != null)
        {
            Defense.m_aiRole.m_AiInput.m_AiCommandID = AI_COMMAND.HORSE_UP;
            piBattleEffect[2] = 1;
            piBattleEffect[1] = 0;
            return;
        }

        uint iHp;
        uint iHpOri;
        uint iDamageTemp;

        // iDamageTemp is capped at current HP so that overkill does not inflate the statistics.
        // Example: 150 damage on 90 HP records 90.
        iHp = (uint)Defense.GetHp();
        iHpOri = iHp;

        if (i32Atlk < iHp)
        {
            iDamageTemp = (uint)i32Atlk;
        }
        else
        {
            iDamageTemp = iHp;
        }

        //如果目标是玩家自身，则进行玩家数据统计
        if (BattleOperateD != null)
        {
            BattleOperateD.m_u32HittedCount++;
        }

        //如果是当前玩家攻击则进行战斗数据统计
        if (Attack.m_aiRole.m_vjsSceneControl.m_jsRoleAI != null &&
            Attack.m_aiRole.m_i32TeamIndex == Attack.m_aiRole.m_vjsSceneControl.m_jsRoleAI.m_i32TeamIndex)
        {
            // Scene-wide statistics are kept only when the attacker is on the same team as the
            // scene's player role. iHpOri is taken before ModifyHp, so the recorded initial HP is
            // the pre-hit value.
            BattleStatistics(Defense,
                Attack.m_aiRole.m_vjsSceneControl.m_BattleOperate,
                iHpOri,
                iDamageTemp,
                true
                );
        }

        if (BattleOperateA != null)
        {
            BattleOperateA.m_u32PlayerDamageTotal += iDamageTemp;
            if (BattleAttackBase != null)
            {
                BattleAttackBase.m_u32PlayerAttackDamageTotal += iDamageTemp;
                if (piBattleEffect[1] == 1)
                {
                    cCommon.UpdateMaxMin(ref BattleAttackBase.m_u32PlayerCritDamageMax,
                                         ref BattleAttackBase.m_u32PlayerCritDamageMin,
                                         iDamageTemp);
                }
                else
                {
                    cCommon.UpdateMaxMin(ref BattleAttackBase.m_u32PlayerDamageMax,
                                         ref BattleAttackBase.m_u32PlayerDamageMin,
                                         iDamageTemp);
                }
            }
        }

        // Per-role totals are kept for every attacker, unlike the team-filtered statistics above.
        Attack.m_aiRole.m_u32AttackTotal += iDamageTemp;

        cCommon.UpdateMaxMin(ref Attack.m_aiRole.m_u32AttackMax,
                             ref Attack.m_aiRole.m_u32AttackMin,
                             iDamageTemp);


        // This must come after BattleStatistics so that only the first hit records the defender's
        // initial HP.
        Defense.m_aiRole.m_blHitted = true;

        // ModifyHp clamps HP at 0 and logs the real change when the defender has a battle operate
        // record.
        Defense.ModifyHp(-i32Atlk);

        // A mounted defender cannot die here. At zero HP it gets 1 HP back and, if it has AI
        // input, a dismount command, which is counted against the attacker.
        if (Defense.m_pBaseAttr[3] == 9)
        {
            if (Defense.GetHp() <= 0)
            {
                if (Defense.m_aiRole.m_AiInput != null)
                {
                    Defense.m_aiRole.m_AiInput.m_AiCommandID = AI_COMMAND.HORSE_DOWN;
                    if (BattleOperateA != null)
                    {
                        BattleOperateA.m_u32RidingHittedDownCount++;
                    }
                }

                Defense.ModifyHp(1);
            }
        }
        else
        {
            // An unmounted defender at zero HP enters state 10. A survivor enters state 4,
            // sub-state 0, only when the caller asks for it; otherwise its state is left as it is.
            if (Defense.GetHp() <= 0)
            {
                Defense.m_pBaseAttr[3] = 10;
            }
            else if (blHitted != 0)
            {
                Defense.m_pBaseAttr[3] = 4;
                Defense.m_pBaseAttr[4] = 0;
            }
        }

        // The hit-lock length is capped at 1000 frames. Negative values pass through and cause no
        // lock in CharDefenseEnable.
        if (viHittedEnableFrames > 1000)
        {
            viHittedEnableFrames = 1000;
        }

        // The defender's hitted and dead animation names are replaced even when its state was not
        // changed.
        Defense.m_HittedActionName = vHittedActionName;
        Defense.m_DeadActionName = vDeadActionName;
        Defense.m_iHittedEnableFrames.Set(viHittedEnableFrames);
    }

    /// <summary>
    /// 角色抓取
    /// </summary>
    /// <param name="Attack">攻击方</param>
    /// <param name="Defense">被攻击方</param>
    /// <param name="piBattleEffect">战斗效果</param>
    /// <param name="vHittedActionName">被击动作名</param>
    /// <param name="viHittedEnableFrames">无敌时间</param>
    /// <param name="vDeadActionName">死亡动作名</param>
    public static void CharCatch(cCharacter Attack,
        cCharacter Defense,
        int[] piBattleEffect,
        string vHittedActionName,
        int viHittedEnableFrames,
        string vDeadActionName
        )
    {
        cs_c_battle_operate BattleOperateA = Attack.m_aiRole.m_BattleOperate;

        uint iHp;
        iHp = (uint)Defense.GetHp();
        // A catch removes all remaining HP, so the reported damage and the statistics both use the
        // full current HP.
        piBattleEffect[0] = (int)iHp;
        piBattleEffect[2] = 0;
        piBattleEffect[1] = 0;

        //如果是当前玩家攻击则进行战斗数据统计
        if (Attack.m_aiRole.m_vjsSceneControl.m_jsRoleAI != null &&
            Attack.m_aiRole.m_i32TeamIndex == Attack.m_aiRole.m_vjsSceneControl.m_jsRoleAI.m_i32TeamIndex)
        {
            BattleStatistics(Defense,
                Attack.m_aiRole.m_vjsSceneControl.m_BattleOperate,
                iHp,
                iHp,
                true
                );
        }

        if (BattleOperateA != null)
        {
            cCommon.UpdateMaxMin(ref BattleOperateA.m_u32PlayerCatchDamageMax,
                                 ref BattleOperateA.m_u32PlayerCatchDamageMin,
                                 iHp);
            BattleOperateA.m_u32PlayerCatchDamageTotal += iHp;
        }

        Defense.m_aiRole.m_blHitted = true;

        // SetHp writes directly, so this HP change is not logged through UpdateHpLog. The defender
        // goes to state 4, sub-state 0, rather than state 10, even at zero HP.
        Defense.SetHp(0);
        Defense.m_pBaseAttr[3] = 4;
        Defense.m_pBaseAttr[4] = 0;

        // Sets a hit-lock of 100000 frames, far above the 1000-frame cap that CharAttack applies.
        Defense.m_iHittedEnableFrames.Set(100000);

        Defense.m_HittedActionName = vHittedActionName;
        Defense.m_DeadActionName = vDeadActionName;
    }

    /// <summary>
    /// 消耗翻滚的体力
    /// </summary>
    /// <param name="Attack">角色</param>
    public static void CharRollCost(cCharacter Attack)
    {
        // Puts the character in state 5 and pays the full roll cost; ModifySp clamps SP at 0 if
        // the cost exceeds it.
        Attack.m_pBaseAttr[3] = 5;
        Attack.ModifySp(-CharRollSpCost(Attack));
    }

    /// <summary>
    /// 消耗抓取的体力
    /// </summary>
    /// <param name="Attack">角色</param>
    /// <param name="iPorb">比例</param>
    public static void CharCatchCost(cCharacter Attack, int iPorb)
    {
        Attack.m_pBaseAttr[3] = 8;
        // Pays a percentage of the catch cost. Example: a cost of 40 with iPorb 50 removes 20,
        // since -40*50/100 is -20.
        Attack.ModifySp(-CharCatchSpCost(Attack) * iPorb / 100);
    }

    /// <summary>
    /// 释放空间
    /// </summary>
    public void UnInit()
    {
        //释放资源
        m_pBaseAttr = null;

        // Releases both arrays. Any getter or state test called afterward fails until Init runs
        // again.
        for (int i = 0; i < m_pBattleAttr.Length; i++)
        {
            m_pBattleAttr[i] = null;
        }

        m_pBattleAttr = null;
    }

    /// <summary>
    /// 分配空间
    /// </summary>
    public void Init()
    {
        //设置坐骑检查概率，初始化为100，这样可以保证骑乘概率正常
        m_i32HorseMountTimeProb.Set(100);

        //分配空间
        m_pBaseAttr = new int[8];

        // Each slot gets its own cs_Int32, so the Get and Set calls elsewhere never meet a null
        // element.
        m_pBattleAttr = new cs_Int32[22];
        for (int i = 0; i < m_pBattleAttr.Length; i++)
        {
            m_pBattleAttr[i] = new cs_Int32();
        }

        // The character starts unmounted.
        m_blHorseEnable.Set(0);
    }

    /// <summary>
    /// 数值变化战斗统计
    /// </summary>
    /// <param name="MpBase">统计记录</param>
    /// <param name="i32Mp">加减数值</param>
    /// <param name="i32MpChange">实际变化量</param>
    private void UpdateHpLog(cs_c_battle_hp_base MpBase, int i32Mp, int i32MpChange)
    {
        // i32Mp is the requested change and i32MpChange is the change after clamping; only a
        // nonzero real change in the requested direction is logged. Example: HP at 30 of 100 with
        // a change of -50 clamps to 0 and logs a reduction of 30, while +50 at full HP changes
        // nothing and logs nothing.
        if (i32Mp > 0)
        {
            if (i32MpChange <= 0)
            {
                return;
            }

            MpBase.m_u32RecoverCount++;
            MpBase.m_u32RecoverTotal += (uint)i32MpChange;
            cCommon.UpdateMaxMin(ref MpBase.m_u32RecoverMax, ref MpBase.m_u32RecoverMin, (uint)i32MpChange);
        }
        else if (i32Mp < 0)
        {
            // Decreases are negated so the reduce counters store positive amounts.
            i32MpChange = -i32MpChange;
            if (i32MpChange <= 0)
            {
                return;
            }

            MpBase.m_u32ReduceCount++;
            MpBase.m_u32ReduceTotal += (uint)i32MpChange;
            cCommon.UpdateMaxMin(ref MpBase.m_u32ReduceMax, ref MpBase.m_u32ReduceMin, (uint)i32MpChange);
        }
    }

    /// <summary>
    /// 获取暴击值
    /// </summary>
    /// <returns>对应值</returns>
    public int GetCritLevel()
    {
        return m_pBattleAttr[14].Get();
    }

    /// <summary>
    /// 获取暴击伤害
    /// </summary>
    /// <returns>对应值</returns>
    public int GetCritDamage()
    {
        return m_pBattleAttr[15].Get();
    }

    /// <summary>
    /// 获取最大攻击力
    /// </summary>
    /// <returns></returns>
    public int GetAttackMax()
    {
        // Same percent scheme as CharAttack, but without the passive skill's bonus.
        int i32AttackMax = m_pBattleAttr[10].Get();

        i32AttackMax = CalcPer(m_pBattleAttr[7].Get(), i32AttackMax);

        return i32AttackMax;
    }

    /// <summary>
    /// 获取最小攻击力
    /// </summary>
    /// <returns></returns>
    public int GetAttackMin()
    {
        int i32AttackMin = m_pBattleAttr[9].Get();

        i32AttackMin = CalcPer(m_pBattleAttr[6].Get(), i32AttackMin);

        return i32AttackMin;
    }

    /// <summary>
    /// 获取角色防御力
    /// </summary>
    /// <returns></returns>
    public int GetDefense()
    {
        int i32Defense = m_pBattleAttr[11].Get();

        i32Defense = CalcPer(m_pBattleAttr[8].Get(), i32Defense);

        return i32Defense;
    }

    /// <summary>
    /// 获取角色最大生命
    /// </summary>
    /// <returns>生命值</returns>
    public int GetMaxHp()
    {
        return m_pBattleAttr[0].Get();
    }

    /// <summary>
    /// 设置角色最大生命
    /// </summary>
    /// <param name="i32MaxHp">生命值</param>
    public void SetMaxHp(int i32MaxHp)
    {
        m_pBattleAttr[0].Set(i32MaxHp);
    }

    /// <summary>
    /// 获取角色当前生命
    /// </summary>
    /// <returns>生命值</returns>
    public int GetHp()
    {
        return m_pBattleAttr[3].Get();
    }

    /// <summary>
    /// 设置角色当前生命
    /// </summary>
    /// <param name="i32Hp">生命值</param>
    public void SetHp(int i32Hp)
    {
        // Clamps the value into 0..max HP before storing it; anything at or below 0 becomes 0.
        int i32MaxHp = GetMaxHp();

        if (i32Hp <= 0)
        {
            i32Hp = 0;
        }
        else if (i32Hp > i32MaxHp)
        {
            i32Hp = i32MaxHp;
        }

        m_pBattleAttr[3].Set(i32Hp);
    }

    /// <summary>
    /// 改变角色生命
    /// </summary>
    /// <param name="i32Hp">生命值</param>
    public void ModifyHp(int i32Hp)
    {
        // Reads HP before and after SetHp so the log records the clamped change rather than the
        // requested amount. m_aiRole must be set before this is called.
        int i32HpOld = GetHp();

        SetHp(i32HpOld + i32Hp);

        if (m_aiRole.m_BattleOperate != null)
        {
            UpdateHpLog(m_aiRole.m_BattleOperate.m_HpBase, i32Hp, GetHp() - i32HpOld);
        }
    }

    /// <summary>
    /// 获取角色最大心血值
    /// </summary>
    /// <returns>心血值</returns>
    public int GetMaxMp()
    {
        return m_pBattleAttr[1].Get();
    }

    /// <summary>
    /// 获取角色当前心血值
    /// </summary>
    /// <returns>心血值</returns>
    public int GetMp()
    {
        return m_pBattleAttr[4].Get();
    }

    /// <summary>
    /// 设置角色当前心血值
    /// </summary>
    /// <param name="i32Mp">心血值</param>
    public void SetMp(int i32Mp)
    {
        // Same clamping rule as SetHp, against max MP in attribute 1.
        int i32MaxMp = GetMaxMp();

        if (i32Mp <= 0)
        {
            i32Mp = 0;
        }
        else if (i32Mp > i32MaxMp)
        {
            i32Mp = i32MaxMp;
        }

        m_pBattleAttr[4].Set(i32Mp);
    }

    /// <summary>
    /// 改变角色心血值
    /// </summary>
    /// <param name="i32Mp">心血值</param>
    public void ModifyMp(int i32Mp)
    {
        int i32MpOld = GetMp();

        SetMp(i32MpOld + i32Mp);

        if (m_aiRole.m_BattleOperate != null)
        {
            UpdateHpLog(m_aiRole.m_BattleOperate.m_MpBase, i32Mp, GetMp() - i32MpOld);
        }

    }

    /// <summary>
    /// 获取角色最大气力
    /// </summary>
    /// <returns>气力</returns>
    public int GetMaxSp()
    {
        return m_pBattleAttr[2].Get();
    }

    /// <summary>
    /// 获取角色当前气力
    /// </summary>
    /// <returns>气力</returns>
    public int GetSp()
    {
        return m_pBattleAttr[5].Get();
    }

    /// <summary>
    /// 设置角色当前气力
    /// </summary>
    /// <param name="i32Sp">气力</param>
    public void SetSp(int i32Sp)
    {
        // Same clamping rule, against max SP in attribute 2.
        int i32MaxSp = GetMaxSp();

        if (i32Sp <= 0)
        {
            i32Sp = 0;
        }
        else if (i32Sp > i32MaxSp)
        {
            i32Sp = i32MaxSp;
        }

        m_pBattleAttr[5].Set(i32Sp);
    }

    /// <summary>
    /// 改变角色气力
    /// </summary>
    /// <param name="i32Sp">气力</param>
    public void ModifySp(int i32Sp)
    {
        int i32SpOld = GetSp();

        SetSp(i32SpOld + i32Sp);

        if (m_aiRole.m_BattleOperate != null)
        {
            UpdateHpLog(m_aiRole.m_BattleOperate.m_SpBase, i32Sp, GetSp() - i32SpOld);
        }

    }

    public void UpdateBackup()
    { }

    /// <summary>
    /// 获取当前角色状态
    /// </summary>
    /// <returns></returns>
    public string CharGetAnimationString()
    {
        // Uses the stored state and sub-state.
        return CharGetAnimationString(m_pBaseAttr[3], m_pBaseAttr[4]);
    }

    /// <summary>
    /// 获取当前角色状态
    /// </summary>
    /// <param name="iState">角色状态</param>
    /// <param name="iSubState">角色子状态</param>
    /// <returns></returns>
    public string CharGetAnimationString(int iState, int iSubState)
    {
        // States with a stored action name return that name, which stays null until it is set. All
        // other states read the tables.
        if (iState == 3)
        {
            return m_AttackActionName;
        }

        if (iState == 18)
        {
            return m_SpecialAttackActionName;
        }

        if (iState == 4)
        {
            return m_HittedActionName;
        }

        if (iState == 7)
        {
            return m_SkillActionName;
        }

        if (iState == 8)
        {
            return m_CatchActionName;
        }

        if (iState == 10)
        {
            return m_DeadActionName;
        }

        if (iState == 17)
        {
            return m_IntoActionName;
        }

        if (iState == 9)
        {
            // Horse attack sub-states 2 and 5 return the stored horse attack name. This test reads
            // the stored sub-state in m_pBaseAttr[4], not the iSubState argument. The table lookup
            // below uses the argument, which must be 0 to 4.
            if (m_pBaseAttr[4] == 2 || m_pBaseAttr[4] == 5)
            {
                return m_HorseAttackActionName;
            }
            else
            {
                return m_strHorseState[iSubState];
            }
        }
        // iState must lie in 0..23 here.
        return m_strState[iState];
    }

    /// <summary>
    /// 角色技能动作名
    /// </summary>
    /// <param name="SkillActionName">动作名</param>
    /// <param name="pblJudgeHittedEnable">被击判断启用帧数限制</param>
    public void SetSkillActionName(string SkillActionName, int[] pblJudgeHittedEnable)
    {
        // Each Set*ActionName that takes a table also resets the action's start frame to m_Frames,
        // so CharDefenseEnable counts table entries from the frame this is called.
        m_SkillActionName = SkillActionName;
        m_pblJudgeHittedEnable = pblJudgeHittedEnable;
        m_HittedEnableStartFrames.Set(m_Frames);
    }

    /// <summary>
    /// 角色攻击动作名
    /// </summary>
    /// <param name="AttackActionName">动作名</param>
    /// <param name="pblJudgeHittedEnable">被击判断启用帧数限制</param>
    public void SetAttackActionName(string AttackActionName, int[] pblJudgeHittedEnable)
    {
        m_AttackActionName = AttackActionName;
        m_pblJudgeHittedEnable = pblJudgeHittedEnable;
        m_HittedEnableStartFrames.Set(m_Frames);
        // Attack cooldown is the interval scaled by 30 frames and truncated. Example: frame 200
        // with an interval of 0.4 gives 212.
        m_AttackEnableFrames.Set((int)(m_Frames + m_aiRole.m_jsRoleConfig.m_AttackInterval * 30));
    }

    /// <summary>
    /// 角色必杀技动作名
    /// </summary>
    /// <param name="AttackActionName">动作名</param>
    /// <param name="pblJudgeHittedEnable">被击判断启用帧数限制</param>
    public void SetSpecialAttackActionName(string AttackActionName, int[] pblJudgeHittedEnable)
    {
        m_SpecialAttackActionName = AttackActionName;
        m_pblJudgeHittedEnable = pblJudgeHittedEnable;
        m_HittedEnableStartFrames.Set(m_Frames);
    }

    /// <summary>
    /// 抓取动作名
    /// </summary>
    /// <param name="CatchActionName">动作名</param>
    /// <param name="pblJudgeHittedEnable">被击判断启用帧数限制</param>
    public void SetCatchActionName(string CatchActionName, int[] pblJudgeHittedEnable)
    {
        m_CatchActionName = CatchActionName;
        m_pblJudgeHittedEnable = pblJudgeHittedEnable;
        m_HittedEnableStartFrames.Set(m_Frames);
    }

    /// <summary>
    /// 角色骑马攻击动作名
    /// </summary>
    /// <param name="AttackActionName">动作名</param>
    /// <param name="pblJudgeHittedEnable">被击判断启用帧数限制</param>
    public void SetHorseAttackActionName(string AttackActionName, int[] pblJudgeHittedEnable)
    {
        m_HorseAttackActionName = AttackActionName;
        m_pblJudgeHittedEnable = pblJudgeHittedEnable;
        m_HittedEnableStartFrames.Set(m_Frames);
    }

    /// <summary>
    /// 角色死亡动作名
    /// </summary>
    /// <param name="DeadActionName">动作名</param>
    public void SetDeadActionName(string DeadActionName)
    {
        m_DeadActionName = DeadActionName;
    }

    /// <summary>
    /// 角色入场动作名
    /// </summary>
    /// <param name="IntoActionName">动作名</param>
    public void SetIntoActionName(string IntoActionName)
    {
        m_IntoActionName = IntoActionName;
    }

    /// <summary>
    /// 角色帧更新
    /// </summary>
    /// <param name="vFrames">帧数</param>
    public void UpdateFrames(int vFrames)
    {
        int i32RecoverSp;

        // Stored first so that everything that reads m_Frames after this call sees the new frame.
        m_Frames = vFrames;

        // One-time SP grant from passive slot 16. The flag is only set when the value is positive,
        // so a passive skill added later can still grant it.
        if (m_blInitSpRecover.Get() == 0)
        {
            if (m_PassiveSkill != null)
            {
                i32RecoverSp = m_PassiveSkill.m_pPassiveSkillBattleAttr[16].Get();

                if (i32RecoverSp > 0)
                {
                    ModifySp(i32RecoverSp);
                    m_blInitSpRecover.Set(1);
                }
            }
        }

        // Counts down without a floor; CharDefenseEnable only checks whether the value is above 0.
        m_iHittedEnableFrames.Set(m_iHittedEnableFrames.Get() - 1);

        //角色骑乘状态下状态处理
        if (m_blHorseEnable.Get() != 0)
        {
            // When the mounted time runs out the AI is told to dismount. The command is reissued
            // every frame until HorseDismount clears the flag.
            int i32HorseFrames = m_i32HorseFrames.Get();
            i32HorseFrames--;
            if (i32HorseFrames <= 0 && m_aiRole.m_AiInput != null)
            {
                m_aiRole.m_AiInput.m_AiCommandID = AI_COMMAND.HORSE_DOWN;
            }
            m_i32HorseFrames.Set(i32HorseFrames);
        }

        //角色回复体力
        i32RecoverSp = 0;
        // SP gained per cycle is passive flat slot 18, plus passive slot 17 percent of max SP,
        // plus attribute 16. Example: max SP 200, slots 5 and 10, and attribute 3 give 5 + 20 + 3
        // = 28 every 90 frames.
        if (m_PassiveSkill != null)
        {
            i32RecoverSp += m_PassiveSkill.m_pPassiveSkillBattleAttr[18].Get();
            i32RecoverSp += m_pBattleAttr[2].Get() * m_PassiveSkill.m_pPassiveSkillBattleAttr[17].Get() / 100;
        }

        i32RecoverSp += m_pBattleAttr[16].Get();

        if (i32RecoverSp > 0)
        {
            int i32SpRecover = m_i32SpRecover.Get();
            i32SpRecover--;
            if (i32SpRecover <= 0)
            {
                ModifySp(i32RecoverSp);
                i32SpRecover = 90;
            }

            m_i32SpRecover.Set(i32SpRecover);
        }
        else
        {
            // With nothing to recover the timer is held at 90, so a new recovery source waits a
            // full cycle before its first tick.
            m_i32SpRecover.Set(90);
        }

        //角色回复血量
        i32RecoverSp = 0;
        // HP recovery uses passive slot 12 as a flat amount plus slot 11 percent of max HP, on the
        // same 90-frame cycle.
        if (m_PassiveSkill != null)
        {
            i32RecoverSp += m_PassiveSkill.m_pPassiveSkillBattleAttr[12].Get();

            i32RecoverSp += GetMaxHp() * m_PassiveSkill.m_pPassiveSkillBattleAttr[11].Get() / 100;
        }

        if (i32RecoverSp > 0)
        {
            int i32HpRecover = m_i32HpRecover.Get();
            i32HpRecover--;
            if (i32HpRecover <= 0)
            {
                ModifyHp(i32RecoverSp);
                i32HpRecover = 90;
            }

            m_i32HpRecover.Set(i32HpRecover);
        }
        else
        {
            m_i32HpRecover.Set(90);
        }

        //角色回复心血
        i32RecoverSp = 0;
        // MP recovery uses passive slot 7 as a flat amount plus slot 6 percent of max MP, on the
        // same cycle.
        if (m_PassiveSkill != null)
        {
            i32RecoverSp += m_PassiveSkill.m_pPassiveSkillBattleAttr[7].Get();

            i32RecoverSp += m_pBattleAttr[1].Get() * m_PassiveSkill.m_pPassiveSkillBattleAttr[6].Get() / 100;
        }

        if (i32RecoverSp > 0)
        {
            int i32MpRecover = m_i32MpRecover.Get();
            i32MpRecover--;
            if (i32MpRecover <= 0)
            {
                ModifyMp(i32RecoverSp);
                i32MpRecover = 90;
            }
            m_i32MpRecover.Set(i32MpRecover);
        }
        else
        {
            m_i32MpRecover.Set(90);
        }

        // Mounted invincibility counts down to 0 and stops there.
        if (m_blHorseEnable.Get() == 1)
        {
            int i32HorseInvincibleFrames = m_i32HorseInvincibleFrames.Get();
            if (i32HorseInvincibleFrames > 0)
            {
                m_i32HorseInvincibleFrames.Set(i32HorseInvincibleFrames - 1);
            }
        }
    }

    /// <summary>
    /// 坐骑参数设置
    /// </summary>
    /// <param name="i32HorseFrames">持续时间</param>
    /// <param name="i32HorseInvincibleFrames">无敌时间</param>
    /// <param name="i32HorseMountTimeProb">持续概率</param>
    public void HorseSetParam(int i32HorseFrames, int i32HorseInvincibleFrames, int i32HorseMountTimeProb)
    {
        // Divides by 1000 and multiplies by 30 to get frames, so 10000 becomes 300. These values
        // only reach the live counters on the next HorseMount.
        m_i32HorseFramesBack.Set(i32HorseFrames * 30 / 1000);
        m_i32HorseInvincibleFramesBack.Set(i32HorseInvincibleFrames * 30 / 1000);
        m_i32HorseMountTimeProb.Set(i32HorseMountTimeProb);
    }

    /// <summary>
    /// 角色骑上坐骑
    /// </summary>
    /// <returns>操作成功</returns>
    public int HorseMount()
    {
        // Returns 0 without any changes when already mounted.
        if (m_blHorseEnable.Get() == 1)
        {
            return 0;
        }

        m_pBaseAttr[3] = 9;
        m_pBaseAttr[4] = 3;
        m_blHorseEnable.Set(1);

        // Event 1 is sent to the passive skill before slots 9 and 10 are read below.
        PassiveSkillOnEvent(1, m_Frames);

        m_i32HorseFrames.Set(m_i32HorseFramesBack.Get());
        m_i32HorseInvincibleFrames.Set(m_i32HorseInvincibleFramesBack.Get());

        if (m_PassiveSkill != null)
        {
            // Passive slots 9 and 10 extend the duration and the invincibility, using the same
            // divide-by-1000, times-30 conversion.
            m_i32HorseFrames.Set(m_i32HorseFrames.Get() +
                                 m_PassiveSkill.m_pPassiveSkillBattleAttr[9].Get() * 30 / 1000);
            m_i32HorseInvincibleFrames.Set(m_i32HorseInvincibleFrames.Get() +
                                           m_PassiveSkill.m_pPassiveSkillBattleAttr[10].Get() * 30 / 1000);
        }

        // Only the duration is scaled by the mount-time percent, not the invincibility. Example:
        // 300 frames plus 90 from the passive, at 50 percent, gives 195.
        m_i32HorseFrames.Set(m_i32HorseFrames.Get() * m_i32HorseMountTimeProb.Get() / 100);
        // Nothing in this class resets this count, so CharAttack's lethal-hit horse call only
        // works before the first mount.
        m_i32HorseCallNum.Set(m_i32HorseCallNum.Get() + 1);

        return 1;
    }

    /// <summary>
    /// 角色下坐骑
    /// </summary>
    /// <returns>操作成功</returns>
    public int HorseDismount()
    {
        // Returns 0 when not mounted.
        if (m_blHorseEnable.Get() == 0)
        {
            return 0;
        }

        m_blHorseEnable.Set(0);

        // The state stays 9 with sub-state 4 after dismounting. CharSkillEnable and the other
        // gates that exclude state 9 keep refusing until the state is changed elsewhere.
        m_pBaseAttr[3] = 9;
        m_pBaseAttr[4] = 4;

        // Event 2 goes to the passive skill, and then both mounted counters are cleared.
        PassiveSkillOnEvent(2, m_Frames);

        m_i32HorseFrames.Set(0);
        m_i32HorseInvincibleFrames.Set(0);

        return 1;
    }

    /// <summary>
    /// 增加被动技能
    /// </summary>
    /// <param name="PassiveSkill"></param>
    /// <param name="PassiveSkillBase"></param>
    /// <param name="i32Frames"></param>
    /// <param name="vAiRole"></param>
    public void PassiveSkillAdd(cs_passive_skill PassiveSkill,
    cs_passive_skill_base PassiveSkillBase,
    int i32Frames,
    js_ai_role vAiRole
    )
    {
        // The passive skill object is created lazily with the scene's random source taken from
        // m_aiRole, so m_aiRole must be set first. Later calls add to the same object.
        if (m_PassiveSkill == null)
        {
            m_PassiveSkill = new cPassiveSkill(m_aiRole.m_vjsSceneControl.m_Random);
        }

        m_PassiveSkill.Add(PassiveSkill, PassiveSkillBase, i32Frames, vAiRole);
    }

    /// <summary>
    /// 通知被动技能事件
    /// </summary>
    /// <param name="i32EventType"></param>
    /// <param name="i32Frames"></param>
    public void PassiveSkillOnEvent(int i32EventType, int i32Frames)
    {
        // Without a passive skill, events are ignored.
        if (m_PassiveSkill == null)
        {
            return;
        }

        m_PassiveSkill.OnEvent(i32EventType, i32Frames);
    }

    /// <summary>
    /// 被动技能状态跳转
    /// </summary>
    /// <param name="i32Frames"></param>
    public void PassiveSkillStepProcess(int i32Frames)
    {
        if (m_PassiveSkill == null)
        {
            return;
        }
        m_PassiveSkill.StepProcess(i32Frames);
    }

    /// <summary>
    /// 销毁被动技能，切换场景完成
    /// </summary>
    public void PassiveSkillDestory()
    {
        // Dropping the reference removes every passive effect; the null checks throughout the
        // class then fall back to base attributes.
        m_PassiveSkill = null;
    }

}
