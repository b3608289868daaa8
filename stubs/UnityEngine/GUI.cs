// Stand-in for Unity's immediate-mode GUI: nothing is drawn; a label's text is kept for the pass; a button returns true only when the host clicks its text.
namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    /// <summary>A legacy on-screen text.</summary>
    public class GUIText : Behaviour
    {
        public string text;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static GUISkin skin = new GUISkin();

        public static bool Button(Rect position, string text)
        {
            if (!Host.InGuiPass || Host.ClickText != text)
                return false;
            Host.ButtonHit(text);
            return true;
        }

        public static void Label(Rect position, string text) { Host.GuiLabels.Add(text); }

        public static void Label(Rect position, string text, GUIStyle style) { Host.GuiLabels.Add(text); }
    }
}
