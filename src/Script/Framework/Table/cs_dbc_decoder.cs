using UnityEngine;
using System;

//读取一张dbc表 (reads one binary dbc_* table from cs_asset_bundle.m_DbcBundle field by field)
//the layout is the one cs_table_list reads: little-endian numbers, strings as a u16 length and UTF-8 bytes;
//a table starts with its u16 row count and u32 first id, then the rows.
//A missing table reads as empty: every number 0, every string empty (so its row count is 0).
public class cs_dbc_decoder
{
    public byte[] m_pTableBuffer;   //表格数据, null when the table is missing
    public Int32 m_i32Pos;          //读取位置

    public cs_dbc_decoder(string path)
    {
        TextAsset lTextAsset = csCommon.LoadText(cs_asset_bundle.m_DbcBundle, "", path);

        if (null == lTextAsset)
        {
            Debuger.LogError("[" + path + "] not found!");
            return;
        }

        m_pTableBuffer = new byte[lTextAsset.bytes.Length];
        Array.Copy(lTextAsset.bytes, m_pTableBuffer, m_pTableBuffer.Length);
    }

    public UInt32 DecodePacketU8()
    {
        if (null == m_pTableBuffer)
        {
            return 0;
        }
        return m_pTableBuffer[m_i32Pos++];
    }

    public UInt32 DecodePacketU16()
    {
        if (null == m_pTableBuffer)
        {
            return 0;
        }
        m_i32Pos += 2;

        UInt32 byte0 = (UInt32)m_pTableBuffer[m_i32Pos - 2];
        UInt32 byte1 = (UInt32)m_pTableBuffer[m_i32Pos - 1];
        return (byte0) + (byte1 << 8);
    }

    public UInt32 DecodePacketU32()
    {
        if (null == m_pTableBuffer)
        {
            return 0;
        }
        m_i32Pos += 4;

        UInt32 byte0 = (UInt32)m_pTableBuffer[m_i32Pos - 4];
        UInt32 byte1 = (UInt32)m_pTableBuffer[m_i32Pos - 3];
        UInt32 byte2 = (UInt32)m_pTableBuffer[m_i32Pos - 2];
        UInt32 byte3 = (UInt32)m_pTableBuffer[m_i32Pos - 1];
        return (byte0) + (byte1 << 8) + (byte2 << 16) + (byte3 << 24);
    }

    //IEEE 754 single, little-endian
    public float DecodePacketFloat()
    {
        return BitConverter.Int32BitsToSingle((Int32)DecodePacketU32());
    }

    public string DecodePacketString()
    {
        if (null == m_pTableBuffer)
        {
            return string.Empty;
        }
        Int32 slen = (Int32)DecodePacketU16();
        Int32 lOffset = m_i32Pos;
        m_i32Pos += slen;
        return System.Text.Encoding.UTF8.GetString(m_pTableBuffer, lOffset, slen);
    }
}
