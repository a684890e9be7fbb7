/*
 * Announces a newly gained item. For equipment, it shows the name and 3D model, and its button
 * leads to the equipment panel. For a holy weapon, it shows the holy weapon's name, a description
 * and model, and its button just closes. Any other item shows only a confirm button. The item id
 * and star level come from the OpenPanel event, and OnShowPanel reads them. When the star level is
 * at least 1, stars appear one at a time through chained Invoke calls.
 */
using UnityEngine;

public class GainQuestEquipPanel : GamePanel
{
    // UI control
    public UILabel ItemName;
    public UILabel Desc;
    public UILabel ButtonName;
    public UIButton BtnConfirm;
    public Transform ListRoot;

    public GameModel Model;

    private uint mItemID;
    private int mStarLevel;

    protected override void OnCreatePanel()
    {
        RegisterEvent<uint, int>(GameEvent.OpenPanel, OnOpenPanel);
    }

    protected override void OnDestroyPanel()
    {
        // Cancels any pending star animation, so it doesn't run against a destroyed panel.
        CancelInvoke();
        GameUITool.DestroyChildren(ListRoot);
        if (null != Model)
        {
            Model.Remove();
        }
    }

    protected override void OnShowPanel()
    {
        UI.PlaySound("NewSkill");
        // Clearing first means only the handler chosen below is active.
        BtnConfirm.onClick.Clear();
        CreateStarLevel();
        cs_table table = dbc.m_Table;

        ZM_ITEM_TYPE itemType = Game.PlayerData.GetItemType(mItemID);
        switch(itemType)
        {
            case ZM_ITEM_TYPE.EQUIP:
            {
                   // Only equipment turns on this component, when the panel has one.
                   NewbieMountGameObject newbieMount = this.GetComponent<NewbieMountGameObject>();
                   if (null != newbieMount)
                   {
                       newbieMount.enabled = true;
                   }

                GameUITool.SetLabel(ItemName, StringColor.GetEquipColor((int)table.GetEquipColor(mItemID)) + table.GetEquipName(mItemID));
                GameUITool.SetLabel(Desc, string.Empty);
                GameUITool.SetLabel(ButtonName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GainQuestEquipPanel_1));

                if (null != Model)
                {
                    Model.CreateEquipModel(mItemID);
                }

                BtnConfirm.onClick.Add(new EventDelegate(this.EquipClick));
                break;
            }
            case ZM_ITEM_TYPE.HolyWeapon:
            {

                GameUITool.SetLabel(ItemName, StringColor.GetEquipColor((int)table.GetHolyWeaponColor(mItemID)) + table.GetHolyWeaponName(mItemID));
                GameUITool.SetLabel(Desc, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GainQuestEquipPanel_2));
                GameUITool.SetLabel(ButtonName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.comfirm));

                if (null != Model)
                {
                    Model.CreateHolyWeaponModel(mItemID);
                }

                BtnConfirm.onClick.Add(new EventDelegate(this.OKClick));
                break;
            }
            default:
            {
                GameUITool.SetLabel(ButtonName, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.comfirm));
                BtnConfirm.onClick.Add(new EventDelegate(this.OKClick));
                break;
            }
        }
    }

    private void OnOpenPanel(uint uiItemID, int starLevel)
    {
        mItemID = uiItemID;
        mStarLevel = starLevel;
    }

    private void CreateStarLevel()
    {
        // Stars are built only once; if the list already has children, no further stars are added.
        if (mStarLevel < 1 || ListRoot.childCount > 0)
        {
            return;
        }

        // mIndex counts the stars shown so far and drives the chained StarAnimation calls.
        mIndex = 0;

        Invoke("StarAnimation", 0.4f);
    }

    private int mIndex = 0;
    private void StarAnimation()
    {
        UI.PlaySound("GetReward");

        GameObject item = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/PopPanel/", "SpriteIcon")) as GameObject;
        item.transform.parent = ListRoot;
        // Centers the row of stars at 40 units apart: three stars land at -40, 0 and 40.
        item.transform.localPosition = new Vector3(-40 * (mStarLevel - 1) * 0.5f + 40 * mIndex, 0);
        // Each star starts at 25 times its size and shrinks to normal over 0.2 s.
        item.transform.localScale = new Vector3(25, 25, 1);

        UISprite iconSprite = item.GetComponent<UISprite>();
        iconSprite.spriteName = "image91";
        iconSprite.SetDimensions(40, 40);

        TweenScale.Begin(item, 0.2f, Vector3.one);

        mIndex++;
        // The next star is scheduled 0.4 s later, until mStarLevel stars are shown.
        if (mIndex < mStarLevel)
        {
            Invoke("StarAnimation", 0.4f);
        }
    }

    private void EquipClick()
    {
        GameUI.CloseCurrent();
        GameUI.OpenPanel("equip_wear");
    }

    private void OKClick()
    {
        GameUI.CloseCurrent();
    }
}
