// Stands in for the Unity engine: a persistent (inspector-wired) call of a UnityEvent. It names a method of a
// target object; Instantiate copies it and points a target inside the copied hierarchy at the copy.
using System;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;

        // The fixed argument given in the inspector, kept by kind as Unity's serializer keeps it (so Instantiate
        // copies it): an int or a bool, the kinds the host wires. None: the call passes nothing.
        public enum ArgumentKind { None, Int, Bool }
        public ArgumentKind argumentKind;
        public int intArgument;
        public bool boolArgument;

        public object argument
        {
            get
            {
                switch (argumentKind)
                {
                    case ArgumentKind.Int: return intArgument;
                    case ArgumentKind.Bool: return boolArgument;
                    default: return null;
                }
            }
            set
            {
                if (value is int) { argumentKind = ArgumentKind.Int; intArgument = (int)value; }
                else if (value is bool) { argumentKind = ArgumentKind.Bool; boolArgument = (bool)value; }
                else throw new ArgumentException("A persistent call's argument is an int or a bool here, not " + value.GetType().Name);
            }
        }

        // Calls target.methodName with the fixed argument when there is one, else with none. A destroyed or
        // missing target is skipped.
        internal void Invoke()
        {
            if (target == null) return;
            object[] args = argumentKind != ArgumentKind.None ? new object[] { argument } : new object[0];
            MethodInfo method = Find(args);
            if (method == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // A public or private instance method of the target's class or its bases that takes `args`.
        MethodInfo Find(object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != methodName) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == args.Length && (args.Length == 0 || ps[0].ParameterType.IsInstanceOfType(args[0])))
                        return m;
                }
            }
            return null;
        }
    }
}
