/*
 * Drives MSDK login, either as a quick login with the last used qq or wx method or from a view of
 * login buttons. StartTask defaults MsdkLoginType to GUEST. On a first entry whose recorded
 * method's platform is installed, it calls that click handler directly; otherwise ShowView binds
 * the buttons. Each click is throttled by CheckLoginTime, selects a config, and starts the SDK
 * login either at once or after an explanation popup from LoginIntroduce. Success passes through
 * OnLoginSuccess and OnGetMyInfo into Game.CSStart and ends with a LoginTaskSdkLogin dispatch; a
 * failed Login calls ShowView again.
 */
using public_tip;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MSDK登录
/// </summary>
public class LoginTaskMsdkLogin : LoginTask
{
    LoginController mController;
    /// <summary>
    /// Environment.TickCount of the last accepted click, kept as uint; starts at 0, so the first
    /// click compares against 0.
    /// </summary>
    uint lastLoginTime;
    /// <summary>
    /// Set once by ShowView so its button setup runs only the first time; nothing in this class
    /// clears it.
    /// </summary>
    bool mViewVisible;

    public LoginTaskMsdkLogin(LoginController controller)
    {
        mController = controller;
    }

    public override void StartTask()
    {
        Game.CSStart.MsdkLoginType = MSDK_LOGIN_TYPE.GUEST;
        MSDKProxy.Platform = (MSDKDefines.PlatformType)(config.device == DEVICE_TYPES.ios ? 1 : 0);

        // Quick login applies only with a last-login record and no return to login; an ExtData
        // other than qq or wx, or one whose platform isn't installed, falls through to ShowView.
        if (mController.LastLoginInfo != null && Game.CSStart.m_return2LoginType == Return2LoginTypes.None)
        {
            // 上次成功登录方式已经安装的情况下快捷登录
            bool installed = MSDKProxy.IsPlatformInstalled(mController.LastLoginInfo.ExtData);
            if (installed)
            {
                switch (mController.LastLoginInfo.ExtData)
                {
                    case "qq":
                        QQLoginClick();
                        return;

                    case "wx":
                        WeChatLoginClick();
                        return;
                }
            }
        }

        // 新玩家暂停任务，显示登录UI
        ShowView();
    }

    // 检查1.5秒频点
    bool CheckLoginTime()
    {
        // int minus uint is computed as long and truncated to uint, giving elapsed ms even across
        // a TickCount wrap; e.g. last 1000 and now 2200 gives 1200, which is rejected, while now
        // 2600 gives 1600 and is accepted.
        uint deltaTime = unchecked((uint)(System.Environment.TickCount - lastLoginTime));
        if (deltaTime < 1500u)
        {
            // A rejected click leaves lastLoginTime alone, so the 1.5 s window counts from the
            // last accepted click.
            return false;
        }
        lastLoginTime = (uint)System.Environment.TickCount;
        return true;
    }

    //-----------------------------------------------------------------------

    void ShowView()
    {
        if (mViewVisible)
        {
            return;
        }

        mController.cameraScene.enabled = true;
        mController.cameraUI.enabled = true;
        mController.loginPanel.SetActive(false);
        mController.developLoginPanel.SetActive(false);
        // The visitor button's parent holds the button group, so activating it reveals the
        // choices.
        mController.m_kBtnVisitorLogin.transform.parent.gameObject.SetActive(true);

        // Clear before Add leaves each button with only this task's handler, dropping any earlier
        // delegates.
        mController.m_kBtnVisitorLogin.onClick.Clear();
        mController.m_kBtnVisitorLogin.onClick.Add(new EventDelegate(GuestLoginClick));

        mController.m_kBtnQQLogin.onClick.Clear();
        mController.m_kBtnQQLogin.onClick.Add(new EventDelegate(QQLoginClick));


        mController.m_kBtnWeChatLogin.onClick.Clear();
        mController.m_kBtnWeChatLogin.onClick.Add(new EventDelegate(WeChatLoginClick));

        if (config.device == DEVICE_TYPES.ios)
        {
            InitLayoutIOS();
        }
        else
        {
            InitLayoutAndroid();
        }

        // 暂停登录任务
        mViewVisible = true;
    }

