/*
 * Vertical single-column variant of the city function bar: it rebuilds its buttons on enable and
 * when two activities flag an update, and stacks them top to bottom. CreateButtons creates every
 * configured function except the demon god entry, and ResetPosition sorts the buttons and
 * positions them by index. The move methods compute destinations and shift later buttons the same
 * way as the grid version, with a fixed x of 0. m_kScale is again a scratch vector shared between
 * scale and positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityTopRightV : MonoBehaviourEx
{
    public TweenPosition _anim;
    public int barId;
    private Vector3 m_kScale;
    private cs_city_layout layoutVo;
    private List<FunctionBar> m_kFunctionBtns = new List<FunctionBar>();
    private int mFunMoveTo = -1;
    private int mSubFunMoveTo = -1;

    public void Start()
    {
        // Only tip refreshes and the two activity flags are handled; every other refresh comes
        // from OnEnablePanel.
        RegisterEvent(GameEvent.OperateGuideTip, OnOperateGuideTipUpdate);
        RegisterEvent(GameEvent.OsaInfoUpdate, OnOsaInfoUpdate);
    }

    void OnOperateGuideTipUpdate()
    {
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            OperateGuideTipUpdate(m_kFunctionBtns[i]);
        }
    }

    /// <summary>
    /// Clears each flag it finds set, so a flagged change leads to exactly one rebuild.
    /// </summary>
    void OnOsaInfoUpdate()
    {
        bool bUpdated = false;
        cs_osa_info_base_panel kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_first_top_up);
        if (kOsa != null && kOsa.m_blNeedUpdated)
        {
            kOsa.m_blNeedUpdated = false;
            bUpdated = true;
        }

        kOsa = Game.PlayerData.GetFirstEnabledOsa(BigOsaID.activity_vip_level_reward);
        if (kOsa != null && kOsa.m_blNeedUpdated)
        {
            kOsa.m_blNeedUpdated = false;
            bUpdated = true;
        }

        if (bUpdated)
        {
            ButtonsUpdate();
        }
    }

    protected override void OnEnablePanel()
    {
        // Rebuilds on every enable so the column reflects the current state.
        ButtonsUpdate();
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

    /// <summary>
    /// Appends without clearing, so it relies on ButtonsUpdate emptying the list first.
    /// </summary>
    void CreateButtons()
    {
        if (barId > 0)
        {
            layoutVo = dbc.m_CityTabel.GetLayout((uint)barId);
            List<cs_city_function_base> buttonsList = Game.PlayerData.m_CityData.GetNowCityFunction((uint)barId);
            if (null == buttonsList)
            {
                return;
            }

            // Buttons here keep full scale, unlike the 0.85 of the grid bar.
            m_kScale.x = 1;
            m_kScale.y = 1;
            m_kScale.z = 1;

            for (int i = 0; i < buttonsList.Count; ++i)
            {
                cs_city_function_base function = buttonsList[i] as cs_city_function_base;
                // The demon god entry is skipped whenever CheckDemonGodBonus returns false, which
                // in this class is every call.
                if (function.functionId == (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_TYPE_DEMON_GOD)
                {
                    //魔神军团奖励
                    if (!CheckDemonGodBonus())
                    {
                        continue;
                    }
                }

                GameObject obj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/UIPrefabs/CityUI/Functions/", buttonsList[i].prefabName)) as GameObject;
                obj.name = buttonsList[i].prefabName + buttonsList[i].functionId;
                obj.transform.parent = _anim.transform;
                obj.transform.localScale = m_kScale;
                m_kFunctionBtns.Add(obj.GetComponent<FunctionBar>());
                m_kFunctionBtns[m_kFunctionBtns.Count - 1].Create(function);

                OperateGuideTipUpdate(m_kFunctionBtns[m_kFunctionBtns.Count - 1]);
            }

            ResetPosition();
        }
    }

    /// <summary>
    /// Removes and destroys each button, then clears the list before CreateButtons appends new
    /// ones.
    /// </summary>
    public void ButtonsUpdate()
    {
        for (int i = 0; i < m_kFunctionBtns.Count; i++)
        {
            m_kFunctionBtns[i].Remove();
            GameUITool.Destroy(m_kFunctionBtns[i].gameObject);
            m_kFunctionBtns[i] = null;
        }
        m_kFunctionBtns.Clear();
        CreateButtons();
    }

    /// <summary>
    /// Sums local positions only, so parent scale and rotation are not applied; with no match it
    /// returns the container's origin.
    /// </summary>
    public Vector3 SubFunctionMoveDest()
    {
        if (mSubFunMoveTo < 0)
        {
            m_kScale = _anim.transform.localPosition + gameObject.transform.localPosition + gameObject.transform.parent.localPosition;
            return m_kScale;
        }
        m_kScale =
            m_kFunctionBtns[mSubFunMoveTo].transform.localPosition +
            m_kFunctionBtns[mSubFunMoveTo].transform.parent.localPosition +
            gameObject.transform.localPosition +
            gameObject.transform.parent.localPosition;
        return m_kScale;
    }

    public Vector3 SubFunctionMoveTo(cs_city_function_base kFunctionBase)
    {
        mSubFunMoveTo = -1;
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            if (kFunctionBase.functionId == m_kFunctionBtns[i].GetTemplate().functionId)
            {
                mSubFunMoveTo = i;
                break;
            }
        }
        return SubFunctionMoveDest();
    }

    /// <summary>
    /// Uses the slot stored by FunctionMoveTo; with buttonSize.y 60 and slot 2, y = -30 - 120 =
    /// -150.
    /// </summary>
    public Vector3 FunctionMoveDest()
    {
        m_kScale.x = 0;
        m_kScale.y = -layoutVo.buttonSize.y / 2 - layoutVo.buttonSize.y * mFunMoveTo;
        m_kScale.z = 0;
        m_kScale += _anim.transform.localPosition + gameObject.transform.localPosition + gameObject.transform.parent.localPosition;
        return m_kScale;
    }

    /// <summary>
    /// Picks the slot of the first button with a larger progressPosition, or the slot after the
    /// last one, and shifts the later buttons when it lands before one of them.
    /// </summary>
    public Vector3 FunctionMoveTo(cs_city_function_base kFunctionBase)
    {
        mFunMoveTo = -1;
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            if (kFunctionBase.progressPosition < m_kFunctionBtns[i].GetTemplate().progressPosition)
            {
                mFunMoveTo = i;
                break;
            }
        }

        if (mFunMoveTo == -1)
        {
            mFunMoveTo = m_kFunctionBtns.Count;
        }

        m_kScale.x = 0;
        m_kScale.y = -layoutVo.buttonSize.y / 2 - layoutVo.buttonSize.y * mFunMoveTo;
        m_kScale.z = 0;
        m_kScale += _anim.transform.localPosition + gameObject.transform.localPosition + gameObject.transform.parent.localPosition;

        if (mFunMoveTo < m_kFunctionBtns.Count)
        {
            StartCoroutine(FunctionMove(mFunMoveTo));
        }

        return m_kScale;
    }

    IEnumerator FunctionMove(int iMoveStart)
    {
        yield return new WaitForSeconds(0.8f);
        FunctionMoveStart(iMoveStart);
    }

    /// <summary>
    /// Tweens each button from iMoveStart down one slot over 0.3 seconds, working from the last
    /// button upward.
    /// </summary>
    void FunctionMoveStart(int iMoveStart)
    {
        m_kScale.x = 0;
        m_kScale.z = 0;
        for (int i = m_kFunctionBtns.Count - 1; i >= iMoveStart; --i)
        {
            TweenPosition tp = m_kFunctionBtns[i].GetComponent<TweenPosition>();
            tp.from = m_kFunctionBtns[i].transform.localPosition;
            tp.ResetToBeginning();
            tp.onFinished.Clear();
            m_kScale.y = -layoutVo.buttonSize.y / 2 - layoutVo.buttonSize.y * (i + 1);
            tp.to = m_kScale;
            tp.duration = 0.3f;
            tp.delay = 0f;
            tp.PlayForward();
        }

    }

    /// <summary>
    /// Unlike CreateButtons, no scale is set here; the button keeps the scale it arrives with.
    /// </summary>
    public void AddFunction(GameObject kFunctionBtn)
    {
        kFunctionBtn.transform.parent = _anim.transform;

        FunctionBar functionBar = kFunctionBtn.GetComponent<FunctionBar>();
        m_kFunctionBtns.Add(functionBar);

        OperateGuideTipUpdate(functionBar);

        ResetPosition();
    }

    bool CheckDemonGodBonus()
    {
        return false;
    }

    /// <summary>
    /// With buttonSize.y 60, index 0 sits at -30 - 20 = -50 and index 1 at -60 - 30 - 20 - 15 =
    /// -125, so the extra 15 separates every button after the first.
    /// </summary>
    public void ResetPosition()
    {
        m_kScale.x = 0;
        m_kScale.z = 0;
        m_kFunctionBtns = FunctionBar.Sort(m_kFunctionBtns);
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            m_kScale.y = -layoutVo.buttonSize.y * i - layoutVo.buttonSize.y / 2 - 20;
            if (i > 0)
            {
                m_kScale.y -= 15;
            }
            m_kFunctionBtns[i].transform.localPosition = m_kScale;
        }
    }

    /// <summary>
    /// Only the top-up VIP button gets an alert tip; any other id returns without changing the
    /// button.
    /// </summary>
    void OperateGuideTipUpdate(FunctionBar button)
    {
        if (null == button)
        {
            return;
        }

        bool bTip = false;
        switch (button.FunctionID)
        {
            case (int)CF_FUNCITON_TYPE.CF_FUNCITON_TYPE_TOP_UP_VIP:
                bTip = OperateGuideTip.TopUpTip();
                break;
            default:
                return;
        }

        button.SetAlertTipActive(bTip);
    }
}
