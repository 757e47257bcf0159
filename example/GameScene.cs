using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The game: grid, visitor and hint, block panel, windows and the new-items car.</summary>
        private static void BuildGameScene()
        {
        }
    }
}
