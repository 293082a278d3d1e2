// Stands in for the engine's UnityEngine.Transform: position, rotation and scale in a hierarchy
// of ordered children; world values are composed from the parents'.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        // Product of the scales up the hierarchy (rotation skew is ignored).
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 TransformPoint(Vector3 _local)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, _local);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 _world)
        {
            Vector3 p = parentTransform == null ? _world : parentTransform.InverseTransformPoint(_world);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        private static float Div(float _a, float _b)
        {
            return _b == 0f ? 0f : _a / _b;
        }

        public void SetParent(Transform _parent)
        {
            SetParent(_parent, true);
        }

        public void SetParent(Transform _parent, bool _worldPositionStays)
        {
            if (_parent == parentTransform) return;
            for (Transform t = _parent; t != null; t = t.parentTransform)
            {
                if (t == this) return;
            }
            Vector3 wPos = position;
            Quaternion wRot = rotation;
            Vector3 wScale = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = _parent;
            if (_parent != null) _parent.children.Add(this);
            if (_worldPositionStays)
            {
                position = wPos;
                rotation = wRot;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                localScl = new Vector3(Div(wScale.x, ps.x), Div(wScale.y, ps.y), Div(wScale.z, ps.z));
            }
            EngineDriver.RefreshTree(gameObject);
        }

        public Transform GetChild(int _index)
        {
            if (_index < 0 || _index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[_index];
        }

        /// <summary>Finds a child by name, or a descendant by a "a/b" path.</summary>
        public Transform Find(string _path)
        {
            Transform t = this;
            foreach (string part in _path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int _index)
        {
            // A transform with no parent keeps its place here, while Unity moves it among the
            // scene's root objects.
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(_index, list.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // Puts another transform (a RectTransform) in this one's place, keeping the hierarchy.
        internal void ReplaceWith(Transform _other)
        {
            _other.parentTransform = parentTransform;
            _other.children = children;
            _other.localPos = localPos;
            _other.localRot = localRot;
            _other.localScl = localScl;
            foreach (Transform c in children) c.parentTransform = _other;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = _other;
            _other.AttachTo(owner);
            owner.components[0] = _other;
            children = new List<Transform>();
            parentTransform = null;
            destroyed = true;
        }

        internal virtual void CopyFrom(Transform _other)
        {
            localPos = _other.localPos;
            localRot = _other.localRot;
            localScl = _other.localScl;
        }
    }
}
