/*
 * Renders one horoscope card: its name, description, icon and a 2-by-3 grid of star slot icons
 * whose state follows the main character's star progress. Init must run before ItemUpdate because
 * CreateItems fills soulItems, which ItemUpdate and StarPosUpdate index. ItemUpdate marks the card
 * as locked, in progress or complete by comparing its index with the progress divided by stars per
 * horoscope. StarPosUpdate then sets each slot's label, upgrade arrow and click handler. Clicking
 * an enabled slot opens the soul change panel with that slot's global star position.
 */
using System;
using UnityEngine;

public class HoroscopeItem:MonoBehaviour
{
    public UILabel Name;
    public UILabel Desc;
    public UILabel NextHoroscopeCondition;

    public UISprite Icon;
    public UISprite StarPosProgress;
    public Transform ListRoot;

    /// <summary>
    /// The six slot icons are kept in creation order, so index i is the i-th star of this
    /// horoscope.
    /// </summary>
    private ItemIcons[] soulItems;

    public void Init(UIScrollView scrollView,int horoscope)
    {
        CreateItems(scrollView);
        ItemUpdate(horoscope);
    }

    public void ItemUpdate(int horoscope)
    {
        cs_table table = dbc.m_Table;
        int starPosCount = table.GetHoroscopeStarPosCount();
        string horoscopeName = table.GetHoroscopeName(horoscope);

        Name.text = horoscopeName;
        Desc.text = "[00ff00]" + table.GetHoroscopeDesc(horoscope);

        Icon.spriteName = table.GetHoroscopeIcon(horoscope);

        int starPosProgress = Game.PlayerData.m_MainChar.m_i32StarPosProgress;
        // Number of horoscopes whose stars are all active. Example: 6 stars per horoscope and
        // progress 14 give 2, so cards 0 and 1 are complete, card 2 is in progress at its star 14
        // % 6 = 2, and higher cards are locked.
        int activatedHoroscopeCount = starPosProgress / starPosCount;

        if (horoscope > activatedHoroscopeCount)//未开启
        {
            // Every slot icon is parented to ListRoot, so hiding the first icon's parent hides the
            // whole grid.
            soulItems[0].transform.parent.gameObject.SetActive(false);

            NextHoroscopeCondition.fontSize = 23;
            // A locked card names the previous horoscope, whose stars must all be active first.
            NextHoroscopeCondition.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.HoeoscopeItem_all_star_activation, table.GetHoroscopeName(horoscope - 1));

            // The icon is dimmed to 110 of 255 alpha while the card is locked.
            Icon.alpha = 110f / 255;

            StarPosProgress.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            soulItems[0].transform.parent.gameObject.SetActive(true);

            Icon.alpha = 1;

            uint[] starPosIDs = table.GetHoroscopeStarPosIDs(horoscope);

            if (horoscope == activatedHoroscopeCount)
            {
                // The next star to activate is the progress modulo the star count, looked up in
                // this card's own ID list.
                uint soulPowerRequire = table.GetStarPosRequireSoulPower(starPosIDs[starPosProgress % starPosCount]);

                NextHoroscopeCondition.fontSize = 20;
                NextHoroscopeCondition.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.HoeoscopeItem_next_star, Game.PlayerData.SoulPower.ToString(), soulPowerRequire.ToString());

                // The fill is the share of the required soul power already owned; a zero
                // requirement shows a full bar instead of dividing by zero.
                StarPosProgress.fillAmount = soulPowerRequire > 0 ? Game.PlayerData.SoulPower / (float)soulPowerRequire : 1.0f;

                StarPosProgress.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                NextHoroscopeCondition.fontSize = 23;
                NextHoroscopeCondition.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.HoeoscopeItem_all_star_activation, horoscopeName);

