using UnityEngine;

/// <summary>
/// 战力未达推荐的提示: 继续挑战(开始战斗) 或 装备进化(打开装备进化界面)
/// </summary>
public class LowCombatPowerPanel : MonoBehaviour
{
    public UILabel MyPower;
    public UILabel RecommendPower;
    public GameObject BtnContinue;      // 继续挑战
    public GameObject BtnEvolve;        // 装备进化
    public GameObject BtnClose;

    Callback mStartFightEvent;

    public void InitPanel(int myPower, uint recommendPower, Callback startFightEvent)
    {
        mStartFightEvent = startFightEvent;
        MyPower.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.combat_power, "[ff0000]" + myPower);
        RecommendPower.text = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.StartFightPanel_recommend_combat_power) + "[00ff00]" + recommendPower;

        UIEventListener.Get(BtnContinue).onClick = OnContinueClick;
        UIEventListener.Get(BtnEvolve).onClick = OnEvolveClick;
        UIEventListener.Get(BtnClose).onClick = OnCloseClick;
    }

    void OnContinueClick(GameObject go)
    {
        Destroy(gameObject);
        if (mStartFightEvent != null)
        {
            mStartFightEvent();
        }
    }

    void OnEvolveClick(GameObject go)
    {
        Destroy(gameObject);
        GameUI.CloseAll();
        GameUI.OpenPanel("equip_evolve");
    }

    void OnCloseClick(GameObject go)
    {
        Destroy(gameObject);
    }
}
