/*
 * Places the top-left city function buttons in a grid that fills each column top to bottom. Create
 * loads the layout for barId, instantiates one button prefab per function and keeps the
 * GameObjects; nothing in this class calls Create itself. ResetPosition sorts the buttons by
 * progressPosition and assigns each one a grid cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 主界面最顶层(左)
/// </summary>
public class CityTopLeftV : MonoBehaviour
{
    public TweenPosition _anim;
    public int barId;
    cs_city_layout layoutVo;
    /// <summary>
    /// Holds the created button GameObjects. Create only appends to it, and nothing in this class
    /// empties it.
    /// </summary>
    ArrayList al = new ArrayList();


    #region 按钮弹出与收进
    public void Show()
    {  
        _anim.PlayForward();
    }

    public void Hide()
    {        
        _anim.PlayReverse();
    }
    #endregion

    public cs_city_layout GetLayout()
    {
        return layoutVo;
    }

    #region 设置按钮位置
    //按钮生成初始位置设置
    public void Create()
    {
        if (barId > 0)
        {
            layoutVo = dbc.m_CityTabel.GetLayout((uint)barId);
            List<cs_city_function_base> list = Game.CSStart.m_PlayerData.m_CityData.GetNowCityFunction((uint)barId);
            if (list == null)
                return;
            for (int i = 0; i < list.Count; i++)
            {
                cs_city_function_base b = list[i];
                GameObject prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/CityUI/Functions/", b.prefabName) as GameObject;
                GameObject newobj = Instantiate(prefab) as GameObject;
                newobj.name = b.prefabName + b.functionId;
                newobj.transform.parent = this.transform;
                newobj.transform.localScale = new Vector3(1, 1, 1);
                newobj.GetComponent<FunctionBar>().Create(b);
                al.Add(newobj);
            }
            ResetPosition();
        }
    }

    //根据优先级重新排列按钮
    public void ResetPosition()
    {
        GameObject[] gArray = new GameObject[al.Count];
        int i = 0;
        for (i = 0; i < gArray.Length; i++)
        {
            gArray[i] = (GameObject)al[i];
        }

        // A bubble sort, ascending by progressPosition. The strict comparison keeps equal values
        // in creation order.
        for (int j = 1; j < gArray.Length; j++)
        {
            for (i = 0; i < gArray.Length - j; i++)
            {
                if (gArray[i].GetComponent<FunctionBar>().GetTemplate().progressPosition > gArray[i + 1].GetComponent<FunctionBar>().GetTemplate().progressPosition)
                {
                    GameObject temp = gArray[i];
                    gArray[i] = gArray[i + 1];
                    gArray[i + 1] = temp;
                }
            }
        }
        // A new column starts every maxButtonCount buttons. Example: with maxButtonCount 3 and
        // buttonSize (80, 60), buttons 0–2 sit at (0, -30), (0, -90), (0, -150) and button 3 at
        // (80, -30).
        int column = -1;
        for (i = 0; i < gArray.Length; i++)
        {
            if (i % layoutVo.maxButtonCount == 0)
                column++;
            GameObject temp = gArray[i];
            temp.transform.localPosition = new Vector3(layoutVo.buttonSize.x * column, -layoutVo.buttonSize.y * (i % layoutVo.maxButtonCount) - layoutVo.buttonSize.y / 2, 0);
        }
    }
    #endregion 
}
