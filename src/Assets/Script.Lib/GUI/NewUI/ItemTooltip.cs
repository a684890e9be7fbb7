/*
 * Builds a single on-screen item tooltip: it fills a fixed set of inspector-assigned labels with
 * item details, stacks the chosen labels top to bottom, sizes its container, places itself beside
 * the hovered object and fades and scales in and out. The static Show methods forward to the live
 * instance. Each builder first calls Clear, then fills Line1 and queues labels in mLabelList, then
 * calls AdaptHeight, then SetTip. This order matters because SetTip reads the container height
 * that AdaptHeight has just written. Update eases mCurrent toward mTarget every frame, and once
 * the animation settles it keeps the tooltip following the hovered transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemTooltip : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared unconditionally in OnDestroy. Every static member checks it for
    /// null, so calls made while no tooltip exists do nothing.
    /// </summary>
    static ItemTooltip mInstance = null;

    /// <summary>
    /// Line13, Line14 and Line15 never get text here; they are only queued into mLabelList as
    /// dividers ahead of a section, so they show whatever the scene gives them.
    /// </summary>
    public UILabel Line0;
    public UILabel Line0_0;
    public ItemIcons Line1;
    public UILabel Line2;
    public UILabel Line2_0;
    public UILabel Line3; // 该道具属性
    public UILabel Line3_0;
    public UILabel Line4; // 符石属性
    public UILabel Line4_0;
    public UILabel Line5;
    public UILabel Line5_0;
    public UILabel Line8; // 道具或装备描述
    public UILabel Line9;
    public UILabel Line9_0;
    public UISprite Line9_1;
    public UILabel Line10; // 出售价钱
    public UILabel Line10_0;
    public UISprite Line10_1;
    public UILabel Line13;
    public UILabel Line14;
    public UILabel Line15;

    public UIWidget Container;
    public UISprite Background;
    public Camera TooltipCamera; // It will try to guess if not specified

    /// <summary>
    /// Read by other code through the static TouchTime property; this class does not use it itself.
    /// </summary>
    public float KeepTouchTime = 0.6f;
    /// <summary>
    /// Used as the per-frame Lerp factor together with deltaTime. At 60 fps, 10 gives about 0.167
    /// of the remaining distance per frame.
    /// </summary>
    public float appearSpeed = 10f;
    public bool scalingTransitions = true;

    /// <summary>
    /// 0 means hidden and 1 means shown; mCurrent chases it for the fade and scale animation.
    /// </summary>
    float mTarget = 0f;
    float mCurrent = 0f;
    /// <summary>
    /// Resting local position of the tooltip and the end point of the scaling slide; UpdateTipPos
    /// also uses it as scratch before storing the final local position.
    /// </summary>
    Vector3 mPos;
    /// <summary>
    /// Pixel size of the tooltip including the background border, computed in SetTip and used to
    /// keep the box on screen.
    /// </summary>
    Vector3 mSize;
    /// <summary>
    /// Last screen point the tooltip was placed at; Update repositions only when the point changes.
    /// </summary>
    Vector3 mTipPos;
    /// <summary>
    /// Reused for two values: the container's local position while SetTip measures, and the slide
    /// offset during the animation.
    /// </summary>
    Vector3 mOffset;
    Vector3 mVec3;
    /// <summary>
    /// Labels to stack below the icon in display order; rebuilt for each tip and emptied by Clear.
    /// </summary>
    List<UILabel> mLabelList = new List<UILabel>();
    /// <summary>
    /// Transform the tooltip follows while shown; null stops the following.
    /// </summary>
    Transform mTipTrans = null;

    /// <summary>
    /// True as soon as a tip is requested, including during the fade-in, and false as soon as
    /// hiding begins, even while it is still fading out.
    /// </summary>
    public static bool isVisible{ get { return mInstance != null && mInstance.mTarget == 1f; } }
    /// <summary>
    /// Falls back to 0.6, the same as the field default, when no tooltip exists.
    /// </summary>
    public static float TouchTime{ get { return mInstance != null ? mInstance.KeepTouchTime : 0.6f; } }

    void Awake(){ mInstance = this; }

    void OnDestroy(){ mInstance = null; }

    /// <summary>
    /// Starts fully transparent and takes the scene position as the initial resting point for the
    /// scaling animation.
    /// </summary>
    void Start()
    {
        mTarget = 0f;
        mCurrent = 0f;
        mPos = transform.localPosition;
        SetAlpha(0f);
    }

    void Update()
    {
        // Hides the tip even without a Hide call once UICamera reports no tip object.
        if (UICamera.TipGameObj == null)
        {
           mTarget = 0f;
           mTipTrans = null;
        }

        if (mCurrent != mTarget)
        {
            // Exponential ease. From 0 toward 1 with factor 0.167, it goes to about 0.167, then
            // 0.306, and so on; it never lands exactly on the target.
            mCurrent = Mathf.Lerp(mCurrent, mTarget, RealTime.deltaTime * appearSpeed);

            // Snaps to the target within 0.001 so the animation branch stops and the follow branch
            // below can run.
            if (Mathf.Abs(mCurrent - mTarget) < 0.001f) mCurrent = mTarget;
            // Squaring gives a slow start: mCurrent 0.5 shows alpha 0.25.
            SetAlpha(mCurrent * mCurrent);

            if (scalingTransitions)
            {
                // The offset is a quarter of the size with y negated. For a 200 by 100 box, the
                // slide starts at mPos minus (50, -25), meaning 50 left and 25 up. At the same
                // time, scale runs from 1.5 at mCurrent 0 down to 1.0 at mCurrent 1.
                mOffset = mSize * 0.25f;
                mOffset.y = -mOffset.y;
                mVec3 = Vector3.one * (1.5f - mCurrent * 0.5f);
                transform.localScale = mVec3;
                mVec3 = Vector3.Lerp((mPos - mOffset), mPos, mCurrent);
                transform.localPosition = mVec3;
            }
        }
        else if (mTipTrans != null)
        {
            // Follows only once the animation has settled. Without a tip camera it tracks the
            // mouse; otherwise it tracks the target's projected screen point.
            mVec3 = (UICamera.TipCamera == null) ? Input.mousePosition : UICamera.TipCamera.WorldToScreenPoint(mTipTrans.position);
            if (mTipPos != mVec3) UpdateTipPos(mVec3);
        }
    }

    /// <summary>
    /// The container gets the full alpha, while the background is capped at 0.86: an input of 1
    /// gives 0.86 and an input of 0.5 stays 0.5.
    /// </summary>
    void SetAlpha(float val)
    {
        Container.alpha = val;
        Background.alpha = val > 0.86f ? 0.86f : val;
    }

    /// <summary>
    /// Takes a screen-pixel point and stores the resulting resting local position in mPos.
    /// TooltipCamera must already be set, which SetTip does before its first call here.
    /// </summary>
    void UpdateTipPos(Vector3 tipPos)
    {
        mTipPos = tipPos;
        mPos = tipPos;
        // In the left half of the screen the box goes 60 px right of the point; otherwise its
        // right edge goes 60 px left of the point. Example: a 1280-wide screen, x = 1000 and width
        // 200 give 1000 - 60 - 200 = 740.
        mPos.x += Mathf.Clamp01(mPos.x / Screen.width) < 0.5f ? 60f : (-60f - mSize.x);
        if (mPos.x > Screen.width) mPos.x = Screen.width;
        else if (mPos.x < 0f) mPos.x = 0f;

        // The box hangs downward from its anchor, so y is kept at least mSize.y above the bottom
        // and no higher than the top edge.
        if (mPos.y > Screen.height) mPos.y = Screen.height;
        else if (mPos.y < mSize.y) mPos.y = mSize.y;

        // Converts pixels to 0..1 viewport coordinates for ViewportToWorldPoint.
        mPos.x = Mathf.Clamp01(mPos.x / Screen.width);
        mPos.y = Mathf.Clamp01(mPos.y / Screen.height);

        transform.position = TooltipCamera.ViewportToWorldPoint(mPos);

        // Reads back the local position and rounds it to whole units; this value becomes the slide
        // end point used by Update.
        mPos = transform.localPosition;
        mPos.x = Mathf.Round(mPos.x);
        mPos.y = Mathf.Round(mPos.y);

        transform.localPosition = mPos;
    }

    /// <summary>
    /// Must run after AdaptHeight, because the size below is derived from Container.height.
    /// </summary>
    void SetTip(Transform tipTrans)
    {
        if (TooltipCamera == null)
        {
            TooltipCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        // mCurrent is not reset, so showing a new tip during a fade-out resumes the animation from
        // its current value.
        mTarget = 1f;
        mTipTrans = tipTrans;
        // Holds a world position only briefly; UpdateTipPos at the end overwrites it with a screen
        // point.
        mTipPos = mTipTrans.position;
        mOffset = Container.transform.localPosition;
        Vector3 temp = Container.transform.localScale;
        mSize.x = Container.width;
        mSize.y = Container.height;
        mSize.x *= temp.x;
        mSize.y *= temp.y;

        // Refreshes the background's anchors to the new container size before its border and
        // anchor offsets are read.
        Background.ResetAndUpdateAnchors();
        Vector4 border = Background.border;
        // Adds the left and right border plus twice the container's inset beyond the left border.
        // With a container at (20, -15), a border of 10 on all sides and a content size of 200 by
        // 100, this gives 200 + 20 + 20 = 240 wide and 100 + 20 + 10 = 130 high.
        mSize.x += border.x + border.z + (mOffset.x - border.x) * 2f;
        mSize.y += border.y + border.w + (-mOffset.y - border.y) * 2f;

        // Folds the background's left and top anchor offsets into the measured size when those
        // anchors are set.
        if (Background.leftAnchor != null) mSize.x -= Background.leftAnchor.absolute;
        if (Background.topAnchor != null) mSize.y += Background.topAnchor.absolute;

        // Places the tip immediately rather than waiting for Update, which only follows once the
        // animation settles.
        UpdateTipPos((UICamera.TipCamera == null) ? Input.mousePosition : UICamera.TipCamera.WorldToScreenPoint(tipTrans.position));
    }

    /// <summary>
    /// Resets before a new tip by deactivating every label queued for the previous one. Line0 and
    /// Line1 are shown outside the list, so they are hidden separately.
    /// </summary>
    void Clear()
    {
        for (int i = 0; i < mLabelList.Count; i++)
            mLabelList[i].gameObject.SetActive(false);

        mLabelList.Clear();

        Line0.gameObject.SetActive(false);
        Line1.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs a height counter from 0, places each visible element at y = -height and then adds its
    /// height. Example: no Line0, an icon quality height of 80 and labels of 40 and 60 give
    /// positions 0, -85 and -125, and a container height of 185.
    /// </summary>
    void AdaptHeight()
    {
        int height = 0;
        Vector3 vec3 = Vector3.zero;
        // Line0 is not moved here; it only pushes the rest of the content down.
        if (Line0.gameObject.activeInHierarchy) height += Line0.height;

        if (Line1.gameObject.activeInHierarchy)
        {
            vec3 = Line1.transform.localPosition;
            vec3.y = -height;
            Line1.transform.localPosition = vec3;
            // Adds 5 units of space between the icon and the first label.
            height += Line1.Quality.height + 5;
        }

        for (int i = 0; i < mLabelList.Count; i++)
        {
            // Line0 is laid out separately, so it is skipped if it ever appears in the list.
            if (Line0 == mLabelList[i]) continue;

            // Reactivates the label that Clear deactivated for the previous tip.
            mLabelList[i].gameObject.SetActive(true);
            vec3 = mLabelList[i].transform.localPosition;
            vec3.y = -height;
            mLabelList[i].transform.localPosition = vec3;
            height += mLabelList[i].height;
        }

        Container.height = height;
    }

    /// <summary>
    /// Treats each array index as an attribute id and reads at most ids 0 to 20, skipping zero
    /// values. It returns the attribute names joined by newlines and fills valueStr with a matching
    /// column of yellow values, adding % when the table marks the id as a probability. Example: {0,
    /// 15, 0, 8} with id 3 marked gives "name1\nname3" and "[ffff00]15[-]\n[ffff00]8%[-]". A null
    /// or empty array returns empty strings for both.
    /// </summary>
    string GetAttrDesc(int[] attrs, out string valueStr)
    {
        valueStr = string.Empty;
        if (attrs == null || attrs.Length < 1) return string.Empty;

        string descStr = string.Empty;
        for (int i = 0; i < attrs.Length && i <= 20; i++ )
        {
            if (attrs[i] == 0) continue;

            // The first row is written without a leading newline; every later row is prefixed with
            // one.
            if (string.IsNullOrEmpty(descStr))
            {
                descStr = dbc.m_Table.GetNameBattleAttrAreaName((uint)i);
                valueStr = "[ffff00]" + attrs[i] + (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1u ? "%[-]" : "[-]");
            }
            else
            {
                descStr += "\n" + dbc.m_Table.GetNameBattleAttrAreaName((uint)i);
                valueStr += "\n[ffff00]" + attrs[i] + (dbc.m_Table.GetNameBattleAttrIsProb((uint)i) == 1u ? "%[-]" : "[-]");
            }
        }
        return descStr;
    }

    /// <summary>
    /// Reads parallel arrays of attribute ids and values. It returns empty unless both arrays are
    /// non-null, non-empty and the same length, and it skips zero values and ids outside 0 to 20,
    /// otherwise formatting like the array version.
    /// </summary>
    string GetAttrDesc(cs_runestone_item runestone, out string valueStr)
    {
        valueStr = string.Empty;
        if (runestone == null || runestone.m_aAttrIndexs == null || runestone.m_aAttrIndexs.Length < 1 || runestone.m_aAttrValues == null || runestone.m_aAttrValues.Length < 1 || runestone.m_aAttrIndexs.Length != runestone.m_aAttrValues.Length) return string.Empty;

        string descStr = string.Empty;
        for (int i = 0, n = runestone.m_aAttrIndexs.Length; i < n; i++)
        {
            if (runestone.m_aAttrValues[i] == 0 || runestone.m_aAttrIndexs[i] < 0 || runestone.m_aAttrIndexs[i] > 20) continue;

            if (string.IsNullOrEmpty(descStr))
            {
                descStr = dbc.m_Table.GetNameBattleAttrAreaName(runestone.m_aAttrIndexs[i]);
                valueStr = "[ffff00]" + runestone.m_aAttrValues[i] + (dbc.m_Table.GetNameBattleAttrIsProb(runestone.m_aAttrIndexs[i]) == 1u ? "%[-]" : "[-]");
            }
            else
            {
                descStr += "\n" + dbc.m_Table.GetNameBattleAttrAreaName(runestone.m_aAttrIndexs[i]);
                valueStr += "\n[ffff00]" + runestone.m_aAttrValues[i] + (dbc.m_Table.GetNameBattleAttrIsProb(runestone.m_aAttrIndexs[i]) == 1u ? "%[-]" : "[-]");
            }
        }
        return descStr;
    }

    /// <summary>
    /// Compares by reference against the main character's slots, skipping empty ones, so only the
    /// same object instance counts as placed.
    /// </summary>
    bool CheckSoulPlaced(cs_fabao_data itemData)
    {
        cs_fabao_data[] fabaos = Game.PlayerData.m_MainChar.m_pFabao;
        for (int i = 0, n = fabaos.Length; i < n; i++)
        {
            if (fabaos[i] == null) continue;

            if (itemData == fabaos[i])
                return true;
        }
        return false;
    }

    void IconInfoTip(Transform tipTrans, uint itemID)
    {
        Clear();

        Line1.IconInfoInit(itemID, true);
        Line1.gameObject.SetActive(true);

        string desc = dbc.m_Table.GetIconInfoDesc(itemID);
        if (!string.IsNullOrEmpty(desc))
        {
            // The leading newline gives a blank line above the description.
            Line8.text = "\n" + desc;
            mLabelList.Add(Line8);
        }


        AdaptHeight();

        SetTip(tipTrans);
    }

    /// <summary>
    /// Sections appear in this order: a worn marker, a summary block, a divider with battle
    /// attributes, a divider with the runestone block, a divider with the decompose block, the sale
    /// price and the green description.
    /// </summary>
    void ItemTip(Transform tipTrans, cs_item_data itemData)
    {
        Clear();

        Line1.ItemInit(itemData, true);
        Line1.gameObject.SetActive(true);

        // Looks up what is equipped in this item's slot and compares it by reference.
        cs_item_data itemDataOnBody = Game.PlayerData.m_MainChar.m_pEquip[itemData.m_u32EquipType];
        if (itemDataOnBody == itemData)
        {
            Line0.text = string.Empty;
            Line0_0.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.Equip_has_wear) + "[-]";
            Line0.gameObject.SetActive(true);
        }

        cs_runestone_item runestone = null;
        // The stored runestone index is 1-based; 0 means no runestone is inlaid.
        if (itemData.m_u16RunestoneIndex > 0)
            runestone = Game.PlayerData.m_kRunestoneItemData.m_kItem[itemData.m_u16RunestoneIndex - 1];

        {
            string descStr = string.Empty;
            string valueStr = string.Empty;
            // The inlay hint appears only without a runestone and when the quality id plus 1
            // reaches the server threshold; for example, quality id 3 with a threshold of 4 shows
            // it.
            if (runestone == null && (itemData.m_u32QualityId + 1u) >= Game.PlayerData.m_csServerConfig.m_u16EquipInlayNeedQuality)
            {
                descStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.PanelEquipInlay_can_inlay) + "[-]\n";
                // Adds an empty value row so the value column stays aligned with the extra hint
                // row.
                valueStr = "\n";
            }
            descStr += Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_1) + "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.MarqueeDataManager_47);
            // Combat power includes any inlaid runestone, so 1200 plus 300 shows 1500; the second
            // row shows level/max level.
            valueStr += "[ffff00]" + (itemData.m_i32CombatPower + (uint)(runestone == null ? 0 : (int)runestone.m_uiCombatPower)) + "\n" + itemData.m_i32Level + "/" + itemData.m_i32EquipMaxLevel + "[-]";

            if (itemData.m_u32EvolutionId != 0u)
            {
                descStr += "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_2);
                valueStr += "\n" + StringColor.GetEquipColor((int)dbc.m_Table.GetEquipColor(itemData.m_u32EvolutionId)) + dbc.m_Table.GetEquipName(itemData.m_u32EvolutionId) + "[-]";
            }

            Line2.text = descStr;
            Line2_0.text = valueStr;
            // Unlike the other sections, this summary is always queued for equipment.
            mLabelList.Add(Line2);
        }

        {
            string descStr = string.Empty;
            string valueStr;
            descStr = GetAttrDesc(itemData.m_pBattleAttr, out valueStr);
            if (!string.IsNullOrEmpty(descStr))
            {
                // The divider is queued only when there are attributes to show beneath it.
                mLabelList.Add(Line13);
                Line3.text = descStr;
                Line3_0.text = valueStr;
                mLabelList.Add(Line3);
            }
        }

        if (runestone != null)
        {
            string descStr = string.Empty;
            string valueStr;
            descStr = GetAttrDesc(runestone, out valueStr);
            // Without usable runestone attributes, only the header and the runestone name are
            // shown. Otherwise the attribute rows follow the header, and the value column starts
            // with the colored name so the rows line up.
            if( string.IsNullOrEmpty(descStr))
            {
                descStr = "[c85800]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_3) + "[-]";
                valueStr = StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneColor(runestone.m_uiID)) + dbc.m_Table.GetRunestoneName(runestone.m_uiID);
            }
            else
            {
                descStr = "[c85800]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_3) + "[-]\n" + descStr;
                valueStr = StringColor.GetEquipColor((int)dbc.m_Table.GetRunestoneColor(runestone.m_uiID)) + dbc.m_Table.GetRunestoneName(runestone.m_uiID) + "[-]\n" + valueStr;
            }

            mLabelList.Add(Line14);
            Line4.text = descStr;
            Line4_0.text = valueStr;
            mLabelList.Add(Line4);
        }

        // A positive sort index adds the decompose section: a divider, a header and the fragment
        // count with its sprite.
        if (itemData.m_i32DecomposeSortIndex > 0)
        {
            mLabelList.Add(Line15);

            Line5.text = "[c85800]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_4) + "[-]";
            Line5_0.text = string.Empty;
            mLabelList.Add(Line5);


            Line9.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_5);
            Line9_0.text = "[ffff00]" + itemData.m_i32FragmentNum + "[-]";
            Line9_1.spriteName = "common_crash_purple";
            mLabelList.Add(Line9);
        }

        if (itemData.m_i32SellPrice > 0)
        {
            // Adds the Line15 divider only if the decompose block has not already added it.
            if (itemData.m_i32DecomposeSortIndex < 1) mLabelList.Add(Line15);

            Line10.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_6);
            Line10_0.text = "[ffff00]" + itemData.m_i32SellPrice;
            // Shows the coin icon next to the price.
            Line10_1.spriteName = dbc.m_Table.GetIconInfoLittleIcon(Game.PlayerData.GetIconInfoIndex( ZM_ITEM_TYPE.COIN ));
            mLabelList.Add(Line10);
        }

        string itemDesc = dbc.m_Table.GetEquipDesc(itemData.m_u32ID);
        if (!string.IsNullOrEmpty(itemDesc))
        {
            Line8.text = "\n[00ff00]" + itemDesc;
            mLabelList.Add(Line8);
        }

        AdaptHeight();

        SetTip(tipTrans);
    }

    /// <summary>
    /// Builds the tip from a table id rather than an owned instance. starLevel only affects the
    /// icon, and itemAttrs supplies both the experience value and the attribute list.
    /// </summary>
    void BaseItemTip(Transform tipTrans, uint itemID, int starLevel, int[] itemAttrs)
    {
        Clear();

        Line1.BaseItemInit(itemID, true, starLevel: starLevel);
        Line1.gameObject.SetActive(true);

        {
            string descStr = string.Empty;
            string valueStr = string.Empty;

            // A null itemAttrs counts as zero experience.
            int temp = itemAttrs == null ? 0 : itemAttrs[(int)eBattleAttr.ITEM_ATTR_EXPERIENCE];

            if (temp != 0)
            {
                descStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_1);
                valueStr = "[ffff00]" + temp + "[-]";
            }

            uint evolutionID = dbc.m_Table.GetEquipEvolutionID(itemID);
            if (evolutionID != 0u)
            {
                if (string.IsNullOrEmpty(descStr))
                {
                    descStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_2);
                    valueStr = StringColor.GetEquipColor((int)dbc.m_Table.GetEquipColor(evolutionID)) + dbc.m_Table.GetEquipName(evolutionID) + "[-]";
                }
                else
                {
                    descStr += "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_2);
                    valueStr += "\n" + StringColor.GetEquipColor((int)dbc.m_Table.GetEquipColor(evolutionID)) + dbc.m_Table.GetEquipName(evolutionID) + "[-]";
                }
            }

            // The summary block is queued only if experience or an evolution row was produced.
            if (!string.IsNullOrEmpty(descStr))
            {
                Line2.text = descStr;
                Line2_0.text = valueStr;
                mLabelList.Add(Line2);
            }
        }

        {
            string descStr = string.Empty;
            string valueStr;
            descStr = GetAttrDesc(itemAttrs, out valueStr);
            if (!string.IsNullOrEmpty(descStr))
            {
                // The divider is added only when something already precedes the attributes.
                if(mLabelList.Count > 0) mLabelList.Add(Line13);
                Line3.text = descStr;
                Line3_0.text = valueStr;

                mLabelList.Add(Line3);
            }
        }

        string itemDesc = dbc.m_Table.GetEquipDesc(itemID);
        if (!string.IsNullOrEmpty(itemDesc))
        {
            Line8.text = "\n[00ff00]" + itemDesc;
            mLabelList.Add(Line8);
        }

        AdaptHeight();

        SetTip(tipTrans);
    }

    void MaterialFragTip(Transform tipTrans, uint itemID)
    {
        Clear();

        Line1.MaterialFragInit(itemID, true);
        Line1.gameObject.SetActive(true);

        // A compose id of 0 means no target; otherwise the target material's name is shown in its
        // color.
        uint compId = dbc.m_Table.GetEquipFragmentComposeID(itemID);
        if (compId != 0u)
        {
            Line2.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_7);
            Line2_0.text = StringColor.GetEquipColor((int)dbc.m_Table.GetEquipMaterialColor(compId)) + dbc.m_Table.GetEquipMaterialName(compId);
            mLabelList.Add(Line2);
        }

        string itemDesc = dbc.m_Table.GetEquipFragmentDesc(itemID);
        if (!string.IsNullOrEmpty(itemDesc))
        {
            Line8.text = "\n[00ff00]" + itemDesc;
            mLabelList.Add(Line8);
        }

        AdaptHeight();

        SetTip(tipTrans);
    }

    /// <summary>
    /// An icon-only tip; AdaptHeight still sizes the container to the icon.
    /// </summary>
    void FashionEssenceTip(Transform tipTrans, uint itemID)
    {
        Clear();

        Line1.FashionEssenceInit(itemID, true);
        Line1.gameObject.SetActive(true);

        AdaptHeight();

        SetTip(tipTrans);
    }

    /// <summary>
    /// An icon-only tip laid out the same way as FashionEssenceTip.
    /// </summary>
    void MountAdvancePillTip(Transform tipTrans, uint itemID)
    {
        Clear();

        Line1.MountAdvancePillInit(itemID, true);
        Line1.gameObject.SetActive(true);

        AdaptHeight();

        SetTip(tipTrans);
    }



    void RunestoneTip(Transform tipTrans, cs_runestone_item itemData)
    {
        Clear();

        Line1.RunestoneItemInit(itemData, true);
        Line1.gameObject.SetActive(true);

        // Inlaid runestones get the status marker on Line0.
        if (itemData.m_bInlayed)
        {
            Line0.text = string.Empty;
            Line0_0.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.DecomposeListItem_1) + "[-]";
            Line0.gameObject.SetActive(true);
        }

        Line2.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_1);
        Line2_0.text = "[00ff00]" + itemData.m_uiCombatPower + "[-]";
        mLabelList.Add(Line2);

        {
            Line9.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_8);
            // This row is always shown; the template receives the equipment type name and the
            // required star count in yellow.
            Line9_0.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_9, GameUITool.GetEquipTypeName((int)itemData.m_i16InlayType), "[ffff00]" + itemData.m_i16NeedEquipStar + "[-]");
            Line9_1.spriteName = "image91";
            mLabelList.Add(Line9);
        }

        {
            string descStr = string.Empty;
            string valueStr;
            descStr = GetAttrDesc(itemData, out valueStr);
            if( !string.IsNullOrEmpty(descStr))
            {
                // Cultivated runestones get a header row above the attributes; the value column
                // gets an empty row so the columns stay aligned.
                if (itemData.m_u16CultivateIndex > 0)
                {
                    descStr = "[c85800]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_10) + "[-]\n" + descStr;
                    valueStr = "\n" + valueStr;
                }

                mLabelList.Add(Line13);
                Line3.text = descStr;
                Line3_0.text = valueStr;
                mLabelList.Add(Line3);
            }
        }

        string itemDesc = dbc.m_Table.GetRunestoneDesc(itemData.m_uiID);
        if (!string.IsNullOrEmpty(itemDesc))
        {
            Line8.text = "\n[00ff00]" + itemDesc;
            mLabelList.Add(Line8);
        }

        AdaptHeight();

        SetTip(tipTrans);
    }

    /// <summary>
    /// Table-based runestone tip showing only the inlay requirement row and the description.
    /// </summary>
    void BaseRunestoneTip(Transform tipTrans, uint itemID)
    {
        Clear();

        Line1.BaseRunestoneInit(itemID, true);
        Line1.gameObject.SetActive(true);

        {
            int type = dbc.m_Table.GetRunestoneInlayType(itemID);
            Line9.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_8);
            Line9_0.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_9, GameUITool.GetEquipTypeName(type), "[ffff00]" + dbc.m_Table.GetRunestoneNeedEquipStar(itemID) + "[-]");
            Line9_1.spriteName = "image91";
            mLabelList.Add(Line9);
        }

        string itemDesc = dbc.m_Table.GetRunestoneDesc(itemID);
        if (!string.IsNullOrEmpty(itemDesc))
        {
            Line8.text = "\n[00ff00]" + itemDesc;
            mLabelList.Add(Line8);
        }

        AdaptHeight();

        SetTip(tipTrans);
    }

    void SoulItemTip(Transform tipTrans, cs_fabao_data itemData)
    {
        Clear();

        Line1.SoulItemInit(itemData, true);
        Line1.gameObject.SetActive(true);

        // Uses reference matching against the character's slots to decide whether to show the
        // placed marker.
        if (CheckSoulPlaced(itemData))
        {
            Line0.text = string.Empty;
            Line0_0.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.SoulInfoPanel_has_place) + "[-]";
            Line0.gameObject.SetActive(true);
        }

        // A three-row summary of combat power, level/max level and base experience; the value rows
        // follow the same order.
        Line2.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_1) + "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.MarqueeDataManager_47) + "\n" +  Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_11);
        Line2_0.text = "[ffff00]" + itemData.m_i32CombatPower + "\n" + itemData.m_i32Level + "/" + itemData.m_i32MaxLevel + "\n" + itemData.m_i32BaseExp + "[-]";
        mLabelList.Add(Line2);

        {
            string descStr = string.Empty;
            string valueStr;
            descStr = GetAttrDesc(itemData.m_pBattleAttr, out valueStr);
            if (!string.IsNullOrEmpty(descStr) )
            {
                mLabelList.Add(Line13);
                Line3.text = descStr;
                Line3_0.text = valueStr;
                mLabelList.Add(Line3);
            }
        }

        string itemDesc = dbc.m_Table.GetSoulItemDesc(itemData.m_u32ID);
        if (!string.IsNullOrEmpty(itemDesc))
        {
            Line8.text = "\n[00ff00]" + itemDesc;
            mLabelList.Add(Line8);
        }


        AdaptHeight();

        SetTip(tipTrans);
    }

    /// <summary>
    /// Table-based soul item tip showing the icon and the description only.
    /// </summary>
    void BaseSoulItemTip(Transform tipTrans, uint itemID)
    {
        Clear();

        Line1.BaseSoulItemInit(itemID, true);
        Line1.gameObject.SetActive(true);

        string itemDesc = dbc.m_Table.GetSoulItemDesc(itemID);
        if (!string.IsNullOrEmpty(itemDesc))
        {
            Line8.text = "\n[00ff00]" + itemDesc;
            mLabelList.Add(Line8);
        }

        AdaptHeight();

        SetTip(tipTrans);
    }

    /// <summary>
    /// Table-based material tip. Rows for soul experience and the placement level requirement go
    /// into one summary block, followed by decompose, price and description sections.
    /// </summary>
    void MaterialTip(Transform tipTrans, uint itemID)
    {
        Clear();

        Line1.EquipMaterialInit(itemID, true);
        Line1.gameObject.SetActive(true);

        string descStr = string.Empty;
        string valueStr = string.Empty;
        int[] tempAttrs = null;

        int temp = tempAttrs == null ? 0 : tempAttrs[(int)eBattleAttr.ITEM_ATTR_EXPERIENCE];
        if (temp != 0)
        {
            descStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_1);
            valueStr = "[ffff00]" + temp + "[-]";
        }

        // Only materials of the soul-experience type get an experience row.
        if (dbc.m_Table.GetEquipMaterialType(itemID) == (uint)eItemStruentType.SOUL_EXP)
        {
            if (string.IsNullOrEmpty(descStr))
            {
                descStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_12);
                valueStr = "[ffff00]" + dbc.m_Table.GetEquipMaterialExp(itemID) + "[-]";
            }
            else
            {
                descStr += "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_12);
                valueStr += "\n[ffff00]" + dbc.m_Table.GetEquipMaterialExp(itemID) + "[-]";
            }
        }

        // A positive level requirement adds a row, with the level inserted into a localized
        // template.
        temp = dbc.m_Table.GetEquipMaterialPlaceNeedLevel(itemID);
        if (temp > 0)
        {
            if (string.IsNullOrEmpty(descStr))
            {
                descStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_13);
                valueStr = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_14, "[ffff00]" + temp + "[-]");
            }
            else
            {
                descStr += "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_13);
                valueStr += "\n" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_14, "[ffff00]" + temp + "[-]");
            }
        }

        if (!string.IsNullOrEmpty(descStr))
        {
            Line2.text = descStr;
            Line2_0.text = valueStr;
            mLabelList.Add(Line2);
        }

      
        descStr = GetAttrDesc(tempAttrs, out valueStr);
        if (!string.IsNullOrEmpty(descStr))
        {
            if (mLabelList.Count > 0) mLabelList.Add(Line13);
            Line3.text = descStr;
            Line3_0.text = valueStr;

            mLabelList.Add(Line3);
        }

        uint compId = dbc.m_Table.GetEquipMaterialDecomposeFragID(itemID);
        if (compId != 0u)
        {
            // Uses Line14 as the divider here, and only when something precedes it; the decompose
            // header uses Line4 in this tip.
            if (mLabelList.Count > 0) mLabelList.Add(Line14);

            Line4.text = "[c85800]" + Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_4) + "[-]";
            Line4_0.text = string.Empty;
            mLabelList.Add(Line4);


            Line9.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_5);
            Line9_0.text = "[ffff00]" + dbc.m_Table.GetEquipMaterialDecomposeFragMaxNum(itemID) + "[-]";
            Line9_1.spriteName = "common_crash_purple";
            mLabelList.Add(Line9);
        }

        // Unlike ItemTip, the price row here gets no divider of its own.
        temp = dbc.m_Table.GetEquipMaterialSellPrice(itemID);
        if (temp > 0)
        {
            Line10.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ItemTooltip_6);
            Line10_0.text = "[ffff00]" + temp;
            Line10_1.spriteName = dbc.m_Table.GetIconInfoLittleIcon(Game.PlayerData.GetIconInfoIndex(ZM_ITEM_TYPE.COIN));
            mLabelList.Add(Line10);
        }
        
        // descStr is reused to hold the material description.
        descStr = dbc.m_Table.GetEquipMaterialDesc(itemID);
        if (!string.IsNullOrEmpty(descStr))
        {
            Line8.text = "\n[00ff00]" + descStr;
            mLabelList.Add(Line8);
        }

        AdaptHeight();

        SetTip(tipTrans);
    }

    /// <summary>
    /// Each Show method rebuilds the content and starts the fade-in, doing nothing when no tooltip
    /// instance exists.
    /// </summary>
    public static void ShowIconInfoTip(Transform tipTrans, uint itemID)
    {
        if (mInstance != null)
            mInstance.IconInfoTip(tipTrans, itemID);
    }

    public static void ShowItemTip(Transform tipTrans, cs_item_data itemData)
    {
        if (mInstance != null)
            mInstance.ItemTip(tipTrans, itemData);
    }

    public static void ShowBaseItemTip(Transform tipTrans, uint itemID, int starLevel, int[] itemAttrs)
    {
        if (mInstance != null)
            mInstance.BaseItemTip(tipTrans, itemID, starLevel, itemAttrs);
    }

    public static void ShowMaterialFragTip(Transform tipTrans, uint itemID)
    {
        if (mInstance != null)
            mInstance.MaterialFragTip(tipTrans, itemID);
    }

    public static void ShowFashionEssenceTip(Transform tipTrans, uint itemID)
    {
        if (mInstance != null)
            mInstance.FashionEssenceTip(tipTrans, itemID);
    }

    public static void ShowMountAdvancePillTip(Transform tipTrans, uint itemID)
    {
        if (mInstance != null)
            mInstance.MountAdvancePillTip(tipTrans, itemID);
    }

    public static void ShowRunestoneTip(Transform tipTrans, cs_runestone_item itemData)
    {
        if (mInstance != null)
            mInstance.RunestoneTip(tipTrans, itemData);
    }

    public static void ShowBaseRunestoneTip(Transform tipTrans, uint itemID)
    {
        if (mInstance != null)
            mInstance.BaseRunestoneTip(tipTrans, itemID);
    }

    public static void ShowSoulItemTip(Transform tipTrans, cs_fabao_data itemData)
    {
        if (mInstance != null)
            mInstance.SoulItemTip(tipTrans, itemData);
    }

    public static void ShowBaseSoulItemTip(Transform tipTrans, uint itemID)
    {
        if (mInstance != null)
            mInstance.BaseSoulItemTip(tipTrans, itemID);
    }

    public static void ShowMaterialTip(Transform tipTrans, uint itemID)
    {
        if (mInstance != null)
            mInstance.MaterialTip(tipTrans, itemID);
    }

    /// <summary>
    /// Starts the fade-out through Update and stops following the hovered transform.
    /// </summary>
    public static void Hide()
    {
        if (mInstance != null)
        {
            mInstance.mTarget = 0f;
            mInstance.mTipTrans = null;
        }
    }
}
