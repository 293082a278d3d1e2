// Stands in for the engine's UnityEngine.Component: a part attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        internal virtual void AttachTo(GameObject _go)
        {
            owner = _go;
        }

        /// <summary>
        /// Still returns the owner after Destroy, where Unity throws MissingReferenceException.
        /// </summary>
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner != null ? owner.name : ""; }
            set { if (owner != null) owner.name = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }
}
