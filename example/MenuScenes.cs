/*
 * Builds the difficulty menu, the level menu and the settings window with its sum puzzle.
 * BuildDifficultyMenu creates an inactive root and adds buttons, labels and decorations. It then
 * builds one shop, no-connection message, share window and unlock prompt, and gives those same
 * instances to both level buttons and to the menu before activating the root. Level builds each
 * locked difficulty button and Entry turns it into a keyed menu entry. SettingsWindow returns the
 * window prefab the menu holds, which in turn holds the Calculator prefab. BuildGameMenu wires the
 * level grid to a day cell prefab and three state sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The difficulty menu: easy, medium and hard, settings, shop, promo, decorations.</summary>
        private static void BuildDifficultyMenu()
        {
            // Created with false and switched on only at the end, after every Set below.
            GameObject root = Make("difficultyMenu", null, false);
            Add<Canvas>(root);
            Add<CanvasScaler>(root);
            difficultyMenuBtns menu = Add<difficultyMenuBtns>(root);
            Image promo = Add<Image>(Make("promo", root));
            // A tap on the promo calls OpenKickStarterGameURL, and the same image is given to the
            // menu as kickStarterImage.
            Add<Button>(promo.gameObject).onClick.AddPersistentListener(menu, "OpenKickStarterGameURL");
            // Easy is a plain press: it gets no viewLvlBtn or lock and has no entry in diffBtn,
            // unlike medium and hard.
            Prefabs.Press(root, "easy", menu, "OpenEzLvl", "easy");
            viewLvlBtn medium = Level(root, "medium", "OpenNormal", "shareLvl2Sett");
            viewLvlBtn hard = Level(root, "hard", "OpenHard", "shareLvl3Sett");
            Text settingsLabel = Label(Prefabs.Press(root, "settings", menu, "openSettings").gameObject, "label");
            GameObject purchase = Prefabs.Press(root, "shop", menu, "OpenPurchase").gameObject;
            // Each pair ties a localization key to a label: the settings button's label and a
            // label child of the shop button.
            Add<localizationControllerObj>(root).listTexts = new List<localizationController.keyText>
            {
                new localizationController.keyText { key = "settings", _texUI = settingsLabel },
                new localizationController.keyText { key = "shop", _texUI = Label(purchase, "label") },
            };
            Decorations(root);
            GameObject windows = Make("windows", root);
            // The block panel starts inactive and is shared by both level buttons.
            GameObject blockPanel = Make("blockPanel", root, false);
            Add<Image>(blockPanel);
            Prefabs.Loader(root);

            GameObject shop = Prefabs.Shop();
            messageOkWindow noConnection = Prefabs.MessageOk("internetNotFound").GetComponent<messageOkWindow>();
            GameObject share = Prefabs.ShareWindow();
            // UnlockPrompt takes the shop and the no-connection object, so both are built first.
            GameObject unlock = Prefabs.UnlockPrompt(shop, noConnection.gameObject);
            // Medium and hard receive the same six references, so they share one set of windows.
            foreach (viewLvlBtn level in new[] { medium, hard })
            {
                Set(level, "shareWind", share);
                Set(level, "purchaseWind", unlock);
                Set(level, "parentWindow", windows);
                Set(level, "diffmenu", menu);
                Set(level, "blockPanel", blockPanel);
                Set(level, "internetNotFoundWnd", noConnection);
            }
            // Entry keys read level.name, the name Level passed to Make, so the keys are medium
            // and hard.
            Set(menu, "diffBtn", new[] { Entry(medium), Entry(hard) });
            // The settings window receives the same shop and no-connection message as the level
            // buttons.
            Set(menu, "settingsWindow", SettingsWindow(shop, noConnection));
            Set(menu, "parentWindow", windows);
            Set(menu, "purchaseWind", shop);
            Set(menu, "purchaseBtn", purchase);
            Set(menu, "kickStarterImage", promo);
            Set(menu, "internetNotFound", noConnection);
            root.SetActive(true);
        }

        private static difficultyMenuBtns.keyValue Entry(viewLvlBtn level)
        {
            return new difficultyMenuBtns.keyValue { key = level.name, value = level.gameObject };
        }

        /// <summary>
        /// A medium or hard button (viewLvlBtn) named by its difficulty: its label, lock and
        /// hearts needed, and the unlock clip, which blocks the screen, then offers sharing.
        /// </summary>
        private static viewLvlBtn Level(GameObject root, string key, string method, string shareKey)
        {
            GameObject go = Make(key, root);
            Add<Image>(go);
            Animator animator = Add<Animator>(go);
            // playUnlock lasts 1.5, with onAnimationStart at 0 and onAnimationEnd at 1.5.
            animator.AddClip("playUnlock", 1.5f, Vector3.zero, (0f, "onAnimationStart"), (1.5f, "onAnimationEnd"));
            viewLvlBtn level = Add<viewLvlBtn>(go);
            Button button = Add<Button>(go);
            // The method differs per button: OpenNormal for medium and OpenHard for hard.
            button.onClick.AddPersistentListener(level, method);
            Set(level, "btn", button);
            Set(level, "text", Prefabs.Localized(go, "label", key));
            // Sprite names join the key with a suffix. For hard these are hardOpen and hardLocked,
            // which Show prints.
            Set(level, "unlockSprite", Blank(key + "Open"));
            Set(level, "lockSprite", Blank(key + "Locked"));
            Set(level, "textColor", Color.white);
            Set(level, "lockObj", Add<Image>(Make("lock", go)).gameObject);
            GameObject progress = Make("progress", go);
            Add<Image>(Make("heart", progress));
            Set(level, "progress", progress);
            // The hearts label sits under progress, next to the heart image.
            Set(level, "heard", Label(progress, "hearts"));
            Set(level, "_diffName", key);
            // Medium shares under shareLvl2Sett and hard under shareLvl3Sett, while both
            // platforms' share texts use shareWinLvl.
            Set(level, "keyShareBtn", shareKey);
            Set(level, "keyShareTextAndroid", "shareWinLvl");
            Set(level, "keyShareTextIOS", "shareWinLvl");
            return level;
        }

        /// <summary>The snail, squirrel and rabbit with the clips their scripts wait for, and the more-games picture.</summary>
        private static void Decorations(GameObject root)
        {
            GameObject snail = Make("snail", root);
            snialAnim snailScript = Add<snialAnim>(snail);
            Animator snailAnimator = Add<Animator>(snail);
            // The snail's unnamed clip has length 0 and a single event, setStartPosition, at 0.
            snailAnimator.AddClip(string.Empty, 0f, Vector3.zero, (0f, "setStartPosition"));
            snailAnimator.AddClip("moveUp", 3f, Vector3.zero, (0f, "StartMoveUp"), (3f, "endMoveUpAnimation"));
            snailAnimator.AddClip("moveDown", 3f, Vector3.zero, (0f, "StartMoveDown"), (3f, "EndMoveDownSnial"));
            snailAnimator.AddClip("fail", 1f, Vector3.zero, (1f, "onEndFail"));
            Set(snailScript, "snailAnim", snailAnimator);
            Add<Button>(snail).onClick.AddPersistentListener(snailScript, "click");

            GameObject squirrel = Make("squirrel", root);
            squirrelAnim squirrelScript = Add<squirrelAnim>(squirrel);
            Animator squirrelAnimator = Add<Animator>(squirrel);
            // The unnamed clip and wait1 both end with onWait1End at 2.
            squirrelAnimator.AddClip(string.Empty, 2f, Vector3.zero, (2f, "onWait1End"));
            squirrelAnimator.AddClip("wait1", 2f, Vector3.zero, (2f, "onWait1End"));
            squirrelAnimator.AddClip("wait2", 2f, Vector3.zero, (2f, "onWait2End"));
            squirrelAnimator.AddClip("click", 1f, new Vector3(100, 0, 0), (1f, "endMove"));
            Set(squirrelScript, "_squirrelAnim", squirrelAnimator);
            Add<Button>(squirrel).onClick.AddPersistentListener(squirrelScript, "onClick");

            GameObject rabbit = Make("rabbit", root);
            rabbitAnim rabbitScript = Add<rabbitAnim>(rabbit);
            Animator rabbitAnimator = Add<Animator>(rabbit);
            // The rabbit's one clip ends with endMoveRabbit at 1.
            rabbitAnimator.AddClip("move", 1f, new Vector3(150, 0, 0), (1f, "endMoveRabbit"));
            Set(rabbitScript, "_rabbitAnim", rabbitAnimator);
            Add<Button>(rabbit).onClick.AddPersistentListener(rabbitScript, "onClickRabbit");

            GameObject moreGames = Make("moreGames", root);
            MoreGames games = Add<MoreGames>(moreGames);
            // Three placeholder pictures with a switchDelay of 3.
            games.switchDelay = 3;
            games.gamesImagePool = new[] { Blank("game1"), Blank("game2"), Blank("game3") };
            games.displayImageHolder = Add<Image>(moreGames);
        }

        /// <summary>
        /// The settings window (systemController): close, sound, shop, restore (hidden), share,
        /// rate behind the sum puzzle, a button for each language (SetLanguage) and the language
        /// dropdown (SetLanguageDropdown).
        /// </summary>
        private static GameObject SettingsWindow(GameObject shop, messageOkWindow noConnection)
        {
            GameObject go = Host.Prefab(new GameObject("settingsWindow"));
            systemController settings = Add<systemController>(go);
            Prefabs.Press(go, "close", settings, "clockClose");
            Button sound = Prefabs.Press(go, "sound", settings, "clickSound", "sound");
            Button purchase = Prefabs.Press(go, "shop", settings, "clickPurchase", "buyAll");
            Button restore = Prefabs.Press(go, "restore", settings, "RestorePurchase");
            Button share = Prefabs.Press(go, "share", settings, "ShareButtonClick", "share");
            // The rate object opens the sum puzzle. nameParent uses the same name as the windows
            // object BuildDifficultyMenu creates.
            GameObject rate = Make("rate", go);
            Prefabs.Localized(rate, "label", "rate");
            calcOpen openCalculator = Add<calcOpen>(rate);
            openCalculator.Prefab = Calculator();
            openCalculator.nameParent = "windows";
            // One button per language returned at build time, each named after its language. If
            // that list is empty, only the dropdown is left.
            foreach (string language in I2.Loc.LocalizationManager.GetAllLanguages())
            {
                I2.Loc.SetLanguage setLanguage = Add<I2.Loc.SetLanguage>(Make(language, go));
                setLanguage._Language = language;
                Add<Button>(setLanguage.gameObject).onClick.AddPersistentListener(setLanguage, "ApplyLanguage");
            }
            GameObject languages = Make("language", go);
            Add<Dropdown>(languages);
            Add<I2.Loc.SetLanguageDropdown>(languages);

            Set(settings, "purchaseWindPrefab", shop);
            // destroyWindow is the window itself.
            Set(settings, "destroyWindow", go);
            Set(settings, "soundOn", Blank("soundOn"));
            Set(settings, "soundOff", Blank("soundOff"));
            Set(settings, "soundTarget", Add<Image>(sound.gameObject));
            // calculatPrefab and calcOpen's Prefab are the same object, so both reach one puzzle
            // prefab.
            Set(settings, "calculatPrefab", openCalculator.Prefab);
            Set(settings, "internetNotFound", noConnection);
            Set(settings, "purchaseBtn", purchase);
            Set(settings, "_restorePurchase", restore);
            Set(settings, "shareButton", share);
            // The true argument makes the search include inactive children under the shop button.
            Set(settings, "purchaseText", purchase.GetComponentInChildren<I2.Loc.Localize>(true));
            return go;
        }

        /// <summary>
        /// The sum puzzle (named "calculat", as calculator finds its copy): the sum, the answer,
        /// digits 0 to 9, check and cancel.
        /// </summary>
        private static GameObject Calculator()
        {
            GameObject go = Host.Prefab(new GameObject("calculat"));
            Text sum = Label(go, "sum");
            Text answer = Label(go, "answer");
            calculator check = Add<calculator>(Make("check", go));
            check.text = sum;
            check.resText = answer;
            // Ten digit buttons, named 0 to 9. Each stores its char in num and points at the one
            // checker.
            for (char digit = '0'; digit <= '9'; digit++)
            {
                calcButtonNumber number = Add<calcButtonNumber>(Make(digit.ToString(), go));
                number.num = digit;
                number.calculator = check;
            }
            // Cancel is handed the puzzle root as calculatObj.
            Add<calcClose>(Make("cancel", go)).calculatObj = go;
            return go;
        }

        /// <summary>The level menu: one cell a day of the chosen difficulty, and back.</summary>
        private static void BuildGameMenu()
        {
            GameObject root = Make("gameMenu", null, false);
            Add<Canvas>(root);
            Add<CanvasScaler>(root);
            LoadMenuGrid grid = Add<LoadMenuGrid>(root);
            // Day cells go under days, which a GridLayoutGroup lays out.
            grid.contentCell = Make("days", root);
            Add<GridLayoutGroup>(grid.contentCell);
            Prefabs.Press(root, "back", grid, "goToDiffMenu");
            Prefabs.Loader(root);

            // The day prefab carries a menuCell, an Image, a number label and a Button whose tap
            // calls onClick.
            GameObject day = Host.Prefab(new GameObject("day"));
            menuCell cell = Add<menuCell>(day);
            Add<Image>(day);
            Label(day, "number");
            Add<Button>(day).onClick.AddPersistentListener(cell, "onClick");
            grid.cellMenuPrefab = day;
            // Three state sprites: won for winLvl, locked for notWinText and open for openLvl.
            Set(grid, "winLvl", Blank("won"));
            Set(grid, "notWinText", Blank("locked"));
            Set(grid, "openLvl", Blank("open"));
            root.SetActive(true);
        }
    }
}
