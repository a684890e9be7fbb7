using System.Collections.Generic;

public class cs_union_list : cs_packet_event_base
{
    public int m_i32UnionTotalNum;
    public int m_i32UnionNum;
    public int m_iRequestRecruit;
    public List<cs_union_list_base> m_kGuildList;

    /// <summary>
    /// 清空已收到的公会列表
    /// </summary>
    public void ClearGuildList()
    {
        if (m_kGuildList != null)
        {
            m_kGuildList.Clear();
        }
        m_i32UnionNum = 0;
    }
}
