/// <summary>
/// 找回溢出的体力: days not logged in and whether it can still be taken
/// </summary>
public class cs_vigor_overflow_getback_info
{
    public ushort m_u16DaysNoLogin;
    public bool m_bGetReward;

    /// <summary>
    /// 找回需要的元宝: 每天 m_u16VigorOverflowGetBackCost
    /// </summary>
    public int GetBackRequirRmb()
    {
        cs_packet_event_config config = Game.PlayerData.m_csServerConfig;
        return config == null ? 0 : m_u16DaysNoLogin * config.m_u16VigorOverflowGetBackCost;
    }
}
