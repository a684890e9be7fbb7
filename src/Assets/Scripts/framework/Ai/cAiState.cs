/*
 * Per-frame AI generators for several enemy state machines. Each method takes the current frame
 * count and returns the cAiCommand to issue, or null for none. To change state it sets
 * m_AiStateMachineId, calls InitAiState and then invokes m_pFnGenerator in the same frame, so the
 * new state answers at once instead of a frame later. The MS2 and MS2_1 methods step through fixed
 * walk/skill cycles, and the MSB to MSK groups route the same kind of flow through shared Common
 * helpers with their own ids. The MN and TH states written out here first let BeHittedCommon
 * pre-empt them, and treat m_iStartFrames == -1 as their first frame.
 */
using UnityEngine;

public partial class cAiState
{
    /// <summary>
    /// Skill03 and Skill04 both lead to MS2_WALK03, so whichever skill the previous walk picked,
    /// the cycle joins up again here.
    /// </summary>
    private cAiCommand MS2_GeneratorSkill03(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK03)); }
    private cAiCommand MS2_GeneratorSkill04(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK03)); }
    /// <summary>
    /// This walk has only one successor skill; its third argument (4 here, 1, 0, 3 or 2 elsewhere)
    /// is passed through unchanged to GeneratorWalkCommon.
    /// </summary>
    private cAiCommand MS2_GeneratorWalk03(int vFrames) { return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL05, 4)); }
    private cAiCommand MS2_GeneratorSkill05(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK04)); }
    private cAiCommand MS2_GeneratorWalk04(int vFrames) { return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL06, 1)); }
    private cAiCommand MS2_GeneratorSkill06(int vFrames){ return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK05)); }
    /// <summary>
    /// Chooses between two successor skills. SKILL07 is taken with argument 0 only when more than
    /// 30 frames have passed since m_i32LastSkillEnableFrame and m_FnGetEnemyNum(4.0f) reports at
    /// least one enemy; otherwise SKILL08 with argument 1.
    /// </summary>
    private cAiCommand MS2_GeneratorWalk05(int vFrames)
    {
        // Worked case: at vFrames 100 with the last skill frame at 60, 100 - 60 = 40 > 30, so an
        // enemy within 4.0 selects SKILL07. With the last skill frame at 80 the gap is 20, and
        // SKILL08 is used whatever the enemy count.
        if (((vFrames - m_i32LastSkillEnableFrame) > 30) && (m_csAiCommand.m_FnGetEnemyNum(4.0f) > 0))
            return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL07, 0));

        // Fallback when either the 30-frame gap or the enemy check fails.
        return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL08, 1));
    }
    private cAiCommand MS2_GeneratorSkill07(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK06)); }
    private cAiCommand MS2_GeneratorSkill08(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK06)); }
    /// <summary>
    /// Same two-way rule as Walk05, choosing between SKILL09 (argument 0) and SKILL10 (argument 1).
    /// </summary>
    private cAiCommand MS2_GeneratorWalk06(int vFrames)
    {
        if (((vFrames - m_i32LastSkillEnableFrame) > 30) && (m_csAiCommand.m_FnGetEnemyNum(4.0f) > 0))
            return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL09, 0));

        return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL10, 1));
    }
    private cAiCommand MS2_GeneratorSkill09(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK07)); }
    private cAiCommand MS2_GeneratorSkill10(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK07)); }
    private cAiCommand MS2_GeneratorWalk07(int vFrames) { return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL11, 3)); }
    private cAiCommand MS2_GeneratorSkill11(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK08)); }
    private cAiCommand MS2_GeneratorWalk08(int vFrames) { return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL12, 2)); }
    /// <summary>
    /// Skill12 returns to MS2_WALK01, which makes the MS2 sequence a loop.
    /// </summary>
    private cAiCommand MS2_GeneratorSkill12(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK01)); }

    /// <summary>
    /// Opens the MS2_1 loop: Walk01 to Skill01/02, Walk02 to Skill03/04, Walk03 to Skill05, Walk04
    /// to Skill06/07, Walk05 to Skill08/09, Walk06 to Skill10, Walk07 to Skill11, then back to
    /// Walk01. Two-way walks use the same 30-frame and 4.0 enemy rule as the MS2 walks.
    /// </summary>
    private cAiCommand MS2_1GeneratorWalk01(int vFrames)
    {
        if (((vFrames - m_i32LastSkillEnableFrame) > 30) && (m_csAiCommand.m_FnGetEnemyNum(4.0f) > 0))
            return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL01, 0));

        return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL02, 1));
    }
    private cAiCommand MS2_1GeneratorSkill01(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK02)); }
    private cAiCommand MS2_1GeneratorSkill02(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK02)); }
    private cAiCommand MS2_1GeneratorWalk02(int vFrames)
    {
        if (((vFrames - m_i32LastSkillEnableFrame) > 30) && (m_csAiCommand.m_FnGetEnemyNum(4.0f) > 0))
            return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL03, 0));

        return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL04, 1));
    }
    private cAiCommand MS2_1GeneratorSkill03(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK03)); }
    private cAiCommand MS2_1GeneratorSkill04(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK03)); }
    /// <summary>
    /// Single-successor walk; unlike the two-way walks it does no enemy or timing check of its own.
    /// </summary>
    private cAiCommand MS2_1GeneratorWalk03(int vFrames) { return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL05, 1)); }
    private cAiCommand MS2_1GeneratorSkill05(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK04)); }
    private cAiCommand MS2_1GeneratorWalk04(int vFrames)
    {
        if (((vFrames - m_i32LastSkillEnableFrame) > 30) && (m_csAiCommand.m_FnGetEnemyNum(4.0f) > 0))
            return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL06, 0));

        return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL07, 1));
    }
    private cAiCommand MS2_1GeneratorSkill06(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK05)); }
    private cAiCommand MS2_1GeneratorSkill07(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK05)); }
    private cAiCommand MS2_1GeneratorWalk05(int vFrames)
    {
        if (((vFrames - m_i32LastSkillEnableFrame) > 30) && (m_csAiCommand.m_FnGetEnemyNum(4.0f) > 0))
            return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL08, 0));

        return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL09, 1));
    }
    private cAiCommand MS2_1GeneratorSkill08(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK06)); }
    private cAiCommand MS2_1GeneratorSkill09(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK06)); }
    private cAiCommand MS2_1GeneratorWalk06(int vFrames) { return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL10, 1)); }
    private cAiCommand MS2_1GeneratorSkill10(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK07)); }
    private cAiCommand MS2_1GeneratorWalk07(int vFrames) { return (GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1SKILL11, 2)); }
    /// <summary>
    /// Closes the MS2_1 loop by returning to MS2_1WALK01.
    /// </summary>
    private cAiCommand MS2_1GeneratorSkill11(int vFrames) { return (GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_1WALK01)); }

    /// <summary>
    /// Entry state for the MN machine. It issues INTO on its first frame, returns null while
    /// waiting, and hands over to MN_RUN01 once more than m_iMinFrames frames have passed.
    /// </summary>
    private cAiCommand GeneratorMnInto01(int vFrames)
    {
        // A non-null result from BeHittedCommon means a hit reaction takes over this frame, so the
        // rest of the state is skipped.
        cAiCommand rst = BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MN_HITTED01, GeneratorMnHitted01);
        if (rst != null)
            return (rst);

        // m_iStartFrames == -1 marks the first call in this state; recording vFrames here is what
        // later elapsed-frame checks measure from.
        if (m_iStartFrames == -1)
        {
            // Turning to the enemy happens only on this first frame, not on every frame of the
            // entry.
            m_csAiCommand.m_FnLookatEnemy();

            m_iStartFrames = vFrames;

            m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;

            return (m_AiCommand);
        }
        else
        if ((vFrames - m_iStartFrames) > m_iMinFrames)
        {
            // Worked case: with m_iStartFrames 10 and m_iMinFrames 20, frames 11 to 30 fall
            // through to null and frame 31 (31 - 10 = 21 > 20) switches to run.
            m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.MN_RUN01);

            InitAiState();

            return (m_pFnGenerator(vFrames));
        }

        // Between the first frame and the end of the wait no new command is issued.
        return (null);
    }

    /// <summary>
    /// Chase state. After the first frame it tries attack first, then a switch to walk, and
    /// otherwise keeps running toward the destination refreshed by UpdateDest.
    /// </summary>
    private cAiCommand GeneratorMnRun01(int vFrames)
    {
        cAiCommand rst = BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MN_HITTED01, GeneratorMnHitted01);
        if (rst != null)
            return (rst);

        // The first frame only records the start and refreshes the destination; m_AiCommand is
        // returned without its command id being set in this branch.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;

            UpdateDest();

            return (m_AiCommand);
        }
        else
        if ((m_csAiCommand.m_FnCastAttackEnable(m_AiCommand.m_Index) != 0) &&
            ((vFrames - m_iStartFrames) > m_iMinFrames))
        {
            // Attack needs both m_FnCastAttackEnable for m_AiCommand.m_Index and the minimum
            // frames in this state, so a fresh run cannot attack on its second frame.
            m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.MN_ATTACK01);

            InitAiState();

            return (m_pFnGenerator(vFrames));
        }
        else
        {
            // The switch to walk has no minimum-frame gate; it needs walk range reported and the
            // animation not stopped.
            if ((m_csAiCommand.m_FnIsWalkRange() != 0) &&
                (m_csAiCommand.m_FnIsAnimationStop() == 0))
            {
                m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.MN_WALK01);

                InitAiState();

                return (m_pFnGenerator(vFrames));
            }

            // Staying in run refreshes the destination every frame before issuing RUN.
            UpdateDest();

            m_AiCommand.m_AiCommandID = AI_COMMAND.RUN;
        }

        return (m_AiCommand);
    }

    /// <summary>
    /// Approach state with the same first-frame and attack handling as run. It can fall back to
    /// run, step to back-walk, or keep walking.
    /// </summary>
    private cAiCommand GeneratorMnWalk01(int vFrames)
    {
        cAiCommand rst = BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MN_HITTED01, GeneratorMnHitted01);
        if (rst != null)
            return (rst);

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;

            UpdateDest();

            return (m_AiCommand);
        }
        else
        if ((m_csAiCommand.m_FnCastAttackEnable(m_AiCommand.m_Index) != 0) &&
            ((vFrames - m_iStartFrames) > m_iMinFrames))
        {
            m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.MN_ATTACK01);

            InitAiState();

            return (m_pFnGenerator(vFrames));
        }
        else
        {
            // This is the exact complement of run's walk condition on both flags, so readings that
            // send run to walk can never send walk straight back to run.
            if ((m_csAiCommand.m_FnIsWalkRange() == 0) &&
                (m_csAiCommand.m_FnIsAnimationStop() != 0))
            {
                m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.MN_RUN01);

                InitAiState();

                return (m_pFnGenerator(vFrames));
            }
            // Checked after the run test, so leaving walk range with the animation stopped wins
            // over back-walk range. Neither test waits for m_iMinFrames.
            if (m_csAiCommand.m_FnIsBackWalkRange() != 0)
            {
                m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.MN_BACKWALK01);

                InitAiState();

                return (m_pFnGenerator(vFrames));
            }

            UpdateDest();

            m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
        }

        return (m_AiCommand);
    }

    /// <summary>
    /// Retreat state with no attack check. It returns to walk only when the minimum frames have
    /// passed, back-walk range is no longer reported and the animation is stopped. Otherwise it
    /// issues BACKWALK.
    /// </summary>
    private cAiCommand GeneratorMnBackWalk01(int vFrames)
    {
        cAiCommand rst = BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.MN_HITTED01, GeneratorMnHitted01);
        if (rst != null)
            return (rst);

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;

            UpdateDest();

            return (m_AiCommand);
        }
        else
        if (((vFrames - m_iStartFrames) > m_iMinFrames) &&
            (m_csAiCommand.m_FnIsBackWalkRange() == 0) &&
            (m_csAiCommand.m_FnIsAnimationStop() != 0))
        {
            m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.MN_WALK01);

            InitAiState();

            return (m_pFnGenerator(vFrames));
        }
        else
        {
            UpdateDest();

            m_AiCommand.m_AiCommandID = AI_COMMAND.BACKWALK;
        }

        return (m_AiCommand);
    }

    /// <summary>
    /// Attack handling is delegated; MN_RUN01 is the state it returns to, and MN_HITTED01 with
    /// GeneratorMnHitted01 is the hit route, as in the other MN states.
    /// </summary>
    private cAiCommand GeneratorMnAttack01(int vFrames)
    {
        return (GeneratorAttackCommonEx(vFrames, AI_STATE_MACHINE_ID.MN_RUN01, AI_STATE_MACHINE_ID.MN_HITTED01, GeneratorMnHitted01));
    }

    /// <summary>
    /// Unlike the MS groups below, which return from a hit to their walk state, the MN hit reaction
    /// returns to MN_RUN01.
    /// </summary>
    private cAiCommand GeneratorMnHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MN_RUN01, AI_STATE_MACHINE_ID.MN_HITTED01, GeneratorMnHitted01));
    }

    /// <summary>
    /// MSB has no run state: entry goes to walk, walk goes to SKILL01 with argument 0, and both the
    /// skill and the hit reaction return to walk.
    /// </summary>
    private cAiCommand MSB_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSB_WALK01));
    }

    private cAiCommand MSB_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonEx(vFrames, AI_STATE_MACHINE_ID.MSB_SKILL01, 0, AI_STATE_MACHINE_ID.MSB_HITTED01, MSB_GeneratorHitted01));
    }

    private cAiCommand MSB_GeneratorSkill01(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSB_WALK01, AI_STATE_MACHINE_ID.MSB_HITTED01, MSB_GeneratorHitted01));
    }

    private cAiCommand MSB_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSB_WALK01, AI_STATE_MACHINE_ID.MSB_HITTED01, MSB_GeneratorHitted01));
    }

    /// <summary>
    /// MSC, like the MSD, MSF, MSG, MSH, MSI, MSJ and MSK groups that follow, enters into run. Run
    /// and walk switch between each other and can each go to SKILL01 with argument 0.
    /// </summary>
    private cAiCommand MSC_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSC_RUN01));
    }

    private cAiCommand MSC_GeneratorRun01(int vFrames)
    {
        return (GeneratorRunCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSC_WALK01, AI_STATE_MACHINE_ID.MSC_SKILL01, 0, AI_STATE_MACHINE_ID.MSC_HITTED01, MSC_GeneratorHitted01));
    }

    private cAiCommand MSC_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSC_RUN01, AI_STATE_MACHINE_ID.MSC_SKILL01, 0, AI_STATE_MACHINE_ID.MSC_HITTED01, MSC_GeneratorHitted01));
    }

    private cAiCommand MSC_GeneratorSkill01(int vFrames)
    {
        // The skill returns to run, while the hit reaction below returns to walk.
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSC_RUN01, AI_STATE_MACHINE_ID.MSC_HITTED01, MSC_GeneratorHitted01));
    }

    private cAiCommand MSC_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSC_WALK01, AI_STATE_MACHINE_ID.MSC_HITTED01, MSC_GeneratorHitted01));
    }

    private cAiCommand MSD_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSD_RUN01));
    }

    private cAiCommand MSD_GeneratorRun01(int vFrames)
    {
        return (GeneratorRunCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSD_WALK01, AI_STATE_MACHINE_ID.MSD_SKILL01, 0, AI_STATE_MACHINE_ID.MSD_HITTED01, MSD_GeneratorHitted01));
    }

    private cAiCommand MSD_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSD_RUN01, AI_STATE_MACHINE_ID.MSD_SKILL01, 0, AI_STATE_MACHINE_ID.MSD_HITTED01, MSD_GeneratorHitted01));
    }

    private cAiCommand MSD_GeneratorSkill01(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSD_RUN01, AI_STATE_MACHINE_ID.MSD_HITTED01, MSD_GeneratorHitted01));
    }

    private cAiCommand MSD_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSD_WALK01, AI_STATE_MACHINE_ID.MSD_HITTED01, MSD_GeneratorHitted01));
    }

    private cAiCommand MSF_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSF_RUN01));
    }

    private cAiCommand MSF_GeneratorRun01(int vFrames)
    {
        return (GeneratorRunCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSF_WALK01, AI_STATE_MACHINE_ID.MSF_SKILL01, 0, AI_STATE_MACHINE_ID.MSF_HITTED01, MSF_GeneratorHitted01));
    }

    private cAiCommand MSF_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSF_RUN01, AI_STATE_MACHINE_ID.MSF_SKILL01, 0, AI_STATE_MACHINE_ID.MSF_HITTED01, MSF_GeneratorHitted01));
    }

    private cAiCommand MSF_GeneratorSkill01(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSF_RUN01, AI_STATE_MACHINE_ID.MSF_HITTED01, MSF_GeneratorHitted01));
    }

    private cAiCommand MSF_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSF_WALK01, AI_STATE_MACHINE_ID.MSF_HITTED01, MSF_GeneratorHitted01));
    }

    private cAiCommand MSG_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSG_RUN01));
    }

    private cAiCommand MSG_GeneratorRun01(int vFrames)
    {
        return (GeneratorRunCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSG_WALK01, AI_STATE_MACHINE_ID.MSG_SKILL01, 0, AI_STATE_MACHINE_ID.MSG_HITTED01, MSG_GeneratorHitted01));
    }

    private cAiCommand MSG_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSG_RUN01, AI_STATE_MACHINE_ID.MSG_SKILL01, 0, AI_STATE_MACHINE_ID.MSG_HITTED01, MSG_GeneratorHitted01));
    }

    private cAiCommand MSG_GeneratorSkill01(int vFrames)
    {
        // MSG's skill uses the ExTwo helper with SKILL_INDEX.MSGCD passed as an int; its other
        // arguments follow the MSC pattern.
        return (GeneratorSkillCommonExTwo(vFrames, (int)SKILL_INDEX.MSGCD,  AI_STATE_MACHINE_ID.MSG_RUN01, AI_STATE_MACHINE_ID.MSG_HITTED01, MSG_GeneratorHitted01));
    }

    private cAiCommand MSG_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSG_WALK01, AI_STATE_MACHINE_ID.MSG_HITTED01, MSG_GeneratorHitted01));
    }

    private cAiCommand MSH_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSH_RUN01));
    }

    private cAiCommand MSH_GeneratorRun01(int vFrames)
    {
        return (GeneratorRunCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSH_WALK01, AI_STATE_MACHINE_ID.MSH_SKILL01, 0, AI_STATE_MACHINE_ID.MSH_HITTED01, MSH_GeneratorHitted01));
    }

    private cAiCommand MSH_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSH_RUN01, AI_STATE_MACHINE_ID.MSH_SKILL01, 0, AI_STATE_MACHINE_ID.MSH_HITTED01, MSH_GeneratorHitted01));
    }

    /// <summary>
    /// MSH runs its skills as a fixed chain, SKILL01 to SKILL05, and only the last one returns to
    /// run. A hit at any step goes to MSH_HITTED01.
    /// </summary>
    private cAiCommand MSH_GeneratorSkill01(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSH_SKILL02, AI_STATE_MACHINE_ID.MSH_HITTED01, MSH_GeneratorHitted01));
    }

    private cAiCommand MSH_GeneratorSkill02(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSH_SKILL03, AI_STATE_MACHINE_ID.MSH_HITTED01, MSH_GeneratorHitted01));
    }

    private cAiCommand MSH_GeneratorSkill03(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSH_SKILL04, AI_STATE_MACHINE_ID.MSH_HITTED01, MSH_GeneratorHitted01));
    }

    private cAiCommand MSH_GeneratorSkill04(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSH_SKILL05, AI_STATE_MACHINE_ID.MSH_HITTED01, MSH_GeneratorHitted01));
    }

    private cAiCommand MSH_GeneratorSkill05(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSH_RUN01, AI_STATE_MACHINE_ID.MSH_HITTED01, MSH_GeneratorHitted01));
    }

    private cAiCommand MSH_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSH_WALK01, AI_STATE_MACHINE_ID.MSH_HITTED01, MSH_GeneratorHitted01));
    }

    private cAiCommand MSI_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSI_RUN01));
    }

    private cAiCommand MSI_GeneratorRun01(int vFrames)
    {
        return (GeneratorRunCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSI_WALK01, AI_STATE_MACHINE_ID.MSI_SKILL01, 0, AI_STATE_MACHINE_ID.MSI_HITTED01, MSI_GeneratorHitted01));
    }

    private cAiCommand MSI_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSI_RUN01, AI_STATE_MACHINE_ID.MSI_SKILL01, 0, AI_STATE_MACHINE_ID.MSI_HITTED01, MSI_GeneratorHitted01));
    }

    private cAiCommand MSI_GeneratorSkill01(int vFrames)
    {
        // MSI's skill uses the ExF helper with SKILL_INDEX.MSFC_MULTIFIRE and the value 30, passed
        // through as given.
        return (GeneratorSkillCommonExF(vFrames, (int)SKILL_INDEX.MSFC_MULTIFIRE, 30, AI_STATE_MACHINE_ID.MSI_RUN01, AI_STATE_MACHINE_ID.MSI_HITTED01, MSI_GeneratorHitted01));
    }

    private cAiCommand MSI_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSI_WALK01, AI_STATE_MACHINE_ID.MSI_HITTED01, MSI_GeneratorHitted01));
    }

    private cAiCommand MSJ_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSJ_RUN01));
    }

    private cAiCommand MSJ_GeneratorRun01(int vFrames)
    {
        return (GeneratorRunCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSJ_WALK01, AI_STATE_MACHINE_ID.MSJ_SKILL01, 0, AI_STATE_MACHINE_ID.MSJ_HITTED01, MSJ_GeneratorHitted01));
    }

    private cAiCommand MSJ_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSJ_RUN01, AI_STATE_MACHINE_ID.MSJ_SKILL01, 0, AI_STATE_MACHINE_ID.MSJ_HITTED01, MSJ_GeneratorHitted01));
    }

    private cAiCommand MSJ_GeneratorSkill01(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSJ_RUN01, AI_STATE_MACHINE_ID.MSJ_HITTED01, MSJ_GeneratorHitted01));
    }

    private cAiCommand MSJ_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSJ_WALK01, AI_STATE_MACHINE_ID.MSJ_HITTED01, MSJ_GeneratorHitted01));
    }

    private cAiCommand MSK_GeneratorInto01(int vFrames)
    {
        return (GeneratorIntoCommon(vFrames, AI_STATE_MACHINE_ID.MSK_RUN01));
    }

    private cAiCommand MSK_GeneratorRun01(int vFrames)
    {
        return (GeneratorRunCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSK_WALK01, AI_STATE_MACHINE_ID.MSK_SKILL01, 0, AI_STATE_MACHINE_ID.MSK_HITTED01, MSK_GeneratorHitted01));
    }

    private cAiCommand MSK_GeneratorWalk01(int vFrames)
    {
        return (GeneratorWalkCommonMnEx(vFrames, AI_STATE_MACHINE_ID.MSK_RUN01, AI_STATE_MACHINE_ID.MSK_SKILL01, 0, AI_STATE_MACHINE_ID.MSK_HITTED01, MSK_GeneratorHitted01));
    }

    private cAiCommand MSK_GeneratorSkill01(int vFrames)
    {
        return (GeneratorSkillCommonEx(vFrames, AI_STATE_MACHINE_ID.MSK_RUN01, AI_STATE_MACHINE_ID.MSK_HITTED01, MSK_GeneratorHitted01));
    }

    private cAiCommand MSK_GeneratorHitted01(int vFrames)
    {
        return (GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.MSK_WALK01, AI_STATE_MACHINE_ID.MSK_HITTED01, MSK_GeneratorHitted01));
    }


    /// <summary>
    /// TH entry state; it behaves like GeneratorMnInto01 but uses the TH hit route and hands over
    /// to TH_RUN01.
    /// </summary>
    private cAiCommand GeneratorThInto01(int vFrames)
    {
        cAiCommand rst = BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.TH_HITTED01, GeneratorThHitted01);
        if (rst != null)
            return (rst);

        if (m_iStartFrames == -1)
        {
            m_csAiCommand.m_FnLookatEnemy();

            m_iStartFrames = vFrames;

            m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;

            return (m_AiCommand);
        }
        else
        if ((vFrames - m_iStartFrames) > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.TH_RUN01);

            InitAiState();

            return (m_pFnGenerator(vFrames));
        }

        return (null);
    }

    /// <summary>
    /// TH run has no attack check, unlike MN run. Its only way out, apart from a hit, is the switch
    /// to walk.
    /// </summary>
    private cAiCommand GeneratorThRun01(int vFrames)
    {
        cAiCommand rst = BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.TH_HITTED01, GeneratorThHitted01);
        if (rst != null)
            return (rst);

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;

            UpdateDest();

            return (m_AiCommand);
        }
        else
        if (((vFrames - m_iStartFrames) > m_iMinFrames) &&
            (m_csAiCommand.m_FnIsWalkRange() != 0) &&
            (m_csAiCommand.m_FnIsAnimationStop() == 0))
        {
            // Unlike MN run, this switch also waits for m_iMinFrames, besides needing walk range
            // and a running animation.
            m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.TH_WALK01);

            InitAiState();

            return (m_pFnGenerator(vFrames));
        }
        else
        {
            UpdateDest();

            m_AiCommand.m_AiCommandID = AI_COMMAND.RUN;
        }

        return (m_AiCommand);
    }

    /// <summary>
    /// TH walk can go to run or back-walk, but only after m_iMinFrames frames in this state; before
    /// that it always keeps walking.
    /// </summary>
    private cAiCommand GeneratorThWalk01(int vFrames)
    {
        cAiCommand rst = BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.TH_HITTED01, GeneratorThHitted01);
        if (rst != null)
            return (rst);

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;

            UpdateDest();

            return (m_AiCommand);
        }

        // Inside this gate the run test comes before the back-walk test, so it wins when both
        // would hold.
        if ((vFrames - m_iStartFrames) > m_iMinFrames)
        {
            if ((m_csAiCommand.m_FnIsWalkRange() == 0) &&
                (m_csAiCommand.m_FnIsAnimationStop() != 0))
            {
                m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.TH_RUN01);

                InitAiState();

                return (m_pFnGenerator(vFrames));
            }
            if (m_csAiCommand.m_FnIsBackWalkRange() != 0)
            {
                m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.TH_BACKWALK01);

                InitAiState();

                return (m_pFnGenerator(vFrames));
            }
        }

        // Reached both before the minimum frames and when neither switch applies; the destination
        // is refreshed each frame before WALK is issued.
        UpdateDest();

        m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;

        return (m_AiCommand);
    }
}
