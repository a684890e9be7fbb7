/*
 * Exchanges the XiaoMi SDK login for an auth-server session, using the same request, parse and
 * popup flow as the Wandoujia auth task. StartRequest sends the server id along with the user id,
 * session and original uid from Game.CSStart.m_xiaomiUserInfo. OnHttpCompleted treats a positive
 * result as success: it stores utc and sign on Game.CSStart, sets loginStep to AUTH_SESSION and
 * dispatches LoginTaskSdkAuth. Transport errors and non-positive results show a popup that offers
 * to retry the request or quit.
 */
using System;
using LitJson;
using UnityEngine;
using TcpProto;



public class LoginTaskXiaoMiAuth : LoginTask
{
	public LoginTaskXiaoMiAuth(LoginController controller)
	{
		mController = controller;
	}
	
	public override void StartTask()
	{
		StartRequest();
	}
	
	void OnHttpCompleted(WWW www)
	{
		Debuger.Log(www.text);
		if (www.error != null)
		{
			UI.PromptUI.ShowPopupPanel(
				Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_11),
				Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_21),
			    delegate() { StartRequest(); },
			    delegate() { Utils.GameQuit(); },
			    Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1),
			    Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2),
			    config.network_retry_interval_ms
			);
		}
		else
		{
			// Because of these zero defaults, a reply that fails to parse or lacks result goes to
			// the failure popup.
			var result = 0;
			var utc = 0;
			var sign = string.Empty;
			try
			{
				var jsonObj = LitJson.JsonMapper.ToObject(www.text);
				result = (int)jsonObj["result"];
				utc = (int)jsonObj["utc"];
				sign = (string)jsonObj["sign"];
			}
			catch (Exception e)
			{
				Debuger.Log("Call LoginTaskMsdkAuth::OnHttpCompleted, parse json failed, error:" + e.Message);
			}
			
			if (result > 0)
			{
				// utc is read as an int and widened here into the ulong session field.
				Game.CSStart.m_authSessionUTC = (ulong)utc;
				Game.CSStart.m_authSessionSign = sign;
        		Game.CSStart.loginStep = LOGIN_STEP.AUTH_SESSION;
				EventWrapper.Dispatch(GameEvent.LoginTaskSdkAuth);
			}
			else
			{
				UI.PromptUI.ShowPopupPanel(
					Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_22),
					Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_23),
				    delegate() { StartRequest(); },
				    delegate() { Utils.GameQuit(); },
				    Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1),
				    Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2),
				    config.network_retry_interval_ms
				);
			}
		}
	}
	
	void StartRequest()
	{
		var action = "auth_xiaomi";
		var userInfo = Game.CSStart.m_xiaomiUserInfo;
		// The uid here comes from the SDK login info, not from Game.CSStart.m_uid; the XiaoMi
		// login task sets both from the same user_id.
		var url = config.url_auth_server + "/" + action +
		".php?sid=" + Game.CSStart.m_serverId +
		"&uid=" + userInfo.user_id +
		"&session=" + userInfo.session +
		"&ouid=" + userInfo.original_uid;
		
		httpRequest.HttpGet(mController, url, 3, 0.5f, OnHttpCompleted);
		Debuger.Log(config.url_auth_server + "/" + action + ".php?sid=" + Game.CSStart.m_serverId);
	}

	private LoginController mController;
	private HttpRetry httpRequest = new HttpRetry();
}
