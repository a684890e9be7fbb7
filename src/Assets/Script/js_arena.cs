using UnityEngine;

// 竞技场传送点场景（level_PK）的控制，由 csSceneControl 在 ARENA_PORTAL 时挂到 mainscene 上
// 场景中站着竞技场的对手（头顶排名称号），点击对手即挑战；界面显示我的排名、最近的战报、挑战冷却，返回键回城
public class js_arena : MonoBehaviour
{
	public bool		m_blEnd = false;

	private scene_role[]	m_pOpponents = new scene_role[0];
	private UILabel			m_MyRanking;
	private UILabel			m_Report;
	private UILabel			m_Countdown;

	void Start()
	{
		Transform vCamera = UI.CreatePortalUIRoot("UI/Arena/", "ArenaPortalUIRoot");
		m_MyRanking = vCamera.Find("MyRanking").GetComponent<UILabel>();
		m_Report = vCamera.Find("Report").GetComponent<UILabel>();
		m_Countdown = vCamera.Find("Countdown").GetComponent<UILabel>();
		UIEventListener.Get(vCamera.Find("BtnReturn").gameObject).onClick = OnClickReturn;

		EventWrapper.Register(GameEvent.ArenaInfoUpdate, OnArenaInfoUpdate);
		OnArenaInfoUpdate();
		Game.NetworkRequest.RequestRefreshArenaInfo();
	}

	void Update()
	{
		if (m_blEnd)
		{
			return;
		}
		for (int i = 0; i < m_pOpponents.Length; i++)
		{
			m_pOpponents[i].m_Role.GetComponent<js_main_city_role>().UpdateNamePosition();
		}
		int iCooldown = Game.PlayerData.CooldownTime((uint)CooldownType.CD_ARENA_CHALLENGE);
		m_Countdown.gameObject.SetActive(iCooldown > 0);
		if (iCooldown > 0)
		{
			m_Countdown.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_countdown, Utils.TimeFormat(iCooldown));
		}
	}

	// 竞技场信息: 对手站到出生点上，我的排名，最近一场的战报
	void OnArenaInfoUpdate()
	{
		ArenaInfoWithRank kInfo = Game.PlayerData.ArenaInfoWithReward.ArenaInfo;
		if (kInfo == null)
		{
			return;
		}
		m_MyRanking.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ArenaPortalUI_my_ranking) + kInfo.m_i32Ranking;
		m_Report.text = (kInfo.m_pBattleReport != null && kInfo.m_pBattleReport.Length > 0) ? ReportText(kInfo.m_pBattleReport[0]) : string.Empty;

		DestroyOpponents();
		m_pOpponents = new scene_role[kInfo.m_pArenaRole == null ? 0 : kInfo.m_pArenaRole.Length];
		for (int i = 0; i < m_pOpponents.Length; i++)
		{
			cs_arena_role kRival = kInfo.m_pArenaRole[i];
			Transform vPoint = GameObject.Find("BornPoint_0" + (i + 1)).transform;
			m_pOpponents[i] = new scene_role();
			m_pOpponents[i].m_ArenaRole = kRival;
			cCommon.RoleUpdate(m_pOpponents[i], vPoint.position, vPoint.rotation, 0f, 0f, false, false, false);
			Transform vTitle = m_pOpponents[i].m_Role.GetComponent<js_main_city_role>().m_NameTransform;
			vTitle.name = kRival.m_szName;
			UIEventListener.Get(vTitle.gameObject).onClick = delegate { Challenge(kRival); };
		}
	}

	// 你挑战了XX,你获胜了!排名提升至N名 / XX挑战了你,你战败了!排名下降至N名
	string ReportText(cs_battle_report kReport)
	{
		LanguageWrapper kText = Singleton<LanguageWrapper>.Instance;
		bool blChallenge = kReport.m_i32Type == 0;
		bool blWin = kReport.m_blWin != 0;
		string szRank;
		if (blChallenge == blWin)
		{
			szRank = kText.ChangeDynamicText(blWin ? DynamicTextType.ArenaPortalUI_rank_elevate : DynamicTextType.ArenaPortalUI_rank_drop, kReport.m_i32Ranking.ToString());
		}
		else
		{
			szRank = kText.ChangeDynamicText(DynamicTextType.ArenaPortalUI_rank_invariability);
		}
		return kText.ChangeDynamicText(blChallenge ? DynamicTextType.ArenaPortalUI_you_challenge : DynamicTextType.ArenaPortalUI_other_challenge, kReport.m_szEnemyName)
			+ kText.ChangeDynamicText(blWin ? DynamicTextType.ArenaPortalUI_you_win : DynamicTextType.ArenaPortalUI_you_fail) + szRank;
	}

	// 挑战对手: 冷却中不能挑战
	void Challenge(cs_arena_role kRival)
	{
		if (Game.PlayerData.CooldownTime((uint)CooldownType.CD_ARENA_CHALLENGE) > 0)
		{
			return;
		}
		BattleDataInfo.arenaRival = kRival;
		Game.NetworkRequest.RequestAttackArena(kRival.m_szName);
	}

	void OnClickReturn(GameObject go)
	{
		GlobalScene.StartLoad("City");
	}

	void DestroyOpponents()
	{
		for (int i = 0; i < m_pOpponents.Length; i++)
		{
			cCommon.RoleDestory(m_pOpponents[i]);
		}
	}

	// 资源回收：离开场景时由 cCommon.End 调用
	public void End()
	{
		m_blEnd = true;
		EventWrapper.Unregister(GameEvent.ArenaInfoUpdate, OnArenaInfoUpdate);
	}
}
