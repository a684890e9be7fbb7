/*
 * Spawns and tracks the game's short-lived UI overlays under this object: new-item toasts, a
 * reusable warning strip, stacked floating text lines, modal popup dialogs, a wait-for-server
 * indicator, a marquee and assorted one-shot panels. Awake registers the instance as UI.PromptUI
 * and builds the marquee and warning panel once, so the warning methods rely on Awake having run.
 * The PopupType overloads build text from game data, add confirm callbacks that recheck costs at
 * click time, and route through a few core ShowPopupPanel overloads that raise a shared depth
 * counter. Finished panels are stored by type in a dictionary that removal, clearing and the wait
 * indicator all read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TcpProto;

/// <summary>
/// Every panel created here is parented to this component's transform, so destroying this object
/// takes all of them with it as Unity children.
/// </summary>
public class UIPrompt : MonoBehaviour
{
    /// <summary>
    /// Floor for the popup depth counter. The counter is raised before each assignment, so the
    /// first popup gets depth 80, and decrements never take it below this value.
    /// </summary>
    const int MIN_PROMPT_PANEL_DEPTH = 79;

    /// <summary>
    /// The single wait-for-server indicator. It is non-null exactly while shown, which is what
    /// WaitServerPacketIsShow reports.
    /// </summary>
    GameObject m_kWaitServerPacket;
    /// <summary>
    /// Marquee panel, created once in Awake; CreateMarquee does nothing while it is non-null.
    /// </summary>
    GameObject m_kMarqueePanel;
    /// <summary>
    /// Persistent warning strip, created once and hidden by parking it at local position (10000,
    /// 10000, 0) rather than deactivating it; ShowWarning(string) treats that exact position as
    /// hidden.
    /// </summary>
    GameObject m_kWarningPanel;
    /// <summary>
    /// Scratch vector shared by many methods. Each user writes all three components before
    /// assigning it. Vector3 is a value type, so each transform keeps its own copy and later
    /// overwrites do not move objects that were already placed.
    /// </summary>
    Vector3 m_kPos;
    /// <summary>
    /// Open modal popups keyed by PopupType, so at most one entry per type. AddPopupPanel creates
    /// the dictionary on first use and RemovePopupPanel sets it back to null when it empties, so
    /// every reader checks for null first.
    /// </summary>
    Dictionary<PopupType, PopupPanel> m_kPopupPanels;
    /// <summary>
    /// Gate read by the ShowAttributeWarning coroutine after each wait. Clearing it makes a running
    /// sequence skip its remaining texts even if the coroutine itself keeps going.
    /// </summary>
    bool isShowAttributeWarning;
    /// <summary>
    /// Single GVG loading panel; CreateGVGLoadingPanel does nothing while this is non-null.
    /// </summary>
    GameObject GVGLoadingPanel;
    /// <summary>
    /// Depth given to the next popup after it is incremented. AddPopupPanel and RemovePopupPanel
    /// step it back down, clamped at MIN_PROMPT_PANEL_DEPTH. Example: two popups get 80 and 81;
    /// removing one leaves the counter at 80, so the next popup gets 81 again.
    /// </summary>
    int m_iPopupDepth = MIN_PROMPT_PANEL_DEPTH;
    /// <summary>
    /// Three-slot stack of floating text lines: index 2 is the newest, 1 the one before, 0 the
    /// oldest. ShowTextWarning shifts entries toward index 0 and destroys whatever is in slot 0, so
    /// at most three lines exist at once.
    /// </summary>
    GameObject[] m_kTextWarnings = new GameObject[3];

    public UIPrompt()
    {
    }

    /// <summary>
    /// Registration comes first so anything reached through UI.PromptUI during creation already
    /// sees this instance. The warning panel must exist before ShowWarning or HideWarning is
    /// called, because both read m_kWarningPanel without a null check.
    /// </summary>
    void Awake()
    {       
        UI.PromptUI = this;
        CreateMarquee();
        CreateWarning();
    }

    /// <summary>
    /// Advances the public tip queue once per physics step, so the pace follows the fixed timestep
    /// rather than the render frame rate.
    /// </summary>
    void FixedUpdate()
    {
        PublicTipPanel.PlayTipsInfo();
    }

    /// <summary>
    /// Invoke looks up the method by its string name after 2 seconds, so renaming ShowNewItems
    /// breaks this call silently.
    /// </summary>
    public void DelayShowNewItems()
    {
        Invoke("ShowNewItems", 2);
    }

    /// <summary>
    /// Shows one toast per rewarded item from the last stored reward answer. Equipment entries come
    /// first, then other items, and each accepted toast is delayed 1.6 seconds more than the one
    /// before.
    /// </summary>
    public void ShowNewItems()
    {
        cs_get_reward_answer msgGetRewardAnswer = Game.PlayerData.m_GetRewardAnswer;
        // A nonzero error code means the reward request failed, so nothing is shown.
        if( msgGetRewardAnswer.m_i32ErrorCode!=0 )
        {
            return;
        }

        cs_table table = dbc.m_Table;
        int iIdx = 0;
        uint uiItemId;
        uint uiItemNum;
        int i32ItemIdx;
        int i32EquipType;
        // Walks both arrays as one sequence. Example: equipment IDs [A, B] and other IDs [C] with
        // counts [5] give iCount 3; i = 0 and 1 read equipment, and i = 2 maps to other index 2 -
        // 2 = 0 with quantity 5.
        int iCount = msgGetRewardAnswer.m_puiEquipID.Length+msgGetRewardAnswer.m_puiOtherID.Length;
        for( int i=0; i<iCount; i++ )
        {
            // Equipment always shows a quantity of 1 and carries its package index from
            // m_piEquipIndex, which is assumed to be at least as long as m_puiEquipID.
            if( i < msgGetRewardAnswer.m_puiEquipID.Length )
            {
                uiItemId = msgGetRewardAnswer.m_puiEquipID[i];
                uiItemNum = 1;
                i32ItemIdx = msgGetRewardAnswer.m_piEquipIndex[i];
            }
            else
            {
                uiItemId = msgGetRewardAnswer.m_puiOtherID[i-msgGetRewardAnswer.m_puiEquipID.Length];
                uiItemNum = (uint)msgGetRewardAnswer.m_piOtherCount[i-msgGetRewardAnswer.m_puiEquipID.Length];
                i32ItemIdx = -1;
            }

            // The ID is unsigned, so this check only skips the ID 0.
            if (uiItemId <= 0)
            {
                continue;
            }

            // For main-task rewards, equipment whose type falls in the enum range WEAPON through
            // RING gets no toast, so main-task gear does not produce a pop-up.
            if (msgGetRewardAnswer.m_u32RewardType == ZM_GET_REWARD_TYPE.MAIN_TASK)
            {
                i32EquipType = (int)table.GetEquipType(uiItemId);
                if (i32EquipType >= (int)ZM_EQUIP_TYPE.WEAPON && i32EquipType <= (int)ZM_EQUIP_TYPE.RING)
                {
                    continue;
                }
            }

            // iIdx only advances when a toast was actually scheduled. Example: items X (fashion),
            // Y, Z give delays of 0 for Y and 1.6 s for Z, with no gap left for X.
            if (ShowNewItem(uiItemId,i32ItemIdx,uiItemNum,1.6f*iIdx)) 
            {
                iIdx++;
            }
        }
    }

    /// <summary>
    /// Returns false and shows nothing for fashion items. Otherwise it schedules or shows the toast
    /// and returns true, which ShowNewItems uses to space later toasts.
    /// </summary>
    public bool ShowNewItem(uint itemID,int itemIndex,uint itemNum,float delay = 0)
    {
        if (Game.PlayerData.GetItemType(itemID) == ZM_ITEM_TYPE.FASHION)
        {
            return false;
        }

        // A positive delay defers creation through a coroutine on this component, so disabling or
        // destroying this object before the delay ends also drops the toast.
        if (delay>0)
        {
            StartCoroutine(DelayCreateNewItemTips(delay, itemID, itemIndex,itemNum));
        }
        else
        {
            // With three arguments the compiler prefers the private three-parameter overload,
            // because this public one would need its default parameter filled in. This line
            // therefore instantiates the toast directly and does not recurse.
            ShowNewItem(itemID, itemIndex,itemNum);
        }
        return true;
    }

    /// <summary>
    /// Waits the given seconds and then creates the toast with the values captured when the
    /// coroutine started.
    /// </summary>
    IEnumerator DelayCreateNewItemTips(float delay, uint itemID, int itemIndex,uint itemNum)
    {
        yield return new WaitForSeconds(delay);
        ShowNewItem(itemID, itemIndex, itemNum);
    }

    /// <summary>
    /// Loads the toast prefab from the UI asset bundle, instantiates it under this object at local
    /// origin with unit scale, and hands the item data to its GetNewItemTips component.
    /// </summary>
    void ShowNewItem(uint itemID, int itemIndex, uint itemNum)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/ChildPopPanel/", "GetNewItemTips"));
        // Reparenting keeps world position, so the local position and scale are reset afterward to
        // centre the toast under this object.
        obj.transform.parent = this.transform;
        m_kPos.x = 0.0f;
        m_kPos.y = 0.0f;
        m_kPos.z = 0.0f;
        obj.transform.localPosition = m_kPos;
        m_kPos.x = 1.0f;
        m_kPos.y = 1.0f;
        m_kPos.z = 1.0f;
        obj.transform.localScale = m_kPos;

        obj.GetComponent<GetNewItemTips>().Show(itemID, itemIndex, itemNum);
    }

    /// <summary>
    /// Creates a fresh backpack-full panel on every call, with no check for one already open.
    /// </summary>
    public void ShowBackpackFullPanel(string parameter)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/ChildPopPanel/", "BackpackFullPanel"));
        // Renamed so the instance does not carry Unity's "(Clone)" suffix.
        obj.name = "BackpackFullPanel";
        obj.transform.parent = this.transform;
        m_kPos.x = 0.0f;
        m_kPos.y = 0.0f;
        m_kPos.z = 0.0f;
        obj.transform.localPosition = m_kPos;
        m_kPos.x = 1.0f;
        m_kPos.y = 1.0f;
        m_kPos.z = 1.0f;
        obj.transform.localScale = m_kPos;
    }

    /// <summary>
    /// Maps a numeric warning type to a tips-table ID. For some types it also puts a value in front
    /// of the text, taken from server configuration, horse data or city-table progress. The
    /// combined string is passed to ShowWarning(string).
    /// </summary>
    public void ShowWarning(int type)
    {
        // An unmatched type leaves the ID at 0 and the prefix empty, so the tips-table entry for 0
        // is what gets looked up.
        uint id = 0;
        string data = string.Empty;
        switch (type)
        {
        case 1:
            id = 25;
            break;
        case 2:
            id = 26;
            break;
        case 3:
            id = 27;
            // Types that set data get their number written directly in front of the tip text with
            // no separator. Example: type 3 with m_i32OpenEquipEnvolution = 20 produces "20"
            // followed by the name of tip 27.
            data = Game.PlayerData.m_csServerConfig.m_i32OpenEquipEnvolution.ToString();
            break;
        case 4:
            id = 28;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenEquipLevelup.ToString();
            break;
        case 5:
            id = 30;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenFregment.ToString();
            break;
        case 6:
            id = 31;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenEquipDecompose.ToString();
            break;
        case 7:
            id = 32;
            break;
        case 8:
            id = 33;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenHorse.ToString();
            break;
        case 9:
            id = 34;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenHorseSkillLevelup.ToString();
            break;
        case 10:
            id = 35;
            break;
        case 11:
            id = 36;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenHorseGradLevelup.ToString();
            break;
        case 12:
            id = 37;
            // The only case that reads horse data instead of server configuration for its prefix.
            data = Game.PlayerData.m_csHorse.m_i32RequestRoleLevel.ToString();
            break;
        case 13:
            id = 38;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenFriend.ToString();
            break;
        case 14:
            id = 39;
            break;
        case 15:
            id = 40;
            // The enum is cast to int and then to uint to match the table method's parameter type.
            data = dbc.m_CityTabel.GetFunctionQuestProgress((uint)(int)ZM_OPEN_SYSTEM.GuildDonate).ToString();
            break;
        case 16:
            id = 41;
            break;
        case 17:
            id = 46;
            break;
        case 18:
            id = 47;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenElite.ToString();
            break;
        case 19:
            id = 48;
            break;
        case 20:
            id = 49;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenSearch.ToString();
            break;
        case 21:
            id = 50;
            break;
        case 22:
            id = 52;
            break;
        case 23:
            id = 51;
            data = Game.PlayerData.m_csServerConfig.m_i32OpenGod.ToString();
            break;
        case 24:
            id = 55;
            break;
        case 25:
            id = 56;
            break;
        case 26:
            id = 57;
            break;
        case 27:
            id = 58;
            break;
        case 28:
            id = 59;
            break;
        case 29:
            id = 60;
            break;
        case 30:
            id = 61;
            break;
        case 31:
            id = 62;
            break;
        case 32:
            id = 29;
            break;
        case 33:
            id = 68;
            break;
        case 34:
            id = 66;
            break;
        case 35:
            id = 67;
            break;
        case 36:
            id = 64;
            break;
        case 37:
            id = 65;
            break;
        case 38:
            id = 70;
            break;
        default:
            break;
        }

        // The prefix from the switch and the table text are joined here, so an empty table result
        // still leaves the number as the warning text.
        data += dbc.m_Table.GetTipsInfoName(id);
        ShowWarning(data);
    }

    /// <summary>
    /// Builds the warning strip once and parks it at the hidden position, so the first
    /// ShowWarning(string) sees it as hidden.
    /// </summary>
    void CreateWarning()
    {
        // The prefab's name is overwritten so the instance is simply "WarningPanel".
        m_kWarningPanel = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/ChildPopPanel/", "PanelWarning"));
        m_kWarningPanel.name = "WarningPanel";
        m_kWarningPanel.transform.parent = this.transform;
        // These coordinates must match HideWarning and the comparison in ShowWarning(string); if
        // any one changes, the hidden-state test stops matching.
        m_kPos.x = 10000.0f;
        m_kPos.y = 10000.0f;
        m_kPos.z = 0.0f;
        m_kWarningPanel.transform.localPosition = m_kPos;
        m_kPos.x = 0.0f;
        m_kPos.y = 0.0f;
        m_kPos.z = 1.0f;
        m_kWarningPanel.transform.localScale = m_kPos;
    }

    /// <summary>
    /// Null or empty text is ignored. The panel's PanelWarning component is told to show the text
    /// only when the strip is hidden or currently holds different text, so repeating the same
    /// warning while it is visible does not restart it.
    /// </summary>
    public void ShowWarning(string szWarning)
    {
        if (string.IsNullOrEmpty(szWarning) == false)
        {
            // m_kPos is loaded with the hidden position only as a comparison value; nothing is
            // moved here.
            m_kPos.x = 10000.0f;
            m_kPos.y = 10000.0f;
            m_kPos.z = 0.0f;
            PanelWarning p_Warning = m_kWarningPanel.GetComponent<PanelWarning>();
            // Vector3 equality in Unity is approximate, but the parked position is set exactly, so
            // an unmoved panel compares equal.
            if (m_kWarningPanel.transform.localPosition == m_kPos || p_Warning.WarningText != szWarning)
            {
                p_Warning.ShowWarning(szWarning);
            }
        }
    }

    /// <summary>
    /// Hides the strip by moving it back to the parked position that ShowWarning(string) recognizes
    /// as hidden.
    /// </summary>
    public void HideWarning()
    {
        m_kPos.x = 10000.0f;
        m_kPos.y = 10000.0f;
        m_kPos.z = 0.0f;
        m_kWarningPanel.transform.localPosition = m_kPos;
    }

    void DestroyWarning()
    {
        GameUITool.DestroyImmediate(m_kWarningPanel);
        m_kWarningPanel = null;
    }

    /// <summary>
    /// Plays the "DemonBefall" sound and spawns the matching animation prefab as a child, with a
    /// new instance on each call.
    /// </summary>
    public void DemonBefall()
    {
        UI.PlaySound("DemonBefall");
        // Instantiate places the clone at this object's world position and rotation, then the
        // parent and local values below recentre it.
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Demon/", "DemonBefall"), transform.position, transform.rotation);
        obj.transform.parent = this.transform;
        m_kPos.x = 0.0f;
        m_kPos.y = 0.0f;
        m_kPos.z = 0.0f;
        obj.transform.localPosition = m_kPos;
        m_kPos.x = 1.0f;
        m_kPos.y = 1.0f;
        m_kPos.z = 1.0f;
        obj.transform.localScale = m_kPos;
    }

    /// <summary>
    /// Formats a GVG event message from the tips text for eType and shows it as a floating text
    /// line with timeSpan 2. Types not listed produce nothing.
    /// </summary>
    public void ShowGVGWarning(ZM_TIPS_INFO eType, string kName)
    {		
		// Positions for ShowTextWarning: entry 0 is where the middle line starts its rise, entry 1
		// where the previous newest line starts, and entry 2 where the new line appears. The last
		// two are equal, so the previous newest line starts rising from where it was created.
		Vector3[] posArray = new Vector3[3];
		posArray[0] = new Vector3(0, 80, 0);
		posArray[1] = new Vector3(0, 50, 0);
		posArray[2] = new Vector3(0, 50, 0);
        switch (eType)
        {
			case ZM_TIPS_INFO.GVG_OUR_SIDE_OCCUPYING:  
				// Whole text uses the NGUI [ffff00] color tag. The name is inserted by
				// ConvertString.Replace inside its own color tag, closed by [-]; our side and
				// enemy side use different tags.
				ShowTextWarning("[ffff00]" + ConvertString.Replace(Game.CSStart.GetTipsInfo(eType), "[00ffff]" + kName + "[-]"), posArray, 2);
				break;
			case ZM_TIPS_INFO.GVG_ENEMY_SIDE_OCCUPYING:
				ShowTextWarning("[ffff00]" + ConvertString.Replace(Game.CSStart.GetTipsInfo(eType), "[ff0000]" + kName + "[-]"), posArray, 2);
				break;
			case ZM_TIPS_INFO.GVG_OUR_SIDE_OCCUPIED:
				ShowTextWarning("[ffff00]" + ConvertString.Replace(Game.CSStart.GetTipsInfo(eType), "[00ffff]" + kName + "[-]"), posArray, 2);
				break;
			case ZM_TIPS_INFO.GVG_SELF_OCCUPIED:
				// Self-occupied has no name to insert, so only the outer color tag is added.
				ShowTextWarning("[ffff00]" + Game.CSStart.GetTipsInfo(eType), posArray, 2);
				break;
			case ZM_TIPS_INFO.GVG_ENEMY_SIDE_OCCUPIED:
				ShowTextWarning("[ffff00]" + ConvertString.Replace(Game.CSStart.GetTipsInfo(eType), "[ff0000]" + kName + "[-]"), posArray, 2);
				break;
			case ZM_TIPS_INFO.GVG_OUR_SIDE_OCCUPIED_NEAR_END:
				// The near-end messages insert the name with no color tag of its own, so it keeps
				// the outer color.
				ShowTextWarning("[ffff00]" + ConvertString.Replace(Game.CSStart.GetTipsInfo(eType), kName), posArray, 2);
				break;
			case ZM_TIPS_INFO.GVG_ENEMY_SIDE_OCCUPIED_NEAR_END:
				ShowTextWarning("[ffff00]" + ConvertString.Replace(Game.CSStart.GetTipsInfo(eType), kName), posArray, 2);
				break;
			case ZM_TIPS_INFO.GVG_NEAR_END:
				ShowTextWarning("[ffff00]" + ConvertString.Replace(Game.CSStart.GetTipsInfo(eType), kName), posArray, 2);
				break;
        }
    }

    /// <summary>
    /// Destroys every floating text line immediately, empties the slots and clears the gate flag,
    /// so a sequence still in its waits adds nothing more.
    /// </summary>
    public void DestoryAttributeWarning()
    {
        for (int i = 0; i < m_kTextWarnings.Length; i++)
        {
            if (m_kTextWarnings[i] != null)
            {
                GameUITool.DestroyImmediate(m_kTextWarnings[i]);
                m_kTextWarnings[i] = null;
            }
        }
        isShowAttributeWarning = false;
        // The string form of StopCoroutine refers to a coroutine by method name.
        StopCoroutine("ShowAttributeWarning");
    }

    /// <summary>
    /// Clears any floating lines still on screen, then starts a timed sequence that shows each
    /// string as its own line.
    /// </summary>
    public void ShowAsyncAttributeWarning(string[] strArray, Vector3 textPos)
    {
        for (int i = 0; i < m_kTextWarnings.Length; i++)
        {
            if (m_kTextWarnings[i] != null)
            {
                GameUITool.DestroyImmediate(m_kTextWarnings[i]);
                m_kTextWarnings[i] = null;
            }
        }

        // The flag is set before the coroutine starts, because the coroutine checks it after every
        // wait.
        isShowAttributeWarning = true;
        StartCoroutine(ShowAttributeWarning(strArray, textPos));
    }

   /// <summary>
   /// Shows one line per string, each 0.2 seconds after the previous. Example: three strings appear
   /// at 0.2, 0.4 and 0.6 seconds. Null or empty input ends at once.
   /// </summary>
   IEnumerator ShowAttributeWarning(string[] kWarningText,Vector3 textPos)
   {
       if (kWarningText != null && kWarningText.Length > 0)
       {
           for (int i = 0; i < kWarningText.Length;i++ )
           {
               // The wait comes before each line, so even the first one is delayed 0.2 seconds.
               yield return new WaitForSeconds(0.2f);

               // Checked after the wait, so DestoryAttributeWarning during any pause suppresses
               // all remaining lines.
               if (isShowAttributeWarning)
               {
                   m_kPos.x = textPos.x;
                   m_kPos.y = textPos.y;
                   m_kPos.z = textPos.z;

                   // With textPos y = 100, the new line appears at 100, the previous one rises
                   // from 100 to 130, and the one before rises from 130 to 160 (each target is the
                   // start plus 30 on y).
                   Vector3[] vec3Array = new Vector3[3];
                   vec3Array[0] = new Vector3(m_kPos.x, m_kPos.y + 30, m_kPos.z);
                   vec3Array[1] = m_kPos;
                   vec3Array[2] = m_kPos;
                   // A timeSpan of 0 is passed here, while GVG messages pass 2.
                   ShowTextWarning(kWarningText[i], vec3Array, 0);
               }
           }
       }
   }

    /// <summary>
    /// 武将装备，找出属性有变化的，显示它们
    /// </summary>
    /// <param name="preAttrInfo">武将装备变化前的属性数据</param>
    /// <param name="pos">载体创建的位置</param>
    public void ShowEquipAttrEmission(cs_equip_panel preAttrInfo, Vector3 pos)
    {
        // Compares the stored equipment panel stats before a change with the current ones and
        // shows a green "+n" line for each stat that rose. Decreases and unchanged stats are
        // skipped. A null previous snapshot shows nothing.
        if (preAttrInfo == null) return;

        // The current values come from player data at call time, so this must run after that data
        // has been updated.
        cs_equip_panel attrInfo = Game.PlayerData.GetEquipPanel();
        List<string> changedAttrList = new List<string>();
        // Each stat uses a fixed index into the table's attribute-name list for its label.
        // Example: HP 1000 before and 1200 now adds "[00ff00]<name> + 200[-]".
        if( attrInfo.m_i32HP>preAttrInfo.m_i32HP )
        {
            changedAttrList.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(3) + " + " + (attrInfo.m_i32HP - preAttrInfo.m_i32HP) + "[-]");
        }

        if (attrInfo.m_i32DamageMin > preAttrInfo.m_i32DamageMin)
        {
            changedAttrList.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(0) + " + " + (attrInfo.m_i32DamageMin - preAttrInfo.m_i32DamageMin) + "[-]");
        }

        if (attrInfo.m_i32DamageMax > preAttrInfo.m_i32DamageMax)
        {
            changedAttrList.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(1) + " + " + (attrInfo.m_i32DamageMax - preAttrInfo.m_i32DamageMax) + "[-]");
        }

        if (attrInfo.m_i32Defense > preAttrInfo.m_i32Defense)
        {
            changedAttrList.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(2) + " + " + (attrInfo.m_i32Defense - preAttrInfo.m_i32Defense) + "[-]");
        }

        if (attrInfo.m_i32HitLevel > preAttrInfo.m_i32HitLevel)
        {
            changedAttrList.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(6) + " + " + (attrInfo.m_i32HitLevel - preAttrInfo.m_i32HitLevel) + "[-]");
        }

        if (attrInfo.m_i32DodgeLevel > preAttrInfo.m_i32DodgeLevel)
        {
            changedAttrList.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(5) + " + " + (attrInfo.m_i32DodgeLevel - preAttrInfo.m_i32DodgeLevel) + "[-]");
        }

        if (attrInfo.m_i32CriLevel > preAttrInfo.m_i32CriLevel)
        {
            changedAttrList.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(4) + " + " + (attrInfo.m_i32CriLevel - preAttrInfo.m_i32CriLevel) + "[-]");
        }

        if (attrInfo.m_i32CriDamage > preAttrInfo.m_i32CriDamage)
        {
            changedAttrList.Add("[00ff00]" + dbc.m_Table.GetNameBattleAttrAreaName(7) + " + " + (attrInfo.m_i32CriDamage - preAttrInfo.m_i32CriDamage) + "[-]");
        }

        // Nothing is started when no stat rose, so lines from an earlier sequence stay untouched.
        if (changedAttrList.Count > 0)
        {
            // Goes through UI.PromptUI, which Awake sets to this instance.
            UI.PromptUI.ShowAsyncAttributeWarning(changedAttrList.ToArray(), pos);
        }
    }

    /// <summary>
    /// 武将装备，找出属性有变化的，显示它们
    /// </summary>
    /// <param name="preAttrInfo">武将装备变化前的属性数据</param>
    /// <param name="pos">载体创建的位置</param>
    public void ShowEquipAttrEmission(int[] preAttrInfo, int[] curAttrInfo, Vector3 pos)
    {
        // Array form of the stat comparison: index i in both arrays is the attribute ID used for
        // the label. Either array being null shows nothing.
        if (preAttrInfo == null || curAttrInfo == null) return;

        cs_table table = dbc.m_Table;
        List<string> changedAttrList = new List<string>();
        // Stops at the shorter array and never past BATTLE_ATTR_AREA.MAX, which is included.
        // Example: pre [10, 5] and cur [12, 5] produce one line for index 0 with "+ 2".
        for (int i = 0; i < preAttrInfo.Length && i < curAttrInfo.Length && i <= (int)BATTLE_ATTR_AREA.MAX; i++)
        {
            if (curAttrInfo[i] > preAttrInfo[i])
            {
                // Attributes the table marks as probabilities (flag 1) get a "%" before the
                // closing color tag, for example "+ 3%".
                changedAttrList.Add("[00ff00]" + table.GetNameBattleAttrAreaName((uint)i) + " + " + (curAttrInfo[i] - preAttrInfo[i]) + (table.GetNameBattleAttrIsProb((uint)i) == 1 ? "%[-]" : "[-]"));
            }
        }

        if (changedAttrList.Count > 0)
        {
            UI.PromptUI.ShowAsyncAttributeWarning(changedAttrList.ToArray(), pos);
        }
    }

    /// <summary>
    /// Pushes a new floating text line onto the three-slot stack. The oldest line is destroyed, the
    /// other two are re-tweened upward by 30 on y from their given start positions, and the new
    /// line is created at pos[2]. pos must hold at least three entries.
    /// </summary>
    public void ShowTextWarning(string kWarning,Vector3[] pos,float timeSpan)
    {
        // Slot 0 is emptied first so the line from slot 1 can move into it.
        if( m_kTextWarnings[0] != null )
        {
            GameUITool.Destroy(m_kTextWarnings[0]);
            m_kTextWarnings[0] = null;
        }

        TweenPosition twPos = null;
        // The previous middle line tweens from pos[0] to pos[0] plus 30 on y and becomes the
        // oldest. PlayForward restarts the tween with the new endpoints.
        if( m_kTextWarnings[1] != null )
        {
            twPos = m_kTextWarnings[1].GetComponent<TweenPosition>();
            twPos.from = pos[0];
            m_kPos.x = pos[0].x; m_kPos.y = pos[0].y + 30; m_kPos.z = pos[0].z;
            twPos.to = m_kPos;
            twPos.PlayForward();

            m_kTextWarnings[0] = m_kTextWarnings[1];
            m_kTextWarnings[1] = null;
        }

        // The previous newest line tweens from pos[1] to 30 above it and becomes the middle line.
        if( m_kTextWarnings[2] != null )
        {
            twPos = m_kTextWarnings[2].GetComponent<TweenPosition>();
            twPos.from = pos[1];
            m_kPos.x = pos[1].x; m_kPos.y = pos[1].y + 30; m_kPos.z = pos[1].z;
            twPos.to = m_kPos;
            twPos.PlayForward();

            m_kTextWarnings[1] = m_kTextWarnings[2];
            m_kTextWarnings[2] = null;
        }

        // The new line is created at this object's world transform and then set to pos[2] in local
        // space after parenting.
        m_kTextWarnings[2] = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "TextWarningPanel"), transform.position, transform.rotation);
		m_kTextWarnings[2].transform.parent = this.transform;
		m_kTextWarnings[2].transform.localPosition = pos[2];
        m_kTextWarnings[2].transform.localScale = Vector3.one;
        // The text and timeSpan go to the panel's own component, which handles how the line is
        // shown.
        m_kTextWarnings[2].GetComponent<TextWarningPanel>().Init(kWarning, timeSpan);
    }

    //创建面板
    public PopupPanel ShowPopupPanel(string szTitle, string szContent, Callback dConfirmFun, Callback dCancelFun, string szLeftBtnName, string szRightBtnName, UIWidget.Pivot ePivot)
    {
        // Core popup builder: instantiates the PopupPanel prefab under this object at local origin
        // with unit scale, raises the shared depth so the newest popup draws on top, and
        // initializes it with one-element title and content arrays. It does not register the
        // panel; the PopupType overloads do that through AddPopupPanel.
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "PopupPanel"));
        obj.name = "PopupPanel";
		obj.transform.parent = this.transform;
		m_kPos.x = 0.0f;
		m_kPos.y = 0.0f;
		m_kPos.z = 0.0f;
		obj.transform.localPosition = m_kPos;
		m_kPos.x = 1.0f;
		m_kPos.y = 1.0f;
		m_kPos.z = 1.0f;
		obj.transform.localScale = m_kPos;

        // Incremented before use, so popups opened one after another get strictly rising depths
        // starting at 80.
        m_iPopupDepth++;
        obj.GetComponent<UIPanel>().depth = m_iPopupDepth;
        PopupPanel p_Popup = obj.GetComponent<PopupPanel>();
        // Single strings are wrapped in one-element arrays, because PopupPanel.Init takes arrays
        // for paged content such as login notices.
        p_Popup.Init(new string[] { szTitle }, new string[] { szContent }, dConfirmFun, dCancelFun, szLeftBtnName, szRightBtnName, ePivot);
        return p_Popup;
    }

    //创建面板
    public PopupPanel ShowPopupPanel(string title, string content, Callback confirmFun, Callback cancelFun = null, string leftBtnName = null, string rightBtnName = null, int leftBtnCD = 0, int rightBtnCD = 0, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
    {
        // Same building steps as the overload above, with optional cancel callback, button names
        // and per-button cooldown values, and a centred pivot by default.
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "PopupPanel"));
        obj.name = "PopupPanel";
        obj.transform.parent = this.transform;
        m_kPos.x = 0.0f;
        m_kPos.y = 0.0f;
        m_kPos.z = 0.0f;
        obj.transform.localPosition = m_kPos;
        m_kPos.x = 1.0f;
        m_kPos.y = 1.0f;
        m_kPos.z = 1.0f;
        obj.transform.localScale = m_kPos;

        m_iPopupDepth++;
        obj.GetComponent<UIPanel>().depth = m_iPopupDepth;
        PopupPanel popupPanel = obj.GetComponent<PopupPanel>();
        // The cooldowns are passed as given; with the defaults both are 0.
        popupPanel.Init(new string[] { title }, new string[] { content }, confirmFun, cancelFun, leftBtnName, rightBtnName, leftBtnCD, rightBtnCD, pivot);
        return popupPanel;
    }

    /// <summary>
    /// Array variant used for multi-page content. The arrays are passed through unchanged, so
    /// titles and contents are expected to line up by index.
    /// </summary>
    public PopupPanel ShowPopupPanel(string[] titles, string[] contents, Callback dConfirmFun, Callback dCancelFun, string szLeftBtnName, string szRightBtnName, UIWidget.Pivot ePivot)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "PopupPanel"));
        obj.name = "PopupPanel";
        obj.transform.parent = this.transform;
        m_kPos.x = 0.0f;
        m_kPos.y = 0.0f;
        m_kPos.z = 0.0f;
        obj.transform.localPosition = m_kPos;
        m_kPos.x = 1.0f;
        m_kPos.y = 1.0f;
        m_kPos.z = 1.0f;
        obj.transform.localScale = m_kPos;

        // Shares the same depth counter as the single-string builders.
        m_iPopupDepth++;
        obj.GetComponent<UIPanel>().depth = m_iPopupDepth;
        PopupPanel p_Popup = obj.GetComponent<PopupPanel>();
        p_Popup.Init(titles, contents, dConfirmFun, dCancelFun, szLeftBtnName, szRightBtnName, ePivot);
        return p_Popup;
    }

    //创建面板
    public PopupPanel ShowPopupPanel(PopupType ePopupType, Callback dFun)
    {
        // Builds typed popups that take a caller callback. Most cases show a cost or status
        // message and, on confirm, recheck the player's currency before calling dFun; a shortfall
        // opens the GOLD_INGOT_LACK popup instead. Unhandled types return null, and AddPopupPanel
        // ignores null.
        PopupPanel popupPanel = null;
        string szTitle = string.Empty;
        string szContent = string.Empty;
        string szLeftBtnName = string.Empty;

        cs_table table = dbc.m_Table;

        // Records which button role the left button got while the content was built. The confirm
        // lambda switches on it, so a "close" setup (left as none) matches no case and the button
        // does nothing more.
        PopupPanelTextType cbPopupType = PopupPanelTextType.none;
        switch (ePopupType)
        {
            case PopupType.EQUIP_LOTTERY:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.shop_equip_lottery);

                // Three-way choice: purchases left today get a confirm button with price and
                // remaining count; otherwise a player below the top VIP row is pointed to
                // recharge; otherwise the text tells them to return tomorrow.
                if (Game.PlayerData.GetPurchasePanel().m_i32EquipNum > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.shop_equip_lottery_cost_tips, Game.PlayerData.GetPurchasePanel().m_i32EquipRmb.ToString(), Game.PlayerData.GetPurchasePanel().m_i32EquipNum.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.shop_equip_lottery_upgrade_vip);
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.shop_equip_lottery_come_tomorrow);
                }

                // Seven arguments ending in a pivot match only the first core overload, because an
                // enum does not convert implicitly to the int cooldown parameter of the other.
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("vip_prerogative");
                            break;
                        case PopupPanelTextType.common_confirm:
                            // The price is read again at click time, so a balance or price change
                            // while the popup is open is taken into account.
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32EquipRmb)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else if (dFun != null)
                            {
                                dFun();
                            }
                            break;
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
            } break;
            // Cost confirmation for refreshing the lottery batch. The right button name is null,
            // leaving its label to PopupPanel.Init.
            case PopupType.EQUIP_LOTTERY_CHANGE_BATCH:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.shop_equip_lottery_change_batch);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.shop_equip_lottery_change_cost_tips, Game.PlayerData.GetPurchasePanel().m_i32RefreshEquipRmb.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32RefreshEquipRmb)
                    {
                        ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                    }
                    else if (dFun != null)
                    {
                        dFun();
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // No popup is built for this type, so null is returned.
            case PopupType.EQUIP_DEPART:
                break;
            // Same confirm pattern, priced from the server configuration rather than the purchase
            // panel.
            case PopupType.FightEvilAgain:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.goddess_fight_again);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.goddess_fight_again_cost_tips, Game.PlayerData.m_csServerConfig.m_i32GuildGodFightAgainRmb.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (Game.PlayerData.m_i32RMB < Game.PlayerData.m_csServerConfig.m_i32GuildGodFightAgainRmb)
                    {
                        ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                    }
                    else if (dFun != null)
                    {
                        dFun();
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Same three-way layout and click handling as EQUIP_LOTTERY, using the Fabao count and
            // price fields.
            case PopupType.SoulSacrificeAll:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.sacrifice_sacrifice_all);

                if (Game.PlayerData.GetPurchasePanel().m_i32FabaoNum > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.sacrifice_sacrifice_cost_tips, Game.PlayerData.GetPurchasePanel().m_i32FabaoRmb.ToString(), Game.PlayerData.GetPurchasePanel().m_i32FabaoNum.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.sacrifice_sacrifice_upgrade_vip);
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.sacrifice_sacrifice_come_tomorrow);
                }

                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("vip_prerogative");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32FabaoRmb)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else if (dFun != null)
                            {
                                dFun();
                            }
                            break;
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
            } break;
            // Plain confirmation with no cost check: confirm just calls dFun if one was given.
            case PopupType.EquipHasInlayRunestone:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.warm_prompt);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.warm_prompt_tips);
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (dFun != null)
                    {
                        dFun();
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Content shows the mop-up price and the VIP level that makes mop-up free, read from
            // the VIP prerogative table.
            case PopupType.INSTANCE_MOP_UP_CONSUME:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.carbon_copy_mop_up);
                int iLevel = Game.PlayerData.VipPrerogative.GetOpenLevel(VIPPrerogativeDesc.FreeMopUpInstanceOpenLevel);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.carbon_copy_mop_up_consume_tips, Game.PlayerData.m_csServerConfig.m_u16MopUpInstanceConsumeRmb.ToString(), iLevel.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (Game.PlayerData.m_i32RMB < Game.PlayerData.m_csServerConfig.m_u16MopUpInstanceConsumeRmb)
                    {
                        UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                    }
                    else
                    {
                        // dFun runs before the battle request, so anything it changes is already
                        // in place when the request is sent.
                        if (dFun != null)
                        {
                            dFun();
                        }

                        // Battle type decides the final request argument: 0 for NORMAL, 1 for
                        // ELITE. Other types send no request, and only dFun runs.
                        if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.NORMAL)
                        {
                            Game.NetworkRequest.RequestBattleSmallCopy(true, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex, 0, string.Empty);
                        }
                        else if (Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE)
                        {
                            Game.NetworkRequest.RequestBattleSmallCopy(true, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex, 1, string.Empty);
                        }
                    }
                }, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel), UIWidget.Pivot.Center);
            } break;
            case PopupType.EquipFullLevelGotoEvolve:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_36);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_37);
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (dFun != null)
                    {
                        dFun();
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Reads the last stored decompose answer, so this must be shown after that answer has
            // arrived. The fragment name is preceded by the color string for its table color.
            case PopupType.EQUIP_DECOMPOSE_SUCC:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.equip_decompose_success);
                cs_equip_decompose_answer decomposeAnswer = Game.PlayerData.m_EquipDecomposeAnswer;
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.equip_decompose_success_consume_tps,
                    decomposeAnswer.m_i32FragmentNum.ToString(),
                    StringColor.GetEquipColor((int)table.GetEquipFragmentColor((uint)decomposeAnswer.m_i32FragmentType)) + table.GetEquipFragmentName((uint)decomposeAnswer.m_i32FragmentType)
                );
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (dFun != null)
                    {
                        dFun();
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            default:
                break;
        }

        // Registers the panel under its type. A null panel from the unhandled cases is skipped.
        AddPopupPanel(ePopupType, popupPanel);
        return popupPanel;
    }

    /// <summary>
    /// Typed popups that need one argument, passed in kList[0]: a name string for the friend-point
    /// and delete-friend cases, a boxed int index for the fashion and party-kick cases, and a boxed
    /// int purchase command for the potion and essence cases.
    /// </summary>
    public PopupPanel ShowPopupPanel(PopupType ePopupType, ArrayList kList)
    {
        PopupPanel popupPanel = null;
        string szTitle = string.Empty;
        string szContent = string.Empty;
        string szLeftBtnName = string.Empty;

        cs_table table = dbc.m_Table;

        PopupPanelTextType cbPopupType = PopupPanelTextType.none;
        switch (ePopupType)
        {
            // Both types share the content and buttons; only the title differs.
            case PopupType.PURCHASE_FRIEND_POINT:
            case PopupType.FRIEND_POINT_LACK:
            {
                string szInvite = string.Empty;
                switch (ePopupType)
                {
                    case PopupType.FRIEND_POINT_LACK:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.friend_point_notenough);
                        break;
                    case PopupType.PURCHASE_FRIEND_POINT:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.invite_drink);
                        break;
                }

                // The as cast yields null if the element is not a string; that value is then used
                // in the text and in the purchase request.
                szInvite = kList[0] as string;
                cs_packet_purchase_info purchaseInfo = Game.PlayerData.GetPurchasePanel();
                if (purchaseInfo.m_i32FriendPointNum > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.invite_drink_tips_title, purchaseInfo.m_i32FriendPointRmb.ToString(), szInvite, purchaseInfo.m_i32FriendPoint.ToString(), purchaseInfo.m_i32FriendPointNum.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.invite_drink_useup_vip);
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.invite_drink_useup_come_tomorrow);
                }
                
                // On confirm this sends the buy request with the invitee name captured when the
                // popup was built, after rechecking the price.
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("vip_prerogative");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32FriendPointRmb)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else
                            {
                                Game.NetworkRequest.RequestBuyFriendJiu(szInvite);
                            }
                            break;
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                // Topnote is set after creation, so this relies on the core builder returning the
                // PopupPanel component.
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_1);
            } break;
            case PopupType.PURCHASE_FASHION:
                {
                    // Unboxing with (int) throws InvalidCastException unless the element is a
                    // boxed int exactly, so callers must pass an int, not a long or enum value.
                    int iIdx = (int)kList[0];
                    // The index selects the fashion package entry. The confirm lambda keeps that
                    // entry and uses its price and its own m_i32Index for the request.
                    cs_package_fashion_base kFashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[iIdx];
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.fashion_buy_new_fashion);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.fashion_buy_new_fashion_tips, kFashion.m_i32BuyRmb.ToString(), dbc.m_Table.GetFashionName(kFashion.m_u32ID));
                    popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                    {
                        if (Game.PlayerData.m_i32RMB < kFashion.m_i32BuyRmb)
                        {
                            ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                        }
                        else
                        {
                            Game.NetworkRequest.RequestOperateFashion(ZM_FASHION_OPERATE_COMMAND.PURCHASE,kFashion.m_i32Index);
                        }
                    }, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel), UIWidget.Pivot.Center);
                }
                break;
            case PopupType.PARTY_KICK_OUT:
                {
                    // The member index is captured by the lambda and written into m_TeamOperate
                    // together with the kick command just before the request, because
                    // RequestTeamOperate takes no arguments.
                    int iMemIdx = (int)kList[0];
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.party_comrade_kick_out);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.party_comrade_kick_out_tips, Game.PlayerData.m_TeamMemberList.m_pMemberList[iMemIdx].m_szName);
                    popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                    {
                        Game.PlayerData.m_TeamOperate.m_i32MemberInx = iMemIdx;
                        Game.PlayerData.m_TeamOperate.m_i32CommandID = (int)emTeamOperateOp.TEAM_OPERATE_KICK;
                        Game.NetworkRequest.RequestTeamOperate();
                    }, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel), UIWidget.Pivot.Center);
                }
                break;
            case PopupType.DELETE_FRIEND:
                {
                    // The friend name is captured and sent with the delete request when confirm is
                    // clicked.
                    string szDelete = kList[0] as string;
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.friend_delete_friend);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.friend_confirm_delete_friend_tips, szDelete);
                    popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                    {
                        Game.NetworkRequest.RequestDelFriendByName(szDelete);
                    }, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel), UIWidget.Pivot.Center);
                }
                break;
            case PopupType.PurchaseExpPotion:
            case PopupType.ExpPotionLack:
            {
                // The boxed int is converted to the purchase command. Subtracting ExpPotion1 gives
                // the index into the parallel potion arrays.
                ZM_PURCHASE_COMMAND potionIndex = (ZM_PURCHASE_COMMAND)(int)kList[0];
                switch (ePopupType)
                {
                    case PopupType.ExpPotionLack:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_6, table.GetEmallItemName((uint)(int)potionIndex));
                        break;
                    case PopupType.PurchaseExpPotion:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_7, table.GetEmallItemName((uint)(int)potionIndex));
                        break;
                }
                
                cs_packet_purchase_info purchaseInfo = Game.PlayerData.GetPurchasePanel();
                // Example: a command equal to ExpPotion1 + 2 reads index 2 of ExpPotionLeftTimes,
                // ExpPotionConsumes and ExpPotionCounts, and table material entry 2.
                if (purchaseInfo.ExpPotionLeftTimes[(int)potionIndex-(int)ZM_PURCHASE_COMMAND.ExpPotion1] > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_2, purchaseInfo.ExpPotionConsumes[(int)potionIndex-(int)ZM_PURCHASE_COMMAND.ExpPotion1].ToString(),purchaseInfo.ExpPotionCounts[(int)potionIndex-(int)ZM_PURCHASE_COMMAND.ExpPotion1].ToString(), table.GetEquipMaterialExp((uint)((int)potionIndex-(int)ZM_PURCHASE_COMMAND.ExpPotion1)).ToString(), table.GetEmallItemName((uint)(int)potionIndex),purchaseInfo.ExpPotionLeftTimes[(int)potionIndex-(int)ZM_PURCHASE_COMMAND.ExpPotion1].ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_3, table.GetEmallItemName((uint)(int)potionIndex));
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_4, table.GetEmallItemName((uint)(int)potionIndex));
                }

                // The lambda uses the purchaseInfo object fetched when the popup was built, not a
                // new GetPurchasePanel call at click time.
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            // Unlike the lottery and sacrifice popups, the recharge path here
                            // opens "recharge" rather than the VIP panel.
                            GameUI.OpenPanel("recharge");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < purchaseInfo.ExpPotionConsumes[(int)potionIndex-(int)ZM_PURCHASE_COMMAND.ExpPotion1])
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else
                            {
                                Game.NetworkRequest.RequestPurchase(potionIndex);
                            }
                            break;
                    }

                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            case PopupType.PurchaseFashionEssence:
            case PopupType.FashionEssenceLack:
            {
                // Same structure as the potion case: the command minus FashionEssence1 indexes the
                // essence price, count and remaining-times arrays.
                ZM_PURCHASE_COMMAND essenceIndex = (ZM_PURCHASE_COMMAND)(int)kList[0];
                switch (ePopupType)
                {
                    case PopupType.FashionEssenceLack:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_6, table.GetEmallItemName((uint)(int)essenceIndex));
                        break;
                    case PopupType.PurchaseFashionEssence:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_7, table.GetEmallItemName((uint)(int)essenceIndex));
                        break;
                }
                
                cs_packet_purchase_info purchaseInfo = Game.PlayerData.GetPurchasePanel();
                // The availability check reads entry 0 of FashionEssenceLeftTimes, while the text
                // and price below read the entry for the given command.
                if (purchaseInfo.FashionEssenceLeftTimes[0] > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_8, purchaseInfo.FashionEssenceConsumes[(int)essenceIndex-(int)ZM_PURCHASE_COMMAND.FashionEssence1].ToString(),purchaseInfo.FashionEssenceCounts[(int)essenceIndex-(int)ZM_PURCHASE_COMMAND.FashionEssence1].ToString(), table.GetEmallItemName((uint)(int)essenceIndex),purchaseInfo.FashionEssenceLeftTimes[(int)essenceIndex-(int)ZM_PURCHASE_COMMAND.FashionEssence1].ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_3, table.GetEmallItemName((uint)(int)essenceIndex));
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_4, table.GetEmallItemName((uint)(int)essenceIndex));
                }

                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("recharge");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < purchaseInfo.FashionEssenceConsumes[(int)essenceIndex-(int)ZM_PURCHASE_COMMAND.FashionEssence1])
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else
                            {
                                Game.NetworkRequest.RequestPurchase(essenceIndex);
                            }
                            break;
                    }

                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            default:
                break;
        }

        // As in the other typed overloads, a null result from an unhandled type is not registered
        // and is returned as null.
        AddPopupPanel(ePopupType, popupPanel);
        return popupPanel;
    }

    /// <summary>
    /// Typed popups that need no extra input: connection problems, exit, currency shortfalls, daily
    /// purchase offers, login notices, caravan, runestone, soul and guild prompts. Each case reads
    /// current player data for its text, and unhandled types return null.
    /// </summary>
    public PopupPanel ShowPopupPanel(PopupType ePopupType)
    {
        PopupPanel popupPanel = null;
        string szTitle = string.Empty;
        string szContent = string.Empty;
        string szLeftBtnName = string.Empty;

        cs_table table = dbc.m_Table;

        PopupPanelTextType cbPopupType = PopupPanelTextType.none;
        switch (ePopupType)
        {
            case PopupType.EXIT_GAME:
                // The exit dialog opens only when none is already registered, so repeated exit
                // requests reuse the open one and return null.
                if (m_kPopupPanels == null || (m_kPopupPanels != null && !m_kPopupPanels.ContainsKey(ePopupType)))
                {
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.exit_game);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.exit_game_confirm_tips);

                    popupPanel = ShowPopupPanel(szTitle, szContent, () => { Utils.GameQuit(); }, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel), UIWidget.Pivot.Center);
                    // Forces a fixed depth of 108 over the value the shared counter assigned,
                    // placing the exit dialog above popups until that counter passes 108.
                    popupPanel.gameObject.GetComponent<UIPanel>().depth = 108;
                }
                break;
            case PopupType.REPEATE_LOGIN:
            case PopupType.CONNECTION_LOST:
            case PopupType.NETWORK_NOT_AVAILABLE:
                // Any wait indicator is removed first, since the connection is no longer being
                // waited on.
                DestroyWaitServerPacket();

                // At most one of the three connection popups exists at a time; while one is
                // registered, further requests of any of the three build nothing and return null.
                if (m_kPopupPanels == null || (m_kPopupPanels != null && !m_kPopupPanels.ContainsKey(PopupType.REPEATE_LOGIN) && !m_kPopupPanels.ContainsKey(PopupType.CONNECTION_LOST) && !m_kPopupPanels.ContainsKey(PopupType.NETWORK_NOT_AVAILABLE)))
                {
                    switch (ePopupType)
                    {
                        case PopupType.REPEATE_LOGIN:
                            szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.repeate_login);
                            szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.repeate_login_tips);
                            break;
                        case PopupType.CONNECTION_LOST:
                            szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_9);
                            szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.connection_lost_tips);
                            break;
                        case PopupType.NETWORK_NOT_AVAILABLE:
                            szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_10);
                            szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.network_not_available_tips);
                            break;
                    }
                    // Confirm reloads the "Login" scene.
                    popupPanel = ShowPopupPanel(szTitle, szContent, () => { GlobalScene.StartLoad("Login"); }, null, null, null, UIWidget.Pivot.Center);
                    // The close button is hidden, so confirm is the only way to dismiss the
                    // dialog.
                    popupPanel.m_kBtnClose.SetActive(false);
                }
                break;
            // No popup is built for this type, so null is returned.
            case PopupType.CREATE_ROLE_FULL:
                break;
            // Reached directly and from most confirm callbacks on a currency shortfall. Confirm
            // opens the recharge panel without closing other panels.
            case PopupType.GOLD_INGOT_LACK:
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.gold_ingot_lack);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.gold_ingot_lack_tips);
                popupPanel = ShowPopupPanel(szTitle, szContent, () => { GameUI.OpenPanel("recharge"); }, null, null, null, UIWidget.Pivot.Center);
                break;
            // Same three-way layout as the other daily purchases, using the vigor count, price and
            // amount.
            case PopupType.VIGOR_LACK:
            case PopupType.PURCHASE_VIGOR:
            {
                switch (ePopupType)
                {
                    case PopupType.VIGOR_LACK:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.vigor_lack);
                        break;
                    case PopupType.PURCHASE_VIGOR:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_vigor);
                        break;
                }

                if (Game.PlayerData.GetPurchasePanel().m_i32VigorNum > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_vigor_tips, Game.PlayerData.GetPurchasePanel().m_i32VigorRmb.ToString(), Game.PlayerData.GetPurchasePanel().m_i32Vigor.ToString(),Game.PlayerData.GetPurchasePanel().m_i32VigorNum.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_vigor_recharge_vip);
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else 
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_vigor_come_tomorrow);
                }

                popupPanel = ShowPopupPanel(szTitle, szContent, () => 
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("recharge");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32VigorRmb)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else if (Game.PlayerData.m_i32Vigor >= Game.PlayerData.m_i32VigorMaxNum)
                            {
                                ShowWarning(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_11));
                            }
                            else
                            {
                                Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.VIGOR);
                            }
                            break;
                    }

                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            // Same daily-purchase pattern for coins, sending the MONEY purchase command on
            // confirm.
            case PopupType.COIN_LACK:
            case PopupType.PURCHASE_COIN:
            {
                switch (ePopupType)
                {
                    case PopupType.COIN_LACK:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.coin_lack);
                        break;
                    case PopupType.PURCHASE_COIN:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_coin);
                        break;
                }

                if (Game.PlayerData.GetPurchasePanel().m_i32MoneyNum > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_coin_tips, Game.PlayerData.GetPurchasePanel().m_i32MoneyRmb.ToString(), Game.PlayerData.GetPurchasePanel().m_i32Money.ToString(), Game.PlayerData.GetPurchasePanel().m_i32MoneyNum.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_coin_recharge_vip);
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_coin_come_tomorrow);
                }

                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("recharge");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32MoneyRmb)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else
                            {
                                Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.MONEY);
                            }
                            break;
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            // Same daily-purchase pattern for arena attempts.
            case PopupType.ArenaCouponLack:
            case PopupType.PurchaseArenaCoupon:
            {
                switch (ePopupType)
                {
                    case PopupType.ArenaCouponLack:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.arena_time_lack);
                        break;
                    case PopupType.PurchaseArenaCoupon:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_arena_time);
                        break;
                }

                if (Game.PlayerData.GetPurchasePanel().m_i32ArenaFightNum > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_arena_time_tips, Game.PlayerData.GetPurchasePanel().m_i32ArenaFightRmb.ToString(), Game.PlayerData.GetPurchasePanel().m_i32ArenaFight.ToString(), Game.PlayerData.GetPurchasePanel().m_i32ArenaFightNum.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_12);
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_13);
                }

                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("recharge");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32ArenaFightRmb)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else
                            {
                                Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.ArenaCoupon);
                            }
                            break;
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            // No daily-limit branch: it shows price and slot count, and confirm buys after the
            // price check. szLeftBtnName is still empty here, which is passed as the button name.
            case PopupType.PURCHASE_BAG_SLOT:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_bag_slot);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_bag_slot_tips, Game.PlayerData.GetPurchasePanel().m_i32PackageGridRmb.ToString(), Game.PlayerData.GetPurchasePanel().m_i32PackageGrid.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32PackageGridRmb)
                    {
                        ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                    }
                    else
                    {
                        Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.EQUIP_PACKAGE_GRID);
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
            } break;
            // Unlike the ArrayList FRIEND_POINT_LACK case, this one points to inviting friends for
            // drinks rather than buying.
            case PopupType.FRIEND_POINT_LACK:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.friend_point_lack);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.friend_point_lack_go_invite_drink);
                szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.button_name_invite_drink);
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    // With no friends on record, a warning is shown instead of opening the invite
                    // panel.
                    if (Game.PlayerData.GetFriendPanel().m_i32Num == 0)
                    {
                        ShowWarning(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_14));
                    }
                    else
                    {
                        GameUI.OpenPanel("invite_friend_drink");
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            // Same daily-purchase pattern for mount points, keyed on the remaining purchase times.
            case PopupType.MOUNT_POINT_LACK:
            case PopupType.PURCHASE_MOUNT_POINT:
            {
                switch (ePopupType)
                {
                    case PopupType.MOUNT_POINT_LACK:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.mount_point_lack);
                        break;
                    case PopupType.PURCHASE_MOUNT_POINT:
                        szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_mount_point);
                        break;
                }

                if (Game.PlayerData.GetPurchasePanel().m_i32MountPointTimes > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_mount_point_tips, Game.PlayerData.GetPurchasePanel().m_i32MountPointRmb.ToString(), Game.PlayerData.GetPurchasePanel().m_i32MountPointCount.ToString(), Game.PlayerData.GetPurchasePanel().m_i32MountPointTimes.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_mount_point_useoff_vip);
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_mount_point_useoff_tomorrow);
                }

                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("recharge");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32MountPointRmb)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else
                            {
                                Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.MOUNT_POINT);
                            }
                            break;
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            // Title and texts use the mall item name for the search token command. The confirm
            // path compares the player's RMB with the unsigned price field at click time.
            case PopupType.SearchTokenLack:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_6, table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.SEARCH_TOKEN));
                
                cs_packet_purchase_info purchaseInfo = Game.PlayerData.GetPurchasePanel();
                if (purchaseInfo.m_i32SearchTokenRestNum > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_8, purchaseInfo.m_u32RmbSearchToken.ToString(), purchaseInfo.m_i32SearchTokenCount.ToString(), table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.SEARCH_TOKEN), purchaseInfo.m_i32SearchTokenRestNum.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_3, table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.SEARCH_TOKEN));
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_4, table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.SEARCH_TOKEN));
                }

                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("recharge");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_u32RmbSearchToken)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else
                            {
                                Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.SEARCH_TOKEN);
                            }
                            break;
                    }

                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            // Same structure as SearchTokenLack, using the escort token fields and command.
            case PopupType.CARAVAN_TOKEN_LACK:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_6, table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.ESCORT_TOKEN));

                cs_packet_purchase_info purchaseInfo = Game.PlayerData.GetPurchasePanel();
                if (purchaseInfo.m_i32EscortTokenRestNum > 0)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_confirm);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_8, purchaseInfo.m_u32RmbEscortToken.ToString(), purchaseInfo.m_i32EscortTokenCount.ToString(), table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.ESCORT_TOKEN), purchaseInfo.m_i32EscortTokenRestNum.ToString());
                    cbPopupType = PopupPanelTextType.common_confirm;
                }
                else if (Game.PlayerData.m_i32VipLevel < Game.PlayerData.VipPrerogative.Prerogatives.GetLength(0) - 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_3, table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.ESCORT_TOKEN));
                    cbPopupType = PopupPanelTextType.common_goto_recharge;
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_4, table.GetEmallItemName((uint)ZM_PURCHASE_COMMAND.ESCORT_TOKEN));
                }

                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    switch (cbPopupType)
                    {
                        case PopupPanelTextType.common_goto_recharge:
                            GameUI.CloseAll();
                            GameUI.OpenPanel("recharge");
                            break;
                        case PopupPanelTextType.common_confirm:
                            if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_u32RmbEscortToken)
                            {
                                ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                            }
                            else
                            {
                                Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.ESCORT_TOKEN);
                            }
                            break;
                    }

                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
                popupPanel.Topnote.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_5);
            } break;
            // Revive offer with a cancel label on the right button. Confirm buys only after the
            // price check.
            case PopupType.PURCHASE_REVIVE:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_revive);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_revive_tips, Game.PlayerData.GetPurchasePanel().m_u16ReviveRmb.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_u16ReviveRmb)
                    {
                        ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                    }
                    else
                    {
                        Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.REVIVE);
                    }
                }, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel), UIWidget.Pivot.Center);
            } break;
            // Shows all pending login notices as pages of one popup. m_kLoginNotices must be
            // non-null here; an empty array gives empty page arrays.
            case PopupType.LOGIN_NOTIFY:
            {
                string[] szTitles = new string[Game.PlayerData.m_kLoginNotices.Length];
                string[] szContents = new string[Game.PlayerData.m_kLoginNotices.Length];
                for (int i = 0; i < Game.PlayerData.m_kLoginNotices.Length; i++)
                {
                    szTitles[i] = Game.PlayerData.m_kLoginNotices[i].m_szTitle;
                    // Each notice body goes through ConvertString.Replace with "\n" before
                    // display.
                    szContents[i] = ConvertString.Replace(Game.PlayerData.m_kLoginNotices[i].m_szContent, "\n");
                }

                // More than one notice labels the button "next record"; a single notice gets
                // "close".
                if (Game.PlayerData.m_kLoginNotices.Length > 1)
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_next_record);
                }
                else
                {
                    szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_close);
                }

                popupPanel = ShowPopupPanel(szTitles, szContents, () =>
                {
                    // On confirm the notices are cleared, then the daily RMB popup is chained if a
                    // reward is pending.
                    Game.PlayerData.m_kLoginNotices = null;

                    if (Game.PlayerData.m_iDailyLoginReward > 0)
                    {
                        ShowPopupPanel(PopupType.LOGIN_DAILY_RMB);
                    }
                }, null, szLeftBtnName, null, UIWidget.Pivot.Left);

                // The notice title element is turned on and the close button hidden, so the
                // notices are left through the confirm path and its chained popup.
                popupPanel.m_kNotifyTitle.SetActive(true);
                popupPanel.m_kBtnClose.SetActive(false);
            } break;
            case PopupType.LOGIN_DAILY_RMB:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.login_daily_rmb);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.login_daily_rmb_tips, Game.PlayerData.m_iDailyLoginReward.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    // On confirm the reward is set to -1, so the > 0 check after login notices
                    // does not show it again.
                    Game.PlayerData.m_iDailyLoginReward = -1;
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Reads the last operation answer for the crafted material's color, name and fragment
            // count; it must already hold the result being reported.
            case PopupType.EQUIP_COMPOSE_SUCC:
            {  
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.equip_fuse_success);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.equip_fuse_success_consume_tips,
                    StringColor.GetEquipColor((int)table.GetEquipMaterialColor((uint)Game.PlayerData.m_OperateAnswer.m_i32DstObjIndex)), 
                    table.GetEquipMaterialName((uint)Game.PlayerData.m_OperateAnswer.m_i32DstObjIndex),
                    Game.PlayerData.m_OperateAnswer.m_i32Fragment.ToString()
                );
                // A null confirm callback: the popup only informs.
                popupPanel = ShowPopupPanel(szTitle, szContent, null, null, null, null, UIWidget.Pivot.Center);
            } break;
            case PopupType.FIRST_RECHARGE:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.first_recharge);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.first_recharge_tips);
                szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge);
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    GameUI.OpenPanel("recharge");
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
            } break;
            // Three add-friend failures share one title and differ only in content; the popup only
            // informs.
            case PopupType.SELF_FRIEND_FULL:
            case PopupType.OPPOSITE_FRIEND_FULL:
            case PopupType.OPPOSITE_FRIEND_VALIDATE_FULL:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.add_friend_fail);
                switch (ePopupType)
                {
                    case PopupType.SELF_FRIEND_FULL:
                        szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.add_friend_fail_self_full);
                        break;
                    case PopupType.OPPOSITE_FRIEND_FULL:
                        szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.add_friend_fail_opposite_full);
                        break;
                    case PopupType.OPPOSITE_FRIEND_VALIDATE_FULL:
                        szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.add_friend_fail_opposite_validate_full);
                        break;
                }
                popupPanel = ShowPopupPanel(szTitle, szContent, null, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Confirm sends the GVG quit command; the right button shows the cancel label.
            case PopupType.GVG_READY_QUIT:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.gvg_ready_quit);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.gvg_ready_quit_tips);
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    Game.NetworkRequest.RequestGVGInfoOperate(GVG_CHECK_INFO_COMMAND.GVG_QUIT);
                }, null, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_cancel), UIWidget.Pivot.Center);
            } break;
            // Confirm closes all panels and opens runestone refinement.
            case PopupType.RUNESTONE_BAG_FULL:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_bag_full);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_bag_full_tips);
                szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.button_name_runestone_sophistication);
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    GameUI.CloseAll();
                    GameUI.OpenPanel("runestone_cultivate");
                }, null, szLeftBtnName, null, UIWidget.Pivot.Center);
            } break;
            // Colored caravan name from the table entry of the current caravan progress. Confirm
            // sends the escort start, shows a tip and dispatches an event to close caravan popups,
            // in that order.
            case PopupType.CARAVAN_ESCORT_START:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.caravan_escort_start);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_20, 
                    StringColor.GetEquipColor((int)dbc.m_Table.GetCaravanColor(Game.PlayerData.m_kCaravanEventInfo.m_kCaravanProgress.m_u16TableIndex)),
                    dbc.m_Table.GetCaravanName(Game.PlayerData.m_kCaravanEventInfo.m_kCaravanProgress.m_u16TableIndex));
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    Game.NetworkRequest.RequestCaravanOperate(CaravanOperateCommand.START_ESCORT);
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_21));
                    EventWrapper.Dispatch(GameEvent.CloseCaravanPopupPanel);
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            case PopupType.caravan_invite_assist:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.caravan_escort_start);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_21);
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    // A player with no guild name is sent to the join-guild guide instead of
                    // having the chat message sent.
                    if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
                    {
                        UI.PromptUI.ShowPopupPanel(PopupType.JoinGuildGuide);
                    }
                    else
                    {
                        // Sends the assist message on the Legend chat channel under the player's
                        // own name.
                        Game.NetworkRequest.RequestSendChat(Game.PlayerData.m_szRoleName, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_22), (int)ZM_CHAT_CHANNEL.Legend);
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            case PopupType.CARAVAN_ROB_START:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.caravan_rob_start);
                // Content names the target caravan's owner from the last caravan operate answer.
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.caravan_rob_start_confirm_tips, 
                    Game.PlayerData.m_kCaravanOperateAnswer.m_kCaravanDetail.m_kCaravanInfo.m_szPlayerName);
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    // The fight stop state is reset to 0 before the rob request is sent.
                    Game.PlayerData.State.CaravanFightStopState = 0;
                    Game.NetworkRequest.RequestCaravanOperate(
                        CaravanOperateCommand.START_ROB, 
                        Game.PlayerData.m_kCaravanOperateAnswer.m_kCaravanDetail.m_kCaravanInfo.m_uiCaravanID
                    );
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            case PopupType.MORE_CARAVAN_OUT:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.caravan_more);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.caravan_more_havetosee_tips);
                popupPanel = ShowPopupPanel(szTitle, szContent, null, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Both escort-times types share price, count and purchase command; only the title
            // depends on which type was asked for.
            case PopupType.purchase_escort_times:
            case PopupType.escort_times_lack:
            {
                if(ePopupType == PopupType.purchase_escort_times)
                {
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_23);
                }
                else
                {
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_24);
                }
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(
                    PopupPanelTextType.string_25, 
                    Game.PlayerData.GetPurchasePanel().m_i32BuyEscortPrices.ToString(), 
                    Game.PlayerData.GetPurchasePanel().m_i32BuyEscortTimes.ToString()
                );
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32BuyEscortPrices)
                    {
                        ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                    }
                    else
                    {
                        Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.escort_count);
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Same structure as the escort-times case, for assist times.
            case PopupType.purchase_assist_times:
            case PopupType.assist_times_lack:
            {
                if(ePopupType == PopupType.purchase_assist_times)
                {
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_26);
                }
                else
                {
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_27);
                }
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(
                    PopupPanelTextType.string_28, 
                    Game.PlayerData.GetPurchasePanel().m_i32BuyAssistPrices.ToString(), 
                    Game.PlayerData.GetPurchasePanel().m_i32BuyAssistTimes.ToString()
                );
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32BuyAssistPrices)
                    {
                        ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                    }
                    else
                    {
                        Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.escort_assist_times);
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Same structure again, for rob times.
            case PopupType.purchase_rob_times:
            case PopupType.rob_times_lack:
            {
                if(ePopupType == PopupType.purchase_rob_times)
                {
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_29);
                }
                else
                {
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_30);
                }
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(
                    PopupPanelTextType.string_31, 
                    Game.PlayerData.GetPurchasePanel().m_i32BuyRobPrices.ToString(), 
                    Game.PlayerData.GetPurchasePanel().m_i32BuyRobTimes.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    if (Game.PlayerData.m_i32RMB < Game.PlayerData.GetPurchasePanel().m_i32BuyRobPrices)
                    {
                        ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
                    }
                    else
                    {
                        Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.escort_rob_times);
                    }
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // No price check before sending; the draw request's second argument is 0 for a single
            // draw and 1 for the ten-draw case below.
            case PopupType.RUNESTONE_LOTTERY_ONE_DRAW:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_lottery_one_draw);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_32, Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawOneConsume.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    Game.NetworkRequest.RequestDrawLottery(LotteryCategory.RUNESTONE_LOTTERY, (byte)(0));
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            case PopupType.RUNESTONE_LOTTERY_TEN_DRAW:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_lottery_ten_draw);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_32, Game.PlayerData.m_csServerConfig.m_u16RunestoneDrawTenConsume.ToString());
                popupPanel = ShowPopupPanel(szTitle, szContent, () =>
                {
                    Game.NetworkRequest.RequestDrawLottery(LotteryCategory.RUNESTONE_LOTTERY, (byte)(1));
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Confirm opens the guild info panel without closing other panels.
            case PopupType.CONSORTIA_CONTRIBUTE_NOTENOUGH:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.consortia_contribute_notenough);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.consortia_contribute_notenough_tips);
                popupPanel = ShowPopupPanel(szTitle, szContent, () => {
                    GameUI.OpenPanel("guild_info");
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            // Choice depends on guild membership at build time: no guild name points to the guild
            // list, otherwise to the guild demon activity.
            case PopupType.RUNESTONE_LACK:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_lack);
                if (string.IsNullOrEmpty(Game.PlayerData.m_csUnionName))
                {
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_lack_join_guild);
                    popupPanel = ShowPopupPanel(szTitle, szContent, () => {
                        GameUI.CloseAll();
                        GameUI.OpenPanel("guild_list");
                    }, null, null, null, UIWidget.Pivot.Center);
                }
                else
                {
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.runestone_lack_goddess);
                    popupPanel = ShowPopupPanel(szTitle, szContent, () => {
                        GameUI.CloseAll();
                        GameUI.OpenPanel("activity_guild_demon");
                    }, null, null, null, UIWidget.Pivot.Center);
                }
            } break;
            // Informational only, with no confirm action.
            case PopupType.MOUNT_SPELL_OUT_OF_UPPER:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.mount_spell_outoff_upper);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.mount_spell_outoff_upper_tips);
                popupPanel = ShowPopupPanel(szTitle, szContent, null, null, null, null, UIWidget.Pivot.Center);
            } break;
            // The only typed popup here with two callbacks: the left button opens soul upgrade and
            // the right button, labelled for placing souls, opens soul info; both close all panels
            // first.
            case PopupType.SoulBagFull:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.soul_bag_full);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.soul_bag_full_select_operate);
                szLeftBtnName = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.button_name_upgrade_soul);
                popupPanel = ShowPopupPanel(szTitle, szContent, () => 
                {
                    GameUI.CloseAll();
                    GameUI.OpenPanel("horoscope_soul_upgrade");
                }, () => 
                {
                    GameUI.CloseAll();
                    GameUI.OpenPanel("horoscope_soul_info");
                }, szLeftBtnName, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.button_name_place_soul), UIWidget.Pivot.Center);
            }break;
            // Confirm closes all panels and opens the soul sacrifice panel.
            case PopupType.SoulUpgradeNorecommendMaterial:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.soul_upgrade_norecommend_material);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.soul_upgrade_norecommend_material_tips);
                popupPanel = ShowPopupPanel(szTitle, szContent, () => {
                    GameUI.CloseAll();
                    GameUI.OpenPanel("adventure_soul_sacrifice");
                }, null, null, null, UIWidget.Pivot.Center);
            }break;
            // Confirm opens the guilds panel on top of what is already open.
            case PopupType.JoinGuildGuide:
            {
                szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_33);
                szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_34);
                popupPanel = ShowPopupPanel(szTitle, szContent, () => {
                    GameUI.OpenPanel("guilds");
                }, null, null, null, UIWidget.Pivot.Center);
            } break;
            case PopupType.CreateGuildVipLack:
                {
                    szTitle = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_38);
                    // Content shows the VIP level required to create a guild, read from the VIP
                    // prerogative table.
                    int iLevel = Game.PlayerData.VipPrerogative.GetOpenLevel(VIPPrerogativeDesc.CreateGuildOpenLevel);
                    szContent = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.string_35, iLevel.ToString());
                    popupPanel = ShowPopupPanel(szTitle, szContent, () => {
                        GameUI.CloseAll();
                        GameUI.OpenPanel("recharge");
                    }, null, Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.common_goto_recharge), null, UIWidget.Pivot.Center);
                } break;
            default:
                break;
        }

        AddPopupPanel(ePopupType, popupPanel);
        return popupPanel;
    }

    /// <summary>
    /// Registers a popup under its type, ignoring null. If the type is already registered, the old
    /// entry is dropped and the depth counter stepped back once, clamped at the floor. The replaced
    /// panel is not destroyed here.
    /// </summary>
    public void AddPopupPanel(PopupType ePopupType, PopupPanel kPopupPanel)
    {
        if (null != kPopupPanel)
        {
            // First registration creates the dictionary, and there is nothing to replace.
            if (m_kPopupPanels == null)
            {
                m_kPopupPanels = new Dictionary<PopupType, PopupPanel>();
            }
            else
            {
                if (m_kPopupPanels.ContainsKey(ePopupType))
                {
                    m_kPopupPanels.Remove(ePopupType);
                    m_iPopupDepth--;
                    if (m_iPopupDepth < MIN_PROMPT_PANEL_DEPTH)
                    {
                        m_iPopupDepth = MIN_PROMPT_PANEL_DEPTH;
                    }
                }
            }
            // The indexer adds or overwrites, so exactly one entry per type remains.
            m_kPopupPanels[ePopupType] = kPopupPanel;
        }
    }

    /// <summary>
    /// Removes a popup by its panel reference, destroys its GameObject immediately and steps the
    /// depth counter down, clamped at the floor. A panel that was never registered is still
    /// destroyed and still lowers the counter.
    /// </summary>
    public void RemovePopupPanel(PopupPanel kPopupPanel)
    {
        if (null != kPopupPanel)
        {
            if (m_kPopupPanels != null)
            {
                // Searches by value, because the caller holds the panel rather than its type.
                foreach (KeyValuePair<PopupType, PopupPanel> kVP in m_kPopupPanels)
                {
                    if (kPopupPanel == kVP.Value)
                    {
                        m_kPopupPanels.Remove(kVP.Key);
                        // The loop stops right after Remove, because changing a Dictionary
                        // invalidates the running foreach enumerator.
                        break;
                    }
                }
                // An empty dictionary is dropped to null, which is why every reader checks for
                // null.
                if (m_kPopupPanels.Count < 1)
                {
                    m_kPopupPanels = null;
                }
            }
            GameUITool.DestroyImmediate(kPopupPanel.gameObject);
            kPopupPanel = null;
            m_iPopupDepth--;
            if (m_iPopupDepth < MIN_PROMPT_PANEL_DEPTH)
            {
                m_iPopupDepth = MIN_PROMPT_PANEL_DEPTH;
            }
        }
    }

    /// <summary>
    /// Teardown entry point: destroys every registered popup and any wait indicator.
    /// </summary>
    public void UnInit()
    {
        ClearPopupPanel();
        DestroyWaitServerPacket();
    }

    /// <summary>
    /// Destroys each registered popup's GameObject immediately and empties the dictionary. The
    /// depth counter is left as it is.
    /// </summary>
    void ClearPopupPanel()
    {
        if (m_kPopupPanels != null)
        {
            PopupPanel popupPanel;
            foreach (KeyValuePair<PopupType, PopupPanel> kVP in m_kPopupPanels)
            {
                popupPanel = kVP.Value;
                GameUITool.DestroyImmediate(popupPanel.gameObject);
                popupPanel = null;
            }

            // The dictionary is cleared after the loop, since removing entries during the foreach
            // would invalidate it.
            m_kPopupPanels.Clear();
        }
    }

    /// <summary>
    /// Returns false while any connection-failure popup is registered, so the wait indicator cannot
    /// cover that dialog.
    /// </summary>
    bool CanShowWaitData()
    {
        if (m_kPopupPanels != null)
        {
            if (m_kPopupPanels.ContainsKey(PopupType.REPEATE_LOGIN) || m_kPopupPanels.ContainsKey(PopupType.CONNECTION_LOST) || m_kPopupPanels.ContainsKey(PopupType.NETWORK_NOT_AVAILABLE))
            {
                return false;
            }
        }

        return true;
    }

    //创建服务器数据等待提示面板
    public void ShowWaitServerPacket()
    {
        // Shows at most one indicator; a call while one exists, or while a connection popup is
        // open, does nothing.
        if (null == m_kWaitServerPacket)
        {
            if (CanShowWaitData())
            {
                m_kWaitServerPacket = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/", "WaitServerData"));
                m_kWaitServerPacket.transform.parent = this.transform;
                m_kPos.x = 0.0f;
                m_kPos.y = 0.0f;
                m_kPos.z = 0.0f;
                m_kWaitServerPacket.transform.localPosition = m_kPos;
                m_kPos.x = 1.0f;
                m_kPos.y = 1.0f;
                m_kPos.z = 1.0f;
                m_kWaitServerPacket.transform.localScale = m_kPos;
            }
        }
    }

    /// <summary>
    /// 销毁服务器延迟时显示的提示面板
    /// </summary>
    public void DestroyWaitServerPacket()
    {
        // Safe to call repeatedly in the sense that a missing indicator is skipped, so the
        // connection popups and UnInit can call it without checking.
        if (null != m_kWaitServerPacket)
        {
            GameUITool.DestroyImmediate(m_kWaitServerPacket);
            m_kWaitServerPacket = null;
        }
    }

    /// <summary>
    /// True only while an indicator instance exists.
    /// </summary>
    public bool WaitServerPacketIsShow()
    {
        return m_kWaitServerPacket != null;
    }

    /// <summary>
    /// Builds the marquee once under this object.
    /// </summary>
    void CreateMarquee()
    {
        if (null == m_kMarqueePanel)
        {
            m_kMarqueePanel = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Marquee/", "MarqueePanel"));
            m_kMarqueePanel.transform.parent = this.transform;
            m_kPos.x = 0.0f;
            // Placed 200 units above the centre in local space.
            m_kPos.y = 200.0f;
            m_kPos.z = 0.0f;
            m_kMarqueePanel.transform.localPosition = m_kPos;
            m_kPos.x = 1.0f;
            m_kPos.y = 1.0f;
            m_kPos.z = 1.0f;
            m_kMarqueePanel.transform.localScale = m_kPos;
        }
    }

    /// <summary>
    /// Notices with ID 0 and description code 3 are held for 7 seconds before going to the marquee
    /// queue; all others are queued at once.
    /// </summary>
    public void ScreenNotify(cs_system_screen_notify screenNotice)
    {
        if (screenNotice.m_u32ID == 0 && screenNotice.m_u32GetEquidDesc == 3)
        {
            StartCoroutine(DelaySyetemNotify(screenNotice));
        }
        else
        {
            Game.PlayerData.MarqueeManager.PushBack(screenNotice);
        }
    }

    /// <summary>
    /// Coroutine on this component, so the notice is lost if this object is disabled or destroyed
    /// before the 7 seconds pass.
    /// </summary>
    IEnumerator DelaySyetemNotify(cs_system_screen_notify screenNotice)
    {
        yield return new WaitForSeconds(7.0f);
        Game.PlayerData.MarqueeManager.PushBack(screenNotice);
    }

    /// <summary>
    /// 根据小精灵类型显示小精灵界面
    /// </summary>
    /// <param name="helpType"></param>
    public void ShowLittleElfPanel(HELP_LittleElfType helpType)
    {
        // For the target-system type, the help text comes from the table entry for the current
        // main-task progress and the first task's state; when there is no task or no matching
        // entry (index -1), nothing is shown. Other types use the help text at the enum's int
        // value.
        string szText = string.Empty;
        cs_table table = dbc.m_Table;

        if (helpType == HELP_LittleElfType.TAGERT_SYSTEM)
        {
            int i32SystemIdx = -1;
            if (Game.PlayerData.m_TaskArray.Count > 0)
            {
                // The first task array element must be a cs_task_base; otherwise the as cast
                // yields null and reading its state throws.
                cs_task_base pTask = Game.PlayerData.m_TaskArray[0] as cs_task_base;
                i32SystemIdx = table.GetTargetSystemIndex(Game.PlayerData.m_i32MainTaskProgress, (ushort)pTask.m_i32State);
            }
            
            if (i32SystemIdx > -1)
            {
                // The description goes through ConvertString.Replace with "\n" before display.
                szText = ConvertString.Replace(table.GetTargetSystemDesc2((uint)i32SystemIdx), "\n");
                StartLittleElf(szText);
            }
        }
        else
        {
            szText = table.GetHelpText((int)helpType);
            StartLittleElf(szText);
        }
    }

    /// <summary>
    /// Creates a new helper panel at local origin on every call and passes the text with fixed
    /// arguments 0.0f, true, false to LittleElfPanel.Init.
    /// </summary>
    public void StartLittleElf(string szText)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "LittleElfPanel2"));
        obj.name = "LittleElfPanel2";
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<LittleElfPanel>().Init(szText, 0.0f, true, false);
    }

    /// <summary>
    /// Spawns the godseal upgrade panel and hands it the display text; each call makes a new
    /// instance.
    /// </summary>
    public void ShowGodsealUpgradePanel(string szText)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/LevelUp/", "RoleGodsealUpdate"));
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<RoleGodsealUpdate>().ShowData(szText);
    }

    /// <summary>
    /// Spawns a level-up panel and calls CreatePanel on it; each call makes a new instance.
    /// </summary>
    public void ShowLevelUpPanel()
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/LevelUp/", "LevelUpPanel"));
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<LevelUpPanel>().CreatePanel();
    }

    /// <summary>
    /// Creates the GVG loading panel only if none exists, so repeated calls keep one instance.
    /// </summary>
    public void CreateGVGLoadingPanel()
    {
        if (null == GVGLoadingPanel)
        {
            GVGLoadingPanel = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Battle/GVG/", "GVGLoadingPanel"));
            GVGLoadingPanel.transform.parent = this.transform;
            GVGLoadingPanel.transform.localPosition = Vector3.zero;
            GVGLoadingPanel.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Destroys the loading panel and clears the reference, so a later CreateGVGLoadingPanel builds
    /// a new one.
    /// </summary>
    public void DestroyGVGLoadingPanel()
    {
        GameUITool.DestroyImmediate(GVGLoadingPanel);
        GVGLoadingPanel = null;
    }

    /// <summary>
    /// Spawns the zero-revenue prompt at local origin with no further setup.
    /// </summary>
    public void CreateZeroRevenuePanel()
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/PublicPanel/", "ZeroRevenuePromptPanel"));
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Passes the player's current combat power, the recommended power and the fight-start callback
    /// to the tips panel, which decides what to show and when to call the callback.
    /// </summary>
    public void ShowLowCombatPowerTips(uint recommendPower, Callback startFightEvent)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "LowCombatPowerTipsPanel"));
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<LowCombatPowerPanel>().InitPanel(Game.PlayerData.GetRoleCombatPower(), recommendPower, startFightEvent);
    }

    /// <summary>
    /// Spawns the share panel and hands it the texts and callback; each call makes a new instance.
    /// </summary>
    public void ShowShareJoyfulPanel(string szTitle, string szName, string szContent, Callback callback)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/LevelUp/", "ShareJoyful"));
        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<ShareJoyful>().Init(szTitle, szName, szContent, callback);
    }

    /// <summary>
    /// Shared builder for reward popups: instantiates the RewardPopupPanel prefab under this object
    /// at local origin with unit scale and returns its component. Reward popups are not registered
    /// in the popup dictionary and do not use the depth counter.
    /// </summary>
    private RewardPopupPanel CreatePopup()
    {
        GameObject obj = (GameObject)GameObject.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "RewardPopupPanel"));
        obj.transform.parent = this.transform;
        m_kPos.x = 0.0f;
        m_kPos.y = 0.0f;
        m_kPos.z = 0.0f;
        obj.transform.localPosition = m_kPos;
        m_kPos.x = 1.0f;
        m_kPos.y = 1.0f;
        m_kPos.z = 1.0f;
        obj.transform.localScale = m_kPos;
        return obj.GetComponent<RewardPopupPanel>();
    }

    /// <summary>
    /// Creates a reward popup and initializes it from the type alone.
    /// </summary>
    public RewardPopupPanel ShowPopup(RewardPopupType popupType)
    {
        RewardPopupPanel popupPanel = CreatePopup();
        popupPanel.Init(popupType);
        return popupPanel;
    }

    /// <summary>
    /// Same as above, with an extra object handed to Init for types that need data.
    /// </summary>
    public RewardPopupPanel ShowPopup(RewardPopupType popupType, object obj)
    {
        RewardPopupPanel popupPanel = CreatePopup();
        popupPanel.Init(popupType, obj);
        return popupPanel;
    }

    /// <summary>
    /// Creates a reward popup through the RewardInit path instead of Init.
    /// </summary>
    public RewardPopupPanel ShowRewardPopup(RewardPopupType popupType)
    {
        RewardPopupPanel popupPanel = CreatePopup();
        popupPanel.RewardInit(popupType);
        return popupPanel;
    }
}
