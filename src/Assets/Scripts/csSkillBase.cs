/*
 * Builds a skill from a prefab's js_skill_base_config, then drives it frame by frame for a
 * csSkillCombSystem and returns the summed hit results against a monster list. CreateSkillBaseInst
 * copies the config and calls Init. SkillBasePlay resets the frame counter and spawns sub-objects.
 * Each frame, SkillBaseStepProcessMove moves the anchor, effect and sub-objects using the current
 * m_iFrames, and SkillBaseStepProcess plays the effect, tests monsters for hits and then
 * increments m_iFrames. Without sub-objects, damage is allowed only on frames flagged in
 * m_pblJudgeDamageEnable and decided by a cone test. With sub-objects, hits come from their
 * distance to monsters. ParentNeedStop reports when the skill has run out of frames or of
 * sub-objects.
 */
using UnityEngine;
using System;
using System.Collections;

public class csSkillBase
{
    /// <summary>
    /// Position in the scene control's hitted-effect name list whose name equals
    /// m_EnemyHittedEffect's name. Init sets it, and it stays -1 when there is no effect or no name
    /// matches.
    /// </summary>
    private int m_i32EnemyHittedEffectIndex;
    public float m_fPullSpeed = 10.0f;
    public float m_SubObjectMoveSpeed = 6.0f;
    public float m_SubObjectRotationSpeed = 1.0f;
    public float m_fSubObjectSearchRadius = 10.0f;
    public int m_iRotationEnableAfterFrames = 10;
    public int m_blSubObjectDestoryAfterHit = 1;
    public float m_fSubObjectAttackRadius = 1.0f;
    public float m_fHittedMoveRatio = 1.0f;
    public float m_fDamageProb = 1.0f;        //!< 伤血因子，决定着在多大机率上对角色产生伤害，目前这个只用在投掷物上面了，其他技能保持100%伤血机率
    /// <summary>
    /// Reset to true at the start of each damage pass and set to false once the running hit total
    /// turns positive, so later HittedProcess calls in the same frame get false.
    /// </summary>
    private bool m_blEnableAudio = true;
    public int m_MoveType;
    /// <summary>
    /// The step stops the skill once m_iFrames exceeds this value, so frames 0 through m_iFrameNum
    /// are processed.
    /// </summary>
    public int m_iFrameNum;
    /// <summary>
    /// A value of 1 makes every hit go through PullProcess at m_fPullSpeed instead of the hit
    /// reaction path.
    /// </summary>
    public int m_iDamageType;
    /// <summary>
    /// Indexed by frame when there are no sub-objects: a nonzero entry allows damage on that frame,
    /// and frames past its length never deal damage.
    /// </summary>
    public int[] m_pblJudgeDamageEnable;
    public float m_fJudgeAngle;
    public float m_fJudgeRadius;
    public int m_blCatch;
    public int m_blEnableSubObject;
    /// <summary>
    /// 0 homes sub-objects on acquired targets, 1 and 2 fly them straight forward (2 first aims
    /// them at the first monster), and 3 pushes them outward while orbiting the anchor.
    /// </summary>
    public int m_SubObjectSearchType;
    /// <summary>
    /// Child names looked up in the effect instance. Its length sizes every per-sub-object array,
    /// and an empty array turns sub-objects off in Init.
    /// </summary>
    public string[] m_SubObjectName;
    public GameObject m_Effect;
    public int m_iEffectStartFrame;
    /// <summary>
    /// Paired with m_piFramesAfterStart through one random index, so that array must be at least as
    /// long as this one.
    /// </summary>
    public string[] m_EnemyActionName;
    public int[] m_piFramesAfterStart;
    public GameObject m_EnemyHittedEffect;
    public string[] m_EnemyDeadName;
    private c_effect m_cEffect;
    private int m_iFrames;
    private int m_blPlay;
    private csSkillCombSystem m_cSkillCombSystem;
    /// <summary>
    /// Target locked by each sub-object slot, filled only by search type 0. When the array itself
    /// is non-null, the step and move code run in sub-object mode.
    /// </summary>
    private js_ai_role[] m_pEnemy;
    private Vector3[] m_pDestPos;
    private GameObject[] m_pSubObject;
    /// <summary>
    /// Number of times a slot acquired a target. Zero means the sub-object has not been launched
    /// yet, so searches start from the caster position.
    /// </summary>
    private int[] m_pi32ObjectNum;
    /// <summary>
    /// Frame of a slot's first acquisition. The homing turn delay is measured from here.
    /// </summary>
    private int[] m_pi32StartFrame;
    private int m_blParentNeedStop;
    private cCurve m_cMoveCurve;
    private cCurve m_cRotationCurve;
    private int[] m_pSkillBattleAttr;
    /// <summary>
    /// Transform of the instantiated skill object. It is the origin for cone tests, pulls and hits,
    /// and the anchor that sub-objects orbit or start from.
    /// </summary>
    private Transform m_vTransform;
    private GameObject m_vGameObjectInst;

