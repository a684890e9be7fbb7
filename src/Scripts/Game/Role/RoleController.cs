/*
 * Controls the role scene through one swappable RoleProcedure: SwitchProcedure ends the current
 * procedure and starts the next, and OnUpdate forwards each frame to it. OnAwake clears player
 * data and listens for AuthSessionSucc and ENTER_MAIN_UI, and OnStart sets loginStep to ENUM_ROLE
 * and opens the role list. Entering the game sets mEnterGameWhenReconnected, so a later session
 * success asks to enter again instead of reopening the list. Reaching the main UI saves a
 * login-history record and loads City, while server select and logout close the network and return
 * to Login with the matching return type.
 */
using UnityEngine;
using TcpProto;



public class RoleController : SceneController
{
	public RoleController()
	{

	}

	public bool EnterGameWhenReconnected
	{
		get { return mEnterGameWhenReconnected; }
		set { mEnterGameWhenReconnected = value; }
	}
	
	/// <summary>
	/// Passing null ends the current procedure and leaves none running.
	/// </summary>
	public void SwitchProcedure(RoleProcedure procedure)
	{
		if (_currentProcedure != null)
		{
			_currentProcedure.End();
		}
		
		_currentProcedure = procedure;
		
		if (_currentProcedure != null)
		{
			_currentProcedure.Start();
		}
	}

	protected override void OnAwake()
	{
		UI.CreatePromptUIRoot();
        RegisterEvent(GameEvent.AuthSessionSucc, OnAuthSessionSuccess);
        RegisterEvent(GameEvent.ENTER_MAIN_UI, OnEnterMainUI);
		
		Game.CSStart.ClearPlayerData();
	}

	protected override void OnStart()
	{
        Game.CSStart.loginStep = LOGIN_STEP.ENUM_ROLE;
		SwitchProcedure(new RoleProcedureRoleEnum(this));
	}

	protected override void OnUpdate()
	{
		if (_currentProcedure != null)
			_currentProcedure.Update();
	}

	protected override void OnQuit()
	{

	}

	public void RequestLogin()
	{
		//跳转过来的，不是玩家主动操作的
		if (config.channel == CHANNEL_TYPES.develop)
		{
			Game.NetworkRequest.RequestLogin(Game.CSStart.m_uid, "1");
		}
		else
		{
			Game.NetworkRequest.RequestLogin2();
		}
	}
	
	public void OnClickEnterGame()
	{
		// A role id of 0 means no role is selected, so the click does nothing; otherwise the
		// button stays disabled until the role-list procedure enables it again.
		if (Game.CSStart.m_currentRoleId != 0)
		{
			mEnterGameWhenReconnected = true;
			GameUITool.EnableButton(mEnterGameButton, mEnterGameButtonLabel, false);
			Game.NetworkRequest.RequestEnterGame(Game.CSStart.m_currentRoleId);
		}
	}
	
	public void OnClickSelectServer()
	{
		Game.CSStart.m_return2LoginType = Return2LoginTypes.SelectServer;
		Debuger.Log("RoleController OnClickSelectServer, Game.CSStart.m_network.Stop");
		Game.CSStart.m_network.Close();
		GlobalScene.StartLoad("Login");
	}

	public void OnClickLogout()
	{
        Debuger.Log("RoleController OnClickLogout, Game.CSStart.m_network.Stop");
		Game.CSStart.m_return2LoginType = Return2LoginTypes.SdkLogin;
		Game.CSStart.m_network.Close();
		GlobalScene.StartLoad("Login");
	}

	/// <summary>
	/// Reached after a reconnect's login: if entry was requested for a selected role it is
	/// requested again, otherwise the role list opens.
	/// </summary>
	void OnAuthSessionSuccess()
	{
		//重连到这
		if (mEnterGameWhenReconnected && Game.CSStart.m_currentRoleId != 0)
		{
			Game.NetworkRequest.RequestEnterGame(Game.CSStart.m_currentRoleId);
		}
		else
		{
			SwitchProcedure(new RoleProcedureRoleEnum(this));
		}
	}

	void OnEnterMainUI()
	{
		Singleton<NewbieGuideData>.Instance.Init();

		//history
		LoginHistoryAccessor.SaveLoginHistroy(new LoginHistroy() { 
			AccountName = Game.CSStart.m_uid,
			RoleId      = Game.CSStart.m_currentRoleId,
			ServerId    = Game.CSStart.m_serverId,
			ServerName  = Game.CSStart.m_serverName,
			Platform    = config.device,
			Channel     = config.channel,
			ExtData     = Game.CSStart.m_loginHistoryExtData
		}
		);

		GlobalScene.StartLoad("City");
	}

	public void OnClickCreateRole()
	{
		roleListPanel.ClosePanel();

		// The switch happens 0.5 seconds after the list panel is told to close; Invoke finds the
		// method by its name string, so renaming Switch2RoleCreatePanel breaks the call without a
		// compile error.
		Invoke("Switch2RoleCreatePanel", 0.5f);
	}

	public void OnClickReturnToRoleList()
	{
		roleCreatePanel.ClosePanel();

		Invoke("Switch2RoleEnumPanel", 0.5f);
	}

	void Switch2RoleCreatePanel()
	{
		SwitchProcedure(new RoleProcedureRoleCreate(this));
	}

	void Switch2RoleEnumPanel()
	{
		SwitchProcedure(new RoleProcedureRoleEnum(this));
	}

	private RoleProcedure _currentProcedure;

	//actually reference to ui prefab
	public PanelRoleCreate roleCreatePanel;
	public PanelRoleList roleListPanel;

	public UIButton mEnterGameButton;
	public UILabel mEnterGameButtonLabel;
	
	private bool mEnterGameWhenReconnected = false;
}
