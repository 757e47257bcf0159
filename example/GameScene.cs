/*
 * Builds the game scene under one root and wires its GameSceneController. BuildGameScene lays out
 * the grid area first, then calls BuildVisitor, BuildPanel and the window and car builders, and
 * hands each result to the controller through Set. The grid cells and the hint blocks share the
 * Cell size. The panel's parentForNewItem is the same cells object the grid holds as
 * parentForChild, so new items and grid cells share one parent. Blank gives every placeholder
 * picture a 1x1 sprite told apart only by its name, and the root is switched on last, after all
 * wiring.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Side of one grid cell, used for both widthCell and heightCell and for the hint block
        /// prefab, so a hint block covers exactly one cell.
        /// </summary>
        private const float Cell = 100;

        /// <summary>The game: grid, visitor and hint, block panel, windows and the new-items car.</summary>
        private static void BuildGameScene()
        {
            // Created with false and switched on only by the final SetActive(true), so the root's
            // components become active after every reference below has been assigned.
            GameObject root = Make("gameScene", null, false);
            Add<CanvasScaler>(root);
            GameSceneController game = Add<GameSceneController>(root);
            GameObject windows = Make("windows", root);
            // The blocker starts with raycastTarget off, so touches pass through it; it goes to
            // both the controller and tips as rayCastPane.
            Image blocker = Add<Image>(Make("blocker", root));
            blocker.raycastTarget = false;
            GameObject stars = Make("stars", root, false);

            // The grid, centred in its area; dragged pieces are dropped among its cells.
            GameObject area = Sized(Make("gridArea", root), 1000, 600);
            // The area is 1000 by 600, which at Cell = 100 gives room for ten columns and six
            // rows.
            GameObject cells = Make("cells", area);
            GridController grid = Add<GridController>(area);
            Set(grid, "heightCell", Cell);
            Set(grid, "widthCell", Cell);
            // The cell prefab is tagged cell and carries a cellInfo, as the panel's item prefab
            // does.
            GameObject cell = Host.Prefab(new GameObject("cell"));
            cell.tag = "cell";
            Add<cellInfo>(cell);
            Set(grid, "cellPrefab", cell);
            grid.blocksItemPrefab = Host.Prefab(Sized(new GameObject("hintBlock"), Cell, Cell));
            Add<Image>(grid.blocksItemPrefab);
            // Drag in Game uses this object's position and lossyScale as the origin of cell
            // coordinates. With unit scale and Cell = 100, row 2 col 3 lies 300 across and 200 up
            // from it.
            grid.parentForChild = cells;

            // BuildVisitor must run before the hideObjects and visibleObjects lookups below, which
            // find its children by name. BuildPanel receives cells so its new items land under the
            // grid's parent.
            VisitorPanel visitor = BuildVisitor(root, game, blocker);
            FillItemsScroll panel = BuildPanel(root, cells, out ScrollRect scroll);

            Set(game, "gridController", grid);
            Set(game, "visitor", visitor);
            Set(game, "fillTitemsScroll", panel);
            Set(game, "scrollRectItemPanel", scroll);
            Set(game, "parentWindow", windows);
            Set(game, "winWindowPref", WinWindow());
            Set(game, "loseWindowPref", LoseWindow("loseWindow"));
            // The leave dialog reuses the lose window builder under another name. Each call builds
            // its own prefab, shop and no-connection message.
            Set(game, "exitWindow", LoseWindow("leaveWindow"));
            Set(game, "carContent", NewItemsCar());
            Set(game, "happySec", 1f);
            Set(game, "rayCastPane", blocker);
            Set(game, "particleStar", stars);
            Set(game, "tapNextBuild", Make("tapNextBuild", root, false));
            // Transform.Find returns null for a missing child, and reading .gameObject then
            // throws. These names must therefore match the tips label and the unlimited object
            // that BuildVisitor creates.
            Set(game, "hideObjects", new[] { root.transform.Find("visitor").Find("tips").gameObject });
            Set(game, "visibleObjects", new[] { root.transform.Find("visitor").Find("unlimited").gameObject });
            Prefabs.Press(root, "exit", game, "ExitLvl");
            Prefabs.Loader(root);
            root.SetActive(true);
        }

        /// <summary>
        /// Sets width and height and returns the same object so calls nest, as in
        /// Host.Prefab(Sized(...)). The transform must be a RectTransform, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private static GameObject Sized(GameObject go, float width, float height)
        {
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            return go;
        }

        /// <summary>
        /// Each placeholder is a 1x1 texture used whole, with a centred pivot. Only the name tells
        /// them apart: Show prints it in angle brackets, such as &lt;houseBuilt&gt;, and falls back
        /// to the size, 1x1, when the name is empty.
        /// </summary>
        internal static Sprite Blank(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// Adds a child of that name with a Text and returns the Text. Show then prints the name
        /// and any text, and callers pass the Text straight to Set.
        /// </summary>
        private static Text Label(GameObject parent, string name)
        {
            return Add<Text>(Make(name, parent));
        }

        /// <summary>
        /// The visitor: face (tapped for a tip), day and tips texts, house icons, the hint paper
        /// and the bubble, with the clips whose events the scripts wait for.
        /// </summary>
        private static VisitorPanel BuildVisitor(GameObject root, GameSceneController game, Image blocker)
        {
            GameObject go = Make("visitor", root);
            VisitorPanel visitor = Add<VisitorPanel>(go);
            Animator animator = Add<Animator>(go);
            // rotateVisitor lasts 1 and names setRotateBg, fiftyPercent and
            // endRotationVisitorAnimation at 0.25, 0.5 and 1. rotateHead and cry carry no events.
            animator.AddClip("rotateVisitor", 1f, Vector3.zero, (0.25f, "setRotateBg"), (0.5f, "fiftyPercent"), (1f, "endRotationVisitorAnimation"));
            animator.AddClip("rotateHead", 0.5f, Vector3.zero);
            animator.AddClip("cry", 0.5f, Vector3.zero);

            // The face is a pressable object whose tap calls tapToAnimalface on the controller;
            // its Image becomes the visitor's placeVisitor.
            Image face = Prefabs.Press(go, "face", game, "tapToAnimalface").gameObject.AddComponent<Image>();
            GameObject day = Make("dayPanel", go);
            Add<Image>(day);
            GameObject housesArea = Sized(Make("housesArea", go), 400, 300);
            // The houses row is 400 by 100 inside a 400 by 300 area, and the visitor receives it
            // as contentHousesPanel.
            GameObject houses = Sized(Make("houses", housesArea), 400, 100);
            Make("unlimited", go, false);

            GameObject paper = Sized(Make("paper", go), 800, 600);
            tips tipsPlace = Add<tips>(paper);
            panelTipsAnimation paperAnimation = Add<panelTipsAnimation>(paper);
            Animator paperAnimator = Add<Animator>(paper);
            paperAnimator.AddClip("open=true", 0.3f, Vector3.zero);
            // Opening has no events, while closing names closeTips and hide together at 0.3, the
            // clip's full length.
            paperAnimator.AddClip("open=false", 0.3f, Vector3.zero, (0.3f, "closeTips"), (0.3f, "hide"));
            Add<Button>(paper).onClick.AddPersistentListener(tipsPlace, "ClickTips");
            Set(tipsPlace, "paperAnimator", paperAnimator);
            Set(tipsPlace, "rayCastPane", blocker);
            Set(paperAnimation, "tipsPlace", blocker);
            // BlockData in Game compares a hint's parent with getVisitor().gettipsPlaceContent(),
            // which is this object once it is set below. Its children named with the Blocks/
            // prefix are printed as hints with row and column.
            GameObject hint = Make("hint", paper);
            GameObject subTip = Make("subTip", go);
            Add<Animator>(subTip);

            Set(visitor, "fillHousePicture", Blank("houseBuilt"));
            Set(visitor, "EmptyHousePicture", Blank("houseToBuild"));
            Set(visitor, "contentHousesPanel", houses);
            Set(visitor, "tipsPlace", tipsPlace);
            Set(visitor, "tipsPlaceContent", hint);
            Set(visitor, "tipsText", Label(go, "tips"));
            Set(visitor, "dayText", Label(go, "day"));
            Set(visitor, "placeVisitor", face);
            Set(visitor, "BG", Blank("visitorBack"));
            Set(visitor, "bgDayPlace", new[] { Blank("dayPlace") });
            Set(visitor, "dayPanel", day);
            Set(visitor, "bable", Sized(Make("bubble", go), 300, 200));
            Set(visitor, "subTipObj", subTip);
            return visitor;
        }

        /// <summary>
        /// The block panel: a scroll view with one content a tab (roof, arch, door, stairs, wall),
        /// its tabs, arrows, and the block and empty cell prefabs.
        /// </summary>
        private static FillItemsScroll BuildPanel(GameObject root, GameObject cells, out ScrollRect scroll)
        {
            // The panel is 200 by 775 and each item 200 by 155, so five items fill its height.
            GameObject go = Sized(Make("panel", root), 200, 775);
            scroll = Add<ScrollRect>(go);
            scroll.verticalScrollbar = Add<Scrollbar>(Make("scrollbar", go));
            FillItemsScroll panel = Add<FillItemsScroll>(go);
            Set(panel, "scroll", scroll);
            Set(panel, "arrowUp", Make("up", go));
            Set(panel, "arrowDown", Make("down", go));
            panel.parentForNewItem = cells;

            GameObject piece = Host.Prefab(new GameObject("piece"));
            Add<Image>(Make("image", piece));
            // Each item has its own image child plus a piece prefab, given as prefabItemCell, with
            // an image child of its own.
            GameObject item = Host.Prefab(Sized(new GameObject("item"), 200, 155));
            createItemCell itemCell = Add<createItemCell>(item);
            Add<cellInfo>(item);
            Set(itemCell, "imageContent", Add<Image>(Make("image", item)));
            Set(itemCell, "prefabItemCell", piece);
            Set(itemCell, "speedMoveBack", 50f);
            Set(itemCell, "pading", new Vector2(20, 20));
            panel.itemCellPrefab = item;
            // The empty cell prefab has the same 200 by 155 size as an item.
            Set(panel, "emptyItemCellPrefab", Host.Prefab(Sized(new GameObject("empty"), 200, 155)));

            var contents = new List<FillItemsScroll.typeContent>();
            GameObject tabs = Make("tabs", root);
            foreach (string type in new[] { "roof", "arch", "door", "stairs", "wall" })
            {
                // One inactive content per type, named with the Blocks suffix, such as roofBlocks.
                // The matching tab holds it as ScrollContent, which Drag in Game reads through
                // tabBtns.current.
                GameObject content = Make(type + "Blocks", go, false);
                contents.Add(new FillItemsScroll.typeContent { nameType = type, content = content });
                GameObject tab = Make(type, tabs);
                tabBtns button = Add<tabBtns>(tab);
                button.ScrollContent = content;
                button.normalImg = Blank("tab");
                button.selectImg = Add<Image>(Make("selected", tab));
                Add<Button>(tab).onClick.AddPersistentListener(button, "OnClick");
                // Only roof becomes firstTab.
                if (type == "roof")
                {
                    Set(panel, "firstTab", button);
                }
            }
            // ListContents keeps the loop's order: roof, arch, door, stairs, wall.
            panel.ListContents = contents.ToArray();
            return panel;
        }

        /// <summary>The win window: title, next, menu and share.</summary>
        private static GameObject WinWindow()
        {
            GameObject go = Host.Prefab(new GameObject("win"));
            winWindow win = Add<winWindow>(go);
            Set(win, "youWinText", Label(go, "title"));
            // The next button is both pressed into goToNextLvl and stored on the window as next.
            Set(win, "next", Prefabs.Press(go, "next", win, "goToNextLvl"));
            Set(win, "shareImagePath", "shareImg");
            Prefabs.Press(go, "menu", win, "goToMenu");
            Prefabs.Press(go, "share", win, "Share");
            return go;
        }

        /// <summary>The lose or leave window: restart or close, menu, shop and share.</summary>
        private static GameObject LoseWindow(string name)
        {
            GameObject go = Host.Prefab(new GameObject(name));
            loseWindow lose = Add<loseWindow>(go);
            Set(lose, "main", Label(go, "title"));
            Set(lose, "remainingLevels", Label(go, "houses"));
            // The close and restart buttons are stored as objects, not Buttons, alongside the
            // presses that call closeWind and restart.
            Set(lose, "closeObj", Prefabs.Press(go, "close", lose, "closeWind").gameObject);
            Set(lose, "restartObj", Prefabs.Press(go, "restart", lose, "restart").gameObject);
            Set(lose, "purchasePrefab", Prefabs.Shop());
            Set(lose, "internetNotFound", Prefabs.MessageOk("internetNotFound").GetComponent<messageOkWindow>());
            Set(lose, "shareImagePath", "shareImg");
            Prefabs.Press(go, "menu", lose, "goToMenu");
            Prefabs.Press(go, "shop", lose, "Purchase");
            Prefabs.Press(go, "share", lose, "share");
            return go;
        }

        /// <summary>
        /// The new-items car: it drives across its content, showing each new animal and block;
        /// OK appears after the first step.
        /// </summary>
        private static GameObject NewItemsCar()
        {
            GameObject go = Host.Prefab(Sized(new GameObject("newItems"), 1920, 1080));
            GameObject car = Make("car", go);
            carMove move = Add<carMove>(car);
            Add<AudioSource>(car);
            // The unnamed clip lasts 4, with StartAnimation at 0 and EndAnimation at 4, its end.
            Add<Animator>(car).AddClip(string.Empty, 4f, new Vector3(2000, 0, 0), (0f, "StartAnimation"), (4f, "EndAnimation"));
            GameObject shown = Host.Prefab(new GameObject("newItem"));
            Add<Image>(shown);
            Add<Image>(Make("image", shown));
            Set(move, "gameContent", (RectTransform)go.transform);
            Set(move, "newItemContentPrefab", shown);
            Set(move, "smokePrefab", Host.Prefab(new GameObject("smoke")));
            Set(move, "marginBottom", 100f);
            Set(move, "newItemSoundPath", "Sounds/click");
            // OK starts hidden, and carMove receives it directly as okBtn.
            Button ok = Prefabs.Press(go, "ok", move, "OnClick");
            ok.gameObject.SetActive(false);
            move.okBtn = ok;
            return go;
        }
    }
}
