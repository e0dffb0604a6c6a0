// Stand-in for UnityEngine.MonoBehaviour (messages by reflection, coroutines), ScriptableObject and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _onEnabled, _started, _wasLive;

        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo _Message(Type a_type, string a_name)
        {
            if (s_messages.TryGetValue((a_type, a_name), out MethodInfo m)) return m;
            for (Type t = a_type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(a_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            s_messages[(a_type, a_name)] = m;
            return m;
        }

        /// <summary>Calls a message if the class has it; exceptions are logged and swallowed.</summary>
        internal void _Send(string a_name)
        {
            MethodInfo m = _Message(GetType(), a_name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (r is IEnumerator e && !_destroyed) StartCoroutine(e);
            }
            catch (Exception ex) { Debug._Exception(ex); }
        }

        internal void _Refresh()
        {
            if (_destroyed || _gameObject == null) return;
            bool live = _gameObject._Live;
            if (live && !_awoken)
            {
                _awoken = true;
                _Send("Awake");
                if (_destroyed) return;
                live = _gameObject._Live;
            }
            if (_wasLive && !live) StopAllCoroutines();
            _wasLive = live;
            bool on = live && _enabled;
            if (on && !_onEnabled)
            {
                _onEnabled = true;
                _Send("OnEnable");
            }
            else if (!on && _onEnabled)
            {
                _onEnabled = false;
                _Send("OnDisable");
            }
        }

        internal void _SendDestroy()
        {
            if (_destroyed) return;
            StopAllCoroutines();
            if (_onEnabled) { _onEnabled = false; _Send("OnDisable"); }
            if (_awoken) _Send("OnDestroy");
            StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator a_routine)
        {
            if (a_routine == null) return null;
            if (_gameObject == null || !_gameObject._Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, a_routine);
            EngineLoop.s_coroutines.Add(co);
            co._Step();
            return co;
        }

        public void StopCoroutine(Coroutine a_routine)
        {
            if (a_routine != null) a_routine._Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineLoop.s_coroutines.ToArray())
                if (co._owner == (object)this) co._Stop();
        }

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>
        /// Only constructs the instance here, while Unity's CreateInstance also sends Awake and
        /// OnEnable to the new object.
        /// </summary>
        public static ScriptableObject CreateInstance(Type a_type) => (ScriptableObject)Activator.CreateInstance(a_type, true);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float a_seconds) { _seconds = a_seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested ones yielded directly) and what it waits on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Routine }

        internal readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal Wait _wait;
        int _frame;
        float _until;
        Coroutine _inner;

        internal Coroutine(MonoBehaviour a_owner, IEnumerator a_routine)
        {
            _owner = a_owner;
            _stack.Push(a_routine);
        }

        internal void _Stop()
        {
            _done = true;
            EngineLoop.s_coroutines.Remove(this);
        }

        /// <summary>Whether the coroutine resumes in this phase of the current frame.</summary>
        internal bool _Ready(Wait a_phase)
        {
            if (_done) return false;
            switch (_wait)
            {
                case Wait.Frame: return a_phase == Wait.Frame && EngineLoop.s_frame > _frame;
                case Wait.Seconds: return a_phase == Wait.Frame && EngineLoop.s_frame > _frame && Time.time >= _until - 1e-5f;
                case Wait.EndOfFrame: return a_phase == Wait.EndOfFrame && EngineLoop.s_frame >= _frame;
                case Wait.Fixed: return a_phase == Wait.Fixed && EngineLoop.s_frame > _frame;
                case Wait.Routine: return a_phase == Wait.Frame && _inner._done;
            }
            return false;
        }

        internal void _Step()
        {
            while (!_done)
            {
                if (_owner._destroyed || !_owner._gameObject._Live) { _Stop(); return; }
                IEnumerator top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug._Exception(ex);
                    _Stop();
                    return;
                }
                if (_done) return;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) { _Stop(); return; }
                    continue;
                }
                object y = top.Current;
                _frame = EngineLoop.s_frame;
                switch (y)
                {
                    case WaitForSeconds w:
                        _wait = Wait.Seconds;
                        _until = Time.time + w._seconds;
                        return;
                    case WaitForEndOfFrame _:
                        _wait = Wait.EndOfFrame;
                        if (!EngineLoop.s_inFrame || EngineLoop.s_phase >= EngineLoop.Phase.EndOfFrame) _frame++;
                        return;
                    case WaitForFixedUpdate _:
                        _wait = Wait.Fixed;
                        return;
                    case Coroutine c:
                        if (c._done) continue;
                        _wait = Wait.Routine;
                        _inner = c;
                        return;
                    case IEnumerator nested:
                        _stack.Push(nested);
                        continue;
                    default:
                        _wait = Wait.Frame;
                        return;
                }
            }
        }
    }
}
