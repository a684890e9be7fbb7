// Plain stand-in for the game's servers: the game server's side of a campaign fight. The fight request
// is answered with the fight data of the level asked (the player's fight role, the level's monsters,
// drops and waves, a random seed) and the fight answer; the reward request is checked against that fight
// (checksum, anti-cheat flags) and answered with the reward the result earns; a purchased revive is paid
// for or taken from the level's free revives. Multiplayer fights relay the players' control commands
// as frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    /// <summary>A campaign level as the server configures its fight (GameState.Levels, from data/game.json).</summary>
    public class BattleLevel
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        /// <summary>0 normal, 1 elite (ZM_CAMPAIGN_FIGHT_COMMAND); the chapter and the level's index in it.</summary>
        [JsonPropertyName("type")] public int Type { get; set; }
        [JsonPropertyName("campaign")] public int Campaign { get; set; }
        [JsonPropertyName("index")] public int Index { get; set; }
        [JsonPropertyName("role_level")] public int RoleLevel { get; set; } = 1;
        /// <summary>Fights a day (0: no limit).</summary>
        [JsonPropertyName("times")] public int Times { get; set; }
        [JsonPropertyName("free_revives")] public int FreeRevives { get; set; }
        /// <summary>The vigor a fight (or a mop-up) of the level costs (GameTcpServer.Campaign.cs).</summary>
        [JsonPropertyName("vigor")] public int Vigor { get; set; }
        /// <summary>Stars: won within time1 seconds 3, within time2 2, else 1; the HUD's time limit.</summary>
        [JsonPropertyName("time1")] public int Time1 { get; set; }
        [JsonPropertyName("time2")] public int Time2 { get; set; }
        [JsonPropertyName("time_max")] public int TimeMax { get; set; }
        [JsonPropertyName("hitted_max")] public int HittedMax { get; set; }
        [JsonPropertyName("comb_min")] public int CombMin { get; set; }
        [JsonPropertyName("role_point")] public string RolePoint { get; set; } = "RoleBornPoint";
        [JsonPropertyName("left_top")] public string LeftTop { get; set; } = "LeftTopPoint";
        [JsonPropertyName("right_bottom")] public string RightBottom { get; set; } = "RightBottomPoint";
        [JsonPropertyName("monsters")] public List<BattleMonster> Monsters { get; set; } = new List<BattleMonster>();
        [JsonPropertyName("drops")] public List<BattleDrop> Drops { get; set; } = new List<BattleDrop>();
        /// <summary>Waves, each a list of monsters born: the next wave comes when this one is dead.</summary>
        [JsonPropertyName("waves")] public List<List<BattleBorn>> Waves { get; set; } = new List<List<BattleBorn>>();
        /// <summary>The reward of a won fight.</summary>
        [JsonPropertyName("exp")] public int Exp { get; set; }
        [JsonPropertyName("money")] public int Money { get; set; }
        [JsonPropertyName("items")] public List<Item> Items { get; set; } = new List<Item>();
        /// <summary>A fight of several players, played in frames the server relays.</summary>
        [JsonPropertyName("multi_player")] public bool MultiPlayer { get; set; }
        /// <summary>The main task (its progress) whose goal is winning the level, as the client's level table has it (-1 none).</summary>
        [JsonPropertyName("task_progress")] public int TaskProgress { get; set; } = -1;
    }

    public class BattleMonster
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("name")] public string Name { get; set; } = "";
        [JsonPropertyName("ai")] public string Ai { get; set; } = "";
        /// <summary>0 monster, 1 elite, 2 boss, 3 god.</summary>
        [JsonPropertyName("type")] public uint Type { get; set; }
        [JsonPropertyName("level")] public int Level { get; set; } = 1;
        /// <summary>The fight attributes (ZM_BATTLE_ATTR order: attack min, attack max, defense, max hp, ...).</summary>
        [JsonPropertyName("attrs")] public int[] Attrs { get; set; } = new int[0];
    }

    public class BattleDrop
    {
        [JsonPropertyName("hp_balls")] public int HpBalls { get; set; }
        [JsonPropertyName("hp")] public int Hp { get; set; }
        [JsonPropertyName("mp_balls")] public int MpBalls { get; set; }
        [JsonPropertyName("mp")] public int Mp { get; set; }
    }

    public class BattleBorn
    {
        [JsonPropertyName("monster")] public int Monster { get; set; }
        [JsonPropertyName("drop")] public int Drop { get; set; }
        /// <summary>Seconds after the wave starts.</summary>
        [JsonPropertyName("time")] public int Time { get; set; }
        [JsonPropertyName("point")] public string Point { get; set; } = "";
    }

    /// <summary>How a career fights (GameState.FightCareers): its model, skills, attacks and attributes.</summary>
    public class FightCareer
    {
        [JsonPropertyName("career")] public int Career { get; set; }
        [JsonPropertyName("dress")] public string Dress { get; set; } = "";
        [JsonPropertyName("weapon")] public string Weapon { get; set; } = "";
        [JsonPropertyName("skills")] public List<FightSkill> Skills { get; set; } = new List<FightSkill>();
        [JsonPropertyName("attacks")] public List<FightSkill> Attacks { get; set; } = new List<FightSkill>();
        /// <summary>Attributes at level 1 and what each level adds (ZM_BATTLE_ATTR order).</summary>
        [JsonPropertyName("attrs")] public int[] Attrs { get; set; } = new int[0];
        [JsonPropertyName("attrs_per_level")] public int[] AttrsPerLevel { get; set; } = new int[0];
    }

    public class FightSkill
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        /// <summary>Learnt at this role level (a skill not yet learnt has level 0).</summary>
        [JsonPropertyName("role_level")] public int RoleLevel { get; set; } = 1;
        [JsonPropertyName("damage")] public int Damage { get; set; }
        /// <summary>Percent of the attack that the skill deals.</summary>
        [JsonPropertyName("damage_prob")] public int DamageProb { get; set; } = 100;
        [JsonPropertyName("cooldown")] public int Cooldown { get; set; }
        [JsonPropertyName("mp")] public int Mp { get; set; }
    }

    public partial class GameTcpServer
    {
        /// <summary>ZM_FIGHT_DATA_TYPE / ZM_GET_REWARD_TYPE / ZM_PURCHASE_COMMAND values used here.</summary>
        const uint FightNormal = 0, FightElite = 1;
        const uint RewardLevelNormal = 0, RewardLevelElite = 1, RewardTeamCampaign = 19;
        /// <summary>ZM_CAMPAIGN_FIGHT_COMMAND.TEAM (ZM_FIGHT_DATA_TYPE.TEAMFIGHT): a party instance, played by several.</summary>
        const uint FightTeam = 7;
        const uint PurchaseRevive = 25;
        /// <summary>ZM_ITEM_TYPE.IconInfo ids: money and experience shown as reward lines.</summary>
        const uint IconMoney = 1000, IconExp = 1013;
        /// <summary>The ingots a revive costs when the level's free revives are used up.</summary>
        const int ReviveRmb = 20;
        /// <summary>Result codes: the fight refused (role level too low, no times left), not enough ingots,
        /// a reward asked without a fight, a reward request whose checksum or anti-cheat flags don't hold.</summary>
        const int ErrorFightRefused = 6, ErrorNoFight = 2, ErrorCheat = 3;
        const int BattleAttrNum = 23, CheatFlagOk = 111;

        /// <summary>A fight the server handed out, by role id, until its reward is asked.</summary>
        public class Fight
        {
            public BattleLevel Level;
            public uint Seed;
            public int Revives;
            public int FreeRevives;
            /// <summary>The demon god fought (GameTcpServer.Campaign.cs), null in a level's fight.</summary>
            public DemonGod God;
            /// <summary>The players of a team's fight (GameTcpServer.Arena.cs), null in other fights.</summary>
            public List<Role> Players;
            /// <summary>A guild war's two sides, its fight roles and enemy roles (GameTcpServer.GuildWar.cs), null in others.</summary>
            public List<Role>[] Sides;
            /// <summary>A guild war's side that holds the statue at the end, as its fighters' robs and results tell (0 the defender).</summary>
            public int Owner;
        }

        readonly Dictionary<ulong, Fight> mFights = new Dictionary<ulong, Fight>();
        /// <summary>Fights of each role and level today.</summary>
        readonly Dictionary<ulong, Dictionary<uint, int>> mFightNums = new Dictionary<ulong, Dictionary<uint, int>>();
        readonly Random mSeeds = new Random();

        /// <summary>The fight the role is in (null: none).</summary>
        public Fight FightOf(Role role)
        {
            Fight f;
            return role != null && mFights.TryGetValue(role.Id, out f) ? f : null;
        }

        /// <summary>cs_encode_packet.CampaignFight: u8 command, u8 chapter, u8 level, (normal/elite) u8 mop-up,
        /// the friend who helps, u32 client UTC. Answer: the fight data, then the fight answer.</summary>
        [Handles(Cid.ZM_CID_CAMPAIGN_FIGHT)]
        void OnCampaignFight(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            int campaign = request.U8();
            int index = request.U8();
            uint mopUp = command == FightNormal || command == FightElite ? request.U8() : 0u;
            string friend = request.Str();
            request.U32();
            if (CampaignRequest(session, command, campaign, index, mopUp, friend)) return;   // mop-up, god fight
            if (ArenaRequest(session, command, index, friend)) return;     // arena, daily adventures (GameTcpServer.Arena.cs)

            Role role = session.Role;
            BattleLevel level = State.Levels.FirstOrDefault(l => l.Type == command && l.Campaign == campaign && l.Index == index);
            int error = 0;
            if (role == null || level == null) error = ErrorNotExists;
            else if (role.Level < level.RoleLevel || (level.Times > 0 && FightNum(role, level) >= level.Times)) error = ErrorFightRefused;
            else if (role.Vigor < level.Vigor) error = ErrorLack;
            PacketWriter answer = new PacketWriter(Sid.ZM_SID_CAMPAIGN_FIGHT_ANSWER).U8(command).U16((uint)error).U8((uint)campaign).U8((uint)index).U8(0);
            if (error != 0)
            {
                session.Send(answer);
                return;
            }

            Fight fight = new Fight { Level = level, Seed = (uint)mSeeds.Next(1, 0x7fffffff), FreeRevives = level.FreeRevives };
            mFights[role.Id] = fight;
            if (level.MultiPlayer) StartFrames(new List<GameSession> { session });     // GameTcpServer.BattleFrames.cs
            int fights = FightNum(role, level);
            mFightNums[role.Id][level.Id] = fights + 1;
            role.Vigor -= level.Vigor;
            session.Send(FightData(role, level, fight.Seed), answer, RoleAttrPacket(role));
        }

        int FightNum(Role role, BattleLevel level)
        {
            Dictionary<uint, int> nums;
            if (!mFightNums.TryGetValue(role.Id, out nums)) mFightNums[role.Id] = nums = new Dictionary<uint, int>();
            int n;
            return nums.TryGetValue(level.Id, out n) ? n : 0;
        }

        /// <summary>ZM_SID_FIGHT_DATA as cs_decode_packet.DecodePacketFightData reads it.</summary>
        PacketWriter FightData(Role role, BattleLevel level, uint seed, DemonGod god = null, Role enemy = null)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_FIGHT_DATA)
                .U32((uint)level.Type).U32(level.MultiPlayer ? 1u : 0u)
                .U32(0)                                     // collision config: none
                .U32(seed)
                .Str(god == null ? "" : god.Finder).I32(god == null ? 0 : god.Level).I32(god == null ? 0 : god.Hp)   // god fight: finder, level, hp,
                .I32(god == null ? 0 : GodSecondsLeft(god)).I32(god == null ? 0 : Math.Min(GodSecondsLeft(god), level.TimeMax))   // seconds left: the god's, this fight's (GameTcpServer.Campaign.cs)
                .I32(level.Time1).I32(level.Time2)
                .I32(0)                                     // endless: first wave
                .Str(level.LeftTop).Str(level.RightBottom);
            Fight current = FightOf(role);
            List<Role>[] sides = current == null ? null : current.Sides;
            List<Role> players = sides != null ? sides[0] : level.MultiPlayer ? PlayersOf(role) : new List<Role> { role };
            // the level's born point (a multiplayer fight puts player i at the scene's <point>_<i+1>)
            w.U32((uint)players.Count).Each(players, (x, r) => WriteFightRole(x, r, level.RolePoint));
            w.U32(0).U32(0).U32(0)                          // team monsters, their drops and waves
                .Str(god != null ? god.Scene : enemy != null ? State.Arena.Scene : sides != null ? State.GuildWar.Scene : "").Str("")  // arena level (a god's scene, the arena's, the guild war's), status point
                .U32(enemy != null ? 1u : sides != null ? (uint)sides[1].Count : 0u);   // enemy roles: the arena's enemy (GameTcpServer.Arena.cs), a guild war's other side
            if (enemy != null) WriteFightRole(w, enemy, State.Arena.EnemyPoint);
            if (sides != null) w.Each(sides[1], (x, e) => WriteFightRole(x, e, State.GuildWar.EnemyPoint));
            w.U32((uint)level.Monsters.Count).Each(level.Monsters, (x, m) => x.U32(m.Id).Str(m.Name).Str(m.Ai).U32(m.Type).I32(m.Level).Each(Attrs(m.Attrs), (y, a) => y.I32(a)));
            w.U32((uint)level.Drops.Count).Each(level.Drops, (x, d) => x.U32(0).I32(d.HpBalls).I32(d.Hp).I32(d.MpBalls).I32(d.Mp));
            w.U32((uint)level.Waves.Count).Each(level.Waves, (x, wave) => x.U32((uint)wave.Count)
                .Each(wave, (y, b) => y.I32(b.Monster).I32(b.Drop).I32(b.Time).Str(b.Point)));
            w.U32(0);                                       // chests
            return w;
        }

        /// <summary>The players of a multiplayer fight: a team's members, else the role and the other roles of its
        /// account in order.</summary>
        List<Role> PlayersOf(Role role)
        {
            Fight fight = FightOf(role);
            if (fight != null && fight.Players != null) return fight.Players;
            return role.Account == null ? new List<Role> { role } : role.Account.Roles.ToList();
        }

        static int[] Attrs(int[] attrs)
        {
            int[] all = new int[BattleAttrNum];
            Array.Copy(attrs, all, Math.Min(attrs.Length, all.Length));
            return all;
        }

        /// <summary>cs_decode_packet.DecodeFightRole: the role as it fights, from its career's fight data.</summary>
        void WriteFightRole(PacketWriter w, Role role, string bornPoint)
        {
            FightCareer c = CareerOf(role);
            int[] attrs = Attrs(c.Attrs);
            int[] per = Attrs(c.AttrsPerLevel);
            for (int i = 0; i < attrs.Length; i++) attrs[i] += per[i] * (role.Level - 1);
            w.Str(role.Name).I32(0)                         // lucky
                .U8((uint)role.Career).U8(0).U16((uint)role.Level)
                .I32(0)                                     // duration
                .Str(role.Weapon.Length > 0 ? role.Weapon : c.Weapon)
                .Str(role.Dress.Length > 0 ? role.Dress : c.Dress)
                .Str(role.FashionWeapon)
                .Str("")                                    // guild
                .Str(bornPoint)
                .U8(0);                                     // passive skills
            w.U8((uint)c.Skills.Count).Each(c.Skills, (x, s) => WriteSkill(x, s, role.Level >= s.RoleLevel ? 1 : 0));
            w.U8((uint)c.Attacks.Count).Each(c.Attacks, (x, s) => WriteSkill(x, s, 1));
            w.U8(0).Str("").U32(0).Str("").I32(0).I32(0)   // no mount
                .U8(0)                                      // mount skills
                .U8(0);                                     // fashion skills
            w.Each(attrs, (x, a) => x.I32(a));
        }

        FightCareer CareerOf(Role role)
        {
            return State.FightCareers.FirstOrDefault(x => x.Career == role.Career) ?? new FightCareer();
        }

        /// <summary>The role's two active skills (ZM_SID_PACKET_CHAR_SKILL, cs_decode_packet.DecodePacketCharSkill),
        /// those of its career: the HUD's skill buttons; a skill not yet learnt has level 0.</summary>
        PacketWriter CharSkillPacket(Role role)
        {
            FightCareer c = CareerOf(role);
            PacketWriter w = new PacketWriter(Sid.ZM_SID_PACKET_CHAR_SKILL);
            for (int i = 0; i < 2; i++)
            {
                FightSkill s = i < c.Skills.Count ? c.Skills[i] : new FightSkill();
                WriteSkill(w, s, s.Id != 0 && role.Level >= s.RoleLevel ? 1 : 0);
            }
            return w;
        }

        /// <summary>cs_decode_packet.DecodeSkill.</summary>
        static void WriteSkill(PacketWriter w, FightSkill s, int level)
        {
            w.U32(s.Id).U8((uint)level).U8(1).I32(s.Damage).U16((uint)s.DamageProb)
                .I32(0)                                     // duration
                .I32(s.Cooldown).I32(s.Mp)
                .I32(0).I32(0);                             // combat power, end frame
        }

        /// <summary>cs_encode_packet.CampaignFightGetReward: u8 result, u32 combo, hitted, damage, wave, frames,
        /// checksum, cheat flags, client UTC, version, chapter * 65536 + level, then the fight's statistics.
        /// A won fight earns the level's experience, money and items; the answer is the reward answer, then
        /// the role's new level, money and bag and the chapter's progress.</summary>
        [Handles(Cid.ZM_CID_CAMPAIGN_FIGHT_GET_REWARD)]
        void OnCampaignFightGetReward(GameSession session, PacketReader request)
        {
            int result = request.U8();
            uint combo = request.U32(), hitted = request.U32(), damage = request.U32(), wave = request.U32(), frames = request.U32();
            uint checksum = request.U32();
            ushort modifyFlag = request.U16(), hookFlag = request.U16();
            uint cheatFlags = request.U32();

            Role role = session.Role;
            Fight fight = FightOf(role);
            uint type = fight == null || fight.Level.Type == 0 ? RewardLevelNormal : fight.Level.Type == FightTeam ? RewardTeamCampaign : RewardLevelElite;
            PacketWriter answer = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(type);
            if (fight == null)
            {
                session.Send(answer.I32(ErrorNoFight));
                return;
            }
            mFights.Remove(role.Id);
            if (checksum != (uint)(result + combo + hitted + damage + wave + frames + (fight.Seed & 7)) || !CheatFlagsHold(fight.Seed, modifyFlag, hookFlag, cheatFlags))
            {
                Log("[game] session " + session.Id + " fight reward refused: checksum or anti-cheat flags ");
                session.Send(answer.I32(ErrorCheat));
                return;
            }

            BattleLevel level = fight.Level;
            if (CaravanFought(session, role, result == 1)) return;             // GameTcpServer.Caravan.cs
            if (fight.God != null) GodDamaged(fight.God, role, (int)damage);    // GameTcpServer.Campaign.cs
            bool won = result == 1;
            if (fight.Sides != null) fight.Owner = fight.Sides[0].Contains(role) == won ? 0 : 1;
            ArenaFought(session, role, won);                                    // GameTcpServer.Arena.cs
            AdventureFought(session, role, level, won);
            int expOld = role.Exp;
            int levelUps = 0;
            List<Item> items = new List<Item>();
            if (won)
            {
                levelUps = GiveLevelReward(role, level, items);
                if (level.Type == 0 && level.Campaign == 0 && level.Index == role.CampaignProgress) role.CampaignProgress++;
                else if (level.Type == 1 && CampaignLevels(1).IndexOf(level) == role.Campaign.EliteProgress) role.Campaign.EliteProgress++;   // GameTcpServer.Campaign.cs
            }
            answer.I32(0);
            if (type != RewardTeamCampaign) answer.I32(levelUps).I32(expOld).U8(0);    // the levels' reward: experience, not a mop-up
            List<KeyValuePair<uint, int>> lines = new List<KeyValuePair<uint, int>>();
            if (won)
            {
                lines.Add(new KeyValuePair<uint, int>(IconMoney, level.Money));
                lines.Add(new KeyValuePair<uint, int>(IconExp, level.Exp));
                lines.AddRange(items.Select(i => new KeyValuePair<uint, int>(i.Id, level.Items.First(x => x.Id == i.Id).Count)));
            }
            answer.U8((uint)lines.Count).Each(lines, (x, l) => x.U32(l.Key).I32(l.Value)).U8(0);
            List<PacketWriter> packets = new List<PacketWriter> { answer };
            if (won)
            {
                packets.Add(CharPacket(role));                                  // GameTcpServer.Growth.cs
                packets.Add(RoleAttrPacket(role));
                packets.Add(BagPacket(role));
                packets.Add(ChapterPacket(role, level));
                PacketWriter task = MainTaskDone(role, level.TaskProgress);     // GameTcpServer.City.cs
                if (task != null) packets.Add(task);
            }
            session.Send(packets.ToArray());
        }

        /// <summary>A level's reward to the role: its money, its experience (returns the level-ups it brings) and its
        /// items, each stack they went to added to items.</summary>
        static int GiveLevelReward(Role role, BattleLevel level, List<Item> items)
        {
            role.Money += (uint)level.Money;
            int levelUps = AddExp(role, level.Exp);
            foreach (Item it in level.Items) items.Add(AddToBag(role, it.Id, it.Count));
            return levelUps;
        }

        /// <summary>Experience to the role, each level's worth a level up; returns the level-ups.</summary>
        static int AddExp(Role role, int exp)
        {
            int levelUps = 0;
            role.Exp += exp;
            while (role.LevelUpExp > 0 && role.Exp >= role.LevelUpExp)
            {
                role.Exp -= role.LevelUpExp;
                role.Level++;
                levelUps++;
            }
            return levelUps;
        }

        /// <summary>Puts count of the item in the role's bag (on a stack of it, or the first free grid).</summary>
        static Item AddToBag(Role role, uint id, int count)
        {
            Item item = role.Items.FirstOrDefault(i => i.Id == id && i.Count + count <= i.MaxCount);
            if (item == null)
            {
                int index = 0;
                while (role.Items.Any(i => i.Index == index)) index++;
                item = new Item { Index = index, Id = id, Count = 0, MaxCount = 99 };
                role.Items.Add(item);
            }
            item.Count += count;
            return item;
        }

        /// <summary>ZM_SID_CAMPAIGN_NORMAL (cs_decode_packet.DecodePacketCampaignNormal) for the level's chapter.</summary>
        PacketWriter ChapterPacket(Role role, BattleLevel level)
        {
            return CampaignPacket(role, level.Type, level.Campaign);    // GameTcpServer.Campaign.cs
        }

        /// <summary>The two anti-cheat flags of cs_encode_packet.PacketFlag (the data-modified flag, then the hook
        /// flag) and their sum with the seed: each is a random u16 of the fight's csRandom with bit
        /// ((seed &gt;&gt; 0 or 4) &amp; 15) cleared when the client's flag held 111, set when it didn't.</summary>
        static bool CheatFlagsHold(uint seed, ushort modifyFlag, ushort hookFlag, uint sum)
        {
            csRandom random = new csRandom((int)(seed & 0x7fffffff));
            uint r1 = (uint)random.GetRandom(65536), r2 = (uint)random.GetRandom(65536);
            uint bit1 = 1u << (int)(seed & 15), bit2 = 1u << (int)((seed >> 4) & 15);
            return modifyFlag == (ushort)(r1 & ~bit1) && hookFlag == (ushort)(r2 & ~bit2) && sum == seed + modifyFlag + hookFlag;
        }

        /// <summary>The revive of a fight (ZM_PURCHASE_COMMAND.REVIVE, no fields): free while the level's free
        /// revives last, then it costs ingots.</summary>
        [Purchases(PurchaseRevive)]
        void OnPurchaseRevive(GameSession session, PacketReader request)
        {
            Fight fight = FightOf(session.Role);
            int error = 0;
            bool paid = false;
            if (fight == null) error = ErrorNoFight;
            else if (fight.FreeRevives > 0) fight.FreeRevives--;
            else if (session.Role.Rmb < ReviveRmb) error = ErrorIngotLack;
            else { session.Role.Rmb -= ReviveRmb; paid = true; }
            if (error == 0) fight.Revives++;
            session.Send(PurchaseAnswer(PurchaseRevive, error, 0));
            if (paid) session.Send(RoleAttrPacket(session.Role));
        }
    }
}
