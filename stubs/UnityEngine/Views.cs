// Plain stand-in for the Unity engine: views (prefabs and scenes) and Instantiate.
// A view ships as a JSON data file "<name>.prefab.json" (a scene: "<name>.scene.json", a list of roots):
//   { "name": "Root", "active": true, "layer": 5, "tag": "x", "position": [x,y,z], "scale": [x,y,z],
//     "euler": [x,y,z], "view": "UI/Other" (this node is an instance of another view),
//     "components": [ "TypeName", { "type": "TypeName", "enabled": false, "fields": { "name": value } } ],
//     (a type listed twice gives the node two such components),
//     "children": [ ...nodes... ] }
// A field of an object type takes a path inside the view ("" is the root, "A/B" a child) or
// "res:Path" (Resources.Load). Public or [SerializeField] object fields still null afterwards get blank
// placeholders (a child named after the field holding that component), as the editor would have wired
// them, but for a field the view names as null (left empty on purpose); serialized strings, arrays and lists
// are never null, as in Unity. An NGUI callback entry (EventDelegate, e.g. in UIButton.onClick or a tween's
// onFinished) is { "target": path, "method": "Name" }: the component of the object at the path that has the
// method Name() is called, as NGUI's serialized callbacks are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Views
    {
        /// <summary>Builds a prefab asset (not in the scene; Instantiate makes live copies).</summary>
        internal static GameObject LoadAsset(string file)
        {
            PlayerLoop.BuildingAssets++;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), Options))
                    return Build(doc.RootElement, null);
            }
            finally { PlayerLoop.BuildingAssets--; }
        }

        internal static void BuildScene(string file)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), Options))
            {
                JsonElement roots = doc.RootElement.ValueKind == JsonValueKind.Array ? doc.RootElement : doc.RootElement.GetProperty("roots");
                PlayerLoop.Deferred(() =>
                {
                    foreach (JsonElement node in roots.EnumerateArray()) Build(node, null);
                });
            }
        }

        static readonly JsonDocumentOptions Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        class Pending { public Component Comp; public JsonElement Fields; public GameObject Root; }

        static GameObject Build(JsonElement node, Transform parent)
        {
            List<Pending> pending = new List<Pending>();
            GameObject go = BuildNode(node, parent, pending, null);
            foreach (Pending p in pending) ApplyFields(p.Comp, p.Fields, p.Root);
            foreach (Pending p in pending) FillPlaceholders(p.Comp, 0, new HashSet<Type>(), p.Fields);
            return go;
        }

        static GameObject BuildNode(JsonElement node, Transform parent, List<Pending> pending, GameObject root)
        {
            JsonElement v;
            GameObject go;
            if (node.TryGetProperty("view", out v))
            {
                GameObject asset = Resources.Load(v.GetString(), typeof(GameObject)) as GameObject;
                go = asset == null ? new GameObject() : (GameObject)Cloner.Clone(asset, null, null);
                go.name = asset == null ? v.GetString() : asset.name;
            }
            else go = new GameObject(node.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
            if (node.TryGetProperty("name", out v)) go.name = v.GetString();
            if (root == null) root = go;
            if (parent != null) go.transform.SetParent(parent, false);
            if (node.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (node.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (node.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), root);
            if (node.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), root);
            if (node.TryGetProperty("euler", out v)) go.transform.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), root);
            if (node.TryGetProperty("active", out v) && !v.GetBoolean()) go.SetActive(false);
            if (node.TryGetProperty("components", out v))
            {
                // a type listed n times: the node has n components of it (GetComponents<T>()[i] is the i-th listed)
                Dictionary<Type, int> listed = new Dictionary<Type, int>();
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.ValueKind == JsonValueKind.String ? c.GetString() : c.GetProperty("type").GetString();
                    Type type = PlayerLoop.FindType(typeName);
                    if (type == null) { Debug.LogError("view " + go.name + ": no component type " + typeName); continue; }
                    int nth;
                    listed.TryGetValue(type, out nth);
                    listed[type] = nth + 1;
                    Component[] have = go.GetComponents(type);
                    Component comp = nth < have.Length ? have[nth] : go.AddComponent(type);
                    JsonElement e;
                    if (c.ValueKind == JsonValueKind.Object && c.TryGetProperty("enabled", out e) && comp is Behaviour)
                        ((Behaviour)comp).enabled = e.GetBoolean();
                    JsonElement fields = default(JsonElement);
                    if (c.ValueKind == JsonValueKind.Object) c.TryGetProperty("fields", out fields);
                    pending.Add(new Pending { Comp = comp, Fields = fields.ValueKind == JsonValueKind.Object ? fields.Clone() : default(JsonElement), Root = root });
                }
            }
            if (node.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) BuildNode(child, go.transform, pending, root);
            return go;
        }

        static void ApplyFields(Component comp, JsonElement fields, GameObject root)
        {
            if (fields.ValueKind != JsonValueKind.Object) return;
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = FindField(comp.GetType(), p.Name);
                try
                {
                    if (f != null) { f.SetValue(comp, Convert(p.Value, f.FieldType, root)); continue; }
                    PropertyInfo prop = comp.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (prop != null && prop.CanWrite) { prop.SetValue(comp, Convert(p.Value, prop.PropertyType, root)); continue; }
                    Debug.LogError("view " + root.name + ": " + comp.GetType().Name + " has no field " + p.Name);
                }
                catch (Exception e) { Debug.LogError("view " + root.name + ": " + comp.GetType().Name + "." + p.Name + ": " + e.Message); }
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Rect))
            {
                float[] a = v.EnumerateArray().Select(e => (float)e.GetDouble()).ToArray();
                float At(int i) { return i < a.Length ? a[i] : (type == typeof(Color) ? 1f : 0f); }
                if (type == typeof(Vector3)) return new Vector3(At(0), At(1), At(2));
                if (type == typeof(Vector2)) return new Vector2(At(0), At(1));
                if (type == typeof(Vector4)) return new Vector4(At(0), At(1), At(2), At(3));
                if (type == typeof(Rect)) return new Rect(At(0), At(1), At(2), At(3));
                return new Color(At(0), At(1), At(2), At(3));
            }
            if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type, root);
            if (type.IsArray)
            {
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array arr = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(items[i], type.GetElementType(), root), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0], root));
                return list;
            }
            // a serializable class whose every key is one of its serialized fields (an NGUI EventDelegate:
            // {"mTarget": "path", "mMethodName": "Name"}) is built as the editor stores it, references as paths
            if (v.ValueKind == JsonValueKind.Object && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                List<KeyValuePair<FieldInfo, JsonElement>> set = new List<KeyValuePair<FieldInfo, JsonElement>>();
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    FieldInfo f = FindField(type, p.Name);
                    if (f == null || !IsSerialized(f)) { set = null; break; }
                    set.Add(new KeyValuePair<FieldInfo, JsonElement>(f, p.Value));
                }
                if (set != null && set.Count > 0)
                {
                    object o = Activator.CreateInstance(type);
                    foreach (KeyValuePair<FieldInfo, JsonElement> f in set) f.Key.SetValue(o, Convert(f.Value, f.Key.FieldType, root));
                    return o;
                }
            }
            JsonElement method;
            if (type.Name == "EventDelegate" && v.ValueKind == JsonValueKind.Object && v.TryGetProperty("method", out method))
                return Callback(v, method.GetString(), type, root);
            // a serializable class of the game's: its fields one by one (so that object references inside it resolve)
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && v.ValueKind == JsonValueKind.Object
                && type.GetConstructor(Type.EmptyTypes) != null && type.Assembly != typeof(Object).Assembly)
            {
                object value = Activator.CreateInstance(type);
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    FieldInfo f = FindField(type, p.Name);
                    if (f == null) throw new ArgumentException(type.Name + " has no field " + p.Name);
                    f.SetValue(value, Convert(p.Value, f.FieldType, root));
                }
                return value;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), type, new JsonSerializerOptions { IncludeFields = true });
        }

        /// <summary>An NGUI EventDelegate calling Name() on the component at "target" (the root if none) that has it.</summary>
        static object Callback(JsonElement v, string method, Type type, GameObject root)
        {
            JsonElement t;
            GameObject target = (GameObject)Reference(v.TryGetProperty("target", out t) ? t.GetString() : "", typeof(GameObject), root);
            MonoBehaviour owner = target.GetComponents<MonoBehaviour>().FirstOrDefault(c => PlayerLoop.FindMethod(c.GetType(), method, 0) != null);
            if (owner == null) throw new ArgumentException("no component of " + target.name + " has " + method + "()");
            object callback = Activator.CreateInstance(type);
            type.GetField("mTarget", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(callback, owner);
            type.GetField("mMethodName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(callback, method);
            return callback;
        }

        static object Reference(string path, Type type, GameObject root)
        {
            if (path.StartsWith("res:")) return Resources.Load(path.Substring(4), type);
            Transform t = path == "" || path == "." ? root.transform : root.transform.Find(path);
            if (t == null) throw new ArgumentException("no child " + path);
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        /// <summary>Gives a view's component what the editor would have wired: blank placeholders, but for the
        /// fields its view names as null.</summary>
        static void FillPlaceholders(Component comp, int depth, HashSet<Type> chain, JsonElement named = default(JsonElement))
        {
            if (!(comp is MonoBehaviour) || depth > 3) return;
            chain = new HashSet<Type>(chain) { comp.GetType() };
            foreach (FieldInfo f in SerializedFields(comp.GetType()))
            {
                object value = f.GetValue(comp);
                Type ft = f.FieldType;
                if (value == null && ft == typeof(string)) { f.SetValue(comp, ""); continue; }
                if (value == null && ft.IsArray) { f.SetValue(comp, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
                if (value == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(comp, Activator.CreateInstance(ft));
                    continue;
                }
                if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || (value as Object) != null) continue;
                JsonElement given;
                if (named.ValueKind == JsonValueKind.Object && named.TryGetProperty(f.Name, out given) && given.ValueKind == JsonValueKind.Null) continue;
                if (typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject))
                {
                    if (chain.Contains(ft)) continue;
                    GameObject holder = new GameObject(f.Name);
                    holder.transform.SetParent(comp.transform, false);
                    if (ft == typeof(GameObject)) { f.SetValue(comp, holder); continue; }
                    Component c = holder.GetComponent(ft) ?? holder.AddComponent(ft);
                    f.SetValue(comp, c);
                    FillPlaceholders(c, depth + 1, chain);
                }
                else if (ft != typeof(Object))
                {
                    Object blank = (Object)Activator.CreateInstance(ft, true);
                    blank.name = f.Name;
                    f.SetValue(comp, blank);
                }
            }
        }
    }

    /// <summary>Instantiate: copies an object, and for a GameObject its whole hierarchy, carrying the
    /// serialized fields over and pointing references inside the copied hierarchy at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (sourceGo == null)
            {
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject result = null;
            PlayerLoop.Deferred(() =>
            {
                result = CopyTree(sourceGo, null, map);
                result.name = sourceGo.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> p in map.ToArray())
                    if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
                if (position.HasValue) result.transform.position = position.Value;
                if (rotation.HasValue) result.transform.rotation = rotation.Value;
            });
            return original is Component ? map[original] : result;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            map[src.transform] = go.transform;
            go.layer = src.layer;
            go.tag = src.tag;
            go.m_ActiveSelf = src.m_ActiveSelf;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = go.AddComponent(c.GetType());
                if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children.ToArray())
                if (!child.m_Destroyed) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Views.SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
            // an engine component's settings (a collider's size, a camera's projection, ...) are its properties
            if (src.GetType().Assembly == typeof(Object).Assembly)
                for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                            f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || depth > 8) return v;
            Object o = v as Object;
            if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate) return v;
            if (t.IsArray)
            {
                Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, t.GetGenericArguments()[0], map, depth + 1));
                return r;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object r = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in Views.SerializedFields(t)) f.SetValue(r, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
                return r;
            }
            return v;
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
