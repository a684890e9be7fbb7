// Small working replacement for LitJson (not served by the package registry): JsonData, a JSON value
// that is an object, array, string, number or boolean, and JsonMapper, which reads and writes it.
// Parsing and writing are handed on to System.Text.Json. As in LitJson, a missing key throws
// KeyNotFoundException, and a value read as the wrong type throws InvalidCastException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public enum JsonType { None, Object, Array, String, Int, Long, Double, Boolean }

    public class JsonData : IDictionary
    {
        JsonType m_Type;
        object m_Value;
        Dictionary<string, JsonData> m_Object;
        List<string> m_Keys;
        List<JsonData> m_Array;

        public JsonData() { }
        public JsonData(bool b) { m_Type = JsonType.Boolean; m_Value = b; }
        public JsonData(int i) { m_Type = JsonType.Int; m_Value = i; }
        public JsonData(long l) { m_Type = JsonType.Long; m_Value = l; }
        public JsonData(double d) { m_Type = JsonType.Double; m_Value = d; }
        public JsonData(string s) { m_Type = JsonType.String; m_Value = s; }

        public static implicit operator JsonData(bool b) { return new JsonData(b); }
        public static implicit operator JsonData(int i) { return new JsonData(i); }
        public static implicit operator JsonData(long l) { return new JsonData(l); }
        public static implicit operator JsonData(double d) { return new JsonData(d); }
        public static implicit operator JsonData(string s) { return new JsonData(s); }

        public static explicit operator bool(JsonData d) { return (bool)d.As(JsonType.Boolean); }
        public static explicit operator int(JsonData d) { return (int)d.As(JsonType.Int); }
        public static explicit operator long(JsonData d)
        {
            return d.m_Type == JsonType.Int ? (int)d.m_Value : (long)d.As(JsonType.Long);
        }
        public static explicit operator double(JsonData d) { return (double)d.As(JsonType.Double); }
        public static explicit operator string(JsonData d) { return d == null ? null : (string)d.As(JsonType.String); }

        object As(JsonType type)
        {
            if (m_Type != type) throw new InvalidCastException("Instance of JsonData doesn't hold a " + type);
            return m_Value;
        }

        public JsonType GetJsonType() { return m_Type; }
        public bool IsObject { get { return m_Type == JsonType.Object; } }
        public bool IsArray { get { return m_Type == JsonType.Array; } }
        public bool IsString { get { return m_Type == JsonType.String; } }
        public bool IsInt { get { return m_Type == JsonType.Int; } }
        public bool IsLong { get { return m_Type == JsonType.Long; } }
        public bool IsDouble { get { return m_Type == JsonType.Double; } }
        public bool IsBoolean { get { return m_Type == JsonType.Boolean; } }

        void MakeObject()
        {
            if (m_Type == JsonType.Object) return;
            if (m_Type != JsonType.None) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            m_Type = JsonType.Object;
            m_Object = new Dictionary<string, JsonData>();
            m_Keys = new List<string>();
        }
        void MakeArray()
        {
            if (m_Type == JsonType.Array) return;
            if (m_Type != JsonType.None) throw new InvalidOperationException("Instance of JsonData is not a list");
            m_Type = JsonType.Array;
            m_Array = new List<JsonData>();
        }

        public JsonData this[string key]
        {
            get { MakeObject(); return m_Object[key]; }
            set
            {
                MakeObject();
                if (!m_Object.ContainsKey(key)) m_Keys.Add(key);
                m_Object[key] = value;
            }
        }
        public JsonData this[int index]
        {
            get
            {
                if (m_Type == JsonType.Object) return m_Object[m_Keys[index]];
                MakeArray();
                return m_Array[index];
            }
            set { MakeArray(); m_Array[index] = value; }
        }

        public int Count
        {
            get { return m_Type == JsonType.Object ? m_Object.Count : m_Type == JsonType.Array ? m_Array.Count : 0; }
        }
        public ICollection<string> Keys { get { MakeObject(); return m_Keys; } }
        public bool ContainsKey(string key) { MakeObject(); return m_Object.ContainsKey(key); }
        public int Add(object value)
        {
            MakeArray();
            m_Array.Add(value as JsonData ?? FromObject(value));
            return m_Array.Count - 1;
        }
        public void Clear()
        {
            if (m_Type == JsonType.Object) { m_Object.Clear(); m_Keys.Clear(); }
            else if (m_Type == JsonType.Array) m_Array.Clear();
        }

        // IDictionary: an object's keys and values, in the order they were read.
        ICollection IDictionary.Keys { get { MakeObject(); return m_Keys.ToArray(); } }
        ICollection IDictionary.Values { get { MakeObject(); return m_Keys.ConvertAll(k => m_Object[k]); } }
        object IDictionary.this[object key] { get { return this[(string)key]; } set { this[(string)key] = (JsonData)value; } }
        bool IDictionary.Contains(object key) { return ContainsKey((string)key); }
        void IDictionary.Add(object key, object value) { this[(string)key] = value as JsonData ?? FromObject(value); }
        void IDictionary.Remove(object key)
        {
            MakeObject();
            if (m_Object.Remove((string)key)) m_Keys.Remove((string)key);
        }
        bool IDictionary.IsFixedSize { get { return false; } }
        bool IDictionary.IsReadOnly { get { return false; } }
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            MakeObject();
            Hashtable ordered = new Hashtable();
            foreach (string k in m_Keys) ordered[k] = m_Object[k];
            return ordered.GetEnumerator();
        }
        object ICollection.SyncRoot { get { return this; } }
        bool ICollection.IsSynchronized { get { return false; } }
        void ICollection.CopyTo(Array array, int index)
        {
            foreach (object o in this) array.SetValue(o, index++);
        }

        public IEnumerator GetEnumerator()
        {
            if (m_Type == JsonType.Object)
            {
                foreach (string k in m_Keys) yield return new KeyValuePair<string, JsonData>(k, m_Object[k]);
            }
            else if (m_Type == JsonType.Array)
                foreach (JsonData d in m_Array) yield return d;
        }

        public string ToJson()
        {
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        void Write(Utf8JsonWriter w)
        {
            switch (m_Type)
            {
                case JsonType.Object:
                    w.WriteStartObject();
                    foreach (string k in m_Keys) { w.WritePropertyName(k); m_Object[k].Write(w); }
                    w.WriteEndObject();
                    break;
                case JsonType.Array:
                    w.WriteStartArray();
                    foreach (JsonData d in m_Array) d.Write(w);
                    w.WriteEndArray();
                    break;
                case JsonType.String: w.WriteStringValue((string)m_Value); break;
                case JsonType.Int: w.WriteNumberValue((int)m_Value); break;
                case JsonType.Long: w.WriteNumberValue((long)m_Value); break;
                case JsonType.Double: w.WriteNumberValue((double)m_Value); break;
                case JsonType.Boolean: w.WriteBooleanValue((bool)m_Value); break;
                default: w.WriteNullValue(); break;
            }
        }

        public override string ToString()
        {
            switch (m_Type)
            {
                case JsonType.Object: return "JsonData object";
                case JsonType.Array: return "JsonData array";
                case JsonType.None: return "Uninitialized JsonData";
                case JsonType.Double: return ((double)m_Value).ToString(CultureInfo.InvariantCulture);
                default: return m_Value.ToString();
            }
        }

        internal static JsonData FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonData o = new JsonData();
                    o.MakeObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = FromElement(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonData a = new JsonData();
                    a.MakeArray();
                    foreach (JsonElement item in e.EnumerateArray()) a.m_Array.Add(FromElement(item));
                    return a;
                case JsonValueKind.String: return new JsonData(e.GetString());
                case JsonValueKind.True: return new JsonData(true);
                case JsonValueKind.False: return new JsonData(false);
                case JsonValueKind.Number:
                    int i;
                    long l;
                    if (e.TryGetInt32(out i)) return new JsonData(i);
                    if (e.TryGetInt64(out l)) return new JsonData(l);
                    return new JsonData(e.GetDouble());
                default: return null;
            }
        }

        internal static JsonData FromObject(object value)
        {
            if (value == null) return null;
            using (JsonDocument doc = JsonDocument.Parse(JsonSerializer.Serialize(value, value.GetType(), JsonMapper.Options)))
                return FromElement(doc.RootElement);
        }
    }

    public static class JsonMapper
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return JsonData.FromElement(doc.RootElement);
        }
        public static T ToObject<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options); }
        public static string ToJson(object obj)
        {
            JsonData d = obj as JsonData;
            return d != null ? d.ToJson() : JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), Options);
        }
    }
}
