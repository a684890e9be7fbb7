/*
 * Decodes individual server packets from a sequential read cursor into packet objects and passes
 * each one to m_OnEvent. Each method reads fields with DecodePacketU8/U16/U32, DecodePacketString
 * and the list helpers in a fixed wire order. That order must match the sender byte for byte,
 * because one missing or extra read shifts every later field. Many reads depend on earlier values
 * such as command IDs, error codes, flag bytes and counts. None of the methods reads
 * u32PacketSize, and each one returns ZM_ERRORCODE.OK. Some methods also read from or write to
 * dbc.m_Table and Game.PlayerData while decoding.
 */
using System;
using System.Collections.Generic;

public partial class cs_decode_packet
{
    /// <summary>
    /// Starts with a flag byte. A nonzero flag means only a one-byte auto-accept setting follows. A
    /// zero flag means a U16 count follows, then that many friend records, each read by
    /// DecodePacketFriendBase. When the count is 0, m_pFriendArray is never assigned here.
    /// </summary>
    public ZM_ERRORCODE DecodePacketChatInfo(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        int i = 0;
        cs_packet_friend temp = new cs_packet_friend();
        temp.m_u32PacketID = u32PacketID;

        // UInt32.MinValue is 0, so any nonzero byte sets the flag.
        temp.IsUpdateAutoAcceptConfig = (DecodePacketU8() != (int)System.UInt32.MinValue);
        if (temp.IsUpdateAutoAcceptConfig)
        {
            // Stores the raw byte value, not a normalised 0 or 1.
            temp.m_blDisableAutoAccept = (int)DecodePacketU8();
        }
        else
        {
            // A U16 count, so at most 65535 friend records.
            temp.m_i32Num = (int)DecodePacketU16();
            if (temp.m_i32Num > 0)
            {
                // The array is allocated only for a positive count. Its length equals the count,
                // so the loop fills it exactly.
                temp.m_pFriendArray = new cs_friend[temp.m_i32Num];
                for (i = 0; i < temp.m_i32Num; i++)
                {
                    temp.m_pFriendArray[i] = new cs_friend();
                    DecodePacketFriendBase(temp.m_pFriendArray[i]);
                }
            }
        }
        // The finished object goes to the event handler. Setting the local to null afterwards only
        // drops this method's reference.
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// The CID and a U32 error code are always read. Any CID other than 90 adds four U16
    /// package/index fields. CID 53 then adds a U16 fragment count, and CID 50 adds a U32 money
    /// value. Example: CID 50 gives 2+4+8+4 = 18 bytes, and CID 90 gives 6 bytes.
    /// </summary>
    public ZM_ERRORCODE DecodePacketOperateAnswer(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_event_operate_answer temp = new cs_packet_event_operate_answer();
        temp.m_u32PacketID = u32PacketID;
        temp.m_u32CID = (System.UInt32)(DecodePacketU16());
        // An explicit uint-to-int cast in the default unchecked context wraps values above
        // int.MaxValue to negative numbers.
        temp.m_i32ErrorCode = (int)(DecodePacketU32());
        if (temp.m_u32CID != 90u)
        {
            temp.m_i32SrcPackageID = (int)(DecodePacketU16());
            temp.m_i32SrcObjIndex = (int)(DecodePacketU16());
            temp.m_i32DstPackageID = (int)(DecodePacketU16());
            temp.m_i32DstObjIndex = (int)(DecodePacketU16());
            // These two checks are separate ifs, but a single CID can satisfy at most one of them.
            if (temp.m_u32CID == 53u)
            {
                temp.m_i32Fragment = (int)(DecodePacketU16());
            }
            if (temp.m_u32CID == 50u)
            {
                temp.m_i32Money = (int)(DecodePacketU32());
            }
        }
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// A fixed 8-byte layout: U16 CID, U32 error code and U16 command ID, with no conditional
    /// fields.
    /// </summary>
    public ZM_ERRORCODE DecodePacketResultAnswer(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_event_result_answer temp = new cs_packet_event_result_answer();
        temp.m_u32PacketID = u32PacketID;
        temp.m_u32CID = (System.UInt32)(DecodePacketU16());
        temp.m_i32ErrorCode = (int)(DecodePacketU32());
        temp.m_u32CommandID = (System.UInt32)(DecodePacketU16());
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }


    /// <summary>
    /// Reads a long, fixed sequence of configuration values. The arrays filled by index (decompose
    /// costs, horse skill data, GVGOpenDayPerWeek) are not allocated here. The packet object must
    /// already provide at least 3, 5, 3, 10 and 7 slots respectively. Several fields are read at
    /// one width and narrowed to another, so the width of each read must match the wire, not the
    /// field type.
    /// </summary>
    public ZM_ERRORCODE DecodePacketConfig(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_event_config temp = new cs_packet_event_config();
        temp.m_u32PacketID = u32PacketID;
        temp.m_i32EquipFragmentMaxNum = (int)(DecodePacketU16());
        temp.m_i32VigorMaxNum = (int)(DecodePacketU16());
        int i = 0;
        // The three tiers are interleaved on the wire: for each tier, a U16 money cost comes
        // before its U8 rmb cost.
        for (i = 0; i < 3; i++)
        {
            temp.m_pi32EquipDecomposeCostMoney[i] = (int)(DecodePacketU16());
            temp.m_pi32EquipDecomposeCostRmb[i] = (int)(DecodePacketU8());
        }
        temp.m_i32CampaignNormalNum = (int)(DecodePacketU8());
        temp.m_i32CampaignEliteNum = (int)(DecodePacketU8());
        temp.m_i32CatchSpCost = (int)(DecodePacketU8());
        temp.m_i32CatchHpRecoverProb = (int)(DecodePacketU16());
        temp.m_i32RollSpCost = (int)(DecodePacketU8());
        temp.m_i32SpRecover = (int)(DecodePacketU8());
        temp.m_u16QinNaSpurtConsumSP = (ushort)(DecodePacketU8());
        temp.m_i32NormalLevelSp = (int)(DecodePacketU8());
        temp.m_u32EquipId = (System.UInt32)(DecodePacketU32());
        temp.m_u32EquipFregmentId = (System.UInt32)(DecodePacketU32());
        temp.m_u32MaterialId = (System.UInt32)(DecodePacketU32());
        temp.m_u32FashionId = (System.UInt32)(DecodePacketU32());
        temp.m_u32FashionEssenceId = (System.UInt32)(DecodePacketU32());
        for (i = 0; i < 5; i++)
        {
            temp.m_pi32HorseSkillExp[i] = (int)(DecodePacketU16());
        }

        for (i = 0; i < 3; i++)
        {
            temp.m_pi32HorseUpgradMaterialMoney[i] = (int)(DecodePacketU16());
        }

        for (i = 0; i < 10; i++)
        {
            temp.m_pu32HorseSkillId[i] = (System.UInt32)(DecodePacketU32());
        }
        temp.m_i32QuickSellSort = (int)(DecodePacketU16());
        temp.m_i32FriendMax = (int)(DecodePacketU8());
        temp.m_i32FiendPointCostGetReward = (int)(DecodePacketU8());
        temp.m_i32FightGodAgainFriendPointCost = (int)(DecodePacketU8());
        temp.m_i32GuildGodFightAgainRmb = (int)(DecodePacketU8());
        temp.m_i32GuildGodProcess = (int)(DecodePacketU8());
        temp.m_i32FightGodGetRewardDays = (int)(DecodePacketU8());
        temp.m_i32FightGodInviteFriendMax = (int)(DecodePacketU8());
        temp.m_i32SearchCost = (int)(DecodePacketU8());
        temp.m_i32RewardSystemMaxNum = (int)(DecodePacketU8());
        temp.m_u32ServerUtc = (System.UInt32)(DecodePacketU32());
        temp.m_iTimeZoneOff = (int)(DecodePacketU32());
        // Computed locally from the client clock, not read from the packet. It is the tick
        // difference from the Unix epoch divided by 10^7 ticks per second. Example: a tick
        // difference of 17,000,000,000,000,000 gives 1,700,000,000 seconds.
        temp.m_u32ClientUtc = (System.UInt32)((System.DateTime.UtcNow.Ticks - System.DateTime.Parse("1970-01-01 00:00:00").Ticks) / 10000000L);
        temp.m_i32FriendPointScale = DecodePacketU16();
        temp.m_i32ArenaRoleMaxHpProb = (int)(DecodePacketU16());
        temp.m_u16MountTimeScale = (ushort)DecodePacketU16();
        temp.m_i32OpenElite = (int)(DecodePacketU8());
        temp.m_i32OpenSearch = (int)(DecodePacketU8());
        temp.m_i32OpenGod = (int)(DecodePacketU8());
        temp.m_i32OpenArena = (int)DecodePacketU8();
        temp.m_i32OpenFriendFight = (int)(DecodePacketU8());
        temp.m_i32OpenEquipEnvolution = (int)(DecodePacketU8());
        temp.m_i32OpenEquipLevelup = (int)(DecodePacketU8());
        temp.m_i32OpenFregment = (int)(DecodePacketU8());
        temp.m_i32OpenEquipDecompose = (int)(DecodePacketU8());
        temp.m_i32OpenHorse = (int)(DecodePacketU8());
        temp.m_i32OpenHorseSkillLevelup = (int)(DecodePacketU8());
        temp.m_i32OpenHorseGradLevelup = (int)(DecodePacketU8());
        temp.m_i32OpenFriend = (int)(DecodePacketU8());
        temp.m_i32OpenAutoFight = (int)(DecodePacketU8());
        temp.m_i32OpenAdventure = (int)(DecodePacketU8());
        temp.m_i32OpenAdventureGuard = (int)(DecodePacketU8());
        temp.m_i32OpenAdventureEndless = (int)(DecodePacketU8());
        temp.m_i32OpenAdventureFast = (int)(DecodePacketU8());
        temp.m_i32OpenTumble = (int)(DecodePacketU8());
        temp.m_i32OpenCatch = (int)(DecodePacketU8());
        temp.m_i32OpenMp = (int)(DecodePacketU8());
        temp.m_i32OpenSp = (int)(DecodePacketU8());
        temp.m_i32OpenRefight = (int)(DecodePacketU8());
        temp.InviteQFriendTaskLimit = (int)(DecodePacketU8());
        temp.m_u16OpenEquipInlay = (ushort)(DecodePacketU8());
        temp.m_u16OpenRunestoneCultivate = (ushort)(DecodePacketU8());
        temp.m_u16EquipInlayNeedQuality = (ushort)(DecodePacketU8());
        temp.m_u16OpenAdventureMountFight = (ushort)(DecodePacketU8());
        temp.m_u16OpenAdventureQinNa = (ushort)(DecodePacketU8());
        temp.m_u16OpenAdventureCaravan = (ushort)(DecodePacketU8());
        temp.m_u16OpenInstanceMopUp = (ushort)(DecodePacketU8());
        temp.m_u16OpenWorldChannel = (ushort)(DecodePacketU8());
        // Both lists are variable length, and DecodePacketU16List defines their encoding. Every
        // field after them depends on these calls consuming exactly the right number of bytes.
        temp.m_pi32EquipDecomposeProb = DecodePacketU16List();
        temp.m_pi32HorseSkillExpProb = DecodePacketU16List();

        temp.m_i32ChargeRankingBase = (int)DecodePacketU16();
        temp.m_i32ChargeRankingSuper = (int)DecodePacketU16();
        temp.m_i32RmbCostRankingBase = (int)DecodePacketU16();
        temp.m_i32RmbCostRankingSuper = (int)DecodePacketU16();

        temp.m_i32EquipExpMoney = (int)DecodePacketU32();
        temp.m_i32CreateUnionCost = (int)DecodePacketU32();
        temp.ExchangeDonatePerGuildMedal = DecodePacketU32();
        temp.ExchangeSpellPointsPerGuildMedal = DecodePacketU32();
        // Read as U32 but narrowed to ushort, which keeps only the low 16 bits. Example: 65537
        // becomes 1.
        temp.GuildInstanceOpenGuildLevel = (ushort)DecodePacketU32();
        temp.GuildDonateComsumeRmb = DecodePacketU32();
        temp.GuildInstanceStartTimePerDay = new System.UInt32[2];
        temp.GuildInstanceEndTimePerDay = new System.UInt32[2];
        // Two daily windows. The wire carries each window's start and then its duration, and the
        // end is stored as start plus duration. Example: start 72000 with duration 3600 stores end
        // 75600.
        for (i = 0; i < 2; ++i)
        {
            temp.GuildInstanceStartTimePerDay[i] = DecodePacketU32();
            temp.GuildInstanceEndTimePerDay[i] = temp.GuildInstanceStartTimePerDay[i] + DecodePacketU32();
        }
        temp.PartyInstanceTimesPerDay = (ushort)DecodePacketU8();
        temp.m_u32FightProb = DecodePacketU32List();
        temp.m_iGVGOpenLevel = (int)DecodePacketU32();
        temp.u16GVGOpenDaysFromServerOpen = (ushort)DecodePacketU8();
        temp.m_iGVGReadyTime = (int)DecodePacketU32();
        temp.m_i32GVGStartTime = (int)DecodePacketU32();
        temp.m_iGVGTime = (int)DecodePacketU32();
        temp.m_iGVGNearEndTime = (int)DecodePacketU32();
        temp.m_iGVGAttackerRevive = (int)DecodePacketU32();
        temp.m_iGVGDefenderRevive = (int)DecodePacketU32();
        temp.m_iGVGOccupyingTime = (int)DecodePacketU32();
        temp.m_iGVGOccupiedTime = (int)DecodePacketU32();
        temp.m_iGVGOccupiedNearEndTime = (int)DecodePacketU32();
        // Seven bytes, one per slot in GVGOpenDayPerWeek. Any nonzero byte means open.
        for (i = 0; i < 7; i++)
        {
            temp.GVGOpenDayPerWeek[i] = (DecodePacketU8() != 0);
        }
        // Another U32 narrowed to ushort, so values above 65535 lose their high bits.
        temp.m_u16OfflineTimeAlert = (ushort)DecodePacketU32();
        temp.m_iSacrificeEquipUpperLimit = (int)DecodePacketU32();
        temp.m_iSacrificeEquipLowerLimit = (int)DecodePacketU32();
        temp.m_iMarqueeSpeed = (int)DecodePacketU32();
        temp.m_u16GuildChairmanWeight = (ushort)DecodePacketU16();
        temp.m_u16ViceGuildChairmanWeight = (ushort)DecodePacketU16();
        temp.m_u16GuildKnightWeight = (ushort)DecodePacketU16();
        temp.m_u16GuildMemberWeight = (ushort)DecodePacketU16();
        temp.m_u16InviteDrinkWeight = (ushort)DecodePacketU16();
        temp.m_u16InviteDemonGodWeight = (ushort)DecodePacketU16();
        // Strings use DecodePacketString's own length encoding, so later numeric fields also
        // depend on it reading exactly one string.
        temp.QFriendInviteUrl = DecodePacketString();
        temp.WXFriendInviteUrl = DecodePacketString();
        temp.m_u16QinNaSPRestore = (ushort)DecodePacketU16();
        temp.m_u16RMBCultivateComsume = (ushort)DecodePacketU16();
        temp.m_u16RunestoneDrawOneFreeTimes = (ushort)DecodePacketU8();
        temp.m_u16RunestoneDrawOneConsume = (ushort)DecodePacketU16();
        temp.m_u16RunestoneDrawTenFreeTimes = (ushort)DecodePacketU8();
        temp.m_u16RunestoneDrawTenConsume = (ushort)DecodePacketU16();
        temp.m_u16OpenRunestoneLottery = (ushort)DecodePacketU8();
        temp.m_u16EscortCaravanTimesPerDay = (ushort)DecodePacketU8();
        temp.m_u16RobCaravanTimesPerDay = (ushort)DecodePacketU8();
        temp.m_u16AssistCaravanTimesPerDay = (ushort)DecodePacketU8();
        temp.m_u16CaravanRobbedMaxTimes = (ushort)DecodePacketU8();
        temp.m_u16CaravanRouteCount = (ushort)DecodePacketU8();
        temp.m_u16CaravanRobbedLostCoinScale = (ushort)DecodePacketU8();
        temp.m_u16CaravanRefreshFreeTimesPerDay = (ushort)DecodePacketU8();
        temp.m_szCaravanLevelName = DecodePacketString();
        temp.m_szCaravanLevelCameraTopLeft = DecodePacketString();
        temp.m_szCaravanLevelCameraBottomRight = DecodePacketString();
        temp.m_szCaravanLevelRoleBornPoint = DecodePacketString();
        temp.m_u16MopUpInstanceConsumeRmb = (ushort)DecodePacketU16();
        temp.m_i32ArenaSettlementTime = (int)DecodePacketU32();
        temp.m_uiGVGRewardHolyWeaponID = DecodePacketU32();
        temp.m_u16GVGKillPlayerOneTimesScore = (ushort)DecodePacketU8();
        temp.m_u16GVGBeKiledlOneTimesScore = (ushort)DecodePacketU8();
        temp.m_u16VigorOverflowGetBackCost = (ushort)DecodePacketU16();
        temp.m_u16QQVipArenaRewardAddScale = (ushort)DecodePacketU8();
        temp.m_u16QQVipCaravanRewardAddScale = (ushort)DecodePacketU8();
        temp.m_u16QQVipArenaRewardAddScale2 = (ushort)DecodePacketU8();
        temp.m_u16QQVipCaravanRewardAddScale2 = (ushort)DecodePacketU8();
        temp.OsaWeekStartUtc = DecodePacketU32();
        temp.RelationLinkImageShareRootUrl = DecodePacketString();
        temp.RelationLinkThumbShareUrl = DecodePacketString();

        // The count of notice image strings is a single byte. Each string is stored into
        // dbc.m_Table at its index rather than on temp, and all of them are stored before the
        // event fires. A count of 0 stores nothing. This code does not clear any slot at or beyond
        // the count.
        int OsaWeekNoticeImageCount = (int)DecodePacketU8();
        for (i = 0; i < OsaWeekNoticeImageCount; ++i)
        {
            // The string is decoded inside the argument list, so reading and storing happen
            // together at each index.
            dbc.m_Table.SetWeekOsaNoticeImage((uint)i, DecodePacketString());
        }

        // Unlike the other methods, the local is not nulled here. This has no effect on what is
        // decoded or returned.
        m_OnEvent(temp);
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }


    /// <summary>
    /// A fixed 77-byte layout: fourteen U32 fields, one U8 (m_i32FabaoRecruitFreeNum), then five
    /// more U32 fields. Changing that single byte's width would misalign every field after it.
    /// </summary>
    public ZM_ERRORCODE DecodePacketRoleAttr(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_event_role_attr temp = new cs_packet_event_role_attr();
        temp.m_u32PacketID = u32PacketID;
        // Money keeps the unsigned U32 value. The following signed fields go through int casts and
        // wrap above int.MaxValue.
        temp.m_u32Money = (System.UInt32)(DecodePacketU32());
        temp.m_i32RMB = (System.Int32)(DecodePacketU32());
        temp.m_i32LotteryRmb = (System.Int32)(DecodePacketU32());
        temp.m_i32Vigor = (System.Int32)(DecodePacketU32());
        temp.m_i32Reputation = (System.Int32)(DecodePacketU32());
        temp.m_i32FriendPoint = (System.Int32)(DecodePacketU32());
        temp.m_i32FriendPointMax = (System.Int32)(DecodePacketU32());
        temp.m_i32MountPoint = (int)(DecodePacketU32());
        temp.m_i32EscortToken = (System.Int32)(DecodePacketU32());
        temp.m_i32FabaoRecruitLevel = (System.Int32)(DecodePacketU32());
        temp.m_i32SoulPower = (int)(DecodePacketU32());
        temp.m_i32LuckCoupon = (int)(DecodePacketU32());
        temp.m_i32ArenaCoin = (int)(DecodePacketU32());
        temp.m_i32CombatPowerBest = (int)(DecodePacketU32());
        temp.m_i32FabaoRecruitFreeNum = (int)(DecodePacketU8());
        temp.m_i32SearchToken = (System.Int32)(DecodePacketU32());
        temp.m_i32GuildGiftReceivedFlag = (System.Int32)(DecodePacketU32());
        temp.m_i32GuildMedal = (System.Int32)(DecodePacketU32());
        temp.m_i32GuildSpellPoint = (System.Int32)(DecodePacketU32());
        temp.m_uiRmbCostTotal = (UInt32)(DecodePacketU32());
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// A fixed 9-byte layout: U8 type, U32 value and U32 remaining time.
    /// </summary>
    public ZM_ERRORCODE DecodePacketRecover(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_event_recover temp = new cs_packet_event_recover();
        temp.m_u32PacketID = u32PacketID;
        temp.m_u32Type = (int)(DecodePacketU8());
        temp.m_i32Value = (System.Int32)(DecodePacketU32());
        temp.m_i32RemainTime = (System.Int32)(DecodePacketU32());
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// The count is read before the object is built because the constructor receives it. The
    /// constructor is expected to size m_pi32Index and m_pi32FragmentNum for the loop. After the
    /// count comes one flag byte, then each entry as a U16 index and a U32 number (6 bytes).
    /// Example: count 2 gives 2+1+12 = 15 bytes.
    /// </summary>
    public ZM_ERRORCODE DecodePacketEquipFragment(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        int i = 0;
        System.Int32 EVENT_Num = (int)(DecodePacketU16());
        cs_packet_equip_fragment temp = new cs_packet_equip_fragment(EVENT_Num);
        temp.m_u32PacketID = u32PacketID;
        temp.m_i32Num = EVENT_Num;
        // Any nonzero byte sets m_bPriorUniversalFrag.
        temp.m_bPriorUniversalFrag = (DecodePacketU8() != 0);
        for (i = 0; i < EVENT_Num; i++)
        {
            temp.m_pi32Index[i] = (int)(DecodePacketU16());
            temp.m_pi32FragmentNum[i] = (int)(DecodePacketU32());
        }
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// The error code here is a U16, unlike the U32 error codes in the operate and result answers.
    /// </summary>
    public ZM_ERRORCODE DecodePacketEquipLevelAnswer(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_equip_levelup_answer temp = new cs_packet_equip_levelup_answer();
        temp.m_u32PacketID = u32PacketID;
        temp.m_i32ErrorCode = (int)(DecodePacketU16());
        temp.m_i32DstPackageID = (int)(DecodePacketU16());
        temp.m_i32DstObjIndex = (int)(DecodePacketU16());
        // m_blSkillLevelup keeps the raw byte rather than a bool.
        temp.m_blSkillLevelup = (int)DecodePacketU8();
        temp.m_i32ExpType = (int)DecodePacketU8();
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// Five U16 header fields, then five one-byte card values, then a U16 fragment probability.
    /// m_pu32Card must already hold at least five slots.
    /// </summary>
    public ZM_ERRORCODE DecodePacketEquipDecompose(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_equip_decompose temp = new cs_packet_equip_decompose();
        temp.m_u32PacketID = u32PacketID;
        temp.m_i32Type = (int)(DecodePacketU16());
        temp.m_i32CurrProb = (System.Int32)(DecodePacketU16());
        temp.m_i32NextProb = (System.Int32)(DecodePacketU16());
        temp.m_i32Rmb = (System.Int32)DecodePacketU16();
        temp.m_i32CardCombType = (int)(DecodePacketU16());
        int i = 0;
        for (i = 0; i < 5; i++)
        {
            temp.m_pu32Card[i] = (System.UInt32)(DecodePacketU8());
        }
        temp.m_i32FragmentProb = (int)(DecodePacketU16());
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// Reuses the result-answer packet type with a different layout: a U8 CID and a U16 error code.
    /// Three extra U16 fields follow only when the CID is 2 and the error is 0. In every other case
    /// the packet is 3 bytes.
    /// </summary>
    public ZM_ERRORCODE DecodePacketEquipDecomposeAnswer(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_event_result_answer temp = new cs_packet_event_result_answer();
        temp.m_u32PacketID = u32PacketID;
        temp.m_u32CID = (System.UInt32)(DecodePacketU8());
        temp.m_i32ErrorCode = (int)(DecodePacketU16());
        if ((temp.m_u32CID == 2u) && (temp.m_i32ErrorCode == 0))
        {
            temp.m_i32FragmentType = (int)(DecodePacketU16());
            temp.m_i32FragmentNum = (int)(DecodePacketU16());
            temp.m_i32NextProb = (int)(DecodePacketU16());
        }
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// Updates a window of per-level arrays. The window starts at m_i32LevelUpdateIndex and covers
    /// m_i32LevelUpdateNum entries. Example: index 3 and count 2 write slots 3 and 4. Both values
    /// are single bytes, so the arrays on the packet object must cover up to index 509. Packet IDs
    /// 102 and 103 add different trailing fields to each level.
    /// </summary>
    public ZM_ERRORCODE DecodePacketCampaignNormal(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_campaign_normal temp = new cs_packet_campaign_normal();
        temp.m_u32PacketID = u32PacketID;
        temp.m_i32CampaignProgress = (int)(DecodePacketU8());
        temp.m_i32CampaignIndex = (int)(DecodePacketU8());
        temp.m_i32LevelTotal = (int)(DecodePacketU8());
        temp.m_i32LevelProgress = (int)(DecodePacketU8());
        temp.m_i32LevelUpdateNum = (int)(DecodePacketU8());
        temp.m_i32LevelUpdateIndex = (int)(DecodePacketU8());
        int i = 0;
        // Each level always reads 8 bytes of common fields (four U8 and two U16 values), plus the
        // branch-specific bytes below.
        for (i = 0; i < temp.m_i32LevelUpdateNum; i++)
        {
            temp.m_pi32StarLevelState[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU8());
            temp.m_pi32VigorCost[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU8());
            temp.m_pi32RequestRoleLevel[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU8());
            temp.m_pi32AttackCombMin[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU16());
            temp.m_pi32HittedMax[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU8());
            temp.m_pi32TimeMax[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU16());
            // ID 102 adds two bytes per level (10 in total) and takes the maximum fight count from
            // the table by campaign and level. ID 103 adds a U16 fight count, a U16 reset cost and
            // a U8 maximum (13 bytes in total). Any other ID reads only the common 8 bytes.
            if (temp.m_u32PacketID == 102u)
            {
                temp.m_pi32FightNum[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU8());
                temp.m_pi32FreeReviveTimes[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU8());
                temp.m_pi32FightNumMax[temp.m_i32LevelUpdateIndex + i] = dbc.m_Table.GetLevelNormalLevelTimes((uint)temp.m_i32CampaignIndex, (temp.m_i32LevelUpdateIndex + i));
            }
            else if (temp.m_u32PacketID == 103u)
            {
                temp.m_pi32FightNum[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU16());
                temp.m_pi32ResetCosts[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU16());
                temp.m_pi32FightNumMax[temp.m_i32LevelUpdateIndex + i] = (int)(DecodePacketU8());
            }

        }
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// The CID selects the optional fields. CIDs 4 and 12 add a U8 rest count. CIDs 5 and 11 add
    /// the rest count and a U32 endless max score. CID 6 adds the rest count and a U32 fast-seconds
    /// value. Other CIDs add nothing. A U8 status count then follows, with 13-byte records of one
    /// U8 status and three U32 parameters.
    /// </summary>
    public ZM_ERRORCODE DecodePacketCampaignFightAnswer(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_event_campaign_fight_answer temp = new cs_packet_event_campaign_fight_answer();
        temp.m_u32PacketID = u32PacketID;
        temp.m_u32CID = (System.UInt32)(DecodePacketU8());
        temp.m_i32ErrorCode = (int)(DecodePacketU16());
        temp.m_i32CampaignIndex = (int)(DecodePacketU8());
        temp.m_i32LevelIndex = (int)(DecodePacketU8());
        if ((temp.m_u32CID == 4u) || (temp.m_u32CID == 12u))
        {
            temp.m_i32RestCount = (int)(DecodePacketU8());
        }
        else if ((temp.m_u32CID == 5u) || (temp.m_u32CID == 11u))
        {
            temp.m_i32RestCount = (int)(DecodePacketU8());
            temp.m_i32EndLessMaxScore = (int)(DecodePacketU32());
        }
        else if (temp.m_u32CID == 6u)
        {
            temp.m_i32RestCount = (int)(DecodePacketU8());
            temp.m_i32FastSeconds = (int)(DecodePacketU32());
        }
        temp.m_i32StatusCount = (int)(DecodePacketU8());
        // The four status arrays are allocated only for a positive count. With zero they stay
        // unassigned by this method.
        if (temp.m_i32StatusCount > 0)
        {
            temp.m_pi32Status = new int[temp.m_i32StatusCount];
            temp.m_pi32P1 = new int[temp.m_i32StatusCount];
            temp.m_pi32P2 = new int[temp.m_i32StatusCount];
            temp.m_pi32P3 = new int[temp.m_i32StatusCount];
            int i = 0;
            for (i = 0; i < temp.m_i32StatusCount; i++)
            {
                temp.m_pi32Status[i] = (int)DecodePacketU8();
                temp.m_pi32P1[i] = (int)(DecodePacketU32());
                temp.m_pi32P2[i] = (int)(DecodePacketU32());
                temp.m_pi32P3[i] = (int)(DecodePacketU32());
            }
        }
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }


    /// <summary>
    /// Reads a U8 reward type and a U32 error code. A nonzero error stops decoding there and leaves
    /// every item array unassigned. On success, type-specific fields come first, then two item
    /// lists sorted into equipment, IconInfo and other buckets.
    /// </summary>
    public ZM_ERRORCODE DecodePacketGetRewardAnswer(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_event_get_reward_answer temp = new cs_packet_event_get_reward_answer();
        temp.m_u32PacketID = u32PacketID;
        temp.GetRewardAns.m_u32RewardType = (ZM_GET_REWARD_TYPE)DecodePacketU8();
        temp.GetRewardAns.m_i32ErrorCode = (int)DecodePacketU32();
        if (temp.GetRewardAns.m_i32ErrorCode == 0)
        {
            switch (temp.GetRewardAns.m_u32RewardType)
            {
                case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAR_MISSION:
                    temp.GetRewardAns.m_i32QQVIPMoney = (int)DecodePacketU32();
                    break;
                case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_GUILD_FIGHT:
                    temp.GetRewardAns.m_i32GuildFightRank = (int)DecodePacketU16();
                    temp.GetRewardAns.m_i32NextGuildFightVie = (int)DecodePacketU16();
                    break;
                case ZM_GET_REWARD_TYPE.ARENA_RANKING:
                    temp.GetRewardAns.m_i32QQVIPMoney = (int)DecodePacketU32();
                    temp.GetRewardAns.m_i32QQVIPArenaCoin = (int)DecodePacketU32();
                    break;
                case ZM_GET_REWARD_TYPE.LEVEL_NORMAL:
                case ZM_GET_REWARD_TYPE.LEVEL_ELITE:
                    {
                        temp.GetRewardAns.m_i32ExpLevelup = (System.Int32)(DecodePacketU32());
                        temp.GetRewardAns.m_i32ExpOld = (System.Int32)(DecodePacketU32());
                        // Any nonzero byte marks the reward as a mop-up.
                        temp.GetRewardAns.m_bMopUp = !(0 == DecodePacketU8());
                    }
                    break;
                case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_OSA:
                    {
                        temp.GetRewardAns.m_i32OsaID = (int)DecodePacketU32();
                        temp.GetRewardAns.m_i32Value = (int)DecodePacketU32();
                    }
                    break;
                case ZM_GET_REWARD_TYPE.MAIN_TASK:
                    {
                        temp.GetRewardAns.m_u32SkillId = DecodePacketU32();
                        temp.GetRewardAns.m_u32SkillId1 = DecodePacketU32();
                        temp.GetRewardAns.m_u32HorseId = DecodePacketU32();
                        temp.GetRewardAns.m_szFunction = DecodePacketString();
                        // The description string is read only when the function string comes back
                        // non-null. Which wire content produces null is decided by
                        // DecodePacketString.
                        if (temp.GetRewardAns.m_szFunction != null)
                        {
                            temp.GetRewardAns.m_szFunctionDesc = DecodePacketString();
                        }
                    }
                    break;
            }

            // Three pairs of index-aligned lists, one pair per bucket, plus three lists for
            // purchased equipment. Entry k of an ID list always belongs with entry k of its
            // partner list.
            List<System.UInt32> equipIDList = new List<uint>();
            List<int> equipIndexList = new List<int>();
            List<System.UInt32> iconInfoIDList = new List<uint>();
            List<int> iconInfoCountList = new List<int>();
            List<System.UInt32> otherIDList = new List<uint>();
            List<int> otherCountList = new List<int>();
            List<System.UInt32> newEquipIDList = new List<uint>();
            List<int> newEquipIndexList = new List<int>();
            List<int> newEquipStarList = new List<int>();
            int i;
            {
                System.UInt32 itemID;
                int itemCount;
                ZM_ITEM_TYPE itemType;
                // First item list: a U8 count, then for each entry a U32 item ID and a U32 count
                // (8 bytes). The bucket comes from Game.PlayerData.GetItemType. Equipment from
                // this list gets index -1 and its count is discarded.
                int count = (int)DecodePacketU8();
                for (i = 0; i < count; ++i)
                {
                    itemID = DecodePacketU32();
                    itemCount = (int)DecodePacketU32();
                    itemType = Game.PlayerData.GetItemType(itemID);
                    switch (itemType)
                    {
                        case ZM_ITEM_TYPE.EQUIP:
                            equipIDList.Add(itemID);
                            equipIndexList.Add(-1);
                            break;
                        case ZM_ITEM_TYPE.IconInfo:
                            iconInfoIDList.Add(itemID);
                            iconInfoCountList.Add(itemCount);
                            break;
                        default:
                            otherIDList.Add(itemID);
                            otherCountList.Add(itemCount);
                            break;
                    }
                }
            }
            {
                System.UInt32 itemID;
                int itemCount;
                bool hasEquip;
                int lvIndex;
                ZM_ITEM_TYPE itemType;

                // Second item list: for the three purchase-equip reward types, each entry begins
                // with a U32 equipment ID, followed by a U8 star only when that ID is nonzero.
                // Every entry then has a U32 item ID, a U32 count and a U16 level index. Example:
                // a nonzero purchase prefix gives 15 bytes, a zero prefix gives 14, and other
                // reward types give 10.
                int count = (int)DecodePacketU8();
                for (i = 0; i < count; ++i)
                {
                    hasEquip = false;
                    if (
                          temp.GetRewardAns.m_u32RewardType == ZM_GET_REWARD_TYPE.PURCHASE_EQUIP
                          || temp.GetRewardAns.m_u32RewardType == ZM_GET_REWARD_TYPE.PURCHASE_EQUIP10
                          || temp.GetRewardAns.m_u32RewardType == ZM_GET_REWARD_TYPE.PURCHASE_EQUIP10_VIP
                        )
                    {
                        itemID = DecodePacketU32();
                        if (itemID > 0)
                        {
                            itemType = Game.PlayerData.GetItemType(itemID);
                            // Purchased equipment is expected to have type value 0. Any other type
                            // is only logged, and decoding continues with the same layout.
                            if ((int)itemType != 0)
                            {
                                Debuger.LogError("error, itemID = " + itemID + ", itemType = ZM_ITEM_TYPE." + itemType);
                            }
                            lvIndex = (int)DecodePacketU8();
                            newEquipIDList.Add(itemID);
                            newEquipStarList.Add(lvIndex);
                            hasEquip = true;
                        }
                    }

                    itemID = DecodePacketU32();
                    itemType = Game.PlayerData.GetItemType(itemID);
                    if (hasEquip)
                    {
                        // Records the position the paired item will take in otherIDList. This link
                        // holds only if that item falls into the default bucket below. A mismatch
                        // is logged when the type is not EquipMaterial.
                        newEquipIndexList.Add(otherIDList.Count);
                        if (itemType != ZM_ITEM_TYPE.EquipMaterial)
                        {
                            Debuger.LogError("error1, itemID = " + itemID + ", itemType = ZM_ITEM_TYPE." + itemType);
                        }
                    }
                    itemCount = (int)DecodePacketU32();
                    lvIndex = (int)DecodePacketU16();
                    // For soul-sacrifice rewards with exactly one entry, the count field is reused
                    // as the current major god and the level field as the previous one. The entry
                    // is still sorted into a bucket afterwards.
                    if (temp.GetRewardAns.m_u32RewardType == ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_SOUL_SACRIFICE && count == 1)
                    {
                        temp.GetRewardAns.m_iPreMajorGod = lvIndex;
                        temp.GetRewardAns.m_iCurMajorGod = itemCount;
                    }
                    switch (itemType)
                    {
                        case ZM_ITEM_TYPE.EQUIP:
                            equipIDList.Add(itemID);
                            equipIndexList.Add(lvIndex);
                            break;
                        case ZM_ITEM_TYPE.IconInfo:
                            iconInfoIDList.Add(itemID);
                            iconInfoCountList.Add(itemCount);
                            break;
                        default:
                            otherIDList.Add(itemID);
                            otherCountList.Add(itemCount);
                            break;
                    }
                }

            }
            // On success every result array is assigned, possibly empty, so consumers can read
            // lengths without null checks.
            temp.GetRewardAns.m_puiEquipID = equipIDList.ToArray();
            temp.GetRewardAns.m_piEquipIndex = equipIndexList.ToArray();
            temp.GetRewardAns.m_puiIconInfoID = iconInfoIDList.ToArray();
            temp.GetRewardAns.m_piIconInfoCount = iconInfoCountList.ToArray();
            temp.GetRewardAns.m_puiOtherID = otherIDList.ToArray();
            temp.GetRewardAns.m_piOtherCount = otherCountList.ToArray();
            temp.GetRewardAns.m_puiEquipID1 = newEquipIDList.ToArray();
            temp.GetRewardAns.m_piEquipIndex1 = newEquipIndexList.ToArray();
            temp.GetRewardAns.m_piEquipStar1 = newEquipStarList.ToArray();
        }

        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }

    /// <summary>
    /// Reads a U8 type and a U16 error code. On success, a flag byte decides whether an item base,
    /// level, skill combat power and a U16 count of (U8 index, U32 attribute) pairs follow. A
    /// second flag byte is always read next, and if nonzero it adds a U16 count of material
    /// attribute pairs.
    /// </summary>
    public ZM_ERRORCODE DecodePacketGetEvolutionAnswer(System.UInt32 u32PacketSize, System.UInt32 u32PacketID)
    {
        cs_packet_get_evolution_answer temp = new cs_packet_get_evolution_answer();
        temp.m_u32PacketID = u32PacketID;
        temp.m_i32Type = (int)(DecodePacketU8());
        temp.m_i32ErrorCode = (int)(DecodePacketU16());
        if (temp.m_i32ErrorCode == 0)
        {
            // Any nonzero byte sets CanEvolve. Even when it is zero, the second flag byte below is
            // still read.
            temp.CanEvolve = (DecodePacketU8() != (int)System.UInt32.MinValue);
            if (temp.CanEvolve)
            {
                DecodePacketItemBase(temp.m_ItemBase);
                temp.m_i32Level = (int)(DecodePacketU16());
                temp.m_i32SkillCombatPower = (int)(DecodePacketU16());
                temp.m_i32Num = (int)(DecodePacketU16());
                int i;
                for (i = 0; i < temp.m_i32Num; i++)
                {
                    // These arrays are filled by index and not allocated here, so the packet
                    // object must size them to cover the decoded count.
                    temp.m_pi32Index[i] = (int)(DecodePacketU8());
                    temp.m_pBattleAttr[i] = (System.Int32)(DecodePacketU32());
                }
            }

            temp.HasMaterialAttr = (DecodePacketU8() != (int)System.UInt32.MinValue);
            if (temp.HasMaterialAttr)
            {
                temp.m_i32MaterialAttrNum = (int)(DecodePacketU16());
                int i;
                for (i = 0; i < temp.m_i32MaterialAttrNum; i++)
                {
                    // The material arrays follow the same rule: they must already be large enough
                    // for m_i32MaterialAttrNum entries.
                    temp.m_pi32MaterialIndex[i] = (int)(DecodePacketU8());
                    temp.m_pMaterialBattleAttr[i] = (System.Int32)(DecodePacketU32());
                }
            }
        }
        m_OnEvent(temp);
        temp = null;
        return (ZM_ERRORCODE)(ZM_ERRORCODE.OK);
    }
}
