using System.Collections.Generic;

public class cs_union_list : cs_packet_event_base
{
    public int m_i32UnionTotalNum;
    public int m_i32UnionNum;
    public int m_iRequestRecruit;
    public List<cs_union_list_base> m_kGuildList;
}
