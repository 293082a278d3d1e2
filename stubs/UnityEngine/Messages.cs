// Part of the engine stand-in: finds and calls a script's message methods (Awake, Start, Update,
// ...) by name, as the engine does, whatever their access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type _type, string _name)
        {
            (Type, string) key = (_type, _name);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = _type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == _name && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        /// <summary>Calls the message if the script has it; an exception is logged, as the engine does.</summary>
        public static void Call(MonoBehaviour _target, string _name)
        {
            MethodInfo m = Find(_target.GetType(), _name);
            if (m == null || m.GetParameters().Length != 0) return;
            IEnumerator routine = CallMethod(_target, m) as IEnumerator;
            if (routine != null && _target.gameObject.activeInHierarchy) EngineDriver.StartCoroutine(_target, routine);
        }

        /// <summary>Calls the method without arguments and gives what it returned; an exception is logged and gives null.</summary>
        public static object CallMethod(MonoBehaviour _target, MethodInfo _method)
        {
            try
            {
                return _method.Invoke(_target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
