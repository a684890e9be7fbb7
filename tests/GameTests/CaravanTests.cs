using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The caravan portal ("level_caravan" as CARAVAN_PORTAL) through the host and the stand-in game server:
    /// 星河's and 小雪's caravans are on their way.</summary>
    public class CaravanTests
    {
        const string Hud = "UIRoot/UICamera/MainUI/";
        const string Ui = "UIRoot/UICamera/";

        static string Logged(Harness h) { lock (h.Log) return string.Join("\n", h.Log); }
        static string Label(Harness h, string path) { return h.Host.Find(path).GetComponent<UILabel>().text; }
        static bool Active(Harness h, string path) { GameObject go = h.Host.Find(path); return go != null && go.activeInHierarchy; }

        /// <summary>The caravan button loads the portal with the caravans on their routes; the escort popup's confirm starts
        /// the player's own caravan (its countdown shown); a tap on 小雪's caravan asks its detail and offers the rob,
        /// whose fight won takes a fifth of its coins and returns to the portal (a second rob is refused with its tip); the
        /// portal leads back to the city, where the arrived caravan's escort reward waits on its button.</summary>
        [Fact]
        public void CaravanPortalEscortsOneRobsAnotherAndLeadsBack()
        {
            using (Harness h = CityTests.InCity((s, r) => { r.City.MainTaskProgress = 5; s.Caravan.Kinds[0].Seconds = 20; }))
            {
                Assert.True(h.Host.Click(Hud + "TopRightV/Buttons/FunctionButton35"), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Ui + "NameUI/小雪") && Active(h, Ui + "NameUI/星河"), 10), Logged(h));
                Assert.StartsWith(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CaravanPortalUI_escort_times, "3") + "\n", Label(h, Ui + "Times"));

                Assert.True(h.Host.Click(Ui + "BtnEscort"));
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/PopupPanel/BtnLeft"), 5), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => Active(h, Ui + "NameUI/剑心") && Active(h, Ui + "Countdown"), 5), Logged(h));

                uint money = Game.PlayerData.m_u32Money;
                Assert.True(h.Host.Click(Ui + "NameUI/小雪"));
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/PopupPanel") && Label(h, "PromptUIRoot/PopupPanel/Content")
                    == Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.caravan_rob_start_confirm_tips, "小雪"), 5), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => Game.Battle.type == ZM_FIGHT_DATA_TYPE.CAR_ROB && Game.Battle.battleStart, 10), Logged(h));
                ArenaTests.FightTheEnemy(h);
                Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/Camera/PanelRoot/battle_result/BtnReturn"), 60), Logged(h));
                Assert.Equal(1, Game.PlayerData.m_csFightResult.m_i32FightResult.Get());
                Assert.Equal(money + 400, Game.PlayerData.m_u32Money);
                Assert.True(h.Host.Click("UIRoot/Camera/PanelRoot/battle_result/BtnReturn"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "level_caravan" && Active(h, Ui + "NameUI/剑心"), 10), Logged(h));
                // a second rob of 小雪's caravan is refused (emCarErrRobTwice), the tip shown
                Assert.True(h.Host.RunUntil(() => Active(h, Ui + "NameUI/小雪"), 5), Logged(h));
                Assert.True(h.Host.Click(Ui + "NameUI/小雪"));
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/PopupPanel/BtnLeft"), 5), Logged(h));
                Assert.True(h.Host.Click("PromptUIRoot/PopupPanel/BtnLeft"));
                Assert.True(h.Host.RunUntil(() => Active(h, "PromptUIRoot/WarningPanel") && Label(h, "PromptUIRoot/WarningPanel/Text")
                    == Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_had_been_rob_this_caravan), 5), Logged(h));

                Assert.True(h.Host.Click(Ui + "BtnReturn"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City" && UI.MainUI != null, 10), Logged(h));
                Assert.True(h.Host.RunUntil(() => Active(h, Hud + "TopRightH/Buttons/FunctionButton112"), 30), Logged(h));
                money = Game.PlayerData.m_u32Money;
                Assert.True(h.Host.Click(Hud + "TopRightH/Buttons/FunctionButton112"));
                Assert.True(h.Host.RunUntil(() => Game.PlayerData.m_u32Money == money + 1000, 5), Logged(h));
                Assert.False(h.Logged("[Exception]"), Logged(h));
            }
        }
    }
}
