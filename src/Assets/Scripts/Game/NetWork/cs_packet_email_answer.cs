public class cs_packet_email_answer : cs_packet_event_base
{
    public uint m_u32ErrorCode;
    public uint m_u32MailId;
}
