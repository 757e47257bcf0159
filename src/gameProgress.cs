/*
 * Holds player progress and stores it as JSON in PlayerPrefs: per-level play records, unlocked
 * difficulty names, difficulties waiting for an unlock animation, and a heart count. load restores
 * it and save writes the whole object back. setUnlockDiff, addHeart and addLvlToProgress save at
 * once, while changes to the animation list stay in memory. addLvlToProgress adds and updates
 * level records, and the query methods read them to find unlocked items and animals, first visits,
 * finished levels and the last win per difficulty, using GameController's difficulty and catalogue
 * data.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class gameProgress
{
    /// <summary>
    /// Entries are appended in first-play order and later updated in place; addLvlToProgress keeps
    /// them to one per level key.
    /// </summary>
    [SerializeField] private progresStruct[] progress = new progresStruct[0];
    [SerializeField] public string[] nameUnlickDiff = new string[0];
    [SerializeField] public string[] needAnimationDiff = new string[0];
    [SerializeField] public int countHeart = 0;

    public void addNeedAnimDiff(string name)
    {
        // Names already queued are ignored, so the listener fires once for each newly added name.
        for (int i = 0; i < needAnimationDiff.Length; i++)
        {
            if (needAnimationDiff[i] == name)
            {
                return;
            }
        }

        Array.Resize(ref needAnimationDiff, needAnimationDiff.Length + 1);
        needAnimationDiff[needAnimationDiff.Length - 1] = name;
        OnNeedUnlock?.Invoke(name);
    }

    /// <summary>
    /// Static, so every instance shares it and it is not written to JSON.
    /// </summary>
    public static Action<string> OnNeedUnlock;

    public bool isExistNeedAnimDiff(string name)
    {
        return needAnimationDiff.Contains(name);
    }

    public void delNeedAnimDiff(string name)
    {
        if (needAnimationDiff.Contains(name))
        {
            // Removes every occurrence of the name.
            needAnimationDiff = needAnimationDiff.Where(x => x != name).ToArray();
        }
    }

    public bool needAnimDiffIsEmpty()
    {
        return needAnimationDiff.Length == 0;
    }

    public bool isdiffUnnlock(string nameDiff)
    {
       return true;
    }

    public void savePurchase(string name)
    {
        // Only hard and medium set a flag; any other name is ignored.
        switch (name)
        {
            case "hard":
                PlayerPrefs.SetInt("hard", 1);
                break;
            case "medium":
                PlayerPrefs.SetInt("medium", 1);
                break;
        }
    }


    public void setUnlockDiff(string name)
    {
        // Appends without checking for duplicates and saves right away.
        Array.Resize(ref nameUnlickDiff, nameUnlickDiff.Length + 1);
        nameUnlickDiff[nameUnlickDiff.Length - 1] = name;
        save();
    }

    public delegate void changeProgress(progresStruct progress);

    private event changeProgress changeProgressHandler;

    public void AddOnChangeProgress(changeProgress proc)
    {
        changeProgressHandler += proc;
    }

    public void DelOnChangeProgress(changeProgress proc)
    {
        changeProgressHandler -= proc;
    }

    private void OnCanngeProgress(progresStruct obj)
    {
        if (changeProgressHandler != null)
        {
            changeProgressHandler(obj);
        }
    }

    public void load()
    {
        string gameProgressPref = PlayerPrefs.GetString(AppSettings.namePrefProgress);
        // When nothing is stored, the fields keep their initial empty values.
        if (gameProgressPref != string.Empty)
        {
            gameProgress gmProgress = JsonUtility.FromJson<gameProgress>(gameProgressPref);
            progress = gmProgress.progress;
            countHeart = gmProgress.countHeart;
            nameUnlickDiff = gmProgress.nameUnlickDiff;
            // If the stored JSON yields no array for this field, an empty one is used instead.
            if (nameUnlickDiff == null)
            {
                nameUnlickDiff = new string[] { };
            }
        }
    }


    public string[] getUnlockBlock(string diffName)
    {
        string[] diffsName = GameController.instance().difficulty.getUnlockDiffLower(diffName);
        // Keeps completed levels whose difficulty is in the list returned for diffName, then
        // gathers the catalogue item keys for each of those levels.
        string[] lvlsUncorect = progress.Where(x => x.complete && diffsName.Contains(x.lvlKey.difficultyKey))
            .Select(x => x.lvlKey.getStringKey()).ToArray();
        var result = new System.Collections.Generic.List<string>() { };
        for (int i = 0; i < lvlsUncorect.Length; i++)
        {
            result.AddRange(GameController.instance().allItemAndAnimals.getItemsByLvl(lvlsUncorect[i]).Select(y => y.key)
                .ToArray());
        }

        return result.ToArray();
    }

    public string[] getUnlockVisitors(string diffName)
    {
        string[] diffsName = GameController.instance().difficulty.getUnlockDiffLower(diffName);
        // Same selection as getUnlockBlock, but collects animal keys.
        string[] lvlsUncorect = progress.Where(x => x.complete && diffsName.Contains(x.lvlKey.difficultyKey))
            .Select(x => x.lvlKey.getStringKey()).ToArray();
        var result = new System.Collections.Generic.List<string>() { };
        for (int i = 0; i < lvlsUncorect.Length; i++)
        {
            result.AddRange(
                GameController.instance().allItemAndAnimals.getAnimalsByLvl(lvlsUncorect[i]).Select(y => y.key)
                    .ToArray());
        }

        return result.ToArray();
    }

    public string[] getUnlockDiff()
    {
        return nameUnlickDiff;
    }

    public void addHeart(int count)
    {
        countHeart += count;
        save();
    }

    public bool firstTimeAtTheLevel(levelsBd.lvlKey lvlKey)
    {
        // Any record counts, won or not.
        return !progress.Any(x => x.lvlKey == lvlKey );
    }

    public bool thisLvlIsFinish(levelsBd.lvlKey lvlKey)
    {
        for (int i = 0; i < progress.Length; i++)
        {
            if (progress[i].lvlKey == lvlKey && progress[i].complete)
            {
                return true;
            }
        }

        return false;
    }

    public levelsBd.lvlKey getLastPlayLevel()
    {
        if (progress.Length != 0)
        {
            // Replays update records in place, so this is the level most recently played for the
            // first time, not the last one replayed.
            return progress[progress.Length - 1].lvlKey;
        }

        return default(levelsBd.lvlKey);
    }

    public levelsBd.lvlKey getLastWinLevel(string diffName)
    {
        if (progress.Length != 0)
        {
            // Scans from the end, so the most recently added completed level of that difficulty is
            // returned; the default key when none matches.
            for (int i = progress.Length - 1; i >= 0; i--)
            {
                if (progress[i].complete && progress[i].lvlKey.difficultyKey == diffName)
                {
                    return progress[i].lvlKey;
                }
            }
        }
        else
        {
            Debug.LogError("progeress empty");
        }

        return default(levelsBd.lvlKey);
    }


    public void save()
    {
        // Serializes the public and SerializeField fields; the progress event and the static
        // listener are not stored.
        PlayerPrefs.SetString(AppSettings.namePrefProgress, JsonUtility.ToJson(this));
    }

    public void addLvlToProgress(levelsBd.lvlKey lvlKey, bool winLvl)
    {
        Debug.LogError("Add progress:" + lvlKey.ToString());
        // With no match, FirstOrDefault yields a default record whose key differs from lvlKey,
        // which selects the new-entry branch.
        progresStruct findInProgress =
            progress.FirstOrDefault(x => x.lvlKey == lvlKey);

        if (findInProgress.lvlKey != lvlKey)
        {
            Array.Resize(ref progress, progress.Length + 1);
            findInProgress.lvlKey = lvlKey;
            findInProgress.complete = winLvl;
            findInProgress.coundPlay = 1;
            findInProgress.numberOfAttempts = 1;
            progress[progress.Length - 1] = findInProgress;
            // Each newly recorded level awards one heart.
            countHeart++;
        }
        else
        {
            // Records are structs, so edits must go through the array; Array.IndexOf finds the
            // stored copy by value.
            int indexElement = Array.IndexOf(progress, findInProgress);
            progress[indexElement].coundPlay++;
            if (winLvl)
            {
                progress[indexElement].complete = true;
                // Attempts become the play count at the time of the win: two losses then a win
                // leave both coundPlay and numberOfAttempts at 3.
                progress[indexElement].numberOfAttempts = progress[indexElement].coundPlay;
            }
            findInProgress = progress[indexElement];
        }

        // Listeners receive the updated record before it is saved.
        OnCanngeProgress(findInProgress);
        save();
    }

    [Serializable]
    public struct progresStruct
    {
        [SerializeField] public levelsBd.lvlKey lvlKey;
        [SerializeField] public int coundPlay;
        [SerializeField] public int numberOfAttempts;
        [SerializeField] public bool complete;
    }
}
