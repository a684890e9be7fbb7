/*
 * Turns incoming packet bodies into event objects for the client: shop and purchase state, friend
 * sparring lists, chat messages, god challenges, lottery, rewards, arena, scene entry and
 * movement, tasks and timed activities. Each public or private DecodePacket* method creates one
 * cs_* object and stores the packet id. It then reads that packet's fields in wire order with
 * DecodePacketU8/U16/U32/U64/String, passes the object to m_OnEvent and returns ZM_ERRORCODE.OK.
 * Repeated sub-records are read by shared helpers (DecodeArenaRole, DecodeEnterWorldScenes,
 * DecodeCharLevelupInfo, DecodePacketOsaInfoBase). Because the reads follow the wire layout, a
 * flag bit, count or empty guild name decides which later fields exist, and adding, dropping or
 * reordering a read shifts every field after it.
 */
using System;

public partial class cs_decode_packet
{
    /************************到货监听****************************/
    //l购商品信息与CD
    public ZM_ERRORCODE DecodePacketPurchaseInfo(uint u32PacketSize, uint u32PacketID)
    {
        // Reads a 64-bit flag word first; each set bit means one optional block follows, and the
        // blocks are read in the fixed order of the checks below, so the checks must stay in the
        // order the server writes them, even for bits that are rarely set.
        cs_packet_purchase_info cspurchase = new cs_packet_purchase_info();
        cspurchase.m_u32PacketID = u32PacketID;
        cspurchase.m_u64Flag = DecodePacketU64();
        // Money block: two 16-bit values and a 32-bit amount, 8 bytes in all; when the bit is
        // clear the three fields keep their defaults and nothing is consumed.
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.RESTORE_MONEY) != 0)
        {
            cspurchase.m_i32MoneyNum = (int)DecodePacketU16();
            cspurchase.m_i32MoneyRmb = (int)DecodePacketU16();
            cspurchase.m_i32Money = (int)DecodePacketU32();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.RESTORE_VIGOR) != 0)
        {
            cspurchase.m_i32VigorNum = (int)DecodePacketU16();
            cspurchase.m_i32VigorRmb = (int)DecodePacketU16();
            cspurchase.m_i32Vigor = (int)DecodePacketU16();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.RESTORE_ARENA) != 0)
        {
            // Unlike the neighbouring blocks, the arena block uses one 16-bit value followed by
            // two single bytes (4 bytes total), so copying another block's read widths here would
            // misalign everything after it.
            cspurchase.m_i32ArenaFightNum = (int)DecodePacketU16();
            cspurchase.m_i32ArenaFightRmb = (int)DecodePacketU8();
            cspurchase.m_i32ArenaFight = (int)DecodePacketU8();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.RESTORE_FRIEND) != 0)
        {
            cspurchase.m_i32FriendPointNum = (int)DecodePacketU16();
            cspurchase.m_i32FriendPointRmb = (int)DecodePacketU16();
            cspurchase.m_i32FriendPoint = (int)DecodePacketU8();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.RESTORE_PACKAGE_GRID) != 0)
        {
            cspurchase.m_i32PackageGridNum = (int)DecodePacketU16();
            cspurchase.m_i32PackageGridRmb = (int)DecodePacketU16();
            cspurchase.m_i32PackageGrid = (int)DecodePacketU8();
        }

        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.BUY_EQUIP) != 0)
        {
            cspurchase.m_i32EquipRmb = (int)DecodePacketU16();
            cspurchase.m_i32EquipLotteryTimes = (int)DecodePacketU8();
            //装备抽奖: 今日剩余元宝抽奖次数, 这一批的装备和已抽到的
            cspurchase.m_i32EquipNum = (int)DecodePacketU8();
            // The equipment list is prefixed by an 8-bit count, so it holds at most 255 entries; a
            // count of zero still allocates empty arrays rather than leaving them null, and each
            // entry is a 32-bit id followed by one byte that becomes true when nonzero.
            int i32EquipCount = (int)DecodePacketU8();
            cspurchase.m_pu32EquipId = new uint[i32EquipCount];
            cspurchase.m_pblGet = new bool[i32EquipCount];
            for (int i = 0; i < i32EquipCount; ++i)
            {
                cspurchase.m_pu32EquipId[i] = DecodePacketU32();
                cspurchase.m_pblGet[i] = (DecodePacketU8() != 0);
            }
        }

        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.REFRESH_EQUIP) != 0)
        {
            cspurchase.m_i32RefreshEquipRmb = (int)DecodePacketU16();
        }

        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.CAMPAIGN_GUARD) != 0)
        {
            cspurchase.m_i32CampaignGuardRmb = (int)DecodePacketU16();
        }

        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.CAMPAIGN_GUARD_FRIEND) != 0)
        {
            cspurchase.m_i32CampaignGuardFriendRmb = (int)DecodePacketU16();
        }

        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.ENDLESS) != 0)
        {
            cspurchase.m_i32EndlessRmb = (int)DecodePacketU16();
        }

        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.FAST) != 0)
        {
            cspurchase.m_i32FastRmb = (int)DecodePacketU16();
        }
        // Four consecutive flag bits starting at OPEN_EXP_POTION_1 each gate one potion slot; for
        // i = 2 the tested bit is OPEN_EXP_POTION_1 shifted left by two, and only slots whose bits
        // are set consume 8 bytes (16-bit times, 16-bit cost, 32-bit count), so the arrays must
        // already hold at least four entries.
        for (int i = 0; i < 4; ++i)
        {
            if ((cspurchase.m_u64Flag & ((ulong)ZM_PURCHASE_FLAG.OPEN_EXP_POTION_1 << i)) != 0)
            {
                cspurchase.ExpPotionLeftTimes[i] = (int)DecodePacketU16();
                cspurchase.ExpPotionConsumes[i] = (int)DecodePacketU16();
                cspurchase.ExpPotionCounts[i] = (int)DecodePacketU32();
            }
        }

        // Same scheme over five bits from OPEN_FASHION_ESSENCE_1, filling indices 0 to 4 of the
        // fashion arrays; a clear bit leaves that index untouched rather than zeroing it.
        for (int i = 0; i < 5; ++i)
        {
            if ((cspurchase.m_u64Flag & ((ulong)ZM_PURCHASE_FLAG.OPEN_FASHION_ESSENCE_1 << i)) != 0)
            {
                cspurchase.FashionEssenceLeftTimes[i] = (int)DecodePacketU16();
                cspurchase.FashionEssenceConsumes[i] = (int)DecodePacketU16();
                cspurchase.FashionEssenceCounts[i] = (int)DecodePacketU32();
            }
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.RESTORE_MOUNTPOINT) != 0)
        {
            cspurchase.m_i32MountPointTimes = (int)DecodePacketU16();
            cspurchase.m_i32MountPointRmb = (int)DecodePacketU16();
            cspurchase.m_i32MountPointCount = (int)DecodePacketU32();
        }

        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.REVIVE) != 0)
        {
            cspurchase.m_u16ReviveRmb = (ushort)DecodePacketU16();
        }

        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.FABAO) != 0)
        {
            cspurchase.m_i32FabaoNum = (int)DecodePacketU8();
            cspurchase.m_i32FabaoRmb = (int)DecodePacketU16();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.DAILY_ADVENTIRE_DROP) != 0)
        {
            cspurchase.m_u32DailyAdventureDropRmb = DecodePacketU16();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.BUY_ESCORT) != 0)
        {
            cspurchase.m_i32BuyEscortTimes = DecodePacketU16();
            cspurchase.m_i32BuyEscortPrices = DecodePacketU16();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.BUY_ASSIST) != 0)
        {
            cspurchase.m_i32BuyAssistTimes = DecodePacketU16();
            cspurchase.m_i32BuyAssistPrices = DecodePacketU16();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.BUY_ROB) != 0)
        {
            cspurchase.m_i32BuyRobTimes = DecodePacketU16();
            cspurchase.m_i32BuyRobPrices = DecodePacketU16();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.BUY_EQUIP_TEN) != 0)
        {
            // Only a byte of exactly 1 yields true here; a value such as 2 becomes false, which
            // differs from the nonzero test used for the meal flag below.
            cspurchase.m_bFirstLotteryTen = ((DecodePacketU8() == 1) ? true : false);
            cspurchase.m_i32EquipRmbTenTimes = (int)DecodePacketU16();
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.OPEN_SEARCH_TOKEN) != 0)
        {
            cspurchase.m_i32SearchTokenRestNum = (int)DecodePacketU16();
            cspurchase.m_u32RmbSearchToken = DecodePacketU16();
            cspurchase.m_i32SearchTokenCount = (int)DecodePacketU32(); 
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.OPEN_ESCORT_TOKEN) != 0)
        {
            cspurchase.m_i32EscortTokenRestNum = (int)DecodePacketU16();
            cspurchase.m_u32RmbEscortToken = DecodePacketU16();
            cspurchase.m_i32EscortTokenCount = (int)DecodePacketU32(); 
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.OPEN_MEAL_MULTI) != 0)
        {
            // Any nonzero byte counts as true.
            cspurchase.m_blOpenMealAdd = (0 == DecodePacketU8()) ? false : true;
        }
        if ((cspurchase.m_u64Flag & (ulong)ZM_PURCHASE_FLAG.VIP_BUY_EQUIP_TEN) != 0)
        {
            cspurchase.m_bVIPFirstLotteryTen = ((DecodePacketU8() == 1) ? true : false);
            cspurchase.m_i32VIPEquipRmbTenTimes = (int)DecodePacketU16();
        }
        
        // The finished object goes to the event handler; clearing the local afterwards only drops
        // this method's reference.
        m_OnEvent(cspurchase);
        cspurchase = null;
        return ZM_ERRORCODE.OK;
    }

    /************************好友切磋****************************/
    //好友切磋信息
    public ZM_ERRORCODE DecodePacketFightFriendList(uint u32PacketSize, uint u32PacketID)
    {
        // Reads an 8-bit command id and an 8-bit friend count, then one record per friend; the
        // command id read first controls how long every record is.
        cs_packet_fight_friend_list cs_fight_friend_list = new cs_packet_fight_friend_list();

        cs_fight_friend_list.m_u32PacketID = u32PacketID;
        cs_fight_friend_list.m_i32CommandId = (int)DecodePacketU8();

        int i32Count = (int)DecodePacketU8();
        cs_fight_friend_list.m_pFightFriend = new cs_fight_friend[i32Count];
        for (int i = 0; i < i32Count; ++i)
        {
            cs_fight_friend_list.m_pFightFriend[i] = new cs_fight_friend();
            cs_fight_friend_list.m_pFightFriend[i].m_szName = DecodePacketString();
            cs_fight_friend_list.m_pFightFriend[i].m_szDressName = DecodePacketString();
            cs_fight_friend_list.m_pFightFriend[i].m_szHorseDressName = DecodePacketString();
            cs_fight_friend_list.m_pFightFriend[i].m_szWeaponName = DecodePacketString();
            // For the FRIEND command each record carries a further 9 bytes (32-bit power, 16-bit
            // level and four single bytes); for any other command a record is only the four
            // strings, and the numeric fields stay at their defaults.
            if (cs_fight_friend_list.m_i32CommandId == (int)ZM_FIGHT_FRIEND_COMMAND.FRIEND)
            {
                cs_fight_friend_list.m_pFightFriend[i].m_i32CombatPower = (int)DecodePacketU32();
                cs_fight_friend_list.m_pFightFriend[i].m_i32Level = (int)DecodePacketU16();
                // Any nonzero byte marks the friend as already in the player's list.
                cs_fight_friend_list.m_pFightFriend[i].blInMyFriendList = (0== DecodePacketU8())?false:true;
                cs_fight_friend_list.m_pFightFriend[i].m_u32Career = DecodePacketU8();
                cs_fight_friend_list.m_pFightFriend[i].m_i32VipLevel = (int)DecodePacketU8();
                cs_fight_friend_list.m_pFightFriend[i].m_iQQVipType = (int)DecodePacketU8();
            }
        }

        m_OnEvent(cs_fight_friend_list);
        return ZM_ERRORCODE.OK;
    }

    /**********************通知信息*****************************/
    //解析通知信息
    private ZM_ERRORCODE DecodePacketMessage(uint u32PacketSize, uint u32PacketID)
    {
        // Layout: command byte, GM byte (nonzero means true), sender name, an optional recipient
        // byte, then the message text.
        cs_packet_message cs = new cs_packet_message();

        cs.m_u32PacketID = u32PacketID;
        cs.m_u32CommandId = (ZM_MESSAGE_OPERATE_COMMAND)DecodePacketU8();
        cs.isFromGM = !(0 == DecodePacketU8());
        cs.m_szName = DecodePacketString();
        // The recipient byte exists only for PERSONAL messages; for other commands IsToMe keeps
        // its default and the next read is the message string.
        if (cs.m_u32CommandId == ZM_MESSAGE_OPERATE_COMMAND.PERSONAL)
        {
            cs.IsToMe = !(0 == DecodePacketU8());
        }

        cs.m_szMessage = DecodePacketString();

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    /**********************天神挑战***************************/
    //天神信息
    private ZM_ERRORCODE DecodePacketGodLevelInfo(uint u32PacketSize, uint u32PacketID)
    {
        // Reads a 7-byte header (three single bytes plus a 32-bit start time); the rest of the
        // record is present only when the start time is nonzero.
        cs_packet_god_level_info cs = new cs_packet_god_level_info();

        cs.m_u32PacketID = u32PacketID;
        cs.m_GodLevelBase.m_u32CommandID = DecodePacketU8();
        cs.m_GodLevelBase.m_u16DemonGodType = (ushort)DecodePacketU8();
        cs.m_GodLevelBase.m_i32Index = (int)DecodePacketU8();
        cs.m_GodLevelBase.m_u32StartTime = DecodePacketU32();
        // A zero start time means no further fields are sent, so end time, HP, attacker and finder
        // stay at their defaults and the event is raised with just the header.
        if (cs.m_GodLevelBase.m_u32StartTime != 0)
        {
            cs.m_GodLevelBase.m_u32EndTime = (uint)DecodePacketU32();
            cs.m_GodLevelBase.m_u32GetRewardTime = DecodePacketU32();
            cs.m_GodLevelBase.m_i32LevelProgress = (int)DecodePacketU8();
            cs.m_GodLevelBase.m_i32MaxHp = (int)DecodePacketU32();
            cs.m_GodLevelBase.m_i32CurrHp = (int)DecodePacketU32();
            cs.m_GodLevelBase.m_szCurrAttack = DecodePacketString();
            cs.m_GodLevelBase.m_i32MaxVipLevel = (int)DecodePacketU8();
            cs.m_GodLevelBase.m_i32TotalAttackNum = (int)DecodePacketU16();
            // The invited-friend value is stored as a raw byte in an int field, not converted to
            // bool.
            cs.m_GodLevelBase.m_blInvitedFriend = (int)DecodePacketU8();
            cs.m_GodLevelBase.m_szFinder = DecodePacketString();
        }

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    //decode 角色信息
    private void DecodeCharLevelupInfo(cs_packet_god_level_role_info csRoleInfo)
    {
        // Fills a caller-allocated role record in place and reads nothing else, so the caller must
        // create the object first and call this once per role in wire order.
        csRoleInfo.m_szName = DecodePacketString();
        csRoleInfo.i32VipLevel = (int)DecodePacketU8();
        csRoleInfo.m_u32Career = (uint)DecodePacketU8();
        csRoleInfo.m_i32Damage = (int)DecodePacketU32();
        csRoleInfo.m_i32HorseUpgradMaterialNum = (int)DecodePacketU8();
        csRoleInfo.m_i32HorseUpgradMaterialTimeLimitNum = (int)DecodePacketU8();
        csRoleInfo.m_i32ArenaFightNum = (int)DecodePacketU8();
        csRoleInfo.m_i32EquipFregmentNum = (int)DecodePacketU16();
        csRoleInfo.ReceivedFlag = (int)DecodePacketU8();
    }

    //天神战斗结果数据
    public ZM_ERRORCODE DecodePacketFightGodResult(uint u32PacketSize, uint u32PacketID)
    {
        int i;
        cs_packet_fight_got_result cs_fight_got_result = new cs_packet_fight_got_result();
        cs_fight_got_result.m_u32PacketID = u32PacketID;
        // The role count is an 8-bit value read before the god id, while the roles themselves
        // follow the god id.
        cs_fight_got_result.m_i32RoleNum = (int)DecodePacketU8();
        cs_fight_got_result.m_u32GodId = DecodePacketU32();
        // With a role count of zero the array is never allocated and keeps its default, so
        // consumers must not assume a non-null empty array.
        if (cs_fight_got_result.m_i32RoleNum > 0)
        {
            cs_fight_got_result.m_pFightGodLevelRoleInfo = new cs_packet_god_level_role_info[cs_fight_got_result.m_i32RoleNum];
        }
        for (i = 0; i < cs_fight_got_result.m_i32RoleNum; ++i)
        {
            cs_fight_got_result.m_pFightGodLevelRoleInfo[i] = new cs_packet_god_level_role_info();
            DecodeCharLevelupInfo(cs_fight_got_result.m_pFightGodLevelRoleInfo[i]);
        }

        m_OnEvent(cs_fight_got_result);
        return ZM_ERRORCODE.OK;
    }

    //解析购买提示回复
    public ZM_ERRORCODE DecodePacketPurchaseAnswer(uint u32PacketSize, uint u32PacketID)
    {
        // Fixed 4-byte reply: command byte, 16-bit error code and a byte index; nothing is
        // conditional.
        cs_packet_purchase_answer cspurchase = new cs_packet_purchase_answer();
        cspurchase.m_u32PacketID = u32PacketID;
        cspurchase.m_u32CID = DecodePacketU8();
        cspurchase.m_i32ErrorCode = (int)DecodePacketU16();
        cspurchase.m_i32Index = (int)DecodePacketU8();

        m_OnEvent(cspurchase);
        cspurchase = null;
        return ZM_ERRORCODE.OK;
    }

    //解析抽奖活动信息
    public ZM_ERRORCODE DecodePacketLottery(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_lottery_info cs_Lottery = new cs_packet_lottery_info();
        cs_Lottery.m_u32PacketID = u32PacketID;
        // An 8-bit flag selects up to three sections (base info, lottery info, result), read in
        // that order when their bits are set.
        cs_Lottery.m_i32Flag = (int)DecodePacketU8();
        int i;
        if ((cs_Lottery.m_i32Flag & (int)ZM_LOTTERY_INFO_FLAG.BASE_INFO) != 0)
        {
            // Three cost and bet pairs are interleaved, cost then bet for each index, followed by
            // the reward and replacement costs; the target arrays are not allocated here and must
            // already have at least three slots.
            for (i = 0; i < 3; ++i)
            {
                cs_Lottery.m_pu32BindRmbCost[i] = DecodePacketU16();
                cs_Lottery.m_pu32BetNum[i] = DecodePacketU16();
            }
            cs_Lottery.m_u32RewardRmb = DecodePacketU16();
            cs_Lottery.m_i32ReplaceRmbCost = (int)DecodePacketU16();
        }
        if ((cs_Lottery.m_i32Flag & (int)ZM_LOTTERY_INFO_FLAG.LOTTERY_INFO) != 0)
        {
            cs_Lottery.m_u32NextLotteryTime = DecodePacketU32();
            cs_Lottery.m_u32LastLotteryTime = DecodePacketU32();
            cs_Lottery.m_u32LotteryCode = DecodePacketU8();
            cs_Lottery.m_i32RewardNum = (int)DecodePacketU8();
            // Reward names and amounts are allocated only for a positive count; with zero both
            // arrays keep their defaults.
            if (cs_Lottery.m_i32RewardNum > 0)
            {
                cs_Lottery.m_pszRewardName = new string[cs_Lottery.m_i32RewardNum];
                cs_Lottery.m_pi32RewardRmb = new int[cs_Lottery.m_i32RewardNum];
                for (i = 0; i < cs_Lottery.m_i32RewardNum; ++i)
                {
                    cs_Lottery.m_pszRewardName[i] = DecodePacketString();
                    cs_Lottery.m_pi32RewardRmb[i] = (int)DecodePacketU32();
                }
            }
        }

        if ((cs_Lottery.m_i32Flag & (int)ZM_LOTTERY_INFO_FLAG.LOTTERY_RESULT) != 0)
        {
            cs_Lottery.m_u32LotteryTime = DecodePacketU32();
            cs_Lottery.m_u32LotteryBetFlag = DecodePacketU32();
            // Each bit of the 32-bit bet flag below LOTTERY_BET_NUM selects one 32-bit bet value;
            // with a flag of 5 (binary 101) only indices 0 and 2 are read and every other index is
            // left untouched.
            for (i = 0; i < (int)cs_lottery_info_consts.LOTTERY_BET_NUM; ++i)
            {
                if ((cs_Lottery.m_u32LotteryBetFlag & (1 << i)) != 0)
                {
                    cs_Lottery.m_pi32BetNum[i] = (int)DecodePacketU32();
                }
            }
        }

        m_OnEvent(cs_Lottery);
        cs_Lottery = null;
        return ZM_ERRORCODE.OK;
    }

    //解析奖励系统信息
    private ZM_ERRORCODE DecodePacketRewardSystemInfo(uint u32PacketSize, uint u32PacketID)
    {
        // A 32-bit flag is followed by an 8-bit entry count; each entry begins with an enable byte
        // that decides whether its remaining 15 bytes are present.
        cs_reward_system_info cs_reward = new cs_reward_system_info();
        cs_reward.m_u32PacketID = u32PacketID;
        cs_reward.m_i32Flag = (int)DecodePacketU32();
        int i;
        int rewardCnt = (int)DecodePacketU8();
        if (rewardCnt > 0)
        {
            cs_reward.m_pRewardSystemBase = new cs_reward_system_base[rewardCnt];
            for (i = 0; i < rewardCnt; ++i)
            {
                cs_reward.m_pRewardSystemBase[i] = new cs_reward_system_base();
                cs_reward.m_pRewardSystemBase[i].m_blEnable = (int)DecodePacketU8();
                // A disabled entry carries no further data, so the object is kept with default
                // progress and values and the loop moves straight to the next entry's enable byte.
                if (cs_reward.m_pRewardSystemBase[i].m_blEnable == 0)
                    continue;
                cs_reward.m_pRewardSystemBase[i].m_i32Progress = (int)DecodePacketU8();
                cs_reward.m_pRewardSystemBase[i].m_i32GetProgress = (int)DecodePacketU8();
                cs_reward.m_pRewardSystemBase[i].m_i32CurrValue = (int)DecodePacketU32();
                cs_reward.m_pRewardSystemBase[i].m_i32ExpectValue = (int)DecodePacketU32();
                cs_reward.m_pRewardSystemBase[i].m_i32ExpandReward = (int)DecodePacketU16();
            }
        }

        m_OnEvent(cs_reward);
        cs_reward = null;
        return ZM_ERRORCODE.OK;
    }

    //解析战斗结束信息
    private ZM_ERRORCODE DecodePacketEndFight(uint u32PacketSize, uint u32PacketID)
    {
        // Carries only a single command byte.
        cs_end_fight cs = new cs_end_fight();

        cs.m_u32PacketID = u32PacketID;
        cs.m_iCommandID = (int)DecodePacketU8();

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    //解析六艺防守信息
    private cs_arena_role[] DecodeArenaRole()
    {
        // Reads an 8-bit count followed by that many role records and returns the array; with a
        // zero count it returns null, not an empty array.
        cs_arena_role[] pArenaRole = null;
        int i;

        int enemyCount = (int)DecodePacketU8();
        if (enemyCount > 0)
        {
            pArenaRole = new cs_arena_role[enemyCount];
        }
        for (i = 0; i < enemyCount; ++i)
        {
            pArenaRole[i] = new cs_arena_role();
            pArenaRole[i].m_i32CombatPower = (int)DecodePacketU32();
            pArenaRole[i].m_i32Ranking = (int)DecodePacketU16();
            pArenaRole[i].m_i32RoleLevel = (int)DecodePacketU16();
            pArenaRole[i].m_i32VipLevel = (int)DecodePacketU8();
            pArenaRole[i].m_u32Career = DecodePacketU8();
            pArenaRole[i].m_szName = DecodePacketString();
            pArenaRole[i].m_szWeaponName = DecodePacketString();
            pArenaRole[i].m_szDressName = DecodePacketString();
            pArenaRole[i].m_szHorseSkinName = DecodePacketString();
            pArenaRole[i].m_uiHorseWeaponID = (uint)DecodePacketU32();
            pArenaRole[i].m_szGuildName = DecodePacketString();
			// An empty or null guild name means the two guild rank fields are not on the wire; the
			// member rank is set to -1 as the no-guild marker and the guild rank keeps its
			// default.
			if(String.IsNullOrEmpty(pArenaRole[i].m_szGuildName))
			{
				pArenaRole[i].m_i16GuildMemRank = -1;
			}
			else
			{
            pArenaRole[i].m_u16GuildRank = (ushort)DecodePacketU16();
            pArenaRole[i].m_i16GuildMemRank = (short)DecodePacketU8();
			}
        }
        return pArenaRole;
    }

    private ZM_ERRORCODE DecodePacketArenaInfo(uint u32PacketSize, uint u32PacketID)
    {
        // Reads the player's own 21-byte arena summary, then an update byte that decides whether
        // the opponent lists and battle reports follow.
        cs_arena cs = new cs_arena();

        cs.m_u32PacketID = u32PacketID;
        cs.ArenaInfo = new ArenaInfoWithRank();
        cs.ArenaInfo.m_i32FightArenaPoint = (int)DecodePacketU16();
        cs.ArenaInfo.m_i32Ranking = (int)DecodePacketU16();
        cs.ArenaInfo.m_i32LaskRanking = (int)DecodePacketU16();
        cs.ArenaInfo.m_i32RankingBest = (int)DecodePacketU16();
        cs.ArenaInfo.m_blRewardEnable = (int)DecodePacketU8();
        cs.ArenaInfo.m_i32RankingRewardMoney = (int)DecodePacketU32();
        cs.ArenaInfo.m_i32RankRewardGuildMedal = (int)DecodePacketU32();
        cs.ArenaInfo.IsArenaRoleUpdate = !(0==DecodePacketU8());
        // When the update byte is zero, the role lists and reports are not sent and stay at their
        // defaults, so the handler must tell an update from a summary-only packet by this flag.
        if (cs.ArenaInfo.IsArenaRoleUpdate)
        {
            // Three separately counted role lists follow back to back, each decoded by
            // DecodeArenaRole and each possibly null; their order here matches the order they are
            // sent.
            cs.ArenaInfo.m_pArenaRole = DecodeArenaRole();
            cs.ArenaInfo.m_pCounterattackArenaRole = DecodeArenaRole();
            cs.ArenaInfo.m_pTopThreeArenaRole = DecodeArenaRole();

            int i;
            // Each battle report is a type byte, a win byte kept as an int, a 16-bit ranking and
            // the enemy name; a zero count leaves the report array at its default.
            int reportCnt = (int)DecodePacketU8();
            if (reportCnt > 0)
            {
                cs.ArenaInfo.m_pBattleReport = new cs_battle_report[reportCnt];
                for (i = 0; i < reportCnt; ++i)
                {
                    cs.ArenaInfo.m_pBattleReport[i] = new cs_battle_report();
                    cs.ArenaInfo.m_pBattleReport[i].m_i32Type = (int)DecodePacketU8();
                    cs.ArenaInfo.m_pBattleReport[i].m_blWin = (int)DecodePacketU8();
                    cs.ArenaInfo.m_pBattleReport[i].m_i32Ranking = (int)DecodePacketU16();
                    cs.ArenaInfo.m_pBattleReport[i].m_szEnemyName = DecodePacketString();
                }
            }
        }

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE DecodePacketData(uint u32PacketSize, uint u32PacketID)
    {
        // Four 16-bit guide progress values, read in a fixed order.
        cs_data cs = new cs_data();

        cs.m_u32PacketID = u32PacketID;
        cs.m_i32GuideProgress = (int)DecodePacketU16();
        cs.m_i32GuidePhaseCompleted = (int)DecodePacketU16();
        cs.m_i32FightGuideProgress = (int)DecodePacketU16();
        cs.m_i32FightGuideStep = (int)DecodePacketU16();

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    //异常下线
    private ZM_ERRORCODE DecodePacketDisconnet(uint u32PacketSize, uint u32PacketID)
    {
        // Code byte followed by a 32-bit parameter.
        cs_disconnet cs = new cs_disconnet();

        cs.m_u32PacketID = u32PacketID;
        cs.m_i32Code = (int)DecodePacketU8();
        cs.m_i32Param = (int)DecodePacketU32();

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE DecodePacketEnterWorld(uint u32PacketSize, uint u32PacketID)
    {
        // Map id and position are plain 32-bit integers cast to int here, with none of the 65536
        // scaling used by the scene packets below.
        cs_enterworld cs = new cs_enterworld();

        cs.m_u32PacketID = u32PacketID;
        cs.m_i32MapID = (int)DecodePacketU32();
        cs.m_i32PosX = (int)DecodePacketU32();
        cs.m_i32PosY = (int)DecodePacketU32();
        cs.m_i32PosZ = (int)DecodePacketU32();

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    private cs_enter_world_Scenes DecodeEnterWorldScenes()
    {
        // Decodes one role-in-scene record and returns it without raising an event, so both the
        // single-role packet and the role list packet can share this layout.
        cs_enter_world_Scenes cs = new cs_enter_world_Scenes();

        cs.m_u32SessionID = DecodePacketU32();
        cs.m_i32RoleLevel = (int)DecodePacketU16();
        cs.m_uCareer = (int)DecodePacketU8();
        cs.m_i32VipLevel = (int)DecodePacketU8();
        cs.m_szRoleName = DecodePacketString();
        cs.m_szWeaponName = DecodePacketString();
        cs.m_szDressName = DecodePacketString();
        cs.m_szHorseSkinName = DecodePacketString();
        cs.m_uiHorseWeaponID = (uint)DecodePacketU32();
        cs.m_szGuildName = DecodePacketString();
		// Same guild rule as the arena roles: with no guild name the rank bytes are absent and
		// member rank becomes -1.
		if(String.IsNullOrEmpty(cs.m_szGuildName))
		{
			cs.m_i16GuildMemRank = -1;
		}
		else
		{
        cs.m_u16GuildRank = (ushort)DecodePacketU16();
        cs.m_i16GuildMemRank = (short)DecodePacketU8();
		}
        cs.m_i32DressIndex = (int)DecodePacketU8();
        cs.m_u32SessionID = DecodePacketU32();
        cs.m_u32MapId = (uint)DecodePacketU32();
        // Positions are 16.16 fixed-point values: the unsigned read is first cast to int so
        // negative coordinates survive, then divided by 65536; a raw value of 98304 gives 1.5, and
        // 0xFFFF0000 becomes -65536 and then -1.0.
        cs.m_fSrcPosX = ((float)(int)DecodePacketU32() / 65536);
        cs.m_fSrcPosY = ((float)(int)DecodePacketU32() / 65536);
        cs.m_fSrcPosZ = ((float)(int)DecodePacketU32() / 65536);
        cs.m_fDstPosX = ((float)(int)DecodePacketU32() / 65536);
        cs.m_fDstPosY = ((float)(int)DecodePacketU32() / 65536);
        cs.m_fDstPosZ = ((float)(int)DecodePacketU32() / 65536);
        return cs;
    }

    public ZM_ERRORCODE DecodePacketEnterWorldScenes(uint u32PacketSize, uint u32PacketID)
    {
        // Decodes through the shared helper and only then sets the packet id, since the helper
        // builds the object itself.
        cs_enter_world_Scenes cs = DecodeEnterWorldScenes();

        cs.m_u32PacketID = u32PacketID;

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketLeaveWorldScenes(uint u32PacketSize, uint u32PacketID)
    {
        // Reuses the scene-entry type but fills only the session id, so every other field of the
        // event keeps its default.
        cs_enter_world_Scenes cs = new cs_enter_world_Scenes();
        cs.m_u32PacketID = u32PacketID;
        cs.m_u32SessionID = DecodePacketU32();

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketRoleMove(uint u32PacketSize, uint u32PacketID)
    {
        cs_role_move cs = new cs_role_move();

        cs.m_u32PacketID = u32PacketID;

        cs.m_u32MapId = (uint)DecodePacketU32();
        // The mover count is a 16-bit value; each entry is a session id plus three fixed-point
        // destination coordinates (16 bytes per entry).
        int nCount = (int)DecodePacketU16();
        if (nCount > 0)
        {
            cs.m_pRoleDst = new cs_role_dst[nCount];
            int i;
            for (i = 0; i < nCount; ++i)
            {
                cs.m_pRoleDst[i] = new cs_role_dst();
                cs.m_pRoleDst[i].m_u32SessionID = DecodePacketU32();
                cs.m_pRoleDst[i].m_fDstPosX = ((float)(int)DecodePacketU32() / 65536);
                cs.m_pRoleDst[i].m_fDstPosY = ((float)(int)DecodePacketU32() / 65536);
                cs.m_pRoleDst[i].m_fDstPosZ = ((float)(int)DecodePacketU32() / 65536);
            }
        }
        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketRoleList(uint u32PacketSize, uint u32PacketID)
    {
        cs_role_list cs = new cs_role_list();

        cs.m_u32PacketID = u32PacketID;
        // A 16-bit count of full scene-entry records, each read by DecodeEnterWorldScenes in
        // sequence; with zero entries the array is left at its default.
        int nCount = (int)DecodePacketU16();
        if (nCount > 0)
        {
            cs.m_pRole = new cs_enter_world_Scenes[nCount];
            for (int i = 0; i < nCount; ++i)
            {
                cs.m_pRole[i] = DecodeEnterWorldScenes();
            }
        }

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketNpcList(uint u32PacketSize, uint u32PacketID)
    {
        cs_npc_list cs = new cs_npc_list();

        cs.m_u32PacketID = u32PacketID;
        // A 16-bit count followed by that many 32-bit NPC ids; with zero the id array stays at its
        // default.
        int nCount = (int)DecodePacketU16();
        if (nCount > 0)
        {
            cs.m_pu32NpcID = new uint[nCount];
            for (int i = 0; i < nCount; ++i)
            {
                cs.m_pu32NpcID[i] = DecodePacketU32();
            }
        }

        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketTaskInfo(uint u32PacketSize, uint u32PacketID)
    {
        cs_task_list cs = new cs_task_list();

        cs.m_u32PacketID = u32PacketID;
        cs.m_i32MainTaskProgress = (int)DecodePacketU16();
        // After the 16-bit main progress comes an 8-bit task count, with 9 bytes per task (32-bit
        // id, state byte, two 16-bit pass counts).
        int nCount = (int)DecodePacketU8();
        if(nCount > 0)
        {
            cs.m_TaskBase = new cs_task_base[nCount];
            for (int i = 0; i < nCount; ++i)
            {
                cs.m_TaskBase[i] = new cs_task_base();
                cs.m_TaskBase[i].m_u32ID = (uint)DecodePacketU32();
                cs.m_TaskBase[i].m_i32State = (ZM_TASK_STATE)(int)DecodePacketU8();
                cs.m_TaskBase[i].m_i32PassNum = (int)DecodePacketU16();
                cs.m_TaskBase[i].m_i32RequestPassNum = (int)DecodePacketU16();
            }
        }
        
        // The task type comes after the list, so it can only be read once every task record has
        // been consumed.
        cs.m_u32TaskType = (ZM_TASK_TYPE)(int)DecodePacketU32();
        m_OnEvent(cs);
        cs = null;
        return ZM_ERRORCODE.OK;
    }

	public ZM_ERRORCODE DecodePacketOtherRoleUpdate(uint u32PacketSize, uint u32PacketID)
	{
		// Same role layout as the start of DecodeEnterWorldScenes, ending after the dress index
		// with no session or position fields.
		cs_other_role_info cs = new cs_other_role_info();
		cs.m_u32PacketID = u32PacketID;
		cs.m_u32SessionID = DecodePacketU32();
		cs.m_i32RoleLevel = (int)DecodePacketU16();
		cs.m_uCareer = (int)DecodePacketU8();
		cs.m_i32VipLevel = (int)DecodePacketU8();
		cs.m_szRoleName = DecodePacketString();
		cs.m_szWeaponName = DecodePacketString();
		cs.m_szDressName = DecodePacketString();
		cs.m_szHorseSkinName = DecodePacketString();
        cs.m_uiHorseWeaponID = (uint)DecodePacketU32();
		cs.m_szGuildName = DecodePacketString();
		// No guild name means the guild rank bytes are absent and member rank is set to -1.
		if(String.IsNullOrEmpty(cs.m_szGuildName))
		{
			cs.m_i16GuildMemRank = -1;
		}
		else
		{
		    cs.m_u16GuildRank = (ushort)DecodePacketU16();
		    cs.m_i16GuildMemRank = (short)DecodePacketU8();
		}
		cs.m_i32DressIndex = (int)DecodePacketU8();
		m_OnEvent(cs);
		cs = null;
		return ZM_ERRORCODE.OK;
	}

    private ZM_ERRORCODE DecodePacketOsaInfo(uint u32PacketSize, uint u32PacketID)
    {
        // Reads a 16-bit maximum and an 8-bit activity count, then fills each activity in place
        // through DecodePacketOsaInfoBase.
        cs_osa_info_list cs = new cs_osa_info_list();

        cs.m_u32PacketID = u32PacketID;
        cs.m_i32MaxNum = (int)DecodePacketU16();
        int i32Count = (int)DecodePacketU8();
        if (i32Count > 0)
        {
            cs.m_pOsaInfo = new cs_osa_info_base[i32Count];
            for (int i = 0; i < i32Count; ++i)
            {
                cs.m_pOsaInfo[i] = new cs_osa_info_base();
                DecodePacketOsaInfoBase(cs.m_pOsaInfo[i]);
            }
        }

        m_OnEvent(cs);
        cs = null;

        return ZM_ERRORCODE.OK;
    }

    private void DecodePacketOsaInfoBase(cs_osa_info_base pOsaInfo) 
    {
        // Reads the main activity and id, then an enable byte; every later field, including the
        // reward list, exists only for enabled activities.
        pOsaInfo.MainActivity = DecodePacketU32();
        pOsaInfo.m_u32OsaID = (uint)DecodePacketU32();
        pOsaInfo.m_blEnable = (DecodePacketU8() != 0);
        // For a disabled activity the reading stops here, leaving times, flags and the reward
        // array at their defaults.
        if(!pOsaInfo.m_blEnable)
            return;

        pOsaInfo.m_u32TimeStart = (uint)DecodePacketU32();
        pOsaInfo.m_u32TimeEnd = (uint)DecodePacketU32();
        pOsaInfo.m_i16TimeType = (short)DecodePacketU8();
        pOsaInfo.m_i16RefreshType = (short)DecodePacketU8();
        pOsaInfo.m_u32DaysAfterServerOpen = (uint)DecodePacketU32();
        pOsaInfo.m_u32SingleDoubleWeekIdx = (uint)DecodePacketU32();
        pOsaInfo.ActivitySort = (int)DecodePacketU32();
        pOsaInfo.ReceivedFlag = (int)DecodePacketU32();
        pOsaInfo.CanReceiveFlag = (int)DecodePacketU32();
        pOsaInfo.m_i32Value = (int)DecodePacketU32();
        // An 8-bit reward count; the reward array is allocated even for zero, giving an empty
        // array.
        int rewardCnt = (int)DecodePacketU8();
        pOsaInfo.pReward = new cs_osa_reward_base[rewardCnt];
        int i;
        ushort itemCnt = 0;
        uint[] puiItemId = null;
        uint[] puiItemCount = null;
        for (int j = 0; j < rewardCnt; ++j)
        {
            pOsaInfo.pReward[j] = new cs_osa_reward_base();
            pOsaInfo.pReward[j].m_i32Param1 = (int)DecodePacketU32();
            pOsaInfo.pReward[j].m_i32Param2 = (int)DecodePacketU32();
            pOsaInfo.pReward[j].NeedVIPLevel = (byte)DecodePacketU8();
            // A VIP reward-times byte follows only when the required VIP level is above zero;
            // otherwise no byte is read and the times default to 1.
            pOsaInfo.pReward[j].VIPRewardTimes = pOsaInfo.pReward[j].NeedVIPLevel > 0 ? ((byte)DecodePacketU8()) : ((byte)1); ;
            // The first item list of each reward is an 8-bit count of plain items, each a 32-bit
            // id and a 32-bit count.
            itemCnt = (ushort)DecodePacketU8();
            if (itemCnt > 0)
            {
                puiItemId = new uint[itemCnt];
                puiItemCount = new uint[itemCnt];
                for (i = 0; i < itemCnt; ++i)
                {
                    puiItemId[i] = (uint)DecodePacketU32();
                    puiItemCount[i] = (uint)DecodePacketU32();
                }
            }

            // A second 8-bit count gives starred items, each a 32-bit id, a 16-bit count and a
            // star byte.
            pOsaInfo.pReward[j].m_u16ItemNum = (ushort)DecodePacketU8();
            // With no starred items the reward uses the plain arrays directly.
            if (pOsaInfo.pReward[j].m_u16ItemNum == 0)
            {
                pOsaInfo.pReward[j].m_puiItemID = puiItemId;
                pOsaInfo.pReward[j].m_puiItemCount = puiItemCount;
            }
            else
            {
                // With starred items the two lists are merged into one array: starred items come
                // first, then the plain ones. For example, 2 plain plus 1 starred gives arrays of
                // 3, with index 0 starred and indices 1 and 2 copied from plain entries 0 and 1.
                itemCnt += pOsaInfo.pReward[j].m_u16ItemNum;
                pOsaInfo.pReward[j].m_puiItemID = new uint[itemCnt];
                pOsaInfo.pReward[j].m_puiItemCount = new uint[itemCnt];
                pOsaInfo.pReward[j].m_pu16ItemStar = new ushort[pOsaInfo.pReward[j].m_u16ItemNum];
                for (i = 0; i < itemCnt; ++i)
                {
                    // Indices below the starred count are read from the packet; the rest are
                    // copied from the plain list, shifted down by the starred count; the star
                    // array covers only the starred entries.
                    if (i < pOsaInfo.pReward[j].m_u16ItemNum)
                    {
                        pOsaInfo.pReward[j].m_puiItemID[i] = (uint)DecodePacketU32();
                        pOsaInfo.pReward[j].m_puiItemCount[i] = (uint)DecodePacketU16();
                        pOsaInfo.pReward[j].m_pu16ItemStar[i] = (ushort)DecodePacketU8();
                    }
                    else
                    {
                        pOsaInfo.pReward[j].m_puiItemID[i] = puiItemId[i - pOsaInfo.pReward[j].m_u16ItemNum];
                        pOsaInfo.pReward[j].m_puiItemCount[i] = puiItemCount[i - pOsaInfo.pReward[j].m_u16ItemNum];
                    }
                }
            }
            // The item number is overwritten with the merged total, so after this line it counts
            // all items, not just the starred ones.
            pOsaInfo.pReward[j].m_u16ItemNum = itemCnt;
        }
    }
}
