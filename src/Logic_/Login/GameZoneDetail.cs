using System.Collections.Generic;

/// <summary>
/// 服务器列表页面的内容: 玩家登录过的, 推荐的和全部的大区
/// </summary>
public class GameZoneDetail
{
    public List<GameZoneInfo> loginHistory = new List<GameZoneInfo>();
    public List<GameZoneInfo> recommendList = new List<GameZoneInfo>();
    public List<GameZoneInfo> serverList = new List<GameZoneInfo>();

    /// <summary>
    /// 列表里编号为 sid 的大区, 没有时为 null
    /// </summary>
    public GameZoneInfo FindGameZone(int sid)
    {
        List<GameZoneInfo>[] lists = { loginHistory, recommendList, serverList };
        for (int i = 0; i < lists.Length; ++i)
        {
            for (int j = 0; j < lists[i].Count; ++j)
            {
                if (lists[i][j].sid == sid)
                {
                    return lists[i][j];
                }
            }
        }

        return null;
    }
}
