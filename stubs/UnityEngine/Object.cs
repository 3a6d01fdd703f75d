// Stands in for the Unity engine: UnityEngine.Object, the base of everything the engine owns.
//
// The Unity null rule: once destroyed, an object compares equal to null and is false as a bool.
//
// Instantiate copies a whole hierarchy (see Cloner.cs). For engine state that is not kept in public or
// [SerializeField] fields, a component overrides this hook, declared on Component:
//     internal virtual void CopyFrom(Component source)
// Instantiate calls it on each new component after the fields are copied and before any message runs.
// `source` is the original component.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }


        // At the end of the frame, or once t seconds of scaled time have passed.
        public static void Destroy(Object obj, float t = 0f) { Engine.QueueDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, true, position, rotation);
        }

        // Components (or GameObjects) of active scene objects, in creation order: no assets, nothing inactive.
        static IEnumerable<Object> Active(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (var go in Engine.objects)
                    if (go.InScene && go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (var c in Engine.components)
                if (!c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy && type.IsInstanceOfType(c)) yield return c;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<Object>(Active(typeof(T))).ConvertAll(o => (T)o).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Active(typeof(T))) return (T)o;
            return null;
        }
    }
}
