// Plain stand-in for the game's servers: the guilds. ZM_CID_UNION_OPERATE (cs_encode_packet.UnionOperate: u8
// command, then the command's fields) is answered from State.Guilds and the role's guild state (Role.Guild):
// the guild list a page at a time (PACKAGE_GUILD_BASE_INFO), the guild's info (PACKAGE_GUILD_INFO), the role's
// guild spells (GUILD_SKILL_INFO) and the role's attributes (ROLEATTR) as a command changes them, then the
// answer (GUILD_OPERATE_ANSWER: u16 request id, u16 error, u16 command, u16 ranking start, u16 count, u16 auto
// accept for commands 4 and 71, string message). The daily level gift comes through ZM_CID_GET_REWARD
// (DAILY_GUILD_PACKAGE, see GameTcpServer.City.cs). At login the role's guild, spells and the gains of an ingot
// donation come with its sync. Every packet is written in the order the client's decoder reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>The union commands (cs_encode_packet.UnionOperate; NetworkRequest's union requests).</summary>
        const uint GuildCreate = 0, GuildLeave = 1, GuildAnnouncement = 3, GuildJoin = 4, GuildCancelJoin = 5,
            GuildApprove = 6, GuildRefuse = 7, GuildDestroy = 8, GuildAppointPresident = 9, GuildAppointVice = 10,
            GuildDemoteVice = 11, GuildExpel = 12, GuildRefuseAll = 13, GuildSearch = 20, GuildList = 30, GuildInfo = 31,
            GuildSpellUp = 51, GuildDonate = 61, GuildAutoAdd = 71;
        /// <summary>Guild positions (cs_union_member_info.i32Position).</summary>
        const int PositionPresident = 0, PositionVice = 1, PositionMember = 3;
        /// <summary>GuildErrorCode: no such guild/member (5), a role's applications full (6), name taken (9), not
        /// allowed (17: the leadership goes to a vice president only, the president can't leave), not an officer
        /// (30), already in a guild (32, 33), guild full (35), already vice president (36), not a member (37),
        /// applied already (38), a bad name (48), the spell not open (59), vice presidents full (272).</summary>
        const int GuildErrOverflow = 6, GuildErrSameName = 9, GuildErrNotAllow = 17, GuildErrNotOfficer = 30,
            GuildErrCreateMember = 32, GuildErrMemberAlready = 33, GuildErrMemberMax = 35, GuildErrViceAlready = 36,
            GuildErrNotMember = 37, GuildErrJoinAlready = 38, GuildErrNameIllegal = 48, GuildErrSkill = 59,
            GuildErrViceFull = 272;
        /// <summary>The level gift refused to a role that left a guild today.</summary>
        const int GuildErrGiftAfterQuit = 16396;
        /// <summary>ZM_GET_REWARD_COMMAND.DAILY_GUILD_PACKAGE and ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_GUILD_DAILY.</summary>
        const uint RewardCommandDailyGuild = 13, RewardTypeGuildDaily = 40;
        /// <summary>The icon-info item of guild medals.</summary>
        const uint ItemGuildMedal = 1006;
        /// <summary>The VIP prerogatives (VIPPrerogativeDesc) of creating a guild and of donating ingots to it.</summary>
        const int VipCreateGuild = 37, VipRmbGuildDonate = 29;

        /// <summary>The guild's part of a role's sync at login: its guild, its guild spells, what an ingot donation gives.</summary>
        List<PacketWriter> GuildSync(GameSession session, Role role)
        {
            GuildNewDay(role);
            List<PacketWriter> sync = new List<PacketWriter>();
            GuildData guild = GuildOf(role);
            if (guild != null) sync.Add(GuildInfoPacket(guild, role));
            if (guild != null) sync.AddRange(GuildWarInfo(guild, role));   // GameTcpServer.GuildWar.cs
            sync.Add(GuildSpellPacket(role));
            sync.Add(LevelupInfoPacket(role));
            return sync;
        }

        /// <summary>The guild the role is a member of, or null.</summary>
        GuildData GuildOf(Role role)
        {
            return State.Guilds.FirstOrDefault(g => g.Members.Any(m => m.Name == role.Name));
        }

        /// <summary>The name of the role's guild ("" without one), as ROLE_BASEATTR tells it.</summary>
        string GuildName(Role role)
        {
            GuildData guild = GuildOf(role);
            return guild == null ? "" : guild.Name;
        }

        /// <summary>The guild gifts taken and the quitting start over on a new day.</summary>
        void GuildNewDay(Role role)
        {
            long today = LocalNow() / 86400;
            if (role.Guild.Day == today) return;
            role.Guild.Day = today;
            role.Guild.GiftFlag = 0;
        }

        /// <summary>Guilds in ranking order: level, then experience, then the oldest first.</summary>
        List<GuildData> RankedGuilds()
        {
            return State.Guilds.Select((g, i) => new { g, i }).OrderByDescending(x => x.g.Level).ThenByDescending(x => x.g.Exp)
                .ThenBy(x => x.i).Select(x => x.g).ToList();
        }

        GuildLevelRule LevelRule(GuildData guild)
        {
            return State.Guild.Levels[Math.Min(guild.Level, State.Guild.Levels.Count) - 1];
        }

        /// <summary>A guild that takes whoever asks and has room is recruiting.</summary>
        bool Recruiting(GuildData guild) { return guild.AutoAdd && guild.Members.Count < LevelRule(guild).Members; }

        [Handles(Cid.ZM_CID_UNION_OPERATE)]
        void OnUnionOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            Role role = session.Role;
            if (role == null) return;
            GuildNewDay(role);
            switch (command)
            {
                case GuildList:
                    {
                        int start = (int)request.U32(), count = (int)request.U32();
                        bool recruit = request.U8() != 0;
                        List<GuildData> ranked = RankedGuilds();
                        List<GuildData> shown = recruit ? ranked.Where(Recruiting).ToList() : ranked;
                        List<GuildData> page = shown.Skip(Math.Max(start - 1, 0)).Take(count).ToList();
                        session.Send(GuildListPacket(role, shown.Count, page, recruit, ranked),
                            GuildAnswer(command, 0, (uint)start, (uint)page.Count));
                        return;
                    }
                case GuildSpellUp:
                    OnGuildSpellUp(session, role, (int)request.U32());
                    return;
                case GuildAutoAdd:
                    {
                        bool autoAdd = request.U32() != 0;
                        GuildData guild = GuildOf(role);
                        int error = guild == null ? GuildErrNotMember : Position(guild, role) != PositionPresident ? GuildErrNotOfficer : 0;
                        if (error == 0) guild.AutoAdd = autoAdd;
                        session.Send(GuildAnswer(command, error, 0, 0, autoAdd));
                        return;
                    }
                case GuildDonate:
                    OnGuildDonate(session, role);
                    return;
                case GuildLeave:
                case GuildDestroy:
                case GuildRefuseAll:
                    OnGuildSelf(session, role, command);
                    return;
                case GuildCreate:
                case GuildAnnouncement:
                case GuildJoin:
                case GuildCancelJoin:
                case GuildApprove:
                case GuildRefuse:
                case GuildAppointPresident:
                case GuildAppointVice:
                case GuildDemoteVice:
                case GuildExpel:
                case GuildSearch:
                case GuildInfo:
                    OnGuildNamed(session, role, command, request.Str());
                    return;
            }
            session.Send(GuildAnswer(command, ErrorNotExists, 0, 0));
        }

        /// <summary>The commands that name a guild, a member, an applicant or a text.</summary>
        void OnGuildNamed(GameSession session, Role role, uint command, string name)
        {
            GuildData mine = GuildOf(role);
            switch (command)
            {
                case GuildCreate:
                    {
                        int open = VipOpenLevel(VipCreateGuild);
                        int error = mine != null ? GuildErrCreateMember
                            : name.Trim().Length == 0 || name.Any(c => c == '|' || char.IsWhiteSpace(c)) ? GuildErrNameIllegal
                            : State.Guilds.Any(g => g.Name == name) ? GuildErrSameName
                            : open < 0 || role.VipLevel < open ? ErrorVipLevel
                            : role.Rmb < State.Guild.CreateRmb ? ErrorIngotLack : 0;
                        if (error != 0)
                        {
                            session.Send(GuildAnswer(command, error, 0, 0));
                            return;
                        }
                        role.Rmb -= State.Guild.CreateRmb;
                        GuildData guild = new GuildData { Name = name, Level = 1 };
                        guild.Members.Add(MemberOf(role, PositionPresident));
                        State.Guilds.Add(guild);
                        foreach (GuildData g in State.Guilds) g.Applicants.RemoveAll(a => a.Name == role.Name);
                        session.Send(GuildInfoPacket(guild, role), GuildSpellPacket(role), RoleAttrPacket(role), GuildAnswer(command, 0, 0, 0, false, name));
                        return;
                    }
                case GuildSearch:
                    {
                        List<GuildData> ranked = RankedGuilds();
                        List<GuildData> found = name.Length == 0 ? new List<GuildData>() : ranked.Where(g => g.Name.Contains(name)).ToList();
                        if (found.Count == 0)
                        {
                            session.Send(GuildAnswer(command, ErrorNotExists, 0, 0));
                            return;
                        }
                        session.Send(GuildListPacket(role, found.Count, found, false, ranked), GuildAnswer(command, 0, 0, (uint)found.Count));
                        return;
                    }
                case GuildJoin:
                    {
                        GuildData guild = State.Guilds.FirstOrDefault(g => g.Name == name);
                        int error = mine != null ? GuildErrMemberAlready
                            : guild == null ? ErrorNotExists
                            : guild.Applicants.Any(a => a.Name == role.Name) ? GuildErrJoinAlready
                            : guild.AutoAdd && guild.Members.Count >= LevelRule(guild).Members ? GuildErrMemberMax
                            : !guild.AutoAdd && State.Guilds.Count(g => g.Applicants.Any(a => a.Name == role.Name)) >= State.Guild.ApplyMax ? GuildErrOverflow : 0;
                        if (error != 0)
                        {
                            session.Send(GuildAnswer(command, error, 0, 0));
                            return;
                        }
                        if (guild.AutoAdd)
                        {
                            guild.Members.Add(MemberOf(role, PositionMember));
                            foreach (GuildData g in State.Guilds) g.Applicants.RemoveAll(a => a.Name == role.Name);
                            session.Send(GuildInfoPacket(guild, role), GuildSpellPacket(role), GuildAnswer(command, 0, 0, 0, true, name));
                        }
                        else
                        {
                            guild.Applicants.Add(MemberOf(role, PositionMember));
                            session.Send(GuildAnswer(command, 0, 0, 0, false, name));
                        }
                        return;
                    }
                case GuildCancelJoin:
                    {
                        GuildData guild = State.Guilds.FirstOrDefault(g => g.Name == name);
                        int removed = guild == null ? 0 : guild.Applicants.RemoveAll(a => a.Name == role.Name);
                        session.Send(GuildAnswer(command, removed == 0 ? ErrorNotExists : 0, 0, 0, false, name));
                        return;
                    }
                case GuildInfo:
                    if (mine == null) session.Send(GuildAnswer(command, GuildErrNotMember, 0, 0));
                    else session.Send(GuildInfoPacket(mine, role), GuildAnswer(command, 0, 0, 0));
                    return;
            }

            // the rest change the role's own guild
            int position = mine == null ? -1 : Position(mine, role);
            int err = mine == null ? GuildErrNotMember : position > PositionVice ? GuildErrNotOfficer : 0;
            GuildMemberData target = null;
            if (err == 0)
            {
                switch (command)
                {
                    case GuildAnnouncement:
                        mine.Notice = name;
                        break;
                    case GuildApprove:
                    case GuildRefuse:
                        target = mine.Applicants.FirstOrDefault(a => a.Name == name);
                        if (target == null) { err = ErrorNotExists; break; }
                        if (command == GuildApprove)
                        {
                            if (State.Guilds.Any(g => g.Members.Any(m => m.Name == name))) { err = GuildErrMemberAlready; break; }
                            if (mine.Members.Count >= LevelRule(mine).Members) { err = GuildErrMemberMax; break; }
                            target.Position = PositionMember;
                            mine.Members.Add(target);
                            foreach (GuildData g in State.Guilds) g.Applicants.RemoveAll(a => a.Name == name);
                        }
                        else mine.Applicants.Remove(target);
                        break;
                    default:
                        target = mine.Members.FirstOrDefault(m => m.Name == name);
                        if (target == null) { err = ErrorNotExists; break; }
                        err = MemberChange(mine, position, target, command);
                        break;
                }
            }
            if (err != 0)
            {
                session.Send(GuildAnswer(command, err, 0, 0));
                return;
            }
            session.Send(GuildInfoPacket(mine, role), GuildAnswer(command, 0, 0, 0, false, name));
            // an applicant who is in the game hears that a guild took it
            if (command == GuildApprove)
                foreach (GameSession other in Sessions)
                    if (other != session && other.Role != null && other.Role.Name == name)
                        other.Send(GuildInfoPacket(mine, other.Role), GuildSpellPacket(other.Role));
        }

        /// <summary>An officer's change to a member: hand over the leadership (to a vice president; the president
        /// becomes vice president), appoint or demote a vice president (the president only), expel a member
        /// (officers; a vice president can't expel officers). 0 or the error.</summary>
        int MemberChange(GuildData guild, int position, GuildMemberData target, uint command)
        {
            switch (command)
            {
                case GuildAppointPresident:
                    if (position != PositionPresident) return GuildErrNotOfficer;
                    if (target.Position != PositionVice) return GuildErrNotAllow;
                    foreach (GuildMemberData m in guild.Members.Where(m => m.Position == PositionPresident)) m.Position = PositionVice;
                    target.Position = PositionPresident;
                    return 0;
                case GuildAppointVice:
                    if (position != PositionPresident) return GuildErrNotOfficer;
                    if (target.Position == PositionVice) return GuildErrViceAlready;
                    if (target.Position == PositionPresident) return GuildErrNotAllow;
                    if (guild.Members.Count(m => m.Position == PositionVice) >= State.Guild.ViceMax) return GuildErrViceFull;
                    target.Position = PositionVice;
                    return 0;
                case GuildDemoteVice:
                    if (position != PositionPresident) return GuildErrNotOfficer;
                    if (target.Position != PositionVice) return ErrorNotExists;
                    target.Position = PositionMember;
                    return 0;
                case GuildExpel:
                    if (target.Position <= position) return GuildErrNotOfficer;
                    guild.Members.Remove(target);
                    return 0;
            }
            return ErrorNotExists;
        }

        /// <summary>Leave the guild (not its president), dissolve it (the president only), refuse every applicant (officers).</summary>
        void OnGuildSelf(GameSession session, Role role, uint command)
        {
            GuildData guild = GuildOf(role);
            int position = guild == null ? -1 : Position(guild, role);
            int error = guild == null ? GuildErrNotMember
                : command == GuildLeave ? (position == PositionPresident ? GuildErrNotAllow : 0)
                : command == GuildDestroy ? (position == PositionPresident ? 0 : GuildErrNotOfficer)
                : position > PositionVice ? GuildErrNotOfficer : 0;
            if (error != 0)
            {
                session.Send(GuildAnswer(command, error, 0, 0));
                return;
            }
            switch (command)
            {
                case GuildLeave:
                    guild.Members.RemoveAll(m => m.Name == role.Name);
                    role.Guild.QuitDay = LocalNow() / 86400;
                    session.Send(GuildAnswer(command, 0, 0, 0));
                    return;
                case GuildDestroy:
                    State.Guilds.Remove(guild);
                    session.Send(GuildAnswer(command, 0, 0, 0));
                    return;
                default:
                    guild.Applicants.Clear();
                    session.Send(GuildInfoPacket(guild, role), GuildAnswer(command, 0, 0, 0));
                    return;
            }
        }

        /// <summary>A donation: all the role's guild medals when it has any (guild experience and contribution, and
        /// spell points, by the config's exchange rates), else ingots, from the VIP level that opens it. The guild
        /// rises a level for each level's experience.</summary>
        void OnGuildDonate(GameSession session, Role role)
        {
            GuildData guild = GuildOf(role);
            RoleGuild mine = role.Guild;
            int open = VipOpenLevel(VipRmbGuildDonate);
            int error = guild == null ? GuildErrNotMember
                : mine.Medals > 0 ? 0
                : open < 0 || role.VipLevel < open ? ErrorVipLevel
                : role.Rmb < State.Guild.DonateRmb ? ErrorIngotLack : 0;
            if (error != 0)
            {
                session.Send(GuildAnswer(GuildDonate, error, 0, 0));
                return;
            }
            int exp, points;
            if (mine.Medals > 0)
            {
                exp = mine.Medals * State.Guild.MedalExp;
                points = mine.Medals * State.Guild.MedalPoints;
                mine.Medals = 0;
            }
            else
            {
                role.Rmb -= State.Guild.DonateRmb;
                exp = State.Guild.DonateRmbExp;
                points = State.Guild.DonateRmbPoints;
            }
            mine.SpellPoints += points;
            guild.Members.First(m => m.Name == role.Name).Contribution += exp;
            guild.Exp += exp;
            while (guild.Level < State.Guild.Levels.Count && guild.Exp >= LevelRule(guild).Exp)
            {
                guild.Exp -= LevelRule(guild).Exp;
                guild.Level++;
            }
            session.Send(RoleAttrPacket(role), GuildInfoPacket(guild, role), GuildAnswer(GuildDonate, 0, 0, 0));
        }

        /// <summary>Raise a guild spell one level: open at the guild's level, below the top the guild's level allows,
        /// for the level's spell points.</summary>
        void OnGuildSpellUp(GameSession session, Role role, int spell)
        {
            GuildData guild = GuildOf(role);
            List<GuildSpellRule> spells = State.Guild.Spells;
            int level = spell >= 0 && spell < spells.Count ? role.Guild.SpellLevel(spell) : 0;
            int error = guild == null ? GuildErrNotMember
                : spell < 0 || spell >= spells.Count ? ErrorNotExists
                : guild.Level < spells[spell].NeedGuildLevel ? GuildErrSkill
                : level >= spells[spell].Costs.Count || level >= LevelRule(guild).SpellLimit ? GuildErrSkill
                : role.Guild.SpellPoints < spells[spell].Costs[level] ? GuildErrOverflow : 0;
            if (error != 0)
            {
                session.Send(GuildAnswer(GuildSpellUp, error, 0, 0));
                return;
            }
            role.Guild.SpellPoints -= spells[spell].Costs[level];
            role.Guild.SetSpellLevel(spell, level + 1, spells.Count);
            session.Send(GuildSpellPacket(role), RoleAttrPacket(role), GuildAnswer(GuildSpellUp, 0, 0, 0));
        }

        /// <summary>The day's level gift (ZM_GET_REWARD_COMMAND.DAILY_GUILD_PACKAGE): the gift of the guild's level,
        /// once a day, not on a day the role left a guild: its coins and guild medals, then the role's attributes
        /// (with the gift's bit) and the reward.</summary>
        void OnGetGuildGift(GameSession session, Role role)
        {
            GuildNewDay(role);
            GuildData guild = GuildOf(role);
            int gift = guild == null ? -1 : Math.Min(guild.Level, State.Guild.Gifts.Count) - 1;
            int error = guild == null ? GuildErrNotMember
                : role.Guild.QuitDay == LocalNow() / 86400 ? GuildErrGiftAfterQuit
                : (role.Guild.GiftFlag & (1 << gift)) != 0 ? ErrorNotExists : 0;
            if (error != 0)
            {
                session.Send(Refusal(Cid.ZM_CID_GET_REWARD, error, RewardCommandDailyGuild));
                return;
            }
            GuildGiftRule rule = State.Guild.Gifts[gift];
            role.Guild.GiftFlag |= 1 << gift;
            role.Money += rule.Money;
            role.Guild.Medals += rule.Medals;
            session.Send(RoleAttrPacket(role), RewardAnswer(RewardTypeGuildDaily, ItemCoin, rule.Money, ItemGuildMedal, (uint)rule.Medals));
        }

        int Position(GuildData guild, Role role)
        {
            GuildMemberData m = guild.Members.FirstOrDefault(x => x.Name == role.Name);
            return m == null ? -1 : m.Position;
        }

        /// <summary>A role as a member or applicant record.</summary>
        static GuildMemberData MemberOf(Role role, int position)
        {
            return new GuildMemberData { Name = role.Name, Position = position, Level = role.Level, Career = role.Career, Vip = role.VipLevel };
        }

        /// <summary>ZM_SID_GUILD_OPERATE_ANSWER.</summary>
        static PacketWriter GuildAnswer(uint command, int error, uint start, uint count, bool autoValidate = false, string message = "")
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_GUILD_OPERATE_ANSWER).U16((uint)Cid.ZM_CID_UNION_OPERATE).U16((uint)error)
                .U16(command).U16(start).U16(count);
            if (command == GuildAutoAdd || command == GuildJoin) w.U16(autoValidate ? 1u : 0u);
            return w.Str(message);
        }

        /// <summary>ZM_SID_PACKAGE_GUILD_BASE_INFO: u16 guilds in all, u16 on this page, u8 recruiting only, then each:
        /// name, president, u16 level, u16 rank, u16 guild fight rank, u16 most members, u16 members, u8 auto accept,
        /// u8 the role has applied.</summary>
        PacketWriter GuildListPacket(Role role, int total, List<GuildData> page, bool recruit, List<GuildData> ranked)
        {
            return new PacketWriter(Sid.ZM_SID_PACKAGE_GUILD_BASE_INFO).U16((uint)total).U16((uint)page.Count).U8(recruit ? 1u : 0u)
                .Each(page, (w, g) => w.Str(g.Name).Str(g.Members.Where(m => m.Position == PositionPresident).Select(m => m.Name).FirstOrDefault())
                    .U16((uint)g.Level).U16((uint)(ranked.IndexOf(g) + 1)).U16(0)
                    .U16((uint)LevelRule(g).Members).U16((uint)g.Members.Count).U8(g.AutoAdd ? 1u : 0u)
                    .U8(g.Applicants.Any(a => a.Name == role.Name) ? 1u : 0u));
        }

        /// <summary>ZM_SID_PACKAGE_GUILD_INFO: name, introduction, notice, u16 level, u32 exp, u32 exp to the next level,
        /// u16 rank, u16 guild fight rank, u16 most members, u16 members, u16 auto accept, the members, u16 applicants,
        /// the applicants.</summary>
        PacketWriter GuildInfoPacket(GuildData guild, Role viewer)
        {
            bool top = guild.Level >= State.Guild.Levels.Count;
            return new PacketWriter(Sid.ZM_SID_PACKAGE_GUILD_INFO).Str(guild.Name).Str("").Str(guild.Notice)
                .U16((uint)guild.Level).U32((uint)guild.Exp).U32(top ? 0u : (uint)LevelRule(guild).Exp)
                .U16((uint)(RankedGuilds().IndexOf(guild) + 1)).U16(0)
                .U16((uint)LevelRule(guild).Members).U16((uint)guild.Members.Count).U16(guild.AutoAdd ? 1u : 0u)
                .Each(guild.Members, WriteGuildMember)
                .U16((uint)guild.Applicants.Count)
                .Each(guild.Applicants, (w, a) => w.Str(a.Name).U16((uint)LiveLevel(a)).U16(0).U16(0).U32((uint)a.Power)
                    .U16((uint)a.Vip).U16((uint)LiveCareer(a)).U8(0));
        }

        /// <summary>A member: name, u16 level, u16 position, u32 contribution (now and in all), u16 arena rank,
        /// u16 online, u32 seconds offline, u32 combat power, u16 VIP, u16 career, u8 QQ VIP; a member who is a role of
        /// the server shows the role's rank, online state, combat power, VIP and QQ VIP.</summary>
        void WriteGuildMember(PacketWriter w, GuildMemberData m)
        {
            Role r = RoleNamed(m.Name);
            bool online = r != null && IsOnline(r);
            w.Str(m.Name).U16((uint)LiveLevel(m)).U16((uint)m.Position)
                .U32((uint)m.Contribution).U32((uint)m.Contribution).U32((uint)m.Contribution)
                .U16(r == null ? 0u : (uint)r.Arena.Rank).U16(online ? 1u : 0u).U32(online ? 0u : m.Offline)
                .U32((uint)(r == null ? m.Power : CombatPower(r))).U16((uint)(r == null ? m.Vip : r.VipLevel)).U16((uint)LiveCareer(m))
                .U8(r == null ? 0u : (uint)QQMember(r.Shop.OpenId));
        }

        /// <summary>A member who is a role of the server shows the role's level and career.</summary>
        int LiveLevel(GuildMemberData m) { Role r = RoleNamed(m.Name); return r == null ? m.Level : r.Level; }
        int LiveCareer(GuildMemberData m) { Role r = RoleNamed(m.Name); return r == null ? m.Career : r.Career; }

        /// <summary>The role of that name, or null.</summary>
        Role RoleNamed(string name) { return State.Accounts.SelectMany(a => a.Roles).FirstOrDefault(r => r.Name == name); }

        /// <summary>ZM_SID_GUILD_SKILL_INFO: u16 count, u16 each spell's level.</summary>
        PacketWriter GuildSpellPacket(Role role)
        {
            int count = State.Guild.Spells.Count;
            return new PacketWriter(Sid.ZM_SID_GUILD_SKILL_INFO).U16((uint)count)
                .Each(Enumerable.Range(0, count), (w, i) => w.U16((uint)role.Guild.SpellLevel(i)));
        }

        /// <summary>ZM_SID_CHAR_LEVELUP_INFO: u32 level, exp, exp to the next level, the guild experience and the
        /// contribution an ingot donation gives, u8 count and u32 each: what an exchange of each arena shop goods gives (GameTcpServer.Arena.cs).</summary>
        PacketWriter LevelupInfoPacket(Role role)
        {
            return new PacketWriter(Sid.ZM_SID_CHAR_LEVELUP_INFO).I32(role.Level).I32(role.Exp).I32(role.LevelUpExp)
                .I32(State.Guild.DonateRmbExp).I32(State.Guild.DonateRmbPoints)
                .U8((uint)State.Arena.Shop.Count).Each(ArenaShopCounts(role), (w, n) => w.U32(n));   // GameTcpServer.Arena.cs
        }
    }

    /// <summary>The guilds' rules (GameState.Guild). The spells, levels and gifts mirror the client's tables
    /// (dbc_guild_spell, dbc_guild_level, dbc_guild_daily_reward).</summary>
    public class GuildRules
    {
        /// <summary>The ingots a new guild costs (the config's create cost).</summary>
        [JsonPropertyName("create_rmb")] public int CreateRmb { get; set; } = 200;
        /// <summary>What a guild medal gives: guild experience and contribution, and spell points.</summary>
        [JsonPropertyName("medal_exp")] public int MedalExp { get; set; } = 10;
        [JsonPropertyName("medal_points")] public int MedalPoints { get; set; } = 5;
        /// <summary>An ingot donation: its ingots, the guild experience and contribution, the spell points.</summary>
        [JsonPropertyName("donate_rmb")] public int DonateRmb { get; set; } = 20;
        [JsonPropertyName("donate_rmb_exp")] public int DonateRmbExp { get; set; } = 100;
        [JsonPropertyName("donate_rmb_points")] public int DonateRmbPoints { get; set; } = 50;
        /// <summary>Vice presidents a guild may have; guilds a role may have applied to at once.</summary>
        [JsonPropertyName("vice_max")] public int ViceMax { get; set; } = 2;
        [JsonPropertyName("apply_max")] public int ApplyMax { get; set; } = 3;
        /// <summary>From this many days offline a member shows how long (the config's offline alert).</summary>
        [JsonPropertyName("offline_alert_days")] public int OfflineAlertDays { get; set; } = 3;
        /// <summary>From level 1: the experience to the next level, the most members, the spells' top level.</summary>
        [JsonPropertyName("levels")] public List<GuildLevelRule> Levels { get; set; } = new List<GuildLevelRule>
        {
            new GuildLevelRule { Exp = 1000, Members = 20, SpellLimit = 2 }, new GuildLevelRule { Exp = 3000, Members = 25, SpellLimit = 3 },
            new GuildLevelRule { Exp = 6000, Members = 30, SpellLimit = 4 }, new GuildLevelRule { Exp = 10000, Members = 35, SpellLimit = 5 },
            new GuildLevelRule { Exp = 0, Members = 40, SpellLimit = 5 },
        };
        /// <summary>The spells: the guild level that opens each, the spell points of each level's rise.</summary>
        [JsonPropertyName("spells")] public List<GuildSpellRule> Spells { get; set; } = new List<GuildSpellRule>
        {
            new GuildSpellRule { NeedGuildLevel = 1, Costs = new List<int> { 100, 200, 300, 400, 500 } },
            new GuildSpellRule { NeedGuildLevel = 1, Costs = new List<int> { 100, 200, 300, 400, 500 } },
            new GuildSpellRule { NeedGuildLevel = 2, Costs = new List<int> { 100, 200, 300, 400, 500 } },
        };
        /// <summary>The daily gift of each guild level: coins and guild medals.</summary>
        [JsonPropertyName("gifts")] public List<GuildGiftRule> Gifts { get; set; } = Enumerable.Range(1, 5)
            .Select(l => new GuildGiftRule { Money = 1000u * (uint)l, Medals = 10 * l }).ToList();
    }

    public class GuildLevelRule
    {
        [JsonPropertyName("exp")] public int Exp { get; set; }
        [JsonPropertyName("members")] public int Members { get; set; }
        [JsonPropertyName("spell_limit")] public int SpellLimit { get; set; }
    }

    public class GuildSpellRule
    {
        [JsonPropertyName("need_guild_level")] public int NeedGuildLevel { get; set; }
        [JsonPropertyName("costs")] public List<int> Costs { get; set; } = new List<int>();
    }

    public class GuildGiftRule
    {
        [JsonPropertyName("money")] public uint Money { get; set; }
        [JsonPropertyName("medals")] public int Medals { get; set; }
    }

    /// <summary>A guild (GameState.Guilds): its members (the first president) and the roles waiting to be let in.</summary>
    public class GuildData
    {
        [JsonPropertyName("name")] public string Name { get; set; }
        [JsonPropertyName("level")] public int Level { get; set; } = 1;
        [JsonPropertyName("exp")] public int Exp { get; set; }
        [JsonPropertyName("notice")] public string Notice { get; set; } = "";
        /// <summary>Whoever asks to join is let in at once.</summary>
        [JsonPropertyName("auto_add")] public bool AutoAdd { get; set; }
        [JsonPropertyName("members")] public List<GuildMemberData> Members { get; set; } = new List<GuildMemberData>();
        [JsonPropertyName("applicants")] public List<GuildMemberData> Applicants { get; set; } = new List<GuildMemberData>();
        /// <summary>The rank the guild holds after its last war, and that war's day (local days since 1970; GameTcpServer.GuildWar.cs).</summary>
        [JsonIgnore] public int WarRank;
        [JsonIgnore] public long WarDay = -1;
    }

    /// <summary>A guild member or applicant: a role of the server (its level and career are the role's) or another
    /// player of the server's world.</summary>
    public class GuildMemberData
    {
        [JsonPropertyName("name")] public string Name { get; set; }
        /// <summary>0 president, 1 vice president, 2 knight, 3 member.</summary>
        [JsonPropertyName("position")] public int Position { get; set; } = 3;
        [JsonPropertyName("level")] public int Level { get; set; } = 1;
        [JsonPropertyName("career")] public int Career { get; set; }
        [JsonPropertyName("power")] public int Power { get; set; }
        [JsonPropertyName("vip")] public int Vip { get; set; }
        /// <summary>Guild experience donated in all.</summary>
        [JsonPropertyName("contribution")] public int Contribution { get; set; }
        /// <summary>Seconds since the member was last in the game.</summary>
        [JsonPropertyName("offline")] public uint Offline { get; set; }
    }

    /// <summary>A role's guild state (Role.Guild): guild medals, spell points, the guild spells' levels, today's gifts.</summary>
    public class RoleGuild
    {
        [JsonPropertyName("medals")] public int Medals { get; set; }
        [JsonPropertyName("spell_points")] public int SpellPoints { get; set; }
        [JsonPropertyName("spells")] public List<int> Spells { get; set; } = new List<int>();
        /// <summary>Today (local days since 1970), the level gifts taken today (bit per gift), the day the role last left a guild.</summary>
        [JsonIgnore] public long Day = -1;
        [JsonIgnore] public int GiftFlag;
        [JsonIgnore] public long QuitDay = -1;
        /// <summary>The day the role took its guild war's reward.</summary>
        [JsonIgnore] public long WarRewardDay = -1;

        public int SpellLevel(int spell) { return spell < Spells.Count ? Spells[spell] : 0; }

        public void SetSpellLevel(int spell, int level, int count)
        {
            while (Spells.Count < count) Spells.Add(0);
            Spells[spell] = level;
        }
    }
}
