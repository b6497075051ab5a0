// Stand-in for the Unity engine (UnityEngine): the frame loop, time, coroutines, input, screen,
// platform and log; not the real engine. Engine.RunFrame/Reset are the host's and the tests' hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_routines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> s_starts = new List<MonoBehaviour>();
        // Counts coroutine passes; a routine resumes only in a pass begun after its yield.
        internal static int s_phase;

        // One frame: the clock advances, due Starts run, then due coroutines, then those waiting
        // for the end of the frame.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.timeAsDouble += deltaTime;
            Time.frameCount++;
            MonoBehaviour[] starts = s_starts.ToArray();
            s_starts.Clear();
            foreach (MonoBehaviour m in starts)
            {
                if (m.m_on && !m.m_started)
                {
                    m.m_started = true;
                    m.Call("Start");
                }
            }
            RunPass(false);
            RunPass(true);
        }

        private static void RunPass(bool endOfFrame)
        {
            s_phase++;
            foreach (Coroutine c in s_routines.ToArray())
            {
                if (!c.m_done && c.m_after < s_phase && c.Due(endOfFrame))
                {
                    c.Step();
                }
            }
            s_routines.RemoveAll(c => c.m_done);
        }

        // Destroys every scene root and puts time, coroutines, input, platform and screen back.
        public static void Reset()
        {
            foreach (GameObject go in s_roots.ToArray())
            {
                Object.Destroy(go);
            }
            s_roots.Clear();
            s_routines.Clear();
            s_starts.Clear();
            Time.deltaTime = 0;
            Time.timeAsDouble = 0;
            Time.frameCount = 0;
            Input.mousePosition = Vector3.zero;
            Input.SetTouches();
            for (int i = 0; i < 3; i++)
            {
                Input.SetMouseButton(i, false);
            }
            Application.platform = RuntimePlatform.LinuxPlayer;
            Screen.width = 1280;
            Screen.height = 720;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static double timeAsDouble { get; internal set; }
        public static float time => (float)timeAsDouble;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal object m_wait;
        internal double m_until;
        internal int m_after;
        internal bool m_done;

        internal bool Due(bool endOfFrame)
        {
            if (m_wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (m_wait is WaitForSeconds)
            {
                // A hair of slack so float rounding of frame lengths does not cost a frame.
                return Time.timeAsDouble >= m_until - 1e-5;
            }
            // A yielded IEnumerator is not run as a nested routine here, unlike Unity. Like null
            // or any other value, it just resumes in the next frame's pass.
            return !(m_wait is Coroutine c) || c.m_done;
        }

        internal void Step()
        {
            bool more;
            // The coroutine ends, as in Unity, but here the exception leaves through RunFrame or
            // StartCoroutine instead of being only logged.
            try
            {
                more = m_routine.MoveNext();
            }
            catch
            {
                m_done = true;
                throw;
            }
            if (!more)
            {
                m_done = true;
                return;
            }
            m_wait = m_routine.Current;
            m_after = Engine.s_phase;
            if (m_wait is WaitForSeconds w)
            {
                m_until = Time.timeAsDouble + w.m_seconds;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    // Input state that the host or a test sets.
    public static class Input
    {
        private static readonly bool[] s_buttons = new bool[3];
        private static Touch[] s_touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount => s_touches.Length;

        public static bool GetMouseButton(int button) => s_buttons[button];
        public static void SetMouseButton(int button, bool down) => s_buttons[button] = down;
        public static Touch GetTouch(int index) => s_touches[index];
        public static void SetTouches(params Touch[] touches) => s_touches = touches;
    }

    public static class Screen
    {
        /// <summary>
        /// These can be set here, while in Unity Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer,
        LinuxEditor
    }

    public static class Application
    {
        /// <summary>
        /// This can be set here, while Unity's Application.platform is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isEditor => platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor ||
            platform == RuntimePlatform.LinuxEditor;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
