// Stands in for the engine's UnityEngine.Object: base of every engine object, with the engine's
// "destroyed equals null" comparison, Instantiate (deep copy) and Destroy.
using System;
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
            return (T)ObjectCloner.Clone(_original);
        }

        /// <summary>Removes the object at the end of the frame (at once outside a frame), or after _t seconds.</summary>
        public static void Destroy(Object _obj, float _t = 0f)
        {
            if (ReferenceEquals(_obj, null)) return;
            EngineDriver.ScheduleDestroy(_obj, _t);
        }
    }
}
