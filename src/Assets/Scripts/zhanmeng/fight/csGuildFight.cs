using UnityEngine;

/// <summary>
/// 公会战：夺取雕像（旗帜）。
/// 占领方守住雕像 m_i32CaptureFrames 帧或战斗时间 m_i32GameFrames 用完即获胜；
/// 非占领方的角色走到雕像旁夺取，持续 m_i32RobFrames 帧不被打断则改为己方占领
/// </summary>
public class csGuildFight
{
    private const float ROB_FLAG_DISTANCE = 3.0f;   // 能夺取雕像的距离

    public GameObject m_FlagObject;                 // 雕像
    public c_effect m_cEffect;                      // 夺取中的特效
    public csSceneControl m_vjsSceneControl;
    public int m_i32CaptureFrames;                  // 占领方还需守住的帧数
    public int m_i32GameFrames;                     // 战斗剩余帧数
    public int m_i32Onwer;                          // 占领方（队伍序号）
    public js_ai_role m_AiRoleRob;                  // 正在夺取的角色
    public int m_i32RobFrames;                      // 夺取还需的帧数

    /// <summary>
    /// 点中的物件是否雕像，且角色可以夺取（不是占领方）
    /// </summary>
    public bool EnableRobFlag(GameObject vClickObject, js_ai_role vjsRole)
    {
        if (vClickObject == null || vjsRole == null || m_FlagObject == null)
        {
            return false;
        }
        if (vClickObject != m_FlagObject && !vClickObject.transform.IsChildOf(m_FlagObject.transform))
        {
            return false;
        }
        if (vjsRole.m_i32TeamIndex == m_i32Onwer)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 角色开始夺取雕像；不能夺取（太远、是占领方、有人在夺取或状态不允许）时返回 false
    /// </summary>
    public bool RobFlag(js_ai_role vjsRole)
    {
        if (vjsRole == null || m_FlagObject == null)
        {
            return false;
        }
        if (m_AiRoleRob != null || vjsRole.m_i32TeamIndex == m_i32Onwer)
        {
            return false;
        }
        if (cCommon.DistanceSquareXZ(vjsRole.m_vTransform.position, m_FlagObject.transform.position) > ROB_FLAG_DISTANCE * ROB_FLAG_DISTANCE)
        {
            return false;
        }
        if (vjsRole.RobFlagEnable() == 0)
        {
            return false;
        }

        m_AiRoleRob = vjsRole;
        m_i32RobFrames = Game.PlayerData.m_csServerConfig.m_iGVGOccupyingTime * 30;
        vjsRole.OnRobFlag(m_FlagObject);
        if (m_cEffect != null)
        {
            m_cEffect.PlayEffect(m_FlagObject.transform.position, m_FlagObject.transform.rotation);
        }
        m_vjsSceneControl.SetGVGOccupyingSlider();
        return true;
    }

    public void StepProcess()
    {
        if (m_i32GameFrames > 0)
        {
            m_i32GameFrames--;
        }
        if (m_i32CaptureFrames > 0)
        {
            m_i32CaptureFrames--;
        }

        if (m_AiRoleRob == null)
        {
            return;
        }

        if (m_cEffect != null)
        {
            m_cEffect.StepProcess();
        }

        //被打断或死亡
        if (!m_AiRoleRob.IsRobFlag())
        {
            RobFlagStop();
            m_vjsSceneControl.GVGOccupyingFail();
            return;
        }

        m_i32RobFrames--;
        if (m_i32RobFrames > 0)
        {
            return;
        }

        //夺取成功
        m_i32Onwer = m_AiRoleRob.m_i32TeamIndex;
        m_i32CaptureFrames = Game.PlayerData.m_csServerConfig.m_iGVGOccupiedTime * 30;
        m_vjsSceneControl.GVGOccupyingSucc();
        m_AiRoleRob.RobFlagEnd();
        RobFlagStop();
    }

    private void RobFlagStop()
    {
        if (m_AiRoleRob == m_vjsSceneControl.m_jsRoleAI)
        {
            m_vjsSceneControl.GetBattleUI().SetGVGOccupyingSlider(false, -1);
        }
        m_AiRoleRob = null;
        m_i32RobFrames = 0;
        if (m_cEffect != null)
        {
            m_cEffect.StopEffect();
        }
    }
}
