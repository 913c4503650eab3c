// Stand-in for Unity's immediate-mode GUI: GUI.Label keeps the text it was last asked to draw; GUIStyle holds style values.
namespace UnityEngine
{
    public static class GUI
    {
        public static string LastText;
        public static Rect LastRect;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            LastRect = position;
            LastText = text;
        }
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }
}
