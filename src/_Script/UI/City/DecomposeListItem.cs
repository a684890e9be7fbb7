using UnityEngine;

/// <summary>
/// 装备分解列表的一项: 背包里的装备(bagType 0)或材料库里的材料(bagType 111, index 为材料表下标),
/// 它的图标, 最多能分解出的碎片, 镶嵌了符石的标记, 以及分解按钮(参数 "bagType-index")
/// </summary>
public class DecomposeListItem : MonoBehaviour
{
    public UILabel LabelFragment;
    public UILabel LabelInlay;
    public ButtonCallBack BtnDecompose;

    ItemIcons mItemIcon;

    public void Init(int bagType, int index, UIScrollView scrollView, ButtonCallBackFunction decomposeClick)
    {
        if (null == mItemIcon)
        {
            GameObject obj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons")) as GameObject;
            obj.transform.parent = transform;
            obj.transform.localPosition = new Vector3(-330, 0);
            obj.transform.localScale = Vector3.one;
            obj.AddComponent<UIDragScrollView>().scrollView = scrollView;
            mItemIcon = obj.GetComponent<ItemIcons>();
        }

        int fragmentNum = 0;
        bool inlayed = false;
        if (111 == bagType)
        {
            cs_table table = dbc.m_Table;
            uint materialID = table.GetEquipMaterialHashID() + (uint)index;
            mItemIcon.EquipMaterialInit(materialID, true, true, (uint)table.GetEquipMaterialCount(materialID));
            fragmentNum = table.GetEquipMaterialDecomposeFragMaxNum(materialID);
        }
        else
        {
            cs_item_data item = Game.PlayerData.m_pItem[index];
            mItemIcon.ItemInit(item, true);
            fragmentNum = item.m_i32FragmentNum;
            inlayed = item.m_u16RunestoneIndex > 0;
        }

        LabelFragment.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DecomposeListItem_2, fragmentNum.ToString());
        LabelInlay.text = inlayed ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DecomposeListItem_1) : string.Empty;

        BtnDecompose.parameter = bagType + "-" + index;
        BtnDecompose.callBackFunction = decomposeClick;
    }

    void Remove()
    {
        if (null != mItemIcon)
        {
            GameUITool.Destroy(mItemIcon.gameObject);
            mItemIcon = null;
        }
    }
}
