using UnityEngine;

/// <summary>
/// 平台(登录渠道)相关: 记录当前关卡(主城/战斗)的控制对象, 切换角色时重置
/// </summary>
public static class PlatformManager
{
    static MonoBehaviour mCurrentLevel = null;      // 当前关卡的控制对象(主城CityController, 战斗BattleUI), 不在关卡中时为null

    /// <summary>
    /// 清空玩家数据时重置
    /// </summary>
    public static void Initialize()
    {
        mCurrentLevel = null;
    }

    public static void OnLevelStart(MonoBehaviour level)
    {
        mCurrentLevel = level;
    }

    public static void OnLevelEnd()
    {
        mCurrentLevel = null;
    }
}
