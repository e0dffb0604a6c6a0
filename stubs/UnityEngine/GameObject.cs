// Stand-in for UnityEngine.GameObject: components, activation, scene membership, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isPrefab;

        /// <summary>
        /// No range check here, while Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag set is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string a_name, params Type[] a_components)
        {
            _name = a_name;
            Type tt = Array.Find(a_components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            _transform = (Transform)Activator.CreateInstance(tt, true);
            _Attach(_transform);
            EngineLoop.s_objects.Add(this);
            foreach (Type t in a_components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        /// <summary>In the scene (not under a prefab) and active.</summary>
        internal bool _Live => !_destroyed && activeInHierarchy && InScene;

        internal bool InScene
        {
            get
            {
                Transform t = _transform;
                while (t._parent != null) t = t._parent;
                return !t.gameObject._isPrefab && !t.gameObject._destroyed;
            }
        }

        public void SetActive(bool a_value)
        {
            if (_activeSelf == a_value) return;
            _activeSelf = a_value;
            _RefreshTree();
        }

        /// <summary>Sends Awake/OnEnable/OnDisable where the live state changed, parent first.</summary>
        internal void _RefreshTree()
        {
            if (_destroyed) return;
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb) mb._Refresh();
            foreach (Transform child in _transform._children.ToArray())
                child.gameObject._RefreshTree();
        }

        internal void _Attach(Component a_c)
        {
            a_c._gameObject = this;
            _components.Add(a_c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type a_type)
        {
            foreach (RequireComponent rc in a_type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (typeof(Transform).IsAssignableFrom(a_type))
            {
                if (a_type.IsInstanceOfType(_transform)) return _transform;
                var nt = (Transform)Activator.CreateInstance(a_type, true);
                nt._gameObject = this;
                nt._TakeOver(_transform);
                _components[_components.IndexOf(_transform)] = nt;
                _transform._destroyed = true;
                _transform = nt;
                return nt;
            }
            var c = (Component)Activator.CreateInstance(a_type, true);
            _Attach(c);
            if (c is MonoBehaviour mb) mb._Refresh();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T t && !c._destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type a_type)
        {
            foreach (Component c in _components)
                if (a_type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool a_includeInactive)
        {
            if (!a_includeInactive && !activeInHierarchy) return default(T);
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in _transform._children)
            {
                t = child.gameObject.GetComponentInChildren<T>(a_includeInactive);
                if (t != null) return t;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool a_includeInactive)
        {
            var l = new List<T>();
            CollectInChildren(l, a_includeInactive);
            return l.ToArray();
        }

        void CollectInChildren<T>(List<T> a_list, bool a_includeInactive)
        {
            if (!a_includeInactive && !activeInHierarchy) return;
            foreach (Component c in _components)
                if (c is T t && !c._destroyed) a_list.Add(t);
            foreach (Transform child in _transform._children)
                child.gameObject.CollectInChildren(a_list, a_includeInactive);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool a_includeInactive)
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (!a_includeInactive && !t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>An active scene object by name, or by path with '/'.</summary>
        public static GameObject Find(string a_name)
        {
            bool absolute = a_name.StartsWith("/");
            string[] parts = a_name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.s_objects)
            {
                if (go._destroyed || go._name != parts[parts.Length - 1] || !go._Live) continue;
                Transform t = go._transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t._parent;
                    ok = t != null && t.gameObject._name == parts[i];
                }
                if (ok && absolute && t._parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        /// <summary>OnDisable/OnDestroy on the whole tree, then removal.</summary>
        internal void _DestroyTree(bool a_detach)
        {
            if (_destroyed) return;
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb) mb._SendDestroy();
            foreach (Transform child in _transform._children.ToArray())
                child.gameObject._DestroyTree(false);
            if (a_detach && _transform._parent != null) _transform._parent._children.Remove(_transform);
            foreach (Component c in _components) c._destroyed = true;
            _destroyed = true;
            EngineLoop.s_objects.Remove(this);
        }
    }
}
