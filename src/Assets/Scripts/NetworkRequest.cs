/*
 * Client-side builder of outgoing server requests for login, roles, bags, equipment, battles,
 * friends, chat, guilds, purchases, runestones and mail. Most methods write their arguments into a
 * request object or field reachable through Game.PlayerData, then call
 * Game.CSStart.m_csPlayer.SendPacket with only a ZM_CPID id. The arguments reach the send step
 * only through that shared state, so fields must be set before the send, and any field a method
 * leaves alone keeps what an earlier request stored. Many methods share one staging object and
 * differ only in command value, for example m_EquipLevelup, m_CampaignFight, m_Purchase and
 * m_UnionOperate. Chat goes through local log switches, a develop-only GM prefix table built by
 * GMOperateInit, and a five-second throttle.
 */
using System.Collections.Generic;
using static Game;
using UnityEngine;
using TcpProto;
using static UI;

//所有打包给服务器的请求

//cs:代表客户端向服务器发送的协议
//sc:代表服务器向客户端发送的协议

//在这个类里:
/// 只要是发送给服务器的都是Request()

public class NetworkRequest
{
    /// <summary>
    /// Prefix table for developer GM chat commands. Only GMOperateInit fills it, and only on the
    /// develop channel; otherwise it stays null. RequestSendChat matches against the values, not
    /// the keys.
    /// </summary>
    Dictionary<string, string> m_kGMOperateTab;

    /// <summary>
    /// The constructor does no setup. On the develop channel, GMOperateInit must run before
    /// RequestSendChat, because that method enumerates m_kGMOperateTab and a null dictionary
    /// throws.
    /// </summary>
    public NetworkRequest()
    {

    }

    /// <summary>
    /// Rebuilds the GM table. An existing dictionary is cleared rather than replaced, so calling
    /// this again does not make Add throw on duplicate keys. Outside the develop channel it returns
    /// without creating or changing anything.
    /// </summary>
    public void GMOperateInit()
    {
        if (config.channel == CHANNEL_TYPES.develop)
        {
            if (m_kGMOperateTab == null)
            {
                m_kGMOperateTab = new Dictionary<string, string>();
            }
            else
            {
                m_kGMOperateTab.Clear();
            }
            // Each value is a command word plus a trailing space. RequestSendChat also requires
            // the message to be longer than the value, so ".money 500" (10 chars against 7)
            // matches, while ".money" or ".money " alone does not.
            m_kGMOperateTab.Add(".money ", ".money ");
            m_kGMOperateTab.Add(".rmb ", ".rmb ");
            m_kGMOperateTab.Add(".exp ", ".exp ");
            m_kGMOperateTab.Add(".task ", ".task ");//工会战任务
            m_kGMOperateTab.Add(".mainlevel ", ".mainlevel ");
            m_kGMOperateTab.Add(".elitelevel ", ".elitelevel ");
            m_kGMOperateTab.Add(".loginday ", ".loginday ");
            m_kGMOperateTab.Add(".arenapoint ", ".arenapoint ");
            m_kGMOperateTab.Add(".tproc ", ".tproc ");//试炼低复活
            m_kGMOperateTab.Add(".bindrmb ", ".bindrmb ");
            m_kGMOperateTab.Add(".vigor ", ".vigor ");
            m_kGMOperateTab.Add(".friendpoint ", ".friendpoint ");
            m_kGMOperateTab.Add(".staress ", ".staress ");
            m_kGMOperateTab.Add(".guildmedal ", ".guildmedal ");
            m_kGMOperateTab.Add(".equip ", ".equip ");
            // This key has no trailing space but its value does. Matching reads the value, so
            // ".equipfrag 3" matches and ".equipfrag3" does not.
            m_kGMOperateTab.Add(".equipfrag", ".equipfrag ");
            m_kGMOperateTab.Add(".tblevel ", ".tblevel ");//极速夺宝
            m_kGMOperateTab.Add(".fashion ", ".fashion ");
            m_kGMOperateTab.Add(".godseal ", ".godseal ");
            m_kGMOperateTab.Add(".carpoint ", ".carpoint ");
            m_kGMOperateTab.Add(".horsepoint ", ".horsepoint ");
            m_kGMOperateTab.Add(".arenacoin ", ".arenacoin ");
            m_kGMOperateTab.Add(".arenascore ", ".arenascore ");
            // Adds ".star1 " through ".star15 ", which makes 38 entries with the 23 fixed ones.
            // ".star10 2" matches only ".star10 ", because it differs from ".star1 " at the
            // seventh character.
            for (int i = 1; i <= 15; ++i)
            {
                m_kGMOperateTab.Add(".star" + i + " ", ".star" + i + " ");
            }
        }
    }

