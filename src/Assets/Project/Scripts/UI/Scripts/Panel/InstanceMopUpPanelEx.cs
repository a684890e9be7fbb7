/*
 * Shows the result panel for a batch of mop-up runs. Init registers CreateItems for
 * LevelUpEffectFinish, stores the run count and close callback, and takes the reward answer
 * already in PlayerData as the first run. Each MopUpUpdate counts one run, refreshes name and cost
 * from BattleDataInfo, and adds coin and exp totals. It then either shows the level-up panel or
 * calls CreateItems, which builds a row of reward icons. ItemAnimation reveals the icons one every
 * 0.2 s, then calls ContinueClick to request another run until completeTime reaches mopUpTimes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InstanceMopUpPanel : MonoBehaviourEx
{
    public UILabel BarrierName;
    /// <summary>
    /// Index 0 holds the coin total and index 1 the exp total, summed across the runs of a batch.
    /// </summary>
    private int[] maxValues = new int[]{0,0};
    public UILabel Consume;
    public UILabel LabelObtain;
    public UILabel BtnName;
    public UIButton BtnGotoEvolve;
    public UIButton BtnMopUp;
    /// <summary>
    /// Row container; the lowercase itemPrefab field holds the separate icon prefab loaded in Init.
    /// </summary>
    public GameObject ItemPrefab;
    public Transform ListRoot;

    private Object itemPrefab;
    /// <summary>
    /// ItemAnimation keeps requesting runs while completeTime is below this.
    /// </summary>
    private int mopUpTimes = 5;
    /// <summary>
    /// Index of the next icon ItemAnimation will reveal.
    /// </summary>
    private int number = 0;
    /// <summary>
    /// Scratch vector reused for each icon's position and then its scale.
    /// </summary>
    private Vector3 vec3;
    private GameObject[] rewardItems;
    /// <summary>
    /// Row containers from every run so far, oldest first; their index sets their height in the
    /// list.
    /// </summary>
    private List<GameObject> completeItems = new List<GameObject>();
    /// <summary>
    /// Runs finished in this batch; it is incremented in MopUpUpdate and reset to 0 when the batch
    /// ends or stops.
    /// </summary>
    private int completeTime = 0;
    private Callback mCallback = null;

    public void Init(int times, bool showEvolveBtn, Callback callback)
    {
        // Once the level-up effect finishes, CreateItems resumes the flow that CheckLevelUp
        // paused.
        RegisterEvent(GameEvent.LevelUpEffectFinish, new Callback(CreateItems));
        mopUpTimes = times;
        mCallback = callback;
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        // With more than one run the button shows the run count; otherwise it shows the continue
        // text.
        if (mopUpTimes > 1)
        {
            BtnName.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.mop_up_times, mopUpTimes.ToString());
        }
        else
        {
            BtnName.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.goon_mop_up);
        }
        MopUpUpdate();
        SetEvolveButtonActive(showEvolveBtn);
    }

    public void MopUpUpdate()
    {
        // Counted first because CreateItems positions rows from completeTime.
        completeTime++;
        // The button stays disabled during the batch; only ItemAnimation at the end or StopMopUp
        // enable it again.
        GameUITool.EnableButton(BtnMopUp, BtnName, false);
        cs_get_reward_answer msg = Game.PlayerData.m_GetRewardAnswer;

        if (msg.m_u32RewardType == ZM_GET_REWARD_TYPE.LEVEL_NORMAL)
        {
            BattleDataInfo.battledata = Game.PlayerData.GetLevelNormalPanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
            BarrierName.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.InstanceMopUpPanel_level_name, Game.PlayerData.InstanceLevelIndex(0, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex).ToString(), BattleDataInfo.battledata.m_szName);
            // Type 1 levels with a positive limit show attempts left: limit 3 with 1 used shows 2,
            // plus the vigor cost.
            if (dbc.m_Table.GetLevelNormalLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0)
            {
                Consume.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.InstanceMopUpPanel_level_elite_cost, (BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum).ToString(), BattleDataInfo.battledata.m_i32VigorCost.ToString());
            }
            else
            {
                Consume.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.InstanceMopUpPanel_level_normal_cost, BattleDataInfo.battledata.m_i32VigorCost.ToString());
            }
        }
        else if (msg.m_u32RewardType == ZM_GET_REWARD_TYPE.LEVEL_ELITE)
        {
            BattleDataInfo.battledata = Game.PlayerData.GetLevelElitePanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
            // Elite levels show their index plus one, the same numbering LevelMsg uses.
            BarrierName.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.InstanceMopUpPanel_level_name, (Game.PlayerData.InstanceLevelIndex(1, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) + 1).ToString(), BattleDataInfo.battledata.m_szName);
            if (dbc.m_Table.GetLevelEliteLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0)
            {
                Consume.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.InstanceMopUpPanel_level_elite_cost, (BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum).ToString(), BattleDataInfo.battledata.m_i32VigorCost.ToString());
            }
            else
            {
                Consume.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.InstanceMopUpPanel_level_normal_cost, BattleDataInfo.battledata.m_i32VigorCost.ToString());
            }
        }

        ListRoot.gameObject.SetActive(true);

        // With a single run the totals and rows reset on every update, so only the latest run
        // shows; multi-run batches accumulate.
        if (mopUpTimes < 2)
        {
            maxValues[0] = 0;
            maxValues[1] = 0;
            ClearItems();
        }

        // Only COIN and IconInfoExp counts are summed; the count array is read in step with the id
        // array.
        for (int i = 0; i < msg.m_puiIconInfoID.Length; i++)
        {
            ZM_ITEM_TYPE type = dbc.m_Table.GetIconInfoType(msg.m_puiIconInfoID[i]);

            switch (type)
            {
                case ZM_ITEM_TYPE.COIN:
                    maxValues[0] += msg.m_piIconInfoCount[i];
                    break;
                case ZM_ITEM_TYPE.IconInfoExp:
                    maxValues[1] += msg.m_piIconInfoCount[i];
                    break;
                default:
                    break;
            }
        }
        // The "[00ff00]" and "[-]" tags colour the two totals green.
        LabelObtain.text =
            LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_obtain_coins) +
            "[00ff00]" + maxValues[0] + "[-] " +
                    LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_obtain_exp) + "[00ff00]" +
                    maxValues[1];

        // While a level-up is pending, CreateItems waits for LevelUpEffectFinish instead of
        // running now.
        CheckLevelUp();
    }

    public void ResetTimesUpdate()
    {
        // Chooses by Game.Battle.type rather than the reward type and refreshes only the cost
        // label, and only for type 1 levels with a limit.
        switch (Game.Battle.type)
        {
            case ZM_FIGHT_DATA_TYPE.NORMAL:                
                BattleDataInfo.battledata = Game.PlayerData.GetLevelNormalPanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
                if (dbc.m_Table.GetLevelNormalLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0)
                {
                    Consume.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.InstanceMopUpPanel_level_elite_cost, (BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum).ToString(), BattleDataInfo.battledata.m_i32VigorCost.ToString());
                }
                break;
            case ZM_FIGHT_DATA_TYPE.ELITE:
                BattleDataInfo.battledata = Game.PlayerData.GetLevelElitePanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
                if (dbc.m_Table.GetLevelEliteLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0)
                {
                    Consume.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.InstanceMopUpPanel_level_elite_cost, (BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum).ToString(), BattleDataInfo.battledata.m_i32VigorCost.ToString());
                }
                break;
        }
    }

    private void SetEvolveButtonActive(bool active)
    {
        Vector3 pos = BtnMopUp.transform.localPosition;
        if(active)
        {
            // The mop-up button mirrors the evolve button across x 0: evolve at x 150 puts mop-up
            // at -150, and without evolve it is centred.
            pos.x = -BtnGotoEvolve.transform.localPosition.x;
            BtnGotoEvolve.gameObject.SetActive(true);
        }
        else
        {
            pos.x = 0;
            BtnGotoEvolve.gameObject.SetActive(false);
        }
        BtnMopUp.transform.localPosition = pos;
    }

    private void CheckLevelUp()
    {
        if (Game.PlayerData.State.IsLevelUpWaiting)
        {
            UI.PromptUI.ShowLevelUpPanel();
        }
        else
        {
            CreateItems();
        }
    }

    private bool CheckDemonGodBefall()
    {
        if (Game.PlayerData.State.IsDemonBefall)
        {
            UI.PromptUI.DemonBefall();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void CreateItems()
    {
        cs_get_reward_answer msg = Game.PlayerData.m_GetRewardAnswer;
        // Equips come first in the icon order, followed by the other rewards.
        int count = msg.m_puiEquipID.Length + msg.m_puiOtherID.Length;
        if (count < 1)
        {
            // With no rewards the list stays visible only if earlier rows exist; the empty array
            // lets ItemAnimation go straight to its continue-or-finish step.
            ListRoot.gameObject.SetActive(completeItems.Count > 0);
            rewardItems = new GameObject[0];
            number = 0;
            ItemAnimation();
        }
        else
        {
            // previous items move
            for (int i = 0; i < completeItems.Count; i++)
            {
                // Moves existing rows before the new ones are added; the loop after layout places
                // every row again.
                completeItems[i].transform.localPosition = new Vector3(0, 105 * (completeTime - i - 1), 0);
            }

            GameObject completeItem = Instantiate(ItemPrefab) as GameObject;
            completeItems.Add(completeItem);

            // second row for more than five items
            GameObject completeItem2 = null;
            // More than five rewards need a second row; i/5 == 0 sends the first five icons to the
            // first row.
            if(count > 5)
            {
                completeItem2 = Instantiate(ItemPrefab) as GameObject;
                completeItems.Add(completeItem2);
            }

            rewardItems = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                rewardItems[i] = Instantiate(itemPrefab) as GameObject;
                // Hidden until ItemAnimation reveals it.
                rewardItems[i].SetActive(false);
                rewardItems[i].transform.parent = i/5 == 0 ? completeItem.transform : completeItem2.transform;
                // Five slots from -200 to 200 in steps of 100: icon 7 lands in slot 2 at x 0.
                vec3.x = -200f + (i % 5) * 100f;
                vec3.y = 0f;
                vec3.z = 0f;
                rewardItems[i].transform.localPosition = vec3;
                vec3.x = 1f;
                vec3.y = 1f;
                vec3.z = 1f;
                rewardItems[i].transform.localScale = vec3;

                ItemIcons item = rewardItems[i].GetComponent<ItemIcons>();
                uint itemid, itemnum;
                int ids;
                ZM_ITEM_TYPE type;

                // Equips also carry a backpack slot from m_piEquipIndex; the others index their
                // arrays after the equips, so with 2 equips, i 3 reads entry 1.
                if (i < msg.m_puiEquipID.Length)
                {
                    itemid = msg.m_puiEquipID[i];
                    itemnum = 1;
                    ids = msg.m_piEquipIndex[i];
                    type = ZM_ITEM_TYPE.EQUIP;
                }
                else
                {
                    itemid = msg.m_puiOtherID[i - msg.m_puiEquipID.Length];
                    itemnum = (uint)msg.m_piOtherCount[i - msg.m_puiEquipID.Length];
                    type = Game.PlayerData.GetItemType(itemid);
                    ids = -1;
                }

                switch (type)
                {
                    case ZM_ITEM_TYPE.EQUIP:
                        {
                            // A slot index shows the player's actual item; without one, the base
                            // item from the id.
                            if(ids > -1)
                            {
                                item.ItemInit(Game.PlayerData.m_pItem[ids], false, itemnum, null, null, null, true);
                            }
                            else
                            {
                                item.BaseItemInit(itemid, false, itemnum, 0, null, null, true);
                            }
                        }
                        break;
                    case ZM_ITEM_TYPE.MaterialFrag:
                        item.MaterialFragInit(itemid, false, true, itemnum, null, true);
                        break;
                    case ZM_ITEM_TYPE.FASHION_ESSENCE:
                        item.FashionEssenceInit(itemid, false, true, itemnum, true);
                        break;
                    case ZM_ITEM_TYPE.ITEM:
                        item.MountAdvancePillInit(itemid, false, true, itemnum, true);
                        break;
                    case ZM_ITEM_TYPE.RUNESTONE:
                        item.BaseRunestoneInit(itemid, false, itemnum, true);
                        break;
                    case ZM_ITEM_TYPE.EquipMaterial:
                        item.EquipMaterialInit(itemid, false, true, itemnum, null, true);
                        break;
                }
            }
            // Rows are parented after filling, scaled to one, and then placed by the loop below.
            completeItem.transform.parent = ListRoot;
            completeItem.transform.localScale = Vector3.one;
            completeItem.transform.localPosition = Vector3.zero;

            if(completeItem2 != null)
            {
                completeItem2.transform.parent = ListRoot;
                completeItem2.transform.localScale = Vector3.one;
                completeItem2.transform.localPosition = Vector3.zero;
            }

            ListRoot.gameObject.SetActive(true);
            number = 0;

            for (int i = 0; i < completeItems.Count; i++)
            {
                // Row i sits at 105 × (completeTime − i − 1): after the third one-row run the rows
                // are at 210, 105 and 0; a first run with two rows puts them at 0 and −105.
                completeItems[i].transform.localPosition = new Vector3(0, 105 * (completeTime - i - 1), 0);
            }

            ItemAnimation();
        }
    }

    private void ClearItems()
    {
        // Destroys each row with its icons and then empties the list, so the next run starts from
        // index 0.
        if (completeItems != null)
        {
            for (int i = 0; i < completeItems.Count; i++)
            {
                GameUITool.Destroy(completeItems[i]);
                completeItems[i] = null;
            }
            completeItems.Clear();
        }
    }

    private void ItemAnimation()
    {
        // Calls itself through Invoke every 0.2 s, revealing one icon with a sound and a scale
        // tween on each call.
        if (number < rewardItems.Length)
        {
            UI.PlaySound("UpTips");
            rewardItems[number].SetActive(true);
            TweenScale.Begin(rewardItems[number], 0.2f, Vector3.one);
            number++;
            Invoke("ItemAnimation", 0.2f);
        }
        else if (completeTime < mopUpTimes)
        {
            // The batch is not done, so the next run is requested right away.
            ContinueClick();
        }
        else
        {
            // All runs are shown, so the count resets and the button works again.
            completeTime = 0;
            GameUITool.EnableButton(BtnMopUp, BtnName, true);
        }
    }

    private void Remove()
    {
        // Pending ItemAnimation calls are cancelled before the rows they would touch are
        // destroyed.
        CancelInvoke();
        ClearItems();
        itemPrefab = null;
    }

    /// <summary>
    /// Passed as the callback of the paid mop-up popup in ContinueClick.
    /// </summary>
    private void Remove1()
    {

    }

    /// <summary>
    /// Ends the batch early: completeTime goes back to 0 and the button is enabled.
    /// </summary>
    private void StopMopUp()
    {
        completeTime = 0;
        GameUITool.EnableButton(BtnMopUp, BtnName, true);
    }

    public void EquipEvolveClick()
    {
        if (!CheckDemonGodBefall())
        {
            // Equip evolution opens only once main task progress reaches the server's value; until
            // then a warning shows.
            if(Game.PlayerData.m_csServerConfig.m_i32OpenEquipEnvolution > Game.PlayerData.m_i32MainTaskProgress)
            {
                UI.PromptUI.ShowWarning(Game.CSStart.GetTipsInfo(ZM_TIPS_INFO.ZMT_GNKF_zhuangbeijinhua));
            }
            else
            {
                // Clears the jump list and closes every panel before opening equip_evolve.
                UI.Data.ClearFunctionJumplist();
                GameUI.CloseAll();
                GameUI.OpenPanel("equip_evolve");
            }
        }
    }

    public void ContinueClick()
    {
        // Returns without StopMopUp, so completeTime and the button keep their state.
        if ( CheckDemonGodBefall() )
        {
            return;
        }

        // Each failed check from here shows its popup and ends the batch through StopMopUp.
        if (BattleDataInfo.battledata.m_i32VigorCost > Game.PlayerData.m_i32Vigor)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.VIGOR_LACK);
            StopMopUp();
            return;
        }
        if ((Game.Battle.type == ZM_FIGHT_DATA_TYPE.ELITE && dbc.m_Table.GetLevelEliteLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 1) || (Game.Battle.type == ZM_FIGHT_DATA_TYPE.NORMAL && dbc.m_Table.GetLevelNormalLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 1))
        {
            // No attempts left: limit 3 with 3 used gives 0, which is below 1.
            if (BattleDataInfo.battledata.m_i32FightNumMax > 0 && BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum < 1)
            {
                UI.PromptUI.ShowPopup(RewardPopupType.InstanceTimesLack, new ArrayList() { (int)Game.Battle.type, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex });
                StopMopUp();
                return;
            }
        }
        // The backpack counts as full when the item count reaches the grid count.
        if (Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum)
        {
            UI.PromptUI.ShowBackpackFullPanel("FromCopy");
            StopMopUp();
        }
        else if (Game.PlayerData.m_csServerConfig.m_u16MopUpInstanceConsumeRmb > 0 && Game.PlayerData.VipPrerogative.Prerogatives[Game.PlayerData.m_i32VipLevel, (int)VIPPrerogativeDesc.FreeMopUpInstanceOpenLevel] < 0)
        {
            // Shown when the server sets a charge and the VIP table value for this level is
            // negative; the batch is not stopped here.
            UI.PromptUI.ShowPopupPanel(PopupType.INSTANCE_MOP_UP_CONSUME, new Callback(Remove1));
        }
        else
        {
            // A count of 0 means a fresh batch, so the totals and old rows are cleared first.
            if (completeTime == 0)
            {
                maxValues[0] = 0;
                maxValues[1] = 0;
                ClearItems();
            }
            Game.PlayerData.m_GodLevelPanel.m_blSelfGodLevel = false;
            switch (Game.Battle.type)
            {
                case ZM_FIGHT_DATA_TYPE.NORMAL:
                    GameUITool.EnableButton(BtnMopUp, BtnName, false);                    
                    // Mode 0 is sent for normal levels and 1 for elite ones; other battle types
                    // send no request.
                    Game.NetworkRequest.RequestBattleSmallCopy(true, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex, 0, string.Empty);
                    break;
                case ZM_FIGHT_DATA_TYPE.ELITE:
                    GameUITool.EnableButton(BtnMopUp, BtnName, false);                    
                    Game.NetworkRequest.RequestBattleSmallCopy(true, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex, 1, string.Empty);
                    break;
            }            
        }
    }

    public void CloseClick()
    {
        // Cleanup runs before the demon check, so invokes and rows are cleared even when the
        // callback is skipped.
        Remove();
        if (CheckDemonGodBefall())
        {
            return;
        }
        if (mCallback != null)
        {
            mCallback();
        }
    }
}
