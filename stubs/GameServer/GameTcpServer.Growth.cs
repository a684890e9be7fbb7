// Plain stand-in for the game's servers: growth. At login the role's horse, its advance pills, star positions
// and souls, fashions, runestones and the sacrifice's price come with its sync; in the city the server answers
// the horse (ZM_CID_HORSE_OPERATE: advance, the skill slot machine), the star positions (ZM_CID_STAR_POS_OPERATE),
// placing a soul (ZM_CID_PACKAGE_OBJECT_MOVE from the soul bag), levelling a soul up with other souls
// (ZM_CID_EQUIP_LEVELUP on the star positions), the sacrifice (ZM_CID_PACKAGE_OBJECT_RECRUIT, and "sacrifice all",
// a purchase), fashions (ZM_CID_FASHION_OPERATE) and runestone cultivation (ZM_CID_GOD_SEAL_OPERATE 1-3).
// Chances come from GameState.Growth (tests set them to 0 or 100). Every packet is written in the order the
// client's decoder reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_PACKAGE_TYPE: the soul bag, the role's star positions.</summary>
        const uint PackageSoulBag = 1, PackageStarPos = 101;
        /// <summary>cs_packet_battle_attr.m_i32PackageID: a soul in the bag, a soul on a star position.</summary>
        const int AttrPackageSoulBag = 1, AttrPackageStarPos = 101;
        /// <summary>ZM_HORSE_COMMAND.</summary>
        const uint HorseUpgrade = 0, HorseGetSkillExp = 1, HorseExchangeSkill = 2, HorseGetSkillCard = 3;
        /// <summary>ZM_HORSE_UPGRAD_RESULE: advanced, bless up, (decay), small and big crit.</summary>
        const uint HorseAdvanced = 0, HorseBlessNormal = 1, HorseBlessSmallCrit = 3, HorseBlessBigCrit = 4;
        /// <summary>ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_SOUL_SACRIFICE, ZM_PURCHASE_COMMAND.SoulSacrificeAll.</summary>
        const uint RewardTypeSoulSacrifice = 34, PurchaseSoulSacrificeAll = 27;
        /// <summary>ZM_PURCHASE_FLAG.FABAO: the price of "sacrifice all" follows in the purchase info.</summary>
        const ulong PurchaseFlagFabao = 1UL << 22;
        /// <summary>ZM_FASHION_OPERATE_COMMAND.</summary>
        const uint FashionPurchase = 0, FashionLevelup = 1, FashionUse = 2, FashionUnuse = 3, FashionUpgradeQuality = 5, FashionSpell = 6;
        /// <summary>ZM_PACKAGE_FASHION_STATE (cs_package_fashion_base.m_iState): owned, on sale, shown only.</summary>
        const int FashionGot = -3, FashionToBuy = -2, FashionShown = -1;
        /// <summary>The value of ZM_SID_FASHION_UPGRADE that the client's handler turns into "succeeded" (true).</summary>
        const uint FashionUpgradeSucceeded = 1;
        /// <summary>RunestoneOperateType: cultivate, keep the new attribute, keep the old one; the untreated result.</summary>
        const uint RunestoneCultivate = 1, RunestoneReplace = 2, RunestoneAbandon = 3, RunestoneUntreated = 5;
        /// <summary>RuneStoneErrorCode: no such stone, not inlaid, no such attribute, too little god power, VIP, ingots.</summary>
        const int RuneErrorNoStone = 3, RuneErrorNotInlaid = 6, RuneErrorAttr = 8, RuneErrorPower = 9, RuneErrorVip = 11, RuneErrorRmb = 12;
        /// <summary>VIPPrerogativeDesc: ingots for missing advance pills, ingot cultivation, auto advance; "sacrifice all" (counted).</summary>
        const int VipRmbMountAdvance = 22, VipRmbCultivate = 34, VipSoulSacrificeAll = 15;
        /// <summary>Refusals the growth requests give (RESULT_ANSWER errors): too little of something, role level too low.</summary>
        const int ErrorGrowthLack = 7, ErrorRoleLevel = 8;
        /// <summary>The first fashion essence's item id (dbc_staressencesub; the client's CONFIG).</summary>
        const uint FashionEssenceFirstId = 51001;
        /// <summary>A battle attribute array's length and the index of the combat power in it.</summary>
        const int AttrCount = 23, AttrCombatPower = 22;

        readonly Random mGrowthRandom = new Random();

        /// <summary>Percent chance.</summary>
        bool Chance(int percent) { return mGrowthRandom.Next(100) < percent; }

        /// <summary>The growth part of a role's sync at login.</summary>
        List<PacketWriter> GrowthSync(GameSession session, Role role)
        {
            RoleGrowth g = role.Growth;
            List<PacketWriter> sync = new List<PacketWriter>
            {
                HorsePacket(role),
                HorseMaterialPacket(role),
                SoulBagPacket(role, g.Souls.Select(s => s.Index)),
                CharSoulPacket(role, g.StarSouls.Select(s => s.Index)),
                FashionPacket(role),
                RunestonePacket(role.Runestones, new int[0]),
                PurchaseInfoPacket(role),
            };
            sync.AddRange(g.Souls.Select(s => SoulAttrPacket(AttrPackageSoulBag, s)));
            sync.AddRange(g.StarSouls.Select(s => SoulAttrPacket(AttrPackageStarPos, s)));
            if (g.Untreated != null) sync.Add(UntreatedPacket(g));
            return sync;
        }

        /// <summary>ZM_SID_PACKAGE_CHAR: career, level, exp, skin (the worn fashion's), weapon, star positions open,
        /// equipment set level, weight limit.</summary>
        PacketWriter CharPacket(Role role)
        {
            return new PacketWriter(Sid.ZM_SID_PACKAGE_CHAR).I32(role.Career).I32(role.Level).I32(role.Exp).I32(role.LevelUpExp)
                .Str(Skin(role)).Str(role.Weapon)
                .I32(role.Growth.StarPosProgress).I32(EquipSetLevel(role)).I32(0);
        }

        /// <summary>The role's skin: the worn fashion's, else its dress.</summary>
        string Skin(Role role)
        {
            FashionState worn = role.Growth.Fashions.FirstOrDefault(f => f.Id == role.Growth.FashionId);
            FashionRule rule = worn == null ? null : State.Growth.Fashion(worn.Id);
            return rule != null ? rule.Skin : role.Dress;
        }

        // ================================================================ the horse

        /// <summary>ZM_SID_HORSE as DecodePacketHorse reads it.</summary>
        PacketWriter HorsePacket(Role role)
        {
            RoleGrowth g = role.Growth;
            GrowthRules r = State.Growth;
            HorseGrade grade = r.Horses[g.HorseGrade];
            HorseGrade next = g.HorseGrade + 1 < r.Horses.Count ? r.Horses[g.HorseGrade + 1] : null;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_HORSE)
                .U32(grade.Id).U32(next == null ? 0 : next.Id).I32(grade.Grade).I32(next == null ? 0 : next.Grade)
                .I32(g.Bless).I32(grade.BlessMax).I32(grade.CostPills)
                .I32(r.SkillExpMultiple)
                .I32(grade.RoleLevel).I32(grade.FightDuration).I32(next == null ? 0 : next.FightDuration)
                .I32(grade.SkillLevelMax).I32(next == null ? 0 : next.SkillLevelMax)
                .I32(g.SkillCardEnabled ? 1 : 0).I32(r.SkillCardExchangeRmb).I32(r.SkillCardMountPoints)
                .U8((uint)g.SkillCards.Count).Each(g.SkillCards, (x, c) => x.U32(c))
                .U8((uint)r.HorseSkills.Count);
            for (int i = 0; i < r.HorseSkills.Count; i++)
            {
                HorseSkillRule skill = r.HorseSkills[i];
                HorseSkillState s = HorseSkill(g, i);
                w.U32(skill.Id).I32(grade.Grade >= skill.Grade ? 1 : 2).I32(s.Level).I32(s.Exp).I32(HorseSkillLevelupExp(s.Level))
                    .I32(1).U32((uint)(skill.EffectPerLevel * Math.Max(1, s.Level)));
            }
            w.I32(1);
            WriteAttrs(w, grade.Attrs);
            WriteAttrs(w, next == null ? new List<int>() : next.Attrs);
            return w.I32(Attr(grade.Attrs, AttrCombatPower));
        }

        static HorseSkillState HorseSkill(RoleGrowth g, int i)
        {
            while (g.HorseSkills.Count <= i) g.HorseSkills.Add(new HorseSkillState());
            return g.HorseSkills[i];
        }

        /// <summary>A horse skill's experience to its next level.</summary>
        int HorseSkillLevelupExp(int level) { return State.Growth.HorseSkillLevelExp * Math.Max(1, level); }

        static void WriteAttrs(PacketWriter w, List<int> attrs)
        {
            for (int i = 0; i < AttrCount; i++) w.I32(Attr(attrs, i));
        }

        static int Attr(List<int> attrs, int i) { return attrs != null && i < attrs.Count ? attrs[i] : 0; }

        /// <summary>ZM_SID_HORSE_UPGRAD_MATERIAL: u32 flag, 32 current counts, then the pills by expiry (count, days).</summary>
        PacketWriter HorseMaterialPacket(Role role)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_HORSE_UPGRAD_MATERIAL).U32(1);
            for (int i = 0; i < 32; i++) w.U32(0);
            return w.U8(1).I32(role.Growth.Pills).U8(1).I32(role.Growth.Pills > 0 ? 30 : 0);
        }

        /// <summary>ZM_SID_HORSE_OPERATE_ANSWER: u32 command, u32 error, u32 advance result, u32 bless gained,
        /// u8 count + u32 skill exp gained (by skill), u8 count + u32 slot cards.</summary>
        static PacketWriter HorseAnswer(uint command, int error, uint result = 0, int bless = 0, List<int> exp = null, List<uint> cards = null)
        {
            exp = exp ?? new List<int>();
            cards = cards ?? new List<uint>();
            return new PacketWriter(Sid.ZM_SID_HORSE_OPERATE_ANSWER).U32(command).I32(error).U32(result).I32(bless)
                .U8((uint)exp.Count).Each(exp, (w, e) => w.I32(e)).U8((uint)cards.Count).Each(cards, (w, c) => w.U32(c));
        }

        /// <summary>The horse (cs_encode_packet.HorseOperate: u8 command, for a re-roll u8 flags of the slots).
        /// Advance: the pills it costs, from the VIP level that opens it ingots for the missing ones; it advances
        /// by chance or when the bless is full, else the bless grows. The slot machine: a spin costs mount points
        /// and shows five of the learned skills, a re-roll of chosen slots costs ingots, collecting gives each
        /// skill the experience of the slots it shows, times the multiple. The changed horse, pills and attributes
        /// come before the answer.</summary>
        [Handles(Cid.ZM_CID_HORSE_OPERATE)]
        void OnHorseOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            uint flags = command == HorseExchangeSkill ? request.U8() : 0u;
            Role role = session.Role;
            if (role == null) return;
            RoleGrowth g = role.Growth;
            GrowthRules r = State.Growth;
            HorseGrade grade = r.Horses[g.HorseGrade];
            switch (command)
            {
                case HorseUpgrade:
                {
                    if (g.HorseGrade + 1 >= r.Horses.Count) break;
                    if (role.Level < grade.RoleLevel)
                    {
                        session.Send(HorseAnswer(command, ErrorRoleLevel));
                        return;
                    }
                    int missing = Math.Max(grade.CostPills - g.Pills, 0);
                    int rmb = missing * grade.PillRmb / 100;
                    int open = VipOpenLevel(VipRmbMountAdvance);
                    if (missing > 0 && (open < 0 || role.VipLevel < open))
                    {
                        session.Send(HorseAnswer(command, ErrorVipLevel));
                        return;
                    }
                    if (role.Rmb < rmb)
                    {
                        session.Send(HorseAnswer(command, ErrorIngotLack));
                        return;
                    }
                    g.Pills -= grade.CostPills - missing;
                    role.Rmb -= rmb;
                    uint result;
                    int gain = 0;
                    if (Chance(grade.SuccessProb) || g.Bless + r.BlessGain >= grade.BlessMax)
                    {
                        result = HorseAdvanced;
                        g.HorseGrade++;
                        g.Bless = 0;
                    }
                    else
                    {
                        gain = r.BlessGain;
                        result = HorseBlessNormal;
                        if (Chance(r.BigCritProb)) { result = HorseBlessBigCrit; gain *= 4; }
                        else if (Chance(r.SmallCritProb)) { result = HorseBlessSmallCrit; gain *= 2; }
                        g.Bless = Math.Min(g.Bless + gain, grade.BlessMax - 1);
                    }
                    session.Send(RoleAttrPacket(role), HorseMaterialPacket(role), HorsePacket(role), HorseAnswer(command, 0, result, gain));
                    return;
                }
                case HorseGetSkillCard:
                {
                    List<uint> learned = r.HorseSkills.Where(s => grade.Grade >= s.Grade).Select(s => s.Id).ToList();
                    if (g.SkillCardEnabled || learned.Count == 0) break;
                    if (g.MountPoint < r.SkillCardMountPoints)
                    {
                        session.Send(HorseAnswer(command, ErrorGrowthLack));
                        return;
                    }
                    g.MountPoint -= r.SkillCardMountPoints;
                    g.SkillCards = Enumerable.Range(0, r.SkillSlots).Select(i => learned[mGrowthRandom.Next(learned.Count)]).ToList();
                    g.SkillCardEnabled = true;
                    session.Send(RoleAttrPacket(role), HorsePacket(role), HorseAnswer(command, 0, 0, 0, null, g.SkillCards));
                    return;
                }
                case HorseExchangeSkill:
                {
                    List<uint> learned = r.HorseSkills.Where(s => grade.Grade >= s.Grade).Select(s => s.Id).ToList();
                    if (!g.SkillCardEnabled || flags == 0) break;
                    if (role.Rmb < r.SkillCardExchangeRmb)
                    {
                        session.Send(HorseAnswer(command, ErrorIngotLack));
                        return;
                    }
                    role.Rmb -= r.SkillCardExchangeRmb;
                    for (int i = 0; i < g.SkillCards.Count; i++)
                        if ((flags & (1u << i)) != 0) g.SkillCards[i] = learned[mGrowthRandom.Next(learned.Count)];
                    session.Send(RoleAttrPacket(role), HorsePacket(role), HorseAnswer(command, 0, 0, 0, null, g.SkillCards));
                    return;
                }
                case HorseGetSkillExp:
                {
                    if (!g.SkillCardEnabled) break;
                    List<int> gained = new List<int>();
                    for (int i = 0; i < r.HorseSkills.Count; i++)
                    {
                        int shown = g.SkillCards.Count(c => c == r.HorseSkills[i].Id);
                        int exp = shown == 0 ? 0 : Attr(r.HorseSkillExp, shown - 1) * r.SkillExpMultiple / 100;
                        HorseSkillState s = HorseSkill(g, i);
                        s.Level = Math.Max(s.Level, 1);
                        s.Exp += exp;
                        while (s.Level < grade.SkillLevelMax && s.Exp >= HorseSkillLevelupExp(s.Level))
                        {
                            s.Exp -= HorseSkillLevelupExp(s.Level);
                            s.Level++;
                        }
                        gained.Add(exp);
                    }
                    g.SkillCardEnabled = false;
                    g.SkillCards = new List<uint>();
                    session.Send(HorsePacket(role), HorseAnswer(command, 0, 0, 0, gained, null));
                    return;
                }
            }
            session.Send(HorseAnswer(command, ErrorNotExists));
        }

        // ================================================================ star positions and souls

        /// <summary>ZM_SID_PACKAGE_FABAO: max grids, open grids, u32 count, the indexes, then the soul records
        /// (an index with no soul: an empty record, id 0).</summary>
        PacketWriter SoulBagPacket(Role role, IEnumerable<int> indexes)
        {
            List<int> list = indexes.ToList();
            return new PacketWriter(Sid.ZM_SID_PACKAGE_FABAO).I32(State.Growth.SoulMaxGrids).I32(State.Growth.SoulGrids)
                .I32(list.Count).Each(list, (w, i) => w.I32(i))
                .Each(list, (w, i) => WriteSoul(w, role.Growth.Souls.FirstOrDefault(s => s.Index == i)));
        }

        /// <summary>ZM_SID_PACKET_CHAR_FABAO: u32 count, the star positions, the souls on them.</summary>
        PacketWriter CharSoulPacket(Role role, IEnumerable<int> positions)
        {
            List<int> list = positions.ToList();
            return new PacketWriter(Sid.ZM_SID_PACKET_CHAR_FABAO).I32(list.Count).Each(list, (w, i) => w.I32(i))
                .Each(list, (w, i) => WriteSoul(w, role.Growth.StarSouls.FirstOrDefault(s => s.Index == i)));
        }

        /// <summary>cs_decode_packet.DecodeFabaoData: id, type, colour, level, top level, exp, base exp, exp of the
        /// next level, exp of the top level (exp counts from 0 at level 1), combat power.</summary>
        void WriteSoul(PacketWriter w, Soul soul)
        {
            SoulRule rule = soul == null ? null : State.Growth.SoulKind(soul.Id);
            if (rule == null)
            {
                for (int i = 0; i < 10; i++) w.U32(0);
                return;
            }
            w.U32(rule.Id).U32(rule.Type).U32(rule.Color).I32(soul.Level).I32(rule.MaxLevel)
                .I32(soul.Exp).I32(rule.BaseExp).I32(SoulLevelExp(Math.Min(soul.Level + 1, rule.MaxLevel))).I32(SoulLevelExp(rule.MaxLevel))
                .I32(SoulAttrs(soul)[AttrCombatPower]);
        }

        /// <summary>The experience a soul has counted from level 1 when it reaches a level.</summary>
        int SoulLevelExp(int level) { return State.Growth.SoulLevelExp * level * (level - 1) / 2; }

        int[] SoulAttrs(Soul soul)
        {
            SoulRule rule = State.Growth.SoulKind(soul.Id);
            int[] attrs = new int[AttrCount];
            attrs[rule.Attr] = rule.AttrPerLevel * soul.Level;
            attrs[AttrCombatPower] = rule.AttrPerLevel * soul.Level * 2 + (int)rule.Color * 10;
            return attrs;
        }

        /// <summary>ZM_SID_PACKET_BATTLE_ATTR of a soul: package (1 bag, 101 star position), index, attributes,
        /// next level's attributes, combat power.</summary>
        PacketWriter SoulAttrPacket(int package, Soul soul)
        {
            int[] attrs = SoulAttrs(soul);
            PacketWriter w = new PacketWriter(Sid.ZM_SID_PACKET_BATTLE_ATTR).I32(package).I32(soul.Index);
            WriteAttrs(w, attrs.ToList());
            WriteAttrs(w, new List<int>());
            return w.I32(attrs[AttrCombatPower]);
        }

        /// <summary>Activate the next star position (no body): it costs the position's soul power. The new
        /// soul power, the open positions and the star positions' souls follow; a refusal is a RESULT_ANSWER.</summary>
        [Handles(Cid.ZM_CID_STAR_POS_OPERATE)]
        void OnStarPosOperate(GameSession session, PacketReader request)
        {
            Role role = session.Role;
            if (role == null) return;
            RoleGrowth g = role.Growth;
            if (g.StarPosProgress >= State.Growth.StarPositions.Count)
            {
                session.Send(Refusal(Cid.ZM_CID_STAR_POS_OPERATE, ErrorNotExists, 0));
                return;
            }
            int cost = State.Growth.StarPositions[g.StarPosProgress].SoulPower;
            if (g.SoulPower < cost)
            {
                session.Send(Refusal(Cid.ZM_CID_STAR_POS_OPERATE, ErrorGrowthLack, 0));
                return;
            }
            g.SoulPower -= cost;
            g.StarPosProgress++;
            session.Send(RoleAttrPacket(role), CharPacket(role), CharSoulPacket(role, new int[0]));
        }

        /// <summary>Place a soul of the bag on an open star position (the rest of PackageObjectUse: u16 soul's grid,
        /// u16 101, u16 star position): the soul must be of the position's type and at least its colour; one
        /// already there goes back to the bag in the soul's grid.</summary>
        [SubHandles(Cid.ZM_CID_PACKAGE_OBJECT_MOVE, PackageSoulBag)]
        void OnPlaceSoul(GameSession session, PacketReader request)
        {
            int grid = request.U16();
            uint dstPackage = request.U16();
            int pos = request.U16();
            Role role = session.Role;
            RoleGrowth g = role.Growth;
            Soul soul = g.Souls.FirstOrDefault(s => s.Index == grid);
            SoulRule rule = soul == null ? null : State.Growth.SoulKind(soul.Id);
            StarPosRule star = pos < State.Growth.StarPositions.Count ? State.Growth.StarPositions[pos] : null;
            if (dstPackage != PackageStarPos || rule == null || star == null || pos >= g.StarPosProgress
                || rule.Type != star.SoulType || rule.Color < star.SoulColor)
            {
                session.Send(Refusal(Cid.ZM_CID_PACKAGE_OBJECT_MOVE, ErrorNotExists, 0));
                return;
            }
            Soul old = g.StarSouls.FirstOrDefault(s => s.Index == pos);
            g.Souls.Remove(soul);
            g.StarSouls.Remove(old);
            soul.Index = pos;
            g.StarSouls.Add(soul);
            List<PacketWriter> answer = new List<PacketWriter> { CharSoulPacket(role, new[] { pos }), SoulAttrPacket(AttrPackageStarPos, soul) };
            if (old != null)
            {
                old.Index = grid;
                g.Souls.Add(old);
                answer.Add(SoulAttrPacket(AttrPackageSoulBag, old));
            }
            answer.Add(SoulBagPacket(role, new[] { grid }));
            session.Send(answer.ToArray());
        }

        /// <summary>Level up the soul on a star position with souls of the bag (the rest of EncodePacketItemUpgrade:
        /// u16 star position, u8 0 do it / 1 only tell the result, u16 count, u16 grids). The materials' exp and
        /// base exp go to the soul up to its top level. Told: ZM_SID_GET_EVOLUTION_ANSWER (type 1) with the level
        /// and attributes it would have. Done: the bag, the star position and the answer.</summary>
        [SubHandles(Cid.ZM_CID_EQUIP_LEVELUP, PackageStarPos)]
        void OnSoulLevelup(GameSession session, PacketReader request)
        {
            int pos = request.U16();
            uint action = request.U8();
            int count = request.U16();
            List<int> grids = new List<int>();
            for (int i = 0; i < count; i++) grids.Add(request.U16());
            Role role = session.Role;
            RoleGrowth g = role.Growth;
            Soul target = g.StarSouls.FirstOrDefault(s => s.Index == pos);
            List<Soul> materials = grids.Distinct().Select(i => g.Souls.FirstOrDefault(s => s.Index == i)).ToList();
            if (target == null || materials.Count == 0 || materials.Any(m => m == null))
            {
                session.Send(new PacketWriter(Sid.ZM_SID_EQUIP_LEVELUP_ANSWER).U16((uint)ErrorNotExists).U16(PackageStarPos).U16((uint)pos).U8(0).U8(0));
                return;
            }
            SoulRule rule = State.Growth.SoulKind(target.Id);
            int exp = Math.Min(target.Exp + materials.Sum(m => m.Exp + State.Growth.SoulKind(m.Id).BaseExp), SoulLevelExp(rule.MaxLevel));
            int level = target.Level;
            while (level < rule.MaxLevel && exp >= SoulLevelExp(level + 1)) level++;
            Soul after = new Soul { Index = pos, Id = target.Id, Level = level, Exp = exp };
            if (action != 0)
            {
                int[] attrs = SoulAttrs(after);
                List<int> shown = Enumerable.Range(0, AttrCombatPower).Where(i => attrs[i] != 0).ToList();
                session.Send(new PacketWriter(Sid.ZM_SID_GET_EVOLUTION_ANSWER).U8(1).U16(0).U8(1)
                    .U16((uint)pos).U32(after.Id).U32(1).U32(1).U8(0).U16((uint)rule.MaxLevel).U16(0).U32(0)
                    .I32(attrs[AttrCombatPower]).U32(0).U32(0).U8(0).U8(rule.Color)
                    .U16((uint)level).U16(0).U16((uint)shown.Count).Each(shown, (w, i) => w.U8((uint)i).I32(attrs[i]))
                    .U8(0));
                return;
            }
            foreach (Soul m in materials) g.Souls.Remove(m);
            target.Level = level;
            target.Exp = exp;
            session.Send(SoulBagPacket(role, grids.Distinct()), CharSoulPacket(role, new[] { pos }), SoulAttrPacket(AttrPackageStarPos, target),
                new PacketWriter(Sid.ZM_SID_EQUIP_LEVELUP_ANSWER).U16(0).U16(PackageStarPos).U16((uint)pos).U8(0).U8(0));
        }

        /// <summary>ZM_SID_PURCHASE_INFO: the flags, then the price of "sacrifice all" (u8 times, u16 ingots). The
        /// client takes the packet as the whole purchase state: a part that prices more adds its flags here (the
        /// shop's blocks: GameTcpServer.Shop.cs).</summary>
        PacketWriter PurchaseInfoPacket(Role role)
        {
            SortedDictionary<int, Action<PacketWriter>> blocks = ShopPurchaseBlocks(role);
            blocks[FlagFabao] = w => w.U8((uint)VipCount(role.VipLevel, VipSoulSacrificeAll)).U16((uint)State.Growth.SacrificeAllRmb);
            ArenaPurchaseBlocks(role, blocks);     // GameTcpServer.Arena.cs
            return PurchaseInfo(blocks);
        }

        /// <summary>ZM_SID_GET_REWARD_ANSWER of a sacrifice: type 34, u32 error, no items of the first list, then
        /// per god (u32 soul id or 0 for a failed one, u32 count, u16 level). A single sacrifice carries the next
        /// god in the count and the god sacrificed to in the level.</summary>
        static PacketWriter SacrificeAnswer(int error, List<uint> souls, uint count, uint level)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(RewardTypeSoulSacrifice).I32(error);
            if (error != 0) return w;
            return w.U8(0).U8((uint)souls.Count).Each(souls, (x, s) => x.U32(s).U32(count).U16(level));
        }

        /// <summary>A sacrifice to one god (PackageObjectUse: four u16, unused): free while free sacrifices are
        /// left, else the god's coins. By the god's chance a soul of his comes to the bag and the next god is
        /// up; otherwise his soul power and back to the first god. The bag, attributes and the answer follow.</summary>
        [Handles(Cid.ZM_CID_PACKAGE_OBJECT_RECRUIT)]
        void OnSoulSacrifice(GameSession session, PacketReader request)
        {
            Role role = session.Role;
            if (role == null) return;
            RoleGrowth g = role.Growth;
            SacrificeGod god = State.Growth.Gods[g.MajorGod];
            int grid = FreeSoulGrid(g);
            if (grid < 0 || (g.FreeRecruits < 1 && role.Money < god.Consume))
            {
                session.Send(SacrificeAnswer(ErrorGrowthLack, null, 0, 0));
                return;
            }
            if (g.FreeRecruits > 0) g.FreeRecruits--;
            else role.Money -= god.Consume;
            int pre = g.MajorGod;
            List<PacketWriter> answer = new List<PacketWriter>();
            uint got = Sacrifice(role, pre, grid, answer);
            g.MajorGod = got != 0 ? Math.Min(pre + 1, State.Growth.Gods.Count - 1) : 0;
            answer.Insert(0, RoleAttrPacket(role));
            answer.Add(SacrificeAnswer(0, new List<uint> { got }, (uint)g.MajorGod, (uint)pre));
            session.Send(answer.ToArray());
        }

        /// <summary>"Sacrifice all" (a purchase, no fields): from the VIP level that allows it, for its ingots,
        /// one sacrifice to every god; the first god is up again.</summary>
        [Purchases(PurchaseSoulSacrificeAll)]
        void OnPurchaseSoulSacrificeAll(GameSession session, PacketReader request)
        {
            Role role = session.Role;
            RoleGrowth g = role.Growth;
            int error = VipCount(role.VipLevel, VipSoulSacrificeAll) < 1 ? ErrorVipLevel
                : role.Rmb < State.Growth.SacrificeAllRmb ? ErrorIngotLack
                : State.Growth.SoulGrids - g.Souls.Count < State.Growth.Gods.Count ? ErrorFull : 0;
            if (error != 0)
            {
                session.Send(PurchaseAnswer(PurchaseSoulSacrificeAll, error, 0));
                return;
            }
            role.Rmb -= State.Growth.SacrificeAllRmb;
            List<PacketWriter> answer = new List<PacketWriter>();
            List<uint> got = new List<uint>();
            for (int i = 0; i < State.Growth.Gods.Count; i++) got.Add(Sacrifice(role, i, FreeSoulGrid(g), answer));
            g.MajorGod = 0;
            answer.Insert(0, RoleAttrPacket(role));
            answer.Insert(0, PurchaseAnswer(PurchaseSoulSacrificeAll, 0, 0));
            answer.Add(SacrificeAnswer(0, got, 1, 0));
            session.Send(answer.ToArray());
        }

        /// <summary>One sacrifice to god <paramref name="index"/>: the soul id gained (its bag packets added to
        /// <paramref name="answer"/>) or 0 and the god's soul power.</summary>
        uint Sacrifice(Role role, int index, int grid, List<PacketWriter> answer)
        {
            SacrificeGod god = State.Growth.Gods[index];
            if (!Chance(god.SuccessProb))
            {
                role.Growth.SoulPower += god.SoulReturn;
                return 0;
            }
            Soul soul = new Soul { Index = grid, Id = god.Soul, Level = 1 };
            role.Growth.Souls.Add(soul);
            answer.Add(SoulBagPacket(role, new[] { grid }));
            answer.Add(SoulAttrPacket(AttrPackageSoulBag, soul));
            return god.Soul;
        }

        int FreeSoulGrid(RoleGrowth g)
        {
            for (int i = 0; i < State.Growth.SoulGrids; i++)
                if (!g.Souls.Any(s => s.Index == i)) return i;
            return -1;
        }

        // ================================================================ fashions

        /// <summary>ZM_SID_PACKAGE_FASHION: u32 worn fashion, u8 fashions, u8 essences, the essences (u32), then each
        /// fashion as DecodePackageFashionBase reads it.</summary>
        PacketWriter FashionPacket(Role role)
        {
            RoleGrowth g = role.Growth;
            PacketWriter w = new PacketWriter(Sid.ZM_SID_PACKAGE_FASHION).U32(g.FashionId)
                .U8((uint)g.Fashions.Count).U8((uint)g.Essences.Count).Each(g.Essences, (x, e) => x.I32(e));
            foreach (FashionState f in g.Fashions)
            {
                FashionRule rule = State.Growth.Fashion(f.Id);
                w.U8((uint)f.Index).U32(f.Id).U8((uint)f.Level).U32(rule.Skill).U16((uint)rule.BuyRmb).U16(0).U16((uint)rule.BuyVip)
                    .U16(0).U16((uint)rule.Lucky).I32(rule.EssenceCost).I32(rule.EssenceIndex).I32(f.State)
                    .U8((uint)f.SkillLevel).U8(FashionSkillReady(f) ? 1u : 0u).U32((uint)f.Index)
                    .Str(rule.Skin).Str("").Str("");
                WriteAttrs(w, FashionAttrs(rule, f.Level));
                WriteAttrs(w, FashionAttrs(rule, f.Level + 1));
            }
            return w;
        }

        static bool Owned(FashionState f) { return f.State == FashionGot || f.State > 0; }

        bool FashionSkillReady(FashionState f)
        {
            return Owned(f) && f.SkillLevel == 0 && f.Level >= State.Growth.Fashion(f.Id).SkillLevel;
        }

        static List<int> FashionAttrs(FashionRule rule, int level)
        {
            int[] attrs = new int[AttrCount];
            attrs[rule.Attr] = rule.AttrPerLevel * level;
            attrs[AttrCombatPower] = rule.AttrPerLevel * level * 2;
            return attrs.ToList();
        }

        /// <summary>A fashion (cs_encode_packet.FashionOperate: u8 command, u16 fashion index): buy it (from its VIP
        /// level, for its ingots), wear it, take it off, level it up with its essence (up to the top of its
        /// quality; the quality's last level advances the quality instead), open its skill once its level allows.
        /// The fashions (and the role's skin or ingots) follow; a refusal is a RESULT_ANSWER.</summary>
        [Handles(Cid.ZM_CID_FASHION_OPERATE)]
        void OnFashionOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            int index = request.U16();
            Role role = session.Role;
            if (role == null) return;
            RoleGrowth g = role.Growth;
            FashionState f = g.Fashions.FirstOrDefault(x => x.Index == index);
            FashionRule rule = f == null ? null : State.Growth.Fashion(f.Id);
            int error = rule == null ? ErrorNotExists : 0;
            List<PacketWriter> answer = new List<PacketWriter>();
            if (error == 0)
            {
                switch (command)
                {
                    case FashionPurchase:
                        if (f.State != FashionToBuy) error = ErrorNotExists;
                        else if (rule.BuyVip < 1 || role.VipLevel < rule.BuyVip) error = ErrorVipLevel;
                        else if (role.Rmb < rule.BuyRmb) error = ErrorIngotLack;
                        else
                        {
                            role.Rmb -= rule.BuyRmb;
                            f.State = FashionGot;
                            f.Level = Math.Max(f.Level, 1);
                            answer.Add(RoleAttrPacket(role));
                        }
                        break;
                    case FashionUse:
                        if (!Owned(f)) error = ErrorNotExists;
                        else
                        {
                            g.FashionId = f.Id;
                            answer.Add(CharPacket(role));
                        }
                        break;
                    case FashionUnuse:
                        if (g.FashionId != f.Id) error = ErrorNotExists;
                        else
                        {
                            g.FashionId = 0;
                            answer.Add(CharPacket(role));
                        }
                        break;
                    case FashionLevelup:
                    case FashionUpgradeQuality:
                        bool qualityTop = State.Growth.FashionQualityLevels.Contains(f.Level);
                        if (!Owned(f) || f.Level >= State.Growth.FashionMaxLevel || qualityTop != (command == FashionUpgradeQuality)) error = ErrorNotExists;
                        else if (Attr(g.Essences, rule.EssenceIndex) < rule.EssenceCost) error = ErrorGrowthLack;
                        else
                        {
                            g.Essences[rule.EssenceIndex] -= rule.EssenceCost;
                            f.Level++;
                        }
                        break;
                    case FashionSpell:
                        if (!FashionSkillReady(f)) error = ErrorNotExists;
                        else f.SkillLevel = 1;
                        break;
                    default:
                        error = ErrorNotExists;
                        break;
                }
            }
            if (error != 0)
            {
                session.Send(Refusal(Cid.ZM_CID_FASHION_OPERATE, error, command));
                return;
            }
            answer.Add(FashionPacket(role));
            if (command == FashionUpgradeQuality || command == FashionSpell)
                answer.Add(new PacketWriter(Sid.ZM_SID_FASHION_UPGRADE).U16(0).U16(FashionUpgradeSucceeded));
            session.Send(answer.ToArray());
        }

        // ================================================================ runestones

        /// <summary>ZM_SID_GOD_SEAL_PACKAGE_EVENT: u8 count, then per grid u8 index, u8 update (1 the stone follows:
        /// u32 combat power, u32 id, u8 inlaid, u8 attribute cultivated + 1, u8 count of (u8 attribute, u32 value);
        /// 3 the grid is empty now).</summary>
        public static PacketWriter RunestonePacket(IEnumerable<Runestone> changed, IEnumerable<int> removed)
        {
            List<Runestone> stones = changed.ToList();
            List<int> empty = removed.ToList();
            PacketWriter w = new PacketWriter(Sid.ZM_SID_GOD_SEAL_PACKAGE_EVENT).U8((uint)(stones.Count + empty.Count));
            foreach (Runestone s in stones)
            {
                w.U8((uint)s.Index).U8(1).I32(s.Attrs.Sum(a => a[1]) * 2).U32(s.Id).U8(s.Inlayed ? 1u : 0u).U8((uint)s.CultivateIndex)
                    .U8((uint)s.Attrs.Count).Each(s.Attrs, (x, a) => x.U8((uint)a[0]).I32(a[1]));
            }
            foreach (int i in empty) w.U8((uint)i).U8(3);
            return w;
        }

        /// <summary>ZM_SID_GOD_SEAL_OPERATE_RESULT: u8 error, u8 operation, then that operation's fields.</summary>
        static PacketWriter RunestoneAnswer(int error, uint operation)
        {
            return new PacketWriter(Sid.ZM_SID_GOD_SEAL_OPERATE_RESULT).U8((uint)error).U8(operation);
        }

        /// <summary>The cultivation result not yet kept or given up (operation 5: u8 count, u8 stone, u8 attribute, u32 value).</summary>
        static PacketWriter UntreatedPacket(RoleGrowth g)
        {
            PacketWriter w = RunestoneAnswer(0, RunestoneUntreated);
            if (g.Untreated == null) return w.U8(0);
            return w.U8(1).U8((uint)g.Untreated.Stone).U8((uint)g.Untreated.Attr).I32(g.Untreated.Value);
        }

        /// <summary>Cultivate an attribute of an inlaid runestone (u8 stone, u8 attribute, u8 count, u8 material
        /// stones): the materials (not inlaid) give their god power, which must reach the stone's need; without
        /// materials ingots pay for it, from the VIP level that opens that. The attribute rolls a new value,
        /// kept until the player keeps or gives it up (2, 3).</summary>
        [SubHandles(Cid.ZM_CID_GOD_SEAL_OPERATE, RunestoneCultivate)]
        void OnRunestoneCultivate(GameSession session, PacketReader request)
        {
            int index = request.U8();
            int attr = request.U8();
            int count = request.U8();
            List<int> materialIndexes = new List<int>();
            for (int i = 0; i < count; i++) materialIndexes.Add(request.U8());
            Role role = session.Role;
            RoleGrowth g = role.Growth;
            Runestone stone = role.Runestones.FirstOrDefault(s => s.Index == index);
            RunestoneRule rule = stone == null ? null : State.Growth.RunestoneKind(stone.Id);
            List<Runestone> materials = materialIndexes.Distinct().Select(i => role.Runestones.FirstOrDefault(s => s.Index == i)).ToList();
            int error = 0;
            int rmb = 0;
            if (rule == null || materials.Any(m => m == null || m.Inlayed || m == stone)) error = RuneErrorNoStone;
            else if (!stone.Inlayed) error = RuneErrorNotInlaid;
            else if (attr >= stone.Attrs.Count || (stone.CultivateIndex > 0 && stone.CultivateIndex != attr + 1)) error = RuneErrorAttr;
            else if (materials.Count > 0)
            {
                if (materials.Sum(m => State.Growth.RunestoneKind(m.Id).HoldExp) < rule.NeedExp) error = RuneErrorPower;
            }
            else
            {
                int open = VipOpenLevel(VipRmbCultivate);
                rmb = State.Growth.CultivateRmb * rule.NeedExp;
                if (open < 0 || role.VipLevel < open) error = RuneErrorVip;
                else if (role.Rmb < rmb) error = RuneErrorRmb;
            }
            if (error != 0)
            {
                session.Send(RunestoneAnswer(error, RunestoneCultivate));
                return;
            }
            role.Rmb -= rmb;
            foreach (Runestone m in materials) role.Runestones.Remove(m);
            stone.CultivateIndex = attr + 1;
            int kind = stone.Attrs[attr][0];
            RunestoneAttrRule range = rule.Attrs.FirstOrDefault(a => a.Attr == kind) ?? new RunestoneAttrRule { Attr = kind, Min = 1, Max = 1 };
            g.Untreated = new UntreatedAttr { Stone = index, Attr = kind, Value = mGrowthRandom.Next(range.Min, range.Max + 1) };
            List<PacketWriter> answer = new List<PacketWriter>();
            if (rmb > 0) answer.Add(RoleAttrPacket(role));
            answer.Add(RunestonePacket(new[] { stone }, materials.Select(m => m.Index)));
            answer.Add(RunestoneAnswer(0, RunestoneCultivate).U8((uint)index).U8((uint)attr).U8((uint)kind).I32(g.Untreated.Value));
            session.Send(answer.ToArray());
        }

        /// <summary>Keep the cultivated value (no fields): the stone, the answer and the untreated result (none now) follow.</summary>
        [SubHandles(Cid.ZM_CID_GOD_SEAL_OPERATE, RunestoneReplace)]
        void OnRunestoneReplace(GameSession session, PacketReader request)
        {
            CultivateChoice(session, RunestoneReplace);
        }

        /// <summary>Give the cultivated value up (no fields): the answer and the untreated result (none now) follow.</summary>
        [SubHandles(Cid.ZM_CID_GOD_SEAL_OPERATE, RunestoneAbandon)]
        void OnRunestoneAbandon(GameSession session, PacketReader request)
        {
            CultivateChoice(session, RunestoneAbandon);
        }

        void CultivateChoice(GameSession session, uint operation)
        {
            Role role = session.Role;
            RoleGrowth g = role.Growth;
            UntreatedAttr result = g.Untreated;
            Runestone stone = result == null ? null : role.Runestones.FirstOrDefault(s => s.Index == result.Stone);
            if (stone == null || stone.CultivateIndex < 1)
            {
                session.Send(RunestoneAnswer(RuneErrorNoStone, operation));
                return;
            }
            List<PacketWriter> answer = new List<PacketWriter>();
            g.Untreated = null;
            if (operation == RunestoneReplace)
            {
                stone.Attrs[stone.CultivateIndex - 1] = new List<int> { result.Attr, result.Value };
                answer.Add(RunestonePacket(new[] { stone }, new int[0]));
            }
            answer.Add(RunestoneAnswer(0, operation));
            answer.Add(UntreatedPacket(g));
            session.Send(answer.ToArray());
        }
    }

    /// <summary>The growth rules (GameState.Growth); the client's tables show the same numbers.</summary>
    public class GrowthRules
    {
        /// <summary>The horse's grades in order (the role's horse is one of them).</summary>
        [JsonPropertyName("horses")] public List<HorseGrade> Horses { get; set; } = new List<HorseGrade>
        {
            new HorseGrade { Id = 3001, Grade = 1, BlessMax = 30, CostPills = 2, PillRmb = 1000, RoleLevel = 1, SkillLevelMax = 5, FightDuration = 30000,
                Attrs = new List<int> { 10, 20, 5, 100, 3, 2, 2, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 120 } },
            new HorseGrade { Id = 3002, Grade = 2, BlessMax = 60, CostPills = 3, PillRmb = 2000, RoleLevel = 10, SkillLevelMax = 10, FightDuration = 40000,
                Attrs = new List<int> { 20, 35, 10, 200, 6, 4, 4, 20, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 260 } },
            new HorseGrade { Id = 3003, Grade = 3, BlessMax = 90, CostPills = 4, PillRmb = 3000, RoleLevel = 20, SkillLevelMax = 15, FightDuration = 50000,
                Attrs = new List<int> { 35, 55, 18, 350, 10, 7, 7, 35, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 450 } },
        };
        /// <summary>The horse's skills (dbc_passive_skill) and the grade that teaches each.</summary>
        [JsonPropertyName("horse_skills")] public List<HorseSkillRule> HorseSkills { get; set; } = new List<HorseSkillRule>
        {
            new HorseSkillRule { Id = 601, Grade = 1, EffectPerLevel = 5 },
            new HorseSkillRule { Id = 602, Grade = 2, EffectPerLevel = 5 },
            new HorseSkillRule { Id = 603, Grade = 3, EffectPerLevel = 3 },
        };
        /// <summary>Bless an advance that fails adds, and the chances (percent) it is doubled or quadrupled.</summary>
        [JsonPropertyName("bless_gain")] public int BlessGain { get; set; } = 10;
        [JsonPropertyName("small_crit_prob")] public int SmallCritProb { get; set; } = 10;
        [JsonPropertyName("big_crit_prob")] public int BigCritProb { get; set; } = 5;
        /// <summary>The skill slot machine: slots, mount points a spin costs, ingots a re-roll costs, the
        /// experience a skill gets when 1, 2, 3... slots show it (the client's CONFIG) and the multiple (percent).</summary>
        [JsonPropertyName("skill_slots")] public int SkillSlots { get; set; } = 5;
        [JsonPropertyName("skill_card_mount_points")] public int SkillCardMountPoints { get; set; } = 10;
        [JsonPropertyName("skill_card_exchange_rmb")] public int SkillCardExchangeRmb { get; set; } = 5;
        [JsonPropertyName("horse_skill_exp")] public List<int> HorseSkillExp { get; set; } = new List<int> { 10, 20, 40, 80, 160 };
        [JsonPropertyName("horse_skill_exp_prob")] public List<int> HorseSkillExpProb { get; set; } = new List<int> { 100, 100, 100, 150, 200 };
        [JsonPropertyName("skill_exp_multiple")] public int SkillExpMultiple { get; set; } = 100;
        /// <summary>A horse skill's experience to its next level per level.</summary>
        [JsonPropertyName("horse_skill_level_exp")] public int HorseSkillLevelExp { get; set; } = 100;

        /// <summary>The star positions in order (dbc_fabao_star): the soul type and least colour each holds, the soul power it costs.</summary>
        [JsonPropertyName("star_positions")] public List<StarPosRule> StarPositions { get; set; } = new List<StarPosRule>
        {
            new StarPosRule { SoulType = 1, SoulColor = 0, SoulPower = 100 }, new StarPosRule { SoulType = 2, SoulColor = 0, SoulPower = 200 },
            new StarPosRule { SoulType = 3, SoulColor = 0, SoulPower = 300 }, new StarPosRule { SoulType = 1, SoulColor = 0, SoulPower = 400 },
            new StarPosRule { SoulType = 2, SoulColor = 0, SoulPower = 500 }, new StarPosRule { SoulType = 3, SoulColor = 0, SoulPower = 600 },
            new StarPosRule { SoulType = 1, SoulColor = 1, SoulPower = 700 }, new StarPosRule { SoulType = 2, SoulColor = 1, SoulPower = 800 },
            new StarPosRule { SoulType = 3, SoulColor = 1, SoulPower = 900 }, new StarPosRule { SoulType = 1, SoulColor = 1, SoulPower = 1000 },
            new StarPosRule { SoulType = 2, SoulColor = 1, SoulPower = 1100 }, new StarPosRule { SoulType = 3, SoulColor = 1, SoulPower = 1200 },
        };
        /// <summary>The souls (dbc_fabao): type, colour, the attribute they add per level, base exp, top level.</summary>
        [JsonPropertyName("souls")] public List<SoulRule> Souls { get; set; } = new List<SoulRule>
        {
            new SoulRule { Id = 70001, Type = 1, Color = 2, Attr = 0, AttrPerLevel = 5, BaseExp = 50, MaxLevel = 10 },
            new SoulRule { Id = 70002, Type = 2, Color = 2, Attr = 2, AttrPerLevel = 4, BaseExp = 50, MaxLevel = 10 },
            new SoulRule { Id = 70003, Type = 3, Color = 3, Attr = 3, AttrPerLevel = 20, BaseExp = 80, MaxLevel = 10 },
        };
        /// <summary>Exp from level n to n + 1 is SoulLevelExp * n.</summary>
        [JsonPropertyName("soul_level_exp")] public int SoulLevelExp { get; set; } = 100;
        [JsonPropertyName("soul_grids")] public int SoulGrids { get; set; } = 20;
        [JsonPropertyName("soul_max_grids")] public int SoulMaxGrids { get; set; } = 50;
        /// <summary>The gods of the sacrifice (dbc_fabao_recruit): coins, soul power of a failed sacrifice, chance (percent), the soul given.</summary>
        [JsonPropertyName("gods")] public List<SacrificeGod> Gods { get; set; } = new List<SacrificeGod>
        {
            new SacrificeGod { Consume = 1000, SoulReturn = 10, SuccessProb = 80, Soul = 70001 },
            new SacrificeGod { Consume = 2000, SoulReturn = 20, SuccessProb = 60, Soul = 70002 },
            new SacrificeGod { Consume = 3000, SoulReturn = 30, SuccessProb = 50, Soul = 70001 },
            new SacrificeGod { Consume = 4000, SoulReturn = 40, SuccessProb = 40, Soul = 70002 },
            new SacrificeGod { Consume = 5000, SoulReturn = 50, SuccessProb = 30, Soul = 70003 },
            new SacrificeGod { Consume = 6000, SoulReturn = 60, SuccessProb = 20, Soul = 70003 },
        };
        /// <summary>The ingots of "sacrifice all".</summary>
        [JsonPropertyName("sacrifice_all_rmb")] public int SacrificeAllRmb { get; set; } = 50;

        /// <summary>The fashions (dbc_fashion) and the last level of each quality (dbc_fashion_quality), the top level.</summary>
        [JsonPropertyName("fashions")] public List<FashionRule> Fashions { get; set; } = new List<FashionRule>
        {
            new FashionRule { Id = 50001, Skill = 1013, Skin = "role1-tz2", EssenceIndex = 0, EssenceCost = 5, Lucky = 10, Attr = 0, AttrPerLevel = 8, SkillLevel = 2 },
            new FashionRule { Id = 50002, Skill = 1013, Skin = "role1-tz3", EssenceIndex = 1, EssenceCost = 5, Lucky = 20, Attr = 3, AttrPerLevel = 50, SkillLevel = 3, BuyRmb = 100, BuyVip = 2 },
        };
        [JsonPropertyName("fashion_quality_levels")] public List<int> FashionQualityLevels { get; set; } = new List<int> { 5, 10, 15, 20, 25 };
        [JsonPropertyName("fashion_max_level")] public int FashionMaxLevel { get; set; } = 25;

        /// <summary>The runestones (dbc_godseal): god power a cultivation needs, god power one gives as material,
        /// the range a cultivated attribute rolls in; ingots per god power of an ingot cultivation (the client's CONFIG).</summary>
        [JsonPropertyName("runestones")] public List<RunestoneRule> Runestones { get; set; } = new List<RunestoneRule>
        {
            new RunestoneRule { Id = 60001, NeedExp = 30, HoldExp = 10, Attrs = new List<RunestoneAttrRule> { new RunestoneAttrRule { Attr = 0, Min = 1, Max = 30 } } },
            new RunestoneRule { Id = 60002, NeedExp = 30, HoldExp = 10, Attrs = new List<RunestoneAttrRule> { new RunestoneAttrRule { Attr = 1, Min = 1, Max = 24 } } },
        };
        [JsonPropertyName("cultivate_rmb")] public int CultivateRmb { get; set; } = 1;

        public SoulRule SoulKind(uint id) { return Souls.FirstOrDefault(s => s.Id == id); }
        public FashionRule Fashion(uint id) { return Fashions.FirstOrDefault(f => f.Id == id); }
        public RunestoneRule RunestoneKind(uint id) { return Runestones.FirstOrDefault(r => r.Id == id); }
    }

    public class HorseGrade
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("grade")] public int Grade { get; set; }
        [JsonPropertyName("bless_max")] public int BlessMax { get; set; }
        /// <summary>Pills an advance costs; ingots (hundredths) that stand in for a missing pill.</summary>
        [JsonPropertyName("cost_pills")] public int CostPills { get; set; }
        [JsonPropertyName("pill_rmb")] public int PillRmb { get; set; }
        /// <summary>Chance (percent) an advance succeeds before the bless is full.</summary>
        [JsonPropertyName("success_prob")] public int SuccessProb { get; set; } = 20;
        [JsonPropertyName("role_level")] public int RoleLevel { get; set; }
        [JsonPropertyName("skill_level_max")] public int SkillLevelMax { get; set; }
        [JsonPropertyName("fight_duration")] public int FightDuration { get; set; }
        /// <summary>Battle attributes (ZM_BATTLE_ATTR order; 22 combat power).</summary>
        [JsonPropertyName("attrs")] public List<int> Attrs { get; set; } = new List<int>();
    }

    public class HorseSkillRule
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("grade")] public int Grade { get; set; }
        [JsonPropertyName("effect_per_level")] public int EffectPerLevel { get; set; }
    }

    public class StarPosRule
    {
        [JsonPropertyName("soul_type")] public uint SoulType { get; set; }
        [JsonPropertyName("soul_color")] public uint SoulColor { get; set; }
        [JsonPropertyName("soul_power")] public int SoulPower { get; set; }
    }

    public class SoulRule
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("type")] public uint Type { get; set; }
        [JsonPropertyName("color")] public uint Color { get; set; }
        [JsonPropertyName("attr")] public int Attr { get; set; }
        [JsonPropertyName("attr_per_level")] public int AttrPerLevel { get; set; }
        [JsonPropertyName("base_exp")] public int BaseExp { get; set; }
        [JsonPropertyName("max_level")] public int MaxLevel { get; set; }
    }

    public class SacrificeGod
    {
        [JsonPropertyName("consume")] public uint Consume { get; set; }
        [JsonPropertyName("soul_return")] public int SoulReturn { get; set; }
        [JsonPropertyName("success_prob")] public int SuccessProb { get; set; }
        [JsonPropertyName("soul")] public uint Soul { get; set; }
    }

    public class FashionRule
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("skill")] public uint Skill { get; set; }
        [JsonPropertyName("skin")] public string Skin { get; set; } = "";
        [JsonPropertyName("essence_index")] public int EssenceIndex { get; set; }
        [JsonPropertyName("essence_cost")] public int EssenceCost { get; set; }
        [JsonPropertyName("lucky")] public int Lucky { get; set; }
        [JsonPropertyName("attr")] public int Attr { get; set; }
        [JsonPropertyName("attr_per_level")] public int AttrPerLevel { get; set; }
        /// <summary>The level that lets the skill be opened.</summary>
        [JsonPropertyName("skill_level")] public int SkillLevel { get; set; }
        /// <summary>Buying it: ingots and the VIP level it needs (0: not for sale).</summary>
        [JsonPropertyName("buy_rmb")] public int BuyRmb { get; set; }
        [JsonPropertyName("buy_vip")] public int BuyVip { get; set; }
    }

    public class RunestoneRule
    {
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("need_exp")] public int NeedExp { get; set; }
        [JsonPropertyName("hold_exp")] public int HoldExp { get; set; }
        [JsonPropertyName("attrs")] public List<RunestoneAttrRule> Attrs { get; set; } = new List<RunestoneAttrRule>();
    }

    public class RunestoneAttrRule
    {
        [JsonPropertyName("attr")] public int Attr { get; set; }
        [JsonPropertyName("min")] public int Min { get; set; }
        [JsonPropertyName("max")] public int Max { get; set; }
    }

    /// <summary>A role's growth (Role.Growth).</summary>
    public class RoleGrowth
    {
        /// <summary>The horse: its grade (index into GrowthRules.Horses), bless, advance pills, mount points,
        /// its skills' levels (by GrowthRules.HorseSkills), the slot machine's cards while a spin is shown.</summary>
        [JsonPropertyName("horse_grade")] public int HorseGrade { get; set; }
        [JsonPropertyName("bless")] public int Bless { get; set; }
        [JsonPropertyName("pills")] public int Pills { get; set; }
        [JsonPropertyName("mount_point")] public int MountPoint { get; set; }
        [JsonPropertyName("horse_skills")] public List<HorseSkillState> HorseSkills { get; set; } = new List<HorseSkillState>();
        [JsonPropertyName("skill_card_enabled")] public bool SkillCardEnabled { get; set; }
        [JsonPropertyName("skill_cards")] public List<uint> SkillCards { get; set; } = new List<uint>();
        /// <summary>Star positions open, soul power, free sacrifices left, the god whose turn it is.</summary>
        [JsonPropertyName("star_pos_progress")] public int StarPosProgress { get; set; }
        [JsonPropertyName("soul_power")] public int SoulPower { get; set; }
        [JsonPropertyName("free_recruits")] public int FreeRecruits { get; set; }
        [JsonPropertyName("major_god")] public int MajorGod { get; set; }
        /// <summary>Souls in the bag (Index: the grid) and on the star positions (Index: the position).</summary>
        [JsonPropertyName("souls")] public List<Soul> Souls { get; set; } = new List<Soul>();
        [JsonPropertyName("star_souls")] public List<Soul> StarSouls { get; set; } = new List<Soul>();
        /// <summary>The worn fashion (0 none), the fashions, the fashion essences by kind.</summary>
        [JsonPropertyName("fashion_id")] public uint FashionId { get; set; }
        [JsonPropertyName("fashions")] public List<FashionState> Fashions { get; set; } = new List<FashionState>();
        [JsonPropertyName("essences")] public List<int> Essences { get; set; } = new List<int> { 0, 0, 0, 0, 0 };
        /// <summary>A cultivated runestone value not yet kept or given up.</summary>
        [JsonPropertyName("untreated")] public UntreatedAttr Untreated { get; set; }
    }

    public class HorseSkillState
    {
        [JsonPropertyName("level")] public int Level { get; set; } = 1;
        [JsonPropertyName("exp")] public int Exp { get; set; }
    }

    public class Soul
    {
        [JsonPropertyName("index")] public int Index { get; set; }
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("level")] public int Level { get; set; } = 1;
        /// <summary>Experience counted from level 1.</summary>
        [JsonPropertyName("exp")] public int Exp { get; set; }
    }

    public class FashionState
    {
        [JsonPropertyName("index")] public int Index { get; set; }
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("level")] public int Level { get; set; } = 1;
        /// <summary>ZM_PACKAGE_FASHION_STATE: -3 owned, -2 on sale, -1 shown; positive: owned until then (UTC).</summary>
        [JsonPropertyName("state")] public int State { get; set; } = -1;
        [JsonPropertyName("skill_level")] public int SkillLevel { get; set; }
    }

    /// <summary>A runestone in the role's bag: attributes as (battle attribute, value) pairs; CultivateIndex is the
    /// cultivated attribute + 1 (0 none yet).</summary>
    public class Runestone
    {
        [JsonPropertyName("index")] public int Index { get; set; }
        [JsonPropertyName("id")] public uint Id { get; set; }
        [JsonPropertyName("inlayed")] public bool Inlayed { get; set; }
        [JsonPropertyName("cultivate_index")] public int CultivateIndex { get; set; }
        [JsonPropertyName("attrs")] public List<List<int>> Attrs { get; set; } = new List<List<int>>();
    }

    public class UntreatedAttr
    {
        [JsonPropertyName("stone")] public int Stone { get; set; }
        [JsonPropertyName("attr")] public int Attr { get; set; }
        [JsonPropertyName("value")] public int Value { get; set; }
    }
}
