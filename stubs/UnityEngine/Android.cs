// Plain stand-in for the Unity engine: the Java bridge. Calls on
// com.unity3d.player.UnityPlayer.currentActivity reach ActivityBridge (set by the phone-SDK stand-ins in
// stubs/Services); every other Java call returns the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>(method, arguments) of a call on the current activity → its result.</summary>
        public static Func<string, object[], object> ActivityBridge;

        readonly bool m_IsActivity;
        public AndroidJavaObject(string className, params object[] args) { }
        internal AndroidJavaObject(bool isActivity) { m_IsActivity = isActivity; }

        public void Call(string methodName, params object[] args) { Dispatch(methodName, args); }
        public T Call<T>(string methodName, params object[] args)
        {
            object r = Dispatch(methodName, args);
            return r is T ? (T)r : default(T);
        }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T value) { }
        public virtual T GetStatic<T>(string fieldName) { return default(T); }

        object Dispatch(string methodName, object[] args)
        {
            return m_IsActivity && ActivityBridge != null ? ActivityBridge(methodName, args) : null;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string m_ClassName;
        public AndroidJavaClass(string className) : base(className) { m_ClassName = className; }

        public override T GetStatic<T>(string fieldName)
        {
            if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(true);
            return default(T);
        }
    }
}
