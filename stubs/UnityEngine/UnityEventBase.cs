// Stands in for the engine's UnityEngine.Events.UnityEventBase: the listeners of an event; Instantiate's
// copy points listeners on copied objects at the copies.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        // Instantiate's copy: a listener on an object inside the copied tree calls the copy.
        internal object CopyRemapped(Dictionary<object, object> _map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners)
            {
                object target;
                if (d.Target != null && _map.TryGetValue(d.Target, out target)) copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), target, d.Method));
                else copy.listeners.Add(d);
            }
            return copy;
        }
    }
}
