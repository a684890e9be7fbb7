/*
 * Turns a byte buffer from the network into typed packet objects and hands each one to m_OnEvent.
 * DecodePacket points the shared read state (m_pReciveBuffer, m_i32Pos) at the buffer. It then
 * reads a header of two U16 values, size and id, and calls the handler stored at that id in the
 * pOnDecodePacket table. Each handler reads its fields in wire order through the
 * DecodePacketU8/U16/U32/U64/String readers, which all advance the same position, so the order of
 * reads is the wire format. After every handler, DecodePacket checks that the position equals the
 * running total of declared packet sizes.
 */
using System.Collections.Generic;
using TcpProto;

public partial class cs_decode_packet
{
	/// <summary>
	/// Signature of every entry in pOnDecodePacket; the shown handlers use only the id, because
	/// DecodePacket does the size bookkeeping itself.
	/// </summary>
	private delegate ZM_ERRORCODE FNDecodePacket(uint u32PacketSize, uint u32PacketID);

	/// <summary>
	/// Error code and command each arrive as one byte widened to ushort; the command then decides
	/// which of the answer's optional members get filled.
	/// </summary>
	private ZM_ERRORCODE DecodePacketCaravanOperate(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_caravan_operate_answer answer = new cs_packet_caravan_operate_answer();
		answer.m_u32PacketID = u32PacketID;
		answer.m_u16ErrorCode = (ushort)DecodePacketU8();
		answer.m_u16OperateCommand = (ushort)DecodePacketU8();
		// On a nonzero error code only the two leading bytes are read, so such a packet must carry
		// nothing more or the position check in DecodePacket fails.
		if (answer.m_u16ErrorCode == 0)
		{
			switch (answer.m_u16OperateCommand)
			{
			case 0:
				answer.m_u16RefreshIndex = (ushort)DecodePacketU8();
				break;
			case 5:
			{
				// Begin and Num each consume four bytes, but the ushort cast keeps only the low 16
				// bits, e.g. 0x00010002 becomes 2.
				answer.m_u16Begin = (ushort)DecodePacketU32();
				answer.m_u16Num = (ushort)DecodePacketU32();
				// The U16 count ranges 0 to 65535; a zero count leaves m_aCaravanInfos null rather
				// than an empty array.
				uint count = DecodePacketU16();
				if (count > 0)
				{
					answer.m_aCaravanInfos = new cs_caravan_info[count];
					for (int i = 0; i < count; i++)
					{
						answer.m_aCaravanInfos[i] = new cs_caravan_info();
						DecodePacketCaravanInfo(answer.m_aCaravanInfos[i]);
					}
				}
				break;
			}
			// Commands 1 and 6 share one layout: a presence byte, then a full self detail only
			// when that byte is nonzero; otherwise m_kSelfCaravanDetail stays null.
			case 1:
			case 6:
				if (DecodePacketU8() > 0)
				{
					answer.m_kSelfCaravanDetail = new cs_caravan_detail();
					answer.m_kSelfCaravanDetail.m_kCaravanInfo = new cs_caravan_info();
					DecodePacketCaravanInfo(answer.m_kSelfCaravanDetail.m_kCaravanInfo);
					answer.m_kSelfCaravanDetail.m_u16PlayerLevel = (ushort)DecodePacketU8();
					answer.m_kSelfCaravanDetail.m_u16RobbedTimes = (ushort)DecodePacketU8();
					answer.m_kSelfCaravanDetail.m_uiPlayerPower = DecodePacketU32();
					answer.m_kSelfCaravanDetail.m_szAssistant = DecodePacketString();
					// The assistant level and power are on the wire only when the assistant name
					// decodes as non-null, so the string reader's result decides how many more
					// bytes belong to this record.
					if (answer.m_kSelfCaravanDetail.m_szAssistant != null)
					{
						answer.m_kSelfCaravanDetail.m_u16AssistantLevel = (ushort)DecodePacketU8();
						answer.m_kSelfCaravanDetail.m_uiAssistantPower = DecodePacketU32();
					}
				}
				break;
			// Same detail layout as commands 1 and 6 but with no presence byte, and with one extra
			// U32 reward coin read after the assistant fields.
			case 7:
				answer.m_kCaravanDetail = new cs_caravan_detail();
				answer.m_kCaravanDetail.m_kCaravanInfo = new cs_caravan_info();
				DecodePacketCaravanInfo(answer.m_kCaravanDetail.m_kCaravanInfo);
				answer.m_kCaravanDetail.m_u16PlayerLevel = (ushort)DecodePacketU8();
				answer.m_kCaravanDetail.m_u16RobbedTimes = (ushort)DecodePacketU8();
				answer.m_kCaravanDetail.m_uiPlayerPower = DecodePacketU32();
				answer.m_kCaravanDetail.m_szAssistant = DecodePacketString();
				if (answer.m_kCaravanDetail.m_szAssistant != null)
				{
					answer.m_kCaravanDetail.m_u16AssistantLevel = (ushort)DecodePacketU8();
					answer.m_kCaravanDetail.m_uiAssistantPower = DecodePacketU32();
				}
				answer.m_kCaravanDetail.m_uiRobRewardCoin = DecodePacketU32();
				break;
			case 9:
			{
				uint count = DecodePacketU16();
				if (count > 0)
				{
					answer.m_kCaravanReports = new List<cs_caravan_rob_report>();
					// The capacity is only a starting size; Add grows the list past 5 when the
					// count is larger.
					answer.m_kCaravanReports.Capacity = 5;
					for (int i = 0; i < count; i++)
					{
						cs_caravan_rob_report report = new cs_caravan_rob_report();
						DecodePacketCaravanReport(report);
						answer.m_kCaravanReports.Add(report);
					}
				}
				break;
			}
			}
		}
		// The event fires for every command and error code, so receivers must check m_u16ErrorCode
		// and the command before using optional members.
		m_OnEvent(answer);
		answer = null;
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketCaravanEvent(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_caravan_event_info eventInfo = new cs_packet_caravan_event_info();
		eventInfo.m_u32PacketID = u32PacketID;
		// One byte selects the payload; an event type outside 1 to 5 reads nothing more and leaves
		// all optional members unset.
		eventInfo.m_u16EventType = (ushort)DecodePacketU8();
		switch (eventInfo.m_u16EventType)
		{
		case 2:
			eventInfo.m_kCaravanProgress = new cs_caravan_progress();
			eventInfo.m_kCaravanProgress.m_uiCaravanID = DecodePacketU32();
			eventInfo.m_kCaravanProgress.m_u16TableIndex = (ushort)DecodePacketU8();
			eventInfo.m_kCaravanProgress.m_uiRefreshTimes = DecodePacketU32();
			eventInfo.m_kCaravanProgress.m_u16EscortTimes = (ushort)DecodePacketU8();
			eventInfo.m_kCaravanProgress.m_u16RobTimes = (ushort)DecodePacketU8();
			eventInfo.m_kCaravanProgress.m_u16AssistTimes = (ushort)DecodePacketU8();
			break;
		case 3:
			eventInfo.m_kCaravanReport = new cs_caravan_rob_report();
			DecodePacketCaravanReport(eventInfo.m_kCaravanReport);
			break;
		case 4:
			eventInfo.m_kCaravanInfo = new cs_caravan_info();
			DecodePacketCaravanInfo(eventInfo.m_kCaravanInfo);
			break;
		case 5:
			// Type 5 sends the robber name before the caravan id; swapping these reads would
			// misparse both.
			eventInfo.m_szRobber = DecodePacketString();
			eventInfo.m_uiCaravanID = DecodePacketU32();
			break;
		case 1:
			eventInfo.m_uiCaravanID = DecodePacketU32();
			break;
		}
		m_OnEvent(eventInfo);
		eventInfo = null;
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketPlayerReturnReward(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_player_return_reward reward = new cs_packet_player_return_reward();
		reward.m_u32PacketID = u32PacketID;
		reward.m_u16DaysNoLogin = (ushort)DecodePacketU16();
		m_OnEvent(reward);
		reward = null;
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketRunestoneLottery(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_runestone_lottery_data lottery = new cs_packet_runestone_lottery_data();
		lottery.m_u32PacketID = u32PacketID;
		lottery.mRunestoneLotteryData = new cs_runestone_lottery_data();
		lottery.mRunestoneLotteryData.u16OneDrawTimes = (ushort)DecodePacketU16();
		lottery.mRunestoneLotteryData.u16TenDrawTimes = (ushort)DecodePacketU16();
		m_OnEvent(lottery);
		lottery = null;
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketDailyLoginReward(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_daily_login_reward reward = new cs_packet_daily_login_reward();
		reward.m_u32PacketID = u32PacketID;
		// The unsigned value is cast to int, so in the default unchecked context a value above
		// int.MaxValue comes out negative (0xFFFFFFFF gives -1).
		reward.m_iRewardRmb = (int)DecodePacketU32();
		m_OnEvent(reward);
		reward = null;
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketZeroRevenueInfo(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_zero_revenue_info revenueInfo = new cs_packet_zero_revenue_info();
		revenueInfo.m_u32PacketID = u32PacketID;
		revenueInfo.ZeroRevenueInfo = new cs_zero_revenue_info();
		revenueInfo.ZeroRevenueInfo.NotifyType = (short)DecodePacketU8();
		// Only notify type 0 carries an expiry time; for other types ExpireTime keeps its default.
		if (revenueInfo.ZeroRevenueInfo.NotifyType == 0)
		{
			revenueInfo.ZeroRevenueInfo.ExpireTime = DecodePacketU32();
		}
		m_OnEvent(revenueInfo);
		revenueInfo = null;
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketEquipMaterial(uint u32PacketSize, uint u32PacketID)
	{
		EquipMaterialInfoPacket equipMaterialInfoPacket = new EquipMaterialInfoPacket();
		equipMaterialInfoPacket.m_u32PacketID = u32PacketID;
		// The count is one byte (0 to 255); the three parallel arrays are allocated even for zero,
		// giving empty arrays rather than null.
		equipMaterialInfoPacket.UpdateNum = (int)DecodePacketU8();
		equipMaterialInfoPacket.MaterialIndexes = new uint[equipMaterialInfoPacket.UpdateNum];
		equipMaterialInfoPacket.MaterialCounts = new int[equipMaterialInfoPacket.UpdateNum];
		equipMaterialInfoPacket.DecomposeMaxNums = new int[equipMaterialInfoPacket.UpdateNum];
		for (int i = 0; i < equipMaterialInfoPacket.UpdateNum; i++)
		{
			// Each record is 7 bytes (U8 index, U16 count, U32 cap), and slot i in all three
			// arrays describes the same material.
			equipMaterialInfoPacket.MaterialIndexes[i] = DecodePacketU8();
			equipMaterialInfoPacket.MaterialCounts[i] = (int)DecodePacketU16();
			equipMaterialInfoPacket.DecomposeMaxNums[i] = (int)DecodePacketU32();
		}
		m_OnEvent(equipMaterialInfoPacket);
		equipMaterialInfoPacket = null;
		return ZM_ERRORCODE.OK;
	}

	public ZM_ERRORCODE DecodePacketArenaShopResult(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_purchase_answer answer = new cs_packet_purchase_answer();
		answer.m_u32PacketID = u32PacketID;
		// The error code is four bytes here; the one-byte index follows only on success.
		answer.m_i32ErrorCode = (int)DecodePacketU32();
		if (answer.m_i32ErrorCode == 0)
		{
			answer.m_i32Index = (int)DecodePacketU8();
		}
		m_OnEvent(answer);
		answer = null;
		return ZM_ERRORCODE.OK;
	}

	public ZM_ERRORCODE DecodePacketDailyAdventure(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_daily_adventure adventure = new cs_packet_daily_adventure();
		adventure.m_u32PacketID = u32PacketID;
		adventure.m_i32ActivityIndex = (int)DecodePacketU8();
		// Activity index 5 sends no entry list, so m_pcsDailAdventureBase stays null for it.
		if (adventure.m_i32ActivityIndex != 5)
		{
			adventure.m_i32OpenIndexBegin = (int)DecodePacketU8();
			adventure.m_i32OpenNum = (int)DecodePacketU8();
			// OpenNum is one byte, so at most 255 entries; zero gives an empty array.
			adventure.m_pcsDailAdventureBase = new daily_adventure_base[adventure.m_i32OpenNum];
			for (int i = 0; i < adventure.m_i32OpenNum; i++)
			{
				adventure.m_pcsDailAdventureBase[i] = new daily_adventure_base();
				adventure.m_pcsDailAdventureBase[i].m_i32RequestRoleLevel = (int)DecodePacketU8();
				adventure.m_pcsDailAdventureBase[i].m_i32RMB = (int)DecodePacketU16();
				adventure.m_pcsDailAdventureBase[i].m_i32Money = (int)DecodePacketU32();
				adventure.m_pcsDailAdventureBase[i].m_i32Vigor = (int)DecodePacketU8();
				adventure.m_pcsDailAdventureBase[i].m_i32FirendPoint = (int)DecodePacketU8();
				adventure.m_pcsDailAdventureBase[i].m_i32HorsePoint = (int)DecodePacketU16();
				adventure.m_pcsDailAdventureBase[i].m_i32LuckCoupon = (int)DecodePacketU16();
				adventure.m_pcsDailAdventureBase[i].m_i32ArenaCoin = (int)DecodePacketU16();
				adventure.m_pcsDailAdventureBase[i].m_i32CarPoint = (int)DecodePacketU16();
				adventure.m_pcsDailAdventureBase[i].m_i32GuildContr = (int)DecodePacketU16();
				adventure.m_pcsDailAdventureBase[i].m_i32Exp = (int)DecodePacketU32();
				adventure.m_pcsDailAdventureBase[i].m_i32GuildMedal = (int)DecodePacketU32();
				adventure.m_pcsDailAdventureBase[i].m_i32SearchToken = (int)DecodePacketU32();
				// Each entry ends with its own drop list of 6-byte pairs (U32 item id, U16 count)
				// held in two parallel arrays.
				adventure.m_pcsDailAdventureBase[i].m_i32DropNum = (int)DecodePacketU8();
				adventure.m_pcsDailAdventureBase[i].m_pcsDropItemId = new int[adventure.m_pcsDailAdventureBase[i].m_i32DropNum];
				adventure.m_pcsDailAdventureBase[i].m_pcsDropItemNum = new int[adventure.m_pcsDailAdventureBase[i].m_i32DropNum];
				for (int j = 0; j < adventure.m_pcsDailAdventureBase[i].m_i32DropNum; j++)
				{
					adventure.m_pcsDailAdventureBase[i].m_pcsDropItemId[j] = (int)DecodePacketU32();
					adventure.m_pcsDailAdventureBase[i].m_pcsDropItemNum[j] = (int)DecodePacketU16();
				}
			}
		}
		m_OnEvent(adventure);
		adventure = null;
		return ZM_ERRORCODE.OK;
	}

	public ZM_ERRORCODE DecodePacketDailyAdventureInfo(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_daily_adventure adventure = new cs_packet_daily_adventure();
		adventure.m_u32PacketID = u32PacketID;
		// Reuses the daily adventure packet class but fills only Done and PurchaseFlag; the entry
		// list stays null.
		adventure.m_i32Done = (int)DecodePacketU32();
		adventure.m_i32PurchaseFlag = (int)DecodePacketU16();
		m_OnEvent(adventure);
		adventure = null;
		return ZM_ERRORCODE.OK;
	}

	public ZM_ERRORCODE DecodePacketSpecialItem(uint u32PacketSize, uint u32PacketID)
	{
		SpecialItemInfoPacket specialItemInfoPacket = new SpecialItemInfoPacket();
		specialItemInfoPacket.m_u32PacketID = u32PacketID;
		specialItemInfoPacket.SpecialType = (ushort)DecodePacketU8();
		// Only special type 0 carries an item id and attribute pairs; a zero attribute count
		// leaves both arrays null.
		if (specialItemInfoPacket.SpecialType == 0)
		{
			specialItemInfoPacket.ItemID = DecodePacketU32();
			int attrCount = (int)DecodePacketU16();
			if (attrCount > 0)
			{
				specialItemInfoPacket.ItemAttrIndexes = new ushort[attrCount];
				specialItemInfoPacket.ItemAttrValues = new int[attrCount];
				for (int i = 0; i < attrCount; i++)
				{
					specialItemInfoPacket.ItemAttrIndexes[i] = (ushort)DecodePacketU8();
					specialItemInfoPacket.ItemAttrValues[i] = (int)DecodePacketU32();
				}
			}
		}
		m_OnEvent(specialItemInfoPacket);
		specialItemInfoPacket = null;
		return ZM_ERRORCODE.OK;
	}

	public ZM_ERRORCODE DecodePacketPartyLootConfig(uint u32PacketSize, uint u32PacketID)
	{
		PartyLootConfigInfoPacket partyLootConfigInfoPacket = new PartyLootConfigInfoPacket();
		partyLootConfigInfoPacket.m_u32PacketID = u32PacketID;
		// One byte gives 0 to 255 config records, and RequestLevels and GuildContributions are
		// sized to match even when the count is zero.
		partyLootConfigInfoPacket.ConfigCount = (int)DecodePacketU8();
		partyLootConfigInfoPacket.RequestLevels = new uint[partyLootConfigInfoPacket.ConfigCount];
		partyLootConfigInfoPacket.GuildContributions = new uint[partyLootConfigInfoPacket.ConfigCount];
		for (int i = 0; i < partyLootConfigInfoPacket.ConfigCount; i++)
		{
			partyLootConfigInfoPacket.RequestLevels[i] = DecodePacketU8();
			partyLootConfigInfoPacket.GuildContributions[i] = DecodePacketU32();
			// These reads take and discard 23 bytes of each record (U16, U32, U8, six U16, U32) so
			// that the position lands on the loot count.
			DecodePacketU16();
			DecodePacketU32();
			DecodePacketU8();
			DecodePacketU16();
			DecodePacketU16();
			DecodePacketU16();
			DecodePacketU16();
			DecodePacketU16();
			DecodePacketU16();
			DecodePacketU32();
			int lootCount = (int)DecodePacketU8();
			// Every record adds exactly one entry to each loot list, null when it has no loot, so
			// list index i lines up with RequestLevels[i].
			if (lootCount > 0)
			{
				uint[] itemIds = new uint[lootCount];
				int[] itemCounts = new int[lootCount];
				for (int j = 0; j < lootCount; j++)
				{
					itemIds[j] = DecodePacketU32();
					itemCounts[j] = (int)DecodePacketU16();
				}
				partyLootConfigInfoPacket.LootItemIDs.Add(itemIds);
				partyLootConfigInfoPacket.LootItemCounts.Add(itemCounts);
			}
			else
			{
				partyLootConfigInfoPacket.LootItemIDs.Add(null);
				partyLootConfigInfoPacket.LootItemCounts.Add(null);
			}
		}
		m_OnEvent(partyLootConfigInfoPacket);
		partyLootConfigInfoPacket = null;
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketFriendshipGift(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_friendship_gift_result result = new cs_packet_friendship_gift_result();
		result.m_u32PacketID = u32PacketID;
		// The command is one byte cast to the enum and the result is four bytes; the
		// command-specific fields follow only when the result is zero.
		result.Command = (emFriendShipGiftSubID)DecodePacketU8();
		result.Result = (FriendshipGiftErrorCode)(int)DecodePacketU32();
		if ((int)result.Result == 0)
		{
			if (result.Command == emFriendShipGiftSubID.emFriendShipGiftGetList || result.Command == emFriendShipGiftSubID.emFriendShipGiftSendToOthersList || result.Command == emFriendShipGiftSubID.emFriendShipGiftSendToMe)
			{
				int playerCount = (int)DecodePacketU8();
				result.PlayerStateList = new cs_packet_player_state_base[playerCount];
				for (int i = 0; i < playerCount; i++)
				{
					result.PlayerStateList[i] = new cs_packet_player_state_base();
					cs_packet_player_state_base playerState = result.PlayerStateList[i];
					playerState.m_u16State = (ushort)DecodePacketU8();
					// A state of 3 is sent as its single byte alone; any other state is followed
					// by the full player record.
					if (playerState.m_u16State != 3)
					{
						playerState.m_u64PlayerID = DecodePacketU64();
						playerState.m_roleName = DecodePacketString();
						// Any nonzero byte counts as refusing donations.
						playerState.m_refuseDonation = 0 != DecodePacketU8();
						playerState.m_u16CareerID = (ushort)DecodePacketU8();
						playerState.m_level = (int)DecodePacketU8();
						playerState.m_combatPower = (int)DecodePacketU32();
						playerState.m_iQQVipType = (int)DecodePacketU8();
					}
				}
			}
			// These checks are independent ifs, so for BaseInfo the refuse byte is read first and
			// then the two gift counts.
			if (result.Command == emFriendShipGiftSubID.emFriendShipGiftFuncSet || result.Command == emFriendShipGiftSubID.emFriendShipGiftBaseInfo)
			{
				result.RefuseDonation = 0 != DecodePacketU8();
			}
			if (result.Command == emFriendShipGiftSubID.emFriendShipGiftBaseInfo)
			{
				result.HasGotGiftNum = (int)DecodePacketU8();
				result.MaxGotGiftNum = (int)DecodePacketU8();
			}
			if (result.Command == emFriendShipGiftSubID.emFriendShipGiftGet || result.Command == emFriendShipGiftSubID.emFriendShipGiftSendToOther)
			{
				result.RoleId = DecodePacketU64();
			}
		}
		m_OnEvent(result);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketMealGiftFlag(uint u32PacketSize, uint u32PacketID)
	{
		LuxuryMealInfoPacket luxuryMealInfoPacket = new LuxuryMealInfoPacket();
		luxuryMealInfoPacket.m_u32PacketID = u32PacketID;
		luxuryMealInfoPacket.LuxuryMealData = new LuxuryMealInfo();
		luxuryMealInfoPacket.LuxuryMealData.ReceivedFlag = (int)DecodePacketU32();
		// Exactly two slots, indexes 0 and 1, are read in order, each with three one-byte values.
		for (int i = 0; i < 2; i++)
		{
			luxuryMealInfoPacket.LuxuryMealData.MaxAddTimes[i] = (ushort)DecodePacketU8();
			luxuryMealInfoPacket.LuxuryMealData.AddedTimes[i] = (ushort)DecodePacketU8();
			luxuryMealInfoPacket.LuxuryMealData.TotalVigor[i] = (ushort)DecodePacketU8();
			// Cost and next vigor are sent only while more additions remain, e.g. max 3 and added
			// 1 reads them, while max 3 and added 3 skips them and leaves the defaults.
			if (luxuryMealInfoPacket.LuxuryMealData.AddedTimes[i] < luxuryMealInfoPacket.LuxuryMealData.MaxAddTimes[i])
			{
				luxuryMealInfoPacket.LuxuryMealData.CurAddCost[i] = (ushort)DecodePacketU16();
				luxuryMealInfoPacket.LuxuryMealData.NextAddVigor[i] = (ushort)DecodePacketU8();
			}
		}
		m_OnEvent(luxuryMealInfoPacket);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketQueryRmb(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_rmb_query query = new cs_packet_rmb_query();
		query.m_u32PacketID = u32PacketID;
		query.m_rmb = (int)DecodePacketU32();
		m_OnEvent(query);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketPlatformVipQuery(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_platform_vip_query query = new cs_packet_platform_vip_query();
		query.m_u32PacketID = u32PacketID;
		query.m_vipLevel = (int)DecodePacketU32();
		m_OnEvent(query);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketAddMail(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_email_list mailList = new cs_packet_email_list();
		mailList.m_u32PacketID = u32PacketID;
		// Both the mail count and the reward flag are single bytes and come before the mail
		// records.
		short mailCount = (short)DecodePacketU8();
		mailList.mHasReward = (int)DecodePacketU8();
		mailList.mEmailList = new List<cs_packet_email>();
		for (int i = 0; i < mailCount; i++)
		{
			cs_packet_email mail = new cs_packet_email();
			mail.m_u32MailId = DecodePacketU32();
			mail.m_u32Type = DecodePacketU32();
			mail.mTitle = DecodePacketString();
			// The message uses the long-string reader while the title uses the normal one, so the
			// two text fields have different length prefixes on the wire.
			mail.mMessage = DecodePacketStringLong();
			mail.m_u32ExpireUtc = DecodePacketU32();
			// The item count is one byte; each item is 9 bytes (U32 id, U32 count, U8 star) spread
			// over three parallel arrays, which are empty when the count is zero.
			short itemCount = (short)DecodePacketU8();
			mail.m_pu32ItemId = new uint[(int)itemCount];
			mail.m_pi32ItemNum = new int[(int)itemCount];
			mail.m_pi32ItemStar = new int[(int)itemCount];
			for (int j = 0; j < itemCount; j++)
			{
				mail.m_pu32ItemId[j] = DecodePacketU32();
				mail.m_pi32ItemNum[j] = (int)DecodePacketU32();
				mail.m_pi32ItemStar[j] = (int)DecodePacketU8();
			}
			mailList.mEmailList.Add(mail);
		}
		// A trailing byte follows the mail list, and only the value 1 sets mHasMoreMail.
		mailList.mHasMoreMail = DecodePacketU8() == 1;
		m_OnEvent(mailList);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketReadMail(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_email_answer answer = new cs_packet_email_answer();
		answer.m_u32PacketID = u32PacketID;
		answer.m_u32ErrorCode = DecodePacketU32();
		answer.m_u32MailId = DecodePacketU32();
		m_OnEvent(answer);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketGuildSpell(uint u32PacketSize, uint u32PacketID)
	{
		GuildSpellLevelInfo guildSpellLevelInfo = new GuildSpellLevelInfo();
		guildSpellLevelInfo.m_u32PacketID = u32PacketID;
		// The U16 count is followed by that many U16 levels, stored in arrival order.
		int spellCount = (int)DecodePacketU16();
		guildSpellLevelInfo.m_i32GuildSpellLevels = new int[spellCount];
		for (int i = 0; i < spellCount; i++)
		{
			guildSpellLevelInfo.m_i32GuildSpellLevels[i] = (int)DecodePacketU16();
		}
		m_OnEvent(guildSpellLevelInfo);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketResetNormalLevelTimes(uint u32PacketSize, uint u32PacketID)
	{
		// This packet has no body; receivers see only the header id.
		cs_packet_event_base eventBase = new cs_packet_event_base();
		eventBase.m_u32PacketID = u32PacketID;
		m_OnEvent(eventBase);
		return ZM_ERRORCODE.OK;
	}

	/// <summary>
	/// Decodes every complete packet in the buffer. On return, i32RemainSize is the number of
	/// trailing bytes that were not consumed.
	/// </summary>
	public ZM_ERRORCODE DecodePacket(byte[] pReciveBuffer, int i32BufferSize, out int i32RemainSize)
	{
		int decodedSize = 0;
		i32RemainSize = i32BufferSize;
		m_pReciveBuffer = pReciveBuffer;
		// The position restarts at 0 on each call, so the buffer must begin on a packet boundary.
		m_i32Pos = 0;
		// Four bytes is the header size; anything shorter is left counted in i32RemainSize.
		while (i32RemainSize >= 4)
		{
			uint packetSize = DecodePacketU16();
			uint packetId = DecodePacketU16();
			// A packet that is not fully received stops decoding with OK. Its header has been read
			// but not subtracted, so the remainder still covers it, e.g. 10 bytes holding a
			// complete 6-byte packet and then a header declaring 20 leaves i32RemainSize at 4.
			if (packetSize > i32RemainSize)
			{
				return ZM_ERRORCODE.OK;
			}
			// A declared size larger than the whole buffer could never be completed by more data,
			// so this is reported as an error.
			if (packetSize > m_pReciveBuffer.Length)
			{
				Debuger.LogError("PACKET_TOO_LARGE: ");
				return ZM_ERRORCODE.PACKET_TOO_LARGE;
			}
			// The declared size includes the 4 header bytes, which is why decodedSize can be
			// compared directly against m_i32Pos later.
			i32RemainSize -= (int)packetSize;
			decodedSize += (int)packetSize;
			// The handler table covers ids 0 through 182; larger ids are rejected before indexing.
			if (packetId >= 183)
			{
				Debuger.LogError("PacketID: " + packetId + " out of range.");
				return ZM_ERRORCODE.UNKNOWN;
			}
			if (pOnDecodePacket[packetId] == null)
			{
				Debuger.LogError("PacketID: " + packetId + " is unused.");
				return ZM_ERRORCODE.UNKNOWN;
			}
			// Any result other than zero stops decoding of the remaining packets in the buffer.
			ZM_ERRORCODE result = pOnDecodePacket[packetId](packetSize, packetId);
			if (result != 0)
			{
				Debuger.LogError("DecodePacket failed: ret:" + result + ", packet id:" + packetId);
				return result;
			}
			// The handler must consume exactly packetSize minus 4 bytes. For example, an 8-byte
			// daily login reward packet reads a 4-byte header plus one U32, so the position
			// reaches 8 and matches.
			if (decodedSize != m_i32Pos)
			{
				Debuger.LogError("DecodePacket failed, i32Pos != m_i32Pos, packet id:" + packetId);
				return ZM_ERRORCODE.PACKET;
			}
		}
		return ZM_ERRORCODE.OK;
	}
}
