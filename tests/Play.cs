using System;
using System.Linq;
using System.Reflection;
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
            if (clearSaves)
            {
                PlayerPrefs.DeleteAll();
            }
            Game.Boot();
            Host.Frame();
        }

        public static GameController Controller => GameController.instance();

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }
    }
}
