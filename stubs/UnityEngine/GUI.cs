// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle): nothing is drawn,
// each frame records the labels and buttons drawn, and a button clicked by the host returns true.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle { public string name = ""; }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public static class GUI
    {
        static GUISkin defaultSkin = new GUISkin();
        internal static List<string> drawing = new List<string>(), drawn = new List<string>();
        internal static string clicked;
        public static GUISkin skin { get { return defaultSkin; } set { defaultSkin = value ?? new GUISkin(); } }
        internal static void BeginFrame() { drawing = new List<string>(); }
        internal static void EndFrame() { drawn = drawing; }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void Label(string text) { GUI.drawing.Add(text); }
        public static void Label(string text, GUIStyle style) { GUI.drawing.Add(text); }
        public static bool Button(string text)
        {
            GUI.drawing.Add("[" + text + "]");
            if (GUI.clicked != text) return false;
            GUI.clicked = null;
            return true;
        }
    }
}
