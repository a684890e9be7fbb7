/*
 * A main-city function button. Create fills its sprite and labels from a function template and
 * applies tweaks per function id, such as alert dots, extra hint labels or a resized collider.
 * FunctionClick dispatches MAIN_CITY_CLICK_EVENT with the stored template. Sort orders a list of
 * bars by each template's progressPosition. DefeatedGuideInit turns the button into a guide arrow
 * whose callback points at another receiver. OnButtonEnable toggles the ButtonCallBack only when
 * the function id matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FunctionBar : MonoBehaviourEx
{
    public UISprite m_kBackground;
    public UILabel m_kLabelName;
    public UILabel m_kLabelName1;
    public UISprite m_kEffect;

    //推荐以及提示系统
    public UISprite recommandMark;
    public UISprite AlertTip;

    private cs_city_function_base m_kfunctionBase = null;

    public int FunctionID
    {
        // Throws if read before Create(cs_city_function_base) has set the template. The
        // small-function Create overload leaves it unset.
        get { return this.m_kfunctionBase.functionId; }
    }
    //按钮排序

    private class SortCompare : IComparer<FunctionBar>
    {
        /// <summary>
        /// Bars without a template sort first. Two bars that both lack one, or that share a
        /// progressPosition, compare equal. For example, positions 3 and 7 return -1, putting X
        /// first.
        /// </summary>
        public int Compare(FunctionBar X, FunctionBar Y)
        {
            if (X.m_kfunctionBase == null)
            {
                if (Y.m_kfunctionBase != null)
                {
                    return -1;
                }
            }
            else if (Y.m_kfunctionBase == null)
            {
                if (X.m_kfunctionBase != null)
                {
                    return 1;
                }
            }
            else
            {
                if (X.m_kfunctionBase.progressPosition < Y.m_kfunctionBase.progressPosition)
                {
                    return -1;
                }
                else if (X.m_kfunctionBase.progressPosition > Y.m_kfunctionBase.progressPosition)
                {
                    return 1;
                }
            }
            return 0;
        }
    }

    public static List<FunctionBar> Sort(List<FunctionBar> kList)
    {
        // List.Sort is not stable, so bars that compare equal may come back in any order. The list
        // is sorted in place and the same instance is returned.
        kList.Sort(new SortCompare());
        return kList;
    }

    void OnButtonEnable(int functionID, bool enable)
    {
        // Ignores notices meant for other functions and for bars that have no template.
        if (this.m_kfunctionBase != null && functionID == this.m_kfunctionBase.functionId)
        {
            GetComponent<ButtonCallBack>().enabled = enable;
        }
    }

    public void Create(cs_city_function_base templ)
    {
        this.m_kfunctionBase = templ;

        this.m_kLabelName.text = ConvertString.Replace(templ.title, " ");

        this.m_kBackground.spriteName = templ.spriteName;

		// Function 31 keeps its prefab size instead of being resized to the sprite's native pixel
		// size.
		if (m_kfunctionBase.functionId != 31)
		{
        	this.m_kBackground.MakePixelPerfect();
		}

        //红点
        switch (this.m_kfunctionBase.functionId)
        {
            // Ids 17, 115 and 32 show the alert tip as soon as they are created.
            case 17:
            case 115:
            case 32:
                this.SetAlertTipActive(true);
                break;
            case 5:
                {
                    BoxCollider HeadBoxCollider = base.gameObject.GetComponent<BoxCollider>();

                    // Id 5 lowers the label's parent by 18 units, keeping its x and z, and
                    // enlarges the click collider to 130 by 142.
                    this.m_kLabelName.transform.parent.localPosition = new Vector3(this.m_kLabelName.transform.parent.localPosition.x, this.m_kLabelName.transform.parent.localPosition.y - 18, this.m_kLabelName.transform.parent.localPosition.z);
                    HeadBoxCollider.size = new Vector3(130, 142, 0);

                }
                break;

            case 104:
                {
                    // The second label shows a localized prefix followed by the GVG hint text.
                    GameUITool.SetLabel(this.m_kLabelName1, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GVG_today) + Game.PlayerData.m_kGVGInfo.GVGHint());
                }
                break;

            case 19:
                {
                    if (null != this.m_kEffect)
                    {
                        this.m_kEffect.gameObject.SetActive(true);
                    }
                }
                break;

            case 116:
                {
                    // Uses the same localized prefix as id 104, but appends the lottery hint
                    // instead.
                    GameUITool.SetLabel(m_kLabelName1, Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.GVG_today) + Game.PlayerData.m_LotteryPanel.LotteryHint());
                }
                break;
            case 114:
                GameUITool.SetLabel(m_kLabelName1, string.Empty);
                break;
            case 14:
                // Meal type 0 selects the lunch text and any other value selects dinner. The
                // second label is cleared.
                GameUITool.SetLabel(m_kLabelName, Game.PlayerData.GetMealType() == 0 ? Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.luxury_lunch) : Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.luxury_dinner));
                GameUITool.SetLabel(m_kLabelName1, string.Empty);
                break;
        }
    }

    public void Create(cs_city_small_function_base templ)
    {
        // Leaves m_kfunctionBase untouched, so on a fresh bar GetTemplate returns null and
        // FunctionClick dispatches null.
        this.m_kBackground.spriteName = templ.spriteName;
        this.m_kBackground.MakePixelPerfect();
        this.m_kLabelName.text = templ.title;

    }

    public cs_city_function_base GetTemplate()
    {
        return this.m_kfunctionBase;
    }

    void FunctionClick(string szParam)
    {
        EventWrapper.Dispatch<cs_city_function_base>(GameEvent.MAIN_CITY_CLICK_EVENT, this.m_kfunctionBase);
    }

    //功能引导
    public void ShowFunctionEffect(bool enabled)
    {
        // Does nothing when no effect sprite is assigned.
        if (null != m_kEffect)
        {
            m_kEffect.gameObject.SetActive(enabled);
        }
    }

    public void DefeatedGuideInit(GameObject reciever, int iGuideType, bool recommand)
    {
        GameUITool.SetSprite(this.AlertTip, "common_uparrow");
        GameUITool.SetActive(this.AlertTip, true);
        GameUITool.SetActive(this.recommandMark, recommand);

        // Turns off scale feedback for guide buttons.
        GetComponent<UIButtonScale>().enabled = false;

        ButtonCallBack callBack = GetComponent<ButtonCallBack>();
        // Points the ButtonCallBack at DefeatedGuideClick on the given receiver, passing the guide
        // type as its string parameter.
        callBack.callBackReciever = reciever;
        callBack.method = "DefeatedGuideClick";
        callBack.parameter = iGuideType.ToString();

        // Types 1 to 8 each set a sprite and a localized label. Any other type keeps the current
        // sprite and text but still gets the arrow and the resize below.
        switch (iGuideType)
        {
            case 1:
                this.m_kBackground.spriteName = "module_mainuibtnep_1"; m_kLabelName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.equipment_to_wear); break;
            case 2:
                this.m_kBackground.spriteName = "module_mainuibtnep_1"; m_kLabelName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.equipment_to_evolution); break;
            case 3:
                this.m_kBackground.spriteName = "module_mainuibtnep_1"; m_kLabelName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.equipment_to_upgrade); break;
            case 4:
                this.m_kBackground.spriteName = "module_mainuipayrank"; m_kLabelName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.fashion_to_upgrade); break;
            case 5:
                this.m_kBackground.spriteName = "module_mainuibtnhorse_1"; m_kLabelName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.HorseAdvvancePanel_horse_advance); break;
            case 6:
                this.m_kBackground.spriteName = "module_mainuibtnhorse_1"; m_kLabelName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.horse_spell); break;
            case 7:
                this.m_kBackground.spriteName = "module_mainuibtnep_1"; m_kLabelName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.equipment_to_inlay); break;
            case 8:
                this.m_kBackground.spriteName = "module_mainuibtnep_1"; m_kLabelName.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.runestore_practice); break;
        }
        // Resizes to the chosen sprite's native size after the swap.
        this.m_kBackground.MakePixelPerfect();
    }

    public void SetAlertTipActive(bool active)
    {
        GameUITool.SetActive(AlertTip, active);
    }

    /// <summary>
    /// Empty by default; subclasses may override it to add their own teardown.
    /// </summary>
    public virtual void Remove()
    {
    }
}
