using System;
using UnityEngine;

/// <summary>
/// 界面面板基类, 由GameUI按面板名打开/关闭:
/// 创建 OnCreatePanel → (打开参数 GameEvent.OpenPanel) → 显示 OnShowPanel → 隐藏 OnHidePanel → 销毁 OnDestroyPanel
/// 面板注册的事件在面板销毁时注销; 关闭后收不到事件
/// </summary>
public class GamePanel : MonoBehaviour
{
    EventRegister mEventRegister = new EventRegister();
    Delegate mOpenPanelHandler;     // GameEvent.OpenPanel 的处理函数, 打开参数只发给本面板
    string mPanelName = string.Empty;
    bool mCreated;
    bool mShown;

    protected virtual void OnCreatePanel()
    {
    }

    protected virtual void OnShowPanel()
    {
    }

    protected virtual void OnHidePanel()
    {
    }

    protected virtual void OnDestroyPanel()
    {
    }

    //register
    protected void RegisterEvent(GameEvent eventId, Callback handler)
    {
        if (eventId == GameEvent.OpenPanel)
        {
            mOpenPanelHandler = Delegate.Combine(mOpenPanelHandler, handler);
            return;
        }
        mEventRegister.Register((int)eventId, () => { if (IsOpen) handler(); });
    }

    protected void RegisterEvent<T>(GameEvent eventId, Callback<T> handler)
    {
        if (eventId == GameEvent.OpenPanel)
        {
            mOpenPanelHandler = Delegate.Combine(mOpenPanelHandler, handler);
            return;
        }
        mEventRegister.Register<T>((int)eventId, (a) => { if (IsOpen) handler(a); });
    }

    protected void RegisterEvent<T, U>(GameEvent eventId, Callback<T, U> handler)
    {
        if (eventId == GameEvent.OpenPanel)
        {
            mOpenPanelHandler = Delegate.Combine(mOpenPanelHandler, handler);
            return;
        }
        mEventRegister.Register<T, U>((int)eventId, (a, b) => { if (IsOpen) handler(a, b); });
    }

    protected void RegisterEvent<T, U, V>(GameEvent eventId, Callback<T, U, V> handler)
    {
        if (eventId == GameEvent.OpenPanel)
        {
            mOpenPanelHandler = Delegate.Combine(mOpenPanelHandler, handler);
            return;
        }
        mEventRegister.Register<T, U, V>((int)eventId, (a, b, c) => { if (IsOpen) handler(a, b, c); });
    }

    protected void RegisterEvent<T, U, V, W>(GameEvent eventId, Callback<T, U, V, W> handler)
    {
        if (eventId == GameEvent.OpenPanel)
        {
            mOpenPanelHandler = Delegate.Combine(mOpenPanelHandler, handler);
            return;
        }
        mEventRegister.Register<T, U, V, W>((int)eventId, (a, b, c, d) => { if (IsOpen) handler(a, b, c, d); });
    }

    // 关闭(不在面板栈里)的面板不再收事件
    bool IsOpen
    {
        get { return string.IsNullOrEmpty(mPanelName) || PanelStack.Instance.IndexOf(mPanelName) >= 0; }
    }

    #region GameUI调用
    internal string PanelName
    {
        get { return mPanelName; }
    }

    internal void CreatePanel(string panelName)
    {
        mPanelName = panelName;
        mCreated = true;
        OnCreatePanel();
    }

    internal void ShowPanel()
    {
        gameObject.SetActive(true);
        mShown = true;
        OnShowPanel();
    }

    internal void HidePanel()
    {
        if (!mShown)
        {
            return;
        }
        mShown = false;
        OnHidePanel();
        gameObject.SetActive(false);
    }

    internal void DispatchOpenPanel()
    {
        if (mOpenPanelHandler == null)
        {
            return;
        }
        Callback handler = mOpenPanelHandler as Callback;
        if (handler != null)
        {
            handler();
        }
        else
        {
            OpenArgsMismatch();
        }
    }

    internal void DispatchOpenPanel<T>(T arg1)
    {
        if (mOpenPanelHandler == null)
        {
            return;
        }
        Callback<T> handler = mOpenPanelHandler as Callback<T>;
        if (handler != null)
        {
            handler(arg1);
        }
        else
        {
            OpenArgsMismatch();
        }
    }

    internal void DispatchOpenPanel<T, U>(T arg1, U arg2)
    {
        if (mOpenPanelHandler == null)
        {
            return;
        }
        Callback<T, U> handler = mOpenPanelHandler as Callback<T, U>;
        if (handler != null)
        {
            handler(arg1, arg2);
        }
        else
        {
            OpenArgsMismatch();
        }
    }

    internal void DispatchOpenPanel<T, U, V>(T arg1, U arg2, V arg3)
    {
        if (mOpenPanelHandler == null)
        {
            return;
        }
        Callback<T, U, V> handler = mOpenPanelHandler as Callback<T, U, V>;
        if (handler != null)
        {
            handler(arg1, arg2, arg3);
        }
        else
        {
            OpenArgsMismatch();
        }
    }

    internal void DispatchOpenPanel<T, U, V, W>(T arg1, U arg2, V arg3, W arg4)
    {
        if (mOpenPanelHandler == null)
        {
            return;
        }
        Callback<T, U, V, W> handler = mOpenPanelHandler as Callback<T, U, V, W>;
        if (handler != null)
        {
            handler(arg1, arg2, arg3, arg4);
        }
        else
        {
            OpenArgsMismatch();
        }
    }

    void OpenArgsMismatch()
    {
        Debug.LogError("GamePanel " + mPanelName + ": opened with other arguments than its OpenPanel handler " + mOpenPanelHandler.GetType() + " takes");
    }
    #endregion

    // 面板随GameUI关闭或随场景一起销毁
    void OnDestroy()
    {
        if (mCreated)
        {
            mCreated = false;
            mShown = false;
            OnDestroyPanel();
        }
        mEventRegister.UnregisterAll();
        mOpenPanelHandler = null;
        GameUI.OnPanelDestroyed(this);
    }
}
