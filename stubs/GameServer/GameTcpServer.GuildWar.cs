// Plain stand-in for the game's servers: the guild war (军团战, GVG). The guilds in ranking order are matched in pairs,
// the first of a pair (the holder of the rank fought for) defends the statue, the second attacks; the war runs each
// day the rules name, from their start for their length (server time). At login a guild's member gets both sides'
// info and, while the war runs, the info that it runs (the city shows the president's entry, function 19); the
// members online when it starts get that info then. ZM_CID_GUILD_FIGHT_OPERATE
// (cs_encode_packet.EncodePacketGVGInfo: u8 command) is answered with ZM_SID_ACTIVITY_GUILD_FIGHT_INFO (u8 command,
// u32 error, the command's fields, as DecodePacketGVGInfo reads them): GVG_JOIN by an officer while the war runs
// joins the war of its guild's pair, one fight played by one clock for all who join it (its data, the fight answer
// and the frames; every fighter of both guilds enters at its first frame; a member who joins later, or comes back,
// first gets the frames so far; a join of a member who plays it already is not answered), GVG_QUIT leaves it
// (PLAYER_LEAVE to the others). The clock runs while the war's time does. When the time has ended and its last
// fighter's fight with it, the statue's owner (as the fighters' robs, ROB_FLAG_SUCCESS, and results tell; the
// defender in a war nobody joined) holds the rank fought for and the other guild the next; both guilds' members are
// told (GVG_END, also at a login that day while its reward, GET_REWARD GUILD_FIGHT, is not taken).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>GVG_CHECK_INFO_COMMAND: join, quit, both sides' info, the war runs (GVG_SHOW_JION).</summary>
        const uint GvgJoin = 0, GvgQuit = 1, GvgInfo = 2, GvgEnd = 4, GvgRunning = 6;
        /// <summary>ZM_GET_REWARD_COMMAND.GUILD_FIGHT and ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_GUILD_FIGHT.</summary>
        const uint RewardCommandGuildFight = 6, RewardTypeGuildFight = 20;
        /// <summary>ZM_CAMPAIGN_FIGHT_COMMAND.GUILD_FIGHT; ZM_CONTROL_COMMAND.ROB_FLAG_SUCCESS (u32 x: the side that robbed
        /// the statue), PLAYER_LEAVE, PLAYER_ENTER.</summary>
        const uint FightGuild = 9, ControlRobFlagSuccess = 10, ControlPlayerLeave = 100, ControlPlayerEnter = 101;
        /// <summary>The guild position (cs_union_member_info.i32Position) of a knight, the lowest that leads a guild to war.</summary>
        const int PositionKnight = 2;
        /// <summary>cs_packet_gvg_info's errors: not a member of a matched guild (1), the war not running (4), no
        /// right to lead the guild into it (7).</summary>
        const int GvgErrNotMatched = 1, GvgErrIdle = 4, GvgErrNoRight = 7;
        /// <summary>The wars that run, by the defender of the pair: the clock of the war's fight (GameTcpServer.BattleFrames.cs).</summary>
        readonly Dictionary<GuildData, FrameClock> mWars = new Dictionary<GuildData, FrameClock>();

        /// <summary>The guild's pair in the war: defender and attacker, and the rank fought for (null: not matched).</summary>
        List<GuildData> GuildWarPair(GuildData guild, out int rank)
        {
            List<GuildData> ranked = RankedGuilds();
            rank = ranked.IndexOf(guild) / 2 * 2 + 1;
            return rank < ranked.Count ? ranked.GetRange(rank - 1, 2) : null;
        }

        /// <summary>The war's start today (UTC), and whether it runs today and now.</summary>
        long GuildWarStart(out bool running)
        {
            long now = LocalNow(), start = now / 86400 * 86400 + State.GuildWar.Start;
            running = State.GuildWar.Days[(int)((now / 86400 + 4) % 7)] && now >= start && now < start + State.GuildWar.Time;
            return start - State.Config.TimeZoneOffset;
        }

        /// <summary>A member's info at login: both sides of its guild's pair, then whether the war runs, or that today's
        /// war ended while its reward is not taken.</summary>
        List<PacketWriter> GuildWarInfo(GuildData guild, Role role)
        {
            bool running;
            long start = GuildWarStart(out running);
            List<PacketWriter> info = new List<PacketWriter> { GvgSides(GvgInfo, guild, start) };
            if (running) info.Add(GvgAnswer(GvgRunning, 0).U32((uint)start));
            if (guild.WarDay == LocalNow() / 86400 && role.Guild.WarRewardDay != guild.WarDay) info.Add(GvgAnswer(GvgEnd, 0).U16((uint)guild.WarRank));
            return info;
        }

        /// <summary>The war's clock ends (its time over, its fighters' fights done): the side that holds the statue at the
        /// end holds the rank fought for, the other the next; the online members of both guilds are told (u16 the rank
        /// their guild holds).</summary>
        void GuildWarEnded(FrameClock clock)
        {
            GuildData defender = mWars.Where(w => w.Value == clock).Select(w => w.Key).FirstOrDefault();
            if (defender != null) GuildWarEnded(defender, clock.Fight.Owner);
        }

        /// <summary>The war of the defender's pair ends with the statue the owner side's (0 the defender).</summary>
        void GuildWarEnded(GuildData defender, int owner)
        {
            int rank;
            List<GuildData> pair = GuildWarPair(defender, out rank);
            if (pair == null) return;
            pair[owner].WarRank = rank;
            pair[1 - owner].WarRank = rank + 1;
            foreach (GuildData g in pair) g.WarDay = LocalNow() / 86400;
            foreach (GameSession s in PairOnline(pair)) s.Send(GvgAnswer(GvgEnd, 0).U16((uint)GuildOf(s.Role).WarRank));
        }

        /// <summary>The connections of the pair's members who play now.</summary>
        IEnumerable<GameSession> PairOnline(List<GuildData> pair)
        {
            return Sessions.Where(s => s.Role != null && pair.Contains(GuildOf(s.Role)));
        }

        /// <summary>Looks at the war's time each second (from Start): the watch, and whether the war ran at its last look.</summary>
        Timer mWarWatch;
        bool mWarRan;

        /// <summary>When the war's time starts, the online members of the matched guilds are told that it runs, as at
        /// login; when it ends, the war of a pair that nobody joined (no clock of today's war) ends, the statue its defender's.</summary>
        void WatchGuildWar()
        {
            lock (Lock)
            {
                bool running;
                long start = GuildWarStart(out running);
                if (running == mWarRan) return;
                mWarRan = running;
                foreach (GuildData defender in RankedGuilds().Where((g, i) => i % 2 == 0).ToList())
                {
                    int rank;
                    List<GuildData> pair = GuildWarPair(defender, out rank);
                    FrameClock war;
                    if (pair == null) continue;
                    if (running)
                        foreach (GameSession s in PairOnline(pair)) s.Send(GvgAnswer(GvgRunning, 0).U32((uint)start));
                    else if (!mWars.TryGetValue(defender, out war) || war.Until != start + State.GuildWar.Time)
                        GuildWarEnded(defender, 0);
                }
            }
        }

        /// <summary>GET_REWARD GUILD_FIGHT: once, the money of the rank the guild holds after today's war. The answer has
        /// the rank and the rank fought for next, as the client's result texts have it: the holder of rank 1 keeps it,
        /// another holder fights two ranks up, the other side two ranks down.</summary>
        void OnGetGuildWarReward(GameSession session, Role role)
        {
            GuildData guild = GuildOf(role);
            long today = LocalNow() / 86400;
            if (guild == null || guild.WarDay != today || role.Guild.WarRewardDay == today)
            {
                session.Send(Refusal(Cid.ZM_CID_GET_REWARD, ErrorNotExists, RewardCommandGuildFight));
                return;
            }
            role.Guild.WarRewardDay = today;
            int rank = guild.WarRank, next = rank % 2 == 1 ? Math.Max(1, rank - 2) : rank + 1;
            uint money = State.GuildWar.RewardMoney[Math.Min(rank, State.GuildWar.RewardMoney.Count) - 1];
            role.Money += money;
            session.Send(RoleAttrPacket(role), new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardTypeGuildFight).I32(0)
                .U16((uint)rank).U16((uint)next).U8(1).U32(ItemCoin).U32(money).U8(0));
        }

        PacketWriter GvgAnswer(uint command, int error)
        {
            return new PacketWriter(Sid.ZM_SID_ACTIVITY_GUILD_FIGHT_INFO).U8(command).U32((uint)error);
        }

        /// <summary>u8 matched, u16 the rank fought for, u32 start, each side's name, u8 level, u8 fighters.</summary>
        PacketWriter GvgSides(uint command, GuildData guild, long start)
        {
            int rank;
            List<GuildData> pair = GuildWarPair(guild, out rank);
            PacketWriter w = GvgAnswer(command, 0).U8(pair == null ? 0u : 1u);
            if (pair != null) w.U16((uint)rank).U32((uint)start).Each(pair, (x, g) => x.Str(g.Name).U8((uint)g.Level).U8((uint)g.Members.Count));
            return w;
        }

        /// <summary>A guild member as it fights: the server's role of that name, or the player of the server's world.</summary>
        Role GuildFighter(GuildMemberData m)
        {
            return RoleNamed(m.Name) ?? new Role { Name = m.Name, Career = m.Career, Level = m.Level };
        }

        [Handles(Cid.ZM_CID_GUILD_FIGHT_OPERATE)]
        void OnGuildFightOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            Role role = session.Role;
            GuildData guild = role == null ? null : GuildOf(role);
            int rank;
            List<GuildData> pair = guild == null ? null : GuildWarPair(guild, out rank);
            bool running;
            long start = GuildWarStart(out running);
            Fight fight = FightOf(role);
            int error = pair == null ? GvgErrNotMatched : 0;
            if (command == GvgQuit)
            {
                if (error == 0 && (fight == null || fight.Sides == null)) error = GvgErrIdle;
                if (error == 0)
                {
                    FrameClock clock = FramesOf(role);
                    if (clock != null) AddCommand(clock, role, ControlPlayerLeave, 0, 0);
                    mFights.Remove(role.Id);                                // its frames stop (GameTcpServer.BattleFrames.cs)
                }
                session.Send(GvgAnswer(command, error));
                return;
            }
            if (command != GvgJoin) return;
            if (error == 0 && Position(guild, role) > PositionKnight) error = GvgErrNoRight;
            if (error == 0 && !running) error = GvgErrIdle;
            if (error != 0)
            {
                session.Send(GvgAnswer(command, error));
                return;
            }

            FrameClock war;
            if (!mWars.TryGetValue(pair[0], out war) || war.Ended)
            {
                List<Role>[] sides = pair.Select(g => g.Members.Select(GuildFighter).ToList()).ToArray();
                mWars[pair[0]] = war = StartFrames(new List<GameSession>());      // GameTcpServer.BattleFrames.cs
                war.Fight = new Fight { Level = State.GuildWar.Level, Seed = (uint)mSeeds.Next(1, 0x7fffffff), Sides = sides };
                war.Until = start + State.GuildWar.Time;
                for (int i = 0; i < sides[0].Count + sides[1].Count; i++) war.Commands.Add(new[] { (uint)i, ControlPlayerEnter, 0u, 0u });
            }
            else if (war.Players.Any(p => p.Role == role && p.Fight == fight)) return;     // pressed again: it plays the war already
            mFights[role.Id] = fight = war.Fight;
            session.Send(GvgSides(command, guild, start), FightData(role, fight.Level, fight.Seed),
                new PacketWriter(Sid.ZM_SID_CAMPAIGN_FIGHT_ANSWER).U8(FightGuild).U16(0).U8(0).U8(0).U8(0));
            JoinFrames(war, session, fight.Sides[0].Concat(fight.Sides[1]).ToList().IndexOf(role));
        }
    }

    /// <summary>The guild war's rules (GameState.GuildWar), as the client's config has them: its times in seconds (the
    /// start of the day's war, server time), the days of the week it runs (from Sunday), its scene, born points and fight.</summary>
    public class GuildWarRules
    {
        [JsonPropertyName("ready")] public int Ready { get; set; } = 600;
        [JsonPropertyName("start")] public int Start { get; set; } = 72000;
        [JsonPropertyName("time")] public int Time { get; set; } = 1800;
        [JsonPropertyName("near_end")] public int NearEnd { get; set; } = 60;
        [JsonPropertyName("attacker_revive")] public int AttackerRevive { get; set; } = 10;
        [JsonPropertyName("defender_revive")] public int DefenderRevive { get; set; } = 15;
        /// <summary>Robbing the statue takes the occupying time; its holder wins after holding it the occupied time.</summary>
        [JsonPropertyName("occupying")] public int Occupying { get; set; } = 5;
        [JsonPropertyName("occupied")] public int Occupied { get; set; } = 300;
        [JsonPropertyName("occupied_near_end")] public int OccupiedNearEnd { get; set; } = 30;
        [JsonPropertyName("days")] public bool[] Days { get; set; } = { true, true, true, true, true, true, true };
        [JsonPropertyName("scene")] public string Scene { get; set; } = "level_guild";
        [JsonPropertyName("enemy_point")] public string EnemyPoint { get; set; } = "point_g_1";
        [JsonPropertyName("level")] public BattleLevel Level { get; set; } = new BattleLevel { Type = 9, MultiPlayer = true, RolePoint = "point_shou_1" };
        /// <summary>The money each member gets for the rank its guild holds after the war, from rank 1 (the last for the ranks below).</summary>
        [JsonPropertyName("reward_money")] public List<uint> RewardMoney { get; set; } = new List<uint> { 5000, 3000, 2000, 1000 };

        /// <summary>cs_decode_packet_handle.DecodePacketConfig's guild fight times, in its order.</summary>
        public int[] Times()
        {
            return new[] { Ready, Start, Time, NearEnd, AttackerRevive, DefenderRevive, Occupying, Occupied, OccupiedNearEnd };
        }
    }
}
