// Stand-in for Unity's Input: the host holds buttons, keys, axes and mouse buttons; each frame
// compares them with the last frame to give the Down and Up states.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, A, D, E, S, Escape }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), now = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }

        public static void SetButton(string name, bool down) => Hold("button:" + name, down);
        public static void SetKey(KeyCode key, bool down) => Hold("key:" + key, down);
        public static void SetMouseButton(int button, bool down) => Hold("mouse:" + button, down);
        public static void SetAxis(string name, float value) => axes[name] = value;

        static void Hold(string id, bool down)
        {
            if (down) held.Add(id); else held.Remove(id);
        }

        internal static void BeginFrame()
        {
            last.Clear(); last.UnionWith(now);
            now.Clear(); now.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear(); last.Clear(); now.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        static bool Down(string id) => now.Contains(id) && !last.Contains(id);
        static bool Up(string id) => !now.Contains(id) && last.Contains(id);

        public static bool GetButton(string name) => now.Contains("button:" + name);
        public static bool GetButtonDown(string name) => Down("button:" + name);
        public static bool GetButtonUp(string name) => Up("button:" + name);
        public static bool GetKey(KeyCode key) => now.Contains("key:" + key);
        public static bool GetKeyDown(KeyCode key) => Down("key:" + key);
        public static bool GetMouseButton(int button) => now.Contains("mouse:" + button);
        public static bool GetMouseButtonDown(int button) => Down("mouse:" + button);
        /// <summary>
        /// An axis never set gives 0 here, unlike Unity, which throws for an axis not defined in
        /// its input settings; the value comes back exactly as set, without the smoothing Unity's
        /// GetAxis applies, so GetAxisRaw below returns the same.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
    }
}
