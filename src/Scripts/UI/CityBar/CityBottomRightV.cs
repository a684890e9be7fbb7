/*
 * Lays out a vertical column of city function buttons that grows upward from the bar, and works
 * out targets for buttons flying into it. Every enable rebuilds the column from the function list
 * for barId. Function id 9 is skipped while the Mercenary prerogative value at the player's VIP
 * level is negative; in that case the bar listens for ROLE_ATTR so VIPLevelUpdate can rebuild when
 * the state changes. FunctionMoveTo picks an insertion slot and later slides the displaced buttons
 * up. SubFunctionMoveTo targets an existing button with the same function id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityBottomRightV : MonoBehaviourEx
{
    public TweenPosition _anim;
    public int barId;

    /// <summary>
    /// A scratch vector for scale and every position. Each method sets the components it needs
    /// first, and returned copies are unaffected by later writes.
    /// </summary>
    Vector3 m_kScale;
    cs_city_layout layoutVo;
    List<FunctionBar> m_kFunctionBtns = new List<FunctionBar>();
    /// <summary>
    /// Set by FunctionMoveTo and read by FunctionMoveDest, so FunctionMoveDest only makes sense
    /// after FunctionMoveTo.
    /// </summary>
    int mFunMoveTo = -1;
    int mSubFunMoveTo = -1;

    void Start()
    {
        RegisterEvent(GameEvent.OperateGuideTip, OnOperateGuideTipUpdate);
    }

    protected override void OnEnablePanel()
    {
        // The column is rebuilt on each enable. The tip refresh that follows repeats the checks
        // already run for each button during creation.
        ButtonsUpdate();
        OnOperateGuideTipUpdate();
    }

    void OnOperateGuideTipUpdate()
    {
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            OperateGuideTipUpdate(m_kFunctionBtns[i]);
        }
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
            layoutVo = dbc.m_CityTabel.GetLayout((uint)barId);
            List<cs_city_function_base> list = Game.PlayerData.m_CityData.GetNowCityFunction((uint)barId);
            if (list == null)
                return;
            m_kScale.x = 1;
            m_kScale.y = 1;
            m_kScale.z = 1;
            for (int i = 0; i < list.Count; ++i)
            {
                cs_city_function_base kFunctionData = list[i];

                // A negative prerogative value at the current VIP level hides function 9. The VIP
                // level indexes the first dimension of the table.
                if (kFunctionData.functionId == 9 &&
                    Game.PlayerData.VipPrerogative.Prerogatives[(int)Game.PlayerData.m_i32VipLevel,
                        (int)PrerogativeType.PrerogativeType_Mercenary] < 0)
                    continue;

                GameObject newobj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
                    "UI/UIPrefabs/CityUI/Functions/", kFunctionData.prefabName)) as GameObject;
                newobj.name = kFunctionData.prefabName + kFunctionData.functionId;
                newobj.transform.parent = _anim.transform;
                newobj.transform.localScale = m_kScale;
                m_kFunctionBtns.Add(newobj.GetComponent<FunctionBar>());
                m_kFunctionBtns[m_kFunctionBtns.Count - 1].Create(kFunctionData);
                OperateGuideTipUpdate(m_kFunctionBtns[m_kFunctionBtns.Count - 1]);
            }
            ResetPosition();

            // Subscribes only while the prerogative is negative, so later ROLE_ATTR events can
            // trigger VIPLevelUpdate.
            if (Game.PlayerData.VipPrerogative.Prerogatives[(int)Game.PlayerData.m_i32VipLevel, (int)PrerogativeType.PrerogativeType_Mercenary] < 0)
                RegisterEvent(GameEvent.ROLE_ATTR, VIPLevelUpdate);
        }
    }

    //按钮名称均改名为预设名字+功能ID,需要更新建设功能时首先删除所有预设,然后重新生成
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

    //VIP等级改变
    void VIPLevelUpdate()
    {
        //佣兵解锁了,但之前没生成按键
        bool bCreate = false;
        // bCreate first records whether function 9 is present. When it is unlocked the flag is
        // inverted, so a missing button causes a rebuild. When it is still locked the flag stays
        // as found, so a present button causes a rebuild that drops it. Either way, the column is
        // rebuilt only when presence and unlock state disagree.
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            if (m_kFunctionBtns[i].GetTemplate().functionId == 9)
            {
                bCreate = true;
                break;
            }
        }

        if (Game.PlayerData.VipPrerogative.Prerogatives[(int)Game.PlayerData.m_i32VipLevel,
            (int)PrerogativeType.PrerogativeType_Mercenary] > -1)
            bCreate = !bCreate;

        if (bCreate)
            ButtonsUpdate();
    }

    //取得子按钮移动的目标坐标
    public Vector3 SubFunctionMoveDest()
    {
        if (mSubFunMoveTo < 0)
        {
            // With no match, the target is the bar origin: the summed local positions of the tween
            // object, this bar and its parent.
            m_kScale = _anim.transform.localPosition + transform.localPosition + transform.parent.localPosition;
            return m_kScale;
        }
        // A matched button adds its own local position and its parent's (the tweened object) to
        // the same two bar levels.
        m_kScale = m_kFunctionBtns[mSubFunMoveTo].transform.localPosition
            + m_kFunctionBtns[mSubFunMoveTo].transform.parent.localPosition 
            + transform.localPosition 
            + transform.parent.localPosition;
        return m_kScale;
    }

    //子按钮移动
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

    //取得要在某个位置插入按钮时的目标坐标
    public Vector3 FunctionMoveDest()
    {
        m_kScale.x = 0;
        // While mFunMoveTo is still -1, this gives y = -buttonSize.y/2, just below the column.
        m_kScale.y = layoutVo.buttonSize.y / 2 + layoutVo.buttonSize.y * mFunMoveTo;
        m_kScale.z = 0;
        m_kScale += _anim.transform.localPosition + transform.localPosition + transform.parent.localPosition;
        return m_kScale;
    }

    //根据功能优先级,按顺序排列按钮
    public Vector3 FunctionMoveTo(cs_city_function_base kFunctionBase)
    {
        mFunMoveTo = -1;
        for (int i = 0; i < m_kFunctionBtns.Count; i++)
        {
            // The slot is the first button with a strictly greater progressPosition, otherwise the
            // end. Example: buttons at 10, 20, 30 and a new value of 15 give slot 1. With
            // buttonSize.y of 60, y is 30 + 60 = 90.
            if (kFunctionBase.progressPosition < m_kFunctionBtns[i].GetTemplate().progressPosition)
            {
                mFunMoveTo = i;
                break;
            }
        }
        if (mFunMoveTo == -1)
            mFunMoveTo = m_kFunctionBtns.Count;

        m_kScale.x = 0;
        m_kScale.y = layoutVo.buttonSize.y / 2 + layoutVo.buttonSize.y * mFunMoveTo;
        m_kScale.z = 0;
        m_kScale += _anim.transform.localPosition + transform.localPosition + transform.parent.localPosition;

        // Displaced buttons move only for an insertion before the end, starting 0.8 s later.
        if (mFunMoveTo < m_kFunctionBtns.Count)
            StartCoroutine(FunctionMove(mFunMoveTo));

        return m_kScale;
    }

    //顺序移动功能按钮
    IEnumerator FunctionMove(int iMoveStart)
    {
        yield return new WaitForSeconds(0.8f);

        FunctionMoveStart(iMoveStart);
    }

	void FunctionMoveStart(int iMoveStart)
	{
        // x and z are set once; only y changes per button. Walking down from the last button to
        // iMoveStart, each tweens to slot i+1 over 0.3 s. In the slot-1 example, buttons 2 and 1
        // go to 210 and 150.
        m_kScale.x = 0;
        m_kScale.z = 0;
        for (int i = m_kFunctionBtns.Count-1; i >= iMoveStart; --i)             
        {
            TweenPosition kTween = m_kFunctionBtns[i].GetComponent<TweenPosition>();
            kTween.from = m_kFunctionBtns[i].transform.localPosition;
            kTween.ResetToBeginning();
            kTween.onFinished.Clear();
            m_kScale.y = layoutVo.buttonSize.y / 2 + layoutVo.buttonSize.y * (i + 1);
            kTween.to = m_kScale;
            kTween.duration = 0.3f;
            kTween.delay = 0;
            kTween.PlayForward();
        }
	}

    //添加功能按钮
    public void AddFunction(GameObject kFunctionBtn)
    {
        // The caller passes an already created button. It joins the list, gets its alert tip, and
        // then the column is re-sorted and re-placed.
        kFunctionBtn.transform.parent = _anim.transform;
        FunctionBar kBar = kFunctionBtn.GetComponent<FunctionBar>();
        m_kFunctionBtns.Add(kFunctionBtn.GetComponent<FunctionBar>());
        OperateGuideTipUpdate(kBar);
        ResetPosition();
    }

    //根据顺序重排位置
    public void ResetPosition()
    {
        m_kScale.x = 0;
        m_kScale.z = 0;
        m_kFunctionBtns = FunctionBar.Sort(m_kFunctionBtns);
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            // Slot i sits at y = buttonSize.y*i + buttonSize.y/2. With a height of 60 that is 30,
            // 90, 150, stacking upward from the origin.
            m_kScale.y = layoutVo.buttonSize.y * i + layoutVo.buttonSize.y / 2;
            m_kFunctionBtns[i].transform.localPosition = m_kScale; 
        }
    }

    void OperateGuideTipUpdate(FunctionBar button)
    {
        if (null == button)
            return;

        bool bActive = false;

        // Only these two modules have tip checks. Any other id leaves the alert state as it is.
        switch (button.FunctionID)
        {
            case (int)EModuleID.EquipLottery: //转盘
                bActive = OperateGuideTip.EquipLotteryTip();
                break;
            case (int)EModuleID.EmailSystem: //邮件
                bActive = OperateGuideTip.EmailSystemTip();
                break;
            default:
                return;
        }
        button.SetAlertTipActive(bActive);
    }
}
