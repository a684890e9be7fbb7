/// <summary>
/// 副本类型 (ZM_CAMPAIGN_FIGHT_COMMAND 的 NORMAL / ELITE)
/// </summary>
public enum EN_CopyType
{
    Normal = 0,
    Much = 1,
}
