// Stand-in for the Unity engine: what its serializer does for AddComponent, Instantiate and JsonUtility. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Tooltip and Space discard their arguments here, unlike Unity's attributes, which keep the
    /// tooltip text and the height.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public static class JsonUtility
    {
        /// <summary>
        /// With IncludeFields, System.Text.Json reads and writes public fields and public
        /// properties but skips private [SerializeField] fields, unlike Unity's JsonUtility, which
        /// handles fields only, private [SerializeField] ones included.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            T result = JsonSerializer.Deserialize<T>(json, options);
            Serialization.Fill(result);
            return result;
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    internal static class Serialization
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type Element(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        static bool IsClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        static bool Serializable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsClass(t)
            || (Element(t) is Type e && !e.IsArray && !IsList(e) && Serializable(e));

        // Null fields become what the serializer would make of them: "", empty arrays and lists, new serializable objects.
        internal static void Fill(object o, int depth = 0)
        {
            if (o == null || depth > 7) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t) || IsClass(t)) v = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(o, v);
                }
                if (IsClass(t)) Fill(v, depth + 1);
                else if (v is IList list && IsClass(Element(t) ?? typeof(object))) foreach (object e in list) Fill(e, depth + 1);
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            clone.transform._parent = parent;
            parent?.children.Add(clone.transform);
            World.ActiveChanged(clone, false);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.active = source.active;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map).transform;
                t._parent = clone.transform;
                clone.transform.children.Add(t);
            }
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object u: return map.TryGetValue(u, out object m) ? m : u;
                case UnityEventBase e: return e.Copy(d => Remap(d, map));
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l when IsList(v.GetType()):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(Copy(e, map));
                    return list;
            }
            if (!IsClass(v.GetType())) return v;
            object copy = Activator.CreateInstance(v.GetType());
            CopyFields(v, copy, map);
            return copy;
        }

        // A listener on an object inside the original calls the clone's object instead, as a persistent listener does.
        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            object target = d.Target;
            if (target is Object u) target = Copy(u, map);
            else if (target != null && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                target = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
                foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(target) is Object o) f.SetValue(target, Copy(o, map));
            }
            return target == null ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
        }
    }
}
