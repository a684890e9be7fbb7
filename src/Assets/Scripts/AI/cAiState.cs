/*
 * Runs boss and enemy AI as a frame-stepped state machine: each state is a generator delegate that
 * is called with the current frame number and either fills and returns the shared m_AiCommand or
 * returns null. Shared helpers carry the timing. When m_iStartFrames is -1, the state's first call
 * records the start frame. Once more than m_iMinFrames frames have passed, the helper stores the
 * next state id, calls InitAiState and at once runs the new m_pFnGenerator. Helpers with Ex in
 * their name, and GeneratorHittedCommon, first ask BeHittedCommon whether a hit should take over.
 * The NMS, NMS_1, NMS_2 and MS2 groups chain these helpers into fixed boss patterns.
 */
using UnityEngine;

public partial class cAiState
{
    /// <summary>
    /// Current state id, held in a cs_Int32; every transition sets it before calling InitAiState,
    /// so InitAiState sees the new id.
    /// </summary>
    public cs_Int32 m_AiStateMachineId = new cs_Int32();
    FnInitAiState[] m_pFnInitAiState;
    /// <summary>
    /// Generator of the current state. Transition code calls it straight after InitAiState, so
    /// whatever is left here at that point produces the command for the same frame.
    /// </summary>
    public FnGenerator m_pFnGenerator;
    public cs_ai_base m_csAiBase;
    public int m_i32AiBaseIndex;
    public int m_i32CallStep;
    /// <summary>
    /// Frame on which the current state's generator first ran, or -1 meaning the state has not
    /// started; every helper treats -1 as its first-call branch and measures elapsed frames as
    /// vFrames - m_iStartFrames.
    /// </summary>
    public int m_iStartFrames;
    /// <summary>
    /// Minimum length of a state: helpers move on only when the elapsed count is strictly greater.
    /// With start 100 and min 30, frames 101 to 130 stay and frame 131 switches.
    /// </summary>
    public int m_iMinFrames;
    /// <summary>
    /// The single command object every generator fills and returns; it is reused across frames, so
    /// fields such as m_DestPos and m_Index carry over unless a helper rewrites them.
    /// </summary>
    public cAiCommand m_AiCommand;
    /// <summary>
    /// Callback bundle through which the state reads the world (transforms, hit, death, range,
    /// skill readiness, enemy counts) and acts on it by looking at targets.
    /// </summary>
    public cs_ai_command m_csAiCommand;
    /// <summary>
    /// Compared with the current frame in the NMS_2 and MS2 walk states, which pick their slot-0
    /// skill only when more than 30 frames have passed since this value.
    /// </summary>
    public int m_i32LastSkillEnableFrame;
    public int m_arena;
    /// <summary>
    /// Set to the exit frame by GeneratorSkillCommon when its state ends; the other skill helpers
    /// here leave it untouched.
    /// </summary>
    public int m_i32LastSkillEndFrame;
    public int m_iMainStateStartFrames;
    /// <summary>
    /// One-shot flag: IsDestChange reports a change once for it and clears it.
    /// </summary>
    public bool m_blForceUpdateDest;

    //---------------------------------------------------
    public cAiState(AI_STATE_MACHINE_ID AiStateMachineId, cs_ai_command csAiCommand, cs_ai_base csAiBase)
    {
        m_AiCommand = new cAiCommand();
        m_csAiCommand = csAiCommand;
        m_AiStateMachineId.Set((int)(AiStateMachineId));
        m_csAiBase = csAiBase;
        // Id and command objects are assigned first, so InitAiState runs against the requested
        // starting state.
        InitAiState();
    }

    //---------------------------------------------------
    bool IsDestChange()
    {
        // The force flag is consumed first, so a forced update is reported exactly once even if
        // nothing has moved.
        if (m_blForceUpdateDest == true)
        {
            m_blForceUpdateDest = false;
            return true;
        }
        
        Transform csTransform = m_csAiCommand.m_FnGetTransform();
        Transform csDestTransform = m_csAiCommand.m_FnGetDestTransform();
        // Self and destination being the same transform means there is nothing to chase, so no
        // change is reported.
        if (csTransform == csDestTransform)
        {
            return false;
        }
        // Only x and z are compared, by exact float equality, so height never counts. Any gap
        // between the AI's own position and the stored m_DestPos reports a change.
        if (csTransform.position.x != m_AiCommand.m_DestPos.x || csTransform.position.z != m_AiCommand.m_DestPos.z)
        {
            return true;
        }
        // A change is also reported when the destination transform no longer sits on the stored
        // m_DestPos.
        if (csDestTransform.position.x != m_AiCommand.m_DestPos.x || csDestTransform.position.z != m_AiCommand.m_DestPos.z)
        {
            return true;
        }
        return false;
    }

