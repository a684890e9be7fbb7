using System.Collections;
using UnityEngine;

/// <summary>
/// 怪物出生控制：每个加入的怪物先在出生点播放出生特效（传送门），特效播完（m_i32BornFrames 帧后）怪物出生；
/// 没有传送门的怪物立即出生
/// </summary>
public class csBornControl
{
    public int m_i32BornFrames;         // 出生特效的帧数
    public int m_i32EffectNum;          // 正在播放的出生特效数

    private c_effect_store m_cEffectStore;
    private AudioClip m_BornAudioClip;
    private ArrayList m_pBornArray = new ArrayList();
    private csBornControlBase m_cCurrent;

    public void Init(int i32BornFrames, int i32EffectCacheNum, GameObject vBornEffect, AudioClip vBornAudioClip)
    {
        m_i32BornFrames = i32BornFrames;
        m_i32EffectNum = 0;
        m_BornAudioClip = vBornAudioClip;
        m_cEffectStore = new c_effect_store();
        m_cEffectStore.Init(vBornEffect, i32EffectCacheNum, 0);
    }

    public void UnInit()
    {
        m_pBornArray.Clear();
        m_cCurrent = null;
        m_i32EffectNum = 0;
        if (m_cEffectStore != null)
        {
            m_cEffectStore.UnInit();
            m_cEffectStore = null;
        }
        m_BornAudioClip = null;
    }

    public void Add(Vector3 vPosition, Quaternion vRotation, int i32Frames, int i32Type,
                    AI_COMMAND_GENERATOR_ID iAiCommondId, int i32Index, int i32DropIndex, int blPortal)
    {
        csBornControlBase vBornBase = new csBornControlBase();
        vBornBase.m_BornPostion = vPosition;
        vBornBase.m_BornRotation = vRotation;
        vBornBase.m_i32Type = i32Type;
        vBornBase.m_iAiCommondId = iAiCommondId;
        vBornBase.m_i32Index = i32Index;
        vBornBase.m_i32DropIndex = i32DropIndex;
        vBornBase.m_i32BornFrame = i32Frames;
        vBornBase.m_blPortal = blPortal;

        if (blPortal != 0)
        {
            vBornBase.m_i32BornFrame = i32Frames + m_i32BornFrames;
            if (m_cEffectStore != null)
            {
                vBornBase.m_cEffect = m_cEffectStore.Get();
                if (vBornBase.m_cEffect != null)
                {
                    vBornBase.m_cEffect.PlayEffect(vPosition, vRotation);
                    Audior.PlayOneShot(vBornBase.m_cEffect.m_vEffectInst.audio, m_BornAudioClip);
                }
            }
            m_i32EffectNum++;
        }
        m_pBornArray.Add(vBornBase);
    }

    /// <summary>
    /// 取一个到了出生帧的怪物，没有则返回 null；处理完后调用 Delete 移除
    /// </summary>
    public csBornControlBase Get(int i32Frames)
    {
        m_cCurrent = null;
        for (int i = 0; i < m_pBornArray.Count; i++)
        {
            csBornControlBase vBornBase = m_pBornArray[i] as csBornControlBase;
            if (vBornBase.m_i32BornFrame <= i32Frames)
            {
                m_cCurrent = vBornBase;
                break;
            }
        }
        return m_cCurrent;
    }

    /// <summary>
    /// 移除上次 Get 取到的怪物
    /// </summary>
    public void Delete()
    {
        if (m_cCurrent == null)
        {
            return;
        }
        if (m_cCurrent.m_blPortal != 0)
        {
            if (m_cCurrent.m_cEffect != null)
            {
                m_cCurrent.m_cEffect.StopEffect();
                m_cCurrent.m_cEffect = null;
            }
            m_i32EffectNum--;
        }
        m_pBornArray.Remove(m_cCurrent);
        m_cCurrent = null;
    }
}
