// Stand-in for the Unity engine (UnityEngine): Input and KeyCode; the host sets taps, keys and buttons.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static bool tapped;

        public static Vector3 mousePosition { get; private set; }

        // Host: the keys and the buttons (names such as "Up") held now.
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static readonly HashSet<string> heldButtons = new HashSet<string>();

        // Host: a touch at screenPos; GetMouseButtonDown(0) is true during the next frame only.
        public static void Tap(Vector3 screenPos) { mousePosition = screenPos; tapped = true; }

        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
        public static bool GetKey(KeyCode key) => heldKeys.Contains(key);
        public static bool GetButton(string buttonName) => heldButtons.Contains(buttonName);

        // Called by the engine at the end of each frame: the tap has been seen.
        internal static void EndFrame() { tapped = false; }

        internal static void ResetState()
        {
            tapped = false;
            mousePosition = Vector3.zero;
            heldKeys.Clear();
            heldButtons.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }
}
