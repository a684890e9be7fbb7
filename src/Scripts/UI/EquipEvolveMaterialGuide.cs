/*
 * Shows an equipment-slot material guide: which material belongs in a slot, the bonus it grants,
 * whether it can be placed, and either the recipe that produces it or the places it can be
 * obtained. OnOpenPanel takes a package type, item index, slot and a chain of material IDs. The
 * chain becomes a clickable breadcrumb row under MaterialListRoot, and mMaterialList mirrors those
 * children index by index. The chain's last entry drives the tree or path view: tree clicks push a
 * material onto the chain, and breadcrumb clicks trim the chain back. Refresh rebuilds texts and
 * the add button from live item data on show and on material updates. Path clicks can open
 * start-fight and mop-up child panels, which this panel owns and destroys.
 */
using System.Collections.Generic;

using UnityEngine;



public class EquipEvolveMaterialGuide : GamePanel
{
	public UISprite Background;
	public UILabel TopNote;
	public UILabel TopDesc;
	public UILabel BottomDesc;
	public UILabel BottomNote;
	public UILabel MaterialAttr;
	public UIWidget CenterContainer;
	public UILabel SelectedMaterial;
	public UILabel LabelDesc;
	public GameObject[] Pluses;

	public Transform MaterialListRoot;
	public Transform TreeListRoot;
	public Transform PathListRoot;

	public Transform EffectRoot;

	public UIViewport Viewport;
	public UILabel AddBtnName;
	public UIButton BtnAdd;
	public UILabel EvolveBtnName;
	public UIButton BtnEvolve;
	public UIButton BtnClose;

	/// <summary>
	/// Built once by CreateItemIcon and kept for the panel's lifetime; the early return there stops
	/// a second OnOpenPanel from stacking icons.
	/// </summary>
	GameObject mItemIcon;
	/// <summary>
	/// Five pooled tree slots under TreeListRoot; ShowMaterialTree reuses them instead of
	/// instantiating per view, so recipes with up to five inputs are supported.
	/// </summary>
	ItemMaterial[] mMaterials;

	/// <summary>
	/// Evolution effect instance; it is destroyed before a new one is made and on every Refresh, so
	/// at most one plays at a time.
	/// </summary>
	GameObject mEffect;

	/// <summary>
	/// Child panels parented under this panel; null means closed, and the times/purchase/reward
	/// handlers only touch them when set.
	/// </summary>
	StartFightPanel mStartFightPanel;
	InstanceMopUpPanel mInstanceMopUp;

	/// <summary>
	/// Package type, item index and slot identify the equipment being edited; Refresh and the
	/// add/upgrade handlers read them, so they must hold valid values whenever those run.
	/// </summary>
	ZM_PACKAGE_TYPE mBagType;
	int mIndex;
	int mMaterialSlot;

	/// <summary>
	/// Same list object that OnOpenPanel receives, so changes here are visible to the caller's
	/// list; entry i matches MaterialListRoot child i.
	/// </summary>
	List<uint> mMaterialList;

	protected override void OnCreatePanel()
	{
		// The open event carries the four OnOpenPanel arguments; the generic types must match what
		// the sender passes or the handler will not be bound.
		RegisterEvent<ZM_PACKAGE_TYPE, int, int, List<uint>>(GameEvent.OpenPanel, OnOpenPanel);

		RegisterEvent(GameEvent.OPERATE_ANSWER, OnOperateUpdate);
		RegisterEvent(GameEvent.NormalTimesUpdate, OnNormalTimesUpdate);
		RegisterEvent(GameEvent.PurchaseAnswer, OnPurchaseAnswer);
		RegisterEvent(GameEvent.GetRewardAnswer, OnGetRewardAnswer);
		// Material and item updates both just re-run Refresh so counts and button state follow the
		// player's inventory.
		RegisterEvent(GameEvent.EquipMaterialUpdate, OnMaterialUpdate);
		RegisterEvent(GameEvent.EquipItemUpdate, OnMaterialUpdate);

		// The viewport renders using the UI camera and must be given it before being enabled.
		Viewport.sourceCamera = GameUI.UICamera;
		Viewport.enabled = true;

		// Tree slots are created once here, before any OnOpenPanel, because ShowMaterialTree
		// indexes mMaterials directly.
		CreateMaterials();
	}

	protected override void OnDestroyPanel()
	{
		// Breadcrumbs, tree slots and path rows are all instantiated children, so they are
		// destroyed with the panel along with the effect.
		GameUITool.DestroyChildren(MaterialListRoot);
		GameUITool.DestroyChildren(TreeListRoot);
		GameUITool.DestroyChildren(PathListRoot);
		GameUITool.DestroyImmediate(mEffect);
		mEffect = null;
	}

	protected override void OnShowPanel()
	{
		Refresh();
	}

	// materialList[last] - 材料
	void OnOpenPanel(ZM_PACKAGE_TYPE bagType, int index, int materialSlot, List<uint> materialList)
	{
		mBagType = bagType;
		mIndex = index;
		mMaterialSlot = materialSlot;
		mMaterialList = materialList;

		// 装备属性加成
		uint tId = materialList[0];
		string attrString = string.Empty;
		int[] attrs = dbc.m_Table.GetEquipMaterialAttr(tId);
		if (attrs != null)
		{
			for (int i = 0; i < attrs.Length; ++i)
			{
				if (attrs[i] != 0)
				{
					// Each nonzero attribute adds a line; for example attrs {0, 25} where index 1
					// is a probability gives "\n<name of 1>+25%", and index 0 is skipped.
					attrString = attrString + "\n" + dbc.m_Table.GetNameBattleAttrAreaName((uint)i)
						+ "+" + attrs[i] + (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1 ? "%" : string.Empty);
				}
			}
		}
		if (string.IsNullOrEmpty(attrString))
		{
			// With no bonus text the container shrinks to the icon area only.
			CenterContainer.width = 100;
		}
		else
		{
			MaterialAttr.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Material_Place_Attr_Desc, "[00ff00]" + attrString);
			// Width runs from the container's left edge to the label's right edge, so a label at x
			// 120 with width 180 gives 300.
			CenterContainer.width = (int)MaterialAttr.transform.localPosition.x + MaterialAttr.width;
		}
		// Centres the container on the background: background x 0 and width 300 put the
		// container's left edge at -150.
		CenterContainer.transform.localPosition = new Vector3(
			Background.transform.localPosition.x - CenterContainer.width * 0.5f,
			CenterContainer.transform.localPosition.y,
			CenterContainer.transform.localPosition.z);

