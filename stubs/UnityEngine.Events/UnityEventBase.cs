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
        // with the event's argument when the method takes one.
        public void AddPersistentListener(Object target, string methodName)
        {
            Persistent().Add(new PersistentCall { target = target, methodName = methodName });
        }

        // The same with a fixed argument (an int or a bool here).
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            Persistent().Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        List<PersistentCall> Persistent()
        {
            if (persistentCalls == null) persistentCalls = new List<PersistentCall>();
            return persistentCalls;
        }

        // Persistent calls first, then runtime listeners, as in Unity.
        protected void InvokePersistent(bool hasArg, object arg)
        {
            foreach (PersistentCall call in Persistent().ToArray())
                call.Invoke(hasArg, arg);
        }
    }
}
