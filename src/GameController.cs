/*
 * Startup controller that creates and loads each data store, exposes itself through a static
 * accessor, and picks the current level from saved progress.
 */
using System.Linq;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public difficulty difficulty;
    public gameProgress gameProgress;
    public unlockItems unlockItem;
    public allItemsAndAnimals allItemAndAnimals;
    public difficulty.diffStruct choiceDifficulty;
    public levelsBd.lvlKey choiceLvl;
    public levelsBd.lvlStuct curresntLvl;

    private static GameController _instance;
    public levelsBd levelsBd;

    /// <summary>
    /// Returns null until Start has run on the scene's controller.
    /// </summary>
    public static GameController instance()
    {
        return _instance;
    }

    private void Start()
    {
        _instance = this;
        difficulty = new difficulty();
        difficulty.Load();
        levelsBd = new levelsBd();
        levelsBd.load();
        unlockItem = new unlockItems();
        unlockItem.load();
        allItemAndAnimals = new allItemsAndAnimals();
        allItemAndAnimals.load();
        gameProgress = new gameProgress();
        gameProgress.load();
        // When no difficulty is recorded as unlocked, the first difficulty is unlocked and saved.
        if (gameProgress.getUnlockDiff().Length == 0)
        {
            gameProgress.setUnlockDiff(difficulty.diffArr.FirstOrDefault().key);
        }
        levelsBd.lvlKey lvlkey = gameProgress.getLastWinLevel(difficulty.diffArr.FirstOrDefault().key);

        // With no won level in the first difficulty, play starts at the first level, which is
        // recorded as an unwon entry; otherwise play resumes at the level after the last win.
        if (lvlkey.Equals(default(levelsBd.lvlKey)))
        {
            curresntLvl = levelsBd.getFirstLvl();
            gameProgress.addLvlToProgress(curresntLvl.lvlKey, false);
            return;
        }

        curresntLvl = levelsBd.getNextLvlBy(lvlkey);
    }
}
