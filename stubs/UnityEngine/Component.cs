// Stands in for the Unity engine: UnityEngine.Component, a part attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;        // Awake has been sent
        internal bool enabledCalled; // OnEnable has been sent and OnDisable not since: the component runs
        internal bool started;       // Start has been sent
        internal System.Reflection.MethodInfo[] handlers; // its Awake, OnEnable ... methods (Messages)

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        // Instantiate's hook for engine state kept outside copyable fields (see Object.cs).
        internal virtual void CopyFrom(Component source) { }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }
}