    void GuestLoginClick()
    {
        if (!CheckLoginTime())
            return;

        // Guest leaves m_loginHistoryExtData unchanged, unlike the qq and wx handlers.
        config.UseConfig("guest");

        // When LoginIntroduce opens a popup it returns true, and that popup's confirm action calls
        // StartLogin instead.
        if (!LoginIntroduce(MSDK_LOGIN_TYPE.GUEST))
            StartLogin(MSDK_LOGIN_TYPE.GUEST);
    }

    void QQLoginClick()
    {
        if (!CheckLoginTime())
            return;

        Game.CSStart.m_loginHistoryExtData = "qq";
        config.UseConfig("qq");

        if (!LoginIntroduce(MSDK_LOGIN_TYPE.QQ))
            StartLogin(MSDK_LOGIN_TYPE.QQ);
    }

    void WeChatLoginClick()
    {
        if (!CheckLoginTime())
            return;

        Game.CSStart.m_loginHistoryExtData = "wx";
        config.UseConfig("wx");

        if (!LoginIntroduce(MSDK_LOGIN_TYPE.WX))
            StartLogin(MSDK_LOGIN_TYPE.WX);
    }

    // 初始化布局Android版
    private void InitLayoutAndroid()
    {
        // Android hides the visitor button and moves the qq button into its place, leaving qq and
        // wx.
        mController.m_kBtnQQLogin.gameObject.transform.localPosition = mController.m_kBtnVisitorLogin.gameObject.transform.localPosition;
        mController.m_kBtnWeChatLogin.gameObject.SetActive(true);
        mController.m_kBtnQQLogin.gameObject.SetActive(true);
        mController.m_kBtnVisitorLogin.gameObject.SetActive(false);
    }

    // 初始化布局IOS版
    private void InitLayoutIOS()
    {
        bool visible = true;
        if (config.device == DEVICE_TYPES.ios)
        {
            // wx is offered on iOS only when MSDKProxy reports it installed; qq and visitor are
            // always shown.
            visible = MSDKProxy.IsPlatformInstalled("wx");
        }
        mController.m_kBtnWeChatLogin.gameObject.SetActive(visible);
        mController.m_kBtnQQLogin.gameObject.SetActive(true);
        mController.m_kBtnVisitorLogin.gameObject.SetActive(true);
    }

    void StartLogin(MSDK_LOGIN_TYPE loginType)
    {
        MSDKProxy.Init(loginType, config.url_pay_server,
            () => { PublicTipPanel.ShowAlertWaitDataPermanent(); },
            () => { PublicTipPanel.HideAlertWaitDataPermanent(); });

        // Guest, or a return to login of type SdkLogin, goes straight to Login; qq and wx first
        // try CheckToken.
        if (loginType == MSDK_LOGIN_TYPE.GUEST || Game.CSStart.m_return2LoginType == Return2LoginTypes.SdkLogin)
            MSDKProxy.Login(OnLogin);
        else
            MSDKProxy.CheckToken(OnCheckToken);
    }

