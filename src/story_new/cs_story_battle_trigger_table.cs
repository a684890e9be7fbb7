/*
 * Builds a lookup from trigger id to a group of battle story triggers by reading the
 * dbc_story_battle_trigger table at construction. Rows with the same trigger id are added to one
 * story_battle_trigger_group in file order. The class also has little-endian decode helpers that
 * read from a buffer passed in by the caller. They share the cursor m_i32Pos, and each call moves
 * it past the bytes it reads.
 */
using System;
using System.Collections.Generic;

public class cs_story_battle_trigger_table
{
  /// <summary>
  /// Cursor into the buffer given to the decode helpers. It starts at zero and nothing here resets
  /// it.
  /// </summary>
  private Int32 m_i32Pos;
  private Dictionary<uint, story_battle_trigger_group> m_storyTrigger = new Dictionary<uint, story_battle_trigger_group>();

  public cs_story_battle_trigger_table()
  {
    cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_story_battle_trigger");

    uint uiRow = pDataTable.DecodePacketU16();
    uint uiCol = pDataTable.DecodePacketU32();

    for (uint i = 0; i < uiRow; ++i)
    {
      uint triggerId = pDataTable.DecodePacketU16();
      story_battle_trigger_group data = null;
      if (m_storyTrigger.ContainsKey(triggerId))
      {
        data = m_storyTrigger[triggerId];
      }
      else
      {
        data = new story_battle_trigger_group();
        m_storyTrigger.Add(triggerId, data);
      }

      story_battle_trigger_info info = new story_battle_trigger_info();
      info.storyId = pDataTable.DecodePacketU16();
      info.battlePhase = (int)pDataTable.DecodePacketU8();
      // Any non-zero byte counts as true.
      info.attachTaskProcess = (0 == pDataTable.DecodePacketU8())?false:true;
      info.m_bCanSkip = (0 == pDataTable.DecodePacketU8()) ? false : true;
      info.DataStatSetPoint = pDataTable.DecodePacketU32();

      data.AddTrigger(info);
    }
  }

  public story_battle_trigger_group GetTriggerGroup(uint triggerId)
  {
    if (!m_storyTrigger.ContainsKey(triggerId))
    {
      return null;
    }
    return m_storyTrigger[triggerId];
  }

  private uint DecodePacketU8(Byte[] pReciveBuffer)
  {
    // Moves the cursor first, then returns the byte it just passed.
    m_i32Pos += 1;
    return pReciveBuffer[m_i32Pos - 1];
  }

  /// <summary>
  ///   解释封包为UInt16 类型数据
  /// </summary>
  private uint DecodePacketU16(Byte[] pReciveBuffer)
  {
    m_i32Pos += 2;
    uint b1 = (uint)pReciveBuffer[m_i32Pos - 2];
    uint b2 = (uint)pReciveBuffer[m_i32Pos - 1];
    // Low byte first: bytes 0x34 then 0x12 give 0x1234.
    return (b1 + (b2 << 8));
  }

  /// <summary>
  /// 解释封包为Uint32 类型数据
  /// </summary>
  private uint DecodePacketU32(Byte[] pReciveBuffer)
  {
    m_i32Pos += 4;
    uint b1 = (uint)pReciveBuffer[m_i32Pos - 4];
    uint b2 = (uint)pReciveBuffer[m_i32Pos - 3];
    uint b3 = (uint)pReciveBuffer[m_i32Pos - 2];
    uint b4 = (uint)pReciveBuffer[m_i32Pos - 1];
    // Low byte first: bytes 01 00 00 00 give 1.
    return (b1 + (b2 << 8) + (b3 << 16) + (b4 << 24));
  }

  /// <summary>
  /// 解释封包为String 类型数据
  /// </summary>
  public String DecodePacketString(Byte[] pReciveBuffer)
  {
    // A string is a two-byte length followed by that many UTF-8 bytes, and the cursor ends past
    // both.
    int i32Len = (int)DecodePacketU16(pReciveBuffer);
    int len = m_i32Pos;
    m_i32Pos += i32Len;
    return System.Text.Encoding.UTF8.GetString(pReciveBuffer, len, i32Len);
  }
}
