// Stand-in for UnityEngine.Transform: parent chain, local and world position/rotation/scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition = Vector3.zero;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public int childCount => _children.Count;
        public Transform GetChild(int a_index) => _children[a_index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation; Unity derives lossyScale from the
        /// world matrix, so under a rotated parent with non-uniform scale the two differ.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        internal void _SetWorldScale(Vector3 a_scale)
        {
            Vector3 p = _parent == null ? Vector3.one : _parent.lossyScale;
            _localScale = new Vector3(Div(a_scale.x, p.x), Div(a_scale.y, p.y), Div(a_scale.z, p.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;


        public Vector3 TransformPoint(Vector3 a_point) => position + rotation * Vector3.Scale(lossyScale, a_point);

        public Vector3 InverseTransformPoint(Vector3 a_point)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (a_point - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }


        public void SetParent(Transform a_parent) => SetParent(a_parent, true);

        public void SetParent(Transform a_parent, bool a_worldPositionStays)
        {
            if (a_parent == _parent) return;
            for (Transform t = a_parent; t != null; t = t._parent)
                if (t == this) { Debug.LogError("Cannot make a transform its own ancestor."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _SetParentRaw(a_parent);
            if (a_worldPositionStays)
            {
                position = pos;
                rotation = rot;
                _SetWorldScale(scale);
            }
            gameObject._RefreshTree();
        }

        internal void _SetParentRaw(Transform a_parent)
        {
            _parent?._children.Remove(this);
            _parent = a_parent;
            _parent?._children.Add(this);
        }


        /// <summary>A child by name or relative path, inactive ones included.</summary>
        public Transform Find(string a_path)
        {
            Transform t = this;
            foreach (string part in a_path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t._children)
                    if (c.gameObject._name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform a_parent)
        {
            for (Transform t = this; t != null; t = t._parent)
                if (t == a_parent) return true;
            return false;
        }

        /// <summary>Takes the place of another transform (AddComponent of a Transform subclass).</summary>
        internal void _TakeOver(Transform a_old)
        {
            _localPosition = a_old._localPosition;
            _localRotation = a_old._localRotation;
            _localScale = a_old._localScale;
            _parent = a_old._parent;
            if (_parent != null) _parent._children[_parent._children.IndexOf(a_old)] = this;
            _children.AddRange(a_old._children);
            foreach (Transform c in _children) c._parent = this;
            a_old._children.Clear();
        }
    }

}
