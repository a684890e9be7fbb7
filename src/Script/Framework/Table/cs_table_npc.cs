using System;
using System.Collections.Generic;

//NPC表 (the city's NPCs)
//dbc_npc (read by cs_dbc_decoder): u16 row count, u32 first id, then per row:
//  u32 id, string name, string prefabName, string bornPoint, u32 functionId
public class cs_table_npc
{
    private Dictionary<uint, cs_npc_base> m_Npcs = new Dictionary<uint, cs_npc_base>();

    public cs_table_npc()
    {
        cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_npc");

        UInt32 uiRow = pDataTable.DecodePacketU16();
        pDataTable.DecodePacketU32();

        for (UInt32 i = 0; i < uiRow; i++)
        {
            cs_npc_base data = new cs_npc_base();
            data.m_u32ID = pDataTable.DecodePacketU32();
            data.m_szName = pDataTable.DecodePacketString();
            data.m_szPrefabName = pDataTable.DecodePacketString();
            data.m_szBornPoint = pDataTable.DecodePacketString();
            data.m_u32FunctionID = pDataTable.DecodePacketU32();
            m_Npcs[data.m_u32ID] = data;
        }
    }

    //the NPC with that id, null when there is none
    public cs_npc_base GetNpcBaseById(uint u32Id)
    {
        cs_npc_base data;
        if (!m_Npcs.TryGetValue(u32Id, out data))
        {
            return null;
        }
        return data;
    }
}
