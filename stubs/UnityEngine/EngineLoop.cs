// Stand-in for Unity's player loop: the scene's objects, prefabs, frames, deferred destroys, and the reset for tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs a scene frame by frame, recording the current phase in s_phase, and Reset tears down
    /// the scene and the other static state between tests.
    /// </summary>
    public static class EngineLoop
    {
        internal enum Phase { Fixed, Start, Update, Coroutines, Late, GUI, EndOfFrame, After }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_toDestroy = new List<Object>();
        internal static int s_frame;
        internal static bool s_inFrame;
        internal static Phase s_phase;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        /// <summary>True when no tween runs and no coroutine waits on WaitForSeconds.</summary>
        public static bool Settled
        {
            get
            {
                if (DG.Tweening.DOTween._Running) return false;
                foreach (Coroutine co in s_coroutines)
                    if (!co._done && co._wait == Coroutine.Wait.Seconds) return false;
                return true;
            }
        }

        /// <summary>A GameObject outside the scene: it and what is under it never wake up until Instantiated.</summary>
        public static GameObject NewPrefab(string a_name)
        {
            return new GameObject(a_name) { _isPrefab = true };
        }

        /// <summary>The live root GameObjects of the scene.</summary>
        public static List<GameObject> Roots()
        {
            return s_objects.FindAll(go => !go._destroyed && !go._isPrefab && go._transform._parent == null);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go._destroyed || !go._Live) continue;
                foreach (Component c in go._components)
                    if (c is MonoBehaviour mb && mb._enabled && !mb._destroyed) l.Add(mb);
            }
            return l;
        }

        static bool On(MonoBehaviour a_mb) => !a_mb._destroyed && a_mb._enabled && a_mb._gameObject._Live;

        static void Routines(Coroutine.Wait a_wait)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
                if (co._Ready(a_wait)) co._Step();
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, OnGUI, end of frame, tweens, destroys; then time moves 1/60 s.</summary>
        public static void Frame()
        {
            s_frame++;
            s_inFrame = true;
            try
            {
                s_phase = Phase.Fixed;
                // FixedUpdate is never sent here. This phase only resumes coroutines that wait for
                // a fixed step, once per frame, whereas Unity may run zero or several fixed steps
                // in a frame.
                Routines(Coroutine.Wait.Fixed);
                s_phase = Phase.Start;
                foreach (MonoBehaviour mb in Behaviours())
                    if (!mb._started && On(mb)) { mb._started = true; mb._Send("Start"); }
                s_phase = Phase.Update;
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb._started && On(mb)) mb._Send("Update");
                s_phase = Phase.Coroutines;
                Routines(Coroutine.Wait.Frame);
                s_phase = Phase.Late;
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb._started && On(mb)) mb._Send("LateUpdate");
                s_phase = Phase.GUI;
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb._started && On(mb)) mb._Send("OnGUI");
                s_phase = Phase.EndOfFrame;
                Routines(Coroutine.Wait.EndOfFrame);
                s_phase = Phase.After;
                // Tweens advance here, after end-of-frame coroutines and before destroys, by the
                // same deltaTime as the frame, whereas DOTween updates its tweens from its own
                // Update.
                try { DG.Tweening.DOTween._Step(Time.deltaTime); }
                catch (Exception ex) { Debug._Exception(ex); }
                FlushDestroys();
            }
            finally
            {
                Time.time += Time.deltaTime;
                s_inFrame = false;
            }
        }

        static void FlushDestroys()
        {
            while (s_toDestroy.Count > 0)
            {
                Object[] list = s_toDestroy.ToArray();
                s_toDestroy.Clear();
                foreach (Object o in list) Object.DestroyImmediate(o);
            }
        }

        /// <summary>Empties the scene (OnDisable/OnDestroy sent) and prefabs, tweens, coroutines, time, input, prefs, errors.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go._destroyed && go._transform._parent == null) go._DestroyTree(true);
            s_objects.Clear();
            s_coroutines.Clear();
            s_toDestroy.Clear();
            DG.Tweening.DOTween._Clear();
            s_frame = 0;
            s_inFrame = false;
            Time.time = 0;
            Input._Reset();
            PlayerPrefs._Reset();
            quitRequested = false;
            Purchasing.StoreStandIn.Reset();
            GUILayout.Reset();
            Debug.errors.Clear();
        }
    }
}
