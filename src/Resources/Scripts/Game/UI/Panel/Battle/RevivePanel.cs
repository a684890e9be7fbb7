using UnityEngine;

/// <summary>
/// 复活面板 ("player_revive"): 角色战死后弹出. 复活: 还有免费次数时直接申请复活, 否则确认花费元宝后申请;
/// 关闭(放弃)由等待复活的战斗流程处理
/// </summary>
public class RevivePanel : GamePanel
{
    public UIButton buttonClose;
    public UIButton buttonRevive;
    public UILabel labelCost;

    protected override void OnCreatePanel()
    {
        buttonRevive.onClick.Add(new EventDelegate(OnClickRevive));
    }

    protected override void OnShowPanel()
    {
        int freeTimes = Game.PlayerData.GetFightPanel().FreeReviveTimes;
        if (freeTimes > 0)
        {
            labelCost.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_revive);
        }
        else
        {
            labelCost.text = Singleton<LanguageWrapper>.Instance.ChangePopupPanelText(PopupPanelTextType.purchase_revive_tips, Game.PlayerData.GetPurchasePanel().m_u16ReviveRmb.ToString());
        }
    }

    private void OnClickRevive()
    {
        if (Game.PlayerData.GetFightPanel().FreeReviveTimes > 0)
        {
            Game.NetworkRequest.RequestPurchase(ZM_PURCHASE_COMMAND.REVIVE);
        }
        else
        {
            UI.PromptUI.ShowPopupPanel(PopupType.PURCHASE_REVIVE);
        }
    }
}
