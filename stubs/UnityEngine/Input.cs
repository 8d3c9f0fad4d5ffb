// Stand-in for the Unity engine: Input, set by the host each frame, and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, Insert, Home, End, PageUp, PageDown,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
        Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13, Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
        Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
        Joystick2Button10, Joystick2Button11, Joystick2Button12, Joystick2Button13, Joystick2Button14, Joystick2Button15, Joystick2Button16, Joystick2Button17, Joystick2Button18, Joystick2Button19,
        Joystick3Button0, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button5, Joystick3Button6, Joystick3Button7, Joystick3Button8, Joystick3Button9,
        Joystick3Button10, Joystick3Button11, Joystick3Button12, Joystick3Button13, Joystick3Button14, Joystick3Button15, Joystick3Button16, Joystick3Button17, Joystick3Button18, Joystick3Button19,
        Joystick4Button0, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5, Joystick4Button6, Joystick4Button7, Joystick4Button8, Joystick4Button9,
        Joystick4Button10, Joystick4Button11, Joystick4Button12, Joystick4Button13, Joystick4Button14, Joystick4Button15, Joystick4Button16, Joystick4Button17, Joystick4Button18, Joystick4Button19,
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool touching;

        public static Vector3 mousePosition { get; set; }
        public static int touchCount => touching ? 1 : 0;

        static void Set(string id, bool on)
        {
            if (on && held.Add(id)) down.Add(id);
            else if (!on && held.Remove(id)) up.Add(id);
        }
        // KeyCode.MouseN and mouse button N are one button
        static string Id(KeyCode key) => key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 ? "m" + (key - KeyCode.Mouse0) : "k" + key;
        public static void SetKey(KeyCode key, bool isHeld) { Set(Id(key), isHeld); }
        public static void SetButton(string name, bool isHeld) { Set("b" + name, isHeld); }
        public static void SetMouseButton(int button, bool isHeld) { Set("m" + button, isHeld); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouch(bool isDown, Vector2 position)
        {
            touching = isDown;
            mousePosition = position;
        }

        // a key counts in a set; "joystick button N" counts for any pad
        static bool Has(HashSet<string> set, KeyCode key)
        {
            if (set.Contains(Id(key))) return true;
            int n = key - KeyCode.JoystickButton0;
            if (n < 0 || n >= 20) return false;
            for (int pad = 0; pad < 4; pad++) if (set.Contains("k" + (KeyCode.Joystick1Button0 + pad * 20 + n))) return true;
            return false;
        }

        // Unity's key names: "space", "a", "1", "up", "left shift", "joystick 1 button 0"...
        static KeyCode Parse(string name)
        {
            string s = name.Replace(" ", "");
            if (s.Length == 1 && char.IsDigit(s[0])) s = "Alpha" + s;
            else if (s == "up" || s == "down" || s == "left" || s == "right") s += "arrow";
            else if (s.EndsWith("ctrl")) s = s.Replace("ctrl", "control");
            else if (s == "enter") s = "return";
            if (char.IsLetter(s[0]) && Enum.TryParse(s, true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) => Has(held, key);
        public static bool GetKeyDown(KeyCode key) => Has(down, key);
        public static bool GetKeyUp(KeyCode key) => Has(up, key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        public static bool GetButton(string name) => held.Contains("b" + name);
        public static bool GetButtonDown(string name) => down.Contains("b" + name);
        public static bool GetButtonUp(string name) => up.Contains("b" + name);
        public static bool GetMouseButton(int button) => held.Contains("m" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("m" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("m" + button);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
            touching = false;
            mousePosition = Vector3.zero;
        }
    }
}
