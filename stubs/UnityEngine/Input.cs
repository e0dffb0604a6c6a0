// Stand-in for Unity's Input (one touch that is also the mouse), Touch, TouchPhase, Time and Screen.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool s_touching;
        static Touch s_touch;
        static Vector3 s_mouse;

        public static int touchCount => s_touching ? 1 : 0;
        public static Touch GetTouch(int a_index) => s_touch;
        public static Vector3 mousePosition => s_mouse;
        public static bool GetMouseButtonDown(int a_button) => a_button == 0 && s_touching && s_touch.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int a_button) => a_button == 0 && s_touching && s_touch.phase == TouchPhase.Ended;

        /// <summary>The touch (and mouse) seen by the next frames, until changed or cleared.</summary>
        public static void SetTouch(Vector2 a_position, TouchPhase a_phase)
        {
            s_touching = true;
            s_touch = new Touch { position = a_position, phase = a_phase };
            s_mouse = new Vector3(a_position.x, a_position.y, 0);
        }

        /// <summary>No touch any more; the last position stays readable, as the mouse's does.</summary>
        public static void ClearTouch() { s_touching = false; }

        internal static void _Reset() { s_touching = false; s_touch = default(Touch); s_mouse = Vector3.zero; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 1f / 60f;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
