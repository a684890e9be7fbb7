// Plain stand-in for the game's servers: the game server's side of the TCP protocol that the client's
// cs_encode_packet writes and cs_decode_packet reads. Not the game's server: a small replacement so that
// the client's own code can run.
//   client → server: a 4-byte header, then the little-endian body. The header hides the packet id and the
//     frame's total size (header included): n counts the connection's packets from 1,
//     r = (n & 15) * 2 + 1, x = id | (size << 16), h = rotl32(x, r) + r, bytes [h>>8, h>>24, h, h>>16].
//   server → client: u16 total size (header included), u16 packet id, then the body.
//   Body values: u8/u16/u32/u64 little-endian, strings as a u8 length and UTF-8 bytes (empty: length 0),
//   long strings as a u32 length, binary blocks as a u16 length.
using System;
using System.Collections.Generic;
using System.Text;

namespace ZM.GameServer
{
    /// <summary>Client → server packet ids: the game's ZM_CPID, same names and numbers.</summary>
    public enum Cid : ushort
    {
        ZM_CID_AUTH_SESSION = 0,
        ZM_CID_AUTH_SESSION_2 = 1,
        ZM_CID_CREATE_ROLE = 2,
        ZM_CID_LOGIN = 3,
        ZM_CID_RANDOM_NAME = 4,
        ZM_CID_PACKAGE_OBJECT_USE = 5,
        ZM_CID_PACKAGE_OBJECT_MOVE = 6,
        ZM_CID_PACKAGE_OBJECT_MOVE_TEST = 7,
        ZM_CID_PACKAGE_OBJECT_DISCARD = 8,
        ZM_CID_PACKAGE_OBJECT_ENHANCE = 9,
        ZM_CID_PACKAGE_OBJECT_LEVELUP = 10,
        ZM_CID_PACKAGE_OBJECT_RECRUIT = 11,
        ZM_CID_PACKAGE_OBJECT_MERGE = 12,
        ZM_CID_PACKAGE_OBJECT_MERGE_TEST = 13,
        ZM_CID_PACKAGE_OBJECT_SORT = 14,
        ZM_CID_PACKAGE_OBJECT_SELL = 15,
        ZM_CID_ROLE_MOVE = 16,
        ZM_CID_FIGHT = 17,
        ZM_CID_FIGHT_MONSTER = 18,
        ZM_CID_FIGHT_NPC_GUANKA = 19,
        ZM_CID_ARENA_OPERATE = 20,
        ZM_CID_UPDATE_CHAR_STATE = 21,
        ZM_CID_ENTERWORLD = 22,
        ZM_CID_TASK_OPERATE = 23,
        ZM_CID_YABIAO_OPERATE = 24,
        ZM_CID_ACTIVITY_OPERATE = 25,
        ZM_CID_CHAT_OPERATE = 26,
        ZM_CID_CHAR_TRAIN_CHAR_LEVEL = 27,
        ZM_CID_PURCHASE = 28,
        ZM_CID_CLEAR_CD = 29,
        ZM_CID_DISCONNECT = 30,
        ZM_CID_EXP_BALL_GET = 31,
        ZM_CID_GET_REWARD = 32,
        ZM_CID_GET_BATTLE_REPORT = 33,
        ZM_CID_UNION_OPERATE = 34,
        ZM_CID_DATA = 35,
        ZM_CID_GAMEWORLDCOMMAND = 36,
        ZM_CID_MESSAGE = 37,
        ZM_CID_OTHER_ROLE_INFO = 38,
        ZM_CID_HORSE_OPERATE = 39,
        ZM_CID_GET_PACKAGE_BY_ACTIVATION_CODE = 40,
        ZM_CID_GET_OPEN_SERVER_ACTIVITY_PACKAGE = 41,
        ZM_CID_GET_RANKING = 42,
        ZM_CID_GUILD_GUANKA_OPERATE = 43,
        ZM_CID_GET_FIGHT_SCENE = 44,
        ZM_CID_GET_CAMP_MONSTER = 45,
        ZM_CID_DAILY_TASK_OPERATE = 46,
        ZM_CID_MOOD_OPERATE = 47,
        ZM_CID_DAILY_GUIDE_OPERATE = 48,
        ZM_CID_EQUIP_LEVELUP = 49,
        ZM_CID_ITEM_SELL = 50,
        ZM_CID_EQUIP_EVOLUTION = 51,
        ZM_CID_EQUIP_DECOMPOSE_OPERATE = 52,
        ZM_CID_EQUIP_COMPOSE = 53,
        ZM_CID_CAMPAIGN_FIGHT = 54,
        ZM_CID_CAMPAIGN_FIGHT_GET_REWARD = 55,
        ZM_CID_SEARCH = 56,
        ZM_CID_FIGHT_GOD_OPERATE = 57,
        ZM_CID_GET_EQUIP_INFO = 58,
        ZM_CID_GET_FAST_RANK = 59,
        ZM_CID_GET_ENDLESS_RANK = 60,
        ZM_CID_GET_GUARD_RANK = 61,
        ZM_CID_FASHION_OPERATE = 62,
        ZM_CID_FAST_REWARD_GET = 63,
        ZM_CID_CONTROL_COMMAND = 64,
        ZM_CID_REQUEST_ROLES = 65,
        ZM_CID_LOGIN2 = 66,
        ZM_CID_TEAM_OPERATE = 67,
        ZM_CID_DELETE_ROLE = 68,
        ZM_CID_GUILD_FIGHT_OPERATE = 69,
        ZM_CID_CHECK_ROLE = 70,
        ZM_CID_FAST_RANKING_CHANGING = 71,
        ZM_CID_VIP_CONFIG = 72,
        ZM_CID_CHARGE_LIST = 73,
        ZM_CID_QQ_SHARE_OPERATE = 74,
        ZM_CID_USE_FRAGMENT_FIRST = 75,
        ZM_CID_CLEAR_PUASH_GOD_INVITE = 76,
        ZM_CID_GOD_SEAL_OPERATE = 77,
        ZM_CID_GET_HORSE_ENDLESS_RANK = 78,
        ZM_CID_CAR_OPERATE = 79,
        ZM_CID_LOTTERY = 80,
        ZM_CID_TSS_DATA = 81,
        ZM_CID_STAR_POS_OPERATE = 82,
        ZM_CID_ARENA_SHOP_BUY = 83,
        ZM_CID_FRIENDSHIP_GIFT = 84,
        ZM_CID_SET_POINT = 85,
        ZM_CID_RMB_QUERY = 86,
        ZM_CID_PLATFORM_VIP_QUERY = 87,
        ZM_CID_EQUIP_STAR_UP = 88,
        ZM_CID_INLAY = 89,
        ZM_CID_MATERIAL_MAKE = 90,
        ZM_CID_MAIL_READ = 91,
        ZM_CID_MAIL_GET = 92,
        ZM_CID_END = 93,
    }

