// Stand-in for UnityEngine's immediate-mode GUI (the Unity engine is not rebuilt): what OnGUI draws
// is kept for the frame it was drawn in, so that the player's `show` can print it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0 }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { } // Box draws no style, so nothing is copied
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        static readonly List<string> drawn = new List<string>();
        static int drawnFrame = -1;

        public static void Box(Rect position, string text) { Box(position, text, skin.box); }
        public static void Box(Rect position, string text, GUIStyle style)
        {
            if (drawnFrame != Time.frameCount) { drawn.Clear(); drawnFrame = Time.frameCount; }
            drawn.Add("box " + position + (text == "" ? "" : " \"" + text + "\""));
        }

        // What the last frame's OnGUI drew, one line a box (for the player's `show`).
        public static List<string> Drawn() { return drawnFrame == Time.frameCount - 1 ? drawn : new List<string>(); }
    }
}
