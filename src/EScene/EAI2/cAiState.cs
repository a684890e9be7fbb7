/*
 * Frame-driven generators for each AI state of an actor, each called with the current frame count
 * and returning a cAiCommand or null. Every generator shares one shape: the first call after a
 * state is initialized (m_iStartFrames == -1) stamps the start frame and emits the state's
 * command. Later calls compare the elapsed frames with m_iMinFrames, consult the m_csAiCommand
 * callbacks and ProcessInput, and may move to another state by setting m_AiStateMachineId, calling
 * InitAiState and then invoking m_pFnGenerator for the same frame. m_AiCommand, m_iStartFrames,
 * m_iMinFrames and m_i32LastSkillEnableFrame are shared by all generators, so a transition carries
 * the command object and the skill cooldown forward. The static initializers at the end prepare
 * those shared fields for the NMS_ states through s_InitAiStateCommon.
 */
using System;
using UnityEngine;

public partial class cAiState
{
    #region Mode: Horse
    /// <summary>
    /// Runs the roll for m_iMinFrames frames. Once that many have passed, input handled by
    /// ProcessInput takes priority; otherwise the state switches to RM_RUN01, heading 5 units ahead
    /// along the facing in the XZ plane.
    /// </summary>
    cAiCommand GeneratorRmRoll01(int vFrames)
    {
        // -1 is the sentinel that s_InitAiStateCommon writes, so the first call after entry
        // records the start frame and emits ROLL once.
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.ROLL;
            return m_AiCommand;
        }

