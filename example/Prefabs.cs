using UnityEngine;

namespace Example
{
    /// <summary>
    /// Prefabs that several scenes instantiate: message window, shop, share window, scene loader.
    /// </summary>
    internal static class Prefabs
    {
        /// <summary>A message window (messageOkWindow) showing the localization key's text.</summary>
        internal static GameObject MessageOk(string key)
        {
            return Host.Prefab(new GameObject("messageOk"));
        }

        /// <summary>The shop window (PurchaseController).</summary>
        internal static GameObject Shop()
        {
            return Host.Prefab(new GameObject("shop"));
        }

        /// <summary>The share window (shareWind).</summary>
        internal static GameObject ShareWindow()
        {
            return Host.Prefab(new GameObject("shareWindow"));
        }

        /// <summary>The scene loader (ScenesLoader with its Animator and Image) under parent, in the scene.</summary>
        internal static GameObject Loader(GameObject parent)
        {
            return Scenes.Make("loader", parent);
        }
    }
}
