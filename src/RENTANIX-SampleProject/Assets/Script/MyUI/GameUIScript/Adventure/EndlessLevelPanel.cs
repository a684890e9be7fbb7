/*
 * Lists the daily adventure entries of the type set in curAdventureType. Each time it is shown, it
 * builds, rebuilds or refreshes the DailyAdventureItems under m_kListRoot to match the player's
 * open count, then fills the opening-time text. A daily adventure event whose activity index
 * differs from the panel's type closes it with a warning.
 */
using UnityEngine;

public class EndlessLevelPanel : GamePanel {
	private const int DailyAdventureListW = 325;
	
	public UILabel m_kLabelDesc;
	public UILabel m_kLabelCD; 
	public Transform m_kListRoot;
	
	public UILabel m_kOpenDesc;
	
	public DailyAdventureType curAdventureType;

	protected override void OnCreatePanel()
	{
		RegisterEvent(GameEvent.Daily_Adventure_Event,OnDailyAdventureEvent);
	}
	
	protected override void OnDestroyPanel()
	{
		GameUITool.DestroyChildren(m_kListRoot);
	}
	
	protected override void OnShowPanel()
	{
		AdventureUpdate();
	}
	
	private void OnDailyAdventureEvent(){
		// Only closes the panel; a matching event does not refresh the list here.
		cs_packet_daily_adventure AdventureData = Game.PlayerData.m_csDailyAdventureData;
		if (AdventureData.m_i32ActivityIndex != (int)curAdventureType){
			UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.osa_closed));
			GameUI.CloseCurrent();
		}
	}
	
	private void AdventureUpdate()
	{
		//更新GridList
		cs_packet_daily_adventure AdventureData = Game.PlayerData.m_csDailyAdventureData;
		if(AdventureData.m_i32ActivityIndex == (int)curAdventureType){
			// With no open entries it returns before InitOpenDes, so the opening text is left as
			// it was.
			if (AdventureData.m_i32OpenNum <= 0)
				return;
	
			if (m_kListRoot.childCount == 0){
				CreateItems();
			} else{
				// A changed open count rebuilds all items, while an equal count refreshes each one
				// in place.
				if(m_kListRoot.childCount != AdventureData.m_i32OpenNum){
					GameUITool.DestroyChildren(m_kListRoot);
					CreateItems();
				} else{
					for(int i = 0; i < m_kListRoot.childCount; i++){
						m_kListRoot.GetChild(i).gameObject.GetComponent<DailyAdventureItems>().ItemUpdate();
					}
				}
			}
		}
		// Runs even when the activity index does not match the panel's type.
		InitOpenDes();
	}
	
	private void InitOpenDes() {
		// Each type reads its own tip text, and any other type clears the label.
		switch (curAdventureType) {
			case DailyAdventureType.DailyAdventureTypeBoss:
			m_kOpenDesc.text = dbc.m_Table.GetTipsInfoName((uint)TipsTextType.akp_boss_open);
			break;
			case DailyAdventureType.DailyAdventureTypeEndless:
			m_kOpenDesc.text = dbc.m_Table.GetTipsInfoName((uint)TipsTextType.akp_wujin_open);
			break;
			case DailyAdventureType.DailyAdventureTypeGuard:
			m_kOpenDesc.text = dbc.m_Table.GetTipsInfoName((uint)TipsTextType.akp_shoucheng_open);
			break;
			case DailyAdventureType.DailyAdventureTypeHorse:
			m_kOpenDesc.text = dbc.m_Table.GetTipsInfoName((uint)TipsTextType.akp_qicheng_open);
			break;
			case DailyAdventureType.DailyAdventureTypeQin:
			m_kOpenDesc.text = dbc.m_Table.GetTipsInfoName((uint)TipsTextType.akp_qinniang_open);
			break;
			default:
			m_kOpenDesc.text = string.Empty;
			break;
		}
	}
	
   	private void CreateItems()
   	{
   		cs_packet_daily_adventure AdventureData = Game.PlayerData.m_csDailyAdventureData;
   		GameObject newItem;
		// Items sit 325 units apart with absolute indices; e.g. begin 2 and 3 open gives indices
		// 2, 3, 4 at x 0, 325, 650.
		for (int i = 0; i < AdventureData.m_i32OpenNum; i++)
		{
			newItem = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,"UI/City/Adventure/","DailyAdventureItems")) as GameObject;
			newItem.name = "DailyAdventureItems" + i;
			newItem.transform.parent = m_kListRoot;
			newItem.transform.localPosition = new Vector3(i * DailyAdventureListW,0);
			newItem.transform.localScale = Vector3.one;
			newItem.GetComponent<UIDragScrollView>().scrollView =  m_kListRoot.transform.parent.GetComponent<UIScrollView>();
			newItem.GetComponent<DailyAdventureItems>().Init(curAdventureType,i + AdventureData.m_i32OpenIndexBegin);
		}		
   	}
}
