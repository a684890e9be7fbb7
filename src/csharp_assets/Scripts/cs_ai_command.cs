/// <summary>
/// AI命令生成器：角色（js_ai_role）把查询自身状态的回调交给它，
/// 它按AI类型选定AI状态机（cAiState）的起始状态，每帧由状态机生成AI命令
/// </summary>
public class cs_ai_command
{
    //位置
    public FnGetDestTransform m_FnGetDestTransform;
    public FnGetDestTransform m_FnGetTransform;
    //能否释放
    public FnCastSkillEnable m_FnCastSkillEnable;
    public FnCastSkillEnable m_FnCastHorseSkillEnable;
    public FnCastSkillEnable m_FnCastAttackEnable;
    public FnCastSkillEnable m_FnCastSpecialAttackEnable;
    public FnCastSkillEnable m_FnCastChargeEnable;
    public FnCastSkillEnable m_FnCastRollEnable;
    public FnCastSkillEnable m_FnCastCatchEnable;
    public FnCastSkillEnable m_FnRunEnable;
    public FnCastSkillEnable m_FnHorseRunEnable;
    public FnCastSkillEnable m_FnHorseUpEnable;
    public FnCastSkillEnable m_FnHorseDownEnable;
    public FnCastSkillEnable m_FnHorseAttackEnable;
    public FnCastSkillEnable m_FnJumpoutEnable;
    public FnCastSkillEnable m_FnRoleAiEnable;
    //动作帧数
    public FnGetSkillFrames m_FnCatchEnd;
    public FnGetSkillFrames m_FnGetSkillFrames;
    public FnGetSkillFrames m_FnGetHorseSkillFrames;
    public FnGetSkillFrames m_FnGetAttackFrames;
    public FnGetSkillFrames m_FnGetChargeFrames;
    public FnGetSkillFrames m_FnGetRollFrames;
    public FnGetSkillFrames m_FnGetCatchFrames;
    public FnGetSkillFrames m_FnGetHittedFrames;
    public FnGetSkillFrames m_FnGetHorseUpFrames;
    public FnGetSkillFrames m_FnGetHorseDownFrames;
    public FnGetSkillFrames m_FnGetRunAfterFrames;
    public FnGetSkillFrames m_FnGetJumpinFrames;
    public FnGetSkillFrames m_FnGetIntoFrames;
    public FnGetSkillFrames m_FnGetVictoryFrames;
    public FnGetSkillFrames m_FnGetIdleFrames;
    public FnGetSkillFrames m_FnGetWeakFrames;
    public FnGetSkillFrames m_FnGetWeakOutFrames;
    //状态判断
    public FnIsTrue m_FnIsBeHitted;
    public FnIsTrue m_FnIsDead;
    public FnIsTrue m_FnIsWalkRange;
    public FnIsTrue m_FnIsAnimationStop;
    public FnIsTrue m_FnIsBackWalkRange;
    public FnIsTrue m_FnIsRunStopRange;
    public FnIsTrue m_FnIsQteAttack;
    public FnIsTrue m_FnLookatEnemy;
    public FnIsTrue m_FnIsBeCatched;
    //输入与环境
    public FnGetInput m_FnGetInput;
    public FnGetEnemyNum m_FnGetEnemyNum;
    public FnGetEnemyNum m_FnGetEnemyTotalNum;
    public FnLookAtPoint m_FnLookAtPoint;

    public AI_COMMAND_GENERATOR_ID m_ID;            // AI类型
    public AI_COMMAND m_vDefaultAiCommand;          // 角色的默认命令

    private cAiState m_cAiState;

    /// <summary>
    /// 开始生成命令：blFinishFirstInto 为真时从 vDefaultStateMachineId 开始，
    /// 否则从该AI类型的入场状态开始（配置了AI表的从表驱动的入场开始）
    /// </summary>
    public void Init(AI_COMMAND_GENERATOR_ID vId, AI_COMMAND vDefaultAiCommand, bool blFinishFirstInto,
                     AI_STATE_MACHINE_ID vDefaultStateMachineId, cs_ai_base csAiBase)
    {
        m_ID = vId;
        m_vDefaultAiCommand = vDefaultAiCommand;

        AI_STATE_MACHINE_ID vStateMachineId = vDefaultStateMachineId;
        if (!blFinishFirstInto)
        {
            vStateMachineId = GetStartStateMachineId(vId, vDefaultAiCommand, vDefaultStateMachineId, csAiBase);
        }

        if (m_cAiState != null)
        {
            m_cAiState.UnInit();
        }
        m_cAiState = new cAiState(vStateMachineId, this, csAiBase);
    }

