using System;
using System.Collections.Generic;

//随机名字表 (the parts a random name is made of)
//dbc_random_name (read by cs_dbc_decoder): u16 row count, u32 first id, then per row:
//  string firstName, string secondName, string lastName (an empty one adds nothing to its list)
public class cs_table_random_name
{
    public string[] m_pszFirstName;
    public string[] m_pszSecondName;
    public string[] m_pszLastName;

    public cs_table_random_name()
    {
        cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_random_name");

        UInt32 uiRow = pDataTable.DecodePacketU16();
        pDataTable.DecodePacketU32();

        List<string> first = new List<string>();
        List<string> second = new List<string>();
        List<string> last = new List<string>();
        for (UInt32 i = 0; i < uiRow; i++)
        {
            string name = pDataTable.DecodePacketString();
            if (!string.IsNullOrEmpty(name))
            {
                first.Add(name);
            }
            name = pDataTable.DecodePacketString();
            if (!string.IsNullOrEmpty(name))
            {
                second.Add(name);
            }
            name = pDataTable.DecodePacketString();
            if (!string.IsNullOrEmpty(name))
            {
                last.Add(name);
            }
        }

        m_pszFirstName = first.ToArray();
        m_pszSecondName = second.ToArray();
        m_pszLastName = last.ToArray();
    }
}
