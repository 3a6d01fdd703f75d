// Stands in for the Unity engine: UnityEngine.GameObject, a named, tagged node that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool pending;           // made inside Engine.Build, not yet in the scene
        internal bool asset;             // part of a prefab registered with Resources.Register
        internal bool dying;             // being destroyed: OnDisable/OnDestroy are running
        internal bool dontDestroyOnLoad;
        Transform transformField;

        /// <summary>
        /// Any string can be set here, unlike Unity, which throws when the tag is not defined in
        /// its tag manager.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        // typeof(RectTransform) among the types makes the transform a RectTransform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            Engine.AddObject(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transformField = rect ? new RectTransform() : new Transform();
            Engine.Attach(this, transformField);
            foreach (var type in components)
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }

        internal bool InScene { get { return !destroyed && !asset; } }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return transformField; } }

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformField; t != null; t = t.parent)
                    if (!t.gameObject.activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool before = activeInHierarchy;
            activeSelf = value;
            if (before != activeInHierarchy) Engine.RefreshTree(this);
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transformField is RectTransform))
                    transformField = transformField.ReplaceWith(new RectTransform());
                return transformField;
            }
            // The type is only created, attached and refreshed; unlike Unity, RequireComponent
            // does not add the required components and DisallowMultipleComponent does not stop a
            // second copy.
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            Engine.Refresh(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal void ReplaceTransform(Transform old, Transform replacement)
        {
            components[components.IndexOf(old)] = replacement;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components)
                if (c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        // This object and its descendants, depth first; inactive ones only when asked for.
        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                var children = go.transform.children;
                for (int i = children.Count - 1; i >= 0; i--)
                    if (includeInactive || children[i].gameObject.activeSelf) stack.Push(children[i].gameObject);
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (var go in Tree(includeInactive))
            {
                var c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            foreach (var go in Tree(includeInactive)) found.AddRange(go.GetComponents<T>());
            return found.ToArray();
        }

        // Calls the method on every component of this object that has it (public or not, enabled or not).
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        // Active scene objects only. "a/b" matches an object b whose parent is a; "/a/b" needs a at the root.
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects)
                if (go.InScene && go.activeInHierarchy && go.Matches(name)) return go;
            return null;
        }

        bool Matches(string path)
        {
            if (path.IndexOf('/') < 0) return name == path;
            var parts = path.Split('/');
            var t = transformField;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i]) return false;
                t = t.parent;
            }
            return true;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (var go in Engine.objects)
                if (go.InScene && go.activeInHierarchy && go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }
}
