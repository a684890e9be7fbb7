using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹出菜单 (聊天文字的 查看信息/私聊/加为好友/删除好友): 调用者填好 items 后 PopupMenuUpdate 列出菜单项,
/// 点中一项后菜单收起, 该项成为 value 并执行 onChange
/// </summary>
public class UIPopupMenu : MonoBehaviour
{
    /// <summary>
    /// 菜单项
    /// </summary>
    public List<string> items = new List<string>();

    /// <summary>
    /// 选中一项时执行
    /// </summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>
    /// 菜单项的父节点, 菜单打开时显示
    /// </summary>
    public GameObject MenuRoot;

    /// <summary>
    /// 菜单项的高度
    /// </summary>
    public int ItemHeight = 40;

    private string mValue;

    /// <summary>
    /// 选中的菜单项
    /// </summary>
    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>
    /// 按 items 重建菜单项并打开菜单
    /// </summary>
    public void PopupMenuUpdate()
    {
        for (int i = MenuRoot.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(MenuRoot.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < items.Count; i++)
        {
            GameObject item = new GameObject("Item" + i);
            item.layer = MenuRoot.layer;
            item.transform.parent = MenuRoot.transform;
            item.transform.localPosition = new Vector3(0f, -ItemHeight * i, 0f);
            item.transform.localScale = Vector3.one;
            item.AddComponent<UILabel>().text = items[i];
            item.AddComponent<BoxCollider>();
            ButtonCallBack callBack = item.AddComponent<ButtonCallBack>();
            callBack.callBackFunction = ItemClick;
            callBack.parameter = items[i];
        }
        MenuRoot.SetActive(items.Count > 0);
    }

    private void ItemClick(string item)
    {
        MenuRoot.SetActive(false);
        value = item;
    }
}
