/*
 * Holds main-city UI state: a list of task functions for each layout, the bottom-right switcher's
 * expanded flag and status, and the main task progress read at setup. InitCityFunction fills the
 * layout map once from the city table. AddFunction appends to that map, and GetNowCityFunction
 * reads it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityUIData
{
    public int lastMainTaskProgress;
    private bool mExpandSwitcher;

    private CITY_SWITCHER_STATUSES _switcherStatus;

    //任务功能
    private Dictionary<uint, List<cs_city_function_base>> _cityLayoutFunctions = new Dictionary<uint, List<cs_city_function_base>>();

    public bool BottomRightOpen
    {
        get { return mExpandSwitcher; }
        set
        {
            // Fires OperateGuideTip only on a real change, so setting the same value twice sends
            // no event.
            if (value != this.mExpandSwitcher)
            {
                this.mExpandSwitcher = value;
                EventWrapper.Dispatch(GameEvent.OperateGuideTip);
            }
        }
    }


    //初始化功能。
    private bool InitFunction = false;
    public void InitCityFunction()
    {
        // The guard stops repeat calls from reading progress again. It also keeps Dictionary.Add
        // from being called for layouts already stored, which would throw on a duplicate key.
        if (InitFunction)
            return;
        this.InitFunction = true;

        lastMainTaskProgress = Game.CSStart.m_PlayerData.m_i32MainTaskProgress;
        Dictionary<uint, cs_city_layout> layouts = dbc.m_CityTabel.GetAllLayout();
        foreach (var kv in layouts)
        {
            cs_city_layout layout = kv.Value;
		
            List<cs_city_function_base> functions = dbc.m_CityTabel.GetTaskFunctionInLayout(layout.layoutId);
			// A layout whose lookup returns null gets no entry. GetNowCityFunction then returns
			// null for it until AddFunction creates a list.
			if (functions != null) this._cityLayoutFunctions.Add(layout.layoutId , functions);
        }
    }

    public void AddFunction(uint layoutId, cs_city_function_base cs)
    {
        List<cs_city_function_base> functions;
        if (_cityLayoutFunctions.ContainsKey(layoutId))
        {
            functions = _cityLayoutFunctions[layoutId];
        }
        else
        {
            functions = new List<cs_city_function_base>();
            _cityLayoutFunctions.Add(layoutId, functions);
        }

        functions.Add(cs);
    }

    public List<cs_city_function_base> GetNowCityFunction(uint layoutId)
    {
        if (_cityLayoutFunctions.ContainsKey(layoutId))
        {
            return _cityLayoutFunctions[layoutId];
        }

        return null;
    }

    public void SetSwitcherStatus(CITY_SWITCHER_STATUSES status)
    {
        this._switcherStatus = status;
    }

    public CITY_SWITCHER_STATUSES GetSwitcherStatus()
    {
        return this._switcherStatus;
    }

}