    #region 玩家登录
    /// 账户登录
    public void RequestLogin(string p_account, string p_password)
    {
        // SendPacket receives only the protocol id, so the account and password reach the request
        // only through these PlayerData fields. They must be assigned before the send.
        PlayerData.m_szAccount = p_account;
        PlayerData.m_szPassword = p_password;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_AUTH_SESSION);
    }
    /// 自动登录
    public void RequestLogin2()
    {
        // Auto-login sets no fields itself; it differs from RequestLogin only in the protocol id
        // it sends.
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_AUTH_SESSION_2);
    }

    /// 获取角色列表
    public void RequestRoleList()
    {
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_REQUEST_ROLES);
    }

    /// 用户创角
    public void RequestCreateRole(string p_rolename, int p_sex, int p_career)
    {
        // The int arguments are narrowed to ushort in an unchecked cast, so only the low 16 bits
        // survive; a career of 65537 would be stored as 1. The role name is stored as given, with
        // no null or length check.
        PlayerData.m_szRoleName = p_rolename;
        PlayerData.m_u16Career = (ushort)p_career;
        PlayerData.m_u16Gender = (ushort)p_sex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CREATE_ROLE);
    }

    //删除角色，临时
    public void RequestDeleteRole()
    {
    }

    /// 用户进入游戏
    public void RequestEnterGame()
    {
        // There are two entry paths. This overload sends ZM_CID_LOGIN without setting a role. The
        // ulong overload first records the chosen role id, then sends ZM_CID_LOGIN2.
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_LOGIN);
    }
    public void RequestEnterGame(ulong rid)
    {
        PlayerData.m_u64RoleId = rid;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_LOGIN2);
    }
    #endregion


    #region  背包相关(道具使用，唤醒，回收，出售，锁定)

    /// 道具使用bagType[Game.PlayerData.m_SrcBag],index[Game.PlayerData.m_SrcIndex]
    public void RequestOperateBagSlot(ZM_PACKAGE_TYPE bagType, int index)
    {
        // Source bag and slot index go into fields shared with RequestMoveBagSlot and
        // RequestSoulSacrifice. A use request leaves the destination fields from an earlier move
        // untouched.
        Game.PlayerData.m_i32SrcPackageID = (ZM_PACKAGE_TYPE)bagType;

        Game.PlayerData.m_i32OperateIndex = index;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PACKAGE_OBJECT_USE);
    }
    /// 移动
    public void RequestMoveBagSlot(ZM_PACKAGE_TYPE srcBag, int srcIndex, ZM_PACKAGE_TYPE dstBag, int dstIndex)
    {
        // A move fills both the source pair and the destination pair before sending
        // PACKAGE_OBJECT_MOVE. No check relates the two bags or indices.
        Game.PlayerData.m_i32SrcPackageID = (ZM_PACKAGE_TYPE)srcBag;

        Game.PlayerData.m_i32OperateIndex = srcIndex;
        Game.PlayerData.m_i32DstPackageID = (ZM_PACKAGE_TYPE)dstBag;

        Game.PlayerData.m_i32OperateDstIndex = dstIndex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PACKAGE_OBJECT_MOVE);
    }

    #endregion
    /// <summary>
    /// 装备的升级，通过素材直接提升装备等级
    /// </summary>
    /// <param name="p_packtype"></param>
    /// <param name="p_itemindex"></param>
    /// <param name="materialIndexs"></param>
    public void RequestUpgradeItem(ZM_PACKAGE_TYPE p_packtype, int p_itemindex, List<int> materialIndexs)
    {
        // A null or empty list sends nothing. Each list entry becomes one source slot index, in
        // list order, and SrcObjNum is the list length. This list form writes no per-material
        // counts, so m_pi32SrcObjCount keeps whatever an earlier request stored there.
        if (materialIndexs != null && materialIndexs.Count > 0)
        {
            //将各项参数放入packet中
            cs_c_equip_levelup pkt = PlayerData.m_EquipLevelup;
            pkt.m_i32DstPackageID = p_packtype;
            // EQUIP_EVOLUTION_LEVEL marks this request as a level-up. RequestUpgradeItemTargetData
            // sends the same packet id with EQUIP_EVOLUTION_TEARCH instead.
            pkt.m_i32GetEvolutionDst = (int)ZM_EQUIP_EVOLUTION_ACTION.EQUIP_EVOLUTION_LEVEL;
            pkt.m_i32DstObjIndex = p_itemindex;
            pkt.m_i32SrcObjNum = materialIndexs.Count;
            for (int i = 0; i < materialIndexs.Count; i++)
            {
                // Only the first Count slots of the shared array are overwritten. Higher slots
                // keep values from earlier requests, and SrcObjNum says how many slots are
                // meaningful.
                pkt.m_pi32SrcObjIndex[i] = materialIndexs[i];
            }
            //发送
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_LEVELUP);
        }
    }


    /// <summary>
    /// 装备的升级
    /// </summary>
    /// <param name="p_packtype">目标装备所在的背包</param>
    /// <param name="p_itemindex">目标装备的索引</param>
    /// <param name="materialIndexs">消耗的材料装备的索引</param>
    public void RequestUpgradeEquip(ZM_PACKAGE_TYPE p_packtype, int p_itemindex, Dictionary<int, int> materialIndexs)
    {
        // In this dictionary form the key is a material slot index and the value is the quantity
        // to consume. Null or empty input returns at once without sending.
        if (materialIndexs == null || materialIndexs.Count < 1)
        {
            return;
        }
        cs_c_equip_levelup pkt = PlayerData.m_EquipLevelup;

        int nCount = 0;
        // Entries with a quantity below 1 are dropped, and the rest are packed to the front of
        // both arrays in enumeration order. Example: {3:2, 7:0, 9:1} writes indices [3,9], counts
        // [2,1] and nCount 2. Dictionary enumeration order is not specified, so the order of
        // materials is not either.
        foreach (KeyValuePair<int, int> matInstance in materialIndexs)
        {
            if (matInstance.Value < 1)
            {
                continue;
            }
            pkt.m_pi32SrcObjIndex[nCount] = matInstance.Key;
            pkt.m_pi32SrcObjCount[nCount] = matInstance.Value;
            ++nCount;
        }

        // If every quantity was below 1, nothing was packed, so the method returns before touching
        // the header fields or sending.
        if (nCount < 1)
        {
            return;
        }

        // The header fields are set only after the material loop has produced at least one entry.
        // Any early return leaves the target bag, index and action from the previous request in
        // the shared object.
        pkt.m_i32DstPackageID = p_packtype;
        pkt.m_i32GetEvolutionDst = (int)ZM_EQUIP_EVOLUTION_ACTION.EQUIP_EVOLUTION_LEVEL;
        pkt.m_i32DstObjIndex = p_itemindex;
        pkt.m_i32SrcObjNum = nCount;

        //发送
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_LEVELUP);
    }

    /// <summary>
    /// 进阶强化属性，通过素材直接提升装备等级
    /// </summary>
    /// <param name="p_packtype"></param>
    /// <param name="p_itemindex"></param>
    /// <param name="materialIndexs"></param>
    public void RequestUpgradeItemTargetData(ZM_PACKAGE_TYPE p_packtype, int p_itemindex, List<int> materialIndexs)
    {
        // Packs materials the same way as RequestUpgradeItem. The only difference is the action
        // value EQUIP_EVOLUTION_TEARCH.
        if (materialIndexs != null && materialIndexs.Count > 0)
        {
            //将各项参数放入packet中
            cs_c_equip_levelup pkt = PlayerData.m_EquipLevelup;
            pkt.m_i32DstPackageID = p_packtype;
            pkt.m_i32GetEvolutionDst = (int)ZM_EQUIP_EVOLUTION_ACTION.EQUIP_EVOLUTION_TEARCH;
            pkt.m_i32DstObjIndex = p_itemindex;
            pkt.m_i32SrcObjNum = materialIndexs.Count;
            for (int i = 0; i < materialIndexs.Count; i++)
            {
                pkt.m_pi32SrcObjIndex[i] = materialIndexs[i];
            }
            //发送
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_LEVELUP);
        }
    }


    /// <summary>
    /// 进阶强化属性
    /// </summary>
    /// <param name="p_packtype">目标装备所在的背包</param>
    /// <param name="p_itemindex">目标装备的索引</param>
    /// <param name="materialIndexs">消耗的材料装备的索引</param>
    public void RequestUpgradeEquipTargetData(ZM_PACKAGE_TYPE p_packtype, int p_itemindex, Dictionary<int, int> materialIndexs)
    {
        // Mirrors RequestUpgradeEquip step for step: it drops quantities below 1, returns when
        // nothing remains, and uses the same packet id. Only the action value
        // EQUIP_EVOLUTION_TEARCH differs.
        if (materialIndexs == null || materialIndexs.Count < 1)
        {
            return;
        }
        cs_c_equip_levelup pkt = PlayerData.m_EquipLevelup;

        int nCount = 0;
        foreach (KeyValuePair<int, int> matInstance in materialIndexs)
        {
            if (matInstance.Value < 1)
            {
                continue;
            }
            pkt.m_pi32SrcObjIndex[nCount] = matInstance.Key;
            pkt.m_pi32SrcObjCount[nCount] = matInstance.Value;
            ++nCount;
        }

        if (nCount < 1)
        {
            return;
        }

        pkt.m_i32DstPackageID = p_packtype;
        pkt.m_i32GetEvolutionDst = (int)ZM_EQUIP_EVOLUTION_ACTION.EQUIP_EVOLUTION_TEARCH;
        pkt.m_i32DstObjIndex = p_itemindex;
        pkt.m_i32SrcObjNum = nCount;
        //发送
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_LEVELUP);
    }


    /// <summary>
    /// 出售装备
    /// </summary>
    /// <param name="p_packtype">出售装备所在的背包</param>
    /// <param name="saleItemIndexs">出售的装备，索引和数量</param>
    public void RequestSaleEquip(ZM_PACKAGE_TYPE p_packtype, Dictionary<int, int> saleItemIndexs)
    {
        // Unlike the upgrade methods, this one allocates fresh index and count arrays sized to the
        // dictionary's Count, so no values from earlier sell requests remain in them.
        if (saleItemIndexs != null && saleItemIndexs.Count > 0)
        {
            cs_c_item_sell pkt = PlayerData.m_ItemSell;
            pkt.m_i32PackageID = p_packtype;
            pkt.m_i32ObjNum = saleItemIndexs.Count;
            pkt.m_pi32ObjIndex = new int[pkt.m_i32ObjNum];
            pkt.m_pi32ObjCount = new int[pkt.m_i32ObjNum];
            int nCount = 0;
            foreach (KeyValuePair<int, int> instance in saleItemIndexs)
            {
                // Only a quantity of exactly 0 is skipped here, while the upgrade methods skip
                // anything below 1, so a negative quantity is copied through. Example: {4:1, 6:0,
                // 8:5} puts indices 4 and 8 with counts 1 and 5 into slots 0 and 1.
                if (instance.Value == 0)
                {
                    continue;
                }
                pkt.m_pi32ObjIndex[nCount] = instance.Key;
                pkt.m_pi32ObjCount[nCount] = instance.Value;
                ++nCount;
            }
            //发送
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_ITEM_SELL);
        }
    }

    /// <summary>
    /// 请求装备的拆卸
    /// </summary>
    public void RequestDepartEquip(int p_packtype, int p_itemindex)
    {
        // Three methods share m_EquipDecompose and differ in command value. This one sets
        // DECOMPOSE with a bag and item. The card-exchange and reward methods change only the
        // command and, for exchange, the flags, so the bag and index set here remain in the object
        // after them.
        PlayerData.m_EquipDecompose.m_u32CommandId = ZM_EQUIP_DECOMPOSE_COMMAND.DECOMPOSE;	//指令类别
        // The bag arrives as an int and is cast to ZM_PACKAGE_TYPE without a range check; most
        // other bag methods take the enum directly.
        PlayerData.m_EquipDecompose.m_i32SrcPackageID = (ZM_PACKAGE_TYPE)p_packtype;		//装备所在地背包
        PlayerData.m_EquipDecompose.m_i32SrcObjIndex = p_itemindex;	//装备的ID
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_DECOMPOSE_OPERATE);
    }

    /// <summary>
    /// 请求替换拆卸卡片
    /// </summary>
    public void RequestChangeCard(List<bool> cardChanges)
    {
        PlayerData.m_EquipDecompose.m_u32CommandId = ZM_EQUIP_DECOMPOSE_COMMAND.CARD_EXCHANGE;		//指令类别
        // Copies exactly five flags, so cardChanges must hold at least five entries or the indexer
        // throws ArgumentOutOfRangeException; a null list throws as well. Entries beyond the fifth
        // are ignored.
        for (int i = 0; i < 5; ++i)
        {
            PlayerData.m_EquipDecompose.m_pblExchange[i] = cardChanges[i];
        }
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_DECOMPOSE_OPERATE);
    }
    /// <summary>
    /// 请求替换拆卸卡片
    /// </summary>
    public void RequestChangeDecomposeCard(bool[] cardChanges)
    {
        PlayerData.m_EquipDecompose.m_u32CommandId = ZM_EQUIP_DECOMPOSE_COMMAND.CARD_EXCHANGE;		//指令类别
        // The array form copies as many flags as the array holds. A shorter array rewrites only
        // the leading slots, and later slots keep earlier flags.
        for (int i = 0; i < cardChanges.Length; ++i)
        {
            PlayerData.m_EquipDecompose.m_pblExchange[i] = cardChanges[i];
        }
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_DECOMPOSE_OPERATE);
    }
    /// <summary>
    /// 请求完成拆卸
    /// </summary>
    public void RequestFinishDepartEquip()
    {
        // Only the command changes; every other field of m_EquipDecompose stays as earlier
        // decompose calls left it.
        PlayerData.m_EquipDecompose.m_u32CommandId = ZM_EQUIP_DECOMPOSE_COMMAND.GET_REWARD;		//指令类别
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_DECOMPOSE_OPERATE);
    }

    /// <summary>
    /// 请求装备的进化操作
    /// </summary>
    /// <param name="p_type">对装备进行的操作类型：新旧装备都具有的操作、 淬炼、洗练和装备的融合</param>
    /// <param name="p_packtype">目标装备所在的背包</param>
    /// <param name="p_itemindex">目标装备的ID</param>
    public void RequestEvolveEquip(int p_type, ZM_PACKAGE_TYPE p_packtype, int p_itemindex)
    {
        // p_type is a raw int written straight into the action field with no check. The request
        // goes out as ZM_CID_EQUIP_EVOLUTION, not EQUIP_LEVELUP, though it uses the same staging
        // object. Material fields are not touched, so earlier material lists stay in it.
        cs_c_equip_levelup pkt = PlayerData.m_EquipLevelup;
        pkt.m_i32GetEvolutionDst = p_type;
        pkt.m_i32DstPackageID = p_packtype;
        pkt.m_i32DstObjIndex = p_itemindex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_EVOLUTION);
    }

    /// <summary>
    /// 请求消耗材料的操作
    /// </summary>
    /// <param name="p_itemindex">消耗材料所在的ID</param>
    public void RequestEvolveMaterial(int p_itemindex)
    {
        // Only the target index changes before MATERIAL_MAKE. Package and action fields keep
        // values from whichever request last used m_EquipLevelup.
        cs_c_equip_levelup pkt = PlayerData.m_EquipLevelup;
        pkt.m_i32DstObjIndex = p_itemindex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_MATERIAL_MAKE);
    }

    /// <summary>
    /// 请求升星装备
    /// </summary>
    /// <param name="bagType">背包类型装备</param>
    /// <param name="itemIndex">装备在背包中的</param>
    public void RequestRaiseItemStar(ZM_PACKAGE_TYPE bagType, int itemIndex)
    {
        // Star-up sets only the bag and index; the action and material fields of the shared object
        // are left as they were.
        cs_c_equip_levelup pkt = PlayerData.m_EquipLevelup;
        pkt.m_i32DstPackageID = bagType;
        pkt.m_i32DstObjIndex = itemIndex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_STAR_UP);
    }

    /// <summary>
    /// 请求镶嵌孔的属性
    /// </summary>
    /// <param name="bagType"></param>
    /// <param name="equipIndex"></param>
    /// <param name="slot"></param>
    public void RequestEvolvePlaceSlot(ZM_PACKAGE_TYPE bagType, int equipIndex, int slot)
    {
        // Reuses the level-up object for an inlay request. SrcObjNum is forced to 1 and the slot
        // number goes in the first source slot, so one request addresses one slot. Example: slot 2
        // on equipment index 5 gives DstObjIndex 5, SrcObjNum 1 and SrcObjIndex[0] 2.
        cs_c_equip_levelup pkt = PlayerData.m_EquipLevelup;
        pkt.m_i32DstPackageID = bagType;
        pkt.m_i32DstObjIndex = equipIndex;
        pkt.m_i32SrcObjNum = 1;
        pkt.m_pi32SrcObjIndex[0] = slot;

        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_INLAY);
    }


    /// <summary>
    /// 合成（资料里面上没有）获得装备
    /// </summary>
    /// <param name="p_crashIndex">碎片ID，不是数据库中fragment字段的Index，而是碎片数据库实体中的ID值</param>
    /// <param name="p_isfirst">获得装备方式</param>
    public void RequestSythCrash(int p_crashIndex, int p_isfirst)
    {
        // Both values go to m_EquipCompose unchanged; p_isfirst is an int, not a bool, and is not
        // range-checked.
        Game.PlayerData.m_EquipCompose.m_i32FragmentIndex = p_crashIndex;
        Game.PlayerData.m_EquipCompose.m_i32FragmentFirst = p_isfirst;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_EQUIP_COMPOSE);
    }

    /// <summary>
    /// 战斗（资料里面上没有）偏向于战斗的接口
    /// </summary>
    public void RequestBattleSmallCopy(bool bMopUp, int p_bigcopyindex, int p_smallcopyindex, int p_btype,
        string p_szFightFriend)
    {
        // p_btype is an int cast to ZM_CAMPAIGN_FIGHT_COMMAND with no check, so callers pick the
        // battle kind by its numeric value. This is the only method here that sets CampaignIndex
        // and MopUp; the other battle methods leave those two fields as this one set them.
        Game.PlayerData.m_CampaignFight.m_u32CommandId = (ZM_CAMPAIGN_FIGHT_COMMAND)p_btype;
        Game.PlayerData.m_CampaignFight.m_i32CampaignIndex = p_bigcopyindex;
        Game.PlayerData.m_CampaignFight.m_i32LevelIndex = p_smallcopyindex;
        Game.PlayerData.m_CampaignFight.m_szFightFriend = p_szFightFriend;
        Game.PlayerData.m_CampaignFight.m_bMopUp = bMopUp;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
    }


    /// <summary>
    /// 刷新搜索区域
    /// </summary>
    public void RequestRefreshSearchArea()
    {
        // RMB_REFRESH sets only the command; the index fields on m_Search keep their earlier
        // values.
        Game.PlayerData.m_Search.m_u32CommandId = ZM_SEARCH_COMMAND.RMB_REFRESH;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_SEARCH);
    }

    public void RequestSearchArea(int p_areaid)
    {
        // A search reuses m_i32Index for the area id. GET_REWARD later writes a reward index into
        // the same field.
        Game.PlayerData.m_Search.m_u32CommandId = ZM_SEARCH_COMMAND.SERACH;
        Game.PlayerData.m_Search.m_i32Index = p_areaid;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_SEARCH);
    }

    /// <summary>
    /// 停止卡牌转动取最终奖励
    /// </summary>
    public void RequestTakeSearchBonus()
    {
        // Sends only when the stored search data has m_i32EnableReward equal to 1; any other value
        // makes the call a silent no-op. The reward and combination indices come from
        // m_csSearchData, not from the caller.
        if (Game.PlayerData.m_csSearchData.m_i32EnableReward == 1)
        {
            Game.PlayerData.m_Search.m_u32CommandId = ZM_SEARCH_COMMAND.GET_REWARD;
            Game.PlayerData.m_Search.m_i32Index = Game.PlayerData.m_csSearchData.m_i32RewardIndex;
            Game.PlayerData.m_Search.m_i32CombIndex = Game.PlayerData.m_csSearchData.m_i32RewardCombIndex;
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_SEARCH);
        }
    }
    ///<summary>
    ///进阶坐骑
    /// </summary>
    public void RequestHorseAdvanced()
    {
        // All horse methods share m_Horse and differ only in command. The upgrade, skill-card and
        // skill-exp requests set nothing else.
        Game.PlayerData.m_Horse.m_u32CommandId = ZM_HORSE_COMMAND.UPGRAD;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_HORSE_OPERATE);
    }
    ///<summary>
    ///请求坐骑技能卡牌
    /// </summary>
    public void RequestHorseSkillTorlley()
    {
        Game.PlayerData.m_Horse.m_u32CommandId = ZM_HORSE_COMMAND.GET_SKILL_CARD;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_HORSE_OPERATE);
    }
    ///<summary>
    ///坐骑技能重新布置
    /// </summary>
    public void RequestHorseSkillTorylleyChange(bool[] spellChanges)
    {
        Game.PlayerData.m_Horse.m_u32CommandId = ZM_HORSE_COMMAND.EXCHANGE_SKILL;
        // Stores the caller's array reference, not a copy, so changing that array afterwards
        // changes what m_Horse holds.
        Game.PlayerData.m_Horse.m_pblExchange = spellChanges;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_HORSE_OPERATE);
    }

    ///<summary>
    ///坐骑技能领取加成
    /// </summary>
    public void RequestHorseSkillBonusTorylley()
    {
        Game.PlayerData.m_Horse.m_u32CommandId = ZM_HORSE_COMMAND.GET_SKILL_EXP;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_HORSE_OPERATE);
    }
    /// <summary>
    /// 请求通过名字加好友
    /// </summary>
    /// <param name="p_friend">好友名称</param>
    public void RequestAddFriendByName(string p_friend)
    {
        // The four friend methods share m_ChatOperate and differ only in command value. The name
        // is passed through with no null or empty check.
        Game.PlayerData.m_ChatOperate.m_u32CommandId = ZM_CHAT_OPERATE_COMMAND.ADD_FRIEND_REQUEST;
        Game.PlayerData.m_ChatOperate.m_szName = p_friend;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CHAT_OPERATE);
    }

    /// <summary>
    /// 请求通过名字加好友
    /// </summary>
    /// <param name="p_friend">好友名称</param>
    public void RequestAgreeRequestFriend(string p_friend)
    {
        // Despite the summary, this sends ADD_FRIEND_ACCEPT for p_friend, unlike
        // RequestAddFriendByName, which sends ADD_FRIEND_REQUEST.
        Game.PlayerData.m_ChatOperate.m_u32CommandId = ZM_CHAT_OPERATE_COMMAND.ADD_FRIEND_ACCEPT;
        Game.PlayerData.m_ChatOperate.m_szName = p_friend;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CHAT_OPERATE);
    }

    /// <summary>
    /// 请求删除好友
    /// </summary>
    /// <param name="p_friend">删除</param>
    public void RequestDelFriendByName(string p_friend)
    {
        Game.PlayerData.m_ChatOperate.m_u32CommandId = ZM_CHAT_OPERATE_COMMAND.DELETE_FRIEND;
        Game.PlayerData.m_ChatOperate.m_szName = p_friend;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CHAT_OPERATE);
    }
    /// <summary>
    /// 请求通过名字加好友
    /// </summary>
    /// <param name="p_friend">好友名称</param>
    public void RequestRefuseRequestFriend(string p_friend)
    {
        // Sends ADD_FRIEND_REJECT for p_friend, whatever the summary above says.
        Game.PlayerData.m_ChatOperate.m_u32CommandId = ZM_CHAT_OPERATE_COMMAND.ADD_FRIEND_REJECT;
        Game.PlayerData.m_ChatOperate.m_szName = p_friend;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CHAT_OPERATE);
    }

    ///<summary>
    ///为好友购买一壶酒
    /// </summary>
    public void RequestBuyFriendJiu(string p_friendname)
    {
        // Uses the shared m_Purchase object with FRIEND_POINT. Other purchase methods write
        // m_i32Index and m_i32LotteryType; this one leaves both unchanged.
        Game.PlayerData.m_Purchase.m_u32CommandId = ZM_PURCHASE_COMMAND.FRIEND_POINT;
        Game.PlayerData.m_Purchase.m_szFriend = p_friendname;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
    }

    /// <summary>
    /// 发送聊天
    /// </summary>
    /// <param name="p_name">发送者角色名，不用传值</param>
    /// <param name="p_content">聊天信息内容</param>
    /// <param name="p_command">聊天信息类型</param>
    public void RequestSendChat(string p_name, string p_content, int p_command)
    {
        // Null or empty content is dropped with no warning. The order of checks matters: log
        // switches first, then the GM prefixes, then the throttle and bracket rewrite. That order
        // means log switches and GM commands are never throttled or rewritten.
        if (!string.IsNullOrEmpty(p_content))
        {
            // ".OpenLog" and ".CloseLog" must match the whole text, ignoring case. They only flip
            // Debuger.IsDebug locally and return, so they never reach the server or update
            // lastSendTime.
            if (p_content.Equals(".OpenLog", System.StringComparison.OrdinalIgnoreCase))
            {
                Debuger.IsDebug = true;
                return;
            }
            if (p_content.Equals(".CloseLog", System.StringComparison.OrdinalIgnoreCase))
            {
                Debuger.IsDebug = false;
                return;
            }
            //PC上用来批量调试用的指令
            if(config.channel == CHANNEL_TYPES.develop)
            {
                // This loop enumerates m_kGMOperateTab, so GMOperateInit must have run first. The
                // first matching prefix sends the raw text at once and returns.
                foreach(KeyValuePair<string, string> kValue in m_kGMOperateTab)
                {
                    // IndexOf with start 0 and a count equal to the prefix length searches only
                    // the first prefix-length characters, which makes this a starts-with test. The
                    // length check demands at least one character after the prefix. Example: ".exp
                    // 50" (7 chars) against ".exp " (5) passes; ".exp " alone falls through to
                    // ordinary chat.
                    if(p_content.Length > kValue.Value.Length && p_content.IndexOf(kValue.Value, 0, kValue.Value.Length) >= 0)
                    {
                        Game.PlayerData.m_MessageOperate.m_u32CommandId = (ZM_MESSAGE_OPERATE_COMMAND)p_command;
                        Game.PlayerData.m_MessageOperate.m_szName = p_name;
                        Game.PlayerData.m_MessageOperate.m_szMessage = p_content;
                        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_MESSAGE);
                        return;
                    }
                }
            }
            //发送速度限制
            if (Time.time - lastSendTime < 5f)
            {
                PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.talk_frequently_retry_later));
                return;
            }

            // The time is recorded only on the path that actually sends, so refused attempts do
            // not extend the wait.
            lastSendTime = Time.time;

            // Every "[" gets "[ffffff][-]" inserted after it, so "[b]hi" becomes
            // "[[ffffff][-]b]hi" and an opening bracket no longer sits directly before the text
            // typed after it. This runs after the GM check, so GM text keeps its brackets.
            p_content = p_content.Replace("[", "[[ffffff][-]");

            // p_command is cast to ZM_MESSAGE_OPERATE_COMMAND without a check. p_name is stored
            // exactly as passed, including null.
            Game.PlayerData.m_MessageOperate.m_u32CommandId = (ZM_MESSAGE_OPERATE_COMMAND)p_command;
            Game.PlayerData.m_MessageOperate.m_szName = p_name;
            Game.PlayerData.m_MessageOperate.m_szMessage = p_content;
            Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_MESSAGE);
        }
    }

    /// <summary>
    /// Static, so one five-second window is shared by every NetworkRequest instance. Its default of
    /// 0 is the starting reference for the throttle.
    /// </summary>
    public static float lastSendTime;

    /// <summary>
    /// 根据角色账号查询玩家信息（战力、等级、vip、是否在线、职业、名字）
    /// </summary>
    /// <param name="queryList"></param>
    public void RequestPlayerStateByAccount(string[] queryList)
    {
        // A null or empty list returns without sending. The id, name and career are reset so that
        // values from an earlier by-name or by-id query do not stay in m_kPlayerStateInfo.
        if (null == queryList || 1 > queryList.Length)
        {
            return;
        }
        Game.PlayerData.m_kPlayerStateInfo.m_u16State = (ushort)ZM_CHECK_ROLE_TYPE.ZM_CHECK_ROLE_TYPE_BYACCOUNT;
        Game.PlayerData.m_kPlayerStateInfo.m_u64PlayerID = 0;
        Game.PlayerData.m_kPlayerStateInfo.m_szName = null;
        Game.PlayerData.m_kPlayerStateInfo.m_u16CareerID = 0;
        Game.PlayerData.m_kPlayerStateInfo.m_msdkFriendQueryList = queryList;

        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CHECK_ROLE);
    }
    /// <summary>
    /// 根据角色姓名查询玩家信息（战力、等级、vip、是否在线、职业）
    /// </summary>
    /// <param name="roleName"></param>
    public void RequestPlayerStateByName(string roleName)
    {
        if (string.IsNullOrEmpty(roleName))
        {
            return;
        }
        // The state field selects which key the request carries. The id is zeroed and the career
        // cleared; the account list field is not touched here.
        Game.PlayerData.m_kPlayerStateInfo.m_u16State = (ushort)ZM_CHECK_ROLE_TYPE.ZM_CHECK_ROLE_TYPE_BYNAME;
        Game.PlayerData.m_kPlayerStateInfo.m_u64PlayerID = 0;
        Game.PlayerData.m_kPlayerStateInfo.m_szName = roleName;
        Game.PlayerData.m_kPlayerStateInfo.m_u16CareerID = 0;

        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CHECK_ROLE);
    }
    /// <summary>
    /// 根据角色信息查询玩家信息（战力、等级、vip、是否在线、职业）
    /// </summary>
    /// <param name="roleID"></param>
    public void RequestPlayerStateByName(ulong roleID)
    {
        // Despite its name, this overload takes a role id. An id of 0 counts as absent, and
        // nothing is sent.
        if (roleID == 0)
        {
            return;
        }
        Game.PlayerData.m_kPlayerStateInfo.m_u16State = (ushort)ZM_CHECK_ROLE_TYPE.ZM_CHECK_ROLE_TYPE_BYROLEID;
        Game.PlayerData.m_kPlayerStateInfo.m_u64PlayerID = roleID;
        Game.PlayerData.m_kPlayerStateInfo.m_szName = null;
        Game.PlayerData.m_kPlayerStateInfo.m_u16CareerID = 0;

        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CHECK_ROLE);
    }

	/// <summary>
	/// 请求战斗战斗（查询战斗）
	/// </summary>
	public void RequestBattleEvil()
	{
		// BattleDataInfo.evilown must already be filled. A target whose type is ZM_CAMPAIGN_DEMON
		// sends GODDESS, and any other type sends GOD. The level index and finder name are copied
		// from the same record.
		if (BattleDataInfo.evilown.m_u16DemonGodType == (ushort)ZM_CAMPAIGN_TYPE.ZM_CAMPAIGN_DEMON)
		{
			Game.PlayerData.m_CampaignFight.m_u32CommandId = ZM_CAMPAIGN_FIGHT_COMMAND.GODDESS;
		}
		else
		{
			Game.PlayerData.m_CampaignFight.m_u32CommandId = ZM_CAMPAIGN_FIGHT_COMMAND.GOD;
		}
		Game.PlayerData.m_CampaignFight.m_i32LevelIndex = BattleDataInfo.evilown.m_i32Index;
		Game.PlayerData.m_CampaignFight.m_szFightFriend = BattleDataInfo.evilown.m_szFinder;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
	}
	/// <summary>
	/// 攻防（查询攻防信息）
	/// </summary>
	/// <param name="p_friend">好友姓名</param>
	/// <param name="p_evilindex">恶魔速度</param>
	public void RequestBattleGuard(string p_friend, int p_evilindex)
	{
		// The guard, invasion (QIN_GUARD), endless, horse-endless and fast requests each write a
		// command, a level index and a friend name into m_CampaignFight. Only guard takes the name
		// from the caller; the others write string.Empty, so a name from an earlier battle is not
		// carried over.
		Game.PlayerData.m_CampaignFight.m_u32CommandId = ZM_CAMPAIGN_FIGHT_COMMAND.GUARD;
		Game.PlayerData.m_CampaignFight.m_i32LevelIndex = p_evilindex;
		Game.PlayerData.m_CampaignFight.m_szFightFriend = p_friend;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
    }

    /// <summary>
    /// 侵袭来挑战侵袭关卡
    /// </summary>
    /// <param name="iIndex"></param>
    public void RequestBattleQinNa(int iIndex)
    {
        Game.PlayerData.m_CampaignFight.m_u32CommandId = ZM_CAMPAIGN_FIGHT_COMMAND.QIN_GUARD;
        Game.PlayerData.m_CampaignFight.m_i32LevelIndex = iIndex;
        Game.PlayerData.m_CampaignFight.m_szFightFriend = string.Empty;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
    }

	/// <summary>
	/// 无尽（查询无尽）
	/// </summary>
	/// <param name="p_evilindex">恶魔速度</param>
	public void RequestBattleEndless(int p_evilindex)
	{
		Game.PlayerData.m_CampaignFight.m_u32CommandId = ZM_CAMPAIGN_FIGHT_COMMAND.ENDLESS;
		Game.PlayerData.m_CampaignFight.m_i32LevelIndex = p_evilindex;
		Game.PlayerData.m_CampaignFight.m_szFightFriend = string.Empty;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
    }

    /// <summary>
    /// 马上无尽
    /// </summary>
    /// <param name="iIndex"></param>
    public void RequestBattleMountFight(int iIndex)
    {
        Game.PlayerData.m_CampaignFight.m_u32CommandId = ZM_CAMPAIGN_FIGHT_COMMAND.HORSE_ENDLESS;
        Game.PlayerData.m_CampaignFight.m_i32LevelIndex = iIndex;
        Game.PlayerData.m_CampaignFight.m_szFightFriend = string.Empty;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
    }

	/// <summary>
	/// 赶时间（查询赶时间信息）
	/// </summary>
	/// <param name="p_evilindex">恶魔速度</param>
	public void RequestBattleFast(int p_evilindex)
	{
		Game.PlayerData.m_CampaignFight.m_u32CommandId = ZM_CAMPAIGN_FIGHT_COMMAND.FAST;
		Game.PlayerData.m_CampaignFight.m_i32LevelIndex = p_evilindex;
		Game.PlayerData.m_CampaignFight.m_szFightFriend = string.Empty;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
    }

    /// <summary>
    /// 请求通过姓名邀请好友挑战恶魔(威力之神挑战)
    /// </summary>
    /// <param name="selectedFriends">好友名称</param>
    public void RequestInviteFriendHitEvil(List<string> selectedFriends)
    {
        // The friend count goes into m_i32FriendName and is capped at 30 before copying, so with
        // 42 selected names only the first 30 land in m_pszName. A null list throws on Count.
        // Demon type and level index come from BattleDataInfo.evilown.
        Game.PlayerData.m_FightGodInviteFriend.m_FightCodCommand = ZM_FIGHT_GOD_COMMAND.INVITE_FRIEND;
        Game.PlayerData.m_FightGodInviteFriend.m_i32FriendName = selectedFriends.Count;
		Game.PlayerData.m_FightGodInviteFriend.m_u16DemonGodType = BattleDataInfo.evilown.m_u16DemonGodType;
		Game.PlayerData.m_FightGodInviteFriend.m_i32GodLevelIndex = BattleDataInfo.evilown.m_i32Index;
        if (Game.PlayerData.m_FightGodInviteFriend.m_i32FriendName > 30)
        {
            Game.PlayerData.m_FightGodInviteFriend.m_i32FriendName = 30;
        }
        for (int i = 0; i < Game.PlayerData.m_FightGodInviteFriend.m_i32FriendName; ++i)
        {
            Game.PlayerData.m_FightGodInviteFriend.m_pszName[i] = selectedFriends[i];
        }
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_FIGHT_GOD_OPERATE);
    }

	/// <summary>
	/// 查询恶魔详细信息
	/// </summary>
	public void RequestQueryEvilDetail(int p_evilindex, string p_friendName)
	{
		// GET_RESULT reuses the invite object with a count of one and the single name in slot 0.
		// Demon type is not set here, so it keeps the value from the last invite or reward
		// request.
		Game.PlayerData.m_FightGodInviteFriend.m_FightCodCommand = ZM_FIGHT_GOD_COMMAND.GET_RESULT;
		Game.PlayerData.m_FightGodInviteFriend.m_i32FriendName = 1;
		Game.PlayerData.m_FightGodInviteFriend.m_i32GodLevelIndex = p_evilindex;
		Game.PlayerData.m_FightGodInviteFriend.m_pszName[0] = p_friendName;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_FIGHT_GOD_OPERATE);
	}
	/// <summary>
	/// 请求领取威力神战斗奖励
	/// </summary>
	public void RequestTakeEvilBonus()
	{
		// The reward claim takes all its values from BattleDataInfo.evilown, including the
		// finder's name as the single list entry.
		Game.PlayerData.m_FightGodInviteFriend.m_FightCodCommand = ZM_FIGHT_GOD_COMMAND.GET_REWARD;
		Game.PlayerData.m_FightGodInviteFriend.m_i32FriendName = 1;
		Game.PlayerData.m_FightGodInviteFriend.m_i32GodLevelIndex = BattleDataInfo.evilown.m_i32Index;
		Game.PlayerData.m_FightGodInviteFriend.m_u16DemonGodType = BattleDataInfo.evilown.m_u16DemonGodType;
		Game.PlayerData.m_FightGodInviteFriend.m_pszName[0] = BattleDataInfo.evilown.m_szFinder;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_FIGHT_GOD_OPERATE);
	}

    /// <summary>
    /// 发送下注信息
    /// </summary>
    /// <param name="p_num">购买张数</param>
    /// <param name="p_type">是否使用绑钻购买，使用绑钻为1，未绑钻为0</param>
    public void RequestTolleryBetting(int p_num, int p_type)
    {
        // The ticket count goes into the generic m_i32Index field and the payment type into
        // m_i32LotteryType. Neither value is range-checked.
        Game.PlayerData.m_Purchase.m_u32CommandId = ZM_PURCHASE_COMMAND.LOTTERY;
        Game.PlayerData.m_Purchase.m_i32Index = p_num;
        Game.PlayerData.m_Purchase.m_i32LotteryType = p_type;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
    }


    //抽取每日冒险副本的奖励
    public void RequestDailyAdventureTurnOver(int p_index)
    {
        // Reuses m_i32Index for the card index and leaves m_i32LotteryType unchanged.
        Game.PlayerData.m_Purchase.m_u32CommandId = ZM_PURCHASE_COMMAND.DAILY_ADVENTURE_DROP;
        Game.PlayerData.m_Purchase.m_i32Index = p_index;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
    }

    public void RequestRefreshArenaInfo()
    {
        // Only the arena command is set before ARENA_OPERATE.
        Game.PlayerData.m_ArenaOperate.m_u32CommandId = ZM_ARENA_COMMAND.GET_INFO;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_ARENA_OPERATE);
    }

	/// <summary>
	/// 请求押镖
	/// </summary>
	public void RequestCaravanOperate(CaravanOperateCommand eCommand)
	{
		// Three caravan methods share m_kCaravanOperate. This overload sets only the command, the
		// list request also sets Begin and Num, and the id overload adds a caravan id. Fields a
		// call does not set keep earlier values.
		Game.PlayerData.m_kCaravanOperate.m_eOperateCommand = eCommand;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAR_OPERATE);
	}

	/// <summary>
	/// 请求镖车列表
	/// </summary>
	/// <param name="u16Begin"></param>
	/// <param name="u16Num"></param>
	public void RequestCaravanList(ushort u16Begin, ushort u16Num)
	{
		Game.PlayerData.m_kCaravanOperate.m_eOperateCommand = CaravanOperateCommand.CARAVAN_LIST;
		// Begin and Num are ushort, so each is limited to 0 through 65535. Both pass through
		// unchecked.
		Game.PlayerData.m_kCaravanOperate.m_u16Begin = u16Begin;
		Game.PlayerData.m_kCaravanOperate.m_u16Num = u16Num;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAR_OPERATE);
	}

	/// <summary>
	/// 请求镖车操作
	/// </summary>
	/// <param name="eCommand"></param>
	/// <param name="uiCaravanID"></param>
	public void RequestCaravanOperate(CaravanOperateCommand eCommand, uint uiCaravanID)
	{
		Game.PlayerData.m_kCaravanOperate.m_eOperateCommand = eCommand;
		Game.PlayerData.m_kCaravanOperate.m_uiCaravanID = uiCaravanID;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAR_OPERATE);
	}

	/// <summary>
	/// 风云榜战斗（查询风云榜信息）
	/// </summary>
	/// <param name="p_friend">好友姓名</param>
	public void RequestAttackArena(string p_friend)
	{
		// An arena attack sets only the command and the opponent name. The level index, campaign
		// index and mop-up flag stay as the last battle request left them.
		Game.PlayerData.m_CampaignFight.m_u32CommandId = ZM_CAMPAIGN_FIGHT_COMMAND.ARENA;
		Game.PlayerData.m_CampaignFight.m_szFightFriend = p_friend;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
	}

    /// <summary>
    /// 通过名称向服务器查询玩家详细信息
    /// </summary>
    public void RequestPlayerDetailInfo(string p_name)
    {
        // Only the name is set, with no null or empty check.
        Game.PlayerData.m_OtherRoleInfo.m_szName = p_name;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_OTHER_ROLE_INFO);
    }


	/// <summary>
	/// 查询装备属性信息
	/// </summary>
	public void RequestGetItemData(uint uiType, uint p_uitemid, int starLevel)
	{
		// uiType is written as the raw command value, and the star level passes through unchecked.
		Game.PlayerData.m_GetEquipInfo.m_u32CommandId = uiType;
		Game.PlayerData.m_GetEquipInfo.m_u32EquipId = p_uitemid;
		Game.PlayerData.m_GetEquipInfo.m_i32StarLevel = starLevel;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GET_EQUIP_INFO);
	}
	/// <summary>
	/// 请求速度大挑战排名
	/// </summary>
	public void RequestGetFastRank()
	{
		// The rank and reward queries carry no parameters; only the protocol id tells them apart.
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GET_FAST_RANK);
	}
	/// <summary>
	/// 请求攻防战排名
	/// </summary>
	public void RequestGetGuardRank()
	{
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GET_GUARD_RANK);
	}
	/// <summary>
	/// 请求无尽仙途排名
	/// </summary>
	public void RequestGetEndlessRank()
	{
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GET_ENDLESS_RANK);
	}
	/// <summary>
	/// 领取速度大挑战山河
	/// </summary>
	public void RequestGetFastReward()
	{
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_FAST_REWARD_GET);
	}

    /// <summary>
    /// Sends ZM_CID_DATA without setting any field here.
    /// </summary>
    public void RequestSaveData()
    {
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_DATA);
    } 
    #region 时装
    public void RequestOperateFashion(ZM_FASHION_OPERATE_COMMAND eCommandId, int iIndex)
    {
        // The fashion command and index go into m_FashionOperate; the index is not validated.
        Game.PlayerData.m_FashionOperate.m_u32CommandId = eCommandId;
        Game.PlayerData.m_FashionOperate.m_i32Index = iIndex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_FASHION_OPERATE);
    }
    #endregion

    #region 公会
    /// <summary>
    /// 获取公会列表
    /// </summary>
    /// <param name="iStartIndex">获取列表开始index</param>
    /// <param name="iRequsetRecruit">1 请求招募信息 默认2</param>
    public void RequestUnionList(int iStartIndex, int iRequsetRecruit)
    {
        // Guild commands are plain numbers written to m_u32CommandId, not enum values. Command 30
        // asks for a list page starting at iStartIndex, with the page size fixed at 20 in i32Num.
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 30;
        Game.PlayerData.m_UnionOperate.i32RankingStart = iStartIndex;
        Game.PlayerData.m_UnionOperate.i32Num = 20;
        Game.PlayerData.m_UnionOperate.i32RequestRecruit = iRequsetRecruit;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求创建公会（请求创建命令为0，公会名称message字段给出, 此时响应创建， 创建成功后返回创建时信息, 创建历史自己会丢弃）
    /// </summary>
    /// <param name="unionName">公会名称</param>
    public void RequestCreateUnion(string unionName)
    {
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 0;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    ///请求加入公会 请求申请加入命令为4，公会名称message字段给出,  此时响应申请， 申请成功后返回申请公会信息
    /// </summary>
    /// <param name="unionName">公会名称</param>
    public void RequestJoinUnion(string unionName)
    {
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 4;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求取消加入公会(请求取消申请命令为5，公会名称message字段给出，此时响应取消申请，取消成功会返回取消的公会信息)
    /// </summary>
    /// <param name="unionName"></param>
    public void RequestUnJoinUnion(string unionName)
    {
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 5;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

	/// <summary>
	/// 请求公会信息
	/// </summary>
	/// <param name="unionName"></param>
	public void RequestUnionInfo(string unionName)
	{
		Game.PlayerData.m_UnionOperate.m_u32CommandId = 31;
		Game.PlayerData.m_UnionOperate.szMessage = unionName;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
	}

    /// <summary>
    /// 请求修改会长信息(公会名称，公告，msg中给出)
    /// </summary>
    /// <param name="unionName"></param>
    public void RequestUnionChangeInfo(string unionName)
    {
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 3;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求修改会长信息(查看公会成员列表、查看申请的成员列表、任免，开除成员)
    /// </summary>
    /// <param name="id"></param>
    public void RequestUnionInfoOperate(ZM_UNION_OPERATE_COMMAND id)
    {
        // Casting the enum to int writes the same field that the numeric-literal methods use.
        // Commands sent this way leave szMessage as the previous guild request set it.
        Game.PlayerData.m_UnionOperate.m_u32CommandId = (int)id;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求开除工会成员(开除成员命令为12，公会名称message字段给出)
    /// </summary>
    /// <param name="unionName"></param>
    public void RequestUnionExpelMember(string unionName)
    {
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 12;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求任命会长(任免成会长命令为9，公会名称message字段给出)
    /// </summary>
    /// <param name="unionName"></param>
    public void RequestUnionAppointPresident(string unionName)
    {
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 9;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求任命副会长(任免成副会长命令为10，公会名称message字段给出)
    /// </summary>
    /// <param name="unionName">公会名称</param>
    public void RequestUnionAppointVicePresident(string unionName)
    {
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 10;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求罢免副会长
    /// </summary>
    /// <param name="unionName"></param>
    public void RequestUnionExpelVicePresident(string unionName)
    {
        // The literal 11 falls between 10 (appoint vice president) and 12 (expel member). As with
        // those, the name travels in szMessage.
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 11;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求接受申请
    /// </summary>
    /// <param name="unionName"></param>
    /// <param name="id"></param>
    public void RequestUnionJoin(string unionName, ZM_UNION_OPERATE_COMMAND id)
    {
        // Generic form that accepts any ZM_UNION_OPERATE_COMMAND together with a name; the
        // neighbouring methods hard-code their numbers.
        Game.PlayerData.m_UnionOperate.m_u32CommandId = (int)id;
        Game.PlayerData.m_UnionOperate.szMessage = unionName;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求拒绝全部申请
    /// </summary>
    public void RequestUnionResufeAll()
    {
        // Command 13 sends no name, and szMessage keeps whatever the previous guild request
        // stored.
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 13;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 请求升级公会技能
    /// </summary>
    /// <param name="unionIndex"></param>
    public void RequestUnionUpSkill(int unionIndex)
    {
        // The skill index goes into i32Num, the same field the list request uses for its page size
        // of 20. Calling one of these methods overwrites the other's value.
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 51;
        Game.PlayerData.m_UnionOperate.i32Num = unionIndex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    ///公会捐献
    /// </summary>
    public void RequestUnionDonate()
    {
        // Donation (61) sets only the command, as does the auto-recruit request (71) below.
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 61;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

    /// <summary>
    /// 一键收人
    /// </summary>
    public void RequestUnionAutoAdd()
    {
        Game.PlayerData.m_UnionOperate.m_u32CommandId = 71;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
    }

	/// <summary>
	/// 公会搜索
	/// </summary>
	public void RequestGuildSearch( string szGuildName )
	{
		// Command 20 carries the search text in szMessage.
		Game.PlayerData.m_UnionOperate.m_u32CommandId = 20;
		Game.PlayerData.m_UnionOperate.szMessage = szGuildName;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
	}

    #endregion
	/// <summary>
	/// 查询组队信息
	/// </summary>
	public void RequestTeamOperate()
	{
		// Only the id is sent; no team fields are set here.
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_TEAM_OPERATE);
	}
	#region 公会战
	public void RequestGVGInfoOperate(GVG_CHECK_INFO_COMMAND eCommandID)
	{
		// The command goes into m_kCheckGVGOperate and is the only field set.
		Game.PlayerData.m_kCheckGVGOperate.m_eCommandID = eCommandID;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GUILD_FIGHT_OPERATE);
	}
    #endregion

    #region 领取奖励
    /// <summary>
    /// 请求领取奖励
    /// </summary>
    public void RequestGetReward(ZM_GET_REWARD_COMMAND eCommandID)
	{
		// The one-argument overload leaves m_i32Index as an earlier call set it. Use the
		// two-argument form when the reward needs an index.
		Game.PlayerData.m_GetReward.m_u32CommandId = eCommandID;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GET_REWARD);
	}
    /// <summary>
    /// 请求领取奖励，带index
    /// </summary>
    public void RequestGetReward(ZM_GET_REWARD_COMMAND eCommandID, int index)
    {
        Game.PlayerData.m_GetReward.m_u32CommandId = eCommandID;
        Game.PlayerData.m_GetReward.m_i32Index = index;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GET_REWARD);
    }
    #endregion

    #region 极速夺宝
    /// <summary>
    /// 请求向上或向下换5个排名
    /// </summary>
    /// <param name="eCommand"></param>
    public void RequestReplaceRapidSnatchRank(RAPID_SNATCH_RANK_REPLACE_COMMAND eCommand)
    {
        // The enum is narrowed to short and stored in m_i16RapidSnatchRepalceCommand.
        // RequestArenaShopPurchase reuses this same field for its item index.
        Game.PlayerData.m_i16RapidSnatchRepalceCommand = (short)eCommand;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_FAST_RANKING_CHANGING);
    }
    #endregion

    #region 开服活动
    /// <summary>
    /// 兑换开服活动道具
    /// </summary>
    /// <param name="uiOsaID"></param>
    /// <param name="iIndex"></param>
    public void RequestServerActivity(uint uiOsaID, int iIndex)
    {
        // The activity id and the item index go into m_GetOsaReward unchecked.
        Game.PlayerData.m_GetOsaReward.m_u32OsaId = uiOsaID;
        Game.PlayerData.m_GetOsaReward.m_i32Index = iIndex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GET_OPEN_SERVER_ACTIVITY_PACKAGE);
    }
    #endregion

    #region 直接购买
    /// <summary>
    /// In this command-only purchase, m_i32Index and m_i32LotteryType stay as earlier purchase
    /// calls left them.
    /// </summary>
    public void RequestPurchase(ZM_PURCHASE_COMMAND eCommandId)
    {
        Game.PlayerData.m_Purchase.m_u32CommandId = eCommandId;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
    }

    public void RequestResetEliteInstance(int chapterID, int barrierID)
    {
        // The elite reset stores the chapter in m_i32Index and the barrier in m_i32LotteryType,
        // using the lottery field as a second index.
        Game.PlayerData.m_Purchase.m_u32CommandId = ZM_PURCHASE_COMMAND.RESET_ELITE_LEVEL;
        Game.PlayerData.m_Purchase.m_i32Index = chapterID;
        Game.PlayerData.m_Purchase.m_i32LotteryType = barrierID;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
    }

	public void RequestPurchase(ZM_PURCHASE_COMMAND commandId, int index)
	{
		// Same as the command-only form, except that m_i32Index is set; m_i32LotteryType is still
		// left as it was.
		Game.PlayerData.m_Purchase.m_u32CommandId = commandId;
		Game.PlayerData.m_Purchase.m_i32Index = index;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PURCHASE);
	}
    #endregion

	#region 减时间服务
	public void RequestClearCD(CooldownType eCooldown)
	{
		// The cooldown type is held directly on PlayerData rather than in a request object.
		Game.PlayerData.m_eCooldownType = eCooldown;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_CLEAR_CD);
	}
	#endregion

    #region 符石系统
    /// <summary>
    /// 将符石从装备上摘下
    /// </summary>
    /// <param name="eBagType"></param>
    /// <param name="iEquipIndex"></param>
    public void RequestRemoveRunestone(ZM_PACKAGE_TYPE eBagType, int iEquipIndex)
    {
        // Removal sets the bag and equipment index; any runestone index from an earlier inlay
        // stays in the object. The equipment index is narrowed to ushort, so 65536 would become 0.
        Game.PlayerData.m_kRunestoneOperate.m_eOperateType = RunestoneOperateType.INLAY_REMOVE;
        Game.PlayerData.m_kRunestoneOperate.m_eBagType = eBagType;
        Game.PlayerData.m_kRunestoneOperate.m_u16EquipIndex = (ushort)iEquipIndex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GOD_SEAL_OPERATE);
    }

    public void RequestInlayRunestone(ZM_PACKAGE_TYPE eBagType, int iEquipIndex, int iRunestoneIndex)
    {
        // An inlay sets the bag, equipment and runestone indices, each narrowed to ushort the same
        // way.
        Game.PlayerData.m_kRunestoneOperate.m_eOperateType = RunestoneOperateType.RUNESTONE_INLAY;
        Game.PlayerData.m_kRunestoneOperate.m_eBagType = eBagType;
        Game.PlayerData.m_kRunestoneOperate.m_u16EquipIndex = (ushort)iEquipIndex;
        Game.PlayerData.m_kRunestoneOperate.m_u16RunestoneIndex = (ushort)iRunestoneIndex;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GOD_SEAL_OPERATE);
    }

	/// <summary>
	/// 符石培育操作
	/// </summary>
	/// <param name="iRunestoneIndex"></param>
	/// <param name="u16RunestoneAttrIndex"></param>
	/// <param name="kMaterials"></param>
	public void RequestCultivateRunestone(int iRunestoneIndex, ushort u16RunestoneAttrIndex, List<ushort> kMaterials)
	{
		// Cultivation sets the runestone, attribute index and material list, and leaves the bag
		// and equipment index as before. The list is stored by reference, so later changes by the
		// caller show through.
		Game.PlayerData.m_kRunestoneOperate.m_eOperateType = RunestoneOperateType.RUNESTONE_CULTIVATE;
		Game.PlayerData.m_kRunestoneOperate.m_u16RunestoneIndex = (ushort)iRunestoneIndex;
		Game.PlayerData.m_kRunestoneOperate.m_u16RunestoneAttrIndex = u16RunestoneAttrIndex;
		Game.PlayerData.m_kRunestoneOperate.m_aCultivateMaterials = kMaterials;
		Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_GOD_SEAL_OPERATE);
	}
	#endregion

    #region 抽奖
    /// 符石打造抽卡
    public void RequestDrawLottery(LotteryCategory lotteryCategory, ushort u16LotteryType)
    {
        // The lottery staging object is created on the first draw and reused for later ones.
        if(null == Game.PlayerData.mLotteryOperate)
        {
            Game.PlayerData.mLotteryOperate = new cs_lottery_operate();
        }
        //将各项参数放入packet中
        Game.PlayerData.mLotteryOperate.lotteryCategory = lotteryCategory;
        Game.PlayerData.mLotteryOperate.u16LotteryType = u16LotteryType;

        //发送
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_LOTTERY);
    }
    #endregion

    /// <summary>
    /// 将装备吞噬回收
    /// </summary>
    public void RequestSoulSacrifice()
    {
        Game.PlayerData.m_i32SrcPackageID = ZM_PACKAGE_TYPE.ITEM;//目前只能是这个package type
        Game.PlayerData.m_i32OperateIndex = 0;//index无效，将临时背包中的装备全部吞噬
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_PACKAGE_OBJECT_RECRUIT);
    }

    #region 特权商品兑换
    /// <summary>
    /// 请求在竞技场商店购买商品
    /// </summary>
    /// <param name="index"></param>
    public void RequestArenaShopPurchase(int index)
    {
        // The shop index is narrowed to short and stored in the field named for rapid-snatch
        // commands; values above 32767 wrap.
        Game.PlayerData.m_i16RapidSnatchRepalceCommand = (short)index;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_ARENA_SHOP_BUY);
    }
    #endregion

    #region 分享及邀请赠送

    public void RequestQQShareOperate(ZM_QQ_SHARE_OPERATE operate)
    {
        // The invite operation also calls DataEyeSDK.InviteFriend before the request is sent.
        // Other operations only send.
        if(operate == ZM_QQ_SHARE_OPERATE.ZM_QQ_SHARE_OPERATE_INVITE)
        {
            DataEyeSDK.InviteFriend();
        }
        Game.PlayerData.m_qqShareOperate = operate;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_QQ_SHARE_OPERATE);
    }
    #endregion

    #region 赠送体力
    public void RequestFriendShipGift(emFriendShipGiftSubID operate, ulong roldId)
    {
        // The command and target role id are set on m_friendshipGiftRequest with no check.
        Game.PlayerData.m_friendshipGiftRequest.Command = operate;
        Game.PlayerData.m_friendshipGiftRequest.RoleId = roldId;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_FRIENDSHIP_GIFT);
    }
    #endregion

    #region 邮件处理
    public void RequestReadEmail(uint mailId)
    {
        // The mail id goes into mReadMailId with no check; RequestGetEmail likewise sets only
        // mGetMailType.
        Game.PlayerData.mReadMailId = mailId;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_MAIL_READ);
    }
    public void RequestGetEmail(uint getMailType)
    {
        Game.PlayerData.mGetMailType = getMailType;
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_MAIL_GET);
    }
    #endregion
}
