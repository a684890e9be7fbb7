/*
 * Lays out a horizontal row of city function buttons that grows leftward from the bar, and works
 * out destinations for buttons flying into the bar. Buttons are built from the function list for
 * barId, sorted with FunctionBar.Sort and placed one buttonSize.x apart. FunctionMoveTo picks an
 * insertion slot, returns its position and later slides the displaced buttons one slot left.
 * SubFunctionMoveTo targets an existing button with the same function id. Guide alert tips are
 * refreshed on the OperateGuideTip event and on enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityBottomRightH : MonoBehaviourEx
{
    public int barId;

    public TweenPosition _anim;

    /// <summary>
    /// A scratch vector shared by every method here, used for both scale and positions. Each writer
    /// sets the components it needs first, and callers get copies because Vector3 is a struct.
    /// </summary>
    Vector3 m_kScale;
    cs_city_layout layoutVo;
    List<FunctionBar> m_kFunctionBtns = new List<FunctionBar>();

    /// <summary>
    /// The slot chosen by the last FunctionMoveTo call. FunctionMoveDest reads it, so
    /// FunctionMoveDest only makes sense after FunctionMoveTo.
    /// </summary>
    int mFunMoveTo = -1;
    /// <summary>
    /// The index of the button matched by the last SubFunctionMoveTo, or -1 when none matched.
    /// </summary>
    int mSubFunMoveTo = -1;


    void Start()
    {
        RegisterEvent(GameEvent.OperateGuideTip, OnOperateGuideTipUpdate);
    }

    void OnOperateGuideTipUpdate()
    {
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            OperateGuideTipUpdate(m_kFunctionBtns[i]);
        }
    }

    protected override void OnEnablePanel()
    {
        // Enabling only refreshes alert tips. The buttons themselves are rebuilt only through
        // ButtonsUpdate.
        OnOperateGuideTipUpdate();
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
                GameObject newobj = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
                    "UI/UIPrefabs/CityUI/Functions/", kFunctionData.prefabName)) as GameObject;
                newobj.name = kFunctionData.prefabName + kFunctionData.functionId;
                // Buttons sit under the tweened object, so Show and Hide move them together.
                newobj.transform.parent = _anim.transform;
                newobj.transform.localScale = m_kScale;
                m_kFunctionBtns.Add(newobj.GetComponent<FunctionBar>());
                m_kFunctionBtns[m_kFunctionBtns.Count - 1].Create(kFunctionData);

                //操作引导提示
                OperateGuideTipUpdate(m_kFunctionBtns[m_kFunctionBtns.Count - 1]);
            }
            // ResetPosition reorders the list. After this point, indexes into m_kFunctionBtns
            // follow sort order, not the order of the function list.
            ResetPosition();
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

    //取得子按钮移动的目标坐标
    public Vector3 SubFunctionMoveDest()
    {
        if (mSubFunMoveTo < 0)
        {
            // With no match, the target is the bar origin. It is the sum of the local positions of
            // the tween object, this bar and its parent, ignoring any scale or rotation on those
            // levels.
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
            // Only the first button with an equal function id is used.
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
        // Uses the same formula as FunctionMoveTo for slot mFunMoveTo. While that slot is still
        // -1, x comes out as +buttonSize.x/2, to the right of the row.
        m_kScale.x = -layoutVo.buttonSize.x / 2 - layoutVo.buttonSize.x * mFunMoveTo;
        m_kScale.y = 0;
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
            // The slot is the first button whose progressPosition is strictly greater, so a new
            // function with an equal value goes after the existing ones; if none is greater it
            // goes at the end. Example: buttons at 10, 20, 30 and a new value of 15 give slot 1.
            // With buttonSize.x of 100, x is -50 - 100 = -150.
            if (kFunctionBase.progressPosition < m_kFunctionBtns[i].GetTemplate().progressPosition)
            {
                mFunMoveTo = i;
                break;
            }
        }
        if (mFunMoveTo == -1)
            mFunMoveTo = m_kFunctionBtns.Count;

        m_kScale.x = -layoutVo.buttonSize.x / 2 - layoutVo.buttonSize.x * mFunMoveTo;
        m_kScale.y = 0;
        m_kScale.z = 0;
        m_kScale += _anim.transform.localPosition + transform.localPosition + transform.parent.localPosition;

        // Only an insertion before the end displaces any buttons.
        if (mFunMoveTo < m_kFunctionBtns.Count)
            StartCoroutine(FunctionMove(mFunMoveTo));

        return m_kScale;
    }

    //顺序移动功能按钮
    IEnumerator FunctionMove(int iMoveStart)
    {
        // Displaced buttons start sliding 0.8 s after FunctionMoveTo returns.
        yield return new WaitForSeconds(0.8f);

        FunctionMoveStart(iMoveStart);
    }

	void FunctionMoveStart(int iMoveStart)
	{
        m_kScale.y = 0;
        m_kScale.z = 0;
        // Walks from the last button back to iMoveStart, tweening each one from where it is to
        // slot i+1 over 0.3 s. In the slot-1 example, buttons 2 and 1 go to -350 and -250.
        // onFinished is cleared so that handlers left from earlier tweens do not fire.
        for (int i = m_kFunctionBtns.Count-1; i >= iMoveStart; --i)             
        {
            TweenPosition kTween = m_kFunctionBtns[i].GetComponent<TweenPosition>();
            kTween.from = m_kFunctionBtns[i].transform.localPosition;
            kTween.ResetToBeginning();
            kTween.onFinished.Clear();
            m_kScale.x = -layoutVo.buttonSize.x / 2 - layoutVo.buttonSize.x * (i+1);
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
        // then the whole row is re-sorted and re-placed.
        kFunctionBtn.transform.parent = _anim.transform;
        FunctionBar kBar = kFunctionBtn.GetComponent<FunctionBar>();
        m_kFunctionBtns.Add(kFunctionBtn.GetComponent<FunctionBar>());
        OperateGuideTipUpdate(kBar);
        ResetPosition();
    }

    //根据顺序重排位置
    public void ResetPosition()
    {
        m_kScale.y = 0;
        m_kScale.z = 0;
        m_kFunctionBtns = FunctionBar.Sort(m_kFunctionBtns);
        for (int i = 0; i < m_kFunctionBtns.Count; ++i)
        {
            // Slot i sits at x = -buttonSize.x/2 - buttonSize.x*i. With a width of 100 the slots
            // are -50, -150, -250, so the first button's centre is half a width left of the bar
            // origin.
            m_kScale.x = -layoutVo.buttonSize.x / 2 - layoutVo.buttonSize.x * i;
            m_kFunctionBtns[i].transform.localPosition = m_kScale;
        }
    }

    void OperateGuideTipUpdate(FunctionBar button)
    {
        if (null == button)
            return;

        bool bActive = false;

        // Only these six modules have a tip check. Any other id returns without touching the
        // button's current alert state.
        switch (button.FunctionID)
        {
            case (int)EModuleID.Equip: //装备
                bActive = OperateGuideTip.EquipTip();
                break;
            case (int)EModuleID.Fashion: //时装强化
                bActive = OperateGuideTip.FashionUpgradeTip();
                break;
            case (int)EModuleID.Mount: //坐骑进阶
                bActive = OperateGuideTip.MountAdvanceTip();
                break;
            case (int)EModuleID.HoroscopePve: //占星
                bActive = OperateGuideTip.HoroscopeTip();
                break;
            case (int)EModuleID.Friend: //好友
                bActive = OperateGuideTip.FriendTip();
                break;
            case (int)EModuleID.Guild: //公会
                bActive = OperateGuideTip.GuildTip();
                break;
            default:
                return;
        }
        button.SetAlertTipActive(bActive);
    }
}
