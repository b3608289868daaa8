// Stand-in for the Unity player's message dispatch: calls a script's Awake, Update, SendMessage targets and the like by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name taking the given number of arguments (or, for one, also none).</summary>
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (_cache.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            _cache[key] = found;
            return found;
        }

        /// <summary>Calls a message on a component; an exception is logged as Unity does and the frame goes on.</summary>
        internal static object Invoke(Component target, string name, object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null)
                return null;
            return Call(target, m, args);
        }

        internal static object Call(Component target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator))
                    return mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Host.ReportException(ex.InnerException ?? ex);
            }
            catch (ArgumentException ex)
            {
                Host.ReportException(ex);
            }
            return null;
        }

        /// <summary>SendMessage to one component: a method with one parameter gets the value, one without gets nothing.</summary>
        internal static bool Send(Component target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, 1);
            if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Call(target, m, new[] { value });
                return true;
            }
            m = Find(target.GetType(), name, 0);
            if (m == null)
                return false;
            Call(target, m, Array.Empty<object>());
            return true;
        }

        internal static bool Has(Component target, string name)
        {
            return Find(target.GetType(), name, 0) != null;
        }
    }
}
