using UnityEngine;

/// <summary>
/// 魂（怪物死亡掉落的回血/回心血球）：掉落后停留一段时间，然后飞向拾取的角色
/// </summary>
public class js_hun
{
    private const int HUN_DROP_FRAMES = 15;     // 掉落后停留的帧数

    public GameObject m_Effect;                 // 魂的特效
    public js_ai_role m_jsRoleDest;             // 飞向的角色
    public int m_i32Type;                       // 0：血，1：心血
    public int m_i32Value;                      // 回复值

    private int m_i32StartFrames;

    public void Init(js_ai_role vjsRoleDest, int i32Frames, int i32Type, int i32Value)
    {
        m_jsRoleDest = vjsRoleDest;
        m_i32StartFrames = i32Frames;
        m_i32Type = i32Type;
        m_i32Value = i32Value;
    }

    /// <returns>0：还在掉落停留，1：可以飞向角色</returns>
    public int StepProcess(int i32Frames)
    {
        if (i32Frames - m_i32StartFrames < HUN_DROP_FRAMES)
        {
            return 0;
        }
        return 1;
    }
}
