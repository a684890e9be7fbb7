using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The "Role" scene (RoleController, its procedures, the role list and create panels, the create-role
    /// story) through the host, against the stand-in game server, reached as a player does: the develop channel's
    /// login with an account, the server the list offers, then the game asks for "Role".</summary>
    public class RoleTests
    {
        /// <summary>The stand-in's account with two roles (stubs/GameServer/data/game.json).</summary>
        const string Account = "zm-dev";
        const ulong RoleId = 281474976710657;

        static string Logged(Harness h)
        {
            lock (h.Log) return string.Join("\n", h.Log);
        }

        /// <summary>The Role scene for the account, its role list answered.</summary>
        static Harness AtRole(string account)
        {
            Harness h = new Harness();
            // a new process has no server list yet (the tests' process keeps the first UI.Data)
            UI.Clear();
            h.Host.Start();
            Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/DevelopLoginPanel"), 30), Logged(h));
            Assert.True(h.Host.Type("UIRoot/DevelopLoginPanel/AccountInput", account));
            Assert.True(h.Host.Click("UIRoot/DevelopLoginPanel/LoginButton"));
            EnterRole(h);
            return h;
        }

        /// <summary>From the login's server list: enter with the server it offers, up to the role list.</summary>
        static void EnterRole(Harness h)
        {
            Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/LoginPanel/LoginButton")
                && Text(h, "UIRoot/LoginPanel/ChooseServerButton/ServerLastChoose") != "", 10), Logged(h));
            Assert.True(h.Host.Click("UIRoot/LoginPanel/LoginButton"));
            Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Role" && h.GameServer.Sessions.Length > 0
                && h.GameServer.Sessions.Last().Requests.Contains(ZM_CPID.ZM_CID_REQUEST_ROLES), 10), Logged(h));
            Assert.True(h.Host.RunUntil(() => Active(h, "UIRoot/PanelRoleList/RoleList/ListRoot/0") || Active(h, "UIRoot/PanelRoleCreate"), 10), Logged(h));
        }

        static string Text(Harness h, string path)
        {
            GameObject go = h.Host.Find(path);
            Assert.True(go != null, "no " + path);
            return go.GetComponent<UILabel>().text;
        }

        static bool Active(Harness h, string path)
        {
            GameObject go = h.Host.Find(path);
            return go != null && go.activeInHierarchy;
        }

        static Account State(Harness h, string uid)
        {
            return h.GameServer.State.Accounts.Single(a => a.Uid == uid);
        }

        /// <summary>Types the name into the create panel and presses create; returns once the server answered.</summary>
        static void Create(Harness h, string name)
        {
            int answers = 0;
            EventWrapper.Register<int>(GameEvent.RoleCreateResult, r => answers++);
            Assert.True(h.Host.Type("UIRoot/PanelRoleCreate/RoleName/NameInput", name));
            Assert.True(h.Host.Click("UIRoot/PanelRoleCreate/RoleName/Create"));
            Assert.True(h.Host.RunUntil(() => answers == 1, 10), Logged(h));
        }

        [Fact]
        public void TheListShowsEachRolesNameCareerAndLevelAndAChosenRoleIsShown()
        {
            using (Harness h = AtRole(Account))
            {
                Assert.True(Active(h, "UIRoot/PanelRoleList"));
                Assert.False(Active(h, "UIRoot/PanelRoleCreate"));
                Assert.Equal("剑心", Text(h, "UIRoot/PanelRoleList/RoleList/ListRoot/0/Name"));
                Assert.Equal("12", Text(h, "UIRoot/PanelRoleList/RoleList/ListRoot/0/Level"));
                Assert.Equal("module_createrole_head_1_a", h.Host.Find("UIRoot/PanelRoleList/RoleList/ListRoot/0/Icon").GetComponent<UISprite>().spriteName);
                Assert.Equal("月影", Text(h, "UIRoot/PanelRoleList/RoleList/ListRoot/1/Name"));
                Assert.Equal("3", Text(h, "UIRoot/PanelRoleList/RoleList/ListRoot/1/Level"));
                Assert.Equal("module_createrole_head_2_a", h.Host.Find("UIRoot/PanelRoleList/RoleList/ListRoot/1/Icon").GetComponent<UISprite>().spriteName);
                // the first role is chosen and shown at the role point
                Assert.Equal(RoleId, Game.CSStart.m_currentRoleId);
                Assert.NotNull(GameObject.Find("role1-tz1(Clone)"));

                Assert.True(h.Host.Click("UIRoot/PanelRoleList/RoleList/ListRoot/1"));
                Assert.Equal(RoleId + 1, Game.CSStart.m_currentRoleId);
                Assert.NotNull(GameObject.Find("role2-tz1(Clone)"));
                Assert.Null(GameObject.Find("role1-tz1(Clone)"));
            }
        }

        [Fact]
        public void WithoutRolesTheCreatePanelOpensEachRefusalShowsItsTextAndAnAcceptedRoleIsAdded()
        {
            using (Harness h = AtRole("newcomer"))
            {
                // no roles: the create panel, without its way back to the list
                Assert.True(Active(h, "UIRoot/PanelRoleCreate"));
                Assert.False(Active(h, "UIRoot/PanelRoleList"));
                Assert.False(Active(h, "UIRoot/PanelRoleCreate/RoleName/Back"));
                // a random name from the name table, the first career chosen and described
                string random = h.Host.Find("UIRoot/PanelRoleCreate/RoleName/NameInput").GetComponent<UIInput>().value;
                Assert.Contains(dbc.m_TableRandomName.m_pszLastName, n => random.StartsWith(n));
                // the dice: each name it makes passes the name rules (2 to 6 characters, no space)
                for (int i = 0; i < 50; i++)
                {
                    Assert.True(h.Host.Click("UIRoot/PanelRoleCreate/RoleName/RandomName"));
                    random = h.Host.Find("UIRoot/PanelRoleCreate/RoleName/NameInput").GetComponent<UIInput>().value;
                    Assert.InRange(random.Length, 2, 6);
                    Assert.DoesNotContain(" ", random);
                }
                Assert.Equal(dbc.m_Table.GetMainCharFeatureDesc(0), Text(h, "UIRoot/PanelRoleCreate/Description/Feature"));

                Create(h, "剑心");      // taken by the seeded account
                Assert.Equal(dbc.m_Table.GetErrorInfoName(0), Text(h, "PromptUIRoot/WarningPanel/Text"));
                Create(h, "新人!");     // the font has '!', the server allows letters and digits only
                Assert.Equal(dbc.m_Table.GetErrorInfoName(1), Text(h, "PromptUIRoot/WarningPanel/Text"));
                Create(h, "新");
                Assert.Equal(dbc.m_Table.GetErrorInfoName(2), Text(h, "PromptUIRoot/WarningPanel/Text"));
                Assert.Empty(State(h, "newcomer").Roles);
                // a space is refused before asking the server
                Assert.True(h.Host.Type("UIRoot/PanelRoleCreate/RoleName/NameInput", "新 人"));
                Assert.True(h.Host.Click("UIRoot/PanelRoleCreate/RoleName/Create"));
                Assert.Equal(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelRoleCreate_6), Text(h, "PromptUIRoot/WarningPanel/Text"));

                Assert.True(h.Host.Click("UIRoot/PanelRoleCreate/RoleSelect/TianLing"));
                Assert.NotNull(GameObject.Find("role3-tz1(Clone)"));
                Create(h, "新人");
                Role role = State(h, "newcomer").Roles.Single();
                Assert.Equal("新人", role.Name);
                Assert.Equal(2, role.Career);
            }
        }

        [Fact]
        public void ANewRolePlaysTheCreateRoleStoryThenEntersWithIt()
        {
            using (Harness h = AtRole("newcomer"))
            {
                Assert.True(h.Host.Click("UIRoot/PanelRoleCreate/RoleSelect/Yao"));
                Create(h, "小遥");
                ulong id = State(h, "newcomer").Roles.Single().Id;
                // the story's own camera and the new role (career 1), the scene's cameras off
                Assert.True(h.Host.RunUntil(() => GameObject.Find("story_camera") != null, 10), Logged(h));
                Assert.NotNull(GameObject.Find("role"));
                Assert.False(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
                Assert.False(Active(h, "UIRoot/PanelRoleCreate"));
                Assert.Equal(id, Game.CSStart.m_currentRoleId);
                GameSession s = h.GameServer.Sessions.Last();
                Assert.DoesNotContain(ZM_CPID.ZM_CID_LOGIN2, s.Requests);

                // it ends by itself: the story's data point, then the role enters the game
                Assert.True(h.Host.RunUntil(() => Game.NextLevelName == "City", 20), Logged(h));
                Assert.Equal(new uint[] { 1 }, State(h, "newcomer").SetPoints);
                Assert.True(s.Requests.IndexOf(ZM_CPID.ZM_CID_SET_POINT) < s.Requests.IndexOf(ZM_CPID.ZM_CID_LOGIN2));
                Assert.Equal("小遥", Game.PlayerData.m_szRoleName);
            }
        }

        [Fact]
        public void EnteringFillsThePlayerSavesTheLoginHistoryAndLoadsTheCity()
        {
            using (Harness h = AtRole(Account))
            {
                Assert.True(h.Host.Click("UIRoot/PanelRoleList/RoleOperate/EnterGame"));
                Assert.True(h.Host.RunUntil(() => Game.NextLevelName == "City", 10), Logged(h));
                cs_player_data p = Game.PlayerData;
                Assert.Equal("剑心", p.m_szRoleName);
                Assert.Equal(RoleId, p.m_u64RoleId);
                Assert.Equal(12, p.m_MainChar.m_i32Level);
                Assert.Equal(52000u, p.m_u32Money);
                Assert.Equal(10001u, p.m_pItem[0].m_u32ID);
                Assert.Equal(5, p.m_pItem[1].m_i32Count);
                Assert.NotNull(p.m_csServerConfig);
                LoginHistroy history = LoginHistoryAccessor.LoadLoginHistroy();
                Assert.Equal(Account, history.AccountName);
                Assert.Equal(RoleId, history.RoleId);
                // the server the login's list offered
                Assert.Equal(Game.CSStart.m_serverId, history.ServerId);
                Assert.Equal(Game.CSStart.m_serverName, history.ServerName);
                Assert.NotEmpty(history.ServerName);
                Assert.Equal(CHANNEL_TYPES.develop, history.Channel);
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "City", 5), Logged(h));
            }
        }

        [Fact]
        public void SelectServerReturnsToTheServerListAndLogoutToTheSdkLogin()
        {
            using (Harness h = AtRole(Account))
            {
                Assert.True(h.Host.Click("UIRoot/PanelRoleList/RoleOperate/SelectServer"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login" && Active(h, "UIRoot/LoginPanel/LoginButton"), 10), Logged(h));
                Assert.Equal(Return2LoginTypes.SelectServer, Game.CSStart.m_return2LoginType);
                Assert.False(Active(h, "UIRoot/DevelopLoginPanel"));
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Length == 0, 5));

                EnterRole(h);
                Assert.True(h.Host.Click("UIRoot/PanelRoleList/RoleOperate/Logout"));
                Assert.True(h.Host.RunUntil(() => Application.loadedLevelName == "Login" && Active(h, "UIRoot/DevelopLoginPanel"), 10), Logged(h));
                Assert.Equal(Return2LoginTypes.SdkLogin, Game.CSStart.m_return2LoginType);
                Assert.True(h.Host.RunUntil(() => h.GameServer.Sessions.Length == 0, 5));
            }
        }
    }
}
