using System;
using System.Collections.Generic;

//战斗指引表 (dbc.m_battleGuide)
//dbc_battle_guide (read by cs_dbc_decoder): u16 row count, u32 first id, then one row per step:
//  u32 guideId, u32 taskProgress, u8 triggerType, u32 param1, u32 param2, u16 delay, string target, string text, u32 setPoint
//  (the steps of one guide share its guideId and keep their order)
public class cs_battle_guide_table
{
    private Dictionary<uint, cs_battle_guide> m_Guides = new Dictionary<uint, cs_battle_guide>();

    public cs_battle_guide_table()
    {
        cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_battle_guide");

        UInt32 uiRow = pDataTable.DecodePacketU16();
        pDataTable.DecodePacketU32();

        for (UInt32 i = 0; i < uiRow; i++)
        {
            uint guideId = pDataTable.DecodePacketU32();
            int taskProgress = (int)pDataTable.DecodePacketU32();
            cs_battle_guide guide;
            if (!m_Guides.TryGetValue(guideId, out guide))
            {
                guide = new cs_battle_guide();
                guide.guideId = guideId;
                guide.taskProgress = taskProgress;
                m_Guides.Add(guideId, guide);
            }

            cs_battle_guide_unit unit = new cs_battle_guide_unit();
            unit.triggerType = pDataTable.DecodePacketU8();
            unit.param1 = pDataTable.DecodePacketU32();
            unit.param2 = pDataTable.DecodePacketU32();
            unit.delay = (int)pDataTable.DecodePacketU16();
            unit.target = pDataTable.DecodePacketString();
            unit.text = pDataTable.DecodePacketString();
            unit.DataStatSetPoint = pDataTable.DecodePacketU32();
            guide.AddUnit(unit);
        }
    }

    // 指引, 没有时为 null
    public cs_battle_guide GetByGuideId(int guideId)
    {
        cs_battle_guide guide;
        return m_Guides.TryGetValue((uint)guideId, out guide) ? guide : null;
    }
}
