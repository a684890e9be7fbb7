 
/*
 * Turns raw server messages into typed event objects that other game modules can handle. Each
 * Decode method pulls fields from the shared packet read position through DecodePacketU8, U16,
 * U32, U64, String, StringLong and Bin. It builds a cs_* object, copies in the packet ID, hands
 * the object to m_OnEvent.Invoke and returns ZM_ERRORCODE.OK. All readers advance the same
 * position, so the order and width of every read must match the wire layout exactly; one missing
 * or extra read shifts every later field. Counts read from the stream size arrays and loops, and
 * some fields are read only when an earlier value selects them. The two caravan helpers at the end
 * fill objects the caller supplies and raise no event.
 */
using System;

/// <summary>
/// 网络消息处理类
/// 通过TCP socket传递的消息包中携带更多信息,所以从socket
/// 中接收的包并不能直接发往其他游戏逻辑对象,只有在做适当处理后,才
/// 能被其他对象所识别和使用。
/// 这个类的目的就是处理这些事情,分析socket传递的数据,构造出来游戏其他模块(比如UI)
/// 可能认识和处理的消息。
/// 其实就是类似服务器端的消息分发,逻辑类似,因为都属于NET层的消息处理嘛。
/// </summary>
public partial class cs_decode_packet
{
	/// <summary>
	/// Reads the guild header in wire order: three strings, level (U16), experience and level-up
	/// experience (U32), ranking and fight ranking (U16), then member cap, member count and
	/// auto-add value (U16). After that come the member records, a U16 join count and the join
	/// records. A count of 0 gives an empty array, and its loop never runs.
	/// </summary>
	public ZM_ERRORCODE DecodeGuildInfo( uint u32PacketSize, uint u32PacketID )
	{
		cs_union_info kGuildInfo = new cs_union_info();
		kGuildInfo.m_u32PacketID = u32PacketID;
		 
		kGuildInfo.szGuildName = this.DecodePacketString();
        kGuildInfo.szIntroduction = this.DecodePacketString();
        kGuildInfo.szAnnouncement = this.DecodePacketString();
		kGuildInfo.i32Level = (int)this.DecodePacketU16();
		kGuildInfo.i32Exp = (int)this.DecodePacketU32();
		kGuildInfo.i32LevelupExp = (int)this.DecodePacketU32();
        kGuildInfo.i32Ranking = (int)this.DecodePacketU16();
        kGuildInfo.u16GuildFightRanking = (ushort)this.DecodePacketU16();
         
		kGuildInfo.i32MemberMax = (int)this.DecodePacketU16();
		kGuildInfo.i32MemberNum = (int)this.DecodePacketU16();

        kGuildInfo.i32AutoAdd = (int)this.DecodePacketU16();
        // The array is sized by the member count read just above, so the member records must
        // follow it directly. Each DecodeGuildMemberInfo call advances the shared read position
        // past one record.
        kGuildInfo.pPackageGuildMemberInfo = new cs_union_member_info[kGuildInfo.i32MemberNum]; 
		int i = 0;
		for(i = 0; i < kGuildInfo.i32MemberNum; i++)
		{
			kGuildInfo.pPackageGuildMemberInfo[i] = new cs_union_member_info();
			this.DecodeGuildMemberInfo(kGuildInfo.pPackageGuildMemberInfo[i]);
		}

		// The join count sits after all member records, so it can only be read once every member
		// has been decoded.
		kGuildInfo.i32JoinNum = (int)this.DecodePacketU16();
				
		kGuildInfo.pPackageGuildJoinInfo = new cs_union_join_info[kGuildInfo.i32JoinNum]; 
				
		for(i = 0; i < kGuildInfo.i32JoinNum; i++)
		{
			kGuildInfo.pPackageGuildJoinInfo[i] = new cs_union_join_info();
			this.DecodeGuildJoinInfo(kGuildInfo.pPackageGuildJoinInfo[i]);
		}
		
		
		// Finds the member whose name equals the local role name and copies that member's current
		// and total contribution onto the guild info. If no name matches, both fields keep their
		// defaults. The break stops at the first match, so if two entries share a name, the
		// earlier one wins.
		for(i = 0; i < kGuildInfo.i32MemberNum; i++)
		{
			cs_union_member_info kMemberInfo =  kGuildInfo.pPackageGuildMemberInfo[i];
			if (kMemberInfo.szName == Game.PlayerData.m_szRoleName)
			{
				kGuildInfo.i32MeNowContribution = kMemberInfo.i32NowContribution;
				kGuildInfo.i32TotalContribution = kMemberInfo.i32TotalContribution;
				break;
			}
		}

		
		// The event is raised only after every read has finished, so listeners receive a fully
		// populated object.
		m_OnEvent.Invoke(kGuildInfo);
		
		kGuildInfo = null;
		return ZM_ERRORCODE.OK;
				
	}

	//操作命令
	public ZM_ERRORCODE DecodePacketControlCommand( uint u32PacketSize, uint u32PacketID )
	{
		// Layout is one command-ID byte followed by three U32 parameters. Each parameter is cast
		// to int, so a wire value above int.MaxValue turns negative; for example, 0xFFFFFFFF
		// becomes -1.
		cs_packet_control_command kCommand = new cs_packet_control_command();

		kCommand.m_u32PacketID		= u32PacketID;

		kCommand.m_u32CommandId		= this.DecodePacketU8();
		kCommand.m_i32Param1			= (int)this.DecodePacketU32();
		kCommand.m_i32Param2			= (int)this.DecodePacketU32();
		kCommand.m_i32Param3		= (int)this.DecodePacketU32();
		m_OnEvent.Invoke( kCommand );

		kCommand = null;

		return ZM_ERRORCODE.OK;
	}

