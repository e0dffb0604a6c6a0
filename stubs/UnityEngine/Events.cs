// Stand-in for UnityEngine.Events: UnityAction and UnityEvent with 0, 1 or 2 arguments.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners are plain delegates, called in the order they were added from a copy of the list.
    /// There are no persistent listeners set in the inspector, unlike Unity.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a_arg0);
    public delegate void UnityAction<T0, T1>(T0 a_arg0, T1 a_arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> _calls = new List<Delegate>();

        public void RemoveAllListeners() => _calls.Clear();

        internal void _Add(Delegate a_call) { if (a_call != null) _calls.Add(a_call); }
        internal void _Remove(Delegate a_call) { int i = _calls.LastIndexOf(a_call); if (i >= 0) _calls.RemoveAt(i); }

        /// <summary>A copy for Instantiate, each listener passed through the remap.</summary>
        internal UnityEventBase _Clone(Func<Delegate, Delegate> a_remap)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e._calls = _calls.ConvertAll(d => a_remap(d));
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a_call) => _Add(a_call);
        public void RemoveListener(UnityAction a_call) => _Remove(a_call);
        public void Invoke() { foreach (Delegate d in _calls.ToArray()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a_call) => _Add(a_call);
        public void RemoveListener(UnityAction<T0> a_call) => _Remove(a_call);
        public void Invoke(T0 a_arg0) { foreach (Delegate d in _calls.ToArray()) ((UnityAction<T0>)d)(a_arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> a_call) => _Add(a_call);
        public void RemoveListener(UnityAction<T0, T1> a_call) => _Remove(a_call);
        public void Invoke(T0 a_arg0, T1 a_arg1) { foreach (Delegate d in _calls.ToArray()) ((UnityAction<T0, T1>)d)(a_arg0, a_arg1); }
    }
}
