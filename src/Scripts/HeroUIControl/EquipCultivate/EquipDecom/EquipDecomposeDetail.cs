/*
 * Drives the decompose result view: a list of DecomposeItem rows and a set of DecomposeCard cards
 * the player can mark for re-drawing. CardChanges records which cards are marked. It enables the
 * change-card button, it is sent with the change request, and it gates the refresh after flipping.
 * Each card's rotation callback clears its own flag. Only when every flag is clear are the cost,
 * the rows and the buttons refreshed.
 */
using LitJson;
using TcpProto;
using UnityEngine;

/// <summary>
/// 装备分解降生详情模块
/// </summary>
public class EquipDecomposeDetail : MonoBehaviour
{
    /// <summary>
    /// 换牌花费
    /// </summary>
    public UILabel ChangeCardCost;

    /// <summary>
    /// 换牌按钮名称
    /// </summary>
    public UILabel ChangeCardBtnName;

    /// <summary>
    /// 接收碎片按钮名称
    /// </summary>
    public UILabel ReceiveFragBtnName;

    /// <summary>
    /// 换牌按钮
    /// </summary>
    public UIButton BtnChangeCard;

    /// <summary>
    /// 接受碎片按钮
    /// </summary>
    public UIButton BtnReceiveFrag;

    /// <summary>
    /// 列表根节点
    /// </summary>
    public Transform ListRoot;

    /// <summary>
    /// 翻牌
    /// </summary>
    public DecomposeCard[] DecomposeCards;

    /// <summary>
    /// One flag per card, indexed by the index each card receives in Init. A true flag marks the
    /// card for the next change request.
    /// </summary>
    private bool[] CardChanges = new bool[5];

    /// <summary>
    /// 初始化函数
    /// </summary>
    public void Init()
    {
        // Rows are created before UpdateItems runs, because UpdateItems walks ListRoot's children.
        CreateItems();

        UpdateItems();

        ChangeCardCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipCultivateDetail_change_card_ingot,Game.PlayerData.m_csEquipDecompose.m_i32Rmb.ToString());

        for (int i = 0; i < DecomposeCards.Length; i++)
        {
            DecomposeCards[i].Init(i, CardRotateFinish, DecomposeCardChange);
        }

        EnableButton(true);
    }

    /// <summary>
    /// 销毁函数
    /// </summary>
    public void Remove()
    {
        GameUITool.DestroyChildren(ListRoot);
    }

    /// <summary>
    /// 播放卡牌动效
    /// </summary>
    public void PlayCardAnim()
    {
        // Only marked cards play their flip animation. Each finished flip reports back through
        // CardRotateFinish.
        for (int i = 0; i < ConstValue.CONST_VALUE_5; i++)
        {
            if (CardChanges[i])
            {
                DecomposeCards[i].PlayTweenAnim();
            }
        }
    }

    /// <summary>
    /// 按钮刷新
    /// </summary>
    public void EnableButton(bool isEnabled)
    {
        GameUITool.EnableButton(BtnReceiveFrag, ReceiveFragBtnName, isEnabled);

        // The receive button follows the flag directly. The change-card button turns on only when
        // at least one card is marked, and disabling turns both off.
        if (isEnabled)
        {
            for (int i = 0; i < CardChanges.Length; i++)
            {
                if (CardChanges[i])
                {
                    GameUITool.EnableButton(BtnChangeCard, ChangeCardBtnName, isEnabled);
                    return;
                }
            }

            GameUITool.EnableButton(BtnChangeCard, ChangeCardBtnName, false);
        }
        else
        {
            GameUITool.EnableButton(BtnChangeCard, ChangeCardBtnName, isEnabled);
        }
    }

    /// <summary>
    /// 创建子节点
    /// </summary>
    private void CreateItems()
    {
        int count = dbc.m_Table.GetCardCombNum();

        // Rows are 45 units tall. Drag scrolling is attached only when they overflow the panel.
        // Example: height 300 fits 6.67 rows, so 7 rows get a scroll view.
        bool needPan = count > (ListRoot.parent.GetComponent<UIPanel>().height / 45.0f);

        Object obj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "DecomposeItem");

        for (int i = 0; i < count; i++)
        {
            GameObject item = Instantiate(obj) as GameObject;

            item.transform.parent = ListRoot;

            item.transform.localPosition = new Vector3(0, -45 * i);

            item.transform.localScale = Vector3.one;

            item.GetComponent<DecomposeItem>().Init(i);

            item.GetComponent<UIDragScrollView>().scrollView = needPan ? ListRoot.parent.GetComponent<UIScrollView>() : null;
        }
    }

    /// <summary>
    /// 刷新子节点
    /// </summary>
    private void UpdateItems()
    {
        for (int i = 0; i < ListRoot.childCount; i++)
        {
            ListRoot.GetChild(i).GetComponent<DecomposeItem>().ItemUpdate();
        }
    }

    /// <summary>
    /// 卡牌翻转完成触发
    /// </summary>
    private void CardRotateFinish(int index)
    {
        // The method returns until every marked card has finished flipping. The refresh then runs
        // once, after the last card.
        CardChanges[index] = false;

        for (int i = 0; i < CardChanges.Length; i++)
        {
            if (CardChanges[i])
            {
                return;
            }
        }

        ChangeCardCost.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.EquipCultivateDetail_change_card_ingot, Game.PlayerData.m_csEquipDecompose.m_i32Rmb.ToString());

        UpdateItems();

        EnableButton(true);
    }

    /// <summary>
    /// 卡牌变动回调
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isSelected"></param>
    private void DecomposeCardChange(int index,bool isSelected)
    {
        CardChanges[index] = isSelected;

        EnableButton(true);
    }

    /// <summary>
    /// 换牌点击
    /// </summary>
    public void ChangeCardClick()
    {
        // The ingot balance is checked against the change cost before anything is disabled or
        // sent.
        if (Game.PlayerData.m_i32RMB < Game.PlayerData.m_csEquipDecompose.m_i32Rmb)
        {
            UI.PromptUI.ShowPopupPanel(PopupType.GOLD_INGOT_LACK);
            return;
        }
 
        EnableButton(false);

        // The marked-card flags are sent as they stand. They stay set until the flips clear them.
        Game.NetworkRequest.RequestChangeDecomposeCard(CardChanges);

        // Reports the spend with the remaining balance, computed locally as current ingots minus
        // the cost.
        DataEyeSDK.coinLost(Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.dataeye_52), Game.PlayerData.m_csEquipDecompose.m_i32Rmb, Game.PlayerData.m_i32RMB - Game.PlayerData.m_csEquipDecompose.m_i32Rmb, "rmb");
    }

    /// <summary>
    /// 接收碎片点击
    /// </summary>
    public void ReceiveFragClick()
    {
        // Both buttons stay disabled after this request. This class does not re-enable them here.
        EnableButton(false);

        Game.NetworkRequest.RequestFinishDepartEquip();
    }

    /// <summary>
    /// 帮助点击
    /// </summary>
    public void HelpClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.HELP_EQUIP_DECOMPOSE);
    }
}