	//操作命令
	public ZM_ERRORCODE DecodePacketMultiPlayerFrameSync( uint u32PacketSize, uint u32PacketID )
	{
		// Frame sync layout: a U32 frame number, a U16 command count, then for each command a
		// player-index byte and a command-ID byte. Two U32 parameters follow only for command IDs
		// 6 to 9.
		int i = 0;
		int nLen = 0;
		cs_packet_multi_frame_sync kCommand = new cs_packet_multi_frame_sync();

		kCommand.m_u32PacketID		= u32PacketID;
		kCommand.m_i32Frame			= (int)this.DecodePacketU32();

		nLen						= (int)this.DecodePacketU16();
		// With a count of 0 the array is not allocated here and the loop body never runs.
		if (nLen > 0)
		{
			kCommand.m_ControlCommand	= new cs_control_command[nLen];
		}
		for( i = 0; i < nLen; ++i )
		{
			kCommand.m_ControlCommand[i] = new cs_control_command();
			kCommand.m_ControlCommand[i].m_i32PlayerIndex		= (int)this.DecodePacketU8();
			kCommand.m_ControlCommand[i].m_u32CommandId		= this.DecodePacketU8();

			// Only IDs 6, 7, 8 and 9 carry parameters; every other ID ends after its two header
			// bytes. A new command with a payload needs its own case here. Without one, its
			// parameter bytes would be read as the next command's player index and command ID.
			switch( kCommand.m_ControlCommand[i].m_u32CommandId )
			{
				case 6:
				case 7:
				case 8:
				case 9:
					{
						kCommand.m_ControlCommand[i].m_i32Param1	= (int)this.DecodePacketU32();
						kCommand.m_ControlCommand[i].m_i32Param2	= (int)this.DecodePacketU32();
					}
					break;
				default:break;
			}
		}
		m_OnEvent.Invoke( kCommand );

		kCommand = null;

		return ZM_ERRORCODE.OK;
	}
	//多人战斗数据
    public ZM_ERRORCODE DecodePacketMultiPlayer(uint u32PacketSize, uint u32PacketID)
	{
		// The layout is an end-marker byte stored as int, followed by a binary blob whose length
		// handling lives in DecodePacketBin.
		cs_packet_multi_player_data packet_multi_player = new cs_packet_multi_player_data();

		packet_multi_player.m_u32PacketID = u32PacketID;
		packet_multi_player.m_blEnd = (int)this.DecodePacketU8();
		packet_multi_player.m_pData = this.DecodePacketBin();
		m_OnEvent.Invoke(packet_multi_player);

		packet_multi_player = null;

		return ZM_ERRORCODE.OK;
	}

	//多人战斗TSS服务器消息透传数据
	public ZM_ERRORCODE DecodePacketTssData(uint u32PacketSize, uint u32PacketID)
	{
		// After the header comes only a binary blob. It is stored as DecodePacketBin returns it
		// and is forwarded without further parsing here.
		cs_packet_tss_data packet_tss_data = new cs_packet_tss_data();

		packet_tss_data.m_u32PacketID = u32PacketID;
		packet_tss_data.m_pData = this.DecodePacketBin();

		m_OnEvent.Invoke(packet_tss_data);

		packet_tss_data = null;

		return ZM_ERRORCODE.OK;
	}

	public ZM_ERRORCODE DecodePacketMultiAdd(uint u32PacketSize, uint u32PacketID)
	{
		// Reads the slot-index byte, then decodes the joining player's fight role into a freshly
		// created cs_fight_role.
		cs_packet_multi_player_add packet_multi_player = new cs_packet_multi_player_add();


		packet_multi_player.m_u32PacketID = u32PacketID;
		packet_multi_player.m_i32Index = (int)this.DecodePacketU8();

		packet_multi_player.m_csFightRole = new cs_fight_role();
                // DecodeFightRole receives the local player's fight-data random seed, cast from
                // uint to int. Whatever seed is stored when this packet is handled is the one
                // used.
                this.DecodeFightRole(packet_multi_player.m_csFightRole,(int)Game.PlayerData.m_csFightData.m_u32RandomSeed);

        m_OnEvent.Invoke(packet_multi_player);

		packet_multi_player = null;

		return ZM_ERRORCODE.OK;
	}

	public ZM_ERRORCODE DecodePacketRoles( uint u32PacketSize, uint u32PacketID )
	{
		// Role list layout: a U8 role count, a U32 stored in Game.CSStart.roleEnumTime, then one
		// record per role. Each record holds a name, career (U16), level (U16), 64-bit role ID,
		// and weapon, dress and fashion-weapon name strings. A count of 0 yields an empty list.
		int i = 0;
		cs_packet_role_list packet_role_list = new cs_packet_role_list();

		packet_role_list.m_u32PacketID = u32PacketID;

		packet_role_list.m_i32RoleCount = (int)this.DecodePacketU8();

		packet_role_list.m_pRoleList = new cs_packet_role_base[packet_role_list.m_i32RoleCount];

        // This value sits between the count and the records, so it must be read before the loop.
        // It updates the global start state before the event is raised and is not part of the list
        // object.
        Game.CSStart.roleEnumTime = this.DecodePacketU32();

		for(i = 0; i < packet_role_list.m_i32RoleCount; i++)
		{
			packet_role_list.m_pRoleList[i] = new cs_packet_role_base();
			packet_role_list.m_pRoleList[i].m_pszName = this.DecodePacketString();
			packet_role_list.m_pRoleList[i].m_u32Career = this.DecodePacketU16();
			packet_role_list.m_pRoleList[i].m_i32RoleLevel = (int)this.DecodePacketU16();
			packet_role_list.m_pRoleList[i].m_u64RoleID = this.DecodePacketU64();
			packet_role_list.m_pRoleList[i].m_szWeaponName = this.DecodePacketString();
			packet_role_list.m_pRoleList[i].m_szDressName = this.DecodePacketString();
			packet_role_list.m_pRoleList[i].m_szFashionWeaponName = this.DecodePacketString();
		}

		m_OnEvent.Invoke( packet_role_list );

		packet_role_list = null;
		return ZM_ERRORCODE.OK;
				
	}

