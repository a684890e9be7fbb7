/// <summary>
/// 服务器消息解码: 登录, 角色同步(背包, 角色, 装备, 技能, 属性), 坐骑, 探索与战斗数据
/// 每个字段按消息类声明的顺序, 按字段类型的宽度读取:
///   byte/sbyte: u8, short/ushort: u16, int/uint/enum/cs_Int32: u32, ulong: u64, string: u8 长度 + UTF-8
///   数组: 前面有个数字段的按它读取, 定长数组读满其长度, 其余为 u8 个数 + 元素
///   物品/法宝记录的 ID 为 0 表示空格子(null); 物品/法宝的战斗属性由 cs_packet_battle_attr 单独发送
/// </summary>
public partial class cs_decode_packet
{
	//u8 个数 + u32 数据
	private int[] DecodePacketI32List()
	{
		int i32Count = (int)DecodePacketU8();
		int[] pi32Data = new int[i32Count];
		for (int i = 0; i < i32Count; i++)
		{
			pi32Data[i] = (int)DecodePacketU32();
		}
		return pi32Data;
	}

	//账号登录结果, 与 DecodePacketAuthSession2 相同: u16 错误码
	private ZM_ERRORCODE DecodePacketAuthSession(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_event_auth_session authSession = new cs_packet_event_auth_session();
		authSession.m_u32PacketID = u32PacketID;
		authSession.m_i32ErrorCode = (int)DecodePacketU16();
		m_OnEvent(authSession);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketCreateRole(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_event_create_role createRole = new cs_packet_event_create_role();
		createRole.m_u32PacketID = u32PacketID;
		createRole.m_i32ErrorCode = (int)DecodePacketU32();
		m_OnEvent(createRole);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketRoleBaseAttr(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_event_role_base_attr roleBaseAttr = new cs_packet_event_role_base_attr();
		roleBaseAttr.m_u32PacketID = u32PacketID;
		roleBaseAttr.m_szRoleName = DecodePacketString();
		roleBaseAttr.m_u64RoleId = DecodePacketU64();
		roleBaseAttr.m_u16Career = (ushort)DecodePacketU16();
		roleBaseAttr.m_u32HorseID = DecodePacketU32();
		roleBaseAttr.m_i32VipLevel = (int)DecodePacketU32();
		roleBaseAttr.m_uiRechargeRMB = DecodePacketU32();
		roleBaseAttr.m_u32SessionID = DecodePacketU32();
		roleBaseAttr.m_i32ArenaRanking = (int)DecodePacketU32();
		roleBaseAttr.m_szGuildName = DecodePacketString();
		roleBaseAttr.m_i16GuildMemRank = (short)DecodePacketU16();
		roleBaseAttr.m_iQQVipType = (int)DecodePacketU32();
		m_OnEvent(roleBaseAttr);
		return ZM_ERRORCODE.OK;
	}

	//同步开始/结束: 同步类型(ZM_SYNC_TYPE)
	private ZM_ERRORCODE DecodePacketSync(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_event_sync sync = new cs_packet_event_sync();
		sync.m_u32PacketID = u32PacketID;
		sync.m_u32SyncId = DecodePacketU32();
		m_OnEvent(sync);
		return ZM_ERRORCODE.OK;
	}

	//物品记录(不含战斗属性), ID 为 0 时为空格子
	private cs_item_data DecodeItemData()
	{
		cs_item_data item = new cs_item_data();
		item.m_i32Index = (int)DecodePacketU32();
		item.m_u32ID = DecodePacketU32();
		item.m_i32Count = (int)DecodePacketU32();
		item.m_i32MaxCount = (int)DecodePacketU32();
		item.m_i32Level = (int)DecodePacketU32();
		item.m_i32Exp = (int)DecodePacketU32();
		item.m_i32CurrLevelExp = (int)DecodePacketU32();
		item.m_i32MaxLevelExp = (int)DecodePacketU32();
		item.m_i32EquipMaxLevel = (int)DecodePacketU32();
		item.m_u32Color = DecodePacketU32();
		item.m_u32EquipType = DecodePacketU32();
		item.m_i32Career = (int)DecodePacketU32();
		item.m_u32EvolutionId = DecodePacketU32();
		item.m_u32QualityId = DecodePacketU32();
		item.m_i32blGodSeal = (int)DecodePacketU32();
		item.m_iStartLevel = (int)DecodePacketU32();
		item.m_u16MaxStarLevel = (ushort)DecodePacketU16();
		item.m_u16RunestoneIndex = (ushort)DecodePacketU16();
		item.m_i32CombatPower = (int)DecodePacketU32();
		item.m_i32SellPrice = (int)DecodePacketU32();
		item.m_i32Weight = (int)DecodePacketU32();
		item.m_u32DiamondNum = DecodePacketU32();
		item.m_i32MaterialNum = (int)DecodePacketU32();
		item.m_pu32MaterialId = new uint[item.m_i32MaterialNum];
		for (int i = 0; i < item.m_i32MaterialNum; i++)
		{
			item.m_pu32MaterialId[i] = DecodePacketU32();
		}
		item.EvolvePlacedFlag = (int)DecodePacketU32();
		item.m_u32SkillId = DecodePacketU32();
		item.m_i32SkillLevel = (int)DecodePacketU32();
		item.m_i32SkillMaxLevel = (int)DecodePacketU32();
		item.m_i32FragmentIndex = (int)DecodePacketU32();
		item.m_i32FragmentNum = (int)DecodePacketU32();
		item.m_i32LevelupSortIndex = (int)DecodePacketU32();
		item.m_i32SellSortIndex = (int)DecodePacketU32();
		item.m_i32DecomposeSortIndex = (int)DecodePacketU32();
		item.m_i32UpgradeSortIndex = (int)DecodePacketU32();
		item.m_i32WearSortIndex = (int)DecodePacketU32();
		return item.m_u32ID == 0 ? null : item;
	}

	//法宝记录(不含战斗属性), ID 为 0 时为空格子
	private cs_fabao_data DecodeFabaoData()
	{
		cs_fabao_data fabao = new cs_fabao_data();
		fabao.m_u32ID = DecodePacketU32();
		fabao.m_u32FabaoType = DecodePacketU32();
		fabao.m_u32Color = DecodePacketU32();
		fabao.m_i32Level = (int)DecodePacketU32();
		fabao.m_i32MaxLevel = (int)DecodePacketU32();
		fabao.m_i32Exp = (int)DecodePacketU32();
		fabao.m_i32BaseExp = (int)DecodePacketU32();
		fabao.m_i32LevelUpExp = (int)DecodePacketU32();
		fabao.m_i32MaxLevelExp = (int)DecodePacketU32();
		fabao.m_i32CombatPower = (int)DecodePacketU32();
		return fabao.m_u32ID == 0 ? null : fabao;
	}

	private int[] DecodeIndexList(int i32Num)
	{
		int[] pi32Index = new int[i32Num];
		for (int i = 0; i < i32Num; i++)
		{
			pi32Index[i] = (int)DecodePacketU32();
		}
		return pi32Index;
	}

	private cs_item_data[] DecodeItemList(int i32Num)
	{
		cs_item_data[] pItem = new cs_item_data[i32Num];
		for (int i = 0; i < i32Num; i++)
		{
			pItem[i] = DecodeItemData();
		}
		return pItem;
	}

	private cs_fabao_data[] DecodeFabaoList(int i32Num)
	{
		cs_fabao_data[] pFabao = new cs_fabao_data[i32Num];
		for (int i = 0; i < i32Num; i++)
		{
			pFabao[i] = DecodeFabaoData();
		}
		return pFabao;
	}

	//物品背包: 格子数, 然后 m_i32Num 个下标和 m_i32Num 个物品
	private ZM_ERRORCODE DecodePacketItem(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_item item = new cs_packet_item();
		item.m_u32PacketID = u32PacketID;
		item.m_i32MaxGridNum = (int)DecodePacketU32();
		item.m_i32GridNum = (int)DecodePacketU32();
		item.m_i32Num = (int)DecodePacketU32();
		item.m_pi32Index = DecodeIndexList(item.m_i32Num);
		item.m_pItem = DecodeItemList(item.m_i32Num);
		m_OnEvent(item);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketFabao(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_fabao fabao = new cs_packet_fabao();
		fabao.m_u32PacketID = u32PacketID;
		fabao.m_i32MaxGridNum = (int)DecodePacketU32();
		fabao.m_i32GridNum = (int)DecodePacketU32();
		fabao.m_i32Num = (int)DecodePacketU32();
		fabao.m_pi32Index = DecodeIndexList(fabao.m_i32Num);
		fabao.m_pFabao = DecodeFabaoList(fabao.m_i32Num);
		m_OnEvent(fabao);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketChar(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_char Char = new cs_packet_char();
		Char.m_u32PacketID = u32PacketID;
		Char.m_i32Career = (int)DecodePacketU32();
		Char.m_i32Level = (int)DecodePacketU32();
		Char.m_i32Exp = (int)DecodePacketU32();
		Char.m_i32LevelUpExp = (int)DecodePacketU32();
		Char.m_szPrefabSkinName = DecodePacketString();
		Char.m_szPrefabWeaponName = DecodePacketString();
		Char.m_i32StarPosProgress = (int)DecodePacketU32();
		Char.m_i32EquipSetLevel = (int)DecodePacketU32();
		Char.m_i32WeightMax = (int)DecodePacketU32();
		m_OnEvent(Char);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketCharEquip(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_char_equip charEquip = new cs_packet_char_equip();
		charEquip.m_u32PacketID = u32PacketID;
		charEquip.m_i32Num = (int)DecodePacketU32();
		charEquip.m_pi32Index = DecodeIndexList(charEquip.m_i32Num);
		charEquip.m_pItem = DecodeItemList(charEquip.m_i32Num);
		m_OnEvent(charEquip);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketCharFabao(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_char_fabao charFabao = new cs_packet_char_fabao();
		charFabao.m_u32PacketID = u32PacketID;
		charFabao.m_i32Num = (int)DecodePacketU32();
		charFabao.m_pi32Index = DecodeIndexList(charFabao.m_i32Num);
		charFabao.m_pFabao = DecodeFabaoList(charFabao.m_i32Num);
		m_OnEvent(charFabao);
		return ZM_ERRORCODE.OK;
	}

	//套装: 每种套装的战斗属性加成和被动技能
	private ZM_ERRORCODE DecodePacketCharEquipSet(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_char_equip_set equipSet = new cs_packet_char_equip_set();
		equipSet.m_u32PacketID = u32PacketID;
		for (int i = 0; i < equipSet.m_pItemArray.Length; i++)
		{
			cs_equip_set_data setData = new cs_equip_set_data();
			DecodeBaseBattleAttr(setData.m_pBattleAttr);
			setData.m_u32PassiveSkillID = DecodePacketU32();
			equipSet.m_pItemArray[i] = setData;
		}
		m_OnEvent(equipSet);
		return ZM_ERRORCODE.OK;
	}

	//主动技能: SKILL_NUM 个
	private ZM_ERRORCODE DecodePacketCharSkill(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_char_skill charSkill = new cs_packet_char_skill();
		charSkill.m_u32PacketID = u32PacketID;
		for (int i = 0; i < charSkill.m_pSkillArray.Length; i++)
		{
			DecodeSkill(charSkill.m_pSkillArray[i].m_pcsSkill);
		}
		m_OnEvent(charSkill);
		return ZM_ERRORCODE.OK;
	}

	//战斗属性: 角色基础属性(ZM_SID_PACKET_CHAR_BASE_BATTLE_ATTR) 与物品/法宝属性(ZM_SID_PACKET_BATTLE_ATTR)
	private ZM_ERRORCODE DecodePacketBattleAttr(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_battle_attr battleAttr = new cs_packet_battle_attr();
		battleAttr.m_u32PacketID = u32PacketID;
		battleAttr.m_i32PackageID = (int)DecodePacketU32();
		battleAttr.m_i32Index = (int)DecodePacketU32();
		battleAttr.m_pBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
		DecodeBaseBattleAttr(battleAttr.m_pBattleAttr);
		battleAttr.m_pNextLevelBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
		DecodeBaseBattleAttr(battleAttr.m_pNextLevelBattleAttr);
		battleAttr.m_i32CombatPower = (int)DecodePacketU32();
		m_OnEvent(battleAttr);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketCharLevelupInfo(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_char_levelup_info levelup = new cs_packet_char_levelup_info();
		levelup.m_u32PacketID = u32PacketID;
		levelup.m_i32Level = (int)DecodePacketU32();
		levelup.m_i32Exp = (int)DecodePacketU32();
		levelup.m_i32LevelUpExp = (int)DecodePacketU32();
		levelup.m_i32DonateCoinExpGot = (int)DecodePacketU32();
		levelup.m_i32DonateCoinContrGot = (int)DecodePacketU32();
		uint[] pu32ArenaShopBuyCounts = DecodePacketU32List();
		//没有竞技场商店次数时保留原来的
		levelup.ArenaShopBuyCounts = pu32ArenaShopBuyCounts.Length > 0 ? pu32ArenaShopBuyCounts : null;
		m_OnEvent(levelup);
		return ZM_ERRORCODE.OK;
	}

	//探索: 4 个组合方案, 3 个区域, 搜索历史
	private ZM_ERRORCODE DecodePacketSearchUpdate(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_search_update search = new cs_packet_search_update();
		search.m_u32PacketID = u32PacketID;
		search.m_u32Type = DecodePacketU32();
		search.m_i32RefreshRmb = (int)DecodePacketU32();
		search.m_i32SearchedAreaNum = (int)DecodePacketU32();
		for (int i = 0; i < search.m_pcsSearchComb.Length; i++)
		{
			cs_search_comb comb = new cs_search_comb();
			comb.m_i32Num = (int)DecodePacketU32();
			comb.m_i32CombAreaNum = (int)DecodePacketU32();
			comb.m_pu32CombArea = new uint[comb.m_i32CombAreaNum];
			for (int j = 0; j < comb.m_i32CombAreaNum; j++)
			{
				comb.m_pu32CombArea[j] = DecodePacketU32();
			}
			comb.m_pi32DropIndex = DecodePacketI32List();
			search.m_pcsSearchComb[i] = comb;
		}
		for (int i = 0; i < search.m_pu32Area.Length; i++)
		{
			search.m_pu32Area[i] = DecodePacketU32();
		}
		for (int i = 0; i < search.m_pu32SearchedArea.Length; i++)
		{
			search.m_pu32SearchedArea[i] = DecodePacketU32();
		}
		search.m_i32Exp = (int)DecodePacketU32();
		search.m_i32Money = (int)DecodePacketU32();
		m_OnEvent(search);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketSearchDrop(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_search_drop drop = new cs_packet_search_drop();
		drop.m_u32PacketID = u32PacketID;
		drop.m_i32ErrorCode = (int)DecodePacketU32();
		drop.m_u32Type = DecodePacketU32();
		drop.m_i32Money = (int)DecodePacketU32();
		drop.m_i32Exp = (int)DecodePacketU32();
		drop.m_i32Param1 = (int)DecodePacketU32();
		drop.m_i32Param2 = (int)DecodePacketU32();
		m_OnEvent(drop);
		return ZM_ERRORCODE.OK;
	}

	//战斗怪物: 战斗属性同 DecodeFightRole 另存一份 (属性 - 随机种子 - 下标) 及其校验和
	private cs_fight_monster DecodeFightMonster(int i32RandomSeed)
	{
		cs_fight_monster monster = new cs_fight_monster();
		monster.m_u32Id = DecodePacketU32();
		monster.m_szName = DecodePacketString();
		monster.m_szAiName = DecodePacketString();
		monster.m_u32Type = DecodePacketU32();
		monster.m_i32Level = (int)DecodePacketU32();
		DecodeBaseBattleAttr(monster.m_pi32BattleAttr);
		monster.m_i32BattleAttrCheckSum = 0;
		for (int i = 0; i < monster.m_pi32BattleAttr.Length; i++)
		{
			monster.m_pi32BattleAttrBack[i] = monster.m_pi32BattleAttr[i] - i32RandomSeed - i;
			monster.m_i32BattleAttrCheckSum += monster.m_pi32BattleAttrBack[i];
		}
		return monster;
	}

	private cs_fight_monster[] DecodeFightMonsterList(cs_Int32 i32Num, int i32RandomSeed)
	{
		i32Num.Set((int)DecodePacketU32());
		cs_fight_monster[] pMonster = new cs_fight_monster[i32Num.Get()];
		for (int i = 0; i < pMonster.Length; i++)
		{
			pMonster[i] = DecodeFightMonster(i32RandomSeed);
		}
		return pMonster;
	}

	private cs_fight_monster_drop[] DecodeFightMonsterDropList(int i32Num)
	{
		cs_fight_monster_drop[] pDrop = new cs_fight_monster_drop[i32Num];
		for (int i = 0; i < i32Num; i++)
		{
			pDrop[i] = new cs_fight_monster_drop();
			pDrop[i].m_u32Id = DecodePacketU32();
			pDrop[i].m_i32HpBallNum = (int)DecodePacketU32();
			pDrop[i].m_i32Hp = (int)DecodePacketU32();
			pDrop[i].m_i32MpBallNum = (int)DecodePacketU32();
			pDrop[i].m_i32Mp = (int)DecodePacketU32();
		}
		return pDrop;
	}

	private cs_fight_monster_config[] DecodeFightMonsterConfigList(int i32Num)
	{
		cs_fight_monster_config[] pConfig = new cs_fight_monster_config[i32Num];
		for (int i = 0; i < i32Num; i++)
		{
			pConfig[i] = new cs_fight_monster_config();
			pConfig[i].m_i32MonsterIndex = (int)DecodePacketU32();
			pConfig[i].m_i32DropIndex = (int)DecodePacketU32();
			pConfig[i].m_i32BornTime = (int)DecodePacketU32();
			pConfig[i].m_szBornPoint = DecodePacketString();
		}
		return pConfig;
	}

	private cs_fight_monster_born[] DecodeFightMonsterBornList(cs_Int32 i32Num)
	{
		i32Num.Set((int)DecodePacketU32());
		cs_fight_monster_born[] pBorn = new cs_fight_monster_born[i32Num.Get()];
		for (int i = 0; i < pBorn.Length; i++)
		{
			pBorn[i] = new cs_fight_monster_born();
			pBorn[i].m_i32ConfigNum = new cs_Int32();
			pBorn[i].m_i32ConfigNum.Set((int)DecodePacketU32());
			pBorn[i].m_pConfig = DecodeFightMonsterConfigList(pBorn[i].m_i32ConfigNum.Get());
		}
		return pBorn;
	}

	private cs_fight_role[] DecodeFightRoleList(int i32Num, int i32RandomSeed)
	{
		cs_fight_role[] pRole = new cs_fight_role[i32Num];
		for (int i = 0; i < i32Num; i++)
		{
			pRole[i] = new cs_fight_role();
			DecodeFightRole(pRole[i], i32RandomSeed);
		}
		return pRole;
	}

	//战斗数据; m_blUpdate 由客户端收到时设置, 不在消息里
	private ZM_ERRORCODE DecodePacketFightData(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_fight_data fight = new cs_packet_fight_data();
		fight.m_u32PacketID = u32PacketID;
		fight.m_u32Type = (ZM_FIGHT_DATA_TYPE)DecodePacketU32();
		fight.m_blMultiPlayer = (int)DecodePacketU32();
		fight.m_i32CollisionConfig = (int)DecodePacketU32();
		fight.m_u32RandomSeed = DecodePacketU32();
		int i32RandomSeed = (int)fight.m_u32RandomSeed;
		fight.m_szGodFinder = DecodePacketString();
		fight.m_i32GodLevel = (int)DecodePacketU32();
		fight.m_i32GodHp = (int)DecodePacketU32();
		fight.m_i32GodEndTime = (int)DecodePacketU32();
		fight.m_i32GodCurrEndTime = (int)DecodePacketU32();
		fight.m_i32Time1 = (int)DecodePacketU32();
		fight.m_i32Time2 = (int)DecodePacketU32();
		fight.m_i32EndlessStart = (int)DecodePacketU32();
		fight.m_szLeftTopPoint = DecodePacketString();
		fight.m_szRightBottomPoint = DecodePacketString();

		fight.m_i32RoleDataNum = (int)DecodePacketU32();
		fight.m_pcsFightRole = DecodeFightRoleList(fight.m_i32RoleDataNum, i32RandomSeed);

		fight.m_pcsFightTeam = DecodeFightMonsterList(fight.m_i32TeamDataNum, i32RandomSeed);
		fight.m_i32TeamDropNum = (int)DecodePacketU32();
		fight.m_pcsFightTeamDrop = DecodeFightMonsterDropList(fight.m_i32TeamDropNum);
		fight.m_pcsFightTeamBorn = DecodeFightMonsterBornList(fight.m_i32TeamBornNum);
		fight.m_szArenaLevel = DecodePacketString();
		fight.m_szStatusPoint = DecodePacketString();

		fight.m_i32EnemyRoleDataNum = (int)DecodePacketU32();
		fight.m_pcsEnemyFightRole = fight.m_i32EnemyRoleDataNum > 0 ? DecodeFightRoleList(fight.m_i32EnemyRoleDataNum, i32RandomSeed) : null;

		fight.m_pcsFightMonster = DecodeFightMonsterList(fight.m_i32MonsterDataNum, i32RandomSeed);
		fight.m_i32MonsterDropNum = (int)DecodePacketU32();
		fight.m_pcsFightMonsterDrop = DecodeFightMonsterDropList(fight.m_i32MonsterDropNum);
		fight.m_pcsFightMonsterBorn = DecodeFightMonsterBornList(fight.m_i32MonsterBornNum);
		//宝箱: 每个掉落一个出生配置
		fight.m_i32ChestDropNum = (int)DecodePacketU32();
		fight.m_pcsFightChestDrop = DecodeFightMonsterDropList(fight.m_i32ChestDropNum);
		fight.m_pChestConfig = DecodeFightMonsterConfigList(fight.m_i32ChestDropNum);
		m_OnEvent(fight);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketEquipSkillLevelupTable(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_equip_skill_levelup_table table = new cs_packet_equip_skill_levelup_table();
		table.m_u32PacketID = u32PacketID;
		table.m_i32EquipQualityNum = (int)DecodePacketU32();
		table.m_pcsEquipQuality = new cs_equip_skill_levelup_table_base[table.m_i32EquipQualityNum];
		for (int i = 0; i < table.m_i32EquipQualityNum; i++)
		{
			cs_equip_skill_levelup_table_base quality = new cs_equip_skill_levelup_table_base();
			quality.m_i32SkillLevelupProbNum = (int)DecodePacketU32();
			quality.m_pi32SkillLevelupProb = new uint[quality.m_i32SkillLevelupProbNum];
			for (int j = 0; j < quality.m_i32SkillLevelupProbNum; j++)
			{
				quality.m_pi32SkillLevelupProb[j] = DecodePacketU32();
			}
			table.m_pcsEquipQuality[i] = quality;
		}
		m_OnEvent(table);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketEquipFragmentAttr(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_equip_fragment_attr fragAttr = new cs_packet_equip_fragment_attr();
		fragAttr.m_u32PacketID = u32PacketID;
		fragAttr.m_i32Index = (int)DecodePacketU32();
		fragAttr.TargetMaterialID = DecodePacketU32();
		DecodeBaseBattleAttr(fragAttr.m_pBattleAttr);
		m_OnEvent(fragAttr);
		return ZM_ERRORCODE.OK;
	}

	//坐骑被动技能
	private cs_passive_skill_data DecodePassiveSkillData()
	{
		cs_passive_skill_data skill = new cs_passive_skill_data();
		skill.m_u32Id = DecodePacketU32();
		skill.m_i32State = (int)DecodePacketU32();
		skill.m_i32Level = (int)DecodePacketU32();
		skill.m_i32Exp = (int)DecodePacketU32();
		skill.m_i32LevelupExp = (int)DecodePacketU32();
		skill.m_i32EffectNum = (int)DecodePacketU32();
		skill.m_pi32EffectValue = new uint[skill.m_i32EffectNum];
		for (int i = 0; i < skill.m_i32EffectNum; i++)
		{
			skill.m_pi32EffectValue[i] = DecodePacketU32();
		}
		return skill;
	}

	private ZM_ERRORCODE DecodePacketHorse(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_horse horse = new cs_packet_horse();
		horse.m_u32PacketID = u32PacketID;
		horse.m_u32ID = DecodePacketU32();
		horse.m_u32NextGradID = DecodePacketU32();
		horse.m_i32Grad = (int)DecodePacketU32();
		horse.m_i32NextGradGrad = (int)DecodePacketU32();
		horse.m_i32Bless = (int)DecodePacketU32();
		horse.m_i32BlessMax = (int)DecodePacketU32();
		horse.m_i32CostMaterialNum = (int)DecodePacketU32();
		horse.m_i32CurrProb = (int)DecodePacketU32();
		horse.m_i32RequestRoleLevel = (int)DecodePacketU32();
		horse.m_i32FightDuration = (int)DecodePacketU32();
		horse.m_i32NextGradFightDuration = (int)DecodePacketU32();
		horse.m_i32SkillLevelupLimit = (int)DecodePacketU32();
		horse.m_i32NextGradSkillLevelupLimit = (int)DecodePacketU32();
		horse.m_blSkillCardEnable = (int)DecodePacketU32();
		horse.m_i32SkillCardExchangeRmbCost = (int)DecodePacketU32();
		horse.m_i32SkillCardMoneyCost = (int)DecodePacketU32();
		horse.m_pu32SkillCardId = DecodePacketU32List();
		int i32SkillNum = (int)DecodePacketU8();
		horse.m_pcsPassiveSkill = new cs_passive_skill_data[i32SkillNum];
		for (int i = 0; i < i32SkillNum; i++)
		{
			horse.m_pcsPassiveSkill[i] = DecodePassiveSkillData();
		}
		horse.m_blBattleAttrUpdated = (int)DecodePacketU32();
		horse.m_pBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
		DecodeBaseBattleAttr(horse.m_pBattleAttr);
		horse.m_pNextGradBattleAttr = new int[cs_player_data.BATTLE_ATTR_NUM];
		DecodeBaseBattleAttr(horse.m_pNextGradBattleAttr);
		horse.m_i32CombatPower = (int)DecodePacketU32();
		m_OnEvent(horse);
		return ZM_ERRORCODE.OK;
	}

	private ZM_ERRORCODE DecodePacketHorseOperateAnswer(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_horse_operate_answer answer = new cs_packet_horse_operate_answer();
		answer.m_u32PacketID = u32PacketID;
		answer.m_u32CID = DecodePacketU32();
		answer.m_i32ErrorCode = (int)DecodePacketU32();
		answer.m_u32UpgradResult = DecodePacketU32();
		answer.m_i32BlessValue = (int)DecodePacketU32();
		answer.m_pi32SkillExp = DecodePacketI32List();
		answer.m_pu32SkillCardId = DecodePacketU32List();
		m_OnEvent(answer);
		return ZM_ERRORCODE.OK;
	}

	//坐骑进阶丹: 当前数量(定长), 每种限时丹的剩余数量与剩余天数
	private ZM_ERRORCODE DecodePacketHorseUpgradMaterial(uint u32PacketSize, uint u32PacketID)
	{
		cs_packet_horse_upgrad_material material = new cs_packet_horse_upgrad_material();
		material.m_u32PacketID = u32PacketID;
		material.m_i32UpdateFlag = (int)DecodePacketU32();
		for (int i = 0; i < material.m_pi32Current.Length; i++)
		{
			material.m_pi32Current[i] = (int)DecodePacketU32();
		}
		material.m_pi32ExpireCount = DecodePacketI32List();
		material.m_pi32ExpireDays = DecodePacketI32List();
		m_OnEvent(material);
		return ZM_ERRORCODE.OK;
	}
}
