using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZM.GameServer;
using ZM.Services;

namespace GameTests
{
    /// <summary>The shop, lotteries, mall, recharge, sign-in, gifts and activities from the city (CityTests.InCity),
    /// against the stand-in game server and the SDKs' billing stand-in.</summary>
    public class ShopTests
    {
        const ulong RoleId = 281474976710657;
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Panels = "UIRoot/UICamera/PanelRoot/";

        static string Logged(Harness h) { lock (h.Log) return string.Join("\n", h.Log); }

        static string Label(Harness h, string path) { return h.Host.Find(path).GetComponent<UILabel>().text; }

        static Role Role(Harness h) { return h.GameServer.State.FindRole(RoleId); }

        static GameSession Session(Harness h) { return h.GameServer.Sessions.Last(); }

        static void NoExceptions(Harness h) { lock (h.Log) Assert.DoesNotContain(h.Log, l => l.StartsWith("[Exception]")); }

        /// <summary>A click on an object of a list (its items share a name), as GameHost.Click sends it.</summary>
        static void Click(GameObject go)
        {
            Assert.True(go.activeInHierarchy, go.name + " is not active");
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        static T[] Items<T>(Harness h, string path) where T : Component
        {
            return h.Host.Find(path).GetComponentsInChildren<T>(false).OrderBy(c => c.transform.localPosition.x).ToArray();
        }

        /// <summary>The shipped config as the MSDK channel's Android build has it (open_recharge as given).</summary>
        static Func<string, string> Msdk(bool openRecharge)
        {
            return c => c.Replace("\"channel\": \"develop\"", "\"channel\": \"msdk\"").Replace("\"device\": \"pc\"", "\"device\": \"android\"")
                .Replace("\"open_recharge\": false", "\"open_recharge\": " + (openRecharge ? "true" : "false"));
        }

        /// <summary>Signed in with QQ through MSDK, as the MSDK login task does it.</summary>
        static void QQSignIn(Harness h)
        {
            MsdkLoginInfo info = null;
            MSDKProxy.Init(MSDK_LOGIN_TYPE.QQ, config.url_pay_server, () => { }, () => { });
            MSDKProxy.QQLogin((r, i) => info = i);
            Assert.True(h.Host.RunUntil(() => info != null, 5), Logged(h));
            Game.CSStart.m_msdkUserInfo.loginInfo = info;
        }

        static bool Popup(Harness h, PopupPanelTextType title)
        {
            GameObject popup = h.Host.Find("PromptUIRoot/PopupPanel");
            return popup != null && Label(h, "PromptUIRoot/PopupPanel/Title") == Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(title);
        }

        [Fact]
        public void RechargeGoesThroughTheChannelsHandlerToBillingAndPaidIngotsArriveByThePayPage()
        {
            using (Harness h = CityTests.InCity(null, Msdk(true)))
            {
                QQSignIn(h);
                // the VIP button opens the recharge panel: the items of this device (the iOS one is left out)
                Assert.True(h.Host.Click(Hud + "BtnPanel/BtnVip"));
                DragCameraItem[] items = Items<DragCameraItem>(h, Panels + "recharge/Viewport/ListRoot");
                Assert.Equal(new[] { "[ffbb00]月卡", "[ffbb00]60元宝", "[ffbb00]300元宝", "[ffbb00]980元宝" }, items.Select(i => i.ItemName.text));
                Assert.Equal("充值:[ffff00]25元人民币", items[0].Consume.text);
                Assert.Equal("当前:[ffff00]VIP0", Label(h, Panels + "recharge/VIP/Current"));
                Assert.Equal("再充值元宝:[ffff00]10", Label(h, Panels + "recharge/VIP/Need"));

                // the month card through MsdkRechargeHandler and MSDK's pay: nobody pays, the wait ends, nothing changes
                Click(items[0].BtnItem.gameObject);
                Assert.NotNull(h.Host.Find("PromptUIRoot/WaitServerData(Clone)"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/WaitServerData(Clone)") == null, 5), Logged(h));
                Assert.Equal(new[] { "msdk QQPay sid=1 role=" + RoleId + " acer=250 channel=msdk open_id=zm_player unpaid" }, Billing.Payments);
                Assert.Equal(30, Game.PlayerData.m_i32RMB);

                // paid (the pay screen takes a payment 2 s after the last one: pressed until it waits on the pay): the
                // SDK's server reports it to the pay page, the game server gives the card's ingots and days; VIP 2
                Billing.SetPaid(true);
                Assert.True(h.Host.RunUntil(() => { Click(items[0].BtnItem.gameObject); return h.Host.Find("PromptUIRoot/WaitServerData(Clone)") != null; }, 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 280 && Game.PlayerData.m_i32VipLevel == 2, 10), Logged(h));
                Assert.Equal(30u, Game.PlayerData.m_kMonthCardInfo.m_uiLeftDays);
                Assert.Equal(250u, Role(h).RechargeRmb);
                Assert.True(h.Host.RunUntil(() => h.Host.Find("PromptUIRoot/WaitServerData(Clone)") == null, 5));
                Assert.Equal("当前:[ffff00]VIP2", Label(h, Panels + "recharge/VIP/Current"));
                Assert.Equal("[00ff00]月卡激活中\n还剩30天", items[0].BottomDesc.text);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheEquipmentLotteryDrawsFreeThenForIngotsRerollsAndShowsACardsEquipment()
        {
            using (Harness h = CityTests.InCity((s, r) => r.Shop.Batch = new System.Collections.Generic.List<uint>
                { 10001, 30001, 30002, 30005, 30006, 30008, 20001, 20002, 51001, 10004 }))
            {
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton7"));
                h.Host.RunFrames(1);
                string shop = Panels + "shop/";
                Assert.Equal("每日免费获取一个幸运材料", Label(h, shop + "Top/LeftTimes"));
                EquipLotteryCard[] cards = h.Host.Find(shop + "Draw").GetComponentsInChildren<EquipLotteryCard>();
                Assert.Equal(10, cards.Length);

                // today's free draw: a card of the batch, the twinkle stops on it
                Assert.True(h.Host.Click(shop + "Buttons/BtnLottery"));
                Assert.True(h.Host.RunUntil(() => cards.Count(c => c.AcquiredMark.activeSelf) == 1, 20), Logged(h));
                Assert.Equal(30, Game.PlayerData.m_i32RMB);
                Assert.Equal("今日剩余幸运次数5次", Label(h, shop + "Top/LeftTimes"));
                Assert.Equal(1, Role(h).Shop.Got.Count(g => g));

                // the next costs ingots: the popup first
                Assert.True(h.Host.Click(shop + "Buttons/BtnLottery"));
                Assert.True(Popup(h, PopupPanelTextType.shop_equip_lottery));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => cards.Count(c => c.AcquiredMark.activeSelf) == 2, 20), Logged(h));
                Assert.Equal(10, Game.PlayerData.m_i32RMB);

                // a card's equipment opens its details
                Click(cards[0].transform.Find("ItemIcons(Clone)").gameObject);
                Assert.True(h.Host.RunUntil(() => h.Host.Find(Panels + "equip_detail") != null, 5), Logged(h));
                GameUI.CloseCurrent();

                // the re-roll: a new batch for 10 ingots, no card drawn
                Assert.True(h.Host.Click(shop + "Buttons/BtnChangeBatch"));
                Assert.True(Popup(h, PopupPanelTextType.shop_equip_lottery_change_batch));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32RMB == 0, 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => cards.All(c => !c.AcquiredMark.activeSelf), 5));
                Assert.All(Role(h).Shop.Got, g => Assert.False(g));
                Assert.True(h.Host.Click(shop + "Tabs/BtnClose"));
                Assert.True(h.Host.Find(Hud.TrimEnd('/')).activeSelf);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheLuckyMaterialDrawsOneTenAndTheVipsTenShowTheirResults()
        {
            using (Harness h = CityTests.InCity((s, r) => { r.Rmb = 1000; r.VipLevel = 2; }))
            {
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton7"));
                h.Host.RunFrames(1);
                Assert.True(h.Host.Click(Panels + "shop/Tabs/TabLuckyMaterial"));
                h.Host.RunFrames(1);
                string panel = Panels + "shop_lucky_material/";
                Assert.Null(h.Host.Find(Panels + "shop"));
                LuckyMaterialItem[] items = Items<LuckyMaterialItem>(h, panel + "Viewport/ListRoot");
                Assert.Equal(new[] { "本次免费", "本次消耗:[ffff00]180元宝", "本次消耗:[ffff00]280元宝" }, items.Select(i => i.labelDesc.text));

                string result = "PromptUIRoot/LuckyMaterialResultPanel(Clone)";
                int[] expected = { 1, 10, 10 };
                int[] rmb = { 1000, 820, 540 };
                for (int i = 0; i < 3; i++)
                {
                    Click(items[i].transform.Find("Btn").gameObject);
                    Assert.True(h.Host.RunUntil(() => h.Host.Find(result) != null && Game.PlayerData.m_i32RMB == rmb[i], 10), Logged(h));
                    Assert.Equal(expected[i], h.Host.Find(result).GetComponentsInChildren<ItemIcons>(true).Length);
                    Assert.True(h.Host.Click(result + "/BtnClose"));
                    Assert.Null(h.Host.Find(result));
                }
                Assert.True(Role(h).Shop.TenDrawn && Role(h).Shop.VipTenDrawn);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheRunestoneLotteryDrawsOneAndTenAndTooFewIngotsLeadToTheRefusedRecharge()
        {
            using (Harness h = CityTests.InCity((s, r) => { r.City.MainTaskProgress = 3; r.Rmb = 500; }))
            {
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton7"));
                h.Host.RunFrames(1);
                Assert.True(h.Host.Click(Panels + "shop/Tabs/TabRunestoneLottery"));
                RunestoneLotteryItem[] items = Items<RunestoneLotteryItem>(h, Panels + "shop_runestone_lottery/Viewport/ListRoot");
                Assert.Equal("本次免费", items[0].labelDesc.text);

                // today's free single draw, then ten for their ingots (the popup first)
                string result = "PromptUIRoot/RunestoneLotteryResultPanel(Clone)";
                Click(items[0].transform.Find("Btn").gameObject);
                Assert.True(h.Host.RunUntil(() => h.Host.Find(result) != null, 10), Logged(h));
                Assert.Single(h.Host.Find(result).GetComponentsInChildren<ItemIcons>(true));
                Assert.Equal(5, Role(h).Runestones.Count);     // four in the bag before
                Assert.True(h.Host.Click(result + "/BtnClose"));
                Click(items[1].transform.Find("Btn").gameObject);
                Assert.True(Popup(h, PopupPanelTextType.runestone_lottery_ten_draw));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(result) != null && Game.PlayerData.m_i32RMB == 50, 10), Logged(h));
                Assert.Equal(10, h.Host.Find(result).GetComponentsInChildren<ItemIcons>(true).Length);
                Assert.Equal(15, Game.PlayerData.m_kRunestoneItemData.m_iItemNum);

                // another ten: too few ingots; the popup leads to the recharge, which is closed while open_recharge is off
                Assert.True(h.Host.Click(result + "/BtnContinue"));
                Assert.True(Popup(h, PopupPanelTextType.gold_ingot_lack));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.NotNull(h.Host.Find(Panels + "recharge"));
                Click(Items<DragCameraItem>(h, Panels + "recharge/Viewport/ListRoot")[1].BtnItem.gameObject);
                Assert.True(h.Host.RunUntil(() => h.Host.Show().Contains("封测期间,充值功能暂不开放!"), 5), h.Host.Show());
                Assert.Empty(Billing.Payments);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheIngotMallSellsItsGoodsScrollsItsListAndAComradeInvitedStartsTheFight()
        {
            using (Harness h = CityTests.InCity((s, r) => r.Rmb = 1000))
            {
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton7"));
                h.Host.RunFrames(1);
                Assert.True(h.Host.Click(Panels + "shop/Tabs/TabEmall"));
                string list = Panels + "shop_emall/Viewport/ListRoot";
                DragCameraItem vigor = Items<DragCameraItem>(h, list)[0];
                Assert.Equal("[ffbb00]体力", vigor.ItemName.text);
                Assert.Equal("[ffff00]今日可购买次数:2", vigor.TopDesc.text);
                Click(vigor.BtnItem.gameObject);
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_i32Vigor == 200, 5), Logged(h));
                Assert.Equal(950, Game.PlayerData.m_i32RMB);
                Assert.True(h.Host.RunUntil(() => vigor.TopDesc.text == "[ffff00]今日可购买次数:1", 5));

                // the list keeps the items in sight (and one either side): scrolled, it makes the next ones
                Assert.Equal(5, Items<DragCameraItem>(h, list).Length);
                Transform viewport = h.Host.Find(Panels + "shop_emall/Viewport").transform;
                viewport.localPosition = new Vector3(325 * 6, viewport.localPosition.y, 0);
                h.Host.RunFrames(2);
                Assert.Equal(new[] { 6, 7, 8, 9, 10, 11 }, Items<DragCameraItem>(h, list).Select(i => i.Index));

                // a fight with a friend invited: the fight comrades (StartFightPanel opens them) invite one
                GameUI.CloseAll();
                Session(h).Send(new PacketWriter(ZM_SPID.ZM_SID_FIGHT_FRIEND_LIST).U8(0).U8(1).Str("青衣").Str("role2-tz1").Str("").Str("role2-weapon1")
                    .U32(2600).U16(15).U8(1).U8(1).U8(0).U8(0));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.GetFightFriendPanel().i32Num == 1, 5), Logged(h));
                Game.Battle.type = ZM_FIGHT_DATA_TYPE.NORMAL;
                BattleDataInfo.bigbattleindex = 0;
                BattleDataInfo.smallbattleindex = 0;
                GameUI.OpenPanel("fight_comrade");
                DragCameraItem comrade = Items<DragCameraItem>(h, Panels + "fight_comrade/Viewport/ListRoot").Single();
                Assert.Equal("[ffbb00]青衣", comrade.ItemName.text);
                Click(comrade.BtnItem.gameObject);
                Assert.True(h.Host.RunUntil(() => Game.NextLevelName == "level_1_1", 10), Logged(h));
                Assert.Equal("青衣", BattleDataInfo.FightComradeName);
                NoExceptions(h);
            }
        }

        [Fact]
        public void SignInGivesTheDaysRewardTheDailyGiftShowsTheFashionsAndAnActivityGivesItsReward()
        {
            using (Harness h = CityTests.InCity((s, r) =>
            {
                r.Shop.LoginDays = 2;
                r.Shop.OnlineSeconds = 2000;
                r.Shop.FashionGifts[50002] = new FashionGiftState { Step = 0, State = 4 };   // its task done
            }))
            {
                // signed in on the third day: three days' rewards to take
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton9"), h.Host.Show() + Logged(h));
                string list = Panels + "sign_in/Scroll/ListRoot/";
                SignInIconItem day1 = h.Host.Find(list + "SignInIconItem0").GetComponent<SignInIconItem>();
                Assert.True(day1.Effect.activeSelf);
                Assert.False(h.Host.Find(list + "SignInIconItem3").GetComponent<SignInIconItem>().Effect.activeSelf);
                Assert.True(h.Host.Click(list + "SignInIconItem0/ItemIcons(Clone)"));
                Assert.True(h.Host.RunUntil(() => day1.ReceivedMark.activeSelf, 5), Logged(h));
                Assert.Equal(53000u, Game.PlayerData.m_u32Money);
                Assert.Equal(1, Role(h).Shop.Taken[1901]);

                // the daily gift's fashions (a tab of the same form): the one owned has its skill to activate, the one
                // whose task is done is received
                Assert.True(h.Host.Click(Panels + "sign_in/Tabs/TabFashion"));
                SimpleFashionItem[] fashions = Items<SimpleFashionItem>(h, Panels + "daily_gift_fashion/Viewport/ListRoot");
                Assert.Equal(2, fashions.Length);
                Assert.True(fashions[0].BtnActivateSpell.gameObject.activeSelf);
                Assert.True(fashions[1].BtnReceive.activeSelf);
                Assert.Equal("[00ff00]可领取", fashions[1].ModelItemDesc.text);
                Click(fashions[1].BtnReceive);
                Assert.True(h.Host.RunUntil(() => fashions[1].BtnActivateSpell.gameObject.activeSelf, 5), Logged(h));
                Assert.Equal(-3, Role(h).Growth.Fashions.Single(f => f.Id == 50002).State);
                GameUI.CloseAll();

                // the activity button opens the online activity: 2000 s online earn the 10 and 30 minutes' rewards
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton10"));
                GameActivityItem[] rewards = h.Host.Find(Panels + "activity_cumulative_online_7_days/Scroll/ListRoot").GetComponentsInChildren<GameActivityItem>();
                Assert.Equal(new[] { true, true, false }, rewards.Select(r => r.BtnItem.gameObject.activeSelf));
                Assert.Equal("[ffbb00]在线10分钟", rewards[0].ItemName.text);
                ItemIcons vigorIcon = rewards[1].ListRoot2.GetChild(1).GetComponent<ItemIcons>();     // 30 vigor beside the potions
                Assert.Equal(dbc.m_Table.GetIconInfoIcon(1004), vigorIcon.Icon.spriteName);
                Assert.Equal("30", vigorIcon.StackNum.text);
                Click(rewards[1].BtnItem.gameObject);
                Assert.True(h.Host.RunUntil(() => rewards[1].ReceivedMark.gameObject.activeSelf, 5), Logged(h));
                Assert.Equal(110, Game.PlayerData.m_i32Vigor);
                NoExceptions(h);
            }
        }

        [Fact]
        public void TheQQMembershipOpensThroughMsdkAndThePlatformTellsTheServer()
        {
            using (Harness h = CityTests.InCity(null, Msdk(false)))
            {
                // signed in with QQ before the city (the city shows the QQ membership button to QQ players)
                QQSignIn(h);
                Game.CSStart.MsdkLoginType = MSDKProxy.UserType;
                GlobalScene.StartLoad("City");
                h.Host.RunFrames(5);
                Assert.True(h.Host.RunUntil(() => UI.MainUI != null && h.Host.Find(Hud + "BtnPanel/BtnQQMember").activeInHierarchy, 10), Logged(h));
                Assert.True(h.Host.Click(Hud + "BtnPanel/BtnQQMember"));
                string panel = Panels + "qq_membership_prerogative/";
                Assert.True(h.Host.Find(panel + "BtnQQVip") != null && h.Host.Find(panel + "BtnQQVip").activeSelf, Logged(h) + h.Host.Show());

                // unpaid: no membership, no query
                Assert.True(h.Host.Click(panel + "BtnQQVip"));
                Assert.True(h.Host.RunUntil(() => Billing.Payments.Count == 1, 5), Logged(h));
                h.Host.RunFrames(3);
                Assert.DoesNotContain(ZM_CPID.ZM_CID_PLATFORM_VIP_QUERY, Session(h).Requests);

                // paid: the platform has the member, the game asks the server, which asks the platform
                Billing.SetPaid(true);
                Assert.True(h.Host.Click(panel + "BtnQQVip"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_qqVip == QQVipType.Normal, 5), Logged(h));
                Assert.Contains(ZM_CPID.ZM_CID_PLATFORM_VIP_QUERY, Session(h).Requests);
                GameUI.CloseAll();
                Assert.True(h.Host.Click(Hud + "BtnPanel/BtnQQMember"));
                Assert.False(h.Host.Find(panel + "BtnQQVip").activeSelf);
                Assert.True(h.Host.Find(panel + "BtnQQSuperVip").activeSelf);
                NoExceptions(h);
            }
        }
    }
}