    void OnLogin(MSDKDefines.LoginResult result, MsdkLoginInfo loginInfo)
    {
        if (result == MSDKDefines.LoginResult.Success)
        {
            OnLoginSuccess(loginInfo);
            return;
        }

        // After a quick login this builds the buttons for the first time; if they were already
        // shown, ShowView returns at once.
        ShowView();
        // Only UserCancelled adds a tip; other failures just leave the buttons for another try.
        if (result == MSDKDefines.LoginResult.UserCancelled)
        {
            PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_cancel_accredit));
        }
    }

    void OnCheckToken(MSDKDefines.LoginResult result, MsdkLoginInfo loginInfo)
    {
        if (result == MSDKDefines.LoginResult.Success)
        {
            OnLoginSuccess(loginInfo);
            return;
        }

        // A failed token check logs out before a full Login, whose result goes to OnLogin.
        MSDKProxy.Logout();
        MSDKProxy.Login(OnLogin);
    }

    void OnLoginSuccess(MsdkLoginInfo loginInfo)
    {
        // The type comes from MSDKProxy.UserType, not from the button clicked, and
        // LoginTaskMsdkAuth picks its server script from this value.
        Game.CSStart.MsdkLoginType = MSDKProxy.UserType;
        Game.CSStart.m_msdkUserInfo.loginInfo = loginInfo;
        Game.CSStart.m_uid = loginInfo.open_id;
        Game.CSStart.m_u32RegisterChannel = (uint)loginInfo.register_channel;
        Game.CSStart.m_u32InstallChannel = (uint)loginInfo.install_channel;

        // The profile lookup always ends in OnGetMyInfo, which dispatches the event on success and
        // failure alike.
        MSDKProxy.GetMyInfo(OnGetMyInfo);
    }

    void OnGetMyInfo(MSDKDefines.RelationResult result, List<MsdkRelationInfo> relationList)
    {
        if (result == MSDKDefines.RelationResult.Success)
        {
            // The first relation entry is taken as the player's own, so success relies on at least
            // one entry.
            MsdkRelationInfo myself = relationList[0];

            Game.CSStart.m_msdkUserInfo.nick_name = myself.NickName;
            Game.CSStart.m_msdkUserInfo.gender = myself.Gender;
        }
        else
        {
            // A failed lookup still lets login continue, with empty nick name and gender.
            Game.CSStart.m_msdkUserInfo.nick_name = string.Empty;
            Game.CSStart.m_msdkUserInfo.gender = string.Empty;
        }

        EventWrapper.Dispatch(GameEvent.LoginTaskSdkLogin);
    }

    /// <summary>
    /// Returns true when it opened a popup whose confirm action will call StartLogin; false tells
    /// the caller to start now.
    /// </summary>
    bool LoginIntroduce(MSDK_LOGIN_TYPE loginType)
    {
        PopupPanel pp = null;

        switch (loginType)
        {
            case MSDK_LOGIN_TYPE.GUEST:
                // Guest shows this explanation on every accepted guest click.
                pp = UI.PromptUI.ShowPopupPanel(
                        Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guest_mode_explain), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.guest_mode_explain_content),
                        () =>
                        {
                            StartLogin(loginType);
                        },
                        null, null, null, UIWidget.Pivot.Left);
                break;

            case MSDK_LOGIN_TYPE.QQ:
                if (config.device == DEVICE_TYPES.ios && !PlayerPrefs.HasKey("QQDataNotInterwork"))
                {
                    // The key is written before the popup opens, so the notice appears at most
                    // once while that PlayerPrefs key exists, however the popup is closed.
                    PlayerPrefs.SetInt("QQDataNotInterwork", 1);
                    pp = UI.PromptUI.ShowPopupPanel(
                            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.account_data_explain), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.account_data_explain_content),
                            () =>
                            {
                                StartLogin(loginType);
                            },
                            null, null, null, UIWidget.Pivot.Left);
                }
                break;

            case MSDK_LOGIN_TYPE.WX:
                if (config.device == DEVICE_TYPES.ios && !PlayerPrefs.HasKey("WeChatDataNotInterwork"))
                {
                    PlayerPrefs.SetInt("WeChatDataNotInterwork", 1);
                    pp = UI.PromptUI.ShowPopupPanel(
                            Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.account_data_explain), Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.account_data_explain_content),
                            () =>
                            {
                                StartLogin(loginType);
                            },
                            null, null, null, UIWidget.Pivot.Left);
                }
                break;
        }

        if (null != pp)
        {
            // Every popup opened here gets the same footnote text.
            pp.Footnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.LoginTaskMsdkLogin_1);
            return true;
        }
        return false;
    }
}
