public class cs_packet_char_skill : cs_packet_event_base
{
    public const int SKILL_NUM = 2;     //主动技能数

    public cs_packet_skill_base[] m_pSkillArray = new cs_packet_skill_base[SKILL_NUM];

    public cs_packet_char_skill()
    {
        for (int i = 0; i < SKILL_NUM; i++)
        {
            m_pSkillArray[i] = new cs_packet_skill_base();
        }
    }
}
