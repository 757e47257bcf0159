/*
 * One level button in the select grid. LoadMenuGrid gives it a level key and one state flag.
 * onClick opens the level only for a won or last-open cell: it stores the key as GameController's
 * chosen level and loads gameScene. Otherwise it plays the locked sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuCell : MonoBehaviour {

    [SerializeField]
    bool win;
    [SerializeField]
	bool lastOpen;
    [SerializeField]
    bool lockCell;

    levelsBd.lvlKey lvlKey;
    public void setWinFlag() {
        win = true;
    }

    /// <summary>
    /// lockCell is not read here, so a cell with neither of these flags counts as locked.
    /// </summary>
    public bool canOpenLvl()
    {
        return win || lastOpen;
    }
	public void setLastOpenFlag() {
		lastOpen = true;
	}

    public void setlockCellFlag()
    {
        lockCell = true;
    }

    public void setKeyValue(levelsBd.lvlKey lvlKey) {
        this.lvlKey = lvlKey;
    }
    public bool checkIsUnlock()
    {
        return canOpenLvl();
    }

    public void onClick()
    {
        if (checkIsUnlock())
        {
            MusicSoundController.current.PlaySound(MusicSoundController.current.clickCellDay);
            // The chosen level is stored before the scene load starts.
            GameController.instance().choiceLvl = lvlKey;
            ScenesLoader.LoadScene("gameScene");
        }
        else
        {
            MusicSoundController.current.PlaySound(MusicSoundController.current.clickLockBtn);
        }
    }

    public void setWin(Sprite img)
    {
        // Won cells show only their sprite, so the number text is hidden.
        GetComponentInChildren<Text>().enabled = false;
        GetComponent<Image>().sprite = img;
    }

    public void setText(string text,Sprite img) {
        GetComponentInChildren<Text>().enabled = true;
        gameObject.GetComponentInChildren<Text>().text = text;
        GetComponent<Image>().sprite = img;
    }

	public void setOpenLvl(string text,Sprite img) {
		GetComponentInChildren<Text>().enabled = true;
		gameObject.GetComponentInChildren<Text>().text = text;
		GetComponent<Image>().sprite = img;
	}
}
