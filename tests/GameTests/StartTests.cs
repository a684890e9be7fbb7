using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    public class StartTests
    {
        static string Android(string config) { return config.Replace("\"device\": \"pc\"", "\"device\": \"android\""); }

        [Fact]
        public void StartUpRunsTheProcedureChainIntoTheLoginScene()
        {
            using (Harness h = new Harness())
            {
                h.Host.Start();
                h.Host.RunFrames(1);
                // the logo first, scaled to the screen (720 high is 1.125 times the 640 it was drawn for)
                Assert.True(h.Host.Find("Start/Logo").activeSelf);
                Rect inset = h.Host.Find("Start/Logo").GetComponent<GUITexture>().pixelInset;
                Assert.Equal(576f, inset.width, 3);
                Assert.Equal((1280f - 576f) / 2, inset.x, 3);
                cs_start session = Game.CSStart;

                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 20));
                h.Host.RunFrames(2);
                Assert.NotNull(h.Host.Find("UIRoot"));
                // file config merged with the server's: the server's URLs, the file's language from the device ("def")
                Assert.Equal("http://127.0.0.1:" + h.Server.HttpPort, config.url_list_server);
                Assert.Equal("cn", config.language);
                // cs_start survives the change of scene, and its Update drains what other threads queue
                Assert.Same(session, Game.CSStart);
                bool ran = false;
                Thread t = new Thread(() => Singleton<ThreadEventDispatcher>.Instance.AddEvent(() => ran = true));
                t.Start();
                t.Join();
                h.Host.RunFrames(1);
                Assert.True(ran);
            }
        }

        [Fact]
        public void AnUnreachableServerIsRetriedAndABrokenVersionAnswerEndsInTheAlertAndQuit()
        {
            using (Harness h = new Harness(editConfig: Android))
            {
                h.Server.Reachable = false;
                h.Host.Start();
                // the version request keeps being retried while the server is down
                h.Host.RunUntil(() => false, 4);
                Assert.Equal("Start", Application.loadedLevelName);
                h.Server.Reachable = true;
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 20));
            }
            using (Harness h = new Harness(editConfig: Android))
            {
                h.Server.Broken["/version/version.json"] = "<html>503 Service Unavailable</html>";
                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => ZM.Services.Device.Alert != null, 20));
                Assert.False(PlayerLoop.QuitRequested);
                ZM.Services.Device.AnswerAlert(true);
                Assert.True(h.Host.RunUntil(() => PlayerLoop.QuitRequested, 5));
            }
        }

        [Fact]
        public void FirstRunInstallsTheBundledAssetsAndANewerProgramIsInstalledInstead()
        {
            using (Harness h = new Harness())
            {
                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 20));
                string installed = Path.Combine(Application.persistentDataPath, "assets");
                Assert.Contains("1.0.0", File.ReadAllText(Path.Combine(installed, "asset_version.json")));
                Assert.True(File.Exists(Path.Combine(installed, "asset_list.json")));
                Assert.True(File.Exists(Path.Combine(installed, "bundle", "ui.assetbundle")));
            }
            using (Harness h = new Harness(editConfig: Android))
            {
                h.Server.ProgramVersion = "2.0.0";
                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => PlayerLoop.QuitRequested, 20));
                Assert.Contains(ZM.Services.Activity.Records, r => r.StartsWith("OpenApk") && r.EndsWith("zm.apk"));
                Assert.NotEqual("Login", Application.loadedLevelName);
            }
        }

        [Fact]
        public void WithAssetBundlesTheListsMd5DecidesTheCacheCleaningAndLoginLoadsFromTheBundles()
        {
            using (Harness h = new Harness(editConfig: c => c.Replace("\"use_asset_bundle\": false", "\"use_asset_bundle\": true")))
            {
                string cache = Path.Combine(h.Persistent, "data", "cache");
                Directory.CreateDirectory(cache);
                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 20));
                Assert.False(Directory.Exists(cache));
                byte[] list = System.Text.Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(h.Persistent, "data", "assets", "bundle", "asset_list.json")));
                Assert.Equal(System.Convert.ToHexString(System.Security.Cryptography.MD5.HashData(list)).ToLowerInvariant(), PlayerPrefs.GetString("asset_bundle_update_flag"));
                Assert.NotNull(cs_asset_bundle.m_UiBundle.Load("LoginUIRoot", typeof(GameObject)));

                // the same list again: the cache stays
                PlayerLoop.Reset();
                Directory.CreateDirectory(cache);
                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 20));
                Assert.True(Directory.Exists(cache));
            }
        }

        [Fact]
        public void OnlyTheFirstErrorIsReportedToTheBugPage()
        {
            using (Harness h = new Harness())
            {
                h.Host.Start();
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login", 20));
                h.Server.BugReports.Clear();
                h.Log.Clear();
                Debug.LogError("first failure");
                Debug.LogError("second failure");
                Assert.True(h.Host.RunUntil(() => h.Server.BugReports.Count > 0, 5));
                h.Host.RunFrames(5);
                Assert.Single(h.Server.BugReports);
                Assert.Equal("first failure", h.Server.BugReports[0]["desc"]);
                Assert.Equal("Error", h.Server.BugReports[0]["category"]);
            }
        }

        [Fact]
        public void ServerConfigOverridesTheFileAndBadValuesKeepTheirDefaults()
        {
            int timeout = config.connect_timeout_ms;
            config.ConfigFromFile = "{\"default\":{\"channel\":\"baidu\",\"device\":\"pc\",\"list_server_mode\":\"normal\",\"url_list_server\":\"http://file\",\"open_recharge\":true,\"connect_timeout_ms\":\"soon\",\"language\":\"auto\",\"def\":\"en\"}}";
            config.ConfigFromServer = "{\"default\":{\"url_list_server\":\"http://server\",\"open_recharge\":\"yes\"}}";
            config.UseConfig("default");
            Assert.Equal(CHANNEL_TYPES.baidu, config.channel);
            Assert.Equal("http://server", config.url_list_server);
            Assert.True(config.open_recharge);
            Assert.Equal(timeout, config.connect_timeout_ms);
            Assert.Equal("en", config.language);

            config.ConfigFromFile = "{\"default\":{\"channel\":\"nowhere\",\"device\":\"pc\",\"list_server_mode\":\"normal\"}}";
            config.ConfigFromServer = string.Empty;
            config.UseConfig("default");
            Assert.Equal(CHANNEL_TYPES.baidu, config.channel);
        }
    }
}
