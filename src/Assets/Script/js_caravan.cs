using UnityEngine;

// 护送传送点场景的控制，由 csSceneControl 在 CARAVAN_PORTAL 时挂到 mainscene 上
// 商队停在各自的路线上（头顶拥有者的名字），点击商队查看详情并打劫；护送键开始护送自己的商队；
// 界面显示今日护送/打劫次数、自己商队到达的倒计时，返回键回城
public class js_caravan : MonoBehaviour
{
	public bool		m_blEnd = false;

	private const ushort	CARAVAN_LIST_NUM = 10;

	private GameObject[]	m_pCaravans = new GameObject[0];
	private Transform[]		m_pTitles = new Transform[0];
	private UILabel			m_Times;
	private UILabel			m_Countdown;

	void Start()
	{
		Transform vCamera = UI.CreatePortalUIRoot("UI/Caravan/", "CaravanUIRoot");
		m_Times = vCamera.Find("Times").GetComponent<UILabel>();
		m_Countdown = vCamera.Find("Countdown").GetComponent<UILabel>();
		UIEventListener.Get(vCamera.Find("BtnEscort").gameObject).onClick = OnClickEscort;
		UIEventListener.Get(vCamera.Find("BtnReturn").gameObject).onClick = OnClickReturn;

		EventWrapper.Register(GameEvent.CARAVAN_OPERATE_ANSWER, OnCaravanOperateAnswer);
		EventWrapper.Register(GameEvent.CARAVAN_EVENT_NOTIFY, OnCaravanEvent);
		Game.NetworkRequest.RequestCaravanOperate(CaravanOperateCommand.ENTER_CARAVAN_SCENE);
		Game.NetworkRequest.RequestCaravanOperate(CaravanOperateCommand.SELF_CARAVAN);
		Game.NetworkRequest.RequestCaravanList(0, CARAVAN_LIST_NUM);
	}

	void Update()
	{
		if (m_blEnd)
		{
			return;
		}
		for (int i = 0; i < m_pCaravans.Length; i++)
		{
			Vector3 vPos = m_pCaravans[i].transform.position;
			vPos.y += 2.5f;
			UI.NameUI.NamePositionUpdate(m_pTitles[i], Camera.main.WorldToScreenPoint(vPos));
		}
		cs_caravan_progress kProgress = Game.PlayerData.m_kCaravanEventInfo.m_kCaravanProgress;
		m_Times.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CaravanPortalUI_escort_times, kProgress.m_u16EscortTimes.ToString())
			+ "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CaravanPortalUI_rob_times, kProgress.m_u16RobTimes.ToString());
		cs_caravan_detail kSelf = Game.PlayerData.m_kCaravanOperateAnswer.m_kSelfCaravanDetail;
		m_Countdown.gameObject.SetActive(kSelf != null);
		if (kSelf != null)
		{
			int iLeft = Mathf.Max(0, (int)((long)kSelf.m_kCaravanInfo.m_uiEndTime - Game.PlayerData.GetServerUtc()));
			m_Countdown.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.CaravanPortalUI_countdown) + Utils.TimeFormat(iLeft);
		}
	}

	void OnCaravanOperateAnswer()
	{
		cs_packet_caravan_operate_answer kAnswer = Game.PlayerData.m_kCaravanOperateAnswer;
		if (kAnswer.m_u16ErrorCode != 0)
		{
			PublicTipPanel.CaravanErrorCodeTip(kAnswer.m_u16ErrorCode);
			return;
		}
		switch ((CaravanOperateCommand)kAnswer.m_u16OperateCommand)
		{
			case CaravanOperateCommand.CARAVAN_LIST:
			case CaravanOperateCommand.START_ESCORT:
			case CaravanOperateCommand.SELF_CARAVAN:
				ShowCaravans();
				break;
			case CaravanOperateCommand.CARAVAN_DETAIL:
				UI.PromptUI.ShowPopupPanel(PopupType.CARAVAN_ROB_START);
				break;
		}
	}

	// 新商队出发或商队到达: 重新取商队列表
	void OnCaravanEvent()
	{
		ushort u16Event = Game.PlayerData.m_kCaravanEventInfo.m_u16EventType;
		if (u16Event == (ushort)CaravanEventType.ARRIVED_AT_DEST || u16Event == (ushort)CaravanEventType.ADD_CARAVAN)
		{
			Game.NetworkRequest.RequestCaravanList(0, CARAVAN_LIST_NUM);
		}
	}

	// 自己的和列表中的商队停到各自的路线上，头顶拥有者的名字，点击查看详情
	void ShowCaravans()
	{
		DestroyCaravans();
		cs_caravan_info[] pList = Game.PlayerData.m_kCaravanOperateAnswer.m_aCaravanInfos ?? new cs_caravan_info[0];
		cs_caravan_detail kSelf = Game.PlayerData.m_kCaravanOperateAnswer.m_kSelfCaravanDetail;
		System.Collections.Generic.List<cs_caravan_info> kInfos = new System.Collections.Generic.List<cs_caravan_info>(pList);
		if (kSelf != null)
		{
			kInfos.Insert(0, kSelf.m_kCaravanInfo);
		}
		m_pCaravans = new GameObject[kInfos.Count];
		m_pTitles = new Transform[kInfos.Count];
		for (int i = 0; i < kInfos.Count; i++)
		{
			cs_caravan_info kInfo = kInfos[i];
			Transform vRoute = GameObject.Find("Route_" + (kInfo.m_u16RouteIndex + 1)).transform;
			m_pCaravans[i] = new GameObject(dbc.m_Table.GetCaravanName(kInfo.m_u16TableIndex));
			m_pCaravans[i].transform.position = vRoute.position + vRoute.forward * (2.0f * i);
			m_pTitles[i] = UI.NameUI.CreatePlayerName(new cs_player_name_info(kInfo.m_szPlayerName, kInfo.m_szGuildName, 0, kInfo.m_i16MemberRank));
			m_pTitles[i].name = kInfo.m_szPlayerName;
			uint uiCaravanID = kInfo.m_uiCaravanID;
			if (kSelf == null || i > 0)
			{
				UIEventListener.Get(m_pTitles[i].gameObject).onClick = delegate { Game.NetworkRequest.RequestCaravanOperate(CaravanOperateCommand.CARAVAN_DETAIL, uiCaravanID); };
			}
		}
	}

	// 护送: 已有商队在路上时提示
	void OnClickEscort(GameObject go)
	{
		if (Game.PlayerData.m_kCaravanOperateAnswer.m_kSelfCaravanDetail != null)
		{
			PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.escort_in_the_caravan));
			return;
		}
		UI.PromptUI.ShowPopupPanel(PopupType.CARAVAN_ESCORT_START);
	}

	void OnClickReturn(GameObject go)
	{
		Game.NetworkRequest.RequestCaravanOperate(CaravanOperateCommand.QUIT_CARAVAN_SCENE);
		Game.PlayerData.ClearCaravanInfos();
		GlobalScene.StartLoad("City");
	}

	void DestroyCaravans()
	{
		for (int i = 0; i < m_pCaravans.Length; i++)
		{
			DestroyImmediate(m_pCaravans[i]);
			DestroyImmediate(m_pTitles[i].gameObject);
		}
	}

	// 资源回收：离开场景时由 cCommon.End 调用
	public void End()
	{
		m_blEnd = true;
		EventWrapper.Unregister(GameEvent.CARAVAN_OPERATE_ANSWER, OnCaravanOperateAnswer);
		EventWrapper.Unregister(GameEvent.CARAVAN_EVENT_NOTIFY, OnCaravanEvent);
	}
}
