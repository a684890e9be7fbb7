public class cs_packet_purchase_info : cs_packet_event_base
{
    public const int EXP_POTION_NUM = 4;
    public const int FASHION_ESSENCE_NUM = 5;

    public ulong m_u64Flag;
    public int m_i32MoneyNum;
    public int m_i32MoneyRmb;
    public int m_i32Money;
    public int m_i32VigorNum;
    public int m_i32VigorRmb;
    public int m_i32Vigor;
    public int m_i32ArenaFightNum;
    public int m_i32ArenaFightRmb;
    public int m_i32ArenaFight;
    public int m_i32FriendPointNum;
    public int m_i32FriendPointRmb;
    public int m_i32FriendPoint;
    public int m_i32PackageGridNum;
    public int m_i32PackageGridRmb;
    public int m_i32PackageGrid;
    public int m_i32EquipRmb;
    public int m_i32EquipNum;
    public uint[] m_pu32EquipId;
    public bool[] m_pblGet;
    public int m_i32EquipLotteryTimes;
    public int m_i32RefreshEquipRmb;
    public int m_i32CampaignGuardRmb;
    public int m_i32CampaignGuardFriendRmb;
    public int m_i32EndlessRmb;
    public int m_i32FastRmb;
    public int[] ExpPotionLeftTimes = new int[EXP_POTION_NUM];
    public int[] ExpPotionConsumes = new int[EXP_POTION_NUM];
    public int[] ExpPotionCounts = new int[EXP_POTION_NUM];
    public int[] FashionEssenceLeftTimes = new int[FASHION_ESSENCE_NUM];
    public int[] FashionEssenceConsumes = new int[FASHION_ESSENCE_NUM];
    public int[] FashionEssenceCounts = new int[FASHION_ESSENCE_NUM];
    public int m_i32MountPointTimes;
    public int m_i32MountPointRmb;
    public int m_i32MountPointCount;
    public ushort m_u16ReviveRmb;
    public int m_i32FabaoNum;
    public int m_i32FabaoRmb;
    public uint m_u32DailyAdventureDropRmb;
    public uint m_i32BuyEscortTimes;
    public uint m_i32BuyEscortPrices;
    public uint m_i32BuyAssistTimes;
    public uint m_i32BuyAssistPrices;
    public uint m_i32BuyRobTimes;
    public uint m_i32BuyRobPrices;
    public bool m_bFirstLotteryTen;
    public int m_i32EquipRmbTenTimes;
    public int m_i32SearchTokenRestNum;
    public uint m_u32RmbSearchToken;
    public int m_i32SearchTokenCount;
    public int m_i32EscortTokenRestNum;
    public uint m_u32RmbEscortToken;
    public int m_i32EscortTokenCount;
    public bool m_blOpenMealAdd;
    public bool m_bVIPFirstLotteryTen;
    public int m_i32VIPEquipRmbTenTimes;

    //这批装备都已抽到: 自动换下一批
    public bool AutoChangeBatch()
    {
        if (m_pblGet == null || m_pblGet.Length == 0)
        {
            return false;
        }
        for (int i = 0; i < m_pblGet.Length; ++i)
        {
            if (!m_pblGet[i])
            {
                return false;
            }
        }
        return true;
    }
}
