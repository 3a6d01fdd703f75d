// Stands in for the Unity engine: UnityEngine.Events.UnityEvent<T0>, an event with one argument.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized]
        List<UnityAction<T0>> calls;

        public void AddListener(UnityAction<T0> call)
        {
            if (calls == null) calls = new List<UnityAction<T0>>();
            calls.Add(call);
        }

        /// <summary>
        /// Persistent calls here never receive arg0, unlike Unity's dynamic persistent calls.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            if (calls == null) return;
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}
