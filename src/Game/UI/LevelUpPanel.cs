using UnityEngine;

/// <summary>
/// 角色升级效果: 显示新等级, 效果结束(或点击)后销毁并发GameEvent.LevelUpEffectFinish
/// </summary>
public class LevelUpPanel : MonoBehaviour
{
    public UILabel Level;
    public GameObject ClickArea;
    public float ShowTime = 2f;

    bool mFinished;

    public void CreatePanel()
    {
        Level.text = Game.PlayerData.m_MainChar.m_i32Level.ToString();
        UIEventListener.Get(ClickArea).onClick = OnClick;
        Invoke("Finish", ShowTime);
    }

    void OnClick(GameObject go)
    {
        Finish();
    }

    void Finish()
    {
        if (mFinished)
        {
            return;
        }
        mFinished = true;
        CancelInvoke();

        Destroy(gameObject);
        EventWrapper.Dispatch(GameEvent.LevelUpEffectFinish);
    }
}
