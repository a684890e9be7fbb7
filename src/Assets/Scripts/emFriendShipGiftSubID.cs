public enum emFriendShipGiftSubID
{
    emFriendShipGiftBaseInfo = 0,           //基础信息(是否拒绝, 已领/可领次数)
    emFriendShipGiftFuncSet = 1,            //设置是否拒绝赠送
    emFriendShipGiftGet = 2,                //领取某人赠送
    emFriendShipGiftGetAll = 3,             //领取全部
    emFriendShipGiftGetList = 4,            //可领取列表
    emFriendShipGiftSendToMe = 5,           //有人赠送给我
    emFriendShipGiftSendToMeList = emFriendShipGiftGetList, //赠送给我的列表, 即可领取列表 (the decoder reads it as GetList, cs_start takes it as SendToMeList)
    emFriendShipGiftSendToOther = 7,        //赠送给某人
    emFriendShipGiftSendToOthersList = 8,   //我已赠送的列表
}
