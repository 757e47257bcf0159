using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game afresh from the example's start scene, with no saves.
    /// </summary>
    public static class Play
    {
        public static void Boot(bool clearSaves = true)
        {
            Host.Reset();
            // A new start of the program has no store yet: the store of an earlier boot would
            // answer that boot's destroyed PurchaseHandler.
            typeof(PurchaseHandler).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            if (clearSaves)
            {
                PlayerPrefs.DeleteAll();
            }
            Game.Boot();
            Host.Frame();
        }

        public static GameController Controller => GameController.instance();

        /// <summary>From the difficulty menu, opens the difficulty's level menu and taps the day.</summary>
        public static void OpenDay(string difficultyButton, int day)
        {
            Do("wait 1", "tap " + difficultyButton, "wait 1", "tap day " + day, "wait 1");
        }

        public static GameObject Active(string name)
        {
            return Host.ActiveObjects.FirstOrDefault(g => g.name == name || g.name == name + "(Clone)");
        }

        public static string TextOf(string window, string label)
        {
            return Active(window).transform.Find(label).GetComponent<UnityEngine.UI.Text>().text;
        }

        public static string Do(params string[] commands)
        {
            return string.Concat(commands.Select(Game.Command));
        }

        /// <summary>The hint as `show` prints it: (key, row, col, facing) for each block image.</summary>
        public static (string key, int row, int col, string facing)[] Hint()
        {
            return Game.Show().Split('\n').Select(l => Regex.Match(l, @"Blocks/(\w+) hint: row (\d+) col (\d+) (\w+)"))
                .Where(m => m.Success)
                .Select(m => (m.Groups[1].Value, int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), m.Groups[4].Value)).ToArray();
        }

        /// <summary>Opens the tab that holds the block and gives its index there with that facing.</summary>
        public static int OpenTabOf(string key, string facing)
        {
            string type = Controller.allItemAndAnimals.getItemByKey(key).typeBlock;
            Do("tap " + (type == "column" ? "arch" : type == "window" ? "wall" : type));
            Match found = Regex.Match(Game.Show(), @"block (\d+): " + key + @" \d+x\d+ " + facing);
            return int.Parse(found.Groups[1].Value);
        }

        /// <summary>
        /// Reads the open hint with `show`, closes it with a tap on the paper, and drops every
        /// block on its place (but the last leaveOut ones).
        /// </summary>
        public static void BuildHouse(int leaveOut = 0)
        {
            var hint = Hint();
            Do("tap paper", "wait 0.5");
            foreach (var block in hint.Take(hint.Length - leaveOut))
            {
                Do("drag " + OpenTabOf(block.key, block.facing) + " " + block.row + " " + block.col);
            }
        }

        /// <summary>The messages Debug.Log* gives while the commands run.</summary>
        public static List<string> Logged(params string[] commands)
        {
            var log = new List<string>();
            Application.LogCallback add = (message, stackTrace, type) => log.Add(message);
            Application.logMessageReceived += add;
            Do(commands);
            Application.logMessageReceived -= add;
            return log;
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }
    }
}
