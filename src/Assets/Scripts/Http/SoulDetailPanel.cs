/*
 * Shows one soul's description, stats, icon and 3D model. The icon is built once at creation and
 * refilled on each OpenPanel event, while the model is replaced on each open. The viewport takes
 * the UI camera as its source camera. Destroying the panel frees both the model and the icon.
 */
using System;
using UnityEngine;

public class SoulDetailPanel : GamePanel
{
    public UILabel Desc;
    public UILabel Attribute;
    public UIViewport Viewport;
    public Transform ModelRoot;

    private ItemIcons itemIcon;
    private GameObject model;

    protected override void OnCreatePanel()
    {
        this.RegisterEvent<cs_fabao_data>(GameEvent.OpenPanel, this.OnOpenPanel);

        Viewport.sourceCamera = GameUI.UICamera;
        Viewport.enabled = true;

        CreateItemIcons();
    }

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyImmediate(this.model);
        this.model = null;

        GameUITool.Destroy(this.itemIcon.gameObject);
        this.itemIcon = null;
    }

    private void OnOpenPanel(cs_fabao_data soulItem)
    {
        this.Desc.text = dbc.m_Table.GetSoulItemDesc(soulItem.m_u32ID);
        // The five values fill the dynamic text in this order: level, combat power, base exp,
        // current exp and exp needed to level up.
        this.Attribute.text = LanguageWrapper.Instance.ChangeDynamicText(DynamicTextType.SoulDetailPanel_lv_power_base_exp, soulItem.m_i32Level.ToString(), soulItem.m_i32CombatPower.ToString(), soulItem.m_i32BaseExp.ToString(), soulItem.m_i32Exp.ToString(), soulItem.m_i32LevelUpExp.ToString());

        this.itemIcon.SoulItemInit(soulItem, true);

        this.CreateModel(soulItem.m_u32ID);
    }

    private void CreateItemIcons()
    {
        UnityEngine.Object prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Common/Element/", "ItemIcons");

        GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
        obj.transform.parent = this.transform;
        obj.transform.localPosition = new Vector3(-378, 206);
        obj.transform.localScale = Vector3.one;

        // Without its collider the icon no longer receives NGUI input, so it is display only.
        GameUITool.Destroy(obj.GetComponent<BoxCollider>());

        this.itemIcon = obj.GetComponent<ItemIcons>();

        this.itemIcon.Name.fontSize = 24;
        this.itemIcon.Name.pivot = UIWidget.Pivot.TopLeft;
        // The name label is enlarged and re-anchored at its top-left for this larger detail
        // layout.
        this.itemIcon.Name.transform.localPosition = new Vector3(50, 50);
    }

    private void CreateModel(uint itemID)
    {
        // Clearing the previous model first keeps repeated opens from stacking models.
        GameUITool.DestroyImmediate(this.model);
        this.model = null;

        UnityEngine.Object modelPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/SoulItemModel/", dbc.m_Table.GetSoulItemPrefabName(itemID));

        if (null != modelPrefab)
        {
            this.model = UnityEngine.Object.Instantiate(modelPrefab) as GameObject;
        }

        if (null != this.model)
        {
            // Setting Unity's Transform.parent keeps the world position. The model is placed at
            // (0, 0, 1) under CityModelRoot, then moved under the panel without changing where it
            // appears.
            this.model.transform.parent = LevelData.CityModelRoot;
            this.model.transform.localPosition = new Vector3(0, 0, 1);
            this.model.transform.localScale = Vector3.one;

            this.model.transform.parent = this.transform;
        }
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
