// Stands in for the Unity engine: Instantiate's copy, as its serializer makes it.
// The whole hierarchy is copied (the root's name gets "(Clone)"). Each component is made anew (its
// constructor and field initialisers run), then each public or [SerializeField] instance field that
// is not [NonSerialized], readonly or const is copied from the original: references to objects inside
// the copied hierarchy point at the copies, other UnityEngine.Object references stay; [Serializable]
// classes and structs, arrays and List<T> are copied deep by the same rule (null ones become empty,
// as the serializer makes them); other references (delegates, dictionaries, interfaces ...) are not
// copied and keep the initialiser's value. Then Component.CopyFrom runs (see Object.cs), the root is
// placed, and the copies join the scene (Awake, OnEnable) unless an Engine.Build is under way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int maxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool placed, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = (GameObject)original;

            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            Engine.BeginBuild();
            try
            {
                root = CopyTree(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                Func<Object, Object> remap = o =>
                {
                    Object mapped;
                    return (object)o != null && map.TryGetValue(o, out mapped) ? mapped : o;
                };
                foreach (var pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), remap, 0);
                    var behaviour = pair.Key as Behaviour;
                    if (behaviour != null) ((Behaviour)pair.Value).isEnabled = behaviour.isEnabled;
                    pair.Value.CopyFrom(pair.Key);
                }
                var t = root.transform;
                if (parent != null) t.Attach(parent);
                if (placed)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
                else if (parent == null || worldPositionStays)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            finally
            {
                Engine.EndBuild();
            }
            return root;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.activeSelf = source.activeSelf;
            if (parent != null) go.transform.Attach(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(go, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral;
        }

        static void CopyFields(object source, object target, Type type, Func<Object, Object> remap, int depth)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags))
                {
                    if (!Serialized(f)) continue;
                    object value;
                    if (TryCopy(f.GetValue(source), f.FieldType, remap, depth, out value)) f.SetValue(target, value);
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        // The copy of one serialized value of the declared type; false when the serializer would not keep it.
        static bool TryCopy(object value, Type type, Func<Object, Object> remap, int depth, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                result = value == null ? null : remap((Object)value);
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
            if (depth >= maxDepth) return false;
            if (type.IsValueType)
            {
                if (type.IsDefined(typeof(SerializableAttribute), false)) CopyFields(value, value, type, remap, depth + 1);
                return true;
            }
            if (type.IsArray)
            {
                if (type.GetArrayRank() != 1) return false;
                var elementType = type.GetElementType();
                var array = (Array)value;
                var copy = Array.CreateInstance(elementType, array == null ? 0 : array.Length);
                for (int i = 0; i < copy.Length; i++)
                {
                    object element;
                    if (!TryCopy(array.GetValue(i), elementType, remap, depth + 1, out element)) return false;
                    copy.SetValue(element, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                if (value != null)
                    foreach (var item in (IList)value)
                    {
                        object element;
                        if (!TryCopy(item, elementType, remap, depth + 1, out element)) return false;
                        list.Add(element);
                    }
                result = list;
                return true;
            }
            var classType = value != null ? value.GetType() : type;
            if (!IsSerializableClass(classType) || !type.IsAssignableFrom(classType)) return false;
            var instance = Activator.CreateInstance(classType, true);
            if (value != null) CopyFields(value, instance, classType, remap, depth + 1);
            result = instance;
            return true;
        }
    }
}
