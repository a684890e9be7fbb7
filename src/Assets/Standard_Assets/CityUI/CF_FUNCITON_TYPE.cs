//主城功能编号 (the function ids of the city table, dbc_city_function, that the city bars treat specially;
//the numbers are the table's function ids: 14 meal, 104 guild fight notice, 110 month card, 111 rebate, 114 vigor
//overflow and 116 lottery are also switched on by number in FunctionBar and CityController)
public enum CF_FUNCITON_TYPE
{
    CF_FUNCITON_TYPE_QUEST_ARENA = 4,               //竞技场
    CF_FUNCITON_TYPE_SIGN_IN = 9,                   //签到
    CF_FUNCITON_TYPE_FINE = 10,                     //精彩活动
    CF_FUNCITON_TYPE_EVERY_MEALS = 14,              //膳食礼包
    CF_FUNCITON_TYPE_GVG_FIGHT = 19,                //会长军团战开启入口
    CF_FUNCITON_TYPE_GUILD_PVP = 23,                //公会远征
    CF_FUNCITON_TYPE_PARTY_INSTANCE = 24,           //组队副本
    CF_FUNCITON_TYPE_RICHSTORM = 25,                //冒险活动
    CF_FUNCITON_TYPE_PARADE = 29,                   //时装秀
    CF_FUNCITON_TYPE_QUEST_CARAVAN = 35,            //商队
    CF_FUNCITON_TYPE_TOP_UP_VIP = 36,               //充值
    CF_FUNCITON_TYPE_GVG_READY = 104,               //会长军团战准备入口
    CF_FUNCITON_TYPE_TYPE_DEMON_GOD = 105,          //魔神军团奖励
    CF_FUNCITON_TYPE_TYPE_GODDESS = 106,            //军团女神奖励
    CF_FUNCITON_TYPE_GVGBONUS = 107,                //军团战奖励
    CF_FUNCITON_TYPE_MONTH_CARD_REWARD = 110,       //月卡
    CF_FUNCITON_TYPE_FIRST_RECHARGE_REWARD = 111,   //返利
    CF_FUNCITON_EVENT_EscortReward = 112,           //护送结算
    CF_FUNCITON_EVENT_AssistEscortReward = 113,     //协助护送奖励
    CF_FUNCITON_TYPE_VigorOverflow = 114,           //精力溢出
    CF_FUNCITON_EVENT_PartyInstance = 115,          //组队副本邀请
    CF_FUNCITON_TYPE_TYPE_LOTTERY = 116,            //每日抽奖
    CF_FUNCITON_TYPE_DAILY_ADVENTURE_FOOD = 117,        //每日奇遇: 食物(活动0)
    CF_FUNCITON_TYPE_DAILY_ADVENTURE_METALLURGY = 118,  //每日奇遇: 冶炼(活动1)
    CF_FUNCITON_TYPE_DAILY_ADVENTURE_MEDICINE = 119,    //每日奇遇: 药品(活动2)
    CF_FUNCITON_TYPE_DAILY_ADVENTURE_JADE = 120,        //每日奇遇: 玉石(活动3)
    CF_FUNCITON_TYPE_DAILY_ADVENTURE_WEAPON = 121,      //每日奇遇: 武器(活动4)
    CF_FUNCITON_OPERATE_QQ_JOIN_VIP = 122,          //开通QQ会员
    CF_FUNCITON_OPERATE_QQ_JOIN_SVIP = 123,         //开通QQ超级会员
    CF_FUNCITON_OPERATE_QQ_RENEW = 124,             //QQ会员续费
}
