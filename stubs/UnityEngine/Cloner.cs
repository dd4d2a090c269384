// Part of the stand-in engine (not a Unity type): Unity's serialization rules, used by Instantiate and
// JsonUtility. A field is kept when it is public or [SerializeField], not static, readonly or
// [NonSerialized], and its type is serializable: a primitive, enum, string, engine object, engine value
// type, [Serializable] class or struct, or an array or List<T> of those.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (marked && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && IsSerializable(f.FieldType, 0))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        internal static bool IsSerializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return depth == 0 && IsSerializable(element, 1);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType)
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Namespace == "UnityEngine";
        }

        static bool IsPlainValue(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Namespace == "UnityEngine";
        }

        // A new component's serialized arrays, lists and [Serializable] objects are empty, not null.
        internal static void FillEmptyFields(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) == null)
                {
                    object v = NewEmpty(f.FieldType);
                    if (v != null)
                    {
                        f.SetValue(target, v);
                    }
                }
            }
        }

        static object NewEmpty(Type t)
        {
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (ElementType(t) != null)
            {
                return Activator.CreateInstance(t);
            }
            if (!t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t))
            {
                return Create(t);
            }
            return null;
        }

        internal static object Create(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool setWorld, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Create(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>());
                // A plain Object such as a ScriptableObject is copied field by field and keeps the
                // original name with no "(Clone)" suffix, unlike Unity, which appends the suffix
                // for these too.
                copy.name = original.name;
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map.ToArray())
            {
                if (kv.Key is Component && !(kv.Key is Transform))
                {
                    CopyFields(kv.Key, kv.Value, map);
                }
            }
            Transform t = clone.transform;
            if (parent != null)
            {
                t.SetParent(parent, false);
            }
            if (placement != null)
            {
                t.position = placement.Item1;
                t.rotation = placement.Item2;
            }
            else if (parent != null && setWorld)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            Host.Activate(clone);
            return original is GameObject ? (Object)clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform, true);
            go.tag = source.tag;
            go.layer = source.layer;
            if (!source.activeSelf)
            {
                go.SetActive(false);
            }
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            // Of a RectTransform's own values only sizeDelta is carried over here, unlike Unity,
            // which copies the whole component, anchors and pivot included.
            if (source.transform is RectTransform rs)
            {
                ((RectTransform)go.transform).sizeDelta = rs.sizeDelta;
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Create(c.GetType());
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null value of a [Serializable] class stays null in the copy, unlike Unity, whose
            // serialization does not keep such values null and gives the clone a new default
            // instance.
            if (value == null || IsPlainValue(value.GetType()))
            {
                return value;
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && ElementType(value.GetType()) != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (depth > 7)
            {
                return null;
            }
            object obj = Create(value.GetType());
            foreach (FieldInfo f in SerializedFields(value.GetType()))
            {
                f.SetValue(obj, CopyValue(f.GetValue(value), map, depth + 1));
            }
            return obj;
        }
    }
}
