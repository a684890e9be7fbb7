/*
 * Shared static helpers for an NGUI-based Unity interface. They cover null-tolerant show/hide and
 * label/sprite setters, object and child destruction that picks deferred or immediate destruction
 * by play mode, and model/effect creation that loads or spawns an object and then parents it with
 * fixed local offsets. Lookup tables map guide ids to panel names. Small switches turn equipment
 * codes into localized names, and quality or colour ids into NGUI colour markup strings or `Color`
 * values.
 */
using UnityEngine;
using System;

internal class GameUITool
{
	/// <summary>
	/// Indexed directly by guide id, so the array length (27) bounds the valid ids. A null entry
	/// means that id has no panel to open, and callers must handle both a null entry and an
	/// out-of-range index.
	/// </summary>
	public static string[] GuidePanelNames =
	{
		"big_map_normal",	//0 主城功能\未放开
		"big_map_elite",	//1 精英\未放开
		"equip_wear",		//2 装备\可穿戴装备
		"equip_upgrade",	//3 装备
		"equip_evolve",		//4 装备
		"adventure_area_search",	//5 冒险（藏宝图）\未放开
		null,				//6 冒险（抢龙珠）\未放开
		"shop_equip_lottery",	//7 商城（装备抽奖）
		"vip_prerogative",	//8 VIP
		null,				//9 充值\未放开
		"first_charge",		//10 首冲
		null,				//11 七日活动\未放开
		null,				//12 充值\限时礼包礼包不足
		"adventure_guard_crystal",	//13 冒险（守卫水晶）
		"adventure_endless_challenge",	//14 冒险（无尽试炼）
		"adventure_rapid_snatch",	//15 冒险（大乱斗）
		null,				//16 冒险（公会战）\暂时取消公会战指引
		"guilds",			//17 公会-加入\没有公会
		null,				//18 公会-捐献\没有公会或公会捐献不足
		null,				//19 坐骑-自动培养\未放开
		"adventure_mount_fight",	//20 冒险（斗坐骑）
		"adventure_qin_na",		//21 冒险（芹娜密文）
		null,				//22
		"horoscope_soul_info",	//23 占星（魂星相合）
		"fashion",				//24 时装（幻化）
		"adventure_soul_sacrifice",	//25 冒险（魔魂虚境）
		"simple_fashion",		//26 时装（点化）
	};

	/// <summary>
	/// Indexed by id the same way, with 9 entries. Index 0 is deliberately null, so only ids 1 to 8
	/// yield a panel name.
	/// </summary>
	public static string[] DefeatedGuidePanelNames =
	{
		null,					//0 不使用此功能
		"equip_wear",			//1 装备-穿戴
		"equip_evolve",			//2 装备-进阶
		"equip_upgrade",		//3 装备-提升
		"fashion",				//4 时装
		"horse_advance",		//5 坐骑-战将突破
		"horse_spell_upgrade",	//6 坐骑-战将附魂
		"equip_inlay",			//7 装备-镶嵌
		"runestone_cultivate",	//8 神相-符石培养
	};
	
