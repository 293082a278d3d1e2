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
        private static Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        public static MethodInfo Find(Type _type, string _name)
        {
            string key = _type.AssemblyQualifiedName + ":" + _name;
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
        public static void Call(MonoBehaviour _target, string _name, params object[] _args)
        {
            MethodInfo m = Find(_target.GetType(), _name);
            if (m == null || m.GetParameters().Length != _args.Length) return;
            try
            {
                object r = m.Invoke(_target, _args.Length == 0 ? null : _args);
                IEnumerator routine = r as IEnumerator;
                if (routine != null && _target.gameObject.activeInHierarchy) EngineDriver.StartCoroutine(_target, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        public static void CallMethod(MonoBehaviour _target, MethodInfo _method)
        {
            try
            {
                _method.Invoke(_target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
