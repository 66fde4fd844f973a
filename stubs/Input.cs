// Engine stand-in: a plain replacement for the engine's Input (what the host fed in for this
// frame), and for the touch joystick kit's TCKInput (axes the host feeds, bound callbacks).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6 }
    public enum TouchPhase { Moved }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> buttons = new HashSet<string>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Touch[] touches = new Touch[0];
        internal static bool mouse_down;
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// An axis name the host never fed gives 0 here. Unity throws an ArgumentException for an
        /// axis that is not set up in its input settings. GetButton below likewise gives false
        /// where Unity throws.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
        public static bool GetButton(string name) { return buttons.Contains(name); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Only button 0 can report a press here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse_down; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void EndFrame() { mouse_down = false; }
        internal static void Reset()
        {
            axes.Clear(); buttons.Clear(); keys.Clear(); touches = new Touch[0]; mouse_down = false;
            mousePosition = Vector3.zero;
        }
    }
}

namespace TouchControlsKit
{
    public enum ETouchPhase { NoTouch, Moved }

    public static class TCKInput
    {
        internal static Dictionary<string, UnityEngine.Vector2> axes = new Dictionary<string, UnityEngine.Vector2>();
        static Dictionary<string, List<Action<float, float, ETouchPhase>>> bound = new Dictionary<string, List<Action<float, float, ETouchPhase>>>();

        public static UnityEngine.Vector2 GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : UnityEngine.Vector2.zero; }
        public static void BindAxes(string axisName, Action<float, float, ETouchPhase> action)
        {
            if (!bound.TryGetValue(axisName, out var list)) bound[axisName] = list = new List<Action<float, float, ETouchPhase>>();
            list.Add(action);
        }
        public static void UnbindAxes(string axisName, Action<float, float, ETouchPhase> action)
        {
            if (bound.TryGetValue(axisName, out var list)) list.Remove(action);
        }

        // Calls each bound callback with its axis, once a frame.
        internal static void Dispatch()
        {
            foreach (var pair in bound)
            {
                var v = GetAxis(pair.Key);
                var phase = v.sqrMagnitude > 0 ? ETouchPhase.Moved : ETouchPhase.NoTouch;
                foreach (var a in pair.Value.ToArray())
                {
                    try { a(v.x, v.y, phase); }
                    catch (Exception ex) { UnityEngine.Engine.Report(ex); }
                }
            }
        }
        internal static void Reset() { axes.Clear(); bound.Clear(); }
    }
}
