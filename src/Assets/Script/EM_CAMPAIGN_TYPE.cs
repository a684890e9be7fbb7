/// <summary>
/// 大地图副本类型: 0 普通副本, 1 精英副本
/// </summary>
public enum EM_CAMPAIGN_TYPE
{
    EM_CAMPAIGN_TYPE_NORMAL = 0,
    EM_CAMPAIGN_TYPE_ELITE = 1,
}
