/*
 * Plays the opening story for a newly created role, then enters the game. OnStart installs a
 * reconnect handler, hides both role panels and requests the role list. When the list arrives, the
 * first role becomes the current one, the tagged main and UI cameras and their audio are turned
 * off, and a story is built from that role's career. OnUpdate steps the story each frame; once it
 * completes, it sends any set-point value to the server and requests entry into the game.
 */
using UnityEngine;



public class RoleProcedureNewRoleStory : RoleProcedure
{
	public RoleProcedureNewRoleStory(RoleController controller) : base(controller)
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

		// The panels are closed and then deactivated, so neither shows over the story.
		_controller.roleListPanel.ClosePanel();
		_controller.roleCreatePanel.ClosePanel();
		_controller.roleCreatePanel.gameObject.SetActive(false);
		_controller.roleListPanel.gameObject.SetActive(false);

		RegisterEvent(GameEvent.RoleListUpdate, OnUpdateRoleList);
		Game.NetworkRequest.RequestRoleList();
	}

	public override void OnUpdate()
	{
		if (story != null)
		{
			story.OnFrame();
			if (story.IsCompleted)
			{
				//同步初始血量
				uint setpoint = story.DataStatSetPoint;
				// A set point of 0 sends nothing; any other value is stored on PlayerData before
				// the packet is sent.
				if (setpoint > 0)
				{
					Game.PlayerData.m_u32DataStatSetPoint = setpoint;
					Game.CSStart.m_csPlayer.SendPacket((ushort)(ZM_CPID.ZM_CID_SET_POINT));
				}
				
				// Clearing story stops further frames, so this completion step runs only once.
				story = null;
				
				// This flag lets a reconnect during entry request entry again through
				// RoleController.OnAuthSessionSuccess.
				_controller.EnterGameWhenReconnected = true;
				Game.NetworkRequest.RequestEnterGame(Game.CSStart.m_currentRoleId);
			}
		}
	}

	public override void OnEnd()
	{
		
	}




	public void OnUpdateRoleList()
	{
		//role list
		_controller.roleListPanel.gameObject.SetActive(false);
		// Reads the first role without checking the count, so the list must not be empty here.
		var role = Game.PlayerData.m_RoleList.m_pRoleList[0];
		Game.CSStart.m_currentRoleId = role.m_u64RoleID;
		
		DisableCameras("MainCamera");
		DisableCameras("ui_camera");
		
		storyFactory =  new StoryFactorySceneCreateRole(storyEnv, (int)role.m_u32Career);
		StoryBuilder builder = new StoryBuilder(storyFactory, storyEnv);
		story = builder.Build(1, 1, false);
		story.Start();
	}

	void DisableCameras(string tagName)
	{
		GameObject[] cameras = GameObject.FindGameObjectsWithTag(tagName);
		if (cameras != null)
		{
			for (int i = 0; i < cameras.Length; i ++)
			{
				cameras[i].camera.enabled = false;
				
				AudioSource[] audios = cameras[i].GetComponents<AudioSource>();
				foreach (AudioSource audio in audios)
				{
					Audior.Enable(audio, false);
				}
			}
		}
	}
	
	StoryEnv storyEnv = new StoryEnv();
	Story story;
	StoryFactory storyFactory;
}
