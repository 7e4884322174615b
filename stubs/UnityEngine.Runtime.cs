// Stand-in for Unity's runtime services: Time, Screen, Application, Debug, Resources, Input
// (touches and the mouse, fed by UnityStandIn.Engine) and LayerMask.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Engine.s_Time; } }
        /// <summary>
        /// Same clock as time in this stub; in Unity realtimeSinceStartup is real elapsed time and
        /// ignores timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Engine.s_Time; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return (int)Engine.s_Frame; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here; Unity gives the real screen or window size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static bool isPlaying { get { return Engine.s_Playing; } }
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host; Unity reports the platform it runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Only reported here, so the run goes on; Unity's player quits, and only the editor
        /// ignores Quit.
        /// </summary>
        public static void Quit() { Engine.Report("Application.Quit"); }
        public static void OpenURL(string url) { Engine.Report("Application.OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Report("log: " + message); }
        public static void LogWarning(object message) { Engine.Report("warning: " + message); }
        public static void LogError(object message) { Engine.Report("error: " + message); }
        public static void LogException(Exception exception)
        {
            Engine.Exceptions.Add(exception);
            Engine.Report("exception: " + exception);
        }
    }

    public static class Resources
    {
        /// <summary>Every live object of the type, inactive ones included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.s_GameObjects.ToArray())
            {
                if (go.m_Destroyed) continue;
                if (go is T g) list.Add(g);
                foreach (Component c in go.m_Components) if (!c.m_Destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }
        public static void UnloadUnusedAssets() { }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { value = mask }; }
        public static int NameToLayer(string layerName) { return s_Layers.TryGetValue(layerName, out int l) ? l : -1; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
        /// <summary>Stand-in only: a layer of the project's settings (Unity keeps them in its tag manager).</summary>
        public static void DefineLayer(string layerName, int layer) { s_Layers[layerName] = layer; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// One finger and the left mouse button. Engine queues presses, moves and releases; each frame
    /// applies one of them. With simulateMouseWithTouches the finger is also reported as the mouse.
    /// </summary>
    public static class Input
    {
        internal enum Op { TouchDown, TouchMove, TouchUp, MouseDown, MouseMove, MouseUp }
        internal static readonly Queue<(Op op, Vector2 pos)> s_Queue = new Queue<(Op, Vector2)>();

        static bool s_Finger;
        static Touch s_Touch;
        static Touch[] s_Touches = new Touch[0];
        static bool s_MouseHeld, s_MouseDown, s_MouseUp;
        static Vector2 s_MousePos;

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        static bool Simulated(params TouchPhase[] phases)
        { return simulateMouseWithTouches && s_Finger && Array.IndexOf(phases, s_Touch.phase) >= 0; }
        public static Vector3 mousePosition { get { return simulateMouseWithTouches && s_Finger ? s_Touch.position : s_MousePos; } }
        /// <summary>
        /// Only button 0 exists here, so other buttons are always false, while Unity reports them
        /// too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && (s_MouseDown || Simulated(TouchPhase.Began)); }
        public static bool GetMouseButton(int button)
        { return button == 0 && (s_MouseHeld || Simulated(TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary)); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && (s_MouseUp || Simulated(TouchPhase.Ended, TouchPhase.Canceled)); }

        internal static void Reset()
        {
            s_Queue.Clear(); s_Finger = false; s_Touches = new Touch[0];
            s_MouseHeld = s_MouseDown = s_MouseUp = false;
        }

        internal static void BeginFrame()
        {
            s_MouseDown = s_MouseUp = false;
            Touch t = s_Touch;
            t.deltaPosition = Vector2.zero;
            t.deltaTime = Time.deltaTime;
            if (s_Finger) t.phase = TouchPhase.Stationary;
            if (s_Queue.Count > 0)
            {
                var (op, pos) = s_Queue.Dequeue();
                switch (op)
                {
                    case Op.TouchDown:
                        s_Finger = true;
                        t = new Touch { position = pos, rawPosition = pos, tapCount = 1, phase = TouchPhase.Began, deltaTime = Time.deltaTime };
                        break;
                    case Op.TouchMove:
                        if (s_Finger) { t.deltaPosition = pos - t.position; t.position = pos; t.phase = TouchPhase.Moved; }
                        break;
                    case Op.TouchUp:
                        if (s_Finger) t.phase = TouchPhase.Ended;
                        break;
                    case Op.MouseDown: s_MouseHeld = s_MouseDown = true; s_MousePos = pos; break;
                    case Op.MouseMove: s_MousePos = pos; break;
                    case Op.MouseUp: s_MouseHeld = false; s_MouseUp = true; break;
                }
            }
            s_Touch = t;
            s_Touches = s_Finger ? new[] { t } : new Touch[0];
        }

        internal static void EndFrame()
        {
            if (s_Finger && (s_Touch.phase == TouchPhase.Ended || s_Touch.phase == TouchPhase.Canceled)) s_Finger = false;
        }
    }
}
