/*
 * Forwards game telemetry to the DataEye analytics SDK through static wrappers around DCAgent,
 * DCAccount, DCVirtualCurrency, DCItem, DCCoin, DCTask, DCLevels and DCEvent. Every wrapper first
 * checks config.use_data_eye. Apart from the agent, login and pause/quit calls, each wrapper also
 * needs the private login flag, so the expected order is agentStart, then accountLogin, then any
 * other report, and accountLogout ends reporting. The purchase and reward overloads read their
 * amounts and labels from server answer packets, Game.PlayerData and dbc.m_Table at the moment
 * they are called. Fragment reporting is split across two calls that share static fields:
 * EquipFragmentInfoUpdate computes a name and a count, and EquipFragmentConsume later reports
 * them.
 */
using UnityEngine;

/// <summary>
/// 数据眼相关-----游戏数据统计分析
/// 此类作为游戏和数据眼的中间处理
/// </summary>
public class DataEyeSDK
{
    /// <summary>
    /// Fragment count set by EquipFragmentInfoUpdate and read by EquipFragmentConsume; it keeps its
    /// value between calls until the next update.
    /// </summary>
    private static int m_iEquipFragment;
    /// <summary>
    /// Fragment name paired with m_iEquipFragment; EquipFragmentInfoUpdate sets it to string.Empty
    /// when the shortfall cannot be covered, which stops EquipFragmentConsume from reporting.
    /// </summary>
    private static string m_szEquipFragmentName;
    /// <summary>
    /// Equipment name read by EquipDepartConsume, which reports only when this holds a non-null,
    /// non-empty string.
    /// </summary>
    private static string m_szDepartEquipName;

    /// <summary>
    /// Every member is static, so the private constructor prevents instances from being created
    /// outside the class.
    /// </summary>
    private DataEyeSDK()
    {
    }

    /// <summary>
    /// Set by accountLogin and cleared by accountLogout; IsEnable requires it, so every gated
    /// report made before login, or after logout, returns without reaching the SDK.
    /// </summary>
    private static bool _isLogin = false;

    /// <summary>
    /// 数据眼的初始化
    /// </summary>
    public static void agentStart()
    {
        // Only the config switch is checked here, not the login flag, because the SDK must be
        // initialised before any account can log in.
        if (!config.use_data_eye)
            return;

        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", "tx");
    }

    /// <summary>
    /// 暂停状态
    /// </summary>
    /// <param name="pause"></param>
    public static void agentOnPauseAndroid(bool pause)
    {
        // Pause is forwarded only once the Game.CSStart object exists and the config switch is on;
        // the login flag is not required.
        if ((null == Game.CSStart) || !config.use_data_eye)
        {
            return;
        }
        DCAgent.getInstance().OnApplicationPause(pause);
    }

    /// <summary>
    /// 退出游戏时上传用户数据
    /// </summary>
    public static void agentOnApplicationQuit()
    {
        if ((null == Game.CSStart) || !config.use_data_eye)
        {
            return;
        }

        // Same guards as the pause handler; the exit notification goes through a static call on
        // DCAgent, not through the singleton.
        DCAgent.onKillProcessOrExit();
    }

    /// <summary>
    /// 玩家登陆时上报登陆ID
    /// </summary>
    /// <param name="accountId"></param>
    public static void accountLogin(string accountId)
    {
        if (!config.use_data_eye)
            return;

        // Setting the flag here is what opens IsEnable for every other report method; without an
        // accountLogin call they all return without reporting.
        _isLogin = true;

        DCAccount.login(accountId);
    }

    /// <summary>
    /// Both conditions must hold: for example, with use_data_eye true but no accountLogin call yet,
    /// this returns false and the caller drops its report.
    /// </summary>
    private static bool IsEnable()
    {
        if (!config.use_data_eye)
            return false;

        if (!_isLogin)
            return false;

        return true;
    }

