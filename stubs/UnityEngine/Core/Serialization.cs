// Stand-in for Unity (UnityEngine): Unity's serialization rules — which fields are kept, the copy Instantiate makes, never-null fields, and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// A script's field is serialized when it is public or [SerializeField], not static, readonly or [NonSerialized],
    /// and of a serializable type: primitive, enum, string, UnityEngine.Object reference, [Serializable] class or struct,
    /// or an array / List&lt;&gt; of those. The engine's own types (declared in this stand-in, like UnityEvent or
    /// AnimationCurve) keep all their fields except [NonSerialized] ones, as Unity keeps a native object's whole state.
    /// </summary>
    internal static class Ser
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> core = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(GameObject), typeof(Transform), typeof(RectTransform) };

        static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>A value type without references inside: copying the value is enough.</summary>
        static bool Plain(Type t) => plain.TryGetValue(t, out var p) ? p : plain[t] = t.IsPrimitive || t.IsEnum
            || t.IsValueType && t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => Plain(f.FieldType));

        internal static bool IsList(Type t, out Type element)
        {
            element = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
                : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return element != null;
        }

        static bool Serializable(Type t, bool inList = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (IsList(t, out var e))
                return !inList && Serializable(e, true);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && t.Namespace?.StartsWith("System") != true;
        }

        static bool EngineCopyable(Type t) => t.IsValueType || Serializable(t) || typeof(Delegate).IsAssignableFrom(t)
            || IsList(t, out var e) && EngineCopyable(e);

        internal static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var found))
                return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !core.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (IsEngine(t) ? EngineCopyable(f.FieldType) && !(typeof(Delegate).IsAssignableFrom(f.FieldType) && typeof(Object).IsAssignableFrom(t))
                            : !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)))
                        list.Add(f);
            return fields[type] = list.ToArray();
        }

        internal static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>The copy Instantiate gives: serialized fields copied, references into the original remapped through map.</summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            (from as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, 1));
            FillNulls(to);
            (to as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        /// <summary>
        /// A listener's captured values (a lambda's closure) with their references into the original remapped, as Unity keeps
        /// a persistent call's target and argument.
        /// </summary>
        static object Closure(object closure, Dictionary<object, object> map)
        {
            var copy = RuntimeHelpers.GetUninitializedObject(closure.GetType());
            foreach (var f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var value = f.GetValue(closure);
                f.SetValue(copy, value is Object o ? (map.TryGetValue(o, out var mapped) ? mapped : o)
                    : value is Delegate ? Copy(value, f.FieldType, map, 1)
                    : value != null && value.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false) ? Closure(value, map) : value);
            }
            return copy;
        }

        static object Copy(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || t.IsPrimitive || t.IsEnum)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is Delegate d)
                return Delegate.Combine(d.GetInvocationList().Select(e => e.Target != null && map.TryGetValue(e.Target, out var target)
                    ? Delegate.CreateDelegate(e.GetType(), target, e.Method)
                    : e.Target != null && e.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)
                    ? Delegate.CreateDelegate(e.GetType(), Closure(e.Target, map), e.Method) : e).ToArray());
            if (IsList(t, out var element))
            {
                var source = (IList)v;
                var copy = t.IsArray ? Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < source.Count; i++)
                {
                    var item = Copy(source[i], element, map, depth + 1);
                    if (t.IsArray)
                        copy[i] = item;
                    else
                        copy.Add(item);
                }
                return copy;
            }
            if (t.IsValueType && (Plain(t) || !Serializable(t)))
                return v;
            if (depth > MaxDepth)
                return null;
            var type = t.IsAbstract || t.IsInterface ? v.GetType() : t;
            (v as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var result = New(type);
            foreach (var f in Fields(type))
                f.SetValue(result, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
            (result as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return result;
        }

        /// <summary>Gives a script's null serialized strings, arrays, lists and [Serializable] class fields empty values,
        /// down through nested [Serializable] values to Unity's depth limit. Object references stay null.</summary>
        internal static void FillNulls(object obj) => FillNulls(obj, 1);

        static void FillNulls(object obj, int depth)
        {
            foreach (var f in Fields(obj.GetType()))
                if (!IsEngine(f.DeclaringType))
                    f.SetValue(obj, Filled(f.GetValue(obj), f.FieldType, depth));
        }

        static object Filled(object v, Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t))
                return v;
            if (v == null)
            {
                if (t == typeof(string))
                    return "";
                if (IsList(t, out var e))
                    return t.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(t);
                if (depth > MaxDepth)
                    return null;
                v = New(t);
            }
            if (v is IList list && IsList(t, out var element))
            {
                if (element.IsPrimitive || element.IsEnum || typeof(Object).IsAssignableFrom(element))
                    return v;
                for (int i = 0; i < list.Count; i++)
                    list[i] = Filled(list[i], element, depth + 1);
            }
            else if (!(v is string) && !IsEngine(t))
                FillNulls(v, depth + 1);
            return v;
        }

        /// <summary>JSON of the serialized fields; Object references are left out, enums written as numbers.</summary>
        internal static JToken ToToken(object v, Type t, int depth)
        {
            if (t == typeof(string))
                return new JValue((string)v ?? "");
            if (t.IsEnum)
                return new JValue(Convert.ToInt64(v));
            if (t.IsPrimitive)
                return new JValue(v);
            if (IsList(t, out var element))
            {
                var array = new JArray();
                if (v != null)
                    foreach (var item in (IList)v)
                        array.Add(ToToken(item, element, depth + 1));
                return array;
            }
            v ??= New(t);
            (v as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var o = new JObject();
            foreach (var f in Fields(v.GetType()))
            {
                var ft = f.FieldType;
                // UnityEngine.Object fields and lists of them are never written in this stub,
                // while Unity's JsonUtility writes each such reference as an object holding its
                // instance ID.
                bool isObject = typeof(Object).IsAssignableFrom(IsList(ft, out var e) ? e : ft);
                if (!isObject && !typeof(Delegate).IsAssignableFrom(ft) && (depth < MaxDepth || ft.IsPrimitive || ft.IsEnum || ft == typeof(string)))
                    o[f.Name] = ToToken(f.GetValue(v), ft, depth + 1);
            }
            return o;
        }

        /// <summary>Reads JSON into fields: those the JSON names (or names by [FormerlySerializedAs]); others keep their values.</summary>
        internal static object FromToken(JToken token, Type t, object existing)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return token.Type == JTokenType.Null ? existing : token.ToObject(t);
            if (IsList(t, out var element))
            {
                var items = ((JArray)token).Select(item => FromToken(item, element, null)).ToList();
                var list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                    if (t.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                return list;
            }
            if (!(token is JObject json))
                return existing;
            var v = existing ?? New(t);
            foreach (var f in Fields(v.GetType()))
            {
                var names = new[] { f.Name }.Concat(f.GetCustomAttributes<FormerlySerializedAsAttribute>().Select(a => a.oldName));
                var value = names.Select(n => json[n]).FirstOrDefault(j => j != null);
                // Object-typed fields are never read back from JSON here, so they keep their
                // values, while Unity restores such references from the instance IDs it wrote.
                if (value != null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(v, FromToken(value, f.FieldType, f.GetValue(v)));
            }
            (v as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return v;
        }
    }

    /// <summary>Unity's JSON: the serialized fields only (public or [SerializeField], no properties), Object references left out.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Ser.ToToken(obj, obj.GetType(), 0).ToString(Formatting.None);

        /// <summary>A new T (its constructor's values where the JSON says nothing); Unity refuses MonoBehaviour and ScriptableObject types.</summary>
        public static T FromJson<T>(string json)
        {
            if (typeof(Object).IsAssignableFrom(typeof(T)))
                throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{typeof(T).Name}.'");
            if (string.IsNullOrEmpty(json))
                return default;
            JToken token;
            try
            {
                token = JToken.Parse(json);
            }
            catch (JsonReaderException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            var v = Ser.FromToken(token, typeof(T), null);
            Ser.FillNulls(v);
            return (T)v;
        }

        /// <summary>Reads JSON into an existing object, ScriptableObjects and MonoBehaviours too.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
                return;
            Ser.FromToken(JToken.Parse(json), objectToOverwrite.GetType(), objectToOverwrite);
            Ser.FillNulls(objectToOverwrite);
        }
    }
}
