//功能模块 (a city function by its id in the city table, dbc_city_function)
public enum EModuleID
{
    Equip = 1,          //装备
    Mount = 2,          //坐骑
    Friend = 3,         //好友
    EquipLottery = 7,   //商城(锻造)
    EmailSystem = 8,    //邮件
    Guild = 15,         //公会
    Fashion = 28,       //时装
    HoroscopePve = 33,  //占星
}
