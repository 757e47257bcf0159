// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle): draws nothing, but each
// OnGUI pass (one a frame) records what it lays out: labels, buttons, and drawn textures with their
// size. A button the host presses answers true on the next pass.
using System.Collections.Generic;
using System.Linq;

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
        internal static readonly List<string> record = new List<string>();
        internal static string nextPress;
        internal static int nextIndex;
        private static string press;
        private static int pressLeft;

        /// <summary>Engine: a new pass begins; the press the host asked for applies to it only.</summary>
        internal static void NewPass()
        {
            record.Clear();
            press = nextPress;
            pressLeft = nextIndex;
            nextPress = null;
        }

        internal static bool Lay(string text)
        {
            record.Add("button \"" + text + "\"");
            return text == press && --pressLeft == 0;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            record.Add(string.Format("texture {0}x{1} drawn {2}x{3} at {4},{5}", image.width, image.height, position.width, position.height, position.x, position.y));
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Lay(text);
        }
    }

    public static class GUILayout
    {
        public static void Label(string text)
        {
            GUI.record.Add("label \"" + text + "\"");
        }

        public static bool Button(string text)
        {
            return GUI.Lay(text);
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }
    }

    public static partial class Host
    {
        /// <summary>Host: what the last OnGUI pass laid out, an item a line.</summary>
        public static IReadOnlyList<string> GUIRecord => GUI.record;

        /// <summary>
        /// Host: the index-th (from 1) GUI button with that text answers true on the next pass;
        /// false when the last pass laid out no such button.
        /// </summary>
        public static bool PressGUI(string text, int index)
        {
            if (GUI.record.Count(r => r == "button \"" + text + "\"") < index)
            {
                return false;
            }
            GUI.nextPress = text;
            GUI.nextIndex = index;
            return true;
        }
    }
}
