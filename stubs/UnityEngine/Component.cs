// Stand-in for UnityEngine.Component and UnityEngine.Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A component forwards every lookup to the GameObject held in _gameObject. Destroying one
    /// first passes a MonoBehaviour through _SendDestroy and then takes it off its GameObject's
    /// list.
    /// </summary>
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type a_type) => _gameObject.GetComponent(a_type);
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool a_includeInactive) => _gameObject.GetComponentInChildren<T>(a_includeInactive);
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool a_includeInactive) => _gameObject.GetComponentsInChildren<T>(a_includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool a_includeInactive) => _gameObject.GetComponentInParent<T>(a_includeInactive);

        internal void _DestroyComponent()
        {
            if (_destroyed) return;
            if (this is MonoBehaviour mb) mb._SendDestroy();
            _destroyed = true;
            _gameObject?._components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb) mb._Refresh();
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject._Live;
    }
}
