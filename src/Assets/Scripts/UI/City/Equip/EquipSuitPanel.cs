/*
 * Lists equipment-set rows. The panel shows one row more than the character's set level, up to
 * four, each built from the row prefab and given a staggered unfolding scale tween. Showing the
 * panel clears the old rows before building new ones.
 */
using UnityEngine;

public class EquipSuitPanel : GamePanel
{
    public Transform listRoot;
    private Object itemPrefab;

    protected override void OnCreatePanel()
    {
        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "EquipSuitItem");
    }

    protected override void OnDestroyPanel()
    {
        ClearSuitList();
        itemPrefab = null;
    }

    protected override void OnShowPanel()
    {
        ClearSuitList();
        LoadStyleList();
    }

    private void LoadStyleList()
    {
        // Set level 0 shows one row, and level 3 or more shows four.
        int index = Game.PlayerData.m_MainChar.m_i32EquipSetLevel + 1;
        if(index > 4)
        {
            index = 4;
        }

        for (int i = 0; i < index; ++i)
        {
            GameObject tempItem = Instantiate(itemPrefab) as GameObject;
            tempItem.transform.parent = listRoot;
            // Rows are stacked 340 units apart, downward.
            tempItem.transform.localPosition = new Vector3(0, -340 * i, 0);
            tempItem.transform.localScale = Vector3.one;
            tempItem.GetComponent<UIDragScrollView>().scrollView = listRoot.parent.GetComponent<UIScrollView>();
            tempItem.GetComponent<EquipSuitItem>().ShowStyleDetail(i + 1);
            if(i < 4)
            {
                // The first child starts flattened vertically and the tween opens it; each row
                // starts 0.1 s after the one above, the first after 0.2 s.
                tempItem.transform.GetChild(0).localScale = new Vector3(1,0,1);
                TweenScale tweenScale = tempItem.GetComponentInChildren<TweenScale>();
                tweenScale.delay = 0.2f + 0.1f * i;
                tweenScale.enabled = true;
                tweenScale.PlayForward();
            }
        }
    }

    public void ClearSuitList()
    {
        for (int i = 0; i < listRoot.childCount; ++i)
        {
            // Unity defers Destroy to the end of the frame, so the children stay in place while
            // this loop walks them by index.
            Destroy(listRoot.GetChild(i).gameObject);
        }
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