    /// <summary>Server → client packet ids: the game's ZM_SPID, same names and numbers.</summary>
    public enum Sid : ushort
    {
        ZM_SID_AUTH_SESSION = 0,
        ZM_SID_CREATE_ROLE = 1,
        ZM_SID_ROLE_BASEATTR = 2,
        ZM_SID_ENTERWORLD = 3,
        ZM_SID_SYNC_START = 4,
        ZM_SID_SYNC_END = 5,
        ZM_SID_PACKAGE_ITEM = 6,
        ZM_SID_PACKAGE_FABAO = 7,
        ZM_SID_PACKAGE_CHAR = 8,
        ZM_SID_PACKAGE_TACTICS = 9,
        ZM_SID_PACKAGE_SKILL = 10,
        ZM_SID_PACKAGE_NPC_BOSS = 11,
        ZM_SID_PACKAGE_NPC_GUANKA = 12,
        ZM_SID_PACKAGE_NPC_LADDER = 13,
        ZM_SID_PACKAGE_NPC_ELITE = 14,
        ZM_SID_PACKAGE_NPC = 15,
        ZM_SID_PACKAGE_TRAIN = 16,
        ZM_SID_PACKAGE_TRAIN_CHAR_LEVEL = 17,
        ZM_SID_ROLEATTR = 18,
        ZM_SID_PACKET_CHAR_EQUIP = 19,
        ZM_SID_PACKET_CHAR_FABAO = 20,
        ZM_SID_PACKET_CHAR_SKILL = 21,
        ZM_SID_PACKET_CHAR_BASE_BATTLE_ATTR = 22,
        ZM_SID_PACKET_CHAR_ZHENYUAN_BATTLE_ATTR = 23,
        ZM_SID_PACKET_BATTLE_ATTR = 24,
        ZM_SID_PACKAGE_ROLELIST = 25,
        ZM_SID_DROP_PACKAGE = 26,
        ZM_SID_ARENA_INFO = 27,
        ZM_SID_TASK_INFO = 28,
        ZM_SID_DAILY_TASK_INFO = 29,
        ZM_SID_CD_INFO = 30,
        ZM_SID_EXP_BALL_INFO = 31,
        ZM_SID_OPERATE_ANSWER = 32,
        ZM_SID_GUILD_OPERATE_ANSWER = 33,
        ZM_SID_CHAT_OPERATE_ANSWER = 34,
        ZM_SID_CONFIG = 35,
        ZM_SID_ONLINE_GIFT_INFO = 36,
        ZM_SID_PURCHASE_INFO = 37,
        ZM_SID_ACTIVITY_BOSS_ROLE_INFO = 38,
        ZM_SID_ACTIVITY_RANDOM_FIGHT_ROLE_INFO = 39,
        ZM_SID_ACTIVITY_LADDER_ROLE_INFO = 40,
        ZM_SID_ACTIVITY_ELITE_GUANKA_ROLE_INFO = 41,
        ZM_SID_ACTIVITY_YABIAO_ROLE_INFO = 42,
        ZM_SID_ACTIVITY_GUILD_TREE_ROLE_INFO = 43,
        ZM_SID_PACKAGE_GUILD_BASE_INFO = 44,
        ZM_SID_PACKAGE_GUILD_INFO = 45,
        ZM_SID_PACKAGE_CHAT_INFO = 46,
        ZM_SID_DATA = 47,
        ZM_SID_ERROR_MESSAGE = 48,
        ZM_SID_PERSONAL_NOTIFY = 49,
        ZM_SID_VIP_INFO = 50,
        ZM_SID_BATTLE_REPORT = 51,
        ZM_SID_FIGHT_RESULT = 52,
        ZM_SID_GUILD_FIGHT_ROLE_LIST = 53,
        ZM_SID_ACTIVITY_GUILD_FIGHT_INFO = 54,
        ZM_SID_HORSE = 55,
        ZM_SID_MESSAGE_TOO_FAST = 56,
        ZM_SID_MESSAGE_DISABLE = 57,
        ZM_SID_HORSE_OPERATE_ANSWER = 58,
        ZM_SID_ACTIVITY_AUTO_JOIN_INFO = 59,
        ZM_SID_OPEN_SERVER_ACTIVITY_INFO = 60,
        ZM_SID_RANKING_INFO = 61,
        ZM_SID_ACHIEVEMENT_INFO = 62,
        ZM_SID_BATTLE_ATTR_INFO = 63,
        ZM_SID_PACKAGE_GUILD_GUANKA_BASE_INFO = 64,
        ZM_SID_PACKAGE_GUILD_GUANKA_INFO = 65,
        ZM_SID_PACKAGE_GUILD_GUANKA_ROLE_INFO = 66,
        ZM_SID_LOGIN_INFO = 67,
        ZM_SID_CAMP_MONSTER_INFO = 68,
        ZM_SID_FIRST_CHARGE_INFO = 69,
        ZM_SID_MOOD_INFO = 70,
        ZM_SID_DAILY_GUIDE_INFO = 71,
        ZM_SID_EXP_BALL_GET = 72,
        ZM_SID_FIGHT = 73,
        ZM_SID_FIGHT_ROLE_LIST = 74,
        ZM_SID_FABAO_RECRUIT = 75,
        ZM_SID_TASK_OPERATE = 76,
        ZM_SID_REWARD_INFO = 77,
        ZM_SID_FABAO_EAT_INFO = 78,
        ZM_SID_OTHER_ROLE_ENTERGAMEWORLD = 79,
        ZM_SID_OTHER_ROLE_LEAVEGAMEWORLD = 80,
        ZM_SID_OTHER_ROLE_ENTERWORLDSCENES = 81,
        ZM_SID_OTHER_ROLE_LEAVEWORLDSCENES = 82,
        ZM_SID_OTHER_ROLE_UPDATE = 83,
        ZM_SID_ROLE_MOVE = 84,
        ZM_SID_ROLE_STATE_UPDATE = 85,
        ZM_SID_ACTIVITY = 86,
        ZM_SID_ACTIVITY_BOSS_INFO = 87,
        ZM_SID_ACTIVITY_BOSS_RANKING_INFO = 88,
        ZM_SID_ACTIVITY_RANDOM_FIGHT_INFO = 89,
        ZM_SID_ACTIVITY_RANDOM_FIGHT_RANKING_INFO = 90,
        ZM_SID_ACTIVITY_YABIAO_INFO = 91,
        ZM_SID_MESSAGE = 92,
        ZM_SID_SYSTEM_NOTIFY = 93,
        ZM_SID_SYSTEM_SCREEN_NOTIFY = 94,
        ZM_SID_DISCONNECT = 95,
        ZM_SID_RESULT_ANSWER = 96,
        ZM_SID_RECOVER = 97,
        ZM_SID_PACKAGE_EQUIP_FRAGMENT = 98,
        ZM_SID_EQUIP_LEVELUP_ANSWER = 99,
        ZM_SID_EQUIP_DECOMPOSE = 100,
        ZM_SID_EQUIP_DECOMPOSE_ANSWER = 101,
        ZM_SID_CAMPAIGN_NORMAL = 102,
        ZM_SID_CAMPAIGN_ELITE = 103,
        ZM_SID_CAMPAIGN_FIGHT_ANSWER = 104,
        ZM_SID_GET_REWARD_ANSWER = 105,
        ZM_SID_GET_EVOLUTION_ANSWER = 106,
        ZM_SID_SEARCH_UPDATE = 107,
        ZM_SID_SEARCH_DROP = 108,
        ZM_SID_FIGHT_DATA = 109,
        ZM_SID_EQUIP_SKILL_LEVELUP_TABLE = 110,
        ZM_SID_PACKAGE_EQUIP_FRAGMENT_ATTR = 111,
        ZM_SID_HORSE_UPGRAD_MATERIAL = 112,
        ZM_SID_CHAR_LEVELUP_INFO = 113,
        ZM_SID_FIGHT_FRIEND_LIST = 114,
        ZM_SID_GOD_LEVEL_INFO = 115,
        ZM_SID_PACKET_CHAR_EQUIP_SET = 116,
        ZM_SID_FIGHT_GOD_RESULT = 117,
        ZM_SID_PURCHASE_ANSWER = 118,
        ZM_SID_LOTTERY_INFO = 119,
        ZM_SID_REWARD_SYSTEM_INFO = 120,
        ZM_SID_END_FIGHT = 121,
        ZM_SID_INVEST_INFO = 122,
        ZM_SID_CAMPAIGN_GUARD = 123,
        ZM_SID_CAMPAIGN_ENDLESS = 124,
        ZM_SID_CAMPAIGN_FAST = 125,
        ZM_SID_CAMPAIGN_FAST_RANK = 126,
        ZM_SID_CAMPAIGN_ENDLESS_RANK = 127,
        ZM_SID_CAMPAIGN_GUARD_RANK = 128,
        ZM_SID_REWARD_OBTAIN = 129,
        ZM_SID_PACKAGE_FASHION = 130,
        ZM_SID_FAST_REWARD_UPDATE = 131,
        ZM_SID_FAST_REWARD_RESP = 132,
        ZM_SID_CONTROL_COMMAND = 133,
        ZM_SID_MULTI_PLAYER_FRAME_SYNC = 134,
        ZM_SID_MY_ROLES = 135,
        ZM_SID_AUTH_SESSION2 = 136,
        ZM_SID_TEAM_OPERATE_ANSWER = 137,
        ZM_SID_TEAM_LIST_ANSWER = 138,
        ZM_SID_TEAM_INFO_ANSWER = 139,
        ZM_SID_TEAM_CAMPAIGN_INFO = 140,
        ZM_SID_UNION_MSG = 141,
        ZM_SID_EQUIP_RECOMMEND = 142,
        ZM_SID_CHECK_ROLE = 143,
        ZM_SID_OSA_ONLINE_EQUIP = 144,
        ZM_SID_FASHION_UPGRADE = 145,
        ZM_SID_GM_NOTIFY = 146,
        ZM_SID_GUILD_TB_CALLING = 147,
        ZM_SID_LOGIN_NOTIFY = 148,
        ZM_SID_VIP_CONFIG = 149,
        ZM_SID_CHARGE_LIST = 150,
        ZM_SID_MONTHCARD_INFO = 151,
        ZM_SID_CHAGRE_BACK_REWARD = 152,
        ZM_SID_MULTI_PLAYER_DATA = 153,
        ZM_SID_MULTI_PLAYER_ADD = 154,
        ZM_SID_GOD_SEAL_PACKAGE_EVENT = 155,
        ZM_SID_GOD_SEAL_OPERATE_RESULT = 156,
        ZM_SID_CAMPAIGN_HORSE_ENDLESS = 157,
        ZM_SID_CAMPAIGN_QIN_GUARD = 158,
        ZM_SID_CAMPAIGN_HORSEENDLESS_RANK = 159,
        ZM_SID_CAR_OPERATE_RESULT = 160,
        ZM_SID_CAR_SYS_EVENT = 161,
        ZM_SID_BACK_LOGIN_REWARD = 162,
        ZM_SID_VIGOR_TO_EXP = 163,
        ZM_SID_CHARGE_RECORD_VAL = 164,
        ZM_SID_RUNESTONE_LOTTERY_UPDATE = 165,
        ZM_SID_TSS_DATA = 166,
        ZM_SID_SHOW_GET_RMB_DAILY = 167,
        ZM_SID_ZERO_INCOME = 168,
        ZM_SID_EQUIP_MATERIAL = 169,
        ZM_SID_ARENA_SHOP_BUY = 170,
        ZM_SID_DAILY_ADVENTURE = 171,
        ZM_SID_DAILY_ADVENTURE_INFO = 172,
        ZM_SID_SPECIAL_ITEM = 173,
        ZM_SID_CAMPAIGN_TEAM_CONFIG = 174,
        ZM_SID_FRIENDSHIP_GIFT = 175,
        ZM_SID_DAILY_MEAL = 176,
        ZM_SID_RMB_QUERY = 177,
        ZM_SID_PLATFORM_VIP = 178,
        ZM_SID_MAIL_ADD = 179,
        ZM_SID_MAIL_READ = 180,
        ZM_SID_GUILD_SKILL_INFO = 181,
        ZM_SID_RESET_LEVEL_COUNT = 182,
        ZM_SID_END = 183,
    }
    /// <summary>The client's frame header.</summary>
    public static class ClientFrame
    {
        public const int HeaderSize = 4;
        /// <summary>The encoder's largest frame (cs_encode_packet.Encode refuses bigger ones).</summary>
        public const int MaxSize = 7168;

