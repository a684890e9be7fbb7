/*
 * Drives one entry in a fashion list. It reads a package record by index from the player's fashion
 * data and shows its icon, quality-prefixed name, level pips, status mark and tip marker, then
 * reports clicks back through a callback. Init must run first, since it stores the index and
 * callback that UpdateFashionItemData and ChooseFashion reuse. Both Init and UpdateFashionItemData
 * compare the record's ID with the worn fashion ID and then call ShowFashionItem, which refreshes
 * the pips, name, state mark and tip in turn. TipUpdate is public and can also be called on its
 * own to re-check the tip marker.
 */
using UnityEngine;

public class ItemFashion : MonoBehaviour
{
    public UISprite fashionIco;
    public GameObject checkMark;
    public UILabel fashionNameLabel;
    public UISprite[] fashionLevel;
    public GameObject wearMark;
    public GameObject m_kReceivedMark;
    public UILabel m_kFashionLV;
    public UISprite spriteTip;
    Callback<int> chooseFunction;
    /// <summary>
    /// Index into the player's fashion package array; UpdateFashionItemData rereads it and
    /// ChooseFashion passes it unchanged to the callback.
    /// </summary>
    int parameter;
    /// <summary>
    /// Record cached from the package array; every display method reads from it, so it holds the
    /// data as of the last Init or UpdateFashionItemData call.
    /// </summary>
    cs_package_fashion_base mFashionData;

    public void Init(Callback<int> callbackFun, int index)
    {
        mFashionData = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[index];
        chooseFunction = callbackFun;
        parameter = index;
        if (mFashionData.m_u32ID == Game.PlayerData.m_FashionData.m_u32FashionID)
        {
            IsWearing(true);
            ChooseState(true);
        }
        else
        {
            IsWearing(false);
            ChooseState(false);
        }
        ShowFashionItem();
    }

    /// <summary>
    /// Rereads the record at the stored index and refreshes the worn mark and display, but unlike
    /// Init it leaves the choose state as it was.
    /// </summary>
    public void UpdateFashionItemData()
    {
        mFashionData = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[parameter];
        if (mFashionData.m_u32ID == Game.PlayerData.m_FashionData.m_u32FashionID)
        {
            IsWearing(true);
        }
        else
        {
            IsWearing(false);
        }
        ShowFashionItem();
    }

    void ShowFashionItem()
    {
        FashionLevelUpdate();
        // The object's name becomes the record's own index field, which need not match the array
        // position stored in parameter.
        gameObject.name = mFashionData.m_i32Index.ToString();
        fashionIco.spriteName = dbc.m_Table.GetFashionIcon(mFashionData.m_u32ID);
        fashionNameLabel.text = ConvertString.GetFashionQuality(mFashionData.m_i32Level) + dbc.m_Table.GetFashionName(mFashionData.m_u32ID);
        FashionStateUpdate();
        TipUpdate();
    }

