using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Prefabs that several scenes instantiate: message window, shop, share window, scene loader.
    /// </summary>
    internal static class Prefabs
    {
        /// <summary>
        /// A message window (messageOkWindow) showing the text of key from the game's own table
        /// (localization.json, through localizationControllerObj); OK and close both close it.
        /// </summary>
        internal static GameObject MessageOk(string key)
        {
            GameObject go = Host.Prefab(new GameObject("message"));
            messageOkWindow window = Scenes.Add<messageOkWindow>(go);
            Text text = Scenes.Add<Text>(Scenes.Make("text", go));
            Scenes.Add<localizationControllerObj>(go).listTexts = new List<localizationController.keyText>
            {
                new localizationController.keyText { key = key, _texUI = text },
            };
            Scenes.Set(window, "messageText", text);
            Scenes.Set(window, "thisWindow", go);
            Press(go, "ok", window, "clickOK", "ok");
            Press(go, "close", window, "clickClose");
            return go;
        }

        /// <summary>
        /// The shop window (PurchaseController): a button with its price for all levels, medium and
        /// hard, the locked pictures they take once owned, and close.
        /// </summary>
        internal static GameObject Shop()
        {
            GameObject go = Host.Prefab(new GameObject("shopWindow"));
            PurchaseController shop = Scenes.Add<PurchaseController>(go);
            Localized(go, "title", "shopTitle");
            shop.ImageAll = Product(go, shop, "all", "buyAll", "BuyAll", "btnTextAll");
            shop.ImageNormal = Product(go, shop, "medium", "buyMedium", "BuyMedium", "btnTextMedium");
            shop.ImageHard = Product(go, shop, "hard", "buyHard", "BuyHard", "btnTextHard");
            shop.LockAllImag = Scenes.Blank("allOwned");
            shop.NormalLockImag = Scenes.Blank("mediumOwned");
            shop.LockhardImg = Scenes.Blank("hardOwned");
            shop.destroyWind = go;
            shop.destroyWindow = go;
            Press(go, "close", shop, "closeWind", "close");
            return go;
        }

        /// <summary>A buy button named "buy NAME" with its label and its price text.</summary>
        private static Button Product(GameObject shop, PurchaseController controller, string name, string term, string method, string priceField)
        {
            Button button = Press(shop, "buy " + name, controller, method, term);
            Scenes.Add<Image>(button.gameObject);
            Scenes.Set(controller, priceField, Scenes.Add<Text>(Scenes.Make("price", button.gameObject)));
            return button;
        }

        /// <summary>
        /// The share window (shareWind) that offers sharing once a difficulty is unlocked: its
        /// text, its header, share and close.
        /// </summary>
        internal static GameObject ShareWindow()
        {
            GameObject go = Host.Prefab(new GameObject("shareWindow"));
            shareWind share = Scenes.Add<shareWind>(go);
            Scenes.Set(share, "delWind", go);
            Scenes.Set(share, "header", Localized(go, "header", "share"));
            Scenes.Set(share, "text", Scenes.Add<Text>(Scenes.Make("text", go)));
            Scenes.Set(share, "pathToShareImgAndroid", "shareImg");
            Scenes.Set(share, "pathToShareImgIOS", "shareImg");
            Press(go, "share", share, "share", "share");
            Press(go, "close", share, "close");
            return go;
        }

        /// <summary>
        /// The rating window (rateAlarmWindow): its header, five stars (RateStar; a tap on a star
        /// is the touch it receives: started, active, ended), "don't show again", later and close.
        /// </summary>
        internal static GameObject RateWindow()
        {
            GameObject go = Host.Prefab(new GameObject("rateWindow"));
            rateAlarmWindow window = Scenes.Add<rateAlarmWindow>(go);
            Scenes.Set(window, "thisWindow", go);
            Scenes.Set(window, "headerText", Localized(go, "header", null).GetComponent<I2.Loc.Localize>());
            window._starButtons = new List<RateStar>();
            for (int id = 0; id < 5; id++)
            {
                GameObject star = Scenes.Make("star", go);
                Scenes.Add<Animation>(star);
                RateStar rate = Scenes.Add<RateStar>(star);
                rate._id = id;
                rate._image = Scenes.Add<Image>(Scenes.Make("lit", star, false));
                Scenes.Set(rate, "_rateController", window);
                Button button = Scenes.Add<Button>(star);
                foreach (string touch in new[] { "touchStarted", "touchActive", "touchEnded" })
                {
                    button.onClick.AddPersistentListener(rate, touch);
                }
                window._starButtons.Add(rate);
            }
            Toggle dontShow = Scenes.Add<Toggle>(Scenes.Make("dontShowAgain", go));
            Scenes.Set(window, "notShowAgain", dontShow);
            Scenes.Set(window, "dontShowText", Localized(dontShow.gameObject, "label", null).GetComponent<I2.Loc.Localize>());
            Press(go, "later", window, "clickLater", "rateLater");
            Press(go, "close", window, "close", "close");
            return go;
        }

        /// <summary>
        /// The prompt a locked difficulty opens (UnlockMessageWnd): its message, shop (the shop, or
        /// the no-connection message) and close.
        /// </summary>
        internal static GameObject UnlockPrompt(GameObject shop, GameObject noConnection)
        {
            GameObject go = Host.Prefab(new GameObject("unlockWindow"));
            UnlockMessageWnd prompt = Scenes.Add<UnlockMessageWnd>(go);
            Localized(go, "text", "unlockLevel");
            Scenes.Set(prompt, "purchaseWind", shop);
            Scenes.Set(prompt, "internetNotFoundPref", noConnection);
            Scenes.Set(prompt, "purchaseBtn", Press(go, "shop", prompt, null, "shopTitle"));
            Scenes.Set(prompt, "closeBtn", Press(go, "close", prompt, null, "close"));
            return go;
        }

        /// <summary>
        /// The scene loader under parent, in the scene: ScenesLoader, its Animator (off until a
        /// load starts) and a full-screen Image that lets touches through until then.
        /// </summary>
        internal static GameObject Loader(GameObject parent)
        {
            GameObject go = Scenes.Make("loader", parent);
            Scenes.Add<Animator>(go).enabled = false;
            Scenes.Add<Image>(go).raycastTarget = false;
            Scenes.Add<ScenesLoader>(go);
            return go;
        }

        /// <summary>A text under parent showing an I2 term.</summary>
        internal static Text Localized(GameObject parent, string name, string term)
        {
            Text text = Scenes.Add<Text>(Scenes.Make(name, parent));
            Scenes.Add<I2.Loc.Localize>(text.gameObject).Term = term;
            return text;
        }

        /// <summary>
        /// A button under parent wired to target's public method as the inspector would (none when
        /// the script wires it itself); with a term, it has a label showing it.
        /// </summary>
        internal static Button Press(GameObject parent, string name, Object target, string method, string term = null)
        {
            Button button = Scenes.Add<Button>(Scenes.Make(name, parent));
            if (method != null)
            {
                button.onClick.AddPersistentListener(target, method);
            }
            if (term != null)
            {
                Localized(button.gameObject, "label", term);
            }
            return button;
        }
    }
}
