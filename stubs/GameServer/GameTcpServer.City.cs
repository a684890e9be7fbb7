// Plain stand-in for the game's servers: the city. At login the role's city state comes with its sync (the
// main task, the city's NPCs, the VIP levels, the month card, the rebate, today's meals and the equipment
// fragments the city's red dots read); in the city the
// server answers walking (ZM_CID_ROLE_MOVE, passed on to the other roles of the map), the main task
// (ZM_CID_TASK_OPERATE: accept, hand in), the rewards of the HUD (ZM_CID_GET_REWARD: month card, rebate,
// the luxury meal) and the meal's extra snack (a purchase, VIP only). Every packet is written in the order
// the client's decoder reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZM.GameServer
{
    public partial class GameTcpServer
    {
        /// <summary>ZM_TASK_STATE: accepted, ready to hand in.</summary>
        const uint TaskAccepted = 3, TaskSubmit = 4;
        /// <summary>ZM_TASK_COMMAND: accept, hand in.</summary>
        const uint TaskCommandAccept = 0, TaskCommandSubmit = 1;
        /// <summary>The main task of progress n is task MainTaskFirstId + n.</summary>
        const uint MainTaskFirstId = 1001;
        /// <summary>ZM_GET_REWARD_COMMAND: month card, rebate, vigor getback, meal.</summary>
        const uint RewardCommandMonthCard = 7, RewardCommandChargeBack = 8, RewardCommandVigorGetback = 10, RewardCommandDailyMeal = 12;
        /// <summary>ZM_GET_REWARD_TYPE of the answers: main task, month card, rebate, vigor getback, meal.</summary>
        const uint RewardTypeMainTask = 9, RewardTypeMonthCard = 23, RewardTypeChargeBack = 24, RewardTypeVigorToExp = 32, RewardTypeDailyMeal = 38;
        /// <summary>ZM_PURCHASE_COMMAND.DAILY_MEAL_ADD: an extra snack for a meal.</summary>
        const uint PurchaseDailyMealAdd = 35;
        /// <summary>The client's icon-info item ids (1000 + ZM_ITEM_TYPE): coins, ingots, vigor.</summary>
        const uint ItemCoin = 1000, ItemIngot = 1001, ItemVigor = 1004;
        /// <summary>Error codes the client knows: meal taken (69), not meal time (70), no such meal (71),
        /// VIP level too low (58), too few ingots (259), no more snacks (6).</summary>
        const int ErrorMealTaken = 69, ErrorMealTime = 70, ErrorMealNone = 71, ErrorVipLevel = 58, ErrorIngotLack = 259, ErrorFull = 6;
        /// <summary>The VIP prerogative (VIPPrerogativeDesc) of the meal's extra snack.</summary>
        const int VipMealAddSnack = 43;

        /// <summary>The city's part of a role's sync at login; a role whose last logout lies whole days back is told
        /// the days whose overflowing vigor it may get back (ZM_SID_VIGOR_TO_EXP: u16 days).</summary>
        List<PacketWriter> CitySync(GameSession session, Role role)
        {
            NewDay(role);
            if (role.Logout > 0) role.City.VigorDays += (int)((DateTimeOffset.UtcNow.ToUnixTimeSeconds() - role.Logout) / 86400);
            role.Logout = 0;
            List<PacketWriter> sync = new List<PacketWriter>
            {
                TaskInfo(role),
                new PacketWriter(Sid.ZM_SID_PACKAGE_NPC).U16((uint)State.City.Npcs.Count).Each(State.City.Npcs, (w, n) => w.U32(n)),
                VipInfo(),
                MonthCardInfo(role),
                new PacketWriter(Sid.ZM_SID_CHAGRE_BACK_REWARD).U32(role.City.ChargeBackRmb > 0 ? 1u : 0u),
                MealInfo(role),
                new PacketWriter(Sid.ZM_SID_PACKAGE_EQUIP_FRAGMENT).U16((uint)role.City.Fragments.Count).U8(0)
                    .Each(Enumerable.Range(0, role.City.Fragments.Count), (w, i) => w.U16((uint)i).U32((uint)role.City.Fragments[i])),
            };
            if (role.City.VigorDays > 0) sync.Add(VigorGetbackInfo(role));
            return sync;
        }

        PacketWriter VigorGetbackInfo(Role role)
        {
            return new PacketWriter(Sid.ZM_SID_VIGOR_TO_EXP).U16((uint)role.City.VigorDays);
        }

        /// <summary>The server's local time (the time zone of its config): seconds since 1970.</summary>
        long LocalNow() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + State.Config.TimeZoneOffset; }

        /// <summary>Today's meals and month card claim start over on a new day.</summary>
        void NewDay(Role role)
        {
            long today = LocalNow() / 86400;
            if (role.City.Day == today) return;
            role.City.Day = today;
            role.City.MealsTaken = 0;
            role.City.SnacksAdded = new int[State.City.Meals.Count];
        }

        /// <summary>ZM_SID_TASK_INFO: u16 main task progress, u8 count, the tasks (u32 id, u8 state, u16 passes,
        /// u16 passes needed), u32 task type (0 main).</summary>
        PacketWriter TaskInfo(Role role)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_TASK_INFO).U16((uint)role.City.MainTaskProgress);
            List<uint[]> fashionTasks = FashionTasks(role);     // the daily gift's fashion tasks (GameTcpServer.Shop.cs)
            bool main = role.City.MainTaskProgress < State.City.MainTasks;
            w.U8((uint)((main ? 1 : 0) + fashionTasks.Count));
            if (main) w.U32(MainTaskFirstId + (uint)role.City.MainTaskProgress).U8((uint)role.City.TaskState).U16(0).U16(0);
            foreach (uint[] task in fashionTasks) w.U32(task[0]).U8(task[1]).U16(0).U16(0);
            return w.U32(0);
        }

        /// <summary>ZM_SID_VIP_INFO: the levels that open prerogatives 22-43 (in the decoder's order), u8 VIP level
        /// count, then each level's recharge and its counted prerogatives (none counted here).</summary>
        PacketWriter VipInfo()
        {
            int[] order = { 22, 23, 24, 25, 26, 27, 30, 31, 28, 32, 33, 29, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43 };
            PacketWriter w = new PacketWriter(Sid.ZM_SID_VIP_INFO);
            foreach (int desc in order) w.U8((uint)(byte)VipOpenLevel(desc));
            w.U8((uint)State.City.VipRecharge.Count);
            int[] counted = { 0, 1, 6, 7, 8, 9, 10, 2, 3, 4, 5, 11, 12, 13, 19, 14, 15, 16, 17, 18, 20, 21 };
            for (int level = 0; level < State.City.VipRecharge.Count; level++)
            {
                w.U32(State.City.VipRecharge[level]);
                foreach (int desc in counted) w.U16((uint)VipCount(level, desc));
            }
            return w;
        }

        /// <summary>How many times a VIP level allows a counted prerogative (VIPPrerogativeDesc 0-21) a day.</summary>
        int VipCount(int level, int desc)
        {
            List<int> counts = level >= 0 && level < State.City.VipCounts.Count ? State.City.VipCounts[level] : null;
            return counts != null && desc < counts.Count ? counts[desc] : 0;
        }

        /// <summary>The VIP level that opens a prerogative (VIPPrerogativeDesc), -1 never.</summary>
        int VipOpenLevel(int desc)
        {
            int index = desc - 22;
            return index >= 0 && index < State.City.VipOpenLevels.Count ? State.City.VipOpenLevels[index] : -1;
        }

        /// <summary>ZM_SID_MONTHCARD_INFO: u32 claims open today, u32 days left.</summary>
        PacketWriter MonthCardInfo(Role role)
        {
            bool open = role.City.MonthCardDays > 0 && role.City.MonthCardClaimed != LocalNow() / 86400;
            return new PacketWriter(Sid.ZM_SID_MONTHCARD_INFO).U32(open ? 1u : 0u).U32(role.City.MonthCardDays);
        }

        /// <summary>ZM_SID_DAILY_MEAL: u32 meals taken today (bit per meal), then per meal u8 snacks allowed, u8 added,
        /// u8 vigor in all and, while another snack may be added, u16 its ingots and u8 its vigor.</summary>
        PacketWriter MealInfo(Role role)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_DAILY_MEAL).U32((uint)role.City.MealsTaken);
            for (int i = 0; i < State.City.Meals.Count; i++)
            {
                int added = role.City.SnacksAdded[i];
                w.U8((uint)State.City.SnackMax).U8((uint)added).U8((uint)MealVigor(role, i));
                if (added < State.City.SnackMax) w.U16((uint)State.City.SnackRmb).U8((uint)State.City.SnackVigor);
            }
            return w;
        }

        int MealVigor(Role role, int meal) { return State.City.Meals[meal].Vigor + role.City.SnacksAdded[meal] * State.City.SnackVigor; }

        /// <summary>ZM_SID_GET_REWARD_ANSWER, the reward given: u8 type, u32 0, the type's own fields, u8 count of
        /// (u32 item, u32 count), u8 0 (no items with a level).</summary>
        static PacketWriter RewardAnswer(uint type, params uint[] itemsAndCounts)
        {
            PacketWriter w = new PacketWriter(Sid.ZM_SID_GET_REWARD_ANSWER).U8(type).I32(0);
            if (type == RewardTypeMainTask) w.U32(0).U32(0).U32(0).Str("").Str("");   // skills, mount, function opened
            w.U8((uint)(itemsAndCounts.Length / 2));
            for (int i = 0; i + 1 < itemsAndCounts.Length; i += 2) w.U32(itemsAndCounts[i]).U32(itemsAndCounts[i + 1]);
            return w.U8(0);
        }

        /// <summary>A refusal: ZM_SID_RESULT_ANSWER (u16 request id, u32 error, u16 command).</summary>
        static PacketWriter Refusal(Cid request, int error, uint command)
        {
            return new PacketWriter(Sid.ZM_SID_RESULT_ANSWER).U16((uint)request).I32(error).U16(command);
        }

        /// <summary>Walking in the city (cs_encode_packet.RoleMove: 16.16 fixed source, destination and speed, i32 each):
        /// the role is where it goes; the other roles of its map get ZM_SID_ROLE_MOVE (u32 map, u16 count, then u32
        /// session id and the destination).</summary>
        [Handles(Cid.ZM_CID_ROLE_MOVE)]
        void OnRoleMove(GameSession session, PacketReader request)
        {
            for (int i = 0; i < 3; i++) request.U32();  // where it starts
            int x = (int)request.U32(), y = (int)request.U32(), z = (int)request.U32();
            for (int i = 0; i < 3; i++) request.U32();  // speed
            Role role = session.Role;
            if (role == null) return;
            role.Pos = new[] { x / 65536f, y / 65536f, z / 65536f };
            foreach (GameSession other in Sessions)
                if (other != session && other.Role != null && other.Role.Map == role.Map)
                    other.Send(new PacketWriter(Sid.ZM_SID_ROLE_MOVE).I32(role.Map).U16(1).U32(session.Id).I32(x).I32(y).I32(z));
        }

        /// <summary>The main task (cs_encode_packet.TaskOperate: u8 command, u32 task id). Accepting the current task
        /// or handing it in once it is done moves the progress on: the task list, the role's money and the reward
        /// follow. Anything else is refused (RESULT_ANSWER, error 5).</summary>
        [Handles(Cid.ZM_CID_TASK_OPERATE)]
        void OnTaskOperate(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            uint taskId = request.U32();
            Role role = session.Role;
            if (role == null) return;
            if (FashionTaskOperate(session, command, taskId)) return;  // the daily gift's fashion tasks (GameTcpServer.Shop.cs)
            RoleCity city = role.City;
            bool current = city.MainTaskProgress < State.City.MainTasks && taskId == MainTaskFirstId + (uint)city.MainTaskProgress;
            if (current && command == TaskCommandAccept && city.TaskState < TaskAccepted)
            {
                city.TaskState = (int)TaskAccepted;
                session.Send(TaskInfo(role));
            }
            else if (current && command == TaskCommandSubmit && city.TaskState == TaskSubmit)
            {
                city.MainTaskProgress++;
                city.TaskState = (int)TaskAccepted;
                role.Money += State.City.TaskMoney;
                session.Send(new[] { TaskInfo(role), RoleAttrPacket(role) }.Concat(MainTaskReward(role, city.MainTaskProgress - 1, ItemCoin, State.City.TaskMoney)).ToArray());   // GameTcpServer.Equip.cs: the task's equipment
            }
            else
                session.Send(Refusal(Cid.ZM_CID_TASK_OPERATE, ErrorNotExists, command));
        }

        /// <summary>The goal of main task <paramref name="progress"/> reached in play (its level won, the smith's evolution):
        /// while it is the role's accepted task it becomes ready to hand in. Returns the new task list, or null.</summary>
        PacketWriter MainTaskDone(Role role, int progress)
        {
            if (role.City.MainTaskProgress != progress || role.City.TaskState != TaskAccepted) return null;
            role.City.TaskState = (int)TaskSubmit;
            return TaskInfo(role);
        }

        /// <summary>A reward (cs_encode_packet.GetReward: u8 command, then u8 index for the meal): the month card's
        /// ingots once a day while the card lasts, the rebate's ingots once, a meal's vigor in its time, the vigor of the days
        /// away (u8 0: got back, a vigor a day for vigor_getback_rmb ingots a day, as the popup says; 1: given up, answered
        /// by the result answer the city waits for). A refusal
        /// comes as RESULT_ANSWER with the error the client shows (69, 70, 71 for the meal, 5 otherwise).</summary>
        [Handles(Cid.ZM_CID_GET_REWARD)]
        void OnGetReward(GameSession session, PacketReader request)
        {
            uint command = request.U8();
            Role role = session.Role;
            if (role == null) return;
            NewDay(role);
            RoleCity city = role.City;
            switch (command)
            {
                case RewardCommandMonthCard:
                    if (city.MonthCardDays == 0 || city.MonthCardClaimed == LocalNow() / 86400) break;
                    city.MonthCardClaimed = LocalNow() / 86400;
                    city.MonthCardDays--;
                    role.Rmb += (int)State.City.MonthCardRmb;
                    session.Send(MonthCardInfo(role), RoleAttrPacket(role), RewardAnswer(RewardTypeMonthCard, ItemIngot, State.City.MonthCardRmb));
                    return;
                case RewardCommandChargeBack:
                    if (city.ChargeBackRmb == 0) break;
                    uint rmb = city.ChargeBackRmb;
                    city.ChargeBackRmb = 0;
                    role.Rmb += (int)rmb;
                    session.Send(new PacketWriter(Sid.ZM_SID_CHAGRE_BACK_REWARD).U32(0), RoleAttrPacket(role), RewardAnswer(RewardTypeChargeBack, ItemIngot, rmb));
                    return;
                case RewardCommandDailyMeal:
                    int meal = request.U8();
                    int error = MealRefusal(role, meal);
                    if (error != 0)
                    {
                        session.Send(Refusal(Cid.ZM_CID_GET_REWARD, error, command));
                        return;
                    }
                    int vigor = MealVigor(role, meal);
                    city.MealsTaken |= 1 << meal;
                    role.Vigor += vigor;
                    session.Send(MealInfo(role), RoleAttrPacket(role), RewardAnswer(RewardTypeDailyMeal, ItemVigor, (uint)vigor));
                    return;
                case RewardCommandVigorGetback:
                    bool pay = request.U8() == 0;
                    int days = city.VigorDays, cost = pay ? days * State.City.VigorGetbackRmb : 0;
                    if (days == 0 || role.Rmb < cost)
                    {
                        session.Send(Refusal(Cid.ZM_CID_GET_REWARD, days == 0 ? ErrorNotExists : ErrorIngotLack, command));
                        return;
                    }
                    city.VigorDays = 0;
                    if (!pay)
                    {
                        session.Send(VigorGetbackInfo(role), new PacketWriter(Sid.ZM_SID_RESULT_ANSWER).U16((uint)Cid.ZM_CID_GET_REWARD).I32(0).U16(command));
                        return;
                    }
                    role.Rmb -= cost;
                    role.Vigor += days;
                    session.Send(VigorGetbackInfo(role), RoleAttrPacket(role), RewardAnswer(RewardTypeVigorToExp, ItemVigor, (uint)days));
                    return;
                case RewardCommandGuildFight:
                    OnGetGuildWarReward(session, role);  // GameTcpServer.GuildWar.cs
                    return;
                case RewardCommandDailyGuild:
                    OnGetGuildGift(session, role);  // GameTcpServer.Guild.cs
                    return;
            }
            session.Send(Refusal(Cid.ZM_CID_GET_REWARD, ErrorNotExists, command));
        }

        /// <summary>Why a meal can't be had now (0: it can).</summary>
        int MealRefusal(Role role, int meal)
        {
            if (meal < 0 || meal >= State.City.Meals.Count) return ErrorMealNone;
            long second = LocalNow() % 86400;
            if (second < State.City.Meals[meal].Start || second >= State.City.Meals[meal].End) return ErrorMealTime;
            if ((role.City.MealsTaken & (1 << meal)) != 0) return ErrorMealTaken;
            return 0;
        }

        /// <summary>An extra snack for a meal (u8 meal): from the VIP level that opens it, in the meal's time, while
        /// snacks are left, for its ingots; the answer, then the meal and the role's attributes.</summary>
        [Purchases(PurchaseDailyMealAdd)]
        void OnPurchaseMealSnack(GameSession session, PacketReader request)
        {
            uint meal = request.U8();
            Role role = session.Role;
            NewDay(role);
            int open = VipOpenLevel(VipMealAddSnack);
            int error = open < 0 || role.VipLevel < open ? ErrorVipLevel : MealRefusal(role, (int)meal);
            if (error == 0 && role.City.SnacksAdded[meal] >= State.City.SnackMax) error = ErrorFull;
            if (error == 0 && role.Rmb < State.City.SnackRmb) error = ErrorIngotLack;
            if (error != 0)
            {
                session.Send(PurchaseAnswer(PurchaseDailyMealAdd, error, meal));
                return;
            }
            role.Rmb -= State.City.SnackRmb;
            role.City.SnacksAdded[meal]++;
            session.Send(PurchaseAnswer(PurchaseDailyMealAdd, 0, meal), MealInfo(role), RoleAttrPacket(role));
        }
    }

    /// <summary>The city's rules (GameState.City).</summary>
    public class CityRules
    {
        /// <summary>The NPCs standing in the city (ids of the client's NPC table).</summary>
        [JsonPropertyName("npcs")] public List<uint> Npcs { get; set; } = new List<uint> { 1, 2, 3, 4 };
        /// <summary>How many main tasks there are (task 1001 + progress while the progress is below it).</summary>
        [JsonPropertyName("main_tasks")] public int MainTasks { get; set; } = 4;
        /// <summary>The money a main task gives when handed in.</summary>
        [JsonPropertyName("task_money")] public uint TaskMoney { get; set; } = 500;
        /// <summary>The main task (its progress) whose goal is evolving a weapon (task 1004, the smith's); a fight task's
        /// goal is its level (BattleLevel.TaskProgress).</summary>
        [JsonPropertyName("evolve_task")] public int EvolveTask { get; set; } = 3;
        /// <summary>The recharge (ingots) each VIP level needs, from VIP 0.</summary>
        [JsonPropertyName("vip_recharge")] public List<uint> VipRecharge { get; set; } = new List<uint> { 0, 10, 100, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
        /// <summary>The VIP level that opens each prerogative from VIPPrerogativeDesc 22 on (-1 never): index 7 is
        /// the guild's ingot donation (29), 15 creating a guild (37), 18 universal fragments for missing ones (40), 21 the meal's extra snack (43).</summary>
        [JsonPropertyName("vip_open_levels")] public List<int> VipOpenLevels { get; set; } = new List<int>
            { -1, -1, -1, -1, -1, -1, -1, 3, -1, -1, -1, -1, -1, -1, -1, 2, -1, -1, 3, -1, -1, 2 };
        /// <summary>By VIP level, the times a day each counted prerogative (VIPPrerogativeDesc 0-21) is allowed (none listed: 0).</summary>
        [JsonPropertyName("vip_counts")] public List<List<int>> VipCounts { get; set; } = new List<List<int>>();
        /// <summary>The meals of a day (0 lunch, 1 dinner) as the client's meal table has them.</summary>
        [JsonPropertyName("meals")] public List<Meal> Meals { get; set; } = new List<Meal>
            { new Meal { Start = 43200, End = 50400, Vigor = 30 }, new Meal { Start = 64800, End = 72000, Vigor = 30 } };
        /// <summary>Extra snacks a meal may have, their ingots and vigor.</summary>
        [JsonPropertyName("snack_max")] public int SnackMax { get; set; } = 2;
        [JsonPropertyName("snack_rmb")] public int SnackRmb { get; set; } = 20;
        [JsonPropertyName("snack_vigor")] public int SnackVigor { get; set; } = 10;
        /// <summary>The ingots the month card gives a day.</summary>
        [JsonPropertyName("month_card_rmb")] public uint MonthCardRmb { get; set; } = 100;
        /// <summary>The ingots that get back a day away's overflowing vigor.</summary>
        [JsonPropertyName("vigor_getback_rmb")] public int VigorGetbackRmb { get; set; } = 10;
    }

    /// <summary>A meal's time (seconds of the day) and vigor.</summary>
    public class Meal
    {
        [JsonPropertyName("start")] public int Start { get; set; }
        [JsonPropertyName("end")] public int End { get; set; }
        [JsonPropertyName("vigor")] public int Vigor { get; set; }
    }

    /// <summary>A role's city state (Role.City).</summary>
    public class RoleCity
    {
        [JsonPropertyName("main_task_progress")] public int MainTaskProgress { get; set; }
        /// <summary>The state of the current main task (ZM_TASK_STATE: 3 accepted, 4 done, to hand in).</summary>
        [JsonPropertyName("task_state")] public int TaskState { get; set; } = 3;
        /// <summary>Days left on the month card and the day (local days since 1970) it was last claimed.</summary>
        [JsonPropertyName("month_card_days")] public uint MonthCardDays { get; set; }
        [JsonPropertyName("month_card_claimed")] public long MonthCardClaimed { get; set; } = -1;
        /// <summary>The ingots of the rebate waiting to be claimed (0: none).</summary>
        [JsonPropertyName("charge_back_rmb")] public uint ChargeBackRmb { get; set; }
        /// <summary>Today (local days since 1970), the meals taken today (bit per meal) and the snacks added.</summary>
        [JsonIgnore] public long Day = -1;
        [JsonIgnore] public int MealsTaken;
        [JsonIgnore] public int[] SnacksAdded = new int[0];
        /// <summary>The whole days away whose overflowing vigor waits to be got back or given up.</summary>
        [JsonIgnore] public int VigorDays;
        /// <summary>The equipment fragments by the client's fragment index (ZM_SID_PACKAGE_EQUIP_FRAGMENT: one per kind).</summary>
        [JsonPropertyName("fragments")] public List<int> Fragments { get; set; } = new List<int> { 0, 0, 0 };
    }
}
