using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The rest of the client's files as the program joins them: the newbie guide of the city
    /// (NewbieGuide running the paragraphs of NewbieGuideManager, the guide mark NewbieIndicationControl and the
    /// tips panel opened through UIManager/CUISystem).</summary>
    public class RestTests
    {
        const string CampaignButton = "UIRoot/UICamera/MainUI/BottomRightV/Buttons/FunctionButton12";

        static NewbieIndicationControl Mark(Harness h)
        {
            GameObject target = h.Host.Find(CampaignButton);
            return target == null ? null : target.GetComponentsInChildren<NewbieIndicationControl>().FirstOrDefault();
        }

        [Fact]
        public void TheGuideArrowPointsAtTheCampaignButtonWithItsTipAndClearsWhenTheButtonIsClicked()
        {
            Singleton<NewbieGuideData>.Instance.Init();     // as the role scene does when the role enters the world
            using (Harness h = CityTests.InCity((s, r) => r.City.MainTaskProgress = 0))
            {
                // the paragraph of main task progress 0: an arrow pointing down on the campaign button, its text in the tips
                Assert.True(h.Host.RunUntil(() => Mark(h) != null, 5));
                NewbieIndicationControl mark = Mark(h);
                Assert.True(mark.mArrow.gameObject.activeInHierarchy);
                Assert.Equal("spr_down", mark.mArrow.GetComponent<UISprite>().spriteName);
                Assert.Equal("点击副本, 前往森林入口", h.Host.Find("PromptUIRoot/NewbieGuideTips/Content").GetComponent<UILabel>().text);

                // clicking the button completes the paragraph: the arrow and the tips go, and they don't come back
                Assert.True(h.Host.Click(CampaignButton));
                h.Host.RunFrames(5);
                Assert.Null(Mark(h));
                Assert.Null(h.Host.Find("PromptUIRoot/NewbieGuideTips"));
                Assert.True(Singleton<NewbieGuideData>.Instance.IsTriggered(1));
            }
        }
    }
}