                StarPosProgress.transform.parent.gameObject.SetActive(false);
            }

            StarPosUpdate(horoscope, starPosCount, starPosProgress, starPosIDs, table);
        }
    }

    private void StarPosUpdate(int horoscope,int starPosCount,int starPosProgress,uint[] starPosIDs,cs_table table)
    {
        // The loop is bounded by both the slot array and the table's star count, so neither is
        // overrun.
        for (int i = 0; i < soulItems.Length && i < starPosCount; i++)
        {
            ButtonCallBack btn = soulItems[i].GetComponent<ButtonCallBack>();
            // The global index horoscope * starPosCount + i is the activation test, the character
            // slot index and the value SoulItemClick receives.
            btn.parameter = (horoscope * starPosCount + i).ToString();

            //已经激活
            if (horoscope * starPosCount + i < starPosProgress)
            {
                cs_fabao_data soulItem = Game.PlayerData.m_MainChar.m_pFabao[horoscope * starPosCount + i];

                //激活但是没有穿
                if (soulItem == null)
                {
                    uint requireType = table.GetStarPosRequireSoulType(starPosIDs[i]);
                    uint requireColor = table.GetStarPosRequireSoulColor(starPosIDs[i]);

                    // An empty active slot becomes clickable only when a matching soul exists; 0
                    // is passed as the combat power to compare against.
                    bool hasSuperiorItem = Game.PlayerData.HasSuperiorSoulItem(requireType, requireColor,0);

                    btn.callBackFunction = hasSuperiorItem ? (ButtonCallBackFunction)SoulItemClick : null;

                    string name = "[ffbb00]"+table.GetSoulItemTypeName(requireType);
                    soulItems[i].StarPosInit(null, false, hasSuperiorItem ? "common_uparrow" : null, name, hasSuperiorItem ? LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.HoeoscopeItem_can_place) : null);
                }
                //穿的有东西
                else
                {
                    btn.callBackFunction = SoulItemClick;

                    // A filled slot stays clickable and shows the arrow when a soul exists that
                    // beats the placed one's type, color and power.
                    bool hasSuperiorItem = Game.PlayerData.HasSuperiorSoulItem(soulItem.m_u32FabaoType, soulItem.m_u32Color, soulItem.m_i32CombatPower);

                    soulItems[i].StarPosInit(soulItem, false, hasSuperiorItem ? "common_uparrow" : null);
                }
            }
            //未激活
            else
            {
                btn.callBackFunction = null;

                uint requireType = table.GetStarPosRequireSoulType(starPosIDs[i]);
                string name = "[ffbb00]" + table.GetSoulItemTypeName(requireType);
                soulItems[i].StarPosInit(null, false, null, name, LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.no_open),true);
            }
        }
    }

    public void ShowActiveEffect(int starPosCount)
    {
        // The remainder picks the star being activated within this card; the caller must pass the
        // same stars-per-horoscope count used for the layout.
        int starPosProgress = Game.PlayerData.m_MainChar.m_i32StarPosProgress % starPosCount;
        soulItems[starPosProgress].OpenEffectActive(true);
    }

    private void CreateItems(UIScrollView scrollView)
    {
        GameUITool.DestroyChildren(ListRoot);
        soulItems = new ItemIcons[6];

        UnityEngine.Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");

        for (int i = 0; i < 6; i++)
        {
            GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
            obj.transform.parent = ListRoot;
            // Two columns sit 210 apart and rows sit 105 apart, so i = 3 lands at (210, -105).
            obj.transform.localPosition = new Vector3(i % 2 * 210, -(i / 2) * 105);
            obj.transform.localScale = UnityEngine.Vector3.one;
            UIDragScrollView ds = obj.AddComponent<UIDragScrollView>();
            ds.scrollView = scrollView;

            soulItems[i] = obj.GetComponent<ItemIcons>();
        }
    }

    /// <summary>
    /// Its name matches the "Remove" string that the panels pass to GameUITool.DestroyChildren.
    /// </summary>
    void Remove()
    {
        soulItems = null;
        GameUITool.DestroyChildren(ListRoot);
    }

    private void SoulItemClick(string param)
    {
        // param is the global star position set in StarPosUpdate.
        int starPos = int.Parse(param);
        GameUI.OpenPanel<int>("soul_change", starPos);
    }
}
