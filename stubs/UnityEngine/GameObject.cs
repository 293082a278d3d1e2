// Stands in for the engine's UnityEngine.GameObject: a named node holding a Transform and
// components, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name)
        {
            name = _name;
            EngineDriver.Register(this);
            Transform t = new Transform();
            t.AttachTo(this);
            components.Add(t);
        }

        // For Instantiate: an inactive object with the given transform.
        internal GameObject(string _name, Transform _transform)
        {
            name = _name;
            active = false;
            EngineDriver.Register(this);
            _transform.AttachTo(this);
            components.Add(_transform);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                Transform p = transform.parentTransform;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool _value)
        {
            if (active == _value) return;
            active = _value;
            EngineDriver.RefreshTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type _type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && _type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>
        /// Includes components on inactive objects, unlike Unity's default, which skips them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            Transform t = transform;
            while (t != null)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
                t = t.parentTransform;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            foreach (object a in _type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)a;
                foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req != null && GetComponent(req) == null) AddComponent(req);
                }
            }
            if (_type == typeof(RectTransform) || _type == typeof(Transform))
            {
                if (_type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            // No DisallowMultipleComponent check is made, so a second copy gets added where Unity
            // would refuse it.
            Component c = (Component)Activator.CreateInstance(_type, true);
            ObjectCloner.InitSerializedFields(c);
            c.AttachTo(this);
            components.Add(c);
            EngineDriver.Added(c);
            return c;
        }
    }
}
