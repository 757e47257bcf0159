/*
 * Builds the level-select grid for the chosen difficulty. Awake starts the menu music unless it is
 * already the current clip, loads that difficulty's levels, and works out which level is open
 * next: the one after the last won level, or the first level of the difficulty when that lookup
 * gives a default key. fillGrid then creates one cell per level, numbers it, and marks it as won,
 * last-open or locked. Start shows the banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadMenuGrid : MonoBehaviour
{

    public GameObject cellMenuPrefab;
    public GameObject contentCell;
    levelsBd.lvlStuct[] levelStruct;

    const int MAX_ROW = 4;

	[SerializeField]
	Sprite winLvl;
	[SerializeField]
	Sprite notWinText;
	[SerializeField] 
	Sprite openLvl;

	levelsBd.lvlStuct lastOpenLvl;
    void Awake()
    {
        if (!MusicSoundController.current.playNow( MusicSoundController.current.bdMenu))
        {
            MusicSoundController.current.PlayGameBackgroundMusic(MusicSoundController.current.bdMenu);
        }
		difficulty.diffStruct currentDifficulty = GameController.instance().choiceDifficulty;
        levelStruct = GameController.instance().levelsBd.getLvlsBydifficultyKey(currentDifficulty.key);
		levelsBd.lvlKey lastOpenLvlkey= GameController.instance().gameProgress.getLastWinLevel(GameController.instance().choiceDifficulty.key);
		// The saved progress gives the last won key, and this replaces it with the key of the
		// level that follows it.
		lastOpenLvlkey = GameController.instance().levelsBd.getNextLvlBy (lastOpenLvlkey).lvlKey;
		if (lastOpenLvlkey.Equals(default(levelsBd.lvlKey))) {
			lastOpenLvl = GameController.instance ().levelsBd.getFirsLvlByDifficultyKey (GameController.instance ().choiceDifficulty.key);
		} else {
			lastOpenLvl = GameController.instance ().levelsBd.lvlStuctFindByKey (lastOpenLvlkey);
		}
        fillGrid();
    }

    private void Start() {
        GlobalController.current.ShowBanner();
    }

    void fillGrid() {
        GameObject menuCell;
        gameProgress game = GameController.instance().gameProgress;
        // Sizes the grid's constraint as the whole square root of the level count, capped at
        // MAX_ROW. For example, 10 levels give 3 and 25 levels give 5, which is capped to 4.
        var maxRow = (int)Mathf.Sqrt(levelStruct.Length);
        if (maxRow > MAX_ROW) {
            maxRow = MAX_ROW;
        }
        // Whether this fixes columns or rows depends on the constraint mode set on the
        // GridLayoutGroup.
        contentCell.GetComponent<GridLayoutGroup>().constraintCount=maxRow;
        for (int i = 0; i < levelStruct.Length; i++)
        {
            menuCell = Instantiate(cellMenuPrefab);
            menuCell.transform.SetParent(contentCell.transform, false);
            menuCell.GetComponent<menuCell>().setKeyValue(levelStruct[i].lvlKey);
            // The won check comes first, so a finished level is never shown as the open one even
            // if it equals lastOpenLvl.
            if (game.thisLvlIsFinish(levelStruct[i].lvlKey))
            {
				menuCell.GetComponent<menuCell>().setWin(winLvl);
				menuCell.GetComponent<menuCell>().setWinFlag();

			}
			else if (lastOpenLvl.Equals(levelStruct[i])) {
				// The label is the 1-based position in the difficulty's array, not a value taken
				// from the key.
				menuCell.GetComponent<menuCell>().setOpenLvl((i + 1).ToString(),openLvl);
				menuCell.GetComponent<menuCell>().setLastOpenFlag();
			}
			else
			{
				menuCell.GetComponent<menuCell>().setOpenLvl((i + 1).ToString(),notWinText);
				menuCell.GetComponent<menuCell>().setlockCellFlag();
			}
        }
    }

    public void goToDiffMenu() {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        ScenesLoader.LoadScene("difficultyMenu");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
