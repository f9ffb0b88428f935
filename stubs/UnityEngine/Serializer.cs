// Stand-in for what Unity's serializer and a scene file give a component: the empty values of its
// serialized fields, blank placeholder engine objects for its unset references, and the deep copy
// that Instantiate makes of an object with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
                }
            }
        }

        internal static void FillDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType(), typeof(MonoBehaviour)))
            {
                if (f.GetValue(c) != null) continue;
                // Unity leaves an unassigned reference to an engine object null. Here such a field
                // gets a placeholder, but only when its type comes from this engine assembly.
                object value = typeof(Object).IsAssignableFrom(f.FieldType) ? Placeholder(f.FieldType, f.Name, c.transform) : EmptyValue(f.FieldType, 0);
                if (value != null) f.SetValue(c, value);
            }
        }

        private static object EmptyValue(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract) return Activator.CreateInstance(type);
            // Nested serializable classes are filled only four levels deep here, while Unity's
            // serializer goes to a depth of ten.
            if (depth < 4 && type.IsClass && !type.IsAbstract && type.GetCustomAttribute<SerializableAttribute>() != null
                && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object value = Activator.CreateInstance(type);
                foreach (FieldInfo f in SerializedFields(type, null))
                {
                    if (f.GetValue(value) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        object inner = EmptyValue(f.FieldType, depth + 1);
                        if (inner != null) f.SetValue(value, inner);
                    }
                }
                return value;
            }
            return null;
        }

        private static object Placeholder(Type type, string name, Transform owner)
        {
            if (type.Assembly != typeof(Object).Assembly || type.IsAbstract) return null;
            if (type == typeof(GameObject))
            {
                GameObject g = new GameObject(name);
                g.activeSelfValue = false;
                g.transform.SetParent(owner, false);
                return g;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = new GameObject(name);
                g.transform.SetParent(owner, false);
                return typeof(Transform).IsAssignableFrom(type) ? g.transform : g.AddComponent(type);
            }
            return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObjectValue;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> copies = new List<(Component, Component)>();
            GameObject clone = null;
            Engine.Build(() =>
            {
                clone = CloneObject(source, map, copies);
                clone.name = source.name + "(Clone)";
                foreach (var (from, to) in copies)
                {
                    foreach (FieldInfo f in AllFields(to.GetType()))
                    {
                        if (f.Name == "gameObjectValue" || f.Name == "parentValue" || f.Name == "children") continue;
                        // Every instance field below Component is copied, whether serialized or
                        // not. Unity's Instantiate copies only serialized fields and leaves the
                        // rest as the new object's initializers set them.
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
                    }
                }
                if (parent != null) clone.transform.SetParent(parent, false);
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<(Component, Component)> copies)
        {
            GameObject g = new GameObject(true) { name = source.name };
            g.activeSelfValue = source.activeSelfValue;
            Engine.Register(g);
            map[source] = g;
            foreach (Component c in source.components)
            {
                Component copy = (Component)c.ShallowCopy();
                copy.gameObjectValue = g;
                copy.awoken = copy.started = copy.enabledCalled = false;
                if (copy is Transform t)
                {
                    typeof(Transform).GetField("children", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, new List<Transform>());
                    t.parentValue = null;
                    g.SetTransform(t);
                }
                else
                {
                    g.components.Add(copy);
                }
                map[c] = copy;
                copies.Add((c, copy));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneObject(child.gameObjectValue, map, copies);
                childClone.transform.parentValue = g.transform;
                g.transform.children.Add(childClone.transform);
            }
            return g;
        }

        private static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly) yield return f;
                }
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case Delegate d:
                {
                    // A lambda's captured objects (a persistent call's target and argument) point into the clone too.
                    object target = d.Target;
                    if (target != null && target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) target = CloneValue(target, map);
                    else if (target != null && map.TryGetValue(target, out object remapped)) target = remapped;
                    return target != d.Target ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
                }
            }
            Type type = value.GetType();
            if (type.IsValueType || type.IsPointer) return value;
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value) list.Add(CloneValue(item, map));
                return list;
            }
            // A UnityEvent is copied whole here, including listeners added at run time. Unity
            // copies only its persistent calls.
            if (value is UnityEventBase || type.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) || type.GetCustomAttribute<SerializableAttribute>() != null && type.Assembly != typeof(object).Assembly)
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, CloneValue(f.GetValue(value), map));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
