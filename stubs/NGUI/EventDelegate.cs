// Plain stand-in for NGUI: EventDelegate, the callback entry that NGUI's lists (UIButton.onClick,
// UITweener.onFinished, UIToggle.onChange, UIInput.onSubmit, ...) hold and run. It keeps a delegate and,
// when that delegate's target is a MonoBehaviour, the target and method name as serialized fields, so
// that Instantiate's copy rebuilds the call by reflection on the copied component.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    public bool oneShot;
    [NonSerialized] Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }

    /// <summary>True when there is something to call (a delegate, or a live target and a method name).</summary>
    bool isValid
    {
        get
        {
            if (!ReferenceEquals(mTarget, null)) return mTarget != null && !string.IsNullOrEmpty(mMethodName);
            return mCallback != null;
        }
    }

    void Set(Callback call)
    {
        mCallback = call;
        MonoBehaviour mb = call == null ? null : call.Target as MonoBehaviour;
        mTarget = mb;
        mMethodName = mb == null ? null : call.Method.Name;
    }

    /// <summary>Calls the delegate; returns false when it has nothing (left) to call.</summary>
    public bool Execute()
    {
        if (!isValid) return false;
        if (mCallback == null)
        {
            MethodInfo m = null;
            for (Type t = mTarget.GetType(); t != null && m == null; t = t.BaseType)
                foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == mMethodName && c.GetParameters().Length == 0 && c.ReturnType == typeof(void)) { m = c; break; }
            if (m == null) { Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()"); return false; }
            mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
        }
        mCallback();
        return true;
    }

    bool Matches(Callback call)
    {
        if (call == null) return false;
        if (mCallback != null && mCallback.Equals(call)) return true;
        return !ReferenceEquals(mTarget, null) && ReferenceEquals(mTarget, call.Target) && mMethodName == call.Method.Name;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback) return Matches((Callback)obj);
        EventDelegate other = obj as EventDelegate;
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (!ReferenceEquals(mTarget, null) || !ReferenceEquals(other.mTarget, null))
            return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
        return mCallback != null && mCallback.Equals(other.mCallback);
    }

    public override int GetHashCode() { return mMethodName == null ? 0 : mMethodName.GetHashCode(); }

    public override string ToString()
    {
        if (!ReferenceEquals(mTarget, null)) return mTarget.GetType().Name + "/" + mMethodName;
        return mCallback == null ? "[delegate]" : mCallback.Method.Name;
    }

    /// <summary>Runs every entry of the list; one-shot entries are removed once they ran.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null || !list.Contains(del)) continue;
            try { del.Execute(); }
            catch (Exception e) { Debug.LogException(e); }
            if (del.oneShot) list.Remove(del);
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate existing in list)
            if (existing != null && existing.Matches(callback)) return existing;
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate existing in list)
            if (existing != null && existing.Equals(ev)) return;
        EventDelegate copy = new EventDelegate { mTarget = ev.mTarget, mMethodName = ev.mMethodName, mCallback = ev.mCallback, oneShot = oneShot };
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Matches(callback)) { list.RemoveAt(i); return true; }
        return false;
    }
}