    public csSkillBase()
    {
    }

    /// <summary>
    /// Instantiates the prefab at vTransform's pose, copies its config fields (arrays are shared by
    /// reference), keeps the instance as the skill's carrier and runs Init. The instance is then
    /// deactivated until SkillBasePlay turns it on.
    /// </summary>
    public static csSkillBase CreateSkillBaseInst(GameObject vSkillObject, Transform vTransform, csSkillCombSystem vcSkillCombSystem, int[] pSkillBattleAttr)
    {
        csSkillBase obj = new csSkillBase();
        // Instantiate those public variable in the csSkillBase class
        GameObject tObject = cCommon.ObjectInstantiate(vSkillObject, vTransform.position, vTransform.rotation);
        js_skill_base_config tComp = tObject.GetComponent<js_skill_base_config>();
        obj.m_MoveType = tComp.m_MoveType;
	    obj.m_iFrameNum = tComp.m_iFrameNum;
	    obj.m_iDamageType = tComp.m_iDamageType;
	    obj.m_pblJudgeDamageEnable = tComp.m_pblJudgeDamageEnable;
	    obj.m_fJudgeAngle = tComp.m_fJudgeAngle;
	    obj.m_fJudgeRadius = tComp.m_fJudgeRadius;
	    obj.m_blCatch = tComp.m_blCatch;
	    obj.m_fPullSpeed = tComp.m_fPullSpeed;
        obj.m_blEnableSubObject = tComp.m_blEnableSubObject;
	    obj.m_SubObjectSearchType = tComp.m_SubObjectSearchType;
	    obj.m_SubObjectName = tComp.m_SubObjectName;
	    obj.m_SubObjectMoveSpeed = tComp.m_SubObjectMoveSpeed;
	    obj.m_SubObjectRotationSpeed = tComp.m_SubObjectRotationSpeed;
	    obj.m_fSubObjectSearchRadius = tComp.m_fSubObjectSearchRadius;
	    obj.m_iRotationEnableAfterFrames = tComp.m_iRotationEnableAfterFrames;
	    obj.m_blSubObjectDestoryAfterHit = tComp.m_blSubObjectDestoryAfterHit;
	    obj.m_fSubObjectAttackRadius = tComp.m_fSubObjectAttackRadius;
	    obj.m_Effect = tComp.m_Effect;
	    obj.m_iEffectStartFrame = tComp.m_iEffectStartFrame;
	    obj.m_EnemyActionName = tComp.m_EnemyActionName;
	    obj.m_piFramesAfterStart = tComp.m_piFramesAfterStart;
	    obj.m_EnemyHittedEffect = tComp.m_EnemyHittedEffect;
	    obj.m_EnemyDeadName = tComp.m_EnemyDeadName;
	    obj.m_fHittedMoveRatio = tComp.m_fHittedMoveRatio;
        obj.m_fDamageProb = tComp.m_fDamageProb;

        obj.m_vGameObjectInst = tObject;
        obj.m_vTransform = obj.m_vGameObjectInst.transform;
        obj.Init(vcSkillCombSystem, pSkillBattleAttr);
        csCommon.SetGameObjectActive(obj.m_vGameObjectInst, false, vTransform);
        return obj;
    }

