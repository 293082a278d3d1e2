// Stands in for the engine's UnityEngine.Object: base of every engine object, with the engine's
// "destroyed equals null" comparison, Instantiate (deep copy) and Destroy.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        // Instantiate's copy of an object that is not a GameObject or component.
        internal virtual Object CloneSelf()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static implicit operator bool(Object _o)
        {
            return !ReferenceEquals(_o, null) && !_o.destroyed;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = ReferenceEquals(_a, null) || _a.destroyed;
            bool bNull = ReferenceEquals(_b, null) || _b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        public override bool Equals(object _other)
        {
            if (_other == null) return destroyed;
            Object o = _other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T _original) where T : Object
        {
            return (T)ObjectCloner.Clone(_original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T _original, Transform _parent) where T : Object
        {
            return (T)ObjectCloner.Clone(_original, _parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T _original, Transform _parent, bool _worldPositionStays) where T : Object
        {
            return (T)ObjectCloner.Clone(_original, _parent, _worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
        {
            return (T)ObjectCloner.Clone(_original, null, false, true, _position, _rotation);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation, Transform _parent) where T : Object
        {
            return (T)ObjectCloner.Clone(_original, _parent, false, true, _position, _rotation);
        }

        public static Object Instantiate(Object _original)
        {
            return ObjectCloner.Clone(_original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object _original, Transform _parent)
        {
            return ObjectCloner.Clone(_original, _parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
        {
            return ObjectCloner.Clone(_original, null, false, true, _position, _rotation);
        }

        /// <summary>Removes the object at the end of the frame (at once outside a frame), or after _t seconds.</summary>
        public static void Destroy(Object _obj, float _t = 0f)
        {
            if (ReferenceEquals(_obj, null)) return;
            EngineDriver.ScheduleDestroy(_obj, _t);
        }

        public static void DestroyImmediate(Object _obj)
        {
            if (ReferenceEquals(_obj, null)) return;
            EngineDriver.DestroyNow(_obj);
        }

        public static void DontDestroyOnLoad(Object _target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineDriver.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) found.Add(go as T);
                foreach (Component c in go.components.ToArray())
                {
                    T t = c as T;
                    if (t != null) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}