        // The test is strictly greater. With start 100 and m_iMinFrames 30, frames 101 to 130
        // return null and frame 131 leaves the roll.
        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }

            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_RUN01);

            // InitAiState runs before the destination is written, so the point set below is put in
            // place after whatever the init step does.
            this.InitAiState();

            // The destination keeps the current height and moves only in X and Z. Position (10, 0,
            // 3) facing (0, 0, 1) gives (10, 0, 8).
            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 5.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 5.0f;

            // Handing the same frame to the newly installed generator lets the next state emit its
            // first command now rather than one frame later.
            return m_pFnGenerator(vFrames);
        }

        return null;
    }
    /// <summary>
    /// Holds the catch for m_iMinFrames frames, then releases the caught target and runs 5 units
    /// ahead under RM_RUN01. Unlike the roll, it does not poll ProcessInput while waiting.
    /// </summary>
    cAiCommand GeneratorRmCatch01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CATCH;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            // m_Index still holds the catch target here. It is read before InitAiState, because
            // state initialization such as s_InitAiStateCommon rewrites m_Index.
            m_csAiCommand.m_FnCatchEnd(m_AiCommand.m_Index);
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_RUN01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 5.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 5.0f;

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// Mounting lasts m_iMinFrames frames and then settles into RM_HORSEIDLE01, with a destination
    /// 1000 units ahead along the facing in X and Z.
    /// </summary>
    cAiCommand GeneratorRmHorseUp01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_UP;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_HORSEIDLE01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 1000.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 1000.0f;

            return m_pFnGenerator(vFrames);
        }


        return null;
    }

    /// <summary>
    /// Each frame after the first picks one of three outcomes in priority order. A nonzero
    /// horse-attack check restarts this same state with a destination 1000 units ahead. Role AI
    /// equal to 1 with enemies counted within 16.0 switches to FR_HORSERUN01 while still inside
    /// m_iMinFrames. Otherwise only ProcessInput can produce a command.
    /// </summary>
    cAiCommand GeneratorRmHorseIdle01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_IDLE;
            return m_AiCommand;
        }

        // Setting RM_HORSEIDLE01 again re-initializes this state, so the start frame is reset and
        // the window for the run check below restarts.
        if (m_csAiCommand.m_FnHorseAttackEnable(0) != 0)
        {
            //Horse Attack
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_HORSEIDLE01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 1000.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 1000.0f;

            return m_pFnGenerator(vFrames);
        }
        else if ((m_csAiCommand.m_FnRoleAiEnable(0) == 1) &&
                 (vFrames - m_iStartFrames <= m_iMinFrames) &&
                 (m_csAiCommand.m_FnGetEnemyTotalNum(16.0f) > 0))
        {
            //Run
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSERUN01);
            
            // Reached only when role AI returns exactly 1, no more than m_iMinFrames frames have
            // elapsed, and at least one enemy is counted within 16.0. Past that window the idle
            // waits on the attack check or input alone.
            this.UpdateDest();

            this.InitAiState();

            return m_pFnGenerator(vFrames);
        }
        else
        {
            //Idle
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }

    /// <summary>
    /// Same run test as the horse idle state, without the attack branch. Within the window, with
    /// role AI on and enemies near, FR_HORSERUN01 takes over with a fresh destination; otherwise
    /// input is polled.
    /// </summary>
    cAiCommand GeneratorRmHorseRun01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_RUN;
            return m_AiCommand;
        }

        // Both RM_ horse states hand the mounted actor to FR_HORSERUN01, so the run logic there
        // decides attacks and skills.
        if ((m_csAiCommand.m_FnRoleAiEnable(0) == 1) &&
            (vFrames - m_iStartFrames <= m_iMinFrames) &&
            (m_csAiCommand.m_FnGetEnemyTotalNum(16.0f) > 0))
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSERUN01);

            this.UpdateDest();

            this.InitAiState();

            return m_pFnGenerator(vFrames);
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }

    /// <summary>
    /// Plays the horse skill for m_iMinFrames frames while still accepting input, then returns to
    /// RM_HORSEIDLE01 facing a point 1000 units ahead.
    /// </summary>
    cAiCommand GeneratorRmHorseSkill01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_SKILL;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_HORSEIDLE01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 1000.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 1000.0f;

            return m_pFnGenerator(vFrames);
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }

    /// <summary>
    /// Same flow and the same HORSE_SKILL command as GeneratorRmHorseSkill01; the two differ only
    /// in the state id that leads here.
    /// </summary>
    cAiCommand GeneratorRmHorseSkill02(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_SKILL;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_HORSEIDLE01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 1000.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 1000.0f;

            return m_pFnGenerator(vFrames);
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }

    /// <summary>
    /// Dismount lasts m_iMinFrames frames and then returns to RM_IDLE01, with no new destination
    /// and no input polling in the meantime.
    /// </summary>
    cAiCommand GeneratorRmHorseDown01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_DOWN;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_IDLE01);

            this.InitAiState();

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// Both victory poses end in RM_VICTORY_OUT01 after m_iMinFrames frames and ignore input until
    /// then.
    /// </summary>
    cAiCommand GeneratorRmVictory01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.VICTORY;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_VICTORY_OUT01);

            this.InitAiState();

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// Same as GeneratorRmVictory01, emitting VICTORY_LEVELUP instead.
    /// </summary>
    cAiCommand GeneratorRmVictoryLevelup01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.VICTORY_LEVELUP;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_VICTORY_OUT01);

            this.InitAiState();

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// Unlike the other victory states, this one polls input while the pose is held, so
    /// ProcessInput can cut it short before RM_VICTORY_OUT01.
    /// </summary>
    cAiCommand GeneratorRmVictoryIdle01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.VICTORY_IDLE;
            return m_AiCommand;
        }
        else if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_VICTORY_OUT01);

            this.InitAiState();

            return m_pFnGenerator(vFrames);
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }

    /// <summary>
    /// Emits VICTORY_OUT once and then returns null on every later call. Nothing in this generator
    /// moves to another state.
    /// </summary>
    cAiCommand GeneratorRmVictoryOut01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.VICTORY_OUT;
            return m_AiCommand;
        }

        return null;
    }
    /// <summary>
    /// ROB_FLAG is emitted once. Afterwards only ProcessInput can produce a command, with no time
    /// limit.
    /// </summary>
    cAiCommand GeneratorRmRobFlag01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.ROB_FLAG;
            return m_AiCommand;
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }
    #endregion

    #region Mode: Normal Free Run
    /// <summary>
    /// After m_iMinFrames frames, the landing state depends on the horse-up check. A nonzero result
    /// continues mounted in FR_HORSEIDLE01; zero falls back to FR_IDLE01.
    /// </summary>
    cAiCommand GeneratorFrJumpin01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.JUMPIN;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            if (m_csAiCommand.m_FnHorseUpEnable(0) != 0)
            {
                m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSEIDLE01);
            }
            else
            {
                m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_IDLE01);
            }

            this.InitAiState();

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// Emits JUMPOUT once and returns null afterwards, with no timed exit.
    /// </summary>
    cAiCommand GeneratorFrJumpout01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.JUMPOUT;
            return m_AiCommand;
        }

        return null;
    }

    /// <summary>
    /// The first call only records the start frame and refreshes the destination, returning
    /// m_AiCommand with whatever command id initialization left in it. Later frames check input,
    /// then a hit, then a run if the destination changed and running is allowed. If none of these
    /// applies, the state emits IDLE.
    /// </summary>
    cAiCommand GeneratorFrIdle01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;

            this.UpdateDest();

            return m_AiCommand;
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
            else
            {
                // BeHittedCommon is given FR_HITTED01 and GeneratorFrHitted01 as the hit state. A
                // non-null result wins over the run and idle branches.
                pAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.FR_HITTED01, GeneratorFrHitted01);

                if (pAiCommand != null)
                {
                    return pAiCommand;
                }
                else if ((this.IsDestChange() == true) &&
                         (m_csAiCommand.m_FnRunEnable(0) != 0))
                {
                    // Running requires both a changed destination and a nonzero run check; with
                    // either missing, the actor stays idle.
                    m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUN01);

                    this.UpdateDest();

                    this.InitAiState();

                    return m_pFnGenerator(vFrames);

                }
                else
                {
                    // The destination is refreshed on every idle frame, and the IDLE command is
                    // returned each time rather than null.
                    this.UpdateDest();

                    m_AiCommand.m_AiCommandID = AI_COMMAND.IDLE;
                    return m_AiCommand;
                }
            }
        }
    }

    /// <summary>
    /// Delegates to GeneratorHittedCommon, with FR_IDLE01 as the state to go to afterwards and
    /// FR_HITTED01 plus this same generator for a repeated hit. Its result, null included, is
    /// returned unchanged.
    /// </summary>
    cAiCommand GeneratorFrHitted01(int vFrames)
    {
        //With no AI
        cAiCommand pAiCommand = this.GeneratorHittedCommon(vFrames, AI_STATE_MACHINE_ID.FR_IDLE01, AI_STATE_MACHINE_ID.FR_HITTED01, GeneratorFrHitted01);

        if (pAiCommand != null)
        {
            return pAiCommand;
        }

        return null;
    }
    
    /// <summary>
    /// Inside the m_iMinFrames window, each frame tries in order: input, a special attack, the two
    /// skills, a basic attack, the stop range and a destination change. When none fires, the state
    /// keeps emitting RUN. Once the window has passed, the state restarts itself, which resets
    /// m_iStartFrames and opens a new window.
    /// </summary>
    cAiCommand GeneratorFrRun01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            // No command id is set on entry; the first frame returns m_AiCommand as initialization
            // left it.
            m_iStartFrames = vFrames;
            return m_AiCommand;
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
            else if (vFrames - m_iStartFrames <= m_iMinFrames)
            {
                // Special attack cooldown needs more than 45 frames since the last skill, more
                // than one enemy counted within 8.0, and a nonzero special attack check. With the
                // last skill at frame 1000, frame 1046 passes the time test and frame 1045 does
                // not.
                if ((vFrames - m_i32LastSkillEnableFrame > 45) &&
                    (m_csAiCommand.m_FnGetEnemyNum(8.0f) > 1) &&
                    (m_csAiCommand.m_FnCastSpecialAttackEnable(m_AiCommand.m_Index) != 0))
                {
                    // Stamping the frame here starts the shared cooldown that the skill checks in
                    // the run, attack and horse-run generators read.
                    m_i32LastSkillEnableFrame = vFrames;
                    m_csAiCommand.m_FnLookatEnemy();
                    m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_SPECIALATTACK01);
                    this.InitAiState();
                    return m_pFnGenerator(vFrames);
                }
                else if (vFrames - m_i32LastSkillEnableFrame > 240)
                {
                    // Reached only when the special attack was not chosen and more than 240 frames
                    // have passed. Skill 0 wants three or four enemies counted within 4.0.
                    Int32 i32EnemyNumber = m_csAiCommand.m_FnGetEnemyNum(4.0f);
                    if ((i32EnemyNumber > 2) &&
                        (i32EnemyNumber < 5) &&
                        (m_csAiCommand.m_FnCastSkillEnable(0) != 0))
                    {
                        m_i32LastSkillEnableFrame = vFrames;
                        m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_SKILL01);
                        this.InitAiState();
                        return m_pFnGenerator(vFrames);
                    }
                    else if ((vFrames - m_i32LastSkillEnableFrame > 450) &&
                             (m_csAiCommand.m_FnGetEnemyNum(8.0f) > 4) &&
                             (m_csAiCommand.m_FnCastSkillEnable(1) != 0))
                    {
                        // Skill 1 needs a longer gap of more than 450 frames and at least five
                        // enemies counted within 8.0. It is tried only when skill 0 did not fire.
                        m_i32LastSkillEnableFrame = vFrames;
                        m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_SKILL02);
                        this.InitAiState();
                        return m_pFnGenerator(vFrames);
                    }
                }

                // A nonzero attack check ends the run in favor of FR_ATTACK01; failing that, the
                // stop-range check sends it to FR_RUNAFTER01.
                if (m_csAiCommand.m_FnCastAttackEnable(m_AiCommand.m_Index) != 0)
                {
                    m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_ATTACK01);
                    this.InitAiState();
                    return m_pFnGenerator(vFrames);
                }
                else if (m_csAiCommand.m_FnIsRunStopRange() != 0)
                {
                    m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUNAFTER01);
                    this.InitAiState();
                    return m_pFnGenerator(vFrames);
                }
                else if ((this.IsDestChange() == true) &&
                         (m_csAiCommand.m_FnRunEnable(0) != 0))
                {
                    // Re-entering FR_RUN01 with a new destination restarts the run and its window.
                    m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUN01);

                    this.UpdateDest();

                    this.InitAiState();

                    return m_pFnGenerator(vFrames);

                }
                else
                {
                    // Nothing fired, so the run continues as a RUN command and falls through to
                    // the hit check.
                    m_AiCommand.m_AiCommandID = AI_COMMAND.RUN;
                }
            }
            else
            {
                // The window has run out, so FR_RUN01 is entered again, giving a fresh start frame
                // without touching the destination.
                m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUN01);
                this.InitAiState();
                return m_pFnGenerator(vFrames);
            }

            // Only the branch that keeps running gets here, so the hit check comes after every
            // other choice for this frame.
            pAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.FR_HITTED01, GeneratorFrHitted01);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }

        }

        // Unlike most generators, this one returns m_AiCommand instead of null, both on entry and
        // while running.
        return m_AiCommand;
    }

    /// <summary>
    /// Within m_iMinFrames, the actor waits for input or a nonzero attack check; when the window
    /// passes, it drops to FR_IDLE01. The hit check runs only while still inside the window.
    /// </summary>
    cAiCommand GeneratorFrRunAfter01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            return m_AiCommand;
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
            else if (vFrames - m_iStartFrames <= m_iMinFrames)
            {
                if (m_csAiCommand.m_FnCastAttackEnable(m_AiCommand.m_Index) != 0)
                {
                    m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_ATTACK01);
                    this.InitAiState();
                    return m_pFnGenerator(vFrames);
                }
            }
            else
            {
                m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_IDLE01);
                this.InitAiState();
                return m_pFnGenerator(vFrames);
            }

            pAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.FR_HITTED01, GeneratorFrHitted01);
            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }

    /// <summary>
    /// Holds the attack with no timed exit. Each frame tries input, the same special attack and
    /// skill cooldowns as GeneratorFrRun01, and another attack. When the animation stops, it runs 5
    /// units ahead; otherwise the hit check decides.
    /// </summary>
    cAiCommand GeneratorFrAttack01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.ATTACK;
            return m_AiCommand;
        }

        cAiCommand pAiCommand = this.ProcessInput(vFrames);
        if (pAiCommand != null)
        {
            return pAiCommand;
        }

        // Same cooldown thresholds as in GeneratorFrRun01: 45 frames for the special attack, 240
        // for skill 0 and 450 for skill 1, all measured from m_i32LastSkillEnableFrame.
        if ((vFrames - m_i32LastSkillEnableFrame > 45) &&
            (m_csAiCommand.m_FnGetEnemyNum(8.0f) > 1) &&
            (m_csAiCommand.m_FnCastSpecialAttackEnable(m_AiCommand.m_Index) != 0))
        {
            m_i32LastSkillEnableFrame = vFrames;
            m_csAiCommand.m_FnLookatEnemy();
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_SPECIALATTACK01);
            this.InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else if (vFrames - m_i32LastSkillEnableFrame > 240)
        {
            Int32 i32EnemyNumber = m_csAiCommand.m_FnGetEnemyNum(4.0f);
            if ((vFrames - m_i32LastSkillEnableFrame > 240) &&
                (i32EnemyNumber > 2) &&
                (i32EnemyNumber < 5) &&
                (m_csAiCommand.m_FnCastSkillEnable(0) != 0))
            {
                m_i32LastSkillEnableFrame = vFrames;
                m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_SKILL01);
                this.InitAiState();
                return m_pFnGenerator(vFrames);
            }
            else if ((vFrames - m_i32LastSkillEnableFrame > 450) &&
                     (m_csAiCommand.m_FnGetEnemyNum(8.0f) > 4) &&
                     (m_csAiCommand.m_FnCastSkillEnable(1) != 0))
            {
                m_i32LastSkillEnableFrame = vFrames;
                m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_SKILL02);
                this.InitAiState();
                return m_pFnGenerator(vFrames);
            }
        }

        // A nonzero attack check re-enters FR_ATTACK01, restarting the state so ATTACK is emitted
        // again on this frame.
        if (m_csAiCommand.m_FnCastAttackEnable(m_AiCommand.m_Index) != 0)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_ATTACK01);
            this.InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else if (m_csAiCommand.m_FnIsAnimationStop() != 0)
        {
            // When the animation has stopped, the run is given a destination 5 units ahead along
            // the facing, keeping the current height.
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUN01);
            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 5.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 5.0f;

            return m_pFnGenerator(vFrames);
        }

        // Reached only when no attack or skill fired and the animation is still playing.
        pAiCommand = this.BeHittedCommon(vFrames, AI_STATE_MACHINE_ID.FR_HITTED01, GeneratorFrHitted01);
        if (pAiCommand != null)
        {
            return pAiCommand;
        }

        return null;
    }

    /// <summary>
    /// CAST_SKILL is emitted once, and nothing else happens for m_iMinFrames frames. Then FR_RUN01
    /// takes over with a point 5 units ahead. Input and hits are not checked while the skill plays.
    /// </summary>
    cAiCommand GeneratorFrSkillCommon(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CAST_SKILL;
            return m_AiCommand;
        }
        else if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUN01);
            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 5.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 5.0f;

            return m_pFnGenerator(vFrames);
        }
     
        return null;
    }


    /// <summary>
    /// During the charge, each frame asks m_FnCastCatchEnable for a target. After m_iMinFrames
    /// frames without one, the charge ends in FR_RUN01, heading 5 units ahead.
    /// </summary>
    cAiCommand GeneratorFrCharge01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CHARGE;
            return m_AiCommand;
        }
        else if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUN01);
            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 5.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 5.0f;

            return m_pFnGenerator(vFrames);
        }
        else
        {
            // The result is a one-based index, with 0 meaning no target. A return of 3 selects
            // index 2, and the catch then lasts m_FnGetCatchFrames(2) frames.
            Int32 i32EnemyNumber = m_csAiCommand.m_FnCastCatchEnable(0);

            if (i32EnemyNumber != 0)
            {
                m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_CATCH01);

                this.InitAiState();

                // Assigned after InitAiState, so these are the index and duration the catch state
                // uses, whatever initialization set.
                m_AiCommand.m_Index = i32EnemyNumber - 1;

                m_iMinFrames = m_csAiCommand.m_FnGetCatchFrames(i32EnemyNumber - 1);

                return m_pFnGenerator(vFrames);
            }
        }

        return null;
    }

    /// <summary>
    /// Same as GeneratorRmRoll01 but without input polling; nothing in this generator ends the roll
    /// before m_iMinFrames frames have passed.
    /// </summary>
    cAiCommand GeneratorFrRoll01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.ROLL;
            return m_AiCommand;
        }
        else if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUN01);
            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 5.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 5.0f;

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// Holds the catch for m_iMinFrames frames, which is the catch duration when entered from
    /// GeneratorFrCharge01. It then releases the target and runs 5 units ahead.
    /// </summary>
    cAiCommand GeneratorFrCatch01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.CATCH;
            return m_AiCommand;
        }
        else if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            // The release reads m_Index before InitAiState runs, in the same order as
            // GeneratorRmCatch01.
            m_csAiCommand.m_FnCatchEnd(m_AiCommand.m_Index);
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_RUN01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 5.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 5.0f;

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// Plays the mounted skill while accepting input, then resumes FR_HORSERUN01 toward a point
    /// 1000 units ahead.
    /// </summary>
    cAiCommand GeneratorFrHorseSkill02(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_SKILL;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSERUN01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 1000.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 1000.0f;

            return m_pFnGenerator(vFrames);
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }

    /// <summary>
    /// Same flow as GeneratorFrHorseSkill02; the cooldown that chose either one lives in
    /// GeneratorFrHorseRun01.
    /// </summary>
    cAiCommand GeneratorFrHorseSkill01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_SKILL;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSERUN01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 1000.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 1000.0f;

            return m_pFnGenerator(vFrames);
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if(pAiCommand != null)
            {
               return  pAiCommand;
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike GeneratorRmHorseUp01, this mounting state continues straight into FR_HORSERUN01
    /// rather than an idle.
    /// </summary>
    cAiCommand GeneratorFrHorseUp01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_UP;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSERUN01);

            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 1000.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 1000.0f;

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// Without checking role AI, the idle turns into FR_HORSERUN01 when input produced nothing, the
    /// window has not passed and any enemy is counted within 16.0. After the window, only input can
    /// move it.
    /// </summary>
    cAiCommand GeneratorFrHorseIdle01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_IDLE;
            return m_AiCommand;
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
            else if ((vFrames - m_iStartFrames <= m_iMinFrames) &&
                     (m_csAiCommand.m_FnGetEnemyTotalNum(16.0f) > 0))
            {
                m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSERUN01);
                this.UpdateDest();
                this.InitAiState();
                return m_pFnGenerator(vFrames);
            }
        }

        return null;
    }

    /// <summary>
    /// Decisions are made only while the elapsed frames stay within m_iMinFrames; past that, the
    /// method keeps returning null unless input produces a command.
    /// </summary>
    cAiCommand GeneratorFrHorseRun01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_RUN;
            return m_AiCommand;
        }

        cAiCommand pAiCommand = this.ProcessInput(vFrames);

        if (pAiCommand != null)
        {
            return pAiCommand;
        }
        else if (vFrames - m_iStartFrames <= m_iMinFrames)
        {
            // When role AI is off and this generator set is ROLE_MANUAL, control returns to
            // RM_HORSEIDLE01 instead of continuing the automatic run.
            if ((m_csAiCommand.m_FnRoleAiEnable(0) == 0) &&
                (m_csAiCommand.m_ID == AI_COMMAND_GENERATOR_ID.ROLE_MANUAL))
            {
                {
                    m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.RM_HORSEIDLE01);
                    this.UpdateDest();
                    this.InitAiState();
                    return m_pFnGenerator(vFrames);
                }
            }
            else if (((vFrames - m_iStartFrames) & 0x03) == 0x00)
            {
                // This part runs only every fourth frame: the mask accepts elapsed values 4, 8 and
                // 12 and skips the values in between. Even then, nothing happens unless the
                // destination has changed.
                if (this.IsDestChange() == true)
                {
                    // A nonzero horse-attack check restarts FR_HORSERUN01 with the new
                    // destination, ahead of any skill.
                    if (m_csAiCommand.m_FnHorseAttackEnable(0) != 0)
                    {
                        //Horse Attack
                        m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSERUN01);
                        this.UpdateDest();
                        this.InitAiState();
                        return m_pFnGenerator(vFrames);
                    }
                    else if (vFrames - m_i32LastSkillEnableFrame > 60)
                    {
                        // Past 60 frames since the last skill, with at least two enemies within
                        // 4.0, skill 02 is taken if more than 110 frames have passed and its frame
                        // count is nonzero. Otherwise skill 01 is taken if its count is nonzero.
                        // With the last skill at 500, frame 580 can choose only skill 01.
                        int i32EnemyNumber = m_csAiCommand.m_FnGetEnemyNum(4.0f);

                        if ((vFrames - m_i32LastSkillEnableFrame > 110) &&
                            (i32EnemyNumber > 1) &&
                            (m_csAiCommand.m_FnGetHorseSkillFrames(1) != 0))
                        {
                            m_i32LastSkillEnableFrame = vFrames;
                            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSESKILL02);
                            this.InitAiState();
                            return m_pFnGenerator(vFrames);
                        }
                        else if ((i32EnemyNumber > 1) &&
                                 (m_csAiCommand.m_FnGetHorseSkillFrames(0) != 0))
                        {
                            m_i32LastSkillEnableFrame = vFrames;
                            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSESKILL01);
                            this.InitAiState();
                            return m_pFnGenerator(vFrames);
                        }
                    }


                    //Run
                    m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_HORSERUN01);
                    // With no attack or skill chosen, the run restarts toward the updated
                    // destination.
                    this.UpdateDest();
                    this.InitAiState();
                    return m_pFnGenerator(vFrames);
                }

            }
        }

        return null;
    }

    /// <summary>
    /// After m_iMinFrames frames, the dismount ends in FR_IDLE01, where GeneratorRmHorseDown01 ends
    /// in RM_IDLE01.
    /// </summary>
    cAiCommand GeneratorFrHorseDown01(int vFrames)
    {
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.HORSE_DOWN;
            return m_AiCommand;
        }

        if (vFrames - m_iStartFrames > m_iMinFrames)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_IDLE01);

            this.InitAiState();

            return m_pFnGenerator(vFrames);
        }

        return null;
    }

    /// <summary>
    /// While the special attack check stays nonzero, the state restarts itself and emits
    /// SPECIALATTACK again. When the check is zero and the animation has stopped, FR_IDLE01 follows
    /// with a point 5 units ahead; otherwise only input is polled.
    /// </summary>
    cAiCommand GeneratorFrSpecialAttack01(int vFrames)
    { 
        if (m_iStartFrames == -1)
        {
            m_iStartFrames = vFrames;
            m_AiCommand.m_AiCommandID = AI_COMMAND.SPECIALATTACK;
            return m_AiCommand;
        }

        if (m_csAiCommand.m_FnCastSpecialAttackEnable(m_AiCommand.m_Index) != 0)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_SPECIALATTACK01);
            this.InitAiState();
            return m_pFnGenerator(vFrames);
        }
        else if (m_csAiCommand.m_FnIsAnimationStop() != 0)
        {
            m_AiStateMachineId.Set((Int32)AI_STATE_MACHINE_ID.FR_IDLE01);
            this.InitAiState();

            Transform tTransform = m_csAiCommand.m_FnGetTransform();
            m_AiCommand.m_DestPos = tTransform.position;
            m_AiCommand.m_DestPos.x += tTransform.forward.x * 5.0f;
            m_AiCommand.m_DestPos.z += tTransform.forward.z * 5.0f;

            return m_pFnGenerator(vFrames);
        }
        else
        {
            cAiCommand pAiCommand = this.ProcessInput(vFrames);

            if (pAiCommand != null)
            {
                return pAiCommand;
            }
        }

        return null;
    }
    #endregion



    #region Onlien
    /// <summary>
    /// Puts a state's command id, index, generator and duration into the shared fields. Setting
    /// m_iStartFrames to -1 makes the next call of the installed generator take its entry branch.
    /// </summary>
    static void s_InitAiStateCommon(cAiState vAiState, cAiState.FnGenerator pFnGenerator, AI_COMMAND vAiCommandId, Int32 iIndex, Int32 iMinFrames)
    {
        vAiState.m_AiCommand.m_AiCommandID = vAiCommandId;
        vAiState.m_AiCommand.m_Index = iIndex;

        vAiState.m_pFnGenerator = pFnGenerator;
        vAiState.m_iStartFrames = -1;
        vAiState.m_iMinFrames = iMinFrames;
    }

    static void NMS_s_InitAiStateWalk01(cAiState vAiState)
    {
        // The method group vAiState.NMS_GeneratorWalk01 becomes a delegate bound to vAiState, so
        // calls through m_pFnGenerator run on that same instance. This walk lasts 60 frames.
        s_InitAiStateCommon(vAiState, vAiState.NMS_GeneratorWalk01, AI_COMMAND.WALK, 0, 60);
    }

    static void NMS_s_InitAiStateWalk02(cAiState vAiState)
    {
        // With a duration of 0, a test of the form elapsed > m_iMinFrames passes one frame after
        // entry.
        s_InitAiStateCommon(vAiState, vAiState.NMS_GeneratorWalk02, AI_COMMAND.WALK, 0, 0);
    }

    static void NMS_s_InitAiStateSkill01(cAiState vAiState)
    {
        // Skill states take their duration from the skill frame count for the slot also stored as
        // m_Index: slot 0 here and slot 1 in NMS_s_InitAiStateSkill02.
        s_InitAiStateCommon(vAiState, vAiState.NMS_GeneratorSkill01, AI_COMMAND.CAST_SKILL, 0, vAiState.m_csAiCommand.m_FnGetSkillFrames(0));
    }

    static void NMS_s_InitAiStateSkill02(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_GeneratorSkill02, AI_COMMAND.CAST_SKILL, 1, vAiState.m_csAiCommand.m_FnGetSkillFrames(1));
    }

    static void NMS_s_InitAiStateBossInto01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_GeneratorBossInto01, AI_COMMAND.INTO, 0, vAiState.m_csAiCommand.m_FnGetIntoFrames(0));
    }

    static void NMS_s_InitAiStateHitted01(cAiState vAiState)
    {
        // No int elapsed count can exceed Int32.MaxValue, so a test of the form elapsed >
        // m_iMinFrames never ends this state.
        s_InitAiStateCommon(vAiState, vAiState.NMS_GeneratorHitted01, AI_COMMAND.HITTED, 0, Int32.MaxValue);
    }

    #endregion

    #region Local

    static void NMS_1s_InitAiStateBossInto01(cAiState vAiState)
    {
        // The NMS_1 initializers set up their own generators through the same common routine; this
        // intro duration again comes from m_FnGetIntoFrames(0).
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorBossInto01, AI_COMMAND.INTO, 0, vAiState.m_csAiCommand.m_FnGetIntoFrames(0));
    }

    static void NMS_1s_InitAiStateWalk01(cAiState vAiState)
    {
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorWalk01, AI_COMMAND.WALK, 0, 60); //Local原本是1秒
    }

    static void NMS_1s_InitAiStateWalk02(cAiState vAiState)
    {
        // This walk lasts 60 frames, where NMS_s_InitAiStateWalk02 uses 0.
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorWalk02, AI_COMMAND.WALK, 0, 60);
    }

    static void NMS_1s_InitAiStateWalk03(cAiState vAiState)
    {
        // This walk lasts 15 frames, a quarter of the 60 used by the other NMS_1 walks.
        s_InitAiStateCommon(vAiState, vAiState.NMS_1GeneratorWalk03, AI_COMMAND.WALK, 0, 15); //Local原本是1秒
    }

    #endregion
}