    /// <summary>
    /// Returns 0 early for a catch combo with a catch-enabled skill when vCharActionName is not in
    /// the target's hitted name list. Otherwise the result of CastJudgeBase with m_fJudgeAngle and
    /// m_fJudgeRadius from the skill's transform is returned.
    /// </summary>
    private int DamageJudge(js_ai_role someScript, string vCharActionName)
    {
        if (m_cSkillCombSystem.m_SkillCombType == SKILL_COMB_TYPE.CATCH && m_blCatch != 0)
        {
            js_role_config tConfig = someScript.m_jsRoleConfig;
            int i;
            for (i = 0; i < tConfig.m_HittedNameList.Length; i++ )
            {
                if (tConfig.m_HittedNameList[i] == vCharActionName)
                {
                    break;
                }
            }
            // The loop reaching the end without a break means no name matched.
            if (i >= tConfig.m_HittedNameList.Length)
            {
                return 0;
            }
        }

        return cCommon.CastJudgeBase(someScript, m_vTransform, m_fJudgeAngle, m_fJudgeRadius);
    }

    /// <summary>
    /// Releases the effect, destroys spawned sub-objects and drops the per-slot arrays. Because
    /// m_pEnemy becomes null, a later Init allocates the arrays again.
    /// </summary>
    public void UnInit()
    {
        if (m_cEffect != null)
        {
            m_cEffect.UnInit();
            m_cEffect = null;
        }

        EnemyUnInit();

        m_cMoveCurve = null;
        m_cRotationCurve = null;

        m_pEnemy = null;
        m_pi32ObjectNum = null;
        m_pi32StartFrame = null;
        m_pSubObject = null;

    }


