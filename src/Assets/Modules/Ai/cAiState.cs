public partial class cAiState
{
    /// <summary>
    /// Pairs the walk generator with AI_COMMAND.WALK, index 0 and a fixed 60-frame count for
    /// s_InitAiStateCommon. Walk initialisers in this file use fixed frame counts (60, 30, 15, 10
    /// or 90) instead of asking m_csAiCommand for a duration.
    /// </summary>
    private static void NMS_1s_InitAiStateWalk04(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorWalk04, AI_COMMAND.WALK, 0, 60);
    }

    private static void NMS_1s_InitAiStateWalk05(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorWalk05, AI_COMMAND.WALK, 0, 15);
    }

    private static void NMS_1s_InitAiStateWalk06(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorWalk06, AI_COMMAND.WALK, 0, 60);
    }

    private static void NMS_1s_InitAiStateWalk07(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorWalk07, AI_COMMAND.WALK, 0, 15);
    }

    /// <summary>
    /// Skill initialisers pass the same index twice: once as the skill slot and once to
    /// m_FnGetSkillFrames. The two must stay equal, or the state would run for the length of a
    /// different skill than the one it names.
    /// </summary>
    private static void NMS_1s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorSkill01, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void NMS_1s_InitAiStateSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorSkill02, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void NMS_1s_InitAiStateSkill03(cAiState vAiState)
    {
        // Uses skill slot 1 rather than 0. The duration is looked up for that same slot.
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorSkill03, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void NMS_1s_InitAiStateSkill04(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorSkill04, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void NMS_1s_InitAiStateSkill05(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorSkill05, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void NMS_1s_InitAiStateSkill06(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorSkill06, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void NMS_1s_InitAiStateSkill07(cAiState vAiState)
    {
        // Slot 2, with its duration from m_FnGetSkillFrames(2).
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorSkill07, AI_COMMAND.CAST_SKILL, 2, vAiState.m_csAiCommand.m_FnGetSkillFrames(2));
    }

    /// <summary>
    /// The entry state uses AI_COMMAND.INTO, and its frame count comes from m_FnGetIntoFrames(0)
    /// rather than a fixed number.
    /// </summary>
    private static void NMS_2s_InitAiStateBossInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorBossInto01, AI_COMMAND.INTO, 0, vAiState.m_csAiCommand.m_FnGetIntoFrames(0));
    }

    /// <summary>
    /// The NMS_2 walk states take turns of 60, 30 and 15 frames, each passed straight through as
    /// the duration.
    /// </summary>
    private static void NMS_2s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorWalk01, AI_COMMAND.WALK, 0, 60);
    }

    private static void NMS_2s_InitAiStateWalk02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorWalk02, AI_COMMAND.WALK, 0, 30);
    }

    private static void NMS_2s_InitAiStateWalk03(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorWalk03, AI_COMMAND.WALK, 0, 15);
    }

    private static void NMS_2s_InitAiStateWalk04(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorWalk04, AI_COMMAND.WALK, 0, 30);
    }

    private static void NMS_2s_InitAiStateWalk05(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorWalk05, AI_COMMAND.WALK, 0, 15);
    }

    private static void NMS_2s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorSkill01, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void NMS_2s_InitAiStateSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorSkill02, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void NMS_2s_InitAiStateSkill03(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorSkill03, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void NMS_2s_InitAiStateSkill04(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorSkill04, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void NMS_2s_InitAiStateSkill05(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorSkill05, AI_COMMAND.CAST_SKILL, 2, vAiState.m_csAiCommand.m_FnGetSkillFrames(2));
    }

    private static void NMS_2s_InitAiStateSkill06(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorSkill06, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void NMS_2s_InitAiStateSkill07(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorSkill07, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void NMS_2s_InitAiStateSkill08(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_2GeneratorSkill08, AI_COMMAND.CAST_SKILL, 2, vAiState.m_csAiCommand.m_FnGetSkillFrames(2));
    }

    /// <summary>
    /// Entry state for the MS2 set, built the same way as the NMS_2 one: AI_COMMAND.INTO with
    /// frames from m_FnGetIntoFrames(0).
    /// </summary>
    private static void MS2_s_InitAiStateBossInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorBossInto01, AI_COMMAND.INTO, 0, vAiState.m_csAiCommand.m_FnGetIntoFrames(0));
    }

    private static void MS2_s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorWalk01, AI_COMMAND.WALK, 0, 60);
    }

    private static void MS2_s_InitAiStateWalk02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorWalk02, AI_COMMAND.WALK, 0, 60);
    }

    private static void MS2_s_InitAiStateWalk03(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorWalk03, AI_COMMAND.WALK, 0, 30);
    }

    private static void MS2_s_InitAiStateWalk04(cAiState vAiState)
    {
        // A short 10-frame walk, the smallest fixed duration used in this file.
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorWalk04, AI_COMMAND.WALK, 0, 10);
    }

    private static void MS2_s_InitAiStateWalk05(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorWalk05, AI_COMMAND.WALK, 0, 60);
    }

    private static void MS2_s_InitAiStateWalk06(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorWalk06, AI_COMMAND.WALK, 0, 60);
    }

    private static void MS2_s_InitAiStateWalk07(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorWalk07, AI_COMMAND.WALK, 0, 60);
    }

    private static void MS2_s_InitAiStateWalk08(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorWalk08, AI_COMMAND.WALK, 0, 10);
    }


    private static void MS2_s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill01, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void MS2_s_InitAiStateSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill02, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_s_InitAiStateSkill03(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill03, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void MS2_s_InitAiStateSkill04(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill04, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_s_InitAiStateSkill05(cAiState vAiState)
    {
        // The only initialiser that uses skill slot 4.
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill05, AI_COMMAND.CAST_SKILL, 4, vAiState.m_csAiCommand.m_FnGetSkillFrames(4));
    }

    private static void MS2_s_InitAiStateSkill06(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill06, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_s_InitAiStateSkill07(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill07, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void MS2_s_InitAiStateSkill08(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill08, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_s_InitAiStateSkill09(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill09, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void MS2_s_InitAiStateSkill10(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill10, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_s_InitAiStateSkill11(cAiState vAiState)
    {
        // The only initialiser that uses skill slot 3.
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill11, AI_COMMAND.CAST_SKILL, 3, vAiState.m_csAiCommand.m_FnGetSkillFrames(3));
    }

    private static void MS2_s_InitAiStateSkill12(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_GeneratorSkill12, AI_COMMAND.CAST_SKILL, 2, vAiState.m_csAiCommand.m_FnGetSkillFrames(2));
    }


    /// <summary>
    /// Six of the seven MS2_1 walk states use 90 frames; only Walk07 uses 30.
    /// </summary>
    private static void MS2_1s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorWalk01, AI_COMMAND.WALK, 0, 90);
    }

    private static void MS2_1s_InitAiStateWalk02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorWalk02, AI_COMMAND.WALK, 0, 90);
    }

    private static void MS2_1s_InitAiStateWalk03(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorWalk03, AI_COMMAND.WALK, 0, 90);
    }

    private static void MS2_1s_InitAiStateWalk04(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorWalk04, AI_COMMAND.WALK, 0, 90);
    }

    private static void MS2_1s_InitAiStateWalk05(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorWalk05, AI_COMMAND.WALK, 0, 90);
    }

    private static void MS2_1s_InitAiStateWalk06(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorWalk06, AI_COMMAND.WALK, 0, 90);
    }

    private static void MS2_1s_InitAiStateWalk07(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorWalk07, AI_COMMAND.WALK, 0, 30);
    }



    /// <summary>
    /// MS2_1 skills alternate mostly between slots 0 and 1, with slot 2 used only by Skill11.
    /// </summary>
    private static void MS2_1s_InitAiStateSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill01, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void MS2_1s_InitAiStateSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill02, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_1s_InitAiStateSkill03(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill03, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void MS2_1s_InitAiStateSkill04(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill04, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_1s_InitAiStateSkill05(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill05, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_1s_InitAiStateSkill06(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill06, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void MS2_1s_InitAiStateSkill07(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill07, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_1s_InitAiStateSkill08(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill08, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    private static void MS2_1s_InitAiStateSkill09(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill09, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_1s_InitAiStateSkill10(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill10, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    private static void MS2_1s_InitAiStateSkill11(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.MS2_1GeneratorSkill11, AI_COMMAND.CAST_SKILL, 2, vAiState.m_csAiCommand.m_FnGetSkillFrames(2));
    }

    /// <summary>
    /// Moves m_i32AiBaseIndex to the first row of the state group that follows the group containing
    /// i32Index. It assumes rows with the same m_i32State sit next to each other in m_pAiInstBase.
    /// </summary>
    void UpdateNextState(int i32Index)
    {
        int i;
        int i32StateClass = this.m_csAiBase.m_pAiInstBase[i32Index].m_i32State;

        // Scans forward until m_i32State changes. For example, with states [1,1,2,2,3] and
        // i32Index 1 the loop stops at i = 2.
        for (i = i32Index; i < this.m_csAiBase.m_pAiInstBase.Length; i++)
        {
            if (i32StateClass != this.m_csAiBase.m_pAiInstBase[i].m_i32State)
            {
                break;
            }
        }

        // If the scan ran off the end, the table wraps to row 0. With states [1,1,2] and i32Index
        // 2, i reaches 3 == Length and becomes 0.
        if (i == this.m_csAiBase.m_pAiInstBase.Length)
        {
            i = 0;
        }

        this.m_i32AiBaseIndex = i;
    }

    /// <summary>
    /// Moves m_i32AiBaseIndex back to the first row of the group containing i32Index, so the
    /// current state starts over from its top row.
    /// </summary>
    void UpdateCurrState(int i32Index)
    {
        this.m_i32AiBaseIndex = i32Index;

        int i32StateClass = this.m_csAiBase.m_pAiInstBase[this.m_i32AiBaseIndex].m_i32State;

        // Walks backward while the previous row has the same state. With states [1,1,2,2,2] and
        // i32Index 4, the index ends at 2; at index 0 the loop does not run.
        while (this.m_i32AiBaseIndex > 0)
        {
            if (i32StateClass != this.m_csAiBase.m_pAiInstBase[this.m_i32AiBaseIndex - 1].m_i32State)
            {
                break;
            }

            this.m_i32AiBaseIndex--;
        }
    }

    /// <summary>
    /// Tests one condition of a table row. Any type not handled below leaves bResult false, so an
    /// unknown condition blocks the row.
    /// </summary>
    bool ConditionAssert(uint u32ConditionType, uint[] pu32ConditionParam, int vFrames)
    {
        int i32RangeEnemyNum;
        bool bResult = false;

        // UNLIMIT is compared against the full 32-bit value before masking, so only an exact match
        // passes unconditionally.
        if (u32ConditionType == (int)cAiState.AI_CONDITION_TYPE.UNLIMIT)
        {
            return true;
        }

        // Only the low 8 bits choose the condition kind, so higher bits in the type do not affect
        // which case runs.
        u32ConditionType = u32ConditionType & 0xFF;

        switch (u32ConditionType)
        {
            case (int)cAiState.AI_CONDITION_TYPE.SELF_AREA:
                // Passes when at least one enemy is in the area given by pu32ConditionParam[0].
                i32RangeEnemyNum = this.m_csAiCommand.m_FnGetEnemyNum(pu32ConditionParam[0]);
                if (i32RangeEnemyNum > 0)
                {
                    bResult = true;
                }
                break;

            case (int)cAiState.AI_CONDITION_TYPE.OTHER_AREA:
                // Counts enemies outside the given area as the total minus those inside it. For
                // example, a total of 5 with 2 inside gives 3, so the condition passes.
                i32RangeEnemyNum = this.m_csAiCommand.m_FnGetEnemyTotalNum(0) - this.m_csAiCommand.m_FnGetEnemyNum(pu32ConditionParam[0]);
                if (i32RangeEnemyNum > 0)
                {
                    bResult = true;
                }
                break;


            case (int)cAiState.AI_CONDITION_TYPE.MORE_1000:

                // Measures frames elapsed since m_iStartFrames against param[0]. With a start of
                // 100, vFrames 160 and a param of 60, the elapsed 60 >= 60 passes here and fails
                // LESS_1000. The int/uint comparison is done in long, so a negative elapsed value
                // stays negative.
                if ((vFrames - this.m_iStartFrames) >= pu32ConditionParam[0])
                {
                    bResult = true;
                }

                break;

            case (int)cAiState.AI_CONDITION_TYPE.LESS_1000:

                if ((vFrames - this.m_iStartFrames) < pu32ConditionParam[0])
                {
                    bResult = true;
                }

                break;

            // STATE always passes and reads no parameters.
            case (int)cAiState.AI_CONDITION_TYPE.STATE:

                bResult = true;

                break;
        }

        return bResult;
    }



    /// <summary>
    /// Carries out the action of row i32Index. It returns null when the action cannot start, so
    /// GeneratorBcWalk keeps scanning. Otherwise it switches the state machine, moves
    /// m_i32AiBaseIndex, reinitialises, and returns the new generator's first command.
    /// </summary>
    cAiCommand Action(int i32Index, int vFrames)
    {
        cs_ai_inst_base csAiInstBase;
        uint u32ActionType;
        int i32SkillIndex = 0;

        csAiInstBase = this.m_csAiBase.m_pAiInstBase[i32Index];
        u32ActionType = csAiInstBase.m_u32ActionType;

        // A raw value equal to IDLE returns null before masking. The masked IDLE case below is
        // therefore reached only when bits above the low byte are set.
        if (u32ActionType == (int)cAiState.AI_ACTION_TYPE.IDLE)
        {
            return null;
        }

        u32ActionType = u32ActionType & 0xFF;

        switch ((cAiState.AI_ACTION_TYPE)u32ActionType)
        {
            case AI_ACTION_TYPE.CAST_SKILL:
                // The table stores skills numbered from 1, while m_FnCastSkillEnable and
                // m_FnGetSkillFrames take a 0-based slot, so a stored 1 becomes slot 0.
                i32SkillIndex = (int)csAiInstBase.m_u32ActionParam[0] - 1;

                // A skill that is not available rejects the row. The index is left unchanged so
                // the scan can try later rows.
                if (this.m_csAiCommand.m_FnCastSkillEnable(i32SkillIndex) == 0)
                {
                    return null;
                }

                // After a skill, idle or weak action, the next decision starts at the following
                // row. The wrap check below brings i32Index + 1 back to 0 at the end of the table.
                this.m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.BC_SKILL);
                this.m_i32AiBaseIndex = i32Index + 1;
                break;

            case AI_ACTION_TYPE.IDLE:
                // The idle action waits until m_FnIsAnimationStop reports non-zero, so it does not
                // cut into a running animation.
                if (this.m_csAiCommand.m_FnIsAnimationStop() == 0)
                {
                    return null;
                }

                this.m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.BC_IDLE);
                this.m_i32AiBaseIndex = i32Index + 1;
                break;

            case AI_ACTION_TYPE.WEAK:
                this.m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.BC_WEAK);
                this.m_i32AiBaseIndex = i32Index + 1;
                break;

            // Both state jumps return to the walk machine. NEXT_STATE moves to the next group, and
            // CURR_STATE restarts the current one.
            case AI_ACTION_TYPE.NEXT_STATE:
                this.m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.BC_WALK);
                UpdateNextState(i32Index);
                break;

            case AI_ACTION_TYPE.CURR_STATE:
                this.m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.BC_WALK);
                UpdateCurrState(i32Index);
                break;

            default:
                return null;
        }

        // Only the +1 steps can reach Length, since UpdateNextState wraps on its own. This maps
        // one past the last row back to 0.
        if (this.m_i32AiBaseIndex == this.m_csAiBase.m_pAiInstBase.Length)
        {
            this.m_i32AiBaseIndex = 0;
        }

        // The machine id and index must be set before InitAiState, and the per-action values below
        // are written after it, so they apply to the state it has just prepared.
        InitAiState();

        switch ((cAiState.AI_ACTION_TYPE)u32ActionType)
        {
            case AI_ACTION_TYPE.CAST_SKILL:
                // The slot is stored for the command that GeneratorBcSkill returns on its first
                // call. Its run time is that skill's frame count.
                this.m_AiCommand.m_Index = i32SkillIndex;
                this.m_iMinFrames = this.m_csAiCommand.m_FnGetSkillFrames(this.m_AiCommand.m_Index);

                break;

            case AI_ACTION_TYPE.IDLE:
                // Idle lasts the base idle length times param[0]. For example, a 30-frame idle
                // with a param of 3 gives m_iMinFrames 90.
                this.m_iMinFrames = this.m_csAiCommand.m_FnGetIdleFrames(0) * (int)csAiInstBase.m_u32ActionParam[0];
                break;

            case AI_ACTION_TYPE.WEAK:
                // Weak lasts the base weak length times param[0], like idle.
                this.m_iMinFrames = this.m_csAiCommand.m_FnGetWeakFrames(0) * (int)csAiInstBase.m_u32ActionParam[0];
                break;

            case AI_ACTION_TYPE.NEXT_STATE:
                break;

            case AI_ACTION_TYPE.CURR_STATE:
                // Restarting the current group resets the destination and rewinds m_iStartFrames
                // to when the walk group began. Elapsed-frame conditions are then measured from
                // that start, not from now.
                this.m_AiCommand.m_DestPos.z = -8.0f;
                this.m_AiCommand.m_DestPos.y = 0.0f;
                this.m_AiCommand.m_DestPos.x = 0.0f;
                this.m_iStartFrames = this.m_iMainStateStartFrames;

                break;

        }

        // Calls the generator chosen by InitAiState in the same frame, so the switch produces a
        // command without waiting a tick.
        return this.m_pFnGenerator(vFrames);
    }

    /// <summary>
    /// Sends IDLE until more than m_iMinFrames have passed, then lets Action pick up the table at
    /// m_i32AiBaseIndex.
    /// </summary>
    cAiCommand GeneratorBcIdle(int vFrames)
    {
        // A start frame of -1 marks the first call in this state. The call records the start, sets
        // the destination to (0, 0, -8), and returns without changing the command id.
        if (this.m_iStartFrames == -1)
        {
            this.m_iStartFrames = vFrames;

            this.m_AiCommand.m_DestPos.z = -8.0f;
            this.m_AiCommand.m_DestPos.y = 0.0f;
            this.m_AiCommand.m_DestPos.x = 0.0f;

            return this.m_AiCommand;
        }

        // The test is strict. With a start of 100 and m_iMinFrames 90, the first frame to act is
        // 191.
        if (vFrames - this.m_iStartFrames > this.m_iMinFrames)
        {
            return Action(this.m_i32AiBaseIndex, vFrames);
        }

        this.m_AiCommand.m_AiCommandID = AI_COMMAND.IDLE;

        return this.m_AiCommand;
    }

    /// <summary>
    /// Holds WEAK for m_iMinFrames, then moves to the weak-out state instead of returning to the
    /// table.
    /// </summary>
    cAiCommand GeneratorBcWeak(int vFrames)
    {
        if (this.m_iStartFrames == -1)
        {
            this.m_iStartFrames = vFrames;

            this.m_AiCommand.m_DestPos.z = -8.0f;
            this.m_AiCommand.m_DestPos.y = 0.0f;
            this.m_AiCommand.m_DestPos.x = 0.0f;

            return this.m_AiCommand;
        }

        if (vFrames - this.m_iStartFrames > this.m_iMinFrames)
        {
            // The weak-out duration is set after InitAiState, so it applies to the new state, and
            // the new generator runs in this same frame.
            this.m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.BC_WEAKOUT);
            InitAiState();

            this.m_iMinFrames = this.m_csAiCommand.m_FnGetWeakOutFrames(0);

            return this.m_pFnGenerator(vFrames);
        }

        this.m_AiCommand.m_AiCommandID = AI_COMMAND.WEAK;

        return this.m_AiCommand;
    }


    /// <summary>
    /// Sends WEAKOUT until its duration has passed, then resumes the table at m_i32AiBaseIndex
    /// through Action.
    /// </summary>
    cAiCommand GeneratorBcWeakOut(int vFrames)
    {
        if (this.m_iStartFrames == -1)
        {
            this.m_iStartFrames = vFrames;

            this.m_AiCommand.m_DestPos.z = -8.0f;
            this.m_AiCommand.m_DestPos.y = 0.0f;
            this.m_AiCommand.m_DestPos.x = 0.0f;

            return this.m_AiCommand;
        }


        if (vFrames - this.m_iStartFrames > this.m_iMinFrames)
        {
            return Action(this.m_i32AiBaseIndex, vFrames);
        }

        this.m_AiCommand.m_AiCommandID = AI_COMMAND.WEAKOUT;

        return this.m_AiCommand;
    }

    /// <summary>
    /// The first call sends CAST_SKILL with the slot that Action stored. Later calls keep the
    /// destination up to date and send index -1, so only the first command carries the slot.
    /// </summary>
    cAiCommand GeneratorBcSkill(int vFrames)
    {
        if (this.m_iStartFrames == -1)
        {
            this.m_iStartFrames = vFrames;

            this.m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;


            return this.m_AiCommand;
        }


        // m_iMinFrames was set by Action from the chosen skill's frame count, so the next table
        // row runs once the skill has played out.
        if (vFrames - this.m_iStartFrames > this.m_iMinFrames)
        {
            return Action(this.m_i32AiBaseIndex, vFrames);
        }

        UpdateDest();

        this.m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
        this.m_AiCommand.m_Index = -1;

        return this.m_AiCommand;
    }

    /// <summary>
    /// On its first call it sets its own duration from m_FnGetIntoFrames(0), then returns null each
    /// frame until that time has passed, and then hands over to walking.
    /// </summary>
    cAiCommand GeneratorBcInto(int vFrames)
    {
        if (this.m_iStartFrames == -1)
        {
            this.m_iStartFrames = vFrames;

            this.m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
            this.m_iMinFrames = this.m_csAiCommand.m_FnGetIntoFrames(0);

            return this.m_AiCommand;
        }

        if (vFrames - this.m_iStartFrames > this.m_iMinFrames)
        {
            this.m_AiStateMachineId.Set((int)AI_STATE_MACHINE_ID.BC_WALK);
            InitAiState();

            return this.m_pFnGenerator(vFrames);
        }

        return null;
    }




    /// <summary>
    /// Main decision state. On the first call it records both start frames and returns a fixed
    /// destination. On later calls it tests the rows of the current state group and runs the first
    /// row whose conditions pass and whose action can start; otherwise it keeps walking.
    /// </summary>
    cAiCommand GeneratorBcWalk(int vFrames)
    {
        if (this.m_iStartFrames == -1)
        {
            this.m_iStartFrames = vFrames;
            // m_iMainStateStartFrames keeps the group's start time, so a CURR_STATE action in
            // Action can rewind m_iStartFrames to it.
            this.m_iMainStateStartFrames = vFrames;
            this.m_AiCommand.m_DestPos.z = -8.0f;
            this.m_AiCommand.m_DestPos.y = 0.0f;
            this.m_AiCommand.m_DestPos.x = 0.0f;


            return this.m_AiCommand;
        }


        // m_i32CallStep is 1 only while a scan is in progress. A walk generator re-entered from
        // Action during that scan just sends WALK instead of starting a second scan.
        if (this.m_i32CallStep == 1)
        {
            UpdateDest();

            this.m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;


            return this.m_AiCommand;
        }

        // Set before the scan and cleared on both exits below.
        this.m_i32CallStep = 1;

        cs_ai_inst_base csAiInstBase;
        int i32I;
        int i32SubState = 0;
        // The scan is limited to rows sharing the state of m_i32AiBaseIndex and stops at the first
        // row of another state.
        int i32Z = this.m_csAiBase.m_pAiInstBase[this.m_i32AiBaseIndex].m_i32State;

        for (i32I = this.m_i32AiBaseIndex; i32I < this.m_csAiBase.m_pAiInstBase.Length; i32I++)
        {
            csAiInstBase = this.m_csAiBase.m_pAiInstBase[i32I];

            if (i32Z != csAiInstBase.m_i32State)
            {
                break;
            }


            // Only the first row of each run of equal sub-states is tested, and rows with
            // sub-state 0 before any non-zero one are skipped. With sub-states [1,1,2], rows 0 and
            // 2 are tested.
            if (i32SubState == csAiInstBase.m_i32SubState)
            {
                continue;
            }


            i32SubState = csAiInstBase.m_i32SubState;


            bool bResult = false;
            // All three conditions must pass. The first failure skips to the next row without
            // checking the rest.
            bResult = ConditionAssert(csAiInstBase.m_u32Condition1Type, csAiInstBase.m_u32Condition1Param, vFrames);

            if (!bResult)
            {
                continue;
            }


            bResult = ConditionAssert(csAiInstBase.m_u32Condition2Type, csAiInstBase.m_u32Condition2Param, vFrames);

            if (!bResult)
            {
                continue;
            }


            bResult = ConditionAssert(csAiInstBase.m_u32Condition3Type, csAiInstBase.m_u32Condition3Param, vFrames);

            if (!bResult)
            {
                continue;
            }


            cAiCommand csAiCommand;
            // A null result means the action could not start, such as a skill that is unavailable,
            // so scanning continues with the next row.
            csAiCommand = Action(i32I, vFrames);

            if (csAiCommand != null)
            {
                this.m_i32CallStep = 0;

                return csAiCommand;
            }
        }

        // When no row fires, it keeps walking toward the updated destination.
        UpdateDest();

        this.m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;

        this.m_i32CallStep = 0;


        return this.m_AiCommand;
    }


    /// <summary>
    /// Each state-machine initialiser passes 0 frames; the generators and Action set their own
    /// durations.
    /// </summary>
    static void s_InitAiStateBcWalk(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.GeneratorBcWalk, AI_COMMAND.WALK, 0, 0);
    }

    /// <summary>
    /// Walk-out reuses the walk generator and differs only in the command id it passes.
    /// </summary>
    static void s_InitAiStateBcWalkOut(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.GeneratorBcWalk, AI_COMMAND.WALKOUT, 0, 0);

    }

    static void s_InitAiStateBcSkill(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.GeneratorBcSkill, AI_COMMAND.CAST_SKILL, 0, 0);

    }

    static void s_InitAiStateBcIdle(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.GeneratorBcIdle, AI_COMMAND.IDLE, 0, 0);
    }

    static void s_InitAiStateBcWeak(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.GeneratorBcWeak, AI_COMMAND.WEAK, 0, 0);
    }

    static void s_InitAiStateBcWeakOut(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.GeneratorBcWeakOut, AI_COMMAND.WEAKOUT, 0, 0);
    }

    static void s_InitAiStateBcInto(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.GeneratorBcInto, AI_COMMAND.INTO, 0, 0);

    }

    static void s_InitAiStateFrJumpin01(cAiState vAiState)
    {

        // The jump-in duration comes from m_FnGetJumpinFrames(0).
        s_InitAiStateCommon(vAiState, vAiState.GeneratorFrJumpin01, AI_COMMAND.JUMPIN, 0, vAiState.m_csAiCommand.m_FnGetJumpinFrames(0));
    }

    static void s_InitAiStateFrJumpout01(cAiState vAiState)
    {

        // 0x7FFFFFFF is int.MaxValue, the largest frame count an int can hold.
        s_InitAiStateCommon(vAiState, vAiState.GeneratorFrJumpout01, AI_COMMAND.JUMPOUT, 0, 0x7FFFFFFF);
    }
}
