// Stands in for the engine's UnityEngine.Component: a part attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        internal virtual void AttachTo(GameObject _go)
        {
            owner = _go;
        }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : ""; }
            set { if (owner != null) owner.name = value; }
        }

        public bool CompareTag(string _tag) { return owner.tag == _tag; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type _type) { return owner.GetComponent(_type); }
        public bool TryGetComponent<T>(out T _component) { return owner.TryGetComponent<T>(out _component); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool _includeInactive) { return owner.GetComponentInChildren<T>(_includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool _includeInactive) { return owner.GetComponentsInChildren<T>(_includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }
}
