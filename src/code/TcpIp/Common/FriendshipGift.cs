/*
 * Result codes for the friendship gift feature; apart from the success code, values start at 62.
 */
namespace TcpProto
{
    public enum FriendshipGiftErrorCode
    {
        ZM_ERROR_OK,  ///<成功
                      //Format:string*9
                      //response:ZM_ERROR_OBJ_CLOASE_FRIENDSHIP_GIFT
        ZM_ERROR_OBJ_CLOASE_FRIENDSHIP_GIFT = 62,//亲密礼关闭
        ZM_ERROR_OBJ_FRIENDSHIP_GIFT_FULL = 63,//赠送次数已达上限
        ZM_ERROR_OBJ_FRIENDSHIP_ONCE = 64,
                                          //Format:string*5
        ZM_ERROR_OBJ_FRIENDSHIP_NOT_FOUND,//            = 65
        ZM_ERROR_OBJ_FRIENDSHIP_REWARD_SET,//            = 66
        ZM_ERROR_OBJ_FRIENDSHIP_SEND_MAX,//                = 67 赠出上限
        ZM_ERROR_OBJ_FRIENDSHIP_REWARD_MAX,//            = 68
    }
}
