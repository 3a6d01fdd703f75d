// Stands in for the Unity engine: UnityEngine.Events.UnityEventBase, what UnityEvent and UnityEvent<T0> share:
// the persistent calls (copied by Instantiate) and the runtime listeners (not copied).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Wires target.methodName as the editor's inspector would: called by reflection (public or private),
        // without an argument.
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        // The same with a fixed argument (an int or a bool here).
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        // Persistent calls first, then runtime listeners, as in Unity.
        protected void InvokePersistent()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                call.Invoke();
        }
    }
}
