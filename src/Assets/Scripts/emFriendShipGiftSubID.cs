public enum emFriendShipGiftSubID
{
    emFriendShipGiftBaseInfo,
    emFriendShipGiftFuncSet,
    emFriendShipGiftGet,
    emFriendShipGiftGetAll,
    emFriendShipGiftSendToMe,
    emFriendShipGiftSendToMeList,
    emFriendShipGiftSendToOther,
    emFriendShipGiftSendToOthersList
}
