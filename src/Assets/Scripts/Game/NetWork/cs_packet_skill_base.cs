public class cs_packet_skill_base
{
    public cs_skill m_pcsSkill = new cs_skill();
}
