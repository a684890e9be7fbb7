/// <summary>
/// Friendship gift request data: command defaulting to get, role id, refuse-donation flag.
/// </summary>
public class cs_c_friendship_gift
{
    public emFriendShipGiftSubID Command = emFriendShipGiftSubID.emFriendShipGiftGet;

    public ulong RoleId;

    public bool RefuseDonation;
}
