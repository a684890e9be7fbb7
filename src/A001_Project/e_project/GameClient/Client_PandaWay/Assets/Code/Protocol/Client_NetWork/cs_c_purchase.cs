// request record of ZM_CPID.PURCHASE
public class cs_c_purchase
{
    public ZM_PURCHASE_COMMAND m_u32CommandId;
    public int m_i32Index;
    public int m_i32LotteryType;
    public string m_szFriend;
}
