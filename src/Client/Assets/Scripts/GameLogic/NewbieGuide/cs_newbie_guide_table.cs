using System;
using System.Collections.Generic;

//新手指引表 (dbc.m_newbieGuide): 主城的新手指引(NewbieGuide)的段落, 按表里的顺序
//dbc_newbie_guide (read by cs_dbc_decoder): u16 row count, u32 first id, then one row per paragraph:
//  u32 paragraphId, u32 taskProgress, string target, u8 direction, u8 indication, u8 completion, string content
public class cs_newbie_guide_table
{
    public class Row
    {
        public int paragraphId;
        public int taskProgress;                            //主线任务进度为此值时进行
        public string target;                               //指引的物体(GameObject.Find的路径)
        public NewbieIndicationDirections direction;
        public NewbieIndicationTypes indication;
        public NewbieCompletionTypes completion;
        public string content;                              //额外提示面板的内容
    }

    private List<Row> m_Rows = new List<Row>();

    public cs_newbie_guide_table()
    {
        cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_newbie_guide");

        UInt32 uiRow = pDataTable.DecodePacketU16();
        pDataTable.DecodePacketU32();

        for (UInt32 i = 0; i < uiRow; i++)
        {
            Row row = new Row();
            row.paragraphId = (int)pDataTable.DecodePacketU32();
            row.taskProgress = (int)pDataTable.DecodePacketU32();
            row.target = pDataTable.DecodePacketString();
            row.direction = (NewbieIndicationDirections)pDataTable.DecodePacketU8();
            row.indication = (NewbieIndicationTypes)pDataTable.DecodePacketU8();
            row.completion = (NewbieCompletionTypes)pDataTable.DecodePacketU8();
            row.content = pDataTable.DecodePacketString();
            m_Rows.Add(row);
        }
    }

    //主线任务进度为 taskProgress 时的段落, 按表里的顺序
    public List<Row> GetByTaskProgress(int taskProgress)
    {
        return m_Rows.FindAll(r => r.taskProgress == taskProgress);
    }
}