    /// <summary>
    /// Shows pips for progress within the current quality band. Example: level 15 with band bounds
    /// 10 and 20 gives tempLevel 5 and tempLevelMax 10, so slots 0 to 8 are shown, slots 0 to 3
    /// with image91 and slots 4 to 8 with image90. The cap of 11 means at most 10 slots are used,
    /// so fashionLevel needs at least that many entries.
    /// </summary>
    void FashionLevelUpdate()
    {
        if (mFashionData == null)
        {
            return;
        }
        // State 0 leaves the pips untouched.
        if (mFashionData.m_iState == 0)
        {
            return;
        }
        else
        {
            
            int tempLevel = mFashionData.m_i32Level - ConvertString.GetFashionQualityLowMaxLevel(mFashionData.m_i32Level);
            int tempLevelMax = ConvertString.GetFashionQualityHightMaxLevel(mFashionData.m_i32Level) - ConvertString.GetFashionQualityLowMaxLevel(mFashionData.m_i32Level);
            tempLevelMax = tempLevelMax > 11 ? 11 : tempLevelMax;
            for (int j = 0; j < tempLevelMax - 1; j++)
            {
                if (j < tempLevel - 1)
                {
                    fashionLevel[j].spriteName = "image91";
                }
                else
                {
                    fashionLevel[j].spriteName = "image90";
                }
                fashionLevel[j].gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Picks the status mark's sprite from the state; a state not listed here shows the received
    /// sprite if it is positive and hides the mark otherwise.
    /// </summary>
    void FashionStateUpdate()
    {
        switch (mFashionData.m_iState)
        {
            case (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_LOCKED:
            case (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_HASNOT:
                {
                    m_kReceivedMark.SetActive(false);
                }
                break;
            case (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_CHOOSE_TYPE:
                {
                    m_kReceivedMark.GetComponent<UISprite>().spriteName = "common_bg_hadget";//已获得
                    m_kReceivedMark.SetActive(true);
                }
                break;
            case (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_AWAKENING:
                {
                    m_kReceivedMark.GetComponent<UISprite>().spriteName = "jihuo_2";//时装觉醒中
                    m_kReceivedMark.SetActive(true);
                }
                break;                
            case (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_CAN_AWAKENINNG:
                {
                    m_kReceivedMark.GetComponent<UISprite>().spriteName = "common_bg_hadget";//已获得
                    m_kReceivedMark.SetActive(true);
                }
                break;
            default:
                {
                    if (mFashionData.m_iState > 0)
                    {
                        m_kReceivedMark.GetComponent<UISprite>().spriteName = "common_bg_hadget";//已获得
                        m_kReceivedMark.SetActive(true);
                    }
                    else
                    {
                        m_kReceivedMark.SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shows spriteTip when the player can act on this fashion and hides it otherwise, returning at
    /// the first reason found.
    /// </summary>
    public void TipUpdate()
    {
        uint[] tempArr = dbc.m_Table.GetFashionTaskLisk(mFashionData.m_u32ID);
        // With no linked tasks, an awakenable fashion shows the tip once the player holds enough
        // of its essence; this check has no level limit, unlike the one further down.
        if (tempArr == null || tempArr.Length == 0)
        {
            if (mFashionData.m_iState == (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_CAN_AWAKENINNG )//没任务，但觉醒时，可收集的时装
            {
                // The essence index must be non-negative before it is used to index the essence
                // counts.
                if (mFashionData.m_i32EssenceIndex > -1 && Game.PlayerData.m_FashionData.m_pEssenceNum[mFashionData.m_i32EssenceIndex] >= mFashionData.m_i32FashionEssence)
                {
                    spriteTip.gameObject.SetActive(true);
                    return;
                }
            }
        }
        // An empty array keeps the three task loops below from dereferencing null.
        if (tempArr == null)
        {
            tempArr = new uint[0];
        }
        // Each of the three task arrays is scanned the same way: a task in SUBMIT state whose ID
        // is in this fashion's task list shows the tip, unless the fashion is in the can-awaken
        // state.
        for (int i = 0; i < Game.PlayerData.m_Fashion1TaskArray.Count; i++)
        {
            cs_task_base temp = Game.PlayerData.m_Fashion1TaskArray[i] as cs_task_base;
            if (temp.m_i32State == ZM_TASK_STATE.SUBMIT)
            {
                for (int j = 0; j < tempArr.Length; j++)
                {
                    if (tempArr[j] == temp.m_u32ID)
                    {
                        if (mFashionData.m_iState != (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_CAN_AWAKENINNG)
                        {
                            spriteTip.gameObject.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
        for (int i = 0; i < Game.PlayerData.m_Fashion2TaskArray.Count; i++)
        {
            cs_task_base temp = Game.PlayerData.m_Fashion2TaskArray[i] as cs_task_base;
            if (temp.m_i32State == ZM_TASK_STATE.SUBMIT)
            {
                for (int j = 0; j < tempArr.Length; j++)
                {
                    if (tempArr[j] == temp.m_u32ID)
                    {
                        if (mFashionData.m_iState != (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_CAN_AWAKENINNG)
                        {
                            spriteTip.gameObject.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
        for (int i = 0; i < Game.PlayerData.m_Fashion3TaskArray.Count; i++)
        {
            cs_task_base temp = Game.PlayerData.m_Fashion3TaskArray[i] as cs_task_base;
            if (temp.m_i32State == ZM_TASK_STATE.SUBMIT)
            {
                for (int j = 0; j < tempArr.Length; j++)
                {
                    if (tempArr[j] == temp.m_u32ID)
                    {
                        if (mFashionData.m_iState != (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_CAN_AWAKENINNG)
                        {
                            spriteTip.gameObject.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
        // For an awakenable fashion, the tip shows if essence is sufficient and the level is below
        // 35, or else if a skill can be gained but its level is still 0 or less.
        if (mFashionData.m_iState == (int)ENUM_FASHION_STATE.ENUM_FASHION_STATE_CAN_AWAKENINNG)
        {
            if(mFashionData.m_i32EssenceIndex>-1 && mFashionData.m_i32Level < 35 && Game.PlayerData.m_FashionData.m_pEssenceNum[mFashionData.m_i32EssenceIndex] >= mFashionData.m_i32FashionEssence)
            {
                spriteTip.gameObject.SetActive(true);
                return;
            }
            else if (mFashionData.m_i32SkillEnableGet > 0 && mFashionData.m_i32SkillLevel <= 0)
            {
                spriteTip.gameObject.SetActive(true);
                return;
            }
        }
        // Reached only when no check above found a reason to show the tip.
        spriteTip.gameObject.SetActive(false);
    }

    void IsWearing(bool wearing)
    {
        wearMark.SetActive(wearing);
    }

    /// <summary>
    /// Passes this entry's stored index to the callback given to Init.
    /// </summary>
    public void ChooseFashion()
    {
        chooseFunction.Invoke(parameter);
    }

    public void ChooseState(bool chosen)
    {
        if (chosen)
        {
            checkMark.SetActive(false);
        }
        else
        {
            checkMark.SetActive(true);
        }
    }
}
