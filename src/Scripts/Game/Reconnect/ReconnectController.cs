/*
 * Drives a scene that logs in again after a dropped connection. OnAwake registers for
 * AuthSessionSucc and ENTER_MAIN_UI and installs a reconnect handler, and OnStart sends the login
 * request. A successful session then asks to enter the game with the current role, and reaching
 * the main UI sets up the newbie guide data and loads the reconnect level.
 */
using UnityEngine;



public class ReconnectController : SceneController
{
	public ReconnectController()
	{

	}

	protected override void OnAwake()
	{
		RegisterEvent(GameEvent.AuthSessionSucc, OnAuthSessionSuccess);
        RegisterEvent(GameEvent.ENTER_MAIN_UI, OnEnterMainUI);
		
		// The first callback always returns true, the second resends the login request and the
		// third quits the game.
		Game.CSStart.m_csPlayer.m_ReconnecHandler = new cs_reconnect_handler(
			delegate() {
				return true;
			},
			delegate() {
				RequestLogin();
			},
			delegate() {
				Utils.GameQuit();
			},
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), // 连接断开
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), // 网络连接已断开，是否尝试重连
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3), // 重新连接
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_4), // 尝试重连
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_5), // 返回
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_6)  // 无网络连接，请检查您的网络情况
		);
	}

	protected override void OnStart()
	{
		RequestLogin();
	}

	protected override void OnUpdate()
	{

	}

	protected override void OnQuit()
	{

	}

	void RequestLogin()
	{
		//跳转过来的，不是玩家主动操作的
		if (config.channel == CHANNEL_TYPES.develop)
		{
			// The develop channel logs in with the stored uid directly; every other channel uses
			// RequestLogin2.
			Game.NetworkRequest.RequestLogin(Game.CSStart.m_uid, "1");
		}
		else
		{
			Game.NetworkRequest.RequestLogin2();
		}
	}

	void OnAuthSessionSuccess()
	{
		Game.NetworkRequest.RequestEnterGame(Game.CSStart.m_currentRoleId);
	}

	void OnEnterMainUI()
	{
		Singleton<NewbieGuideData>.Instance.Init();
		GlobalScene.StartLoad(UI.Data.ReconnectLevelName);
	}
}
