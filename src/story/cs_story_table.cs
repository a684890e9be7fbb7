/*
 * Loads every row of the dbc_story table once, at construction, and groups the rows by story id so
 * that callers look stories up through GetStory. Each row is read field by field in a fixed order,
 * and that order must match the table's binary layout. Rows that share an id add their units to
 * the same cs_story_data, in file order.
 */
using System.Collections.Generic;

public class cs_story_table
{
  private Dictionary<uint, cs_story_data> m_stories = new Dictionary<uint, cs_story_data>();

  public cs_story_table()
  {
    cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_story");

    uint uiRow = pDataTable.DecodePacketU16();
    uint uiCol = pDataTable.DecodePacketU32();

    uint Id = 0;
    cs_story_data pData = null;
    for (uint i = 0; i < uiRow; ++i)
    {
      Id = pDataTable.DecodePacketU16();
      if (m_stories.ContainsKey(Id))
      {
        pData = m_stories[Id];
      }
      else
      {
        pData = new cs_story_data(Id);
        m_stories.Add(Id, pData);
      }

      story_unit_data unitData = new story_unit_data();
      unitData.unitId = pDataTable.DecodePacketU16();
      unitData.activeInfo.type = pDataTable.DecodePacketU8();
      unitData.activeInfo.prevAction = pDataTable.DecodePacketU16();
      uint delay = pDataTable.DecodePacketU32();
      // The table stores the delay in milliseconds, so 1500 becomes 1.5 seconds.
      unitData.activeInfo.delay = (float)delay / 1000;
      unitData.unitType = pDataTable.DecodePacketU16();
      unitData.pos.x = pDataTable.DecodePacketFloat();
      unitData.pos.y = pDataTable.DecodePacketFloat();
      unitData.pos.z = pDataTable.DecodePacketFloat();
      unitData.rotation.x = pDataTable.DecodePacketFloat();
      unitData.rotation.y = pDataTable.DecodePacketFloat();
      unitData.rotation.z = pDataTable.DecodePacketFloat();
      unitData.param1 = pDataTable.DecodePacketString();
      unitData.param2 = pDataTable.DecodePacketString();
      unitData.param3 = pDataTable.DecodePacketString();
      pData.AddUnit(unitData);

    }
  }

  public cs_story_data GetStory(uint storyId)
  {
    // An unknown id returns null instead of throwing.
    if (!m_stories.ContainsKey(storyId))
    {
      return null;
    }
    return m_stories[storyId];
  }
}