    /// <summary>
    /// Only a U16 error code is read. It is wrapped in an auth-session event and forwarded.
    /// </summary>
    public ZM_ERRORCODE DecodePacketAuthSession2(uint u32PacketSize, uint u32PacketID)
    {
        int i32ErrorCode = (int)this.DecodePacketU16();
		
        cs_packet_event_auth_session packet_auth_event = new cs_packet_event_auth_session();
        packet_auth_event.m_u32PacketID = 0;
        packet_auth_event.m_i32ErrorCode = i32ErrorCode;
		
        m_OnEvent.Invoke(packet_auth_event);
		
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Reads error, command ID and member index as U16 values, then the team ID as a U32.
    /// </summary>
    public ZM_ERRORCODE DecodePacketTeamOperateAnswer( uint u32PacketSize, uint u32PacketID )
    {
        cs_team_operate_answer teamOperateAnswer = new cs_team_operate_answer();

        teamOperateAnswer.m_u32PacketID = u32PacketID;

        teamOperateAnswer.m_i32Error = (int)this.DecodePacketU16();
        teamOperateAnswer.m_i32CommandID = (int)this.DecodePacketU16();
        teamOperateAnswer.m_i32MemberIndex = (int)this.DecodePacketU16();
        teamOperateAnswer.m_i32TeamID = (int)this.DecodePacketU32();

        //开始战斗延时倒计时
        if (teamOperateAnswer.m_i32CommandID == 2
                || teamOperateAnswer.m_i32CommandID == 9)
		{
            // The countdown exists on the wire only for command IDs 2 and 9. For any other command
            // nothing more is read, and m_i32StartCD keeps its default.
            teamOperateAnswer.m_i32StartCD = (int)this.DecodePacketU32();
		}
        
        m_OnEvent.Invoke(teamOperateAnswer);

        teamOperateAnswer = null;

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketTeamListAnswer( uint u32PacketSize, uint u32PacketID )
    {
        // The constructor receives the row count of the level-party table, and the loop below
        // walks m_pTeamList.Length slots rather than the count from the packet.
        cs_team_list teamListAnswer = new cs_team_list(dbc.m_Table.m_csTableLevelParty.m_i32Num);

        teamListAnswer.m_u32PacketID = u32PacketID;

        teamListAnswer.m_i32TeamCount = (int)this.DecodePacketU16();

        // Every slot is visited, but a team is decoded only while i is below m_i32TeamCount. Each
        // team is stored at its own level index, not at i. For example, with 5 slots, a count of 2
        // and level indexes 3 then 0, slots 3 and 0 are filled and the rest stay as created. If
        // two teams share a level index, the later one overwrites the earlier.
        for (int i = 0; i < teamListAnswer.m_pTeamList.Length; i++)
        {
            if (i < teamListAnswer.m_i32TeamCount)
            {
                cs_team_base teamBase = new cs_team_base();

                teamBase.m_szleaderName = this.DecodePacketString();
                teamBase.m_i32TeamID = (int)this.DecodePacketU32();
                teamBase.m_i32LevelIndex = (int)this.DecodePacketU8();
                teamBase.m_i32CurCount = (int)this.DecodePacketU8();
                teamBase.m_i32MaxCount = (int)this.DecodePacketU8();

                teamListAnswer.m_pTeamList[teamBase.m_i32LevelIndex] = teamBase;
            }            
        }

        m_OnEvent.Invoke(teamListAnswer);

        teamListAnswer = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// The header is five bytes: campaign index, level index, max count, min count and member
    /// count. Each member then carries four strings followed by combat power, level and career as
    /// U32 values.
    /// </summary>
    public ZM_ERRORCODE DecodePacketTeamInfoAnswer( uint u32PacketSize, uint u32PacketID )
    {
        cs_team_member_list teamInfoAnswer = new cs_team_member_list();

        teamInfoAnswer.m_u32PacketID = u32PacketID;

        teamInfoAnswer.m_i32CampaignInx = (int)this.DecodePacketU8();
        teamInfoAnswer.m_i32LevelInx = (int)this.DecodePacketU8();
        teamInfoAnswer.m_i32MaxCount = (int)this.DecodePacketU8();
        teamInfoAnswer.m_i32MinCount = (int)this.DecodePacketU8();
        teamInfoAnswer.m_i32MemberCount = (int)this.DecodePacketU8();

        teamInfoAnswer.m_pMemberList = new cs_team_member_base[teamInfoAnswer.m_i32MemberCount];

        for (int i = 0; i < teamInfoAnswer.m_i32MemberCount; i++)
        {
            teamInfoAnswer.m_pMemberList[i] = new cs_team_member_base();

            teamInfoAnswer.m_pMemberList[i].m_szName = this.DecodePacketString();
            teamInfoAnswer.m_pMemberList[i].m_szWeaponName = this.DecodePacketString();
			teamInfoAnswer.m_pMemberList[i].m_szDressName = this.DecodePacketString();
			teamInfoAnswer.m_pMemberList[i].m_szFashionWeaponName = this.DecodePacketString();
            teamInfoAnswer.m_pMemberList[i].m_i32CombatPower = (int)this.DecodePacketU32();
            teamInfoAnswer.m_pMemberList[i].m_i32Level = (int)this.DecodePacketU32();
			teamInfoAnswer.m_pMemberList[i].m_uCareer = (uint)this.DecodePacketU32();
        }

        m_OnEvent.Invoke(teamInfoAnswer);

        teamInfoAnswer = null;

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketTeamCampaignInfo( uint u32PacketSize, uint u32PacketID )
    {
        cs_team_campaign_info teamCampaignInfo = new cs_team_campaign_info();

        teamCampaignInfo.m_u32PacketID = u32PacketID;

        // A U32 count sizes two parallel arrays. Each entry is a pair of U16 values, fight times
        // then reset cost, stored at the same index.
        int infoCount = (int)this.DecodePacketU32();

        teamCampaignInfo.m_i32FightTimes = new int[infoCount];
        teamCampaignInfo.m_pi32ResetCosts = new int[infoCount];
        
        for (int i = 0; i < infoCount; i++)
        {
            teamCampaignInfo.m_i32FightTimes[i] = (int)this.DecodePacketU16();
            teamCampaignInfo.m_pi32ResetCosts[i] = (int)this.DecodePacketU16();
        }

        m_OnEvent.Invoke(teamCampaignInfo);

        teamCampaignInfo = null;

        return ZM_ERRORCODE.OK;
    }
    
    /// <summary>
    /// The first byte selects which fields follow, so listeners must check u32MsgID to know which
    /// fields are filled. IDs not listed in the switch carry nothing after the ID byte.
    /// </summary>
    public ZM_ERRORCODE DecodePacketUnionMsg(uint u32PacketSize, uint u32PacketID)
    {
        cs_union_system_msg _union_system_msg = new cs_union_system_msg();
        _union_system_msg.m_u32PacketID = u32PacketID;

        // 取得消息ID
        _union_system_msg.u32MsgID = (int)this.DecodePacketU8();

        switch((ZM_UNION_CHAT_MSG)_union_system_msg.u32MsgID)
        {
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_UPGRADE:
            {
                _union_system_msg.i32GuildLevel = (int)this.DecodePacketU8();
                // 技能信息
                _union_system_msg.u32SkillID1 = this.DecodePacketU32();
                _union_system_msg.u32SkillID2 = this.DecodePacketU32();
            }
                break;
            // These five events share a leading member name. The two donation events also append
            // three U32 values: donation count, guild experience and guild funds.
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_SOMEONE_ADD:
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_SOMEONE_LEAVE:
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_SOMEONE_KICKED:
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_DONATE_MONEY:
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_DONATE_MEDAL:
            {
                // 玩家名字
                _union_system_msg.pszMemberName = this.DecodePacketString();
                if (_union_system_msg.u32MsgID == (int)ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_DONATE_MONEY 
                    || _union_system_msg.u32MsgID == (int)ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_DONATE_MEDAL)
                {
                    // 捐献次数
                    _union_system_msg.i32CountDonate = (int)this.DecodePacketU32();

                    //工会经验
                    _union_system_msg.i32GuildExp = (int)this.DecodePacketU32();

                    //工会资金
                    _union_system_msg.i32GuildControl = (int)this.DecodePacketU32();
                }
            }
                break;
            // For these three events the president's name comes first and the affected member's
            // name second.
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_PRESIDENT_CHANGE:
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_POSITION_UP:
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVENT_POSITION_DOWN:
            {
                _union_system_msg.pszPresidentName = this.DecodePacketString();
                // 被提升的名字
                _union_system_msg.pszMemberName = this.DecodePacketString();
            }
                break;
            // Carries a guild-level byte, a rank count byte (0 to 255) and that many role-name
            // strings. It reuses i32GuildLevel.
            case ZM_UNION_CHAT_MSG.ZM_GUILD_MSG_EVETN_SCORE_RANKING://军团战积分排行
            {
                _union_system_msg.i32GuildLevel = (int)this.DecodePacketU8();
                int rankCount = (int)this.DecodePacketU8();
                _union_system_msg.RoleNames = new string[rankCount];
                for (int i = 0; i < rankCount; i++)
                {
                    _union_system_msg.RoleNames[i] = this.DecodePacketString();
                }
            } 
                break;
            default:
                break;
        }

        m_OnEvent.Invoke(_union_system_msg);

        _union_system_msg = null;

        return ZM_ERRORCODE.OK;
    }
 

    public ZM_ERRORCODE DecodePacketEquipRecommend( uint u32PacketSize, uint u32PacketID )
    {
        // No count is on the wire: the layout is always exactly ten U32 equipment IDs, 40 bytes in
        // all.
        cs_equip_recommend_info equipRecommendAnswer = new cs_equip_recommend_info();

        equipRecommendAnswer.m_u32PacketID = u32PacketID;

        equipRecommendAnswer.equipIds = new uint[10];
        for (int i = 0; i < 10; i++)
        {
            equipRecommendAnswer.equipIds[i] = DecodePacketU32();
        }

        m_OnEvent.Invoke(equipRecommendAnswer);
        equipRecommendAnswer = null;

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketPlayerState(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_player_state packetQueryState = new cs_packet_player_state();

        packetQueryState.m_u32PacketID = u32PacketID;

        // The entry count comes first, then the command byte. The command byte decides, for every
        // entry, whether an account name is present.
        int nSize					= (int)this.DecodePacketU8();
        packetQueryState.m_command = (ZM_CHECK_ROLE_TYPE)(int)this.DecodePacketU8();

        packetQueryState.m_stateList = new cs_packet_player_state_base[nSize];
        for (int i=0; i<nSize; ++i)
        {
            packetQueryState.m_stateList[i] = new cs_packet_player_state_base();
            packetQueryState.m_stateList[i].m_u16State = (ushort)this.DecodePacketU8();
			// An entry in the INVISIBLE state carries only its state byte. The continue makes the
			// next byte be read as the next entry's state, and this entry's other fields stay
			// unset.
			if (packetQueryState.m_stateList[i].m_u16State == (ushort)PLAYER_STATE.INVISIBLE)
			{
                continue;
			}
            packetQueryState.m_stateList[i].m_u64PlayerID = this.DecodePacketU64();
            packetQueryState.m_stateList[i].m_roleName = this.DecodePacketString();
            // The account name appears on the wire only for lookups by account.
            if (packetQueryState.m_command == ZM_CHECK_ROLE_TYPE.ZM_CHECK_ROLE_TYPE_BYACCOUNT)
            {
                packetQueryState.m_stateList[i].m_accountName = this.DecodePacketString();
            }
            // Any nonzero byte means true.
            packetQueryState.m_stateList[i].m_refuseDonation = this.DecodePacketU8() == 0 ? false : true;
            packetQueryState.m_stateList[i].m_u16CareerID	= (ushort)this.DecodePacketU8();
            
            packetQueryState.m_stateList[i].m_level            = (int)this.DecodePacketU8();
            packetQueryState.m_stateList[i].m_iQQVipType = (int)this.DecodePacketU8();
            packetQueryState.m_stateList[i].m_combatPower      = (int)this.DecodePacketU32();
        }

        m_OnEvent.Invoke(packetQueryState);

        return ZM_ERRORCODE.OK;
    }

	/// <summary>
	/// The command byte and U32 error code are always read. Further fields are read only when the
	/// error code is 0, and the command ID selects which ones.
	/// </summary>
	public ZM_ERRORCODE DecodePacketGVGInfo(uint u32PacketSize, uint u32PacketID)
    {
		int i = 0;
        cs_packet_gvg_info packetGVGInfo = new cs_packet_gvg_info();
        packetGVGInfo.m_u32PacketID = u32PacketID;
        packetGVGInfo.m_u16CommandID = (ushort)this.DecodePacketU8();
        packetGVGInfo.m_iErrorCode = (int)this.DecodePacketU32();
		if (packetGVGInfo.m_iErrorCode == 0)
        {
            switch (packetGVGInfo.m_u16CommandID)
            {
				case 0:
				case 2:
					{
                        // The test is inverted: a zero byte means still waiting for a match. Any
                        // nonzero byte means a match exists, and rank, start time and two guild
                        // entries follow.
                        packetGVGInfo.m_bWaitMatch = this.DecodePacketU8() == 0 ? true : false;
                        if (!packetGVGInfo.m_bWaitMatch)
                        {
                            packetGVGInfo.m_u16VieRank			= (ushort)this.DecodePacketU16();
                            packetGVGInfo.m_uiStartTime			= (uint)this.DecodePacketU32();

                            // Exactly two guild entries follow. m_kGVGGuildInfos is indexed
                            // without being allocated here, so the packet object must already
                            // provide at least two entries.
                            for (i = 0; i < 2; i++)
                            {
                                packetGVGInfo.m_kGVGGuildInfos[i].m_kGuildName = this.DecodePacketString();
                                // An empty or null name means that side has no guild: no level or
                                // join bytes follow, and both values are set to 0. For example,
                                // names "" then "X" read no extra bytes after the first name and
                                // two bytes after the second.
                                if (packetGVGInfo.m_kGVGGuildInfos[i].m_kGuildName == null
                                    || packetGVGInfo.m_kGVGGuildInfos[i].m_kGuildName == String.Empty)
                                {
                                    packetGVGInfo.m_kGVGGuildInfos[i].m_u16GuildLevel = 0;
                                    packetGVGInfo.m_kGVGGuildInfos[i].m_u16JoinNum = 0;
                                }
                                else
                                {
                                    packetGVGInfo.m_kGVGGuildInfos[i].m_u16GuildLevel = (ushort)this.DecodePacketU8();
                                    packetGVGInfo.m_kGVGGuildInfos[i].m_u16JoinNum = (ushort)this.DecodePacketU8();
                                }
                            }
                        }
					}
					break;
				// Command 1 has no body beyond the command byte and error code.
				case 1:
					break;
				// Commands 3, 6 and 8 carry only the U32 start time.
				case 3:
                case 6:
                case 8://我方军团战进行时信息
					{
						packetGVGInfo.m_uiStartTime			= (uint)this.DecodePacketU32();
					}
					break;
				// Command 4 carries the own rank as a U16 and marks the bonus as enabled.
				case 4:
					{
						packetGVGInfo.m_u16SelfRank			= (ushort)this.DecodePacketU16();
                        packetGVGInfo.m_bBonusEnabled = true;
                        Debuger.Log("1------GVG Reward Coming");
					}
					break;
                default:break;
            }
        }

		m_OnEvent.Invoke(packetGVGInfo);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketDailyGiftEquip(uint u32PacketSize, uint u32PacketID)
    {
        // Reads a U8 count, then for each entry one U32 followed by 23 more. The values are
        // dropped and no event is raised, so the method only moves the read position past this
        // block. For example, a count of 2 consumes 1 + 2 × 24 × 4 = 193 bytes.
        int nCount = (int)this.DecodePacketU8();

        for (int i = 0; i < nCount; i++)
        {
            this.DecodePacketU32();
          
            for (int j =0; j < 23; j++)
            {
                this.DecodePacketU32();
            }
        }
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketFashionUpgrade(uint u32PacketSize, uint u32PacketID)
    {
        // The leading U16 is read and dropped, but it must still be consumed so that the fashion
        // ID is taken from the right offset.
        DecodePacketU16();
        cs_packet_package_fashion packetFashion = new cs_packet_package_fashion();

        packetFashion.m_u32PacketID = u32PacketID;
        packetFashion.m_u32FashionID = this.DecodePacketU16();

        m_OnEvent.Invoke(packetFashion);

        packetFashion = null;
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketGMNotify(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_GM_notify packet_GM = new cs_packet_GM_notify();

        packet_GM.m_u32PacketID = u32PacketID;
        // Layout is a U16 notice type followed by the content string.
        packet_GM.m_u16Type = (ushort)this.DecodePacketU16();
        packet_GM.m_szContent = this.DecodePacketString();

        m_OnEvent.Invoke(packet_GM);

        packet_GM = null;
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE DecodePacketPartyInviteState(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_party_invite_state packetPartyInviteState = new cs_packet_party_invite_state();

        packetPartyInviteState.m_u32PacketID = u32PacketID;

        // A name and a level-index byte follow only when the state equals ZM_INVITE_INCAMPAINT.
        // For any other state, the state byte is the whole body.
        packetPartyInviteState.m_iState = (int)this.DecodePacketU8();
        if (packetPartyInviteState.m_iState == (int)ZM_INVITE_OP.ZM_INVITE_INCAMPAINT)
        {
            packetPartyInviteState.m_szName         = this.DecodePacketString();
            packetPartyInviteState.m_iLevelIndex    = (int)this.DecodePacketU8();
        }

        m_OnEvent.Invoke(packetPartyInviteState);

        packetPartyInviteState = null;

        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE DecodePacketLoginNotify(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_login_notify packetLoginNotify = new cs_packet_login_notify();

        packetLoginNotify.m_u32PacketID = u32PacketID;

        // A U16 notice count, then for each notice a title and a content string.
        int noticeCount = (int)this.DecodePacketU16();
        packetLoginNotify.m_kLoginNotices = new cs_login_notify[noticeCount];

        for (int i = 0; i < noticeCount; ++i)
        {
            packetLoginNotify.m_kLoginNotices[i] = new cs_login_notify();

            packetLoginNotify.m_kLoginNotices[i].m_szTitle = this.DecodePacketString();
            // The content is read with DecodePacketStringLong while the title uses
            // DecodePacketString, so the two reads must not be swapped.
            packetLoginNotify.m_kLoginNotices[i].m_szContent = this.DecodePacketStringLong();
        }

        m_OnEvent.Invoke(packetLoginNotify);

        packetLoginNotify = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// QQ平台VIP特权
    /// </summary>
    /// <param name="u32PacketSize"></param>
    /// <param name="u32PacketID"></param>
    /// <returns></returns>
    private ZM_ERRORCODE DecodePacketVIPPrerogative(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_vip_prerogative packetVipPrerogative = new cs_packet_vip_prerogative();

        packetVipPrerogative.m_u32PacketID = u32PacketID;

        // Builds a 45-entry table in which -1 means no value. Indexes 0 to 21 stay -1, indexes 22
        // to 43 come from the stream, and 44 is fixed locally.
        int[] positions = new int[45];
        for (int i = 0; i < positions.Length; ++i)
        {
            positions[i] = -1;
        }
        // The bytes arrive in wire order, which is not index order: 30 and 31 come before 28, and
        // 29 comes after 33. Reordering these lines would put values into the wrong columns.
        positions[22] = (int)DecodePacketU8();
        positions[23] = (int)DecodePacketU8();
        positions[24] = (int)DecodePacketU8();
        positions[25] = (int)DecodePacketU8();
        positions[26] = (int)DecodePacketU8();
        positions[27] = (int)DecodePacketU8();
        positions[30] = (int)DecodePacketU8();
        positions[31] = (int)DecodePacketU8();
        positions[28] = (int)DecodePacketU8();
        positions[32] = (int)DecodePacketU8();
        positions[33] = (int)DecodePacketU8();
        positions[29] = (int)DecodePacketU8();
        positions[34] = (int)DecodePacketU8();
        positions[35] = (int)DecodePacketU8();
        positions[36] = (int)DecodePacketU8();
        positions[37] = (int)DecodePacketU8();
        positions[38] = (int)DecodePacketU8();
        positions[39] = (int)DecodePacketU8();
        positions[40] = (int)DecodePacketU8();
        positions[41] = (int)DecodePacketU8();
        positions[42] = (int)DecodePacketU8();
        positions[43] = (int)DecodePacketU8();
        positions[44] = 3;

        // The tier count sizes both OpenRequestRmbs and the first dimension of the 45-column grid.
        int preNum = (int)this.DecodePacketU8();

        packetVipPrerogative.VipPrerogative = new VipPrerogativeInfo();

        packetVipPrerogative.VipPrerogative.OpenRequestRmbs = new uint[preNum];

        int[,] kPrerogatives = new int[preNum, 45];
        for (int i = 0; i < preNum; ++i)
        {
            packetVipPrerogative.VipPrerogative.OpenRequestRmbs[i] = DecodePacketU32();

            // Per tier, after the U32 required amount, U16 values fill columns in wire order: 0
            // and 1, then 6 to 10, then 2 to 5, then 11 to 13, 19, 14 to 18, 20 and 21.
            kPrerogatives[i, 0] = (int)DecodePacketU16();
            kPrerogatives[i, 1] =(int) DecodePacketU16();

            for (int j = 0; j < 5; ++j)
            {
                kPrerogatives[i, 6 + j] = (int)DecodePacketU16();
            }
            for (int j = 0; j < 4; ++j)
            {
                kPrerogatives[i, 2 + j] = (int)DecodePacketU16();
            }
            kPrerogatives[i, 11] = (int)DecodePacketU16();
            kPrerogatives[i, 12] = (int)DecodePacketU16();
            kPrerogatives[i, 13] = (int)DecodePacketU16();
            kPrerogatives[i, 19] = (int)DecodePacketU16();
            kPrerogatives[i, 14] = (int)DecodePacketU16();
            kPrerogatives[i, 15] = (int)DecodePacketU16();
            kPrerogatives[i, 16] = (int)DecodePacketU16();
            kPrerogatives[i, 17] = (int)DecodePacketU16();
            kPrerogatives[i, 18] = (int)DecodePacketU16();
            kPrerogatives[i, 20] = (int)DecodePacketU16();
            kPrerogatives[i, 21] = (int)DecodePacketU16();
            // Columns 22 to 44 are not read per tier. Each takes the table value only once the
            // tier index i has reached that value, and is -1 otherwise. For example, positions[25]
            // = 2 gives -1 for tiers 0 and 1 and 2 from tier 2 on, and column 44 shows 3 from tier
            // 3 on.
            for (int j = 22; j < 45; ++j)
            {
                kPrerogatives[i, j] = positions[j] > -1 && i >= positions[j] ? 
                    positions[j] : -1;
            }
        }
        packetVipPrerogative.VipPrerogative.Prerogatives = kPrerogatives;

        m_OnEvent.Invoke(packetVipPrerogative);

        packetVipPrerogative = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// 充值项解码
    /// </summary>
    /// <param name="u32PacketSize"></param>
    /// <param name="u32PacketID"></param>
    /// <returns></returns>
    private ZM_ERRORCODE DecodePacketGameRecharge(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_game_recharge packetGameRecharge = new cs_packet_game_recharge();
        packetGameRecharge.m_u32PacketID = u32PacketID;

        // Each item carries five strings, then the price, obtained and reward amounts as U32
        // values. Then come a recommend byte, a first-charge extra U32 and a show-state byte, with
        // one extra U32 for the first item only.
        int nCount = (int)this.DecodePacketU8();

        packetGameRecharge.m_kGameRecharges = new cs_game_recharge[nCount];

        for (int i = 0; i < nCount; i++)
        {
            packetGameRecharge.m_kGameRecharges[i] = new cs_game_recharge();
            packetGameRecharge.m_kGameRecharges[i].m_szName = this.DecodePacketString();
			packetGameRecharge.m_kGameRecharges[i].AndroidItemID = this.DecodePacketString();
            packetGameRecharge.m_kGameRecharges[i].m_szAppleAppID = this.DecodePacketString();
            packetGameRecharge.m_kGameRecharges[i].m_szPrefab = this.DecodePacketString();
            packetGameRecharge.m_kGameRecharges[i].m_szModel = this.DecodePacketString();

            // The price arrives as an integer in hundredths and is divided by 100; for example,
            // 600 becomes 6.0f.
            float rmb = (float)this.DecodePacketU32();
            packetGameRecharge.m_kGameRecharges[i].m_uiNeedRechargeRMB = rmb / 100.0f;
            
            packetGameRecharge.m_kGameRecharges[i].m_uiObtainRMB = this.DecodePacketU32();
            packetGameRecharge.m_kGameRecharges[i].m_uiRewardRMB = this.DecodePacketU32();
            // Only the first item carries the instant-obtain field. Reading it for any later item
            // would shift every field after it.
            if (i == 0)
            {
                packetGameRecharge.m_kGameRecharges[i].m_uiInstantlyObtainRMB = this.DecodePacketU32();
            }
            packetGameRecharge.m_kGameRecharges[i].m_i16Recommend = (Int16)this.DecodePacketU8();
            packetGameRecharge.m_kGameRecharges[i].m_uiFirstChargeExtraRMB = this.DecodePacketU32();
            packetGameRecharge.m_kGameRecharges[i].m_u8ShowState = (byte)this.DecodePacketU8();
        }

        m_OnEvent.Invoke(packetGameRecharge);

        packetGameRecharge = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// 充值标记
    /// </summary>
    /// <param name="u32PacketSize"></param>
    /// <param name="u32PacketID"></param>
    /// <returns></returns>
    private ZM_ERRORCODE DecodePacketRechargeMask(uint u32PacketSize, uint u32PacketID)
    {
        // Uses the same event type as DecodePacketGameRecharge but fills only m_iRechargeMask from
        // one U32. m_kGameRecharges is not set by this method.
        cs_packet_game_recharge packetGameRecharge = new cs_packet_game_recharge();
        packetGameRecharge.m_u32PacketID = u32PacketID;

        packetGameRecharge.m_iRechargeMask = (int)this.DecodePacketU32();

        m_OnEvent.Invoke(packetGameRecharge);

        packetGameRecharge = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// 月卡信息
    /// </summary>
    /// <param name="u32PacketSize"></param>
    /// <param name="u32PacketID"></param>
    /// <returns></returns>
    private ZM_ERRORCODE DecodePacketMonthCardInfo(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_month_card packetMonthCard = new cs_packet_month_card();
        packetMonthCard.m_u32PacketID = u32PacketID;

        packetMonthCard.m_kMonthCardInfo = new cs_month_card_info();

        packetMonthCard.m_kMonthCardInfo.m_uiMonthCardTimes = (uint)this.DecodePacketU32();
        packetMonthCard.m_kMonthCardInfo.m_uiLeftDays = (uint)this.DecodePacketU32();

        m_OnEvent.Invoke(packetMonthCard);

        packetMonthCard = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// CD信息
    /// </summary>
    /// <param name="u32PacketSize"></param>
    /// <param name="u32PacketID"></param>
    /// <returns></returns>
    private ZM_ERRORCODE DecodePacketCDInfo(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_cooldown_info packetCooldown = new cs_packet_cooldown_info();
        packetCooldown.m_u32PacketID = u32PacketID;

        // A U8 count, then for each entry three U32 values in order: expire time, duration and
        // cost per minute.
        int nCount = (int)this.DecodePacketU8();
        packetCooldown.m_kCooldownInfos = new cs_cooldown_info[nCount];

        for (int i = 0; i < nCount; i++)
        {
            packetCooldown.m_kCooldownInfos[i] = new cs_cooldown_info();

            packetCooldown.m_kCooldownInfos[i].m_uiExpireTime = (uint)this.DecodePacketU32();
            packetCooldown.m_kCooldownInfos[i].m_uiDuration = (uint)this.DecodePacketU32();
            packetCooldown.m_kCooldownInfos[i].m_uiCostPerMinute = (uint)this.DecodePacketU32();
        }

        m_OnEvent.Invoke(packetCooldown);

        packetCooldown = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// 充值补偿
    /// </summary>
    /// <param name="u32PacketSize"></param>
    /// <param name="u32PacketID"></param>
    /// <returns></returns>
    private ZM_ERRORCODE DecodePacketRechargeCompensate(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_recharge_compensate packetRechargeCompensate = new cs_packet_recharge_compensate();
        packetRechargeCompensate.m_u32PacketID = u32PacketID;

        // The U32 is cast to int before the test, so any value from 1 to int.MaxValue gives true.
        // 0, and values whose top bit is set, give false; for example, 0x80000000 becomes
        // -2147483648.
        int getReward = (int)DecodePacketU32();
        packetRechargeCompensate.m_bGetReward = getReward > 0;

        m_OnEvent.Invoke(packetRechargeCompensate);

        packetRechargeCompensate = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// 神佑属性处理
    /// </summary>
    /// <param name="u32PacketSize"></param>
    /// <param name="u32PacketID"></param>
    /// <returns></returns>
    private ZM_ERRORCODE DecodePacketRunestoneItem(uint u32PacketSize, uint u32PacketID)
    {
        // The count goes to the constructor, and the loop then indexes m_aIndexs, m_aUpdateTypes
        // and m_kItem up to it.
        uint uiCount = this.DecodePacketU8();

        cs_packet_runestone_item_data kItemData = new cs_packet_runestone_item_data(uiCount);
        kItemData.m_u32PacketID = u32PacketID;

        for (int i = 0; i < uiCount; i++)
        {
            kItemData.m_aIndexs[i] = (ushort)DecodePacketU8();
            kItemData.m_aUpdateTypes[i] = (ushort)DecodePacketU8();
            // Update types 0 and 3 carry only the index and type bytes, and m_kItem[i] is not
            // created for them. Every other type is followed by a full item record.
            if (kItemData.m_aUpdateTypes[i] != 0
                && kItemData.m_aUpdateTypes[i] != 3)
            {
                kItemData.m_kItem[i] = new cs_runestone_item();

                kItemData.m_kItem[i].m_u16Index = kItemData.m_aIndexs[i];

                kItemData.m_kItem[i].m_uiCombatPower = this.DecodePacketU32();
                kItemData.m_kItem[i].m_uiID = (uint)this.DecodePacketU32();
                kItemData.m_kItem[i].m_bInlayed = this.DecodePacketU8() != 0 ? true : false;
                kItemData.m_kItem[i].m_u16CultivateIndex = (ushort)DecodePacketU8();
                // When the attribute count is 0, neither attribute array is allocated. Otherwise
                // it is followed by that many pairs of a U8 index and a U32 value.
                uint uiCount1 = this.DecodePacketU8();
                if (uiCount1 > 0)
                {
                    kItemData.m_kItem[i].m_aAttrIndexs = new ushort[uiCount1];
                    kItemData.m_kItem[i].m_aAttrValues = new int[uiCount1];

                    for (int j = 0; j < uiCount1; j++)
                    {
                        kItemData.m_kItem[i].m_aAttrIndexs[j] = (ushort)DecodePacketU8();
                        kItemData.m_kItem[i].m_aAttrValues[j] = (int)DecodePacketU32();
                    }
                }
            }
        }

        m_OnEvent.Invoke(kItemData);

        kItemData = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// 神佑操作
    /// </summary>
    /// <param name="u32PacketSize"></param>
    /// <param name="u32PacketID"></param>
    /// <returns></returns>
    private ZM_ERRORCODE DecodePacketRunestoneOperate(uint u32PacketSize, uint u32PacketID)
    {
        cs_packet_runestone_operate_answer kOperateAnswer = new cs_packet_runestone_operate_answer();
        kOperateAnswer.m_u32PacketID = u32PacketID;

        // The error byte and operation-type byte are always read. The error is compared against
        // ZM_ERRORCODE.OK cast to ushort, and anything else ends the body.
        kOperateAnswer.m_kRunestoneOperateAnswer.m_u16ErrorCode = (ushort)DecodePacketU8();
        kOperateAnswer.m_kRunestoneOperateAnswer.m_u16OperateType = (ushort)DecodePacketU8();

        if (kOperateAnswer.m_kRunestoneOperateAnswer.m_u16ErrorCode == (ushort)ZM_ERRORCODE.OK)
        {
            switch (kOperateAnswer.m_kRunestoneOperateAnswer.m_u16OperateType)
            {
                // A cultivate answer carries three index bytes followed by a U32 attribute value.
                case (int)ZM_RUNESTONE_OPERATE_TYPE.ZM_RUNESTONE_OPERATE_CULTIVATE:
                    {
                        kOperateAnswer.m_kRunestoneOperateAnswer.m_u16RunestoneIndex = (ushort)DecodePacketU8();
                        kOperateAnswer.m_kRunestoneOperateAnswer.m_u16RunestoneAttrIndex = (ushort)DecodePacketU8();
                        kOperateAnswer.m_kRunestoneOperateAnswer.m_u16UniversalAttrIndex = (ushort)DecodePacketU8();
                        kOperateAnswer.m_kRunestoneOperateAnswer.m_iUniversalAttrValue = (int)DecodePacketU32();
                    }
                    break;
                // A nonzero count byte means exactly one untreated record follows, with two index
                // bytes and a U32 value, however large the count is. Zero sets the record to null.
                // Operation types not listed carry nothing further.
                case (int)ZM_RUNESTONE_OPERATE_TYPE.ZM_RUNESTONE_OPERATE_CULTIVATE_CONFIRM:
                    {
                        uint uiCount = DecodePacketU8();
                        if (uiCount > 0)
                        {
                            kOperateAnswer.m_kRunestoneOperateAnswer.m_kUntreatedCultivateAttr = new cs_untreated_cultivate_attr();

                            kOperateAnswer.m_kRunestoneOperateAnswer.m_kUntreatedCultivateAttr.m_u16UntreatedRunestoneIndex = (ushort)DecodePacketU8();
                            kOperateAnswer.m_kRunestoneOperateAnswer.m_kUntreatedCultivateAttr.m_u16UntreatedAttrIndex = (ushort)DecodePacketU8();
                            kOperateAnswer.m_kRunestoneOperateAnswer.m_kUntreatedCultivateAttr.m_iUntreatedAttrValue = (int)DecodePacketU32();
                        }
                        else
                        {
                            kOperateAnswer.m_kRunestoneOperateAnswer.m_kUntreatedCultivateAttr = null;
                        }
                    }
                    break;
            }           
        }

        m_OnEvent.Invoke(kOperateAnswer);

        kOperateAnswer = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// 商队
    /// </summary>
    /// <param name="kCaravanInfo"></param>
    private void DecodePacketCaravanInfo(cs_caravan_info kCaravanInfo)
    {
        // The table index is read as a full U32 but truncated to ushort, so values above 65535
        // lose their high bits; for example, 65537 becomes 1. The caller must pass a non-null
        // object.
        kCaravanInfo.m_uiCaravanID = DecodePacketU32();
        kCaravanInfo.m_u16TableIndex = (ushort)DecodePacketU32();
        kCaravanInfo.m_uiEndTime = DecodePacketU32();
        kCaravanInfo.m_u16RouteIndex = (ushort)DecodePacketU8();
        kCaravanInfo.m_szPlayerName = DecodePacketString();
        kCaravanInfo.m_szGuildName = DecodePacketString();
        kCaravanInfo.m_i16MemberRank = (short)DecodePacketU8();
    }

    /// <summary>
    /// 商队记录
    /// </summary>
    /// <param name="kCaravanReport"></param>
    private void DecodePacketCaravanReport(cs_caravan_rob_report kCaravanReport)
    {
        // The report-type byte decides which names and coin amount follow. Types not listed carry
        // nothing more, and leave the names and coin unset.
        kCaravanReport.m_u16ReportType = (ushort)DecodePacketU8();
        switch (kCaravanReport.m_u16ReportType)
        {
            case (ushort)ZM_CARAVAN_REPORT_TYPE.ZM_REPORT_ROB_ME_LOST_COIN:
            case (ushort)ZM_CARAVAN_REPORT_TYPE.ZM_REPORT_REVENGE_ROB_ME_WIN_COIN:
                kCaravanReport.m_szPlayerName1 = DecodePacketString();
                kCaravanReport.m_uiCoin = DecodePacketU32();
                break;
            case (ushort)ZM_CARAVAN_REPORT_TYPE.ZM_REPORT_REVENGE_ROB_ME_WITH_NUM_WIN:
            case (ushort)ZM_CARAVAN_REPORT_TYPE.ZM_REPORT_REVENGE_ROB_ME_WITH_NUM_LOST:
                kCaravanReport.m_szPlayerName1 = DecodePacketString();
                break;
            case (ushort)ZM_CARAVAN_REPORT_TYPE.ZM_REPORT_ATTACK_HELPER_STOLE_ME:
                kCaravanReport.m_szPlayerName1 = DecodePacketString();
                kCaravanReport.m_szPlayerName2 = DecodePacketString();
                break;
            case (ushort)ZM_CARAVAN_REPORT_TYPE.ZM_REPORT_ATTACK_HELPER_REVENGED_BROTHER_WIN:
                kCaravanReport.m_szPlayerName1 = DecodePacketString();
                kCaravanReport.m_szPlayerName2 = DecodePacketString();
                kCaravanReport.m_uiCoin = DecodePacketU32();
                break;
            case (ushort)ZM_CARAVAN_REPORT_TYPE.ZM_REPORT_GUARD_MASTER_STOP_ME:
                kCaravanReport.m_szPlayerName1 = DecodePacketString();
                break;
        }
    }
}
