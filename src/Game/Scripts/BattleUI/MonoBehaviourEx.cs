using UnityEngine;

/// <summary>
/// 带事件注册的MonoBehaviour: 注册的事件在对象销毁时注销;
/// 对象重新激活(如关闭面板后回到主城界面)时调用OnEnablePanel
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
    EventRegister mEventRegister = new EventRegister();
    bool mEnabledOnce;

    //register
    protected void RegisterEvent(GameEvent eventId, Callback handler)
    {
        mEventRegister.Register((int)eventId, handler);
    }

    protected void RegisterEvent<T>(GameEvent eventId, Callback<T> handler)
    {
        mEventRegister.Register<T>((int)eventId, handler);
    }

    protected void UnregisterEvent(GameEvent eventId)
    {
        mEventRegister.Unregister((int)eventId);
    }

    protected void UnregisterAllEvent()
    {
        mEventRegister.UnregisterAll();
    }

    /// <summary>
    /// 再次激活时调用(第一次激活不调用, 那时由Start初始化)
    /// </summary>
    protected virtual void OnEnablePanel()
    {
    }

    void OnEnable()
    {
        if (mEnabledOnce)
        {
            OnEnablePanel();
        }
        mEnabledOnce = true;
    }

    void OnDestroy()
    {
        mEventRegister.UnregisterAll();
    }
}
