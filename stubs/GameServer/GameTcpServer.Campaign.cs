// Plain stand-in for the game's servers: the campaign besides the fight itself (GameTcpServer.Battle.cs). At
// login the role's sync carries each chapter's progress, the levels' stars, vigor costs and the day's fights
// (ZM_SID_CAMPAIGN_NORMAL / ZM_SID_CAMPAIGN_ELITE) and the demon gods the role may see (ZM_SID_GOD_LEVEL_INFO).
// A mop-up (ZM_CID_CAMPAIGN_FIGHT with its mop-up flag) gives a level's reward without the fight: it needs the
// level's three stars (unless the VIP level exempts), costs the level's vigor and one of the day's tries, and
// ingots unless the VIP level makes it free. The demon gods: the fight against one (ZM_CID_CAMPAIGN_FIGHT,
// GOD/GODDESS), the reward of a dead one (ZM_CID_FIGHT_GOD_OPERATE GET_REWARD, friend points for one found by
// another) and inviting friends to the one the role found (INVITE_FRIEND). The mop-up's ingots, the demon gods'
// friend point costs and the caravan scene's name reach the client with the game rules (CONFIG).
// Every packet is written in the order the client's decoder reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_CAMPAIGN_FIGHT_COMMAND of the demon god and the guild goddess; ZM_FIGHT_GOD_COMMAND.</summary>
        const uint FightGod = 2, FightGoddess = 10;
        const uint GodInviteFriend = 0, GodGetResult = 1, GodGetReward = 2;
        /// <summary>ZM_GET_REWARD_TYPE.FIGHT_GOD.</summary>
        const uint RewardFightGod = 3;
        /// <summary>VIPPrerogativeDesc: mop-up without the level's three stars, free mop-up.</summary>
        const int VipExempt3Stars = 33, VipFreeMopUp = 38;
        /// <summary>Refusals the client shows for a mop-up reward: VIP level too low (58), too few ingots (259), the
        /// bag full (272); and for the rest: the level may not be fought (6), too little vigor or friend points (5).</summary>
        const int ErrorBagFull = 272, ErrorLack = 5;

        /// <summary>The campaign's part of a role's sync at login: every chapter, then the demon gods it sees.</summary>
        List<PacketWriter> CampaignSync(Role role)
        {
            List<PacketWriter> sync = new List<PacketWriter>();
            foreach (int type in new[] { 0, 1 })
                foreach (int chapter in State.Levels.Where(l => l.Type == type).Select(l => l.Campaign).Distinct().OrderBy(c => c))
                    sync.Add(CampaignPacket(role, type, chapter));
            foreach (DemonGod god in State.Campaign.DemonGods.Where(g => Sees(role, g) && !g.Rewarded.Contains(role.Name)))
                sync.Add(GodInfo(god));
            return sync;
        }

        /// <summary>The levels of a campaign type (0 normal, 1 elite) in the order they are won: chapter by chapter.</summary>
        List<BattleLevel> CampaignLevels(int type)
        {
            return State.Levels.Where(l => l.Type == type).OrderBy(l => l.Campaign).ThenBy(l => l.Index).ToList();
        }

        /// <summary>The levels of the type the role has won, in order (normal: Role.CampaignProgress).</summary>
        static int Progress(Role role, int type)
        {
            return type == 0 ? role.CampaignProgress : role.Campaign.EliteProgress;
        }

        bool Won(Role role, BattleLevel level)
        {
            return CampaignLevels(level.Type).IndexOf(level) < Progress(role, level.Type);
        }

        /// <summary>A level's stars: the best the role earned, three for a level won before they were kept.</summary>
        int Stars(Role role, BattleLevel level)
        {
            int stars;
            if (role.Campaign.Stars.TryGetValue(level.Id, out stars)) return stars;
            return Won(role, level) ? 3 : 0;
        }

        /// <summary>ZM_SID_CAMPAIGN_NORMAL / ZM_SID_CAMPAIGN_ELITE of a chapter (cs_decode_packet.DecodePacketCampaignNormal):
        /// u8 the chapter the role is in, u8 this chapter, u8 its levels, u8 the levels won in it, u8 levels that follow,
        /// u8 0 (the first of them), then each level: u8 stars, u8 vigor, u8 role level, u16 combo, u8 hits taken,
        /// u16 seconds; normal u8 fights today and u8 free revives, elite u16 fights today, u16 the reset's ingots
        /// and u8 the fights a day.</summary>
        PacketWriter CampaignPacket(Role role, int type, int chapter)
        {
            List<BattleLevel> all = CampaignLevels(type);
            List<BattleLevel> levels = all.Where(l => l.Campaign == chapter).ToList();
            int before = all.Count(l => l.Campaign < chapter);
            int won = Math.Max(0, Math.Min(levels.Count, Progress(role, type) - before));
            int current = all.Where(l => all.IndexOf(l) >= Progress(role, type)).Select(l => l.Campaign).DefaultIfEmpty(chapter + 1).First();
            PacketWriter w = new PacketWriter(type == 0 ? Sid.ZM_SID_CAMPAIGN_NORMAL : Sid.ZM_SID_CAMPAIGN_ELITE)
                .U8((uint)current).U8((uint)chapter).U8((uint)levels.Count).U8((uint)won).U8((uint)levels.Count).U8(0);
            foreach (BattleLevel l in levels)
            {
                w.U8((uint)Stars(role, l)).U8((uint)l.Vigor).U8((uint)l.RoleLevel).U16((uint)l.CombMin).U8((uint)l.HittedMax).U16((uint)l.TimeMax);
                if (type == 0) w.U8((uint)FightNum(role, l)).U8((uint)l.FreeRevives);
                else w.U16((uint)FightNum(role, l)).U16((uint)State.Campaign.EliteResetRmb).U8((uint)l.Times);
            }
            return w;
        }

        /// <summary>A campaign fight request that is not a level's fight: a mop-up (normal/elite with the mop-up flag)
        /// or a demon god's fight. Returns whether it was one (and answered).</summary>
        bool CampaignRequest(GameSession session, uint command, int campaign, int index, uint mopUp, string friend)
        {
            if ((command == FightNormal || command == FightElite) && mopUp != 0)
            {
                MopUp(session, (int)command, campaign, index);
                return true;
            }
            if (command == FightGod || command == FightGoddess)
            {
                GodFight(session, command, index, friend);
                return true;
            }
            return false;
        }

        /// <summary>The VIP level from which a prerogative (VIPPrerogativeDesc) is open for the role.</summary>
        bool VipHas(Role role, int desc)
        {
            int open = VipOpenLevel(desc);
            return open >= 0 && role.VipLevel >= open;
        }

        /// <summary>The mop-up of a level: the answer is the reward (ZM_SID_GET_REWARD_ANSWER of the level's type with
        /// the mop-up flag), then the role's level and experience, its counters, its bag and the chapter's tries; or
        /// the reward answer with the refusal.</summary>
        void MopUp(GameSession session, int type, int campaign, int index)
        {
            Role role = session.Role;
            BattleLevel level = State.Levels.FirstOrDefault(l => l.Type == type && l.Campaign == campaign && l.Index == index);
            PacketWriter refusal = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(type == 0 ? RewardLevelNormal : RewardLevelElite);
            int rmb = VipHas(role, VipFreeMopUp) ? 0 : State.Campaign.MopUpRmb;
            int error = 0;
            if (role == null || level == null || !Won(role, level)) error = ErrorNotExists;
            else if (Stars(role, level) < 3 && !VipHas(role, VipExempt3Stars)) error = ErrorVipLevel;
            else if (role.Level < level.RoleLevel || (level.Times > 0 && FightNum(role, level) >= level.Times)) error = ErrorFightRefused;
            else if (role.Vigor < level.Vigor) error = ErrorLack;
            else if (role.Rmb < rmb) error = ErrorIngotLack;
            else if (role.Items.Count >= (role.BagGrids > 0 ? role.BagGrids : State.BagGrids)) error = ErrorBagFull;
            if (error != 0)
            {
                session.Send(refusal.I32(error));
                return;
            }

            role.Vigor -= level.Vigor;
            role.Rmb -= rmb;
            mFightNums[role.Id][level.Id] = FightNum(role, level) + 1;
            int expOld = role.Exp;
            int levelUps = GiveLevelReward(role, level, new List<Item>());      // GameTcpServer.Battle.cs
            List<KeyValuePair<uint, int>> lines = new List<KeyValuePair<uint, int>>
            {
                new KeyValuePair<uint, int>(IconMoney, level.Money),
                new KeyValuePair<uint, int>(IconExp, level.Exp),
            };
            lines.AddRange(level.Items.Select(i => new KeyValuePair<uint, int>(i.Id, i.Count)));
            PacketWriter answer = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(type == 0 ? RewardLevelNormal : RewardLevelElite)
                .I32(0).I32(levelUps).I32(expOld).U8(1)
                .U8((uint)lines.Count).Each(lines, (x, l) => x.U32(l.Key).I32(l.Value)).U8(0);
            session.Send(answer, CharPacket(role), RoleAttrPacket(role), BagPacket(role), CampaignPacket(role, type, campaign));
        }

        // ---------------------------------------------------------------- demon gods

        /// <summary>A god the role may see: the one it found, one it was invited to or one it fought.</summary>
        static bool Sees(Role role, DemonGod god)
        {
            return god.Finder == role.Name || god.Invited.Contains(role.Name) || god.Damage.ContainsKey(role.Name);
        }

        DemonGod God(uint type, int index)
        {
            return State.Campaign.DemonGods.FirstOrDefault(g => g.Type == type && g.Index == index);
        }

        static uint Utc() { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

        /// <summary>The seconds left to fight the god.</summary>
        static int GodSecondsLeft(DemonGod god) { return Math.Max(0, (int)(god.End - Utc())); }

        /// <summary>ZM_SID_GOD_LEVEL_INFO (DecodePacketGodLevelInfo): u8 0, u8 type, u8 index, u32 start, then u32 end of
        /// the fight, u32 end of the reward, u8 the god's level, u32 max HP, u32 HP, the attacker now, u8 the best
        /// VIP, u16 attacks, u8 friends invited, the finder. A god gone (taken or over) has start 0.</summary>
        PacketWriter GodInfo(DemonGod god, bool gone = false)
        {
            if (god.Start == 0)
            {
                god.Start = Utc();
                god.End = god.Start + (uint)god.Duration;
                if (god.Hp <= 0) god.RewardEnd = god.Start + (uint)god.RewardDuration;
            }
            PacketWriter w = new PacketWriter(Sid.ZM_SID_GOD_LEVEL_INFO).U8(0).U8(god.Type).U8((uint)god.Index).U32(gone ? 0 : god.Start);
            if (gone) return w;
            return w.U32(god.End).U32(god.RewardEnd).U8((uint)god.Level).U32((uint)god.MaxHp).U32((uint)Math.Max(0, god.Hp))
                .Str(god.Attacker).U8(0).U16((uint)god.Attacks).U8(god.Invited.Count > 0 ? 1u : 0u).Str(god.Finder);
        }

        /// <summary>The fight against a god (RequestBattleEvil: the god's index, its finder as the friend): the fight data
        /// of the god's level with the god's finder, level, HP and end, the god's scene, then the fight answer; a god
        /// that is dead, over or not the role's to fight is refused. Fighting again one found by another costs
        /// friend points.</summary>
        void GodFight(GameSession session, uint command, int index, string finder)
        {
            Role role = session.Role;
            DemonGod god = God(command == FightGod ? 1u : 0u, index);
            BattleLevel level = god == null ? null : State.Levels.FirstOrDefault(l => l.Id == god.FightLevel);
            int cost = god != null && god.Finder != role.Name && god.Damage.ContainsKey(role.Name) ? State.Campaign.FightAgainFriendPoints : 0;
            int error = 0;
            if (god == null || level == null || god.Finder != finder || !Sees(role, god)) error = ErrorNotExists;
            else if (god.Hp <= 0 || Utc() >= god.End) error = ErrorFightRefused;
            else if (role.FriendPoints < cost) error = ErrorLack;
            PacketWriter answer = new PacketWriter(Sid.ZM_SID_CAMPAIGN_FIGHT_ANSWER).U8(command).U16((uint)error).U8(0).U8((uint)index).U8(0);
            if (error != 0)
            {
                session.Send(answer);
                return;
            }
            role.FriendPoints -= cost;
            god.Attacks++;
            god.Attacker = role.Name;
            if (!god.Damage.ContainsKey(role.Name)) god.Damage[role.Name] = 0;
            Fight fight = new Fight { Level = level, Seed = (uint)mSeeds.Next(1, 0x7fffffff), FreeRevives = level.FreeRevives, God = god };
            mFights[role.Id] = fight;
            session.Send(FightData(role, level, fight.Seed, god), answer, RoleAttrPacket(role));
        }

        /// <summary>A god fight's reward request (GameTcpServer.Battle.cs): the damage dealt comes off the god's HP and is
        /// the role's; a god killed can no longer be fought and its reward may be claimed. Each player seeing it online
        /// gets the god's new state.</summary>
        void GodDamaged(DemonGod god, Role role, int damage)
        {
            if (god.Hp <= 0) return;
            damage = Math.Max(0, Math.Min(damage, god.Hp));
            god.Hp -= damage;
            god.Damage[role.Name] = (god.Damage.ContainsKey(role.Name) ? god.Damage[role.Name] : 0) + damage;
            if (god.Hp <= 0)
            {
                god.End = Utc();
                god.RewardEnd = god.End + (uint)god.RewardDuration;
            }
            foreach (GameSession s in Sessions.Where(x => x.Role != null && Sees(x.Role, god)))
                s.Send(GodInfo(god));
        }

        /// <summary>The demon gods' operations (cs_encode_packet.FightGodInviteFriend: u8 command, u8 type, u8 god index,
        /// u8 count, then each friend: u8 its place in the friend list, the name).</summary>
        [Handles(Cid.ZM_CID_FIGHT_GOD_OPERATE)]
        void OnFightGodOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            uint type = request.U8();
            int index = request.U8();
            int count = request.U8();
            List<string> names = new List<string>();
            for (int i = 0; i < count; i++)
            {
                request.U8();
                names.Add(request.Str());
            }
            Role role = session.Role;
            DemonGod god = God(type, index);
            if (role == null) return;
            switch (command)
            {
                case GodInviteFriend:
                    InviteToGod(session, role, god, names);
                    break;
                case GodGetReward:
                    GodReward(session, role, god);
                    break;
                default:
                    session.Send(Refusal(Cid.ZM_CID_FIGHT_GOD_OPERATE, ErrorNotExists, command));
                    break;
            }
        }

        /// <summary>The finder invites friends: they see the god (an online one gets it at once) and the finder's god
        /// shows its friends invited.</summary>
        void InviteToGod(GameSession session, Role role, DemonGod god, List<string> names)
        {
            if (god == null || god.Finder != role.Name || god.Hp <= 0)
            {
                session.Send(Refusal(Cid.ZM_CID_FIGHT_GOD_OPERATE, ErrorNotExists, GodInviteFriend));
                return;
            }
            foreach (string name in names.Take(State.Campaign.InviteMax))
            {
                Role friend = State.Accounts.SelectMany(a => a.Roles).FirstOrDefault(r => r.Name == name);
                if (friend == null || god.Invited.Contains(name)) continue;
                god.Invited.Add(name);
                GameSession playing = Sessions.FirstOrDefault(s => s.Role == friend);
                if (playing != null) playing.Send(GodInfo(god));
            }
            session.Send(GodInfo(god));
        }

        /// <summary>The reward of a dead god, once per role within the reward's time: the god's items, free for its
        /// finder, friend points for the others; the answer is the reward (ZM_SID_GET_REWARD_ANSWER FIGHT_GOD), the god
        /// gone from the role's list, its counters and bag.</summary>
        void GodReward(GameSession session, Role role, DemonGod god)
        {
            int cost = god != null && god.Finder != role.Name ? State.Campaign.RewardFriendPoints : 0;
            int error = 0;
            if (god == null || !Sees(role, god) || god.Hp > 0 || god.Rewarded.Contains(role.Name) || Utc() >= god.RewardEnd) error = ErrorNotExists;
            else if (role.FriendPoints < cost) error = ErrorLack;
            else if (role.Items.Count >= (role.BagGrids > 0 ? role.BagGrids : State.BagGrids)) error = ErrorBagFull;
            if (error != 0)
            {
                session.Send(new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardFightGod).I32(error));
                return;
            }
            role.FriendPoints -= cost;
            god.Rewarded.Add(role.Name);
            foreach (Item it in god.Items) AddToBag(role, it.Id, it.Count);
            PacketWriter answer = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardFightGod).I32(0)
                .U8((uint)god.Items.Count).Each(god.Items, (x, i) => x.U32(i.Id).I32(i.Count)).U8(0);
            session.Send(answer, GodInfo(god, true), RoleAttrPacket(role), BagPacket(role));
        }
    }

    /// <summary>The campaign's rules (GameState.Campaign).</summary>
    public class CampaignRules
    {
        /// <summary>The ingots a mop-up costs below the VIP level of free mop-ups.</summary>
        [JsonPropertyName("mop_up_rmb")] public int MopUpRmb { get; set; } = 10;
        /// <summary>The ingots resetting an elite level's fights costs.</summary>
        [JsonPropertyName("elite_reset_rmb")] public int EliteResetRmb { get; set; } = 20;
        /// <summary>Friend points: the reward of a god another found, fighting it again; the friends a finder may invite.</summary>
        [JsonPropertyName("reward_friend_points")] public int RewardFriendPoints { get; set; } = 10;
        [JsonPropertyName("fight_again_friend_points")] public int FightAgainFriendPoints { get; set; } = 5;
        [JsonPropertyName("invite_max")] public int InviteMax { get; set; } = 5;
        /// <summary>The scene of the caravan's portal (the city's caravan function loads it).</summary>
        [JsonPropertyName("caravan_level")] public string CaravanLevel { get; set; } = "level_caravan";
        [JsonPropertyName("demon_gods")] public List<DemonGod> DemonGods { get; set; } = new List<DemonGod>();
    }

    /// <summary>A demon god (type 1) or guild goddess (type 0) a role found: fought by the finder and the friends
    /// it invites until its time is over, its reward claimed once by each after its death.</summary>
    public class DemonGod
    {
        [JsonPropertyName("type")] public uint Type { get; set; } = 1;
        [JsonPropertyName("index")] public int Index { get; set; }
        /// <summary>The god's row in the client's god table (its name) and the level (GameState.Levels) fought.</summary>
        [JsonPropertyName("level")] public int Level { get; set; }
        [JsonPropertyName("fight_level")] public uint FightLevel { get; set; }
        [JsonPropertyName("scene")] public string Scene { get; set; } = "";
        [JsonPropertyName("max_hp")] public int MaxHp { get; set; }
        [JsonPropertyName("hp")] public int Hp { get; set; }
        [JsonPropertyName("finder")] public string Finder { get; set; } = "";
        /// <summary>Seconds it may be fought from its first showing, and its reward claimed after.</summary>
        [JsonPropertyName("duration")] public int Duration { get; set; } = 7200;
        [JsonPropertyName("reward_duration")] public int RewardDuration { get; set; } = 259200;
        [JsonPropertyName("attacks")] public int Attacks { get; set; }
        [JsonPropertyName("attacker")] public string Attacker { get; set; } = "";
        [JsonPropertyName("invited")] public List<string> Invited { get; set; } = new List<string>();
        /// <summary>The damage each role dealt it, and the roles that took its reward.</summary>
        [JsonPropertyName("damage")] public Dictionary<string, int> Damage { get; set; } = new Dictionary<string, int>();
        [JsonPropertyName("rewarded")] public List<string> Rewarded { get; set; } = new List<string>();
        [JsonPropertyName("items")] public List<Item> Items { get; set; } = new List<Item>();
        [JsonIgnore] public uint Start, End, RewardEnd;
    }

    /// <summary>A role's campaign besides the normal progress (Role.CampaignProgress): the elite levels won in order
    /// and the stars of each level won (by level id).</summary>
    public class RoleCampaign
    {
        [JsonPropertyName("elite_progress")] public int EliteProgress { get; set; }
        [JsonPropertyName("stars")] public Dictionary<uint, int> Stars { get; set; } = new Dictionary<uint, int>();
    }
}
