// Stands in for the analytics service (UnityEngine.Analytics.Analytics): each custom event is
// printed as "[analytics] name {key: value, ...}".
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string _customEventName, IDictionary<string, object> _eventData)
        {
            List<string> pairs = new List<string>();
            if (_eventData != null)
            {
                foreach (KeyValuePair<string, object> p in _eventData)
                {
                    pairs.Add(p.Key + ": " + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            Console.WriteLine("[analytics] " + _customEventName + " {" + string.Join(", ", pairs) + "}");
        }
    }
}
