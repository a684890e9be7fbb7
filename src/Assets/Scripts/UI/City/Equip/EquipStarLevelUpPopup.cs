/*
 * Shows the result of a star level-up. The popup puts the item's before and after icons side by
 * side and lists each battle attribute that rose, with its old and new value. Init sets the title,
 * builds the icons and fills the attribute columns; CloseClick destroys the icons and calls the
 * callback.
 */
using UnityEngine;

public class EquipStarLevelUpPopup : MonoBehaviour
{
    public UILabel Title;
    public UILabel AttrDesc;
    public UILabel AttrValue; 
    public UILabel RightArrow;
    public UILabel NextAttrValue;

    public Transform ListRoot;

    private Callback mCallback;

    public void Init(int[] preAttrInfo, cs_item_data itemData, int preStarLevel, Callback callback)
    {
        mCallback = callback;
        Title.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.Popup_Star_Levelup_Succ_Title);

        CreateItemIcons(itemData, preAttrInfo, preStarLevel);

        AttrValueUpdate(preAttrInfo, itemData.m_pBattleAttr);
    }

    private void CreateItemIcons(cs_item_data itemData, int[] preAttrInfo, int preStarLevel)
    {
        Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");

        GameObject tempItem = Object.Instantiate(prefab) as GameObject;
        tempItem.transform.parent = ListRoot;
        // The left icon shows the pre-upgrade star level and attributes; the right icon at +66
        // shows the current item.
        tempItem.transform.localPosition = new Vector3(-66, 0, 0);
        tempItem.transform.localScale = Vector3.one;
        GameUITool.Destroy(tempItem.GetComponent<BoxCollider>());
        ItemIcons itemIcon = tempItem.GetComponent<ItemIcons>();
        itemIcon.BaseItemInit(itemData.m_u32ID, false,0, preStarLevel,null,preAttrInfo);

        tempItem = Object.Instantiate(prefab) as GameObject;
        tempItem.transform.parent = ListRoot;
        tempItem.transform.localPosition = new Vector3(66, 0, 0);
        tempItem.transform.localScale = Vector3.one;
        GameUITool.Destroy(tempItem.GetComponent<BoxCollider>());
        tempItem.GetComponent<ItemIcons>().ItemInit(itemData);
    }

    private void AttrValueUpdate(int[] preAttrInfo, int[] curAttrInfo)
    {
        // Without both attribute arrays the attribute labels keep their previous text.
        if (null == preAttrInfo || null == curAttrInfo) return;

        string name = string.Empty;
        string preValue = "[ffff00]";
        string curValue = "[00ff00]";
        string right = "[00ff00]";

        // Only indexes 0 to 20 that exist in both arrays are compared, and only attributes that
        // increased are listed.
        for (int i = 0; i < preAttrInfo.Length && i < curAttrInfo.Length&&i<=20; ++i)
        {
            if (curAttrInfo[i] <= preAttrInfo[i]) continue;
            name = name + dbc.m_Table.GetNameBattleAttrAreaName((uint)i) + ":\n";
            // The four columns each gain one line per listed attribute, so names, old values,
            // arrows and new values stay on the same rows. Each column's color tag is written
            // once, at the start.
            preValue = preValue + preAttrInfo[i] + (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1 ? "%\n" : "\n");
            curValue = curValue + curAttrInfo[i] + (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1 ? "%\n" : "\n");
            right += "-->\n";
        }

        AttrDesc.text = name;
        AttrValue.text = preValue;
        NextAttrValue.text = curValue;
        RightArrow.text = right;
    }


    public void CloseClick()
    {
        GameUITool.DestroyChildren(ListRoot);
        if (null != mCallback) { mCallback(); }
    }
}
