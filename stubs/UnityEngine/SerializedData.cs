// Stand-in for UnityEngine (engine core), internal part: Unity's serialization rules, shared by
// JsonUtility, the Resources asset loader and Instantiate.
// Serialized fields: instance fields that are not static, const, readonly or [NonSerialized], and
// are public or [SerializeField] (for the stand-ins' own types every such field counts), declared in
// the object's classes below the engine base classes (Object, Component, Behaviour, MonoBehaviour,
// ScriptableObject), base class fields first. Serializable field types: primitives, string, enums,
// UnityEngine.Object references, [Serializable] classes and structs (and the stand-ins' structs,
// UnityEvents, AnimationCurve, Gradient), and one-dimensional arrays / List<T> of those.
// No dictionaries, properties, interfaces or polymorphism.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace UnityEngine
{
    /// <summary>Turns a JSON value standing for an object reference into the object.</summary>
    internal delegate Object RefResolver(JsonElement value, Type fieldType);

    internal static class SerializedData
    {
        private const int MaxDepth = 10;
        private static readonly Assembly s_stubs = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);
        }

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                bool stub = t.Assembly == s_stubs;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (IsSerializableType(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            cached = list.ToArray();
            s_fields[type] = cached;
            return cached;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        }

        /// <summary>The items as an array or list of type t, whose elements are of type et.</summary>
        private static object ToCollection(List<object> items, Type t, Type et)
        {
            if (t.IsArray)
            {
                Array array = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            IList list = (IList)Activator.CreateInstance(t);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive)
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            if (t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsList(t))
            {
                if (t.IsArray && t.GetArrayRank() != 1)
                {
                    return false;
                }
                Type e = ElementType(t);
                return !e.IsArray && !IsList(e) && IsSerializableType(e);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer || t == typeof(object)
                || t.IsGenericTypeDefinition || (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                return false;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                return true;
            }
            if (t.Assembly == s_stubs)
            {
                return t.IsValueType || typeof(UnityEventBase).IsAssignableFrom(t);
            }
            return false;
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        // ---- Type names ----

        /// <summary>A type by full name (nested types with '+' or '.'), else by simple name, over the loaded
        /// assemblies (the game's first). Engine objects are preferred when a simple name is ambiguous.</summary>
        internal static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (s_types.TryGetValue(name, out Type found))
            {
                return found;
            }
            List<Assembly> assemblies = new List<Assembly>();
            try
            {
                assemblies.Add(Assembly.Load("Downhill"));
            }
            catch (Exception)
            {
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assemblies.Contains(a))
                {
                    assemblies.Add(a);
                }
            }
            foreach (Assembly a in assemblies)
            {
                found = a.GetType(name, false) ?? a.GetType(name.Replace('.', '+'), false);
                for (int i = name.LastIndexOf('.'); found == null && i > 0; i = name.LastIndexOf('.', i - 1))
                {
                    found = a.GetType(name.Substring(0, i) + "+" + name.Substring(i + 1).Replace('.', '+'), false);
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found == null)
            {
                string simple = name.Substring(name.LastIndexOfAny(new[] { '.', '+' }) + 1);
                foreach (Assembly a in assemblies)
                {
                    if (a.IsDynamic || (a.GetName().Name ?? "").StartsWith("System", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t != null && t.Name == simple && (found == null || (!typeof(Object).IsAssignableFrom(found) && typeof(Object).IsAssignableFrom(t))))
                        {
                            found = t;
                        }
                    }
                    if (found != null && typeof(Object).IsAssignableFrom(found))
                    {
                        break;
                    }
                }
            }
            s_types[name] = found;
            return found;
        }

        // ---- Reading JSON ----

        /// <summary>The serialized field for a JSON name: exact, a former name, or the same name without the
        /// m_ prefix and case ("localPosition" finds m_LocalPosition).</summary>
        internal static FieldInfo FindField(Type type, string name)
        {
            // Unity's JsonUtility matches a JSON name only to the exact field name or a former
            // name. The last pass here also drops the m_ prefix, leading underscores and case on
            // both sides before comparing, so "localPosition" and "_LocalPosition" both reach
            // m_LocalPosition. If two fields simplify to the same key, the first in Fields order
            // (base class fields first) wins.
            FieldInfo[] fields = Fields(type);
            foreach (FieldInfo f in fields)
            {
                if (f.Name == name)
                {
                    return f;
                }
            }
            foreach (FieldInfo f in fields)
            {
                foreach (FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
                {
                    if (a.oldName == name)
                    {
                        return f;
                    }
                }
            }
            string key = Simplify(name);
            foreach (FieldInfo f in fields)
            {
                if (Simplify(f.Name) == key)
                {
                    return f;
                }
            }
            return null;
        }

        private static string Simplify(string name)
        {
            if (name.StartsWith("m_", StringComparison.Ordinal))
            {
                name = name.Substring(2);
            }
            return name.TrimStart('_').ToLowerInvariant();
        }

        /// <summary>Sets the fields named in a JSON object on target. With a context (assets), unknown names
        /// are reported as warnings; JsonUtility ignores them.</summary>
        internal static void Apply(object target, JsonElement obj, RefResolver resolver, string context)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                // Unity's serialized Transform holds no field for Euler angles, but here a JSON
                // key localEulerAngles is read as a Vector3 and set through the property before
                // the field lookup, so it never reaches FindField.
                if (target is Transform tr && p.Name == "localEulerAngles")
                {
                    tr.localEulerAngles = (Vector3)Read(p.Value, typeof(Vector3), Vector3.zero, resolver, context, 0);
                    continue;
                }
                FieldInfo f = FindField(type, p.Name);
                if (f == null)
                {
                    if (context != null)
                    {
                        Debug.LogWarning(context + ": " + type.Name + " has no serialized field '" + p.Name + "'");
                    }
                    continue;
                }
                f.SetValue(target, Read(p.Value, f.FieldType, f.GetValue(target), resolver, context, 0));
            }
        }

        internal static object Read(JsonElement e, Type t, object current, RefResolver resolver, string context, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                return e.ValueKind == JsonValueKind.Null || resolver == null ? null : resolver(e, t);
            }
            if (e.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? current : null;
            }
            if (t == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (t == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.Number)
                {
                    return e.GetDouble() != 0;
                }
                if (e.ValueKind == JsonValueKind.String)
                {
                    return bool.Parse(e.GetString());
                }
                return e.ValueKind == JsonValueKind.True;
            }
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String)
                {
                    return Enum.Parse(t, e.GetString(), true);
                }
                return Enum.ToObject(t, e.TryGetInt64(out long ev) ? ev : (long)e.GetDouble());
            }
            if (t == typeof(char))
            {
                return e.ValueKind == JsonValueKind.String ? (e.GetString() + "\0")[0] : (char)e.GetInt32();
            }
            if (t.IsPrimitive)
            {
                if (t == typeof(float) || t == typeof(double))
                {
                    double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
                    return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                }
                if (t == typeof(ulong))
                {
                    return e.GetUInt64();
                }
                long l = e.TryGetInt64(out long li) ? li : (long)e.GetDouble();
                return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray || IsList(t))
            {
                if (e.ValueKind != JsonValueKind.Array)
                {
                    return current;
                }
                Type et = ElementType(t);
                List<object> items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    items.Add(Read(item, et, et.IsValueType ? Activator.CreateInstance(et) : null, resolver, context, depth + 1));
                }
                return ToCollection(items, t, et);
            }
            if (depth > MaxDepth)
            {
                return current;
            }
            object target = current ?? NewInstance(t);
            if (e.ValueKind != JsonValueKind.Object)
            {
                // A scalar for a struct with a single field (a LayerMask given as its number).
                FieldInfo[] fields = Fields(t);
                if (t.IsValueType && fields.Length == 1)
                {
                    fields[0].SetValue(target, Read(e, fields[0].FieldType, fields[0].GetValue(target), resolver, context, depth + 1));
                }
                return target;
            }
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = FindField(t, p.Name);
                if (f == null)
                {
                    if (context != null)
                    {
                        Debug.LogWarning(context + ": " + t.Name + " has no serialized field '" + p.Name + "'");
                    }
                    continue;
                }
                f.SetValue(target, Read(p.Value, f.FieldType, f.GetValue(target), resolver, context, depth + 1));
            }
            return target;
        }

        // ---- Writing JSON ----

        internal static void WriteFields(Utf8JsonWriter w, object value, Type t, int depth, Action<Object> onReference)
        {
            w.WriteStartObject();
            if (value != null)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    if (depth >= MaxDepth && !f.FieldType.IsPrimitive && f.FieldType != typeof(string) && !f.FieldType.IsEnum)
                    {
                        continue;
                    }
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(value), f.FieldType, depth + 1, onReference);
                }
            }
            w.WriteEndObject();
        }

        private static void Write(Utf8JsonWriter w, object value, Type t, int depth, Action<Object> onReference)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                Object o = value as Object;
                w.WriteStartObject();
                w.WriteNumber("instanceID", o == null ? 0 : o.GetInstanceID());
                w.WriteEndObject();
                if (o != null && onReference != null)
                {
                    onReference(o);
                }
                return;
            }
            if (t == typeof(string))
            {
                w.WriteStringValue((string)value ?? string.Empty);
                return;
            }
            if (t == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
                return;
            }
            if (t.IsEnum || t == typeof(char))
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d))
                {
                    w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                }
                else if (t == typeof(float))
                {
                    w.WriteNumberValue((float)value);
                }
                else
                {
                    w.WriteNumberValue(d);
                }
                return;
            }
            if (t == typeof(ulong))
            {
                w.WriteNumberValue((ulong)value);
                return;
            }
            if (t.IsPrimitive)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (t.IsArray || IsList(t))
            {
                Type et = ElementType(t);
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        Write(w, item, et, depth + 1, onReference);
                    }
                }
                w.WriteEndArray();
                return;
            }
            WriteFields(w, value ?? NewInstance(t), t, depth, onReference);
        }

        // ---- Copying (Instantiate) ----

        /// <summary>Copies the serialized fields of src into dst; references to objects in map point to their copies.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
            }
        }

        private static object Copy(object value, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                Object o = value as Object;
                if (o is null)
                {
                    return null;
                }
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (t == typeof(string))
            {
                return value ?? string.Empty;
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                return value;
            }
            if (t.IsArray || IsList(t))
            {
                Type et = ElementType(t);
                List<object> items = new List<object>();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        items.Add(Copy(item, et, map, depth + 1));
                    }
                }
                return ToCollection(items, t, et);
            }
            if (depth > MaxDepth)
            {
                return t.IsValueType ? value : null;
            }
            object copy = t.IsValueType && value != null ? value : NewInstance(t);
            if (value == null)
            {
                Normalize(copy, depth + 1);
                return copy;
            }
            foreach (FieldInfo f in Fields(t))
            {
                f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map, depth + 1));
            }
            return copy;
        }

        /// <summary>Unity's deserialized objects have no null strings, arrays, lists or serializable class
        /// fields: fills them with "", empty collections and new instances.</summary>
        internal static void Normalize(object target, int depth)
        {
            if (target == null || depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsPrimitive || t.IsEnum || t.IsValueType || typeof(Object).IsAssignableFrom(t))
                {
                    continue;
                }
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string))
                    {
                        value = string.Empty;
                    }
                    else if (t.IsArray)
                    {
                        value = Array.CreateInstance(t.GetElementType(), 0);
                    }
                    else if (depth < MaxDepth)
                    {
                        value = NewInstance(t);
                    }
                    f.SetValue(target, value);
                }
                if (value != null && t != typeof(string) && depth < MaxDepth)
                {
                    if (value is IList list)
                    {
                        Type et = ElementType(t);
                        if (!et.IsValueType && et != typeof(string) && !typeof(Object).IsAssignableFrom(et))
                        {
                            foreach (object item in list)
                            {
                                Normalize(item, depth + 1);
                            }
                        }
                    }
                    else
                    {
                        Normalize(value, depth + 1);
                    }
                }
            }
        }
    }
}
