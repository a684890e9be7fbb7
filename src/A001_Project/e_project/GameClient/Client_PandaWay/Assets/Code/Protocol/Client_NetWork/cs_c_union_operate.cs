// request record of ZM_CPID.UNION_OPERATE (command numbers as in ZM_UNION_OPERATE_COMMAND)
public class cs_c_union_operate
{
    public int m_u32CommandId;
    public int i32RankingStart;
    public int i32Num;
    public int i32RequestRecruit;
    public string szMessage;
}
