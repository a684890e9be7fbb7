/*
 * Drives one NGUI item slot. Most Init methods look an item up in dbc.m_Table by its ID; some read
 * a supplied data object, and Init takes explicit strings. From that they fill the name, type
 * icon, quality tint, icon, stack badge, shine animation and star row. Each Init starts by calling
 * Clear to hide the optional parts and drop tooltip state; EvolveMaterialInit does so only for
 * states 0 to 3. When an Init receives tooltip = true, it records the item kind plus either the ID
 * or the full data object. OnItemTooltip later reads that record to choose which ItemTooltip view
 * to open.
 */
using UnityEngine;

public class ItemIcons : MonoBehaviour
{
	public UILabel				Name;
	public UILabel				TypeName;
	public UILabel				ValidDesc;
	public UILabel				StackCount;
	public UILabel				StackNum;
	
	public UISprite				Back;
	public UISprite				TypeIcon;
	public UISprite				Quality;
	public UISprite				Icon;
	public UISprite				IconMask;
	public UISprite				TypeMark;
	public UISprite				ArrowMark;
	public UISprite				itemMask;
	
	public Transform			ListRoot;
	public UISpriteAnimation	EffectAnimation;
	public UISpriteAnimation	OpenEffect;
	
	public Transform			TipPos;
	
	/// <summary>
	/// Gate for OnItemTooltip; set from the tooltip argument of the Init methods and reset to false
	/// by Clear.
	/// </summary>
	private bool				mShowTooltip		= false;
		
	/// <summary>
	/// Full data objects, kept only when an Init received one with tooltip = true; OnItemTooltip
	/// prefers a non-null one over mItemID for the same item kind.
	/// </summary>
	private cs_item_data		mItem				= null;
	private cs_runestone_item	mRunestone			= null;
	private cs_fabao_data		mSoulItem			= null;
	
	/// <summary>
	/// Attributes and star level used only for the ID-based equipment tip recorded by BaseItemInit.
	/// </summary>
	private int[]				mItemAttrs			= null;
	
	/// <summary>
	/// END marks no recorded item kind; OnItemTooltip's switch ignores it through the default
	/// branch.
	/// </summary>
	private ZM_ITEM_TYPE		mItemType			= ZM_ITEM_TYPE.END;
	private uint				mItemID				= 0;
	private int					mStarLevel			= 0;
	
	/// <summary>
	/// Local position of TipPos captured in Start; OnItemTooltip moves TipPos back to it before
	/// each tip. It stays zero when TipPos is unassigned, and in that case no tip is shown at all.
	/// </summary>
	private Vector3				mTipPos				= Vector3.zero;
	
	void Start()
	{
		if (null != TipPos)
		{
			mTipPos = TipPos.localPosition;
		}
	}
	