	/// <summary>
	/// 获取装备部位名字
	/// </summary>
	public static string GetEquipTypeName(int equipType)
	{
		// Only the low 16 bits select the slot, so higher bits can carry other data without
		// changing the result. For example, 0x00010003 masks to 3 and gives the boots text. Any
		// masked value above 9, including -1 (which masks to 65535), falls to the material text.
		switch (equipType & 0xffff)
		{
			case 0:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Weapon);
			case 1:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Cuirass);
			case 2:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Tasses);
			case 3:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Boots);
			case 4:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Bracers);
			case 5:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Belt);
			case 6:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Shoulder);
			case 7:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Helmet);
			case 8:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Necklace);
			case 9:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Ring);
			default:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.material);
		}
	}

	/// <summary>
	/// 获取装备套装名字
	/// </summary>
	public static string GetEquipSuitName(int suitLevel)
	{
		// Only levels 1 to 4 have their own seal text. Zero, negative and larger levels all return
		// the generic suit-effect text.
		switch (suitLevel)
		{
			case 1:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.white_godseal);
			case 2:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.green_godseal);
			case 3:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.blue_godseal);
			case 4:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.purple_godseal);
			default:
				return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.suit_effect);
		}
	}
	
	/// <summary>
	/// 控件显示/隐藏
	/// </summary>
	public static void SetActive(UnityEngine.Object obj, bool active)
	{
		// The comparison uses UnityEngine.Object's overloaded equality, so an already destroyed
		// object is treated as null and skipped.
		if (null != obj)
		{
			// GameObject and Transform are tested first. Every later branch simply toggles the
			// component's own GameObject.
			if (obj is UnityEngine.GameObject)
			{
				GameObject go = obj as GameObject;
				go.SetActive(active);
			}
			else if (obj is UnityEngine.Transform)
			{
				Transform t = obj as Transform;
				t.gameObject.SetActive(active);
			}
			else if (obj is UIWidget)
			{
				UIWidget widget = obj as UIWidget;
				widget.gameObject.SetActive(active);
			}
			else if (obj is UIWidgetContainer)
			{
				UIWidgetContainer widget = obj as UIWidgetContainer;
				widget.gameObject.SetActive(active);
			}
			else if (obj is UISpriteAnimation)
			{
				UISpriteAnimation anim = obj as UISpriteAnimation;
				anim.gameObject.SetActive(active);
			}
			else if (obj is UITweener)
			{
				UITweener twn = obj as UITweener;
				twn.gameObject.SetActive(active);
			}
			else if (obj is UIScrollView)
			{
				UIScrollView twn = obj as UIScrollView;
				twn.gameObject.SetActive(active);
			}
			else
			{
				// A type not listed above is only logged and its active state is left unchanged.
				Debuger.Log("GameUITool.SetActive, type = " + obj.GetType());
			}
		}
	}
	
	/// <summary>
	/// 控件的父级显示/隐藏
	/// </summary>
	public static void SetParentActive(UnityEngine.Object obj, bool active)
	{
		if (null != obj)
		{
			// Stays null for an unlisted type, or when the object sits at the hierarchy root. In
			// both cases nothing is toggled below.
			Transform parent = null;
			if (obj is UnityEngine.GameObject)
			{
				GameObject go = obj as GameObject;
				parent = go.transform.parent;
			}
			else if (obj is UnityEngine.Transform)
			{
				Transform t = obj as Transform;
				parent = t.parent;
			}
			else if (obj is UIWidget)
			{
				UIWidget widget = obj as UIWidget;
				parent = widget.transform.parent;
			}
			else if (obj is UIWidgetContainer)
			{
				UIWidgetContainer widget = obj as UIWidgetContainer;
				parent = widget.transform.parent;
			}
			else if (obj is UISpriteAnimation)
			{
				UISpriteAnimation anim = obj as UISpriteAnimation;
				parent = anim.transform.parent;
			}
			else if (obj is UITweener)
			{
				UITweener twn = obj as UITweener;
				parent = twn.transform.parent;
			}
			else if (obj is UIScrollView)
			{
				UIScrollView twn = obj as UIScrollView;
				parent = twn.transform.parent;
			}
			else
			{
				Debuger.Log("GameUITool.SetParentActive, type = " + obj.GetType());
			}
			
			if (null != parent)
			{
				parent.gameObject.SetActive(active);
			}
		}
	}
	
	/// <summary>
	/// 控件的父级的父级显示/隐藏
	/// </summary>
	public static void SetParentParentActive(UnityEngine.Object obj, bool active)
	{
		if (null != obj)
		{
			Transform parent = null;
			if (obj is UnityEngine.GameObject)
			{
				GameObject go = obj as GameObject;
				parent = go.transform.parent;
			}
			else if (obj is UnityEngine.Transform)
			{
				Transform t = obj as Transform;
				parent = t.parent;
			}
			else if (obj is UIWidget)
			{
				UIWidget widget = obj as UIWidget;
				parent = widget.transform.parent;
			}
			else if (obj is UIWidgetContainer)
			{
				UIWidgetContainer widget = obj as UIWidgetContainer;
				parent = widget.transform.parent;
			}
			else if (obj is UISpriteAnimation)
			{
				UISpriteAnimation anim = obj as UISpriteAnimation;
				parent = anim.transform.parent;
			}
			else if (obj is UITweener)
			{
				UITweener twn = obj as UITweener;
				parent = twn.transform.parent;
			}
			else if (obj is UIScrollView)
			{
				UIScrollView twn = obj as UIScrollView;
				parent = twn.transform.parent;
			}
			else
			{
				Debuger.Log("GameUITool.SetParentActive, type = " + obj.GetType());
			}
			
			// Both levels must exist. An object whose parent is a root object, or that is itself a
			// root, leaves everything unchanged.
			if (null != parent && null != parent.parent)
			{
				parent.parent.gameObject.SetActive(active);
			}
		}
	}
	
	/// <summary>
	/// 设置Label
	/// </summary>
	public static void SetLabel(UILabel label, string text)
	{
		if (null != label)
		{
			label.text = text;
		}
	}
	
	/// <summary>
	/// 设置Sprite
	/// </summary>
	public static void SetSprite(UISprite sprite, string spriteName)
	{
		if (null != sprite)
		{
			sprite.spriteName = spriteName;
		}
	}

	/// <summary>
	/// 设置Sprite颜色
	/// </summary>
	public static void SetSpriteColor(UISprite sprite, Color color)
	{
		if ( null != sprite)
		{
			sprite.color = color;
		}
	}
	
	/// <summary>
	/// 设置EffectAnimation
	/// </summary>
	public static void SetEffectAnimation(UISpriteAnimation effect, string spriteName, string prefix, int speed)
	{
		// Requires a UISprite on the same GameObject as the animation, because the GetComponent
		// result is used without a check. The sprite name sets the visible starting frame, while
		// prefix and speed control the animation.
		if (null != effect)
		{
			effect.GetComponent<UISprite>().spriteName = spriteName;
			effect.framesPerSecond = speed;
			effect.namePrefix = prefix;
		}
	}
	
	/// <summary>
	/// 销毁对象method调用Destroy\DestroyImmediate
	/// </summary>
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj != null)
		{
			// In play mode, Object.Destroy defers removal to the end of the frame. Outside play
			// mode only DestroyImmediate can remove the object, so that path is taken instead.
			if (Application.isPlaying)
			{
				if (obj is GameObject)
				{
					GameObject go = obj as GameObject;
					// Detaching right away removes the object from its parent's child list during
					// the rest of the frame, even though destruction itself is deferred. Code that
					// counts or walks the parent's children afterwards no longer sees it.
					go.transform.parent = null;
				}
				UnityEngine.Object.Destroy(obj);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(obj);
			}
			// Clears only the local parameter; the caller's variable still holds its reference.
			obj = null;
		}
	}
	
	/// <summary>
	/// 销毁对象method调用DestroyImmediate
	/// </summary>
	public static void DestroyImmediate(UnityEngine.Object obj)
	{
		if (obj != null)
		{
			if (Application.isPlaying)
			{
				if (obj is GameObject)
				{
					GameObject go = obj as GameObject;
					go.transform.parent = null;
				}
			}
			// Unlike Destroy, this removes the object at once even in play mode. The detach above
			// is kept for symmetry with the deferred path.
			UnityEngine.Object.DestroyImmediate(obj);
			obj = null;
		}
	}
	
	/// <summary>
	/// 销毁指定Transform下的所有子物品
	/// </summary>
	public static void DestroyChildren(Transform parent, string methodName)
	{
		if (null != parent)
		{
			GameObject go;
			// Walks from the last child to the first, because each Destroy detaches the child in
			// play mode and shrinks childCount. With 3 children, i runs 2, 1, 0, and each index is
			// still valid when read.
			for (int i = parent.childCount - 1; i > -1; --i)
			{
				go = parent.GetChild(i).gameObject;
				// Lets each child run a named cleanup method before it is destroyed. A child
				// without that method is ignored rather than raising an error.
				go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
				GameUITool.Destroy(go);
			}
		}
	}

	/// <summary>
	/// 销毁指定Transform下的所有子物品
	/// </summary>
	public static void DestroyChildren(Transform parent)
	{
		if (null != parent)
		{
			for (int i = parent.childCount - 1; i > -1; --i)
			{
				GameUITool.Destroy(parent.GetChild(i).gameObject);
			}
		}
	}
	
	/// <summary>
	/// 销毁指定GameObject下的所有子GameObject
	/// </summary>
	public static void DestroyChildren(GameObject go)
	{
		if (null != go)
		{
			GameObject child;
			for (int i = go.transform.childCount - 1; i > -1; --i)
			{
				child = go.transform.GetChild(i).gameObject;
				// Recurses depth-first, so grandchildren are destroyed before the child that holds
				// them.
				if (child.transform.childCount > 0)
				{
					DestroyChildren(child);
				}
				Destroy(child);
			}
		}
	}
	
	/// <summary>
	/// 创建角色
	/// </summary>
	public static GameObject CreateRoleModel(Transform parent, uint career, string skin, string weapon,
		bool highPoly = true, bool isCity = true, string animation = null)
	{
		// Passes null for the fashion weapon, so only the base weapon is used.
		return CreateFashionModel(parent, career, skin, weapon, null, highPoly, isCity, animation);
	}
	
	/// <summary>
	/// 创建角色
	/// </summary>
	public static GameObject CreateFashionModel(Transform parent, uint career, string skin, string weapon, string fashionWeapon,
		bool highPoly, bool isCity, string animation)
	{
		// Parent must be non-null because its position is read here. The model spawns at the
		// parent's world position, turned 180 degrees about Y, and is only then reparented.
		GameObject model = csCommon.RoleFashionCreate(parent.position, Quaternion.Euler(0, 180, 0),
			highPoly, career, skin, weapon, fashionWeapon, isCity);
		if (null == model)
			return null;
		
		model.transform.parent = parent;
		// Sets the offset in the parent's space after reparenting, half a unit toward negative Z.
		model.transform.localPosition = new Vector3(0, 0, -0.5f);
		model.transform.localScale = Vector3.one;
		
		if (!string.IsNullOrEmpty(animation))
		{
			model.animation.Play(animation);
			// Set after Play; the indexer only returns a state for a clip that exists in the
			// model's Animation component.
			model.animation[animation].wrapMode = WrapMode.Loop;
		}
		return model;
	}
	
	/// <summary>
	/// 创建坐骑
	/// </summary>
	public static GameObject CreateMountModel(Transform parent, string skin)
	{
		// Mounts spawn turned 220 degrees about Y and are then placed 2 units forward in local Z,
		// unlike the role model's -0.5.
		GameObject model = csCommon.HorseCreate(parent.position, Quaternion.Euler(0, 220, 0), skin);
		if (null == model)
			return null;
		
		model.transform.parent = parent;
		model.transform.localPosition = new Vector3(0, 0, 2);
		model.transform.localScale = Vector3.one;
		return model;
	}
	
	/// <summary>
	/// 创建物品ItemModel
	/// </summary>
	/// <param name="parent">父对象</param>
	public static GameObject CreateItemModel(Transform parent, string prefab, string subName, int coordX = 0)
	{
		// Loads the named prefab from the UI asset bundle under the equipment model folder. A
		// missing asset returns null before anything is instantiated.
		UnityEngine.Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/EquipModel/", prefab);
		if (null == obj)
			return null;
		
		// The `as` cast yields null when the loaded asset is not a GameObject, so both failure
		// paths return null.
		GameObject model = UnityEngine.Object.Instantiate(obj) as GameObject;
		if (null == model)
			return null;
		
		model.transform.parent = parent;
		model.transform.localPosition = new Vector3(coordX, 0, 0.5f);
		model.transform.localScale = Vector3.one;
		
		// The sub-name selects which part of the prefab to display. Prefabs without an ItemModel
		// component are returned unchanged.
		ItemModel itemModel = model.GetComponent<ItemModel>();
		if (null != itemModel)
		{
			model.GetComponent<ItemModel>().ShowModel(subName);
		}
		
		return model;
	}
	
	/// <summary>
	/// 创建装备ItemModel
	/// </summary>
	/// <param name="parent">父对象</param>
	/// <param name="uiItemID">UI字典表中装备ID</param>
	/// <param name="coordX">相对偏移量X</param>
	public static GameObject CreateEquipModel(Transform parent, uint uiItemID, int coordX)
	{
		// Both names come from the table keyed by the same UI item id and are passed straight
		// through with the X offset.
		string equipPrefab = dbc.m_Table.GetEquipPrefabName(uiItemID);
		string equipSubName = dbc.m_Table.GetEquipPrefabSubName(uiItemID);
		return CreateItemModel(parent, equipPrefab, equipSubName, coordX);
	}
	
	/// <summary>
	/// 创建Effect
	/// </summary>
	public static GameObject CreateEffect(Transform parent, string effectName, Vector3 pos)
	{
		// Same loading and failure rules as CreateItemModel. The only difference from the overload
		// below is the caller-chosen local position.
		UnityEngine.Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Effect/", effectName);
		if (null == obj)
			return null;
		
		GameObject model = UnityEngine.Object.Instantiate(obj) as GameObject;
		if (null == model)
			return null;
		
		model.transform.parent = parent;
		model.transform.localPosition = pos;
		model.transform.localScale = Vector3.one;
		return model;
	}
	/// <summary>
	/// 创建Effect
	/// </summary>
	public static GameObject CreateEffect(Transform parent, string effectName)
	{
		UnityEngine.Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Effect/", effectName);
		if (null == obj)
			return null;
		
		GameObject model = UnityEngine.Object.Instantiate(obj) as GameObject;
		if (null == model)
			return null;
		
		model.transform.parent = parent;
		model.transform.localPosition = Vector3.zero;
		model.transform.localScale = Vector3.one;
		return model;
	}
	
	/// <summary>
	/// 创建装备影响ItemModel
	/// </summary>
	/// <param name="parent">父对象</param>
	/// <param name="effectType">效果类型</param>
	/// <param name="coordX">相对偏移量X</param>
	public static GameObject CreateItemEffect(Transform parent, uint effectType, int coordX = 0)
	{
		// Every two types share a prefix and are renumbered to 1 or 2 within it. For example, 6
		// falls in 5 to 6 and gives "effect_zi_2", and 7 gives "effect_cen_1". Type 0 and anything
		// above 8 create nothing and return null.
		if (effectType > 0 && effectType < 3)
		{
			return CreateEffect(parent, "effect_lv_" + effectType, new Vector3(coordX, 0, -0.5f));
		}
		else if (effectType > 2 && effectType < 5)
		{
			return CreateEffect(parent, "effect_lan_" + (effectType - 2), new Vector3(coordX, 0, -0.5f));
		}
		else if (effectType > 4 && effectType < 7)
		{
			return CreateEffect(parent, "effect_zi_" + (effectType - 4), new Vector3(coordX, 0, -0.5f));
		}
		else if (effectType > 6 && effectType < 9)
		{
			return CreateEffect(parent, "effect_cen_" + (effectType - 6), new Vector3(coordX, 0, -0.5f));
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// enable/disable button and buttonName
	/// </summary>
	/// <param name="buttonName">Label can be null</param>
	public static void EnableButton(UIButton button, UILabel buttonName, bool enable)
	{
		if (null != button)
		{
			// The button's own enabled state is always set. The label tint follows only when a
			// label is supplied.
			button.isEnabled = enable;
			if (null != buttonName)
			{
				// An enabled label gets a fixed custom tint and a disabled one turns gray, so the
				// label mirrors the button state.
				buttonName.color = enable ? new Color(242 / 255.0f, 216 / 255.0f, 174 / 255.0f) : Color.gray;
			}
		}
	}
	
	/// <summary>
	/// 获取Animation的长度, 若为获取到则返回0
	/// </summary>
	public static float AnimationLength(GameObject obj, string animation)
	{
		// The object must be non-null and carry an Animation component. An unknown clip name gives
		// a null state, which returns 0 after the warning.
		AnimationState anim = obj.animation[animation];
		if (null != anim)
		{
			return anim.length;
		}
		Debuger.LogWarning(obj.name + " Animation: " + animation + " not exist!");
		return 0f;
	}
}

/// <summary>
/// NGUI colour tags are prepended to label text to tint what follows. The names are pinyin colour
/// words matching the comments.
/// </summary>
public class ColorDefines
{
	//白
	public const string 		BAI						    = "[ffffff]";
	//红
	public const string 		HONG						= "[FF0000]";
	//黄
	public const string 		HUANG						= "[FFFF00]";
	//橙
	public const string 		CHENG						= "[FF4800]";
	//米
	public const string 		MI							= "[D2C8B4]";
	//绿
	public const string			LV							= "[00ff00]";
}

public class ChatColor
{
	// 聊天
	public const	string	WORLD				= "[d2c8b4]";
	/// <summary>
	/// Guild chat reuses the green tag, so changing LV also changes guild chat text.
	/// </summary>
	public const	string 	GUILD				= ColorDefines.LV;
	public const 	string 	PRIVATE				= "[db00c4]";
	
	// 系统
	public const	string 	SYSTEM				= "[ffff00]";

	// GM
	public const	string 	GM					= "[ff00ff]";
}

/// <summary>
/// Plain Color values for the input box of each channel. The fields are static but not readonly, so
/// any code can reassign them.
/// </summary>
public class ChatInputColor
{
	// 聊天频道输入框字体颜色
	public static Color WORLD	= new Color(210/255.0f, 200/255.0f, 180/255.0f);
	public static Color GUILD	= new Color(0, 255/255.0f, 0);
	public static Color PRIVATE	= new Color(219f/255.0f, 0f, 196f/255.0f);
}

public class EssenceColor
{
	public static Color GetColor(int iColorID)
	{
		// Ids 0 to 4 each have a colour. Any other id, including negatives, falls back to white,
		// the same as id 0.
		switch (iColorID)
		{
			case 0:
				return Color.white;
			case 1:
				return Color.green;
			case 2:
				return Color.blue;
			case 3:
				return Color.magenta;
			case 4:
				return new Color(235/255.0f, 97/255.0f, 0, 1.0f);
			default:
				return Color.white;
		}
	}
}

public class EquipColor
{
	public static string GetColor(int p_quality)
	{
		string color = string.Empty;
		
		// Only the low byte selects the quality. For example, 0x0102 masks to 2. Masked values 5
		// to 255 match no case and return an empty string, so the text gets no colour tag.
		switch (p_quality & 0xff)
		{
			case 0:
				color = ColorDefines.BAI;
				break;
			case 1:
				color = "[8fc31f]";
				break;
			case 2:
				color = "[00a0e9]";
				break;
			case 3:
				color = "[a42eff]";
				break;
			case 4:
				color = "[f39800]";
				break;
		}
		
		return color;
	}
}
