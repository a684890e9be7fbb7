public class cs_purchase_answer
{
    public ZM_PURCHASE_COMMAND m_u32CID;
    public int m_i32ErrorCode;
    public int m_i32Index;
}
