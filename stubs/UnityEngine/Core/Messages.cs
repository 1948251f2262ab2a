// Stand-in for UnityEngine (Unity engine): the message dispatch (methods found by name, private and inherited too).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] methods)) return methods;
            List<MethodInfo> found = new List<MethodInfo>();
            for (Type t = type; t is not null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) found.Add(m);
                }
            }
            methods = found.ToArray();
            cache[(type, name)] = methods;
            return methods;
        }

        internal static bool Has(object target, string name)
        {
            return Find(target.GetType(), name).Length > 0;
        }

        // A coroutine it returns is started on the behaviour.
        internal static bool Send(object target, string name, object arg)
        {
            MethodInfo method = Pick(Find(target.GetType(), name), arg);
            if (method is null) return false;
            object result = Invoke(target, method, arg);
            if (result is IEnumerator routine && target is MonoBehaviour mb) Scheduler.Start(mb, routine, name);
            return true;
        }

        internal static object Call(object target, string name, object arg)
        {
            MethodInfo method = Pick(Find(target.GetType(), name), arg);
            if (method is null)
            {
                Debug.LogError("No method " + target.GetType().Name + "." + name + " to call.");
                return null;
            }
            return Invoke(target, method, arg);
        }

        // With a value, a method taking it is preferred; without, a parameterless one.
        private static MethodInfo Pick(MethodInfo[] methods, object arg)
        {
            MethodInfo parameterless = Array.Find(methods, m => m.GetParameters().Length == 0);
            MethodInfo taking = Array.Find(methods, m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0], arg));
            return arg == null ? parameterless ?? taking : taking ?? parameterless;
        }

        private static bool Accepts(ParameterInfo parameter, object arg)
        {
            if (arg == null) return !parameter.ParameterType.IsValueType || parameter.HasDefaultValue;
            return parameter.ParameterType.IsInstanceOfType(arg);
        }

        private static object Invoke(object target, MethodInfo method, object arg)
        {
            try
            {
                if (method.GetParameters().Length == 0) return method.Invoke(target, null);
                ParameterInfo parameter = method.GetParameters()[0];
                if (arg == null && parameter.HasDefaultValue) arg = parameter.DefaultValue;
                return method.Invoke(target, new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
