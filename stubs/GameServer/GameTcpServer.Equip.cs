// Plain stand-in for the game's servers: equipment. A role's equipment is in its bag (Role.Items) or worn (one
// item per slot, RoleEquip.Worn); its materials (exp potions, ores, star stones) are counted apart by the
// client's material index (RoleEquip.Materials), its fragments are Role.City.Fragments. At login the role's
// worn equipment, the items' battle attributes, the suits, the materials and a decomposition under way come
// with its sync. The server answers: wearing and taking off (ZM_CID_PACKAGE_OBJECT_USE), levelling up with exp
// potions and its preview (ZM_CID_EQUIP_LEVELUP), evolving and its preview (ZM_CID_EQUIP_EVOLUTION), stars
// (ZM_CID_EQUIP_STAR_UP), placing evolve materials (ZM_CID_INLAY), making a material of others
// (ZM_CID_MATERIAL_MAKE), selling materials (ZM_CID_ITEM_SELL), composing fragments (ZM_CID_EQUIP_COMPOSE;
// universal fragments from a VIP level), decomposing into fragments with the card game
// (ZM_CID_EQUIP_DECOMPOSE_OPERATE) and inlaying runestones (ZM_CID_GOD_SEAL_OPERATE 0 and 4). What the items are
// (slot, colour, levels, attributes, evolution, materials) is EquipRules: the same rows as the client's tables.
// Every packet is written in the order the client's decoder reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_PACKAGE_TYPE: the bag, worn equipment, the material store.</summary>
        const uint PackageBag = 0, PackageWorn = 100, PackageMaterial = 111;
        /// <summary>Errors of the equipment requests (ZM_SERVER_ERROR): not there, VIP level, coins, ingots, bag full.</summary>
        const int EquipErrorNotExists = 5, EquipErrorVip = 58, EquipErrorMoney = 258, EquipErrorRmb = 259, EquipErrorBagFull = 272;
        /// <summary>RunestoneOperateType of the equipment: inlay, remove; RuneStoneErrorCode 1: no such equipment (3 no
        /// such stone and 6 not inlaid are GameTcpServer.Growth.cs's RuneErrorNoStone and RuneErrorNotInlaid).</summary>
        const uint RunestoneInlay = 0, RunestoneRemove = 4;
        const int RuneErrorEquip = 1;
        /// <summary>ZM_SID_GET_EVOLUTION_ANSWER types: evolution preview, level-up preview, star up.</summary>
        const uint EvolutionPreview = 0, LevelPreview = 1, StarUpAnswer = 5;
        /// <summary>ZM_EQUIP_DECOMPOSE_COMMAND: decompose, change cards, take the fragments.</summary>
        const uint DecomposeStart = 0, DecomposeCards = 1, DecomposeTake = 2;
        /// <summary>A card combination the cards make none of (the client highlights none).</summary>
        const int NoCardComb = 0xFFFF;

        readonly Random mEquipRandom = new Random();

        // ================================================================ the sync

        /// <summary>The equipment part of a role's sync at login.</summary>
        List<PacketWriter> EquipSync(GameSession session, Role role)
        {
            RoleEquip e = role.Equip;
            List<PacketWriter> sync = new List<PacketWriter> { WornPacket(role, Enumerable.Range(0, EquipRules.Slots)) };
            sync.AddRange(role.Items.Where(i => EquipRules.Item(i.Id) != null).Select(i => ItemAttrPacket(role, PackageBag, i)));
            sync.AddRange(e.Worn.Select(i => ItemAttrPacket(role, PackageWorn, i)));
            sync.Add(RoleBattleAttrPacket(role));
            sync.Add(EquipSetPacket());
            sync.Add(MaterialPacket(role, Enumerable.Range(0, EquipRules.Materials.Count)));
            if (e.Decompose != null) sync.Add(DecomposePacket(e));
            sync.Add(ArenaInfoPacket(role));
            return sync;
        }

        /// <summary>ZM_SID_ARENA_INFO as the equipment panel reads it at login (the arena's holy item shows for last
        /// season's first): u16 points, u16 ranking, u16 last season's, u16 best, u8 reward open, u32 coins, u32 medals,
        /// u8 0 (no opponents listed); the role is unranked.</summary>
        PacketWriter ArenaInfoPacket(Role role)
        {
            return ArenaInfo(role);     // GameTcpServer.Arena.cs
        }

        /// <summary>ZM_SID_PACKET_CHAR_EQUIP: u32 count, the slots, the worn items' records (id 0: the slot is empty).</summary>
        PacketWriter WornPacket(Role role, IEnumerable<int> slots)
        {
            List<int> list = slots.ToList();
            return new PacketWriter(Sid.ZM_SID_PACKET_CHAR_EQUIP).I32(list.Count).Each(list, (w, s) => w.I32(s))
                .Each(list, (w, s) => WriteItem(w, Worn(role, s) ?? new Item { Index = s }));
        }

        /// <summary>ZM_SID_PACKAGE_ITEM of some grids: the bag's size, the grids and their records (id 0: empty now).</summary>
        PacketWriter BagGridsPacket(Role role, IEnumerable<int> grids)
        {
            List<int> list = grids.ToList();
            return new PacketWriter(Sid.ZM_SID_PACKAGE_ITEM)
                .I32(State.BagMaxGrids).I32(role.BagGrids > 0 ? role.BagGrids : State.BagGrids)
                .I32(list.Count).Each(list, (w, g) => w.I32(g))
                .Each(list, (w, g) => WriteItem(w, role.Items.FirstOrDefault(i => i.Index == g) ?? new Item { Index = g }));
        }

        /// <summary>ZM_SID_PACKET_BATTLE_ATTR of an equipment (package 0 bag, 100 worn): its attributes, those it has
        /// once evolved (the next step) and its combat power.</summary>
        PacketWriter ItemAttrPacket(Role role, uint package, Item item)
        {
            EquipRule rule = EquipRules.Item(item.Id);
            int[] attrs = EquipRules.Attrs(item);
            int[] next = rule != null && rule.EvolveTo != 0 ? EquipRules.Attrs(new Item { Id = rule.EvolveTo, Level = item.Level, Stars = item.Stars }) : new int[EquipRules.AttrCount];
            return new PacketWriter(Sid.ZM_SID_PACKET_BATTLE_ATTR).U32(package).I32(item.Index)
                .Each(attrs, (w, a) => w.I32(a)).Each(next, (w, a) => w.I32(a)).I32(attrs[EquipRules.AttrCombatPower]);
        }

        /// <summary>The role's battle attributes (ZM_SID_PACKET_CHAR_BASE_BATTLE_ATTR, package 3): its career's at
        /// its level, its worn equipment's and the runestones inlaid in them; the combat power their sum.</summary>
        PacketWriter RoleBattleAttrPacket(Role role)
        {
            int[] attrs = RoleBattleAttrs(role);
            return new PacketWriter(Sid.ZM_SID_PACKET_CHAR_BASE_BATTLE_ATTR).U32(3).I32(0)
                .Each(attrs, (w, a) => w.I32(a)).Each(new int[EquipRules.AttrCount], (w, a) => w.I32(a)).I32(attrs[EquipRules.AttrCombatPower]);
        }

        int[] RoleBattleAttrs(Role role)
        {
            int[] attrs = new int[EquipRules.AttrCount];
            FightCareer career = CareerOf(role);
            for (int i = 0; i < career.Attrs.Length && i < EquipRules.AttrCombatPower; i++)
                attrs[i] = career.Attrs[i] + (i < career.AttrsPerLevel.Length ? career.AttrsPerLevel[i] * (role.Level - 1) : 0);
            foreach (Item item in role.Equip.Worn)
            {
                int[] a = EquipRules.Attrs(item);
                for (int i = 0; i < EquipRules.AttrCombatPower; i++) attrs[i] += a[i];
                Runestone stone = InlaidStone(role, item);
                if (stone != null)
                    foreach (List<int> sa in stone.Attrs)
                        if (sa[0] < EquipRules.AttrCombatPower) attrs[sa[0]] += sa[1];
            }
            attrs[EquipRules.AttrCombatPower] = EquipRules.CombatPower(attrs);
            return attrs;
        }

        /// <summary>ZM_SID_PACKET_CHAR_EQUIP_SET: per suit (1-4) its attribute bonus and passive skill.</summary>
        static PacketWriter EquipSetPacket()
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_PACKET_CHAR_EQUIP_SET);
            foreach (SuitRule suit in EquipRules.Suits)
            {
                int[] attrs = new int[EquipRules.AttrCount];
                foreach (int[] a in suit.Attrs) attrs[a[0]] = a[1];
                w.Each(attrs, (x, a) => x.I32(a)).U32(suit.Skill);
            }
            return w;
        }

        /// <summary>ZM_SID_EQUIP_MATERIAL: u8 count, then per material u8 index, u16 count, u32 the fragments decomposing
        /// it gives at most.</summary>
        static PacketWriter MaterialPacket(Role role, IEnumerable<int> indexes)
        {
            List<int> list = indexes.ToList();
            return new PacketWriter(Sid.ZM_SID_EQUIP_MATERIAL).U8((uint)list.Count)
                .Each(list, (w, i) => w.U8((uint)i).U16((uint)role.Equip.MaterialCount(i)).U32((uint)EquipRules.Materials[i].DecomposeNum));
        }

        /// <summary>ZM_SID_PACKAGE_EQUIP_FRAGMENT of some fragments: u16 count, u8 universal first, (u16 index, u32 count).</summary>
        static PacketWriter FragmentPacket(Role role, IEnumerable<int> indexes)
        {
            List<int> list = indexes.ToList();
            return new PacketWriter(Sid.ZM_SID_PACKAGE_EQUIP_FRAGMENT).U16((uint)list.Count).U8(0)
                .Each(list, (w, i) => w.U16((uint)i).U32((uint)Fragments(role, i)));
        }

        /// <summary>ZM_SID_OPERATE_ANSWER: u16 request, u32 error, then (but for MATERIAL_MAKE) the source and target
        /// (u16 package, u16 index each), the fragments a composition took or the coins a sale gave.</summary>
        static PacketWriter OperateAnswer(Cid request, int error, uint srcPackage = 0, int srcIndex = 0, uint dstPackage = 0, int dstIndex = 0, int extra = 0)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_OPERATE_ANSWER).U16((uint)request).I32(error);
            if (request == Cid.ZM_CID_MATERIAL_MAKE) return w;
            w.U16(srcPackage).U16((uint)srcIndex).U16(dstPackage).U16((uint)dstIndex);
            if (request == Cid.ZM_CID_EQUIP_COMPOSE) w.U16((uint)extra);
            if (request == Cid.ZM_CID_ITEM_SELL) w.I32(extra);
            return w;
        }

        /// <summary>ZM_SID_GET_EVOLUTION_ANSWER: u8 type, u16 error, then u8 whether an item follows (its base record,
        /// u16 level, u16 skill power, u16 count of (u8 attribute, u32 value)) and u8 0 (no material attributes).</summary>
        static PacketWriter EvolutionAnswer(uint type, int error, Item shown = null)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_GET_EVOLUTION_ANSWER).U8(type).U16((uint)error);
            if (error != 0) return w;
            EquipRule rule = shown == null ? null : EquipRules.Item(shown.Id);
            if (rule == null) return w.U8(0).U8(0);
            int[] attrs = EquipRules.Attrs(shown);
            List<int> set = Enumerable.Range(0, EquipRules.AttrCount).Where(a => attrs[a] != 0).ToList();
            return w.U8(1)
                .U16((uint)shown.Index).U32(shown.Id).I32(1).I32(1).U8((uint)rule.Slot).U16((uint)rule.MaxLevel).U16(0)
                .U32(0).I32(attrs[EquipRules.AttrCombatPower]).U32(rule.EvolveTo).U32((uint)rule.Color).U8((uint)rule.GodSeal).U8((uint)rule.Color)
                .U16((uint)shown.Level).U16(0).U16((uint)set.Count).Each(set, (x, a) => x.U8((uint)a).I32(attrs[a]))
                .U8(0);
        }

        /// <summary>ZM_SID_EQUIP_DECOMPOSE: u16 state (0 none, 1 cards dealt), u16 current and next chance, u16 the
        /// ingots changing cards costs, u16 the cards' combination (dbc_card row), 5 u8 cards, u16 fragment chance.</summary>
        static PacketWriter DecomposePacket(RoleEquip e)
        {
            EquipDecompose d = e.Decompose;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_EQUIP_DECOMPOSE).U16(d == null ? 0u : 1u).U16(0).U16(0)
                .U16((uint)EquipRules.CardRmb).U16(d == null ? NoCardComb : (uint)EquipRules.CardComb(d.Cards));
            for (int i = 0; i < 5; i++) w.U8(d == null ? 0u : (uint)d.Cards[i]);
            return w.U16(0);
        }

        /// <summary>ZM_SID_EQUIP_DECOMPOSE_ANSWER: u8 command, u16 error, and for taken fragments u16 fragment index,
        /// u16 count, u16 next chance.</summary>
        static PacketWriter DecomposeAnswer(uint command, int error, int fragment = 0, int count = 0)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_EQUIP_DECOMPOSE_ANSWER).U8(command).U16((uint)error);
            if (command == DecomposeTake && error == 0) w.U16((uint)fragment).U16((uint)count).U16(0);
            return w;
        }

        // ================================================================ the role's equipment

        static Item Worn(Role role, int slot) { return role.Equip.Worn.FirstOrDefault(i => i.Index == slot); }

        /// <summary>The equipment a request names: in the bag (package 0) or worn (100).</summary>
        static Item EquipmentAt(Role role, uint package, int index)
        {
            Item item = package == PackageWorn ? Worn(role, index) : package == PackageBag ? role.Items.FirstOrDefault(i => i.Index == index) : null;
            return item != null && EquipRules.Item(item.Id) != null ? item : null;
        }

        static int Fragments(Role role, int index)
        {
            return index >= 0 && index < role.City.Fragments.Count ? role.City.Fragments[index] : 0;
        }

        static void AddFragments(Role role, int index, int count)
        {
            while (role.City.Fragments.Count <= index) role.City.Fragments.Add(0);
            role.City.Fragments[index] += count;
        }

        int FreeBagGrid(Role role)
        {
            int grids = role.BagGrids > 0 ? role.BagGrids : State.BagGrids;
            return Enumerable.Range(0, grids).Where(g => !role.Items.Any(i => i.Index == g)).DefaultIfEmpty(-1).First();
        }

        static Runestone InlaidStone(Role role, Item item)
        {
            return item.Runestone > 0 ? role.Runestones.FirstOrDefault(s => s.Index == item.Runestone - 1) : null;
        }

        /// <summary>The suit level: every slot wears a god-seal equipment whose colour reaches the suit (colour + 1).</summary>
        public static int EquipSetLevel(Role role)
        {
            int level = EquipRules.Suits.Count;
            for (int slot = 0; slot < EquipRules.Slots; slot++)
            {
                Item item = Worn(role, slot);
                EquipRule rule = item == null ? null : EquipRules.Item(item.Id);
                level = Math.Min(level, rule == null || rule.GodSeal == 0 ? 0 : rule.Color + 1);
            }
            return level;
        }

        /// <summary>An equipment's record and attributes after it changed, and the role's attributes when it is worn.</summary>
        List<PacketWriter> ItemChanged(Role role, uint package, Item item)
        {
            List<PacketWriter> answer = new List<PacketWriter>
            {
                package == PackageWorn ? WornPacket(role, new[] { item.Index }) : BagGridsPacket(role, new[] { item.Index }),
                ItemAttrPacket(role, package, item),
            };
            if (package == PackageWorn) answer.Add(RoleBattleAttrPacket(role));
            return answer;
        }

        // ================================================================ quest equipment

        /// <summary>Handing in a main task (GameTcpServer.City.cs OnTaskOperate) after its coins were given: the
        /// equipment the task gives (EquipRules.TaskEquipment) goes to a free grid of the bag, then
        /// ZM_SID_GET_REWARD_ANSWER of the main task (u8 9, u32 0, u32 skill, u32 skill, u32 mount, the function
        /// opened: none; u8 count of (u32 item, u32 count): the coins; u8 count of (u32 item, u32 count, u16 grid):
        /// the equipment, which the client shows in equip_quest_gain).</summary>
        List<PacketWriter> MainTaskReward(Role role, int progress, uint coinItem, uint coins)
        {
            List<PacketWriter> answer = new List<PacketWriter>();
            uint id;
            int grid = EquipRules.TaskEquipment.TryGetValue(progress, out id) ? FreeBagGrid(role) : -1;
            if (grid >= 0)
            {
                Item item = new Item { Index = grid, Id = id };
                role.Items.Add(item);
                answer.Add(BagGridsPacket(role, new[] { grid }));
                answer.Add(ItemAttrPacket(role, PackageBag, item));
            }
            answer.Add(new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardTypeMainTask).I32(0).U32(0).U32(0).U32(0).Str("")
                .U8(1).U32(coinItem).U32(coins)
                .U8(grid >= 0 ? 1u : 0u).Each(grid >= 0 ? new[] { grid } : new int[0], (w, g) => w.U32(id).U32(1).U16((uint)g)));
            return answer;
        }

        // ================================================================ wearing

        /// <summary>Use a bag item (cs_encode_packet.PackageObjectUse: u16 package, u16 index, u16 and u16 unused): an
        /// equipment of the bag (0) is worn in its slot, the one worn there goes to its grid; one worn (100) goes to
        /// the first free grid. The bag's grid (its record; one bag update, as the change panel closes on it), the slot
        /// and its attributes, the role's attributes, the suit level, then OPERATE_ANSWER.</summary>
        [Handles(Cid.ZM_CID_PACKAGE_OBJECT_USE)]
        void OnPackageObjectUse(GameSession session, PacketReader request)
        {
            uint package = request.U16();
            int index = request.U16();
            request.U16();
            request.U16();
            Role role = session.Role;
            if (role == null) return;
            Item item = EquipmentAt(role, package, index);
            EquipRule rule = item == null ? null : EquipRules.Item(item.Id);
            int error = 0, grid = index, slot = rule == null ? 0 : rule.Slot;
            if (rule == null || (package == PackageBag && rule.Career >= 0 && rule.Career != role.Career)) error = EquipErrorNotExists;
            else if (package == PackageWorn && (grid = FreeBagGrid(role)) < 0) error = EquipErrorBagFull;
            if (error != 0)
            {
                session.Send(OperateAnswer(Cid.ZM_CID_PACKAGE_OBJECT_USE, error, package, index));
                return;
            }

            List<PacketWriter> answer = new List<PacketWriter>();
            if (package == PackageBag)
            {
                Item old = Worn(role, slot);
                role.Items.Remove(item);
                role.Equip.Worn.Remove(old);
                item.Index = slot;
                role.Equip.Worn.Add(item);
                if (old != null)
                {
                    old.Index = grid;
                    role.Items.Add(old);
                }
                answer.Add(BagGridsPacket(role, new[] { grid }));
            }
            else
            {
                role.Equip.Worn.Remove(item);
                item.Index = grid;
                role.Items.Add(item);
                answer.Add(BagGridsPacket(role, new[] { grid }));
            }
            answer.Add(WornPacket(role, new[] { slot }));
            if (Worn(role, slot) != null) answer.Add(ItemAttrPacket(role, PackageWorn, Worn(role, slot)));
            answer.Add(RoleBattleAttrPacket(role));
            answer.Add(CharPacket(role));
            answer.Add(OperateAnswer(Cid.ZM_CID_PACKAGE_OBJECT_USE, 0, package, index, package == PackageBag ? PackageWorn : PackageBag, package == PackageBag ? slot : grid));
            session.Send(answer.ToArray());
        }

        // ================================================================ levelling up

        /// <summary>Level up an equipment of the bag (0) or worn (100) with exp potions (the rest of
        /// cs_encode_packet.EncodePacketItemUpgrade: u16 index, u8 0 do it / 1 preview, u32 count, then u8 material
        /// index, u16 count). The exp goes up to the top level's; the coins are exp × EquipRules.ExpMoney. A preview
        /// answers the level and attributes it would reach (GET_EVOLUTION_ANSWER 1), doing it the materials, coins,
        /// the equipment and EQUIP_LEVELUP_ANSWER.</summary>
        [SubHandles(Cid.ZM_CID_EQUIP_LEVELUP, PackageBag)]
        void OnEquipLevelupBag(GameSession session, PacketReader request) { EquipLevelup(session, request, PackageBag); }

        [SubHandles(Cid.ZM_CID_EQUIP_LEVELUP, PackageWorn)]
        void OnEquipLevelupWorn(GameSession session, PacketReader request) { EquipLevelup(session, request, PackageWorn); }

        void EquipLevelup(GameSession session, PacketReader request, uint package)
        {
            int index = request.U16();
            bool preview = request.U8() == 1;
            int count = (int)request.U32();
            Dictionary<int, int> materials = new Dictionary<int, int>();
            for (int i = 0; i < count; i++)
            {
                int material = request.U8();
                int num = request.U16();
                materials[material] = (materials.ContainsKey(material) ? materials[material] : 0) + num;
            }
            Role role = session.Role;
            Item item = EquipmentAt(role, package, index);
            EquipRule rule = item == null ? null : EquipRules.Item(item.Id);
            int exp = materials.Sum(m => m.Key >= 0 && m.Key < EquipRules.Materials.Count ? EquipRules.Materials[m.Key].Exp * m.Value : 0);
            int error = 0;
            if (rule == null || materials.Count == 0) error = EquipErrorNotExists;
            else if (materials.Any(m => m.Value < 0 || role.Equip.MaterialCount(m.Key) < m.Value)) error = EquipErrorNotExists;
            int had = item == null ? 0 : EquipRules.ExpOf(item);
            int gained = rule == null ? 0 : Math.Min(exp, Math.Max(0, EquipRules.ExpToLevel(rule.MaxLevel) - had));
            uint money = (uint)(gained * EquipRules.ExpMoney);
            if (error == 0 && !preview && money > role.Money) error = EquipErrorMoney;
            if (preview)
            {
                Item shown = error != 0 ? null : new Item { Index = index, Id = item.Id, Exp = had + gained, Stars = item.Stars, Placed = item.Placed };
                if (shown != null) shown.Level = EquipRules.LevelOf(rule, shown.Exp);
                session.Send(EvolutionAnswer(LevelPreview, error, shown));
                return;
            }
            if (error != 0)
            {
                session.Send(new PacketWriter(Sid.ZM_SID_EQUIP_LEVELUP_ANSWER).U16((uint)error).U16(package).U16((uint)index).U8(0).U8(0));
                return;
            }
            foreach (KeyValuePair<int, int> m in materials) role.Equip.AddMaterial(m.Key, -m.Value);
            role.Money -= money;
            item.Exp = had + gained;
            item.Level = EquipRules.LevelOf(rule, item.Exp);
            List<PacketWriter> answer = new List<PacketWriter> { MaterialPacket(role, materials.Keys), RoleAttrPacket(role) };
            answer.AddRange(ItemChanged(role, package, item));
            answer.Add(new PacketWriter(Sid.ZM_SID_EQUIP_LEVELUP_ANSWER).U16(0).U16(package).U16((uint)index).U8(0).U8(0));
            session.Send(answer.ToArray());
        }


        // ================================================================ evolving, stars, evolve materials

        /// <summary>Evolve an equipment (cs_encode_packet.EncodePacketItemEvolve: u16 package, u16 index, u8 1 preview
        /// / 0 evolve): the preview shows what it evolves into (GET_EVOLUTION_ANSWER 0); evolving needs every evolve
        /// material placed: it becomes the next equipment, its materials to place start over (a weapon's evolution is the
        /// smith's main task done), then OPERATE_ANSWER.</summary>
        [Handles(Cid.ZM_CID_EQUIP_EVOLUTION)]
        void OnEquipEvolution(GameSession session, PacketReader request)
        {
            uint package = request.U16();
            int index = request.U16();
            bool preview = request.U8() == 1;
            Role role = session.Role;
            if (role == null) return;
            Item item = EquipmentAt(role, package, index);
            EquipRule rule = item == null ? null : EquipRules.Item(item.Id);
            if (preview)
            {
                Item next = rule == null || rule.EvolveTo == 0 ? null : new Item { Index = index, Id = rule.EvolveTo, Level = item.Level, Exp = item.Exp, Stars = item.Stars };
                session.Send(EvolutionAnswer(EvolutionPreview, rule == null ? EquipErrorNotExists : 0, next));
                return;
            }
            int placedAll = rule == null ? 0 : (1 << rule.Materials.Count) - 1;
            if (rule == null || rule.EvolveTo == 0 || (item.Placed & placedAll) != placedAll)
            {
                session.Send(OperateAnswer(Cid.ZM_CID_EQUIP_EVOLUTION, EquipErrorNotExists, package, index, package, index));
                return;
            }
            item.Id = rule.EvolveTo;
            item.Placed = 0;
            item.Level = Math.Min(item.Level, EquipRules.Item(item.Id).MaxLevel);
            List<PacketWriter> answer = ItemChanged(role, package, item);
            if (package == PackageWorn) answer.Add(CharPacket(role));
            PacketWriter task = rule.Slot == 0 ? MainTaskDone(role, State.City.EvolveTask) : null;     // the smith's task (GameTcpServer.City.cs)
            if (task != null) answer.Add(task);
            answer.Add(OperateAnswer(Cid.ZM_CID_EQUIP_EVOLUTION, 0, package, index, package, index));
            session.Send(answer.ToArray());
        }

        /// <summary>Raise an equipment's stars (cs_encode_packet.EncodePacketItemRaiseStar: u16 package, u16 index):
        /// the star's materials (EquipRules.Stars) are taken; the materials, the equipment, then GET_EVOLUTION_ANSWER
        /// 5 with the evolution it can make.</summary>
        [Handles(Cid.ZM_CID_EQUIP_STAR_UP)]
        void OnEquipStarUp(GameSession session, PacketReader request)
        {
            uint package = request.U16();
            int index = request.U16();
            Role role = session.Role;
            if (role == null) return;
            Item item = EquipmentAt(role, package, index);
            EquipRule rule = item == null ? null : EquipRules.Item(item.Id);
            int[] need = rule == null || item.Stars >= rule.MaxStars || item.Stars >= EquipRules.Stars.Count ? null : EquipRules.Stars[item.Stars];
            int error = need == null ? EquipErrorNotExists : role.Equip.MaterialCount(need[0]) < need[1] ? EquipErrorNotExists : 0;
            if (error != 0)
            {
                session.Send(EvolutionAnswer(StarUpAnswer, error));
                return;
            }
            role.Equip.AddMaterial(need[0], -need[1]);
            item.Stars++;
            List<PacketWriter> answer = new List<PacketWriter> { MaterialPacket(role, new[] { need[0] }) };
            answer.AddRange(ItemChanged(role, package, item));
            answer.Add(EvolutionAnswer(StarUpAnswer, 0, rule.EvolveTo == 0 ? null : new Item { Index = index, Id = rule.EvolveTo, Level = item.Level, Stars = item.Stars }));
            session.Send(answer.ToArray());
        }

        /// <summary>Place evolve materials on an equipment (cs_encode_packet.EncodePacketItemPlace: u16 package, u16
        /// index, u8 count, u8 slots): each slot's material (the equipment's evolve materials) comes from the store,
        /// once the equipment has the level the material needs; the materials, the equipment, OPERATE_ANSWER.</summary>
        [Handles(Cid.ZM_CID_INLAY)]
        void OnInlayMaterial(GameSession session, PacketReader request)
        {
            uint package = request.U16();
            int index = request.U16();
            int count = request.U8();
            List<int> slots = new List<int>();
            for (int i = 0; i < count; i++) slots.Add(request.U8());
            Role role = session.Role;
            if (role == null) return;
            Item item = EquipmentAt(role, package, index);
            EquipRule rule = item == null ? null : EquipRules.Item(item.Id);
            List<int> materials = new List<int>();
            int error = rule == null || slots.Count == 0 ? EquipErrorNotExists : 0;
            foreach (int slot in slots)
            {
                if (error != 0) break;
                int material = slot < rule.Materials.Count ? EquipRules.MaterialIndex(rule.Materials[slot]) : -1;
                if (material < 0 || (item.Placed & (1 << slot)) != 0 || item.Level < EquipRules.Materials[material].PlaceLevel
                    || role.Equip.MaterialCount(material) - materials.Count(m => m == material) < 1) error = EquipErrorNotExists;
                materials.Add(material);
            }
            if (error != 0)
            {
                session.Send(OperateAnswer(Cid.ZM_CID_INLAY, error, package, index, package, index));
                return;
            }
            foreach (int material in materials) role.Equip.AddMaterial(material, -1);
            foreach (int slot in slots) item.Placed |= 1 << slot;
            List<PacketWriter> answer = new List<PacketWriter> { MaterialPacket(role, materials.Distinct()) };
            answer.AddRange(ItemChanged(role, package, item));
            answer.Add(OperateAnswer(Cid.ZM_CID_INLAY, 0, package, index, package, index));
            session.Send(answer.ToArray());
        }

        /// <summary>Make a material of the materials it is made of (cs_encode_packet.EncodePacketMaterialEvolve: u8
        /// material index): one of each is taken, one made; the materials, then OPERATE_ANSWER.</summary>
        [Handles(Cid.ZM_CID_MATERIAL_MAKE)]
        void OnMaterialMake(GameSession session, PacketReader request)
        {
            int index = request.U8();
            Role role = session.Role;
            if (role == null) return;
            EquipMaterialRule rule = index < EquipRules.Materials.Count ? EquipRules.Materials[index] : null;
            List<int> parts = rule == null ? new List<int>() : rule.MadeOf.Select(EquipRules.MaterialIndex).ToList();
            if (parts.Count == 0 || parts.Any(p => p < 0 || role.Equip.MaterialCount(p) < parts.Count(x => x == p)))
            {
                session.Send(OperateAnswer(Cid.ZM_CID_MATERIAL_MAKE, EquipErrorNotExists));
                return;
            }
            foreach (int p in parts) role.Equip.AddMaterial(p, -1);
            role.Equip.AddMaterial(index, 1);
            session.Send(MaterialPacket(role, parts.Concat(new[] { index }).Distinct()), OperateAnswer(Cid.ZM_CID_MATERIAL_MAKE, 0));
        }

        // ================================================================ selling, composing

        /// <summary>Sell (cs_encode_packet.ItemSell: u16 package, u16 count, then u16 index, u16 count): materials of
        /// the store (111) or items of the bag (0) for their sell price; the coins, what is left, OPERATE_ANSWER
        /// with the coins.</summary>
        [Handles(Cid.ZM_CID_ITEM_SELL)]
        void OnItemSell(GameSession session, PacketReader request)
        {
            uint package = request.U16();
            int count = request.U16();
            Dictionary<int, int> sold = new Dictionary<int, int>();
            for (int i = 0; i < count; i++)
            {
                int index = request.U16();
                int num = request.U16();
                if (num == 0) continue;     // the client lists what it didn't choose with 0
                sold[index] = (sold.ContainsKey(index) ? sold[index] : 0) + num;
            }
            Role role = session.Role;
            if (role == null) return;
            int money = 0, error = sold.Count == 0 ? EquipErrorNotExists : 0;
            foreach (KeyValuePair<int, int> s in sold)
            {
                if (package == PackageMaterial && s.Key < EquipRules.Materials.Count && s.Value > 0 && role.Equip.MaterialCount(s.Key) >= s.Value)
                    money += EquipRules.Materials[s.Key].SellPrice * s.Value;
                else if (package == PackageBag && role.Items.Any(i => i.Index == s.Key && i.Count >= s.Value && s.Value > 0))
                    money += EquipRules.SellPrice(role.Items.First(i => i.Index == s.Key)) * s.Value;
                else
                    error = EquipErrorNotExists;
            }
            if (error != 0)
            {
                session.Send(OperateAnswer(Cid.ZM_CID_ITEM_SELL, error, package));
                return;
            }
            List<PacketWriter> answer = new List<PacketWriter>();
            foreach (KeyValuePair<int, int> s in sold)
            {
                if (package == PackageMaterial) role.Equip.AddMaterial(s.Key, -s.Value);
                else
                {
                    Item item = role.Items.First(i => i.Index == s.Key);
                    item.Count -= s.Value;
                    if (item.Count < 1) role.Items.Remove(item);
                }
            }
            role.Money += (uint)money;
            answer.Add(package == PackageMaterial ? MaterialPacket(role, sold.Keys) : BagGridsPacket(role, sold.Keys));
            answer.Add(RoleAttrPacket(role));
            answer.Add(OperateAnswer(Cid.ZM_CID_ITEM_SELL, 0, package, 0, package, 0, money));
            session.Send(answer.ToArray());
        }

        /// <summary>Compose fragments (cs_encode_packet.EquipFragmentCompose: u16 fragment index, u16 0): the
        /// fragments the row needs; universal fragments stand in for missing ones from the VIP level that opens
        /// VIPPrerogativeDesc.AutoFillUniversalFragOpenLevel. The fragments, the material (or the equipment in the
        /// bag), then OPERATE_ANSWER with the material's index and the fragments taken.</summary>
        [Handles(Cid.ZM_CID_EQUIP_COMPOSE)]
        void OnEquipCompose(GameSession session, PacketReader request)
        {
            int index = request.U16();
            request.U16();
            Role role = session.Role;
            if (role == null) return;
            FragmentRule rule = index >= 0 && index < EquipRules.Fragments.Count ? EquipRules.Fragments[index] : null;
            int have = Fragments(role, index), lack = rule == null ? 0 : Math.Max(0, rule.Need - have);
            int universal = EquipRules.UniversalFragment;
            int open = VipOpenLevel(EquipRules.VipUniversalFragments);
            int material = rule == null ? -1 : EquipRules.MaterialIndex(rule.ComposeId);
            int grid = material < 0 ? FreeBagGrid(role) : -1;
            int error = 0;
            if (rule == null || rule.ComposeId == 0 || index == universal || have < 1) error = EquipErrorNotExists;
            else if (lack > 0 && (open < 0 || role.VipLevel < open)) error = EquipErrorVip;
            else if (lack > Fragments(role, universal)) error = EquipErrorNotExists;
            else if (material < 0 && grid < 0) error = EquipErrorBagFull;
            if (error != 0)
            {
                session.Send(OperateAnswer(Cid.ZM_CID_EQUIP_COMPOSE, error, 0, index, 0, 0, 0));
                return;
            }
            AddFragments(role, index, -(rule.Need - lack));
            AddFragments(role, universal, -lack);
            List<PacketWriter> answer = new List<PacketWriter> { FragmentPacket(role, new[] { index, universal }.Distinct()) };
            if (material >= 0)
            {
                role.Equip.AddMaterial(material, 1);
                answer.Add(MaterialPacket(role, new[] { material }));
            }
            else
            {
                Item item = new Item { Index = grid, Id = rule.ComposeId };
                role.Items.Add(item);
                answer.Add(BagGridsPacket(role, new[] { grid }));
                answer.Add(ItemAttrPacket(role, PackageBag, item));
            }
            answer.Add(OperateAnswer(Cid.ZM_CID_EQUIP_COMPOSE, 0, 0, index, material >= 0 ? PackageMaterial : PackageBag, material >= 0 ? material : (int)rule.ComposeId, rule.Need));
            session.Send(answer.ToArray());
        }

        // ================================================================ decomposing

        /// <summary>Decompose (cs_encode_packet.EquipDecomposeOperate: u8 command, u16 package, u16 index, u8 cards to
        /// change as bits). 0: an equipment of the bag or a material of the store is taken for the coins its
        /// fragment's row costs and five cards are dealt; 1: the chosen cards are dealt again for EquipRules.CardRmb
        /// ingots; 2: the fragments (the item's, plus those of the cards' combination) are given. Each answers the
        /// cards (EQUIP_DECOMPOSE) and EQUIP_DECOMPOSE_ANSWER.</summary>
        [Handles(Cid.ZM_CID_EQUIP_DECOMPOSE_OPERATE)]
        void OnEquipDecompose(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            uint package = request.U16();
            int index = request.U16();
            int change = request.U8();
            Role role = session.Role;
            if (role == null) return;
            RoleEquip e = role.Equip;
            List<PacketWriter> answer = new List<PacketWriter>();
            switch (command)
            {
                case DecomposeStart:
                {
                    Item item = package == PackageBag ? EquipmentAt(role, package, index) : null;
                    EquipMaterialRule material = package == PackageMaterial && index < EquipRules.Materials.Count ? EquipRules.Materials[index] : null;
                    int fragment = item != null ? EquipRules.UniversalFragment : material != null ? EquipRules.FragmentIndex(material.DecomposeFragment) : -1;
                    int num = item != null ? EquipRules.Item(item.Id).DecomposeNum : material != null ? material.DecomposeNum : 0;
                    int error = 0;
                    if (e.Decompose != null || fragment < 0 || num < 1 || (material != null && e.MaterialCount(index) < 1)) error = EquipErrorNotExists;
                    else if (item != null && item.Runestone > 0) error = EquipErrorNotExists;
                    else if (role.Money < EquipRules.DecomposeMoney[fragment]) error = EquipErrorMoney;
                    if (error != 0)
                    {
                        session.Send(DecomposeAnswer(command, error));
                        return;
                    }
                    role.Money -= (uint)EquipRules.DecomposeMoney[fragment];
                    if (item != null)
                    {
                        role.Items.Remove(item);
                        answer.Add(BagGridsPacket(role, new[] { index }));
                    }
                    else
                    {
                        e.AddMaterial(index, -1);
                        answer.Add(MaterialPacket(role, new[] { index }));
                    }
                    e.Decompose = new EquipDecompose { Fragment = fragment, Count = num, Cards = Enumerable.Range(0, 5).Select(i => DealCard()).ToArray() };
                    answer.Add(RoleAttrPacket(role));
                    break;
                }
                case DecomposeCards:
                {
                    int error = e.Decompose == null || (change & 31) == 0 ? EquipErrorNotExists : role.Rmb < EquipRules.CardRmb ? EquipErrorRmb : 0;
                    if (error != 0)
                    {
                        session.Send(DecomposeAnswer(command, error));
                        return;
                    }
                    role.Rmb -= EquipRules.CardRmb;
                    for (int i = 0; i < 5; i++)
                        if ((change & (1 << i)) != 0) e.Decompose.Cards[i] = DealCard();
                    answer.Add(RoleAttrPacket(role));
                    break;
                }
                case DecomposeTake:
                {
                    EquipDecompose d = e.Decompose;
                    if (d == null)
                    {
                        session.Send(DecomposeAnswer(command, EquipErrorNotExists));
                        return;
                    }
                    int comb = EquipRules.CardComb(d.Cards);
                    int count = d.Count + (comb == NoCardComb ? 0 : EquipRules.CardFragments[comb]);
                    AddFragments(role, d.Fragment, count);
                    e.Decompose = null;
                    answer.Add(FragmentPacket(role, new[] { d.Fragment }));
                    answer.Add(DecomposePacket(e));
                    answer.Add(DecomposeAnswer(command, 0, d.Fragment, count));
                    session.Send(answer.ToArray());
                    return;
                }
                default:
                    session.Send(DecomposeAnswer(command, EquipErrorNotExists));
                    return;
            }
            answer.Add(DecomposePacket(e));
            answer.Add(DecomposeAnswer(command, 0));
            session.Send(answer.ToArray());
        }

        int DealCard() { return mEquipRandom.Next(1, EquipRules.CardValues + 1); }

        // ================================================================ runestones on equipment

        /// <summary>Inlay a runestone of the bag (the rest of EncodePacketRunestoneOperate: u8 package, u8 equipment,
        /// u8 runestone grid): the stone must fit the equipment's slot and not be inlaid elsewhere; one already
        /// inlaid comes off. The stones, the equipment, then GOD_SEAL_OPERATE_RESULT.</summary>
        [SubHandles(Cid.ZM_CID_GOD_SEAL_OPERATE, RunestoneInlay)]
        void OnRunestoneInlay(GameSession session, PacketReader request)
        {
            uint package = request.U8();
            int index = request.U8();
            int grid = request.U8();
            Role role = session.Role;
            Item item = EquipmentAt(role, package, index);
            Runestone stone = role.Runestones.FirstOrDefault(s => s.Index == grid);
            int error = item == null ? RuneErrorEquip : stone == null || stone.Inlayed || EquipRules.RunestoneSlot(stone.Id) != EquipRules.Item(item.Id).Slot ? RuneErrorNoStone : 0;
            if (error != 0)
            {
                session.Send(RunestoneAnswer(error, RunestoneInlay));
                return;
            }
            List<Runestone> changed = new List<Runestone> { stone };
            Runestone old = InlaidStone(role, item);
            if (old != null)
            {
                old.Inlayed = false;
                changed.Add(old);
            }
            stone.Inlayed = true;
            item.Runestone = stone.Index + 1;
            List<PacketWriter> answer = new List<PacketWriter> { RunestonePacket(changed, new int[0]) };
            answer.AddRange(ItemChanged(role, package, item));
            answer.Add(RunestoneAnswer(0, RunestoneInlay));
            session.Send(answer.ToArray());
        }

        /// <summary>Take the runestone off an equipment (u8 package, u8 equipment): it goes back to the bag, not inlaid.</summary>
        [SubHandles(Cid.ZM_CID_GOD_SEAL_OPERATE, RunestoneRemove)]
        void OnRunestoneRemove(GameSession session, PacketReader request)
        {
            uint package = request.U8();
            int index = request.U8();
            Role role = session.Role;
            Item item = EquipmentAt(role, package, index);
            Runestone stone = item == null ? null : InlaidStone(role, item);
            if (stone == null)
            {
                session.Send(RunestoneAnswer(item == null ? RuneErrorEquip : RuneErrorNotInlaid, RunestoneRemove));
                return;
            }
            stone.Inlayed = false;
            item.Runestone = 0;
            List<PacketWriter> answer = new List<PacketWriter> { RunestonePacket(new[] { stone }, new int[0]) };
            answer.AddRange(ItemChanged(role, package, item));
            answer.Add(RunestoneAnswer(0, RunestoneRemove));
            session.Send(answer.ToArray());
        }
    }

    /// <summary>A role's equipment besides its bag (Role.Equip).</summary>
    public class RoleEquip
    {
        /// <summary>The worn equipment, Index the slot (0 weapon .. 9 ring).</summary>
        [JsonPropertyName("worn")] public List<Item> Worn { get; set; } = new List<Item>();
        /// <summary>The material store: counts by the client's material index (item id - 30001).</summary>
        [JsonPropertyName("materials")] public List<int> Materials { get; set; } = new List<int>();
        /// <summary>A decomposition whose fragments are not taken yet.</summary>
        [JsonPropertyName("decompose")] public EquipDecompose Decompose { get; set; }

        public int MaterialCount(int index) { return index >= 0 && index < Materials.Count ? Materials[index] : 0; }

        public void AddMaterial(int index, int count)
        {
            while (Materials.Count <= index) Materials.Add(0);
            Materials[index] += count;
        }
    }

    /// <summary>A decomposition under way: the fragment it gives, how many, the five cards.</summary>
    public class EquipDecompose
    {
        [JsonPropertyName("fragment")] public int Fragment { get; set; }
        [JsonPropertyName("count")] public int Count { get; set; }
        [JsonPropertyName("cards")] public int[] Cards { get; set; } = new int[5];
    }

    /// <summary>An equipment as the server knows it (the rows of the client's dbc_equip, with what the client gets
    /// from the server: slot, levels, attributes, stars, sale and decomposition).</summary>
    public class EquipRule
    {
        public uint Id;
        /// <summary>0 weapon .. 9 ring.</summary>
        public int Slot;
        public int Color;
        public int GodSeal;
        /// <summary>The career that may wear it, -1 every one.</summary>
        public int Career = -1;
        public int MaxLevel = 10;
        public int MaxStars = 5;
        public uint EvolveTo;
        /// <summary>The evolve materials (item ids), one per place.</summary>
        public List<uint> Materials = new List<uint>();
        /// <summary>Attributes: (ZM_BATTLE_ATTR index, value at level 1, more per level).</summary>
        public List<int[]> Attrs = new List<int[]>();
        public int SellPrice;
        /// <summary>The universal fragments decomposing it gives.</summary>
        public int DecomposeNum = 2;
    }

    /// <summary>A material of the store (dbc_equip_material, index = id - 30001).</summary>
    public class EquipMaterialRule
    {
        public int Exp;
        public int SellPrice;
        /// <summary>The equipment level it can be placed from.</summary>
        public int PlaceLevel;
        /// <summary>The materials it is made of (MATERIAL_MAKE).</summary>
        public List<uint> MadeOf = new List<uint>();
        /// <summary>The fragment decomposing it gives, and how many.</summary>
        public uint DecomposeFragment;
        public int DecomposeNum;
        /// <summary>Attributes it adds once placed: (ZM_BATTLE_ATTR index, value).</summary>
        public List<int[]> Attrs = new List<int[]>();
    }

    /// <summary>A fragment (dbc_equipfragment, index = id - 20001): what it composes into and how many it takes.</summary>
    public class FragmentRule
    {
        public uint ComposeId;
        public int Need;
    }

    /// <summary>A suit (1-4): its attribute bonus and passive skill.</summary>
    public class SuitRule
    {
        public List<int[]> Attrs = new List<int[]>();
        public uint Skill;
    }

    /// <summary>The equipment rules: the same rows as the client's tables (dbc_equip, dbc_equip_material,
    /// dbc_equipfragment, dbc_equip_star, dbc_card), which the game's data fixes.</summary>
    public static class EquipRules
    {
        /// <summary>Equipment slots; a battle attribute array's length and the combat power's index in it.</summary>
        public const int Slots = 10, AttrCount = 23, AttrCombatPower = 22;
        public const uint MaterialFirstId = 30001, FragmentFirstId = 20001, RunestoneAttackId = 60001, RunestoneDefenceId = 60002;
        /// <summary>Exp from level L to L + 1 is LevelExp × L; coins per exp point levelling up (CONFIG's equipment exp money).</summary>
        public const int LevelExp = 100, ExpMoney = 2;
        /// <summary>Each star adds this percentage to the attributes.</summary>
        public const int StarBonus = 10;
        /// <summary>The universal fragment's index; the VIPPrerogativeDesc that opens using it for missing fragments.</summary>
        public const int UniversalFragment = 2, VipUniversalFragments = 40;
        /// <summary>Decomposition: coins by the fragment's index (CONFIG), the ingots a change of cards costs, the
        /// cards' values 1..CardValues, the fragments of each dbc_card combination (pair, three, straight).</summary>
        public static readonly int[] DecomposeMoney = { 200, 200, 500 };
        public const int CardRmb = 5, CardValues = 6;
        public static readonly int[] CardFragments = { 2, 5, 8 };

        public static readonly List<EquipRule> Items = new List<EquipRule>
        {
            new EquipRule { Id = 10001, Slot = 0, Color = 0, MaxLevel = 10, EvolveTo = 10002, Materials = { 30005 }, SellPrice = 100, Attrs = { new[] { 0, 20, 2 }, new[] { 1, 30, 3 } } },
            new EquipRule { Id = 10002, Slot = 0, Color = 1, MaxLevel = 20, EvolveTo = 10003, Materials = { 30007 }, SellPrice = 300, Attrs = { new[] { 0, 40, 3 }, new[] { 1, 60, 4 } } },
            new EquipRule { Id = 10003, Slot = 0, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 0, 80, 5 }, new[] { 1, 120, 6 }, new[] { 4, 20, 1 } } },
            new EquipRule { Id = 10004, Slot = 1, Color = 0, MaxLevel = 10, EvolveTo = 10005, Materials = { 30006 }, SellPrice = 100, Attrs = { new[] { 2, 15, 2 }, new[] { 3, 100, 10 } } },
            new EquipRule { Id = 10005, Slot = 1, Color = 1, MaxLevel = 20, EvolveTo = 10006, Materials = { 30008 }, SellPrice = 300, Attrs = { new[] { 2, 30, 3 }, new[] { 3, 200, 20 } } },
            new EquipRule { Id = 10006, Slot = 1, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 2, 60, 5 }, new[] { 3, 400, 30 } } },
            new EquipRule { Id = 10007, Slot = 2, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 2, 40, 4 } } },
            new EquipRule { Id = 10008, Slot = 3, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 2, 30, 3 } } },
            new EquipRule { Id = 10009, Slot = 4, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 6, 20, 2 } } },
            new EquipRule { Id = 10010, Slot = 5, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 3, 200, 20 } } },
            new EquipRule { Id = 10011, Slot = 6, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 2, 30, 3 } } },
            new EquipRule { Id = 10012, Slot = 7, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 3, 300, 30 } } },
            new EquipRule { Id = 10013, Slot = 8, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 4, 20, 2 } } },
            new EquipRule { Id = 10014, Slot = 9, Color = 2, GodSeal = 1, MaxLevel = 30, SellPrice = 800, DecomposeNum = 5, Attrs = { new[] { 7, 30, 3 } } },
        };

        public static readonly List<EquipMaterialRule> Materials = new List<EquipMaterialRule>
        {
            new EquipMaterialRule { Exp = 100, SellPrice = 10 },
            new EquipMaterialRule { Exp = 500, SellPrice = 50 },
            new EquipMaterialRule { Exp = 2000, SellPrice = 200 },
            new EquipMaterialRule { Exp = 8000, SellPrice = 800 },
            new EquipMaterialRule { SellPrice = 20, PlaceLevel = 1, Attrs = { new[] { 0, 10 } } },
            new EquipMaterialRule { SellPrice = 20, PlaceLevel = 1, Attrs = { new[] { 2, 8 } } },
            new EquipMaterialRule { SellPrice = 100, PlaceLevel = 5, DecomposeFragment = 20001, DecomposeNum = 3, Attrs = { new[] { 0, 30 }, new[] { 4, 10 } } },
            new EquipMaterialRule { SellPrice = 100, PlaceLevel = 5, MadeOf = { 30005, 30006 }, Attrs = { new[] { 2, 25 }, new[] { 3, 200 } } },
            new EquipMaterialRule { SellPrice = 50 },
        };

        public static readonly List<FragmentRule> Fragments = new List<FragmentRule>
        {
            new FragmentRule { ComposeId = 30007, Need = 10 },
            new FragmentRule { ComposeId = 30009, Need = 20 },
            new FragmentRule { Need = 1 },
        };

        /// <summary>Raising stars: per star reached (0 → 1, ...) the material index and count (every slot alike).</summary>
        /// <summary>The equipment a main task gives, by the progress it finishes (task 1001 + progress): the ogre's
        /// lair (1003) gives the steel sword.</summary>
        public static readonly Dictionary<int, uint> TaskEquipment = new Dictionary<int, uint> { { 2, 10002 } };

        public static readonly List<int[]> Stars = new List<int[]> { new[] { 8, 1 }, new[] { 8, 2 }, new[] { 8, 3 }, new[] { 8, 5 }, new[] { 8, 8 } };

        /// <summary>The suits 1-4 (white, green, blue, purple god seal).</summary>
        public static readonly List<SuitRule> Suits = new List<SuitRule>
        {
            new SuitRule { Attrs = { new[] { 0, 20 }, new[] { 1, 20 } } },
            new SuitRule { Attrs = { new[] { 0, 35 }, new[] { 1, 35 } } },
            new SuitRule { Attrs = { new[] { 0, 50 }, new[] { 1, 50 }, new[] { 3, 500 } }, Skill = 601 },
            new SuitRule { Attrs = { new[] { 0, 80 }, new[] { 1, 80 }, new[] { 3, 800 } }, Skill = 602 },
        };

        public static EquipRule Item(uint id) { return Items.FirstOrDefault(r => r.Id == id); }

        /// <summary>A material's index (id - 30001) or -1.</summary>
        public static int MaterialIndex(uint id)
        {
            return id >= MaterialFirstId && id < MaterialFirstId + Materials.Count ? (int)(id - MaterialFirstId) : -1;
        }

        public static int FragmentIndex(uint id)
        {
            return id >= FragmentFirstId && id < FragmentFirstId + Fragments.Count ? (int)(id - FragmentFirstId) : -1;
        }

        /// <summary>The slot a runestone fits (dbc_godseal inlay_type).</summary>
        public static int RunestoneSlot(uint id) { return id == RunestoneAttackId ? 0 : id == RunestoneDefenceId ? 1 : -1; }

        /// <summary>An equipment's exp: at least what its level took.</summary>
        public static int ExpOf(Item item) { return Math.Max(item.Exp, ExpToLevel(Math.Max(1, item.Level))); }

        /// <summary>The exp from level 1 to a level.</summary>
        public static int ExpToLevel(int level) { return LevelExp * level * (level - 1) / 2; }

        public static int LevelOf(EquipRule rule, int exp)
        {
            int level = 1;
            while (level < rule.MaxLevel && ExpToLevel(level + 1) <= exp) level++;
            return level;
        }

        /// <summary>An equipment's attributes at its level and stars, with its placed evolve materials'; [22] its power.</summary>
        public static int[] Attrs(Item item)
        {
            int[] attrs = new int[AttrCount];
            EquipRule rule = Item(item.Id);
            if (rule == null) return attrs;
            int level = Math.Max(1, item.Level);
            foreach (int[] a in rule.Attrs) attrs[a[0]] += (a[1] + a[2] * (level - 1)) * (100 + StarBonus * item.Stars) / 100;
            for (int slot = 0; slot < rule.Materials.Count; slot++)
            {
                int material = MaterialIndex(rule.Materials[slot]);
                if ((item.Placed & (1 << slot)) == 0 || material < 0) continue;
                foreach (int[] a in Materials[material].Attrs) attrs[a[0]] += a[1];
            }
            attrs[AttrCombatPower] = CombatPower(attrs);
            return attrs;
        }

        /// <summary>Combat power: the sum of the attributes, hit points counting a tenth.</summary>
        public static int CombatPower(int[] attrs)
        {
            int power = 0;
            for (int i = 0; i < AttrCombatPower; i++) power += i == 3 ? attrs[i] / 10 : attrs[i];
            return power;
        }

        public static int SellPrice(Item item)
        {
            EquipRule rule = Item(item.Id);
            int material = MaterialIndex(item.Id);
            return rule != null ? rule.SellPrice : material >= 0 ? Materials[material].SellPrice : 0;
        }

        /// <summary>The dbc_card combination five cards make (2 a run of three, 1 three alike, 0 a pair) or none.</summary>
        public static int CardComb(int[] cards)
        {
            if (Enumerable.Range(1, CardValues - 2).Any(v => cards.Contains(v) && cards.Contains(v + 1) && cards.Contains(v + 2))) return 2;
            int most = cards.GroupBy(c => c).Max(g => g.Count());
            return most >= 3 ? 1 : most == 2 ? 0 : 0xFFFF;
        }
    }
}