		// 创建道具图标
		CreateItemIcon(tId);

		// evolveIndex is the chain length taken before the loop below changes the list, so the
		// last entry here is the material being guided to.
		int evolveIndex = materialList.Count;
		tId = materialList[evolveIndex - 1];
		// 设置合成出的材料/碎片的名字
		SetMaterialName(tId);

		// 明细树状图？
		if (ShowMaterialTree(GetMaterialIDs(tId)))
		{
		}
		else
		{
			// Path sources are only shown when the material has no recipe to display.
			ShowPathList(GetPathIDs(tId));
		}

		// 创建材料缩略图
		for (int i = 0; i < evolveIndex; ++i)
		{
			// mMaterialList is this same list, so each pass removes the head and AddMaterial
			// appends it again; [A,B,C] rotates through [B,C,A] and [C,A,B] back to [A,B,C] while
			// icons are built in order A, B, C.
			tId = materialList[0];
			materialList.RemoveAt(0);
			AddMaterial(tId);
		}
	}

	void OnOperateUpdate()
	{
		cs_operate_answer operateAnswer = Game.PlayerData.m_OperateAnswer;
		// Failed operations are ignored; only a zero error code dispatches.
		if (operateAnswer.m_i32ErrorCode != 0)
		{
			return;
		}

		// CID 90 starts the evolution effect and delayed backtrack; CID 53 backtracks immediately.
		switch (operateAnswer.m_u32CID)
		{
			case 90:
				EvolveSuccess();
				break;
			case 53:
				MaterialBackSpace();
				break;
		}
	}

	void OnNormalTimesUpdate()
	{
		// Only an open start-fight panel of instance type 1 is refreshed; other types are left
		// untouched.
		if (null != mStartFightPanel && mStartFightPanel.instanceType == 1)
		{
			// 闯关派系更新 - 刷新
			mStartFightPanel.ResetTimesUpdate();
		}
		if (null != mInstanceMopUp && Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE)
		{
			// 闯关派系扫荡 - 刷新
			mInstanceMopUp.ResetTimesUpdate();
		}
	}

	void OnPurchaseAnswer()
	{
		// The purchase answer is read from player data rather than passed in, so the event must
		// fire after that field is stored.
		cs_purchase_answer purchaseAnswer = Game.PlayerData.m_PruchaseAnswer;
		if (purchaseAnswer.m_i32ErrorCode != 0)
		{
			Debuger.LogWarning("EquipEvolveMaterialGuide.OnPurchaseAnswer, error = " + purchaseAnswer.m_i32ErrorCode);
			return;
		}
		if (null != mStartFightPanel && mStartFightPanel.instanceType == 1)
		{
			// 闯关派系更新 - 刷新
			mStartFightPanel.ResetTimesUpdate();
		}
		if (null != mInstanceMopUp && Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE)
		{
			// 闯关派系扫荡 - 刷新
			mInstanceMopUp.ResetTimesUpdate();
		}
	}

	void OnGetRewardAnswer()
	{
		cs_get_reward_answer info = Game.PlayerData.m_GetRewardAnswer;
		if (info.m_i32ErrorCode != 0)
		{
			Debuger.LogWarning("EquipEvolveMaterialGuide OnGetRewardAnswer error = " + info.m_i32ErrorCode);
			return;
		}
		// Only mop-up answers are handled; a regular reward answer leaves the panels alone.
		if (!info.m_bMopUp)
		{
			return;
		}

		//普通关和精英关开始扫荡
		if ((int)info.m_u32RewardType == 0 || info.m_u32RewardType == ZM_GET_REWARD_TYPE.LEVEL_ELITE)
		{
			// 部落 - 挑战成功，恶邪降临
			if (Game.PlayerData.m_GodLevelPanel.m_blSelfGodLevel)
			{
				Game.PlayerData.State.IsDemonBefall = true;
			}
			// The first mop-up answer swaps the start-fight panel for a new mop-up panel; later
			// answers update the existing one in place.
			if (null == mInstanceMopUp)
			{
				// 关闭开始战斗窗
				CloseStartFightPanel();

				GameObject mopUpObj = Instantiate(
					csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "InstanceMopUpPanel"))
					as GameObject;
				NGUITools.SetLayer(mopUpObj, gameObject.layer);
				mopUpObj.transform.parent = transform;
				mopUpObj.transform.localPosition = Vector3.zero;
				mopUpObj.transform.localScale = Vector3.one;
				mInstanceMopUp = mopUpObj.GetComponent<InstanceMopUpPanel>();
				// CloseMopUpPanel is passed as the close callback so the field is reset to null
				// when the child closes.
				mInstanceMopUp.Init(1, false, CloseMopUpPanel);
			}
			else
			{
				mInstanceMopUp.MopUpUpdate();
			}
		}
	}

	/// <summary>
	/// Shared by both update events registered in OnCreatePanel.
	/// </summary>
	void OnMaterialUpdate()
	{
		Refresh();
	}

	// 创建材料图标
	void CreateItemIcon(uint itemID)
	{
		if (null != mItemIcon)
		{
			return;
		}
		mItemIcon = Instantiate(
			csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons"))
			as GameObject;
		mItemIcon.transform.parent = CenterContainer.transform;
		mItemIcon.transform.localPosition = new Vector3(50.0f, -50.0f);
		mItemIcon.transform.localScale = Vector3.one;
		// Removing the collider keeps the icon from taking clicks in the header.
		GameUITool.Destroy(mItemIcon.GetComponent<BoxCollider>());
		mItemIcon.GetComponent<ItemIcons>().EquipMaterialInit(itemID, true, false, 0);
	}

	// 创建缩略图
	void CreateMaterials()
	{
		// Five is the largest layout ShowMaterialTree positions; changing this count needs
		// matching layout cases there.
		mMaterials = new ItemMaterial[5];
		Object srcItem = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemMaterial");
		GameObject obj;
		int i = 0;
		for (; i < 5; ++i)
		{
			obj = Instantiate(srcItem) as GameObject;
			NGUITools.SetLayer(obj, gameObject.layer);
			obj.transform.parent = TreeListRoot;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			mMaterials[i] = obj.GetComponent<ItemMaterial>();
		}
	}

	// 自适应?
	void Adapt()
	{
		Vector3 pos = TopDesc.transform.localPosition;
		// A single-line label (height no more than one line) or text narrower than the widget is
		// centred; wrapped full-width text is left-aligned instead.
		if (TopDesc.height <= TopDesc.fontSize + TopDesc.spacingY || TopDesc.printedSize.x < TopDesc.width)
		{
			// 居中<==>
			TopDesc.pivot = UIWidget.Pivot.Top;
			pos.x = Background.transform.localPosition.x;
		}
		else
		{
			// 向左<==>
			TopDesc.pivot = UIWidget.Pivot.TopLeft;
			// Shifting left by half the width keeps a TopLeft-pivot block centred on the
			// background: width 400 at background x 0 starts at -200.
			pos.x = Background.transform.localPosition.x - TopDesc.width * 0.5f;
		}
		TopDesc.transform.localPosition = pos;

		pos = BottomDesc.transform.localPosition;
		// Same centring rule as TopDesc, applied to the bottom label.
		if (BottomDesc.height <= BottomDesc.fontSize + BottomDesc.spacingY || BottomDesc.printedSize.x < BottomDesc.width)
		{
			// 居中<==>
			BottomDesc.pivot = UIWidget.Pivot.Top;
			pos.x = Background.transform.localPosition.x;
		}
		else
		{
			// 向左<==>
			BottomDesc.pivot = UIWidget.Pivot.TopLeft;
			pos.x = Background.transform.localPosition.x - TopDesc.width * 0.5f;
		}
		BottomDesc.transform.localPosition = pos;
	}

	// 重刷面板
	void Refresh()
	{
		// Any running evolution effect is cleared so a refresh never leaves a stale effect on
		// screen.
		GameUITool.DestroyImmediate(mEffect);
		mEffect = null;

		// Equipment worn by the main character and items in the bag live in different arrays;
		// mIndex addresses whichever mBagType selects.
		cs_item_data itemData = mBagType == ZM_PACKAGE_TYPE.CHAR_EQUIP ? Game.PlayerData.m_MainChar.m_pEquip[mIndex] : Game.PlayerData.m_pItem[mIndex];
		Refresh(itemData.m_i32Level,
			itemData.m_u32EquipType,
			itemData.m_pu32MaterialId[mMaterialSlot]);
	}

	void Refresh(int itemLevel, uint itemType, uint materialID)
	{
		// Required equipment level and owned count of the slot's material decide both texts and
		// which action the add button offers.
		int materialLevel = dbc.m_Table.GetEquipMaterialPlaceNeedLevel(materialID);
		int count = dbc.m_Table.GetEquipMaterialCount(materialID);
		// Owned count turns green when at least one is held, red at zero.
		TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Material_Place_Bottom_Desc, (count > 0 ? "[00ff00]" : "[ff0000]") + count + "[-]");
		BottomDesc.text = (itemLevel < materialLevel ? "[ff0000]" : "[00ff00]")
			+ Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Material_Place_Top_Desc, GameUITool.GetEquipTypeName((int)itemType), materialLevel.ToString());
		// Clearing first is needed because Refresh runs repeatedly and each branch adds a
		// delegate; without it clicks would fire several handlers.
		BtnAdd.onClick.Clear();
		// Level takes priority over stock: item level 20 with required level 30 shows the upgrade
		// button even if 5 are owned; at level 30 with 5 owned it shows the place button, and with
		// 0 owned the button is hidden.
		if (itemLevel < materialLevel)
		{
			AddBtnName.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Btn1_Name1);
			BtnAdd.onClick.Add(new EventDelegate(OnGotoUpgradeClick));
			GameUITool.SetActive(BtnAdd, true);
		}
		else if (count > 0)
		{
			// 装备镶嵌
			AddBtnName.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Btn1_Name2);
			BtnAdd.onClick.Add(new EventDelegate(OnAddMaterialClick));
			GameUITool.SetActive(BtnAdd, true);
		}
		else
		{
			GameUITool.SetActive(BtnAdd, false);
		}

		// Layout depends on the texts just set, so Adapt must run after them.
		Adapt();
	}

	// 设置合成出的材料/碎片的名字
	void SetMaterialName(uint itemID)
	{
		// 国际化
		ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(itemID);
		// Types other than material or fragment clear the name.
		switch (itemType)
		{
			case ZM_ITEM_TYPE.EquipMaterial:
				SelectedMaterial.text = StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(itemID))
					+ dbc.m_Table.GetEquipMaterialName(itemID);
				break;
			case ZM_ITEM_TYPE.MaterialFrag:
				SelectedMaterial.text = StringColor.GetEquipColor((int)dbc.m_Table.GetEquipFragmentColor(itemID))
					+ dbc.m_Table.GetEquipFragmentName(itemID);
				break;
			default:
				SelectedMaterial.text = string.Empty;
				break;
		}
	}

	// 装备/道具改造材料
	uint[] GetMaterialIDs(uint itemID)
	{
		ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(itemID);
		uint[] materialIDs = null;
		switch (itemType)
		{
			case ZM_ITEM_TYPE.EquipMaterial:
				// A material with a fragment ID is built from that one fragment; otherwise its
				// evolve recipe is used.
				uint fragmentID = dbc.m_Table.GetEquipFragmentID(itemID);
				if (fragmentID == 0)
				{
					materialIDs = dbc.m_Table.GetEquipMaterialEvolveMaterialIDs(itemID);
				}
				else
				{
					materialIDs = new uint[1];
					materialIDs[0] = fragmentID;
				}
				break;
			case ZM_ITEM_TYPE.MaterialFrag:
				// For a fragment, the recipe shown is the one for the material it composes into; a
				// zero compose ID leaves the result null.
				itemID = dbc.m_Table.GetEquipFragmentComposeID(itemID);
				if (itemID != 0)
				{
					// 合成材料id
					materialIDs = dbc.m_Table.GetEquipMaterialEvolveMaterialIDs(itemID);
				}
				break;
		}
		// Empty arrays are normalised to null, so callers only need a null check.
		if (materialIDs != null && materialIDs.Length > 0)
		{
			return materialIDs;
		}
		return null;
	}

	// 获取路径
	int[] GetPathIDs(uint itemID)
	{
		ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(itemID);
		int[] pathIDs = null;
		switch (itemType)
		{
			case ZM_ITEM_TYPE.EquipMaterial:
				pathIDs = dbc.m_Table.GetEquipMaterialObtainPathIDs(itemID);
				break;
			case ZM_ITEM_TYPE.MaterialFrag:
				// Fragments borrow the obtain paths of the material they compose into.
				itemID = dbc.m_Table.GetEquipFragmentComposeID(itemID);
				if (itemID != 0)
				{
					// 合成材料id
					pathIDs = dbc.m_Table.GetEquipMaterialObtainPathIDs(itemID);
				}
				break;
		}
		if (pathIDs != null && pathIDs.Length > 0)
		{
			return pathIDs;
		}
		return null;
	}

	// 合成按钮
	bool ShowComposeBtn(uint[] materialIDs)
	{
		// 判断是否可合成
		if (materialIDs == null || materialIDs.Length > 1 || Game.PlayerData.GetItemType(materialIDs[0]) != ZM_ITEM_TYPE.MaterialFrag)
		{
			return false;
		}
		int index = dbc.m_Table.GetEquipFragmentIndex(materialIDs[0]);
		if (index < 0)
		{
			return false;
		}
		int fragmentNum = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[index];
		// Holding no fragments at all returns false, so the evolve check runs next.
		if (fragmentNum < 1)
		{
			return false;
		}
		// 合成
		BtnEvolve.onClick.Clear();
		int composeCount = dbc.m_Table.GetEquipFragmentNum(materialIDs[0]);
		// With 10 needed, owning 10 or more offers normal compose; owning 4 offers the
		// universal-fragment route instead.
		if (fragmentNum >= composeCount)
		{
			EvolveBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_composite);
			BtnEvolve.onClick.Add(new EventDelegate(OnComposeClick));
		}
		else
		{
			// 万能碎片合成
			EvolveBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_2);
			BtnEvolve.onClick.Add(new EventDelegate(OnUseUniversalFragClick));
		}
		GameUITool.SetActive(BtnEvolve, true);
		return true;
	}

	// 进化按钮
	bool ShowEvolveBtn(uint[] materialIDs)
	{
		if (materialIDs == null || materialIDs.Length < 1)
		{
			return false;
		}
		// Counts are decremented per listed input, so duplicate IDs need several units: counts
		// {A:1} with recipe [A,A] pass the first A (1 to 0) and fail the second.
		Dictionary<uint, int> materialCount = Game.PlayerData.MaterialCountInit();
		// 判断是否可进化
		for (int i = 0; i < materialIDs.Length; ++i)
		{
			if (!materialCount.ContainsKey(materialIDs[i]))
			{
				return false;
			}
			if (materialCount[materialIDs[i]] <= 0)
			{
				return false;
			}
			--materialCount[materialIDs[i]];
		}
		// 进化
		EvolveBtnName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipDetail_evolution);
		BtnEvolve.onClick.Clear();
		BtnEvolve.onClick.Add(new EventDelegate(OnEvolveClick));
		GameUITool.SetActive(BtnEvolve, true);
		return true;
	}

	// 装备改造树状图
	bool ShowMaterialTree(uint[] materialIDs)
	{
		if (materialIDs == null || materialIDs.Length < 1)
		{
			return false;
		}
		// Tree and path views share the area, so showing one hides the other.
		GameUITool.SetParentActive(PathListRoot, false);
		GameUITool.SetParentActive(TreeListRoot, true);
		// 缩略图
		ZM_ITEM_TYPE itemType;
		for (int i = 0; i < mMaterials.Length; ++i)
		{
			// Slots past the recipe length are hidden; a recipe longer than five only shows its
			// first five inputs.
			if (i >= materialIDs.Length)
			{
				mMaterials[i].gameObject.SetActive(false);
				continue;
			}

			ButtonCallBack btn = mMaterials[i].GetComponent<ButtonCallBack>();

			itemType = Game.PlayerData.GetItemType(materialIDs[i]);
			if (itemType == ZM_ITEM_TYPE.MaterialFrag)
			{
				// Fragment inputs show owned/needed, red while short: 3 owned of 10 gives red
				// "3/10".
				int fragmentNum = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[dbc.m_Table.GetEquipFragmentIndex(materialIDs[i])];
				int composeCount = dbc.m_Table.GetEquipFragmentNum(materialIDs[i]);
				mMaterials[i].ShowMaterial(materialIDs[i], ItemMaterial.MaterialType.TreeSmall, null, (fragmentNum < composeCount ? "[ff0000]" : "[00ff00]") + fragmentNum + "/" + composeCount);
				btn.parameter = materialIDs[i].ToString();
				btn.callBackFunction = OnTreeMaterialClick;
			}
			else
			{
				// Non-fragment inputs are labelled by their evolve state; the label is passed as
				// the third ShowMaterial argument.
				EvolveState mResult = Game.PlayerData.CheckMaterial(materialIDs[i], null, null);
				switch (mResult)
				{
					case EvolveState.CanEvolve:
						mMaterials[i].ShowMaterial(materialIDs[i], ItemMaterial.MaterialType.TreeSmall, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_can_evolution), null);
						btn.parameter = materialIDs[i].ToString();
						btn.callBackFunction = OnTreeMaterialClick;
						break;
					case EvolveState.CanCompose:
						mMaterials[i].ShowMaterial(materialIDs[i], ItemMaterial.MaterialType.TreeSmall, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_synthesizable), null);
						btn.parameter = materialIDs[i].ToString();
						btn.callBackFunction = OnTreeMaterialClick;
						break;
					case EvolveState.MaterialExsit:
						mMaterials[i].ShowMaterial(materialIDs[i], ItemMaterial.MaterialType.TreeSmall, null, null);
						// Materials already owned get no callback, so they cannot be drilled into.
						btn.callBackFunction = null;
						break;
					default:
						mMaterials[i].ShowMaterial(materialIDs[i], ItemMaterial.MaterialType.TreeSmall, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEvolveDetail_material_lack), null);
						// The parameter is the plain ID string that OnTreeMaterialClick parses.
						btn.parameter = materialIDs[i].ToString();
						btn.callBackFunction = OnTreeMaterialClick;
						break;
				}
			}
			mMaterials[i].gameObject.SetActive(true);
		}

		// Slots sit 136 apart with plus signs at the 68 midpoints; the four-input case stacks one
		// slot above a row of three.
		switch (materialIDs.Length)
		{
			case 1:
				Pluses[0].SetActive(false);
				Pluses[1].SetActive(false);
				Pluses[2].SetActive(false);

				mMaterials[0].transform.localPosition = Vector3.zero;
				break;

			// 材料二
			// +
			case 2:
				Pluses[0].SetActive(true);
				Pluses[0].transform.localPosition = Vector3.zero;
				Pluses[1].SetActive(false);
				Pluses[2].SetActive(false);

				mMaterials[0].transform.localPosition = new Vector3(-68, 0);
				mMaterials[1].transform.localPosition = new Vector3(68, 0);
				break;

			// 材料三
			// + +
			case 3:
				Pluses[0].SetActive(true);
				Pluses[0].transform.localPosition = new Vector3(-68, 0);
				Pluses[1].SetActive(true);
				Pluses[1].transform.localPosition = new Vector3(68, 0);
				Pluses[2].SetActive(false);

				mMaterials[0].transform.localPosition = new Vector3(-136, 0);
				mMaterials[1].transform.localPosition = Vector3.zero;
				mMaterials[2].transform.localPosition = new Vector3(136, 0);
				break;

			// 材料四
			//+++
			// +
			case 4:
				Pluses[0].SetActive(true);
				Pluses[0].transform.localPosition = new Vector3(0, -12);
				Pluses[1].SetActive(true);
				Pluses[1].transform.localPosition = new Vector3(-68, -80);
				Pluses[2].SetActive(true);
				Pluses[2].transform.localPosition = new Vector3(68, -80);

				mMaterials[0].transform.localPosition = new Vector3(0, 80);
				mMaterials[1].transform.localPosition = new Vector3(-136, -80);
				mMaterials[2].transform.localPosition = new Vector3(0, -80);
				mMaterials[3].transform.localPosition = new Vector3(136, -80);
				break;

			// 材料五
			//+ +
			// +
			case 5:
				Pluses[0].SetActive(true);
				Pluses[0].transform.localPosition = new Vector3(-68, 0);
				Pluses[1].SetActive(true);
				Pluses[1].transform.localPosition = new Vector3(68, 80);
				Pluses[2].SetActive(true);
				Pluses[2].transform.localPosition = new Vector3(68, -80);

				mMaterials[0].transform.localPosition = new Vector3(-136, 0);
				mMaterials[1].transform.localPosition = new Vector3(0, 80);
				mMaterials[2].transform.localPosition = new Vector3(136, 80);
				mMaterials[3].transform.localPosition = new Vector3(0, -80);
				mMaterials[4].transform.localPosition = new Vector3(136, -80);
				break;
		}

		LabelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.material_evolve_guide_2);
		// 处理两个按钮
		if (ShowComposeBtn(materialIDs))
		{
			return true;
		}
		else if (ShowEvolveBtn(materialIDs))
		{
			return true;
		}
		else
		{
			GameUITool.SetActive(BtnEvolve, false);
		}
		return true;
	}

	// 路径树状图
	bool ShowPathList(int[] pathIDs)
	{
		if (pathIDs == null || pathIDs.Length < 1)
		{
			return false;
		}
		// Old rows are cleared before the list is rebuilt for the new material.
		GameUITool.DestroyChildren(PathListRoot);
		Object sourceItem = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "PathItem");
		UIScrollView scrollView = PathListRoot.parent.GetComponent<UIScrollView>();
		int itemIndex = 0;
		GameObject item;
		for (int i = 0; i < pathIDs.Length; ++i)
		{
			// Zero IDs are logged and skipped without advancing itemIndex, so rows stay packed:
			// [5,0,9] places rows at y 0 and -70.
			if (pathIDs[i] == 0)
			{
				Debuger.LogError("PathId error, index = " + i);
				continue;
			}
			item = Instantiate(sourceItem) as GameObject;
			NGUITools.SetLayer(item, gameObject.layer);
			item.transform.parent = PathListRoot;
			item.transform.localPosition = new Vector3(0, -70 * itemIndex);
			item.transform.localScale = Vector3.one;
			item.GetComponent<UIDragScrollView>().scrollView = scrollView;
			// The original array index i is passed, so the row for 9 above gets index 2 rather
			// than 1.
			item.GetComponent<PathItem>().ShowPathDetail(pathIDs[i], i, 0);
			UIEventListener.Get(item).onClick = OnGotoPathClick;
			++itemIndex;
		}
		// The tree is only hidden when at least one row exists; otherwise the previous view stays
		// visible.
		if (PathListRoot.childCount > 0)
		{
			GameUITool.SetParentActive(TreeListRoot, false);
			GameUITool.SetParentActive(PathListRoot, true);
			LabelDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.material_evolve_guide_1);
			return true;
		}
		return false;
	}

	// 回溯最上级材料
	void MaterialBackSpace()
	{
		// After an evolution the chain steps back to the parent of the current material: [A,B,C]
		// gives count 1, and clicking breadcrumb 1 ("1_B") trims C and shows B's recipe.
		int count = mMaterialList.Count - 2;
		if (count < 0)
		{
			// A one-entry chain has no parent, so its own tree or paths are rebuilt; an empty
			// chain returns before Refresh.
			count = mMaterialList.Count - 1;

			if (count < 0)
			{
				return;
			}
			uint materialID = mMaterialList[count];
			if (ShowMaterialTree(GetMaterialIDs(materialID)))
			{
			}
			else
			{
				ShowPathList(GetPathIDs(materialID));
			}
		}
		else
		{
			// 选中第一级材料
			OnMaterialClick(MaterialListRoot.GetChild(count).GetComponent<ButtonCallBack>().parameter);
		}
		// Refresh runs after backtracking so the slot texts and add button reflect the new
		// inventory.
		Refresh();
	}

	// 移除材料 - 除0之后
	void RemoveMaterial(int startIndex)
	{
		int count = MaterialListRoot.childCount;
		// Children and list entries are removed from the end down to just after startIndex,
		// keeping both aligned; startIndex 1 in [A,B,C,D] removes D then C.
		for (int i = count - 1; i > -1; --i)
		{
			if (i == startIndex)
			{
				break;
			}
			GameUITool.Destroy(MaterialListRoot.GetChild(i).gameObject);
			mMaterialList.RemoveAt(i);
		}
		// The remaining end icon is restyled: a lone first icon uses Normal, a later one becomes
		// LastItem.
		if (startIndex == 0)
		{
			MaterialListRoot.GetChild(startIndex).GetComponent<ItemMaterial>().DisplayTypeUpdate(ItemMaterial.MaterialType.Normal);
		}
		else if (MaterialListRoot.childCount - 1 == startIndex)
		{
			MaterialListRoot.GetChild(startIndex).GetComponent<ItemMaterial>().DisplayTypeUpdate(ItemMaterial.MaterialType.LastItem);
		}
		UIScrollView scrollView = MaterialListRoot.parent.GetComponent<UIScrollView>();
		float clipWidth = MaterialListRoot.parent.GetComponent<UIPanel>().width;
		// Each icon is 100 wide; when they overflow the clip, the row is shifted so the last icon
		// sits at the right edge. 6 icons in a 450 clip give x -150 and clip offset 150.
		if (100 * MaterialListRoot.childCount > clipWidth)
		{
			Vector3 pos = MaterialListRoot.parent.localPosition;
			pos.x = clipWidth - MaterialListRoot.childCount * 100;
			MaterialListRoot.parent.localPosition = pos;
			scrollView.panel.clipOffset = new Vector2(-pos.x, 0);
		}
		else
		{
			scrollView.ResetPosition();
		}
	}

	// 添加新的材料图标
	void AddMaterial(uint itemID)
	{
		// The ID is appended before the icon is built so list index and child index stay equal.
		mMaterialList.Add(itemID);
		int count = MaterialListRoot.childCount;
		GameObject obj = Instantiate(
			csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemMaterial"))
			as GameObject;
		NGUITools.SetLayer(obj, gameObject.layer);
		obj.transform.parent = MaterialListRoot;
		obj.transform.localPosition = new Vector3(100 * count, 0);
		obj.transform.localScale = Vector3.one;
		UIScrollView scrollView = MaterialListRoot.parent.GetComponent<UIScrollView>();
		obj.GetComponent<UIDragScrollView>().scrollView = scrollView;
		ButtonCallBack btn = obj.GetComponent<ButtonCallBack>();
		// Parameter format "index_id" is what OnMaterialClick splits on the underscore.
		btn.parameter = count + "_" + itemID;
		btn.callBackFunction = OnMaterialClick;

		// The first icon uses Normal style; each later one becomes LastItem and restyles its
		// predecessor, First if that was index 0, otherwise BetweenItem. Adding a third icon puts
		// it at x 200 and turns icon 1 into BetweenItem.
		if (count == 0)
		{
			obj.GetComponent<ItemMaterial>().ShowMaterial(itemID, ItemMaterial.MaterialType.Normal, null, null);
		}
		else
		{
			obj.GetComponent<ItemMaterial>().ShowMaterial(itemID, ItemMaterial.MaterialType.LastItem, null, null);
			MaterialListRoot.GetChild(count - 1).GetComponent<ItemMaterial>().DisplayTypeUpdate(count == 1 ? ItemMaterial.MaterialType.First : ItemMaterial.MaterialType.BetweenItem);
		}
		float clipWidth = MaterialListRoot.parent.GetComponent<UIPanel>().width;
		count = MaterialListRoot.childCount;
		// Same overflow scroll as RemoveMaterial, using the updated child count.
		if (100 * count > clipWidth)
		{
			Vector3 pos = MaterialListRoot.parent.localPosition;
			pos.x = clipWidth - count * 100;
			MaterialListRoot.parent.localPosition = pos;
			scrollView.panel.clipOffset = new Vector2(-pos.x, 0);
		}
		else
		{
			scrollView.ResetPosition();
		}
	}

	// 开始战斗
	void OpenStartFightPanel(int chapter, int barrier, int instance)
	{
		// An existing start-fight panel is replaced rather than stacked.
		if (null != mStartFightPanel)
		{
			GameUITool.Destroy(mStartFightPanel.gameObject);
		}
		GameObject startFightObj = Instantiate(
			csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/BigMap/", "StartFightPanel"))
			as GameObject;
		NGUITools.SetLayer(startFightObj, gameObject.layer);
		startFightObj.transform.parent = transform;
		startFightObj.transform.localPosition = Vector3.zero;
		startFightObj.transform.localScale = Vector3.one;
		mStartFightPanel = startFightObj.GetComponent<StartFightPanel>();
		// The close callback nulls mStartFightPanel so the times/purchase handlers stop targeting
		// a destroyed panel.
		mStartFightPanel.Init(chapter, barrier, instance, CloseStartFightPanel);
	}

	// 关闭开始战斗界面
	void CloseStartFightPanel()
	{
		// The function jump list is cleared even when no start-fight panel is open.
		UI.Data.ClearFunctionJumplist();
		if (null != mStartFightPanel)
		{
			GameUITool.Destroy(mStartFightPanel.gameObject);
			mStartFightPanel = null;
		}
	}

	void CloseMopUpPanel()
	{
		if (null != mInstanceMopUp)
		{
			GameUITool.Destroy(mInstanceMopUp.gameObject);
			mInstanceMopUp = null;
		}
	}

	// 显示进化特效
	void ShowEvolveEffect()
	{
		GameUITool.DestroyImmediate(mEffect);
		// Any previous effect is destroyed first, so repeated evolutions keep one instance.
		mEffect = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Effect/", "evolution")) as GameObject;
		mEffect.transform.parent = EffectRoot;
		mEffect.transform.localPosition = Vector3.zero;
		mEffect.transform.localScale = Vector3.one;
		UI.PlaySound("EquipEvolution");
	}

	void EvolveSuccess()
	{
		ShowEvolveEffect();
		// Invoke looks the method up by name, so renaming MaterialBackSpace breaks it silently;
		// while it is pending, the handlers that test IsInvoking ignore clicks for 1.2 seconds.
		Invoke("MaterialBackSpace", 1.2f);
	}

	void OnMaterialClick(string param)
	{
		if (IsInvoking())
		{
			return;
		}
		// Parameter is "index_id"; "2_1005" gives clickIndex 2 and item 1005.
		string[] arrParam = param.Split("_"[0]);
		int clickIndex = int.Parse(arrParam[0]);
		// Clicking the last breadcrumb, the material already shown, does nothing.
		if (clickIndex == MaterialListRoot.childCount - 1)
		{
			// 点击第一级材料
			return;
		}

		uint itemID = uint.Parse(arrParam[1]);
		// 设置合成出的材料/碎片的名字
		SetMaterialName(itemID);
		// 移除材料 - 从clickIndex之后
		RemoveMaterial(clickIndex);

		// 明细树状图？
		if (ShowMaterialTree(GetMaterialIDs(itemID)))
		{
		}
		else
		{
			ShowPathList(GetPathIDs(itemID));
		}
	}

	void OnTreeMaterialClick(string param)
	{
		if (IsInvoking())
		{
			return;
		}
		uint itemID = uint.Parse(param);
		// The breadcrumb is only added when the clicked material has a recipe or paths to show;
		// otherwise the click changes nothing. The path list is only tried when the tree fails.
		if (ShowMaterialTree(GetMaterialIDs(itemID)) || ShowPathList(GetPathIDs(itemID)))
		{
			// 设置合成出的材料/碎片的名字
			SetMaterialName(itemID);
			// 添加新的材料图标
			AddMaterial(itemID);
		}
	}

	// 点击路径 - 跳转
	void OnGotoPathClick(GameObject obj)
	{
		uint id = (uint)obj.GetComponent<PathItem>().PathId;
		// The level index vector is truncated to ints: x picks the category, y the chapter and z
		// the level within it.
		Vector3 indexs = dbc.m_Table.GetLevelIndexs(id);
		int idx0 = (int)indexs.x;
		int idx1 = (int)indexs.y;
		int idx2 = (int)indexs.z;
		switch (idx0)
		{
			case 0:
				// 跳转普通关卡
				CitySheetFormTab tabNormal = dbc.m_uiTable.GetSheetFormTab("big_map", "big_map_normal");
				// A tab gated by main task progress shows its own locked message if set, otherwise
				// the generic one.
				if (tabNormal != null && Game.PlayerData.m_i32MainTaskProgress < tabNormal.OpenTaskProgress)
				{
					if (string.IsNullOrEmpty(tabNormal.MessageWhenNotOpen))
					{
						PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open));
					}
					else
					{
						PublicTipPanel.ShowTipsInfo(tabNormal.MessageWhenNotOpen);
					}
				}
				else if (idx1 <= Game.PlayerData.m_i32CampaignNormalProgress && idx2 <= Game.PlayerData.m_pCampaignNormal[idx1].m_i32LevelProgress)
				{
					// 有鉴于 关卡可能出现并行式，任务id完成和关卡逻辑相反
					if (dbc.m_Table.GetLevelNormalTaskProgress((uint)idx1, idx2) > Game.PlayerData.m_i32MainTaskProgress)
					{
						PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open_before_finish_current));
					}
					else
					{
						OpenStartFightPanel(idx1, idx2, idx0);
						// Before the jump, a list built from the equip, evolve-detail and guide
						// nodes is recorded with the UI data.
						List<GameUICache.NodeData> jumpList = Singleton<GameUICache>.Instance.GetNodeQueue(new HashSet<string>() { "equip", "equip_evolve_detail", "equip_evolve_guide" });
						UI.Data.SetFunctionJumplist(jumpList, null);
					}
				}
				else
				{
					// 当前关卡没开启 显示曾经打过的最大值和对应关卡名称
					int progession = 0;
					idx1 = Game.PlayerData.m_i32CampaignNormalProgress;
					idx2 = Game.PlayerData.m_pCampaignNormal[idx1].m_i32LevelProgress;
					// Progress counts full totals of earlier chapters plus progress in the current
					// one: chapter 2 with totals 10 and 12 and progress 3 gives 25.
					for (int i = 0; i <= Game.PlayerData.m_i32CampaignNormalProgress; ++i)
					{
						if (i < Game.PlayerData.m_i32CampaignNormalProgress)
						{
							progession += Game.PlayerData.m_pCampaignNormal[i].m_i32LevelTotal;
						}
						else
						{
							progession += Game.PlayerData.m_pCampaignNormal[i].m_i32LevelProgress;
						}
					}
					cs_level_panel level = Game.PlayerData.GetLevelNormalPanel((uint)idx1, idx2);
					PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open_current_normal_progress, progession.ToString(), level.m_szName));
				}
				break;

			case 1:
				// 跳转精英关卡
				CitySheetFormTab tabElite = dbc.m_uiTable.GetSheetFormTab("big_map", "big_map_elite");
				if (tabElite != null && Game.PlayerData.m_i32MainTaskProgress < tabElite.OpenTaskProgress)
				{
					if (string.IsNullOrEmpty(tabElite.MessageWhenNotOpen))
					{
						PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open));
					}
					else
					{
						PublicTipPanel.ShowTipsInfo(tabElite.MessageWhenNotOpen);
					}
				}
				else if (idx1 <= Game.PlayerData.m_i32CampaignEliteProgress &&
					idx2 <= Game.PlayerData.m_pCampaignElite[idx1].m_i32LevelProgress)
				{
					OpenStartFightPanel(idx1, idx2, idx0);
					List<GameUICache.NodeData> jumpList = Singleton<GameUICache>.Instance.GetNodeQueue(new HashSet<string>() { "equip", "equip_evolve_detail", "equip_evolve_guide" });
					UI.Data.SetFunctionJumplist(jumpList, null);
				}
				else
				{
					// 当前关卡没开启 显示曾经打过的最大值和对应关卡名称
					int progession = 0;
					idx1 = Game.PlayerData.m_i32CampaignEliteProgress;
					idx2 = Game.PlayerData.m_pCampaignElite[idx1].m_i32LevelProgress;
					for (int i = 0; i <= idx1; ++i)
					{
						if (i < idx1)
						{
							progession += Game.PlayerData.m_pCampaignElite[i].m_i32LevelTotal;
						}
						else
						{
							progession += Game.PlayerData.m_pCampaignElite[i].m_i32LevelProgress;
						}
					}
					cs_level_panel level = Game.PlayerData.GetLevelElitePanel((uint)idx1, idx2);
					// The elite tip reports one more than the summed progress, unlike the normal
					// tip.
					PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_open_current_elite_progress, (progession + 1).ToString(), level.m_szName));
				}
				break;

			case 7:
				// 跳转勇者闯关
				UI.MainUI.FunctionMultiCampaign(id);
				break;
			default:
				// 跳转功能
				if ((id & 0x1FF0000) == 0x1700000)
				{
					switch (id & 0xFF)
					{
						case 5:
							// 物品寻宝
							CitySheetFormTab treasureHunt = dbc.m_uiTable.GetSheetFormTab("adventure", "adventure_area_search");
							if (treasureHunt == null)
							{
								UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1));
							}
							else if (Game.PlayerData.m_i32MainTaskProgress < treasureHunt.OpenTaskProgress)
							{
								UI.PromptUI.ShowWarning(string.IsNullOrEmpty(treasureHunt.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : treasureHunt.MessageWhenNotOpen);
								break;
							}
							GameUI.OpenPanel("adventure_area_search");
							break;
						case 7:
							// 装备寻宝
							CitySheetFormTab equipHunt = dbc.m_uiTable.GetSheetFormTab("shop", "shop_equip_lottery");
							if (equipHunt == null)
							{
								UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1));
							}
							else if (Game.PlayerData.m_i32MainTaskProgress < equipHunt.OpenTaskProgress)
							{
								UI.PromptUI.ShowWarning(string.IsNullOrEmpty(equipHunt.MessageWhenNotOpen) ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.no_open_1) : equipHunt.MessageWhenNotOpen);
								break;
							}
							GameUI.OpenPanel("shop_equip_lottery");
							break;
					}
				}
				break;
		}
	}

	// 装备升级
	void OnGotoUpgradeClick()
	{
		// Opens the upgrade panel for the same equipment, used when the item's level is below the
		// material's requirement.
		GameUI.OpenPanel<ZM_PACKAGE_TYPE, int>("equip_upgrade_detail", mBagType, mIndex);
	}

	// 装备镶嵌
	void OnAddMaterialClick()
	{
		// The guide closes before the place request is sent, so the answer is not handled by this
		// panel.
		OnCloseClick();
		Game.NetworkRequest.RequestEvolvePlaceSlot(mBagType, mIndex, mMaterialSlot);
	}

	// 进化
	void OnEvolveClick()
	{
		if (IsInvoking())
		{
			return;
		}

		// The chain's last entry is the material being evolved; an empty chain does nothing.
		int index = mMaterialList.Count - 1;
		if (index < 0)
		{
			return;
		}
		uint itemID = mMaterialList[index];
		// The request takes the material's table index, not its ID; a negative index is logged and
		// nothing is sent.
		index = dbc.m_Table.GetEquipMaterialIndex(itemID);
		if (index < 0)
		{
			Debuger.LogError("StartEvolve, index error. materialID = " + itemID);
			return;
		}
		Game.NetworkRequest.RequestEvolveMaterial(index);
	}

	// 合成
	void OnComposeClick()
	{
		if (IsInvoking())
		{
			return;
		}

		int index = mMaterialList.Count - 1;
		if (index < 0)
		{
			return;
		}
		uint itemID = mMaterialList[index];
		// Compose resolves the current material to its fragment, then to the fragment's index into
		// the player's fragment counts.
		uint fragmentID = dbc.m_Table.GetEquipFragmentID(itemID);
		if (fragmentID == 0)
		{
			Debuger.LogError("StartCompose, materialID = " + itemID);
			return;
		}
		index = dbc.m_Table.GetEquipFragmentIndex(fragmentID);
		if (index < 0)
		{
			Debuger.LogError("StartCompose, index error. materialID = " + itemID);
			return;
		}

		int fragmentNum = Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[index];
		int composeCount = dbc.m_Table.GetEquipFragmentNum(fragmentID);
		// Stock is checked again here, since it can change after ShowComposeBtn chose this
		// handler.
		if (fragmentNum < composeCount)
		{
			UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.composition_materials_collect));
			return;
		}
		string content = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.equip_composite_tips_2, StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(itemID))
			, dbc.m_Table.GetEquipMaterialName(itemID)
			, composeCount.ToString()
			, StringColor.GetEquipColor((int)dbc.m_Table.GetEquipFragmentColor(fragmentID))
			, dbc.m_Table.GetEquipFragmentName(fragmentID));
		// The request is only sent on confirming the popup; the lambda captures the fragment index
		// computed above.
		UI.PromptUI.ShowPopupPanel(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.equip_composite), content
			, delegate()
		{
			Game.NetworkRequest.RequestSythCrash(index, 0);
		}, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel));
	}

	// 万能碎片合成
	void OnUseUniversalFragClick()
	{
		// Uses the same material-to-fragment lookup as OnComposeClick but opens the compose detail
		// panel with the fragment index instead of requesting directly.
		int index = mMaterialList.Count - 1;
		if (index < 0)
		{
			return;
		}
		uint itemID = mMaterialList[index];
		uint fragmentID = dbc.m_Table.GetEquipFragmentID(itemID);
		if (fragmentID == 0)
		{
			Debuger.LogError("UseUniversalFrag, materialID = " + itemID);
			return;
		}
		index = dbc.m_Table.GetEquipFragmentIndex(fragmentID);
		if (index < 0)
		{
			Debuger.LogError("UseUniversalFrag, index error. materialID = " + itemID);
			return;
		}

		GameUI.OpenPanel<int>("equip_compose_detail", index);
	}

	// 关闭进化指南
	public void OnCloseClick()
	{
		// Closes whatever panel is current, which is this one when called from its own close
		// button or OnAddMaterialClick.
		GameUI.CloseCurrent();
	}
}
