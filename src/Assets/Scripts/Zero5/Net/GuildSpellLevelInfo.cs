public class GuildSpellLevelInfo : cs_packet_event_base
{
    public int[] m_i32GuildSpellLevels;
}
