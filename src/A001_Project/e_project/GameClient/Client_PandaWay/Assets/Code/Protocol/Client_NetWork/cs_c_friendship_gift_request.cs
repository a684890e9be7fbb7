// request record of ZM_CPID.FRIENDSHIP_GIFT
public class cs_c_friendship_gift_request
{
    public emFriendShipGiftSubID Command;
    public ulong RoleId;
    public bool RefuseDonation;
}