    /// <summary>
    /// 设置账号类型
    /// </summary>
    /// <param name="type"></param>
    public static void accountSetAccountType(DCAccountType type)
    {
        // Same guard as every account, item, coin, task and level wrapper below: nothing is sent
        // unless the switch is on and an account is logged in.
        if (!IsEnable())
            return;

        DCAccount.setAccountType(type);
    }

    /// <summary>
    /// 设置年龄
    /// </summary>
    /// <param name="age"></param>
    public static void accountSetAge(int age)
    {
        if (!IsEnable())
            return;

        DCAccount.setAge(age);
    }

    /// <summary>
    /// 角色等级
    /// </summary>
    /// <param name="level"></param>
    public static void accountSetLevel(int level)
    {
        if (!IsEnable())
            return;

        DCAccount.setLevel(level);
    }

    /// <summary>
    /// 设定角色性别
    /// </summary>
    /// <param name="gender"></param>
    public static void accountSetGender(DCGender gender)
    {
        if (!IsEnable())
            return;

        DCAccount.setGender(gender);
    }

    /// <summary>
    /// 设置游戏服务器
    /// </summary>
    /// <param name="server"></param>
    public static void accountSetGameServer(string server)
    {
        if (!IsEnable())
            return;

        DCAccount.setGameServer(server);
    }

    /// <summary>
    /// 玩家登出
    /// </summary>
    public static void accountLogout()
    {
        // Logout is skipped before Game.CSStart exists, and IsEnable makes logging out while not
        // logged in a no-op.
        if (null == Game.CSStart)
        {
            return;
        }
        if (!IsEnable())
            return;

        // The flag is cleared before the SDK logout, so from here on every gated report is dropped
        // until accountLogin runs again.
        _isLogin = false;

        DCAccount.logout();
    }

    /// <summary>
    /// 充值成功
    /// </summary>
    /// <param name="orderId"></param>
    /// <param name="currencyAmount"></param>
    /// <param name="currencyType"></param>
    /// <param name="paymentType"></param>
    public static void currencyCharge(string orderId, double currencyAmount, string currencyType, string paymentType)
    {
        if (!IsEnable())
            return;

        // This overload reports a payment with no level; the five-argument overload below sends
        // the same data plus a level id through paymentSuccessInLevel.
        DCVirtualCurrency.paymentSuccess(orderId, currencyAmount, currencyType, paymentType);
    }

    /// <summary>
    /// 充值成功
    /// </summary>
    /// <param name="orderId"></param>
    /// <param name="currencyAmount"></param>
    /// <param name="currencyType"></param>
    /// <param name="paymentType"></param>
    /// <param name="levelId"></param>
    public static void currencyCharge(string orderId, double currencyAmount, string currencyType, string paymentType, string levelId)
    {
        if (!IsEnable())
            return;

        DCVirtualCurrency.paymentSuccessInLevel(orderId, currencyAmount, currencyType, paymentType, levelId);
    } 

    /// <summary>
    /// 获得物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="itemType"></param>
    /// <param name="itemCount"></param>
    /// <param name="reason"></param>
    public static void itemGet(string itemId, string itemType, int itemCount, string reason)
    {
        if (!IsEnable())
            return;

        DCItem.get(itemId, itemType, itemCount, reason);
    }

    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="itemType"></param>
    /// <param name="itemCount"></param>
    /// <param name="virturalCurrency"></param>
    /// <param name="currencyType"></param>
    public static void itemBuy(string itemId, string itemType, int itemCount, int virturalCurrency, string currencyType)
    {
        if (!IsEnable())
            return;

        // The wrapper has no parameter for the last DCItem.buy argument, so string.Empty is always
        // passed.
        DCItem.buy(itemId, itemType, itemCount, virturalCurrency, currencyType, string.Empty);
    }

    /// <summary>
    /// 物品消费
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="itemType"></param>
    /// <param name="itemCount"></param>
    /// <param name="reason"></param>
    public static void itemConsume(string itemId, string itemType, int itemCount, string reason)
    {
        if (!IsEnable())
            return;

        DCItem.consume(itemId, itemType, itemCount, reason);
    }

