// Stands in for the Unity engine: UnityEngine.Events.UnityEvent, an event without an argument.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        List<UnityAction> calls;

        /// <summary>
        /// Listeners can only be added in this stub, unlike Unity, whose UnityEvent also has
        /// RemoveListener.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            if (calls == null) calls = new List<UnityAction>();
            calls.Add(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            if (calls == null) return;
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}
