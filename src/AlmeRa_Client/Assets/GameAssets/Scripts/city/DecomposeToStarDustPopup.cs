/*
 * Shows the outcome of splitting items into star dust, one row per split item, then resizes the
 * popup to fit. Init takes four parallel lists: row r uses splitedItems[r] and
 * splitedStarLevels[r] for the left icon, and starDusts[r] and starDustNums[r] for the right icon,
 * so all four lists need at least splitedItems.Count entries. AdaptHight counts the icons under
 * ListRoot, so it runs only after the loop has created them. CloseClick invokes the callback
 * stored by Init, and Remove destroys the icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecomposeToStarDustPopup : MonoBehaviour
{
    public UISprite Back;
    public UILabel Title;
    public UILabel Desc;
    public UIButton Button1;
    public UIButton Button2;
    public UIButton BtnClose;

    public UIWidget Container;
    public Transform ListRoot;

    Callback mCloseCallback;

    public void Init(Callback callback, List<uint> splitedItems, List<int> splitedStarLevels, List<uint> starDusts, List<uint> starDustNums)
    {
        mCloseCallback = callback;

        Title.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LotteryCardDecomposeTitle);
        Desc.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.LotteryCardDecomposeDesc);

        // Each split item takes two icons, so 3 items give 6 icons; an even i is the item and an
        // odd i is its star dust.
        int listLen = splitedItems.Count * 2;

        //加载列表
        Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        for (int i = 0; i < listLen; ++i)
        {
            GameObject obj = (Instantiate(prefab)) as GameObject;
            obj.transform.parent = ListRoot;
            // x alternates between -80 and 80, and i / 2 picks the row. With 3 items the first row
            // is at y = -120 and later rows are at 0 and 120, so the block is centred on ListRoot.
            obj.transform.localPosition = new Vector3(-80 + (i % 2) * 160, -120 * (splitedItems.Count - 1) * 0.5f + 120 * (i / 2));
            obj.transform.localScale = Vector3.one;
            //删除碰撞器
            GameUITool.Destroy(obj.GetComponent<BoxCollider>());
            ItemIcons item = obj.GetComponent<ItemIcons>();

            if ((i % 2) == 0) //物品
            {
                //相应等级材料 + 名称
                item.BaseItemInit(splitedItems[i / 2], true/*开启品质*/, 1/*初始化星级为1*/, splitedStarLevels[i / 2], "[00ff00]-->");
                item.ValidDesc.fontSize = 30;
                item.ValidDesc.pivot = UIWidget.Pivot.Center;
                item.ValidDesc.transform.localPosition = new Vector3(80, 0);
            }
            else //星尘
            {
                item.EquipMaterialInit(starDusts[i / 2], true, true, starDustNums[i / 2]);
            }
        }

        AdaptHight();
    }

    void AdaptHight()
    {
        Vector3 pos = new Vector3(0, 0, 0);
        int containerScrollHigt = 0;

        // A description whose height fits one line of text is pinned by its top edge, so it lines
        // up with taller multi-line descriptions.
        if(Desc.height <= Desc.fontSize + Desc.spacingY)
        {
            Desc.pivot = UIWidget.Pivot.Top;
        }
        pos.x = Desc.transform.localPosition.x;
        // pos starts at zero and only x is copied in, so the description is moved to y = 0 at the
        // top of the container.
        Desc.transform.localPosition = pos;
        containerScrollHigt += Desc.height;

        if(ListRoot.childCount > 0)
        { 
            // Half the list height is added before ListRoot is placed and half after, so ListRoot
            // sits at the list's vertical centre below the description. For example, 6 icons make
            // 3 rows, so each half adds CeilToInt(3.0) * 120 / 2 = 180.
            containerScrollHigt += (Mathf.CeilToInt(ListRoot.childCount / 2.0f)) * 120 / 2;

            pos = ListRoot.localPosition;
            pos.y = -containerScrollHigt;
            ListRoot.localPosition = pos;

            containerScrollHigt += (Mathf.CeilToInt(ListRoot.childCount / 2.0f)) * 120 / 2;
        }

        // offsetY is half the change in height. For example, a 400-high container that now needs
        // 360 gives -20, and one that now needs 440 gives +20. Integer division drops an odd
        // leftover pixel.
        int offsetY = (containerScrollHigt - Container.height) / 2;

        Container.height = containerScrollHigt;

        //适配底框
        if (offsetY < 0)//内容变矮，移动container
        {
            pos = Container.transform.localPosition;
            pos.y += offsetY;
            Container.transform.localPosition = pos;
        }
        else if(offsetY > 0)//延长底框，其余控件的y移动offsetY
        {
            // The background grows by the whole change, the top widgets move up by half of it and
            // the buttons move down by half, so everything stays symmetric around the centre.
            Back.height += offsetY * 2;

            pos = Title.transform.parent.localPosition;
            pos.y += offsetY;
            Title.transform.parent.localPosition = pos;

            pos = BtnClose.transform.localPosition;
            pos.y += offsetY;
            BtnClose.transform.localPosition = pos;

            pos = Container.transform.localPosition;
            pos.y += offsetY;
            Container.transform.localPosition = pos;

            pos = Button1.transform.localPosition;
            pos.y -= offsetY;
            Button1.transform.localPosition = pos;

            pos = Button2.transform.localPosition;
            pos.y -= offsetY;
            Button2.transform.localPosition = pos;
        }
    }

    public void Remove()
    {
        GameUITool.DestroyChildren(ListRoot);
    }

    public void CloseClick()
    {
        // The callback is set only by Init, so Init must run before the close button is used.
        mCloseCallback();
    }
}
