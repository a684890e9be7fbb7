/*
 * Shows the role list with a reconnect handler, enables the enter-game button again and requests
 * the role list from the server. When RoleListUpdate arrives, an empty list switches straight to
 * role creation and a non-empty one shows the list panel again. OnEnd closes the list panel.
 */
using UnityEngine;



public class RoleProcedureRoleEnum : RoleProcedure
{
	public RoleProcedureRoleEnum(RoleController controller) : base(controller)
	{
		
	}

	public override void OnStart()
	{
		Game.CSStart.m_csPlayer.m_ReconnecHandler = new cs_reconnect_handler(
			delegate() {
				return true;
			},
			delegate() {
				_controller.RequestLogin();
			},
			delegate() {
				_controller.OnClickSelectServer();
			},
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_1), // 连接断开
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_2), // 网络连接已断开，是否尝试重连
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_3), // 重新连接
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_4), // 尝试重连
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_5), // 返回
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_6),  // 无网络连接，请检查您的网络情况
			3,
			cs_reconnect_handler.Modes.ConnectFirst
		);
		
		_controller.roleCreatePanel.gameObject.SetActive(false);
		_controller.roleListPanel.gameObject.SetActive(true);
		// Needed because RoleController.OnClickEnterGame disables this button, and returning to
		// this procedure must make it clickable again.
		GameUITool.EnableButton(_controller.mEnterGameButton, _controller.mEnterGameButtonLabel, true);

		RegisterEvent(GameEvent.RoleListUpdate, OnUpdateRoleList);
		Game.NetworkRequest.RequestRoleList();
        _controller.roleListPanel.ShowPanel();
	}

	public override void OnUpdate()
	{
		
	}

	public override void OnEnd()
	{
		_controller.roleListPanel.ClosePanel();
	}




	/// <summary>
	/// Checks the reported count, not the array, so creation opens whenever the server reports zero
	/// roles.
	/// </summary>
	public void OnUpdateRoleList()
	{
		if (Game.PlayerData.m_RoleList.m_i32RoleCount == 0)
		{
			_controller.SwitchProcedure(new RoleProcedureRoleCreate(_controller));
		}
		else
		{
            _controller.roleListPanel.ShowPanel();
		}
	}
}
