// Plain stand-in for the game's servers: the caravans. A role escorts a caravan of its offered kind (a dbc_car row)
// along a route until its time is up; then it arrives, the owner is told and may take the escort's coins, less what
// robbers took. Other roles' caravans are listed in the caravan scene; one may be robbed (a fight against its owner,
// in the arena's scene), won it takes a share of the caravan's coins, so many times a caravan. Escorts and robs are
// counted by day.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>CaravanOperateCommand; CaravanEventType (ARRIVED_AT_DEST 1, PROCESS_UPDATE 2, ADD_CARAVAN 4).</summary>
        const uint CarStartEscort = 1, CarStartRob = 3, CarList = 5, CarSelf = 6, CarDetail = 7, CarProgress = 8,
            CarEscortReward = 10, CarEnterScene = 12, CarQuitScene = 13;
        const uint CarArrived = 1, CarProgressEvent = 2, CarAdded = 4;
        /// <summary>ZM_FIGHT_DATA_TYPE.CAR_ROB; ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAR_MISSION and ZM_REWARD_TYPE_CAR_ROB.</summary>
        const uint FightCarRob = 13, RewardCarMission = 28, RewardCarRob = 29;
        /// <summary>CaravanErrorCode.</summary>
        const int CarErrNoCar = 1, CarErrMissionCount = 5, CarErrInMission = 6, CarErrRobCount = 7, CarErrRobbedMax = 8,
            CarErrSelfRob = 13, CarErrRwdMissionNull = 22, CarErrRobTwice = 27;

        /// <summary>The caravan each role's rob fight is against, until its reward.</summary>
        readonly Dictionary<ulong, Caravan> mRobs = new Dictionary<ulong, Caravan>();
        /// <summary>The timers that bring the escorted caravans to their end.</summary>
        readonly List<Timer> mCaravanTimers = new List<Timer>();

        /// <summary>The caravans on their way: the seeded ones start on first sight; those whose time is up arrive.</summary>
        List<Caravan> Caravans()
        {
            List<Caravan> all = State.Caravan.Caravans;
            foreach (Caravan c in all.Where(c => c.End == 0))
            {
                c.Id = (uint)all.Max(x => x.Id) + 1;
                c.End = Utc() + c.Seconds;
            }
            foreach (Caravan c in all.Where(c => c.End <= Utc()).ToList()) Arrive(c);
            return all;
        }

        /// <summary>The caravan is at its end: the owner's escort reward waits (its coins less the robbed), the owner is told.</summary>
        void Arrive(Caravan c)
        {
            State.Caravan.Caravans.Remove(c);
            Role owner = RoleNamed(c.Owner);
            if (owner == null) return;
            owner.Caravan.Reward += Math.Max(0, CaravanKind(c).Coin - c.Lost);
            Tell(owner, CaravanEvent(CarArrived).U32(c.Id));
        }

        CaravanKind CaravanKind(Caravan c) { return State.Caravan.Kinds[Math.Min(c.Type, State.Caravan.Kinds.Count - 1)]; }

        Caravan CaravanOf(Role role) { return Caravans().FirstOrDefault(c => c.Owner == role.Name); }

        void CaravanNewDay(Role role)
        {
            long today = LocalNow() / 86400;
            if (role.Caravan.Day == today) return;
            role.Caravan.Day = today;
            role.Caravan.Escorts = 0;
            role.Caravan.Robs = 0;
        }

        static PacketWriter CaravanEvent(uint type) { return new PacketWriter(Sid.ZM_SID_CAR_SYS_EVENT).U8(type); }

        /// <summary>PROCESS_UPDATE: u32 the own caravan (0 none), u8 the kind offered, u32 refreshes, u8 escorts, robs and
        /// assists left today.</summary>
        PacketWriter CaravanProgress(Role role)
        {
            CaravanNewDay(role);
            Caravan own = CaravanOf(role);
            CaravanRules rules = State.Caravan;
            return CaravanEvent(CarProgressEvent).U32(own == null ? 0 : own.Id).U8((uint)role.Caravan.Type).U32(0)
                .U8((uint)Math.Max(0, rules.EscortsPerDay - role.Caravan.Escorts)).U8((uint)Math.Max(0, rules.RobsPerDay - role.Caravan.Robs)).U8(0);
        }

        /// <summary>csDecodePacket.DecodePacketCaravanInfo: u32 id, u32 kind, u32 end (UTC), u8 route, owner, guild, u8 member rank.</summary>
        void WriteCaravan(PacketWriter w, Caravan c)
        {
            Role owner = RoleNamed(c.Owner);
            GuildData guild = owner == null ? null : GuildOf(owner);
            w.U32(c.Id).U32((uint)c.Type).U32((uint)c.End).U8((uint)c.Route).Str(c.Owner).Str(guild == null ? "" : guild.Name)
                .U8(guild == null ? 0u : (uint)GuildRank(owner));
        }

        /// <summary>A caravan's detail: the info, u8 owner level, u8 robbed, u32 owner combat power, no assistant.</summary>
        void WriteCaravanDetail(PacketWriter w, Caravan c)
        {
            Role owner = RoleNamed(c.Owner);
            WriteCaravan(w, c);
            w.U8(owner == null ? 0u : (uint)owner.Level).U8((uint)c.Robbed).I32(owner == null ? 0 : CombatPower(owner)).Str("");
        }

        int RobCoins(Caravan c) { return CaravanKind(c).Coin * State.Caravan.RobPercent / 100; }

        static PacketWriter CaravanAnswer(uint command, int error)
        {
            return new PacketWriter(Sid.ZM_SID_CAR_OPERATE_RESULT).U8((uint)error).U8(command);
        }

        /// <summary>The caravans (cs_encode_packet.EncodePacketCaravanOperate: u8 command; rob and detail: u32 caravan;
        /// list: u32 first, u32 count). Entering the scene or asking the progress: PROCESS_UPDATE. List: the caravans
        /// of the others from the first. Own caravan, detail: the detail (with a won rob's coins). Escort: a caravan of
        /// the kind offered, on the next route, while escorts are left and none is on its way; everyone in the scene
        /// gets ADD_CARAVAN. Rob: another's caravan not robbed to its most nor by this role before, while robs are
        /// left: the fight against its owner. Escort reward: the coins waiting.</summary>
        [Handles(Cid.ZM_CID_CAR_OPERATE)]
        void OnCaravanOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            Role role = session.Role;
            if (role == null) return;
            CaravanNewDay(role);
            CaravanRules rules = State.Caravan;
            Caravan c;
            PacketWriter w;
            switch (command)
            {
                case CarEnterScene:
                case CarQuitScene:
                    role.Caravan.InScene = command == CarEnterScene;
                    if (role.Caravan.InScene) session.Send(CaravanProgress(role));
                    return;
                case CarProgress:
                    session.Send(CaravanProgress(role));
                    return;
                case CarList:
                    int first = (int)request.U32(), count = (int)request.U32();
                    List<Caravan> page = Caravans().Where(x => x.Owner != role.Name).Skip(first).Take(count).ToList();
                    session.Send(CaravanAnswer(command, 0).U32((uint)first).U32((uint)count).U16((uint)page.Count).Each(page, WriteCaravan));
                    return;
                case CarSelf:
                    c = CaravanOf(role);
                    w = CaravanAnswer(command, 0).U8(c == null ? 0u : 1u);
                    if (c != null) WriteCaravanDetail(w, c);
                    session.Send(w);
                    return;
                case CarDetail:
                    uint id = request.U32();
                    c = Caravans().FirstOrDefault(x => x.Id == id);
                    if (c == null)
                    {
                        session.Send(CaravanAnswer(command, CarErrNoCar));
                        return;
                    }
                    w = CaravanAnswer(command, 0);
                    WriteCaravanDetail(w, c);
                    session.Send(w.U32((uint)RobCoins(c)));
                    return;
                case CarStartEscort:
                    int error = 0;
                    if (CaravanOf(role) != null) error = CarErrInMission;
                    else if (role.Caravan.Escorts >= rules.EscortsPerDay) error = CarErrMissionCount;
                    if (error != 0)
                    {
                        session.Send(CaravanAnswer(command, error));
                        return;
                    }
                    c = new Caravan { Owner = role.Name, Type = role.Caravan.Type };
                    c.Seconds = CaravanKind(c).Seconds;
                    c.Route = Caravans().Count % rules.Routes;
                    rules.Caravans.Add(c);
                    Caravans();
                    role.Caravan.Escorts++;
                    mCaravanTimers.Add(new Timer(_ => { lock (Lock) Caravans(); }, null, c.Seconds * 1000L + 200, Timeout.Infinite));
                    w = CaravanAnswer(command, 0).U8(1);
                    WriteCaravanDetail(w, c);
                    session.Send(w, CaravanProgress(role));
                    PacketWriter added = CaravanEvent(CarAdded);
                    WriteCaravan(added, c);
                    foreach (GameSession s in Sessions.Where(x => x.Role != null && x.Role != role && x.Role.Caravan.InScene)) s.Send(added);
                    return;
                case CarStartRob:
                    CaravanRob(session, role, request.U32());
                    return;
                case CarEscortReward:
                    int coins = role.Caravan.Reward;
                    if (coins <= 0)
                    {
                        session.Send(CaravanAnswer(command, CarErrRwdMissionNull));
                        return;
                    }
                    role.Caravan.Reward = 0;
                    role.Money += (uint)coins;
                    session.Send(CaravanAnswer(command, 0), RoleAttrPacket(role),
                        new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardCarMission).I32(0).U32(0).U8(1).U32(IconMoney).I32(coins).U8(0));
                    return;
            }
            session.Send(CaravanAnswer(command, CarErrNoCar));
        }

        /// <summary>The rob of a caravan: its answer, then the fight (the caravan fight level against the owner) as the
        /// campaign's fights are sent (GameTcpServer.Battle.cs).</summary>
        void CaravanRob(GameSession session, Role role, uint id)
        {
            Caravan c = Caravans().FirstOrDefault(x => x.Id == id);
            Role owner = c == null ? null : RoleNamed(c.Owner);
            BattleLevel level = State.Levels.FirstOrDefault(l => l.Type == FightCarRob);
            int error = 0;
            if (c == null || owner == null || level == null) error = CarErrNoCar;
            else if (owner == role) error = CarErrSelfRob;
            else if (role.Caravan.Robs >= State.Caravan.RobsPerDay) error = CarErrRobCount;
            else if (c.Robbed >= State.Caravan.RobbedMax) error = CarErrRobbedMax;
            else if (c.Robbers.Contains(role.Name)) error = CarErrRobTwice;
            if (error != 0)
            {
                session.Send(CaravanAnswer(CarStartRob, error));
                return;
            }
            role.Caravan.Robs++;
            Fight fight = new Fight { Level = level, Seed = (uint)mSeeds.Next(1, 0x7fffffff), FreeRevives = level.FreeRevives };
            mFights[role.Id] = fight;
            mRobs[role.Id] = c;
            session.Send(CaravanAnswer(CarStartRob, 0), FightData(role, level, fight.Seed, null, owner),
                new PacketWriter(Sid.ZM_SID_CAMPAIGN_FIGHT_ANSWER).U8(FightCarRob).U16(0).U8(0).U8(0).U8(0), CaravanProgress(role));
        }

        /// <summary>A rob fight's reward was asked (GameTcpServer.Battle.cs): false when the fight was no rob. Won, the
        /// robber takes the caravan's share (the owner loses it); the answer is the rob's reward.</summary>
        bool CaravanFought(GameSession session, Role role, bool won)
        {
            Caravan c;
            if (!mRobs.TryGetValue(role.Id, out c)) return false;
            mRobs.Remove(role.Id);
            int coins = won && State.Caravan.Caravans.Contains(c) ? RobCoins(c) : 0;
            c.Robbers.Add(role.Name);
            if (coins > 0)
            {
                c.Robbed++;
                c.Lost += coins;
                role.Money += (uint)coins;
            }
            PacketWriter answer = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardCarRob).I32(0);
            answer.U8(coins > 0 ? 1u : 0u);
            if (coins > 0) answer.U32(IconMoney).I32(coins);
            session.Send(answer.U8(0), RoleAttrPacket(role));
            return true;
        }
    }

    /// <summary>The caravans' rules (GameState.Caravan): the kinds (dbc_car rows: seconds on the way, coins the escort
    /// earns), routes, escorts and robs a day, the share a won rob takes and how often a caravan may be robbed; the
    /// caravans on their way.</summary>
    public class CaravanRules
    {
        [JsonPropertyName("kinds")] public List<CaravanKind> Kinds { get; set; } = new List<CaravanKind>
            { new CaravanKind { Seconds = 1800, Coin = 1000 }, new CaravanKind { Seconds = 2400, Coin = 2000 }, new CaravanKind { Seconds = 3600, Coin = 5000 } };
        [JsonPropertyName("routes")] public int Routes { get; set; } = 3;
        [JsonPropertyName("escorts_per_day")] public int EscortsPerDay { get; set; } = 3;
        [JsonPropertyName("robs_per_day")] public int RobsPerDay { get; set; } = 5;
        [JsonPropertyName("rob_percent")] public int RobPercent { get; set; } = 20;
        [JsonPropertyName("robbed_max")] public int RobbedMax { get; set; } = 2;
        [JsonPropertyName("caravans")] public List<Caravan> Caravans { get; set; } = new List<Caravan>();
    }

    public class CaravanKind
    {
        [JsonPropertyName("seconds")] public int Seconds { get; set; }
        [JsonPropertyName("coin")] public int Coin { get; set; }
    }

    /// <summary>A caravan on its way: its owner's name, kind, route and seconds on the way (from its start).</summary>
    public class Caravan
    {
        [JsonPropertyName("owner")] public string Owner { get; set; } = "";
        [JsonPropertyName("type")] public int Type { get; set; }
        [JsonPropertyName("route")] public int Route { get; set; }
        [JsonPropertyName("seconds")] public int Seconds { get; set; }
        [JsonIgnore] public uint Id;
        [JsonIgnore] public long End;
        [JsonIgnore] public int Robbed;
        [JsonIgnore] public int Lost;
        [JsonIgnore] public List<string> Robbers = new List<string>();
    }

    /// <summary>A role's caravans (Role.Caravan): the kind it is offered, escort coins waiting; today: escorts, robs;
    /// whether it is in the caravan scene.</summary>
    public class RoleCaravan
    {
        [JsonPropertyName("type")] public int Type { get; set; }
        [JsonPropertyName("reward")] public int Reward { get; set; }
        [JsonIgnore] public long Day = -1;
        [JsonIgnore] public int Escorts;
        [JsonIgnore] public int Robs;
        [JsonIgnore] public bool InScene;
    }
}
