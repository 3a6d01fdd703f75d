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
        // copies it): an int, float, string, bool or UnityEngine.Object. None: the call passes the event's own
        // argument, or nothing.
        public enum ArgumentKind { None, Int, Float, String, Bool, Object }
        public ArgumentKind argumentKind;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;
        public Object objectArgument;

        public object argument
        {
            get
            {
                switch (argumentKind)
                {
                    case ArgumentKind.Int: return intArgument;
                    case ArgumentKind.Float: return floatArgument;
                    case ArgumentKind.String: return stringArgument;
                    case ArgumentKind.Bool: return boolArgument;
                    case ArgumentKind.Object: return objectArgument;
                    default: return null;
                }
            }
            set
            {
                if (value is int) { argumentKind = ArgumentKind.Int; intArgument = (int)value; }
                else if (value is float || value is double) { argumentKind = ArgumentKind.Float; floatArgument = System.Convert.ToSingle(value); }
                else if (value is string) { argumentKind = ArgumentKind.String; stringArgument = (string)value; }
                else if (value is bool) { argumentKind = ArgumentKind.Bool; boolArgument = (bool)value; }
                else if (value is Object || value == null) { argumentKind = ArgumentKind.Object; objectArgument = (Object)value; }
                else throw new ArgumentException("A persistent call's argument is an int, float, string, bool or UnityEngine.Object, not " + value.GetType().Name);
            }
        }

        // Calls target.methodName with the fixed argument when there is one, else with the event's argument
        // when the method takes one, else with none. A destroyed or missing target is skipped.
        internal void Invoke(bool eventHasArg, object eventArg)
        {
            if (target == null) return;
            MethodInfo method;
            object[] args;
            if (argumentKind != ArgumentKind.None)
            {
                object value = argument;
                method = Find(1, value);
                args = new object[] { Convert(method, value) };
            }
            else
            {
                method = eventHasArg ? Find(1, eventArg) : null;
                args = new object[] { eventArg };
                if (method == null)
                {
                    method = Find(0, null);
                    args = new object[0];
                }
            }
            if (method == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // A public or private instance method of the target's class or its bases, with `count` parameters
        // that take `arg` (or a number convertible to the parameter's type).
        MethodInfo Find(int count, object arg)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != methodName) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != count) continue;
                    if (count == 0) return m;
                    Type p = ps[0].ParameterType;
                    if (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg) || (p.IsPrimitive && arg is IConvertible && !(arg is string)))
                        return m;
                }
            }
            return null;
        }

        static object Convert(MethodInfo method, object arg)
        {
            if (method == null || arg == null) return arg;
            Type p = method.GetParameters()[0].ParameterType;
            return p.IsInstanceOfType(arg) ? arg : System.Convert.ChangeType(arg, p);
        }
    }
}
