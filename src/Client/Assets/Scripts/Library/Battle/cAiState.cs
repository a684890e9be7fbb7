/*
 * Static initializers, each of which sets up one cAiState by calling s_InitAiStateCommon with five
 * arguments: the instance itself, one of that instance's generator members, an AI_COMMAND value, a
 * small index, and a last value. The last value takes one of three forms: int.MaxValue, a literal
 * (30, 45, 60 or 90), or the result of an m_FnGet...Frames lookup on the instance's m_csAiCommand.
 * Every such lookup uses the same index as the fourth argument. None of these methods returns
 * anything or keeps state of its own. Apart from s_InitAiStateCommon, the only write made here is
 * a flag set in the Rm hitted initializer. Any initializer that performs a lookup needs
 * m_csAiCommand to be assigned before it runs.
 */
using UnityEngine;

//更改AI状态，需要修改4个部分：
//1.AI状态枚举
//2.让AI状态池知道AI状态的名称
//3.定制AI状态的行为
//4.AI命令执行
//"cs_ai_command.cs"

public partial class cAiState
{
    #region FrankOrc
    /// <summary>
    /// First of the Fr initializers. In this region, idle, hitted, run, attack, catch, horse idle,
    /// horse run and special attack pass int.MaxValue as the last argument. Every other Fr state
    /// reads its last argument from m_csAiCommand.
    /// </summary>
    static void s_InitAiStateFrIdle01(cAiState vAiState)
    {
        // int.MaxValue is the largest value an int can hold, so this state gets no finite count
        // from either a lookup or a literal.
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrIdle01,
            AI_COMMAND.IDLE,
            0,
            int.MaxValue
            );
    }


    /// <summary>
    /// Every hitted initializer in this part passes index 0 and int.MaxValue. Only the generator
    /// member changes from one monster to the next.
    /// </summary>
    static void s_InitAiStateFrHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }


    /// <summary>
    /// This run initializer passes int.MaxValue. Most run initializers in the monster regions pass
    /// a fixed literal instead, such as 60 for Mn and 30 for MSG.
    /// </summary>
    static void s_InitAiStateFrRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrRun01,
            AI_COMMAND.RUN,
            0,
            int.MaxValue
            );
    }


    /// <summary>
    /// The last argument is fetched by calling m_FnGetRunAfterFrames(0) each time this initializer
    /// runs. It is not cached here, so the value depends on m_csAiCommand at that moment, and
    /// m_csAiCommand must not be null.
    /// </summary>
    static void s_InitAiStateFrRunAfter01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrRunAfter01,
            AI_COMMAND.RUNAFTER,
            0,
            vAiState.m_csAiCommand.m_FnGetRunAfterFrames(0)
            );
    }


    /// <summary>
    /// The Fr attack passes int.MaxValue. The Mn, Mh, Md and Mc attack initializers instead read
    /// their value from m_FnGetAttackFrames.
    /// </summary>
    static void s_InitAiStateFrAttack01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrAttack01,
            AI_COMMAND.ATTACK,
            0,
            int.MaxValue
            );
    }


    /// <summary>
    /// Skill01 through Skill04 all pass the shared GeneratorFrSkillCommon with
    /// AI_COMMAND.CAST_SKILL. The index, 0 to 3, is the only difference between them, and it also
    /// selects which m_FnGetSkillFrames entry is read.
    /// </summary>
    static void s_InitAiStateFrSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrSkillCommon,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// Index 1 is passed twice: once as the fourth argument and once to m_FnGetSkillFrames(1). The
    /// two must change together if the slot is renumbered.
    /// </summary>
    static void s_InitAiStateFrSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrSkillCommon,
            AI_COMMAND.CAST_SKILL,
            1,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(1)
            );
    }

    /// <summary>
    /// Worked case for Skill03: the index is 2, so the last argument is whatever
    /// m_FnGetSkillFrames(2) returns at the time of the call.
    /// </summary>
    static void s_InitAiStateFrSkill03(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrSkillCommon,
            AI_COMMAND.CAST_SKILL,
            2,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(2)
            );
    }

    /// <summary>
    /// Skill04 uses index 3, the highest index in this part. It pairs that index with the common
    /// skill generator and m_FnGetSkillFrames(3).
    /// </summary>
    static void s_InitAiStateFrSkill04(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrSkillCommon,
            AI_COMMAND.CAST_SKILL,
            3,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(3)
            );
    }


    /// <summary>
    /// Charge reads its last argument from m_FnGetChargeFrames(0). It passes index 0 to both the
    /// common call and the lookup.
    /// </summary>
    static void s_InitAiStateFrCharge01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrCharge01,
            AI_COMMAND.CHARGE,
            0,
            vAiState.m_csAiCommand.m_FnGetChargeFrames(0)
            );
    }


    /// <summary>
    /// Roll follows the same pattern with m_FnGetRollFrames(0). The Rm roll initializer at the end
    /// repeats this exact pairing with its own generator.
    /// </summary>
    static void s_InitAiStateFrRoll01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrRoll01,
            AI_COMMAND.ROLL,
            0,
            vAiState.m_csAiCommand.m_FnGetRollFrames(0)
            );
    }
    /// <summary>
    /// Catch passes int.MaxValue like idle, rather than a lookup. The Rm catch initializer does the
    /// same.
    /// </summary>
    static void s_InitAiStateFrCatch01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrCatch01,
            AI_COMMAND.CATCH,
            0,
            int.MaxValue
            );
    }

    /// <summary>
    /// Horse up reads its value from m_FnGetHorseUpFrames(0). Like every lookup in this part, it
    /// runs at initialization time on the instance passed in.
    /// </summary>
    static void s_InitAiStateFrHorseUp01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrHorseUp01,
            AI_COMMAND.HORSE_UP,
            0,
            vAiState.m_csAiCommand.m_FnGetHorseUpFrames(0)
            );
    }

    /// <summary>
    /// Horse down mirrors horse up, using m_FnGetHorseDownFrames(0) and AI_COMMAND.HORSE_DOWN.
    /// </summary>
    static void s_InitAiStateFrHorseDown01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrHorseDown01,
            AI_COMMAND.HORSE_DOWN,
            0,
            vAiState.m_csAiCommand.m_FnGetHorseDownFrames(0)
            );
    }

    /// <summary>
    /// Horse idle passes int.MaxValue, matching the non-horse idle state of this region.
    /// </summary>
    static void s_InitAiStateFrHorseIdle01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrHorseIdle01,
            AI_COMMAND.HORSE_IDLE,
            0,
            int.MaxValue
            );
    }

    /// <summary>
    /// Horse run passes int.MaxValue, as the Fr run state does, rather than a literal.
    /// </summary>
    static void s_InitAiStateFrHorseRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrHorseRun01,
            AI_COMMAND.HORSE_RUN,
            0,
            int.MaxValue
            );
    }

    /// <summary>
    /// HorseSkill02 is defined before HorseSkill01. It uses index 1, so the last argument is
    /// m_FnGetHorseSkillFrames(1).
    /// </summary>
    static void s_InitAiStateFrHorseSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrHorseSkill02,
            AI_COMMAND.HORSE_SKILL,
            1,
            vAiState.m_csAiCommand.m_FnGetHorseSkillFrames(1)
            );
    }

    /// <summary>
    /// Unlike the Fr skill states, the two horse skills each have a separate generator member,
    /// GeneratorFrHorseSkill01 and GeneratorFrHorseSkill02. They still share AI_COMMAND.HORSE_SKILL
    /// and differ by index, 0 versus 1.
    /// </summary>
    static void s_InitAiStateFrHorseSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrHorseSkill01,
            AI_COMMAND.HORSE_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetHorseSkillFrames(0)
            );
    }

    /// <summary>
    /// Special attack passes int.MaxValue. The Rm special attack initializer repeats the same
    /// shape.
    /// </summary>
    static void s_InitAiStateFrSpecialAttack01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorFrSpecialAttack01,
            AI_COMMAND.SPECIALATTACK,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region Gpatterner

    /// <summary>
    /// The generators in this region carry no monster prefix. Run here passes int.MaxValue.
    /// </summary>
    static void s_InitAiStateRunAlways(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRunAlways,
            AI_COMMAND.RUN,
            0,
            int.MaxValue
            );
    }
    /// <summary>
    /// This is the only walk initializer that passes int.MaxValue. Every other walk state in this
    /// part passes a literal: 30, 45, 60 or 90.
    /// </summary>
    static void s_InitAiStateWalkAlways(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorWalkAlways,
            AI_COMMAND.WALK,
            0,
            int.MaxValue
            );
    }


    #endregion
    #region MonsterMN
    /// <summary>
    /// Every INTO initializer in this part passes index 0 and reads m_FnGetIntoFrames(0). The Md
    /// region has no INTO state.
    /// </summary>
    static void s_InitAiStateMnInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMnInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// In the Mn region, the run, walk and back walk states each pass the literal 60 instead of a
    /// lookup.
    /// </summary>
    static void s_InitAiStateMnRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMnRun01,
            AI_COMMAND.RUN,
            0,
            60
            );
    }


    /// <summary>
    /// Walk for Mn uses the same literal 60 as its run. Changing one value does not affect the
    /// other.
    /// </summary>
    static void s_InitAiStateMnWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMnWalk01,
            AI_COMMAND.WALK,
            0,
            60
            );
    }



    /// <summary>
    /// Back walk passes AI_COMMAND.BACKWALK and 60. Among the regions here, only Mn, Th, Mh, Md and
    /// Mc define a back walk state.
    /// </summary>
    static void s_InitAiStateMnBackWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMnBackWalk01,
            AI_COMMAND.BACKWALK,
            0,
            60
            );
    }


    /// <summary>
    /// Mn attack reads m_FnGetAttackFrames(0) instead of passing int.MaxValue. Its last argument
    /// therefore depends on m_csAiCommand.
    /// </summary>
    static void s_InitAiStateMnAttack01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMnAttack01,
            AI_COMMAND.ATTACK,
            0,
            vAiState.m_csAiCommand.m_FnGetAttackFrames(0)
            );
    }


    /// <summary>
    /// Mn hitted follows the common hitted shape: index 0 and int.MaxValue.
    /// </summary>
    static void s_InitAiStateMnHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMnHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMSB
    /// <summary>
    /// From this region on, the method and generator names carry prefixes such as MSB_. MSB defines
    /// into, walk, skill and hitted states, and no run state.
    /// </summary>
    static void MSB_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSB_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }

    /// <summary>
    /// MSB walk passes 90, the largest literal given as a last argument in this part.
    /// </summary>
    static void MSB_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSB_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            90
            );
    }

    /// <summary>
    /// MSB skill uses index 0 and m_FnGetSkillFrames(0), with its own generator rather than a
    /// shared skill generator.
    /// </summary>
    static void MSB_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSB_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// MSB hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSB_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSB_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }

    #endregion

    #region MonsterMSC
    /// <summary>
    /// The MSC region uses the literal 45 for both run and walk. Its into and skill states read
    /// their values from m_csAiCommand.
    /// </summary>
    static void MSC_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSC_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// MSC run passes 45. This is the only region where 45 appears.
    /// </summary>
    static void MSC_s_InitAiStateRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSC_GeneratorRun01,
            AI_COMMAND.RUN,
            0,
            45
            );
    }


    /// <summary>
    /// MSC walk also passes 45. It matches the MSC run literal by value only, with nothing linking
    /// the two.
    /// </summary>
    static void MSC_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSC_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            45
            );
    }

    /// <summary>
    /// MSC skill reads m_FnGetSkillFrames(0) with index 0.
    /// </summary>
    static void MSC_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSC_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// MSC hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSC_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSC_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMSD
    /// <summary>
    /// The MSD region has the same layout as MSC but uses 60 for run and walk.
    /// </summary>
    static void MSD_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSD_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// MSD run passes the literal 60.
    /// </summary>
    static void MSD_s_InitAiStateRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSD_GeneratorRun01,
            AI_COMMAND.RUN,
            0,
            60
            );
    }


    /// <summary>
    /// MSD walk passes the literal 60.
    /// </summary>
    static void MSD_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSD_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            60
            );
    }

    /// <summary>
    /// MSD skill reads m_FnGetSkillFrames(0).
    /// </summary>
    static void MSD_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSD_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// MSD hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSD_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSD_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion


    #region MonsterMSF
    /// <summary>
    /// The MSF region repeats the MSD layout, with 60 for both run and walk.
    /// </summary>
    static void MSF_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSF_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// MSF run passes 60.
    /// </summary>
    static void MSF_s_InitAiStateRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSF_GeneratorRun01,
            AI_COMMAND.RUN,
            0,
            60
            );
    }


    /// <summary>
    /// MSF walk passes 60.
    /// </summary>
    static void MSF_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSF_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            60
            );
    }

    /// <summary>
    /// MSF skill reads m_FnGetSkillFrames(0).
    /// </summary>
    static void MSF_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSF_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// MSF hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSF_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSF_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMSG
    /// <summary>
    /// The MSG region uses 30 for run and walk. The into and skill states use lookups.
    /// </summary>
    static void MSG_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSG_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// MSG run passes 30.
    /// </summary>
    static void MSG_s_InitAiStateRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSG_GeneratorRun01,
            AI_COMMAND.RUN,
            0,
            30
            );
    }


    /// <summary>
    /// MSG walk passes 30.
    /// </summary>
    static void MSG_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSG_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }

    /// <summary>
    /// MSG skill reads m_FnGetSkillFrames(0).
    /// </summary>
    static void MSG_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSG_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// MSG hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSG_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSG_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMSH
    /// <summary>
    /// MSH has the most skill states of any region here, five in all, and each has its own
    /// generator member.
    /// </summary>
    static void MSH_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// MSH run passes 30.
    /// </summary>
    static void MSH_s_InitAiStateRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorRun01,
            AI_COMMAND.RUN,
            0,
            30
            );
    }


    /// <summary>
    /// MSH walk passes 30.
    /// </summary>
    static void MSH_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }

    /// <summary>
    /// MSH Skill01 uses index 0 and m_FnGetSkillFrames(0).
    /// </summary>
    static void MSH_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// Skill02, Skill03 and Skill04 all pass index 1, so all three read m_FnGetSkillFrames(1). They
    /// differ only by generator member.
    /// </summary>
    static void MSH_s_InitAiStateSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorSkill02,
            AI_COMMAND.CAST_SKILL,
            1,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(1)
            );
    }

    /// <summary>
    /// Skill03 uses index 1 and m_FnGetSkillFrames(1), the same pair as Skill02.
    /// </summary>
    static void MSH_s_InitAiStateSkill03(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorSkill03,
            AI_COMMAND.CAST_SKILL,
            1,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(1)
            );
    }

    /// <summary>
    /// Skill04 uses index 1 and m_FnGetSkillFrames(1), the same pair as Skill02 and Skill03.
    /// </summary>
    static void MSH_s_InitAiStateSkill04(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorSkill04,
            AI_COMMAND.CAST_SKILL,
            1,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(1)
            );
    }

    /// <summary>
    /// Skill05 moves to index 2, so its last argument is whatever m_FnGetSkillFrames(2) returns.
    /// </summary>
    static void MSH_s_InitAiStateSkill05(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorSkill05,
            AI_COMMAND.CAST_SKILL,
            2,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(2)
            );
    }

    /// <summary>
    /// MSH hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSH_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSH_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMSI
    /// <summary>
    /// The MSI region has the same layout as MSG, with 30 for run and walk.
    /// </summary>
    static void MSI_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSI_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// MSI run passes 30.
    /// </summary>
    static void MSI_s_InitAiStateRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSI_GeneratorRun01,
            AI_COMMAND.RUN,
            0,
            30
            );
    }


    /// <summary>
    /// MSI walk passes 30.
    /// </summary>
    static void MSI_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSI_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }

    /// <summary>
    /// MSI skill reads m_FnGetSkillFrames(0).
    /// </summary>
    static void MSI_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSI_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }


    /// <summary>
    /// MSI hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSI_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSI_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMSJ
    /// <summary>
    /// The MSJ region repeats the MSI layout, with 30 for run and walk.
    /// </summary>
    static void MSJ_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSJ_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// MSJ run passes 30.
    /// </summary>
    static void MSJ_s_InitAiStateRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSJ_GeneratorRun01,
            AI_COMMAND.RUN,
            0,
            30
            );
    }


    /// <summary>
    /// MSJ walk passes 30.
    /// </summary>
    static void MSJ_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSJ_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }

    /// <summary>
    /// MSJ skill reads m_FnGetSkillFrames(0).
    /// </summary>
    static void MSJ_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSJ_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }


    /// <summary>
    /// MSJ hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSJ_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSJ_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMSK
    /// <summary>
    /// The MSK region repeats the MSI layout, with 30 for run and walk.
    /// </summary>
    static void MSK_s_InitAiStateInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSK_GeneratorInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }


    /// <summary>
    /// MSK run passes 30.
    /// </summary>
    static void MSK_s_InitAiStateRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSK_GeneratorRun01,
            AI_COMMAND.RUN,
            0,
            30
            );
    }


    /// <summary>
    /// MSK walk passes 30.
    /// </summary>
    static void MSK_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSK_GeneratorWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }

    /// <summary>
    /// MSK skill reads m_FnGetSkillFrames(0).
    /// </summary>
    static void MSK_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSK_GeneratorSkill01,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// MSK hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void MSK_s_InitAiStateHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.MSK_GeneratorHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterTH
    /// <summary>
    /// The Th region defines into, run, walk, back walk and hitted states, with no attack or skill
    /// state. Run, walk and back walk each pass 30.
    /// </summary>
    static void s_InitAiStateThInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorThInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }
    /// <summary>
    /// Th run passes 30.
    /// </summary>
    static void s_InitAiStateThRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorThRun01,
            AI_COMMAND.RUN,
            0,
            30
            );
    }
    /// <summary>
    /// Th walk passes 30.
    /// </summary>
    static void s_InitAiStateThWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorThWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }
    /// <summary>
    /// Th back walk passes AI_COMMAND.BACKWALK with 30.
    /// </summary>
    static void s_InitAiStateThBackWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorThBackWalk01,
            AI_COMMAND.BACKWALK,
            0,
            30
            );
    }
    /// <summary>
    /// Th hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void s_InitAiStateThHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorThHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion
    #region MonsterMH
    /// <summary>
    /// The Mh region has the same layout as Th plus an attack state.
    /// </summary>
    static void s_InitAiStateMhInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMhInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }
    /// <summary>
    /// Mh run passes 30.
    /// </summary>
    static void s_InitAiStateMhRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMhRun01,
            AI_COMMAND.RUN,
            0,
            30
            );
    }
    /// <summary>
    /// Mh walk passes 30.
    /// </summary>
    static void s_InitAiStateMhWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMhWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }
    /// <summary>
    /// Mh back walk passes 30.
    /// </summary>
    static void s_InitAiStateMhBackWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMhBackWalk01,
            AI_COMMAND.BACKWALK,
            0,
            30
            );
    }
    /// <summary>
    /// Mh attack passes index 1 and reads m_FnGetAttackFrames(1). The other attack lookups in this
    /// part use index 0.
    /// </summary>
    static void s_InitAiStateMhAttack01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMhAttack01,
            AI_COMMAND.ATTACK,
            1,
            vAiState.m_csAiCommand.m_FnGetAttackFrames(1)
            );
    }
    /// <summary>
    /// Mh hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void s_InitAiStateMhHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMhHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMD
    /// <summary>
    /// The Md region starts at run because it has no INTO state. It uses 30 for run, walk and back
    /// walk.
    /// </summary>
    static void s_InitAiStateMdRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMdRun01,
            AI_COMMAND.RUN,
            0,
            30
            );
    }
    /// <summary>
    /// Md walk passes 30.
    /// </summary>
    static void s_InitAiStateMdWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMdWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }
    /// <summary>
    /// Md back walk passes 30.
    /// </summary>
    static void s_InitAiStateMdBackWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMdBackWalk01,
            AI_COMMAND.BACKWALK,
            0,
            30
            );
    }
    /// <summary>
    /// Md attack reads m_FnGetAttackFrames(0) with index 0.
    /// </summary>
    static void s_InitAiStateMdAttack01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMdAttack01,
            AI_COMMAND.ATTACK,
            0,
            vAiState.m_csAiCommand.m_FnGetAttackFrames(0)
            );
    }
    /// <summary>
    /// Md hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void s_InitAiStateMdHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMdHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterMC
    /// <summary>
    /// The Mc region has into, walk, back walk, attack and hitted states, with no run state.
    /// </summary>
    static void s_InitAiStateMcInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMcInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }
    /// <summary>
    /// Mc walk passes 30.
    /// </summary>
    static void s_InitAiStateMcWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMcWalk01,
            AI_COMMAND.WALK,
            0,
            30
            );
    }
    /// <summary>
    /// Mc back walk passes 30.
    /// </summary>
    static void s_InitAiStateMcBackWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMcBackWalk01,
            AI_COMMAND.BACKWALK,
            0,
            30
            );
    }
    /// <summary>
    /// Mc attack reads m_FnGetAttackFrames(0) with index 0.
    /// </summary>
    static void s_InitAiStateMcAttack01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMcAttack01,
            AI_COMMAND.ATTACK,
            0,
            vAiState.m_csAiCommand.m_FnGetAttackFrames(0)
            );
    }
    /// <summary>
    /// Mc hitted passes index 0 and int.MaxValue.
    /// </summary>
    static void s_InitAiStateMcHitted01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorMcHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    #endregion

    #region MonsterRM
    /// <summary>
    /// The Rm region mirrors the Fr set without the horse states, and adds an INTO state read from
    /// m_FnGetIntoFrames(0).
    /// </summary>
    static void s_InitAiStateRmInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmInto01,
            AI_COMMAND.INTO,
            0,
            vAiState.m_csAiCommand.m_FnGetIntoFrames(0)
            );
    }
    /// <summary>
    /// Rm idle passes int.MaxValue, as Fr idle does.
    /// </summary>
    static void s_InitAiStateRmIdle01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmIdle01,
            AI_COMMAND.IDLE,
            0,
            int.MaxValue
            );
    }
    /// <summary>
    /// This is the only initializer in this part that writes a field itself before delegating to
    /// s_InitAiStateCommon.
    /// </summary>
    static void s_InitAiStateRmHitted01(cAiState vAiState)
    {
        // The flag is set before the common call, so s_InitAiStateCommon already sees it as true.
        // Moving this line after the call would change that ordering.
        vAiState.m_blForceUpdateDest = true;
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmHitted01,
            AI_COMMAND.HITTED,
            0,
            int.MaxValue
            );
    }
    /// <summary>
    /// Rm run passes int.MaxValue, like the Fr and Always run states.
    /// </summary>
    static void s_InitAiStateRmRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmRun01,
            AI_COMMAND.RUN,
            0,
            int.MaxValue
            );
    }
    /// <summary>
    /// Rm run-after reads m_FnGetRunAfterFrames(0), matching the Fr run-after initializer.
    /// </summary>
    static void s_InitAiStateRmRunAfter01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmRunAfter01,
            AI_COMMAND.RUNAFTER,
            0,
            vAiState.m_csAiCommand.m_FnGetRunAfterFrames(0)
            );
    }
    /// <summary>
    /// Rm attack passes int.MaxValue, as Fr attack does.
    /// </summary>
    static void s_InitAiStateRmAttack01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmAttack01,
            AI_COMMAND.ATTACK,
            0,
            int.MaxValue
            );
    }
    /// <summary>
    /// Rm special attack passes int.MaxValue.
    /// </summary>
    static void s_InitAiStateRmSpecialAttack01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmSpecialAttack01,
            AI_COMMAND.SPECIALATTACK,
            0,
            int.MaxValue
            );
    }
    /// <summary>
    /// Rm Skill01 through Skill04 share GeneratorRmSkillCommon and CAST_SKILL. As in the Fr region,
    /// indexes 0 to 3 tell them apart and select the m_FnGetSkillFrames entry.
    /// </summary>
    static void s_InitAiStateRmSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmSkillCommon,
            AI_COMMAND.CAST_SKILL,
            0,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(0)
            );
    }

    /// <summary>
    /// Rm Skill02 passes index 1 and reads m_FnGetSkillFrames(1).
    /// </summary>
    static void s_InitAiStateRmSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmSkillCommon,
            AI_COMMAND.CAST_SKILL,
            1,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(1)
            );
    }

    /// <summary>
    /// Rm Skill03 passes index 2 and reads m_FnGetSkillFrames(2).
    /// </summary>
    static void s_InitAiStateRmSkill03(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmSkillCommon,
            AI_COMMAND.CAST_SKILL,
            2,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(2)
            );
    }

    /// <summary>
    /// Rm Skill04 passes index 3 and reads m_FnGetSkillFrames(3).
    /// </summary>
    static void s_InitAiStateRmSkill04(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmSkillCommon,
            AI_COMMAND.CAST_SKILL,
            3,
            vAiState.m_csAiCommand.m_FnGetSkillFrames(3)
            );
    }
    /// <summary>
    /// Rm charge reads m_FnGetChargeFrames(0) with index 0.
    /// </summary>
    static void s_InitAiStateRmCharge01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmCharge01,
            AI_COMMAND.CHARGE,
            0,
            vAiState.m_csAiCommand.m_FnGetChargeFrames(0)
            );
    }
    /// <summary>
    /// Rm roll reads m_FnGetRollFrames(0) with index 0.
    /// </summary>
    static void s_InitAiStateRmRoll01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmRoll01,
            AI_COMMAND.ROLL,
            0,
            vAiState.m_csAiCommand.m_FnGetRollFrames(0)
            );
    }
    /// <summary>
    /// Rm catch passes index 0 and int.MaxValue, as Fr catch does.
    /// </summary>
    static void s_InitAiStateRmCatch01(cAiState vAiState)
    {
        s_InitAiStateCommon(
            vAiState,
            vAiState.GeneratorRmCatch01,
            AI_COMMAND.CATCH,
            0,
            int.MaxValue
            );
    }

    #endregion
}
