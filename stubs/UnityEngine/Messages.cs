// Stands in for the Unity engine: how it calls scripts' messages. A message is a method found by name
// on the component's class or a base class below the engine's own (public or not). Lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit) take no
// parameters; SendMessage also calls a method with one. An exception thrown by a message is printed
// with Debug.LogException, added to Engine.errors, and the caller goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, OnDisable = 5, OnDestroy = 6, OnApplicationQuit = 7;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit" };

        static readonly Dictionary<(Type, string, bool), MethodInfo> found = new Dictionary<(Type, string, bool), MethodInfo>();

        // The method named `name` on the most derived class that declares one; with withArgument, one
        // taking a parameter is preferred, otherwise one taking none.
        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = (type, name, withArgument);
            MethodInfo result;
            if (found.TryGetValue(key, out result)) return result;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; result == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int count = m.GetParameters().Length;
                    if (count > 1) continue;
                    if (result == null || count == (withArgument ? 1 : 0)) result = m;
                }
            }
            found[key] = result;
            return result;
        }

        static MethodInfo[] For(Component c)
        {
            if (c.handlers != null) return c.handlers;
            var methods = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                var m = Find(c.GetType(), names[i], false);
                if (m != null && m.GetParameters().Length == 0) methods[i] = m;
            }
            return c.handlers = methods;
        }

        // Sends a lifecycle message; returns what the method returned (Start may return an IEnumerator).
        internal static object Call(Component c, int message)
        {
            var m = For(c)[message];
            return m == null ? null : Invoke(c, m, null);
        }

        internal static object Invoke(Component c, MethodInfo m, object argument)
        {
            try
            {
                var args = m.GetParameters().Length == 1 ? new[] { argument } : null;
                return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Engine.Report(e);
                return null;
            }
        }

        // SendMessage: to every component of the object that has the method. False when none has it.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                var m = Find(c.GetType(), name, value != null);
                if (m == null) continue;
                received = true;
                Invoke(c, m, value);
            }
            return received;
        }
    }
}
