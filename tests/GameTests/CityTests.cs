using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The city (CityController, js_main_city, the HUD bars, the UI framework, the prompts) through the
    /// host and the stand-in game server: the role enters the world as the role scene has it do, then "City" loads.</summary>
    public class CityTests
    {
        const string Account = "zm-dev";
        const ulong RoleId = 281474976710657;

        static string Logged(Harness h)
        {
            lock (h.Log) return string.Join("\n", h.Log);
        }

        /// <summary>The program in the city with the account's first role: at Login, connected and logged in as the
        /// develop channel does, the role's login (LOGIN2 → sync → ENTERWORLD → ENTER_MAIN_UI), then "City" as the
        /// role scene loads it. <paramref name="prepare"/> changes the server's state of the role first;
        /// <paramref name="editConfig"/> the shipped config (e.g. its channel).</summary>
        internal static Harness InCity(Action<GameState, Role> prepare = null, Func<string, string> editConfig = null)
        {
            Harness h = new Harness(editConfig: editConfig);
            h.Host.Start();
            Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 30), Logged(h));
            Role role = h.GameServer.State.FindRole(RoleId);
            if (prepare != null) prepare(h.GameServer.State, role);

            Game.CSStart.InitPlayer();
            Game.CSStart.m_uid = Account;
            UI.CreatePromptUIRoot();
            Game.CSStart.m_serverId = 1;
            Game.CSStart.m_serverIp = config.server_ip;
            Game.CSStart.m_serverPort = h.GameServer.Port;
            cs_network.ConnectResult? result = null;
            Game.CSStart.Connect2GameServer(r => result = r);
            Assert.True(h.Host.RunUntil(() => result != null, 10), Logged(h));
            int succ = 0, entered = 0;
            EventWrapper.Register(GameEvent.AuthSessionSucc, () => succ++);
            EventWrapper.Register(GameEvent.ENTER_MAIN_UI, () => entered++);
            Game.NetworkRequest.RequestLogin(Game.CSStart.m_uid, "1");
            Assert.True(h.Host.RunUntil(() => succ == 1, 10), Logged(h));
            Game.CSStart.m_currentRoleId = RoleId;
            Game.NetworkRequest.RequestEnterGame(RoleId);
            Assert.True(h.Host.RunUntil(() => entered == 1, 10), Logged(h));

            GlobalScene.StartLoad("City");
            Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City" && UI.MainUI != null && CityRole() != null, 10), Logged(h));
            h.Host.RunFrames(5);
            return h;
        }

        /// <summary>The player's own role walking in the city.</summary>
        static js_main_city_role CityRole()
        {
            cs_other_role self = Game.PlayerData == null || Game.PlayerData.m_OtherRoleArray.Count == 0 ? null : Game.PlayerData.m_OtherRoleArray[0] as cs_other_role;
            return self == null || self.m_Role == null ? null : self.m_Role.GetComponent<js_main_city_role>();
        }

        static GameSession Session(Harness h)
        {
            return h.GameServer.Sessions.Last();
        }

        /// <summary>The names of the function buttons on a bar of the HUD.</summary>
        static string[] Buttons(Harness h, string bar)
        {
            GameObject root = h.Host.Find("UIRoot/UICamera/MainUI/" + bar);
            return root.GetComponentsInChildren<FunctionBar>(false).Select(b => b.name).OrderBy(n => n).ToArray();
        }

        static string Label(Harness h, string path)
        {
            return h.Host.Find(path).GetComponent<UILabel>().text;
        }

        static void NoExceptions(Harness h)
        {
            lock (h.Log) Assert.DoesNotContain(h.Log, l => l.StartsWith("[Exception]"));
        }

        /// <summary>The server's clock (and so the client's, from its CONFIG) shows this time of day.</summary>
        static void At(GameState s, int secondOfDay)
        {
            s.Config.TimeZoneOffset = secondOfDay - (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 86400);
        }

        const int Lunch = 45000;
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Panels = "UIRoot/UICamera/PanelRoot/";

        [Fact]
        public void TheCityShowsThePlayerAndTheButtonsHisProgressOpens()
        {
            using (Harness h = InCity((s, r) => r.City.MainTaskProgress = 2))
            {
                // the role in the city, its name over its head; the NPCs at their points
                js_main_city_role self = CityRole();
                Assert.Equal("剑心", self.name);
                Assert.Equal("剑心", self.m_NameTransform.GetComponent<PlayerName>().m_kPlayerName.text);
                Assert.Equal(new[] { "商人", "村长", "铁匠", "驯马师" }, h.Host.Find("MainCity_City").GetComponentsInChildren<js_main_city_npc>().Select(n => n.name).OrderBy(n => n));
                Assert.Equal(52000u, Game.PlayerData.m_u32Money);
                Assert.Equal(30, Game.PlayerData.m_i32RMB);
                Assert.Equal(80, Game.PlayerData.m_i32Vigor);
                Assert.Equal(12, Game.PlayerData.m_MainChar.m_i32Level);

                // the bars: what the table puts on them and progress 2 opens (equip, mount, friend; not fashion 3)
                Assert.Equal(new[] { "FunctionButton1", "FunctionButton2", "FunctionButton3" }, Buttons(h, "BottomRightH"));
                Assert.Equal(new[] { "FunctionButton12", "FunctionButton6", "FunctionButton7", "FunctionButton8" }, Buttons(h, "BottomRightV"));
                Assert.Equal(new[] { "FunctionButton36" }, Buttons(h, "TopRightV"));
                Assert.Equal(new[] { "FunctionButton38", "FunctionButton5" }, Buttons(h, "TopLeftV"));
                Assert.Equal(new[] { -45f, -135f }, new[] { "FunctionButton38", "FunctionButton5" }.Select(b => h.Host.Find("UIRoot/UICamera/MainUI/TopLeftV/" + b).transform.localPosition.y));   // one under the other
                Assert.Equal("坐骑", Label(h, "UIRoot/UICamera/MainUI/BottomRightH/Buttons/FunctionButton2/Title/Name"));
                NoExceptions(h);
            }
        }

        [Fact]
        public void AFunctionButtonOpensItsPanelWhichCoversTheCityUntilClosed()
        {
            using (Harness h = InCity((s, r) => At(s, Lunch)))
            {
                // the meal button (function 14, shown in the meal's time) opens the panel the table names for it
                GameObject main = h.Host.Find(Hud.TrimEnd('/'));
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton14"));
                h.Host.RunFrames(2);
                Assert.True(h.Host.Find(Panels + "luxury_meal").activeInHierarchy);
                Assert.False(main.activeSelf);
                Assert.Equal("豪华午餐", Label(h, Panels + "luxury_meal/Back/TitleRoot/Title"));
                Assert.Equal("午餐时间: 12:00-14:00", Label(h, Panels + "luxury_meal/Container/TopNote"));
                Assert.False(h.Host.Find(Panels + "luxury_meal/Buttons/BtnAddSnack").activeSelf);    // VIP 0: no extra snack
                Assert.Equal("[00ff00]VIP2开启加菜功能", Label(h, Panels + "luxury_meal/BottomNote"));

                // a second panel covers the first; CloseCurrent destroys it and shows the first again, the city stays covered
                Assert.NotNull(GameUI.OpenPanel("game_strategy"));
                Assert.False(h.Host.Find(Panels + "luxury_meal").activeSelf);
                GameUI.CloseCurrent();
                Assert.Null(h.Host.Find(Panels + "game_strategy"));
                Assert.True(h.Host.Find(Panels + "luxury_meal").activeSelf);
                Assert.False(main.activeSelf);

                // CloseAll closes (destroys) both and shows the city again; its panel's close button does the same
                GameUI.OpenPanel("game_world");
                GameUI.CloseAll();
                Assert.Null(h.Host.Find(Panels + "luxury_meal"));
                Assert.Null(h.Host.Find(Panels + "game_world"));
                Assert.True(main.activeSelf);
                Assert.Null(PanelStack.Instance.GetCurrentNode());
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton14"));
                Assert.True(h.Host.Click(Panels + "luxury_meal/BtnClose"));
                Assert.True(main.activeSelf);

                // a name no panel class of the project stands behind opens nothing and says so
                Assert.Null(GameUI.OpenPanel("vip_prerogative"));
                Assert.True(h.Logged("GameUI: no panel vip_prerogative"), Logged(h));
                Assert.True(main.activeSelf);
                Assert.Null(PanelStack.Instance.GetCurrentNode());
                NoExceptions(h);
            }
        }

        [Fact]
        public void HandingInTheMainTaskPlaysTheNewFunctionAndAddsItsButton()
        {
            using (Harness h = InCity((s, r) => r.City.TaskState = 4))
            {
                Assert.DoesNotContain("FunctionButton3", Buttons(h, "BottomRightH"));
                UI.Mission.ShowMissionDetail(1001);
                Assert.Equal("森林除害", Label(h, "UIRoot/UICamera/Mission/Dialogue/Title"));
                Assert.True(h.Host.Click("UIRoot/UICamera/Mission/Dialogue/BtnOk"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(Panels + "OpenNewFunctionPanel(Clone)") != null, 10), Logged(h));
                Assert.Equal(1, Game.PlayerData.m_i32MainTaskProgress);
                Assert.Equal(52500u, Game.PlayerData.m_u32Money);
                Assert.Equal("完成主线任务 森林除害 开启", Label(h, Panels + "OpenNewFunctionPanel(Clone)/Desc"));
                Assert.Equal("好友", Label(h, Panels + "OpenNewFunctionPanel(Clone)/Function/Title/Name"));

                // tapped: the bottom bar opens and the button flies into it
                Assert.True(h.Host.Click(Panels + "OpenNewFunctionPanel(Clone)"));
                Assert.True(h.Host.RunUntil(() => Buttons(h, "BottomRightH").Contains("FunctionButton3"), 10), Logged(h));
                Assert.Null(h.Host.Find(Panels + "OpenNewFunctionPanel(Clone)"));
                Assert.True(Game.PlayerData.m_CityData.BottomRightOpen);
                Assert.Contains(Game.PlayerData.m_CityData.GetNowCityFunction(5), f => f.functionId == 3);
                Assert.Equal(1, h.GameServer.State.FindRole(RoleId).City.MainTaskProgress);
                NoExceptions(h);
            }
        }

        /// <summary>A finger on the scene at a point of the ground, as the main camera sees it.</summary>
        static void Tap(Harness h, Vector3 world)
        {
            Input.Tap(0, Camera.main.WorldToScreenPoint(world));
            h.Host.RunFrames(3);
        }

        [Fact]
        public void TappingTheGroundWalksThereAndReachingAnNpcShowsItsDialogue()
        {
            using (Harness h = InCity())
            {
                GameSession session = Session(h);
                Role role = h.GameServer.State.FindRole(RoleId);
                Vector3 spot = new Vector3(2, 0, -2);
                Tap(h, spot);
                Assert.True(h.Host.RunUntil(() => Math.Abs(role.Pos[0] - 2f) < 0.05f && Math.Abs(role.Pos[2] + 2f) < 0.05f, 5), Logged(h));
                Assert.Contains(ZM_CPID.ZM_CID_ROLE_MOVE, session.Requests);
                Assert.True(h.Host.RunUntil(() => (CityRole().transform.position - spot).sqrMagnitude < 0.01f, 10), Logged(h));

                // the elder has no function and no task to hand in: walking to him shows his dialogue
                GameObject elder = h.Host.Find("MainCity_City/村长");
                Tap(h, elder.transform.position + Vector3.up);
                GameObject dialogue = h.Host.Find("UIRoot/UICamera/Mission/Dialogue");
                Assert.True(h.Host.RunUntil(() => dialogue.activeSelf, 10), Logged(h));
                Assert.Equal("村长", Label(h, "UIRoot/UICamera/Mission/Dialogue/Title"));
                Assert.Contains("森林除害", Label(h, "UIRoot/UICamera/Mission/Dialogue/Content"));
                Assert.True((CityRole().transform.position - h.Host.Find("MainCity_City/NpcPoint3").transform.position).sqrMagnitude < 1f);
                Assert.False(CityRole().gameObject.activeSelf);

                // closing it shows the city's roles again
                Assert.True(h.Host.Click("UIRoot/UICamera/Mission/Dialogue/BtnOk"));
                Assert.False(dialogue.activeSelf);
                Assert.True(CityRole().gameObject.activeSelf);

                // the task made ready while in the city: the elder now hands it in
                session.Send(new PacketWriter(ZM_SPID.ZM_SID_TASK_INFO).U16(0).U8(1).U32(1001).U8((uint)ZM_TASK_STATE.SUBMIT).U16(0).U16(0).U32(0));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_TaskArray.Count > 0 && ((cs_task_base)Game.PlayerData.m_TaskArray[0]).m_i32State == ZM_TASK_STATE.SUBMIT, 5), Logged(h));
                Tap(h, elder.transform.position + Vector3.up);
                Assert.True(h.Host.RunUntil(() => dialogue.activeSelf, 10), Logged(h));
                Assert.Equal("森林除害", Label(h, "UIRoot/UICamera/Mission/Dialogue/Title"));
                NoExceptions(h);
            }
        }

        static bool Dot(Harness h, string bar, int function)
        {
            return h.Host.Find(Hud + bar + "/Buttons/FunctionButton" + function + "/AlertTip").activeSelf;
        }

        [Fact]
        public void TheOperateGuideTipRulesSetTheRedDotsWhenTheEventFires()
        {
            using (Harness h = InCity((s, r) => r.City.MainTaskProgress = 2))
            {
                GameObject switchDot = h.Host.Find(Hud + "BtnSwitch/AlertTip");
                Assert.True(Dot(h, "BottomRightH", 1));     // a sword in the bag beats the empty weapon slot
                Assert.True(Dot(h, "BottomRightH", 2));     // mount advance: the materials cover its cost
                Assert.False(Dot(h, "BottomRightH", 3));    // friend: no requests, no gifts
                Assert.True(Dot(h, "BottomRightV", 7));     // shop: today's free lottery is left
                Assert.False(Dot(h, "BottomRightV", 8));    // mail: nothing unread
                Assert.True(switchDot.activeSelf);          // the closed bar's buttons have dots

                // opened, the switch needs no dot; closed again it has one
                Assert.True(h.Host.Click(Hud + "BtnSwitch"));
                Assert.False(switchDot.activeSelf);
                Assert.True(h.Host.Click(Hud + "BtnSwitch"));
                Assert.True(switchDot.activeSelf);

                // the bag's grids emptied (item records of id 0, as the stand-in writes records): the bag's update
                // fires the event and the equipment's dot goes
                var writeItem = (Action<PacketWriter, Item>)Delegate.CreateDelegate(typeof(Action<PacketWriter, Item>),
                    typeof(GameTcpServer).GetMethod("WriteItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static));
                Session(h).Send(new PacketWriter(ZM_SPID.ZM_SID_PACKAGE_ITEM).I32(100).I32(30).I32(2).I32(0).I32(1)
                    .Each(new[] { new Item { Index = 0, Id = 0 }, new Item { Index = 1, Id = 0 } }, writeItem));
                Assert.True(h.Host.RunUntil(() => !Dot(h, "BottomRightH", 1), 5), Logged(h));
                Assert.True(Dot(h, "BottomRightH", 2));
                NoExceptions(h);
            }
        }

        [Fact]
        public void PromptsShowWarningsPopupsTheWaitOverlayAndTheServersRefusal()
        {
            using (Harness h = InCity((s, r) => { At(s, Lunch); r.City.MainTaskProgress = 6; }))
            {
                // the server has lunch as taken already: the request waits under the overlay, the refusal's tip follows
                h.GameServer.State.FindRole(RoleId).City.MealsTaken = 1;
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton14"));
                Assert.True(h.Host.Click(Panels + "luxury_meal/Buttons/BtnEnjoy"));
                Assert.NotNull(h.Host.Find("PromptUIRoot/WaitServerData(Clone)"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/WaitServerData(Clone)") == null, 5), Logged(h));
                GameObject warning = h.Host.Find("PromptUIRoot/WarningPanel");
                Assert.Equal("午晚餐已经领取过了", Label(h, "PromptUIRoot/WarningPanel/Text"));
                Assert.Equal(Vector3.zero, warning.transform.localPosition);
                Assert.True(h.Host.RunUntil(() => warning.transform.localPosition.x == 10000f, 5));

                // the guild fight without a guild: the popup of its PopupType, one button, which leads to the guilds to join
                Assert.True(h.Host.Click(Hud + "TopRightV/Buttons/FunctionButton23"));
                GameObject popup = h.Host.Find("PromptUIRoot/PopupPanel");
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_33), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_34), Label(h, "PromptUIRoot/PopupPanel/Content"));
                Assert.False(h.Host.Find("PromptUIRoot/PopupPanel/BtnRight").activeSelf);
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.Null(h.Host.Find("PromptUIRoot/PopupPanel"));
                Assert.True(h.Host.Find(Panels + "guilds").activeInHierarchy);
                NoExceptions(h);
            }
        }

        /// <summary>Three days away: the vigor getback's button, its popup (a vigor a day for 10 ingots a day) and the ingots paid.</summary>
        [Fact]
        public void ARoleAwayForDaysGetsItsOverflowingVigorBackForIngots()
        {
            using (Harness h = InCity((s, r) => r.Logout = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3 * 86400 - 60))
            {
                const string popup = "PromptUIRoot/RewardPopupPanel(Clone)/";
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton114"), string.Join(",", Buttons(h, "TopRightH")));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(popup) != null, 5), Logged(h));
                Assert.Equal("体力:[ffff00]3", Label(h, popup + "Container/Reward"));
                Assert.Equal("是否花费[ffff00]30[-]元宝取回？", Label(h, popup + "Container/BottomDesc"));
                int rmb = Game.PlayerData.m_i32RMB, vigor = Game.PlayerData.m_i32Vigor;
                Assert.True(h.Host.Click(popup + "Buttons/Button1"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32Vigor == vigor + 3, 5), Logged(h));
                Assert.Equal(rmb - 30, Game.PlayerData.m_i32RMB);
                Assert.True(h.Host.RunUntil(() => !Buttons(h, "TopRightH").Contains("FunctionButton114"), 5));
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheHudsRebateMonthCardAndMealRewardsAreClaimedAndASnackNeedsItsVipLevel()
        {
            using (Harness h = InCity((s, r) => { At(s, Lunch); r.VipLevel = 2; r.City.MonthCardDays = 30; r.City.ChargeBackRmb = 200; },
                c => c.Replace("\"use_data_eye\": false", "\"use_data_eye\": true")))
            {
                Role role = h.GameServer.State.FindRole(RoleId);
                // the rebate and the month card share a place: the rebate first, then the card
                Assert.DoesNotContain("FunctionButton110", Buttons(h, "TopRightH"));
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton111"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/RewardPopupPanel(Clone)") != null, 5), Logged(h));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.testing_recharge_compensate), Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Back/TitleRoot/Title"));
                Assert.Equal(230, Game.PlayerData.m_i32RMB);
                Assert.Equal("确定", Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Buttons/Button1/Label"));
                Assert.True(h.Host.Click("PromptUIRoot/RewardPopupPanel(Clone)/Buttons/Button1"));
                Assert.True(h.Host.RunUntil(() => Buttons(h, "TopRightH").Contains("FunctionButton110"), 5));
                Assert.DoesNotContain("FunctionButton111", Buttons(h, "TopRightH"));

                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton110"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/RewardPopupPanel(Clone)") != null, 5), Logged(h));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.month_card_reward), Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Back/TitleRoot/Title"));
                Assert.Equal(330, Game.PlayerData.m_i32RMB);
                Assert.Equal(29u, role.City.MonthCardDays);
                // the analytics hear both ingot gains with their sources
                Assert.Contains("DCCoin.gain " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_29) + " rmb 200 230", DCAgent.Records);
                Assert.Contains("DCCoin.gain " + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_28) + " rmb 100 330", DCAgent.Records);
                Assert.True(h.Host.Click("PromptUIRoot/RewardPopupPanel(Clone)/Buttons/Button1"));
                Assert.True(h.Host.RunUntil(() => !Buttons(h, "TopRightH").Contains("FunctionButton110"), 5));

                // lunch with an extra snack (VIP 2 opens it): 20 ingots for 10 more vigor
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton14"));
                Assert.True(h.Host.Click(Panels + "luxury_meal/Buttons/BtnAddSnack"));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Luxury_Meal_Add_Snack_Title), Label(h, "PromptUIRoot/RewardPopupPanel(Clone)/Back/TitleRoot/Title"));
                Assert.True(h.Host.Click("PromptUIRoot/RewardPopupPanel(Clone)/Buttons/Button1"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.LuxuryMealData.AddedTimes[0] == 1, 5), Logged(h));
                Assert.Equal(310, Game.PlayerData.m_i32RMB);
                Assert.Equal("体力:[ffff00]40", Label(h, Panels + "luxury_meal/Container/Reward"));

                // below the snack's VIP level the server refuses it
                role.VipLevel = 1;
                Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.DAILY_MEAL_ADD, 0);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_PruchaseAnswer.m_i32ErrorCode == 58, 5), Logged(h));
                Assert.Equal(1, role.City.SnacksAdded[0]);

                // the meal itself: its vigor, and its button goes until dinner
                Assert.True(h.Host.Click(Panels + "luxury_meal/Buttons/BtnEnjoy"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32Vigor == 120, 5), Logged(h));
                Assert.True(h.Host.RunUntil(() => !Buttons(h, "TopRightH").Contains("FunctionButton14"), 5));
                Assert.Equal(1, role.City.MealsTaken);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheChatBarShowsTheLatestLineAndADotForAPrivateMessage()
        {
            using (Harness h = InCity())
            {
                GameObject dot = h.Host.Find(Hud + "BottomLeftH/BtnChat/NewPrivateChat");
                Assert.False(dot.activeSelf);
                Session(h).Send(new PacketWriter(ZM_SPID.ZM_SID_MESSAGE).U8(0).U8(0).Str("月影").Str("今晚一起打副本"));
                Assert.True(h.Host.RunUntil(() => Label(h, Hud + "BottomLeftH/BtnChat/MainChat").EndsWith("月影: 今晚一起打副本"), 5), Logged(h));
                Assert.StartsWith(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ChatDataManager_world), Label(h, Hud + "BottomLeftH/BtnChat/MainChat"));
                Assert.False(dot.activeSelf);

                // a private message to me
                Session(h).Send(new PacketWriter(ZM_SPID.ZM_SID_MESSAGE).U8(1).U8(0).Str("月影").U8(1).Str("在吗"));
                Assert.True(h.Host.RunUntil(() => dot.activeSelf, 5), Logged(h));
                Assert.EndsWith("月影: 在吗", Label(h, Hud + "BottomLeftH/BtnChat/MainChat"));
                NoExceptions(h);
            }
        }

        [Fact]
        public void EscapeOffersToQuitAndIdlenessClosesTheConnection()
        {
            using (Harness h = InCity())
            {
                Input.PressKey(KeyCode.Escape);
                h.Host.RunFrames(3);
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.exit_game), Label(h, "PromptUIRoot/PopupPanel/Title"));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnRight"));
                Assert.Null(h.Host.Find("PromptUIRoot/PopupPanel"));

                // a finger now and then keeps the connection; none for the configured time closes it
                GameSession session = Session(h);
                Input.Tap(0, new Vector3(100, 100, 0));
                h.Host.RunFrames(3);
                config.non_input_kick_ms = 1500;
                System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                while (clock.ElapsedMilliseconds < 2500)
                {
                    Input.Tap(0, new Vector3(100, 100, 0));
                    h.Host.RunUntil(() => false, 0.3);
                }
                Assert.True(session.Connected);
                clock.Restart();
                Assert.True(h.Host.RunUntil(() => !session.Connected, 10), Logged(h));
                Assert.InRange(clock.ElapsedMilliseconds, 1000, 5000);

                // Escape again: the popup's button quits the game
                Input.PressKey(KeyCode.Escape);
                h.Host.RunFrames(3);
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(PlayerLoop.QuitRequested);
            }
        }

        [Fact]
        public void AfterTheIdleKickThePlayersNextRequestOffersToReconnect()
        {
            using (Harness h = InCity((s, r) => r.City.ChargeBackRmb = 200))
            {
                GameSession session = Session(h);
                config.non_input_kick_ms = 500;
                Assert.True(h.Host.RunUntil(() => !session.Connected, 10), Logged(h));
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton111"));     // the rebate
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/PopupPanel") != null, 5), Logged(h));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3), Label(h, "PromptUIRoot/PopupPanel/Title"));

                // its retry logs in again through the reconnect scene, back to the city
                config.non_input_kick_ms = 600000;
                h.Host.RunFrames(160);      // the retry button waits network_retry_interval_ms
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Any(s => s != session && s.Requests.Contains(ZM_CPID.ZM_CID_LOGIN2)) && Application.loadedLevelName == "City", 10), Logged(h));
            }
        }

        [Fact]
        public void TheHostsClicksArePlayerInputThatKeepsTheConnection()
        {
            using (Harness h = InCity())
            {
                GameSession session = Session(h);
                Assert.True(h.Host.Click(Hud.TrimEnd('/')));
                h.Host.RunFrames(3);
                config.non_input_kick_ms = 1500;
                System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                while (clock.ElapsedMilliseconds < 2500)
                {
                    Assert.True(h.Host.Click(Hud.TrimEnd('/')));
                    h.Host.RunUntil(() => false, 0.3);
                }
                Assert.True(session.Connected, Logged(h));
            }
        }
    }
}
