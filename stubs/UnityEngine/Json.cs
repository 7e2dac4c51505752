// Stand-in for the Unity engine: JsonUtility, on Newtonsoft.Json with the Unity serializer's rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's rules: fields only (public or [SerializeField], not static, readonly or [NonSerialized]);
    /// a nested class or struct only when [Serializable]; arrays and List of those. Names match
    /// exactly; members missing from the JSON keep what the constructor gave them; unknown members
    /// and values of the wrong kind are ignored; a JSON null gives "" for a string, an empty array
    /// or list, a fresh object for a class, since the serializer has no nulls.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            JObject obj = Parse(json);
            object target = New(type);
            Populate(obj, target, type, 0);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            Populate(Parse(json), objectToOverwrite, objectToOverwrite.GetType(), 0);
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var o = new JObject();
            Type type = obj.GetType();
            if (!IsLeaf(type) && !type.IsArray && !IsList(type))
                foreach (var f in Fields(type)) o[f.Name] = Write(f.GetValue(obj), f.FieldType, 1);
            var sw = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(sw))
            {
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                o.WriteTo(writer);
            }
            return sw.ToString();
        }

        static JObject Parse(string json)
        {
            JToken token;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    token = JToken.ReadFrom(reader, new JsonLoadSettings { DuplicatePropertyNameHandling = DuplicatePropertyNameHandling.Replace });
                    while (reader.Read())
                        if (reader.TokenType != JsonToken.Comment) throw new JsonReaderException("Additional text found in JSON string after finishing deserializing object.");
                }
            }
            catch (JsonReaderException ex) { throw new ArgumentException("JSON parse error: " + ex.Message); }
            if (token is JObject obj) return obj;
            throw new ArgumentException("JSON must represent an object type.");
        }

        static object New(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>The fields Unity serializes, base classes first; none from the engine's own object classes.</summary>
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var cached)) return cached;
                var levels = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly) break;
                    levels.Insert(0, t);
                }
                var list = new List<FieldInfo>();
                foreach (Type t in levels)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (!Supported(f.FieldType)) continue;
                        list.Add(f);
                    }
                return fieldCache[type] = list.ToArray();
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static Type ElementOf(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        static bool IsLeaf(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string); }

        static bool Supported(Type t)
        {
            if (IsLeaf(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                Type e = ElementOf(t);
                return !e.IsArray && !IsList(e) && Supported(e);
            }
            return IsComposite(t);
        }

        /// <summary>A [Serializable] class or struct of the program, or one of the engine's value types (Vector3, Color...).</summary>
        static bool IsComposite(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsPointer || t.IsInterface || t.IsAbstract || t.IsArray) return false;
            // Fields that hold engine objects are left out of both reading and writing here,
            // unlike Unity's JsonUtility, which writes such a reference as an instance ID.
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.") || t.Namespace.StartsWith("Newtonsoft."))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void Populate(JObject obj, object target, Type type, int depth)
        {
            foreach (var f in Fields(type))
            {
                if (!obj.TryGetValue(f.Name, StringComparison.Ordinal, out JToken token)) continue;
                object current = f.GetValue(target);
                f.SetValue(target, Read(token, f.FieldType, current, depth + 1));
            }
        }

        /// <summary>The value for a field of that type, or what it held when the JSON value doesn't fit.</summary>
        static object Read(JToken token, Type type, object current, int depth)
        {
            if (token.Type == JTokenType.Null || token.Type == JTokenType.Undefined) return Empty(type, current, depth);
            if (type == typeof(string))
            {
                if (token.Type == JTokenType.String) return (string)token;
                if (token is JValue v) return v.ToString(Formatting.None);
                return current;
            }
            if (IsLeaf(type))
            {
                if (!(token is JValue)) return current;
                try { return token.ToObject(type); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is JsonException || ex is ArgumentException) { return current; }
            }
            if (type.IsArray || IsList(type))
            {
                if (!(token is JArray array)) return current;
                Type e = ElementOf(type);
                IList items = type.IsArray ? Array.CreateInstance(e, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object start = IsLeaf(e) ? Default(e) : null;
                    object value = Read(array[i], e, start, depth);
                    if (type.IsArray) items[i] = value; else items.Add(value);
                }
                return items;
            }
            if (!(token is JObject child)) return current;
            object target = current ?? New(type);
            Populate(child, target, type, depth);
            return target;
        }

        static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        /// <summary>What the serializer makes of a null: an empty string, array or list, a fresh object.</summary>
        static object Empty(Type type, object current, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (IsList(type)) return Activator.CreateInstance(type);
            if (type.IsValueType) return current ?? Default(type);
            if (depth > 10) return null;
            return New(type);
        }

        static JToken Write(object value, Type type, int depth)
        {
            if (value == null)
            {
                if (type == typeof(string)) return new JValue("");
                if (type.IsArray || IsList(type)) return new JArray();
                if (depth > 10) return JValue.CreateNull();
                value = New(type);
            }
            if (type.IsEnum) return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (value is float single) return new JValue(double.Parse(single.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
            if (IsLeaf(type)) return new JValue(value);
            if (type.IsArray || IsList(type))
            {
                Type e = ElementOf(type);
                var a = new JArray();
                foreach (object item in (IEnumerable)value) a.Add(Write(item, e, depth + 1));
                return a;
            }
            var o = new JObject();
            if (depth <= 10)
                foreach (var f in Fields(type)) o[f.Name] = Write(f.GetValue(value), f.FieldType, depth + 1);
            return o;
        }
    }
}
