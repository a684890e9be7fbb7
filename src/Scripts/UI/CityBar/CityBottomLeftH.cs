/*
 * Runs the bottom-left city bar. It rebuilds the function buttons listed for barId each time the
 * panel is enabled, shows the latest main-chat line, and toggles a private-chat marker. Chat
 * events registered in Start keep the label and marker current between enables. Show and Hide only
 * run the bar's tween forward or backward.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityBottomLeftH : MonoBehaviourEx
{
    public GameObject btChat;
    public UILabel txtMainChat;
    public GameObject m_kNewPrivateChatTip;

    public TweenPosition _anim;
    public int barId;
    cs_city_layout layoutVo;
    List<FunctionBar> functionBtns = new List<FunctionBar>();

    void Start()
    {
        RegisterEvent(GameEvent.NewPrivateChatTip, NewPrivateChatTip);
        RegisterEvent<cs_c_message_operate>(GameEvent.NewChatMessage, MainChatMessageUpdate);

        txtMainChat.text = Game.PlayerData.ChatManager.GetMainChatMessage();        
        NewPrivateChatTip();
    }

    protected override void OnEnablePanel()
    {
        ButtonsUpdate();
        txtMainChat.text = Game.PlayerData.ChatManager.GetMainChatMessage();        
        NewPrivateChatTip();
    }

    public void Show()
    {
        _anim.PlayForward();
    }

    public void Hide()
    {
        _anim.PlayReverse();
    }

    public cs_city_layout GetLayout()
    {
        return layoutVo;
    }

    //按钮生成初始位置设置
    void CreateButtons()
    {
        if (barId > 0)
        {
            // layoutVo is kept only for GetLayout. Each button is parented directly under this
            // transform, not under the tweened object.
            layoutVo = dbc.m_CityTabel.GetLayout((uint)barId);
            List<cs_city_function_base> list = Game.CSStart.m_PlayerData.m_CityData.GetNowCityFunction((uint)barId);
            if (list == null)
                return;
            for (int i = 0; i < list.Count; i++)
            {
                cs_city_function_base b = list[i];
                GameObject newobj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
                    "UI/UIPrefabs/CityUI/Functions/", b.prefabName)) as GameObject;
                // The name is the prefab name plus the function id, so two functions that share a
                // prefab still get distinct names.
                newobj.name = b.prefabName + b.functionId;
                newobj.transform.parent = this.transform;
                newobj.transform.localScale = new Vector3(1, 1, 1);
                functionBtns.Add(newobj.GetComponent<FunctionBar>());
                functionBtns[functionBtns.Count - 1].Create(b);
            }
        }
    }    

    void NewPrivateChatTip()
    {        
        // The marker shows only when the chat manager is not on the private channel and reports a
        // new private message. The sound plays on every call that ends active, including Start and
        // each enable.
        bool active = (Game.PlayerData.ChatManager.CurrentChannelType != ChatChannelType.Private &&
            Game.PlayerData.ChatManager.NewPrivateChatTip);

        m_kNewPrivateChatTip.SetActive(active);

        if (active)
            UI.PlaySound("NewMessage");
    }

    void MainChatMessageUpdate(cs_c_message_operate chatMessage)
    {
        string message = Game.PlayerData.ChatManager.GetMainChatMessage(chatMessage);
        // An empty or null message leaves the previous line on the label.
        if (!string.IsNullOrEmpty(message))
            txtMainChat.text = message;
    }

    public void ButtonsUpdate()
    {
		// Each button's Remove runs before its GameObject is destroyed. The list is emptied before
		// CreateButtons, so rebuilt buttons never mix with stale entries. If barId is zero or
		// less, or there is no function list, the bar ends up empty.
		for (int i = 0; i < functionBtns.Count; i++)
		{
			functionBtns[i].Remove();
			GameUITool.Destroy(functionBtns[i].gameObject);
			functionBtns[i] = null;
		}
		functionBtns.Clear();
		CreateButtons();
    }

    public void ChatClick()
    {
        Game.PlayerData.ChatManager.OpenChatPanel();
    }
}
