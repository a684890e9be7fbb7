/*
 * Fills a detail view for one runestone received through the OpenPanel event: description, combat
 * power, attribute text, a cultivated marker and an item icon. It replaces the 3D model and its
 * glow effect on each open, destroying the old ones first. The icon is created once when the panel
 * is created and reused for every stone.
 */
using UnityEngine;

public class PanelRunestoneDetail : GamePanel
{
    public UILabel m_kRunestoneDesc;
	public UILabel m_kCombatPower;
    public UILabel m_kRunestoneAttr;
    public GameObject m_kCultivatedMark;
    public UIViewport m_kViewport;
    public Transform m_kModelRoot;
    ItemIcons itemIcon;
    GameObject model;
    GameObject modelEffect;
	
	protected override void OnCreatePanel()
	{
        // The runestone to show arrives as the payload of the OpenPanel event.
        RegisterEvent<cs_runestone_item>(GameEvent.OpenPanel, OnOpenPanel);
        m_kViewport.sourceCamera = GameUI.UICamera;
        m_kViewport.enabled = true;
        CreateItemIcons();
	}

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyImmediate(model);
        model = null;
        GameUITool.DestroyImmediate(modelEffect);
        modelEffect = null;
        GameUITool.Destroy(itemIcon.gameObject);
        itemIcon = null;
    }

    void OnOpenPanel(cs_runestone_item runestoneData)
    {
        m_kRunestoneDesc.text = dbc.m_Table.GetRunestoneDesc(runestoneData.m_uiID);
        m_kCombatPower.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power,"[ffff00]" + runestoneData.m_uiCombatPower);
        m_kRunestoneAttr.text = runestoneData.GetAttrDesc();
        if (runestoneData.m_u16CultivateIndex > 0)
        {
            // The marker moves down 25 per cultivate index: index 1 sits at y 90, index 3 at y 40.
            m_kCultivatedMark.transform.localPosition = new Vector3(m_kCultivatedMark.transform.localPosition.x,
                90 - (runestoneData.m_u16CultivateIndex - 1) * 25, m_kCultivatedMark.transform.localPosition.z);
            m_kCultivatedMark.SetActive(true);
        }
        else
        {
            m_kCultivatedMark.SetActive(false);
        }
        itemIcon.RunestoneItemInit(runestoneData, true);
        CreateRunestoneModel(runestoneData.m_uiID);
        ShowMagicEffect((int)dbc.m_Table.GetRunestoneShineType(runestoneData.m_uiID));
    }

    void CreateItemIcons()
    {
        UnityEngine.Object pkItemIconsObj = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");
        GameObject itemIcon = UnityEngine.Object.Instantiate(pkItemIconsObj) as GameObject;
        itemIcon.transform.parent = transform;
        itemIcon.transform.localPosition = new Vector3(-378, 206f);
        itemIcon.transform.localScale = Vector3.one;
        // The collider is removed so the icon takes no clicks here.
        GameUITool.Destroy(itemIcon.GetComponent<BoxCollider>());
        this.itemIcon = itemIcon.GetComponent<ItemIcons>();
        // The name label is enlarged and anchored top-left beside the icon.
        this.itemIcon.Name.fontSize = 24;
        this.itemIcon.Name.pivot = UIWidget.Pivot.TopLeft;
        this.itemIcon.Name.transform.localPosition = new Vector3(50, 50f);
    }

    void CreateRunestoneModel(uint uiItemID)
    {
        GameUITool.DestroyImmediate(model);
        model = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
            "UI/Prefab/EquipModel/", dbc.m_Table.GetRunestonePrefabName(uiItemID))) as GameObject;
        model.transform.parent = m_kModelRoot;
        model.transform.localPosition = new Vector3(0f, 0, 1);
        model.transform.localScale = Vector3.one;
        ItemModel pkElement = model.GetComponent<ItemModel>();
        // ShowModel runs only when the prefab carries an ItemModel; other prefabs are shown as
        // they are.
        if (null != pkElement)
        {
            model.GetComponent<ItemModel>().ShowModel(dbc.m_Table.GetRunestonePrefabSubName(uiItemID));
        }   
    }

    void ShowMagicEffect(int iEffectType)
    {
        GameUITool.DestroyImmediate(modelEffect);
        modelEffect = null;
        // Effect types map to prefabs: below 1 none; 1–2 effect_lv_1–2; 3–4 effect_lan_1–2; 5–6
        // effect_zi_1–2; 7 and up effect_cheng_(type − 6), e.g. 8 gives effect_cheng_2.
        if (iEffectType < 1)
        {
            return;
        }
        else if (iEffectType <= 2)
        {
            modelEffect = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
                "UI/Prefab/Effect/", "effect_lv_" + iEffectType)) as GameObject;
        }
        else if (iEffectType > 2 && iEffectType < 5)
        {
            modelEffect = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
                "UI/Prefab/Effect/", "effect_lan_" + (iEffectType - 2))) as GameObject;
        }
        else if (iEffectType >= 5 && iEffectType < 7)
        {
            modelEffect = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
                "UI/Prefab/Effect/", "effect_zi_" + (iEffectType - 4))) as GameObject;
        }
        else
        {
            modelEffect = UnityEngine.Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
                "UI/Prefab/Effect/", "effect_cheng_" + (iEffectType - 6))) as GameObject;
        }
        // The effect is centred on the model root so it overlays the model.
        modelEffect.transform.parent = m_kModelRoot;
        modelEffect.transform.localPosition = Vector3.zero;
    }

	public void CloseClick(string szParam)
	{
        GameUI.CloseCurrent();
	}
}
