using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace GameTests
{
    /// <summary>Puts the game's static state back as a new process has it. Tests run in one process while
    /// the game expects a fresh one: the first call initializes every class of the game and notes its
    /// static fields (and the contents of static collections); each call puts them back and drops the
    /// Singleton&lt;T&gt; instances.</summary>
    static class GameStatics
    {
        const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static List<KeyValuePair<FieldInfo, object>> s_Initial;
        static readonly Dictionary<object, object[]> s_Contents = new Dictionary<object, object[]>(ReferenceEqualityComparer.Instance);
        static Type[] s_Singletons;

        public static void Reset()
        {
            Type[] types = typeof(Game).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
            if (s_Initial == null)
            {
                foreach (Type t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                s_Initial = types.SelectMany(t => t.GetFields(Statics)).Where(f => !f.IsLiteral)
                    .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
                foreach (var p in s_Initial)
                    if (p.Value is IList || p.Value is IDictionary) s_Contents[p.Value] = ((IEnumerable)p.Value).Cast<object>().ToArray();
                s_Singletons = types.Where(t => t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    .Select(t => typeof(Singleton<>).MakeGenericType(t)).ToArray();
            }
            foreach (var p in s_Initial)
            {
                // a field that started as `= new X()` gets a new X, as its initializer would give it
                if (!p.Key.IsInitOnly && p.Value != null && IsFresh(p.Value))
                {
                    p.Key.SetValue(null, Activator.CreateInstance(p.Value.GetType()));
                    continue;
                }
                if (!p.Key.IsInitOnly) p.Key.SetValue(null, p.Value);
                object[] contents;
                if (p.Value != null && s_Contents.TryGetValue(p.Value, out contents)) Refill(p.Value, contents);
            }
            foreach (Type s in s_Singletons) s.GetField("instance", Statics).SetValue(null, null);
        }

        static bool IsFresh(object value)
        {
            Type t = value.GetType();
            return t.IsClass && !(value is string) && !(value is Delegate) && !(value is Array) && !(value is UnityEngine.Object)
                && t.GetConstructor(Type.EmptyTypes) != null && (!(value is ICollection) || ((ICollection)value).Count == 0);
        }

        static void Refill(object collection, object[] contents)
        {
            if (collection is Array) return;
            if (collection is IDictionary)
            {
                IDictionary d = (IDictionary)collection;
                d.Clear();
                foreach (DictionaryEntry e in contents) d[e.Key] = e.Value;
                return;
            }
            IList l = (IList)collection;
            l.Clear();
            foreach (object o in contents) l.Add(o);
        }
    }
}
