/// <summary>
/// 一个配置的 AI（dbc_ai）：按顺序排列的指令
/// </summary>
public class cs_ai_base
{
    public cs_ai_inst_base[] m_pAiInstBase;
}
