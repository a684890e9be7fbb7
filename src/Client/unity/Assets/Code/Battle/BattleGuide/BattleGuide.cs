using UnityEngine;

/// <summary>
/// 战斗指引的一步: 等触发条件满足, 再等几帧, 然后显示指引(指出界面上的对象并给出提示),
/// 玩家点了那个对象就完成. 显示期间战斗由 BattleProcedureBattle 暂停.
/// </summary>
public class BattleGuide
{
    public enum PHASES
    {
        NONE,               // 还没有指引
        START,              // 建好了, 下一帧开始
        WAIT_TRIGGER,       // 等触发条件
        WAIT_TRIGGER_END,   // 已触发, 等延时过去
        WAIT_FOR_DISPLAY,   // 正在显示, 等玩家点击
        COMPLETED,          // 完成
    }

    private cs_battle_guide_unit mUnit;
    private BattleGuideTrigger mTrigger;
    private PHASES mPhase = PHASES.START;
    private int mDelay;
    private GameObject mView;
    private GameObject mTarget;
    private bool mClicked;

    public BattleGuide(cs_battle_guide_unit unit, BattleGuideTrigger trigger)
    {
        mUnit = unit;
        mTrigger = trigger;
    }

    public PHASES GetPhase
    {
        get { return mPhase; }
    }

    public cs_battle_guide_unit UnitData
    {
        get { return mUnit; }
    }

    public void Start()
    {
        mPhase = PHASES.WAIT_TRIGGER;
    }

    public void Update()
    {
        switch (mPhase)
        {
            case PHASES.WAIT_TRIGGER:
                if (mTrigger == null || mTrigger.Check())
                {
                    mDelay = mUnit.delay;
                    mPhase = PHASES.WAIT_TRIGGER_END;
                }
                break;
            case PHASES.WAIT_TRIGGER_END:
                if (mDelay > 0)
                {
                    --mDelay;
                    break;
                }
                if (Display())
                {
                    mPhase = PHASES.WAIT_FOR_DISPLAY;
                }
                break;
            case PHASES.WAIT_FOR_DISPLAY:
                if (mClicked)
                {
                    Finish();
                }
                break;
        }
    }

    // 在界面上指出目标并显示提示; 目标不在(或未显示)时等它出现
    private bool Display()
    {
        mTarget = GameObject.Find(mUnit.target);
        if (mTarget == null || !mTarget.activeInHierarchy)
        {
            return false;
        }

        GameObject prefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Battle/Battle/", "BattleGuide") as GameObject;
        mView = Object.Instantiate(prefab) as GameObject;
        mView.transform.parent = GameUI.PanelRoot;
        mView.transform.localScale = Vector3.one;
        mView.transform.Find("Text").GetComponent<UILabel>().text = mUnit.text;
        mView.transform.Find("Pointer").position = mTarget.transform.position;

        UIEventListener.Get(mTarget).onClick += OnClickTarget;
        return true;
    }

    private void OnClickTarget(GameObject go)
    {
        mClicked = true;
    }

    private void Finish()
    {
        if (mTarget != null)
        {
            UIEventListener.Get(mTarget).onClick -= OnClickTarget;
        }
        if (mView != null)
        {
            Object.Destroy(mView);
            mView = null;
        }
        if (mTrigger != null)
        {
            mTrigger.Clear();
        }
        mPhase = PHASES.COMPLETED;
    }
}
