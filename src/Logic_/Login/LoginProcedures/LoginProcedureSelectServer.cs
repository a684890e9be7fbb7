/*
 * Shows the server list and login button, lets the player pick a game zone, and copies the chosen
 * zone's address into Game.CSStart before moving on to SDK auth. On start the zone list is
 * downloaded over HTTP unless UI.Data.GameZoneDetail is already cached. The list is parsed into
 * login history, recommended and full lists, which are then built into two UI grids. Opening and
 * closing the list is driven by _state and FinishTween, which re-registers itself on the logo and
 * list tweens so that each tween finish advances one step. In register mode the whole screen is
 * skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TcpProto;

public class LoginProcedureSelectServer : LoginProcedure
{
    /// <summary>
    /// Step counter for FinishTween, where -1 means no list animation has started yet.
    /// ShowServerList sets it to 0, and picking a server sets it to 5.
    /// </summary>
    private int _state = -1;
    private HttpRetry httpRequest = new HttpRetry();

    public LoginProcedureSelectServer(LoginController controller)
        : base(controller)
    {

    }

    public override void OnStart()
    {
        // Register mode bypasses the selection UI: the configured address becomes the target
        // server and auth starts at once. m_serverId is not assigned on this path.
        if (config.list_server_mode == LIST_SERVER_MODES.register)
        {
            Game.CSStart.m_serverIp = config.server_ip;
            Game.CSStart.m_serverPort = config.server_port;
            controller.SwitchProcedure(new LoginProcedureSdkAuth(controller));

            return;
        }
        controller.cameraScene.enabled = true;
        controller.cameraUI.enabled = true;
        controller.developLoginPanel.SetActive(false);
        controller.m_kBtnVisitorLogin.transform.parent.gameObject.SetActive(false);
        controller.loginPanel.SetActive(true);
        controller.loginButton.onClick.Add(new EventDelegate(OnLoginButtonClicked));
        controller.chooseServerButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnChooseServerButtonClicked));
        // Clearing the refresh button's listeners before adding leaves this procedure's handler as
        // its only listener.
        controller.refreshButton.onClick.Clear();
        controller.refreshButton.onClick.Add(new EventDelegate(OnRefreshServerList));
        // A zone list cached by an earlier visit is reused, so only a first visit or a refresh
        // downloads it.
        if (UI.Data.GameZoneDetail == null)
        {
            Debuger.Log("DownloadGameZoneList");
            DownloadGameZoneList();
        }
        else
        {
            Debuger.Log("InitServerList");
            InitServerList();
        }
    }

    public override void OnUpdate()
    {

    }

    public override void OnEnd()
    {

    }

    private void OnLoginButtonClicked()
    {
        // No zone is selected when both the login history and the recommended list were empty, so
        // the player gets a tip instead of proceeding.
        if (controller.SelectedGameZone == null)
        {
            PublicTipPanel.ShowTipsInfo(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.select_server_login));
            return;
        }

        // A zone in maintenance shows its desc text in a single-button popup and blocks login.
        if (controller.SelectedGameZone.status == GameZoneStatuses.Maintenance)
        {
            UI.PromptUI.ShowPopupPanel(
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_16),
                controller.SelectedGameZone.desc,
                null,
                null,
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm),
                null,
                UIWidget.Pivot.Center);

            return;
        }

        controller.cameraScene.enabled = true;
        controller.cameraUI.enabled = true;
        // These four values are what later steps read; for example, the auth tasks send m_serverId
        // as the sid query parameter.
        Game.CSStart.m_serverId = controller.SelectedGameZone.sid;
        Game.CSStart.m_serverIp = controller.SelectedGameZone.host;
        Game.CSStart.m_serverPort = controller.SelectedGameZone.port;
        Game.CSStart.m_serverName = controller.SelectedGameZone.name;
        controller.SwitchProcedure(new LoginProcedureSdkAuth(controller));
    }

    private void OnChooseServerButtonClicked()
    {
        ShowServerList();
    }

    public void OnRefreshServerList()
    {
        DownloadGameZoneList();
    }

    /// <summary>
    /// Callback wired to each server item by AddGameZoneToGrid. The parameter is the zone's sid as
    /// text, which is parsed back to look the zone up in the cached detail.
    /// </summary>
    public void OnChooseServerClicked(string parameter)
    {
        int serverId = int.Parse(parameter);
        GameZoneInfo zoneInfo = UI.Data.GameZoneDetail.FindGameZone(serverId);

        if (zoneInfo.status == GameZoneStatuses.Maintenance)
        {
            UI.PromptUI.ShowPopupPanel(
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_16),
                zoneInfo.desc,
                null,
                null,
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm),
                null,
                UIWidget.Pivot.Center);

            return;
        }

        controller.SelectedGameZone = zoneInfo;
        // Step 5 begins the closing sequence in FinishTween: the list tween reverses, then the
        // logo reverses, then the list is hidden.
        _state = 5;
        FinishTween();
        ShowSelectedServer();
    }

    private void ShowSelectedServer()
    {
        string serverInfo = BuildServerInfo(controller.SelectedGameZone);
        controller.serverLastChooseLabel.text = serverInfo;
    }

    public void ShowServerList()
    {
        // Starting at step 0 plays the logo and login button tweens forward, and the list itself
        // appears on the next tween finish.
        _state = 0;
        FinishTween();
        controller.chooseServerButton.SetActive(false);
    }

    /// <summary>
    /// Each call strips every delegate from both tweens' onFinished and re-adds itself once, so
    /// exactly one FinishTween listener stays on each tween. Opening trace: step 0 plays the logo
    /// and button forward; the next finish runs step 1, which shows the list and plays it forward;
    /// later finishes only count up. Closing trace from step 5: the list reverses; on its finish,
    /// step 6 reverses the logo and button; on the following finish, step 7 hides the list and
    /// shows the choose button.
    /// </summary>
    public void FinishTween()
    {
        while (controller.logoTween.onFinished.Count > 0)
        {
            controller.logoTween.onFinished.RemoveAt(0);
        }

        while (controller.listTween.onFinished.Count > 0)
        {
            controller.listTween.onFinished.RemoveAt(0);
        }

        controller.logoTween.onFinished.Add(new EventDelegate(FinishTween));
        controller.listTween.onFinished.Add(new EventDelegate(FinishTween));

        switch (_state)
        {
            case 0:
                {
                    controller.logoTween.PlayForward();
                    controller.loginButtonTween.PlayForward();
                }
                break;
            case 1:
                {
                    controller.objectServerList.SetActive(true);
                    controller.listTween.PlayForward();
                    controller.gridLoginHistory.Reposition();
                    controller.gridServerList.Reposition();
                }
                break;
            case 5:
                {
                    controller.listTween.PlayReverse();
                    controller.listTween.ResetToBeginning();
                }
                break;
            case 6:
                {
                    controller.logoTween.PlayReverse();
                    controller.loginButtonTween.PlayReverse();
                }
                break;
            case 7:
                {
                    controller.objectServerList.SetActive(false);
                    controller.chooseServerButton.SetActive(true);
                }
                break;
        }

        // Steps without a case, such as 2 to 4, only advance the counter.
        _state++;
    }

    private string BuildServerInfo(GameZoneInfo info)
    {
        // A null zone yields the click-to-select prompt. Otherwise the id, name and state text
        // from ItemServer are joined, with the state inside full-width parentheses.
        if (info == null)
        {
            return LanguageWrapper.Instance.ChangeTipsText(TipsTextType.click_to_select_server);
        }

        string serverId = string.Empty;
        string serverName = string.Empty;
        string serverState = string.Empty;
        ItemServer.GetServerText(info, ref serverId, ref serverName, ref serverState);
        
        return serverId + serverName + "（" + serverState + "）";
    }

    private void DownloadGameZoneList()
    {
        // show_hide mode requests list_all.php, and every other mode requests list_server.php. The
        // uid stored by the SDK login step is appended as user_id.
        string path_file_empty = (config.list_server_mode == LIST_SERVER_MODES.show_hide) ? "list_all.php" : "list_server.php";
        string url = config.url_list_server + "/" + path_file_empty + "?user_id=" + Game.CSStart.m_uid;

        httpRequest.HttpGet(controller, url, 3, 0.5f, OnDownloadCompleted);
    }

    private void OnDownloadCompleted(WWW www)
    {
        // A transport error offers a retry, which downloads again, or quitting the game. The popup
        // also receives config.network_retry_interval_ms.
        if (www.error != null)
        {
            UI.PromptUI.ShowPopupPanel(
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11),
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_18),
                () =>
                {
                    DownloadGameZoneList();
                },
                () =>
                {
                    Utils.GameQuit();
                },
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1),
                LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2),
                config.network_retry_interval_ms);

            return;
        }

        // The parsed result replaces the cache, so a refresh rebuilds both grids from the new
        // data.
        UI.Data.GameZoneDetail = ReadGameZoneList(www.text);
        InitServerList();
    }

    /// <summary>
    /// Expects an object with login_history, recommend_list and server_list arrays. Each entry must
    /// carry sid, name, ip, port, state and desc. Only server_list is sorted, by descending sid;
    /// the other two lists keep the order in the response.
    /// </summary>
    public static GameZoneDetail ReadGameZoneList(string httpReponseData)
    {
        GameZoneDetail detail = new GameZoneDetail();
        JsonData json_data = JsonMapper.ToObject(httpReponseData);
        JsonData json_data_history = json_data["login_history"];
        JsonData json_data_recommend = json_data["recommend_list"];
        JsonData json_data_server = json_data["server_list"];

        for (int i = 0; i < json_data_history.Count; ++i)
        {
            JsonData json = json_data_history[i];
            GameZoneInfo info = new GameZoneInfo();

            info.sid = (int)json["sid"];
            info.name = (string)json["name"];
            // The JSON field ip is stored as host, which later becomes Game.CSStart.m_serverIp.
            info.host = (string)json["ip"];
            info.port = (int)json["port"];
            info.status = GetGameZoneStatus((int)json["state"]);
            info.desc = (string)json["desc"];

            detail.loginHistory.Add(info);
        }

        for (int i = 0; i < json_data_recommend.Count; ++i)
        {
            JsonData json = json_data_recommend[i];
            GameZoneInfo info = new GameZoneInfo();

            info.sid = (int)json["sid"];
            info.name = (string)json["name"];
            info.host = (string)json["ip"];
            info.port = (int)json["port"];
            info.status = GetGameZoneStatus((int)json["state"]);
            info.desc = (string)json["desc"];

            detail.recommendList.Add(info);
        }

        for (int i = 0; i < json_data_server.Count; ++i)
        {
            JsonData json = json_data_server[i];
            GameZoneInfo info = new GameZoneInfo();

            info.sid = (int)json["sid"];
            info.name = (string)json["name"];
            info.host = (string)json["ip"];
            info.port = (int)json["port"];
            info.status = GetGameZoneStatus((int)json["state"]);
            info.desc = (string)json["desc"];

            detail.serverList.Add(info);
        }

        if (detail.serverList.Count > 1)
        {
            SortCompare sort = new SortCompare();
            detail.serverList.Sort(sort);
        }

        return detail;
    }

    /// <summary>
    /// Values 0 through 4 map directly onto GameZoneStatuses. Any other value, such as -1 or 9, is
    /// treated as Maintenance, which blocks both selecting the zone and logging in to it.
    /// </summary>
    private static GameZoneStatuses GetGameZoneStatus(int status)
    {
        if (status >= 0 && status <= 4)
        {
            return (GameZoneStatuses)status;
        }

        return GameZoneStatuses.Maintenance;
    }

    /// <summary>
    /// Rebuilds both grids from the cache. History entries go into their own grid, while
    /// recommended zones and then the full list share gridServerList, so a zone present in both
    /// lists appears twice.
    /// </summary>
    private void InitServerList()
    {
        List<GameZoneInfo> loginHistory = UI.Data.GameZoneDetail.loginHistory;
        List<GameZoneInfo> recommendList = UI.Data.GameZoneDetail.recommendList;
        List<GameZoneInfo> serverList = UI.Data.GameZoneDetail.serverList;

        GameUITool.DestroyChildren(controller.gridLoginHistory.transform);
        controller.gridLoginHistory.Reposition();
        GameUITool.DestroyChildren(controller.gridServerList.transform);
        controller.gridServerList.Reposition();

        for (int i = 0; i < loginHistory.Count; ++i)
        {
            AddGameZoneToGrid(controller.gridLoginHistory, loginHistory[i]);
        }

        controller.gridLoginHistory.Reposition();

        for (int i = 0; i < recommendList.Count; ++i)
        {
            AddGameZoneToGrid(controller.gridServerList, recommendList[i]);
        }

        for (int i = 0; i < serverList.Count; ++i)
        {
            AddGameZoneToGrid(controller.gridServerList, serverList[i]);
        }

        float recommendY = 0f;

        // With no history, the history block is hidden and the server list block stays at y 0.
        if (loginHistory.Count <= 0)
        {
            controller.objectLoginHistory.SetActive(false);
        }
        else
        {
            // Pushes the server list block below the history rows. For example, a cellHeight of
            // 60, three history rows and a grid y of -20 give -60*3 + -20 = -200.
            recommendY = -controller.gridLoginHistory.cellHeight * loginHistory.Count + controller.gridLoginHistory.transform.localPosition.y;
        }

        controller.objectServerList.transform.localPosition = new Vector3(0f, recommendY, 0f);
        controller.chooseServerScrollView.ResetPosition();

        // The default selection is the first history entry, then the first recommended zone. When
        // both lists are empty, any earlier SelectedGameZone is kept.
        if (loginHistory != null && loginHistory.Count > 0)
        {
            controller.SelectedGameZone = loginHistory[0];
        }
        else
        {
            if (recommendList != null && recommendList.Count > 0)
            {
                controller.SelectedGameZone = recommendList[0];
            }
        }

        ShowSelectedServer();
    }

    private class SortCompare : IComparer<GameZoneInfo>
    {
        /// <summary>
        /// The comparison is reversed: a smaller sid compares as greater. For example, sids 3, 7, 5
        /// sort to 7, 5, 3.
        /// </summary>
        public int Compare(GameZoneInfo l, GameZoneInfo r)
        {
            if (l.sid < r.sid)
            {
                return 1;
            }
            else if (l.sid == r.sid)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Instantiates the ItemServer prefab under the grid and names it by sid. It stores that sid as
    /// the button parameter so OnChooseServerClicked can find the zone. Local position and scale
    /// are reset because assigning transform.parent keeps the world transform.
    /// </summary>
    private void AddGameZoneToGrid(UIGrid grid, GameZoneInfo zoneInfo)
    {
        string objectIndex = zoneInfo.sid.ToString();
        GameObject tmp_obj = GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/Login/", "ItemServer") as GameObject) as GameObject;

        tmp_obj.transform.parent = grid.transform;
        tmp_obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        tmp_obj.transform.localScale = new Vector3(1f, 1f, 1f);
        tmp_obj.name = objectIndex;
        tmp_obj.GetComponent<ButtonCallBack>().callBackFunction = OnChooseServerClicked;
        tmp_obj.GetComponent<ButtonCallBack>().parameter = objectIndex;
        tmp_obj.GetComponent<ItemServer>().ShowServerDetail(zoneInfo);
        grid.AddChild(tmp_obj.transform);
    }
}