        /// <summary>Reads the header of the connection's <paramref name="counter"/>-th packet (from 1):
        /// false if it doesn't give a packet id and size the client can have written.</summary>
        public static bool ReadHeader(byte[] buffer, int offset, uint counter, out ushort id, out int size)
        {
            uint h = (uint)buffer[offset + 2] | ((uint)buffer[offset] << 8) | ((uint)buffer[offset + 3] << 16) | ((uint)buffer[offset + 1] << 24);
            int r = (int)(counter & 15) * 2 + 1;
            uint x = h - (uint)r;
            x = (x >> r) | (x << (32 - r));
            id = (ushort)x;
            size = (int)(x >> 16);
            return id < (ushort)Cid.ZM_CID_END && size >= HeaderSize && size <= MaxSize;
        }
    }

    /// <summary>Reads a request's body.</summary>
    public class PacketReader
    {
        readonly byte[] mData;
        int mPos;

        public PacketReader(byte[] body) { mData = body; }

        public int Remaining { get { return mData.Length - mPos; } }

        void Need(int n)
        {
            if (mPos + n > mData.Length) throw new FormatException("request body too short");
        }

        public byte U8() { Need(1); return mData[mPos++]; }
        public ushort U16() { Need(2); ushort v = (ushort)(mData[mPos] | (mData[mPos + 1] << 8)); mPos += 2; return v; }
        public uint U32() { Need(4); uint v = BitConverter.ToUInt32(mData, mPos); mPos += 4; return v; }
        public ulong U64() { Need(8); ulong v = BitConverter.ToUInt64(mData, mPos); mPos += 8; return v; }
        public byte[] Bytes(int n) { Need(n); byte[] b = new byte[n]; Array.Copy(mData, mPos, b, 0, n); mPos += n; return b; }
        /// <summary>u8 length + UTF-8 (PacketString, PacketBytes).</summary>
        public string Str() { return Encoding.UTF8.GetString(Bytes(U8())); }
        /// <summary>u32 length + UTF-8 (PacketLongString).</summary>
        public string LongStr() { return Encoding.UTF8.GetString(Bytes((int)U32())); }
    }

