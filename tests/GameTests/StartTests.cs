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
            ZM.Host.GameHost host = Harness.NewHost();
            host.Start();
            host.RunFrames(1);

            Rect inset = host.Find("Logo").GetComponent<GUITexture>().pixelInset;
            // 720 high is 1.125 times the 640 the logo was drawn for
            Assert.Equal(576f, inset.width, 3);
            Assert.Equal(288f, inset.height, 3);
            Assert.Equal((1280f - 576f) / 2, inset.x, 3);
            Assert.Equal((720f - 288f) / 2, inset.y, 3);
        }
    }
}
