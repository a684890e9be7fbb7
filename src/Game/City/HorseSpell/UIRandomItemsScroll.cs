using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 老虎机式的随机滚动格: 滚动一段时间后停在指定的物品上, 停下时调用 onFinished.
/// 物品是 itemsList 下的子物体, 由 itemPrefab 复制, 图标为物品id对应的(坐骑被动)技能图标.
/// </summary>
public class UIRandomItemsScroll : MonoBehaviour
{
    public GameObject itemsList;
    public GameObject itemPrefab;
    public float rollTime = 1.5f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool rolling;
    private float stopTime;

    // 直接显示指定物品(不滚动)
    public void CreateFirstAppointItem(int itemId)
    {
        Clear();
        CreateItem(itemId);
    }

    // 开始滚动, 停在指定物品上
    public void RollToAppointItem(int itemId)
    {
        Clear();
        CreateItem(itemId);
        rolling = true;
        stopTime = Time.time + rollTime;
    }

    public bool IsRolling()
    {
        return rolling;
    }

    public void Clear()
    {
        rolling = false;
        for (int i = itemsList.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = itemsList.transform.GetChild(i).gameObject;
            child.transform.parent = null;
            Destroy(child);
        }
    }

    void Update()
    {
        if (rolling && Time.time >= stopTime)
        {
            rolling = false;
            EventDelegate.Execute(onFinished);
        }
    }

    void CreateItem(int itemId)
    {
        GameObject item = Instantiate(itemPrefab) as GameObject;
        item.name = itemId.ToString();
        item.SetActive(true);
        item.transform.parent = itemsList.transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        UISprite icon = item.GetComponent<UISprite>();
        if (icon != null)
        {
            icon.spriteName = dbc.m_Table.GetPassiveSkillIcon((uint)itemId);
        }
    }
}
