// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle): draws nothing, and its
// buttons are never pressed.
namespace UnityEngine
{
    public class GUIStyle
    {
        public static implicit operator GUIStyle(string str)
        {
            return new GUIStyle();
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return false;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text)
        {
        }

        public static bool Button(string text)
        {
            return false;
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }
    }
}
