// Plain stand-in for the game's servers: the game server's answers to the role scene: creating a role
// (the name checked as the server would), the data-statistics point the create-role story sets, and the
// packets LOGIN2 sends besides the role's sync: the server's game rules (CONFIG) and the role's attributes
// (ROLEATTR: money and the other counters).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>Answers to a role creation (the client shows error texts 0-2 for 1-3).</summary>
        const uint CreateOk = 0, CreateNameTaken = 1, CreateNameIllegal = 2, CreateNameBadLength = 3;
        /// <summary>A role name's length in characters.</summary>
        const int NameMinLength = 2, NameMaxLength = 6;
        /// <summary>The first role id the server gives (the ids of the seeded roles follow on from it).</summary>
        const ulong FirstRoleId = 281474976710657;

        /// <summary>Create a role (cs_encode_packet.CreateNewRole: u16 career, u16 gender, the name as u8 length
        /// + UTF-8, then the device's facts for the server's logs): ZM_SID_CREATE_ROLE with u32 0 and the role
        /// added first in the account's list (the newest role first, as the client's story takes it), or the
        /// refusal: 3 the name's length is outside 2-6 characters (as the game's refusal text says), 2 a character that
        /// is not a letter or digit, 1 a role of that name exists.</summary>
        [Handles(Cid.ZM_CID_CREATE_ROLE)]
        void OnCreateRole(GameSession session, PacketReader request)
        {
            int career = request.U16();
            request.U16();  // gender: the roles have none apart from their career
            string name = request.Str();
            if (session.Account == null)
            {
                Log("[game] session " + session.Id + " creates a role before logging in: ignored");
                return;
            }

            uint answer = CreateOk;
            if (name.Length < NameMinLength || name.Length > NameMaxLength) answer = CreateNameBadLength;
            else if (!name.All(char.IsLetterOrDigit)) answer = CreateNameIllegal;
            else if (State.Accounts.SelectMany(a => a.Roles).Any(r => r.Name == name)) answer = CreateNameTaken;
            else
            {
                string index = (career + 1).ToString();
                Role role = new Role
                {
                    Account = session.Account,
                    Id = Math.Max(FirstRoleId - 1, State.Accounts.SelectMany(a => a.Roles).Select(r => r.Id).DefaultIfEmpty(0UL).Max()) + 1,
                    Name = name,
                    Career = career,
                    Dress = "role" + index + "-tz1",
                    Weapon = "role" + index + "-weapon1",
                    Money = State.StartMoney,
                    Vigor = State.Config.VigorMax,
                };
                session.Account.Roles.Insert(0, role);
            }
            session.Send(new PacketWriter(Sid.ZM_SID_CREATE_ROLE).U32(answer));
        }

        /// <summary>A data-statistics point (cs_encode_packet.EncodePacketSetPoint: u32 point, u32 newbie step),
        /// e.g. the end of the create-role story: kept with the account; no answer.</summary>
        [Handles(Cid.ZM_CID_SET_POINT)]
        void OnSetPoint(GameSession session, PacketReader request)
        {
            uint point = request.U32();
            request.U32();  // newbie guide step
            if (session.Account != null) session.Account.SetPoints.Add(point);
        }

        /// <summary>The server's game rules (ZM_SID_CONFIG) as the client's DecodePacketConfig reads them: the
        /// values of State.Config, every feature open from the level it names, the rest 0 or empty.</summary>
        PacketWriter ConfigPacket()
        {
            ServerConfig c = State.Config;
            uint open = (uint)c.OpenLevel;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_CONFIG)
                .U16((uint)c.EquipFragmentMax).U16((uint)c.VigorMax);
            for (int i = 0; i < 3; i++) w.U16((uint)EquipRules.DecomposeMoney[i]).U8(EquipRules.CardRmb);   // equipment decomposition: money, ingots
            w.U8((uint)c.CampaignNormal).U8((uint)c.CampaignElite)
                .U8(0).U16(0).U8(0).U8(0).U8(0).U8(0)       // SP: catch, its HP rate, roll, recover, spurt, normal level
                .U32(0).U32(0).U32(0).U32(0).U32(FashionEssenceFirstId);    // example equipment, fragment, material, fashion, essence ids
            for (int i = 0; i < 5; i++) w.U16((uint)Attr(State.Growth.HorseSkillExp, i));     // mount skill exp
            for (int i = 0; i < 3; i++) w.U16(0);           // mount material money
            for (int i = 0; i < 10; i++) w.U32(0);          // mount skill ids
            w.U16(0)                                        // quick sell sort
                .U8((uint)c.FriendMax)
                .U8((uint)State.Campaign.RewardFriendPoints).U8((uint)State.Campaign.FightAgainFriendPoints)  // demon god costs (GameTcpServer.Campaign.cs)
                .U8(0).U8(0).U8(0).U8((uint)State.Campaign.InviteMax)  // goddess ingots and progress, reward days, friends invited
                .U8((uint)State.Arena.SearchCost).U8(0)     // search cost (GameTcpServer.Arena.cs), reward system count
                .U32((uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds()).I32(c.TimeZoneOffset)
                .U16(100).U16(100).U16(100);                // friend point scale, arena HP %, mount time scale
            for (int i = 0; i < 23; i++) w.U8(open);        // elite, search, god, arena, ... refight: open from
            w.U8(0);                                        // QQ friend invite task limit
            for (int i = 0; i < 8; i++) w.U8(open);         // inlay, runestones, (quality), mount fight, ... world chat
            w.U8(0)                                         // decomposition probabilities (none)
                .U8((uint)State.Growth.HorseSkillExpProb.Count).Each(State.Growth.HorseSkillExpProb, (x, p) => x.U16((uint)p))  // mount skill exp multiples
                .U16(0).U16(0).U16(0).U16(0)                // charge and spending rankings
                .U32(EquipRules.ExpMoney).U32((uint)State.Guild.CreateRmb).U32((uint)State.Guild.MedalExp).U32((uint)State.Guild.MedalPoints)  // equipment exp money, guild cost and medal exchanges (GameTcpServer.Guild.cs)
                .U32(0).U32((uint)State.Guild.DonateRmb)    // guild instance level, ingot donation
                .U32(0).U32(0).U32(0).U32(0)                // guild instance times (start, length) x2
                .U8((uint)State.Arena.PartyTimes)           // party instances a day (GameTcpServer.Arena.cs)
                .U8((uint)c.FightProb.Count).Each(c.FightProb, (x, p) => x.U32(p))  // fight probabilities by level
                .U32(0).U8(0);                              // guild fight: level, days after opening
            w.Each(State.GuildWar.Times(), (x, t) => x.U32((uint)t))    // guild fight times and days of the week (GameTcpServer.GuildWar.cs)
                .Each(State.GuildWar.Days, (x, d) => x.U8(d ? 1u : 0u));
            w.U32((uint)State.Guild.OfflineAlertDays).U32(0).U32(0).U32(0)  // offline alert (days, GameTcpServer.Guild.cs), sacrifice limits, marquee speed
                .U16(0).U16(0).U16(0).U16(0).U16(0).U16(0)  // guild and invitation weights
                .Str("").Str("")                            // QQ and WeChat invite urls
                .U16(0).U16((uint)State.Growth.CultivateRmb)  // QinNa SP, cultivation
                .U8((uint)State.Shop.RuneOneFree).U16((uint)State.Shop.RuneOneRmb).U8((uint)State.Shop.RuneTenFree).U16((uint)State.Shop.RuneTenRmb).U8(1)  // runestone draws (free, ingots), lottery open
                .U8(0).U8(0).U8(0).U8(0).U8(0).U8(0).U8(0)  // caravan times and limits
                .Str(State.Campaign.CaravanLevel).Str("").Str("").Str("")  // caravan level, camera corners, born point
                .U16((uint)State.Campaign.MopUpRmb).U32(0).U32(0).U8(0).U8(0)  // mop-up cost, arena settlement, guild fight reward and scores
                .U16((uint)State.City.VigorGetbackRmb).U8(0).U8(0).U8(0).U8(0)   // vigor get-back cost (GameTcpServer.City.cs), QQ VIP bonuses
                .U32(0).Str("").Str("")                     // weekly event start, share urls
                .U8(0);                                     // weekly event notice images (none)
            return w;
        }

        /// <summary>The role's attributes (ZM_SID_ROLEATTR) as the client's DecodePacketRoleAttr reads them.</summary>
        static PacketWriter RoleAttrPacket(Role role)
        {
            return new PacketWriter(Sid.ZM_SID_ROLEATTR)
                .U32(role.Money).I32(role.Rmb)
                .I32(0)                                     // lottery ingots
                .I32(role.Vigor)
                .I32(0).I32(role.FriendPoints).I32(0)       // reputation, friend points and their top
                .I32(role.Growth.MountPoint).I32(0).I32(0).I32(role.Growth.SoulPower).I32(0).I32(role.Arena.Coins)  // mount points, escort tokens, recruit level, soul power, coupons, arena coins (GameTcpServer.Arena.cs)
                .I32(0)                                     // best combat power
                .U8((uint)role.Growth.FreeRecruits)         // free recruits
                .I32(role.Shop.SearchTokens).I32(role.Guild.GiftFlag).I32(role.Guild.Medals).I32(role.Guild.SpellPoints)  // search tokens, guild gift flag, medals, spell points
                .U32(0);                                    // ingots spent
        }
    }

    /// <summary>The game rules the server tells the client at login (ZM_SID_CONFIG); the rest are 0.</summary>
    public class ServerConfig
    {
        [JsonPropertyName("equip_fragment_max")] public int EquipFragmentMax { get; set; } = 999;
        [JsonPropertyName("vigor_max")] public int VigorMax { get; set; } = 100;
        /// <summary>Chapters of the campaign (the tables ship one normal and one elite chapter).</summary>
        [JsonPropertyName("campaign_normal")] public int CampaignNormal { get; set; } = 1;
        [JsonPropertyName("campaign_elite")] public int CampaignElite { get; set; } = 1;
        [JsonPropertyName("friend_max")] public int FriendMax { get; set; } = 50;
        /// <summary>The server's time zone, seconds east of UTC.</summary>
        [JsonPropertyName("time_zone_offset")] public int TimeZoneOffset { get; set; } = 28800;
        /// <summary>The role level from which the features the server opens are open.</summary>
        [JsonPropertyName("open_level")] public int OpenLevel { get; set; } = 1;
        /// <summary>By level (0-100): the fight constant of the damage and crit formulas (cCharacter.CharAttack).</summary>
        [JsonPropertyName("fight_prob")] public List<uint> FightProb { get; set; } = Enumerable.Range(0, 101).Select(l => (uint)(100 + 10 * l)).ToList();
    }
}
