/*
 * Turns incoming server packets into packet objects and hands each one to m_OnEvent. The packets
 * cover rankings, on-screen and system notices, investment status, campaign lists and ranks,
 * fashion packages, fast rewards and guilds. Each public method creates a result object and stamps
 * it with the packet ID it was given. It then reads fields through DecodePacketU8,
 * DecodePacketU16, DecodePacketU32 and DecodePacketString, passes the object to m_OnEvent and
 * returns ZM_ERRORCODE.OK. These readers take no position argument, so the order of calls must
 * match the order of fields on the wire. Private helpers fill an object their caller has already
 * allocated, and list packets read a count before looping over entries.
 */
using System;
using System.Collections.Generic;

public partial class cs_decode_packet
{
    /// <summary>
    /// Decodes one ranking page in this order: ranking ID, maximum count, entry count and own rank,
    /// then the caller's own score block, then a start byte, then the entries. The entry count is a
    /// single byte, so a page holds 0 to 255 entries. With 0 the array is empty and the event still
    /// fires.
    /// </summary>
    public ZM_ERRORCODE DecodePacketRankingInfo(uint u32PacketSize, uint u32PacketID)
    {
        cs_ranking_info_list pInfoBase = new cs_ranking_info_list();

        pInfoBase.m_u32PacketID = u32PacketID;
        pInfoBase.m_u32RankingID = DecodePacketU32();
        pInfoBase.m_i32MaxNum = (int)DecodePacketU8();
        // The count is read here but used only after the self block and start byte, because the
        // entries follow them in the stream.
        int pageCount = (int)DecodePacketU8();
        // The four-byte value is cast to int; in an unchecked context, values above 2147483647
        // come out negative.
        pInfoBase.m_i32SelfRanking = (int)DecodePacketU32();

        // The threshold 100 splits ranking IDs into two layouts, and it must equal the constant in
        // DecodePacketRankingInfoBase. If the two differ, the self block and the entries are read
        // with different shapes. Example: ID 100 takes the single-value branch, while ID 101 takes
        // the two-field guard branch.
        int transCategoryValue = 100;
        //财富-连胜-制霸榜
        if (pInfoBase.m_u32RankingID <= (uint)transCategoryValue)
        {
            // Value layout: one four-byte field. The guard fields keep whatever the constructor
            // gave them.
            pInfoBase.m_i32SelfValue = (int)DecodePacketU32();
        }
        else
        {
            // Guard layout: two four-byte fields. m_i32SelfValue is left unset.
            pInfoBase.m_i32SelfGuard = (int)DecodePacketU32();
            pInfoBase.m_i32SelfGuardTime = (int)DecodePacketU32();
        }
        pInfoBase.m_i32RankingStart = (int)DecodePacketU8();
        // The array length comes straight from the one-byte count read earlier.
        pInfoBase.m_pRankingInfo = new cs_ranking_info_base[pageCount];
        for (int i = 0; i < pageCount; i++)
        {
            pInfoBase.m_pRankingInfo[i] = new cs_ranking_info_base();
            // The ranking ID is passed down so each entry uses the same threshold and the same
            // horse-field check as the header.
            DecodePacketRankingInfoBase(pInfoBase.m_pRankingInfo[i], pInfoBase.m_u32RankingID);
        }

        m_OnEvent(pInfoBase);

        // Clearing the local only drops this method's reference; anything m_OnEvent kept stays
        // reachable.
        pInfoBase = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reads one ranking entry into a caller-allocated object. The order is: name, score block,
    /// three one-byte fields, weapon and dress names, and for some IDs two more names. Example:
    /// ranking 3 reads five strings, while ranking 2 reads three.
    /// </summary>
    private void DecodePacketRankingInfoBase(cs_ranking_info_base pRankingInfo, uint rankId)
    {
        // This must stay equal to the threshold in DecodePacketRankingInfo, or entries would
        // misread their score block.
        int transCategoryValue = 100;
        pRankingInfo.m_szName = DecodePacketString();
        if (rankId <= (uint)transCategoryValue)
        {
            pRankingInfo.m_i32Value = (int)DecodePacketU32();
        }
        else
        {
            pRankingInfo.m_i32Guard = (int)DecodePacketU32();
            pRankingInfo.m_i32GuardTime = (int)DecodePacketU32();
        }
        pRankingInfo.m_i32VipLevel = (int)DecodePacketU8();
        pRankingInfo.m_iQQVipType = (int)DecodePacketU8();
        pRankingInfo.m_i32Career = (int)DecodePacketU8();
        pRankingInfo.m_szWeaponName = DecodePacketString();
        pRankingInfo.m_szDressName = DecodePacketString();
        // IDs 1 and 3 are both at most 100, so they also take the single-value branch. They are
        // the only IDs that carry the two trailing strings; for other IDs the horse fields keep
        // their defaults.
        if (rankId == 1u
            || rankId == 3u)
        {
            pRankingInfo.m_szHorseDressName = DecodePacketString();
            pRankingInfo.m_szHorseName = DecodePacketString();
        }
    }

    /// <summary>
    /// Decodes a screen broadcast whose two-byte ID selects the payload layout. Names go into
    /// m_pszRoleName and numbers into m_pi32Value or m_pu32Value, with array sizes fixed per case.
    /// An ID that matches no case reads nothing further, and the object still reaches m_OnEvent
    /// with its arrays as the constructor left them.
    /// </summary>
    public ZM_ERRORCODE DecodePacketSystemScreenNotify(uint u32PacketSize, uint u32PacketID)
    {
        cs_system_screen_notify pInfoBase = new cs_system_screen_notify();

        pInfoBase.m_u32PacketID = u32PacketID;
        // Casting the two-byte value to the enum accepts any number, including ones the enum does
        // not define; those fall through the switch.
        pInfoBase.m_u32ID = (ZM_SYSTEM_SCREEN_NOTIFY)DecodePacketU16();
        switch (pInfoBase.m_u32ID)
        {
            case ZM_SYSTEM_SCREEN_NOTIFY.GET_EQUIP:   //角色传说装备
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();

                // This four-byte flag decides whether a trailing two-byte value is present.
                pInfoBase.m_u32GetEquidDesc = DecodePacketU32();
                pInfoBase.m_pu32Value = new UInt32[1];
                pInfoBase.m_pu32Value[0] = DecodePacketU32();
                // Example: flag 1 reads name, U32, U32, U16; flag 0 reads name, U32, U32 and
                // leaves m_pi32Value unassigned here.
                if (pInfoBase.m_u32GetEquidDesc == 1)
                {
                    pInfoBase.m_pi32Value = new int[1];
                    pInfoBase.m_pi32Value[0] = (int)DecodePacketU16();
                }
                break;

            case ZM_SYSTEM_SCREEN_NOTIFY.ARENA_FIGHT_WIN:
            case ZM_SYSTEM_SCREEN_NOTIFY.ARENA_FIGHT_LOSE:   //竞技场挑战达人
                // Both arena IDs send two names in order, then one two-byte value.
                pInfoBase.m_pszRoleName = new string[2];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                pInfoBase.m_pszRoleName[1] = DecodePacketString();

                pInfoBase.m_pi32Value = new int[1];
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU16();
                break;
            case ZM_SYSTEM_SCREEN_NOTIFY.HORSE_UPGRAD:   //坐骑进阶
            case ZM_SYSTEM_SCREEN_NOTIFY.EQUIP_SET_QUALITY:  //装备激活套装
            case ZM_SYSTEM_SCREEN_NOTIFY.FASHION_CHARGE_FIRST:  //首冲时装
            case ZM_SYSTEM_SCREEN_NOTIFY.GET_FABAO: //首获法宝
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();

                pInfoBase.m_pi32Value = new int[1];
                // For these four IDs the single number is one byte wide.
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU8();
                break;
            case ZM_SYSTEM_SCREEN_NOTIFY.CHARGE_RANKING:
            case ZM_SYSTEM_SCREEN_NOTIFY.RMB_COST_RANKING:
                // A one-byte count is followed by entries that interleave a name and a four-byte
                // value. The two arrays are parallel, so index i in both describes the same entry.
                // A count of 0 gives two empty arrays.
                int i32Count = (int)DecodePacketU8();
                pInfoBase.m_pszRoleName = new string[i32Count];
                pInfoBase.m_pi32Value = new int[i32Count];
                for (int i = 0; i < i32Count; i++)
                {
                    pInfoBase.m_pszRoleName[i] = DecodePacketString();
                    pInfoBase.m_pi32Value[i] = (int)DecodePacketU32();
                }
                break;
            case ZM_SYSTEM_SCREEN_NOTIFY.KILL_GOD_SELF:
            case ZM_SYSTEM_SCREEN_NOTIFY.KILL_GOD_HELP:
            case ZM_SYSTEM_SCREEN_NOTIFY.BEST_CAR:
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                break;
            // EQUIP_SKILL_LEVELUP and HORSE_SKILL_LEVELUP share one layout: name, two four-byte
            // values in the unsigned array, then one byte in the signed array.
            case ZM_SYSTEM_SCREEN_NOTIFY.EQUIP_SKILL_LEVELUP:
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                pInfoBase.m_pu32Value = new uint[2];
                pInfoBase.m_pu32Value[0] = DecodePacketU32();
                pInfoBase.m_pu32Value[1] = DecodePacketU32();
                pInfoBase.m_pi32Value = new int[1];
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU8();
                break;
            case ZM_SYSTEM_SCREEN_NOTIFY.HORSE_SKILL_LEVELUP:
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                pInfoBase.m_pu32Value = new uint[2];
                pInfoBase.m_pu32Value[0] = DecodePacketU32();
                pInfoBase.m_pu32Value[1] = DecodePacketU32();
                pInfoBase.m_pi32Value = new int[1];
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU8();
                break;

            case ZM_SYSTEM_SCREEN_NOTIFY.LOTTERY_REWARD:
                // Here the value comes before the name count, unlike ARENA_RANKING and
                // GUILD_RANKING, which start with the count.
                pInfoBase.m_pi32Value = new int[1];
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU32();
                // count is declared in this case section. Switch sections share one scope in C#,
                // so the ranking cases further down reuse this variable after assigning it.
                int count = (int)DecodePacketU8();
                pInfoBase.m_pszRoleName = new string[count];
                for (int index = 0; index < count; index++)
                {
                    pInfoBase.m_pszRoleName[index] = DecodePacketString();
                }
                break;

            case ZM_SYSTEM_SCREEN_NOTIFY.FAST_RANK1:
            case ZM_SYSTEM_SCREEN_NOTIFY.ENDLESS_RANK1:
            case ZM_SYSTEM_SCREEN_NOTIFY.HORSE_ENDLESS_RANK1:
                // The reads interleave as byte, string, four-byte value, so slot 0 is filled
                // before the name and slot 1 after it.
                pInfoBase.m_pi32Value = new int[2];
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU8();
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                pInfoBase.m_pi32Value[1] = (int)DecodePacketU32();
                break;
            case ZM_SYSTEM_SCREEN_NOTIFY.GUARD_RANK1:
                // Same as the RANK1 group above, except two four-byte values follow the name,
                // filling slots 1 and 2.
                pInfoBase.m_pi32Value = new int[3];
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU8();
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                pInfoBase.m_pi32Value[1] = (int)DecodePacketU32();
                pInfoBase.m_pi32Value[2] = (int)DecodePacketU32();
                break;
            case ZM_SYSTEM_SCREEN_NOTIFY.GUILD_CREATE:
                pInfoBase.m_pszRoleName = new string[2];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                pInfoBase.m_pszRoleName[1] = DecodePacketString();
                break;

            case ZM_SYSTEM_SCREEN_NOTIFY.ARENA_RANKING:
            case ZM_SYSTEM_SCREEN_NOTIFY.GUILD_RANKING:
                // The count is assigned here before use, so this case does not depend on the
                // LOTTERY_REWARD section having run.
                count = (int)DecodePacketU8();
                pInfoBase.m_pszRoleName = new string[count];
                for (int index = 0; index < count; index++)
                {
                    pInfoBase.m_pszRoleName[index] = DecodePacketString();
                }
                break;

            case ZM_SYSTEM_SCREEN_NOTIFY.FASHION_LEVELUP:
            case ZM_SYSTEM_SCREEN_NOTIFY.GOD_KILLED:
            case ZM_SYSTEM_SCREEN_NOTIFY.FASHION_UPGRADE:
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();

                // Both numbers for these three IDs are single bytes.
                pInfoBase.m_pi32Value = new int[2];
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU8();
                pInfoBase.m_pi32Value[1] = (int)DecodePacketU8();
                break;

            case ZM_SYSTEM_SCREEN_NOTIFY.FASHION_LOGIN_COUNT:
            case ZM_SYSTEM_SCREEN_NOTIFY.FASHION_QQ_FRIEND:
            case ZM_SYSTEM_SCREEN_NOTIFY.FASHION_CHARGE_RANKING:
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();

                pInfoBase.m_pi32Value = new int[2];
                // Here a byte comes first, then a four-byte value.
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU8();
                pInfoBase.m_pi32Value[1] = (int)DecodePacketU32();
                break;

            case ZM_SYSTEM_SCREEN_NOTIFY.EQUIP_EVOLUTION:
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                pInfoBase.m_pi32Value = new int[2];
                // Both numbers are four bytes wide, unlike the earlier fashion cases.
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU32();
                pInfoBase.m_pi32Value[1] = (int)DecodePacketU32();
                break;
            //玩法等级榜
            case ZM_SYSTEM_SCREEN_NOTIFY.RANKING:
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();
                // RANKING reads name, byte, four-byte value, byte, in that order.
                pInfoBase.m_pi32Value = new int[3];
                pInfoBase.m_pi32Value[0] = (int)DecodePacketU8();
                pInfoBase.m_pi32Value[1] = (int)DecodePacketU32();
                pInfoBase.m_pi32Value[2] = (int)DecodePacketU8();
                break;
            //购买星魔晶获得史诗时装精华
            case ZM_SYSTEM_SCREEN_NOTIFY.PURCHASE_EQUIP_STAR:
                pInfoBase.m_pszRoleName = new string[1];
                pInfoBase.m_pszRoleName[0] = DecodePacketString();

                pInfoBase.m_pu32Value = new uint[2];
                pInfoBase.m_pu32Value[0] = (uint)DecodePacketU32();
                // The one-byte value is widened into an unsigned slot next to the four-byte one.
                pInfoBase.m_pu32Value[1] = (uint)DecodePacketU8();
                break;
        }

        // The event fires for every ID, including ones no case handled.
        m_OnEvent(pInfoBase);

        pInfoBase = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Decodes investment status: a flag byte, two four-byte totals, then a claimable amount only
    /// when the flag is set. Example: flag 0 reads 9 bytes and leaves m_i32CanGetRmb at its
    /// default; flag 1 reads 13.
    /// </summary>
    public ZM_ERRORCODE DecodePacketInvestInfo(uint u32PacketSize, uint u32PacketID)
    {
        cs_invest_info pInfoBase = new cs_invest_info();

        pInfoBase.m_u32PacketID = u32PacketID;
        pInfoBase.m_blEnable = DecodePacketU8();
        pInfoBase.m_i32TotalBindRmb = (int)DecodePacketU32();
        pInfoBase.m_i32GetBindRmb = (int)DecodePacketU32();
        // Any nonzero flag counts as enabled, not only 1.
        if (pInfoBase.m_blEnable > 0)
        {
            pInfoBase.m_i32CanGetRmb = (int)DecodePacketU32();
        }

        m_OnEvent(pInfoBase);

        pInfoBase = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Decodes a system notice whose two-byte ID selects which of m_i32Value1..3, m_szRoleName and
    /// m_szRoleName1 are read, and at what widths. An ID with no case reads nothing more but is
    /// still raised.
    /// </summary>
    public ZM_ERRORCODE DecodePacketSystemNotify(uint u32PacketSize, uint u32PacketID)
    {
        cs_system_notify pInfoBase = new cs_system_notify();

        pInfoBase.m_u32PacketID = u32PacketID;
        pInfoBase.m_u32ID = (ZM_SYSTEM_NOTIFY)DecodePacketU16();
        switch (pInfoBase.m_u32ID)
        {
            case ZM_SYSTEM_NOTIFY.CHAR_UPGRADE:
                pInfoBase.m_i32Value1 = (int)DecodePacketU8();
                break;
            // A four-byte value, then a one-byte value.
            case ZM_SYSTEM_NOTIFY.EQUIP_LEVEL_UPGRADE:
            case ZM_SYSTEM_NOTIFY.COMPLETE_CAMPAIN:
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                pInfoBase.m_i32Value2 = (int)DecodePacketU8();
                break;
            case ZM_SYSTEM_NOTIFY.EQUIP_EVOLUTION:
            case ZM_SYSTEM_NOTIFY.HORSE_UPGRADE:
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                pInfoBase.m_i32Value2 = (int)DecodePacketU32();
                break;
            case ZM_SYSTEM_NOTIFY.EQUIP_COMPOSE:
            case ZM_SYSTEM_NOTIFY.EQUIP_SOLD:
            case ZM_SYSTEM_NOTIFY.HORSE_GET_SKILL:
            case ZM_SYSTEM_NOTIFY.COMPLETE_TASK:
            case ZM_SYSTEM_NOTIFY.ACTIVATE_EQUIP_SET:
            case ZM_SYSTEM_NOTIFY.ACTIVATE_EQUIP_COMB:
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                break;
            case ZM_SYSTEM_NOTIFY.EQUIP_DECOMPOSE:
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                // The second value is two bytes wide here, unlike the four-byte pairs above.
                pInfoBase.m_i32Value2 = (int)DecodePacketU16();
                break;
            case ZM_SYSTEM_NOTIFY.EQUIP_SKILL_UPGRADE:
            case ZM_SYSTEM_NOTIFY.HORSE_SKILL_UPGRADE:
            case ZM_SYSTEM_NOTIFY.COMPLETE_MISSION:
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                pInfoBase.m_i32Value2 = (int)DecodePacketU32();
                pInfoBase.m_i32Value3 = (int)DecodePacketU8();
                break;

            // Reads a name, then one field of each width in turn: byte, two bytes, four bytes.
            case ZM_SYSTEM_NOTIFY.FRIEND_REQ_ED:
                pInfoBase.m_szRoleName = DecodePacketString();
                pInfoBase.m_i32Value1 = (int)DecodePacketU8();
                pInfoBase.m_i32Value2 = (int)DecodePacketU16();
                pInfoBase.m_i32Value3 = (int)DecodePacketU32();
                break;
            case ZM_SYSTEM_NOTIFY.FRIEND_REQ:
            case ZM_SYSTEM_NOTIFY.FRIEND_DEL:
            case ZM_SYSTEM_NOTIFY.FRIEND_DEL_ED:
            case ZM_SYSTEM_NOTIFY.FRIEND_ACCEPT:
            case ZM_SYSTEM_NOTIFY.FRIEND_ACCEPT_ED:
            case ZM_SYSTEM_NOTIFY.FRIEND_DENY:
            case ZM_SYSTEM_NOTIFY.FRIEND_DENY_ED:
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_GUILD_KICKED:
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_GUILD_REJECTED:
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_BEST_CAR:
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_IDIP_NOTIFY:
                // All of these IDs carry only a name.
                pInfoBase.m_szRoleName = DecodePacketString();
                break;

            case ZM_SYSTEM_NOTIFY.DRINK_REQ:
            case ZM_SYSTEM_NOTIFY.DRINK_REQ_ED:
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_KILL_GOD_HELP_REQ:
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_GOD_KILLED:
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_EQUIP_DECOMPOSE_BUFF:
                pInfoBase.m_szRoleName = DecodePacketString();
                // The name comes first, then one four-byte value.
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                break;
            case ZM_SYSTEM_NOTIFY.FAST_RANK_OUT:
                // The number precedes the name here, the reverse of the group above.
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                pInfoBase.m_szRoleName = DecodePacketString();
                break;
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_ARENA_CHANGED:
                // Two names in order, then one byte.
                pInfoBase.m_szRoleName = DecodePacketString();
                pInfoBase.m_szRoleName1 = DecodePacketString();
                pInfoBase.m_i32Value1 = (int)DecodePacketU8();
                break;
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_GET_EQUIP:
                pInfoBase.m_szRoleName = DecodePacketString();
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                pInfoBase.m_i32Value2 = (int)DecodePacketU32();
                // Example: Value1 equal to 1 reads three four-byte values after the name. Any
                // other value reads two and leaves m_i32Value3 unset.
                if (pInfoBase.m_i32Value1 == 1)
                {
                    pInfoBase.m_i32Value3 = (int)DecodePacketU32();
                }
                break;

            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_HORSE_SKILL_BUFF:
                pInfoBase.m_szRoleName = DecodePacketString();
                // A name, then one byte.
                pInfoBase.m_i32Value1 = (int)DecodePacketU8();
                break;

            //购买星魔晶得到史诗时装精华
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_PURCHASE_MATERIAL_STAR:
            //史诗时装分解获得史诗时装精华
            case ZM_SYSTEM_NOTIFY.ZM_SYSTEM_NOTIFY_PURCHASE_FASHION_ESSENCE:
                // Both purchase IDs share this layout: name, then two four-byte values.
                pInfoBase.m_szRoleName = DecodePacketString();
                pInfoBase.m_i32Value1 = (int)DecodePacketU32();
                pInfoBase.m_i32Value2 = (int)DecodePacketU32();
                break;
        }

        m_OnEvent(pInfoBase);

        pInfoBase = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Fills one guard config entry. The two reward IDs are written into existing slots 0 and 1, so
    /// cs_campaign_guard_base must create that array with at least two elements. Nothing here
    /// allocates it, and a missing or shorter array fails on these writes.
    /// </summary>
    private void DecodePacketCampaignGuardBase(cs_campaign_guard_base cgb)
    {
        cgb.m_u32ID = DecodePacketU32();
        cgb.m_szIcon = DecodePacketString();
        cgb.m_i32Vigor = (int)DecodePacketU16();
        cgb.m_pu32RewordIconId[0] = DecodePacketU32();
        cgb.m_pu32RewordIconId[1] = DecodePacketU32();
    }

    /// <summary>
    /// Decodes the guard list: remaining count, active count and entry count, all two bytes, then
    /// the entries. The count allows up to 65535 entries, and 0 yields an empty array.
    /// </summary>
    public ZM_ERRORCODE DecodePacketCampaignGuard(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_campaign_guard scg = new cs_packet_campaign_guard();

        scg.m_u32PacketID = u32PacketID;
        scg.m_u32RestCount = DecodePacketU16();
        scg.m_i32CompainGuardActiveCount = DecodePacketU16();
        uint len = DecodePacketU16();
        // The same count is kept on the packet and used to size the array, so m_u32ConfigCount
        // always equals the array length.
        scg.m_u32ConfigCount = len;
        scg.m_pcsCampaignGuardBase = new cs_campaign_guard_base[len];

        for (int i = 0; i < len; i++)
        {
            scg.m_pcsCampaignGuardBase[i] = new cs_campaign_guard_base();
            DecodePacketCampaignGuardBase(scg.m_pcsCampaignGuardBase[i]);
        }

        m_OnEvent(scg);

        scg = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Endless entries match the guard layout up to vigor, but carry a single four-byte reward read
    /// as int instead of two.
    /// </summary>
    private void DecodePacketCampaignEndlessBase(cs_campaign_endless_base cgb)
    {
        cgb.m_u32ID = DecodePacketU32();
        cgb.m_szIcon = DecodePacketString();
        cgb.m_i32Vigor = (int)DecodePacketU16();
        cgb.m_szRewordIcon = (int)DecodePacketU32();
    }

    /// <summary>
    /// Decodes the endless list: same header as the guard list, minus the active count.
    /// </summary>
    public ZM_ERRORCODE DecodePacketCampaignEndless(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_campaign_endless sce = new cs_packet_campaign_endless();

        sce.m_u32PacketID = u32PacketID;
        sce.m_u32RestCount = DecodePacketU16();
        uint len = DecodePacketU16();
        sce.m_u32ConfigCount = len;
        sce.m_pcsCampaignEndlessBase = new cs_campaign_endless_base[len];

        for (int i = 0; i < len; i++)
        {
            sce.m_pcsCampaignEndlessBase[i] = new cs_campaign_endless_base();
            DecodePacketCampaignEndlessBase(sce.m_pcsCampaignEndlessBase[i]);
        }

        m_OnEvent(sce);

        sce = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// In fast entries the reward comes right after the icon, and the limit and vigor follow it.
    /// This order differs from the guard and endless entries, where vigor directly follows the
    /// icon.
    /// </summary>
    private void DecodePacketCampaignFastBase(cs_campaign_fast_base cgb)
    {
        cgb.m_u32ID = DecodePacketU32();
        cgb.m_szIcon = DecodePacketString();
        cgb.m_i32RewordIcon = (int)DecodePacketU32();
        cgb.m_i32LimitCount = (int)DecodePacketU16();
        cgb.m_i32Vigor = (int)DecodePacketU16();
    }

    /// <summary>
    /// Decodes the fast list: remaining count, entry count, then entries, all counts two bytes
    /// wide.
    /// </summary>
    public ZM_ERRORCODE DecodePacketCampaignFast(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_campaign_fast scf = new cs_packet_campaign_fast();

        scf.m_u32PacketID = u32PacketID;
        scf.m_u32RestCount = DecodePacketU16();
        uint len = DecodePacketU16();
        scf.m_u32ConfigCount = len;
        scf.m_pcsCampaignFastBase = new cs_campaign_fast_base[len];

        for (int i = 0; i < len; i++)
        {
            scf.m_pcsCampaignFastBase[i] = new cs_campaign_fast_base();
            DecodePacketCampaignFastBase(scf.m_pcsCampaignFastBase[i]);
        }

        m_OnEvent(scf);

        scf = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reads three four-byte times, a two-byte rank and a name, then one more four-byte time. The
    /// string sits between the numbers, so the fields cannot be reordered.
    /// </summary>
    private void DecodePacketCampaignFastRankBase(cs_campaign_fast_rank_base cgb)
    {
        cgb.m_i32SecondsRank1 = (int)DecodePacketU32();
        cgb.m_i32SecondsMe = (int)DecodePacketU32();
        cgb.m_i32SecondsBeforeMe = (int)DecodePacketU32();
        cgb.m_i32MyRank = (int)DecodePacketU16();
        cgb.m_szNameRank1 = DecodePacketString();
        cgb.m_i32SecondsLast = (int)DecodePacketU32();
    }

    /// <summary>
    /// Rank packets have no remaining-count header, only a two-byte entry count followed by the
    /// entries.
    /// </summary>
    public ZM_ERRORCODE DecodePacketCampaignFastRank(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_campaign_fast_rank scf = new cs_packet_campaign_fast_rank();

        scf.m_u32PacketID = u32PacketID;
        uint len = DecodePacketU16();
        scf.m_u32ConfigCount = len;
        scf.m_pcsCampaignFastRankBase = new cs_campaign_fast_rank_base[len];

        for (int i = 0; i < len; i++)
        {
            scf.m_pcsCampaignFastRankBase[i] = new cs_campaign_fast_rank_base();
            DecodePacketCampaignFastRankBase(scf.m_pcsCampaignFastRankBase[i]);
        }

        m_OnEvent(scf);

        scf = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reads four four-byte values: score and seconds for first place, then score and seconds for
    /// the caller. The first-place name comes last.
    /// </summary>
    private void DecodePacketCampaignGuardRankBase(cs_campaign_guard_rank_base cgb)
    {
        cgb.m_i32ScoreRank1 = (int)DecodePacketU32();
        cgb.m_i32SecondsRank1 = (int)DecodePacketU32();
        cgb.m_i32ScoreMe = (int)DecodePacketU32();
        cgb.m_i32SecondsMe = (int)DecodePacketU32();
        cgb.m_szNameRank1 = DecodePacketString();
    }

    /// <summary>
    /// Same pattern as the fast rank list, with guard rank entries.
    /// </summary>
    public ZM_ERRORCODE DecodePacketCampaignGuardRank(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_campaign_guard_rank scg = new cs_packet_campaign_guard_rank();

        scg.m_u32PacketID = u32PacketID;
        uint len = DecodePacketU16();
        scg.m_u32ConfigCount = len;
        scg.m_pcsCampaignGuardRankBase = new cs_campaign_guard_rank_base[len];

        for (int i = 0; i < len; i++)
        {
            scg.m_pcsCampaignGuardRankBase[i] = new cs_campaign_guard_rank_base();
            DecodePacketCampaignGuardRankBase(scg.m_pcsCampaignGuardRankBase[i]);
        }

        m_OnEvent(scg);

        scg = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reads three four-byte values, then the first-place name.
    /// </summary>
    private void DecodePacketCampaignEndlessRankBase(cs_campaign_endless_rank_base cgb)
    {
        cgb.m_i32ScoreRank1 = (int)DecodePacketU32();
        cgb.m_i32ScoreMe = (int)DecodePacketU32();
        cgb.m_i32Start = (int)DecodePacketU32();
        cgb.m_szNameRank1 = DecodePacketString();
    }

    /// <summary>
    /// Same pattern as the other rank lists, with endless rank entries.
    /// </summary>
    public ZM_ERRORCODE DecodePacketCampaignEndlessRank(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_campaign_endless_rank scg = new cs_packet_campaign_endless_rank();

        scg.m_u32PacketID = u32PacketID;
        uint len = DecodePacketU16();
        scg.m_u32ConfigCount = len;
        scg.m_pcsCampaignEndlessRankBase = new cs_campaign_endless_rank_base[len];

        for (int i = 0; i < len; i++)
        {
            scg.m_pcsCampaignEndlessRankBase[i] = new cs_campaign_endless_rank_base();
            DecodePacketCampaignEndlessRankBase(scg.m_pcsCampaignEndlessRankBase[i]);
        }

        m_OnEvent(scg);

        scg = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Decodes a fashion package. It reads the ID, then both one-byte counts up front, with the
    /// base count first and the essence count second. On the wire the essence values come before
    /// the base entries. Example: counts 2 and 3 read three four-byte essence values, then two
    /// fashion entries.
    /// </summary>
    public ZM_ERRORCODE DecodePacketPackageFashion(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_package_fashion scpb = new cs_packet_package_fashion();

        scpb.m_u32PacketID = u32PacketID;
        scpb.m_u32FashionID = DecodePacketU32();

        int nCountFashionBase = (int)DecodePacketU8();
        int nCountFashionEssence = (int)DecodePacketU8();
        scpb.m_pEssenceNum = new int[nCountFashionEssence];
        for (int i = 0; i < nCountFashionEssence; i++)
        {
            scpb.m_pEssenceNum[i] = (int)DecodePacketU32();
        }

        scpb.m_pcsPackageFashionBase = new cs_package_fashion_base[nCountFashionBase];
        for (int i = 0; i < nCountFashionBase; i++)
        {
            scpb.m_pcsPackageFashionBase[i] = new cs_package_fashion_base();
            DecodePackageFashionBase(scpb.m_pcsPackageFashionBase[i]);
        }

        m_OnEvent(scpb);

        scpb = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reads one fashion entry as a fixed sequence of numbers and three strings, ending with two
    /// battle attribute blocks.
    /// </summary>
    private void DecodePackageFashionBase(cs_package_fashion_base vFashionBase)
    {
        vFashionBase.m_i32Index = (int)DecodePacketU8();
        vFashionBase.m_u32ID = DecodePacketU32();
        vFashionBase.m_i32Level = (int)DecodePacketU8();
        vFashionBase.m_u32SkillId = DecodePacketU32();
        vFashionBase.m_i32BuyRmb = (int)DecodePacketU16();
        vFashionBase.m_i32BuyRmb2 = (int)DecodePacketU16();
        // A two-byte value is cast to SByte, so only its low eight bits are kept as a signed byte;
        // values 0 to 127 pass through unchanged.
        vFashionBase.m_sbBuyNeedVipLevel = (SByte)DecodePacketU16();
        vFashionBase.m_i32Weight = (int)DecodePacketU16();
        vFashionBase.m_i32Lucky = (int)DecodePacketU16();
        vFashionBase.m_i32FashionEssence = (int)DecodePacketU32();
        vFashionBase.m_i32EssenceIndex = (int)DecodePacketU32();
        vFashionBase.m_iState = (int)DecodePacketU32();
        vFashionBase.m_i32SkillLevel = (int)DecodePacketU8();
        vFashionBase.m_i32SkillEnableGet = (int)DecodePacketU8();
        vFashionBase.m_u32PanelId = DecodePacketU32();
        vFashionBase.m_szPrefabSkinName = DecodePacketString();
        vFashionBase.m_szPrefabWeaponName = DecodePacketString();
        vFashionBase.m_szPriceDesc = DecodePacketString();
        // The existing attribute objects are passed in, and nothing here allocates them. The
        // current-level block must be read before the next-level block.
        DecodeBaseBattleAttr(vFashionBase.m_pBattleAttr);
        DecodeBaseBattleAttr(vFashionBase.m_pNextLevelBattleAttr);
    }

    public ZM_ERRORCODE DecodeFastRewardUpdate(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_fast_reward_notify scpb = new cs_packet_fast_reward_notify();
        scpb.m_u32PacketID = u32PacketID;
        // The whole payload is one byte, stored as an int.
        scpb.m_i32Has = (int)DecodePacketU8();
        m_OnEvent(scpb);
        scpb = null;
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodeFastRewardResp(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_fast_reward_resp scpb = new cs_packet_fast_reward_resp();
        scpb.m_u32PacketID = u32PacketID;
        // A one-byte index, then a four-byte icon ID.
        scpb.m_i32Index = (int)DecodePacketU8();
        scpb.m_i32LimitRewardIconID = (int)DecodePacketU32();
        m_OnEvent(scpb);
        scpb = null;
        return ZM_ERRORCODE.OK;
    }

    private void DecodeUnionListBase(cs_union_list_base vUnionBase)
    {
        // Reads two names, five two-byte numbers, then two bytes: one kept as an int and one
        // turned into a flag.
        vUnionBase.m_szUnionName = DecodePacketString();
        vUnionBase.m_szRoleName = DecodePacketString();
        vUnionBase.m_u32UnionLevel = DecodePacketU16();
        vUnionBase.m_i32Rank = (int)DecodePacketU16();
        vUnionBase.m_i32GuildFightRanking = (int)DecodePacketU16();
        vUnionBase.m_u32MaxNum = DecodePacketU16();
        vUnionBase.m_u32Num = DecodePacketU16();
        vUnionBase.m_i32AutoAdd = (int)DecodePacketU8();
        // Any nonzero byte becomes true.
        vUnionBase.m_blJion = DecodePacketU8() == 0 ? false : true;
    }

    /// <summary>
    /// Decodes a guild list. m_i32UnionTotalNum is read separately from nNum, and only nNum drives
    /// the loop and sets m_i32UnionNum. A new list is built on each call, and a count of 0 leaves
    /// it empty.
    /// </summary>
    public ZM_ERRORCODE DecodeUnionList(uint u32PacketSize, uint u32PacketID)
    {
        cs_union_list scpb = new cs_union_list();

        scpb.m_u32PacketID = u32PacketID;
        scpb.m_i32UnionTotalNum = (int)DecodePacketU16();
        uint nNum = DecodePacketU16();
        scpb.m_i32UnionNum = (int)nNum;
        scpb.m_iRequestRecruit = (int)DecodePacketU8();
        scpb.m_kGuildList = new List<cs_union_list_base>();

        for (int i = 0; i < nNum; i++)
        {
            cs_union_list_base kGuildListBase = new cs_union_list_base();
            DecodeUnionListBase(kGuildListBase);
            scpb.m_kGuildList.Add(kGuildListBase);
        }

        m_OnEvent(scpb);

        scpb = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Decodes a guild operation reply: five two-byte fields, an optional two-byte flag, then the
    /// message string.
    /// </summary>
    public ZM_ERRORCODE DecodeGuildOpreateAnswer(uint u32PacketSize, uint u32PacketID)
    {
        cs_union_operate_answer scpb = new cs_union_operate_answer();

        scpb.m_u32PacketID = u32PacketID;
        scpb.u32CID = (int)DecodePacketU16();
        scpb.i32ErrorCode = (int)DecodePacketU16();
        scpb.u32CommandID = DecodePacketU16();
        scpb.i32RankingStart = (int)DecodePacketU16();
        scpb.i32Num = (int)DecodePacketU16();

        // Example: command 71 or 4 reads six two-byte fields before the string. Any other command
        // reads five and leaves AutoValidate at its default. The flag must be read before the
        // message because it comes first in the stream.
        if (scpb.u32CommandID == 71 || scpb.u32CommandID == 4)
        {
            scpb.AutoValidate = DecodePacketU16() != 0;
        }

        scpb.szMessage = DecodePacketString();

        m_OnEvent(scpb);

        scpb = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reads one guild member record: a name, then a mix of two- and four-byte numbers, and a final
    /// byte.
    /// </summary>
    private void DecodeGuildMemberInfo(cs_union_member_info vUnion)
    {
        vUnion.szName = DecodePacketString();
        vUnion.i32RoleLevel = (int)DecodePacketU16();
        vUnion.i32Position = (int)DecodePacketU16();
        vUnion.i32Contribution = (int)DecodePacketU32();
        vUnion.i32NowContribution = (int)DecodePacketU32();
        vUnion.i32TotalContribution = (int)DecodePacketU32();
        vUnion.i32ArenaRanking = (int)DecodePacketU16();
        // Any nonzero two-byte value means online. The offline time on the next read is consumed
        // either way.
        vUnion.blOnline = DecodePacketU16() > 0 ? true : false;
        vUnion.m_uiOfflineTime = DecodePacketU32();
        vUnion.i32Power = (int)DecodePacketU32();
        vUnion.iVipLevel = (int)DecodePacketU16();
        vUnion.iCareer = (int)DecodePacketU16();
        vUnion.m_iQQVipType = (int)DecodePacketU8();
    }

    /// <summary>
    /// Reads one join request record. It is the member layout without position, contributions and
    /// online state, and it adds a two-byte join time.
    /// </summary>
    private void DecodeGuildJoinInfo(cs_union_join_info vUnion)
    {
        vUnion.szName = DecodePacketString();
        vUnion.i32RoleLevel = (int)DecodePacketU16();
        vUnion.i32ArenaRanking = (int)DecodePacketU16();
        vUnion.i32JoinTime = (int)DecodePacketU16();
        vUnion.i32Power = (int)DecodePacketU32();
        vUnion.iVipLevel = (int)DecodePacketU16();
        vUnion.iCareer = (int)DecodePacketU16();
        vUnion.m_iQQVipType = (int)DecodePacketU8();
    }
}
