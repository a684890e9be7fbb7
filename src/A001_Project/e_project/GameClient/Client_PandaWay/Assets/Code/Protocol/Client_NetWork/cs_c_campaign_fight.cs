// request record of ZM_CPID.CAMPAIGN_FIGHT (filled by NetworkRequest, written by cs_encode_packet.CampaignFight)
public class cs_c_campaign_fight
{
    public ZM_CAMPAIGN_FIGHT_COMMAND m_u32CommandId;
    public int m_i32CampaignIndex;
    public int m_i32LevelIndex;
    public string m_szFightFriend;
    public bool m_bMopUp;
}
