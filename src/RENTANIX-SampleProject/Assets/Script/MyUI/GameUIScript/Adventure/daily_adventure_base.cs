public class daily_adventure_base
{
    public int m_i32RequestRoleLevel;
    public int m_i32RMB;
    public int m_i32Money;
    public int m_i32Vigor;
    public int m_i32FirendPoint;
    public int m_i32HorsePoint;
    public int m_i32LuckCoupon;
    public int m_i32ArenaCoin;
    public int m_i32CarPoint;
    public int m_i32GuildContr;
    public int m_i32Exp;
    public int m_i32GuildMedal;
    public int m_i32SearchToken;
    public int m_i32DropNum;
    public int[] m_pcsDropItemId;
    public int[] m_pcsDropItemNum;
}
