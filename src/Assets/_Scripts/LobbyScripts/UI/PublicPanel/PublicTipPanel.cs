/*
 * Static UI prompt helpers for the lobby: a wait-for-server indicator tied to outgoing request
 * IDs, a throttled queue of floating text tips, reward popups and simple tips placed near a given
 * object, combat-power and coin change notices, and translation of party, guild, runestone and
 * caravan error codes into on-screen warnings. ShowWaitData records a request ID in a pending list
 * and shows the indicator. HideWaitData later maps a server response ID to one or more request
 * IDs; for each one still pending, the entry is removed, the indicator is hidden and
 * WaitServerDataFinished is dispatched. All state lives in static fields, so it is shared by every
 * caller for the life of the process.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TcpProto;

/// <summary>
/// Every member is static and the class is never instantiated here; callers reach it directly by
/// type name.
/// </summary>
public class PublicTipPanel
{
    /// <summary>
    /// Holds objects that DestroyTipsInfo destroys one per call, scanning from the front.
    /// </summary>
    static ArrayList _tipsInfoArray = new ArrayList();
    /// <summary>
    /// Pending tip strings. ShowTipsInfo appends to the end and PlayTipsInfo takes from the end, so
    /// when several are waiting the newest is shown first.
    /// </summary>
    static List<string> _tipsStringArray = new List<string>();
    /// <summary>
    /// The single live simple-tip instance; ShowSimpleTip destroys the previous one before creating
    /// a new one, so at most one exists through this field.
    /// </summary>
    public static GameObject simpleTip;
    public static GameObject waitServerData;
    #region TipsPower
    /// <summary>
    /// Last combat power seen by tipPowerChange. The value 0 means no baseline yet, so the first
    /// change after startup is recorded without a popup.
    /// </summary>
    public static int power = 0;
    /// <summary>
    /// Last coin amount seen by tipMoneyChange in the City scene. The value 0 means no baseline
    /// yet, so the first call only records the amount.
    /// </summary>
    public static int nowMoney = 0;
    /// <summary>
    /// The last tips play time.
    /// </summary>
    public static float lastTipsTime = 0.0f;
	#endregion
	
	/// <summary>
	/// Request IDs that showed the indicator and still await a response. Entries are added by
	/// ShowWaitData and removed one at a time by HideWaitServerPacket(ZM_CPID).
	/// </summary>
	static List<ZM_CPID> m_kSendTypeList = new List<ZM_CPID>();

    /// <summary>
    /// Last request ID passed to ShowWaitData. It is set for every call, including IDs that do not
    /// show the indicator.
    /// </summary>
    public static ZM_CPID sendType;

	/// <summary>
	/// Must be called with the request type when a request is sent. Listed IDs show the indicator
	/// and are recorded as pending; team and caravan operations do so only for certain commands;
	/// any other ID only updates sendType and the log.
	/// </summary>
	public static void ShowWaitData(ZM_CPID cType)
	{
         Debuger.Log("ZM_CPID."+cType);
        sendType = cType;
       
        // An ID missing from this switch never enters the pending list, so no response can hide an
        // indicator for it through HideWaitData.
        switch (cType)
        {
            case ZM_CPID.ZM_CID_VIP_CONFIG:
            case ZM_CPID.ZM_CID_CHARGE_LIST:
            case ZM_CPID.ZM_CID_GOD_SEAL_OPERATE:
            case ZM_CPID.ZM_CID_AUTH_SESSION:
            case ZM_CPID.ZM_CID_AUTH_SESSION_2:
            case ZM_CPID.ZM_CID_CREATE_ROLE:
            case ZM_CPID.ZM_CID_PACKAGE_OBJECT_USE:
            case ZM_CPID.ZM_CID_ARENA_OPERATE:
            case ZM_CPID.ZM_CID_TASK_OPERATE:
            case ZM_CPID.ZM_CID_CHAT_OPERATE:
            case ZM_CPID.ZM_CID_PURCHASE:
            case ZM_CPID.ZM_CID_GET_REWARD:
            case ZM_CPID.ZM_CID_UNION_OPERATE:
            case ZM_CPID.ZM_CID_OTHER_ROLE_INFO:
            case ZM_CPID.ZM_CID_HORSE_OPERATE:
            case ZM_CPID.ZM_CID_GET_OPEN_SERVER_ACTIVITY_PACKAGE:
            case ZM_CPID.ZM_CID_GET_RANKING:
            case ZM_CPID.ZM_CID_EQUIP_LEVELUP:
            case ZM_CPID.ZM_CID_ITEM_SELL:
            case ZM_CPID.ZM_CID_EQUIP_EVOLUTION:
            case ZM_CPID.ZM_CID_EQUIP_DECOMPOSE_OPERATE:
            case ZM_CPID.ZM_CID_EQUIP_COMPOSE:
            case ZM_CPID.ZM_CID_CAMPAIGN_FIGHT:
            case ZM_CPID.ZM_CID_CAMPAIGN_FIGHT_GET_REWARD:
            case ZM_CPID.ZM_CID_SEARCH:
            case ZM_CPID.ZM_CID_FIGHT_GOD_OPERATE:
            case ZM_CPID.ZM_CID_GET_EQUIP_INFO:
            case ZM_CPID.ZM_CID_GET_FAST_RANK:
            case ZM_CPID.ZM_CID_GET_ENDLESS_RANK:
            case ZM_CPID.ZM_CID_GET_GUARD_RANK:
            case ZM_CPID.ZM_CID_FASHION_OPERATE:
            case ZM_CPID.ZM_CID_FAST_REWARD_GET:
            case ZM_CPID.ZM_CID_REQUEST_ROLES:
            case ZM_CPID.ZM_CID_LOGIN2:
            case ZM_CPID.ZM_CID_GUILD_FIGHT_OPERATE:
            case ZM_CPID.ZM_CID_CHECK_ROLE:
            case ZM_CPID.ZM_CID_FAST_RANKING_CHANGING:
            case ZM_CPID.ZM_CID_GET_HORSE_ENDLESS_RANK:
            case ZM_CPID.ZM_CID_LOTTERY:
            case ZM_CPID.ZM_CID_STAR_POS_OPERATE:
            case ZM_CPID.ZM_CID_ARENA_SHOP_BUY:
            case ZM_CPID.ZM_CID_EQUIP_STAR_UP:
            case ZM_CPID.ZM_CID_INLAY:
            case ZM_CPID.ZM_CID_MATERIAL_MAKE:
            case ZM_CPID.ZM_CID_MAIL_READ:
            case ZM_CPID.ZM_CID_MAIL_GET:
                // The indicator is shown before the ID is recorded; if PromptUI is null nothing
                // appears, but the ID is still recorded and will still be cleared by its response.
                ShowWaitServerPacket();
			    // Add does not check for an existing entry, so sending the same request twice
			    // leaves two entries, and each matching response removes only one of them.
			    m_kSendTypeList.Add(cType);	
				break;
            case ZM_CPID.ZM_CID_TEAM_OPERATE:
                // Reads the command already stored in PlayerData, so that command must be set
                // before this call. Only the team-list request shows the indicator.
                if (Game.PlayerData.m_TeamOperate.m_i32CommandID == (int)TeamOperateCommand.GET_TEAM_LIST)
                {
                    ShowWaitServerPacket();
                    m_kSendTypeList.Add(cType);
                }
                break;
            case ZM_CPID.ZM_CID_CAR_OPERATE:
                // Every caravan command except entering and leaving the caravan scene shows the
                // indicator.
                if (Game.PlayerData.m_kCaravanOperate.m_eOperateCommand != CaravanOperateCommand.ENTER_CARAVAN_SCENE &&
                    Game.PlayerData.m_kCaravanOperate.m_eOperateCommand != CaravanOperateCommand.QUIT_CARAVAN_SCENE)
                {
                    ShowWaitServerPacket();
                    m_kSendTypeList.Add(cType);
                }			
				break;
        }
    }

    /// <summary>
    /// Shows the indicator without recording any ID, so HideWaitServerPacket(ZM_CPID) cannot hide
    /// it; only the parameterless overload or a recorded response will.
    /// </summary>
    public static void ShowWaitServerPacket()
    {
        if (UI.PromptUI != null)
        {
            UI.PromptUI.ShowWaitServerPacket();
        }
    }

    /// <summary>
    /// Acts only if the ID is pending; otherwise it does nothing. Example: with
    /// [ZM_CID_CHAT_OPERATE] pending, a call for ZM_CID_PURCHASE is ignored, while a call for
    /// ZM_CID_CHAT_OPERATE empties the list and hides the indicator.
    /// </summary>
    public static void HideWaitServerPacket(ZM_CPID cpID)
    {
		if (m_kSendTypeList.Contains(cpID))
		{
        	// List.Remove drops only the first matching entry, so a duplicate stays pending.
        	m_kSendTypeList.Remove(cpID);	
			// The indicator is hidden as soon as any pending ID is answered, even when other IDs
			// remain in the list; those stay recorded until their own responses arrive.
			HideWaitServerPacket();
        }
    }
	
	/// <summary>
	/// Hides the indicator unconditionally and leaves m_kSendTypeList untouched, so IDs still
	/// recorded there will hide the indicator again when their responses arrive.
	/// </summary>
	public static void HideWaitServerPacket()
    {
        if (UI.PromptUI != null)
        {
            UI.PromptUI.DestroyWaitServerPacket();
        }

        // Dispatched after the destroy attempt even when PromptUI is null, so
        // WaitServerDataFinished listeners are notified whether or not an indicator existed.
        EventWrapper.Dispatch(GameEvent.WaitServerDataFinished);
    }


    /// <summary>
    /// Sets the shared WaitServerData flag before showing, and HideAlertWaitDataPermanent clears it
    /// before hiding; no request ID is recorded on this path.
    /// </summary>
    public static void ShowAlertWaitDataPermanent()
    {
        WaitServerData.m_bPermanent = true;
        PublicTipPanel.ShowWaitServerPacket();
    }

    public static void HideAlertWaitDataPermanent()
    {
        WaitServerData.m_bPermanent = false;
        PublicTipPanel.HideWaitServerPacket();
    }

    /// <summary>
    /// Called with each incoming server packet ID. It maps the response to the request IDs it
    /// answers and clears whichever of them are pending.
    /// </summary>
    public static void HideWaitData(ZM_SPID sType)
    {
        // ZM_SID_END bypasses the pending list: it hides the indicator and fires the event
        // directly, leaving m_kSendTypeList unchanged.
        if(sType == ZM_SPID.ZM_SID_END)
        {
            PublicTipPanel.HideWaitServerPacket();
            return;
        }

        Debuger.Log("ZM_SPID."+sType);
        // Each case calls the ID-taking overload, which skips IDs not pending, so one response can
        // name many requests while only those actually waiting have an effect.
        switch (sType)
        {
        // General result answer that clears most request types. Example: if only ZM_CID_PURCHASE
        // is pending, that entry is removed and the indicator hidden once; every other call here
        // finds nothing. Arena operate and the two mail requests are not listed and are cleared
        // only by their own cases below.
        case ZM_SPID.ZM_SID_RESULT_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CHAT_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_FASHION_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_REWARD);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_OPEN_SERVER_ACTIVITY_PACKAGE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_FAST_RANKING_CHANGING);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_AUTH_SESSION);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_AUTH_SESSION_2);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_REQUEST_ROLES);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_LOGIN2);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CREATE_ROLE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_PACKAGE_OBJECT_USE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_LEVELUP);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_ITEM_SELL);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_DECOMPOSE_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_EVOLUTION);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_COMPOSE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_SEARCH);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_HORSE_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_PURCHASE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_FIGHT_GOD_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_OTHER_ROLE_INFO);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_EQUIP_INFO);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_FAST_RANK);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_GUARD_RANK);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_ENDLESS_RANK);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_HORSE_ENDLESS_RANK);
			PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_FAST_REWARD_GET);
			PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
			PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GUILD_FIGHT_OPERATE);
			PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CHECK_ROLE);
			PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_RANKING);
			PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT_GET_REWARD);
			PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_TASK_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_TEAM_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_MESSAGE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_VIP_CONFIG);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CHARGE_LIST);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GOD_SEAL_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CAR_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_LOTTERY);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_STAR_POS_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_ARENA_SHOP_BUY);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_STAR_UP);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_INLAY);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_MATERIAL_MAKE);
            break;

        // Chat requests are also cleared by the general result answer above.
        case ZM_SPID.ZM_SID_PACKAGE_CHAT_INFO:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CHAT_OPERATE);
            break;

        // Role creation is also cleared by ZM_SID_ROLE_BASEATTR below and by the general result
        // answer.
        case ZM_SPID.ZM_SID_CREATE_ROLE:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CREATE_ROLE);
            break;

        // Both authentication variants are cleared by the same response, since either may be the
        // one waiting.
        case ZM_SPID.ZM_SID_AUTH_SESSION:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_AUTH_SESSION);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_AUTH_SESSION_2);
            break;

        // Other-role-info requests can be answered either by this sync start or by
        // ZM_SID_OTHER_ROLE_UPDATE further down.
        case ZM_SPID.ZM_SID_SYNC_START:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_OTHER_ROLE_INFO);
            break;

        // Base attributes arriving ends a pending role creation or either authentication request.
        case ZM_SPID.ZM_SID_ROLE_BASEATTR:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CREATE_ROLE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_AUTH_SESSION);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_AUTH_SESSION_2);
            break;

        // A character equipment packet ends a pending item-use request.
        case ZM_SPID.ZM_SID_PACKET_CHAR_EQUIP:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_PACKAGE_OBJECT_USE);
            break;

        // Matched explicitly but clears nothing, so it leaves any pending request waiting.
        case ZM_SPID.ZM_SID_PACKAGE_ITEM:
            break;

        case ZM_SPID.ZM_SID_EQUIP_LEVELUP_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_LEVELUP);
            break;

        // These three equipment and operation answers clear the same set of item and equipment
        // requests.
        case ZM_SPID.ZM_SID_EQUIP_DECOMPOSE:
        case ZM_SPID.ZM_SID_EQUIP_DECOMPOSE_ANSWER:
        case ZM_SPID.ZM_SID_OPERATE_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_ITEM_SELL);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_COMPOSE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_DECOMPOSE_OPERATE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_PACKAGE_OBJECT_USE);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_EVOLUTION);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_MATERIAL_MAKE);
            break;

        // The evolution answer also ends pending equipment info, level-up, star-up and inlay
        // requests.
        case ZM_SPID.ZM_SID_GET_EVOLUTION_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_EVOLUTION);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_EQUIP_INFO);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_LEVELUP);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_EQUIP_STAR_UP);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_INLAY);
            break;

        // Any of these three responses clears both the campaign fight and the team operation
        // requests.
        case ZM_SPID.ZM_SID_CAMPAIGN_FIGHT_ANSWER:
        case ZM_SPID.ZM_SID_FIGHT_DATA:
        case ZM_SPID.ZM_SID_TEAM_OPERATE_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_TEAM_OPERATE);
            break;

        case ZM_SPID.ZM_SID_SEARCH_UPDATE:
        case ZM_SPID.ZM_SID_SEARCH_DROP:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_SEARCH);
            break;

        // The reward answer ends six kinds of pending request, including lottery and search.
        case ZM_SPID.ZM_SID_GET_REWARD_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT_GET_REWARD);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_REWARD);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_FAST_REWARD_GET);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CAMPAIGN_FIGHT);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_LOTTERY);
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_SEARCH);
            break;

        case ZM_SPID.ZM_SID_OPEN_SERVER_ACTIVITY_INFO:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_OPEN_SERVER_ACTIVITY_PACKAGE);
            break;

        case ZM_SPID.ZM_SID_TASK_INFO:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_TASK_OPERATE);
            break;

        case ZM_SPID.ZM_SID_HORSE_OPERATE_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_HORSE_OPERATE);
            break;

        case ZM_SPID.ZM_SID_PURCHASE_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_PURCHASE);
            break;

        // Either the god level info or the fight result ends a pending fight-god operation.
        case ZM_SPID.ZM_SID_GOD_LEVEL_INFO:
        case ZM_SPID.ZM_SID_FIGHT_GOD_RESULT:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_FIGHT_GOD_OPERATE);
            break;

        case ZM_SPID.ZM_SID_OTHER_ROLE_UPDATE:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_OTHER_ROLE_INFO);
            break;

        case ZM_SPID.ZM_SID_CAMPAIGN_FAST_RANK:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_FAST_RANK);
            break;

        case ZM_SPID.ZM_SID_CAMPAIGN_GUARD_RANK:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_GUARD_RANK);
            break;

        case ZM_SPID.ZM_SID_CAMPAIGN_ENDLESS_RANK:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_ENDLESS_RANK);
            break;

        case ZM_SPID.ZM_SID_CAMPAIGN_HORSEENDLESS_RANK:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_HORSE_ENDLESS_RANK);
            break;

        // Fast rewards are also cleared by the reward answer and by the general result answer.
        case ZM_SPID.ZM_SID_FAST_REWARD_RESP:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_FAST_REWARD_GET);
            break;

        case ZM_SPID.ZM_SID_PACKAGE_FASHION:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_FASHION_OPERATE);
            break;
        case ZM_SPID.ZM_SID_RANKING_INFO:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GET_RANKING);
            break;
        case ZM_SPID.ZM_SID_GUILD_OPERATE_ANSWER:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_UNION_OPERATE);
            break;
        // Either multi-player data or guild fight info ends a pending guild fight operation.
        case ZM_SPID.ZM_SID_MULTI_PLAYER_DATA:
        case ZM_SPID.ZM_SID_ACTIVITY_GUILD_FIGHT_INFO:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GUILD_FIGHT_OPERATE);
            break;
        case ZM_SPID.ZM_SID_CHECK_ROLE:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CHECK_ROLE);
            break;
        case ZM_SPID.ZM_SID_MY_ROLES:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_REQUEST_ROLES);
            break;
        case ZM_SPID.ZM_SID_ENTERWORLD:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_LOGIN2);
            break;
        case ZM_SPID.ZM_SID_MESSAGE:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_MESSAGE);
            break;
        case ZM_SPID.ZM_SID_VIP_CONFIG:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_VIP_CONFIG);
            break;
        case ZM_SPID.ZM_SID_CHARGE_LIST:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CHARGE_LIST);
            break;
        case ZM_SPID.ZM_SID_GOD_SEAL_OPERATE_RESULT:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_GOD_SEAL_OPERATE);
            break;
        case ZM_SPID.ZM_SID_CAR_OPERATE_RESULT:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_CAR_OPERATE);
            break;
        case ZM_SPID.ZM_SID_ARENA_INFO:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_ARENA_OPERATE);
            break;
        // The star-position request is answered through this packet type.
        case ZM_SPID.ZM_SID_PACKET_CHAR_FABAO:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_STAR_POS_OPERATE);
            break;
        case ZM_SPID.ZM_SID_ARENA_SHOP_BUY:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_ARENA_SHOP_BUY);
            break;
        // A mail-add packet is what ends a pending mail fetch.
        case ZM_SPID.ZM_SID_MAIL_ADD:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_MAIL_GET);
            break;
        case ZM_SPID.ZM_SID_MAIL_READ:
            PublicTipPanel.HideWaitServerPacket(ZM_CPID.ZM_CID_MAIL_READ);
            break;
        // Unknown response IDs leave the pending list unchanged.
        default:
            break;
        }
    }

    /// <summary>
    /// Shows at most one queued tip per 1.2 seconds of Time.time. If called too early, the tip
    /// stays queued and is shown only by a later call, since nothing here schedules a retry.
    /// </summary>
    public static void PlayTipsInfo()
    {
        float currentTime = Time.time;

        // Example: a call at t=10.0 shows a tip and sets lastTipsTime to 10.0; a call at 10.5
        // gives 0.5, not over 1.2, so it shows nothing; the next call after 11.2 shows the next
        // tip.
        if (currentTime - lastTipsTime > 1.2)
        {
            // The timestamp is updated even when the queue is empty, so an empty call also starts
            // a new 1.2 second window.
            lastTipsTime = currentTime;
            if (_tipsStringArray.Count > 0)
            {
                // Taking the last element gives last-in, first-out order.
                string tipInfo = _tipsStringArray[_tipsStringArray.Count - 1];
                _tipsStringArray.RemoveAt(_tipsStringArray.Count - 1);

                // The string is already removed from the queue, so if PromptUI is null this tip is
                // dropped, not kept for later.
                if (UI.PromptUI != null)
                {
                    // A new tipsEffect instance is parented to PromptUI, reset to its origin at
                    // unit scale, and given the text through TipsEffect.Create.
                    GameObject go = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/", "tipsEffect")) as GameObject;
                    go.transform.parent = UI.PromptUI.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    TipsEffect effect = go.GetComponent<TipsEffect>();
                    effect.Create(tipInfo);
                }
            }
        }
    }

    /// <summary>
    /// Ignores null or empty text. Otherwise it queues the prefixed text and tries to show one tip
    /// at once, subject to the throttle in PlayTipsInfo.
    /// </summary>
    public static void ShowTipsInfo(string tips)
    {
        if (string.IsNullOrEmpty(tips))
        {
            return;
        }
        // Every queued tip carries this markup prefix; ShowSimpleTip adds the same one.
        tips = "[fff000]" + tips;

        _tipsStringArray.Add(tips);
        PlayTipsInfo();
    }

    /// <summary>
    /// Drops queued strings only; tips already on screen are unaffected.
    /// </summary>
    public static void ClearTipsInfo()
    {
        _tipsStringArray.Clear();
    }
	
	/// <summary>
	/// Finds the panel by its hierarchy path on each call and does nothing if it is absent. The
	/// popup is placed at the panel origin at 1.2 scale and receives the title.
	/// </summary>
	public static void ShowRewardInfo(string szTitle)
	{
	    GameObject uiPanel = GameObject.Find("UICamera/UIPanel");
			if (null != uiPanel)
			{
				GameObject tips = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/PublicPanel/", "NextWaveTips")) as GameObject;
				tips.transform.parent = uiPanel.transform;
				tips.transform.localPosition = Vector3.zero;
				tips.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				tips.transform.GetComponent<NextWaveTips>().Create(szTitle);	
			}
	}

     /// <summary>
     /// 显示奖励信息
     /// </summary>
     public static void ShowRewardInfo(ZM_FIGHT_DATA_TYPE fightType, int waveNum)
     {
         // Rewards stay 0 and the description empty for fight types other than the two handled
         // below, which leads to the early return further down.
         int money = 0;
         int exp = 0;
         int mountPoint = 0;
         string desc = string.Empty;

         // Table lookups use the current battle's sub ID and a zero-based row, so wave 1 reads row
         // 0.
         cs_table _tableUI = dbc.m_Table;

         switch (fightType)
         {
		 case ZM_FIGHT_DATA_TYPE.ENDLESS:
			 money = _tableUI.GetEndlessRewardMoney(Game.Battle.fightSubId, waveNum - 1);
             exp = _tableUI.GetEndlessRewardExp(Game.Battle.fightSubId, waveNum - 1);
            mountPoint = _tableUI.GetEndlessRewardMountPoint(Game.Battle.fightSubId, waveNum - 1);
			desc = _tableUI.GetEndlessDesc(Game.Battle.fightSubId, waveNum - 1);
             break;
		 case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
			 money = _tableUI.GetMountFightRewardMoney(Game.Battle.fightSubId, waveNum - 1);
             exp = _tableUI.GetMountFightRewardExp(Game.Battle.fightSubId, waveNum - 1);
            mountPoint = _tableUI.GetMountFightRewardMountPoint(Game.Battle.fightSubId, waveNum - 1);
			desc = _tableUI.GetMountFightDesc(Game.Battle.fightSubId, waveNum - 1);
             break;
         }

         // Table text "0" or "NULL" in any letter case counts as no description; otherwise "|"
         // marks line breaks, so "A|B" becomes "A" and "B" on two lines.
         if (!string.IsNullOrEmpty(desc))
         {
			 if ("0" != desc && !desc.Equals("NULL", System.StringComparison.OrdinalIgnoreCase))
			 {
				desc = desc.Replace("|", "\n");		
			 }
			 else
			 {
			 	desc = string.Empty;	
			 }
         }

         // Values below 1 count as no reward. With no description and no money, experience or
         // mount points, only a warning is logged and no popup is created.
         if (string.IsNullOrEmpty(desc) && money < 1 && exp < 1 && mountPoint < 1)
         {
             Debuger.LogWarning("ShowRewardInfo no reward");
             return;
         }
         // The popup is parented to the battle panel root and raised 96 units above its origin.
         GameObject go = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Battle/Battle/", "SubReward")) as GameObject;
         go.transform.parent = GameUI.PanelRoot;
         go.transform.localPosition = new Vector3(0f, 96f, 0f);
         go.transform.localScale = Vector3.one;
         SubRewardTip reward = go.transform.GetComponent<SubRewardTip>();
         // The title is a localized dynamic text filled with the wave number; the values and
         // description are passed to SubRewardTip.Init.
         string rewardString = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PublicTipPanel_1, waveNum.ToString());
         reward.Init(rewardString, money, exp, mountPoint, desc);
     }
    /// <summary>
    /// Destroys and removes the first entry that is a non-null GameObject, then stops, so one
    /// object goes per call. The loop needs such an entry to exist; if none does, the index passes
    /// Count and the ArrayList indexer throws.
    /// </summary>
    public static void DestroyTipsInfo()
    {
        if (_tipsInfoArray.Count > 0)
        {
            int index = 0;
            while (true)
            {     
                GameObject go = _tipsInfoArray[index] as GameObject;
                // Entries that are null, not GameObjects, or already destroyed are stepped over
                // and stay in the list.
                if (go != null)
                {
                    Object.Destroy(go);
                    _tipsInfoArray.RemoveAt(index);
                    break;
                }
                index++;
            }
        }
    }
    /// <summary>
    /// The anchor object must be non-null, since getSceenPos reads its transform. If PromptUI is
    /// null nothing happens and any existing simple tip is kept.
    /// </summary>
    public static void ShowSimpleTip(string tips,GameObject go)
    {
        tips = "[fff000]" + tips;
        if (UI.PromptUI != null)
        {
            // Destroying first keeps simpleTip pointing at the one live instance.
            DestroySimpleTip();
            simpleTip = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/PublicPanel/", "SimpleTip")) as GameObject;
            simpleTip.transform.parent = UI.PromptUI.transform;
            Vector3 posVec = getSceenPos(go);
            // The tip sits 60 units below the anchor's summed position, taken as a local position
            // under PromptUI.
            simpleTip.transform.localPosition = new Vector3(posVec.x, posVec.y-60, posVec.z);
            simpleTip.transform.localScale = Vector3.one;
            SimpleTip simpleInfoTip = simpleTip.GetComponent<SimpleTip>();
            simpleInfoTip.Init(tips);
        }
    }

    /// <summary>
    /// Clearing the field after Destroy lets the null check skip later calls.
    /// </summary>
    public static void DestroySimpleTip()
    {
        if (null != simpleTip)
        {
            Object.Destroy(simpleTip);
            simpleTip = null;
        }
    }

	/// <summary>
	/// Adds the local x and y of the object and of each ancestor, stopping before the root, whose
	/// own offset is not added. Scale and rotation are ignored and z stays 0. Example: a child at
	/// (10, 20) under a parent at (100, -50) under the root gives (110, -30, 0).
	/// </summary>
	public static Vector3 getSceenPos(GameObject ch)
	{
		Vector3 pos = new Vector3 (0, 0, 0);
		
		for (GameObject item = ch; item.transform.parent != null; item = item.transform.parent.gameObject) {
			pos.x += item.transform.localPosition.x;
			pos.y += item.transform.localPosition.y;
		}	
		return pos;
	}
    /// <summary>
    /// Compares current combat power with the stored value and, when it changed, records the new
    /// value. A popup showing the change from old to new appears only if a baseline existed, the
    /// City scene is loaded and PromptUI exists.
    /// </summary>
    public static void tipPowerChange()
	{
		int nPower=Game.PlayerData.GetRoleCombatPower();
        if (nPower != power)
        {
            // Example: power goes from 1000 to 1200 in City, so the popup receives (1000, 1200);
            // the same change in another scene only records 1200.
            if (power != 0 && Application.loadedLevelName == "City")
            {
                if (UI.PromptUI != null)
                {
                    GameObject obj = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/", "tipsPower")) as GameObject;
                    obj.name = "tipsPower";
                    obj.transform.parent = UI.PromptUI.transform;
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    CTipsPower script = obj.GetComponent<CTipsPower>();
                    script.targetPower(power, nPower);
                }
            }

            // Recorded in every scene, so a change made outside City is never shown later.
            power = nPower;
        }
	}

    /// <summary>
    /// 金币
    /// </summary>
    public static void tipMoneyChange()
    {
        // Runs only in City; elsewhere the baseline is left unchanged, so a gain made outside City
        // is reported on the next City call. Example: baseline 500, 300 earned in battle, back in
        // City shows "+300".
        if (Application.loadedLevelName == "City")//显示金币增加
        {
            if (nowMoney != 0)
            {
                long u32_Money = Game.PlayerData.m_u32Money;
                // A drop in money shows nothing; the lower amount still becomes the baseline
                // below.
                if (u32_Money > nowMoney)
                {
                    // The notice goes through ShowTipsInfo, so it is queued and throttled like any
                    // tip, and the coin sound plays at once.
                    PublicTipPanel.ShowTipsInfo(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_coin) + "+" + (Game.PlayerData.m_u32Money - nowMoney));
                    UI.PlaySound("GetCoin");
                }
            }
            nowMoney = (int)Game.PlayerData.m_u32Money;
        }
    }

    /// <summary>
    /// Maps a team error code to a localized warning. Mapped codes call UI.PromptUI without a null
    /// check, so PromptUI must exist; code 0 is silent and any other unmapped code is only logged.
    /// </summary>
    public static void PartyErrorCodeTip(int iErrCode)
    {
        switch (iErrCode)
        {
            case (int)PartyErrorCode.ZM_TEAM_ERR_FULL:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.team_full_cannot_join));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_FAILED:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.team_create_failure));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_TEAM_NOT_EXIST:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.team_no_exist));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_NOT_IN_TEAM:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_in_team));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_HAS_TEAM:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.have_team));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_MEMBER_NULL:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.team_member_no_exist));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_NOT_LEADER:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.not_leader));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_NOT_IN_GUILD:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.not_join_guild));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_GUILD_DIFFIENT:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.different_guild));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_MEMBER_MIN:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.population_lack));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_TEAM_CAMPAIGN_PROCESS:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.progress_no_open));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_TEAM_NULL_FOR_ME:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_suitable_team));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_CONFIG:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.config_error));
                break;
            case (int)PartyErrorCode.ZM_TEAM_ERR_IN_BATTLE:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cannot_join_fighting_team));
                break;
            default:
                if (iErrCode != 0)
                {
                    Debuger.Log("PartyErrorCodeTip Error:" + iErrCode);
                }
                break;
        }
    }

    /// <summary>
    /// Maps a guild error code to a localized warning; two codes pick their text from the command
    /// in the last guild operate answer, so that answer must be stored first. Code 0 is silent and
    /// unmapped codes are logged.
    /// </summary>
    public static void GuildErrorCodeTip(int iErrCode)
	{
		switch (iErrCode)
		{		
			case (int)GuildErrorCode.ZM_ERROR_NOT_EXISTS:
			     // The same not-exists code means missing info for a gift, and a missing member
			     // for any other command.
			     if(Game.PlayerData.m_CUnionOperateAnswer.u32CommandID == (int)GuildCommand.SEND_GIFT)
			     {
			     	UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cannot_find_info));	
			     }
			     else
			     {
			 	 	UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_member_no_exist));
			     }
				break;
			case (int)GuildErrorCode.ZM_ERROR_GUILD_CREATE_SAME_NAME:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_name_exist));
				break;
			case (int)GuildErrorCode.ZM_ERROR_GUILD_NOT_VICE_CHAIRMAN:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_jurisdiction_do_this));
				break;
			case (int)GuildErrorCode.ZM_ERROR_OPERATE_NOT_ALLOW:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.only_transfer_vice_president));
				break;
			case (int)GuildErrorCode.ZM_ERROR_GUILD_CREATE_MEMBER:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_have_enter_other_guild));
				break;
			case (int)GuildErrorCode.ZM_ERROR_GUILD_MEMBER_ALREADY:
				// For a join handled by a manager, the text says the target is already in another
				// guild; otherwise it refers to the player.
				if(Game.PlayerData.m_CUnionOperateAnswer.u32CommandID == (int)GuildCommand.MGR_JOIN)
			    {
			    	UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.target_enter_other_guild));
			    }
				else
				{
					UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_have_enter_other_guild));
				}
				break;
            case (int)GuildErrorCode.ZM_ERROR_GUILD_OTHER_MEMBER_ALREADY:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.already_guild_member));
                break;			
			case (int)GuildErrorCode.ZM_ERROR_GUILD_MEMBER_MAX:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_member_full_2));
				break;
            case (int)GuildErrorCode.ZM_ERROR_GUILD_VICE_PRESIDENT_ALREADY:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.target_already_vice_president));
                break;
            case (int)GuildErrorCode.ZM_ERROR_GUILD_NOT_MEMBER:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cannot_get_guild_info));
                break;
			case (int)GuildErrorCode.ZM_ERROR_GUILD_NAME_ILLEGAL:
				// This code alone goes through the queued floating tips instead of a warning.
				ShowTipsInfo( Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_name_illegal));
				break;		
			case (int)GuildErrorCode.ZM_ERROR_GUILD_JOIN_ALREADY:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.already_join_guild));
				break;
			case (int)GuildErrorCode.ZM_ERROR_GUILD_FIGHTING:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.guild_fighting_cannot_operate));
				break;
			case (int)GuildErrorCode.ZM_ERROR_GUILD_SKILL:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.lv_lack_upgrade_spell_failure));
				break;	
			case (int)GuildErrorCode.ZM_ERROR_OUT_OF_VICE_PRESIDENT_NUM:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vice_president_full));
				break;
			case (int)GuildErrorCode.ZM_ERROR_OVERFLOW:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.apply_number_full));
				break;
            default:
                if (iErrCode != 0)
                {
                    Debuger.Log("GuildErrorCodeTip Error:" + iErrCode);
                }
                break;
		}
	}

	/// <summary>
	/// Maps a runestone error code to a localized warning; code 0 is silent and unmapped codes are
	/// logged.
	/// </summary>
	public static void RunestoneErrorCodeTip(int iErrCode)
	{
		switch (iErrCode)
		{			
			case (int)RuneStoneErrorCode.EQUIP_NOT_EXIST:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.equip_not_exist));
				break;
			case (int)RuneStoneErrorCode.BAG_NOT_ENOUGH:
				// A full bag opens a popup panel instead of a plain warning.
				UI.PromptUI.ShowPopupPanel(PopupType.RUNESTONE_BAG_FULL);
				break;
			case (int)RuneStoneErrorCode.RUNESTONE_NOT_EXIST:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.no_find_runestore));
				break;
			case (int)RuneStoneErrorCode.HAS_BEEN_GOD_SEALED:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.runestore_have_used));
				break;
			case (int)RuneStoneErrorCode.DOUBLE_GOD_SEALED:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.equip_only_inlay_once));
				break;
			case (int)RuneStoneErrorCode.NO_GOD_SEALED:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.equip_no_inlay));
				break;
			case (int)RuneStoneErrorCode.WRONG_GOD_SEALED_ID:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.select_equip_not_godseal));
				break;
			case (int)RuneStoneErrorCode.NO_SELECT_PROPERTY:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.pray_property_select_error));
				break;
			case (int)RuneStoneErrorCode.LACK_FAITH_POINT:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.pray_godpowe_lack));
				break;
			case (int)RuneStoneErrorCode.CONFIG_DATA_ERROR:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.runestore_data_error));
				break;
            case (int)RuneStoneErrorCode.VIP_LEVEL_LACK:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vip_level_lack));
                break;	
            case (int)RuneStoneErrorCode.NO_COIN:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.ingot_lack));
                break;
            case (int)RuneStoneErrorCode.LACK_EQUIP_QUALITY:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.equip_quality_lack));
                break;			
            default:
                if (iErrCode != 0)
                {
                    Debuger.Log("RunestoneErrorCodeTip Error:" + iErrCode);
                }
                break;
		}
	}

	/// <summary>
	/// Maps a caravan error code to a localized warning; code 0 is silent and unmapped codes are
	/// logged. Several codes share texts used by other methods, such as ingot_lack and
	/// vip_level_lack.
	/// </summary>
	public static void CaravanErrorCodeTip(int iErrCode)
	{
		switch (iErrCode)
		{
			case (int)CarErrorCode.emCarErrNotExsit:
                // A not-exists error answering an enter-scene command shows nothing; any other
                // command shows the warning.
                if (Game.PlayerData.m_kCaravanOperateAnswer.m_u16OperateCommand == (int)CaravanOperateCommand.ENTER_CARAVAN_SCENE)
                {

                }
                else
                {
                    UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.caravan_not_exist));
                }
				break;
			case (int)CarErrorCode.emCarErrRollTime:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.refresh_times_limit));
				break;
			case (int)CarErrorCode.emCarErrNoCarPoint:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.car_point_lack));
				break;
			case (int)CarErrorCode.emCarErrQualityMax:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.caravan_highest_quality));
				break;
			case (int)CarErrorCode.emCarErrMissionCount:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.emCarErrMissionCount));
				break;
			case (int)CarErrorCode.emCarErrSelfBein:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.escort_in_the_caravan));
				break;
			case (int)CarErrorCode.emCarErrRobCount:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.emCarErrRobCount));
				break;
			case (int)CarErrorCode.emCarErrCarRobedMax:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.emCarErrCarRobedMax));
				break;
			case (int)CarErrorCode.emCarErrAddFaile:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.create_caravan_in_failed));
				break;
			case (int)CarErrorCode.emCarErrNotInGuild:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.emCarErrNotInGuild));
				break;
			case (int)CarErrorCode.emCarErrOtherGuard:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.caravan_had_other_assist));
				break;
			case (int)CarErrorCode.emCarErrSelfGuard:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.emCarErrSelfGuard));
				break;
			case (int)CarErrorCode.emCarErrSelfRob:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.emCarErrSelfRob));
				break;
			case (int)CarErrorCode.emCarErrFrequentGuard:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.for_help_too_often));
				break;
			case (int)CarErrorCode.emCarErrEtnyRecordFull:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.access_list_transfinite));
				break;
			case (int)CarErrorCode.emCarErrServerListBug:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.emCarErrServerListBug));
				break;	
			case (int)CarErrorCode.emCarErrRobberyNumMax:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.robbing_the_caravan_has_reached));
				break;
			case (int)CarErrorCode.emCarErrGuardCount:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.emCarErrGuardCount));
				break;
			case (int)CarErrorCode.emCarErrProtectGuildMember:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.assist_own_guild_member));
				break;
			case (int)CarErrorCode.emCarErrRobProtectGuild:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.cannot_rob_own_guild));
				break;
            case (int)CarErrorCode.emCarErrNoCoin:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.ingot_lack));
                break;
            case (int)CarErrorCode.emCarErrNoGuardAward:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_no_escort_caravan_award));
                break;
            case (int)CarErrorCode.emCarErrNoRobAward:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_no_rob_caravan_award));
                break;
            case (int)CarErrorCode.emCarErrVipLevelNotEnough:
                UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.vip_level_lack));
                break;
			case (int)CarErrorCode.emCarErrAddListFaile:
				UI.PromptUI.ShowWarning(Singleton<LanguageWrapper>.Instance.ChangeTipsText(TipsTextType.you_had_been_rob_this_caravan));
				break;
            default:
                if (iErrCode != 0)
                {
                    Debuger.Log("CaravanErrorCodeTip Error:" + iErrCode);
                }
                break;
		}
	}
}
