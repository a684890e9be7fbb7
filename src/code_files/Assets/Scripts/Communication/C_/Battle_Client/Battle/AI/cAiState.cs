public partial class cAiState
{
    /// <summary>
    /// Action kinds backed by int and numbered by declaration order from 0: CAST_SKILL is 0 and END
    /// is 5, one past the last real kind. Inserting or reordering members renumbers every later
    /// value, so any stored number for these kinds would then mean something else.
    /// </summary>
    public enum AI_ACTION_TYPE : int
    {
        CAST_SKILL,
        IDLE,
        WEAK,
        NEXT_STATE,
        CURR_STATE,
        END,
    }

    /// <summary>
    /// Condition kinds, also numbered only by declaration order: UNLIMIT is 0, STATE is 5 and END
    /// is 6. Reordering members renumbers them, just as with the action kinds.
    /// </summary>
    public enum AI_CONDITION_TYPE : int
    {
        UNLIMIT,
        SELF_AREA,
        OTHER_AREA,
        MORE_1000,
        LESS_1000,
        STATE,
        END,
    }

    /// <summary>
    /// Produces the cAiCommand for a state from a frame count. Each Rm initializer below binds one
    /// of these to an instance method of the same cAiState it is configuring, so the delegate
    /// carries that object as its target.
    /// </summary>
    public delegate cAiCommand FnGenerator(int vFrames);
    /// <summary>
    /// Signature of every entry in the dispatch table built by InitAiState: a routine that receives
    /// the state object to configure. Because it is private, only this class can create or hold
    /// such entries.
    /// </summary>
    private delegate void FnInitAiState(cAiState vAiState);

    /// <summary>
    /// Mounting state: passes the common initializer a generator bound to this object's
    /// GeneratorRmHorseUp01, the HORSE_UP command, variant 0, and a length from the command's
    /// m_FnGetHorseUpFrames for variant 0. The length is fetched when this routine runs, so it
    /// reflects whatever that lookup returns at that moment.
    /// </summary>
    static void s_InitAiStateRmHorseUp01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmHorseUp01), AI_COMMAND.HORSE_UP, 0, vAiState.m_csAiCommand.m_FnGetHorseUpFrames(0));
    }

    /// <summary>
    /// Same pattern as the mounting state, with the HORSE_DOWN command and its own frame lookup for
    /// variant 0.
    /// </summary>
    static void s_InitAiStateRmHorseDown01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmHorseDown01), AI_COMMAND.HORSE_DOWN, 0, vAiState.m_csAiCommand.m_FnGetHorseDownFrames(0));
    }

    /// <summary>
    /// Unlike the mount and dismount states, the mounted idle and mounted run states pass
    /// int.MaxValue as the length, so no frame lookup is called for them.
    /// </summary>
    static void s_InitAiStateRmHorseIdle01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmHorseIdle01), AI_COMMAND.HORSE_IDLE, 0, int.MaxValue);
    }

    static void s_InitAiStateRmHorseRun01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmHorseRun01), AI_COMMAND.HORSE_RUN, 0, int.MaxValue);
    }

    /// <summary>
    /// Both mounted skill states share the HORSE_SKILL command and differ only in their generator
    /// and variant index; table slot 185 reaches this variant 0 routine.
    /// </summary>
    static void s_InitAiStateRmHorseSkill01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmHorseSkill01), AI_COMMAND.HORSE_SKILL, 0, vAiState.m_csAiCommand.m_FnGetHorseSkillFrames(0));
    }

    /// <summary>
    /// Variant 1 goes both into the variant argument and into m_FnGetHorseSkillFrames, which keeps
    /// the length matched to the skill. Editing one index without the other would pair this skill
    /// with the other variant's length. Table slot 186 reaches this routine.
    /// </summary>
    static void s_InitAiStateRmHorseSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmHorseSkill02), AI_COMMAND.HORSE_SKILL, 1, vAiState.m_csAiCommand.m_FnGetHorseSkillFrames(1));
    }

    /// <summary>
    /// Victory uses index 0 of the victory frame lookup; the level-up state below reads index 1 of
    /// the same lookup.
    /// </summary>
    static void s_InitAiStateRmVictory01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmVictory01), AI_COMMAND.VICTORY, 0, vAiState.m_csAiCommand.m_FnGetVictoryFrames(0));
    }

    /// <summary>
    /// The variant argument stays 0 while the length comes from m_FnGetVictoryFrames(1). This
    /// state's duration is therefore tied to index 1 of the victory lookup, not to a lookup of its
    /// own.
    /// </summary>
    static void s_InitAiStateRmVictoryLevelup01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmVictoryLevelup01), AI_COMMAND.VICTORY_LEVELUP, 0, vAiState.m_csAiCommand.m_FnGetVictoryFrames(1));
    }

    /// <summary>
    /// Leaving the victory pose and the victory idle both pass int.MaxValue instead of a looked-up
    /// length.
    /// </summary>
    static void s_InitAiStateRmVictoryOut01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmVictoryOut01), AI_COMMAND.VICTORY_OUT, 0, int.MaxValue);
    }

    static void s_InitAiStateRmVictoryIdle01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmVictoryIdle01), AI_COMMAND.VICTORY_IDLE, 0, int.MaxValue);
    }

    /// <summary>
    /// The flag state also passes int.MaxValue; slot 191, the last of the Rm block, reaches it.
    /// </summary>
    static void s_InitAiStateRmRobFlag01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, new FnGenerator(vAiState.GeneratorRmRobFlag01), AI_COMMAND.ROB_FLAG, 0, int.MaxValue);
    }

    /// <summary>
    /// Runs the initializer chosen by the id in m_AiStateMachineId. The table is built only while
    /// m_pFnInitAiState is null, so the first call fills all 204 slots and later calls just index
    /// the existing array. For example, an id of 185 selects s_InitAiStateRmHorseSkill01, which
    /// configures this object with HORSE_SKILL and variant 0.
    /// </summary>
    public void InitAiState()
    {
        if (m_pFnInitAiState == null)
        {
            // Valid indices run from 0 to 203. Every index in that range is given a routine by the
            // assignments below, so no null entry from this loop survives. A new id beyond 203
            // needs a larger array as well as its own assignment.
            m_pFnInitAiState = new FnInitAiState[204];
            for (int i = 0; i < m_pFnInitAiState.Length; i++)
            {
                m_pFnInitAiState[i] = null;
            }

            // Ids are grouped in contiguous blocks, one block per family of routines. Blocks must
            // not share an index, because a later assignment to the same slot replaces the earlier
            // one without any error.
            m_pFnInitAiState[2] = new FnInitAiState(NMS_s_InitAiStateBossInto01);
            m_pFnInitAiState[3] = new FnInitAiState(NMS_s_InitAiStateWalk01);
            m_pFnInitAiState[4] = new FnInitAiState(NMS_s_InitAiStateSkill01);
            m_pFnInitAiState[5] = new FnInitAiState(NMS_s_InitAiStateHitted01);
            m_pFnInitAiState[6] = new FnInitAiState(NMS_s_InitAiStateWalk02);
            m_pFnInitAiState[7] = new FnInitAiState(NMS_s_InitAiStateSkill02);

            // Ids 8 to 22 hold an entry routine followed by alternating walk and skill routines:
            // walks on odd ids from 9 to 21, skills on even ids from 10 to 22.
            m_pFnInitAiState[8] = new FnInitAiState(NMS_1s_InitAiStateBossInto01);
            m_pFnInitAiState[9] = new FnInitAiState(NMS_1s_InitAiStateWalk01);
            m_pFnInitAiState[10] = new FnInitAiState(NMS_1s_InitAiStateSkill01);
            m_pFnInitAiState[11] = new FnInitAiState(NMS_1s_InitAiStateWalk02);
            m_pFnInitAiState[12] = new FnInitAiState(NMS_1s_InitAiStateSkill02);
            m_pFnInitAiState[13] = new FnInitAiState(NMS_1s_InitAiStateWalk03);
            m_pFnInitAiState[14] = new FnInitAiState(NMS_1s_InitAiStateSkill03);
            m_pFnInitAiState[15] = new FnInitAiState(NMS_1s_InitAiStateWalk04);
            m_pFnInitAiState[16] = new FnInitAiState(NMS_1s_InitAiStateSkill04);
            m_pFnInitAiState[17] = new FnInitAiState(NMS_1s_InitAiStateWalk05);
            m_pFnInitAiState[18] = new FnInitAiState(NMS_1s_InitAiStateSkill05);
            m_pFnInitAiState[19] = new FnInitAiState(NMS_1s_InitAiStateWalk06);
            m_pFnInitAiState[20] = new FnInitAiState(NMS_1s_InitAiStateSkill06);
            m_pFnInitAiState[21] = new FnInitAiState(NMS_1s_InitAiStateWalk07);
            m_pFnInitAiState[22] = new FnInitAiState(NMS_1s_InitAiStateSkill07);

            m_pFnInitAiState[23] = new FnInitAiState(NMS_2s_InitAiStateBossInto01);
            m_pFnInitAiState[24] = new FnInitAiState(NMS_2s_InitAiStateWalk01);
            // In this block, walk and skill routines are registered out of id order. Walks sit at
            // 24, 27, 30, 32 and 35 and skills fill the gaps; only the index decides which id gets
            // which routine, not the order of the statements.
            m_pFnInitAiState[27] = new FnInitAiState(NMS_2s_InitAiStateWalk02);
            m_pFnInitAiState[30] = new FnInitAiState(NMS_2s_InitAiStateWalk03);
            m_pFnInitAiState[32] = new FnInitAiState(NMS_2s_InitAiStateWalk04);
            m_pFnInitAiState[35] = new FnInitAiState(NMS_2s_InitAiStateWalk05);
            m_pFnInitAiState[25] = new FnInitAiState(NMS_2s_InitAiStateSkill01);
            m_pFnInitAiState[26] = new FnInitAiState(NMS_2s_InitAiStateSkill02);
            m_pFnInitAiState[28] = new FnInitAiState(NMS_2s_InitAiStateSkill03);
            m_pFnInitAiState[29] = new FnInitAiState(NMS_2s_InitAiStateSkill04);
            m_pFnInitAiState[31] = new FnInitAiState(NMS_2s_InitAiStateSkill05);
            m_pFnInitAiState[33] = new FnInitAiState(NMS_2s_InitAiStateSkill06);
            m_pFnInitAiState[34] = new FnInitAiState(NMS_2s_InitAiStateSkill07);
            m_pFnInitAiState[36] = new FnInitAiState(NMS_2s_InitAiStateSkill08);

            m_pFnInitAiState[37] = new FnInitAiState(MS2_s_InitAiStateBossInto01);
            m_pFnInitAiState[38] = new FnInitAiState(MS2_s_InitAiStateWalk01);
            m_pFnInitAiState[41] = new FnInitAiState(MS2_s_InitAiStateWalk02);
            m_pFnInitAiState[44] = new FnInitAiState(MS2_s_InitAiStateWalk03);
            m_pFnInitAiState[46] = new FnInitAiState(MS2_s_InitAiStateWalk04);
            m_pFnInitAiState[48] = new FnInitAiState(MS2_s_InitAiStateWalk05);
            m_pFnInitAiState[51] = new FnInitAiState(MS2_s_InitAiStateWalk06);
            m_pFnInitAiState[54] = new FnInitAiState(MS2_s_InitAiStateWalk07);
            m_pFnInitAiState[56] = new FnInitAiState(MS2_s_InitAiStateWalk08);
            m_pFnInitAiState[39] = new FnInitAiState(MS2_s_InitAiStateSkill01);
            m_pFnInitAiState[40] = new FnInitAiState(MS2_s_InitAiStateSkill02);
            m_pFnInitAiState[42] = new FnInitAiState(MS2_s_InitAiStateSkill03);
            m_pFnInitAiState[43] = new FnInitAiState(MS2_s_InitAiStateSkill04);
            m_pFnInitAiState[45] = new FnInitAiState(MS2_s_InitAiStateSkill05);
            m_pFnInitAiState[47] = new FnInitAiState(MS2_s_InitAiStateSkill06);
            m_pFnInitAiState[49] = new FnInitAiState(MS2_s_InitAiStateSkill07);
            m_pFnInitAiState[50] = new FnInitAiState(MS2_s_InitAiStateSkill08);
            m_pFnInitAiState[52] = new FnInitAiState(MS2_s_InitAiStateSkill09);
            m_pFnInitAiState[53] = new FnInitAiState(MS2_s_InitAiStateSkill10);
            m_pFnInitAiState[55] = new FnInitAiState(MS2_s_InitAiStateSkill11);
            m_pFnInitAiState[57] = new FnInitAiState(MS2_s_InitAiStateSkill12);

            // Unlike the blocks before it, this block has no entry routine and starts with a walk
            // at 58; ids 58 to 75 are all filled.
            m_pFnInitAiState[58] = new FnInitAiState(MS2_1s_InitAiStateWalk01);
            m_pFnInitAiState[61] = new FnInitAiState(MS2_1s_InitAiStateWalk02);
            m_pFnInitAiState[64] = new FnInitAiState(MS2_1s_InitAiStateWalk03);
            m_pFnInitAiState[66] = new FnInitAiState(MS2_1s_InitAiStateWalk04);
            m_pFnInitAiState[69] = new FnInitAiState(MS2_1s_InitAiStateWalk05);
            m_pFnInitAiState[72] = new FnInitAiState(MS2_1s_InitAiStateWalk06);
            m_pFnInitAiState[74] = new FnInitAiState(MS2_1s_InitAiStateWalk07);
            m_pFnInitAiState[59] = new FnInitAiState(MS2_1s_InitAiStateSkill01);
            m_pFnInitAiState[60] = new FnInitAiState(MS2_1s_InitAiStateSkill02);
            m_pFnInitAiState[62] = new FnInitAiState(MS2_1s_InitAiStateSkill03);
            m_pFnInitAiState[63] = new FnInitAiState(MS2_1s_InitAiStateSkill04);
            m_pFnInitAiState[65] = new FnInitAiState(MS2_1s_InitAiStateSkill05);
            m_pFnInitAiState[67] = new FnInitAiState(MS2_1s_InitAiStateSkill06);
            m_pFnInitAiState[68] = new FnInitAiState(MS2_1s_InitAiStateSkill07);
            m_pFnInitAiState[70] = new FnInitAiState(MS2_1s_InitAiStateSkill08);
            m_pFnInitAiState[71] = new FnInitAiState(MS2_1s_InitAiStateSkill09);
            m_pFnInitAiState[73] = new FnInitAiState(MS2_1s_InitAiStateSkill10);
            m_pFnInitAiState[75] = new FnInitAiState(MS2_1s_InitAiStateSkill11);

            // The highest ids, 197 to 203, are registered before the lower blocks. The array
            // length of 204 is what makes 203 the last valid slot.
            m_pFnInitAiState[197] = new FnInitAiState(s_InitAiStateBcWalk);
            m_pFnInitAiState[198] = new FnInitAiState(s_InitAiStateBcWalkOut);
            m_pFnInitAiState[199] = new FnInitAiState(s_InitAiStateBcSkill);
            m_pFnInitAiState[200] = new FnInitAiState(s_InitAiStateBcIdle);
            m_pFnInitAiState[201] = new FnInitAiState(s_InitAiStateBcWeak);
            m_pFnInitAiState[202] = new FnInitAiState(s_InitAiStateBcWeakOut);
            m_pFnInitAiState[203] = new FnInitAiState(s_InitAiStateBcInto);

            // The Fr block covers 146 to 166, with every id in that range assigned.
            m_pFnInitAiState[146] = new FnInitAiState(s_InitAiStateFrJumpin01);
            m_pFnInitAiState[147] = new FnInitAiState(s_InitAiStateFrJumpout01);
            m_pFnInitAiState[148] = new FnInitAiState(s_InitAiStateFrIdle01);
            m_pFnInitAiState[149] = new FnInitAiState(s_InitAiStateFrHitted01);
            m_pFnInitAiState[150] = new FnInitAiState(s_InitAiStateFrRun01);
            m_pFnInitAiState[151] = new FnInitAiState(s_InitAiStateFrRunAfter01);
            m_pFnInitAiState[152] = new FnInitAiState(s_InitAiStateFrAttack01);
            m_pFnInitAiState[153] = new FnInitAiState(s_InitAiStateFrSkill01);
            m_pFnInitAiState[154] = new FnInitAiState(s_InitAiStateFrSkill02);
            m_pFnInitAiState[155] = new FnInitAiState(s_InitAiStateFrSkill03);
            m_pFnInitAiState[156] = new FnInitAiState(s_InitAiStateFrSkill04);
            m_pFnInitAiState[157] = new FnInitAiState(s_InitAiStateFrCharge01);
            m_pFnInitAiState[158] = new FnInitAiState(s_InitAiStateFrRoll01);
            m_pFnInitAiState[159] = new FnInitAiState(s_InitAiStateFrCatch01);
            m_pFnInitAiState[160] = new FnInitAiState(s_InitAiStateFrHorseUp01);
            m_pFnInitAiState[161] = new FnInitAiState(s_InitAiStateFrHorseDown01);
            m_pFnInitAiState[162] = new FnInitAiState(s_InitAiStateFrHorseIdle01);
            m_pFnInitAiState[163] = new FnInitAiState(s_InitAiStateFrHorseRun01);
            // Slot 165 is assigned before 164; the statement order changes nothing about which
            // routine each id gets.
            m_pFnInitAiState[165] = new FnInitAiState(s_InitAiStateFrHorseSkill02);
            m_pFnInitAiState[164] = new FnInitAiState(s_InitAiStateFrHorseSkill01);
            m_pFnInitAiState[166] = new FnInitAiState(s_InitAiStateFrSpecialAttack01);

            // Ids 0 and 1 are the first two slots and hold the always-run and always-walk
            // routines.
            m_pFnInitAiState[0] = new FnInitAiState(s_InitAiStateRunAlways);
            m_pFnInitAiState[1] = new FnInitAiState(s_InitAiStateWalkAlways);

            m_pFnInitAiState[76] = new FnInitAiState(s_InitAiStateMnInto01);
            m_pFnInitAiState[77] = new FnInitAiState(s_InitAiStateMnRun01);
            m_pFnInitAiState[78] = new FnInitAiState(s_InitAiStateMnWalk01);
            m_pFnInitAiState[79] = new FnInitAiState(s_InitAiStateMnBackWalk01);
            m_pFnInitAiState[80] = new FnInitAiState(s_InitAiStateMnAttack01);
            m_pFnInitAiState[81] = new FnInitAiState(s_InitAiStateMnHitted01);

            m_pFnInitAiState[82] = new FnInitAiState(MSB_s_InitAiStateInto01);
            m_pFnInitAiState[83] = new FnInitAiState(MSB_s_InitAiStateWalk01);
            m_pFnInitAiState[84] = new FnInitAiState(MSB_s_InitAiStateSkill01);
            m_pFnInitAiState[85] = new FnInitAiState(MSB_s_InitAiStateHitted01);

            m_pFnInitAiState[86] = new FnInitAiState(MSC_s_InitAiStateInto01);
            m_pFnInitAiState[87] = new FnInitAiState(MSC_s_InitAiStateRun01);
            m_pFnInitAiState[88] = new FnInitAiState(MSC_s_InitAiStateWalk01);
            m_pFnInitAiState[89] = new FnInitAiState(MSC_s_InitAiStateSkill01);
            m_pFnInitAiState[90] = new FnInitAiState(MSC_s_InitAiStateHitted01);

            m_pFnInitAiState[91] = new FnInitAiState(MSD_s_InitAiStateInto01);
            m_pFnInitAiState[92] = new FnInitAiState(MSD_s_InitAiStateRun01);
            m_pFnInitAiState[93] = new FnInitAiState(MSD_s_InitAiStateWalk01);
            m_pFnInitAiState[94] = new FnInitAiState(MSD_s_InitAiStateSkill01);
            m_pFnInitAiState[95] = new FnInitAiState(MSD_s_InitAiStateHitted01);

            m_pFnInitAiState[96] = new FnInitAiState(MSF_s_InitAiStateInto01);
            m_pFnInitAiState[97] = new FnInitAiState(MSF_s_InitAiStateRun01);
            m_pFnInitAiState[98] = new FnInitAiState(MSF_s_InitAiStateWalk01);
            m_pFnInitAiState[99] = new FnInitAiState(MSF_s_InitAiStateSkill01);
            m_pFnInitAiState[100] = new FnInitAiState(MSF_s_InitAiStateHitted01);

            m_pFnInitAiState[101] = new FnInitAiState(MSG_s_InitAiStateInto01);
            m_pFnInitAiState[102] = new FnInitAiState(MSG_s_InitAiStateRun01);
            m_pFnInitAiState[103] = new FnInitAiState(MSG_s_InitAiStateWalk01);
            m_pFnInitAiState[104] = new FnInitAiState(MSG_s_InitAiStateSkill01);
            m_pFnInitAiState[105] = new FnInitAiState(MSG_s_InitAiStateHitted01);

            m_pFnInitAiState[106] = new FnInitAiState(MSH_s_InitAiStateInto01);
            m_pFnInitAiState[107] = new FnInitAiState(MSH_s_InitAiStateRun01);
            m_pFnInitAiState[108] = new FnInitAiState(MSH_s_InitAiStateWalk01);
            m_pFnInitAiState[109] = new FnInitAiState(MSH_s_InitAiStateSkill01);
            m_pFnInitAiState[110] = new FnInitAiState(MSH_s_InitAiStateSkill02);
            m_pFnInitAiState[111] = new FnInitAiState(MSH_s_InitAiStateSkill03);
            m_pFnInitAiState[112] = new FnInitAiState(MSH_s_InitAiStateSkill04);
            m_pFnInitAiState[113] = new FnInitAiState(MSH_s_InitAiStateSkill05);
            m_pFnInitAiState[114] = new FnInitAiState(MSH_s_InitAiStateHitted01);

            m_pFnInitAiState[115] = new FnInitAiState(MSI_s_InitAiStateInto01);
            m_pFnInitAiState[116] = new FnInitAiState(MSI_s_InitAiStateRun01);
            m_pFnInitAiState[117] = new FnInitAiState(MSI_s_InitAiStateWalk01);
            m_pFnInitAiState[118] = new FnInitAiState(MSI_s_InitAiStateSkill01);
            m_pFnInitAiState[119] = new FnInitAiState(MSI_s_InitAiStateHitted01);

            m_pFnInitAiState[120] = new FnInitAiState(MSJ_s_InitAiStateInto01);
            m_pFnInitAiState[121] = new FnInitAiState(MSJ_s_InitAiStateRun01);
            m_pFnInitAiState[122] = new FnInitAiState(MSJ_s_InitAiStateWalk01);
            m_pFnInitAiState[123] = new FnInitAiState(MSJ_s_InitAiStateSkill01);
            m_pFnInitAiState[124] = new FnInitAiState(MSJ_s_InitAiStateHitted01);

            m_pFnInitAiState[125] = new FnInitAiState(MSK_s_InitAiStateInto01);
            m_pFnInitAiState[126] = new FnInitAiState(MSK_s_InitAiStateRun01);
            m_pFnInitAiState[127] = new FnInitAiState(MSK_s_InitAiStateWalk01);
            m_pFnInitAiState[128] = new FnInitAiState(MSK_s_InitAiStateSkill01);
            m_pFnInitAiState[129] = new FnInitAiState(MSK_s_InitAiStateHitted01);

            m_pFnInitAiState[192] = new FnInitAiState(s_InitAiStateThInto01);
            m_pFnInitAiState[193] = new FnInitAiState(s_InitAiStateThRun01);
            m_pFnInitAiState[194] = new FnInitAiState(s_InitAiStateThWalk01);
            m_pFnInitAiState[195] = new FnInitAiState(s_InitAiStateThBackWalk01);
            m_pFnInitAiState[196] = new FnInitAiState(s_InitAiStateThHitted01);

            m_pFnInitAiState[130] = new FnInitAiState(s_InitAiStateMhInto01);
            m_pFnInitAiState[131] = new FnInitAiState(s_InitAiStateMhRun01);
            m_pFnInitAiState[132] = new FnInitAiState(s_InitAiStateMhWalk01);
            m_pFnInitAiState[133] = new FnInitAiState(s_InitAiStateMhBackWalk01);
            m_pFnInitAiState[134] = new FnInitAiState(s_InitAiStateMhAttack01);
            m_pFnInitAiState[135] = new FnInitAiState(s_InitAiStateMhHitted01);
            
            m_pFnInitAiState[136] = new FnInitAiState(s_InitAiStateMdRun01);
            m_pFnInitAiState[137] = new FnInitAiState(s_InitAiStateMdWalk01);
            m_pFnInitAiState[138] = new FnInitAiState(s_InitAiStateMdBackWalk01);
            m_pFnInitAiState[139] = new FnInitAiState(s_InitAiStateMdAttack01);
            m_pFnInitAiState[140] = new FnInitAiState(s_InitAiStateMdHitted01);

            m_pFnInitAiState[141] = new FnInitAiState(s_InitAiStateMcInto01);
            m_pFnInitAiState[142] = new FnInitAiState(s_InitAiStateMcWalk01);
            m_pFnInitAiState[143] = new FnInitAiState(s_InitAiStateMcBackWalk01);
            m_pFnInitAiState[144] = new FnInitAiState(s_InitAiStateMcAttack01);
            m_pFnInitAiState[145] = new FnInitAiState(s_InitAiStateMcHitted01);

            // The Rm block covers 167 to 191, 25 routines, including the horse, victory and flag
            // initializers defined at the top of this class.
            m_pFnInitAiState[167] = new FnInitAiState(s_InitAiStateRmInto01);
            m_pFnInitAiState[168] = new FnInitAiState(s_InitAiStateRmIdle01);
            m_pFnInitAiState[169] = new FnInitAiState(s_InitAiStateRmHitted01);
            m_pFnInitAiState[170] = new FnInitAiState(s_InitAiStateRmRun01);
            m_pFnInitAiState[171] = new FnInitAiState(s_InitAiStateRmRunAfter01);
            m_pFnInitAiState[172] = new FnInitAiState(s_InitAiStateRmAttack01);
            m_pFnInitAiState[173] = new FnInitAiState(s_InitAiStateRmSpecialAttack01);
            m_pFnInitAiState[174] = new FnInitAiState(s_InitAiStateRmSkill01);
            m_pFnInitAiState[175] = new FnInitAiState(s_InitAiStateRmSkill02);
            m_pFnInitAiState[176] = new FnInitAiState(s_InitAiStateRmSkill03);
            m_pFnInitAiState[177] = new FnInitAiState(s_InitAiStateRmSkill04);
            m_pFnInitAiState[178] = new FnInitAiState(s_InitAiStateRmCharge01);
            m_pFnInitAiState[179] = new FnInitAiState(s_InitAiStateRmRoll01);
            m_pFnInitAiState[180] = new FnInitAiState(s_InitAiStateRmCatch01);
            m_pFnInitAiState[181] = new FnInitAiState(s_InitAiStateRmHorseUp01);
            m_pFnInitAiState[182] = new FnInitAiState(s_InitAiStateRmHorseDown01);
            m_pFnInitAiState[183] = new FnInitAiState(s_InitAiStateRmHorseIdle01);
            m_pFnInitAiState[184] = new FnInitAiState(s_InitAiStateRmHorseRun01);
            m_pFnInitAiState[185] = new FnInitAiState(s_InitAiStateRmHorseSkill01);
            m_pFnInitAiState[186] = new FnInitAiState(s_InitAiStateRmHorseSkill02);
            m_pFnInitAiState[187] = new FnInitAiState(s_InitAiStateRmVictory01);
            m_pFnInitAiState[188] = new FnInitAiState(s_InitAiStateRmVictoryIdle01);
            m_pFnInitAiState[189] = new FnInitAiState(s_InitAiStateRmVictoryLevelup01);
            m_pFnInitAiState[190] = new FnInitAiState(s_InitAiStateRmVictoryOut01);
            m_pFnInitAiState[191] = new FnInitAiState(s_InitAiStateRmRobFlag01);
        }

        // Dispatch: the id indexes the table directly and the chosen routine receives this object.
        // No range check is done first, so an id below 0 or above 203 throws
        // IndexOutOfRangeException here.
        m_pFnInitAiState[m_AiStateMachineId.Get()](this);
    }

    /// <summary>
    /// Drops the reference to the current command. UpdateDest writes through m_AiCommand, so
    /// calling it after this, before a new command is assigned, throws NullReferenceException.
    /// </summary>
    public void UnInit()
    {
        m_AiCommand = null;
    }

    /// <summary>
    /// Copies the position of the transform returned by m_FnGetDestTransform into the current
    /// command's m_DestPos. The getter is called again on each call, so both m_AiCommand and that
    /// getter must be non-null whenever this runs.
    /// </summary>
    public void UpdateDest()
    {
        m_AiCommand.m_DestPos = m_csAiCommand.m_FnGetDestTransform().position;
    }

}
