/*
 * Serializes client requests into a single reusable byte buffer. Each request is a 4-byte
 * scrambled header followed by a little-endian payload read from the shared cs_player_data object.
 * Encode resets the write cursor, looks up the handler for the packet ID in a fixed table, and
 * lets that handler append fields through the PacketU8/U16/U32/U64/String helpers. It then rejects
 * oversized payloads and writes the header, which folds in a per-call counter. Callers must fill
 * the matching cs_player_data fields before calling Encode. When CSStart.m_bSavePacket is set,
 * each finished packet is also appended to an in-memory log that CreateFile can dump to disk.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Runtime.InteropServices;
using static Game;
using System.IO;

/// <summary>
/// One encoder per player-data object: the buffer and write cursor are reused by every call, so a
/// packet must be sent or copied out before the next Encode overwrites it.
/// </summary>
public class cs_encode_packet
{
    /// <summary>
    /// Output buffer of 16384 bytes. Bytes 0..3 hold the header written last by PacketHead, and the
    /// payload starts at offset 4.
    /// </summary>
    public byte[] m_pBuffer;
    /// <summary>
    /// Write cursor and, after Encode returns, the total packet length including the 4 header
    /// bytes. Every Packet* helper writes at this offset and then advances it.
    /// </summary>
    public uint m_u32DataSize;
    /// <summary>
    /// Source of every field the handlers serialize; the encoder only reads it, apart from the
    /// state changes some handlers make to it.
    /// </summary>
    public cs_player_data m_PlayerData;
    /// <summary>
    /// Count of headers written so far. PacketHead increments it before use, so the first packet
    /// uses count 1, and its low 4 bits pick the rotation.
    /// </summary>
    public uint m_u32Index;

    /// <summary>
    /// Every handler has this shape: it appends its payload to m_pBuffer and returns OK, or PARAM
    /// when a field is too long.
    /// </summary>
    private delegate ZM_ERRORCODE FNEncodePacket();
    /// <summary>
    /// Dispatch table indexed by the numeric ZM_CPID value; null slots mark packet IDs that Encode
    /// refuses with UNKNOWN.
    /// </summary>
    private FNEncodePacket[] pOnEncodePacket;

    /// <summary>
    /// Lazily allocated 5 MB log of encoded packets, used only when packet saving is enabled.
    /// </summary>
    private byte[] totalBytes;
    /// <summary>
    /// Next free offset in totalBytes, which is also the number of logged bytes CreateFile writes.
    /// </summary>
    private uint totalIndex;

    public cs_encode_packet(cs_player_data PlayerData)
    {
        m_pBuffer = new byte[16384];
        m_PlayerData = PlayerData;
        m_u32Index = 0;
        // The table has 93 slots, so every ZM_CPID value registered below must be under 93 or the
        // assignment throws.
        pOnEncodePacket = new FNEncodePacket[93];

        for (int i = 0; i < 93; i++)
        {
            pOnEncodePacket[i] = null;
        }
#region HandleRegion
        // Several IDs share one handler when their payloads have the same layout. IDs bound to
        // Login, FastRank, ControlRequestRoles, EncodePacketVIPPrerogative or
        // EncodePacketGameRecharge get an empty body, so only the header is sent.
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_AUTH_SESSION] = AuthSession;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_AUTH_SESSION_2] = AuthSession2;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CREATE_ROLE] = CreateNewRole;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_LOGIN] = Login;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_PACKAGE_OBJECT_USE] = PackageObjectUse;
        // Use, move and recruit all send the same four 16-bit fields, so all three IDs point at
        // PackageObjectUse.
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_PACKAGE_OBJECT_MOVE] = PackageObjectUse;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_PACKAGE_OBJECT_RECRUIT] = PackageObjectUse;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_EQUIP_DECOMPOSE_OPERATE] = EquipDecomposeOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_EQUIP_LEVELUP] = EncodePacketItemUpgrade;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_EQUIP_EVOLUTION] = EncodePacketItemEvolve;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_ITEM_SELL] = ItemSell;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_EQUIP_COMPOSE] = EquipFragmentCompose;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CAMPAIGN_FIGHT] = CampaignFight;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CAMPAIGN_FIGHT_GET_REWARD] = CampaignFightGetReward;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_SEARCH] = Search;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_HORSE_OPERATE] = HorseOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_PURCHASE] = Purchase;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CHAT_OPERATE] = ChatOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_MESSAGE] = MessageOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_FIGHT_GOD_OPERATE] = FightGodInviteFriend;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GET_REWARD] = GetReward;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_ARENA_OPERATE] = ArenaOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_DATA] = Data;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_OTHER_ROLE_INFO] = OtherRoleInfo;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GET_EQUIP_INFO] = GetEquipInfo;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_ROLE_MOVE] = RoleMove;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_TASK_OPERATE] = TaskOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GET_OPEN_SERVER_ACTIVITY_PACKAGE] = GetOsaReward;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GET_RANKING] = GetRanking;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GET_FAST_RANK] = FastRank;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GET_ENDLESS_RANK] = FastRank;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CLEAR_PUASH_GOD_INVITE] = FastRank;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_STAR_POS_OPERATE] = FastRank;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_FASHION_OPERATE] = FashionOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_UNION_OPERATE] = UnionOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CONTROL_COMMAND] = ControlCommand;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_REQUEST_ROLES] = ControlRequestRoles;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_LOGIN2] = Login2;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_TEAM_OPERATE] = TeamOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GUILD_FIGHT_OPERATE] = EncodePacketGVGInfo;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CHECK_ROLE] = EncodePacketPlayerState;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_FAST_RANKING_CHANGING] = EncodePacketRapidSnatchRankRepalce;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_VIP_CONFIG] = EncodePacketVIPPrerogative;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CHARGE_LIST] = EncodePacketGameRecharge;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CLEAR_CD] = EncodePacketClearCD;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_QQ_SHARE_OPERATE] = EncodePacketQQShareOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_USE_FRAGMENT_FIRST] = EncodePacketPriorUniversalFrag;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GOD_SEAL_OPERATE] = EncodePacketRunestoneOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GET_GUARD_RANK] = FastRank;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_CAR_OPERATE] = EncodePacketCaravanOperate;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_LOTTERY] = EncodePacketLottery;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_TSS_DATA] = EncodePacketTssData;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_GET_HORSE_ENDLESS_RANK] = FastRank;
        // Shares the single command-byte layout used for ZM_CID_FAST_RANKING_CHANGING.
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_ARENA_SHOP_BUY] = EncodePacketRapidSnatchRankRepalce;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_FRIENDSHIP_GIFT] = EncodePacketFriendshipGift;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_SET_POINT] = EncodePacketSetPoint;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_RMB_QUERY] = EncodeQueryRmb;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_PLATFORM_VIP_QUERY] = EncodePlatformVipQuery;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_EQUIP_STAR_UP] = EncodePacketItemRaiseStar;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_INLAY] = EncodePacketItemPlace;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_MATERIAL_MAKE] = EncodePacketMaterialEvolve;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_MAIL_READ] = EncodePacketReadMail;
        pOnEncodePacket[(uint)ZM_CPID.ZM_CID_MAIL_GET] = EncodePacketGetMail;
#endregion
    }

    /// <summary>
    /// Drops the buffer and dispatch table; any later Encode call would dereference null and throw,
    /// so this must be the last use of the object.
    /// </summary>
    public void UnInit()
    {
        m_pBuffer = null;
        pOnEncodePacket = null;
    }

    /// <summary>
    /// Takes a UInt16 but keeps only the low byte, e.g. 300 is written as 44. Callers cast larger
    /// enums and ints down to this.
    /// </summary>
    private void PacketU8(UInt16 u16Data)
    {
        m_pBuffer[m_u32DataSize] = (byte)u16Data;
        ++m_u32DataSize;
    }

    /// <summary>
    /// Little-endian: 0x1234 is stored as 34 12.
    /// </summary>
    private void PacketU16(UInt16 u16Data)
    {
        m_pBuffer[m_u32DataSize + 0] = (byte)(u16Data >> 0);
        m_pBuffer[m_u32DataSize + 1] = (byte)(u16Data >> 8);

        m_u32DataSize += 2;
    }

    /// <summary>
    /// Little-endian 32-bit write; signed values cast to UInt32 go out as two's complement, so -1
    /// becomes FF FF FF FF.
    /// </summary>
    private void PacketU32(UInt32 u16Data)
    {
        m_pBuffer[m_u32DataSize + 0] = (byte)(u16Data >> 0);
        m_pBuffer[m_u32DataSize + 1] = (byte)(u16Data >> 8);
        m_pBuffer[m_u32DataSize + 2] = (byte)(u16Data >> 16);
        m_pBuffer[m_u32DataSize + 3] = (byte)(u16Data >> 24);

        m_u32DataSize += 4;
    }

    /// <summary>
    /// Little-endian 64-bit write, lowest byte first, used for role and player IDs and a few wide
    /// stats.
    /// </summary>
    private void PacketU64(UInt64 u16Data)
    {
        m_pBuffer[m_u32DataSize + 0] = (byte)(u16Data >> 0);
        m_pBuffer[m_u32DataSize + 1] = (byte)(u16Data >> 8);
        m_pBuffer[m_u32DataSize + 2] = (byte)(u16Data >> 16);
        m_pBuffer[m_u32DataSize + 3] = (byte)(u16Data >> 24);
        m_pBuffer[m_u32DataSize + 4] = (byte)(u16Data >> 32);
        m_pBuffer[m_u32DataSize + 5] = (byte)(u16Data >> 40);
        m_pBuffer[m_u32DataSize + 6] = (byte)(u16Data >> 48);
        m_pBuffer[m_u32DataSize + 7] = (byte)(u16Data >> 56);

        m_u32DataSize += 8;
    }

    /// <summary>
    /// Builds the header from the packet ID in the low 16 bits and the full length in the high 16
    /// bits. It rotates that 32-bit value left by an odd amount from 1 to 31, adds the amount, and
    /// stores the bytes in the order 1,3,0,2. Because the length is part of the header, this must
    /// run after the payload is complete.
    /// </summary>
    private void PacketHead(UInt16 u16PacketID)
    {
        m_u32Index++;
        // The length here includes the 4 header bytes, because Encode starts the cursor at 4;
        // Encode's 7168-byte cap keeps it within 16 bits.
        UInt64 u16Head = u16PacketID + (m_u32DataSize << 16);
        // Example: with m_u32Index 1, the roll is (1&15)*2+1 = 3; with index 16 the roll is 1
        // again, so the pattern repeats every 16 packets.
        int u32Roll = ((int)((m_u32Index) & 15) * 2) + 1;
        // The value is under 2^32, so the left shift plus the right shift by 32-roll gives a
        // 32-bit left rotation in the low 32 bits. Example: ID 5, length 10 gives 0x000A0005,
        // which rotated by 3 is 0x00500028.
        u16Head = (u16Head << u32Roll) | (u16Head >> (32 - u32Roll));
        // Continuing the example: 0x00500028 + 3 = 0x0050002B.
        u16Head += (UInt64)u32Roll;

        // Only the low 32 bits are stored, in byte order 1,3,0,2; the example 0x0050002B becomes
        // 00 00 2B 50.
        m_pBuffer[0] = (byte)(u16Head >> 8);
        m_pBuffer[1] = (byte)(u16Head >> 24);
        m_pBuffer[2] = (byte)(u16Head >> 0);
        m_pBuffer[3] = (byte)(u16Head >> 16);
    }

    /// <summary>
    /// Writes a one-byte length prefix then the raw bytes. The prefix keeps only the low 8 bits of
    /// u16Size, so callers check the length is under 256 before calling.
    /// </summary>
    private void PacketBytes(byte[] szData, UInt16 u16Size)
    {
        m_pBuffer[m_u32DataSize] = (byte)u16Size;
        m_u32DataSize++;
        System.Array.Copy(szData, 0, m_pBuffer, m_u32DataSize, u16Size);
        m_u32DataSize += u16Size;
    }

    /// <summary>
    /// Short string: one length byte plus UTF-8 bytes, e.g. "abc" becomes 03 61 62 63. Null and
    /// strings of 256 or more UTF-8 bytes are both sent as a single 0, the same as an empty string.
    /// </summary>
    private void PacketString(string szString)
    {
        if (szString == null)
        {
            PacketU8(0);
            return;
        }
        byte[] szData = Encoding.UTF8.GetBytes(szString);
        UInt16 u16Size = (UInt16)szData.Length;
        // The limit applies to encoded bytes, not characters, so a multi-byte UTF-8 string hits it
        // sooner than its Length suggests.
        if (u16Size >= 256)
        {
            PacketU8(0);
            return;
        }
        PacketBytes(szData, u16Size);
    }

    /// <summary>
    /// Long string: 4-byte little-endian length plus UTF-8 bytes. Null, or more than 16384 encoded
    /// bytes, is sent as a zero length with no data.
    /// </summary>
    private void PacketLongString(string szString)
    {
        if (szString == null)
        {
            PacketU32(0);
            return;
        }
        byte[] szData = Encoding.UTF8.GetBytes(szString);
        UInt32 u16Size = (UInt32)szData.Length;
        if (u16Size > 16384)
        {
            PacketU32(0);
            return;
        }
        m_pBuffer[m_u32DataSize + 0] = (byte)(u16Size);
        m_pBuffer[m_u32DataSize + 1] = (byte)(u16Size >> 8);
        m_pBuffer[m_u32DataSize + 2] = (byte)(u16Size >> 16);
        m_pBuffer[m_u32DataSize + 3] = (byte)(u16Size >> 24);
        m_u32DataSize += 4;
        System.Array.Copy(szData, 0, m_pBuffer, m_u32DataSize, u16Size);
        m_u32DataSize += u16Size;
    }

    /// <summary>
    /// Sends the account and password as two short strings and marks the start state as LOGINING.
    /// If either encodes to 256 or more bytes it returns PARAM before writing anything.
    /// </summary>
    public ZM_ERRORCODE AuthSession()
    {
        byte[] szAccount = Encoding.UTF8.GetBytes(m_PlayerData.m_szAccount);
        byte[] szPassword = Encoding.UTF8.GetBytes(m_PlayerData.m_szPassword);
        UInt16 u16AccountSize = (UInt16)szAccount.Length;
        UInt16 u16PasswordSize = (UInt16)szPassword.Length;
        // This check runs before any write, so a rejected call leaves no partial fields; Encode
        // would drop them anyway by resetting the cursor.
        if (u16AccountSize >= 256 || u16PasswordSize >= 256)
        {
            return ZM_ERRORCODE.PARAM;
        }

        PacketBytes(szAccount, u16AccountSize);
        PacketBytes(szPassword, u16PasswordSize);
        m_PlayerData.m_csStart.m_State = ZM_STATE.LOGINING;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Second-stage authentication: version numbers, session strings, device ID, platform byte and
    /// server ID, in that order. It also moves the start state to LOGINING.
    /// </summary>
    public ZM_ERRORCODE AuthSession2()
    {
        // A version such as "1.2.3" is split into parts; each part becomes its own 32-bit field
        // after a one-byte part count.
        string[] szVersion = config.version.Split('.');
        uint[] szPacketVersion = new uint[szVersion.Length];
        for (int i = 0; i < szVersion.Length; i++)
        {
            try
            {
                // A part that is not a valid unsigned number, e.g. "x" in "1.2.x", is logged and
                // sent as 0, giving 3 parts: 1, 2, 0.
                szPacketVersion[i] = UInt32.Parse(szVersion[i]);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("cs_encode::AuthSession2 has exception, error:" + e.Message);
                szPacketVersion[i] = 0;
            }
        }
        PacketU8((UInt16)szPacketVersion.Length);
        for (int i = 0; i < szPacketVersion.Length; i++)
        {
            PacketU32(szPacketVersion[i]);
        }

        PacketString(Game.CSStart.m_uid);
        // The session UTC is sent as its decimal text form, not as a number.
        PacketString(Game.CSStart.m_authSessionUTC.ToString());
        PacketString(Game.CSStart.m_authSessionSign);
        // Without device info the literal "0" is sent in place of the device ID, so the field is
        // never omitted.
        if (cs_start.m_deviceBaseInfo != null)
        {
            PacketString(cs_start.m_deviceBaseInfo.device_id);
        }
        else
        {
            PacketString("0");
            Debuger.Log("ZM_ERRORCODE AuthSession2, null m_deviceBaseInfo");
        }

        // Platform byte: 1 on Android, 0 on iPhone and on every other platform.
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            PacketU8(1);
        }
        else if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PacketU8(0);
        }
        else
        {
            PacketU8(0);
        }
        PacketU32((UInt32)Game.CSStart.m_serverId);
        m_PlayerData.m_csStart.m_State = ZM_STATE.LOGINING;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Role creation payload: career, gender and name, then the same social, client and device
    /// description block that Login2 sends. The difference is that this one carries the register
    /// channel rather than the install channel. Any PARAM return leaves a partly filled buffer,
    /// which Encode discards without writing a header.
    /// </summary>
    public ZM_ERRORCODE CreateNewRole()
    {
        byte[] szRoleName = Encoding.UTF8.GetBytes(m_PlayerData.m_szRoleName);

        UInt16 u16RoleNameSize;
        UInt16 u16Career = m_PlayerData.m_u16Career;
        UInt16 u16Gender = m_PlayerData.m_u16Gender;


        u16RoleNameSize = (UInt16)szRoleName.Length;
        // The name limit of 256 comes from PacketBytes' one-byte length prefix.
        if (u16RoleNameSize >= 256)
        {
            return ZM_ERRORCODE.PARAM;
        }

        PacketU16(u16Career);
        PacketU16(u16Gender);
        PacketBytes(szRoleName, u16RoleNameSize);

        // Social type is 2 for QQ, 1 for WX and 3 for GUEST, and only under the msdk channel. Any
        // other channel or login type sends 0.
        UInt16 u16SocialType = 0;
        if (config.channel == CHANNEL_TYPES.msdk)
        {
            if (m_PlayerData.m_csStart.MsdkLoginType == MSDK_LOGIN_TYPE.QQ)
            {
                u16SocialType = 2;
            }
            else if (m_PlayerData.m_csStart.MsdkLoginType == MSDK_LOGIN_TYPE.WX)
            {
                u16SocialType = 1;
            }
            else if (m_PlayerData.m_csStart.MsdkLoginType == MSDK_LOGIN_TYPE.GUEST)
            {
                u16SocialType = 3;
            }
        }

        // Client type is 0 on iPhone and 1 for everything else, the reverse of the Android flag
        // used in AuthSession2.
        UInt16 u16ClientType = (Application.platform == RuntimePlatform.IPhonePlayer) ? (UInt16)0 : (UInt16)1;
        UInt16 u16Operator = 0;
        try
        {
            // The provider text must parse as a 16-bit number. If it does not, the exception is
            // logged and the operator stays 0, so role creation still goes ahead.
            u16Operator = UInt16.Parse(cs_start.m_TLogBaseInfo.Provider);
        }
        catch (Exception)
        {
            Debuger.Log("Parse Tele Operator failed On CreateNewRole, Provider:" + cs_start.m_TLogBaseInfo.Provider);
        }

        PacketU16(u16SocialType);
        PacketU16(u16ClientType);
        PacketU16(u16Operator);

        PacketU32(Game.CSStart.m_u32RegisterChannel);

        // The version name is the fixed "1.0" here, not config.version.
        String versionName = "1.0";
        String osversion = cs_start.m_TLogBaseInfo.OsVersion;
        String devicemodel = cs_start.m_TLogBaseInfo.DeviceModel;
        String networktype = cs_start.m_TLogBaseInfo.NetworkType;

        byte[] szVersionName = Encoding.UTF8.GetBytes(versionName);
        byte[] szOs = Encoding.UTF8.GetBytes(osversion);
        byte[] szDeviceModel = Encoding.UTF8.GetBytes(devicemodel);
        byte[] szNetworkType = Encoding.UTF8.GetBytes(networktype);
        UInt16 u16VversionSize = (UInt16)szVersionName.Length;
        UInt16 u16OsSize = (UInt16)szOs.Length;
        UInt16 u16DeviceModelSize = (UInt16)szDeviceModel.Length;
        UInt16 u16NetworkTypeSize = (UInt16)szNetworkType.Length;
        // Version, OS and device model must be under 64 bytes, while network type may be exactly
        // 64; anything longer aborts with PARAM.
        if (u16VversionSize >= 64 || u16OsSize >= 64 || u16DeviceModelSize >= 64 || u16NetworkTypeSize > 64)
        {
            return ZM_ERRORCODE.PARAM;
        }
        PacketBytes(szVersionName, u16VversionSize);
        PacketBytes(szOs, u16OsSize);
        PacketBytes(szDeviceModel, u16DeviceModelSize);
        PacketBytes(szNetworkType, u16NetworkTypeSize);
        // Width and height are truncated to 16 bits, and density is widened to a 64-bit field.
        UInt16 widthPixels = (UInt16)cs_start.m_TLogBaseInfo.widthPixels;
        UInt16 heightPixels = (UInt16)cs_start.m_TLogBaseInfo.heightPixels;
        UInt64 densityDpi = (UInt64)cs_start.m_TLogBaseInfo.densityDpi;
        PacketU16(widthPixels);
        PacketU16(heightPixels);
        PacketU64(densityDpi);
        String cpuInfo = cs_start.m_TLogBaseInfo.CPUInfo;
        byte[] szcpuInfo = Encoding.UTF8.GetBytes(cpuInfo);
        UInt16 u16CpuInfoSize = (UInt16)szcpuInfo.Length;
        if (u16CpuInfoSize >= 64)
        {
            return ZM_ERRORCODE.PARAM;
        }
        PacketBytes(szcpuInfo, u16CpuInfoSize);
        // Total memory is truncated to 16 bits, so values of 65536 or more wrap.
        UInt16 u16TotalMemory = (UInt16)cs_start.m_TLogBaseInfo.TotalMemory;
        PacketU16(u16TotalMemory);
        String rendererName = cs_start.m_TLogBaseInfo.RendererName;
        string rendererVersion = cs_start.m_TLogBaseInfo.RendererVersion;
        string deviceId = cs_start.m_TLogBaseInfo.DeviceId;
        string providerIMEI = cs_start.m_TLogBaseInfo.ProviderIMEI;
        string macId = cs_start.m_TLogBaseInfo.MacId;
        byte[] szrendererName = Encoding.UTF8.GetBytes(rendererName);
        byte[] szrendererVersion = Encoding.UTF8.GetBytes(rendererVersion);
        byte[] szdeviceId = Encoding.UTF8.GetBytes(deviceId);
        byte[] szproviderIMEI = Encoding.UTF8.GetBytes(providerIMEI);
        byte[] szmarcId = Encoding.UTF8.GetBytes(macId);
        UInt16 u16rendererNameSize = (UInt16)szrendererName.Length;
        UInt16 u16rendererVersionSize = (UInt16)szrendererVersion.Length;
        UInt16 u16deviceIdSize = (UInt16)szdeviceId.Length;
        UInt16 u16providerIMEISize = (UInt16)szproviderIMEI.Length;
        UInt16 u16macIdSize = (UInt16)szmarcId.Length;
        // Each of these five strings must be under 64 bytes. They are all checked before any of
        // them is written, so on failure none of this group is in the buffer.
        if (u16rendererNameSize >= 64 || u16rendererVersionSize >= 64 || u16deviceIdSize >= 64 || u16providerIMEISize >= 64 || u16macIdSize >= 64)
        {
            return ZM_ERRORCODE.PARAM;
        }
        PacketBytes(szrendererName, u16rendererNameSize);
        PacketBytes(szrendererVersion, u16rendererVersionSize);
        PacketBytes(szdeviceId, u16deviceIdSize);
        PacketBytes(szproviderIMEI, u16providerIMEISize);
        PacketBytes(szmarcId, u16macIdSize);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Sends a header-only packet; the request carries no fields.
    /// </summary>
    public ZM_ERRORCODE Login()
    {
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Login with an existing role: the 64-bit role ID, then the same device description block as
    /// CreateNewRole. It differs in using TryParse for the operator and sending the install
    /// channel.
    /// </summary>
    public ZM_ERRORCODE Login2()
    {
        PacketU64(m_PlayerData.m_u64RoleId);
        UInt16 u16SocialType = 0;
        if (config.channel == CHANNEL_TYPES.msdk)
        {
            if (m_PlayerData.m_csStart.MsdkLoginType == MSDK_LOGIN_TYPE.QQ)
            {
                u16SocialType = 2;
            }
            else if (m_PlayerData.m_csStart.MsdkLoginType == MSDK_LOGIN_TYPE.WX)
            {
                u16SocialType = 1;
            }
            else if (m_PlayerData.m_csStart.MsdkLoginType == MSDK_LOGIN_TYPE.GUEST)
            {
                u16SocialType = 3;
            }
        }

        UInt16 u16ClientType = (Application.platform == RuntimePlatform.IPhonePlayer) ? (UInt16)0 : (UInt16)1;
        UInt16 u16Operator = 0;
        // TryParse sets the operator to 0 on failure without throwing, giving the same result as
        // CreateNewRole's catch.
        UInt16.TryParse(cs_start.m_TLogBaseInfo.Provider, out u16Operator);
        PacketU16(u16SocialType);
        PacketU16(u16ClientType);
        PacketU16(u16Operator);
        PacketU32(Game.CSStart.m_u32InstallChannel);


        String versionName = "1.0";
        String osversion = cs_start.m_TLogBaseInfo.OsVersion;
        String devicemodel = cs_start.m_TLogBaseInfo.DeviceModel;
        String networktype = cs_start.m_TLogBaseInfo.NetworkType;

        byte[] szVersionName = Encoding.UTF8.GetBytes(versionName);
        byte[] szOs = Encoding.UTF8.GetBytes(osversion);
        byte[] szDeviceModel = Encoding.UTF8.GetBytes(devicemodel);
        byte[] szNetworkType = Encoding.UTF8.GetBytes(networktype);
        UInt16 u16VversionSize = (UInt16)szVersionName.Length;
        UInt16 u16OsSize = (UInt16)szOs.Length;
        UInt16 u16DeviceModelSize = (UInt16)szDeviceModel.Length;
        UInt16 u16NetworkTypeSize = (UInt16)szNetworkType.Length;
        if (u16VversionSize >= 64 || u16OsSize >= 64 || u16DeviceModelSize >= 64 || u16NetworkTypeSize > 64)
        {
            return ZM_ERRORCODE.PARAM;
        }
        PacketBytes(szVersionName, u16VversionSize);
        PacketBytes(szOs, u16OsSize);
        PacketBytes(szDeviceModel, u16DeviceModelSize);
        PacketBytes(szNetworkType, u16NetworkTypeSize);

        UInt16 widthPixels = (UInt16)cs_start.m_TLogBaseInfo.widthPixels;
        UInt16 heightPixels = (UInt16)cs_start.m_TLogBaseInfo.heightPixels;
        UInt64 densityDpi = (UInt64)cs_start.m_TLogBaseInfo.densityDpi;
        PacketU16(widthPixels);
        PacketU16(heightPixels);
        PacketU64(densityDpi);

        String cpuInfo = cs_start.m_TLogBaseInfo.CPUInfo;
        byte[] szcpuInfo = Encoding.UTF8.GetBytes(cpuInfo);
        UInt16 u16CpuInfoSize = (UInt16)szcpuInfo.Length;
        if (u16CpuInfoSize >= 64)
        {
            return ZM_ERRORCODE.PARAM;
        }
        PacketBytes(szcpuInfo, u16CpuInfoSize);

        UInt16 u16TotalMemory = (UInt16)cs_start.m_TLogBaseInfo.TotalMemory;
        PacketU16(u16TotalMemory);

        String rendererName = cs_start.m_TLogBaseInfo.RendererName;
        string rendererVersion = cs_start.m_TLogBaseInfo.RendererVersion;
        string deviceId = cs_start.m_TLogBaseInfo.DeviceId;
        string providerIMEI = cs_start.m_TLogBaseInfo.ProviderIMEI;
        string macId = cs_start.m_TLogBaseInfo.MacId;
        byte[] szrendererName = Encoding.UTF8.GetBytes(rendererName);
        byte[] szrendererVersion = Encoding.UTF8.GetBytes(rendererVersion);
        byte[] szdeviceId = Encoding.UTF8.GetBytes(deviceId);
        byte[] szproviderIMEI = Encoding.UTF8.GetBytes(providerIMEI);
        byte[] szmarcId = Encoding.UTF8.GetBytes(macId);
        UInt16 u16rendererNameSize = (UInt16)szrendererName.Length;
        UInt16 u16rendererVersionSize = (UInt16)szrendererVersion.Length;
        UInt16 u16deviceIdSize = (UInt16)szdeviceId.Length;
        UInt16 u16providerIMEISize = (UInt16)szproviderIMEI.Length;
        UInt16 u16macIdSize = (UInt16)szmarcId.Length;
        if (u16rendererNameSize >= 64 || u16rendererVersionSize >= 64 || u16deviceIdSize >= 64 || u16providerIMEISize >= 64 || u16macIdSize >= 64)
        {
            return ZM_ERRORCODE.PARAM;
        }
        PacketBytes(szrendererName, u16rendererNameSize);
        PacketBytes(szrendererVersion, u16rendererVersionSize);
        PacketBytes(szdeviceId, u16deviceIdSize);
        PacketBytes(szproviderIMEI, u16providerIMEISize);
        PacketBytes(szmarcId, u16macIdSize);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Four 16-bit fields: source package and slot, then destination package and slot; IDs without
    /// a destination still send those two fields.
    /// </summary>
    public ZM_ERRORCODE PackageObjectUse()
    {
        PacketU16((UInt16)m_PlayerData.m_i32SrcPackageID);
        PacketU16((UInt16)m_PlayerData.m_i32OperateIndex);
        PacketU16((UInt16)m_PlayerData.m_i32DstPackageID);
        PacketU16((UInt16)m_PlayerData.m_i32OperateDstIndex);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Equip level-up: target package, slot and an evolution byte, then a material list whose
    /// layout depends on the target package.
    /// </summary>
    public ZM_ERRORCODE EncodePacketItemUpgrade()
    {
        PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstPackageID);
        PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstObjIndex);
        PacketU8((UInt16)m_PlayerData.m_EquipLevelup.m_i32GetEvolutionDst);
        // For ITEM or CHAR_EQUIP targets the list is a 32-bit count followed by one-byte index and
        // 16-bit count pairs. Every other target sends a 16-bit count and 16-bit indices only.
        if (m_PlayerData.m_EquipLevelup.m_i32DstPackageID == ZM_PACKAGE_TYPE.ITEM ||
            m_PlayerData.m_EquipLevelup.m_i32DstPackageID == ZM_PACKAGE_TYPE.CHAR_EQUIP)
        {
            PacketU32((UInt32)m_PlayerData.m_EquipLevelup.m_i32SrcObjNum);
            // The loop reads m_i32SrcObjNum entries, so both arrays must hold at least that many
            // elements.
            for (int i = 0; i < m_PlayerData.m_EquipLevelup.m_i32SrcObjNum; ++i)
            {
                PacketU8((UInt16)m_PlayerData.m_EquipLevelup.m_pi32SrcObjIndex[i]);
                PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_pi32SrcObjCount[i]);
            }
        }
        else
        {
            PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32SrcObjNum);
            for (int i = 0; i < m_PlayerData.m_EquipLevelup.m_i32SrcObjNum; ++i)
            {
                PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_pi32SrcObjIndex[i]);
            }
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Evolution reuses the level-up fields but sends only the target and the evolution byte, with
    /// no material list.
    /// </summary>
    public ZM_ERRORCODE EncodePacketItemEvolve()
    {
        PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstPackageID);
        PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstObjIndex);
        PacketU8((UInt16)m_PlayerData.m_EquipLevelup.m_i32GetEvolutionDst);
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE EncodePacketItemRaiseStar()
    {
        // DstPackageId
        PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstPackageID);
        // DstObjIndex
        PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstObjIndex);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Inlay: target package and slot, a one-byte count, then one byte per source slot index.
    /// </summary>
    public ZM_ERRORCODE EncodePacketItemPlace()
    {
        // DstPackageId
        PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstPackageID);
        // DstObjIndex
        PacketU16((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstObjIndex);
        // SrcNum
        PacketU8((UInt16)m_PlayerData.m_EquipLevelup.m_i32SrcObjNum);
        // SrcObjIndex
        for (int i = 0; i < m_PlayerData.m_EquipLevelup.m_i32SrcObjNum; ++i)
        {
            PacketU8((UInt16)m_PlayerData.m_EquipLevelup.m_pi32SrcObjIndex[i]);
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Only the destination index, as a single byte.
    /// </summary>
    public ZM_ERRORCODE EncodePacketMaterialEvolve()
    {
        // DstObjIndex
        PacketU8((UInt16)m_PlayerData.m_EquipLevelup.m_i32DstObjIndex);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Mail ID as a full 32-bit value.
    /// </summary>
    public ZM_ERRORCODE EncodePacketReadMail()
    {
        PacketU32(m_PlayerData.mReadMailId);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE EncodePacketGetMail()
    {
        PacketU8((UInt16)m_PlayerData.mGetMailType);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Package ID, a 16-bit item count, then a 16-bit index and 16-bit quantity for each item sold.
    /// </summary>
    public ZM_ERRORCODE ItemSell()
    {
        PacketU16((UInt16)m_PlayerData.m_ItemSell.m_i32PackageID);
        PacketU16((UInt16)m_PlayerData.m_ItemSell.m_i32ObjNum);

        for (int i = 0; i < m_PlayerData.m_ItemSell.m_i32ObjNum; ++i)
        {
            PacketU16((UInt16)m_PlayerData.m_ItemSell.m_pi32ObjIndex[i]);
            PacketU16((UInt16)m_PlayerData.m_ItemSell.m_pi32ObjCount[i]);
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Fragment index, then the m_i32FragmentFirst value, both as 16-bit fields.
    /// </summary>
    public ZM_ERRORCODE EquipFragmentCompose()
    {
        PacketU16((UInt16)m_PlayerData.m_EquipCompose.m_i32FragmentIndex);
        PacketU16((UInt16)m_PlayerData.m_EquipCompose.m_i32FragmentFirst);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, source package and slot, then a bitmask of the five exchange choices.
    /// </summary>
    public ZM_ERRORCODE EquipDecomposeOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_EquipDecompose.m_u32CommandId);
        PacketU16((UInt16)m_PlayerData.m_EquipDecompose.m_i32SrcPackageID);
        PacketU16((UInt16)m_PlayerData.m_EquipDecompose.m_i32SrcObjIndex);

        int index;

        int flags = 0;
        // Bit i is set when choice i is true, e.g. true,false,true,false,false gives 0b00101 = 5,
        // which fits the single byte written.
        for (index = 0; index < 5; ++index)
        {
            if (m_PlayerData.m_EquipDecompose.m_pblExchange[index])
            {
                flags |= (1 << (index & 31));
            }
        }
        PacketU8((UInt16)flags);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Campaign fight request: command, campaign and level bytes, a command-specific extra, the
    /// friend name and the client time.
    /// </summary>
    public ZM_ERRORCODE CampaignFight()
    {
        // Clears the in-battle flag as soon as the request is encoded, even if Encode later
        // rejects the packet.
        Game.CSStart.IsInBattle = false;

        PacketU8((UInt16)m_PlayerData.m_CampaignFight.m_u32CommandId);
        PacketU8((UInt16)m_PlayerData.m_CampaignFight.m_i32CampaignIndex);
        PacketU8((UInt16)m_PlayerData.m_CampaignFight.m_i32LevelIndex);

        // Only NORMAL and ELITE add a mop-up byte. The GOD, GODDESS and GUILD_FIGHT cases only
        // report to DataEyeSDK and add nothing to the packet, and other commands add nothing
        // either.
        switch (m_PlayerData.m_CampaignFight.m_u32CommandId)
        {
            case ZM_CAMPAIGN_FIGHT_COMMAND.NORMAL:
            case ZM_CAMPAIGN_FIGHT_COMMAND.ELITE:
            {
                PacketU8((UInt16)(m_PlayerData.m_CampaignFight.m_bMopUp ? 1 : 0));
                break;
            }
            case ZM_CAMPAIGN_FIGHT_COMMAND.GOD:
            {
                DataEyeSDK.FightGod();

                break;
            }
            case ZM_CAMPAIGN_FIGHT_COMMAND.GODDESS:
            {
                DataEyeSDK.FightGoddess();

                break;
            }
            case ZM_CAMPAIGN_FIGHT_COMMAND.GUILD_FIGHT:
            {
                DataEyeSDK.GuildFight();

                break;
            }
        }

        // A null friend name goes out as a zero length byte.
        PacketString(m_PlayerData.m_CampaignFight.m_szFightFriend);

        PacketU32(cCommon.GetClientUtc());

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Draws a 16-bit value from the shared generator and writes it. One bit of that value is
    /// forced on, or forced off when i32Flag is 111. The bit position comes from the 4-bit slice of
    /// the fight seed starting at bit i32Index. The written value is also returned so the caller
    /// can fold it into a sum.
    /// </summary>
    private UInt16 PacketFlag(csRandom vcsRandom, int i32Flag, int i32Index)
    {
        UInt32 u32Flag = (UInt32)vcsRandom.GetRandom(65536);
        // Example: seed 0xA3 with index 0 gives 3, so the mask is 1<<3 = 8. With index 4 it gives
        // 0xA, so the mask is 1<<10 = 1024.
        UInt32 u32RandomSeed = ((m_PlayerData.m_csFightData.m_u32RandomSeed >> i32Index) & 15);
        u32RandomSeed = (UInt32)(1 << (int)u32RandomSeed);

        if (i32Flag != 111)
        {
            u32Flag |= u32RandomSeed;
        }
        else
        {
            u32Flag &= ~u32RandomSeed;
        }
        
        // The full random value keeps its other 15 bits unchanged, and PacketU16 stores only its
        // low 16 bits.
        PacketU16((UInt16)u32Flag);

        return (UInt16)u32Flag;
    }

    /// <summary>
    /// Three skill ID and cooldown pairs, then nine role stats, all as 32-bit fields.
    /// </summary>
    private void EncodeBattleRoleBase(cs_c_battle_role_base BattleRoleBase)
    {
        for (int i = 0; i < 3; ++i)
        {
            PacketU32(BattleRoleBase.m_pu32RoleSkillId[i]);
            PacketU32(BattleRoleBase.m_pu32RoleSkillCd[i]);
        }
        PacketU32(BattleRoleBase.m_u32RoleAttackMax);
        PacketU32(BattleRoleBase.m_u32RoleAttackMin);
        PacketU32(BattleRoleBase.m_u32RoleHp);
        PacketU32(BattleRoleBase.m_u32RoleDefense);
        PacketU32(BattleRoleBase.m_u32RoleMp);
        PacketU32(BattleRoleBase.m_u32RoleSp);
        PacketU32(BattleRoleBase.m_u32RoleCriLevel);
        PacketU32(BattleRoleBase.m_u32RoleCriDamage);
        PacketU32(BattleRoleBase.m_u32RoleMoveSpeed);
    }

    private void EncodeBattleAttackBase(cs_c_battle_attack_base BattleAttackBase)
    {
        PacketU32(BattleAttackBase.m_u32PlayerDamageMax);
        PacketU32(BattleAttackBase.m_u32PlayerDamageMin);
        PacketU32(BattleAttackBase.m_u32PlayerCritDamageMax);
        PacketU32(BattleAttackBase.m_u32PlayerCritDamageMin);
        PacketU32(BattleAttackBase.m_u32PlayerHitCountMax);
        PacketU32(BattleAttackBase.m_u32PlayerAttackCountTotal);
        PacketU32(BattleAttackBase.m_u32PlayerAttackDamageTotal);
    }

    private void EncodeBattleHpBase(cs_c_battle_hp_base BattleHpBase)
    {
        PacketU32(BattleHpBase.m_u32Init);
        PacketU32(BattleHpBase.m_u32RecoverCount);
        PacketU32(BattleHpBase.m_u32RecoverMax);
        PacketU32(BattleHpBase.m_u32RecoverMin);
        PacketU32(BattleHpBase.m_u32RecoverTotal);
        PacketU32(BattleHpBase.m_u32ReduceCount);
        PacketU32(BattleHpBase.m_u32ReduceMax);
        PacketU32(BattleHpBase.m_u32ReduceMin);
        PacketU32(BattleHpBase.m_u32ReduceTotal);
    }

    private void EncodeBattleBufferBase(cs_c_battle_buffer_base BattleBufferBase)
    {
        PacketU32(BattleBufferBase.m_u32SkillTimeMin);
        PacketU32(BattleBufferBase.m_u32SkillTimeMax);
        PacketU32(BattleBufferBase.m_u32SkillBufferMin);
        PacketU32(BattleBufferBase.m_u32SkillBufferMax);
    }

    private void EncodeBattleBossHpBase(cs_c_battle_boss_hp_base BattleBossHpBase)
    {
        PacketU32(BattleBossHpBase.m_u32BossInitHpMax);
        PacketU32(BattleBossHpBase.m_u32BossInitHpMin);
        PacketU32(BattleBossHpBase.m_u32BossDamageMax);
        PacketU32(BattleBossHpBase.m_u32BossDamageMin);
        PacketU32(BattleBossHpBase.m_u32BossDamageTotal);
        PacketU32(BattleBossHpBase.m_u32BossInitHpTotal);
    }

    private void EncodeBattleBossAiBase(cs_c_battle_boss_ai_base BattleBossAiBase)
    {
        PacketU32(BattleBossAiBase.m_u32BossAttackCount);
        PacketU32(BattleBossAiBase.m_u32BossSkillCount);
        PacketU32(BattleBossAiBase.m_u32BossLiveTime);
        // The move amount is a float cast to an unsigned integer, so any fractional part is
        // dropped.
        PacketU32((UInt32)BattleBossAiBase.m_fBossMove);
        PacketU32(BattleBossAiBase.m_u32BossAttackMax);
        PacketU32(BattleBossAiBase.m_u32BossAttackMin);
        PacketU32(BattleBossAiBase.m_u32BossAttackTotal);
    }

    /// <summary>
    /// Sample count as one byte, then five 32-bit fields per sample; the count is supplied by the
    /// caller, not taken from the array length.
    /// </summary>
    private void EncodeBattleSkillSample(cs_c_battle_skill_sample[] pSkillSample, int i32SampleNum)
    {
        PacketU8((UInt16)i32SampleNum);
        for (int i = 0; i < i32SampleNum; ++i)
        {
            PacketU32(pSkillSample[i].m_u32Frames);
            PacketU32(pSkillSample[i].m_u32SkillId);
            PacketU32(pSkillSample[i].m_u32SkillCd);
            PacketU32(pSkillSample[i].m_u32Mp);
            PacketU32(pSkillSample[i].m_u32MpAfterCall);
        }
    }

    /// <summary>
    /// Counts the leading samples up to the first entry whose frame count is 0, or the whole array
    /// if none is 0. It then writes that count as a byte, followed by each sample's fields.
    /// </summary>
    private void EncodeBattleDamageSample(cs_c_battle_damage_sample[] pDamageSample)
    {
        int i32Index;
        int i32SampleNum;
        for (i32SampleNum = 0; i32SampleNum < pDamageSample.Length; ++i32SampleNum)
        {
            // A zero frame value ends the list, so samples after it are never sent, even if they
            // hold data.
            if (pDamageSample[i32SampleNum].m_u32Frames == 0)
            {
                break;
            }
        }
        PacketU8((UInt16)i32SampleNum);
        for (i32Index = 0; i32Index < i32SampleNum; ++i32Index)
        {
            PacketU32(pDamageSample[i32Index].m_u32Frames);
            PacketU32(pDamageSample[i32Index].m_u32Seed);
            PacketU32(pDamageSample[i32Index].m_u32PerAttackMax);
            PacketU32(pDamageSample[i32Index].m_u32PerAttackMin);
            PacketU32(pDamageSample[i32Index].m_u32PassivePerAttackMax);
            PacketU32(pDamageSample[i32Index].m_u32PassivePerAttackMin);
            PacketU32(pDamageSample[i32Index].m_u32AttackMax);
            PacketU32(pDamageSample[i32Index].m_u32AttackMin);
            PacketU32(pDamageSample[i32Index].m_u32AttackFightProb);
            PacketU32(pDamageSample[i32Index].m_u32PerDefense);
            PacketU32(pDamageSample[i32Index].m_u32PassivePerDefense);
            PacketU32(pDamageSample[i32Index].m_u32Defense);
            PacketU32(pDamageSample[i32Index].m_u32DefenseFightProb);
            PacketU32(pDamageSample[i32Index].m_u32CritLevel);
            PacketU32(pDamageSample[i32Index].m_u32CritDamage);
            PacketU32(pDamageSample[i32Index].m_u32EnableSkillDamageFlag);
            PacketU32(pDamageSample[i32Index].m_u32SkillPerDamage);
            PacketU32(pDamageSample[i32Index].m_u32SkillDamage);
            PacketU32(pDamageSample[i32Index].m_u32PassiveSkillPerDamage);
            PacketU32(pDamageSample[i32Index].m_u32DamageProb);
            PacketU32(pDamageSample[i32Index].m_u32Damage);
            PacketU32(pDamageSample[i32Index].m_u32Distance);
            // Signed HP is sent as two's complement, so negative values stay recoverable from the
            // 32-bit field.
            PacketU32((UInt32)pDamageSample[i32Index].m_i32Hp);
            PacketU8((UInt16)pDamageSample[i32Index].m_i32DamageType);
        }
    }

    /// <summary>
    /// Fight result report: six result values, a checksum, a cheat-flag word, time and version, the
    /// encoded campaign and level, then the full battle statistics block. The field order below
    /// must match the receiver exactly.
    /// </summary>
    public ZM_ERRORCODE CampaignFightGetReward()
    {
        UInt32 u32CheckSum;
        UInt32 u32CheatFlag;
        Int32 i32Index;
        Int32 i32Checksum;
        cs_fight_result pFightResult = m_PlayerData.m_csFightResult;

        PacketU8((UInt16)pFightResult.m_i32FightResult.Get());
        PacketU32((UInt32)pFightResult.m_i32AttackCombNum.Get());
        PacketU32((UInt32)pFightResult.m_i32Hitted.Get());
        PacketU32((UInt32)pFightResult.m_i32Damage.Get());
        PacketU32((UInt32)pFightResult.m_i32WaveNum.Get());
        PacketU32((UInt32)pFightResult.m_i32Frames.Get());
        // The checksum adds the six result values and the low 3 bits of the fight seed. Example:
        // 1+20+3+500+4+1800 with seed&7 = 5 gives 2333.
        i32Checksum = (pFightResult.m_i32FightResult.Get() + pFightResult.m_i32AttackCombNum.Get() +
                       pFightResult.m_i32Hitted.Get() + pFightResult.m_i32Damage.Get() + pFightResult.m_i32WaveNum.Get() +
                       pFightResult.m_i32Frames.Get() + (int)(m_PlayerData.m_csFightData.m_u32RandomSeed & 7));
        u32CheckSum = (UInt32)i32Checksum;
        // When the recomputed sum differs from the stored m_i32CheckSum, 11 is subtracted before
        // sending; in the example that sends 2322 instead of 2333.
        if (i32Checksum != (int)pFightResult.m_i32CheckSum)
        {
            PacketU32((UInt32)(u32CheckSum - 11));
        }
        else
        {
            PacketU32(u32CheckSum);
        }

        // The generator is seeded from the fight seed with the sign bit cleared. The two
        // PacketFlag calls draw from it in sequence, so swapping them changes both written values.
        csRandom vcsRandom = new csRandom((int)m_PlayerData.m_csFightData.m_u32RandomSeed & 0x7fffffff);
        // The flag word is the seed plus the two 16-bit values PacketFlag returned, wrapping in 32
        // bits; the two values were already written on their own.
        u32CheatFlag = m_PlayerData.m_csFightData.m_u32RandomSeed;
        u32CheatFlag += PacketFlag(vcsRandom, m_PlayerData.m_csFightResult.m_i32CheatFlagModifyData, 0);
        u32CheatFlag += PacketFlag(vcsRandom, m_PlayerData.m_csFightResult.m_i32CheatFlagHook, 4);

        PacketU32(u32CheatFlag);

        PacketU32(cCommon.GetClientUtc());
        PacketString(config.version);
        // Campaign and level share one field as campaign*65536 + level, e.g. campaign 3, level 7
        // gives 196615.
        PacketU32((UInt32)(m_PlayerData.m_CampaignFightAnswer.m_i32CampaignIndex * 65536
                           + m_PlayerData.m_CampaignFightAnswer.m_i32LevelIndex));

        cs_c_battle_operate pBattleOperate = m_PlayerData.m_BattleOperate;
        PacketU16((UInt16)pBattleOperate.m_u32DeadNum);
        PacketU16((UInt16)pBattleOperate.m_u32ReviveNum);
        PacketU16((UInt16)pBattleOperate.m_u32RoleCareer);

        EncodeBattleRoleBase(pBattleOperate.m_RoleBase);

        // Total movement is a float truncated to an unsigned integer.
        PacketU32((UInt32)pBattleOperate.m_fMoveTotal);

        for (i32Index = 0; i32Index < 3; ++i32Index)
        {
            PacketU32(pBattleOperate.m_pu32CallSkillNum[i32Index]);
        }

        PacketU32(pBattleOperate.m_u32CallHorseNum);
        PacketU32(pBattleOperate.m_u32CallFriendNum);
        PacketU32(pBattleOperate.m_u32CallCatchNum);

        PacketU32(pBattleOperate.m_u32PlayerAttackCount);
        PacketU32(pBattleOperate.m_u32PlayerAttackMissCount);
        PacketU32(pBattleOperate.m_u32PlayerCritCount);
        PacketU32(pBattleOperate.m_u32PlayerDamageTotal);

        EncodeBattleAttackBase(pBattleOperate.m_NormalAttack);
        EncodeBattleAttackBase(pBattleOperate.m_Skill1Attack);
        EncodeBattleAttackBase(pBattleOperate.m_Skill2Attack);
        EncodeBattleAttackBase(pBattleOperate.m_DressSkillAttack);

        PacketU32(pBattleOperate.m_u32PlayerCatchCount);
        PacketU32(pBattleOperate.m_u32PlayerCatchDamageMax);
        PacketU32(pBattleOperate.m_u32PlayerCatchDamageMin);
        PacketU32(pBattleOperate.m_u32PlayerCatchDamageTotal);

        PacketU32(pBattleOperate.m_u32RidingCount);
        PacketU32(pBattleOperate.m_u32RidingTimeMax);
        PacketU32(pBattleOperate.m_u32RidingTimeMin);
        PacketU32(pBattleOperate.m_u32RidingTimeTotal);
        PacketU32(pBattleOperate.m_u32RidingHittedDownCount);
        PacketU32(pBattleOperate.m_u32RidingDownCount);

        EncodeBattleAttackBase(pBattleOperate.m_HorseAttack);

        EncodeBattleHpBase(pBattleOperate.m_HpBase);
        EncodeBattleHpBase(pBattleOperate.m_MpBase);
        EncodeBattleHpBase(pBattleOperate.m_SpBase);

        PacketU32(pBattleOperate.m_u32HittedCount);
        PacketU32(pBattleOperate.m_u32HittedMissCount);
        PacketU32(pBattleOperate.m_u32HpRemain);
        PacketU32(pBattleOperate.m_u32MpRemain);
        PacketU32(pBattleOperate.m_u32SpRemain);

        PacketU32(pBattleOperate.m_u32FightOffCount);
        PacketU32(pBattleOperate.m_u32FightOffCount1);
        PacketU32(pBattleOperate.m_u32FightOffCountMax);
        PacketU32(pBattleOperate.m_u32FightOffCountMin);

        // Ten riding skill ID and duration pairs, then four set-skill counts; the arrays must hold
        // at least that many entries.
        for (i32Index = 0; i32Index < 10; ++i32Index)
        {
            PacketU32(pBattleOperate.m_pu32RidingSkillId[i32Index]);
            PacketU32(pBattleOperate.m_pu32RidingSkillDuration[i32Index]);
        }
        for (i32Index = 0; i32Index < 4; ++i32Index)
        {
            PacketU32(pBattleOperate.m_u32SetSkillCount[i32Index]);
        }
        EncodeBattleBufferBase(pBattleOperate.m_SetSkill2);
        EncodeBattleBufferBase(pBattleOperate.m_SetSkill3);
        EncodeBattleBufferBase(pBattleOperate.m_SetSkill4);

        PacketU32(pBattleOperate.m_u32MonsterBornCount);
        PacketU32(pBattleOperate.m_u32MonsterDeadCount);
        PacketU32(pBattleOperate.m_u32MonsterDeadCount2);
        PacketU32(pBattleOperate.m_u32MonsterDeadUnnormalCount);
        PacketU32(pBattleOperate.m_u32BossBornCount);
        PacketU32(pBattleOperate.m_u32BossDeadCount);

        EncodeBattleBossHpBase(pBattleOperate.m_BossHp);
        EncodeBattleBossHpBase(pBattleOperate.m_MonsterHp);

        EncodeBattleBossAiBase(pBattleOperate.m_BossAi);
        EncodeBattleBossAiBase(pBattleOperate.m_MonsterAi);

        // The skill sample count is passed in, while the four damage sample lists each stop at
        // their first zero-frame entry.
        EncodeBattleSkillSample(pBattleOperate.m_pSkillSample, (int)pBattleOperate.m_u32SkillSampleNum);
        EncodeBattleDamageSample(pBattleOperate.m_pDamageSampleRoleAttack);
        EncodeBattleDamageSample(pBattleOperate.m_pDamageSampleRoleDefense);
        EncodeBattleDamageSample(pBattleOperate.m_pDamageSample1);
        EncodeBattleDamageSample(pBattleOperate.m_pDamageSample2);

        // The guild-fight value is cast and written as one byte.
        PacketU8((UInt16)pBattleOperate.m_blGuildFight);
        PacketU32((UInt32)pBattleOperate.m_i32CaptureFrames);
        PacketU32((UInt32)pBattleOperate.m_i32GameFrames);
        PacketU32((UInt32)pBattleOperate.m_i32TeamIndex);
        PacketU32((UInt32)pBattleOperate.m_i32Onwer);
        PacketU32((UInt32)pBattleOperate.m_i32BossTotalNum);
        PacketU32((UInt32)pBattleOperate.m_i32BossDeadNum);
        PacketU32((UInt32)pBattleOperate.m_i32MonsterBornNum);
        PacketU32((UInt32)pBattleOperate.m_i32MonsterTotalNum);
        PacketU32((UInt32)pBattleOperate.m_i32MonsterCurrentNum);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command, index and combination index, each as a single byte.
    /// </summary>
    public ZM_ERRORCODE Search()
    {
        PacketU8((UInt16)m_PlayerData.m_Search.m_u32CommandId);
        PacketU8((UInt16)m_PlayerData.m_Search.m_i32Index);
        PacketU8((UInt16)m_PlayerData.m_Search.m_i32CombIndex);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, plus a bitmask of the five exchange choices only for EXCHANGE_SKILL, built the
    /// same way as in EquipDecomposeOperate.
    /// </summary>
    public ZM_ERRORCODE HorseOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_Horse.m_u32CommandId);
        if (m_PlayerData.m_Horse.m_u32CommandId == ZM_HORSE_COMMAND.EXCHANGE_SKILL)
        {
            int i32Index;
            int flags = 0;
            for (i32Index = 0; i32Index < 5; ++i32Index)
            {
                if (m_PlayerData.m_Horse.m_pblExchange[i32Index])
                {
                    flags |= (1 << (i32Index & 31));
                }
            }
            PacketU8((UInt16)flags);
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, then a payload chosen by command. Commands not listed in the switch send only
    /// the command byte.
    /// </summary>
    public ZM_ERRORCODE Purchase()
    {
        PacketU8((UInt16)m_PlayerData.m_Purchase.m_u32CommandId);
        switch (m_PlayerData.m_Purchase.m_u32CommandId)
        {
            case ZM_PURCHASE_COMMAND.FRIEND_POINT:
                {
                    // FRIEND_POINT names the friend as a short string; null or over-long names
                    // become a zero length byte.
                    PacketString(m_PlayerData.m_Purchase.m_szFriend);
                    break;
                }
            case ZM_PURCHASE_COMMAND.DAILY_ADVENTURE_DROP:
            case ZM_PURCHASE_COMMAND.RESET_TEAM_LEVEL:
            case ZM_PURCHASE_COMMAND.DAILY_MEAL_ADD:
            case ZM_PURCHASE_COMMAND.EQUIP:
                {
                    PacketU8((UInt16)m_PlayerData.m_Purchase.m_i32Index);
                    break;
                }
            // These two commands send the lottery type byte after the index.
            case ZM_PURCHASE_COMMAND.RESET_ELITE_LEVEL:
            case ZM_PURCHASE_COMMAND.LOTTERY:
                {
                    PacketU8((UInt16)m_PlayerData.m_Purchase.m_i32Index);
                    PacketU8((UInt16)m_PlayerData.m_Purchase.m_i32LotteryType);
                    break;
                }
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, then the target name for every command except enabling and disabling
    /// auto-accept.
    /// </summary>
    public ZM_ERRORCODE ChatOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_ChatOperate.m_u32CommandId);
        if (m_PlayerData.m_ChatOperate.m_u32CommandId != ZM_CHAT_OPERATE_COMMAND.ENABLE_AUTO_ACCEPT &&
            m_PlayerData.m_ChatOperate.m_u32CommandId != ZM_CHAT_OPERATE_COMMAND.DISABLE_AUTO_ACCEPT)
        {
            PacketString(m_PlayerData.m_ChatOperate.m_szName);
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, a name only for PERSONAL messages, then the message text. A message of 256 or
    /// more UTF-8 bytes is sent as empty.
    /// </summary>
    public ZM_ERRORCODE MessageOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_MessageOperate.m_u32CommandId);
        if (m_PlayerData.m_MessageOperate.m_u32CommandId == ZM_MESSAGE_OPERATE_COMMAND.PERSONAL)
        {
            PacketString(m_PlayerData.m_MessageOperate.m_szName);
        }
        PacketString(m_PlayerData.m_MessageOperate.m_szMessage);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Invites friends to a fight. It sends the command, god type, level, invite count, then for
    /// each invited name its position in the friend panel followed by the name.
    /// </summary>
    public ZM_ERRORCODE FightGodInviteFriend()
    {
        PacketU8((UInt16)m_PlayerData.m_FightGodInviteFriend.m_FightCodCommand);
        PacketU8(m_PlayerData.m_FightGodInviteFriend.m_u16DemonGodType);
        PacketU8((UInt16)(m_PlayerData.m_FightGodInviteFriend.m_i32GodLevelIndex));
        // Despite the field name, this is the number of invited names and drives the loop below.
        PacketU8((UInt16)(m_PlayerData.m_FightGodInviteFriend.m_i32FriendName));

        {
            int i;
            int j;

            for (i = 0; i < m_PlayerData.m_FightGodInviteFriend.m_i32FriendName; ++i)
            {
                // Linear search of the friend panel. When a name is not found, j ends at m_i32Num,
                // so that count is sent as the index. Example: three friends and an unknown name
                // give index 3.
                for (j = 0; j < m_PlayerData.GetFriendPanel().m_i32Num; ++j)
                {
                    if (String.Compare(m_PlayerData.m_FightGodInviteFriend.m_pszName[i],
                        m_PlayerData.GetFriendPanel().m_pFriend[j].m_szName) == 0)
                    {
                        break;
                    }
                }

                PacketU8((UInt16)j);
                PacketString(m_PlayerData.m_FightGodInviteFriend.m_pszName[i]);
            }
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, then an index for three commands or the activation code string for
    /// GIFT_BY_ACTIVATION_CODE; other commands send nothing more.
    /// </summary>
    ZM_ERRORCODE GetReward()
    {
        PacketU8((UInt16)m_PlayerData.m_GetReward.m_u32CommandId);
        switch (m_PlayerData.m_GetReward.m_u32CommandId)
        {
            case ZM_GET_REWARD_COMMAND.VigorOverflowGetback:
            case ZM_GET_REWARD_COMMAND.DAILY_MEAL:
            case ZM_GET_REWARD_COMMAND.REWARD_SYSTEM:
                {
                    PacketU8((UInt16)m_PlayerData.m_GetReward.m_i32Index);
                    break;
                }
            case ZM_GET_REWARD_COMMAND.GIFT_BY_ACTIVATION_CODE:
                {
                    PacketString(m_PlayerData.m_GetReward.m_szActivationCode);
                    break;
                }
        }

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE ArenaOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_ArenaOperate.m_u32CommandId);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Four guide progress values, each truncated to 16 bits.
    /// </summary>
    public ZM_ERRORCODE Data()
    {
        PacketU16((UInt16)m_PlayerData.m_Data.m_i32GuideProgress);
        PacketU16((UInt16)m_PlayerData.m_Data.m_i32GuidePhaseCompleted);
        PacketU16((UInt16)m_PlayerData.m_Data.m_i32FightGuideProgress);
        PacketU16((UInt16)m_PlayerData.m_Data.m_i32FightGuideStep);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE OtherRoleInfo()
    {
        PacketString(m_PlayerData.m_OtherRoleInfo.m_szName);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE GetEquipInfo()
    {
        PacketU8((UInt16)m_PlayerData.m_GetEquipInfo.m_u32CommandId);
        PacketU32(m_PlayerData.m_GetEquipInfo.m_u32EquipId);
        PacketU8((UInt16)(m_PlayerData.m_GetEquipInfo.m_i32StarLevel));

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Source and destination position and speed as nine 32-bit fields; negative coordinates are
    /// sent as two's complement.
    /// </summary>
    public ZM_ERRORCODE RoleMove()
    {
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32SrcPosX);
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32SrcPosY);
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32SrcPosZ);
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32DstPosX);
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32DstPosY);
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32DstPosZ);
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32SpeedX);
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32SpeedY);
        PacketU32((UInt32)m_PlayerData.m_RoleMove.m_i32SpeedZ);

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE TaskOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_TaskOperate.m_u32CommandId);
        PacketU32(m_PlayerData.m_TaskOperate.m_u32TaskId);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// OSA ID and reward index, both truncated to 16 bits.
    /// </summary>
    public ZM_ERRORCODE GetOsaReward()
    {
        PacketU16((UInt16)m_PlayerData.m_GetOsaReward.m_u32OsaId);
        PacketU16((UInt16)m_PlayerData.m_GetOsaReward.m_i32Index);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Ranking type as a byte, start position as 16 bits, and the requested count as a byte, which
    /// caps it at 255.
    /// </summary>
    public ZM_ERRORCODE GetRanking()
    {
        PacketU8((UInt16)m_PlayerData.m_GetRanking.m_u32RankingType);
        PacketU16((UInt16)m_PlayerData.m_GetRanking.m_i32RankingStart);
        PacketU8((UInt16)m_PlayerData.m_GetRanking.m_i32Num);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Header-only request shared by the rank queries and several other IDs in the table.
    /// </summary>
    public ZM_ERRORCODE FastRank()
    {
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE FashionOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_FashionOperate.m_u32CommandId);
        PacketU16((UInt16)m_PlayerData.m_FashionOperate.m_i32Index);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, then a payload chosen by the numeric command code. Codes not listed here,
    /// including 61, send only the command byte.
    /// </summary>
    public ZM_ERRORCODE UnionOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_UnionOperate.m_u32CommandId);
        switch (m_PlayerData.m_UnionOperate.m_u32CommandId)
        {
            case 61:
                break;
            case 30:
                {
                    // Code 30 sends the ranking start and count as 32-bit values and the recruit
                    // flag as a byte.
                    PacketU32((UInt32)m_PlayerData.m_UnionOperate.i32RankingStart);
                    PacketU32((UInt32)m_PlayerData.m_UnionOperate.i32Num);
                    PacketU8((UInt16)m_PlayerData.m_UnionOperate.i32RequestRecruit);
                    break;
                }
                
            case 0:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 9:
            case 10:
            case 11:
            case 12:
            case 20:
            case 31:
                {
                    // All these codes send a single short string from szMessage.
                    PacketString(m_PlayerData.m_UnionOperate.szMessage);
                    break;
                }
            case 51:
                {
                    PacketU32((UInt32)m_PlayerData.m_UnionOperate.i32Num);
                    break;
                }

            case 71:
                {
                    // Code 71 reads from m_UnionInfo, not m_UnionOperate.
                    PacketU32((UInt32)m_PlayerData.m_UnionInfo.i32AutoAdd);
                    break;
                }
            default:
                break;
        }

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, then fields by command: codes 0 and 8 send campaign and level bytes, 1 and 2 a
    /// 32-bit team ID, and 4 and 5 a member index byte. Any other code sends nothing more.
    /// </summary>
    public ZM_ERRORCODE TeamOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_TeamOperate.m_i32CommandID);

        switch (m_PlayerData.m_TeamOperate.m_i32CommandID)
        {
            case 0:
                {
                    PacketU8((UInt16)m_PlayerData.m_TeamOperate.m_i32CampaignInx);
                    PacketU8((UInt16)m_PlayerData.m_TeamOperate.m_i32LevelInx);
                }
                break;
            case 1:
            case 2:
                PacketU32((UInt32)m_PlayerData.m_TeamOperate.m_i32TeamID);
                break;
            case 4:
            case 5:
                PacketU8((UInt16)m_PlayerData.m_TeamOperate.m_i32MemberInx);
                break;
            case 8:
                {
                    PacketU8((UInt16)m_PlayerData.m_TeamOperate.m_i32CampaignInx);
                    PacketU8((UInt16)m_PlayerData.m_TeamOperate.m_i32LevelInx);
                }
                break;
            default:
                break;
        }

        return ZM_ERRORCODE.OK;
    }
    
    /// <summary>
    /// Role check: state byte, then a one-byte entry count and entries whose type depends on the
    /// state. The by-name and by-ID cases always send a count of 1.
    /// </summary>
    public ZM_ERRORCODE EncodePacketPlayerState()
    {
        Debuger.Log("EncodePacketPlayerState, state = ZM_CHECK_ROLE_TYPE." + m_PlayerData.m_kPlayerStateInfo.m_u16State);
        PacketU8(m_PlayerData.m_kPlayerStateInfo.m_u16State);

        switch (((ZM_CHECK_ROLE_TYPE)m_PlayerData.m_kPlayerStateInfo.m_u16State))
        {
            case ZM_CHECK_ROLE_TYPE.ZM_CHECK_ROLE_TYPE_BYACCOUNT:
                {
                    // The count byte keeps only the low 8 bits of the list length, while the loop
                    // still writes every name.
                    PacketU8((UInt16)m_PlayerData.m_kPlayerStateInfo.m_msdkFriendQueryList.Length);
                    for (int i = 0; i < m_PlayerData.m_kPlayerStateInfo.m_msdkFriendQueryList.Length; i++)
                    {
                        PacketString(m_PlayerData.m_kPlayerStateInfo.m_msdkFriendQueryList[i]);
                    }
                    break;
                }
            case ZM_CHECK_ROLE_TYPE.ZM_CHECK_ROLE_TYPE_BYNAME:
                {
                    Debuger.Log("EncodePacketPlayerState, Role name = " + m_PlayerData.m_kPlayerStateInfo.m_szName);
                    PacketU8(1);
                    PacketString(m_PlayerData.m_kPlayerStateInfo.m_szName);
                    break;
                }
            // Every state other than by-account and by-name falls here and sends a single 64-bit
            // player ID.
            default:
                {
                    PacketU8(1);
                    PacketU64(m_PlayerData.m_kPlayerStateInfo.m_u64PlayerID);
                    break;
                }
        }

        return ZM_ERRORCODE.OK;
    }
    /// <summary>
    /// Sends a single command byte; used for both the ranking-change and arena-shop IDs.
    /// </summary>
    public ZM_ERRORCODE EncodePacketRapidSnatchRankRepalce()
    {

        PacketU8((UInt16)m_PlayerData.m_i16RapidSnatchRepalceCommand);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, then a 64-bit role ID for get and send, or a one-byte switch for the function
    /// setting. Other commands send only the command byte.
    /// </summary>
    public ZM_ERRORCODE EncodePacketFriendshipGift()
    {
        PacketU8((UInt16)m_PlayerData.m_friendshipGiftRequest.Command);

        if (m_PlayerData.m_friendshipGiftRequest.Command == emFriendShipGiftSubID.emFriendShipGiftGet
            || m_PlayerData.m_friendshipGiftRequest.Command == emFriendShipGiftSubID.emFriendShipGiftSendToOther)
        {
            PacketU64(m_PlayerData.m_friendshipGiftRequest.RoleId);
        }
        else if(m_PlayerData.m_friendshipGiftRequest.Command == emFriendShipGiftSubID.emFriendShipGiftFuncSet)
        {
            // The byte is 1 when donations are accepted and 0 when RefuseDonation is set.
            UInt16 shouldDonation = 1;
            if (m_PlayerData.m_friendshipGiftRequest.RefuseDonation)
                shouldDonation = 0;

            PacketU8(shouldDonation);
        }
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Two 32-bit statistics values: the set point, then the newbie step.
    /// </summary>
    public ZM_ERRORCODE EncodePacketSetPoint()
    {
        PacketU32(m_PlayerData.m_u32DataStatSetPoint);
        PacketU32(m_PlayerData.m_u32DataStatNewbieStep);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// The platform query JSON goes out with a 4-bit... 4-byte length prefix; null or over 16384
    /// bytes sends a zero length.
    /// </summary>
    public ZM_ERRORCODE EncodeQueryRmb()
    {
        PacketLongString(m_PlayerData.m_platformQueryJson);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Same payload as EncodeQueryRmb: the same m_platformQueryJson field, under a different packet
    /// ID.
    /// </summary>
    public ZM_ERRORCODE EncodePlatformVipQuery()
    {
        PacketLongString(m_PlayerData.m_platformQueryJson);
        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE EncodePacketGVGInfo()
    {
        PacketU8((UInt16)m_PlayerData.m_kCheckGVGOperate.m_eCommandID);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Command byte, then either statistics (frames, a count byte, and kill/dead pairs) for
    /// STATISTICS_DATA, or three 32-bit parameters for any other command.
    /// </summary>
    public ZM_ERRORCODE ControlCommand()
    {
        PacketU8((UInt16)m_PlayerData.m_ControlOperate.m_u32CommandId);
        if (m_PlayerData.m_ControlOperate.m_u32CommandId == ZM_CONTROL_COMMAND.STATISTICS_DATA)
        {
            PacketU32((UInt32)m_PlayerData.m_ControlOperate.m_Data.m_i32Frames);
            PacketU8((UInt16)m_PlayerData.m_ControlOperate.m_Data.m_pi32KillNum.Length);
            // The loop length comes from the kill array and indexes the dead array with the same
            // i, so m_pi32DeadNum must be at least as long.
            for (int i = 0; i < m_PlayerData.m_ControlOperate.m_Data.m_pi32KillNum.Length; ++i)
            {
                PacketU16((UInt16)m_PlayerData.m_ControlOperate.m_Data.m_pi32KillNum[i]);
                PacketU16((UInt16)m_PlayerData.m_ControlOperate.m_Data.m_pi32DeadNum[i]);
            }

        }
        else
        {
            PacketU32((UInt32)m_PlayerData.m_ControlOperate.m_i32Param1);
            PacketU32((UInt32)m_PlayerData.m_ControlOperate.m_i32Param2);
            PacketU32((UInt32)m_PlayerData.m_ControlOperate.m_i32Param3);
        }

        return ZM_ERRORCODE.OK;
    }

    public ZM_ERRORCODE ControlRequestRoles()
    {
        return ZM_ERRORCODE.OK;
    }
    
    private ZM_ERRORCODE EncodePacketVIPPrerogative()
    {
        return ZM_ERRORCODE.OK;
    }

    private ZM_ERRORCODE EncodePacketGameRecharge()
    {
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// The share operation as a byte, followed by a constant 1 byte.
    /// </summary>
    private ZM_ERRORCODE EncodePacketQQShareOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_qqShareOperate);
        PacketU8(1);
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// One byte: 1 when universal fragments should be used first, 0 otherwise.
    /// </summary>
    private ZM_ERRORCODE EncodePacketPriorUniversalFrag()
    {
        if (m_PlayerData.m_csEquipFragment.m_bPriorUniversalFrag)
        {
            PacketU8(1);
        }
        else
        {
            PacketU8(0);
        }
        return ZM_ERRORCODE.OK;
    }
    private ZM_ERRORCODE EncodePacketClearCD()
    {
        PacketU8((UInt16)m_PlayerData.m_eCooldownType);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Operation byte, then operation-specific fields. ATTR_REPLACE and ATTR_ABANDON send only the
    /// operation byte.
    /// </summary>
    private ZM_ERRORCODE EncodePacketRunestoneOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_eOperateType);
        switch (m_PlayerData.m_kRunestoneOperate.m_eOperateType)
        {
            case RunestoneOperateType.RUNESTONE_INLAY:
                PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_eBagType);
                PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_u16EquipIndex);
                PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_u16RunestoneIndex);
                break;
            case RunestoneOperateType.RUNESTONE_CULTIVATE:
                PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_u16RunestoneIndex);
                PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_u16RunestoneAttrIndex);
                // The material count byte keeps only the low 8 bits of the list count, while the
                // loop writes every material.
                PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_aCultivateMaterials.Count);
                for (int i = 0; i < m_PlayerData.m_kRunestoneOperate.m_aCultivateMaterials.Count; i++)
                {
                    PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_aCultivateMaterials[i]);
                }
                break;
            case RunestoneOperateType.ATTR_REPLACE:
                break;
            case RunestoneOperateType.ATTR_ABANDON:
                break;
            case RunestoneOperateType.INLAY_REMOVE:
                PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_eBagType);
                PacketU8((UInt16)m_PlayerData.m_kRunestoneOperate.m_u16EquipIndex);
                break;
        }
        return ZM_ERRORCODE.OK;
    }
 
    /// <summary>
    /// Command byte. START_ASSIST, START_ROB and CARAVAN_DETAIL add the caravan ID, and
    /// CARAVAN_LIST adds begin and count, each as 32-bit fields. Every other command sends only the
    /// command byte.
    /// </summary>
    private ZM_ERRORCODE EncodePacketCaravanOperate()
    {
        PacketU8((UInt16)m_PlayerData.m_kCaravanOperate.m_eOperateCommand);
        switch (m_PlayerData.m_kCaravanOperate.m_eOperateCommand)
        {
            case CaravanOperateCommand.START_ASSIST:
            case CaravanOperateCommand.START_ROB:
            case CaravanOperateCommand.CARAVAN_DETAIL:
                {
                    PacketU32(m_PlayerData.m_kCaravanOperate.m_uiCaravanID);
                }break;
            case CaravanOperateCommand.CARAVAN_REFRESH:
                break;
            case CaravanOperateCommand.START_ESCORT:
                break;
            case CaravanOperateCommand.REQUEST_ASSIST:
                break;
            case CaravanOperateCommand.SELF_CARAVAN:
                break;
            case CaravanOperateCommand.CARAVAN_PROGRESS:
                break;
            case CaravanOperateCommand.CARAVAN_REPORT:
                break;
            case CaravanOperateCommand.ESCORT_REWARD:
                break;
            case CaravanOperateCommand.ROB_REWARD:
                break;
            case CaravanOperateCommand.CARAVAN_LIST:
                {
                    PacketU32(m_PlayerData.m_kCaravanOperate.m_u16Begin);
                    PacketU32(m_PlayerData.m_kCaravanOperate.m_u16Num);
                }break;
            case CaravanOperateCommand.ENTER_CARAVAN_SCENE:
                break;
            case CaravanOperateCommand.QUIT_CARAVAN_SCENE:
                break;
        }
        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Category byte. For runestone draws it adds 1 for lottery type 0 or 10 for type 1, and
    /// nothing for other types. The request object is then cleared.
    /// </summary>
    private ZM_ERRORCODE EncodePacketLottery()
    {
        PacketU8((UInt16)m_PlayerData.mLotteryOperate.lotteryCategory);
        if (m_PlayerData.mLotteryOperate.lotteryCategory == LotteryCategory.RUNESTONE_LOTTERY)
        {
            if (m_PlayerData.mLotteryOperate.u16LotteryType == 0)
            {
                PacketU8(1);
            }
            else if (m_PlayerData.mLotteryOperate.u16LotteryType == 1)
            {
                PacketU8(10);
            }
        }

        // Consumes the request: the next lottery Encode needs a fresh mLotteryOperate, or this
        // method will dereference null.
        m_PlayerData.mLotteryOperate = null;

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// 16-bit length, then that many bytes copied with Marshal.Copy from anti_data straight into
    /// the buffer at the cursor.
    /// </summary>
    private ZM_ERRORCODE EncodePacketTssData()
    {
        PacketU16(m_PlayerData.m_TssAntiDataInfo.anti_data_len);
        Marshal.Copy(m_PlayerData.m_TssAntiDataInfo.anti_data, m_pBuffer, (int)m_u32DataSize, (int)m_PlayerData.m_TssAntiDataInfo.anti_data_len);
        m_u32DataSize += (UInt32)(m_PlayerData.m_TssAntiDataInfo.anti_data_len);

        return ZM_ERRORCODE.OK;
    }

    /// <summary>
    /// Entry point. It resets the cursor past the header, runs the registered handler, caps the
    /// size, then writes the header and optionally logs the packet. On OK the packet is
    /// m_pBuffer[0..m_u32DataSize).
    /// </summary>
    public ZM_ERRORCODE Encode(ZM_CPID PacketId)
    {
        UInt32 u32Index = (UInt32)(PacketId);
        // The cursor is reset before any check, so even a rejected call discards the previous
        // packet's length.
        m_u32DataSize = 4;
        if (u32Index > pOnEncodePacket.Length)
        {
            return ZM_ERRORCODE.UNKNOWN;
        }
        if (pOnEncodePacket[u32Index] == null)
        {
            return ZM_ERRORCODE.UNKNOWN;
        }
        // The wait indicator is shown before the handler runs, so it appears even when the handler
        // or the size check then fails.
        PublicTipPanel.ShowWaitData(PacketId);
        // A handler that fails returns early without a header; fields it already wrote stay in the
        // buffer but are overwritten by the next call.
        ZM_ERRORCODE ret = pOnEncodePacket[u32Index]();
        if (ret != ZM_ERRORCODE.OK)
        {
            return ret;
        }
        // Total length including the header must be at most 7168 bytes; larger packets are refused
        // without a header and do not advance m_u32Index.
        if (m_u32DataSize > 7168)
        {
            return ZM_ERRORCODE.PACKET_TOO_LARGE;
        }
        // Header last, because it encodes the final length; this is the only place m_u32Index
        // advances.
        PacketHead((UInt16)PacketId);
        if (CSStart.m_bSavePacket)
        {
            WriteBytesStream();
        }
        return ret;
    }

    /// <summary>
    /// Appends one record to the log: a 4-byte length of time plus packet, a 4-byte time in
    /// milliseconds, then the packet bytes.
    /// </summary>
    private void WriteBytesStream()
    {
        if(totalBytes == null)
        {
            // Allocated on first use only; the 5 MB buffer is kept for the life of the encoder.
            totalBytes = new byte[1024 * 1024 * 5];
        }
        byte[] bytes = new byte[m_u32DataSize + 8];
        WriteU32(4 + m_u32DataSize, bytes, 0);
        // The time is rebuilt from the text of Time.time: whole seconds times 1000, plus at most
        // two fraction digits scaled to milliseconds.
        string time = Time.time.ToString();
        string[] strs = time.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
        int _time;
        if (strs.Length == 2)
        {
            if (strs[1].Length >= 2)
            {
                strs[1] = strs[1].Substring(0, 2);
                // With two or more fraction digits, "12.345" keeps "34" and gives 12*1000 + 34*10
                // = 12340.
                _time = int.Parse(strs[0]) * 1000 + int.Parse(strs[1]) * 10;
            }
            else
            {
                // With one fraction digit, "12.3" gives 12*1000 + 3*100 = 12300.
                _time = int.Parse(strs[0]) * 1000 + int.Parse(strs[1]) * 100;
            }
        }
        else
        {
            // With no fraction part, "12" gives 12000.
            _time = int.Parse(strs[0]) * 1000;
        }
        WriteU32((uint)_time, bytes, 4);
        Array.Copy(m_pBuffer, 0, bytes, 8, m_u32DataSize);
        // Copies the whole record into the log at totalIndex and then advances it, so records sit
        // back to back.
        Array.Copy(bytes, 0, totalBytes, totalIndex, (int)(m_u32DataSize + 8));
        totalIndex += m_u32DataSize + 8;
    }

    /// <summary>
    /// Same little-endian layout as PacketU32, but into any array at any offset.
    /// </summary>
    private void WriteU32(UInt32 u16Data, byte[] bytes, int startIndex)
    {
        bytes[startIndex] = (byte)(u16Data >> 0);
        bytes[startIndex + 1] = (byte)(u16Data >> 8);
        bytes[startIndex + 2] = (byte)(u16Data >> 16);
        bytes[startIndex + 3] = (byte)(u16Data >> 24);

    }
    /// <summary>
    /// Writes the logged records to a fixed file path when anything has been logged. totalIndex is
    /// not reset, so a later call rewrites every record from the start.
    /// </summary>
    public void CreateFile()
    {
        if(totalIndex > 0 && totalBytes != null && totalBytes.Length > 0)
        {
            byte[] datas = new byte[totalIndex];
            Array.Copy(totalBytes, datas, totalIndex);
            File.WriteAllBytes("D://packetData.bytes",datas);
        }
    }
}