    //---------------------------------------------------
    cAiCommand GeneratorIntoCommon(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId)
    {
        // First call: turn toward the enemy once and issue INTO.
        if (m_iStartFrames == -1)
        {
            m_csAiCommand.m_FnLookatEnemy();
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
            return m_AiCommand;
        }

        // Waiting frames return null; after the minimum duration the state switches.
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            // The new state's generator runs in this same call, so the frame that ends one state
            // also yields the next state's first command.
            return m_pFnGenerator(vFrames);
        }
        return null;
    }

    //---------------------------------------------------
    cAiCommand BeHittedCommon(int vFrames, AI_STATE_MACHINE_ID AiStateMachineId, FnGenerator pFnGenerator)
    {
        // Ex helpers call this before anything else, so a hit interrupts the state on any frame,
        // including its first. m_iMinFrames and m_pFnGenerator are written after InitAiState, so
        // the duration from m_FnGetHittedFrames(0) and the supplied generator are what stay in
        // force.
        if (m_csAiCommand.m_FnIsBeHitted() != 0)
        {
            m_AiStateMachineId.Set((int)AiStateMachineId);
            InitAiState();
            m_iMinFrames = m_csAiCommand.m_FnGetHittedFrames(0);
            m_pFnGenerator = pFnGenerator;
            return m_pFnGenerator(vFrames);
        }
        // Null tells the caller there was no hit and it should go on with its own logic.
        return null;
    }

    //---------------------------------------------------
    cAiCommand GeneratorWalkCommonEx(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, int iIndex, AI_STATE_MACHINE_ID AiStateMachineIdHitted, FnGenerator pFnGeneratorHitted)
    {
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineIdHitted, pFnGeneratorHitted);
        if(pAiCommand != null) return pAiCommand;
        
        // The first frame only records the start and refreshes the destination; m_AiCommandID
        // keeps whatever value the shared command already had.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            UpdateDest();
            return m_AiCommand;
        }

        // Keeps walking while the skill in slot iIndex cannot be cast or the minimum time has not
        // passed, and switches only when both conditions are met. Example: start 200, min 60: up
        // to frame 260 it always walks, and after that it walks until the skill becomes castable.
        if(m_csAiCommand.m_FnCastSkillEnable(iIndex) == 0 || vFrames - m_iStartFrames <= m_iMinFrames)
        {
            UpdateDest();
            m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
        }
        else
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
            
        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorWalkCommon(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, int iIndex)
    {
        // Same as GeneratorWalkCommonEx without the hit check, so a hit cannot interrupt states
        // built on it.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            UpdateDest();
            return m_AiCommand;
        }

        if (m_csAiCommand.m_FnCastSkillEnable(iIndex) == 0 || vFrames - m_iStartFrames <= m_iMinFrames)
        {
            UpdateDest();
            m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
        }
        else
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorWalkCommonMnEx(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId01, AI_STATE_MACHINE_ID vNextStateMachineId02, int iIndex, AI_STATE_MACHINE_ID AiStateMachineIdHitted, FnGenerator pFnGeneratorHitted)
    {
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineIdHitted, pFnGeneratorHitted);
        if (pAiCommand != null) return pAiCommand;

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            UpdateDest();
            return m_AiCommand;
        }

        // The castability test reads the slot stored in m_AiCommand.m_Index.
        if (m_csAiCommand.m_FnCastSkillEnable(m_AiCommand.m_Index) == 0 || (vFrames - m_iStartFrames <= m_iMinFrames))
        {
            // While still walking, being outside walk range with the animation stopped leaves
            // early for vNextStateMachineId01; otherwise it keeps walking toward the refreshed
            // destination.
            if (m_csAiCommand.m_FnIsWalkRange() == 0 && m_csAiCommand.m_FnIsAnimationStop() != 0)
            {
                m_AiStateMachineId.Set((int)(vNextStateMachineId01));
                InitAiState();
                return m_pFnGenerator(vFrames);
            }

            UpdateDest();
            m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
        }
        else
        {
            // Skill castable and minimum time passed: go to vNextStateMachineId02.
            m_AiStateMachineId.Set((int)(vNextStateMachineId02));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }

        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorRunCommonMnEx(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId01, AI_STATE_MACHINE_ID vNextStateMachineId02, int iIndex, AI_STATE_MACHINE_ID AiStateMachineIdHitted, FnGenerator pFnGeneratorHitted)
    {
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineIdHitted, pFnGeneratorHitted);
        if (pAiCommand != null) return pAiCommand;

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            UpdateDest();
            return m_AiCommand;
        }

        if (m_csAiCommand.m_FnCastSkillEnable(m_AiCommand.m_Index) == 0 || vFrames - m_iStartFrames <= m_iMinFrames)
        {
            // The early exit is the reverse of the walk variant's: inside walk range with the
            // animation still playing hands over to vNextStateMachineId01, and otherwise it keeps
            // issuing RUN.
            if (m_csAiCommand.m_FnIsWalkRange() != 0 && m_csAiCommand.m_FnIsAnimationStop() == 0)
            {
                m_AiStateMachineId.Set((int)(vNextStateMachineId01));
                InitAiState();
                return m_pFnGenerator(vFrames);
            }

            UpdateDest();
            m_AiCommand.m_AiCommandID = AI_COMMAND.RUN;
        }
        else
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId02));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }

        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorSkillCommon(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId)
    {
        // The first frame issues CAST_SKILL with whatever m_Index the shared command already
        // holds, so the chosen slot goes out once.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            return m_AiCommand;
        }

        // The exit frame is stored in m_i32LastSkillEndFrame before handing over.
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            m_i32LastSkillEndFrame = vFrames;
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else
        {
            // Later frames keep CAST_SKILL but set m_Index to -1, so the skill index travels only
            // on the first frame; the destination keeps updating meanwhile.
            UpdateDest();
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            m_AiCommand.m_Index = -1;
        }

        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorSkillCommonEx(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, AI_STATE_MACHINE_ID AiStateMachineIdHitted, FnGenerator pFnGeneratorHitted)
    {
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineIdHitted, pFnGeneratorHitted);
        if (pAiCommand != null) return pAiCommand;

        // Same timing as GeneratorSkillCommon behind a hit check, but it does not record
        // m_i32LastSkillEndFrame.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            return m_AiCommand;
        }
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else
        {
            UpdateDest();
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            m_AiCommand.m_Index = -1;
        }

        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorSkillCommonExTwo(int vFrames, int vNext, AI_STATE_MACHINE_ID vNextStateMachineId, AI_STATE_MACHINE_ID AiStateMachineIdHitted, FnGenerator pFnGeneratorHitted)
    {
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineIdHitted, pFnGeneratorHitted);
        if (pAiCommand != null) return pAiCommand;

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else
        {
            UpdateDest();
            // Turns toward the enemy on exactly one frame, when the elapsed count equals vNext.
            // With vNext 20 and start 300 that is frame 320, and only if that frame falls within
            // the minimum duration.
            if (vFrames - m_iStartFrames == vNext)
            {
                m_csAiCommand.m_FnLookatEnemy();
            }

            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            m_AiCommand.m_Index = -1;
        }
        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorSkillCommonExF(int vFrames, int vFront, int vNext, AI_STATE_MACHINE_ID vNextStateMachineId, AI_STATE_MACHINE_ID AiStateMachineIdHitted, FnGenerator pFnGeneratorHitted)
    {
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineIdHitted, pFnGeneratorHitted);
        if (pAiCommand != null) return pAiCommand;

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else
        {
            UpdateDest();
            // Faces the enemy on every frame whose elapsed count lies in the inclusive range
            // vFront to vNext; vFront 5 and vNext 15 give 11 frames of facing.
            if (vFrames - m_iStartFrames >= vFront && vFrames - m_iStartFrames <= vNext)
            {
                m_csAiCommand.m_FnLookatEnemy();
            }

            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            m_AiCommand.m_Index = -1;
        }
        return m_AiCommand;
    }

    //-----------------------------MS---------------------------
    cAiCommand GeneratorWalkCommonMs(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, int iIndex)
    {
        // The Ms walk ignores the tracked destination and writes the fixed point (0, 0, -8) on the
        // first and on every later frame.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_DestPos.z = -8.0f;
            m_AiCommand.m_DestPos.y = 0.0f;
            m_AiCommand.m_DestPos.x = 0.0f;

            return m_AiCommand;
        }

        // Same exit rule as GeneratorWalkCommon: skill in slot iIndex castable and minimum time
        // passed.
        if (m_csAiCommand.m_FnCastSkillEnable(iIndex) == 0 || vFrames - m_iStartFrames <= m_iMinFrames)
        {
            m_AiCommand.m_DestPos.z = -8.0f;
            m_AiCommand.m_DestPos.y = 0.0f;
            m_AiCommand.m_DestPos.x = 0.0f;
            m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
        }
        else
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }

        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorSkillCommonMs(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, int vTurn, int vBack)
    {
        // Unlike GeneratorSkillCommon, this helper never calls UpdateDest and never records the
        // end frame.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else
        {

            // For elapsed counts up to vTurn the AI keeps facing the enemy. On the single frame
            // where the count equals vBack, it turns once toward (0, 0, -8). That turn happens
            // only if vBack does not exceed m_iMinFrames, because the state ends once the count
            // passes it. A vTurn of -1 turns off enemy facing for any count of zero or more.
            if (vFrames - m_iStartFrames <= vTurn)
            {
                m_csAiCommand.m_FnLookatEnemy();
            }
            else if (vFrames - m_iStartFrames == vBack)
            {
                m_csAiCommand.m_FnLookAtPoint(0.0f, 0.0f, -8.0f);
            }

            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            m_AiCommand.m_Index = -1;
        }

        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorWalkCommonMsEx(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, int iIndex, AI_STATE_MACHINE_ID AiStateMachineIdHitted, FnGenerator pFnGeneratorHitted)
    {
        // GeneratorWalkCommonMs preceded by a hit check.
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineIdHitted, pFnGeneratorHitted);
        if (pAiCommand != null) return pAiCommand;

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_DestPos.z = -8.0f;
            m_AiCommand.m_DestPos.y = 0.0f;
            m_AiCommand.m_DestPos.x = 0.0f;

            return m_AiCommand;
        }

        if (m_csAiCommand.m_FnCastSkillEnable(iIndex) == 0 || vFrames - m_iStartFrames <= m_iMinFrames)
        {
            m_AiCommand.m_DestPos.z = -8.0f;
            m_AiCommand.m_DestPos.y = 0.0f;
            m_AiCommand.m_DestPos.x = 0.0f;
            m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
        }
        else
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }

        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorSkillCommonMsEx(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, AI_STATE_MACHINE_ID AiStateMachineIdHitted, FnGenerator pFnGeneratorHitted, int vTurn, int vBack)
    {
        // GeneratorSkillCommonMs preceded by a hit check; the turn timing works the same way.
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineIdHitted, pFnGeneratorHitted);
        if (pAiCommand != null) return pAiCommand;

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else
        {
            if (vFrames - m_iStartFrames <= vTurn)
            {
                m_csAiCommand.m_FnLookatEnemy();
            }
            else if (vFrames - m_iStartFrames == vBack)
            {
                m_csAiCommand.m_FnLookAtPoint(0.0f, 0.0f, -8.0f);
            }

            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            m_AiCommand.m_Index = -1;
        }

        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorWeakCommon(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.WEAK;
            return m_AiCommand;
        }

        // Tests for exactly 1, not for any nonzero value. While caught, the minimum-duration exit
        // is suspended. The state yields DEAD once the animation has stopped and the AI is dead,
        // and returns null on every other frame.
        if (m_csAiCommand.m_FnIsBeCatched() == 1)
        {		
            if (m_csAiCommand.m_FnIsAnimationStop()!= 0 && m_csAiCommand.m_FnIsDead() != 0)
            {
                m_AiCommand.m_AiCommandID = AI_COMMAND.DEAD;
                return m_AiCommand;
            }
        }
        else
        {
            // Not caught: leave once the minimum time has passed.
            if (vFrames - m_iStartFrames > m_iMinFrames)
            {
			    m_AiStateMachineId.Set((int)(vNextStateMachineId));
                InitAiState();
                return m_pFnGenerator(vFrames);
            }
        }

        return null;
    }

    //---------------------------------------------------
    cAiCommand GeneratorWeakOutCommon(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId)
    {
        // Issues WEAKOUT once, returns null while waiting, then hands over after m_iMinFrames.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.WEAKOUT;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    //---------------------------------------------------
    cAiCommand GeneratorAttackCommonEx(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, AI_STATE_MACHINE_ID AiStateMachineId, FnGenerator pFnGenerator)
    {
        // The third and fourth parameters are the hitted state and its generator, passed on to
        // BeHittedCommon.
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineId, pFnGenerator);
        if (pAiCommand != null) return pAiCommand;

        // ATTACK is issued only on the first frame; waiting frames return null.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.ATTACK;
            return m_AiCommand;
        }
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    //---------------------------------------------------
    cAiCommand GeneratorHittedCommon(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId, AI_STATE_MACHINE_ID AiStateMachineId, FnGenerator pFnGenerator)
    {
        // A new hit while already hitted re-enters the hitted state through BeHittedCommon,
        // reading the hit duration again.
        cAiCommand pAiCommand = BeHittedCommon(vFrames, AiStateMachineId, pFnGenerator);
        if (pAiCommand != null) return pAiCommand;

        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HITTED;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            // When time is up and the AI is dead, DEAD is returned instead of switching; since the
            // state does not change, this repeats on every later call.
            if(m_csAiCommand.m_FnIsDead() != 0)
            {
                m_AiCommand.m_AiCommandID = AI_COMMAND.DEAD;
                return m_AiCommand;
            }
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    //---------------------------------------------------
    cAiCommand GeneratorHittedCommonMS(int vFrames, AI_STATE_MACHINE_ID vNextStateMachineId)
    {
        // Same as GeneratorHittedCommon without the hit check, so further hits do not re-enter
        // this state.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HITTED;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            if (m_csAiCommand.m_FnIsDead() != 0)
            {
                m_AiCommand.m_AiCommandID = AI_COMMAND.DEAD;
                return m_AiCommand;
            }
            m_AiStateMachineId.Set((int)(vNextStateMachineId));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    //---------------------------------------------------
    cAiCommand GeneratorRunAlways(int vFrames)
    {
        // Never ends by itself: after the first frame it refreshes the destination and issues RUN
        // on every call, with no hit check.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            UpdateDest();
            return m_AiCommand;
        }

        UpdateDest();
        m_AiCommand.m_AiCommandID = AI_COMMAND.RUN;     
        return m_AiCommand;
    }

    //---------------------------------------------------
    cAiCommand GeneratorWalkAlways(int vFrames)
    {
        // Walking counterpart of GeneratorRunAlways.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            UpdateDest();
            return m_AiCommand;
        }

        UpdateDest();
        m_AiCommand.m_AiCommandID = AI_COMMAND.WALK;
        return m_AiCommand;
    }


    //-------------------------------CP----------------------------------
    cAiCommand NMS_GeneratorBossInto01(int vFrames)
    {
        // Unlike GeneratorIntoCommon, it does not turn toward the enemy, and the next state is
        // fixed to NMS_WALK01.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
            return m_AiCommand;
        }
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(AI_STATE_MACHINE_ID.NMS_WALK01));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        return null;
    }

    cAiCommand NMS_GeneratorWalk01(int vFrames)
    {
        // Walks to (0, 0, -8) until skill slot 0 is castable, then goes to NMS_SKILL01; a hit here
        // or during that skill goes to NMS_HITTED01.
        return GeneratorWalkCommonMsEx(vFrames, AI_STATE_MACHINE_ID.NMS_SKILL01, 0, AI_STATE_MACHINE_ID.NMS_HITTED01, NMS_GeneratorHitted01);
    }

    cAiCommand NMS_GeneratorSkill01(int vFrames)
    {
        // Faces the enemy for elapsed counts up to 10, turns toward (0, 0, -8) at count 90, then
        // returns to NMS_WALK01.
        return GeneratorSkillCommonMsEx(vFrames, AI_STATE_MACHINE_ID.NMS_WALK01, AI_STATE_MACHINE_ID.NMS_HITTED01, NMS_GeneratorHitted01, 10, 90);
    }

    cAiCommand NMS_GeneratorHitted01(int vFrames)
    {
        // After a hit, the AI follows up with NMS_SKILL02 unless it is dead.
        return GeneratorHittedCommonMS(vFrames, AI_STATE_MACHINE_ID.NMS_SKILL02);
    }

    cAiCommand NMS_GeneratorWalk02(int vFrames)
    {
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_SKILL02, 1);
    }

    cAiCommand NMS_GeneratorSkill02(int vFrames)
    {
        // A turn argument of -1 means no enemy facing, leaving only the turn toward (0, 0, -8) at
        // elapsed count 130 before going back to NMS_WALK01.
        return GeneratorSkillCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_WALK01, -1, 130);
    }
 
    //-----------------------------NMS_1----------------------------
    cAiCommand NMS_1GeneratorBossInto01(int vFrames)
    {
        // After this entry, NMS_1 runs a fixed loop of seven walk and skill pairs, WALK01 through
        // SKILL07 and back to WALK01, and none of them checks for hits.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
            return m_AiCommand;
        }
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(AI_STATE_MACHINE_ID.NMS_1WALK01));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        return null;
    }

    cAiCommand NMS_1GeneratorWalk01(int vFrames)
    {
        // Slot-0 walks end in the turning skill helper with 10 and 91. Slot-1 and slot-2 walks end
        // in GeneratorSkillCommon, which refreshes the destination and records the end frame.
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1SKILL01, 0);
    }

    cAiCommand NMS_1GeneratorSkill01(int vFrames)
    {
        return GeneratorSkillCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1WALK02, 10, 91);
    }

    cAiCommand NMS_1GeneratorWalk02(int vFrames)
    {
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1SKILL02, 0);
    }

    cAiCommand NMS_1GeneratorSkill02(int vFrames)
    {
        return GeneratorSkillCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1WALK03, 10, 91);
    }

    cAiCommand NMS_1GeneratorWalk03(int vFrames)
    {
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1SKILL03, 1);
    }

    cAiCommand NMS_1GeneratorSkill03(int vFrames)
    {
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.NMS_1WALK04);
    }

    cAiCommand NMS_1GeneratorWalk04(int vFrames)
    {
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1SKILL04, 0);
    }

    cAiCommand NMS_1GeneratorSkill04(int vFrames)
    {
        return GeneratorSkillCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1WALK05, 10, 91);
    }

    cAiCommand NMS_1GeneratorWalk05(int vFrames)
    {
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1SKILL05, 1);
    }

    cAiCommand NMS_1GeneratorSkill05(int vFrames)
    {
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.NMS_1WALK06);
    }

    cAiCommand NMS_1GeneratorWalk06(int vFrames)
    {
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1SKILL06, 0);
    }

    cAiCommand NMS_1GeneratorSkill06(int vFrames)
    {
        return GeneratorSkillCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1WALK07, 10, 91);
    }

    cAiCommand NMS_1GeneratorWalk07(int vFrames)
    {
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_1SKILL07, 2);
    }

    cAiCommand NMS_1GeneratorSkill07(int vFrames)
    {
        // Closes the loop back to NMS_1WALK01.
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.NMS_1WALK01);
    }

    //-----------------------------NMS_2----------------------------
    cAiCommand NMS_2GeneratorBossInto01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
            return m_AiCommand;
        }
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(AI_STATE_MACHINE_ID.NMS_2WALK01));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        return null;
    }

    cAiCommand NMS_2GeneratorWalk01(int vFrames)
    {
        // This test runs again on every frame. If more than 30 frames have passed since
        // m_i32LastSkillEnableFrame and m_FnGetEnemyNum(9.0f) counts at least one enemy, the walk
        // targets slot 0 and NMS_2SKILL01; otherwise it targets slot 1 and NMS_2SKILL02. Both
        // branches share m_iStartFrames, so a switch between them mid-walk keeps the timer and
        // only changes which skill ends it. Example: last frame 500, frame 531 gives a gap of 31.
        if (vFrames - m_i32LastSkillEnableFrame > 30 && m_csAiCommand.m_FnGetEnemyNum(9.0f) > 0)
        {
            return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2SKILL01, 0);
        }
        else
        {
            return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2SKILL02, 1);
        }
    }

    cAiCommand NMS_2GeneratorSkill01(int vFrames)
    {
        return GeneratorSkillCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2WALK02, 10, 91);
    }

    cAiCommand NMS_2GeneratorSkill02(int vFrames)
    {
        // Both branches of NMS_2WALK01 lead to NMS_2WALK02 once their skill finishes.
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.NMS_2WALK02);
    }

    cAiCommand NMS_2GeneratorWalk02(int vFrames)
    {
        if (vFrames - m_i32LastSkillEnableFrame > 30 && m_csAiCommand.m_FnGetEnemyNum(9.0f) > 0)
        {
            return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2SKILL03, 0);
        }
        else
        {
            return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2SKILL04, 1);
        }
    }

    cAiCommand NMS_2GeneratorSkill03(int vFrames)
    {
        return GeneratorSkillCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2WALK03, 10, 91);
    }

    cAiCommand NMS_2GeneratorSkill04(int vFrames)
    {
        // Goes back to NMS_2WALK02, so that walk repeats until its slot-0 branch is taken and
        // NMS_2SKILL03 moves on to NMS_2WALK03.
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.NMS_2WALK02);
    }

    cAiCommand NMS_2GeneratorWalk03(int vFrames)
    {
        // A walk with a single choice on slot 2, leading to NMS_2SKILL05 and then NMS_2WALK04.
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2SKILL05, 2);
    }

    cAiCommand NMS_2GeneratorSkill05(int vFrames)
    {
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.NMS_2WALK04);
    }

    cAiCommand NMS_2GeneratorWalk04(int vFrames)
    {
        if (vFrames - m_i32LastSkillEnableFrame > 30 && m_csAiCommand.m_FnGetEnemyNum(9.0f) > 0)
        {
            return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2SKILL06, 0);
        }
        else
        {
            return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2SKILL07, 1);
        }
    }

    cAiCommand NMS_2GeneratorSkill06(int vFrames)
    {
        return GeneratorSkillCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2WALK05, 10, 91);
    }

    cAiCommand NMS_2GeneratorSkill07(int vFrames)
    {
        // Goes back to NMS_2WALK04, so that walk repeats until the slot-0 branch leads on through
        // NMS_2SKILL06.
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.NMS_2WALK04);
    }

    cAiCommand NMS_2GeneratorWalk05(int vFrames)
    {
        return GeneratorWalkCommonMs(vFrames, AI_STATE_MACHINE_ID.NMS_2SKILL08, 2);
    }

    cAiCommand NMS_2GeneratorSkill08(int vFrames)
    {
        // Closes the NMS_2 cycle back to NMS_2WALK01.
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.NMS_2WALK01);
    }

    //-----------------------------MS_2-----------------------------------
    cAiCommand MS2_GeneratorBossInto01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.INTO;
            return m_AiCommand;
        }
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((int)(AI_STATE_MACHINE_ID.MS2_WALK01));
            InitAiState();
            return m_pFnGenerator(vFrames);
        }
        return null;
    }

    cAiCommand MS2_GeneratorWalk01(int vFrames)
    {
        // Same choice as the NMS_2 walks, but with a 4.0 radius and built on GeneratorWalkCommon,
        // so the walk follows the refreshed destination rather than the fixed point.
        if (vFrames - m_i32LastSkillEnableFrame > 30 && m_csAiCommand.m_FnGetEnemyNum(4.0f) > 0)
        {
            return GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL01, 0);
        }
        else
        {
            return GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL02, 1);
        }
    }

    cAiCommand MS2_GeneratorSkill01(int vFrames)
    {
        // Both opening MS2 skills lead to MS2_WALK02.
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK02);
    }

    cAiCommand MS2_GeneratorSkill02(int vFrames)
    {
        return GeneratorSkillCommon(vFrames, AI_STATE_MACHINE_ID.MS2_WALK02);
    }

    cAiCommand MS2_GeneratorWalk02(int vFrames)
    {
        // Under the same 30-frame and enemy-count test, slot 0 leads to MS2_SKILL03 and slot 1 to
        // MS2_SKILL04.
        if (vFrames - m_i32LastSkillEnableFrame > 30 && m_csAiCommand.m_FnGetEnemyNum(4.0f) > 0)
        {
            return GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL03, 0);
        }
        else
        {
            return GeneratorWalkCommon(vFrames, AI_STATE_MACHINE_ID.MS2_SKILL04, 1);
        }
    }
}