    private static AI_STATE_MACHINE_ID GetStartStateMachineId(AI_COMMAND_GENERATOR_ID vId, AI_COMMAND vDefaultAiCommand,
                                                              AI_STATE_MACHINE_ID vDefaultStateMachineId, cs_ai_base csAiBase)
    {
        switch (vId)
        {
        case AI_COMMAND_GENERATOR_ID.ROLE_MANUAL:
            if (vDefaultAiCommand == AI_COMMAND.INTO)
            {
                return AI_STATE_MACHINE_ID.RM_INTO01;
            }
            return AI_STATE_MACHINE_ID.RM_IDLE01;
        case AI_COMMAND_GENERATOR_ID.ROLE_FRIEND:
        case AI_COMMAND_GENERATOR_ID.ROLE_ARENA:
        case AI_COMMAND_GENERATOR_ID.ROLE_AI:
            if (vDefaultAiCommand == AI_COMMAND.JUMPIN)
            {
                return AI_STATE_MACHINE_ID.FR_JUMPIN01;
            }
            return AI_STATE_MACHINE_ID.FR_IDLE01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_NORMAL:
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSA:
            return AI_STATE_MACHINE_ID.MN_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSB:
            return AI_STATE_MACHINE_ID.MSB_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSC:
            return AI_STATE_MACHINE_ID.MSC_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSD:
            return AI_STATE_MACHINE_ID.MSD_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSF:
            return AI_STATE_MACHINE_ID.MSF_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSG:
            return AI_STATE_MACHINE_ID.MSG_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSH:
            return AI_STATE_MACHINE_ID.MSH_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSI:
            return AI_STATE_MACHINE_ID.MSI_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSJ:
            return AI_STATE_MACHINE_ID.MSJ_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MSK:
            return AI_STATE_MACHINE_ID.MSK_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_HARD:
            return AI_STATE_MACHINE_ID.MH_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_DR:
            return AI_STATE_MACHINE_ID.MD_RUN01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_MC:
            return AI_STATE_MACHINE_ID.MC_INTO01;
        case AI_COMMAND_GENERATOR_ID.MONSTER_TEACH:
            return AI_STATE_MACHINE_ID.TH_INTO01;
        case AI_COMMAND_GENERATOR_ID.BOSS_GOD:
            return AI_STATE_MACHINE_ID.NMS_INTO01;
        case AI_COMMAND_GENERATOR_ID.BOSS_GOD_1:
            return AI_STATE_MACHINE_ID.NMS_1INTO01;
        case AI_COMMAND_GENERATOR_ID.BOSS_GOD_2:
            return AI_STATE_MACHINE_ID.NMS_2INTO01;
        case AI_COMMAND_GENERATOR_ID.BOSS_GOD2:
            return AI_STATE_MACHINE_ID.MS2_INTO01;
        case AI_COMMAND_GENERATOR_ID.BOSS_GOD2_1:
            return AI_STATE_MACHINE_ID.MS2_1WALK01;
        }

        //其他 Boss：配置了AI表的按表驱动
        if (csAiBase != null && csAiBase.m_pAiInstBase != null && csAiBase.m_pAiInstBase.Length > 0)
        {
            return AI_STATE_MACHINE_ID.BC_INTO;
        }
        return vDefaultStateMachineId;
    }

    /// <summary>
    /// 生成本帧的AI命令，没有新命令时返回 null
    /// </summary>
    public cAiCommand Generator(int vFrames)
    {
        if (m_cAiState == null || m_cAiState.m_pFnGenerator == null)
        {
            return null;
        }
        return m_cAiState.m_pFnGenerator(vFrames);
    }

    public void UnInit()
    {
        if (m_cAiState != null)
        {
            m_cAiState.UnInit();
            m_cAiState = null;
        }

        m_FnGetDestTransform = null;
        m_FnGetTransform = null;
        m_FnCastSkillEnable = null;
        m_FnCastHorseSkillEnable = null;
        m_FnCastAttackEnable = null;
        m_FnCastSpecialAttackEnable = null;
        m_FnCastChargeEnable = null;
        m_FnCastRollEnable = null;
        m_FnCastCatchEnable = null;
        m_FnRunEnable = null;
        m_FnHorseRunEnable = null;
        m_FnHorseUpEnable = null;
        m_FnHorseDownEnable = null;
        m_FnHorseAttackEnable = null;
        m_FnJumpoutEnable = null;
        m_FnRoleAiEnable = null;
        m_FnCatchEnd = null;
        m_FnGetSkillFrames = null;
        m_FnGetHorseSkillFrames = null;
        m_FnGetAttackFrames = null;
        m_FnGetChargeFrames = null;
        m_FnGetRollFrames = null;
        m_FnGetCatchFrames = null;
        m_FnGetHittedFrames = null;
        m_FnGetHorseUpFrames = null;
        m_FnGetHorseDownFrames = null;
        m_FnGetRunAfterFrames = null;
        m_FnGetJumpinFrames = null;
        m_FnGetIntoFrames = null;
        m_FnGetVictoryFrames = null;
        m_FnGetIdleFrames = null;
        m_FnGetWeakFrames = null;
        m_FnGetWeakOutFrames = null;
        m_FnIsBeHitted = null;
        m_FnIsDead = null;
        m_FnIsWalkRange = null;
        m_FnIsAnimationStop = null;
        m_FnIsBackWalkRange = null;
        m_FnIsRunStopRange = null;
        m_FnIsQteAttack = null;
        m_FnLookatEnemy = null;
        m_FnIsBeCatched = null;
        m_FnGetInput = null;
        m_FnGetEnemyNum = null;
        m_FnGetEnemyTotalNum = null;
        m_FnLookAtPoint = null;
    }
}
