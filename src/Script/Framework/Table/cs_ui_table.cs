using System;
using System.Collections.Generic;

//界面页签表 (the sheet forms: which tabs each city panel has and when they open)
//dbc_ui_sheet_form (read by cs_dbc_decoder): u16 row count, u32 first id, then one row per tab:
//  string formName, u16 functionId, string panelName, u32 openTaskProgress, string messageWhenNotOpen
//  (the rows of a form share its formName and functionId; tabs keep the rows' order)
public class cs_ui_table
{
    private Dictionary<string, CitySheetFormRelation> m_Forms = new Dictionary<string, CitySheetFormRelation>();

    public cs_ui_table()
    {
        cs_dbc_decoder pDataTable = new cs_dbc_decoder("dbc_ui_sheet_form");

        UInt32 uiRow = pDataTable.DecodePacketU16();
        pDataTable.DecodePacketU32();

        for (UInt32 i = 0; i < uiRow; i++)
        {
            string formName = pDataTable.DecodePacketString();
            int functionId = (int)pDataTable.DecodePacketU16();

            CitySheetFormRelation relation;
            if (!m_Forms.TryGetValue(formName, out relation))
            {
                relation = new CitySheetFormRelation();
                relation.FormName = formName;
                relation.FunctionId = functionId;
                m_Forms.Add(formName, relation);
            }

            CitySheetFormTab tab = new CitySheetFormTab();
            tab.PanelName = pDataTable.DecodePacketString();
            tab.OpenTaskProgress = (int)pDataTable.DecodePacketU32();
            tab.MessageWhenNotOpen = pDataTable.DecodePacketString();
            relation.TabList.Add(tab);
        }
    }

    public CitySheetFormRelation GetSheetFormRelation(string formName)
    {
        CitySheetFormRelation relation;
        if (formName == null || !m_Forms.TryGetValue(formName, out relation))
        {
            return null;
        }
        return relation;
    }

    //the tab tabName of the form formName, null when there is none
    public CitySheetFormTab GetSheetFormTab(string formName, string tabName)
    {
        CitySheetFormRelation relation = GetSheetFormRelation(formName);
        if (relation == null)
        {
            return null;
        }
        for (int i = 0; i < relation.TabList.Count; i++)
        {
            if (relation.TabList[i].PanelName == tabName)
            {
                return relation.TabList[i];
            }
        }
        return null;
    }

    //开启页签所需的主线任务进度, -1 when there is no such tab
    public int GetTabOpenProgress(string formName, string tabName)
    {
        CitySheetFormTab tab = GetSheetFormTab(formName, tabName);
        if (tab == null)
        {
            return -1;
        }
        return tab.OpenTaskProgress;
    }

    //the panel that the city function opens, empty when none does
    public string GetPanelNameByFunction_ForDev(int functionId)
    {
        foreach (CitySheetFormRelation relation in m_Forms.Values)
        {
            if (relation.FunctionId != 0 && relation.FunctionId == functionId)
            {
                return relation.FormName;
            }
        }
        return string.Empty;
    }
}
