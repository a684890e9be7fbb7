public class cs_packet_horse_operate_answer : cs_packet_event_base
{
    public uint m_u32CID;
    public int m_i32ErrorCode;
    public uint m_u32UpgradResult;
    public int m_i32BlessValue;
    public int[] m_pi32SkillExp;
    public uint[] m_pu32SkillCardId;
}
