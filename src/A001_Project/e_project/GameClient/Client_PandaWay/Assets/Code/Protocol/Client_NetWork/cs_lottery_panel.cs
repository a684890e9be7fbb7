/// <summary>
/// 每日抽奖: the merged lottery info (cs_packet_lottery_info carries a part at a time, m_i32Flag says which)
/// </summary>
public class cs_lottery_panel
{
    public uint m_u32RewardRmb;
    public int m_i32ReplaceRmbCost;
    public uint m_u32NextLotteryTime;
    public uint m_u32LastLotteryTime;
    public uint m_u32LotteryCode;
    public uint[] m_pu32BindRmbCost = new uint[cs_packet_lottery_info.LOTTERY_BET_NUM];
    public uint[] m_pu32BetNum = new uint[cs_packet_lottery_info.LOTTERY_BET_NUM];
    public int m_i32RewardNum;
    public string[] m_pszRewardName;
    public int[] m_pi32RewardRmb;
    public uint m_u32LotteryTime;
    public uint m_u32LotteryBetFlag;
    public int[] m_pi32BetNum = new int[cs_packet_lottery_info.LOTTERY_BET_NUM];

    public void Update(cs_packet_lottery_info info)
    {
        if ((info.m_i32Flag & (int)ZM_LOTTERY_INFO_FLAG.BASE_INFO) != 0)
        {
            m_pu32BindRmbCost = info.m_pu32BindRmbCost;
            m_pu32BetNum = info.m_pu32BetNum;
            m_u32RewardRmb = info.m_u32RewardRmb;
            m_i32ReplaceRmbCost = info.m_i32ReplaceRmbCost;
        }
        if ((info.m_i32Flag & (int)ZM_LOTTERY_INFO_FLAG.LOTTERY_INFO) != 0)
        {
            m_u32NextLotteryTime = info.m_u32NextLotteryTime;
            m_u32LastLotteryTime = info.m_u32LastLotteryTime;
            m_u32LotteryCode = info.m_u32LotteryCode;
            m_i32RewardNum = info.m_i32RewardNum;
            m_pszRewardName = info.m_pszRewardName;
            m_pi32RewardRmb = info.m_pi32RewardRmb;
        }
        if ((info.m_i32Flag & (int)ZM_LOTTERY_INFO_FLAG.LOTTERY_RESULT) != 0)
        {
            m_u32LotteryTime = info.m_u32LotteryTime;
            m_u32LotteryBetFlag = info.m_u32LotteryBetFlag;
            m_pi32BetNum = info.m_pi32BetNum;
        }
    }

    private static long ServerDay(uint u32Utc)
    {
        int i32TimeZoneOff = Game.PlayerData.m_csServerConfig != null ? Game.PlayerData.m_csServerConfig.m_iTimeZoneOff : 0;
        return ((long)u32Utc + i32TimeZoneOff) / 86400;
    }

    /// <summary>
    /// 今天还有开奖(下次开奖在今天, 或本期还能下注)
    /// </summary>
    public bool LotteryTodayShow()
    {
        uint u32Now = Game.PlayerData.GetServerUtc();
        if (m_u32LastLotteryTime > u32Now)
        {
            return true;
        }
        return m_u32NextLotteryTime > u32Now && ServerDay(m_u32NextLotteryTime) == ServerDay(u32Now);
    }

    /// <summary>
    /// 下次开奖的时间(时:分)
    /// </summary>
    public string LotteryHint()
    {
        int i32TimeZoneOff = Game.PlayerData.m_csServerConfig != null ? Game.PlayerData.m_csServerConfig.m_iTimeZoneOff : 0;
        return ConvertString.FormatHourMinute((int)(((long)m_u32NextLotteryTime + i32TimeZoneOff) % 86400));
    }
}
