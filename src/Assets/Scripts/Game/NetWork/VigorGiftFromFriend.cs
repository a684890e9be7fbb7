public class VigorGiftFromFriend
{
    public ulong RoleId;
    public int Vigor;
    public string RoleName;
    public ushort Carrier;
    public int Level;
    public int CombatPower;
    public int m_iQQVipType;
}
