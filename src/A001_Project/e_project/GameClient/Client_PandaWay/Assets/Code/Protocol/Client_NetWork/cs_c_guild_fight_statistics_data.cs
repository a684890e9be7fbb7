// statistics of a multi-player (guild) fight sent with ZM_CONTROL_COMMAND.STATISTICS_DATA: frames played and kills/deaths per player
public class cs_c_guild_fight_statistics_data
{
    public int m_i32Frames;
    public int[] m_pi32KillNum;
    public int[] m_pi32DeadNum;
}
