/// <summary>
/// 战斗剧情触发器: 战斗进行到 battlePhase (STORY_BATTLE_TRIGGER_TYPES) 时播放剧情 storyId
/// </summary>
public class story_battle_trigger_info
{
    public uint storyId;                // 剧情
    public int battlePhase;             // 触发时机 (STORY_BATTLE_TRIGGER_TYPES)
    public bool attachTaskProcess;      // 只在关卡所属的主线任务进度时触发
    public bool m_bCanSkip;             // 双击可跳过
    public uint DataStatSetPoint;       // 剧情播完后发给服务器的打点
}
