/*
 * Drives one level button in a chapter list. Init stores the mode (0 or 1), the chapter and the
 * level. It then sets the label, background sprite, grey text and stars from the player's campaign
 * progress and the level-type table. BarrierClick later reads those stored values and either shows
 * a warning or dispatches OpenStartFightPanel with chapter, level and mode. CreateItemIcons stacks
 * item icons in a column under ListRoot, and Remove destroys every child of ListRoot; Init must
 * run before BarrierClick.
 */
using UnityEngine;

public class LevelMsg : MonoBehaviour
{	
	public UIButton BarrierBtn;
	public UILabel BarrierBtnName;
	public UISprite BarrierBtnBack;
	/// <summary>
	/// Init sets the first starCount sprites to "image91" and the rest to "image90": with starCount
	/// 2 they read 91, 91, 90.
	/// </summary>
	public UISprite[] m_kLevelStars = new UISprite[3];	
	public UISprite ListRoot;
    /// <summary>
    /// Stays -1 until Init, so BarrierClick matches no case and does nothing before then.
    /// </summary>
    private int mInstanceType = -1;
    private int mChapterId = -1;
    private int mBarrierId = -1;

    public int ChapterId { get { return mChapterId; } }
    public int BarrierId { get { return mBarrierId; } }

	public void Init(string szBarrierName, int iInstanceType, int iInstanceID, int iBarrierID)
	{
        mInstanceType = iInstanceType;
        mChapterId = iInstanceID;
        mBarrierId = iBarrierID;
		
		switch(iInstanceType)
		{
		case 0:
			// Mode 0 shows the index as returned; mode 1 adds one to it.
			BarrierBtnName.text = (Game.PlayerData.InstanceLevelIndex(iInstanceType, iInstanceID, iBarrierID)).ToString();
			cs_campaign_normal_data[] normal = Game.PlayerData.m_pCampaignNormal;
			// The level equal to the chapter's progress gets the "btn_remind_0" background, and
			// its stars are left unset.
			if (iBarrierID == normal[iInstanceID].m_i32LevelProgress)
			{
                BarrierBtnBack.spriteName = "btn_remind_0";
			}
			else
			{
                // Type 2 levels other than the current progress turn grey on "btn_remind_1";
                // BarrierClick refuses the same levels.
                if (dbc.m_Table.GetLevelNormalLevelType((uint)iInstanceID, iBarrierID) == 2)
				{
                    BarrierBtnBack.spriteName = "btn_remind_1";
					BarrierBtnName.color = Color.gray;
				}
				// The star count is looked up by level id, so iBarrierID must lie within the
				// chapter's star array.
				int starCount = normal[iInstanceID].m_i32LevelStarNum[iBarrierID];
				for (int i = 0; i < m_kLevelStars.Length; ++i)
				{
					m_kLevelStars[i].spriteName = (i < starCount)? "image91" : "image90";					
					m_kLevelStars[i].gameObject.SetActive(true);
				}
			}
			break;
		case 1:
			BarrierBtnName.text = (Game.PlayerData.InstanceLevelIndex(iInstanceType, iInstanceID, iBarrierID) + 1).ToString();
			cs_campaign_elite_data[] elite = Game.PlayerData.m_pCampaignElite;
			if (iBarrierID == elite[iInstanceID].m_i32LevelProgress)
			{
                BarrierBtnBack.spriteName = "btn_remind_0";
			}
			else
			{
				if (dbc.m_Table.GetLevelEliteLevelType((uint)iInstanceID, iBarrierID) == 2)
				{
                    BarrierBtnBack.spriteName = "btn_remind_1";
					BarrierBtnName.color = Color.gray;
				}
				int starCount = elite[iInstanceID].m_i32LevelStarNum[iBarrierID];
				for (int i = 0; i < m_kLevelStars.Length; ++i)
				{
					m_kLevelStars[i].spriteName = (i < starCount)? "image91" : "image90";					
					m_kLevelStars[i].gameObject.SetActive(true);
				}
			}
			break;
		}
	}
	
