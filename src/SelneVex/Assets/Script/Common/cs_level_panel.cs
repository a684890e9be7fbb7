/// <summary>
/// 关卡面板数据: 关卡表的配置加上玩家在该关卡的挑战次数
/// </summary>
public class cs_level_panel
{
    public string m_szName;                 // 关卡名
    public string m_szPrefabName;           // 关卡场景名
    public int m_i32LevelProgress;          // 关卡进度号
    public int m_i32NeedTaskProgress;       // 开放所需主线任务进度
    public int m_i32RequestRoleLevel;       // 要求角色等级
    public int m_i32VigorCost;              // 消耗体力
    public int m_i32FightNum;               // 今日已挑战次数
    public int m_i32FightNumMax;            // 每日挑战次数上限
    public int m_i32ResetCost;              // 重置挑战次数花费(元宝)
    public uint m_uiRecommendPower;         // 推荐战斗力
    public int m_i32TimeMax;                // 评星: 限时(秒)
    public int m_i32HittedMax;              // 评星: 最多被击次数
    public int m_i32AttackCombMin;          // 评星: 连击数
    public int m_i32StoryTiggerID;          // 剧情触发组
    public int m_i32BattleGuideID;          // 战斗指引
    public int m_iFreeReviveTimes;          // 免费复活次数
}
