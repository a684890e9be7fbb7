using UnityEngine;

/// <summary>
/// "Login"场景: SDK登录, 选服, 登录验证, 连接游戏服务器; 界面引用登录界面(LoginUIRoot)里的对象
/// </summary>
public class LoginController : SceneController
{
	public LoginController()
	{

	}

	public GameZoneInfo SelectedGameZone
	{
		get { return mSelectedGameZone; }
		set { mSelectedGameZone = value; }
	}

	/// <summary>
	/// 本渠道本平台上次进入游戏的记录, 没有时为 null
	/// </summary>
	public LoginHistroy LastLoginInfo
	{
		get { return mLastLoginInfo; }
	}

	public void SwitchProcedure(LoginProcedure procedure)
	{
		if (mCurrentProcedure != null)
		{
			mCurrentProcedure.End();
		}

		mCurrentProcedure = procedure;

		if (mCurrentProcedure != null)
		{
			mCurrentProcedure.Start();
		}
	}

	protected override void OnAwake()
	{
		UI.CreatePromptUIRoot();

		LoginHistroy history = LoginHistoryAccessor.LoadLoginHistroy();
		if (history != null && history.Channel == config.channel && history.Platform == config.device)
		{
			mLastLoginInfo = history;
		}
	}

	protected override void OnStart()
	{
		//从角色界面返回选服时SDK已经登录
		if (Game.CSStart.m_return2LoginType == Return2LoginTypes.SelectServer)
		{
			SwitchProcedure(new LoginProcedureSelectServer(this));
		}
		else
		{
			SwitchProcedure(new LoginProcedureSdkLogin(this));
		}
	}

	protected override void OnUpdate()
	{
		if (mCurrentProcedure != null)
		{
			mCurrentProcedure.Update();
		}
	}

	protected override void OnQuit()
	{
		SwitchProcedure(null);
	}

	//actually reference to ui prefab
	public Camera cameraScene;
	public Camera cameraUI;

	public GameObject loginPanel;
	public GameObject developLoginPanel;

	//开发登录
	public UIButton developLoginButton;
	public UIInput developAccountInput;

	//MSDK登录
	public UIButton m_kBtnVisitorLogin;
	public UIButton m_kBtnQQLogin;
	public UIButton m_kBtnWeChatLogin;

	//选服
	public UIButton loginButton;
	public GameObject chooseServerButton;
	public UIButton refreshButton;
	public UILabel serverLastChooseLabel;
	public UITweener logoTween;
	public UITweener listTween;
	public UITweener loginButtonTween;
	public GameObject objectServerList;
	public GameObject objectLoginHistory;
	public UIGrid gridLoginHistory;
	public UIGrid gridServerList;
	public UIScrollView chooseServerScrollView;

	private LoginProcedure mCurrentProcedure;
	private GameZoneInfo mSelectedGameZone;
	private LoginHistroy mLastLoginInfo;
}