    /// <summary>Builds one server → client frame.</summary>
    public class PacketWriter
    {
        readonly List<byte> mData = new List<byte>();
        public readonly Sid Id;

        public PacketWriter(Sid id)
        {
            Id = id;
            mData.AddRange(new byte[4]);
        }

        public PacketWriter U8(uint v) { mData.Add((byte)v); return this; }
        public PacketWriter U16(uint v) { mData.Add((byte)v); mData.Add((byte)(v >> 8)); return this; }
        public PacketWriter U32(uint v) { mData.AddRange(BitConverter.GetBytes(v)); return this; }
        public PacketWriter I32(int v) { return U32((uint)v); }
        public PacketWriter U64(ulong v) { mData.AddRange(BitConverter.GetBytes(v)); return this; }
        /// <summary>u8 length + UTF-8; null or empty: length 0 (the client reads null).</summary>
        public PacketWriter Str(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? "");
            if (b.Length > 255) throw new ArgumentException("string longer than 255 bytes: " + s);
            U8((uint)b.Length);
            mData.AddRange(b);
            return this;
        }
        /// <summary>u16 length + bytes.</summary>
        public PacketWriter Bin(byte[] b)
        {
            U16((uint)b.Length);
            mData.AddRange(b);
            return this;
        }
        /// <summary>The values one after another, each written by <paramref name="write"/>.</summary>
        public PacketWriter Each<T>(IEnumerable<T> values, Action<PacketWriter, T> write)
        {
            foreach (T v in values) write(this, v);
            return this;
        }

        /// <summary>The frame: u16 total size, u16 id, body.</summary>
        public byte[] ToArray()
        {
            byte[] frame = mData.ToArray();
            if (frame.Length > ushort.MaxValue) throw new InvalidOperationException(Id + " frame too large");
            frame[0] = (byte)frame.Length;
            frame[1] = (byte)(frame.Length >> 8);
            frame[2] = (byte)(ushort)Id;
            frame[3] = (byte)((ushort)Id >> 8);
            return frame;
        }
    }
}
