// Stands in for the engine's UnityEngine.Events.UnityEvent: listeners added with AddListener,
// run by Invoke.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction _call)
        {
            listeners.Add(_call);
        }

        public void RemoveListener(UnityAction _call)
        {
            listeners.Remove(_call);
        }

        public void Invoke()
        {
            foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> _call)
        {
            listeners.Add(_call);
        }

        public void RemoveListener(UnityAction<T0> _call)
        {
            listeners.Remove(_call);
        }

        public void Invoke(T0 _arg0)
        {
            foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(_arg0);
        }
    }
}
