/*
 * Displays one fashion entry from the player's fashion package on a list card. Init stores the
 * entry's index, FashionItemUpdate fills the labels and chooses which of the receive, look and
 * activate-spell buttons to show, and CreateRoleModel places a character preview under
 * m_kModeRoot. What is shown depends on whether the fashion is owned, whether the last task in its
 * unlock list is in SUBMIT state, and on the first task's state and progress for the text about
 * unmet conditions. Clicks send a task submit packet, request spell activation, or close the UI
 * and open the fashion panel. Every method reads the entry through m_iIndex, so Init must run
 * before any of them.
 */
using UnityEngine;

public class SimpleFashionItem : MonoBehaviour
{
    public  UILabel         ModelItemName;
    public  UILabel         ModelItemAttr;
    public  UILabel         ModelItemDesc;
    public  UISprite        SpellIcon;
    public  UILabel         SpellName;
    public  UISprite        ReceivedMark;
    public  GameObject      BtnReceive;
    public  GameObject      BtnLook;
    public  UIButton        BtnActivateSpell;
    public  UILabel         BtnActivateSpellName;
    public  Transform       m_kModeRoot;                    //模型根节点
   
    private GameObject      m_kRoleModel;                   //model gameobject
    /// <summary>
    /// Position in m_pcsPackageFashionBase, and -1 until Init; every method that indexes the array
    /// with it depends on Init having run first.
    /// </summary>
    private int             m_iIndex = -1;

    public int Index
    {
        get { return m_iIndex; }
    }

    /// <summary>
    /// Text and buttons are filled before the model is built. CreateRoleModel destroys any earlier
    /// model, so calling Init again on the same card swaps the preview rather than stacking a
    /// second one.
    /// </summary>
    public void Init(int iIndex)
    {
        m_iIndex = iIndex;
        FashionItemUpdate();
        CreateRoleModel();
    }

    /// <summary>
    /// Each flag toggles the whole button object. FashionItemUpdate calls this in every state so
    /// that no button stays visible from an earlier state.
    /// </summary>
    public void InitBtnState(bool bShowReceive, bool bShowLook, bool bShowActivateSpell)
    {
        BtnReceive.SetActive(bShowReceive);
        BtnLook.SetActive(bShowLook);
        BtnActivateSpell.gameObject.SetActive(bShowActivateSpell);
    }

