using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The player's side: starts the first scene and carries out the typed commands
    /// (tap NAME, drag N ROW COL, wait SECONDS, show).
    /// </summary>
    public static class Game
    {
        public static void Boot()
        {
            Scenes.Register();
            Host.LoadFirstScene(Scenes.Start);
            Host.Frame();
        }

        public static string Command(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length == 0 ? string.Empty : words[0])
            {
                case "wait":
                    Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return string.Empty;
                case "show":
                    return Show();
                case "tap":
                    return Tap(string.Join(" ", words.Skip(1)));
                case "drag":
                    return Drag(int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3]));
                default:
                    return "commands: tap NAME | drag N ROW COL | wait SECONDS | show\n";
            }
        }

        private static string Tap(string name)
        {
            GameObject target = Host.ActiveObjects.LastOrDefault(g => g.name == name);
            if (target == null)
            {
                return "no active object named " + name + "\n";
            }
            Host.Tap(target);
            Host.Frame();
            return string.Empty;
        }

        private static string Drag(int index, int row, int col)
        {
            return "nothing to drag\n";
        }

        /// <summary>
        /// The active objects, indented by depth, with their texts and block data.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            text.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (GameObject go in Host.ActiveObjects)
            {
                int depth = 0;
                for (Transform t = go.transform.parent; t != null; t = t.parent)
                {
                    depth++;
                }
                text.Append(new string(' ', depth * 2)).Append(go.name);
                Text label = go.GetComponent<Text>();
                if (label != null && label.enabled && label.text.Length > 0)
                {
                    text.Append(" \"").Append(label.text).Append('"');
                }
                text.AppendLine();
            }
            return text.ToString();
        }
    }
}
