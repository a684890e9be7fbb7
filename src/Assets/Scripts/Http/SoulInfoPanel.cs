/*
 * Lists horoscope cards for the main character and drives star activation. Each ROLE_ATTR or
 * StarPosItemUpdate event refreshes the soul power text, the activation button and the card row. A
 * rise in star progress since the cached value plays a sound and a tip. The row shows finished
 * cards, the current card and one locked preview, and grows or rebuilds its children to match.
 * ActiveStarPosClick plays the effect on the current card and sends the activation packet.
 */
using System;
using System.Linq;
using UnityEngine;
using TcpProto;

public class SoulInfoPanel : GamePanel
{
    public Transform ListRoot;
    public UILabel StarPoint;
    public UIButton BtnActiveStarPos;
    public UILabel BtnActiveStarPosName;

    private UnityEngine.Object itemPrefab;

    /// <summary>
    /// Last seen star progress, compared on each update to detect a new activation.
    /// </summary>
    private int starPosProgress;

    protected override void OnCreatePanel()
    {
        this.RegisterEvent(GameEvent.ROLE_ATTR, this.OnPlayerAttrUpdate);
        this.RegisterEvent(GameEvent.StarPosItemUpdate, this.OnHoroscopeUpdate);

        itemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Horoscope/", "HoroscopeItem");
        starPosProgress = Game.PlayerData.m_MainChar.m_i32StarPosProgress;
    }

    protected override void OnDestroyPanel()
    {
        itemPrefab = null;
        GameUITool.DestroyChildren(ListRoot,"Remove");
    }

    protected override void OnShowPanel()
    {
        this.OnPlayerAttrUpdate();
        this.OnHoroscopeUpdate();
    }

    private void OnPlayerAttrUpdate()
    {
        StarPoint.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.SoulInfoPanel_star_point, Game.PlayerData.SoulPower.ToString());
    }

    private void OnHoroscopeUpdate()
    {
        if(this.starPosProgress < Game.PlayerData.m_MainChar.m_i32StarPosProgress)
        {
            UI.PlaySound("EquipUpgrade");
            PublicTipPanel.ShowTipsInfo(LanguageWrapper.Instance.ChangeTipsText(TipsTextType.star_active_success));
        }

        this.starPosProgress = Game.PlayerData.m_MainChar.m_i32StarPosProgress;

        cs_table table = dbc.m_Table;

        int horoscopeCount = table.GetHoroscopeCount();

        // Empty tables return early; the star count check also keeps the division below from
        // dividing by zero.
        if (horoscopeCount < 1)
        {
            return;
        }

        int starPosCount = table.GetHoroscopeStarPosCount();

        if (starPosCount < 1)
        {
            return;
        }

        int activatedHoroscopeCount = Game.PlayerData.m_MainChar.m_i32StarPosProgress / starPosCount;

        // The button stays off once every star is active; otherwise it needs enough soul power for
        // the next star. Example: with 6 stars, 5 horoscopes and progress 14, the cost is that of
        // star 2 in horoscope 2.
        if (activatedHoroscopeCount < horoscopeCount && Game.PlayerData.m_MainChar.m_i32StarPosProgress < starPosCount * horoscopeCount)
        {
            uint[] starPosIDs = table.GetHoroscopeStarPosIDs(activatedHoroscopeCount);
            uint activeCost = table.GetStarPosRequireSoulPower(starPosIDs[Game.PlayerData.m_MainChar.m_i32StarPosProgress % starPosCount]);
            GameUITool.EnableButton(this.BtnActiveStarPos, this.BtnActiveStarPosName, Game.PlayerData.SoulPower >= activeCost);
        }
        else
        {
            GameUITool.EnableButton(this.BtnActiveStarPos, this.BtnActiveStarPosName, false);
        }
          

        // The row shows the completed cards plus the current and next one, capped at the table
        // total; 2 completed gives 4 cards.
        horoscopeCount = Mathf.Min(activatedHoroscopeCount + 2, horoscopeCount);

        // An equal count refreshes each card. A larger count refreshes the existing cards and
        // appends the missing ones. A smaller count destroys the row and rebuilds it.
        if (ListRoot.childCount == 0)
        {
            CreateItems(0, horoscopeCount);
        }
        else if (horoscopeCount == ListRoot.childCount)
        {
            for (int i = 0; i < ListRoot.childCount; i++)
            {
                ListRoot.GetChild(i).GetComponent<HoroscopeItem>().ItemUpdate(i);
            }
        }
        else if (horoscopeCount > ListRoot.childCount)
        {
            for (int i = 0; i < ListRoot.childCount; i++)
            {
                ListRoot.GetChild(i).GetComponent<HoroscopeItem>().ItemUpdate(i);
            }

            CreateItems(ListRoot.childCount, horoscopeCount);
        }
        else
        {
            GameUITool.DestroyChildren(ListRoot,"Remove");
            CreateItems(ListRoot.childCount, horoscopeCount);
        }
    }

    private void CreateItems(int start, int count)
    {
        for (int i = start; i < count; i++)
        {
            GameObject obj = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
            obj.transform.parent = ListRoot;
            // Cards sit 322 apart, and child i shows horoscope i, which ActiveStarPosClick relies
            // on when it picks a child by index.
            obj.transform.localPosition = new Vector3(i * 322, 0);
            obj.transform.localScale = UnityEngine.Vector3.one;

            UIScrollView sv = ListRoot.parent.GetComponent<UIScrollView>();

            obj.GetComponent<UIDragScrollView>().scrollView = sv;

            obj.GetComponent<HoroscopeItem>().Init(sv,i);
        }
    }

    public void ActiveStarPosClick()
    {
        // The button is switched off before sending, so it cannot fire again until the next update
        // re-evaluates it.
        GameUITool.EnableButton(this.BtnActiveStarPos, this.BtnActiveStarPosName, false);

        int starPosCount = dbc.m_Table.GetHoroscopeStarPosCount();
        ListRoot.GetChild(Game.PlayerData.m_MainChar.m_i32StarPosProgress / starPosCount).GetComponent<HoroscopeItem>().ShowActiveEffect(starPosCount);
        Game.CSStart.m_csPlayer.SendPacket(ZM_CPID.ZM_CID_STAR_POS_OPERATE);
    }

    public void GotoSoulSacrificeClick()
    {
        GameUI.CloseAll();
        GameUI.OpenPanel("adventure_soul_sacrifice");
    }

    public void HelpClick()
    {
        UI.PromptUI.ShowLittleElfPanel(HELP_LittleElfType.Help_SoulInfo);
    }
}