	/// <summary>
	/// Fills the slot from caller-supplied sprite names and color instead of a table lookup. The
	/// badge appears only when count is at least 2, so a count of 1 shows no number; tooltip state
	/// stays cleared.
	/// </summary>
	public void Init(string itemName, string icon, string typeIcon, uint color, uint effectType, uint count)
	{
		Clear();
		
		GameUITool.SetLabel(Name, itemName);
		
		GameUITool.SetSprite(TypeIcon, typeIcon);
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(color));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, icon);
		GameUITool.SetActive(Icon, true);
		
		SetStackNumActive(count > 1, count);
		
		ShowEffect(effectType);
	}
	
	// 图标信息
	public void IconInfoInit(uint itemID, bool showName, bool showStack = false, uint count = 0, bool tooltip = false)
	{
		// Looks every visible part up in the icon-info table by itemID. Unlike Init, the badge
		// shows for any nonzero count when showStack is set, so count 1 displays "1".
		Clear();
		
		// With showName the label is the color text from StringColor.GetEquipColor followed by the
		// item name; otherwise the label is emptied.
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetIconInfoColor(itemID)) + dbc.m_Table.GetIconInfoName(itemID) : string.Empty);

		SetStackNumActive(showStack && count != 0, count);
		
		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetIconInfoTypeIcon(itemID));
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetIconInfoColor(itemID)));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, dbc.m_Table.GetIconInfoIcon(itemID));
		GameUITool.SetActive(Icon, true);
		
		ShowEffect(dbc.m_Table.GetIconInfoShineType(itemID));
		
		// Only the ID is kept for the tip; OnItemTooltip maps IconInfo to ShowIconInfoTip.
		mShowTooltip		= tooltip;
		if (tooltip)
		{
			mItemType			= ZM_ITEM_TYPE.IconInfo;
			mItemID				= itemID;
		}
	}
	
	// 完整装备
	public void ItemInit(cs_item_data itemData, bool showName = false, uint count = 0,
		string arrowMark = null, string typeName = null, string valid = null, bool tooltip = false)
	{
		// Displays an equipment instance. The type name, valid text and arrow mark are applied
		// before the null check, so a null itemData still shows them over an otherwise empty slot.
		Clear();
		
		GameUITool.SetLabel(TypeName, typeName);
		GameUITool.SetLabel(ValidDesc, valid);
		
		GameUITool.SetSprite(ArrowMark, arrowMark);
		GameUITool.SetActive(ArrowMark, !string.IsNullOrEmpty(arrowMark));
		
		if (null == itemData)
		{
			return;
		}
		
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetEquipColor(itemData.m_u32ID)) + dbc.m_Table.GetEquipName(itemData.m_u32ID) : string.Empty);
		
		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetEquipTypeIcon(itemData.m_u32ID));
		GameUITool.SetActive(TypeIcon, true);
		
		// The quality tint comes from the instance's own m_u32Color, while the name color comes
		// from the table entry for m_u32ID.
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(itemData.m_u32Color));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, dbc.m_Table.GetEquipIcon(itemData.m_u32ID));
		GameUITool.SetActive(Icon, true);
		
		// TypeMark is shown only when m_i32blGodSeal equals 1.
		GameUITool.SetActive(TypeMark, 1 == itemData.m_i32blGodSeal);
		
		SetStackNumActive(count > 1, count);
		
		ShowEffect(dbc.m_Table.GetEquipShineType(itemData.m_u32ID));
		
		// Stars are built under ListRoot; Clear has already destroyed the previous ones.
		CreateStarLevel(itemData.m_iStartLevel);
		
		mShowTooltip	= tooltip;
		if (tooltip)
		{
			// Keeping the whole object makes OnItemTooltip use ShowItemTip instead of the ID-based
			// tip.
			mItemType		= ZM_ITEM_TYPE.EQUIP;
			mItem			= itemData;
		}
	}
	
	// 装备数据
	public void BaseItemInit(uint itemID, bool showName = false, uint count = 0, int starLevel = 0, string valid = null, int[] itemAttrs = null, bool tooltip = false)
	{
		// Displays equipment from its table ID alone; itemID 0 leaves an empty slot with only the
		// valid text. The star level and attribute array come from the caller, not the table.
		Clear();
		
		GameUITool.SetLabel(ValidDesc, valid);
		
		if (0 == itemID)
		{
			return;
		}
		
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetEquipColor(itemID)) + dbc.m_Table.GetEquipName(itemID) : string.Empty);
		
		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetEquipTypeIcon(itemID));
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetEquipColor(itemID)));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, dbc.m_Table.GetEquipIcon(itemID));
		GameUITool.SetActive(Icon, true);
		
		GameUITool.SetActive(TypeMark, 1 == dbc.m_Table.GetEquipGodSeal(itemID));
		
		SetStackNumActive(count > 1, count);
		
		ShowEffect(dbc.m_Table.GetEquipShineType(itemID));
		
		CreateStarLevel(starLevel);
		
		mShowTooltip	= tooltip;		
		if (tooltip)
		{
			// mItem was nulled by Clear, so OnItemTooltip falls back to ShowBaseItemTip with these
			// saved values.
			mItemType		= ZM_ITEM_TYPE.EQUIP;
			mItemAttrs		= itemAttrs;
			mItemID			= itemID;
			mStarLevel		= starLevel;
		}
	}

    //装备碎片表
    public void MaterialFragInit(uint itemID, bool showName = false, bool showStack = false, uint count = 0,
		    string valid = null, bool tooltip = false)
	{
		// Displays an equipment fragment from its table ID; 0 leaves only the valid text.
		Clear();
		
		GameUITool.SetLabel(ValidDesc, valid);
		
		if (0 == itemID)
		{
			return;
		}
		
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetEquipFragmentColor(itemID)) + dbc.m_Table.GetEquipFragmentName(itemID) : string.Empty);
		
		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetEquipFragTypeIcon(itemID));
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetEquipFragmentColor(itemID)));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, dbc.m_Table.GetEquipFragmentIcon(itemID));
		GameUITool.SetActive(Icon, true);
        // The fixed overlay sprite on IconMask shows only for fragment index values above 2: index
        // 3 shows it, index 2 does not.
        int index = dbc.m_Table.GetEquipFragmentIndex(itemID);
		GameUITool.SetSprite(IconMask, "zb-suipian");
        GameUITool.SetActive(IconMask, index > 2);
		GameUITool.SetActive(TypeMark, 1 == dbc.m_Table.GetEquipFragmentGodSeal(itemID));
		
		SetStackNumActive(showStack && count != 0, count);
		
		ShowEffect(dbc.m_Table.GetEquipFragmentShineType(itemID));
		
		mShowTooltip	= tooltip;
		if (tooltip)
		{
			mItemType		= ZM_ITEM_TYPE.MaterialFrag;
			mItemID			= itemID;
		}
	}

    //时装精华表
    public void FashionEssenceInit(uint itemID, bool showName, bool showStack = false, uint count = 0, bool tooltip = false)
    {
        // Fills the slot from the fashion essence table. No shine effect is applied, so
        // EffectAnimation stays hidden from Clear.
        Clear();

        if (0 == itemID)
        {
            return;
        }

        GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetFashionEssenceColor(itemID)) + dbc.m_Table.GetFashionEssenceName(itemID) : string.Empty);

        GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetFashionEssenceTypeIcon(itemID));
        GameUITool.SetActive(TypeIcon, true);

        GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetFashionEssenceColor(itemID)));
        GameUITool.SetActive(Quality, true);

        GameUITool.SetSprite(Icon, dbc.m_Table.GetFashionEssenceIcon(itemID));
        GameUITool.SetActive(Icon, true);

        SetStackNumActive(showStack && count != 0, count);

        mShowTooltip = tooltip;
        if (tooltip)
        {
            mItemType = ZM_ITEM_TYPE.FASHION_ESSENCE;
            mItemID = itemID;
        }
    }

	//坐骑丹药表
	public void MountAdvancePillInit(uint itemID, bool showName = false, bool showStack = false, uint count = 0, bool tooltip = false)
	{
		// Same layout from the mount upgrade material table, also without a shine effect.
		Clear();
		
		if (0 == itemID)
		{
			return;
		}

		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetHorseUpgradMaterialColor(itemID)) + dbc.m_Table.GetHorseUpgradMaterialName(itemID) : string.Empty);

		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetHorseUpgradMaterialTypeIcon(itemID));
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetHorseUpgradMaterialColor(itemID)));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, dbc.m_Table.GetHorseUpgradMaterialIcon(itemID));
		GameUITool.SetActive(Icon, true);
		
		SetStackNumActive(showStack && count != 0, count);

		mShowTooltip	= tooltip;
		if (tooltip)
		{
			// Recorded as ITEM, which OnItemTooltip routes to ShowMountAdvancePillTip.
			mItemType		= ZM_ITEM_TYPE.ITEM;
			mItemID			= itemID;
		}
	}
	
	// 完整符石
	public void RunestoneItemInit(cs_runestone_item itemData, bool showName = false,
		string arrowMark = null, bool tooltip = false)
	{
		// Displays a runestone instance; the arrow mark is applied before the null check. No stack
		// badge is set, so it stays hidden.
		Clear();
		
		GameUITool.SetSprite(ArrowMark, arrowMark);
		GameUITool.SetActive(ArrowMark, !string.IsNullOrEmpty(arrowMark));
		
		if (null == itemData)
		{
			return;
		}
		
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneColor(itemData.m_uiID)) + dbc.m_Table.GetRunestoneName(itemData.m_uiID) : string.Empty);
		
		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetRunestoneTypeIcon(itemData.m_uiID));
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetRunestoneColor(itemData.m_uiID)));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, dbc.m_Table.GetRunestoneIcon(itemData.m_uiID));
		GameUITool.SetActive(Icon, true);
		
		ShowEffect(dbc.m_Table.GetRunestoneShineType(itemData.m_uiID));
		
		mShowTooltip	= tooltip;
		if (tooltip)
		{
			mItemType		= ZM_ITEM_TYPE.RUNESTONE;
			mRunestone		= itemData;
		}
	}
	
	// 符石数据
	public void BaseRunestoneInit(uint itemID, bool showName = false, uint count = 0, bool tooltip = false)
	{
		// ID-only runestone; with mRunestone left null by Clear, the tip falls back to
		// ShowBaseRunestoneTip.
		Clear();
		
		if (0 == itemID)
		{
			return;
		}
		
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneColor(itemID)) + dbc.m_Table.GetRunestoneName(itemID) : string.Empty);
		
		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetRunestoneTypeIcon(itemID));
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetRunestoneColor(itemID)));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, dbc.m_Table.GetRunestoneIcon(itemID));
		GameUITool.SetActive(Icon, true);
		
		SetStackNumActive(count > 1, count);

		ShowEffect(dbc.m_Table.GetRunestoneShineType(itemID));
		
		mShowTooltip	= tooltip;
		if (tooltip)
		{
			mItemType		= ZM_ITEM_TYPE.RUNESTONE;
			mItemID			= itemID;
		}
	}
	
	// 完整法宝
	public void SoulItemInit(cs_fabao_data itemData, bool showName = false,
		string arrowMark = null, string typeName = null, string valid = null, bool tooltip = false)
	{
		// Displays a soul item instance. Its picture plays on EffectAnimation rather than on Icon,
		// so Icon stays hidden and no shine effect is used.
		Clear();
		
		GameUITool.SetLabel(TypeName, typeName);
		GameUITool.SetLabel(ValidDesc, valid);
		
		GameUITool.SetSprite(ArrowMark, arrowMark);
		GameUITool.SetActive(ArrowMark, !string.IsNullOrEmpty(arrowMark));
		
		if (null == itemData)
		{
			return;
		}
		
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetSoulItemColor(itemData.m_u32ID)) + dbc.m_Table.GetSoulItemName(itemData.m_u32ID) : string.Empty);
		
		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetSoulItemTypeIcon(itemData.m_u32ID));
		GameUITool.SetActive(TypeIcon, true);
		
		// Quality uses the instance color, while the name color comes from the table.
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(itemData.m_u32Color));
		GameUITool.SetActive(Quality, true);
		
		// The same animation call as BaseSoulItemInit, built from the table icon name.
		string icon = dbc.m_Table.GetSoulItemIcon(itemData.m_u32ID);
		GameUITool.SetEffectAnimation(EffectAnimation, icon + "0", icon, 12);
		GameUITool.SetActive(EffectAnimation, true);
		
		mShowTooltip	= tooltip;
		if (tooltip)
		{
			mItemType		= ZM_ITEM_TYPE.SoulItem;
			mSoulItem		= itemData;
		}
	}
	
	// 法宝数据
	public void BaseSoulItemInit(uint itemID, bool showName, uint count = 0, bool tooltip = false)
	{
		Clear();
		
		if (0 == itemID)
		{
			return;
		}
		else
		{
			// Back is tinted white only for a nonzero ID; Clear does not change Back's color.
			Back.color = Color.white;
		}
		
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetSoulItemColor(itemID)) + dbc.m_Table.GetSoulItemName(itemID) : string.Empty);
		
		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetSoulItemTypeIcon(itemID));
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetSoulItemColor(itemID)));
		GameUITool.SetActive(Quality, true);
		
		string icon = dbc.m_Table.GetSoulItemIcon(itemID);
		GameUITool.SetEffectAnimation(EffectAnimation, icon + "0", icon, 12);
		GameUITool.SetActive(EffectAnimation, true);
		
		SetStackNumActive(count > 1, count);
		
		mShowTooltip	= tooltip;
		if (tooltip)
		{
			mItemType		= ZM_ITEM_TYPE.SoulItem;
			mItemID			= itemID;
		}
	}
	
	// 位置灰度
	public void StarPosInit(cs_fabao_data itemData, bool showName, string arrowMark, string typeName = null,
		string valid = null, bool showMask = false)
	{
		// Requests a tip for a non-null item. itemMask must be set after SoulItemInit, because its
		// Clear hides the mask.
		SoulItemInit(itemData, showName, arrowMark, typeName, valid, true);
		GameUITool.SetActive(itemMask, showMask);
	}
	
	// 装备材料
	public void EquipMaterialInit(uint itemID, bool showName = false, bool showStack = false, uint count = 0, string valid = null, bool tooltip = false)
	{
		// Displays an equipment material from its table ID; the badge shows when showStack is set
		// and count is nonzero.
		Clear();
		
		GameUITool.SetLabel(ValidDesc, valid);
		
		GameUITool.SetLabel(Name, showName ? StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(itemID)) + dbc.m_Table.GetEquipMaterialName(itemID) : string.Empty);

		GameUITool.SetSprite(TypeIcon, dbc.m_Table.GetEquipMaterialTypeIcon(itemID));
		GameUITool.SetActive(TypeIcon, true);
		
		GameUITool.SetSpriteColor(Quality, StringColor.GetEquipColor(dbc.m_Table.GetEquipMaterialColor(itemID)));
		GameUITool.SetActive(Quality, true);
		
		GameUITool.SetSprite(Icon, dbc.m_Table.GetEquipMaterialIcon(itemID));
		GameUITool.SetActive(Icon, true);
		
		SetStackNumActive(showStack && count != 0, count);
		
		ShowEffect(dbc.m_Table.GetEquipMaterialShineType(itemID));
		
		mShowTooltip	= tooltip;
		if (tooltip)
		{
			mItemType		= ZM_ITEM_TYPE.EquipMaterial;
			mItemID			= itemID;
		}
	}
	
	// 进阶材料
	public void EvolveMaterialInit(uint itemID, int state, bool showText)
	{
		// state selects the look: 0 is the plain material icon without name, badge or tip, and 1
		// to 3 start from a cleared slot and draw their own overlays. Any other state leaves the
		// slot unchanged, with no Clear.
		switch (state)
		{
		case 0:	// 默认状态
			EquipMaterialInit(itemID, false, false, 0, null, false);
			break;
		case 1:	// 不足状态
			// In state 1 only a cleared slot appears unless showText is set.
			Clear();
			
			if (showText)
			{
				// Font size 23 here; Clear restores 20 on the next init.
				ValidDesc.fontSize = 23;
			
				GameUITool.SetLabel(ValidDesc, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemIcons_1));
			
				if (null != Icon)
				{
					// Half alpha dims the icon; Clear sets it back to 1.
					Icon.alpha = 0.5f;
					
					GameUITool.SetSprite(Icon, dbc.m_Table.GetEquipMaterialIcon(itemID));
					GameUITool.SetActive(Icon, true);
				}
			}
			break;
		case 2:	// 可进阶状态
			Clear();
			
			// States 2 and 3 differ only in color (a green or yellow mask with a matching + label)
			// and in the dynamic text shown.
			itemMask.color = Color.green;
			GameUITool.SetActive(itemMask, true);
			
			TypeName.fontSize = 58;
			TypeName.depth = 50;
			// Only y changes; x and z are kept.
			TypeName.transform.localPosition = new Vector3(TypeName.transform.localPosition.x, 38, TypeName.transform.localPosition.z);
			// The leading bracket tag is NGUI color markup for the + sign.
			GameUITool.SetLabel(TypeName, "[00ff00]+");
			
			if (showText)
			{
				ValidDesc.depth = 50;
				ValidDesc.transform.localPosition = new Vector3(ValidDesc.transform.localPosition.x, -35, ValidDesc.transform.localPosition.z);
				// The alpha tween is stopped and alpha forced to 1 so the text stays fully
				// visible; Clear re-enables the tween.
				ValidDesc.GetComponent<TweenAlpha>().enabled = false;
				ValidDesc.alpha = 1;
				
				GameUITool.SetLabel(ValidDesc, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemIcons_2));
			
				if (null != Icon)
				{
					Icon.alpha = 0.5f;
					
					GameUITool.SetSprite(Icon, dbc.m_Table.GetEquipMaterialIcon(itemID));
					GameUITool.SetActive(Icon, true);
				}
			}
			break;
		case 3:	// 可突破状态
			Clear();
			
			itemMask.color = Color.yellow;
			GameUITool.SetActive(itemMask, true);
			
			TypeName.fontSize = 58;
			TypeName.depth = 50;
			TypeName.transform.localPosition = new Vector3(TypeName.transform.localPosition.x, 38, TypeName.transform.localPosition.z);
			GameUITool.SetLabel(TypeName, "[ffff00]+");
			
			if (showText)
			{
				ValidDesc.depth = 50;
				ValidDesc.transform.localPosition = new Vector3(ValidDesc.transform.localPosition.x, -35, ValidDesc.transform.localPosition.z);
				ValidDesc.GetComponent<TweenAlpha>().enabled = false;
				ValidDesc.alpha = 1;
				
				GameUITool.SetLabel(ValidDesc, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemIcons_3));
			
				if (null != Icon)
				{
					Icon.alpha = 0.5f;
					
					GameUITool.SetSprite(Icon, dbc.m_Table.GetEquipMaterialIcon(itemID));
					GameUITool.SetActive(Icon, true);
				}
			}
			break;
		}
	}
	
	// 物件开启效果
	public void OpenEffectActive(bool active)
	{
		// Turning on restarts the animation from its first frame before showing it. Turning off
		// hides it only when it is not playing, so a running effect finishes and Clear's call does
		// not cut it short.
		if (null != OpenEffect)
		{
			if (active)
			{
				OpenEffect.ResetToBeginning();
				OpenEffect.gameObject.SetActive(active);
			}
			else if (!OpenEffect.isPlaying)
			{
				OpenEffect.gameObject.SetActive(active);
			}
		}
	}
	
	// 数量
	private void SetStackNumActive(bool active, uint count)
	{
		// Writes the count and sizes the badge sprite on StackNum's parent. A count with more than
		// two digits switches to a sliced sprite 40 wider than the label and 58 high: 150 gives
		// "150" and a sliced badge, while 99 keeps the simple 50 by 50 badge.
		if (active && null != StackNum)
		{
			string strNum = count.ToString();
			
			GameUITool.SetLabel(StackNum, strNum);
			
			UISprite sprite = StackNum.transform.parent.GetComponent<UISprite>();
			if (null != sprite)
			{
				if (strNum.Length > 2)
				{
					sprite.type = UIBasicSprite.Type.Sliced;
					sprite.SetDimensions(StackNum.width + 40, 58);
				}
				else
				{
					sprite.type = UIBasicSprite.Type.Simple;
					sprite.SetDimensions(50, 50);
				}
			}
		}
		
		// The parent object is toggled in every case, so passing false, as Clear does, hides the
		// whole badge without touching the text.
		GameUITool.SetParentActive(StackNum, active);
	}
	
	// 特效
	private void ShowEffect(uint effectType)
	{
		// Maps the table shine type to one of four animation setups. Types 3, 5 and 7 share one,
		// 4, 6 and 8 share another, and any other value, including 0, hides EffectAnimation.
		switch (effectType)
		{
		case 1:
			GameUITool.SetEffectAnimation(EffectAnimation, "x_01", "x_0", 10);
			GameUITool.SetActive(EffectAnimation, true);
			break;
		case 2:
			GameUITool.SetEffectAnimation(EffectAnimation, "d_00", "d_0", 5);
			GameUITool.SetActive(EffectAnimation, true);
			break;
		case 3:
		case 5:
		case 7:
			GameUITool.SetEffectAnimation(EffectAnimation, "x_04", "x_0", 20);
			GameUITool.SetActive(EffectAnimation, true);
			break;
		case 4:
		case 6:
		case 8:
			GameUITool.SetEffectAnimation(EffectAnimation, "d_01", "d_0", 10);
			GameUITool.SetActive(EffectAnimation, true);
			break;
		default:
			GameUITool.SetActive(EffectAnimation, false);
			break;
		}
	}
	
	// 星级
	private void CreateStarLevel(int starCount)
	{
		// Zero or negative counts add no stars.
		if (starCount < 1)
		{
			return;
		}
		
		// The star prefab is loaded once per call and instantiated starCount times.
		Object pUIPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon");
		
		GameObject uiIns;
		UISprite spriteStar;

		for (int i = 0; i < starCount; i++)
		{
			uiIns = Instantiate(pUIPrefab) as GameObject;
			
			uiIns.transform.parent = ListRoot;
			// Stars are 20 apart and centred on ListRoot using x = -20*(n-1)/2 + 20*i, so 3 stars
			// sit at -20, 0 and 20, and 2 stars at -10 and 10.
			uiIns.transform.localPosition = new Vector3(-20 * (starCount - 1) * 0.5f + 20 * i, 0);
			uiIns.transform.localScale = Vector3.one;

			spriteStar = uiIns.GetComponent<UISprite>();
			spriteStar.spriteName = "image91";
			// The size matches the 20-unit spacing, so adjacent stars touch without overlapping.
			spriteStar.SetDimensions(20, 20);
		}
		
		
	}
	
	// 物件提示
	private void OnItemTooltip(bool show)
	{
		// Does nothing unless the last Init asked for a tip and TipPos exists; hiding goes through
		// ItemTooltip.Hide without checking the item kind.
		if (!(mShowTooltip && null != TipPos))
		{
			return;
		}

		if (!show)
		{
			ItemTooltip.Hide();
			return;
		}
		
		// TipPos goes back to the local position captured in Start before the tip is shown.
		TipPos.localPosition = mTipPos;
		
		// For EQUIP, RUNESTONE and SoulItem a stored data object wins over the ID; the other kinds
		// use mItemID only, and END shows nothing.
		switch (mItemType)
		{
		case ZM_ITEM_TYPE.EQUIP:
			if (null == mItem)
			{
				ItemTooltip.ShowBaseItemTip(TipPos, mItemID, mStarLevel, mItemAttrs);
			}
			else
			{
				ItemTooltip.ShowItemTip(TipPos, mItem);
			}
			break;
		case ZM_ITEM_TYPE.MaterialFrag: //装备碎片表
			ItemTooltip.ShowMaterialFragTip(TipPos, mItemID);
			break;
        case ZM_ITEM_TYPE.FASHION_ESSENCE: //时装精华表
            ItemTooltip.ShowFashionEssenceTip(TipPos, mItemID);
            break;
		case ZM_ITEM_TYPE.RUNESTONE:
			if (null == mRunestone)
			{
				ItemTooltip.ShowBaseRunestoneTip(TipPos, mItemID);
			}
			else
			{
				ItemTooltip.ShowRunestoneTip(TipPos, mRunestone);
			}
			break;
		case ZM_ITEM_TYPE.SoulItem:
			if (null == mSoulItem)
			{
				ItemTooltip.ShowBaseSoulItemTip(TipPos, mItemID);
			}
			else
			{
				ItemTooltip.ShowSoulItemTip(TipPos, mSoulItem);
			}
			break;
		case ZM_ITEM_TYPE.EquipMaterial:
			ItemTooltip.ShowMaterialTip(TipPos, mItemID);
			break;
		case ZM_ITEM_TYPE.ITEM:
			ItemTooltip.ShowMountAdvancePillTip(TipPos, mItemID);
			break;

		case ZM_ITEM_TYPE.IconInfo:
			ItemTooltip.ShowIconInfoTip(TipPos, mItemID);
			break;
		default:
			break;
		}
	}
	
	// 清空
	private void Clear()
	{
		// 清空所有
		GameUITool.SetLabel(Name, string.Empty);
		// Resets the slot so only the Back sprite shows: labels emptied, optional sprites and
		// animations hidden, badge and stars removed, and tooltip state dropped. The Init methods
		// rely on this to start from a blank slot.
		GameUITool.SetLabel(TypeName, string.Empty);
		GameUITool.SetLabel(ValidDesc, string.Empty);
		GameUITool.SetLabel(StackCount, string.Empty);
		
		GameUITool.SetActive(Back, true);
		GameUITool.SetActive(TypeIcon, false);
		GameUITool.SetActive(Quality, false);
		GameUITool.SetActive(Icon, false);	
		GameUITool.SetActive(IconMask, false);
		GameUITool.SetActive(TypeMark, false);
		GameUITool.SetActive(ArrowMark, false);
		GameUITool.SetActive(itemMask, false);
		GameUITool.SetActive(EffectAnimation, false);
		
		OpenEffectActive(false);
		SetStackNumActive(false, 0);
		if (null != Icon)
		{
			Icon.alpha = 1;
		}
		
		if (null != ValidDesc)
		{
			// Undoes the ValidDesc changes made by EvolveMaterialInit: tween re-enabled, depth 35,
			// font size 20.
			ValidDesc.GetComponent<TweenAlpha>().enabled = true;
			ValidDesc.depth = 35;
			ValidDesc.fontSize = 20;
		}
		
		// Destroys the star instances that CreateStarLevel parented here.
		GameUITool.DestroyChildren(ListRoot);
		
		// With the stored data and ID dropped, OnItemTooltip shows nothing until an Init records
		// new values.
		mItem = null;
		mRunestone = null;
		mSoulItem = null;
		mItemType = ZM_ITEM_TYPE.END;
		mItemAttrs = null;
		mItemID = 0;
		mStarLevel = 0;
		
		mShowTooltip = false;
	}
}
