// Plain stand-in for NGUI: the controls that answer clicks and presses (UIButton, UIButtonScale,
// UIToggle, UIProgressBar) and UIEventListener. A click reaches them as NGUI's camera sends it, by the
// message "OnClick" (or "OnPress" with a bool) to the object: see UICamera.Notify. A button runs its
// onClick list, a toggle flips its value (turning off the others of its group) and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
    /// <summary>The button whose onClick list is running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mIsEnabled = true;
    GameObject mTweenTarget;
    bool mTweenTargetSet;

    /// <summary>Whether the button takes clicks.</summary>
    public bool isEnabled { get { return enabled && mIsEnabled; } set { mIsEnabled = value; } }

    /// <summary>The object whose colour the button changes (itself unless set; may be set to none).</summary>
    public GameObject tweenTarget
    {
        get { return mTweenTargetSet ? mTweenTarget : gameObject; }
        set { mTweenTarget = value; mTweenTargetSet = true; }
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

/// <summary>Scales the object up while it is pressed, with a TweenScale.</summary>
public class UIButtonScale : MonoBehaviour
{
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    Vector3 mScale;
    bool mKept;

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (!mKept) { mKept = true; mScale = transform.localScale; }
        TweenScale.Begin(gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale);
    }
}

public class UIToggle : UIWidgetContainer
{
    /// <summary>The toggle whose onChange list is running.</summary>
    public static UIToggle current;

    static readonly List<UIToggle> s_List = new List<UIToggle>();

    /// <summary>Toggles of the same non-zero group are radio buttons: turning one on turns the others
    /// off, and one that is on stays on until another is chosen.</summary>
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mAwake;

    public bool value
    {
        get { return mAwake ? mIsActive : startsActive; }
        set
        {
            if (!mAwake) startsActive = value;
            else if (group == 0 || value || !mIsActive) Set(value);
        }
    }

    void Awake()
    {
        mAwake = true;
        mIsActive = startsActive;
    }

    void OnEnable() { s_List.Add(this); }
    void OnDisable() { s_List.Remove(this); }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle other in s_List.ToArray())
                if (other != this && other.group == group && other.mIsActive) other.Set(false);
        mIsActive = state;
        UIToggle before = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = before; }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    [SerializeField] float mValue = 1f;

    /// <summary>How full the bar is, 0 to 1.</summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>Hands the events NGUI sends to an object on to delegates the game sets.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    /// <summary>The listener on the object, added when there is none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}