	private void CreateItemIcons(uint[] itemIDs)
	{
		// A null or empty array returns before anything is loaded, leaving ListRoot unchanged.
		if (itemIDs == null || itemIDs.Length < 1)
		{
			return;
		}
		
		Object itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
		GameObject item = null;
		ItemIcons script;
		ZM_ITEM_TYPE type;
		int count = 0;
		
		for (int i = 0; i < itemIDs.Length; ++i)
		{
			// Zero ids are skipped without advancing count, so the icons stay packed with no gaps.
			if (itemIDs[i] == 0)
			{
				continue;
			}
			item = Instantiate(itemPrefab) as GameObject;
			item.transform.parent = ListRoot.transform;
			// Each icon sits 64 above the previous one, starting at 42: count 0 is at y 42 and
			// count 2 at y 170.
			item.transform.localPosition = new Vector3(64f, (42 + 64 * count));
			item.transform.localScale = new Vector3(0.8f, 0.8f);
			item.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
			// Removing the collider keeps the icons from taking clicks.
			GameUITool.Destroy(item.GetComponent<BoxCollider>());
			
			script = item.GetComponent<ItemIcons>();
			type = Game.PlayerData.GetItemType(itemIDs[i]);
			
			switch (type)
			{
			case ZM_ITEM_TYPE.EQUIP:
				item.GetComponent<ItemIcons>().BaseItemInit(itemIDs[i], false, 0, 0, null, null, false);
				break;
			case ZM_ITEM_TYPE.MaterialFrag:
				item.GetComponent<ItemIcons>().MaterialFragInit(itemIDs[i], false, false, 0, null, false);
				break;
			case ZM_ITEM_TYPE.FASHION_ESSENCE:
				item.GetComponent<ItemIcons>().FashionEssenceInit(itemIDs[i], false, false, 0, false);
				break;
			case ZM_ITEM_TYPE.ITEM:
				item.GetComponent<ItemIcons>().MountAdvancePillInit(itemIDs[i], false, false, 0, false);
				break;
			case ZM_ITEM_TYPE.RUNESTONE:
				item.GetComponent<ItemIcons>().BaseRunestoneInit(itemIDs[i], false, 0, false);
				break;
            case ZM_ITEM_TYPE.EquipMaterial:
                item.GetComponent<ItemIcons>().EquipMaterialInit(itemIDs[i], false, false, 0, null, false);
                break;
			// Unknown types still get an icon and advance count, but no Init call.
			default:
				break;
			}
			GameUITool.SetActive(script.Back, false);
			++count;
		}
		
		if (count > 0)
		{
			// The list is 16 high plus 64 per icon, so three icons give 208.
			ListRoot.height = 16 + 64 * count;
			GameUITool.SetActive(ListRoot, true);
		}
	}
	
	public void Remove()
	{
		GameUITool.DestroyChildren(ListRoot.transform);
	}
	
	public void BarrierClick()
	{
        switch (mInstanceType)
        {
            case 0:
                // Only the current progress level or a level whose type is not 2 opens the fight
                // panel; other type 2 levels show the "only once" warning.
                if (mBarrierId != Game.PlayerData.m_pCampaignNormal[mChapterId].m_i32LevelProgress
                    && dbc.m_Table.GetLevelNormalLevelType((uint)mChapterId, mBarrierId) == 2)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.instance_challenge_only_once));
                }
                else
                {
                    EventWrapper.Dispatch<int, int, int>(GameEvent.OpenStartFightPanel, mChapterId, mBarrierId, mInstanceType);
                }
                break;
            case 1:
                if (mBarrierId != Game.PlayerData.m_pCampaignElite[mChapterId].m_i32LevelProgress
                    && dbc.m_Table.GetLevelEliteLevelType((uint)mChapterId, mBarrierId) == 2)
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.instance_challenge_only_once));
                }
                else
                {
                    EventWrapper.Dispatch<int, int, int>(GameEvent.OpenStartFightPanel, mChapterId, mBarrierId, mInstanceType);
                }
                break;
        }
	}
}