    /// <summary>
    /// For each sub-object name, briefly activates the template child in the effect instance and
    /// moves the effect to the skill pose so the child has a world pose. It then hides the template
    /// and places an active clone at that pose. Slot target, count and start frame are cleared on
    /// every call.
    /// </summary>
    private void EnemyInit(ArrayList pMonsterArray)
    {
        if (m_blEnableSubObject != 0)
        {
            int i;

            for (i = 0; i < m_SubObjectName.Length; i++)
            {
                m_pEnemy[i] = null;
                m_pi32ObjectNum[i] = 0;
                m_pi32StartFrame[i] = 0;
                Transform tTransform;

                // When no child has this name, the slot stays null and every later loop skips it.
                tTransform = m_cEffect.m_vEffectInst.transform.FindChild(m_SubObjectName[i]);
                if (tTransform)
                {
                    tTransform.gameObject.SetActive(true);
                }
                m_cEffect.MoveEffect(m_vTransform.position, m_vTransform.rotation);
                if(tTransform)
                {
                    tTransform.gameObject.SetActive(false);
                    m_pSubObject[i] = cCommon.ObjectInstantiate(tTransform.gameObject, 0);
                }
                else
                {
                    m_pSubObject[i] = null;
                }

                if (m_pSubObject[i])
                {
                    m_pSubObject[i].transform.position = tTransform.position;
                    m_pSubObject[i].transform.rotation = tTransform.rotation;

                    // Parented to the skill anchor so it follows the caster until the move step or
                    // first target acquisition detaches it.
                    m_pSubObject[i].transform.parent = m_vTransform;

                    m_pSubObject[i].SetActive(true);
                }
            }

            if (m_SubObjectSearchType == 2)
            {
                if (pMonsterArray.Count > 0)
                {
                    js_ai_role tRole = pMonsterArray[0] as js_ai_role;
                    // Entries may be js_ai_role components or plain GameObjects, so both forms are
                    // accepted for the aim point.
                    GameObject tGameObject = (tRole != null) ? tRole.m_vTransform.gameObject : pMonsterArray[0] as GameObject;

                    for (i = 0; i < m_pDestPos.Length; i++)
                    {
                        m_pDestPos[i].x = tGameObject.transform.position.x;
                        m_pDestPos[i].y = tGameObject.transform.position.y;
                        m_pDestPos[i].z = tGameObject.transform.position.z;
                        if (m_pSubObject[i])
                        {
                            m_pSubObject[i].transform.LookAt(tGameObject.transform);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys the clones left from a previous play. The null checks let it run before Init has
    /// allocated anything.
    /// </summary>
    private void EnemyUnInit()
    {
        if((m_SubObjectName != null) && (m_pSubObject != null))
        {
            for (int i = 0; i < m_SubObjectName.Length; i++)
            {
                if (m_pSubObject[i])
                {
                    UnityEngine.Object.DestroyObject(m_pSubObject[i]);
                    m_pSubObject[i] = null;
                }
            }
        }
    }

    /// <summary>
    /// Becomes 1 after the step finds every sub-object slot empty, or after the frame limit for a
    /// skill with sub-object names. Play and Stop clear it.
    /// </summary>
    public int ParentNeedStop()
    {
        return m_blParentNeedStop;
    }

    /// <summary>
    /// Stores the owning combo and battle attributes, creates the effect, and allocates the
    /// per-slot arrays only while m_pEnemy is null, so calling it again reuses them.
    /// m_SubObjectName must be non-null here. The rotation curve exists only for search type 3,
    /// which is the only branch that reads it.
    /// </summary>
    public void Init(csSkillCombSystem vcSkillCombSystem, int[] pSkillBattleAttr)
    {
        m_cSkillCombSystem = vcSkillCombSystem;
        m_pSkillBattleAttr = pSkillBattleAttr;

        if (m_Effect)
        {
            m_cEffect = new c_effect();
            m_cEffect.Init(m_Effect, 0, false);
        }

        if (m_SubObjectName.Length <= 0)
        {
            m_blEnableSubObject = 0;
        }
        
        if ((m_blEnableSubObject != 0) && (m_pEnemy == null))
        {
            m_pEnemy = new js_ai_role[m_SubObjectName.Length];
            m_pSubObject = new GameObject[m_SubObjectName.Length];
            m_pDestPos = new Vector3[m_SubObjectName.Length];
            m_pi32ObjectNum = new int[m_SubObjectName.Length];
            m_pi32StartFrame = new int[m_SubObjectName.Length];
        }

        m_cMoveCurve = new cCurve();
        if (m_SubObjectSearchType == 3)
        {
            m_cRotationCurve = new cCurve();
        }

        m_iFrames = 0;
        m_blPlay = 0;
        m_blParentNeedStop = 0;

        // Found by name match against the scene's hitted-effect list. The index, not the object,
        // is what HittedProcess receives.
        m_i32EnemyHittedEffectIndex = -1;
        if (m_EnemyHittedEffect)
        {
            for (int i = 0; i < vcSkillCombSystem.m_jsAiRole.m_vjsSceneControl.m_pHittedEffectName.Length; i++)
            {
                if (m_EnemyHittedEffect.name != vcSkillCombSystem.m_jsAiRole.m_vjsSceneControl.m_pHittedEffectName[i])
                {
                    continue;
                }

                m_i32EnemyHittedEffectIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Snaps the skill to vTransform and resets frame and stop state. It destroys any leftover
    /// clones before spawning new ones, so replaying never leaks sub-objects.
    /// </summary>
    public void SkillBasePlay(Transform vTransform, ArrayList pMonsterArray)
    {
        m_vTransform.position = vTransform.position;
        m_vTransform.rotation = vTransform.rotation;
        m_iFrames = 0;
        m_blPlay = 1;
        m_blParentNeedStop = 0;
        EnemyUnInit();
        EnemyInit(pMonsterArray);

        // Started with m_iFrames already 0, so later GetOffset calls measure frames from the start
        // of this play.
        m_cMoveCurve.Start(m_SubObjectMoveSpeed, m_iFrames);
        if (m_cRotationCurve != null)
        {
            m_cRotationCurve.Start(m_SubObjectRotationSpeed, m_iFrames);
        }

        csCommon.SetGameObjectActive(m_vGameObjectInst, true, m_vTransform);
    }

    /// <summary>
    /// Clears the parent stop flag before the not-playing check. SkillBaseStepProcess therefore
    /// sets that flag only after calling this method.
    /// </summary>
    public void SkillBaseStop()
    {
        m_blParentNeedStop = 0;
        if (m_blPlay == 0)
        {
            return;
        }
        m_blPlay = 0;
        if (m_cEffect != null)
        {
            m_cEffect.StopEffect();
        }
        EnemyUnInit();
        csCommon.SetGameObjectActive(m_vGameObjectInst, false, m_vTransform);
    }

    /// <summary>
    /// Does not advance m_iFrames, so it moves with the same frame index the next
    /// SkillBaseStepProcess call will use.
    /// </summary>
    public void SkillBaseStepProcessMove(Transform vTransform)
    {
        if (m_blPlay == 0)
        {
            return;
        }

        if (m_MoveType == 0)             //MoveType: 移动类型 0 跟随事件点 1 脱离事件点但从属与事件点 2 事件点所有 3 事件点脱离并拥有独立移动方式
        {
            m_vTransform.rotation = vTransform.rotation;
            m_vTransform.position = vTransform.position;
            if(m_cEffect != null)
            {
                m_cEffect.MoveEffect(vTransform.position, vTransform.rotation);
            }
        }
        else if (m_MoveType == 2)
        {
            m_vTransform.Translate(m_vTransform.forward * m_cMoveCurve.GetOffset(m_iFrames), Space.World);
            if(m_cEffect != null)
            {
                m_cEffect.MoveEffect(m_vTransform.position, m_vTransform.rotation);
            }
        }

        if (m_pEnemy != null)
        {
            int i;
            Transform tTransform;
            float tOffset = m_cMoveCurve.GetOffset(m_iFrames);

            if ((m_SubObjectSearchType == 1)||(m_SubObjectSearchType == 2))
            {//1与2用于投掷类 所以我们直接照着向前方移动即可
                for (i = 0; i < m_pSubObject.Length; i++ )
                {
                    if (m_pSubObject[i] == null)
                    {
                        continue;
                    }

                    // Detaching on the first move frees the projectile from the anchor, so it
                    // keeps flying straight in world space.
                    m_pSubObject[i].transform.parent = null;
                    tTransform = m_pSubObject[i].transform;
                    tTransform.Translate(tTransform.forward * tOffset, Space.World);
                 }
            }
            else if (m_SubObjectSearchType == 0)
            {//类型为0时， 查找目标才再去找目标追踪
                for (i = 0; i < m_pEnemy.Length; i++)
                {
                    if (m_pEnemy[i] == null)
                    {
                        // An unlaunched slot (count 0) stays parented and idle. A launched slot
                        // whose target was dropped steers toward the caster's own role.
                        if ((m_pi32ObjectNum[i] == 0) || (m_pSubObject[i] == null))
                        {
						    continue;
                        }

                        tTransform = m_pSubObject[i].transform;
                        Transform destTransform = m_cSkillCombSystem.m_jsAiRole.m_vTransform;

                        // Turning starts only after the delay. For example, acquisition at frame 5
                        // with a delay of 10 flies straight until frame 15, then turns at
                        // m_SubObjectRotationSpeed * 360.
                        if (m_iFrames - m_pi32StartFrame[i] >= m_iRotationEnableAfterFrames)
                        {
                            cCommon.RotationToPoint(tTransform, destTransform.position, m_SubObjectRotationSpeed * 360);
                        }
                        tTransform.Translate(tTransform.forward * tOffset, Space.World);
                        continue;
                    }
                    else
                    {
                        js_ai_role monster = m_pEnemy[i];
                        if(monster == null)
                        {
                            continue;
                        }

                        // When this monster's base attribute slot 3 equals 10, the target is
                        // dropped, and later frames steer the slot back toward the caster.
                        if(monster.m_Char.m_pBaseAttr[3] == 10)
                        {
                            m_pEnemy[i] = null;
                            continue;
                        }
                        tTransform = m_pSubObject[i].transform;
                        Transform destTransform = m_pEnemy[i].m_vTransform;

                        if (m_iFrames - m_pi32StartFrame[i] >= m_iRotationEnableAfterFrames)
                        {
                            cCommon.RotationToPoint(tTransform, destTransform.position, m_SubObjectRotationSpeed * 360);
                        }
                        tTransform.Translate(tTransform.forward * tOffset, Space.World);
                        continue;
                    }
                }

            }
            else if (m_SubObjectSearchType == 3)
            {
                // The horizontal direction from the anchor pushes each sub-object outward by the
                // move offset and then orbits it around the anchor's vertical axis. A sub-object
                // sitting exactly on the anchor gets a zero direction after Normalize and only
                // orbits.
                float tRotationOffset = m_cRotationCurve.GetOffset(m_iFrames);

                for (i = 0; i < m_pSubObject.Length; i++)
                {
                    if (m_pSubObject[i] == null)
                    {
                        continue;
                    }

                    m_pSubObject[i].transform.parent = null;
                    tTransform = m_pSubObject[i].transform;
                    Vector3 tDirection = new Vector3(
                        tTransform.position.x - m_vTransform.position.x,
                        0,
                        tTransform.position.z - m_vTransform.position.z);
                    tDirection.Normalize();
                    tTransform.Translate(tDirection * tOffset, Space.World);
                    tTransform.RotateAround(m_vTransform.position, Vector3.up, tRotationOffset);
                }
            }
        }
    }

    /// <summary>
    /// With damage type 1, the hit becomes a pull. Otherwise two draws from the scene's shared
    /// random source pick the hit and death names, and the names are remapped when both sides' base
    /// attribute slot 2 fall on the same side of 4. With mixed sides, the configured names pass
    /// through unchanged.
    /// </summary>
    private int SkillBaseHitProcess(js_ai_role someScript, cCharacter vChar, SKILL_COMB_TYPE SkillCombType)
    {
        if(m_iDamageType == 1)
        {
            return someScript.PullProcess(vChar, m_vTransform, m_fPullSpeed);
        }

        csRandom tRandom = someScript.m_vjsSceneControl.m_Random;
        int actionIdx = tRandom.GetRandom(m_EnemyActionName.Length);
        int deadIdx = tRandom.GetRandom(m_EnemyDeadName.Length);

        string ActionName = m_EnemyActionName[actionIdx];
        string DeadName = m_EnemyDeadName[deadIdx];
        if (someScript.m_Char.m_pBaseAttr[2] >= 4 && (int)vChar.m_pBaseAttr[2] >= 4)
        {
            if (ActionName == "shouji1")
            {
                ActionName = "shouji";
            }
            else if (ActionName == "shouji2")
            {
                ActionName = "daodi";
            }
        }

        if (someScript.m_Char.m_pBaseAttr[2] < 4 && (int)vChar.m_pBaseAttr[2] < 4)
        {
            if (ActionName == "shouji")
            {
                ActionName = "shouji1";
            }
            else if (ActionName == "daodi")
            {
                ActionName = "shouji2";
            }

            // The configured death name is replaced by index: 0 gives "dead1", 1 gives "dead2",
            // and any other index gives "dead3".
            if(deadIdx == 0 )
            {
                DeadName = "dead1";
            }
            else if ( deadIdx == 1)
            {
                DeadName = "dead2";
            }
            else
            {
                DeadName = "dead3";
            }
        }
        // The frame delay comes from m_piFramesAfterStart at the same index as the chosen hit
        // name.
        return someScript.HittedProcess(vChar, m_pSkillBattleAttr, m_vTransform, ActionName, m_i32EnemyHittedEffectIndex, m_piFramesAfterStart[actionIdx], DeadName, SkillCombType, m_fHittedMoveRatio, m_fDamageProb, m_blEnableAudio);
    }

    /// <summary>
    /// Runs one frame of effect and damage, adds up every hit result and returns the sum, which is
    /// 0 when nothing was hit or the skill is idle.
    /// </summary>
    public int SkillBaseStepProcess(ArrayList pMonsterArray, cCharacter vChar, Transform vTransform, string vCharActionName)
    {
        int i;
        js_ai_role someObject;
        int tHittedProb = 0;

        if (m_blPlay == 0)
        {
            return 0;
        }

        // With m_iFrameNum 30, frames 0 to 30 run normally and the call at frame 31 stops the
        // skill.
        if (m_iFrames > m_iFrameNum)
        {
            SkillBaseStop();
            if (m_SubObjectName.Length != 0)
            {
                // Set after SkillBaseStop because that method clears the flag.
                m_blParentNeedStop = 1;
            }
            return 0;
        }
        // Returning here skips the increment, so frames do not advance while no monster list is
        // given.
        if (pMonsterArray == null)
        {
            return 0;
        }

        // The effect starts on exactly one frame, and from then on it follows the anchor each
        // step.
        if (m_iFrames == m_iEffectStartFrame)
        {
            if (m_cEffect != null)
                m_cEffect.PlayEffect(m_vTransform.position, m_vTransform.rotation);
        }

        if (m_MoveType == 0)
        {
            m_vTransform.rotation = vTransform.rotation;
            m_vTransform.position = vTransform.position;
        }
        else if (m_MoveType == 2)
        {
            m_vTransform.Translate(m_vTransform.forward * m_cMoveCurve.GetOffset(m_iFrames), Space.World);
        }
        else if(m_MoveType == 3)
        { // 类型３表示对方常的拖拽移动


        }

        if (m_iFrames >= m_iEffectStartFrame && m_cEffect != null)
        {
            m_cEffect.MoveEffect(m_vTransform.position, m_vTransform.rotation);
            m_cEffect.StepProcess();
        }

        // 非子单位 需要judge　是否可以在本帧伤害
        if (m_pEnemy == null)
        {
            // Frames with damage disabled still advance the counter before returning.
            if ((m_iFrames >= m_pblJudgeDamageEnable.Length)||(m_pblJudgeDamageEnable[m_iFrames] == 0))
            {
                m_iFrames++;
                return 0;
            }
        }

        SKILL_COMB_TYPE tSkillCombType;

        // A catch combo whose skill is not catch-enabled is treated as a normal skill for hit
        // handling.
        if (m_cSkillCombSystem.m_SkillCombType == SKILL_COMB_TYPE.CATCH && m_blCatch == 0)
        {
            tSkillCombType = SKILL_COMB_TYPE.NORMAL_SKILL;
        }
        else
        {
            tSkillCombType = m_cSkillCombSystem.m_SkillCombType;
        }

        m_blEnableAudio = true;
        //对怪物队列中的怪物进行一一判定 t就是判定过程
        for (i = 0; i < pMonsterArray.Count; i++)
        {
            someObject = pMonsterArray[i] as js_ai_role;
            if (someObject == null)
            {
                continue;
            }

            // A result of 0 always skips the monster, and -1 skips it only for catch hits.
            int tCmp = cCharacter.CharDefenseEnable(someObject.m_Char);
            if (tCmp == 0)
            {
                continue;
            }

            if ((tSkillCombType == SKILL_COMB_TYPE.CATCH)&&(tCmp == -1))
            {
                continue;
            }

            // 判断怪物是否拥有子物体依赖
            if (m_pEnemy != null)
            {
                int j;
                // Skips a monster already locked by any slot. Otherwise the monster is given the
                // first free slot whose search origin is within m_fSubObjectSearchRadius, so each
                // monster claims at most one slot per frame.
                if (m_SubObjectSearchType == 0)
                {
                    for (j = 0; j < m_pEnemy.Length; j++)
                    {
                        // 在目标队列中 寻找不为空的物体
                        if (m_pEnemy[j] == null)
                        {
                            continue;
                        }
                        // 在上一步的过程中 寻找当前怪物 
                        if (m_pEnemy[j].m_u32Id == someObject.m_u32Id)
                        {
                            break;
                        }
                    }
                    // 当怪物为空时
                    if (j == m_pEnemy.Length)
                    {//判定为空后 表示没有继续寻找
                        // 由于当前寻找目标在怪物队列指数未知 故重新 遍历找到一个空的位置
                        for (j = 0; j < m_pEnemy.Length; j++)
                        {
                            if (m_pEnemy[j] != null || m_pSubObject[j] == null)
                            {
                                continue;
                            }

                            Vector3 tPosition;

                            if (m_pi32ObjectNum[j] == 0)
                            {
                                tPosition = vTransform.position;
                            }
                            else
                            {
                                tPosition = m_pSubObject[j].transform.position;
                            }

                            // 计算距离
                            if (cCommon.DistanceSquareXZ(someObject.m_vTransform.position, tPosition) > m_fSubObjectSearchRadius * m_fSubObjectSearchRadius)
                            {
                                continue;
                            }

                            m_pEnemy[j] = someObject;

                            // 增加计数 结束
                            if (m_pi32ObjectNum[j] == 0)
                            {
                                // First acquisition launches the sub-object: the start frame for
                                // the turn delay is recorded and the anchor parent is dropped.
                                m_pi32StartFrame[j] = m_iFrames;
                                m_pSubObject[j].transform.parent = null;
                            }
                            m_pi32ObjectNum[j]++;
                            break;
                        }
                    }
                }
                else if ((m_SubObjectSearchType == 1) || (m_SubObjectSearchType == 2) || (m_SubObjectSearchType == 3))
                {
                    // No frame gate applies here. A monster inside the attack radius of several
                    // sub-objects is hit once by each of them.
                    for (j = 0; j < m_pSubObject.Length; j++)
                    {
                        if (m_pSubObject[j] == null)
                        {
                            continue;
                        }

                        if (cCommon.DistanceSquareXZ(someObject.m_vTransform.position, m_pSubObject[j].transform.position) > m_fSubObjectAttackRadius * m_fSubObjectAttackRadius)
                        {
                            continue;
                        }
                        tHittedProb += SkillBaseHitProcess(someObject, vChar, tSkillCombType);
                        if (tHittedProb > 0)
                        {
                            m_blEnableAudio = false;
                        }

                        if (m_blSubObjectDestoryAfterHit != 0)
                        {
                            UnityEngine.Object.DestroyObject(m_pSubObject[j]);
                            m_pSubObject[j] = null;
                            m_pi32ObjectNum[j] = 0;
                        }
                    }
                }
            }
            // m_pEnemy为空时
            else
            {//step1 判定是否Damage
                if (DamageJudge(someObject, vCharActionName) == 0)
                {//step2 根据判定下一步
                    continue;
                }

                tHittedProb += SkillBaseHitProcess(someObject, vChar, tSkillCombType);
                if (tHittedProb > 0)
                {
                    m_blEnableAudio = false;
                }

                // A catch hit takes at most one monster per frame.
                if (tSkillCombType == SKILL_COMB_TYPE.CATCH)
                {
                    break;
                }
            }
        }

        // Homing targets are hit when the full 3D distance is within m_fSubObjectAttackRadius.
        // Without destroy-after-hit, the same target is hit again on every frame it stays in
        // range.
        if (m_pEnemy != null)
        {
            for (int i1 = 0; i1 < m_pEnemy.Length; i1++)
            {
                if (m_pEnemy[i1] == null)
                {
                    continue;
                }

                if (Vector3.Distance(m_pEnemy[i1].m_vTransform.position, m_pSubObject[i1].transform.position) > m_fSubObjectAttackRadius)
                {
                    continue;
                }

                someObject = m_pEnemy[i1];

                tHittedProb += SkillBaseHitProcess(someObject, vChar, tSkillCombType);

                if (m_blSubObjectDestoryAfterHit != 0)
                {
                    UnityEngine.Object.DestroyObject(m_pSubObject[i1]);
                    m_pSubObject[i1] = null;
                    m_pEnemy[i1] = null;
                    m_pi32ObjectNum[i1] = 0;
                }
            }

            // 判断技能是否结束
            for (i = 0; i < m_pSubObject.Length; i++)
            {
                if (m_pSubObject[i])
                {
                    break;
                }
            }
            if (i == m_pSubObject.Length)
            {
                m_blParentNeedStop = 1;
            }
        }
        // Advanced last, so the next move and step calls both see the new frame.
        m_iFrames++;
        return tHittedProb;
    }
}
