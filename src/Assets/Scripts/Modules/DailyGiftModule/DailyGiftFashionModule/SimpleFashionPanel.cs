/*
 * Shows the player's fashions as a horizontal strip of SimpleFashionItem cards spaced 325 units
 * apart inside a draggable viewport. On creation it measures the viewport, loads the card prefab
 * and sorts the fashions. With more fashions than the visible count plus two, it hands card
 * creation to a cs_common_cache that Update drives each frame; otherwise it builds every card at
 * once. Fashion events refresh the cards in place, and a spell activation also shows a prompt
 * using the index stored by the OperateFashionIndex event.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleFashionPanel : GamePanel
{
    public  UIViewport      m_kViewport;
    public  Transform       m_kListRoot;

    /// <summary>
    /// First list position given to the cache; InitFashionListParam sets it and DragCameraUpdate
    /// updates it by reference.
    /// </summary>
    private int             m_iStart;
    private float           m_fViewSize;
    private UnityEngine.Object m_kPrefab;
    private cs_common_cache m_kCommonCache;
	
	/// <summary>
	/// Sorted fashions; each entry's positionIndex is the index into the player's fashion package
	/// that a card is initialised with.
	/// </summary>
	List<ListSortObject> kSortList = new List<ListSortObject>();
	
    /// <summary>
    /// Set through the event raised by SimpleFashionItem.GetSpellClick and reset after the prompt,
    /// so each activation prompts once.
    /// </summary>
    private int operateFashionIndex = -1 ;

    private void Update()
    {
        if (m_kCommonCache != null)
        {
            // Runs only in cache mode, passing the cache the viewport's current x position, the
            // 325 spacing and the view width each frame.
            m_kCommonCache.DragCameraUpdate(false, kSortList.Count, m_kViewport.transform.localPosition.x, 325, m_fViewSize, ref m_iStart);
        }
    }

    protected override void OnCreatePanel()
    {
        this.RegisterEvent<int>(GameEvent.OperateFashionIndex, new Callback<int>(OnOperateFashionId));
        RegisterEvent(GameEvent.FASHION_UPDATE, new Callback(OnFashionOperate));
        this.RegisterEvent<bool>(GameEvent.FASHION_UPGRADE, new Callback<bool>(OnFashionUpgrade));

        m_kViewport.sourceCamera = GameUI.UICamera;
        m_kViewport.enabled = true;
        // Width of the visible area, used to count how many 325-wide cards fit in it.
        m_fViewSize = m_kViewport.bottomRight.localPosition.x - m_kViewport.topLeft.localPosition.x;

        m_kPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/DailyGiftFashion/", "SimpleFashionItem");

        InitFashionListParam();
    }

    protected override void OnDestroyPanel()
    {
        CommonCacheUnInit();
        ClearFashionList();
    }

    protected override void OnShowPanel()
    {
        FashionListUpdate();
    }
    
    private void OnOperateFashionId(int id)
    {
        this.operateFashionIndex = id ;
    }

    private void OnFashionOperate()
    {
        ZM_FASHION_OPERATE_COMMAND operateType = Game.PlayerData.m_FashionOperate.m_u32CommandId;
        if (operateType == ZM_FASHION_OPERATE_COMMAND.SPELL )
        { 
            // A value of -1 means no activation is pending from this panel.
            if(this.operateFashionIndex != -1)
            {
                cs_package_fashion_base kFashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[this.operateFashionIndex];
                UI.PromptUI.ShowGodsealUpgradePanel(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.spell_name_activity, dbc.m_Table.GetSkillName(kFashion.m_u32SkillId)));
                this.operateFashionIndex = -1 ;
            }
        }
        FashionListUpdate();
    }

    private void OnGetRewardAnswer()
    {
        cs_get_reward_answer kGetRewardAnswer = Game.PlayerData.m_GetRewardAnswer;
        if (kGetRewardAnswer.m_i32ErrorCode != 0)
        {
            Debuger.LogWarning("SimpleFashionPanel OnGetRewardAnswer error = " + kGetRewardAnswer.m_i32ErrorCode);
            return;
        }

        OnFashionOperate();
    }

    private void OnFashionUpgrade(bool bSuccess)
    {
        FashionListUpdate();
    }

    private void FashionListUpdate()
    {
        // Without a cache, having fewer children than sorted entries means the list grew, so it is
        // rebuilt. Otherwise every existing card re-reads its data, which in cache mode covers
        // only the cards that currently exist.
        if (m_kCommonCache == null && m_kListRoot.childCount < kSortList.Count)
		{
			ClearFashionList();
			InitFashionListParam();
		}
		else
		{
            GameObject go = null;
            for (int i = 0; i < m_kListRoot.childCount; i++)
			{
				go = m_kListRoot.GetChild(i).gameObject;
                go.GetComponent<SimpleFashionItem>().FashionItemUpdate();
			}
		}
    }

    /// <summary>
    /// Example: a view width of 1000 fits 3 cards. With 10 fashions and the first unobtained at 5,
    /// m_iStart is 4, which is below 10 - 3, so the viewport moves to x 1300. If the first
    /// unobtained were at 9, m_iStart 8 would be too far, so the viewport clamps to 10 * 325 - 1000
    /// = 2250 and m_iStart becomes 6. Since 10 is above 3 + 2, a cache with 5 slots is used.
    /// </summary>
    private void InitFashionListParam()
    {
		kSortList.Clear();
		kSortList = Game.PlayerData.m_FashionData.FashionSort();
        //展示列表数量
        int iViewNum = Mathf.FloorToInt(m_fViewSize / 325f);
        m_iStart = Game.PlayerData.m_FashionData.GetFirstFishionNoObtainState(kSortList) - 1;
        if (m_iStart > 0)
        {
            if (m_iStart < kSortList.Count - iViewNum)
            {
                m_kViewport.gameObject.transform.localPosition = new Vector3(m_iStart * 325, 
                    m_kViewport.gameObject.transform.localPosition.y, m_kViewport.gameObject.transform.localPosition.z);
            }
            else
            {
                m_kViewport.gameObject.transform.localPosition = new Vector3(kSortList.Count * 325 - m_fViewSize,
                    m_kViewport.gameObject.transform.localPosition.y, m_kViewport.gameObject.transform.localPosition.z);
                m_iStart = kSortList.Count - iViewNum - 1;
            }
        }
        else
        {
            m_iStart = 0;
        }
        m_iStart = Mathf.Max(m_iStart, 0);

        if (kSortList.Count > iViewNum + 2)
        {
            CommonCacheInit(iViewNum);
            return;
        }

        //创建列表
        CreateFashionList(iViewNum);
    }

    private void CreateFashionList(int iViewNum)
    {
        //初始化
        for (int i = 0; i < kSortList.Count; i++)
            CreateListItem(i);
    }
    
    private GameObject CreateListItem(int iIndex)
    {
		GameObject newItem = Instantiate(m_kPrefab) as GameObject;
        newItem.name = "SimpleFashionItem" + kSortList[iIndex].positionIndex;
        newItem.transform.parent   = m_kListRoot;
        newItem.transform.localPosition = new Vector3(iIndex * 325, 0);
		
		newItem.transform.localScale = Vector3.one;
        newItem.GetComponent<SimpleFashionItem>().Init(kSortList[iIndex].positionIndex);
        // Cards are linked to the draggable camera only when the list is wider than the view.
        if (kSortList.Count > (m_fViewSize / 325f))
        {
            newItem.GetComponent<UIDragCamera>().draggableCamera = m_kViewport.GetComponent<UIDraggableCamera>();
        }
        return newItem;
    }

    private void ClearFashionList()
    {
        Transform child = null;
        GameObject go = null;
        for (int i = m_kListRoot.childCount - 1; i > -1; i--)
        {
            child = m_kListRoot.GetChild(i);
            go = child.gameObject;
            // Each card's model is destroyed before the card itself.
            go.GetComponent<SimpleFashionItem>().DestoryModel();
            GameUITool.Destroy(go);
            go = null;
        }
    }

    private void CommonCacheInit(int iViewNum)
    {
        m_kCommonCache = new cs_common_cache();
        // Pool of visible count plus two slots, with CreateItem and DestroyItem as its create and
        // destroy callbacks.
        m_kCommonCache.Init(iViewNum + 2, null, CreateItem, DestroyItem);
        m_kCommonCache.Get(m_iStart, iViewNum + 1);
    }

    private void CommonCacheUnInit()
    {
        if (m_kCommonCache != null)
        {
            m_kCommonCache.UnInit();
            m_kCommonCache = null;
        }
    }

    private object CreateItem(object kObject, int iIndex)
    {
        // Indices past the end of the sorted list produce no card.
        if (iIndex < kSortList.Count)
        {
            return CreateListItem(iIndex);
        }
        return null;
    }
    private void DestroyItem(object kObject, object kItem)
    {
        if (kItem != null)
        {
            GameObject go = kItem as GameObject;
            go.GetComponent<SimpleFashionItem>().DestoryModel();
            GameUITool.Destroy(go as GameObject);
            kItem = null;
        }
    }

    public void Close()
    {
        GameUI.CloseCurrent();
    }

}
