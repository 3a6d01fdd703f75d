// Stands in for the Unity engine: UnityEngine.Input. The host sets the state of axes, buttons, keys,
// mouse and touches between frames; Input.NewFrame (called by the engine loop at the start of each
// frame) takes that state for the frame, so a change is seen as Down/Up in exactly one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // What the host set.
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 mouse;
        static Touch[] hostTouches = new Touch[0];
        static bool touchesSet;

        // What this frame and the previous frame see.
        static HashSet<string> buttonsNow = new HashSet<string>(), buttonsBefore = new HashSet<string>();
        static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static Dictionary<string, float> axesNow = new Dictionary<string, float>();
        static Vector3 mouseNow;
        static Touch[] touchesNow = new Touch[0];

        // The keys that also press Submit in Unity's default input manager.
        static readonly KeyCode[] submitKeys = { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space };

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
        public static void SetMousePosition(Vector3 position) { mouse = position; }
        public static void SetTouches(params Touch[] touches) { hostTouches = touches; touchesSet = true; }

        public static void Reset()
        {
            axes.Clear(); buttons.Clear(); keys.Clear();
            mouse = Vector3.zero; hostTouches = new Touch[0]; touchesSet = false;
            buttonsNow.Clear(); buttonsBefore.Clear(); keysNow.Clear(); keysBefore.Clear(); axesNow.Clear();
            mouseNow = Vector3.zero; touchesNow = new Touch[0];
        }

        internal static void NewFrame()
        {
            var b = buttonsBefore; buttonsBefore = buttonsNow; buttonsNow = b;
            var k = keysBefore; keysBefore = keysNow; keysNow = k;
            keysNow.Clear(); keysNow.UnionWith(keys);
            buttonsNow.Clear(); buttonsNow.UnionWith(buttons);
            foreach (var key in submitKeys)
                if (keys.Contains(key)) buttonsNow.Add("Submit");
            axesNow = new Dictionary<string, float>(axes);
            mouseNow = mouse;
            if (touchesSet)
            {
                touchesNow = (Touch[])hostTouches.Clone();
                touchesSet = false;
            }
            else
            {
                // A touch the host set earlier goes on: Began/Moved become Stationary, Ended/Canceled go away.
                var next = new List<Touch>();
                foreach (var t in touchesNow)
                {
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                    var s = t;
                    s.phase = TouchPhase.Stationary;
                    next.Add(s);
                }
                touchesNow = next.ToArray();
                hostTouches = touchesNow;
            }
        }

        public static float GetAxis(string axisName)
        {
            float v;
            if (axesNow.TryGetValue(axisName, out v) && v != 0f) return v;
            // The default input manager also moves Horizontal/Vertical with the arrow keys.
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
            return 0f;
        }

        public static bool GetButton(string buttonName) { return buttonsNow.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttonsNow.Contains(buttonName) && !buttonsBefore.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !buttonsNow.Contains(buttonName) && buttonsBefore.Contains(buttonName); }

        public static bool GetKey(KeyCode key) { return keysNow.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key) && !keysBefore.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keysNow.Contains(key) && keysBefore.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static Vector3 mousePosition { get { return mouseNow; } }

        public static int touchCount { get { return touchesNow.Length; } }
        public static Touch GetTouch(int index) { return touchesNow[index]; }
    }
}
