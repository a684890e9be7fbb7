// Plain stand-in for the game's servers: the shop. At login the role's shop state comes with its sync (the charge
// list and what the role has charged, today's runestone draws, the activities with the role's progress in them, the
// runestone bag's size); the purchase info (prices and today's times left) is one packet that growth's sync sends
// (PurchaseInfoPacket), built from the blocks here. In the city the server answers the purchases of the equipment
// lottery (a draw from the batch of ten, a new batch), of the lucky-material lottery (1x, 10x, VIP 10x), of the ingot
// mall, the runestone lottery (ZM_CID_LOTTERY), an activity's reward (ZM_CID_GET_OPEN_SERVER_ACTIVITY_PACKAGE), the
// daily gift's fashion tasks (their place in the task list and handing them in, through the city's TASK_INFO and
// ZM_CID_TASK_OPERATE), an equipment's details (ZM_CID_GET_EQUIP_INFO) and the QQ membership query
// (ZM_CID_PLATFORM_VIP_QUERY). Paid ingots arrive from the pay page (PayPages.cs) through DeliverRecharge. Every
// packet is written in the order the client's decoder reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_PURCHASE_COMMAND: the mall's goods, the equipment lottery, its new batch, the lucky-material 10x draws.</summary>
        const uint PurchaseVigor = 0, PurchaseMoney = 1, PurchaseArenaCoupon = 2, PurchaseExpPotion1 = 4, PurchaseFashionEssence1 = 8,
            PurchaseSearchToken = 13, PurchaseEscortToken = 14, PurchaseEquip = 16, PurchaseRefreshEquip = 17,
            PurchaseEquip10 = 32, PurchaseEquip10Vip = 36;
        /// <summary>ZM_PURCHASE_FLAG bits of the purchase info's blocks.</summary>
        const int FlagMoney = 0, FlagVigor = 1, FlagArena = 2, FlagBuyEquip = 5, FlagRefreshEquip = 6, FlagExpPotion1 = 11,
            FlagFashionEssence1 = 15, FlagRevive = 21, FlagFabao = 22, FlagEquipTen = 27, FlagSearchToken = 28, FlagEscortToken = 29, FlagVipEquipTen = 31;
        /// <summary>ZM_GET_REWARD_TYPE of the answers: an activity's reward, the lucky-material draws, the runestone draws.</summary>
        const uint RewardTypeOsa = 11, RewardTypePurchaseEquip = 10, RewardTypeRunestoneLottery = 33, RewardTypePurchaseEquip10 = 42,
            RewardTypePurchaseEquip10Vip = 43;
        /// <summary>VIPPrerogativeDesc of the counted mall goods (by purchase command) and of the VIP 10x draw (opened at a level).</summary>
        static readonly int[] VipGoods = { 0, 1, 12, 11, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20, 21 };
        const int VipLuckCard = 23;
        /// <summary>The error the client knows for a full runestone bag (ErrorBagFull: the item bag).</summary>
        const int ErrorRunestoneBagFull = 60;
        /// <summary>The first exp potion (an equipment material) and the first fashion essence.</summary>
        const uint ItemExpPotion1 = 30001, ItemFashionEssence1 = 51001;
        /// <summary>LotteryCategory.RUNESTONE_LOTTERY.</summary>
        const uint LotteryRunestone = 0;
        /// <summary>ZM_TASK_STATE of a fashion task: shown (not started), under way, done (to hand in), handed in;
        /// ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_FASHION_TASK; ZM_PACKAGE_FASHION_STATE: owned.</summary>
        const uint FashionTaskShown = 1, FashionTaskUnderWay = 3, FashionTaskDone = 4, FashionTaskHandedIn = 5, RewardTypeFashionTask = 37;
        const int FashionOwned = -3;
        /// <summary>GET_EVOLUTION_ANSWER types the client turns into EQUIP_INFO_ANSWER(true) and (false).</summary>
        const uint EquipInfoEvolved = 2, EquipInfoPlain = 3;

        readonly Random mShopRandom = new Random();

        // ---------------------------------------------------------------- login

        /// <summary>The shop's part of a role's sync at login.</summary>
        List<PacketWriter> ShopSync(GameSession session, Role role)
        {
            ShopNewDay(role);
            RoleShop shop = role.Shop;
            shop.LoginAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<PacketWriter> sync = new List<PacketWriter>
            {
                ChargeList(),
                new PacketWriter(Sid.ZM_SID_CHARGE_RECORD_VAL).U32((uint)shop.RechargeMask),
                RunestoneLotteryInfo(role),
                OsaInfo(role, State.Shop.Activities),
            };
            // the runestone bag's size: its last grid, when empty
            int last = State.Shop.RunestoneGrids - 1;
            if (!role.Runestones.Any(s => s.Index == last)) sync.Add(RunestonePacket(new Runestone[0], new[] { last }));
            return sync;
        }

        /// <summary>Today's free draws, mall purchases, runestone draws (and, once the server has run into a new day, the
        /// time online and the daily activities) start over on a new day; a new day logged in counts. A role without an
        /// equipment batch gets one.</summary>
        void ShopNewDay(Role role)
        {
            long today = LocalNow() / 86400;
            RoleShop shop = role.Shop;
            if (shop.Batch.Count == 0) NewBatch(role);
            while (shop.Got.Count < shop.Batch.Count) shop.Got.Add(false);
            if (shop.Day == today) return;
            if (shop.LoginDay != today)
            {
                shop.LoginDay = today;
                shop.LoginDays++;
            }
            if (shop.Day >= 0)
            {
                // a day went by while the server ran: today's time online and the daily activities start over
                shop.OnlineSeconds = 0;
                shop.LoginAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                foreach (OsaActivity a in State.Shop.Activities.Where(x => x.PerDay)) shop.Taken.Remove(a.Main);
            }
            shop.Day = today;
            shop.FreeDraws = 0;
            shop.IngotDraws = 0;
            shop.Bought.Clear();
            shop.RuneOneDraws = 0;
            shop.RuneTenDraws = 0;
        }

        /// <summary>ZM_SID_CHARGE_LIST: u8 count, then each item (name, Android product, Apple product, prefab, model,
        /// u32 price in fen, u32 ingots, u32 bonus, the month card's u32 ingots at once, u8 recommend, u32 first-charge
        /// bonus, u8 the devices it shows on).</summary>
        PacketWriter ChargeList()
        {
            List<RechargeItem> items = State.Shop.Recharges;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_CHARGE_LIST).U8((uint)items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                RechargeItem r = items[i];
                w.Str(r.Name).Str(r.AndroidId).Str(r.AppleId).Str(r.Prefab).Str(r.Model).U32(r.PriceFen).U32(r.Ingots).U32(r.Bonus);
                if (i == 0) w.U32(r.Instantly);
                w.U8(r.Recommend).U32(r.FirstBonus).U8(r.ShowState);
            }
            return w;
        }

        /// <summary>ZM_SID_RUNESTONE_LOTTERY_UPDATE: u16 single draws today, u16 ten draws today.</summary>
        static PacketWriter RunestoneLotteryInfo(Role role)
        {
            return new PacketWriter(Sid.ZM_SID_RUNESTONE_LOTTERY_UPDATE).U16((uint)role.Shop.RuneOneDraws).U16((uint)role.Shop.RuneTenDraws);
        }

        // ---------------------------------------------------------------- the purchase info

        /// <summary>The shop's blocks of ZM_SID_PURCHASE_INFO by flag bit (the packet's other parts add theirs, see
        /// PurchaseInfo): today's times left, prices and amounts of the mall's goods, the equipment lottery's batch, a revive's ingots.</summary>
        SortedDictionary<int, Action<PacketWriter>> ShopPurchaseBlocks(Role role)
        {
            ShopNewDay(role);
            ShopRules rules = State.Shop;
            RoleShop shop = role.Shop;
            SortedDictionary<int, Action<PacketWriter>> blocks = new SortedDictionary<int, Action<PacketWriter>>();
            blocks[FlagMoney] = w => w.U16((uint)GoodsLeft(role, PurchaseMoney)).U16((uint)Goods(PurchaseMoney).Rmb).U32((uint)Goods(PurchaseMoney).Count);
            blocks[FlagVigor] = w => w.U16((uint)GoodsLeft(role, PurchaseVigor)).U16((uint)Goods(PurchaseVigor).Rmb).U16((uint)Goods(PurchaseVigor).Count);
            blocks[FlagArena] = w => w.U16((uint)GoodsLeft(role, PurchaseArenaCoupon)).U8((uint)Goods(PurchaseArenaCoupon).Rmb).U8((uint)Goods(PurchaseArenaCoupon).Count);
            blocks[FlagBuyEquip] = w => w.U16((uint)EquipDrawRmb(role)).U8((uint)shop.DrawsToStarDust)
                .U8((uint)Math.Max(0, rules.EquipDrawTimes - shop.IngotDraws)).U8((uint)shop.Batch.Count)
                .Each(Enumerable.Range(0, shop.Batch.Count), (x, i) => x.U32(shop.Batch[i]).U8(shop.Got[i] ? 1u : 0u));
            blocks[FlagRefreshEquip] = w => w.U16((uint)rules.RefreshBatchRmb);
            for (int i = 0; i < 4; i++)
            {
                uint command = PurchaseExpPotion1 + (uint)i;
                blocks[FlagExpPotion1 + i] = w => w.U16((uint)GoodsLeft(role, command)).U16((uint)Goods(command).Rmb).U32((uint)Goods(command).Count);
            }
            for (int i = 0; i < 5; i++)
            {
                uint command = PurchaseFashionEssence1 + (uint)i;
                blocks[FlagFashionEssence1 + i] = w => w.U16((uint)GoodsLeft(role, command)).U16((uint)Goods(command).Rmb).U32((uint)Goods(command).Count);
            }
            blocks[FlagRevive] = w => w.U16((uint)ReviveRmb);      // GameTcpServer.Battle.cs
            blocks[FlagEquipTen] = w => w.U8(shop.TenDrawn ? 0u : 1u).U16((uint)rules.TenDrawRmb);
            blocks[FlagSearchToken] = w => w.U16((uint)GoodsLeft(role, PurchaseSearchToken)).U16((uint)Goods(PurchaseSearchToken).Rmb).U32((uint)Goods(PurchaseSearchToken).Count);
            blocks[FlagEscortToken] = w => w.U16((uint)GoodsLeft(role, PurchaseEscortToken)).U16((uint)Goods(PurchaseEscortToken).Rmb).U32((uint)Goods(PurchaseEscortToken).Count);
            blocks[FlagVipEquipTen] = w => w.U8(shop.VipTenDrawn ? 0u : 1u).U16((uint)rules.VipTenDrawRmb);
            return blocks;
        }

        /// <summary>ZM_SID_PURCHASE_INFO: u64 flags, then the block of each flag in the order of its bit.</summary>
        static PacketWriter PurchaseInfo(SortedDictionary<int, Action<PacketWriter>> blocks)
        {
            ulong flags = 0;
            foreach (int bit in blocks.Keys) flags |= 1UL << bit;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_PURCHASE_INFO).U64(flags);
            foreach (Action<PacketWriter> block in blocks.Values) block(w);
            return w;
        }

        MallGoods Goods(uint command)
        {
            return State.Shop.Mall.FirstOrDefault(g => g.Command == command) ?? new MallGoods { Command = command };
        }

        /// <summary>Times left today: what the role's VIP level allows, less what it bought today.</summary>
        int GoodsLeft(Role role, uint command)
        {
            int bought;
            role.Shop.Bought.TryGetValue(command, out bought);
            return Math.Max(0, VipCount(role.VipLevel, VipGoods[command]) - bought);
        }

        /// <summary>The next equipment draw: free while today's free draws last, then its ingots.</summary>
        int EquipDrawRmb(Role role)
        {
            return role.Shop.FreeDraws < State.Shop.FreeDrawsPerDay ? 0 : State.Shop.EquipDrawRmb;
        }

        // ---------------------------------------------------------------- the equipment lottery

        /// <summary>A new batch of ten from the lottery's pool, none drawn yet.</summary>
        void NewBatch(Role role)
        {
            List<uint> pool = State.Shop.LotteryPool;
            role.Shop.Batch = Enumerable.Range(0, 10).Select(i => pool[mShopRandom.Next(pool.Count)]).ToList();
            role.Shop.Got = Enumerable.Repeat(false, 10).ToList();
        }

        /// <summary>Gives an item: equipment takes a free bag grid (its index, -1 when the bag is full); fashion essences
        /// and runestones go to growth's counts and runestone bag; the rest stack in the bag (fragments, materials,
        /// pills, souls) or count on the role (coins, ingots, vigor).</summary>
        int Give(Role role, uint id, int count)
        {
            switch (id)
            {
                case ItemCoin: role.Money += (uint)count; return 0;
                case ItemIngot: role.Rmb += count; return 0;
                case ItemVigor: role.Vigor += count; return 0;
            }
            if (id >= ItemFashionEssence1 && id < ItemFashionEssence1 + 5)
            {
                List<int> essences = role.Growth.Essences;
                int kind = (int)(id - ItemFashionEssence1);
                while (essences.Count <= kind) essences.Add(0);
                essences[kind] += count;
                return 0;
            }
            if (id >= 60001 && id < 61000)
            {
                for (int n = 0; n < count; n++)
                {
                    int free = Enumerable.Range(0, State.Shop.RunestoneGrids).FirstOrDefault(i => !role.Runestones.Any(s => s.Index == i));
                    role.Runestones.Add(new Runestone { Index = free, Id = id });
                }
                return 0;
            }
            bool equipment = id >= 10001 && id < 20000;
            Item stack = equipment ? null : role.Items.FirstOrDefault(i => i.Id == id);
            if (stack != null)
            {
                stack.Count += count;
                return stack.Index;
            }
            int grids = role.BagGrids > 0 ? role.BagGrids : State.BagGrids;
            int grid = Enumerable.Range(0, grids).Where(i => !role.Items.Any(x => x.Index == i)).DefaultIfEmpty(-1).First();
            if (grid < 0) return -1;
            role.Items.Add(new Item { Index = grid, Id = id, Count = equipment ? 1 : count, MaxCount = equipment ? 1 : 999 });
            return grid;
        }

        int FreeGrids(Role role)
        {
            int grids = role.BagGrids > 0 ? role.BagGrids : State.BagGrids;
            return grids - role.Items.Count;
        }

        /// <summary>The equipment lottery's draw (u8 index, the client sends 1): one card of the batch not yet drawn,
        /// the day's free draw first, then for ingots while today's ingot draws last. The answer carries the card
        /// (PURCHASE_ANSWER index), the reward the card gave (GET_REWARD_ANSWER, PURCHASE_EQUIP) and what changed.</summary>
        [Purchases(PurchaseEquip)]
        void OnPurchaseEquip(GameSession session, PacketReader request)
        {
            request.U8();
            Role role = session.Role;
            ShopNewDay(role);
            RoleShop shop = role.Shop;
            int rmb = EquipDrawRmb(role);
            List<int> left = Enumerable.Range(0, shop.Batch.Count).Where(i => !shop.Got[i]).ToList();
            int error = 0;
            if (left.Count == 0) error = ErrorNotExists;
            else if (FreeGrids(role) < 1) error = ErrorBagFull;
            else if (rmb > 0 && shop.IngotDraws >= State.Shop.EquipDrawTimes) error = ErrorFull;
            else if (role.Rmb < rmb) error = ErrorIngotLack;
            if (error != 0)
            {
                session.Send(PurchaseAnswer(PurchaseEquip, error, 0));
                return;
            }
            if (rmb > 0) shop.IngotDraws++;
            else shop.FreeDraws++;
            role.Rmb -= rmb;
            int card = left[mShopRandom.Next(left.Count)];
            shop.Got[card] = true;
            uint id = shop.Batch[card];
            int grid = Give(role, id, 1);
            shop.DrawsToStarDust = shop.DrawsToStarDust > 1 ? shop.DrawsToStarDust - 1 : State.Shop.StarDustEvery;
            session.Send(PurchaseInfoPacket(role), PurchaseAnswer(PurchaseEquip, 0, (uint)card), RoleAttrPacket(role), BagPacket(role),
                DrawAnswer(RewardTypePurchaseEquip, new[] { id }, new[] { grid }));
        }

        /// <summary>A new batch of ten for its ingots.</summary>
        [Purchases(PurchaseRefreshEquip)]
        void OnPurchaseRefreshEquip(GameSession session, PacketReader request)
        {
            Role role = session.Role;
            int rmb = role.Shop.Got.All(g => g) ? 0 : State.Shop.RefreshBatchRmb;
            if (role.Rmb < rmb)
            {
                session.Send(PurchaseAnswer(PurchaseRefreshEquip, ErrorIngotLack, 0));
                return;
            }
            role.Rmb -= rmb;
            NewBatch(role);
            session.Send(PurchaseInfoPacket(role), RoleAttrPacket(role), PurchaseAnswer(PurchaseRefreshEquip, 0, 0));
        }

        /// <summary>The lucky material's ten draws (no fields): ten items of the pool for their ingots; the VIP's from the
        /// VIP level that opens them.</summary>
        [Purchases(PurchaseEquip10)]
        void OnPurchaseEquip10(GameSession session, PacketReader request) { TenDraws(session, false); }

        [Purchases(PurchaseEquip10Vip)]
        void OnPurchaseEquip10Vip(GameSession session, PacketReader request) { TenDraws(session, true); }

        void TenDraws(GameSession session, bool vip)
        {
            Role role = session.Role;
            uint command = vip ? PurchaseEquip10Vip : PurchaseEquip10;
            int rmb = vip ? State.Shop.VipTenDrawRmb : State.Shop.TenDrawRmb;
            List<uint> pool = State.Shop.LotteryPool;
            List<uint> ids = Enumerable.Range(0, 10).Select(i => pool[mShopRandom.Next(pool.Count)]).ToList();
            int open = VipOpenLevel(VipLuckCard);
            int error = 0;
            if (vip && (open < 0 || role.VipLevel < open)) error = ErrorVipLevel;
            else if (FreeGrids(role) < ids.Count(id => id >= 10001 && id < 20000) + ids.Distinct().Count()) error = ErrorBagFull;
            else if (role.Rmb < rmb) error = ErrorIngotLack;
            if (error != 0)
            {
                session.Send(PurchaseAnswer(command, error, 0));
                return;
            }
            role.Rmb -= rmb;
            if (vip) role.Shop.VipTenDrawn = true;
            else role.Shop.TenDrawn = true;
            int[] grids = ids.Select(id => Give(role, id, 1)).ToArray();
            session.Send(PurchaseInfoPacket(role), PurchaseAnswer(command, 0, 0), RoleAttrPacket(role), BagPacket(role),
                DrawAnswer(vip ? RewardTypePurchaseEquip10Vip : RewardTypePurchaseEquip10, ids.ToArray(), grids));
        }

        /// <summary>ZM_SID_GET_REWARD_ANSWER of the lucky-material draws: type, u32 0, no items of the first list, then
        /// each item drawn: u32 0 (no equipment split into star dust), u32 item, u32 count, u16 its bag grid.</summary>
        static PacketWriter DrawAnswer(uint type, uint[] ids, int[] grids)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(type).I32(0).U8(0).U8((uint)ids.Length);
            for (int i = 0; i < ids.Length; i++) w.U32(0).U32(ids[i]).U32(1).U16((uint)Math.Max(0, grids[i]));
            return w;
        }

        // ---------------------------------------------------------------- the mall

        /// <summary>The mall's goods (no fields): while the role's VIP level leaves times today, for their ingots; the
        /// coins, vigor, potions, essences and tokens they give.</summary>
        [Purchases(PurchaseVigor)] void OnPurchaseVigor(GameSession s, PacketReader r) { BuyGoods(s, PurchaseVigor); }
        [Purchases(PurchaseMoney)] void OnPurchaseMoney(GameSession s, PacketReader r) { BuyGoods(s, PurchaseMoney); }
        [Purchases(PurchaseArenaCoupon)] void OnPurchaseArenaCoupon(GameSession s, PacketReader r) { BuyGoods(s, PurchaseArenaCoupon); }
        [Purchases(PurchaseExpPotion1)] void OnPurchaseExpPotion1(GameSession s, PacketReader r) { BuyGoods(s, PurchaseExpPotion1); }
        [Purchases(PurchaseExpPotion1 + 1)] void OnPurchaseExpPotion2(GameSession s, PacketReader r) { BuyGoods(s, PurchaseExpPotion1 + 1); }
        [Purchases(PurchaseExpPotion1 + 2)] void OnPurchaseExpPotion3(GameSession s, PacketReader r) { BuyGoods(s, PurchaseExpPotion1 + 2); }
        [Purchases(PurchaseExpPotion1 + 3)] void OnPurchaseExpPotion4(GameSession s, PacketReader r) { BuyGoods(s, PurchaseExpPotion1 + 3); }
        [Purchases(PurchaseFashionEssence1)] void OnPurchaseEssence1(GameSession s, PacketReader r) { BuyGoods(s, PurchaseFashionEssence1); }
        [Purchases(PurchaseFashionEssence1 + 1)] void OnPurchaseEssence2(GameSession s, PacketReader r) { BuyGoods(s, PurchaseFashionEssence1 + 1); }
        [Purchases(PurchaseFashionEssence1 + 2)] void OnPurchaseEssence3(GameSession s, PacketReader r) { BuyGoods(s, PurchaseFashionEssence1 + 2); }
        [Purchases(PurchaseFashionEssence1 + 3)] void OnPurchaseEssence4(GameSession s, PacketReader r) { BuyGoods(s, PurchaseFashionEssence1 + 3); }
        [Purchases(PurchaseFashionEssence1 + 4)] void OnPurchaseEssence5(GameSession s, PacketReader r) { BuyGoods(s, PurchaseFashionEssence1 + 4); }
        [Purchases(PurchaseSearchToken)] void OnPurchaseSearchToken(GameSession s, PacketReader r) { BuyGoods(s, PurchaseSearchToken); }
        [Purchases(PurchaseEscortToken)] void OnPurchaseEscortToken(GameSession s, PacketReader r) { BuyGoods(s, PurchaseEscortToken); }

        void BuyGoods(GameSession session, uint command)
        {
            Role role = session.Role;
            ShopNewDay(role);
            MallGoods goods = Goods(command);
            int error = 0;
            if (GoodsLeft(role, command) < 1) error = VipCount(role.VipLevel, VipGoods[command]) < 1 ? ErrorVipLevel : ErrorFull;
            else if (role.Rmb < goods.Rmb) error = ErrorIngotLack;
            if (error != 0)
            {
                session.Send(PurchaseAnswer(command, error, 0));
                return;
            }
            role.Rmb -= goods.Rmb;
            int bought;
            role.Shop.Bought.TryGetValue(command, out bought);
            role.Shop.Bought[command] = bought + 1;
            List<PacketWriter> answer = new List<PacketWriter>();
            if (command == PurchaseVigor) role.Vigor += goods.Count;
            else if (command == PurchaseMoney) role.Money += (uint)goods.Count;
            else if (command == PurchaseArenaCoupon) role.Shop.ArenaCoupons += goods.Count;
            else if (command == PurchaseSearchToken) role.Shop.SearchTokens += goods.Count;
            else if (command == PurchaseEscortToken) role.Shop.EscortTokens += goods.Count;
            else
            {
                uint item = command < PurchaseFashionEssence1 ? ItemExpPotion1 + command - PurchaseExpPotion1 : ItemFashionEssence1 + command - PurchaseFashionEssence1;
                Give(role, item, goods.Count);
                answer.Add(command < PurchaseFashionEssence1 ? BagPacket(role) : FashionPacket(role));
            }
            answer.Insert(0, RoleAttrPacket(role));
            answer.Insert(0, PurchaseInfoPacket(role));
            answer.Add(PurchaseAnswer(command, 0, 0));
            session.Send(answer.ToArray());
        }

        // ---------------------------------------------------------------- the runestone lottery

        /// <summary>A lottery (cs_encode_packet.EncodePacketLottery: u8 LotteryCategory, then for runestones u8 draws,
        /// 1 or 10): today's free draws of that kind first, then its ingots; the stones join the runestone bag. The
        /// answer: the bag's new grids, today's draws, the role's attributes and GET_REWARD_ANSWER (type 33) with the
        /// stones; a refusal is the answer with its error (259 too few ingots, 60 bag full).</summary>
        [Handles(Cid.ZM_CID_LOTTERY)]
        void OnLottery(GameSession session, PacketReader request)
        {
            uint category = request.U8();
            int draws = category == LotteryRunestone ? request.U8() : 0;
            Role role = session.Role;
            if (role == null) return;
            if (category != LotteryRunestone || (draws != 1 && draws != 10))
            {
                session.Send(Refusal(Cid.ZM_CID_LOTTERY, ErrorNotExists, category));
                return;
            }
            ShopNewDay(role);
            RoleShop shop = role.Shop;
            ShopRules rules = State.Shop;
            bool ten = draws == 10;
            bool free = ten ? shop.RuneTenDraws < rules.RuneTenFree : shop.RuneOneDraws < rules.RuneOneFree;
            int rmb = free ? 0 : (ten ? rules.RuneTenRmb : rules.RuneOneRmb);
            int error = 0;
            if (role.Runestones.Count + draws > rules.RunestoneGrids) error = ErrorRunestoneBagFull;
            else if (role.Rmb < rmb) error = ErrorIngotLack;
            if (error != 0)
            {
                session.Send(new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardTypeRunestoneLottery).I32(error));
                return;
            }
            role.Rmb -= rmb;
            if (ten) shop.RuneTenDraws++;
            else shop.RuneOneDraws++;
            List<Runestone> before = role.Runestones.ToList();
            List<uint> ids = Enumerable.Range(0, draws).Select(i => rules.RunestonePool[mShopRandom.Next(rules.RunestonePool.Count)]).ToList();
            foreach (uint id in ids) Give(role, id, 1);
            List<Runestone> added = role.Runestones.Where(s => !before.Contains(s)).ToList();
            PacketWriter reward = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardTypeRunestoneLottery).I32(0)
                .U8((uint)ids.Count).Each(ids, (w, id) => w.U32(id).U32(1)).U8(0);
            session.Send(RunestonePacket(added, new int[0]), RunestoneLotteryInfo(role), RoleAttrPacket(role), reward);
        }

        // ---------------------------------------------------------------- activities

        /// <summary>ZM_SID_OPEN_SERVER_ACTIVITY_INFO: u16 the most activities, u8 count, then each activity: u32 its main
        /// activity, u32 its BigOsaID, u8 enabled; enabled: u32 start, u32 end, u8 time type, u8 refresh type, u32 days after
        /// the server opened, u32 week, u32 sort, u32 rewards taken (bit per reward), u32 rewards that can be taken, u32 the
        /// role's value, u8 rewards, each: u32 param 1, u32 param 2, u8 VIP level needed (0: none; else u8 its multiple), u8 0 shared items, u8 items,
        /// each u32 item, u16 count, u8 stars.</summary>
        PacketWriter OsaInfo(Role role, IEnumerable<OsaActivity> activities)
        {
            List<OsaActivity> list = activities.ToList();
            PacketWriter w = new PacketWriter(Sid.ZM_SID_OPEN_SERVER_ACTIVITY_INFO).U16((uint)State.Shop.Activities.Count).U8((uint)list.Count);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (OsaActivity a in list)
            {
                w.U32(a.Main).U32(a.Osa).U8(1)
                    .U32((uint)(now - 86400)).U32((uint)(now + 30 * 86400)).U8(0).U8(a.PerDay ? 1u : 0u).U32(0).U32(0).U32(a.Sort)
                    .U32((uint)OsaTaken(role, a)).U32((uint)OsaCanTake(role, a)).I32(OsaValue(role, a))
                    .U8((uint)a.Rewards.Count);
                foreach (OsaReward r in a.Rewards)
                {
                    w.I32(r.Param1).I32(r.Param2).U8((uint)r.NeedVip);
                    if (r.NeedVip > 0) w.U8((uint)r.VipTimes);      // GameTcpServer.Arena.cs: the VIP level that multiplies the reward
                    w.U8(0).U8((uint)r.Items.Count)
                        .Each(r.Items, (x, i) => x.U32(i.Id).U16((uint)i.Count).U8((uint)i.Star));
                }
            }
            return w;
        }

        int OsaTaken(Role role, OsaActivity a)
        {
            int taken;
            return role.Shop.Taken.TryGetValue(a.Main, out taken) ? taken : 0;
        }

        /// <summary>The role's value in an activity: days logged in, seconds online today, VIP level.</summary>
        int OsaValue(Role role, OsaActivity a)
        {
            switch (a.Kind)
            {
                case "login_days": return role.Shop.LoginDays;
                case "online": return role.Shop.OnlineSeconds + (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - role.Shop.LoginAt);
                case "vip_level": return role.VipLevel;
                case "arena_score": return role.Arena.Score;    // GameTcpServer.Arena.cs
            }
            return 0;
        }

        /// <summary>The rewards the role has earned: a login-days reward per day logged in; the others when the value
        /// reaches the reward's first parameter.</summary>
        int OsaCanTake(Role role, OsaActivity a)
        {
            int value = OsaValue(role, a), flags = 0;
            for (int i = 0; i < a.Rewards.Count; i++)
                if (a.Kind == "login_days" ? i < value : value >= a.Rewards[i].Param1) flags |= 1 << i;
            return flags;
        }

        /// <summary>An activity's reward (cs_encode_packet.GetOsaReward: u16 BigOsaID, u16 reward index): earned and not
        /// yet taken, its items are given; the activity's new state, what changed and GET_REWARD_ANSWER (type 11: u32
        /// the BigOsaID, u32 the index, then the items). A refusal is the answer with error 5 (not earned or taken) or
        /// 272 (bag full).</summary>
        [Handles(Cid.ZM_CID_GET_OPEN_SERVER_ACTIVITY_PACKAGE)]
        void OnGetOsaReward(GameSession session, PacketReader request)
        {
            uint osa = request.U16();
            int index = request.U16();
            Role role = session.Role;
            if (role == null) return;
            OsaActivity a = State.Shop.Activities.FirstOrDefault(x => x.Osa == osa);
            int error = 0;
            if (a == null || index >= a.Rewards.Count || (OsaCanTake(role, a) & ~OsaTaken(role, a) & (1 << index)) == 0) error = ErrorNotExists;
            else if (FreeGrids(role) < a.Rewards[index].Items.Count) error = ErrorBagFull;
            if (error != 0)
            {
                session.Send(new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardTypeOsa).I32(error));
                return;
            }
            OsaReward reward = a.Rewards[index];
            int times = reward.NeedVip > 0 && role.VipLevel >= reward.NeedVip ? Math.Max(1, reward.VipTimes) : 1;
            List<OsaItem> items = reward.Items.Select(i => new OsaItem { Id = i.Id, Count = i.Count * times, Star = i.Star }).ToList();
            foreach (OsaItem i in items) Give(role, i.Id, i.Count);
            role.Shop.Taken[a.Main] = OsaTaken(role, a) | (1 << index);
            session.Send(OsaInfo(role, new[] { a }), RoleAttrPacket(role), BagPacket(role), RunestonePacket(role.Runestones, new int[0]),
                new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardTypeOsa).I32(0).U32(osa).I32(index)
                    .U8((uint)items.Count).Each(items, (w, i) => w.U32(i.Id).U32((uint)i.Count)).U8(0));
        }

        // ---------------------------------------------------------------- the daily gift's fashions

        /// <summary>The current task of each daily-gift fashion's task chain (u32 id, state) for the role's task list
        /// (TaskInfo): the chain's task the role is at, or its last one handed in.</summary>
        List<uint[]> FashionTasks(Role role)
        {
            List<uint[]> tasks = new List<uint[]>();
            foreach (FashionGift gift in State.Shop.FashionGifts)
            {
                FashionGiftState at = FashionGiftOf(role, gift);
                tasks.Add(new[] { gift.Tasks[Math.Min(at.Step, gift.Tasks.Count - 1)], at.State });
            }
            return tasks;
        }

        FashionGiftState FashionGiftOf(Role role, FashionGift gift)
        {
            FashionGiftState at;
            if (!role.Shop.FashionGifts.TryGetValue(gift.Fashion, out at))
            {
                // a fashion owned already has its chain behind it
                bool owned = role.Growth.Fashions.Any(f => f.Id == gift.Fashion && f.State == FashionOwned);
                at = owned ? new FashionGiftState { Step = gift.Tasks.Count - 1, State = FashionTaskHandedIn } : new FashionGiftState { State = FashionTaskShown };
                role.Shop.FashionGifts[gift.Fashion] = at;
            }
            return at;
        }

        /// <summary>A fashion task handed in (cs_encode_packet.TaskOperate, ZM_TASK_COMMAND.SUBMIT): when it is its chain's
        /// current task and done, the chain moves on; its last task gives the fashion (owned in growth's fashions). The
        /// answer: the task list, the fashions and GET_REWARD_ANSWER (type 37) with the fashion. A task of no chain: false
        /// (the main task's). Another command or a task not done: refused (RESULT_ANSWER, error 5).</summary>
        bool FashionTaskOperate(GameSession session, uint command, uint taskId)
        {
            Role role = session.Role;
            FashionGift gift = State.Shop.FashionGifts.FirstOrDefault(g => g.Tasks.Contains(taskId));
            if (gift == null) return false;
            FashionGiftState at = FashionGiftOf(role, gift);
            FashionState fashion = role.Growth.Fashions.FirstOrDefault(f => f.Id == gift.Fashion);
            if (command != TaskCommandSubmit || at.Step >= gift.Tasks.Count || gift.Tasks[at.Step] != taskId || at.State != FashionTaskDone)
            {
                session.Send(Refusal(Cid.ZM_CID_TASK_OPERATE, ErrorNotExists, command));
                return true;
            }
            List<PacketWriter> answer = new List<PacketWriter>();
            if (at.Step + 1 < gift.Tasks.Count)
            {
                at.Step++;
                at.State = FashionTaskUnderWay;
            }
            else
            {
                at.State = FashionTaskHandedIn;
                if (fashion == null)
                {
                    fashion = new FashionState { Index = role.Growth.Fashions.Count == 0 ? 0 : role.Growth.Fashions.Max(f => f.Index) + 1, Id = gift.Fashion };
                    role.Growth.Fashions.Add(fashion);
                }
                fashion.State = FashionOwned;
            }
            answer.Add(TaskInfo(role));
            answer.Add(FashionPacket(role));
            answer.Add(new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardTypeFashionTask).I32(0)
                .U8(at.State == FashionTaskHandedIn ? 1u : 0u).Each(at.State == FashionTaskHandedIn ? new[] { gift.Fashion } : new uint[0], (w, id) => w.U32(id).U32(1)).U8(0));
            session.Send(answer.ToArray());
            return true;
        }

        // ---------------------------------------------------------------- an equipment's details

        /// <summary>An equipment's details by its id (cs_encode_packet.GetEquipInfo: u8 command, u32 id, u8 stars):
        /// ZM_SID_GET_EVOLUTION_ANSWER (type 3 for command 0, an equipment as it is; 2 for an evolved one), u16 0, u8 1,
        /// the item's base record (u16 grid, u32 id, u32 count, u32 most, u8 type, u16 top level, u16 weight, u32
        /// diamonds, u32 combat power, u32 evolution, u32 quality, u8 god seal, u8 colour), u16 level, u16 skill combat
        /// power, u16 count of (u8 attribute, u32 value), u8 0 material attributes: the equipment's table row at level 1
        /// with the stars asked, as EquipRules computes an owned one. An id that is no equipment: error 5.</summary>
        [Handles(Cid.ZM_CID_GET_EQUIP_INFO)]
        void OnGetEquipInfo(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            uint id = request.U32();
            int stars = request.U8();
            uint type = command == 0 ? EquipInfoPlain : EquipInfoEvolved;
            EquipRule e = EquipRules.Item(id);
            if (e == null)
            {
                session.Send(new PacketWriter(Sid.ZM_SID_GET_EVOLUTION_ANSWER).U8(type).U16(ErrorNotExists));
                return;
            }
            int[] attrs = EquipRules.Attrs(new Item { Id = id, Stars = stars });
            List<int> shown = Enumerable.Range(0, EquipRules.AttrCombatPower).Where(i => attrs[i] != 0).ToList();
            session.Send(new PacketWriter(Sid.ZM_SID_GET_EVOLUTION_ANSWER).U8(type).U16(0).U8(1)
                .U16(0).U32(id).U32(1).U32(1).U8((uint)e.Slot).U16((uint)e.MaxLevel).U16(0).U32(0)
                .U32((uint)attrs[EquipRules.AttrCombatPower]).U32(e.EvolveTo).U32((uint)e.Color).U8((uint)e.GodSeal).U8((uint)e.Color)
                .U16(1).U16(0).U16((uint)shown.Count).Each(shown, (w, i) => w.U8((uint)i).U32((uint)attrs[i]))
                .U8(0));
        }

        // ---------------------------------------------------------------- paying

        /// <summary>ZM_SID_ROLE_BASEATTR of a role (the player's own at login and after a payment, another's in his details):
        /// name, u64 id, u16 career, u32 its horse, VIP level, what it charged, the session playing it (0 none), its arena
        /// rank, its guild and u16 place in it, its QQ membership.</summary>
        PacketWriter RoleBaseAttrPacket(GameSession session, Role role)
        {
            return new PacketWriter(Sid.ZM_SID_ROLE_BASEATTR).Str(role.Name).U64(role.Id).U16((uint)role.Career)
                .U32(State.Growth.Horses[role.Growth.HorseGrade].Id).I32(role.VipLevel).U32(role.RechargeRmb)
                .U32(session == null ? 0 : session.Id).I32(role.Arena.Rank).Str(GuildName(role)).U16((uint)GuildRank(role))
                .I32(QQMember(role.Shop.OpenId));
        }

        /// <summary>A payment the pay page took (the channel's SDK server reported it): the charge item it bought (by its
        /// product, else its price, else the ingots it asked for) goes to the role: the month card's ingots at once and
        /// its days, or the item's ingots with its bonus and, the first time, its first-charge bonus. What the role
        /// charged raises its VIP level. The role's session (when online) gets its base attributes, its attributes,
        /// the month card and the charge record. Returns why not ("" delivered).</summary>
        public string DeliverRecharge(int serverId, ulong roleId, string roleName, string product, string price, string ingots)
        {
            lock (Lock)
            {
                Role role = roleId != 0 ? State.FindRole(roleId) : State.Accounts.SelectMany(a => a.Roles).FirstOrDefault(r => r.Name == roleName);
                if (role == null) return "no such role";
                List<RechargeItem> items = State.Shop.Recharges;
                int index = -1;
                if (!string.IsNullOrEmpty(product)) index = items.FindIndex(r => r.AndroidId == product || r.AppleId == product);
                double yuan;
                if (index < 0 && double.TryParse(price, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out yuan))
                    index = items.FindIndex(r => Math.Abs(r.PriceFen - yuan * 100) < 0.5);
                uint asked;
                if (index < 0 && uint.TryParse(ingots, out asked))
                    index = items.FindIndex(r => (items.IndexOf(r) == 0 ? r.Instantly : r.Ingots) == asked);
                if (index < 0) return "no such charge item";

                RechargeItem item = items[index];
                RoleShop shop = role.Shop;
                bool monthCard = index == 0;
                uint gained;
                if (monthCard)
                {
                    gained = item.Instantly;
                    role.City.MonthCardDays += item.Ingots;
                }
                else
                {
                    gained = item.Ingots + item.Bonus + ((shop.RechargeMask & (1 << index)) == 0 ? item.FirstBonus : 0);
                }
                shop.RechargeMask |= 1 << index;
                role.Rmb += (int)gained;
                role.RechargeRmb += monthCard ? item.Instantly : item.Ingots;
                List<uint> levels = State.City.VipRecharge;
                while (role.VipLevel + 1 < levels.Count && role.RechargeRmb >= levels[role.VipLevel + 1]) role.VipLevel++;
                Log("[game] recharge: role " + role.Id + " bought " + item.Name + " for " + (item.PriceFen / 100.0) + " yuan: +" + gained + " ingots, VIP " + role.VipLevel);

                foreach (GameSession s in Sessions.Where(x => x.Role == role))
                {
                    List<PacketWriter> answer = new List<PacketWriter> { RoleBaseAttrPacket(s, role), RoleAttrPacket(role), PurchaseInfoPacket(role) };
                    if (monthCard) answer.Add(MonthCardInfo(role));
                    answer.Add(new PacketWriter(Sid.ZM_SID_CHARGE_RECORD_VAL).U32((uint)shop.RechargeMask));
                    s.Send(answer.ToArray());
                }
                return "";
            }
        }

        /// <summary>The QQ membership bought for an account (the platform's open id): the pay page tells it.</summary>
        public void OpenQQMembership(string openId, bool super)
        {
            lock (Lock) State.Shop.QQMembers[openId] = super ? 2 : 1;
        }

        /// <summary>QQVipType of an account's membership (0 none).</summary>
        int QQMember(string openId)
        {
            int type;
            return openId != null && State.Shop.QQMembers.TryGetValue(openId, out type) ? type : 0;
        }

        /// <summary>The platform's QQ membership of the player (cs_encode_packet.EncodePlatformVipQuery: the long string
        /// of the MSDK sign-in's tickets, JSON with its open_id): ZM_SID_PLATFORM_VIP, u32 QQVipType.</summary>
        [Handles(Cid.ZM_CID_PLATFORM_VIP_QUERY)]
        void OnPlatformVipQuery(GameSession session, PacketReader request)
        {
            string openId = "";
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(request.LongStr()))
                {
                    JsonElement e;
                    if (doc.RootElement.TryGetProperty("open_id", out e)) openId = e.GetString() ?? "";
                }
            }
            catch (JsonException) { }
            if (session.Role != null) session.Role.Shop.OpenId = openId;
            session.Send(new PacketWriter(Sid.ZM_SID_PLATFORM_VIP).U32((uint)QQMember(openId)));
        }
    }

    /// <summary>The shop's rules (GameState.Shop).</summary>
    public class ShopRules
    {
        /// <summary>The charge list: the month card first, then the ingots, in the order the client shows them.</summary>
        [JsonPropertyName("recharges")] public List<RechargeItem> Recharges { get; set; } = new List<RechargeItem>
        {
            new RechargeItem { Name = "月卡", AndroidId = "zm.monthcard", AppleId = "com.zm.monthcard", PriceFen = 2500, Ingots = 30, Bonus = 100, Instantly = 250, Recommend = 3 },
            new RechargeItem { Name = "60元宝", AndroidId = "zm.rmb60", AppleId = "com.zm.rmb60", PriceFen = 600, Ingots = 60, FirstBonus = 60, Recommend = 1 },
            new RechargeItem { Name = "300元宝", AndroidId = "zm.rmb300", AppleId = "com.zm.rmb300", PriceFen = 3000, Ingots = 300, Bonus = 30 },
            new RechargeItem { Name = "980元宝", AndroidId = "zm.rmb980", AppleId = "com.zm.rmb980", PriceFen = 9800, Ingots = 980, Bonus = 120, Recommend = 2 },
            new RechargeItem { Name = "App Store 60元宝", AppleId = "com.zm.rmb60b", PriceFen = 600, Ingots = 60, ShowState = 2 },
        };
        /// <summary>The equipment lottery: free draws a day, a draw's ingots after them and how many of those a day, a new
        /// batch's ingots; the draws between two star-dust rewards; the pool the batches and the lucky draws come from.</summary>
        [JsonPropertyName("free_draws_per_day")] public int FreeDrawsPerDay { get; set; } = 1;
        [JsonPropertyName("equip_draw_rmb")] public int EquipDrawRmb { get; set; } = 20;
        [JsonPropertyName("equip_draw_times")] public int EquipDrawTimes { get; set; } = 5;
        [JsonPropertyName("refresh_batch_rmb")] public int RefreshBatchRmb { get; set; } = 10;
        [JsonPropertyName("star_dust_every")] public int StarDustEvery { get; set; } = 10;
        [JsonPropertyName("lottery_pool")] public List<uint> LotteryPool { get; set; } = new List<uint>
            { 10001, 10004, 20001, 20002, 30001, 30002, 30005, 30006, 30008, 51001 };
        /// <summary>The lucky material's ten draws and the VIP's ten draws.</summary>
        [JsonPropertyName("ten_draw_rmb")] public int TenDrawRmb { get; set; } = 180;
        [JsonPropertyName("vip_ten_draw_rmb")] public int VipTenDrawRmb { get; set; } = 280;
        /// <summary>The mall's goods (by ZM_PURCHASE_COMMAND): ingots and what one purchase gives; the times a day are the
        /// VIP level's (GameState.City.VipCounts).</summary>
        [JsonPropertyName("mall")] public List<MallGoods> Mall { get; set; } = new List<MallGoods>
        {
            new MallGoods { Command = 0, Rmb = 50, Count = 120 }, new MallGoods { Command = 1, Rmb = 10, Count = 10000 },
            new MallGoods { Command = 2, Rmb = 20, Count = 5 },
            new MallGoods { Command = 4, Rmb = 10, Count = 5 }, new MallGoods { Command = 5, Rmb = 20, Count = 5 },
            new MallGoods { Command = 6, Rmb = 50, Count = 5 }, new MallGoods { Command = 7, Rmb = 100, Count = 5 },
            new MallGoods { Command = 8, Rmb = 10, Count = 10 }, new MallGoods { Command = 9, Rmb = 20, Count = 10 },
            new MallGoods { Command = 10, Rmb = 40, Count = 10 }, new MallGoods { Command = 11, Rmb = 80, Count = 10 },
            new MallGoods { Command = 12, Rmb = 160, Count = 10 },
            new MallGoods { Command = 13, Rmb = 20, Count = 5 }, new MallGoods { Command = 14, Rmb = 20, Count = 5 },
        };
        /// <summary>The runestone lottery: free draws a day and ingots of a single and a ten draw, the stones it gives,
        /// the runestone bag's grids.</summary>
        [JsonPropertyName("rune_one_free")] public int RuneOneFree { get; set; } = 1;
        [JsonPropertyName("rune_one_rmb")] public int RuneOneRmb { get; set; } = 50;
        [JsonPropertyName("rune_ten_free")] public int RuneTenFree { get; set; } = 0;
        [JsonPropertyName("rune_ten_rmb")] public int RuneTenRmb { get; set; } = 450;
        [JsonPropertyName("runestone_pool")] public List<uint> RunestonePool { get; set; } = new List<uint> { 60001, 60002 };
        [JsonPropertyName("runestone_grids")] public int RunestoneGrids { get; set; } = 50;
        /// <summary>The activities (open-server activities) every role sees, with their rewards.</summary>
        [JsonPropertyName("activities")] public List<OsaActivity> Activities { get; set; } = new List<OsaActivity>
        {
            new OsaActivity { Main = 1901, Osa = 19, Kind = "login_days", Sort = 1, Rewards = Enumerable.Range(1, 7).Select(d => new OsaReward
                { Param1 = d, Items = new List<OsaItem> { d % 3 == 0 ? new OsaItem { Id = 1001, Count = 20 * d } :
                    d == 7 ? new OsaItem { Id = 10002 } : new OsaItem { Id = 1000, Count = 1000 * d } } }).ToList() },
            new OsaActivity { Main = 101, Osa = 1, Kind = "online", Sort = 2, PerDay = true, Rewards = new List<OsaReward>
            {
                new OsaReward { Param1 = 600, Items = new List<OsaItem> { new OsaItem { Id = 1000, Count = 2000 } } },
                new OsaReward { Param1 = 1800, Items = new List<OsaItem> { new OsaItem { Id = 1004, Count = 30 }, new OsaItem { Id = 30001, Count = 2 } } },
                new OsaReward { Param1 = 3600, Items = new List<OsaItem> { new OsaItem { Id = 10004, Star = 1 } } },
            } },
        };
        /// <summary>The daily gift's fashions: each fashion and the chain of fashion tasks (the client's dbc_task_fashion_N
        /// ids) that gives it.</summary>
        [JsonPropertyName("fashion_gifts")] public List<FashionGift> FashionGifts { get; set; } = new List<FashionGift>
        {
            new FashionGift { Fashion = 50001, Tasks = new List<uint> { 65536, 65537 } },
            new FashionGift { Fashion = 50002, Tasks = new List<uint> { 131072 } },
        };
        /// <summary>The QQ memberships bought (open id → QQVipType), told by the pay page.</summary>
        [JsonIgnore] public Dictionary<string, int> QQMembers = new Dictionary<string, int>();
    }

    /// <summary>A daily-gift fashion and its task chain.</summary>
    public class FashionGift
    {
        [JsonPropertyName("fashion")] public uint Fashion { get; set; }
        [JsonPropertyName("tasks")] public List<uint> Tasks { get; set; } = new List<uint>();
    }

    /// <summary>A role's place in a daily-gift fashion's task chain: the task (index in the chain) and its ZM_TASK_STATE.</summary>
    public class FashionGiftState
    {
        [JsonPropertyName("step")] public int Step { get; set; }
        [JsonPropertyName("state")] public uint State { get; set; } = 1;
    }

    /// <summary>A charge item (cs_game_recharge).</summary>
    public class RechargeItem
    {
        [JsonPropertyName("name")] public string Name { get; set; } = "";
        [JsonPropertyName("android_id")] public string AndroidId { get; set; } = "";
        [JsonPropertyName("apple_id")] public string AppleId { get; set; } = "";
        [JsonPropertyName("prefab")] public string Prefab { get; set; } = "";
        [JsonPropertyName("model")] public string Model { get; set; } = "";
        /// <summary>The price in fen; the ingots it gives (the month card: its days), its bonus (the month card: a day's
        /// ingots), the month card's ingots at once, the first charge's bonus.</summary>
        [JsonPropertyName("price_fen")] public uint PriceFen { get; set; }
        [JsonPropertyName("ingots")] public uint Ingots { get; set; }
        [JsonPropertyName("bonus")] public uint Bonus { get; set; }
        [JsonPropertyName("instantly")] public uint Instantly { get; set; }
        [JsonPropertyName("first_bonus")] public uint FirstBonus { get; set; }
        /// <summary>RECHARGE_SHOW_STATE: 0 every device, 1 Android, 2 iOS; the recommendation mark (1 first charge, 2 always, 3 month card).</summary>
        [JsonPropertyName("show_state")] public uint ShowState { get; set; }
        [JsonPropertyName("recommend")] public uint Recommend { get; set; }
    }

    /// <summary>Goods of the mall (a purchase command): its ingots and what one purchase gives.</summary>
    public class MallGoods
    {
        [JsonPropertyName("command")] public uint Command { get; set; }
        [JsonPropertyName("rmb")] public int Rmb { get; set; }
        [JsonPropertyName("count")] public int Count { get; set; }
    }

    /// <summary>An activity: its main activity id, its BigOsaID, what the role's value in it is ("login_days", "online"
    /// seconds today, "vip_level"), whether it starts over daily, its sort, its rewards.</summary>
    public class OsaActivity
    {
        [JsonPropertyName("main")] public uint Main { get; set; }
        [JsonPropertyName("osa")] public uint Osa { get; set; }
        [JsonPropertyName("kind")] public string Kind { get; set; } = "";
        [JsonPropertyName("per_day")] public bool PerDay { get; set; }
        [JsonPropertyName("sort")] public uint Sort { get; set; }
        [JsonPropertyName("rewards")] public List<OsaReward> Rewards { get; set; } = new List<OsaReward>();
    }

    public class OsaReward
    {
        [JsonPropertyName("param1")] public int Param1 { get; set; }
        [JsonPropertyName("param2")] public int Param2 { get; set; }
        /// <summary>The VIP level from which the reward is multiplied by VipTimes (0: none; GameTcpServer.Arena.cs).</summary>
        [JsonPropertyName("need_vip")] public int NeedVip { get; set; }
        [JsonPropertyName("vip_times")] public int VipTimes { get; set; } = 1;
        [JsonPropertyName("items")] public List<OsaItem> Items { get; set; } = new List<OsaItem>();
    }

    public class OsaItem
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("count")] public int Count { get; set; } = 1;
        [JsonPropertyName("star")] public int Star { get; set; }
    }

    /// <summary>A role's shop state (Role.Shop).</summary>
    public class RoleShop
    {
        /// <summary>The equipment lottery's batch of ten and the cards drawn from it; today's free and ingot draws;
        /// draws left to the star dust; whether the ten draws were had (their first time is special).</summary>
        [JsonPropertyName("batch")] public List<uint> Batch { get; set; } = new List<uint>();
        [JsonPropertyName("got")] public List<bool> Got { get; set; } = new List<bool>();
        [JsonPropertyName("draws_to_star_dust")] public int DrawsToStarDust { get; set; } = 10;
        [JsonPropertyName("ten_drawn")] public bool TenDrawn { get; set; }
        [JsonPropertyName("vip_ten_drawn")] public bool VipTenDrawn { get; set; }
        /// <summary>The charge items bought once (bit per item: their first-charge bonus is spent).</summary>
        [JsonPropertyName("recharge_mask")] public int RechargeMask { get; set; }
        /// <summary>Days logged in (the login-days activity) and the last such day (local days since 1970).</summary>
        [JsonPropertyName("login_days")] public int LoginDays { get; set; }
        [JsonPropertyName("login_day")] public long LoginDay { get; set; } = -1;
        /// <summary>Seconds online today before this login; activity rewards taken (main activity → bit per reward).</summary>
        [JsonPropertyName("online_seconds")] public int OnlineSeconds { get; set; }
        [JsonPropertyName("taken")] public Dictionary<uint, int> Taken { get; set; } = new Dictionary<uint, int>();
        /// <summary>The daily-gift fashions' task chains (by fashion).</summary>
        [JsonPropertyName("fashion_gifts")] public Dictionary<uint, FashionGiftState> FashionGifts { get; set; } = new Dictionary<uint, FashionGiftState>();
        /// <summary>Arena coupons, search and escort tokens bought.</summary>
        [JsonPropertyName("arena_coupons")] public int ArenaCoupons { get; set; }
        [JsonPropertyName("search_tokens")] public int SearchTokens { get; set; }
        [JsonPropertyName("escort_tokens")] public int EscortTokens { get; set; }
        /// <summary>The platform account (MSDK open id) the role's player queried its QQ membership with.</summary>
        [JsonIgnore] public string OpenId;
        /// <summary>Today (local days since 1970): free and ingot draws, mall purchases by command, runestone draws.</summary>
        [JsonIgnore] public long Day = -1;
        [JsonIgnore] public int FreeDraws;
        [JsonIgnore] public int IngotDraws;
        [JsonIgnore] public Dictionary<uint, int> Bought = new Dictionary<uint, int>();
        [JsonIgnore] public int RuneOneDraws;
        [JsonIgnore] public int RuneTenDraws;
        /// <summary>When the role logged in (UTC seconds).</summary>
        [JsonIgnore] public long LoginAt;
    }
}