    /// <summary>
    /// 任务
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="taskType"></param>
    public static void taskBegin(string taskId, DCTaskType taskType)
    {
        if (!IsEnable())
            return;

        DCTask.begin(taskId, taskType);
    }

    /// <summary>
    /// 任务完成
    /// </summary>
    /// <param name="taskId"></param>
    public static void taskComplete(string taskId)
    {
        if (!IsEnable())
            return;

        DCTask.complete(taskId);
    }

    /// <summary>
    /// 任务失败
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="reason"></param>
    public static void taskFail(string taskId, string reason)
    {
        if (!IsEnable())
            return;

        DCTask.fail(taskId, reason);
    }

    /// <summary>
    /// 虚拟币设定
    /// </summary>
    /// <param name="num"></param>
    /// <param name="coinType"></param>
    public static void coinSetNum(int num, string coinType)
    {
        if (!IsEnable())
            return;

        DCCoin.setCoinNum(num, coinType);
    }

    /// <summary>
    /// 虚拟币减少
    /// </summary>
    /// <param name="id"></param>
    /// <param name="lost"></param>
    /// <param name="left"></param>
    /// <param name="coinType"></param>
    public static void coinLost(string id, int lost, int left, string coinType)
    {
        if (!IsEnable())
            return;

        // The argument order differs between wrapper and SDK: callers pass (id, lost, left,
        // coinType), while DCCoin.lost receives (id, coinType, lost, left).
        DCCoin.lost(id, coinType, lost, left);
    }

    /// <summary>
    /// 虚拟币增加
    /// </summary>
    /// <param name="id"></param>
    /// <param name="gain"></param>
    /// <param name="left"></param>
    /// <param name="coinType"></param>
    public static void coinGet(string id, int gain, int left, string coinType)
    {
        if (!IsEnable())
            return;

        // The same reordering as coinLost: the wrapper's (id, gain, left, coinType) becomes (id,
        // coinType, gain, left) for DCCoin.gain.
        DCCoin.gain(id, coinType, gain, left);
    }

