/// <summary>
/// 游戏中的MSDK(QQ/微信)好友: a role of a platform friend, found by cs_player_data.PlayerStateNotify
/// from an account query (ZM_CHECK_ROLE_TYPE_BYACCOUNT).
/// </summary>
public class MsdkGameFriendDetail
{
    public ulong RoleId;
    public string OpenId;
    public string NickName;
    public string RoleName;
    public ushort Career;
    public int Level;
    public int CombatPower;
    public bool RefuseDonation;
}
