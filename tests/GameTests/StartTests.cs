using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    public class StartTests
    {
        [Fact]
        public void StartSceneScalesTheLogoToTheScreenAndCentresIt()
        {
            using (Harness h = new Harness())
            {
                h.Host.Start();
                h.Host.RunFrames(1);

                Rect inset = h.Host.Find("Start/Logo").GetComponent<GUITexture>().pixelInset;
                // 720 high is 1.125 times the 640 the logo was drawn for
                Assert.Equal(576f, inset.width, 3);
                Assert.Equal(288f, inset.height, 3);
                Assert.Equal((1280f - 576f) / 2, inset.x, 3);
                Assert.Equal((720f - 288f) / 2, inset.y, 3);
            }
        }

        [Fact]
        public void StartUpReachesTheLoginSceneThroughTheProcedureChain()
        {
            using (Harness h = new Harness())
            {
                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 20));
                // cs_start survives the change of scene and is the game's session object
                Assert.NotNull(Game.CSStart);
                Assert.True(Game.CSStart.gameObject.activeInHierarchy);
                h.Host.RunFrames(2);
                Assert.NotNull(h.Host.Find("UIRoot"));
                // the server config reached the client
                Assert.Equal("http://127.0.0.1:" + h.Server.HttpPort, config.url_list_server);
            }
        }
    }
}
