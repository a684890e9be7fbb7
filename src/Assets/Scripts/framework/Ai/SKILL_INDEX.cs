/// <summary>
/// 怪物技能中转向敌人的帧（技能开始后的帧数）
/// </summary>
public enum SKILL_INDEX
{
    MSGCD,              // MSG 技能：开始时转向敌人
    MSFC_MULTIFIRE,     // MSI 连发：从此帧起转向敌人
}
