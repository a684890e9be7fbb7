// Plain stand-in for the game's servers: the arena, the rankings and the adventures. The rankings list the
// server's roles by level, combat power, horse or arena rank; a drink bought for a friend gives both friend
// points. The arena ranks every role (a new one joins at the bottom): its fight is against a role ranked
// above (the fight data carries that role as the enemy, in the arena's scene), won it swaps the ranks; each
// fight earns arena coins (spent in the arena shop, each exchange giving so many of its goods) and arena score
// (the score redeem activity's value). The area search spends search tokens on one of three areas, refreshes them for
// ingots and gives an area combination's reward once all its areas are in the search history. The daily
// adventure of the day (endless, horse, guard, Qin or boss) opens its levels in order; the party instances
// are played by teams a player creates or joins and whose leader starts the fight.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_CAMPAIGN_FIGHT_COMMAND (= ZM_FIGHT_DATA_TYPE) of the arena and the daily adventures.</summary>
        const uint FightArena = 3, FightGuard = 4, FightEndless = 5, FightFast = 6, FightHorseEndless = 11, FightQinGuard = 12;
        /// <summary>DailyAdventureType of each adventure command (ENDLESS 0, HORSE 1, GUARD 2, QIN 3, BOSS 4); 5: none open.</summary>
        static readonly Dictionary<uint, int> AdventureTypes = new Dictionary<uint, int>
            { { FightEndless, 0 }, { FightHorseEndless, 1 }, { FightGuard, 2 }, { FightQinGuard, 3 }, { FightFast, 4 } };
        const int AdventureNone = 5;
        /// <summary>The error the client knows for an adventure that is not open today.</summary>
        const int ErrorActivityOver = 16394;
        /// <summary>ZM_RANKING_TYPE: the lists the server keeps.</summary>
        const uint RankLevel = 0, RankHorse = 1, RankEquipPower = 2, RankPower = 3, RankArena = 7;
        const int RankMax = 30;
        /// <summary>ZM_PURCHASE_COMMAND.FRIEND_POINT (a drink for a friend), its ZM_PURCHASE_FLAG bit and
        /// VIPPrerogativeDesc.PurchaseFriendPointTimes (drinks a day by VIP level).</summary>
        const uint PurchaseFriendPoint = 3;
        const int FlagFriend = 3, VipDrinks = 11;
        /// <summary>ZM_SEARCH_COMMAND; ZM_GET_REWARD_TYPE.SEARCH_COMB; the search history's length (ViewData).</summary>
        const uint SearchRefresh = 0, SearchSearch = 1, SearchReward = 2, RewardSearchComb = 2;
        const int SearchHistory = 10, SearchCombs = 4;
        const uint NoArea = uint.MaxValue;
        /// <summary>ZM_TEAM_COMMAND.</summary>
        const uint TeamCreate = 0, TeamInfo = 1, TeamAdd = 2, TeamLeave = 3, TeamKick = 4, TeamStart = 6, TeamList = 8, TeamCallInGuild = 10;
        /// <summary>PartyErrorCode.</summary>
        const int TeamErrFull = 1, TeamErrFailed = 2, TeamErrNotExist = 3, TeamErrNotInTeam = 4, TeamErrHasTeam = 5, TeamErrMemberNull = 6,
            TeamErrNotLeader = 7, TeamErrNotInGuild = 8, TeamErrMemberMin = 10, TeamErrNullForMe = 12, TeamErrConfig = 13;

        /// <summary>The enemy of each role's arena fight, until its reward.</summary>
        readonly Dictionary<ulong, Role> mArenaFights = new Dictionary<ulong, Role>();
        readonly Random mArenaRandom = new Random();

        // ---------------------------------------------------------------- login

        /// <summary>The arena's part of a role's sync at login: the search, the day's adventure, the party instances.
        /// (The arena info goes with the equipment's sync, GameTcpServer.Equip.cs; the score redeem is one of the
        /// shop's activities.)</summary>
        List<PacketWriter> ArenaSync(GameSession session, Role role)
        {
            ArenaNewDay(role);
            if (!State.Shop.Activities.Contains(State.Arena.ScoreRedeem)) State.Shop.Activities.Add(State.Arena.ScoreRedeem);
            if (role.Arena.Areas.Count == 0) NewAreas(role);
            return new List<PacketWriter> { SearchPacket(role, 0), AdventurePacket(), AdventureInfo(role), TeamCampaignInfo(role), TeamListPacket(), CallingPacket(role) };
        }

        /// <summary>Today's arena fights, shop goods, drinks, adventures and party fights start over on a new day.</summary>
        void ArenaNewDay(Role role)
        {
            long today = LocalNow() / 86400;
            RoleArena a = role.Arena;
            if (a.Day == today) return;
            a.Day = today;
            a.Fights = 0;
            a.Drinks = 0;
            a.AdventuresDone = 0;
            a.PartyFights.Clear();
        }

        // ---------------------------------------------------------------- rankings

        /// <summary>A ranking list (cs_encode_packet.GetRanking: u8 ZM_RANKING_TYPE, u16 first rank, u8 count): the
        /// server's roles in its order, the first 30 (ZM_SID_RANKING_INFO: u32 type, u8 the most, u8 count, u32 the
        /// role's rank (0: not in the list), u32 its value, u8 first rank; each: name, u32 value, u8 VIP, u8 QQ VIP,
        /// u8 career, weapon, dress, and for the horse and combat power lists the horse's dress and name). Lists the
        /// server doesn't keep are empty.</summary>
        [Handles(Cid.ZM_CID_GET_RANKING)]
        void OnGetRanking(GameSession session, PacketReader request)
        {
            uint type = request.U8();
            Role role = session.Role;
            if (role == null) return;
            List<KeyValuePair<Role, int>> list = Ranking(type);
            int self = list.FindIndex(p => p.Key == role) + 1;
            int selfValue = self > 0 ? list[self - 1].Value : RankValue(type, role);
            List<KeyValuePair<Role, int>> page = list.Take(RankMax).ToList();
            PacketWriter w = new PacketWriter(Sid.ZM_SID_RANKING_INFO).U32(type).U8(RankMax).U8((uint)page.Count)
                .U32((uint)(self <= RankMax ? self : 0)).I32(selfValue).U8(1);
            foreach (KeyValuePair<Role, int> p in page)
            {
                Role r = p.Key;
                w.Str(r.Name).I32(p.Value).U8((uint)r.VipLevel).U8(0).U8((uint)r.Career).Str(WeaponOf(r)).Str(DressOf(r));
                if (type == RankHorse || type == RankPower) w.Str("").Str("");     // no horse models are shipped
            }
            session.Send(w);
        }

        /// <summary>The roles of a list with their values, best first.</summary>
        List<KeyValuePair<Role, int>> Ranking(uint type)
        {
            List<Role> roles = State.Accounts.SelectMany(a => a.Roles).ToList();
            switch (type)
            {
                case RankArena:
                    return ArenaRanking().Select(r => new KeyValuePair<Role, int>(r, CombatPower(r))).ToList();
                case RankLevel:
                case RankHorse:
                case RankEquipPower:
                case RankPower:
                    return roles.Select(r => new KeyValuePair<Role, int>(r, RankValue(type, r)))
                        .OrderByDescending(p => p.Value).ThenBy(p => p.Key.Id).ToList();
            }
            return new List<KeyValuePair<Role, int>>();
        }

        int RankValue(uint type, Role role)
        {
            switch (type)
            {
                case RankLevel: return role.Level;
                case RankHorse: return HorsePower(role);
                case RankEquipPower: return role.Equip.Worn.Sum(i => EquipRules.CombatPower(EquipRules.Attrs(i)));
                case RankArena:
                case RankPower: return CombatPower(role);
            }
            return 0;
        }

        /// <summary>The combat power of the role's horse grade (GameTcpServer.Growth.cs).</summary>
        int HorsePower(Role role)
        {
            List<HorseGrade> horses = State.Growth.Horses;
            if (horses.Count == 0) return 0;
            HorseGrade horse = horses[Math.Max(0, Math.Min(role.Growth.HorseGrade, horses.Count - 1))];
            int[] attrs = new int[EquipRules.AttrCount];
            for (int i = 0; i < horse.Attrs.Count && i < attrs.Length; i++) attrs[i] = horse.Attrs[i];
            return EquipRules.CombatPower(attrs);
        }

        string DressOf(Role role) { return role.Dress.Length > 0 ? role.Dress : CareerOf(role).Dress; }
        string WeaponOf(Role role) { return role.Weapon.Length > 0 ? role.Weapon : CareerOf(role).Weapon; }

        /// <summary>A drink for a friend (ZM_PURCHASE_COMMAND.FRIEND_POINT: the friend's name): so many a day by the
        /// VIP level, the first ones of the day free, then ingots; both get the drink's friend points.</summary>
        [Purchases(PurchaseFriendPoint)]
        void OnPurchaseDrink(GameSession session, PacketReader request)
        {
            Role role = session.Role;
            Role friend = RoleNamed(request.Str());
            ArenaNewDay(role);
            int error = 0;
            if (friend == null || !role.Social.Friends.Contains(friend.Id)) error = ErrorNotExists;
            else if (DrinksLeft(role) < 1) error = VipCount(role.VipLevel, VipDrinks) < 1 ? ErrorVipLevel : ErrorFull;
            else if (role.Rmb < DrinkRmb(role)) error = ErrorIngotLack;
            if (error != 0)
            {
                session.Send(PurchaseAnswer(PurchaseFriendPoint, error, 0));
                return;
            }
            role.Rmb -= DrinkRmb(role);
            role.Arena.Drinks++;
            role.FriendPoints += State.Arena.DrinkPoints;
            friend.FriendPoints += State.Arena.DrinkPoints;
            Tell(friend, RoleAttrPacket(friend));
            session.Send(PurchaseInfoPacket(role), RoleAttrPacket(role), PurchaseAnswer(PurchaseFriendPoint, 0, 0));
        }

        int DrinksLeft(Role role) { return Math.Max(0, VipCount(role.VipLevel, VipDrinks) - role.Arena.Drinks); }
        int DrinkRmb(Role role) { return role.Arena.Drinks < State.Arena.FreeDrinks ? 0 : State.Arena.DrinkRmb; }

        /// <summary>The drink's block of the purchase info (ZM_PURCHASE_FLAG.RESTORE_FRIEND: u16 drinks left today,
        /// u16 the next one's ingots, u8 the friend points it gives), added to the blocks the info is made of.</summary>
        void ArenaPurchaseBlocks(Role role, SortedDictionary<int, Action<PacketWriter>> blocks)
        {
            ArenaNewDay(role);
            blocks[FlagFriend] = w => w.U16((uint)DrinksLeft(role)).U16((uint)DrinkRmb(role)).U8((uint)State.Arena.DrinkPoints);
        }

        // ---------------------------------------------------------------- arena

        /// <summary>Every role by arena rank: the ranked in their order, then the new ones, who join at the bottom.</summary>
        List<Role> ArenaRanking()
        {
            List<Role> roles = State.Accounts.SelectMany(a => a.Roles).ToList();
            List<Role> ranked = roles.Where(r => r.Arena.Rank > 0).OrderBy(r => r.Arena.Rank).ToList();
            ranked.AddRange(roles.Where(r => r.Arena.Rank <= 0));
            for (int i = 0; i < ranked.Count; i++)
            {
                ranked[i].Arena.Rank = i + 1;
                if (ranked[i].Arena.Best <= 0 || ranked[i].Arena.Best > i + 1) ranked[i].Arena.Best = i + 1;
            }
            return ranked;
        }

        /// <summary>ZM_SID_ARENA_INFO: u16 fights left today, u16 rank, u16 last season's, u16 best, u8 rank reward open,
        /// u32 its money, u32 its guild medals, u8 1 (the roles follow): the opponents (the roles ranked just above,
        /// or just below for the first), none to strike back, the first three, then u8 reports (u8 type, u8 won,
        /// u16 rank after, enemy name).</summary>
        PacketWriter ArenaInfo(Role role)
        {
            ArenaNewDay(role);
            List<Role> ranking = ArenaRanking();
            int at = ranking.IndexOf(role);
            List<Role> opponents = ranking.Take(at).Reverse().Take(State.Arena.Opponents).Reverse().ToList();
            if (opponents.Count == 0) opponents = ranking.Skip(at + 1).Take(State.Arena.Opponents).ToList();
            RoleArena a = role.Arena;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_ARENA_INFO).U16((uint)ArenaFightsLeft(role)).U16((uint)a.Rank)
                .U16((uint)a.LastRank).U16((uint)a.Best).U8(0).U32(0).U32(0).U8(1);
            WriteArenaRoles(w, opponents);
            WriteArenaRoles(w, new List<Role>());
            WriteArenaRoles(w, ranking.Take(3).ToList());
            w.U8((uint)a.Reports.Count).Each(a.Reports, (x, r) => x.U8(0).U8(r.Won ? 1u : 0u).U16((uint)r.Rank).Str(r.Enemy));
            return w;
        }

        int ArenaFightsLeft(Role role) { return Math.Max(0, State.Arena.FightsPerDay + role.Shop.ArenaCoupons - role.Arena.Fights); }

        /// <summary>cs_decode_packet.DecodeArenaRole: u8 count, each u32 combat power, u16 rank, u16 level, u8 VIP,
        /// u8 career, name, weapon, dress, horse skin, u32 horse weapon, guild (and with one u16 its level, u8 the
        /// member's rank).</summary>
        void WriteArenaRoles(PacketWriter w, List<Role> roles)
        {
            w.U8((uint)roles.Count);
            foreach (Role r in roles)
            {
                w.I32(CombatPower(r)).U16((uint)r.Arena.Rank).U16((uint)r.Level).U8((uint)r.VipLevel).U8((uint)r.Career)
                    .Str(r.Name).Str(WeaponOf(r)).Str(DressOf(r)).Str("").U32(0);
                GuildData guild = GuildOf(r);
                w.Str(guild == null ? "" : guild.Name);
                if (guild != null) w.U16((uint)guild.Level).U8((uint)GuildRank(r));
            }
        }

        /// <summary>The arena's operations (cs_encode_packet.ArenaOperate: u8 ZM_ARENA_COMMAND; GET_INFO 0): the info.</summary>
        [Handles(Cid.ZM_CID_ARENA_OPERATE)]
        void OnArenaOperate(GameSession session, PacketReader request)
        {
            request.U8();
            if (session.Role != null) session.Send(ArenaInfo(session.Role));
        }

        /// <summary>The fights of the arena and of the daily adventures (GameTcpServer.Battle.cs hands them over): true
        /// when the command is one of them.</summary>
        bool ArenaRequest(GameSession session, uint command, int index, string friend)
        {
            if (command == FightArena)
            {
                ArenaFight(session, friend);
                return true;
            }
            if (!AdventureTypes.ContainsKey(command)) return false;
            AdventureFight(session, command, index);
            return true;
        }

        /// <summary>An arena fight against the named role, ranked above (or, for the first, anywhere): while fights
        /// are left today. The fight data carries the enemy and the arena's scene.</summary>
        void ArenaFight(GameSession session, string enemyName)
        {
            Role role = session.Role;
            if (role == null) return;
            ArenaNewDay(role);
            Role enemy = RoleNamed(enemyName);
            ArenaRanking();     // every role ranked
            BattleLevel level = State.Levels.FirstOrDefault(l => l.Type == FightArena);
            int error = 0;
            if (enemy == null || enemy == role || level == null) error = ErrorNotExists;
            else if (ArenaFightsLeft(role) < 1 || (enemy.Arena.Rank > role.Arena.Rank && role.Arena.Rank != 1)) error = ErrorFightRefused;
            else if (role.Arena.CooldownEnd > Utc()) error = ErrorFightRefused;
            PacketWriter answer = new PacketWriter(Sid.ZM_SID_CAMPAIGN_FIGHT_ANSWER).U8(FightArena).U16((uint)error).U8(0).U8(0).U8(0);
            if (error != 0)
            {
                session.Send(answer);
                return;
            }
            Fight fight = new Fight { Level = level, Seed = (uint)mSeeds.Next(1, 0x7fffffff), FreeRevives = level.FreeRevives };
            mFights[role.Id] = fight;
            mArenaFights[role.Id] = enemy;
            role.Arena.Fights++;
            session.Send(FightData(role, level, fight.Seed, null, enemy), answer, ArenaInfo(role));
        }

        /// <summary>An arena fight's reward was asked (GameTcpServer.Battle.cs): won against a role ranked above, the
        /// two swap ranks; the fight earns its arena coins and score and a report; the next challenge waits the
        /// cooldown; the new info, the attributes, the cooldowns and the score redeem activity follow.</summary>
        void ArenaFought(GameSession session, Role role, bool won)
        {
            Role enemy;
            if (!mArenaFights.TryGetValue(role.Id, out enemy)) return;
            mArenaFights.Remove(role.Id);
            ArenaRanking();
            RoleArena a = role.Arena;
            if (won && enemy.Arena.Rank < a.Rank)
            {
                int rank = enemy.Arena.Rank;
                enemy.Arena.Rank = a.Rank;
                a.Rank = rank;
                a.Best = Math.Min(a.Best, rank);
            }
            a.Coins += won ? State.Arena.WinCoins : State.Arena.LoseCoins;
            a.Score += won ? State.Arena.WinScore : State.Arena.LoseScore;
            a.Reports.Insert(0, new ArenaReport { Won = won, Rank = a.Rank, Enemy = enemy.Name });
            if (a.Reports.Count > 5) a.Reports.RemoveAt(5);
            a.CooldownEnd = Utc() + State.Arena.Cooldown;
            session.Send(ArenaInfo(role), RoleAttrPacket(role), ArenaCooldown(role), OsaInfo(role, new[] { State.Arena.ScoreRedeem }));
        }

        /// <summary>ZM_SID_CD_INFO: u8 count, each (CooldownType order) u32 expiry (UTC), u32 duration, u32 ingots a
        /// minute; only the arena challenge's (CD_ARENA_CHALLENGE 3) is kept.</summary>
        PacketWriter ArenaCooldown(Role role)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_CD_INFO).U8(4);
            for (int i = 0; i < 3; i++) w.U32(0).U32(0).U32(0);
            return w.U32((uint)role.Arena.CooldownEnd).U32((uint)State.Arena.Cooldown).U32(0);
        }

        /// <summary>The arena shop (cs_encode_packet, ZM_CID_ARENA_SHOP_BUY: u8 the goods' index in dbc_arena_shop): an
        /// exchange gives so many of the goods (the counts the client has from CHAR_LEVELUP_INFO) for their arena coins
        /// (less on their discount days). The answer (ZM_SID_ARENA_SHOP_BUY: u32 error, then u8 the index) follows the
        /// role's attributes and bag; too few coins are refused with ErrorLack.</summary>
        [Handles(Cid.ZM_CID_ARENA_SHOP_BUY)]
        void OnArenaShopBuy(GameSession session, PacketReader request)
        {
            int index = request.U8();
            Role role = session.Role;
            if (role == null) return;
            ArenaNewDay(role);
            List<ArenaGoods> goods = State.Arena.Shop;
            int error = 0;
            if (index >= goods.Count) error = ErrorNotExists;
            else if (role.Arena.Coins < ArenaGoodsCost(index)) error = ErrorLack;
            if (error != 0)
            {
                session.Send(new PacketWriter(Sid.ZM_SID_ARENA_SHOP_BUY).I32(error));
                return;
            }
            role.Arena.Coins -= ArenaGoodsCost(index);
            Give(role, goods[index].Item, goods[index].Count);
            session.Send(RoleAttrPacket(role), BagPacket(role), new PacketWriter(Sid.ZM_SID_ARENA_SHOP_BUY).I32(0).U8((uint)index));
        }

        /// <summary>The goods' coins today: its discount on its discount days (1 Monday ... 7 Sunday, the server's day).</summary>
        int ArenaGoodsCost(int index)
        {
            ArenaGoods g = State.Arena.Shop[index];
            DayOfWeek day = DateTimeOffset.FromUnixTimeSeconds(LocalNow()).DayOfWeek;
            int weekDay = day == DayOfWeek.Sunday ? 7 : (int)day;
            return g.DiscountWeek.Contains(weekDay) ? g.DiscountCost : g.Cost;
        }

        /// <summary>What an exchange of each goods of the arena shop gives, by index (CHAR_LEVELUP_INFO's u32 list).</summary>
        List<uint> ArenaShopCounts(Role role)
        {
            return State.Arena.Shop.Select(g => (uint)g.Count).ToList();
        }

        // ---------------------------------------------------------------- area search

        /// <summary>ZM_SID_SEARCH_UPDATE: u32 type (2 areas refreshed, 4 searched), u32 the refresh's ingots, u32 areas in
        /// the history; four combinations (u32 its dbc_search_comb row, u32 area count, the areas, u8 0 drop indexes);
        /// the three areas; the history's ten places (unused ones NoArea); u32 exp and u32 money of the last search.</summary>
        PacketWriter SearchPacket(Role role, uint type)
        {
            RoleArena a = role.Arena;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_SEARCH_UPDATE).U32(type).U32((uint)State.Arena.SearchRefreshRmb).U32((uint)a.Searched.Count);
            for (int i = 0; i < SearchCombs; i++)
            {
                SearchComb c = i < State.Arena.SearchCombs.Count ? State.Arena.SearchCombs[i] : new SearchComb();
                w.U32(c.Row).U32((uint)c.Areas.Count).Each(c.Areas, (x, ar) => x.U32(ar)).U8(0);
            }
            for (int i = 0; i < 3; i++) w.U32(i < a.Areas.Count ? a.Areas[i] : 0);
            for (int i = 0; i < SearchHistory; i++) w.U32(i < a.Searched.Count ? a.Searched[i] : NoArea);
            return w.I32(a.SearchExp).I32(a.SearchMoney);
        }

        /// <summary>Three areas drawn from the search table's (dbc_search rows 0 .. SearchAreas - 1).</summary>
        void NewAreas(Role role)
        {
            role.Arena.Areas = Enumerable.Range(0, 3).Select(i => (uint)mArenaRandom.Next(State.Arena.SearchAreas)).ToList();
        }

        /// <summary>The area search (cs_encode_packet.Search: u8 command, u8 area, u8 combination). Refresh: new areas
        /// for ingots. Search: an area for search tokens: it joins the history (the oldest of ten drops out), earns
        /// the search's money and exp (a level up is told by CHAR_LEVELUP_INFO) and new areas are drawn; the
        /// attributes and character, the update, then the drop (ZM_SID_SEARCH_DROP: u32
        /// error, u32 type, i32 money, i32 exp, i32 0, i32 0). Reward: a combination whose areas are all in the history
        /// gives its items and its areas leave the history (GET_REWARD_ANSWER type 2). A refusal is RESULT_ANSWER.</summary>
        [Handles(Cid.ZM_CID_SEARCH)]
        void OnSearch(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            int index = request.U8();
            int comb = request.U8();
            Role role = session.Role;
            if (role == null) return;
            RoleArena a = role.Arena;
            ArenaRules rules = State.Arena;
            switch (command)
            {
                case SearchRefresh:
                    if (role.Rmb < rules.SearchRefreshRmb)
                    {
                        session.Send(Refusal(Cid.ZM_CID_SEARCH, ErrorIngotLack, command));
                        return;
                    }
                    role.Rmb -= rules.SearchRefreshRmb;
                    NewAreas(role);
                    session.Send(RoleAttrPacket(role), SearchPacket(role, 2));
                    return;
                case SearchSearch:
                    if (index >= a.Areas.Count || role.Shop.SearchTokens < rules.SearchCost)
                    {
                        session.Send(Refusal(Cid.ZM_CID_SEARCH, index >= a.Areas.Count ? ErrorNotExists : ErrorLack, command));
                        return;
                    }
                    role.Shop.SearchTokens -= rules.SearchCost;
                    a.Searched.Add(a.Areas[index]);
                    if (a.Searched.Count > SearchHistory) a.Searched.RemoveAt(0);
                    a.SearchMoney = rules.SearchMoney;
                    a.SearchExp = rules.SearchExp;
                    role.Money += (uint)rules.SearchMoney;
                    int levelUps = AddExp(role, rules.SearchExp);     // GameTcpServer.Battle.cs
                    List<PacketWriter> found = new List<PacketWriter> { RoleAttrPacket(role) };
                    if (levelUps > 0) found.Add(LevelupInfoPacket(role));     // a level up (GameTcpServer.Guild.cs)
                    found.Add(CharPacket(role));                // GameTcpServer.Growth.cs
                    NewAreas(role);
                    found.Add(SearchPacket(role, 4));
                    found.Add(new PacketWriter(Sid.ZM_SID_SEARCH_DROP).I32(0).U32(0).I32(rules.SearchMoney).I32(rules.SearchExp).I32(0).I32(0));
                    session.Send(found.ToArray());
                    return;
                case SearchReward:
                    SearchComb c = index < rules.SearchCombs.Count ? rules.SearchCombs[index] : null;
                    if (c == null || c.Row != comb || !c.Areas.All(ar => a.Searched.Count(s => s == ar) >= c.Areas.Count(x => x == ar)))
                    {
                        session.Send(new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardSearchComb).I32(ErrorNotExists));
                        return;
                    }
                    foreach (uint ar in c.Areas) a.Searched.Remove(ar);
                    foreach (OsaItem i in c.Items) Give(role, i.Id, i.Count);
                    session.Send(SearchPacket(role, 0), RoleAttrPacket(role), BagPacket(role),
                        new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardSearchComb).I32(0)
                            .U8((uint)c.Items.Count).Each(c.Items, (w, i) => w.U32(i.Id).U32((uint)i.Count)).U8(0));
                    return;
            }
            session.Send(Refusal(Cid.ZM_CID_SEARCH, ErrorNotExists, command));
        }

        // ---------------------------------------------------------------- daily adventures

        /// <summary>ZM_SID_DAILY_ADVENTURE: u8 today's DailyAdventureType (5: none); then u8 its first open level,
        /// u8 levels, each: u8 role level, u16 ingots, u32 money, u8 vigor, u8 friend points, u16 horse points, u16
        /// luck coupons, u16 arena coins, u16 caravan points, u16 guild contribution, u32 exp, u32 guild medals, u32
        /// search tokens, u8 drops (u32 item, u16 count).</summary>
        PacketWriter AdventurePacket()
        {
            ArenaRules rules = State.Arena;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_DAILY_ADVENTURE).U8((uint)rules.Adventure);
            if (rules.Adventure == AdventureNone) return w;
            List<AdventureLevel> levels = AdventureLevels(rules.Adventure);
            w.U8(0).U8((uint)levels.Count);
            foreach (AdventureLevel l in levels)
            {
                w.U8((uint)l.RoleLevel).U16(0).U32((uint)l.Money).U8(0).U8(0).U16(0).U16(0).U16(0).U16(0).U16(0)
                    .U32((uint)l.Exp).U32(0).U32((uint)l.SearchTokens)
                    .U8((uint)l.Drops.Count).Each(l.Drops, (x, d) => x.U32(d.Id).U16((uint)d.Count));
            }
            return w;
        }

        List<AdventureLevel> AdventureLevels(int type)
        {
            return State.Arena.Adventures.Where(l => l.Type == type).OrderBy(l => l.Index).ToList();
        }

        /// <summary>ZM_SID_DAILY_ADVENTURE_INFO: u32 the levels done today (bit per level), u16 0.</summary>
        PacketWriter AdventureInfo(Role role)
        {
            ArenaNewDay(role);
            return new PacketWriter(Sid.ZM_SID_DAILY_ADVENTURE_INFO).U32((uint)role.Arena.AdventuresDone).U16(0);
        }

        /// <summary>Today's adventure changes (the server's day plan): every role playing is told.</summary>
        public void SetAdventure(int type)
        {
            lock (Lock)
            {
                State.Arena.Adventure = type;
                foreach (GameSession s in Sessions.Where(x => x.Role != null)) s.Send(AdventurePacket());
            }
        }

        /// <summary>A daily adventure's level: today's adventure only (else ErrorActivityOver), its levels in order (the
        /// first, or the one after a level done), each once a day, from its role level. The fight data (its type
        /// the command's) and the answer (CAMPAIGN_FIGHT_ANSWER with the times left and, endless and horse, the best
        /// score or, boss, the best seconds).</summary>
        void AdventureFight(GameSession session, uint command, int index)
        {
            Role role = session.Role;
            if (role == null) return;
            ArenaNewDay(role);
            int type = AdventureTypes[command];
            List<AdventureLevel> levels = AdventureLevels(type);
            BattleLevel level = State.Levels.FirstOrDefault(l => l.Type == command && l.Index == index);
            int done = role.Arena.AdventuresDone;
            int error = 0;
            if (State.Arena.Adventure != type) error = ErrorActivityOver;
            else if (level == null || index >= levels.Count) error = ErrorNotExists;
            else if ((done & (1 << index)) != 0 || (index > 0 && (done & (1 << (index - 1))) == 0) || role.Level < levels[index].RoleLevel) error = ErrorFightRefused;
            PacketWriter answer = new PacketWriter(Sid.ZM_SID_CAMPAIGN_FIGHT_ANSWER).U8(command).U16((uint)error).U8(0).U8((uint)index)
                .U8((uint)Math.Max(0, levels.Count - Enumerable.Range(0, 32).Count(i => (done & (1 << i)) != 0)));
            if (command == FightEndless || command == FightHorseEndless || command == FightFast) answer.U32(0);
            answer.U8(0);
            if (error != 0)
            {
                session.Send(answer);
                return;
            }
            Fight fight = new Fight { Level = level, Seed = (uint)mSeeds.Next(1, 0x7fffffff), FreeRevives = level.FreeRevives };
            mFights[role.Id] = fight;
            session.Send(FightData(role, level, fight.Seed), answer);
        }

        /// <summary>A won adventure level is done for today (GameTcpServer.Battle.cs, at the fight's reward).</summary>
        void AdventureFought(GameSession session, Role role, BattleLevel level, bool won)
        {
            if (!won || !AdventureTypes.ContainsKey((uint)level.Type)) return;
            role.Arena.AdventuresDone |= 1 << level.Index;
            session.Send(AdventureInfo(role));
        }

        // ---------------------------------------------------------------- party instances

        /// <summary>A team of a party instance: its leader is the first member.</summary>
        public class Team
        {
            public uint Id;
            public int Level;
            public readonly List<Role> Members = new List<Role>();
            /// <summary>Its leader has called the guild's members in.</summary>
            public bool Calling;
        }

        readonly List<Team> mTeams = new List<Team>();
        uint mNextTeam = 1;

        Team TeamOf(Role role) { return mTeams.FirstOrDefault(t => t.Members.Contains(role)); }

        /// <summary>A player playing elsewhere (a stand-in without a client here) makes a team of a party instance.</summary>
        public void CreateTeam(string leader, int level)
        {
            lock (Lock)
            {
                Team team = new Team { Id = mNextTeam++, Level = level };
                team.Members.Add(RoleNamed(leader));
                mTeams.Add(team);
                foreach (GameSession s in Sessions.Where(x => x.Role != null)) s.Send(TeamListPacket());
            }
        }

        /// <summary>The party instances (rows of the client's dbc_level_team, by index).</summary>
        int PartyLevels { get { return State.Arena.PartyLevels; } }

        /// <summary>ZM_SID_TEAM_CAMPAIGN_INFO: u32 instances, each u16 fights today, u16 the reset's ingots.</summary>
        PacketWriter TeamCampaignInfo(Role role)
        {
            ArenaNewDay(role);
            return new PacketWriter(Sid.ZM_SID_TEAM_CAMPAIGN_INFO).U32((uint)PartyLevels)
                .Each(Enumerable.Range(0, PartyLevels), (w, i) => w.U16((uint)PartyFights(role, i)).U16(0));
        }

        int PartyFights(Role role, int level) { return level < role.Arena.PartyFights.Count ? role.Arena.PartyFights[level] : 0; }

        /// <summary>ZM_SID_TEAM_LIST_ANSWER: u16 count, each (one an instance: its first team with room, else its
        /// first) leader's name, u32 team id, u8 instance, u8 members, u8 the most.</summary>
        PacketWriter TeamListPacket()
        {
            List<Team> shown = Enumerable.Range(0, PartyLevels)
                .Select(l => mTeams.Where(t => t.Level == l).OrderBy(t => t.Members.Count >= State.Arena.PartyMax ? 1 : 0).FirstOrDefault())
                .Where(t => t != null).ToList();
            return new PacketWriter(Sid.ZM_SID_TEAM_LIST_ANSWER).U16((uint)shown.Count)
                .Each(shown, (w, t) => w.Str(t.Members[0].Name).U32(t.Id).U8((uint)t.Level).U8((uint)t.Members.Count).U8((uint)State.Arena.PartyMax));
        }

        /// <summary>ZM_SID_GUILD_TB_CALLING (DecodePacketPartyInviteState): u8 state, 1 (called into a party instance: the
        /// leader's name, u8 instance) while a team with room whose leader is of the role's guild calls it in, else 0.</summary>
        PacketWriter CallingPacket(Role role)
        {
            GuildData guild = GuildOf(role);    // GameTcpServer.Guild.cs
            Team t = guild == null ? null : mTeams.FirstOrDefault(x => x.Calling && x.Members.Count < State.Arena.PartyMax
                && !x.Members.Contains(role) && guild.Members.Any(m => m.Name == x.Members[0].Name));
            PacketWriter w = new PacketWriter(Sid.ZM_SID_GUILD_TB_CALLING).U8(t == null ? 0u : 1u);
            if (t != null) w.Str(t.Members[0].Name).U8((uint)t.Level);
            return w;
        }

        /// <summary>ZM_SID_TEAM_INFO_ANSWER: u8 chapter 0, u8 instance, u8 the most, u8 the fewest to start, u8 members,
        /// each name, weapon, dress, fashion weapon, u32 combat power, u32 level, u32 career.</summary>
        PacketWriter TeamInfoPacket(Team t)
        {
            return new PacketWriter(Sid.ZM_SID_TEAM_INFO_ANSWER).U8(0).U8((uint)t.Level).U8((uint)State.Arena.PartyMax)
                .U8((uint)State.Arena.PartyMin).U8((uint)t.Members.Count)
                .Each(t.Members, (w, m) => w.Str(m.Name).Str(WeaponOf(m)).Str(DressOf(m)).Str(m.FashionWeapon)
                    .I32(CombatPower(m)).I32(m.Level).U32((uint)m.Career));
        }

        /// <summary>ZM_SID_TEAM_OPERATE_ANSWER: u16 error, u16 command, u16 member index, u32 team id (joining: u32 the
        /// start's countdown, seconds).</summary>
        static PacketWriter TeamAnswer(uint command, int error, int member, uint team)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_TEAM_OPERATE_ANSWER).U16((uint)error).U16(command).U16((uint)member).U32(team);
            if (command == TeamAdd || command == 9) w.U32(0);
            return w;
        }

        /// <summary>The party instances' teams (cs_encode_packet.TeamOperate: u8 command; create and list: u8 chapter,
        /// u8 instance; team info and join: u32 team id; kick: u8 member). Create: a new team of the role, while it
        /// has fights left today in that instance. Join: a team with room. Leave/kick: out of it (a team without
        /// members is gone; the next member leads). Call in the guild (the leader, in a guild): its members are called
        /// into the team while it has room. Start (the leader, enough members): each member's fight of the
        /// instance (its fight data and CAMPAIGN_FIGHT_ANSWER of TEAM). Each change: the answer, the team's members
        /// get its info, the players the list and whether they are called.</summary>
        [Handles(Cid.ZM_CID_TEAM_OPERATE)]
        void OnTeamOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            Role role = session.Role;
            if (role == null) return;
            ArenaNewDay(role);
            int level = 0, member = 0;
            uint id = 0;
            if (command == TeamCreate || command == TeamList) { request.U8(); level = request.U8(); }
            else if (command == TeamInfo || command == TeamAdd) id = request.U32();
            else if (command == TeamKick || command == 5) member = request.U8();
            Team team = TeamOf(role);
            Team target = mTeams.FirstOrDefault(t => t.Id == id);
            int error = 0;
            switch (command)
            {
                case TeamList:
                    session.Send(TeamListPacket());
                    return;
                case TeamInfo:
                    session.Send(target == null ? TeamAnswer(command, TeamErrNotExist, 0, id) : TeamInfoPacket(target));
                    return;
                case TeamCreate:
                    if (team != null) error = TeamErrHasTeam;
                    else if (level >= PartyLevels) error = TeamErrConfig;
                    else if (PartyFights(role, level) >= State.Arena.PartyTimes) error = TeamErrFailed;
                    if (error == 0)
                    {
                        team = new Team { Id = mNextTeam++, Level = level };
                        team.Members.Add(role);
                        mTeams.Add(team);
                    }
                    break;
                case TeamAdd:
                    if (team != null) error = TeamErrHasTeam;
                    else if (target == null) error = TeamErrNotExist;
                    else if (target.Members.Count >= State.Arena.PartyMax) error = TeamErrFull;
                    else if (PartyFights(role, target.Level) >= State.Arena.PartyTimes) error = TeamErrNullForMe;
                    if (error == 0)
                    {
                        target.Members.Add(role);
                        team = target;
                    }
                    break;
                case TeamLeave:
                case TeamKick:
                    Role gone = command == TeamLeave ? role : team != null && team.Members[0] == role && member < team.Members.Count ? team.Members[member] : null;
                    if (team == null) error = TeamErrNotInTeam;
                    else if (gone == null) error = team.Members[0] != role ? TeamErrNotLeader : TeamErrMemberNull;
                    else
                    {
                        team.Members.Remove(gone);
                        if (team.Members.Count == 0) mTeams.Remove(team);
                        GameSession goneSession = SessionOf(gone);
                        if (goneSession != null && gone != role) goneSession.Send(TeamAnswer(command, 0, member, team.Id), TeamInfoPacket(new Team { Level = team.Level }));
                    }
                    break;
                case TeamCallInGuild:
                    if (team == null) error = TeamErrNotInTeam;
                    else if (team.Members[0] != role) error = TeamErrNotLeader;
                    else if (GuildOf(role) == null) error = TeamErrNotInGuild;
                    else team.Calling = true;
                    break;
                case TeamStart:
                    if (team == null) error = TeamErrNotInTeam;
                    else if (team.Members[0] != role) error = TeamErrNotLeader;
                    else if (team.Members.Count < State.Arena.PartyMin) error = TeamErrMemberMin;
                    else if (State.Levels.FirstOrDefault(l => l.Type == FightTeam && l.Index == team.Level) == null) error = TeamErrConfig;
                    if (error == 0)
                    {
                        TeamFight(team);
                        return;
                    }
                    break;
                default:
                    error = TeamErrFailed;
                    break;
            }
            session.Send(TeamAnswer(command, error, team == null ? 0 : Math.Max(0, team.Members.IndexOf(role)), team == null ? id : team.Id));
            if (error != 0) return;
            if (team != null && mTeams.Contains(team))
                foreach (Role m in team.Members) Tell(m, TeamInfoPacket(team));
            if (command == TeamLeave && TeamOf(role) == null) session.Send(TeamInfoPacket(new Team { Level = team.Level }));
            foreach (GameSession s in Sessions.Where(x => x.Role != null)) s.Send(TeamListPacket(), CallingPacket(s.Role));
        }

        /// <summary>The team's fight: each member (with a connection) gets the answer of START, the fight of the
        /// instance's level with the team's members as its players (one seed for all) and CAMPAIGN_FIGHT_ANSWER of
        /// TEAM, then an empty team; the members play it by one clock's frames; the fight counts for today; the team is done.</summary>
        void TeamFight(Team team)
        {
            BattleLevel level = State.Levels.First(l => l.Type == FightTeam && l.Index == team.Level);
            uint seed = (uint)mSeeds.Next(1, 0x7fffffff);
            mTeams.Remove(team);
            foreach (Role m in team.Members)
            {
                while (m.Arena.PartyFights.Count <= team.Level) m.Arena.PartyFights.Add(0);
                m.Arena.PartyFights[team.Level]++;
                GameSession s = SessionOf(m);
                if (s == null) continue;
                Fight fight = new Fight { Level = level, Seed = seed, FreeRevives = level.FreeRevives, Players = team.Members };
                mFights[m.Id] = fight;
                s.Send(TeamAnswer(TeamStart, 0, team.Members.IndexOf(m), team.Id), TeamCampaignInfo(m), FightData(m, level, fight.Seed),
                    new PacketWriter(Sid.ZM_SID_CAMPAIGN_FIGHT_ANSWER).U8(FightTeam).U16(0).U8(0).U8((uint)team.Level).U8(0),
                    TeamInfoPacket(new Team { Level = team.Level }));
            }
            if (level.MultiPlayer) StartFrames(team.Members.Select(SessionOf).Where(s => s != null).ToList());    // GameTcpServer.BattleFrames.cs: one clock for the team
            foreach (GameSession s in Sessions.Where(x => x.Role != null)) s.Send(TeamListPacket(), CallingPacket(s.Role));
        }
    }

    /// <summary>The arena's, the area search's, the daily adventures' and the party instances' rules (GameState.Arena).</summary>
    public class ArenaRules
    {
        /// <summary>The arena fight's scene and the enemy's born point in it; fights a day (more with the arena coupons
        /// bought); the opponents listed; what a fight earns (won / lost): arena coins and arena score.</summary>
        [JsonPropertyName("scene")] public string Scene { get; set; } = "level_PK";
        [JsonPropertyName("enemy_point")] public string EnemyPoint { get; set; } = "EnemyBornPoint";
        [JsonPropertyName("fights_per_day")] public int FightsPerDay { get; set; } = 5;
        [JsonPropertyName("opponents")] public int Opponents { get; set; } = 3;
        /// <summary>Seconds after a fight before the next challenge.</summary>
        [JsonPropertyName("cooldown")] public int Cooldown { get; set; } = 10;
        [JsonPropertyName("win_coins")] public int WinCoins { get; set; } = 30;
        [JsonPropertyName("lose_coins")] public int LoseCoins { get; set; } = 10;
        [JsonPropertyName("win_score")] public int WinScore { get; set; } = 20;
        [JsonPropertyName("lose_score")] public int LoseScore { get; set; } = 5;
        /// <summary>The arena shop, in the client's dbc_arena_shop order (its cost, discount days and discount cost): the
        /// goods and how many an exchange gives.</summary>
        [JsonPropertyName("shop")] public List<ArenaGoods> Shop { get; set; } = new List<ArenaGoods>
        {
            new ArenaGoods { Item = 40001, Count = 5, Cost = 100, DiscountCost = 80, DiscountWeek = new List<int> { 0, 0, 1 } },
            new ArenaGoods { Item = 20003, Count = 1, Cost = 200 },
            new ArenaGoods { Item = 30003, Count = 10, Cost = 50 },
        };
        /// <summary>The score redeem (BigOsaID.arena_score_redeem 42, the role's arena score its value): rewards from a
        /// score up, some with a VIP level that multiplies them.</summary>
        [JsonPropertyName("score_redeem")] public OsaActivity ScoreRedeem { get; set; } = new OsaActivity
        {
            Main = 4201, Osa = 42, Kind = "arena_score", Sort = 3, Rewards = new List<OsaReward>
            {
                new OsaReward { Param1 = 50, Items = new List<OsaItem> { new OsaItem { Id = 1000, Count = 5000 } } },
                new OsaReward { Param1 = 100, NeedVip = 1, VipTimes = 2, Items = new List<OsaItem> { new OsaItem { Id = 30001, Count = 2 } } },
                new OsaReward { Param1 = 200, NeedVip = 3, VipTimes = 2, Items = new List<OsaItem> { new OsaItem { Id = 1001, Count = 50 } } },
                new OsaReward { Param1 = 400, Items = new List<OsaItem> { new OsaItem { Id = 20003, Count = 5 } } },
            }
        };
        /// <summary>Drinks for friends: the free ones a day, then a drink's ingots; the friend points it gives each.</summary>
        [JsonPropertyName("free_drinks")] public int FreeDrinks { get; set; } = 1;
        [JsonPropertyName("drink_rmb")] public int DrinkRmb { get; set; } = 10;
        [JsonPropertyName("drink_points")] public int DrinkPoints { get; set; } = 5;
        /// <summary>The area search: tokens a search costs, a refresh's ingots, the areas (dbc_search rows), what a
        /// search earns, the combinations (dbc_search_comb row, areas, reward).</summary>
        [JsonPropertyName("search_cost")] public int SearchCost { get; set; } = 1;
        [JsonPropertyName("search_refresh_rmb")] public int SearchRefreshRmb { get; set; } = 10;
        [JsonPropertyName("search_areas")] public int SearchAreas { get; set; } = 3;
        [JsonPropertyName("search_money")] public int SearchMoney { get; set; } = 300;
        [JsonPropertyName("search_exp")] public int SearchExp { get; set; } = 20;
        [JsonPropertyName("search_combs")] public List<SearchComb> SearchCombs { get; set; } = new List<SearchComb>
        {
            new SearchComb { Row = 0, Areas = new List<uint> { 0, 1 }, Items = new List<OsaItem> { new OsaItem { Id = 30005, Count = 2 } } },
            new SearchComb { Row = 0, Areas = new List<uint> { 1, 2 }, Items = new List<OsaItem> { new OsaItem { Id = 30006, Count = 2 } } },
            new SearchComb { Row = 0, Areas = new List<uint> { 0, 2 }, Items = new List<OsaItem> { new OsaItem { Id = 30008, Count = 1 } } },
            new SearchComb { Row = 1, Areas = new List<uint> { 0, 1, 2 }, Items = new List<OsaItem> { new OsaItem { Id = 30009, Count = 1 } } },
        };
        /// <summary>Today's daily adventure (DailyAdventureType, 5 none) and the adventures' levels (their fights are
        /// GameState.Levels of the adventure's command and the level's index).</summary>
        [JsonPropertyName("adventure")] public int Adventure { get; set; }
        [JsonPropertyName("adventures")] public List<AdventureLevel> Adventures { get; set; } = new List<AdventureLevel>();
        /// <summary>The party instances: how many (dbc_level_team rows), fights a day in each, team sizes.</summary>
        [JsonPropertyName("party_levels")] public int PartyLevels { get; set; } = 2;
        [JsonPropertyName("party_times")] public int PartyTimes { get; set; } = 3;
        [JsonPropertyName("party_max")] public int PartyMax { get; set; } = 3;
        [JsonPropertyName("party_min")] public int PartyMin { get; set; } = 1;
    }

    public class ArenaGoods
    {
        [JsonPropertyName("item")] public uint Item { get; set; }
        [JsonPropertyName("count")] public int Count { get; set; } = 1;
        [JsonPropertyName("cost")] public int Cost { get; set; }
        [JsonPropertyName("discount_cost")] public int DiscountCost { get; set; }
        [JsonPropertyName("discount_week")] public List<int> DiscountWeek { get; set; } = new List<int>();
    }

    public class SearchComb
    {
        [JsonPropertyName("row")] public uint Row { get; set; }
        [JsonPropertyName("areas")] public List<uint> Areas { get; set; } = new List<uint>();
        [JsonPropertyName("items")] public List<OsaItem> Items { get; set; } = new List<OsaItem>();
    }

    /// <summary>A daily adventure's level: its DailyAdventureType and index, the role level it needs, its reward shown.</summary>
    public class AdventureLevel
    {
        [JsonPropertyName("type")] public int Type { get; set; }
        [JsonPropertyName("index")] public int Index { get; set; }
        [JsonPropertyName("role_level")] public int RoleLevel { get; set; } = 1;
        [JsonPropertyName("money")] public int Money { get; set; }
        [JsonPropertyName("exp")] public int Exp { get; set; }
        [JsonPropertyName("search_tokens")] public int SearchTokens { get; set; }
        [JsonPropertyName("drops")] public List<OsaItem> Drops { get; set; } = new List<OsaItem>();
    }

    public class ArenaReport
    {
        public bool Won;
        public int Rank;
        public string Enemy;
    }

    /// <summary>A role's arena, search, adventure and party state (Role.Arena).</summary>
    public class RoleArena
    {
        /// <summary>The arena rank (0: not ranked yet), last season's and the best; arena coins and score.</summary>
        [JsonPropertyName("rank")] public int Rank { get; set; }
        [JsonPropertyName("last_rank")] public int LastRank { get; set; }
        [JsonPropertyName("best")] public int Best { get; set; }
        [JsonPropertyName("coins")] public int Coins { get; set; }
        [JsonPropertyName("score")] public int Score { get; set; }
        /// <summary>The search's three areas and its history (oldest first).</summary>
        [JsonPropertyName("areas")] public List<uint> Areas { get; set; } = new List<uint>();
        [JsonPropertyName("searched")] public List<uint> Searched { get; set; } = new List<uint>();
        [JsonIgnore] public int SearchMoney;
        [JsonIgnore] public int SearchExp;
        [JsonIgnore] public List<ArenaReport> Reports = new List<ArenaReport>();
        /// <summary>When the next challenge may be (UTC seconds).</summary>
        [JsonIgnore] public long CooldownEnd;
        /// <summary>Today (local days since 1970): arena fights, drinks, adventure levels done (bit per level), party
        /// fights by instance.</summary>
        [JsonIgnore] public long Day = -1;
        [JsonIgnore] public int Fights;
        [JsonIgnore] public int Drinks;
        [JsonIgnore] public int AdventuresDone;
        [JsonIgnore] public List<int> PartyFights = new List<int>();
    }
}
