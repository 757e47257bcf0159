/*
 * Holds the ordered list of difficulty levels, each with a heart requirement and the block and
 * animal keys it adds. Position in diffArr sets the rank, and compare, getNextDiff and
 * getUnlockDiffLower all rely on it. getLowerAnimalName combines that order with the list of
 * unlocked difficulties in GameController's game progress.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class difficulty
{
    [SerializeField] public diffStruct[] diffArr;

    [System.Serializable]
    public struct diffStruct
    {
        [SerializeField] public string key;
        [SerializeField] public int countHeartNeed;
        [SerializeField] public string[] addBlockKey;
        [SerializeField] public string[] addAnimalKey;
    }

    public difficulty()
    {
        diffArr = new diffStruct[0];
    }

    /// <summary>
    /// Returns -1 if diffKey1 comes first in diffArr, 1 if diffKey2 does, and 0 for equal keys or
    /// when neither is found. With the order easy, medium, hard, compare("easy","hard") gives -1.
    /// </summary>
    public int compare(string diffKey1, string diffKey2)
    {
        if (diffKey1 == diffKey2)
        {
            return 0;
        }
        for(int i=0;i< diffArr.Length; i++)
        {
            if (diffKey1 == diffArr[i].key)
            {
                return -1;
            }
            if(diffKey2 == diffArr[i].key)
            {
                return 1;
            }
        }
        return 0;
    }

    public void Load()
    {
        diffArr = JsonUtility.FromJson<difficulty>(Resources.Load<TextAsset>(AppSettings.nameFileDifficulty).text).diffArr;
    }

    public diffStruct findByKey(string key)
    {
        return diffArr.FirstOrDefault(x => x.key == key);
    }

    /// <summary>
    /// Returns the entry after the given key. For the last entry or an unknown key it returns an
    /// empty struct whose key is null.
    /// </summary>
    public diffStruct getNextDiff(string key)
    {
        bool findKey = false;
        for(int i=0;i<diffArr.Length;i++)
        {
            if (findKey)
            {
                return diffArr[i];
            }
            if (diffArr[i].key == key)
            {
                findKey = true;
            }
        }
        return new diffStruct();
    }

    public string[] getLowerAnimalName(string diffName)
    {
        List<string> addAnimalNames = new List<string>();
        string[] lowerName = getUnlockDiffLower(diffName);
        for (int i=0;i < lowerName.Length;i++)
        {
            // First would throw for a missing key, but every name here was taken from diffArr.
            addAnimalNames.AddRange(diffArr.First(x => x.key == lowerName[i]).addAnimalKey);
        }
        return addAnimalNames.ToArray();
    }

    public string[] getUnlockDiffLower(string nameDiff)
    {
        var allUnlockDiff = GameController.instance().gameProgress.getUnlockDiff();
        var currDiffIndex = System.Array.IndexOf(diffArr, diffArr.FirstOrDefault(x => x.key == nameDiff));
        // Keeps the requested level and every level before it. For medium in easy, medium, hard
        // this gives easy and medium, which are then filtered to those the progress lists as
        // unlocked.
        var lowerAndThisDiffNames = diffArr.Where((x, y) => y <= currDiffIndex).Select(z => z.key).ToList();
        return lowerAndThisDiffNames.Where(x => allUnlockDiff.Contains(x)).ToArray();
    }
}
