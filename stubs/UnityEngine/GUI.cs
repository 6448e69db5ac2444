// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI that records the texts drawn each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // Host: the texts drawn by Label and TextArea in this frame's OnGUI (the engine clears it first).
        public static readonly List<string> drawn = new List<string>();

        public static void Label(Rect position, string text) { drawn.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(text); }
        public static string TextArea(Rect position, string text) { drawn.Add(text); return text; }

        internal static void ResetState() { drawn.Clear(); }
    }
}
