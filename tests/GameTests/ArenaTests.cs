using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The rankings, the arena, the area search, the daily adventures and the party instances, from the city
    /// through the host and the stand-in game server. 剑心 (the player) is fourth in the arena under 星河, 青衣 and
    /// 小雪; 青衣 is a stand-in player who takes friends at once.</summary>
    public class ArenaTests
    {
        const ulong RoleId = 281474976710657;
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Panels = "UIRoot/UICamera/PanelRoot/";

        static string Logged(Harness h) { lock (h.Log) return string.Join("\n", h.Log); }
        static string Label(Harness h, string path) { return h.Host.Find(path).GetComponent<UILabel>().text; }
        static bool Active(Harness h, string path) { GameObject go = h.Host.Find(path); return go != null && go.activeInHierarchy; }
        static GameSession Session(Harness h) { return h.GameServer.Sessions.Last(); }
        static Role Me(Harness h) { return h.GameServer.State.FindRole(RoleId); }
        static string Dynamic(DynamicTextType t, params string[] args) { return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(t, args); }
        static string Tips(TipsTextType t, params string[] args) { return Singleton<LanguageWrapper>.Instance.ChangeTipsText(t, args); }

        static void NoExceptions(Harness h)
        {
            lock (h.Log) Assert.DoesNotContain(h.Log, l => l.StartsWith("[Exception]"));
        }

        /// <summary>A click on an object of a list whose items share one name (as Host.Click sends it).</summary>
        static void Click(GameObject go)
        {
            Assert.True(go.activeInHierarchy, go.name);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The rows of a list, in order.</summary>
        static Transform[] Rows(Harness h, string list)
        {
            Transform root = h.Host.Find(list).transform;
            return Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i)).ToArray();
        }

        /// <summary>1. The rank button opens the combat power list (GET_RANKING): the roles best first, the player's own
        /// row chosen with its place; another's row offers adding the friend, who then can be bought a drink (the
        /// day's first free: PURCHASE FRIEND_POINT, both get its points), and viewing the player; the level list is
        /// the next tab.</summary>
        [Fact]
        public void RankingsListByTypeAddFriendViewAPlayerAndBuyADrink()
        {
            using (Harness h = CityTests.InCity())
            {
                const string rank = Panels + "rank/";
                Assert.True(h.Host.Click(Hud + "BottomRightV/Buttons/FunctionButton6"), Logged(h));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(rank + "List/ListRoot") != null && Rows(h, rank + "List/ListRoot").Length == 5, 5), Logged(h));
                string[] names = Rows(h, rank + "List/ListRoot").Select(r => r.Find("Name").GetComponent<UILabel>().text).ToArray();
                Assert.Equal(new[] { "星河", "青衣", "剑心", "小雪", "月影" }, names);
                Assert.Equal(Dynamic(DynamicTextType.ArenaPortalUI_my_ranking) + 3, Label(h, rank + "TextRank"));
                Assert.Equal("[ffbb00]剑心", Label(h, rank + "TextRoleName"));
                Assert.False(Active(h, rank + "BtnAddFriend"));

                Click(Rows(h, rank + "List/ListRoot")[1].gameObject);
                Assert.Equal("[ffbb00]青衣", Label(h, rank + "TextRoleName"));
                Assert.True(Active(h, rank + "BtnAddFriend") && Active(h, rank + "BtnLook"));
                Assert.False(Active(h, rank + "BtnDrink"));
                Assert.True(h.Host.Click(rank + "BtnAddFriend"));
                Assert.True(h.Host.RunUntil(() => Active(h, rank + "BtnDrink"), 5), Logged(h));
                Assert.False(Active(h, rank + "BtnAddFriend"));

                int points = Me(h).FriendPoints;
                Assert.True(h.Host.Click(rank + "BtnDrink"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_PruchaseAnswer.m_u32CID == ZM_PURCHASE_COMMAND.FRIEND_POINT, 5), Logged(h));
                Assert.Equal(points + 5, Me(h).FriendPoints);
                Assert.Equal(5, h.GameServer.State.FindRole(281474976710659).FriendPoints);
                Assert.Equal(10, Game.PlayerData.GetPurchasePanel().m_i32FriendPointRmb);    // the next drink costs ingots

                Assert.True(h.Host.Click(rank + "BtnLook"));
                Assert.True(h.Host.RunUntil(() => Active(h, Panels + "player_detail"), 5), Logged(h));
                Assert.True(h.Host.Click(rank + "Tabs/Tab1"));
                Assert.True(h.Host.RunUntil(() => h.Host.Find(Panels + "rank_level/List/ListRoot") != null
                    && Rows(h, Panels + "rank_level/List/ListRoot").Length == 5, 5), Logged(h));
                Assert.Equal("[ffbb00]剑心", Label(h, Panels + "rank_level/TextRoleName"));
                NoExceptions(h);
            }
        }
    }
}
