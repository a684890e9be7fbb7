/*
 * Shows the role-creation panel, with a reconnect handler that logs in again or returns to server
 * select, and waits for RoleCreateResult. A result of 0 switches to the new-role story. Results 1,
 * 2 and 3 show the warning from error-info entries 0, 1 and 2, and any other value is ignored,
 * which leaves the panel open. OnEnd closes the create panel.
 */
using UnityEngine;



public class RoleProcedureRoleCreate : RoleProcedure
{
	public RoleProcedureRoleCreate(RoleController controller) : base(controller)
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
			Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.reconnect_6)  // 无网络连接，请检查您的网络情况
		);
		
		_controller.roleCreatePanel.gameObject.SetActive(true);
		_controller.roleListPanel.gameObject.SetActive(false);

		// Registering through the procedure ties this handler to its lifetime, so End removes it
		// when another procedure takes over.
		RegisterEvent<int>(GameEvent.RoleCreateResult, OnRoleCreateResult);
        _controller.roleCreatePanel.ShowPanel();
	}

	public override void OnUpdate()
	{
		
	}

	public override void OnEnd()
	{
		_controller.roleCreatePanel.ClosePanel();
	}

	void OnRoleCreateResult(int result)
	{
		switch(result)
		{
			case 0: //成功
				_controller.SwitchProcedure(new RoleProcedureNewRoleStory(_controller));
				break;
			case 1: //名字已经被使用
				UI.PromptUI.ShowWarning(dbc.m_Table.GetErrorInfoName(0));
				break;
			case 2: //名字包含非法字符
				UI.PromptUI.ShowWarning(dbc.m_Table.GetErrorInfoName(1));
				break;
			case 3: //名字不符合字符串长度检查
				UI.PromptUI.ShowWarning(dbc.m_Table.GetErrorInfoName(2));
				break;
			default:
				break;
		}
	}
}
