// Plain stand-in for the game's servers: the game server's answers to logging in (account and session
// authentication), the role list, entering the world with a role (the role's data synchronised first)
// and the anti-cheat relay.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_SYNC_TYPE.MY_ROLE: the data that follows is the player's own role.</summary>
        const uint SyncMyRole = 0;
        /// <summary>Authentication answers the client knows: 0 accepted, 3 client version too low.</summary>
        const uint AuthOk = 0, AuthFailed = 1, AuthVersionTooLow = 3;
        /// <summary>The result code of a request for something that doesn't exist.</summary>
        const int ErrorNotExists = 5;
        /// <summary>The auth pages: a session login must carry a session one of them handed out (LoginPages.CheckSession).</summary>
        public LoginPages AuthPages;

        /// <summary>Account login (cs_encode_packet.AuthSession): account and password, each u8 length + bytes.</summary>
        [Handles(Cid.ZM_CID_AUTH_SESSION)]
        void OnAuthSession(GameSession session, PacketReader request)
        {
            string account = request.Str();
            request.Str();  // password: the stand-in keeps none
            uint answer = AuthFailed;
            if (account.Length > 0)
            {
                session.Account = State.Account(account);
                answer = AuthOk;
            }
            session.Send(new PacketWriter(Sid.ZM_SID_AUTH_SESSION).U16(answer));
        }

        /// <summary>Session login (cs_encode_packet.AuthSession2): u8 count + u32 version numbers, the uid,
        /// session UTC and sign from the auth page, device id, u8 platform (1 Android), u32 server id. A session the auth
        /// pages didn't hand out for that account and server is refused.</summary>
        [Handles(Cid.ZM_CID_AUTH_SESSION_2)]
        void OnAuthSession2(GameSession session, PacketReader request)
        {
            int parts = request.U8();
            List<string> version = new List<string>();
            for (int i = 0; i < parts; i++) version.Add(request.U32().ToString());
            session.Version = string.Join(".", version);
            string uid = request.Str();
            session.SessionUtc = request.Str();
            session.Sign = request.Str();
            session.DeviceId = request.Str();
            session.Platform = request.U8();
            session.ServerId = (int)request.U32();

            uint answer;
            if (GameState.CompareVersions(session.Version, State.MinVersion) < 0) answer = AuthVersionTooLow;
            else if (uid.Length == 0 || !AuthPages.CheckSession(uid, session.SessionUtc, session.Sign, session.ServerId)) answer = AuthFailed;
            else
            {
                session.Account = State.Account(uid);
                answer = AuthOk;
            }
            session.Send(new PacketWriter(Sid.ZM_SID_AUTH_SESSION2).U16(answer));
        }

        /// <summary>The account's roles (ZM_SID_MY_ROLES): u8 count, u32 registration time, then each role.</summary>
        [Handles(Cid.ZM_CID_REQUEST_ROLES)]
        void OnRequestRoles(GameSession session, PacketReader request)
        {
            if (session.Account == null)
            {
                Log("[game] session " + session.Id + " asked for roles before logging in: ignored");
                return;
            }
            List<Role> roles = session.Account.Roles;
            session.Send(new PacketWriter(Sid.ZM_SID_MY_ROLES)
                .U8((uint)roles.Count)
                .U32(session.Account.Created)
                .Each(roles, (w, r) => w.Str(r.Name).U16((uint)r.Career).U16((uint)r.Level).U64(r.Id)
                    .Str(r.Weapon).Str(r.Dress).Str(r.FashionWeapon)));
        }

        /// <summary>Enter the world with a role (cs_encode_packet.Login2: u64 role id, then the device's
        /// facts for the server's logs): the role's data in a sync, then where it enters.</summary>
        [Handles(Cid.ZM_CID_LOGIN2)]
        void OnLogin2(GameSession session, PacketReader request)
        {
            ulong roleId = request.U64();
            Role role = session.Account == null ? null : session.Account.Roles.FirstOrDefault(r => r.Id == roleId);
            if (role == null)
            {
                session.Send(new PacketWriter(Sid.ZM_SID_RESULT_ANSWER).U16((uint)Cid.ZM_CID_LOGIN2).I32(ErrorNotExists).U16(0));
                return;
            }
            session.Role = role;
            if (role.Pos == null)
            {
                role.Map = State.StartMap;
                role.Pos = (float[])State.StartPos.Clone();
            }
            List<PacketWriter> answer = new List<PacketWriter>();
            answer.Add(ConfigPacket());
            answer.Add(new PacketWriter(Sid.ZM_SID_SYNC_START).U32(SyncMyRole));
            answer.AddRange(RoleSync(session, role));
            answer.AddRange(CitySync(session, role));
            answer.AddRange(GuildSync(session, role));
            answer.AddRange(CampaignSync(role));
            answer.AddRange(SocialSync(session, role));
            answer.AddRange(GrowthSync(session, role));
            answer.AddRange(EquipSync(session, role));
            answer.AddRange(ArenaSync(session, role));
            answer.AddRange(ShopSync(session, role));
            answer.Add(new PacketWriter(Sid.ZM_SID_SYNC_END).U32(SyncMyRole));
            answer.Add(new PacketWriter(Sid.ZM_SID_ENTERWORLD).I32(role.Map)
                .I32(Fixed(role.Pos[0])).I32(Fixed(role.Pos[1])).I32(Fixed(role.Pos[2])));
            session.Send(answer.ToArray());
        }

        /// <summary>The client's positions are 16.16 fixed point.</summary>
        static int Fixed(float v) { return (int)Math.Round(v * 65536); }

        /// <summary>A role's data as the client reads it between SYNC_START and SYNC_END.</summary>
        List<PacketWriter> RoleSync(GameSession session, Role role)
        {
            return new List<PacketWriter>
            {
                RoleBaseAttrPacket(session, role),     // GameTcpServer.Shop.cs
                RoleAttrPacket(role),
                CharPacket(role),                       // GameTcpServer.Growth.cs
                BagPacket(role),
                CharSkillPacket(role),
            };
        }

        /// <summary>The item bag (ZM_SID_PACKAGE_ITEM): grids, then the indexes and records of its items.</summary>
        PacketWriter BagPacket(Role role)
        {
            return new PacketWriter(Sid.ZM_SID_PACKAGE_ITEM)
                .I32(State.BagMaxGrids).I32(role.BagGrids > 0 ? role.BagGrids : State.BagGrids)
                .I32(role.Items.Count)
                .Each(role.Items, (w, i) => w.I32(i.Index))
                .Each(role.Items, WriteItem);
        }

        /// <summary>An item record (cs_item_data without its battle attributes) as the client's DecodeItemData reads it;
        /// an equipment's from EquipRules (GameTcpServer.Equip.cs), anything else has slot 10 (no equipment slot).</summary>
        static void WriteItem(PacketWriter w, Item item)
        {
            EquipRule e = EquipRules.Item(item.Id);
            if (e == null)
            {
                w.I32(item.Index).U32(item.Id).I32(item.Count).I32(item.MaxCount).I32(item.Level)
                    .I32(0).I32(0).I32(0).I32(0).U32(0).U32(EquipRules.Slots).I32(-1).U32(0).U32(0).I32(0).I32(0).U16(0).U16(0)
                    .I32(0).I32(EquipRules.SellPrice(item)).I32(0).U32(0).I32(0).I32(0).U32(0).I32(0).I32(0).I32(0).I32(0)
                    .I32(0).I32(0).I32(0).I32(0).I32(0);
                return;
            }
            int level = Math.Max(1, item.Level);
            bool evolves = e.Materials.Count > 0 || item.Stars < e.MaxStars;
            w.I32(item.Index).U32(item.Id).I32(1).I32(1).I32(level)
                .I32(EquipRules.ExpOf(item)).I32(EquipRules.ExpToLevel(Math.Min(level + 1, e.MaxLevel))).I32(EquipRules.ExpToLevel(e.MaxLevel))
                .I32(e.MaxLevel)
                .U32((uint)e.Color).U32((uint)e.Slot)
                .I32(e.Career)
                .U32(e.EvolveTo).U32((uint)e.Color)                 // evolution, quality
                .I32(e.GodSeal).I32(item.Stars)
                .U16((uint)e.MaxStars).U16((uint)item.Runestone)
                .I32(EquipRules.Attrs(item)[EquipRules.AttrCombatPower]).I32(e.SellPrice).I32(0)  // combat power, sell price, weight
                .U32(0)                                              // diamonds
                .I32(e.Materials.Count).Each(e.Materials, (x, m) => x.U32(m))
                .I32(item.Placed)
                .U32(0).I32(0).I32(0)                                // skill, its level and top level
                .I32(EquipRules.UniversalFragment).I32(e.DecomposeNum)   // the fragments decomposing it gives
                .I32(level < e.MaxLevel ? 1 : 0).I32(0).I32(1).I32(evolves ? 1 : 0).I32(0);  // sort orders: level up, sell, decompose, upgrade, wear
        }

        /// <summary>Anti-cheat relay (cs_encode_packet.EncodePacketTssData: u16 length + the SDK's report):
        /// the server's anti-cheat answers the SDK through ZM_SID_TSS_DATA (u16 length + data).</summary>
        [Handles(Cid.ZM_CID_TSS_DATA)]
        void OnTssData(GameSession session, PacketReader request)
        {
            byte[] report = request.Bytes(request.U16());
            session.TssReports.Add(report);
            byte[] answer = Encoding.UTF8.GetBytes("tss ack " + session.TssReports.Count + " " + report.Length);
            session.Send(new PacketWriter(Sid.ZM_SID_TSS_DATA).Bin(answer));
        }
    }
}