    /// <summary>
    /// 购买物品，失去虚拟币行为
    /// </summary>
    /// <param name="PacketEvent"></param>
    public static void coinLost(cs_packet_purchase_answer PacketEvent)
    {
        // Translates a purchase answer into coin-loss and item events; it calls the SDK directly,
        // so the checks here are the only gating.
        if (!IsEnable())
            return;

        // Any non-zero error code means the purchase did not happen, and nothing is reported.
        if (PacketEvent.m_i32ErrorCode != 0)
            return;

        // The command id is cast to the purchase enum; a value that matches no case below falls
        // through the switch and reports nothing.
        ZM_PURCHASE_COMMAND uiPurchaseType = (ZM_PURCHASE_COMMAND)PacketEvent.m_u32CID;
        switch (uiPurchaseType)
        {
            case ZM_PURCHASE_COMMAND.MONEY:
                {
                    // The spent amount comes from the purchase panel's price field, and the
                    // remaining balance is read from PlayerData.m_i32RMB at call time, so it
                    // reflects whatever that field holds when this runs.
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_1), "rmb", Game.PlayerData.GetPurchasePanel().m_i32MoneyRmb, Game.PlayerData.m_i32RMB);
                    // Besides the coin loss, a purchase of this kind is also recorded as an item
                    // buy, with m_i32Money as the item count and m_i32MoneyRmb as its price in
                    // "rmb".
                    DCItem.buy(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_1), LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_2), Game.PlayerData.GetPurchasePanel().m_i32Money, Game.PlayerData.GetPurchasePanel().m_i32MoneyRmb, "rmb", string.Empty);
                }
                break;

            case ZM_PURCHASE_COMMAND.VIGOR:
                {
                    // The vigor purchase follows the same pattern, using the vigor count and price
                    // fields of the purchase panel.
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_3), "rmb", Game.PlayerData.GetPurchasePanel().m_i32VigorRmb, Game.PlayerData.m_i32RMB);
                    DCItem.buy(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_3), LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_4), Game.PlayerData.GetPurchasePanel().m_i32Vigor, Game.PlayerData.GetPurchasePanel().m_i32VigorRmb, "rmb", string.Empty);
                }
                break;

            case ZM_PURCHASE_COMMAND.EQUIP_PACKAGE_GRID:
                {
                    // The extra package grid purchase follows the same pattern, using the panel's
                    // grid count and grid price.
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_5), "rmb", Game.PlayerData.GetPurchasePanel().m_i32PackageGridRmb, Game.PlayerData.m_i32RMB);
                    DCItem.buy(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_5), LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_6), Game.PlayerData.GetPurchasePanel().m_i32PackageGrid, Game.PlayerData.GetPurchasePanel().m_i32PackageGridRmb, "rmb", string.Empty);
                }
                break;

            case ZM_PURCHASE_COMMAND.EQUIP:
                {
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_7), "rmb", Game.PlayerData.GetPurchasePanel().m_i32EquipRmb, Game.PlayerData.m_i32RMB);
                    //发送装备统计
                    uint uiIndex = Game.PlayerData.GetPurchasePanel().m_pu32EquipId[Game.PlayerData.m_Purchase.m_i32Index];

                    // The equipment id is taken from the panel's equip id array at
                    // PlayerData.m_Purchase.m_i32Index. An item gain is reported only when the
                    // table gives a color above 1: for example, color 1 produces only the coin
                    // loss, while color 2 also reports one item gained.
                    if (dbc.m_Table.GetEquipColor(uiIndex) > 1)
                    {
                        DCItem.get(dbc.m_Table.GetEquipName(uiIndex), LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_8), 1, LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_7));
                    }
                }
                break;

            case ZM_PURCHASE_COMMAND.REFRESH_EQUIP:
                {
                    // A refresh reports only the coin loss; no item event is sent.
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_9), "rmb", Game.PlayerData.GetPurchasePanel().m_i32RefreshEquipRmb, Game.PlayerData.m_i32RMB);
                }
                break;

            case ZM_PURCHASE_COMMAND.LOTTERY:
                {
                    // The lottery cost is read from the lottery panel's cost array, indexed by
                    // PlayerData.m_Purchase.m_i32LotteryType, and then cast from uint to int.
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_10), "rmb", (int)Game.PlayerData.m_LotteryPanel.m_pu32BindRmbCost[Game.PlayerData.m_Purchase.m_i32LotteryType], Game.PlayerData.m_i32RMB);
                }
                break;

            case ZM_PURCHASE_COMMAND.INVEST:
                {
                    // This case reports a fixed amount of 2000 and does not read it from the
                    // purchase panel.
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_11), "rmb", 2000, Game.PlayerData.m_i32RMB);
                }
                break;

            case ZM_PURCHASE_COMMAND.GUARD:
                {
                    // The guard, endless and fast campaign purchases report only a coin loss, each
                    // with its own price field from the purchase panel.
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_12), "rmb", Game.PlayerData.GetPurchasePanel().m_i32CampaignGuardRmb, Game.PlayerData.m_i32RMB);
                }
                break;

            case ZM_PURCHASE_COMMAND.ENDLESS:
                {
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_13), "rmb", Game.PlayerData.GetPurchasePanel().m_i32EndlessRmb, Game.PlayerData.m_i32RMB);
                }
                break;
            case ZM_PURCHASE_COMMAND.FAST:
                {
                    DCCoin.lost(LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_14), "rmb", Game.PlayerData.GetPurchasePanel().m_i32FastRmb, Game.PlayerData.m_i32RMB);
                }
                break;
            case ZM_PURCHASE_COMMAND.FRIEND_POINT:
                // This purchase sends only a custom event, with no coin or item report.
                DCEvent.onEvent("invite_drink");
                break;
        }
    }

    /// <summary>
    /// 获得钻石的时候，统计钻石来源
    /// </summary>
    public static void coinGet()
    {
        // Labels the diamond source from the current reward answer in PlayerData, fires some
        // custom events, and then reports each gold-ingot entry of the reward as an "rmb" gain.
        if (!IsEnable())
            return;

        // This label is kept when the reward type matches no case, and also for the daily
        // adventure and soul sacrifice cases, which never assign it.
        string szGetCondition = "NONE";
        switch (Game.PlayerData.m_GetRewardAnswer.m_u32RewardType)
        {
            //充值
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_RMB_BIND_TEMP:
                // This reward type uses the same dataeye_11 text that coinLost uses for the INVEST
                // purchase.
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_11);
                break;
            //集气每日奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_TEAM_CAMPAIGN:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_15);
                break;
            //典韦章节一次奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_GUARD_SUB:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_16);
                break;
            //张辽章节一次奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_FAST_SUB:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_17);
                break;
            //张辽无尽一人无双
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_ENDLESS_SUB:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_18);
                break;
            //典韦无尽累计奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_ENDLESS_TOTAL:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_19);
                break;
            //赵云鹿民之护单次奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_HORSE_ENDLESS_SUB:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_20);
                break;
            //	赵云鹿民之护累计奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_HORSE_ENDLESS_TOTAL:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_21);
                break;
            //张辽 一人无双 累计奖励，重置也是这个
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_FAST_TOTAL:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_22);
                break;
            //	典韦把关累计奖励，重置也是这个
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAMPAIGN_GUARD_TOTAL:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_23);
                break;
            //	帮会战
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_GUILD_FIGHT:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_24);
                break;
            //	冲击战神
            case ZM_GET_REWARD_TYPE.FIGHT_GOD:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_25);
                break;
            //	冲击战女神
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_FIGHT_GODESS:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_26);
                break;
            //快速获得
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_FAST_GET:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_27);
                break;
            //	月卡
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_MONTHCARD:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_28);
                break;
            //	充值返钻
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CHARGE_BACK:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_29);
                break;
            //	普通章节
            case ZM_GET_REWARD_TYPE.LEVEL_NORMAL:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_30);
                break;
            //	精英章节
            case ZM_GET_REWARD_TYPE.LEVEL_ELITE:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_31);
                break;
            //	搜寻武魂
            case ZM_GET_REWARD_TYPE.SEARCH_COMB:
                // Search rewards both fire a custom event and set the label; the event is sent
                // before the error code is checked, so it fires even for a failed answer.
                DCEvent.onEvent("search_comb");
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_32);
                break;
            //	邮件礼包
            case ZM_GET_REWARD_TYPE.GIFT:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_33);
                break;
            //	竞技场战斗
            case ZM_GET_REWARD_TYPE.FIGHT_ARENA:
                {
                    szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_34);
                    DCEvent.onEvent("fight_arena");
                    break;
                }
            //	竞技场排行
            case ZM_GET_REWARD_TYPE.ARENA_RANKING:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_35);
                break;
            //	系统奖励，该字段只供版本更新比较
            case ZM_GET_REWARD_TYPE.REWARD_SYSTEM:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_36);
                break;
            //	抽奖
            case ZM_GET_REWARD_TYPE.LOTTERY:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_37);
                break;
            //	主线任务
            case ZM_GET_REWARD_TYPE.MAIN_TASK:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_38);
                break;
            //	购买装备
            case ZM_GET_REWARD_TYPE.PURCHASE_EQUIP:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_39);
                break;
            //	在线奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_OSA:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_40);
                // The login_day event fires only for OSA ids 118 to 121 inclusive: for example,
                // 119 fires it and 122 does not. The label is set either way.
                if (Game.PlayerData.m_GetRewardAnswer.m_i32OsaID >= 118 && Game.PlayerData.m_GetRewardAnswer.m_i32OsaID <= 121)
                    DCEvent.onEvent("login_day");
                break;
            //	押镖奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAR_MISSION:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_41);
                break;
            //	劫镖奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_CAR_ROB:
                szGetCondition = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_42);
                break;
            //	每日奇遇
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_DAILY_ADVENTURE:
                {
                    // The daily adventure event name depends on the current fight data type in
                    // PlayerData, not on the reward itself; any other type sends no event, and the
                    // label stays "NONE".
                    switch (Game.PlayerData.m_csFightData.m_u32Type)
                    {
                        case ZM_FIGHT_DATA_TYPE.QIN_GUARD:
                            DCEvent.onEvent("daily_adventure_catch");
                            break;
                        case ZM_FIGHT_DATA_TYPE.FAST:
                            DCEvent.onEvent("daily_adventure_boss");
                            break;
                        case ZM_FIGHT_DATA_TYPE.HORSE_ENDLESS:
                            DCEvent.onEvent("daily_adventure_horse");
                            break;
                        case ZM_FIGHT_DATA_TYPE.GUARD:
                            DCEvent.onEvent("daily_adventure_guard");
                            break;
                        case ZM_FIGHT_DATA_TYPE.ENDLESS:
                            DCEvent.onEvent("daily_adventure_endless");
                            break;

                    }
                    
                    break;
                }
            //	魂之祭礼奖励
            case ZM_GET_REWARD_TYPE.ZM_REWARD_TYPE_SOUL_SACRIFICE:
                // As with daily adventure, only the event is sent here, so any gold-ingot gain
                // from this reward is reported under the default label.
                DCEvent.onEvent("soul_sacrifice");
                break;
        }

        cs_get_reward_answer rewardAnswer = Game.PlayerData.m_GetRewardAnswer;
        // The error code is part of the loop condition, so a failed answer reports no gains at
        // all, although any events from the switch above have already fired.
        for (int i = 0; rewardAnswer.m_i32ErrorCode == 0 && i < rewardAnswer.m_puiIconInfoID.Length; i++)
        {
            // Only entries whose icon type is GOLD_INGOT are reported, each using the count at the
            // same index of m_piIconInfoCount. For example, ids [a, b] where only b is gold ingot
            // with count 50 produce a single gain of 50.
            if (dbc.m_Table.GetIconInfoType(rewardAnswer.m_puiIconInfoID[i]) == ZM_ITEM_TYPE.GOLD_INGOT)
                DCCoin.gain(szGetCondition, "rmb", rewardAnswer.m_piIconInfoCount[i], Game.PlayerData.m_i32RMB);
        }
    }

    /// <summary>
    /// 副本开始事件
    /// </summary>
    /// <param name="levelNumber"></param>
    /// <param name="levelId"></param>
    public static void levelsBegin(int levelNumber, string levelId)
    {
        if (!IsEnable())
            return;

        DCLevels.begin(levelId);
    }

    /// <summary>
    /// 副本结束事件
    /// </summary>
    /// <param name="levelId"></param>
    public static void levelsComplete(string levelId)
    {
        if (!IsEnable())
            return;

        DCLevels.complete(levelId);
    }

    /// <summary>
    /// 副本失败事件
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="failPoint"></param>
    public static void levelsFail(string levelId, string failPoint)
    {
        if (!IsEnable())
            return;

        DCLevels.fail(levelId, failPoint);
    }

    public static void EquipFragmentInfoUpdate(uint uiIndex, bool bUseUniversalPiece)
    {
        if (!IsEnable())
            return;

        // Works out how many of the equipment's own fragments to report as consumed when it is
        // composed. The required total comes from the table and the owned count from
        // m_pi32FragmentNum at uiIndex.
        int i32TotalFragment = (int)dbc.m_Table.GetEquipFragmentNum(uiIndex);
        int i32CurFragment = (int)Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[uiIndex];

        //到这里万能碎片可用数是通过数据库最大替代量得到，而非服务器再返回替代数量
        int i32ReplaceFragmentNum = (int)dbc.m_Table.GetEquipFragmentReplaceNum(uiIndex);


        // The owned universal-fragment count is read from index 2 of the same fragment array.
        int i32TotalReplaceFragment = (int)Game.PlayerData.m_csEquipFragment.m_pi32FragmentNum[2];
        // The shortfall is how many fragments are still missing. It is clamped to 0 below, so
        // owning more than the total counts as no shortfall.
        int i32InitFragmentNum = i32TotalFragment - i32CurFragment;

        if (i32InitFragmentNum < 0)
        {
            i32InitFragmentNum = 0;
        }

        // If the shortfall is larger than the table's substitution limit or than the owned
        // universal count, the item cannot be composed, so the name and count are cleared.
        // Example: total 10, owned 4, limit 5 gives a shortfall of 6 > 5, so both fields are
        // cleared.
        if (i32InitFragmentNum > i32ReplaceFragmentNum || i32InitFragmentNum > i32TotalReplaceFragment)
        {
            //合成天碎片清空
            m_szEquipFragmentName = string.Empty;
            m_iEquipFragment = 0;
        }
        else
        {
            m_szEquipFragmentName = dbc.m_Table.GetEquipFragmentName(uiIndex);
            if (bUseUniversalPiece)
            {
                // With universal pieces, the count is the total minus whichever is smaller: the
                // owned universal count or the limit. Example: total 10, limit 5, owned universal
                // 4 gives 4 < 5, so the count is 10 - 4 = 6.
                if (i32TotalReplaceFragment < i32ReplaceFragmentNum)
                {
                    m_iEquipFragment = i32TotalFragment - i32TotalReplaceFragment;
                }
                else
                {
                    m_iEquipFragment = i32TotalFragment - i32ReplaceFragmentNum;
                }
            }
            else
            {
                // Without universal pieces, the count is the total minus the shortfall, which
                // equals the owned count when that is within the total. Example: total 10, owned 7
                // gives 10 - 3 = 7; an owned count of 12 gives a shortfall of 0 and a count of 10.
                m_iEquipFragment = i32TotalFragment - i32InitFragmentNum;
            }
        }
    }

    public static void EquipFragmentConsume()
    {
        if (!IsEnable())
            return;

        // Reports only after an update has left a non-empty name and a positive count. The fields
        // are not reset afterwards, so calling this again repeats the same report until
        // EquipFragmentInfoUpdate changes them.
        if ((null != m_szEquipFragmentName) && (string.Empty != m_szEquipFragmentName) && (m_iEquipFragment > 0))
        {
            DCItem.consume(m_szEquipFragmentName, LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_48), m_iEquipFragment, LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_49));
        }
    }

    public static void EquipNameDepart(int iIndex)
    {
        if (!IsEnable())
            return;

    }

    public static void EquipDepartConsume()
    {
        if (!IsEnable())
            return;

        if ((null != m_szDepartEquipName) && (string.Empty != m_szDepartEquipName))
        {
            // Each call reports exactly one item consumed under the stored name, using the same
            // dataeye_8 type text as the equipment gain in coinLost.
            DCItem.consume(m_szDepartEquipName, LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_8), 1, LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.dataeye_50));
        }
    }

    public static void LevelStar(int i32StarNum)
    {
        if (!IsEnable())
            return;

        // Exactly 3 maps to star_num_3 and exactly 2 maps to star_num_2; any other value,
        // including 0, 4 or a negative number, falls to star_num_1.
        if (3 == i32StarNum)
        {
            DCEvent.onEvent("star_num_3");
        }
        else if (2 == i32StarNum)
        {
            DCEvent.onEvent("star_num_2");
        }
        else
        {
            DCEvent.onEvent("star_num_1");
        }
    }

    public static void EquipLevelup()
    {
        if (!IsEnable())
            return;

        // Like the other parameterless wrappers below, this sends one fixed custom event name
        // behind the usual gate.
        DCEvent.onEvent("equip_level_up");
    }

    public static void EquipEvolution()
    {
        if (!IsEnable())
            return;

        DCEvent.onEvent("equip_evolution");
    }

    public static void EquipDecompose()
    {
        if (!IsEnable())
            return;

        DCEvent.onEvent("equip_decompose");
    }

    public static void MaterialCompose()
    {
        if (!IsEnable())
            return;

        DCEvent.onEvent("material_compose");
    }

    public static void EquipRuneStone(cs_packet_runestone_operate_answer PacketEvent)
    {
        if (!IsEnable())
            return;

        // Only a successful answer is reported. Operate type 0 sends equip_rune_stone, type 1
        // sends equip_rune_stone_cultivate, and any other type sends nothing.
        if (0 == PacketEvent.m_kRunestoneOperateAnswer.m_u16ErrorCode)
        {
            if (0 == PacketEvent.m_kRunestoneOperateAnswer.m_u16OperateType)
            {
                DCEvent.onEvent("equip_rune_stone");
            }
            else if (1 == PacketEvent.m_kRunestoneOperateAnswer.m_u16OperateType)
            {
                DCEvent.onEvent("equip_rune_stone_cultivate");
            }
        }

    }

    public static void Car(cs_packet_caravan_operate_answer PacketEvent)
    {
        if (!IsEnable())
            return;

        if (PacketEvent.m_u16ErrorCode != 0)
            return;

        // Command 1 sends a numbered event only when caravan detail is present, and command 2
        // sends car_assist; other commands and non-zero error codes send nothing.
        if (1 == PacketEvent.m_u16OperateCommand)
        {
            if (null != PacketEvent.m_kCaravanDetail)
            {
                // The table index is shifted by one so event names start at 1: index 0 becomes
                // "car_1".
                int i32TableIndex = PacketEvent.m_kCaravanDetail.m_kCaravanInfo.m_u16TableIndex +1;
                DCEvent.onEvent("car_"+i32TableIndex);
            }
        }
        else if(2 == PacketEvent.m_u16OperateCommand)
        {
            DCEvent.onEvent("car_assist");
        }
    }

    public static void HorseUpgrad()
    {
        if (!IsEnable())
            return;

        DCEvent.onEvent("horse_upgrad");
    }

    public static void HorseLevel(int i32Level)
    {
        if (!IsEnable())
            return;

        // The level is incremented so the event name is one-based: level 0 sends "horse_1".
        i32Level++;
        DCEvent.onEvent("horse_" + i32Level);
    }

    public static void FashionStar(int i32Level)
    {
        if (!IsEnable())
            return;

        // The same one-based shift: star level 2 sends "fashion_star_3".
        i32Level++;
        DCEvent.onEvent("fashion_star_" + i32Level);
    }

    public static void Fashion(int i32Index)
    {
        if (!IsEnable())
            return;

        // The same one-based shift applied to the fashion index: index 0 sends "fashion_1".
        i32Index++;
        DCEvent.onEvent("fashion_" + i32Index);
    }

    public static void InviteFriend()
    {
        if (!IsEnable())
            return;

        DCEvent.onEvent("invite_friend");
    }

    public static void Lottery(cs_packet_lottery_info PacketEvent)
    {
        if (!IsEnable())
            return;

        // Each of the first three bet slots is checked on its own, so one packet can fire one, two
        // or all three lottery events; the array must have at least three elements.
        if (0 != PacketEvent.m_pi32BetNum[0])
        {
            DCEvent.onEvent("Lottery_1");
        }

        if (0 != PacketEvent.m_pi32BetNum[1])
        {
            DCEvent.onEvent("Lottery_10");
        }

        if (0 != PacketEvent.m_pi32BetNum[2])
        {
            DCEvent.onEvent("Lottery_100");
        }
    }

    public static void FightGod()
    {
        if (!IsEnable())
            return;

        DCEvent.onEvent("fight_god");
    }

    public static void FightGoddess()
    {
        if (!IsEnable())
            return;

        DCEvent.onEvent("fight_goddess");
    }

    public static void GuildFight()
    {
        if (!IsEnable())
            return;

        DCEvent.onEvent("guild_fight");
    }
}
