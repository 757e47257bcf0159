using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The difficulty menu: easy, medium and hard, settings, shop, promo, decorations.</summary>
        private static void BuildDifficultyMenu()
        {
        }

        /// <summary>The level menu: one cell a day of the chosen difficulty, and back.</summary>
        private static void BuildGameMenu()
        {
        }
    }
}
