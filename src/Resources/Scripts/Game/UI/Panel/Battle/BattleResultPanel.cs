/*
 * Shows the after-fight result screen. Init reads the fight type and result code from player data
 * and picks the win or loss visuals, texts and buttons. It then starts a chain of timed steps run
 * through Invoke and InvokeRepeating: for normal and elite fights a time counter, star tweens and
 * goal checks, then the reward counters, a level-up check, item icons dropping in one by one,
 * optional defeated-guide buttons and finally ButtonActive. The fields number and vec3 are shared
 * scratch state that each step resets before use, so two steps must never run at the same time.
 * ReturnClick and DefeatedGuideClick ignore input while any Invoke is pending, and leaving goes
 * through QuitFight, which routes by fight type.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleResultPanel : GamePanel {
    public GameObject failedBack;
    public GameObject m_kLines;
    public UISprite m_SpriteResult;
    /// <summary>
    /// Title and value labels are paired by index. TextLineInit fills them from a start row and
    /// stops at six, so normal and elite fights, which start at row 1, show at most five reward
    /// rows.
    /// </summary>
    public UILabel[] m_kLineTitles = new UILabel[6];
    public UILabel[] m_kLineValues = new UILabel[6];
    public UILabel TopDesc;
    public UILabel TopDesc1;
    public UILabel BottomDesc;
    public GameObject descBack;
    public UILabel m_LabelDamage;
    public UILabel CompleteTime;
    public UILabel SanStarTimesTips;
    public GameObject m_kBtnRefight;
    public GameObject m_kBtnReturn;
    public GameObject m_kBtnInvite;
    public TweenScale[] StarTweenScales;
    public GameObject m_kLastLine;
    public Transform defeatedGuideRoot;
    /// <summary>
    /// Slots 0, 1 and 2 belong to the time, hit and combo goals, which CheckTimeAttain,
    /// CheckHitAttain and CheckComboInterrupt fill in that order.
    /// </summary>
    public UISprite[] m_kBattleGoalIcons = new UISprite[3];
    public UILabel[] m_kBattleGoalResults = new UILabel[3];
    public UILabel[] m_kFirstLineTitles = new UILabel[2];
    public UILabel[] m_kFirstLineValues = new UILabel[2];
    /// <summary>
    /// Created at most once by CreateTurnOverReward and destroyed in OnDestroyPanel.
    /// </summary>
    TurnOverReward turnOverReward = null;

    /// <summary>
    /// A shared counter with several meanings: elapsed seconds in TimeAnimation, the star index in
    /// StarAnimation, the per-tick step in NumberAnimation and the next item to reveal in
    /// ItemAnimation. Each stage sets it before it starts.
    /// </summary>
    private int number = 0;
    /// <summary>
    /// A scratch vector whose components carry over between uses, so each user sets every component
    /// it relies on.
    /// </summary>
    private Vector3 vec3;
    /// <summary>
    /// Allocated only by ShowReward and stays null on paths that skip it, such as GOD and GODDESS
    /// fights. AdaptCenter, AddValues, NumberAnimation and CheckComboInterrupt read it without a
    /// null check.
    /// </summary>
    private List<ValueInfo> valueInfos = null;
    /// <summary>
    /// Holds either the reward item icons from CreateItems or the guide buttons from DefeatedGuide,
    /// whichever assigned it last. ItemAnimation reveals whatever it holds.
    /// </summary>
    private GameObject[] itemObjects = null;

    /// <summary>
    /// The level-up subscription is registered before Init because CheckLevelUp may hide this panel
    /// and rely on that event to resume.
    /// </summary>
    protected override void OnCreatePanel() {
        RegisterEvent(GameEvent.LevelUpEffectFinish, OnLevelUpFinish);
        Init();
    }

    protected override void OnDestroyPanel() {
        // Cancels pending timed steps first so no scheduled callback runs against objects
        // destroyed below.
        CancelInvoke();
        if ( itemObjects != null ) {
            for ( int i = 0; i < itemObjects.Length; ++i ) {
                GameUITool.Destroy(itemObjects[i]);
                itemObjects[i] = null;
            }
            itemObjects = null;
        }
        if ( valueInfos != null ) {
            for ( int i = 0; i < valueInfos.Count; ++i ) {
                valueInfos[i].LabelValue = null;
            }
            valueInfos.Clear();
            valueInfos = null;
        }
        if ( null != turnOverReward ) {
            turnOverReward.Remove();
            GameUITool.Destroy(turnOverReward.gameObject);
            turnOverReward = null;
        }
    }

    /// <summary>
    /// Resumes the chain that CheckLevelUp paused: the panel is reactivated and item creation
    /// continues where it stopped.
    /// </summary>
    private void OnLevelUpFinish() {
        gameObject.SetActive(true);
        CreateItems();
    }

    /// <summary>
    /// A result of 1 is handled as a win and 0 as a loss, and CAR_ROB also handles 3. The win
    /// sprite is swapped only on 1, and the failedBack overlay appears only on 0. Each branch
    /// either starts a timed chain through ShowReward or DefeatedGuide, or shows the buttons
    /// directly.
    /// </summary>
    private void Init() {
        // Resets the guide choice to TOTAL before any branch runs. QuitFight compares against
        // TOTAL to tell whether a defeated-guide button was clicked.
        Game.PlayerData.State.DefeatedGuide = DefeatedGuideType.TOTAL;
        int result = Game.PlayerData.m_csFightResult.m_i32FightResult.Get();
        ZM_FIGHT_DATA_TYPE battleType = Game.PlayerData.m_csFightData.m_u32Type;
        switch ( battleType ) {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
            case ZM_FIGHT_DATA_TYPE.ELITE:
                if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                    ShowReward();
                }
                else if ( result == 0 ) {
                    failedBack.SetActive(true);
                    if ( !DefeatedGuide() ) {
                        ButtonActive();
                    }
                }
                m_SpriteResult.gameObject.SetActive(true);
                // OpenMap becomes null unless campaign progress differs from the stored chapter
                // and barrier values; see GetOpenBigMapID.
                Game.PlayerData.State.OpenMap = GetOpenBigMapID(battleType);
                break;

            case ZM_FIGHT_DATA_TYPE.GOD:
                if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                    TopDesc1.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_demon_congratulation_kill);
                }
                else if ( result == 0 ) {
                    failedBack.SetActive(true);
                    TopDesc1.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_demon_you_damage);
                    BottomDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_kill_demon_with_friend);
                    // The damage label's parent container is activated so the damage number
                    // becomes visible.
                    m_LabelDamage.text = Game.PlayerData.m_csFightResult.m_i32Damage.Get().ToString();
                    m_LabelDamage.transform.parent.gameObject.SetActive(true);
                    // The invite button appears when evilown is null, or when it is non-null with
                    // a nonzero demon type and its finder equals this player's role name. A demon
                    // type of 0 never shows it.
                    if ( BattleDataInfo.evilown == null || BattleDataInfo.evilown.m_u16DemonGodType != 0 ) {
                        // 邀请按钮只有对战邪神的战斗才有
                        if ( BattleDataInfo.evilown != null ) {
                            if ( BattleDataInfo.evilown.m_szFinder == Game.PlayerData.m_szRoleName ) {
                                m_kBtnInvite.SetActive(true);
                            }
                            Debuger.Log("Demon God finder: " + BattleDataInfo.evilown.m_szFinder);
                        }
                        else {
                            //万魔 邀请按钮
                            m_kBtnInvite.SetActive(true);
                        }
                    }
                }
                m_SpriteResult.gameObject.SetActive(true);
                // GOD fights never call ShowReward, so no reward rows, items or level-up check
                // follow, and the buttons show at once.
                ButtonActive();
                break;

            // Same as GOD except that the loss path leaves BottomDesc unchanged.
            case ZM_FIGHT_DATA_TYPE.GODDESS:
                if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                    TopDesc1.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_demon_congratulation_kill);
                }
                else if ( result == 0 ) {
                    failedBack.SetActive(true);
                    TopDesc1.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_demon_you_damage);
                    m_LabelDamage.text = Game.PlayerData.m_csFightResult.m_i32Damage.Get().ToString();
                    m_LabelDamage.transform.parent.gameObject.SetActive(true);
                    if ( BattleDataInfo.evilown == null || BattleDataInfo.evilown.m_u16DemonGodType != 0 ) {
                        // 邀请按钮只有对战邪神的战斗才有
                        if ( BattleDataInfo.evilown != null ) {
                            if ( BattleDataInfo.evilown.m_szFinder == Game.PlayerData.m_szRoleName ) {
                                m_kBtnInvite.SetActive(true);
                            }
                            Debuger.Log("Demon God finder: " + BattleDataInfo.evilown.m_szFinder);
                        }
                        else {
                            //万魔 邀请按钮
                            m_kBtnInvite.SetActive(true);
                        }
                    }
                }
                m_SpriteResult.gameObject.SetActive(true);
                ButtonActive();
                break;

            // On a win at rank 1 both placeholders get the rank. Otherwise a win passes rank and
            // rank minus 2 (rank 5 gives "5" and "3"), and a loss passes rank and rank plus 2
            // (rank 5 gives "5" and "7").
            case ZM_FIGHT_DATA_TYPE.GUILDFIGHT:
                if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                    if ( Game.PlayerData.m_kGVGInfo.m_u16VieRank == 1 ) {
                        TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_guild_you_win, Game.PlayerData.m_kGVGInfo.m_u16VieRank.ToString(), Game.PlayerData.m_kGVGInfo.m_u16VieRank.ToString());
                    }
                    else {
                        TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_guild_you_win_elevate, Game.PlayerData.m_kGVGInfo.m_u16VieRank.ToString(), (Game.PlayerData.m_kGVGInfo.m_u16VieRank - 2).ToString());
                    }
                }
                else if ( result == 0 ) {
                    failedBack.SetActive(true);
                    TopDesc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_guild_you_fail_drop, Game.PlayerData.m_kGVGInfo.m_u16VieRank.ToString(), (Game.PlayerData.m_kGVGInfo.m_u16VieRank + 2).ToString());
                }
                TopDesc.transform.parent.gameObject.SetActive(true);
                // The score rows are parented under TopDesc's parent, which the line above has
                // just activated.
                CreateScoreItems();
                m_SpriteResult.gameObject.SetActive(true);
                ButtonActive();
                break;

            // These types match NORMAL and ELITE except that OpenMap is not set. On a win,
            // ButtonActive later adds the turn-over reward.
            case ZM_FIGHT_DATA_TYPE.GUARD:
            case ZM_FIGHT_DATA_TYPE.ENDLESS:
            case ZM_FIGHT_DATA_TYPE.FAST:
            case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
            case ZM_FIGHT_DATA_TYPE.QIN_GUARD:
                if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                    ShowReward();
                }
                else if ( result == 0 ) {
                    failedBack.SetActive(true);
                    if ( !DefeatedGuide() ) {
                        ButtonActive();
                    }
                }
                m_SpriteResult.gameObject.SetActive(true);
                break;

            case ZM_FIGHT_DATA_TYPE.TEAMFIGHT:
                if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                    ShowReward();
                }
                else if ( result == 0 ) {
                    failedBack.SetActive(true);
                    if ( !DefeatedGuide() ) {
                        ButtonActive();
                    }
                }
                m_SpriteResult.gameObject.SetActive(true);
                break;

            // Result 3 shows neither the win sprite nor the loss overlay, because the sprite is
            // activated inside the 1 and 0 branches only. Stop state 2 picks the destination text,
            // and every other stop state picks the plunder-empty text.
            case ZM_FIGHT_DATA_TYPE.CAR_ROB:
                if ( result == 3 ) {
                    if ( Game.PlayerData.State.CaravanFightStopState == 1 ) {
                        TopDesc1.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_caravan_plunder_empty);
                    }
                    else if ( Game.PlayerData.State.CaravanFightStopState == 2 ) {
                        TopDesc1.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_caravan_sendto_destination);
                    }
                    else {
                        TopDesc1.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_caravan_plunder_empty);
                    }
                    ButtonActive();
                }
                else if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                    m_SpriteResult.gameObject.SetActive(true);
                    ShowReward();
                }
                else if ( result == 0 ) {
                    m_SpriteResult.gameObject.SetActive(true);
                    failedBack.SetActive(true);
                    if ( !DefeatedGuide() ) {
                        ButtonActive();
                    }
                }
                break;

            case ZM_FIGHT_DATA_TYPE.ARENA:
                // Arena info is refreshed whatever the outcome. ShowReward runs on both win and
                // loss, and the loss guide waits until ShowDefeatedGuide after the items.
                Game.NetworkRequest.RequestRefreshArenaInfo();
                if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                }
                else if ( result == 0 ) {
                    failedBack.SetActive(true);
                }
                m_SpriteResult.gameObject.SetActive(true);
                ShowReward();
                break;

            default:
                if ( result == 1 ) {
                    m_SpriteResult.spriteName = "common_pic_wintxt";
                    m_SpriteResult.MakePixelPerfect();
                }
                else if ( result == 0 ) {
                    failedBack.SetActive(true);
                }
                m_SpriteResult.gameObject.SetActive(true);
                ShowReward();
                break;
        }
    }

    /// <summary>
    /// Returns a big-map key only when campaign progress is valid and differs from the stored
    /// chapter and barrier values, and it clears the function jump list only in that case. For
    /// example, stored 2/3 with current progress 2/4 returns the key, while current progress 2/3
    /// returns null.
    /// </summary>
    private string GetOpenBigMapID(ZM_FIGHT_DATA_TYPE battleType) {
        if ( BattleDataInfo.ChapterProgress < 0 || BattleDataInfo.BarrierProgress < 0 ) {
            return null;
        }
        switch ( battleType ) {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
                int normal = Game.PlayerData.m_i32CampaignNormalProgress;
                // Progress equal to the array length would index past the end, so it yields null.
                if ( normal >= Game.PlayerData.m_pCampaignNormal.Length ) {
                    return null;
                }
                int smallNormal = Game.PlayerData.m_pCampaignNormal[normal].m_i32LevelProgress;
                if ( normal == BattleDataInfo.ChapterProgress && smallNormal == BattleDataInfo.BarrierProgress ) {
                    return null;
                }
                // NORMAL also needs the main-task progress that the table requires for the current
                // level; if the player's main-task progress is below it, no map opens.
                if ( dbc.m_Table.GetLevelNormalTaskProgress((uint)normal, smallNormal) > Game.PlayerData.m_i32MainTaskProgress ) {
                    return null;
                }
                UI.Data.ClearFunctionJumplist();
                return "big_map_normal";

            case ZM_FIGHT_DATA_TYPE.ELITE:
                int elite = Game.PlayerData.m_i32CampaignEliteProgress;
                if ( elite >= Game.PlayerData.m_pCampaignElite.Length ) {
                    return null;
                }
                int smallElite = Game.PlayerData.m_pCampaignElite[elite].m_i32LevelProgress;
                if ( elite == BattleDataInfo.ChapterProgress && smallElite == BattleDataInfo.BarrierProgress ) {
                    return null;
                }
                UI.Data.ClearFunctionJumplist();
                return "big_map_elite";

            default:
                return null;
        }
    }

    /// <summary>
    /// Builds the guild-fight scoreboard from one sort entry per non-null role on both sides. The
    /// kill and death arrays hold own-side roles first and enemies after them, so with 5 own slots,
    /// enemy index 2 reads stats index 7.
    /// </summary>
    private void CreateScoreItems() {
        cs_c_guild_fight_statistics_data statisticsData = Game.PlayerData.m_ControlOperate.m_Data;
        if ( statisticsData.m_pi32KillNum != null && statisticsData.m_pi32DeadNum != null ) {
            List<ListSortObject> tmpList = new List<ListSortObject>();
            ListSortObject lso;
            cs_packet_event_config configData = Game.PlayerData.m_csServerConfig;
            cs_packet_fight_data fightData = Game.PlayerData.m_csFightData;
            string roleName = Game.PlayerData.m_szRoleName;
            // Set to 0 when the player's name appears on the own-side list and left at 1
            // otherwise. It decides which side gets the highlight tags.
            int flag = 1;
            for ( int i = 0; i < fightData.m_pcsFightRole.Length; ++i ) {
                if ( fightData.m_pcsFightRole[i] == null ) {
                    continue;
                }
                if ( roleName == fightData.m_pcsFightRole[i].m_szName ) {
                    flag = 0;
                    break;
                }
            }
            for ( int i = 0; i < fightData.m_pcsFightRole.Length; ++i ) {
                if ( fightData.m_pcsFightRole[i] == null ) {
                    continue;
                }
                lso = new ListSortObject();
                lso.positionIndex = i;
                lso.m_bState = true;
                // Score is kills times the kill score minus deaths times the death score, stored
                // negated. With a kill score of 10 and a death score of 5, 3 kills and 2 deaths
                // give 20, so sortFirst is -20. sortSecond holds the negated combat power.
                lso.sortFirst = -(configData.m_u16GVGKillPlayerOneTimesScore * statisticsData.m_pi32KillNum[i] - configData.m_u16GVGBeKiledlOneTimesScore * statisticsData.m_pi32DeadNum[i]);
                lso.sortSecond = -fightData.m_pcsFightRole[i].m_pi32BattleAttrBack[(int)ZM_BATTLE_ATTR.ZMBAI_COMBAT_POWER];
                tmpList.Add(lso);
            }
            if ( fightData.m_pcsEnemyFightRole != null ) {
                for ( int i = 0; i < fightData.m_pcsEnemyFightRole.Length; ++i ) {
                    if ( fightData.m_pcsEnemyFightRole[i] == null ) {
                        continue;
                    }
                    lso = new ListSortObject();
                    lso.positionIndex = i;
                    lso.m_bState = false;
                    lso.sortFirst = -(configData.m_u16GVGKillPlayerOneTimesScore * statisticsData.m_pi32KillNum[i + fightData.m_pcsFightRole.Length] - configData.m_u16GVGBeKiledlOneTimesScore * statisticsData.m_pi32DeadNum[i + fightData.m_pcsFightRole.Length]);
                    lso.sortSecond = -fightData.m_pcsEnemyFightRole[i].m_pi32BattleAttrBack[(int)ZM_BATTLE_ATTR.ZMBAI_COMBAT_POWER];
                    tmpList.Add(lso);
                }
            }
            tmpList = ListSortObject.Sort(tmpList);
            UnityEngine.Object iconObj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Battle/Battle/", "GVGResultScoreItem");
            GameObject go;
            string playerName;
            // At most 10 rows, each 40 units below the last from y -50, so row 9 sits at -410.
            for ( int i = 0; i < tmpList.Count && i < 10; ++i ) {
                go = Instantiate(iconObj) as GameObject;
                go.transform.parent = TopDesc.transform.parent;
                vec3.x = 0;
                vec3.y = -50 - 40 * i;
                vec3.z = 0;
                go.transform.localPosition = vec3;
                vec3.x = 1;
                vec3.y = 1;
                vec3.z = 1;
                go.transform.localScale = vec3;
                // Names on the player's side get one of two NGUI colour tags, one for the player's
                // own name and one for the rest. Names on the other side get a third tag.
                if ( tmpList[i].m_bState ) {
                    playerName = fightData.m_pcsFightRole[tmpList[i].positionIndex].m_szName;
                    if ( flag == 0 ) {
                        playerName = ( playerName == roleName ? "[00ff00]" : "[00ffff]" ) + playerName;
                    }
                    else {
                        playerName = "[ff0000]" + playerName;
                    }
                    go.GetComponent<GVGResultScoreItem>().Init(playerName, statisticsData.m_pi32KillNum[tmpList[i].positionIndex], statisticsData.m_pi32DeadNum[tmpList[i].positionIndex]);
                }
                else {
                    playerName = fightData.m_pcsEnemyFightRole[tmpList[i].positionIndex].m_szName;
                    if ( flag == 1 ) {
                        playerName = ( playerName == roleName ? "[00ff00]" : "[00ffff]" ) + playerName;
                    }
                    else {
                        playerName = "[ff0000]" + playerName;
                    }
                    go.GetComponent<GVGResultScoreItem>().Init(playerName, statisticsData.m_pi32KillNum[tmpList[i].positionIndex + fightData.m_pcsFightRole.Length], statisticsData.m_pi32DeadNum[tmpList[i].positionIndex + fightData.m_pcsFightRole.Length]);
                }
            }
        }
    }

    private bool DefeatedGuide() {
        // Only the first 9 state entries are read: 1 makes a recommended button, 2 a plain one,
        // and any other value nothing. The table row must have at least 9 entries.
        int[] state = dbc.m_Table.GetDefeatedGuideStates(Game.PlayerData.m_i32MainTaskProgress);
        if ( state == null ) {
            return false;
        }
        List<GameObject> items = new List<GameObject>();
        UnityEngine.Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/CityUI/Functions/", "NormalFunctionBtn");
        for ( int i = 0; i < 9; ++i ) {
            switch ( state[i] ) {
                case 1:
                    items.Add(CreateDefeatedGuideBtn(i, prefab, true));
                    break;

                case 2:
                    items.Add(CreateDefeatedGuideBtn(i, prefab, false));
                    break;
            }
        }
        if ( items.Count > 0 ) {
            itemObjects = new GameObject[items.Count];
            for ( int i = 0; i < items.Count; i++ ) {
                // Centres the buttons 110 apart. With 3 buttons, x is -110, 0 and 110.
                vec3.x = -110 * ( items.Count - 1 ) * 0.5f + 110 * i;
                vec3.y = items[i].transform.localPosition.y;
                vec3.z = items[i].transform.localPosition.z;
                items[i].transform.localPosition = vec3;
                itemObjects[i] = items[i];
            }
            TopDesc1.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_elevate_combat_power);
            descBack.SetActive(true);
            defeatedGuideRoot.gameObject.SetActive(true);
            // Takes over itemObjects and starts the reveal, which ends in ButtonActive. That is
            // why callers call ButtonActive themselves only when this returns false.
            number = 0;
            ItemAnimation();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Buttons start inactive at the root origin with scale 2. ItemAnimation activates them and
    /// tweens them to scale 1. The panel's own GameObject is handed to FunctionBar together with
    /// the guide index.
    /// </summary>
    private GameObject CreateDefeatedGuideBtn(int iGuideType, UnityEngine.Object kPrefab, bool recommand) {
        GameObject go = Instantiate(kPrefab) as GameObject;
        go.SetActive(false);
        go.transform.parent = defeatedGuideRoot;
        vec3.x = 0;
        vec3.y = 0;
        vec3.z = 0;
        go.transform.localPosition = vec3;
        vec3.x = 2;
        vec3.y = 2;
        vec3.z = 1;
        go.transform.localScale = vec3;
        go.GetComponent<FunctionBar>().DefeatedGuideInit(gameObject, iGuideType, recommand);
        return go;
    }

    // iGuideType:DefeatedGuideType
    void DefeatedGuideClick(string szParam) {
        // The parameter arrives as text, and int.Parse throws if it is not numeric. Clicks are
        // ignored while any timed step is pending. QuitFight takes its non-TOTAL route unless the
        // parsed value equals TOTAL.
        if ( !IsInvoking() ) {
            Game.PlayerData.State.DefeatedGuide = (DefeatedGuideType)int.Parse(szParam);
            ReturnClick();
        }
    }

    /// <summary>
    /// Normal and elite fights start their rows at index 1 and run the time counter first. Other
    /// types start at row 0 and count up at once, or go straight to CheckLevelUp when there are no
    /// rows.
    /// </summary>
    private void ShowReward() {
        valueInfos = new List<ValueInfo>();
        valueInfos.Capacity = 5;
        ZM_FIGHT_DATA_TYPE battleType = Game.PlayerData.m_csFightData.m_u32Type;
        switch ( battleType ) {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
            case ZM_FIGHT_DATA_TYPE.ELITE:
                m_kBattleGoalIcons[0].transform.parent.gameObject.SetActive(true);
                TextLineInit(1);
                InitTimeLimit();
                break;

            default:
                TextLineInit(0);
                if ( valueInfos.Count > 0 ) {
                    for ( int i = 0; i < valueInfos.Count; ++i ) {
                        valueInfos[i].LabelTitle.transform.parent.gameObject.SetActive(true);
                    }
                    InvokeRepeating("NumberAnimation", 0, 0.02f);
                }
                else {
                    CheckLevelUp();
                }
                break;
        }
        // Runs synchronously, before any scheduled step, so it sees the rows and containers
        // activated above.
        AdaptCenter();
    }

    private void InitTimeLimit() {
        // Frames are turned into seconds by dividing by 30, and the count starts 60 seconds below
        // the total. For example, 4500 frames is 150 s, so the count starts at 90. Fights of 60 s
        // or less start at 0.
        number = ( BattleDataInfo.m_iFightFrames / 30 > 60 ) ? ( BattleDataInfo.m_iFightFrames / 30 - 60 ) : 0;
        InvokeRepeating("TimeAnimation", 0, 0.02f);
    }

    private void TimeAnimation() {
        // Each tick raises and shows the counter while it is at most the total. With 150 s the
        // last value shown is 151, and the next tick stops the counter.
        if ( Mathf.CeilToInt(BattleDataInfo.m_iFightFrames / 30) - number >= 0 ) {
            ++number;
            CompleteTime.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_battle_time, ConvertString.NormalTimeString(number));
        }
        else {
            // The full-star time tip appears only when the fight ran longer than Time1 seconds.
            if ( BattleDataInfo.m_iFightFrames > Game.PlayerData.m_csFightData.m_i32Time1 * 30 ) {
                SanStarTimesTips.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_full_star_limit_time, ConvertString.NormalTimeString(Game.PlayerData.m_csFightData.m_i32Time1));
            }
            // Stops the repeating timer and resets number to 0 so the first star uses index 0.
            CancelInvoke();
            number = 0;
            Invoke("StarAnimation", 0.2f);
        }
    }

    /// <summary>
    /// Shows star number. The chain continues in the matching PlayStarNFinish method.
    /// </summary>
    private void StarAnimation() {
        UI.PlaySound("GetReward");
        StarTweenScales[number].gameObject.SetActive(true);
        StarTweenScales[number].PlayForward();
    }

    /// <summary>
    /// Reports 3 stars at or under Time1*30 frames, 2 at or under Time2*30 and 1 otherwise. With
    /// Time1 60 and Time2 120, 3000 frames (100 s) reports 2.
    /// </summary>
    public void PlayStar1Finish() {
        cs_packet_fight_data fightData = Game.PlayerData.m_csFightData;
        if ( BattleDataInfo.m_iFightFrames <= fightData.m_i32Time1 * 30 ) {
            DataEyeSDK.LevelStar(3);
        }
        else if ( BattleDataInfo.m_iFightFrames <= fightData.m_i32Time2 * 30 ) {
            DataEyeSDK.LevelStar(2);
        }
        else {
            DataEyeSDK.LevelStar(1);
        }
        // The second star plays at or under Time1*30 frames, or when the frame count is strictly
        // below Time2*30. Otherwise the chain moves to the reward counters.
        if ( BattleDataInfo.m_iFightFrames <= fightData.m_i32Time1 * 30 || ( BattleDataInfo.m_iFightFrames > fightData.m_i32Time1 * 30 && BattleDataInfo.m_iFightFrames < fightData.m_i32Time2 * 30 ) ) {
            number = 1;
            Invoke("StarAnimation", 0.25f);
        }
        else {
            AddValues();
        }
    }

    /// <summary>
    /// The third star plays only at or under Time1*30 frames.
    /// </summary>
    public void PlayStar2Finish() {
        if ( BattleDataInfo.m_iFightFrames <= Game.PlayerData.m_csFightData.m_i32Time1 * 30) {
            number = 2;
            Invoke("StarAnimation", 0.25f);
        }
        else {
            AddValues();
        }
    }

    public void PlayStar3Finish() {
        AddValues();
    }

    /// <summary>
    /// Shows each reward row and starts the count-up. With no rows it goes straight to the level-up
    /// check.
    /// </summary>
    private void AddValues() {
        if ( valueInfos.Count > 0 ) {
            for ( int i = 0; i < valueInfos.Count; ++i ) {
                valueInfos[i].LabelTitle.transform.parent.gameObject.SetActive(true);
            }
            InvokeRepeating("NumberAnimation", 0, 0.02f);
        }
        else {
            CheckLevelUp();
        }
    }

    /// <summary>
    /// One animated reward row. Value climbs from 0 to MaxValue in NumberAnimation and is written
    /// to LabelValue.
    /// </summary>
    private class ValueInfo {
        public int Value ;
        public int MaxValue;
        public UILabel LabelTitle;
        public UILabel LabelValue;

        public ValueInfo(int value, int maxValue, UILabel labelTitle, UILabel labelValue) {
            Value = value;
            MaxValue = maxValue;
            LabelTitle = labelTitle;
            LabelValue = labelValue;
        }
    }

    private void CheckTimeAttain() {
        // Compares whole seconds (frames divided by 30) with the level's time limit.
        if ( BattleDataInfo.m_iFightFrames / 30 <= BattleDataInfo.battledata.m_i32TimeMax ) {
            m_kBattleGoalIcons[0].spriteName = "common_hittimeflag";
            m_kBattleGoalResults[0].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_goal_attainment);
        }
        else {
            m_kBattleGoalIcons[0].spriteName = "common_hittimeflag_gray";
            m_kBattleGoalResults[0].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_goal_not_attainment);
        }
        m_kBattleGoalIcons[0].gameObject.SetActive(true);
        m_kBattleGoalResults[0].gameObject.SetActive(true);
        vec3.x = 1;
        vec3.y = 1;
        vec3.z = 1;
        // Each goal result scales up over 0.4 s, and the next check is scheduled to match that
        // duration.
        TweenScale.Begin(m_kBattleGoalResults[0].gameObject, 0.4f, vec3);
        Invoke("CheckHitAttain", 0.4f);
    }

    private void CheckHitAttain() {
        if ( Game.PlayerData.m_csFightResult.m_i32Hitted.Get() <= BattleDataInfo.battledata.m_i32HittedMax ) {
            m_kBattleGoalIcons[1].spriteName = "common_hitcountflag";
            m_kBattleGoalResults[1].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_goal_attainment);
        }
        else {
            m_kBattleGoalIcons[1].spriteName = "common_hitcountflag_gray";
            m_kBattleGoalResults[1].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_goal_not_attainment);
        }
        m_kBattleGoalIcons[1].gameObject.SetActive(true);
        m_kBattleGoalResults[1].gameObject.SetActive(true);
        vec3.x = 1;
        vec3.y = 1;
        vec3.z = 1;
        TweenScale.Begin(m_kBattleGoalResults[1].gameObject, 0.4f, vec3);
        Invoke("CheckComboInterrupt", 0.4f);
    }

    private void CheckComboInterrupt() {
        // The combo count passes when it is at or below the level's m_i32AttackCombMin value.
        if ( Game.PlayerData.m_csFightResult.m_i32AttackCombNum.Get() <= BattleDataInfo.battledata.m_i32AttackCombMin ) {
            m_kBattleGoalIcons[2].spriteName = "common_comobhitflag";
            m_kBattleGoalResults[2].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_goal_attainment);
        }
        else {
            m_kBattleGoalIcons[2].spriteName = "common_comobhitflag_gray";
            m_kBattleGoalResults[2].text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.BattleResultPanel_goal_not_attainment);
        }
        m_kBattleGoalIcons[2].gameObject.SetActive(true);
        m_kBattleGoalResults[2].gameObject.SetActive(true);
        vec3.x = 1;
        vec3.y = 1;
        vec3.z = 1;
        TweenScale.Begin(m_kBattleGoalResults[2].gameObject, 0.4f, vec3);
        // The last goal check hands off to the reward counters, as AddValues does.
        if ( valueInfos.Count > 0 ) {
            for ( int i = 0; i < valueInfos.Count; ++i ) {
                valueInfos[i].LabelTitle.transform.parent.gameObject.SetActive(true);
            }
            InvokeRepeating("NumberAnimation", 0, 0.02f);
        }
        else {
            CheckLevelUp();
        }
    }

    /// <summary>
    /// Adds one row per reward icon ID and reads its count from m_piIconInfoCount at the same
    /// index, so that array must be at least as long. Starting at row 1 with 7 rewards, rows 1 to 5
    /// fill, then the sixth reward logs index 6 and returns, and the seventh is never added.
    /// </summary>
    private void TextLineInit(int iStartLine) {
        int iLineIndex = iStartLine;

        cs_get_reward_answer rewardAnswer = Game.PlayerData.m_GetRewardAnswer;

        //No.27 "获得"
        string szText = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DragCameraItem_27);

        for ( int i = 0; i < rewardAnswer.m_puiIconInfoID.Length; i++ ) {
            if ( iLineIndex < m_kLineTitles.Length ) {
                valueInfos.Add(new ValueInfo(0, rewardAnswer.m_piIconInfoCount[i], m_kLineTitles[iLineIndex], m_kLineValues[iLineIndex]));
                m_kLineTitles[iLineIndex].text = szText + dbc.m_Table.GetIconInfoName(rewardAnswer.m_puiIconInfoID[i]) + ":";
                m_kLineValues[iLineIndex].text = "0";
                ++iLineIndex;
            }
            else {
                Debuger.LogWarning("Text Line num out of limit : " + iLineIndex);
                return;
            }
        }
    }

    /// <summary>
    /// lineNum counts one header line if any first-row container is active, plus one per reward
    /// row. m_kLastLine is placed only when items exist.
    /// </summary>
    private void AdaptCenter() {
        int lineNum = 0;
        if ( m_kFirstLineTitles[0].transform.parent.gameObject.activeInHierarchy
            || m_kBattleGoalIcons[0].transform.parent.gameObject.activeInHierarchy
            || m_kLineTitles[0].transform.parent.gameObject.activeInHierarchy ) {
            ++lineNum;
        }

        lineNum += valueInfos.Count;
        cs_get_reward_answer rewardAnswer = Game.PlayerData.m_GetRewardAnswer;
        int itemNum = rewardAnswer.m_puiEquipID.Length + rewardAnswer.m_puiOtherID.Length;
        if ( itemNum > 0 ) {
            vec3.x = 0;
            vec3.z = 0;
            ZM_FIGHT_DATA_TYPE battleType = Game.PlayerData.m_csFightData.m_u32Type;
            if ( battleType == ZM_FIGHT_DATA_TYPE.ENDLESS || battleType == ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS || battleType == ZM_FIGHT_DATA_TYPE.FAST
                || battleType == ZM_FIGHT_DATA_TYPE.GUARD || battleType==ZM_FIGHT_DATA_TYPE.QIN_GUARD) {
                // The endless-style types use a fixed height. Other types use y -56 for fewer than
                // 5 lines, otherwise 120 minus 44 per line, so 6 lines give -144.
                m_kLastLine.transform.localPosition = new Vector3(0, 130, 0);
            }
            else if ( lineNum < 5 ) {
                vec3.y = -56;
                m_kLastLine.transform.localPosition = vec3;
            }
            else {
                vec3.y = 120 - 44 * lineNum;
                m_kLastLine.transform.localPosition = vec3;
            }
            ++lineNum;
        }
    }

    private void NumberAnimation() {
        int count = 0;
        for ( int i = 0; i < valueInfos.Count; ++i ) {
            if ( valueInfos[i].Value < valueInfos[i].MaxValue ) {
                // The step is MaxValue/80, but at least 1. A max of 200 steps by 2 and finishes in
                // 100 ticks, while a max of 30 steps by 1 and takes 30 ticks. The result is
                // clamped so it never passes the max.
                number = valueInfos[i].MaxValue / 80;
                if ( number < 1 ) {
                    number = 1;
                }
                valueInfos[i].Value += number;
                if ( valueInfos[i].Value > valueInfos[i].MaxValue ) {
                    valueInfos[i].Value = valueInfos[i].MaxValue;
                }
                valueInfos[i].LabelValue.text = valueInfos[i].Value.ToString();
            }
            // Rows with MaxValue of 0 or less count as finished at once.
            if ( valueInfos[i].Value >= valueInfos[i].MaxValue ) {
                ++count;
            }
        }
        // When every row is done, the repeating invoke is cancelled before the chain moves on.
        if ( count >= valueInfos.Count ) {
            CancelInvoke();
            CheckLevelUp();
        }
    }

    /// <summary>
    /// When a level-up is waiting, the panel is hidden and the level-up panel shown.
    /// OnLevelUpFinish later resumes with CreateItems.
    /// </summary>
    private void CheckLevelUp() {
        if ( Game.PlayerData.State.IsLevelUpWaiting ) {
            gameObject.SetActive(false);
            UI.PromptUI.ShowLevelUpPanel();
        }
        else {
            CreateItems();
        }
    }

    private void CreateItems() {
        // 加入道具物品
        cs_get_reward_answer result = Game.PlayerData.m_GetRewardAnswer;
        int itemNum = result.m_puiEquipID.Length + result.m_puiOtherID.Length;
        // With no items, it moves straight to the guide or button stage.
        if ( itemNum < 1 ) {
            ShowDefeatedGuide();
        }
        else {
            itemObjects = new GameObject[itemNum];
            UnityEngine.Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
            // The combined index covers equipment first, then other items. With 2 equipment items,
            // index 3 reads the other-item arrays at 1.
            for ( int i = 0; i < itemNum; ++i ) {
                itemObjects[i]=Instantiate(prefab) as GameObject;
                itemObjects[i].SetActive(false);
                itemObjects[i].transform.parent = m_kLastLine.transform;
                // Icons sit in rows of 5, spaced 120 apart. With 8 items, index 7 lands in row 1,
                // column 2, at x 0 and y -190. The row starts at x -220 for fewer than 5 items and
                // at -240 otherwise.
                vec3.y = ( -70 - i / 5 * 120 );
                vec3.z = 0;
                if ( itemNum < 5 ) {
                    vec3.x = ( -220 + i % 5 * 120 );
                    itemObjects[i].transform.localPosition = vec3;
                }
                else {
                    vec3.x = ( -240 + i % 5 * 120 );
                    itemObjects[i].transform.localPosition = vec3;
                }
                vec3.x = 2;
                vec3.y = 2;
                vec3.z = 1;
                itemObjects[i].transform.localScale = vec3;

                ItemIcons icons = itemObjects[i].GetComponent<ItemIcons>();

                uint m_u32BaseID;
                uint m_i32Count;
                int m_i32Index;
                ZM_ITEM_TYPE itemType;
                // Equipment always counts 1 and carries an inventory index. Other items get their
                // type from GetItemType and the index -1.
                if ( i < result.m_puiEquipID.Length ) {
                    m_u32BaseID = result.m_puiEquipID[i];
                    m_i32Count = 1;
                    m_i32Index = result.m_piEquipIndex[i];
                    itemType = ZM_ITEM_TYPE.EQUIP;
                }
                else {
                    m_u32BaseID = result.m_puiOtherID[i - result.m_puiEquipID.Length];
                    m_i32Count = (uint)( result.m_piOtherCount[i - result.m_puiEquipID.Length] );
                    itemType = Game.PlayerData.GetItemType(m_u32BaseID);
                    m_i32Index = -1;
                }

                // Equipment with an inventory index shows the owned item from m_pItem, and
                // equipment without one shows its base item. Types not listed leave the icon
                // uninitialised, but it is still revealed.
                switch ( itemType ) {
                    case ZM_ITEM_TYPE.EQUIP:
                        if ( m_i32Index > -1 ) {
                            icons.ItemInit(Game.PlayerData.m_pItem[m_i32Index], false, m_i32Count, null, null, null, true);
                        }
                        else {
                            icons.BaseItemInit(m_u32BaseID, false, m_i32Count, 0, null, null, true);
                        }
                        break;
                    case ZM_ITEM_TYPE.MaterialFrag:
                        icons.MaterialFragInit(m_u32BaseID, false, true, m_i32Count, null, true);
                        break;
                    case ZM_ITEM_TYPE.FASHION_ESSENCE:
                        icons.FashionEssenceInit(m_u32BaseID, false, true, m_i32Count, true);
                        break;
                    case ZM_ITEM_TYPE.ITEM:
                        icons.MountAdvancePillInit(m_u32BaseID, false, true, m_i32Count, true);
                        break;
                    case ZM_ITEM_TYPE.RUNESTONE:
                        icons.BaseRunestoneInit(m_u32BaseID, false, m_i32Count, true);
                        break;
                    case ZM_ITEM_TYPE.EquipMaterial:
                        icons.EquipMaterialInit(m_u32BaseID, false, true, m_i32Count, null, true);
                        break;
                }
            }
            m_kLastLine.SetActive(true);
            number = 0;
            ItemAnimation();
        }
    }

    /// <summary>
    /// Of the types that reach this method, only an ARENA loss can get guide buttons here. The
    /// other types handle their loss guide in Init.
    /// </summary>
    private void ShowDefeatedGuide() {
        ZM_FIGHT_DATA_TYPE battleType = Game.PlayerData.m_csFightData.m_u32Type;
        switch ( battleType ) {
            case ZM_FIGHT_DATA_TYPE.ARENA:
                if ( Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 0 ) {
                    if ( !DefeatedGuide() ) {
                        ButtonActive();
                    }
                }
                else {
                    ButtonActive();
                }
                break;

            default:
                ButtonActive();
                break;
        }
    }

    private void ItemAnimation() {
        // Reschedules itself every 0.2 s, revealing one object per call and tweening it from scale
        // 2 to 1.
        if ( number < itemObjects.Length ) {
            UI.PlaySound("EquipDrop");
            itemObjects[number].SetActive(true);
            vec3.x = 1;
            vec3.y = 1;
            vec3.z = 1;
            TweenScale.Begin(itemObjects[number], 0.2f, vec3);
            ++number;
            Invoke("ItemAnimation", 0.2f);
        }
        else if ( defeatedGuideRoot.gameObject.activeInHierarchy ) {
            // After guide buttons, UIButtonScale is switched on for each one, stopping at the
            // first button without that component. For an ARENA loss this is the second pass,
            // after the item icons.
            UIButtonScale scale;
            for ( int i = 0; i < itemObjects.Length; ++i ) {
                scale = itemObjects[i].GetComponent<UIButtonScale>();
                if ( null == scale ) {
                    break;
                }
                scale.enabled = true;
            }
            ButtonActive();
        }
        else if ( m_kLastLine.activeInHierarchy ) {
            // After item icons, the chain continues with ShowDefeatedGuide, which may start a
            // second reveal pass with guide buttons.
            ShowDefeatedGuide();
        }
        else {
            ButtonActive();
        }
    }

    /// <summary>
    /// The return button always appears. Refight appears only for NORMAL and ELITE once main-task
    /// progress reaches m_i32OpenRefight. Endless-style wins also spawn the turn-over reward.
    /// </summary>
    private void ButtonActive() {
        ZM_FIGHT_DATA_TYPE battleType = Game.PlayerData.m_csFightData.m_u32Type;
        switch ( battleType ) {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
            case ZM_FIGHT_DATA_TYPE.ELITE:
                if ( Game.PlayerData.m_i32MainTaskProgress >= Game.PlayerData.m_csServerConfig.m_i32OpenRefight ) {
                    m_kBtnRefight.SetActive(true);
                }
                break;

            case ZM_FIGHT_DATA_TYPE.GUARD:
            case ZM_FIGHT_DATA_TYPE.ENDLESS:
            case ZM_FIGHT_DATA_TYPE.FAST:
            case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
            case ZM_FIGHT_DATA_TYPE.QIN_GUARD:
                int result = Game.PlayerData.m_csFightResult.m_i32FightResult.Get();
                if ( result == 1 ) {
                    CreateTurnOverReward();
                }
                break;
        }
        m_kBtnReturn.SetActive(true);
    }

    private void CreateTurnOverReward(){
        // The null check keeps repeated calls from making a second instance.
        if ( null != turnOverReward ) {
            return;
        }
        GameObject go = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Battle/Battle/", "TurnOverReward")) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0, -30f);
        go.transform.localScale = Vector3.one;
        turnOverReward = go.GetComponent<TurnOverReward>();
    }

    private void QuitFight() {
        // Cancels any pending steps, including the delayed call that may have run this method.
        CancelInvoke();
        ZM_FIGHT_DATA_TYPE battleType = Game.PlayerData.m_csFightData.m_u32Type;
        switch ( battleType ) {
            case ZM_FIGHT_DATA_TYPE.CAR_ROB:
                // For CAR_ROB and ARENA, TOTAL means no guide button was chosen, so their portal
                // scene is loaded again. Otherwise the player returns to the city, and CAR_ROB
                // also quits the caravan scene and clears caravan data.
                if ( Game.PlayerData.State.DefeatedGuide == DefeatedGuideType.TOTAL ) {
                    Game.PlayerData.m_kCaravanOperateAnswer.m_kCaravanDetail = null;
                    Game.Battle.type = ZM_FIGHT_DATA_TYPE.CARAVAN_PORTAL;
                    GlobalScene.StartLoad(Game.PlayerData.m_csServerConfig.m_szCaravanLevelName);
                }
                else {
                    Game.NetworkRequest.RequestCaravanOperate(CaravanOperateCommand.QUIT_CARAVAN_SCENE);
                    Game.PlayerData.ClearCaravanInfos();
                    EventWrapper.Dispatch(GameEvent.BattleReturn2City);
                }
                break;

            case ZM_FIGHT_DATA_TYPE.ARENA:
                if ( Game.PlayerData.State.DefeatedGuide == DefeatedGuideType.TOTAL ) {
                    Game.Battle.type = ZM_FIGHT_DATA_TYPE.ARENA_PORTAL;
                    GlobalScene.StartLoad("level_PK");
                }
                else {
                    EventWrapper.Dispatch(GameEvent.BattleReturn2City);
                }
                break;

            default:
                EventWrapper.Dispatch(GameEvent.BattleReturn2City);
                break;
        }
    }

    /// <summary>
    /// Checks run in order, and the first failure shows a prompt and stops. The checks are vigor, a
    /// type-2 level that can only be played at the current progress, a type-1 level with a positive
    /// cap and no tries left, and a full bag. If every check passes, it opens the comrade panel
    /// when friends are available, or otherwise fades out and requests the fight with mode 0.
    /// </summary>
    private void RefightNormal() {
        BattleDataInfo.battledata = Game.PlayerData.GetLevelNormalPanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
        // 检测能否挑战本关
        if ( BattleDataInfo.battledata.m_i32VigorCost > Game.PlayerData.m_i32Vigor ) {
            // The buy popup appears only while vigor purchases remain. Otherwise a plain warning
            // is shown.
            if ( Game.PlayerData.GetPurchasePanel().m_i32VigorNum > 0 ) {
                UI.PromptUI.ShowPopupPanel(PopupType.VIGOR_LACK);
            }
            else {
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vigor_lack));
            }
        }
        else if ( BattleDataInfo.smallbattleindex != Game.PlayerData.m_pCampaignNormal[BattleDataInfo.bigbattleindex].m_i32LevelProgress && dbc.m_Table.GetLevelNormalLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 2 ) {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.instance_challenge_only_once));
        }
        else if ( dbc.m_Table.GetLevelNormalLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0 && BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum < 1 ) {
            // With a cap of 3 and 3 tries used, 0 remain, which is below 1, so the popup appears.
            // The leading 0 marks a normal level, and RefightElite passes 1.
            UI.PromptUI.ShowPopup(RewardPopupType.InstanceTimesLack, new System.Collections.ArrayList(){ 0, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex });
        }
        else if ( Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum ) {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.bag_full));
        }
        else if(Game.PlayerData.GetFightFriendPanel().i32Num > 0){
            BattleDataInfo.FightComradeName = null;
            GameUI.OpenPanel("fight_comrade");
        }
        else {
            BattleDataInfo.FightComradeName = null;
            TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
            // Clearing the handlers first leaves only the battle request to run when the fade
            // ends.
            tweenAlpha.onFinished.Clear();
            tweenAlpha.AddOnFinished(() => {
                Game.NetworkRequest.RequestBattleSmallCopy(false, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex, 0, string.Empty);
            });
            tweenAlpha.PlayReverse();
        }
    }

    /// <summary>
    /// Same checks and flow as RefightNormal, but with elite tables, progress and mode 1.
    /// </summary>
    private void RefightElite() {
        BattleDataInfo.battledata = Game.PlayerData.GetLevelElitePanel((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex);
        // 检测能否挑战本关
        if ( BattleDataInfo.battledata.m_i32VigorCost > Game.PlayerData.m_i32Vigor ) {
            if ( Game.PlayerData.GetPurchasePanel().m_i32VigorNum > 0 ) {
                UI.PromptUI.ShowPopupPanel(PopupType.VIGOR_LACK);
            }
            else {
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vigor_lack));
            }
        }
        else if ( BattleDataInfo.smallbattleindex != Game.PlayerData.m_pCampaignElite[BattleDataInfo.bigbattleindex].m_i32LevelProgress && dbc.m_Table.GetLevelEliteLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 2 ) {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.instance_challenge_only_once));
        }
        else if ( dbc.m_Table.GetLevelEliteLevelType((uint)BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex) == 1 && BattleDataInfo.battledata.m_i32FightNumMax > 0 && BattleDataInfo.battledata.m_i32FightNumMax - BattleDataInfo.battledata.m_i32FightNum < 1 ) {
            UI.PromptUI.ShowPopup(RewardPopupType.InstanceTimesLack, new System.Collections.ArrayList(){ 1, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex });
        }
        else if ( Game.PlayerData.m_i32ItemNum >= Game.PlayerData.m_i32ItemGridNum ) {
            UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.bag_full));
        }
        else if(Game.PlayerData.GetFightFriendPanel().i32Num > 0){
            BattleDataInfo.FightComradeName = null;
            GameUI.OpenPanel("fight_comrade");
        }
        else {
            BattleDataInfo.FightComradeName = null;
            TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
            tweenAlpha.onFinished.Clear();
            tweenAlpha.AddOnFinished(() => {
                Game.NetworkRequest.RequestBattleSmallCopy(false, BattleDataInfo.bigbattleindex, BattleDataInfo.smallbattleindex, 1, string.Empty);
            });
            tweenAlpha.PlayReverse();
        }
    }

    /// <summary>
    /// Only NORMAL and ELITE act. A win while the demon befall state is set shows that prompt
    /// instead of refighting, and result codes other than 0 and 1 do nothing.
    /// </summary>
    public void RefightClick() {
        int result = Game.PlayerData.m_csFightResult.m_i32FightResult.Get();
        ZM_FIGHT_DATA_TYPE battleType = Game.PlayerData.m_csFightData.m_u32Type;
        switch ( battleType ) {
            case ZM_FIGHT_DATA_TYPE.NORMAL:
                if ( result == 1 ) {
                    if ( Game.PlayerData.State.IsDemonBefall ) {
                        UI.PromptUI.DemonBefall();
                    }
                    else {
                        RefightNormal();
                    }
                }
                else if ( result == 0 ) {
                    RefightNormal();
                }
                break;

            case ZM_FIGHT_DATA_TYPE.ELITE:
                if ( result == 1 ) {
                    if ( Game.PlayerData.State.IsDemonBefall ) {
                        UI.PromptUI.DemonBefall();
                    }
                    else {
                        RefightElite();
                    }
                }
                else if ( result == 0 ) {
                    RefightElite();
                }
                break;
        }
    }

    public void ReturnClick() {
        // Ignored while any step is pending, including the 1.9 s delay before QuitFight, so
        // repeated clicks do not start a second exit.
        if ( !IsInvoking() ) {
            ZM_FIGHT_DATA_TYPE battleType = Game.PlayerData.m_csFightData.m_u32Type;
            switch ( battleType ) {
                case ZM_FIGHT_DATA_TYPE.NORMAL:
                case ZM_FIGHT_DATA_TYPE.ELITE:
                    // A NORMAL or ELITE win with demon befall set shows that prompt and keeps the
                    // panel open.
                    if ( Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1 && Game.PlayerData.State.IsDemonBefall ) {
                        UI.PromptUI.DemonBefall();
                        return;
                    }
                    break;
            }
            EventWrapper.Dispatch(GameEvent.BattleHidePlayerName, false);
            TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
            tweenAlpha.onFinished.Clear();
            // A win plays the jump-out event and quits after a fixed delay, while the fade runs
            // with no handler. A loss quits when the fade finishes.
            if ( Game.PlayerData.m_csFightResult.m_i32FightResult.Get() == 1 ) {
                EventWrapper.Dispatch(GameEvent.JumpOutAnimation);
                Invoke("QuitFight", 1.9f);
            }
            else {
                tweenAlpha.AddOnFinished(QuitFight);
            }
            tweenAlpha.PlayReverse();
        }
    }

    // 邀请
    public void InviteClick() {
        // Sets the invite flag and then leaves through the normal return flow.
        Game.PlayerData.State.IsDemonInviteFriend = true;
        ReturnClick();
    }
}
