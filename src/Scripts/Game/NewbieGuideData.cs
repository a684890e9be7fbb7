using System.Collections.Generic;

/// <summary>
/// 新手指引数据: 本次进入游戏已触发的指引, 进入游戏(选角色进入, 断线重连进入)时重置
/// 用法: Singleton&lt;NewbieGuideData&gt;.Instance
/// </summary>
public class NewbieGuideData
{
    HashSet<int> mTriggeredGuides = new HashSet<int>();

    public void Init()
    {
        mTriggeredGuides.Clear();
    }

    public bool IsTriggered(int guideId)
    {
        return mTriggeredGuides.Contains(guideId);
    }

    public void SetTriggered(int guideId)
    {
        mTriggeredGuides.Add(guideId);
    }
}
