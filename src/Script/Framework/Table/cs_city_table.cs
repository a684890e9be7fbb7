using System;
using System.Collections.Generic;
using UnityEngine;

//主城功能表 (the button bars of the main city and the functions on them)
//dbc_city_layout (read by cs_dbc_decoder): u16 row count, u32 first id, then per row:
//  u16 layoutId, u16 maxButtonCount, float buttonWidth, float buttonHeight
//dbc_city_function: u16 row count, u32 first id, then per row:
//  u16 functionId, u16 layoutId, u32 questProgress, u16 progressPosition,
//  string prefabName, string spriteName, string title, string openDesc
//dbc_city_small_function: u16 row count, u32 first id, then per row:
//  u16 flowFunctionId, u32 questProgress, string spriteName, string title, string openDesc
public class cs_city_table
{
    private Dictionary<uint, cs_city_layout> m_Layouts = new Dictionary<uint, cs_city_layout>();
    private Dictionary<int, cs_city_function_base> m_Functions = new Dictionary<int, cs_city_function_base>();
    private List<cs_city_small_function_base> m_SmallFunctions = new List<cs_city_small_function_base>();

    public cs_city_table()
    {
        cs_dbc_decoder pLayoutTable = new cs_dbc_decoder("dbc_city_layout");

        UInt32 uiLayoutRow = pLayoutTable.DecodePacketU16();
        pLayoutTable.DecodePacketU32();

        for (UInt32 i = 0; i < uiLayoutRow; i++)
        {
            cs_city_layout layout = new cs_city_layout();
            layout.layoutId = pLayoutTable.DecodePacketU16();
            layout.maxButtonCount = (int)pLayoutTable.DecodePacketU16();
            layout.buttonSize.x = pLayoutTable.DecodePacketFloat();
            layout.buttonSize.y = pLayoutTable.DecodePacketFloat();
            m_Layouts[layout.layoutId] = layout;
        }

        cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_city_function");

        UInt32 uiRow = pDataTable.DecodePacketU16();
        pDataTable.DecodePacketU32();

        for (UInt32 i = 0; i < uiRow; i++)
        {
            cs_city_function_base data = new cs_city_function_base();
            data.functionId = (int)pDataTable.DecodePacketU16();
            data.layoutId = pDataTable.DecodePacketU16();
            data.questProgress = (int)pDataTable.DecodePacketU32();
            data.progressPosition = (int)pDataTable.DecodePacketU16();
            data.prefabName = pDataTable.DecodePacketString();
            data.spriteName = pDataTable.DecodePacketString();
            data.title = pDataTable.DecodePacketString();
            data.openDesc = pDataTable.DecodePacketString();
            m_Functions[data.functionId] = data;
        }

        cs_dbc_decoder pSmallTable = new cs_dbc_decoder("dbc_city_small_function");

        UInt32 uiSmallRow = pSmallTable.DecodePacketU16();
        pSmallTable.DecodePacketU32();

        for (UInt32 i = 0; i < uiSmallRow; i++)
        {
            cs_city_small_function_base data = new cs_city_small_function_base();
            data.flowFunctionId = pSmallTable.DecodePacketU16();
            data.questProgress = (int)pSmallTable.DecodePacketU32();
            data.spriteName = pSmallTable.DecodePacketString();
            data.title = pSmallTable.DecodePacketString();
            data.openDesc = pSmallTable.DecodePacketString();
            m_SmallFunctions.Add(data);
        }
    }

    //the bar with that id, null when there is none
    public cs_city_layout GetLayout(uint u32LayoutId)
    {
        cs_city_layout layout;
        if (!m_Layouts.TryGetValue(u32LayoutId, out layout))
        {
            return null;
        }
        return layout;
    }

    //the function that the main task progress opens (a new button), null when that progress opens none
    public cs_city_function_base GetFunctionByProgress(int i32Progress)
    {
        foreach (cs_city_function_base data in m_Functions.Values)
        {
            if (data.questProgress > 0 && data.questProgress == i32Progress)
            {
                return data;
            }
        }
        return null;
    }

    //the small function that the main task progress opens (a new part of a function), null when it opens none
    public cs_city_small_function_base GetSmallFunctionByProgress(int i32Progress)
    {
        for (int i = 0; i < m_SmallFunctions.Count; i++)
        {
            if (m_SmallFunctions[i].questProgress == i32Progress)
            {
                return m_SmallFunctions[i];
            }
        }
        return null;
    }

    public Dictionary<uint, cs_city_layout> GetAllLayout()
    {
        return m_Layouts;
    }

    //the functions of that bar that the player's main task progress has opened, null when none
    public List<cs_city_function_base> GetTaskFunctionInLayout(uint u32LayoutId)
    {
        List<cs_city_function_base> functions = null;
        foreach (cs_city_function_base data in m_Functions.Values)
        {
            if (data.layoutId == u32LayoutId && data.questProgress <= Game.PlayerData.m_i32MainTaskProgress)
            {
                if (functions == null)
                {
                    functions = new List<cs_city_function_base>();
                }
                functions.Add(data);
            }
        }
        return functions;
    }

    //the function with that id, null when there is none
    public cs_city_function_base GetFunctionByFunctionId(int i32FunctionId)
    {
        cs_city_function_base data;
        if (!m_Functions.TryGetValue(i32FunctionId, out data))
        {
            return null;
        }
        return data;
    }

    //开启功能所需的主线任务进度, -1 when there is no such function (never opens)
    public int GetFunctionQuestProgress(uint u32FunctionId)
    {
        cs_city_function_base data;
        if (!m_Functions.TryGetValue((int)u32FunctionId, out data))
        {
            return -1;
        }
        return data.questProgress;
    }
}
