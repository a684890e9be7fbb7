using UnityEngine;

/// <summary>
/// 一个等待出生的怪物：出生点、类型、AI、怪物与掉落序号、出生帧、出生特效
/// </summary>
public class csBornControlBase
{
    public Vector3 m_BornPostion;                       // 出生位置
    public Quaternion m_BornRotation;                   // 出生朝向
    public int m_i32Type;                               // 怪物类型（队友的加 1000）
    public AI_COMMAND_GENERATOR_ID m_iAiCommondId;      // AI
    public int m_i32Index;                              // 怪物序号
    public int m_i32DropIndex;                          // 掉落序号
    public int m_i32BornFrame;                          // 出生的帧
    public int m_blPortal;                              // 是否有出生特效（传送门）
    public c_effect m_cEffect;                          // 出生特效，没有则为 null
}
