// request record of ZM_CPID.CTL_COMMAND (multi-player battle control, statistics at the end)
public class cs_c_control_operate
{
    public ZM_CONTROL_COMMAND m_u32CommandId;
    public int m_i32Param1;
    public int m_i32Param2;
    public int m_i32Param3;
    public cs_c_guild_fight_statistics_data m_Data = new cs_c_guild_fight_statistics_data();
}
