/*
 * Runs the runestone cultivate screen, where a target runestone's chosen extra attribute is
 * rerolled by spending other runestones as materials whose hold exp must reach the target's need
 * exp, or by paying ingots when the VIP level allows it. The OpenPanel event stores the target
 * index and attribute index, and OnShowPanel then reads them to rebuild the candidate list, target
 * info, material slots and ingot label. The candidate list materialList and the chosen list
 * materialIndexs are handed as the same instances to the separate material selection panel. The
 * server's operate answer drives the refresh after a request, and auto-select fills free slots
 * with a greedy search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelCultivateDetail:GamePanel
{
	public GameObject m_kRunestoneCultivated;
	/// <summary>
	/// One mark per material slot, parallel to materials, so both arrays must stay at six; a mark
	/// shows when that material runestone already carries a cultivated attribute
	/// (m_u16CultivateIndex &gt; 0).
	/// </summary>
	public GameObject[] m_kCultivatedMarks = new GameObject[6];
	public UILabel m_kRunestoneDesc;
	public UILabel m_kCultivateNeedExp;
	public UILabel m_kObatianExp;
	public UIButton m_kBtnCultivate;
	public UILabel m_kCultivateBtnName;
	public UILabel cultivateNeedRMB;
	public UILabel labelRMB;
	
	public Transform ListRoot;
	private ItemIcons itemIcon;
	private GameObject cultivateEffect;
	/// <summary>
	/// Slot icons built in CreateMaterialIcons; slot a shows materialIndexs[a] or stays empty.
	/// </summary>
	private ItemIcons[] materials = new ItemIcons[6];
	/// <summary>
	/// Candidates: every non-null, non-inlaid runestone except the target, kept sorted by
	/// LoadMaterialList.
	/// </summary>
	private List<ListSortObject> materialList = new List<ListSortObject>();
	/// <summary>
	/// Inventory indices of chosen materials, in slot order; MaterialUpdate displays only the first
	/// materials.Length entries.
	/// </summary>
	private List<UInt16> materialIndexs = new List<ushort>();
	
	// 选中洗炼内容
	private int runestoneIndex; // 选中的符石
	private int cultivateIndex; // 选中的附加属性
	
	#region system function ...
	/// <summary>
	/// The OpenPanel event carries (runestone index, attribute index) and must arrive before
	/// OnShowPanel, which reads both.
	/// </summary>
	protected override void OnCreatePanel()
	{
		RegisterEvent<int, int>(GameEvent.OpenPanel, OnOpenPanel);
		RegisterEvent(GameEvent.ROLE_ATTR, PlayerAttrUpdate);
		RegisterEvent(GameEvent.RUNESTONE_OPERATE_ANSWER, RunestoneOperateUpdate);
		m_kCultivateBtnName.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.PanelCultivateDetail_1);
		CreateMaterialIcons();
	}
	
	/// <summary>
	/// Teardown also nulls the two lists, so nothing may use them after the panel is destroyed.
	/// </summary>
	protected override void OnDestroyPanel()
	{
        m_kRunestoneCultivated.GetComponent<EquipDetail>().Clear();
		materialList = null;
		materialIndexs = null;
		GameUITool.DestroyImmediate(cultivateEffect);
		cultivateEffect = null;
		GameUITool.DestroyChildren(ListRoot);
		GameUITool.Destroy(itemIcon.gameObject);
		itemIcon = null;
	}
	
	protected override void OnShowPanel()
	{
		// 加载洗炼石素材列表
		LoadMaterialList();
		// 刷新选中的洗炼石
		RunestoneInfoUpdate();
		// 刷新素材
		MaterialUpdate();
		// 刷新角色洗炼属性
		PlayerAttrUpdate();
		// The ingot group shows only when the VIP table value for the current level is at least 0;
		// RMBCultivateClick rejects values below 0 with the same rule.
		cultivateNeedRMB.transform.parent.gameObject.SetActive(Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, 
			(int)VIPPrerogativeDesc.RmbCultivateStoneOpenLevel] > -1);
	}
	
	/// <summary>
	/// Hiding clears the detail and effect but keeps materialIndexs, so the selection survives a
	/// hide and show.
	/// </summary>
	protected override void OnHidePanel()
	{
        m_kRunestoneCultivated.GetComponent<EquipDetail>().Clear();
		GameUITool.DestroyImmediate(cultivateEffect);
		cultivateEffect = null;
	}
	#endregion
	
	#region update ...
	// 打开面板
	private void OnOpenPanel(int index, int attrIndex)
	{
		runestoneIndex = index;
		cultivateIndex = attrIndex;
	}
	
	private void PlayerAttrUpdate()
	{
		// Reformats the ingot balance whenever ROLE_ATTR fires, including after an ingot
		// cultivate.
		labelRMB.text = LanguageWrapper.Instance.ChangeDynamicText(
			DynamicTextType.ingot,
			ConvertString.FormatValueShort((uint)Game.PlayerData.m_i32RMB));
	}
	
	private void RunestoneOperateUpdate()
	{
		// Failed answers only show the error tip, whatever the operation type.
		if (Game.PlayerData.m_kRunestoneOperateAnswer.m_u16ErrorCode == (UInt16)ZM_ERRORCODE.OK)
		{
			switch (Game.PlayerData.m_kRunestoneOperateAnswer.m_u16OperateType)
			{
			case (UInt16)RunestoneOperateType.RUNESTONE_CULTIVATE:
				// Consumed materials are gone, so candidates are reloaded and the selection
				// cleared before MaterialUpdate, which then empties the slots and disables the
				// button.
				LoadMaterialList();
				// 清空素材
				materialIndexs.Clear();
				MaterialUpdate();
				// 洗炼特效
				CultivateEffect();
				// 弹出附加属性选择框
				GameObject obj = (GameObject)GameObject.Instantiate(
					csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
					"UI/City/Equip/", "CultivateAttrSelectPopup"));
				// The popup is parented to the prompt UI and initialised with the answer so the
				// player can choose the new attribute.
				obj.name = "CultivateAttrReplacePopup";
				obj.transform.parent = UI.PromptUI.transform;
				obj.transform.localPosition = new Vector3(0, -50, 0);
				obj.transform.localScale = Vector3.one;
				obj.GetComponent<CultivateAttrSelectPopup>().Init(Game.PlayerData.m_kRunestoneOperateAnswer);
				break;
			
			case (UInt16)RunestoneOperateType.ATTR_REPLACE:
				// A replace changes only the target's attributes, so only the target info is
				// redrawn.
				RunestoneInfoUpdate();
				break;
			}
		}
		else
		{
			PublicTipPanel.RunestoneErrorCodeTip(Game.PlayerData.m_kRunestoneOperateAnswer.m_u16ErrorCode);
		}
	}
	#endregion
	
	#region ui ...
	private void CreateMaterialIcons()
	{
		// One prefab is instantiated seven times: once for the target icon and once for each of
		// the six slots.
		UnityEngine.Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
		
		// 初始化选中的符石
		GameObject itemObj = (GameObject)GameObject.Instantiate(obj);
		itemObj.transform.parent = m_kRunestoneCultivated.transform;
		itemObj.transform.localPosition = new Vector3(-118, 198);
		itemObj.transform.localScale = Vector3.one;
		// The target icon loses its collider so it can't be clicked, and its name label is moved
		// to the right of the icon.
		GameUITool.Destroy(itemObj.GetComponent<BoxCollider>());
		itemIcon = itemObj.GetComponent<ItemIcons>();
		itemIcon.Name.fontSize = 24;
		itemIcon.Name.pivot = UIWidget.Pivot.TopLeft;
		itemIcon.Name.transform.localPosition = new Vector3(50, 50);
		
		for (int a = 0; a < 6; a++)
		{
			itemObj = (GameObject)GameObject.Instantiate(obj);
			itemObj.transform.parent = ListRoot;
			// Two columns by three rows: a=0 gives (-60,110), a=1 gives (60,110), a=2 gives
			// (-60,0), a=5 gives (60,-110).
			itemObj.transform.localPosition = new Vector3(-60 + 120 * (a % 2), 110 - 110 * (a / 2));
			itemObj.transform.localScale = Vector3.one;
			materials[a] = itemObj.GetComponent<ItemIcons>();
			// 手动加入回调方法
			itemObj.GetComponent<ButtonCallBack>().callBackFunction = MaterialClick;
		}
	}
	
	private void CultivateEffect()
	{
		// Destroying the previous effect first keeps at most one effect alive under the panel.
		GameUITool.DestroyImmediate(cultivateEffect);
		cultivateEffect = (GameObject)GameObject.Instantiate(csCommon.LoadObject
			(cs_asset_bundle.m_UiBundle, "UI/Prefab/Effect/", "upgrade"));
		cultivateEffect.transform.parent = transform;
		UI.PlaySound("EquipUpgrade");
	}
	
	private void RunestoneInfoUpdate()
	{
		cs_runestone_item runestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[runestoneIndex];
		itemIcon.RunestoneItemInit(runestone, true);
		m_kRunestoneCultivated.GetComponent<EquipDetail>().ShowRunestoneDetail(runestone, cultivateIndex);
		m_kRunestoneDesc.text = dbc.m_Table.GetRunestoneDesc(runestone.m_uiID);
		uint uiNeedExp = dbc.m_Table.GetRunestoneNeedExp(runestone.m_uiID);
		m_kCultivateNeedExp.text = LanguageWrapper.Instance.ChangeDynamicText(
			DynamicTextType.EquipCultivateDetail_need_power,
			uiNeedExp.ToString());

		if (Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, 
			(int)VIPPrerogativeDesc.RmbCultivateStoneOpenLevel] > -1)
		{
			// Ingot cost is the server's per-exp rate times the target's need exp; a rate of 5 and
			// need of 120 shows 600, the same figure RMBCultivateClick charges.
			cultivateNeedRMB.text = LanguageWrapper.Instance.ChangeDynamicText(
				DynamicTextType.EquipCultivateDetail_consume_ingot,
				(Game.PlayerData.m_csServerConfig.m_u16RMBCultivateComsume * uiNeedExp).ToString());
		}


	}
	
	// 素材更新
	private void MaterialUpdate()
	{
		// Exp is summed from the table by runestone ID; the button is enabled only when at least
		// one material is chosen.
		UInt32 gotExp = 0;
		for (int a = 0; a < materials.Length; a++)
		{
			if (a < materialIndexs.Count)
			{
				cs_runestone_item runestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[materialIndexs[a]];
				gotExp += dbc.m_Table.GetRunestoneHoldExp(runestone.m_uiID);
				materials[a].RunestoneItemInit(runestone, false, null, true);
				m_kCultivatedMarks[a].SetActive(runestone.m_u16CultivateIndex > 0);
			}
			else
			{
				materials[a].RunestoneItemInit(null, false, null, true);
				m_kCultivatedMarks[a].SetActive(false);
			}
		}
		m_kObatianExp.text = LanguageWrapper.Instance.ChangeDynamicText(
            DynamicTextType.EquipCultivateDetail_got_godpower,
            gotExp.ToString());
		GameUITool.EnableButton(m_kBtnCultivate, m_kCultivateBtnName,
			(materialIndexs.Count > 0));
	}
	
	// 加载洗炼石素材列表
	private void LoadMaterialList()
	{
		materialList.Clear();
		//加入洗炼石列表
		for (int a = 0; a < Game.PlayerData.m_kRunestoneItemData.m_kItem.Length; a++)
		{
			cs_runestone_item b = Game.PlayerData.m_kRunestoneItemData.m_kItem[a];
			// Inlaid runestones and the target itself can never be materials.
			if (b != null && !b.m_bInlayed && a != runestoneIndex)
			{
				ListSortObject list = new ListSortObject();
				// Negated hold exp, so sorting on sortFirst orders candidates by exp, largest
				// first if the sort is ascending.
				list.sortFirst = -(int)dbc.m_Table.GetRunestoneHoldExp(b.m_uiID);
				list.sortSecond = 0;
				list.positionIndex = a;
				list.m_bState = false;
				materialList.Add(list);
			}
		}
		materialList = ListSortObject.Sort(materialList);
	}
	
	/// <summary>
	/// 根据列表筛选材料
	/// </summary>
	private bool AutoSelectMaterial(int iRemainExp, int equipExp)
	{
		// With nothing chosen, materialList itself is used; otherwise only candidates not yet
		// chosen are kept.
		List<ListSortObject> list = new List<ListSortObject>();
		if (materialIndexs.Count < 1)
		{
			list = materialList;
		}
		else
		{
			for (int a = 0; a < materialList.Count; a++)
			{
				if (!materialIndexs.Contains((UInt16)materialList[a].positionIndex))
				{
					list.Add(materialList[a]);
				}
			}
		}
		
		// list 已经根据经验大小排序了
		list = ListSortObject.Sort(list);
		// Upper bound for the combined total: remaining need plus the target's own hold exp.
		int exp = Mathf.CeilToInt(iRemainExp + equipExp);
		cMaterialEquipResult result = null;
		cMaterialEquipResult backup = null;
		int myResult;

		// Free slots; AutoSelectClick only calls this with fewer than six chosen, so the division
		// below never sees zero.
		int emptyPostion = materials.Length - materialIndexs.Count;
		int expCache = 0;
		// Per-slot cap starts at equipExp and drops by 20 per pass until it falls below the
		// average needed per free slot. With remaining 90, equipExp 100 and 3 free slots the
		// average is 30, so caps 100, 80, 60 and 40 are tried and 20 stops the loop. Each pass's
		// result is weighed against the previous one by SelectResult. If the first cap is already
		// below the average, no pass runs and false is returned.
		while (true)
		{
			// 计算每个格子至多占用多少
			myResult = equipExp - 20 * expCache;
			if (myResult < iRemainExp / emptyPostion)
			{
				break;
			}
			backup = result;
			result = GetCommendMaterial(list, iRemainExp, exp, myResult, emptyPostion);
			if (backup != null)
			{
				result = cMaterialEquipResult.SelectResult(result, backup, iRemainExp);
			}
			expCache++;
		}
		
		if (result != null)
		{
			// New picks are appended after any materials the player already chose.
			for (int a = 0; a < result.i32SelectNum; a++)
			{
				materialIndexs.Add((UInt16)result.pi32SelectIndex[a]);
			}
			return result.i32SelectNum > 0;
		}
		return false;
	}
	
	/// <summary>
	/// 返回经验值最接近且大于某个数的材料下标
	/// </summary>
	private cMaterialEquipResult GetCommendMaterial(List<ListSortObject> leftMaterials, int i32ExpNeed, int i32ExpNeedMax, int i32SingleExpMax, int i32Num)
	{
		// Walks candidates in list order, skipping empty slots and runestones whose m_uiHoldExp
		// exceeds the per-slot cap; array holds inventory indices and count how many are used.
		cMaterialEquipResult result = new cMaterialEquipResult();
		result.pi32SelectIndex = new int[i32Num];
		int[] array = result.pi32SelectIndex;
		int totalExpCache = 0;
		int count = 0;

		// 统计足够使用且比max少的情况
		for (int a = 0; a < leftMaterials.Count; a++)
		{
			cs_runestone_item runestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[leftMaterials[a].positionIndex];
			if (runestone == null)
			{
				continue;
			}
			
			if (runestone.m_uiHoldExp > i32SingleExpMax)
			{
				continue;
			}
			// 如果这个玩意更合适
			if (totalExpCache < i32ExpNeed && totalExpCache + runestone.m_uiHoldExp <= i32ExpNeedMax)
			{
				totalExpCache += (int)runestone.m_uiHoldExp;
				array[count] = leftMaterials[a].positionIndex;
				count++;
				// 如果经验满足且数量满足
				if (count >= array.Length && totalExpCache < i32ExpNeed)
				{
					break;
				}
			}
			else
			{
				// Otherwise it tries swapping one chosen runestone (only those at or above the
				// per-slot cap) for the current one. If the total is over the maximum, a swap must
				// lower it; if not, it must keep the total at or above the need and lower it.
				int min = totalExpCache;
				int index = -1;
				for (int b = 0; b < count; b++)
				{
					cs_runestone_item oldRunestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[array[b]];
					if (oldRunestone.m_uiHoldExp < i32SingleExpMax)
					{
						continue;
					}

					int newExp = totalExpCache - (int)oldRunestone.m_uiHoldExp + (int)runestone.m_uiHoldExp;
					if (min > i32ExpNeedMax)
					{
						if (newExp >= min)
						{
							continue;
						}
						
						if (newExp > i32ExpNeed && newExp >= min)
						{
							continue;
						}
					}
					else
					{
						if (newExp < i32ExpNeed)
						{
							continue;
						}
						
						if (newExp >= min)
						{
							continue;
						}
					}
					index = b;
					min = newExp;
				}

				if (index != -1)
				{
					totalExpCache = min;
					array[index] = leftMaterials[a].positionIndex;
				}
			}
		}
		
		// 如果比最大值大
		if (totalExpCache > i32ExpNeedMax)
		{
			// Still over the maximum: the chosen runestone with the smallest hold exp (the last
			// one on ties) is dropped once, and the last entry moves into its place.
			int min = totalExpCache + 1;
			int index = -1;
			for (int b = 0; b < count; b++)
			{
				cs_runestone_item oldRunestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[array[b]];
				if (oldRunestone.m_uiHoldExp > min)
				{
					continue;
				}
				
				index = b;
				min = (int)oldRunestone.m_uiHoldExp;
			}

			if (index != -1)
			{
				totalExpCache -= min;
				count--;
				array[index] = array[count];
			}
		}
		
		result.i32Exp = totalExpCache;
		result.i32SelectNum = count;
		return result;
	}
	
	// 点击洗炼素材图标
	private void MaterialClick(String param)
	{
		SelectMaterialClick();
	}
	
	// 进入符石材料选择界面
	public void SelectMaterialClick()
	{
		// With no candidates the selection panel isn't opened; the cultivate effect is removed
		// before it opens.
		if (materialList.Count < 1)
		{
			UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.no_materials_can_use));
			return;
		}
		// 销毁洗练后的光效
		if (null != cultivateEffect)
		{
			GameUITool.Destroy(cultivateEffect);
			cultivateEffect = null;
		}
		GameUI.OpenPanel<int, List<ListSortObject>, List<UInt16>>(
			"runestone_cultivate_material", runestoneIndex,
			materialList, materialIndexs);
	}
	
	// 自动选择材料
	public void AutoSelectClick()
	{
		// Checks run in order: slots full, exp already enough, no unchosen candidates left, then
		// auto-select; only success redraws the slots.
		if (materialIndexs.Count >= materials.Length)
		{
			UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.materials_zone_full));
		}
		else
		{
			UInt32 uiHoldExp = 0;
			for (int a = 0; a < materialIndexs.Count; a++)
			{
				cs_runestone_item runestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[materialIndexs[a]];
				uiHoldExp += dbc.m_Table.GetRunestoneHoldExp(runestone.m_uiID);
			}
			cs_runestone_item cultivateRuneStone = Game.PlayerData.m_kRunestoneItemData.m_kItem[runestoneIndex];
			UInt32 costGodPower = dbc.m_Table.GetRunestoneNeedExp(cultivateRuneStone.m_uiID);
			if (uiHoldExp >= costGodPower)
			{
				UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.god_power_enough_start_sophistication));
			}
			else if (materialList.Count <= materialIndexs.Count)
			{
				UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.sophistcation_materials_lack));
			}
			else if (!AutoSelectMaterial((int)(costGodPower - uiHoldExp), (int)dbc.m_Table.GetRunestoneHoldExp(cultivateRuneStone.m_uiID)))
			{
				UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.no_recommend_materials));
			}
			else
			{
				// 材料更新
				MaterialUpdate();
			}
		}
		
		// Refreshes the button on every branch, including warnings.
		GameUITool.EnableButton(m_kBtnCultivate, m_kCultivateBtnName,
			(materialIndexs.Count > 0));
	}
	
	// 点击开始洗练
	public void StartCultivateClick()
	{
		if (materialIndexs.Count < 1)
		{
			UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.select_sophistication_materials));
			return;
		}
		// 计算经验总量
		UInt32 exp = 0;
		for (int a = 0; a < materialIndexs.Count; a++)
		{
			cs_runestone_item runestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[materialIndexs[a]];
			exp += dbc.m_Table.GetRunestoneHoldExp(runestone.m_uiID);
		}
		cs_runestone_item cultivateRuneStone = Game.PlayerData.m_kRunestoneItemData.m_kItem[runestoneIndex];
		// 经验不够，弹出提示
		if (exp < dbc.m_Table.GetRunestoneNeedExp(cultivateRuneStone.m_uiID))
		{
			UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.sophistcation_god_power_lack));
			return;
		}

		// The button stays disabled until an answer arrives; a successful cultivate clears the
		// selection, so MaterialUpdate keeps it disabled.
		Game.NetworkRequest.RequestCultivateRunestone(runestoneIndex, (UInt16)cultivateIndex, materialIndexs);
		GameUITool.EnableButton(m_kBtnCultivate, m_kCultivateBtnName, false);
	}

	// 点击金币洗炼
	public void RMBCultivateClick()
	{
		if (Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel,
			(int)VIPPrerogativeDesc.RmbCultivateStoneOpenLevel] < 0)
		{
			UI.PromptUI.ShowWarning(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.vip_level_lack));
			return;
		}

		cs_runestone_item cultivateRuneStone = Game.PlayerData.m_kRunestoneItemData.m_kItem[runestoneIndex];
		// Same cost formula as the ingot label; the int balance and uint cost are compared as
		// long, so a negative balance counts as lacking.
		UInt32 ingot =  Game.PlayerData.m_csServerConfig.m_u16RMBCultivateComsume * dbc.m_Table.GetRunestoneNeedExp(cultivateRuneStone.m_uiID);
		if (Game.PlayerData.m_i32RMB < ingot)
		{
			UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
		}
		else
		{
			UI.PromptUI.ShowPopupPanel(
				LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_ingot_sophistication),
				LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_ingot_sophistication_tips, ingot.ToString()),
				() =>
				{
					// The ingot path sends an empty material list, so any selected materials are
					// neither sent nor cleared.
					List<UInt16> materialIndex = new List<UInt16>();
					Game.NetworkRequest.RequestCultivateRunestone(runestoneIndex, (UInt16)cultivateIndex, materialIndex);
				},
				null,
				null,
				LanguageWrapper.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel));
		}
	}

	// 返回点击
	public void CloseClick()
	{
		// Closes whichever panel is current, which is expected to be this one.
		GameUI.CloseCurrent();
	}
	#endregion
}
