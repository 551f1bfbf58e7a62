// Stand-in for the Unity engine: Input, fed by the host through Engine (PressKey, MouseDown,
// MouseUp, Type). What the host gives between two frames is seen during the next frame and cleared
// at its end; only mouse button 0 exists.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323
    }

    public static class Input
    {
        private static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static bool pendingMouseDown;
        private static bool pendingMouseUp;
        private static GameObject pendingTarget;
        private static bool mouseDown;
        private static bool mouseUp;
        private static string pendingText;
        private static string text = string.Empty;
        private static Vector3 pointer;

        /// <summary>
        /// The object the host aimed at with its last MouseDown.
        /// </summary>
        internal static GameObject aimed;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Mouse0 ? mouseDown : key != KeyCode.None && down.Contains(key);
        }

        /// <summary>
        /// A key given to PressKey is released by itself: EndFrame moves it to the up set, so
        /// GetKeyUp is true in the frame after GetKeyDown, while Unity waits for the key to be let
        /// go.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return key == KeyCode.Mouse0 ? mouseUp : key != KeyCode.None && up.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Unlike Unity, which also reports the right and middle buttons, any button other than
            // 0 gives false.
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        /// <summary>
        /// The world position of the object aimed at, when the button went down.
        /// </summary>
        public static Vector3 mousePosition
        {
            // Unity gives the pointer's position in screen pixels; here the value stays as set at
            // the last mouse-down.
            get { return pointer; }
        }

        public static string inputString
        {
            get { return text; }
        }

        internal static void PressKey(KeyCode key)
        {
            if (key != KeyCode.None)
            {
                pendingDown.Add(key);
            }
        }

        internal static void MouseDown(GameObject target)
        {
            pendingMouseDown = true;
            pendingTarget = target;
        }

        internal static void MouseUp()
        {
            pendingMouseUp = true;
        }

        internal static void TypeText(string value)
        {
            pendingText = (pendingText ?? string.Empty) + value;
        }

        internal static void BeginFrame()
        {
            down = pendingDown;
            pendingDown = new HashSet<KeyCode>();
            up = pendingUp;
            pendingUp = new HashSet<KeyCode>();
            mouseDown = pendingMouseDown;
            if (mouseDown)
            {
                aimed = pendingTarget;
                pointer = aimed is null ? Vector3.zero : aimed.transform.position;
            }
            mouseUp = pendingMouseUp;
            pendingMouseDown = false;
            pendingMouseUp = false;
            pendingTarget = null;
            text = pendingText ?? string.Empty;
            pendingText = null;
        }

        internal static void EndFrame()
        {
            pendingUp.UnionWith(down);
            down.Clear();
            up.Clear();
            mouseDown = false;
            mouseUp = false;
            text = string.Empty;
        }

        internal static void Reset()
        {
            pendingDown.Clear();
            pendingUp.Clear();
            down.Clear();
            up.Clear();
            pendingMouseDown = false;
            pendingMouseUp = false;
            pendingTarget = null;
            mouseDown = false;
            mouseUp = false;
            pendingText = null;
            text = string.Empty;
            pointer = Vector3.zero;
            aimed = null;
        }
    }
}
