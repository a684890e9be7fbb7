using System;
using System.Collections.Generic;

//AI表 (each AI: its instructions in order; conditions and actions come from the AI condition/action tables of dbc.m_Table)
//dbc_ai (read by cs_dbc_decoder): u16 row count, u32 first id, then one row per instruction:
//  u32 aiId, u8 state, u8 subState, u32 condition1Id, u32 condition2Id, u32 condition3Id, u32 actionId
//  (the rows of one AI share its aiId and keep their order)
public class cs_table_ai
{
    private Dictionary<uint, cs_ai_base> m_Ais = new Dictionary<uint, cs_ai_base>();

    public cs_table_ai()
    {
        cs_table csTable = dbc.m_Table;
        cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_ai");

        UInt32 uiRow = pDataTable.DecodePacketU16();
        pDataTable.DecodePacketU32();

        Dictionary<uint, List<cs_ai_inst_base>> insts = new Dictionary<uint, List<cs_ai_inst_base>>();
        List<uint> order = new List<uint>();
        for (UInt32 i = 0; i < uiRow; i++)
        {
            uint u32AiId = pDataTable.DecodePacketU32();
            List<cs_ai_inst_base> list;
            if (!insts.TryGetValue(u32AiId, out list))
            {
                list = new List<cs_ai_inst_base>();
                insts.Add(u32AiId, list);
                order.Add(u32AiId);
            }

            cs_ai_inst_base inst = new cs_ai_inst_base();
            inst.m_i32State = (int)pDataTable.DecodePacketU8();
            inst.m_i32SubState = (int)pDataTable.DecodePacketU8();

            uint u32Condition = pDataTable.DecodePacketU32();
            inst.m_u32Condition1Type = csTable.GetAiConditionType(u32Condition);
            inst.m_u32Condition1Param = GetConditionParam(csTable, u32Condition);
            u32Condition = pDataTable.DecodePacketU32();
            inst.m_u32Condition2Type = csTable.GetAiConditionType(u32Condition);
            inst.m_u32Condition2Param = GetConditionParam(csTable, u32Condition);
            u32Condition = pDataTable.DecodePacketU32();
            inst.m_u32Condition3Type = csTable.GetAiConditionType(u32Condition);
            inst.m_u32Condition3Param = GetConditionParam(csTable, u32Condition);

            uint u32Action = pDataTable.DecodePacketU32();
            inst.m_u32ActionType = csTable.GetAiActionType(u32Action);
            inst.m_u32ActionParam = new uint[] { csTable.GetAiActionParam1(u32Action), csTable.GetAiActionParam2(u32Action), csTable.GetAiActionParam3(u32Action) };

            list.Add(inst);
        }

        foreach (uint u32AiId in order)
        {
            cs_ai_base ai = new cs_ai_base();
            ai.m_pAiInstBase = insts[u32AiId].ToArray();
            m_Ais.Add(u32AiId, ai);
        }
    }

    private static uint[] GetConditionParam(cs_table csTable, uint u32Condition)
    {
        return new uint[] { csTable.GetAiConditionParam1(u32Condition), csTable.GetAiConditionParam2(u32Condition), csTable.GetAiConditionParam3(u32Condition) };
    }

    //the AI with that id, null when there is none
    public cs_ai_base GetNpcBaseById(uint u32Id)
    {
        cs_ai_base data;
        if (!m_Ais.TryGetValue(u32Id, out data))
        {
            return null;
        }
        return data;
    }
}