    /// <summary>
    /// Re-reads the entry from player data on each call, so the panel can refresh a card after
    /// server updates without re-initialising it. An owned fashion with a skill level above zero
    /// shows only the received mark. An owned fashion without one shows the activate button, greyed
    /// out while m_i32SkillEnableGet is zero or less. A fashion that is not owned shows receive
    /// when it is claimable, and otherwise shows look together with condition text.
    /// </summary>
    public void FashionItemUpdate()
    {
        cs_package_fashion_base kFashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[m_iIndex];
        ModelItemName.text  = "[ffbb00]" + dbc.m_Table.GetFashionName(kFashion.m_u32ID);
        SpellName.text      = dbc.m_Table.GetSkillName(kFashion.m_u32SkillId);
        SpellIcon.spriteName= dbc.m_Table.GetSkillIcon(kFashion.m_u32SkillId);

        if (kFashion.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_GET)
        {
            // A positive skill level means the fashion's spell is already active, so the
            // description, attributes and every button are hidden.
            if(kFashion.m_i32SkillLevel > 0)
            {
                ModelItemDesc.gameObject.SetActive(false);
                ReceivedMark.gameObject.SetActive(true);
                ModelItemAttr.gameObject.SetActive(false);
                this.InitBtnState(false, false, false);
            }
            else
            {
                ModelItemAttr.gameObject.SetActive(true);
                this.InitBtnState(false, false, true);
                if (kFashion.m_i32SkillEnableGet <= 0)
                {
                    ModelItemDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.spell_not_activity);
                    // The activate button stays visible but disabled while the spell cannot yet be
                    // activated.
                    GameUITool.EnableButton(BtnActivateSpell, BtnActivateSpellName, false);
                }
                else
                {
                    ModelItemDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.spell_can_activate);
                    ModelItemDesc.GetComponent<TweenAlpha>().PlayForward();
                }
                
            }
           
        }
        else
        {
            ReceivedMark.gameObject.SetActive(false);
            // Claimable means the last task in the fashion's task list is in SUBMIT state.
            if (CheckFahionGetState(kFashion))  
            {
                this.InitBtnState(true, false, false);
                ModelItemDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DailyGiftFashionItem_can_gain);

                ModelItemDesc.GetComponent<TweenAlpha>().PlayForward();
            }
            else
            {
                
                this.InitBtnState(false, true, false);
                // Text about unmet task conditions; it may come back null or empty.
                string desc = CheckPreviousFashionState();

                // The purchase line is added only when the VIP requirement is above zero and the
                // player's VIP level reaches it, so a requirement of 0 never shows it. It goes on
                // its own line after any condition text.
                if (kFashion.m_sbBuyNeedVipLevel > 0 && Game.PlayerData.m_i32VipLevel >= kFashion.m_sbBuyNeedVipLevel)
                {
                    if (string.IsNullOrEmpty(desc))
                    {
                        desc = "[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_buy_desc, kFashion.m_i32BuyRmb.ToString());
                    }
                    else
                    {
                        desc = desc + "\n[00ff00]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_buy_desc, kFashion.m_i32BuyRmb.ToString());
                    }
                    
                }
                ModelItemDesc.text = desc;
            }
        }

        //时装属性
        string str = string.Empty;
        // Luck text is added only when luck is positive, and the battle attribute text is appended
        // after it.
        if (kFashion.m_i32Lucky > 0)
        { 
            str = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.lucky, kFashion.m_i32Lucky.ToString());
        }
        str += ConvertString.GetAttrDesc(kFashion.m_pBattleAttr, "+");
        ModelItemAttr.text = str;
    }

    //创建模型
    private void CreateRoleModel()
    {
        // Any model from an earlier call is destroyed first, so this card keeps at most one
        // preview.
        DestoryModel();
        cs_package_fashion_base kFashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[m_iIndex];
        // The model is turned 180 degrees about the vertical axis and built for the main
        // character's career with this fashion's skin and weapon prefabs.
        m_kRoleModel = csCommon.RoleFashionCreate
           (
               m_kModeRoot.position,
               Quaternion.Euler(0, 180, 0),
               true,
               (uint)Game.PlayerData.m_MainChar.m_i32Career,
               kFashion.m_szPrefabSkinName,
               null,
               kFashion.m_szPrefabWeaponName,
               true
           );
        // Reparenting and then resetting local position and scale place the model relative to
        // m_kModeRoot, lowered by 0.88 units.
        m_kRoleModel.transform.parent           = m_kModeRoot;
        m_kRoleModel.transform.localPosition    = new Vector3(0f, -0.88f, 0f);
        m_kRoleModel.transform.localScale       = Vector3.one;
        //角色动画
        m_kRoleModel.animation.Play("fashion-idle");
        // Loop mode keeps the idle clip playing on the card instead of stopping after one cycle.
        m_kRoleModel.animation["fashion-idle"].wrapMode = WrapMode.Loop;

        //remove drag controller
        GameUITool.Destroy(m_kRoleModel.GetComponent<ModelDragRotate>());
    }

    /// <summary>
    /// Returns true only when the task id list is non-empty and its last id matches a task in
    /// SUBMIT state. That task is searched for in the task array picked by the first id: the first
    /// id masked with 0x1FF0000 is compared with each of the three task table ids. A null or empty
    /// list, or a masked value that matches no table, gives false.
    /// </summary>
    private bool CheckFahionGetState(cs_package_fashion_base kFashion)
    {
        uint[] taskIdList = dbc.m_Table.GetFashionTaskLisk(kFashion.m_u32ID);
        if (taskIdList == null || taskIdList.Length <= 0)
        {
            return false;
        }
        if ((taskIdList[0] & 0x1FF0000) == dbc.m_Table.m_csTableFashion1Task.m_Id)
        {
            for (int i = 0; i < Game.PlayerData.m_Fashion1TaskArray.Count; i++)
            {
                cs_task_base kTask = Game.PlayerData.m_Fashion1TaskArray[i] as cs_task_base;
                if (taskIdList[taskIdList.Length - 1] == kTask.m_u32ID &&
                    kTask.m_i32State == ZM_TASK_STATE.SUBMIT)
                {
                    return true;
                }
            }
            return false;
        }
        else if ((taskIdList[0] & 0x1FF0000) == dbc.m_Table.m_csTableFashion2Task.m_Id)
        {
            for (int i = 0; i < Game.PlayerData.m_Fashion2TaskArray.Count; i++)
            {
                cs_task_base kTask = Game.PlayerData.m_Fashion2TaskArray[i] as cs_task_base;
                if (taskIdList[taskIdList.Length - 1] == kTask.m_u32ID &&
                    kTask.m_i32State == ZM_TASK_STATE.SUBMIT)
                {
                    return true;
                }
            }
            return false;
        }
        else if ((taskIdList[0] & 0x1FF0000) == dbc.m_Table.m_csTableFashion3Task.m_Id)
        {
            for (int i = 0; i < Game.PlayerData.m_Fashion3TaskArray.Count; i++)
            {
                cs_task_base kTask = Game.PlayerData.m_Fashion3TaskArray[i] as cs_task_base;
                if (taskIdList[taskIdList.Length - 1] == kTask.m_u32ID &&
                    kTask.m_i32State == ZM_TASK_STATE.SUBMIT)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Builds the text explaining why the fashion cannot be taken yet. With no task list it falls
    /// back to the fashion's price description. Otherwise it checks the first task in the matching
    /// task array. In SHOW state it states the level, combat power or cost requirement from that
    /// table. It shows the task description instead when the first id's low byte is below the
    /// stored progress, or when that task has the first id and has reached SUBMIT or beyond. The
    /// result then passes through FashionObtainCondition.
    /// </summary>
    private string CheckPreviousFashionState()
    {
        cs_package_fashion_base kFashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[m_iIndex];
        if (kFashion == null || kFashion.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_GET)
        {
            return Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DailyGiftFashionItem_unfinish);
        }

        uint[] taskIdList = dbc.m_Table.GetFashionTaskLisk(kFashion.m_u32ID);
        if (taskIdList == null || taskIdList.Length == 0)
        {
            return dbc.m_Table.GetFashionPriceDec(kFashion.m_u32ID);
        }

        string desc = null;
        if ((taskIdList[0] & 0x1FF0000) == dbc.m_Table.m_csTableFashion1Task.m_Id)
        {
            // Reading element 0 assumes the chosen task array holds at least one task.
            cs_task_base kTask0 = Game.PlayerData.m_Fashion1TaskArray[0] as cs_task_base;
            if (kTask0.m_i32State == ZM_TASK_STATE.SHOW)
            {
                desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(
                    DynamicTextType.fashion_level_condition,
                    dbc.m_Table.GetFashion1TaskRoleLevelRequest(taskIdList[0]).ToString()
                );
            }
            else if ((taskIdList[0] & 0xFF) < Game.PlayerData.m_Fashion1TaskProgress ||
                    (kTask0.m_u32ID == taskIdList[0] && kTask0.m_i32State >= ZM_TASK_STATE.SUBMIT))
            {
                desc = dbc.m_Table.GetFashion1TaskDesc(taskIdList[0]);
            }
            desc = FashionObtainCondition(desc, dbc.m_Table.m_csTableFashion1Task.m_Id);
        }
        else if ((taskIdList[0] & 0x1FF0000) == dbc.m_Table.m_csTableFashion2Task.m_Id)
        {
            cs_task_base kTask0 = Game.PlayerData.m_Fashion2TaskArray[0] as cs_task_base;
            if (kTask0.m_i32State == ZM_TASK_STATE.SHOW)
            {
                desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(
                    DynamicTextType.fashion_power_condition,
                    dbc.m_Table.GetFashion2TaskCombatPowerRequest(taskIdList[0]).ToString()
                );
            }
            else if ((taskIdList[0] & 0xFF) < Game.PlayerData.m_Fashion2TaskProgress ||
                    (kTask0.m_u32ID == taskIdList[0] && kTask0.m_i32State >= ZM_TASK_STATE.SUBMIT))
            {
                desc = dbc.m_Table.GetFashion2TaskDesc(taskIdList[0]);
            }
            desc = FashionObtainCondition(desc, dbc.m_Table.m_csTableFashion2Task.m_Id);
        }
        else if ((taskIdList[0] & 0x1FF0000) == dbc.m_Table.m_csTableFashion3Task.m_Id)
        {
            cs_task_base kTask0 = Game.PlayerData.m_Fashion3TaskArray[0] as cs_task_base;
            if (kTask0.m_i32State == ZM_TASK_STATE.SHOW)
            {
                desc = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(
                    DynamicTextType.fashion_cost_condition,
                    dbc.m_Table.GetFashion3TaskRmbCostRequest(taskIdList[0]).ToString()
                );
            }
            else if ((taskIdList[0] & 0xFF) < Game.PlayerData.m_Fashion3TaskProgress ||
                    (kTask0.m_u32ID == taskIdList[0] && kTask0.m_i32State >= ZM_TASK_STATE.SUBMIT))
            {
                desc = dbc.m_Table.GetFashion3TaskDesc(taskIdList[0]);
            }
            desc = FashionObtainCondition(desc, dbc.m_Table.m_csTableFashion3Task.m_Id);
        }

        // Stays null when the first id matches no task table.
        return desc;
    }

    /// <summary>
    /// Adds a line saying this fashion opens once the previous entry is obtained. This happens only
    /// when the entry at m_iIndex - 1 exists, is not owned, and its first task id masks to the same
    /// table id. For example, at index 0 desc comes back unchanged. At index 3, with entry 2
    /// unowned and in the same table, desc gains a green bracketed line that names entry 2.
    /// </summary>
    private string FashionObtainCondition(string desc, uint id)
    {
        if (m_iIndex - 1 < 0)
        {
            return desc;
        }
        cs_package_fashion_base kFashionPre = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[m_iIndex - 1];
        if(kFashionPre == null || kFashionPre.m_iState == ZM_PACKAGE_FASHION_STATE.FASHION_GET)
        {
            return desc;
        }
        uint[] taskIdList = dbc.m_Table.GetFashionTaskLisk(kFashionPre.m_u32ID);
        if (taskIdList == null || taskIdList.Length < 1 || id != (taskIdList[0] & 0x1FF0000)) 
        { 
            return desc;
        }
        // With an empty desc the bracketed text stands alone; otherwise it goes on a new line.
        return (string.IsNullOrEmpty(desc) ? "[00ff00](" : (desc + "\n[00ff00](")) 
            + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_open_after_get,dbc.m_Table.GetFashionName(kFashionPre.m_u32ID)) + ")";
    }

    /// <summary>
    /// SimpleFashionPanel calls this before destroying a card. The field is cleared, so a second
    /// call does nothing.
    /// </summary>
    public void DestoryModel()
    {
        if (m_kRoleModel != null)
        {
            GameUITool.DestroyImmediate(m_kRoleModel);
            m_kRoleModel = null;
        }
    }

    /// <summary>
    /// Submits the last task in the fashion's task list by filling the shared task-operate request
    /// in player data and then sending the task operate packet. A fashion without tasks sends
    /// nothing.
    /// </summary>
    public void ReceiveClick()
    {
        cs_package_fashion_base kFashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[m_iIndex];
        uint[] taskIdList = dbc.m_Table.GetFashionTaskLisk(kFashion.m_u32ID);
        if (taskIdList == null || taskIdList.Length <= 0)
        {
            return;
        }
        Game.PlayerData.m_TaskOperate.m_u32CommandId = ZM_TASK_COMMAND.SUBMIT;
        Game.PlayerData.m_TaskOperate.m_u32TaskId = taskIdList[taskIdList.Length - 1];
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_TASK_OPERATE);
    }

    //服装技能
    public void GetSpellClick()
    {
        // The index is dispatched before the request, so SimpleFashionPanel can name this
        // fashion's spell in its prompt when FASHION_UPDATE arrives.
        EventWrapper.Dispatch<int>(GameEvent.OperateFashionIndex, m_iIndex);
        Game.NetworkRequest.RequestOperateFashion(ZM_FASHION_OPERATE_COMMAND.SPELL, m_iIndex);
    }

    public void LookClick()
    {
        // Closes every UI, then opens the fashion panel with the entry's m_i32Index rather than
        // the list position m_iIndex.
        GameUI.CloseAll();
        cs_package_fashion_base kFashion = Game.PlayerData.m_FashionData.m_pcsPackageFashionBase[m_iIndex];
        GameUI.OpenPanel<int, bool>("fashion", kFashion.m_i32Index, false);
    }
}
