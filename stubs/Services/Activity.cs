// Plain stand-in for the phone's native side: the game's Android activity (what
// com.unity3d.player.UnityPlayer.currentActivity answers) and the device behind it. Calls from the
// game's Java bridge arrive by method name; answers go back as UnitySendMessage does, to a game object
// by name, at the next frame. Each phone SDK's stand-in registers its own methods here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZM.Services
{
    public static class Activity
    {
        static readonly Dictionary<string, Func<object[], object>> s_Methods = new Dictionary<string, Func<object[], object>>();

        /// <summary>Settings of the device and the sign-in accounts (from the host's settings).</summary>
        public static Dictionary<string, string> Settings = new Dictionary<string, string>();

        /// <summary>What the native side did, one line each (read by the host's log and by tests).</summary>
        public static readonly List<string> Records = new List<string>();

        public static void Register(string method, Func<object[], object> handler) { s_Methods[method] = handler; }

        /// <summary>Makes this the current activity of the engine's Java bridge.</summary>
        public static void Install(Dictionary<string, string> settings)
        {
            Settings = settings;
            lock (Records) Records.Clear();
            AndroidJavaObject.ActivityBridge = Call;
            Device.Register();
            SignIn.Register();
            Billing.Register();
        }

        static object Call(string method, object[] args)
        {
            Func<object[], object> handler;
            if (s_Methods.TryGetValue(method, out handler)) return handler(args);
            Record("no native method " + method);
            return null;
        }

        public static string Setting(string key, string fallback)
        {
            string v;
            return Settings.TryGetValue(key, out v) && !string.IsNullOrEmpty(v) ? v : fallback;
        }

        public static void Record(string line)
        {
            lock (Records) Records.Add(line);
            Debug.Log("[native] " + line);
        }

        /// <summary>UnitySendMessage: the named object's method gets the text at the next frame.</summary>
        public static void SendMessage(string objectName, string method, string text)
        {
            PlayerLoop.Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null) { Debug.LogWarning("UnitySendMessage: no object " + objectName); return; }
                go.SendMessage(method, text, SendMessageOptions.DontRequireReceiver);
            });
        }
    }
}
