using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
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
                case "pick":
                    return Pick(string.Join(" ", words.Skip(1).Take(words.Length - 2)), words[words.Length - 1]);
                case "drag":
                    return Drag(int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3]));
                default:
                    return "commands: tap NAME | pick NAME K | drag N ROW COL | wait SECONDS | show\n";
            }
        }

        /// <summary>
        /// NAME may end in a number K (from 1) to press the K-th active object of that name; a
        /// copy made by Instantiate answers to its prefab's name too. Else the K-th button of the
        /// last GUI pass with that text is pressed on the next pass ("" for one without text).
        /// </summary>
        private static string Tap(string name)
        {
            string[] words = name.Split(' ');
            int index = 1;
            if (words.Length > 1 && int.TryParse(words[words.Length - 1], out int k))
            {
                index = k;
                name = string.Join(" ", words.Take(words.Length - 1));
            }
            GameObject target = Host.ActiveObjects.Where(g => g.name == name || g.name == name + "(Clone)").Skip(index - 1).FirstOrDefault();
            if (target != null)
            {
                Host.Tap(target);
            }
            else if (!Host.PressGUI(name.Trim('"'), index))
            {
                return "no active object or GUI button named " + name + "\n";
            }
            Host.Frame();
            return string.Empty;
        }

        /// <summary>Chooses the K-th option (from 1) of the active dropdown of that name, as a finger would.</summary>
        private static string Pick(string name, string option)
        {
            GameObject target = Host.ActiveObjects.FirstOrDefault(g => g.name == name && g.GetComponent<Dropdown>() != null);
            if (target == null || !int.TryParse(option, out int k))
            {
                return "no active dropdown named " + name + "\n";
            }
            target.GetComponent<Dropdown>().value = k - 1;
            Host.Frame();
            return string.Empty;
        }

        /// <summary>
        /// Drags the index-th block of the open tab onto grid cell (row, col) as a finger would:
        /// begin sideways, move to the cell, let go.
        /// </summary>
        private static string Drag(int index, int row, int col)
        {
            createItemCell block = tabBtns.current == null ? null : tabBtns.current.ScrollContent.GetComponentsInChildren<createItemCell>().Skip(index).FirstOrDefault();
            GridController grid = GameSceneController._instance == null ? null : GameSceneController._instance.gridController;
            if (block == null || grid == null)
            {
                return "no block " + index + " in the open tab\n";
            }
            var touch = new PointerEventData(null) { delta = new Vector2(10, 0) };
            block.OnBeginDrag(touch);
            Transform cells = grid.parentForChild.transform;
            cellInfo info = block.GetComponent<cellInfo>();
            float halfWidth = info.getWidth() * grid.getwidthCell() / 2 / 100;
            Vector3 target = cells.position + Vector3.Scale(cells.lossyScale, new Vector3(col * grid.getwidthCell(), row * grid.getHeightCell(), 0));
            Input.mousePosition = new Vector3(target.x + halfWidth, target.y, 0);
            block.OnDrag(touch);
            block.OnEndDrag(touch);
            Host.Frame();
            return string.Empty;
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
                Image image = go.GetComponent<Image>();
                if (image != null && (image.overrideSprite ?? image.sprite) != null)
                {
                    Sprite shown = image.overrideSprite ?? image.sprite;
                    text.Append(" <").Append(shown.name.Length > 0 ? shown.name : shown.rect.width + "x" + shown.rect.height).Append('>');
                }
                Button button = go.GetComponent<Button>();
                if (button != null)
                {
                    text.Append(button.enabled && button.interactable ? " [button]" : " [button off]");
                }
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                {
                    text.Append(toggle.isOn ? " [on]" : " [off]");
                }
                Dropdown dropdown = go.GetComponent<Dropdown>();
                if (dropdown != null)
                {
                    text.Append(" [").Append(string.Join(" | ", dropdown.options.Select((o, i) => (i + 1) + " " + o.text + (i == dropdown.value ? "*" : string.Empty)))).Append(']');
                }
                text.Append(BlockData(go));
                text.AppendLine();
            }
            foreach (string item in Host.GUIRecord)
            {
                text.AppendLine("gui: " + item);
            }
            return text.ToString();
        }
    

        /// <summary>
        /// A panel block: its index in the tab, key, size and facing. A hint image: the block and
        /// the grid cell it shows, mirrored or not. A grid cell: the block whose anchor it holds.
        /// </summary>
        private static string BlockData(GameObject go)
        {
            cellInfo info = go.GetComponent<cellInfo>();
            GameSceneController scene = GameSceneController._instance;
            if (info != null && go.GetComponent<createItemCell>() != null)
            {
                int index = go.transform.parent.GetComponentsInChildren<createItemCell>().ToList().IndexOf(go.GetComponent<createItemCell>());
                return string.Format(" block {0}: {1} {2}x{3} {4}", index, info.getNameBlock(), info.getWidth(), info.getHeight(), info.isLeft() ? "left" : "right");
            }
            if (scene != null && go.name.StartsWith("Blocks/") && go.transform.parent.gameObject == scene.getVisitor().gettipsPlaceContent())
            {
                GridController grid = scene.gridController;
                bool mirrored = go.transform.localScale.x < 0;
                int col = (int)Math.Round(go.transform.localPosition.x / grid.getwidthCell()) - (mirrored ? 1 : 0);
                int row = (int)Math.Round(go.transform.localPosition.y / grid.getHeightCell());
                return string.Format(" hint: row {0} col {1} {2}", row, col, mirrored ? "right" : "left");
            }
            return string.Empty;
        }
    }
}
