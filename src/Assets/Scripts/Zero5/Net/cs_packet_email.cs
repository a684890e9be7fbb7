public class cs_packet_email
{
    public uint m_u32MailId;
    public uint m_u32Type;
    public string mTitle;
    public string mMessage;
    public uint m_u32ExpireUtc;
    public uint[] m_pu32ItemId;
    public int[] m_pi32ItemNum;
    public int[] m_pi32ItemStar;
    public bool mReadState;         //客户端已读
}
