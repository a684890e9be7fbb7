// Plain stand-in for the game's servers: the game server's in-memory state (accounts, their roles, the
// roles' bags), seeded from data/game.json. Only what the handlers read and change; later handlers add
// what they need. Every change goes through GameTcpServer's handlers, which hold its lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public class GameState
    {
        /// <summary>Clients older than this get the authentication answer 3 (version too low).</summary>
        [JsonPropertyName("min_version")] public string MinVersion { get; set; } = "0";
        /// <summary>Grids of a new role's item bag (open ones / the most it can have).</summary>
        [JsonPropertyName("bag_grids")] public int BagGrids { get; set; } = 30;
        [JsonPropertyName("bag_max_grids")] public int BagMaxGrids { get; set; } = 100;
        /// <summary>Where a role enters the world when it has no place yet.</summary>
        [JsonPropertyName("start_map")] public int StartMap { get; set; } = 1;
        [JsonPropertyName("start_pos")] public float[] StartPos { get; set; } = new float[3];
        /// <summary>The money a new role starts with.</summary>
        [JsonPropertyName("start_money")] public uint StartMoney { get; set; } = 1000;
        /// <summary>The game rules the client gets at login (ZM_SID_CONFIG).</summary>
        [JsonPropertyName("config")] public ServerConfig Config { get; set; } = new ServerConfig();
        /// <summary>The city's rules: its NPCs, the VIP levels, the meals and the HUD rewards (GameTcpServer.City.cs).</summary>
        [JsonPropertyName("city")] public CityRules City { get; set; } = new CityRules();
        /// <summary>The shop's rules: charge list, lotteries, mall, activities (GameTcpServer.Shop.cs).</summary>
        [JsonPropertyName("shop")] public ShopRules Shop { get; set; } = new ShopRules();
        [JsonPropertyName("accounts")] public List<Account> Accounts { get; set; } = new List<Account>();
        /// <summary>The campaign levels' fights and how each career fights (GameTcpServer.Battle.cs).</summary>
        [JsonPropertyName("levels")] public List<BattleLevel> Levels { get; set; } = new List<BattleLevel>();
        [JsonPropertyName("fight_careers")] public List<FightCareer> FightCareers { get; set; } = new List<FightCareer>();
        /// <summary>The guilds' rules and the guilds (GameTcpServer.Guild.cs).</summary>
        [JsonPropertyName("guild")] public GuildRules Guild { get; set; } = new GuildRules();
        [JsonPropertyName("guilds")] public List<GuildData> Guilds { get; set; } = new List<GuildData>();
        /// <summary>The mop-up, the demon gods and the caravan scene (GameTcpServer.Campaign.cs).</summary>
        [JsonPropertyName("campaign")] public CampaignRules Campaign { get; set; } = new CampaignRules();
        /// <summary>Mail paging and the vigor gifts between friends (GameTcpServer.Social.cs).</summary>
        [JsonPropertyName("social")] public SocialRules Social { get; set; } = new SocialRules();
        /// <summary>The horse grades, souls, sacrifice gods, fashions and runestone cultivation (GameTcpServer.Growth.cs).</summary>
        [JsonPropertyName("growth")] public GrowthRules Growth { get; set; } = new GrowthRules();
        /// <summary>The arena, the area search, the daily adventures and the party instances (GameTcpServer.Arena.cs).</summary>
        [JsonPropertyName("arena")] public ArenaRules Arena { get; set; } = new ArenaRules();
        /// <summary>The guild war's times, scene and fight (GameTcpServer.GuildWar.cs).</summary>
        [JsonPropertyName("guild_war")] public GuildWarRules GuildWar { get; set; } = new GuildWarRules();
        /// <summary>The caravans' rules and the caravans on their way (GameTcpServer.Caravan.cs).</summary>
        [JsonPropertyName("caravan")] public CaravanRules Caravan { get; set; } = new CaravanRules();

        public static GameState Load(string file)
        {
            GameState state = JsonSerializer.Deserialize<GameState>(File.ReadAllText(file), new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
            foreach (Account a in state.Accounts)
                foreach (Role r in a.Roles)
                {
                    r.Account = a;
                    if (r.Logout < 0) r.Logout += DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                }
            return state;
        }

        /// <summary>The account with this uid, made on its first login (a new player).</summary>
        public Account Account(string uid)
        {
            Account a = Accounts.FirstOrDefault(x => x.Uid == uid);
            if (a == null)
            {
                a = new Account { Uid = uid, Created = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                Accounts.Add(a);
            }
            return a;
        }

        public Role FindRole(ulong id)
        {
            return Accounts.SelectMany(a => a.Roles).FirstOrDefault(r => r.Id == id);
        }

        /// <summary>Compares dotted versions number by number ("1.0.10" &gt; "1.0.9").</summary>
        public static int CompareVersions(string a, string b)
        {
            string[] pa = a.Split('.'), pb = b.Split('.');
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                long x = i < pa.Length ? long.Parse(pa[i]) : 0, y = i < pb.Length ? long.Parse(pb[i]) : 0;
                if (x != y) return x.CompareTo(y);
            }
            return 0;
        }
    }

    public class Account
    {
        [JsonPropertyName("uid")] public string Uid { get; set; }
        /// <summary>When the account was registered (UTC seconds; the role list tells the client).</summary>
        [JsonPropertyName("created")] public uint Created { get; set; }
        [JsonPropertyName("roles")] public List<Role> Roles { get; set; } = new List<Role>();
        /// <summary>The data-statistics points the client set (ZM_CID_SET_POINT), in order.</summary>
        [JsonIgnore] public List<uint> SetPoints = new List<uint>();
    }

    public class Role
    {
        [JsonIgnore] public Account Account;
        [JsonPropertyName("id")] public ulong Id { get; set; }
        [JsonPropertyName("name")] public string Name { get; set; }
        [JsonPropertyName("career")] public int Career { get; set; }
        [JsonPropertyName("level")] public int Level { get; set; } = 1;
        [JsonPropertyName("exp")] public int Exp { get; set; }
        [JsonPropertyName("levelup_exp")] public int LevelUpExp { get; set; } = 100;
        [JsonPropertyName("vip_level")] public int VipLevel { get; set; }
        [JsonPropertyName("recharge_rmb")] public uint RechargeRmb { get; set; }
        [JsonPropertyName("money")] public uint Money { get; set; }
        [JsonPropertyName("rmb")] public int Rmb { get; set; }
        [JsonPropertyName("vigor")] public int Vigor { get; set; }
        /// <summary>The role's last logout, Unix seconds (0: none, or playing); a negative one in the data counts back
        /// from the server's start.</summary>
        [JsonPropertyName("logout")] public long Logout { get; set; }
        [JsonPropertyName("weapon")] public string Weapon { get; set; } = "";
        [JsonPropertyName("dress")] public string Dress { get; set; } = "";
        [JsonPropertyName("fashion_weapon")] public string FashionWeapon { get; set; } = "";
        [JsonPropertyName("map")] public int Map { get; set; }
        [JsonPropertyName("pos")] public float[] Pos { get; set; }
        [JsonPropertyName("bag_grids")] public int BagGrids { get; set; }
        [JsonPropertyName("items")] public List<Item> Items { get; set; } = new List<Item>();
        /// <summary>Levels of the first normal chapter won.</summary>
        [JsonPropertyName("campaign_progress")] public int CampaignProgress { get; set; }
        /// <summary>The elite progress and the levels' stars (GameTcpServer.Campaign.cs).</summary>
        [JsonPropertyName("campaign")] public RoleCampaign Campaign { get; set; } = new RoleCampaign();
        /// <summary>Friend points (the role's counters): the demon gods' rewards and fights cost them.</summary>
        [JsonPropertyName("friend_points")] public int FriendPoints { get; set; }
        /// <summary>The role's city state: main task, month card, rebate, today's meals (GameTcpServer.City.cs).</summary>
        [JsonPropertyName("city")] public RoleCity City { get; set; } = new RoleCity();
        /// <summary>The role's worn equipment, material store and decomposition (GameTcpServer.Equip.cs).</summary>
        [JsonPropertyName("equip")] public RoleEquip Equip { get; set; } = new RoleEquip();
        /// <summary>The role's guild medals, spell points, guild spells and today's level gifts (GameTcpServer.Guild.cs).</summary>
        [JsonPropertyName("guild")] public RoleGuild Guild { get; set; } = new RoleGuild();
        /// <summary>The role's friends, friend requests, vigor gifts and mail (GameTcpServer.Social.cs).</summary>
        [JsonPropertyName("social")] public RoleSocial Social { get; set; } = new RoleSocial();
        /// <summary>The role's horse, star positions and souls, fashions (GameTcpServer.Growth.cs).</summary>
        [JsonPropertyName("growth")] public RoleGrowth Growth { get; set; } = new RoleGrowth();
        /// <summary>The role's runestone bag (GameTcpServer.Growth.cs writes it; inlaying sets Inlayed).</summary>
        [JsonPropertyName("runestones")] public List<Runestone> Runestones { get; set; } = new List<Runestone>();
        /// <summary>The role's lotteries, mall purchases, charges and activity rewards (GameTcpServer.Shop.cs).</summary>
        [JsonPropertyName("shop")] public RoleShop Shop { get; set; } = new RoleShop();
        /// <summary>The role's arena rank, coins and score, area search, adventures and party fights (GameTcpServer.Arena.cs).</summary>
        [JsonPropertyName("arena")] public RoleArena Arena { get; set; } = new RoleArena();
        /// <summary>The role's caravan: the kind offered, escort coins waiting, today's escorts and robs (GameTcpServer.Caravan.cs).</summary>
        [JsonPropertyName("caravan")] public RoleCaravan Caravan { get; set; } = new RoleCaravan();
    }

    /// <summary>An item in a bag grid.</summary>
    public class Item
    {
        [JsonPropertyName("index")] public int Index { get; set; }
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("count")] public int Count { get; set; } = 1;
        [JsonPropertyName("max_count")] public int MaxCount { get; set; } = 1;
        [JsonPropertyName("level")] public int Level { get; set; } = 1;
        /// <summary>An equipment's exp (from level 1), stars, inlaid runestone (its grid + 1, 0 none) and evolve
        /// materials placed (a bit per place) (GameTcpServer.Equip.cs).</summary>
        [JsonPropertyName("exp")] public int Exp { get; set; }
        [JsonPropertyName("stars")] public int Stars { get; set; }
        [JsonPropertyName("runestone")] public int Runestone { get; set; }
        [JsonPropertyName("placed")] public int Placed { get; set; }
    }
}
