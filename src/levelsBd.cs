/*
 * Holds the level table read from a JSON text asset and answers queries over it: lookup by key,
 * levels of one difficulty or type, and stepping to the next level or next type. Grouping keeps
 * the order in which keys first appear in the file. So which difficulty counts as first or last,
 * and which level follows another, depend on that file order. Difficulty order for comparing
 * levels and for picking the first level comes from a difficulty object loaded on each call. Each
 * lvlStuct is identified by a lvlKey made of difficulty key, type and number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
    [Serializable]
    public class levelsBd {
      [SerializeField]
      public lvlStuct[] levelStruct;

      public levelsBd() {
        // Starts empty, so queries run before load find nothing instead of failing on a null
        // array.
        levelStruct = new lvlStuct[0];
      }

      public void load() {
        // Only the level array is kept from the parsed object. Resources.Load needs the asset
        // named in AppSettings to sit in a Resources folder.
        string txt = Resources.Load<TextAsset>(AppSettings.nameFilelevelsBd).text;
        levelStruct = JsonUtility.FromJson<levelsBd>(txt).levelStruct;
      }

      /// <summary>
      /// return 1 if the lvl1 is bigger lvl2
      /// </summary>
      public int compareLvl(lvlKey lvl1, lvlKey lvl2) {
        difficulty diff = new difficulty();
        diff.Load();
        // Difficulty decides first, and only equal difficulties fall back to level numbers, so the
        // sign of the result carries the answer. Example: same difficulty with lvlnum 4 against 7
        // gives a negative value.
        int diffCompare = diff.compare(lvl1.difficultyKey, lvl2.difficultyKey);
        if (diffCompare != 0) { return diffCompare; }
        return lvl1.lvlnum.CompareTo(lvl2.lvlnum);
      }

      public void save() {

      }
      /// <summary>
      /// Find lvl by Key
      /// </summary>
      public lvlStuct lvlStuctFindByKey(lvlKey lvlKey) {
        return levelStruct.FirstOrDefault(x => x.lvlKey == lvlKey);
      }
      /// <summary>
      /// get LVls with same key of defficulty
      /// </summary>
      /// <param name="key"></param>
      /// <returns></returns>
      public lvlStuct[] getLvlsBydifficultyKey(string key) {
        // Levels of one difficulty come back in file order, not sorted by number. An unknown key
        // gives an empty array.
        lvlStuct[] arrayTMP = new lvlStuct[0];

        //group by difficult
        var gr = levelStruct.GroupBy(x => x.lvlKey.difficultyKey);
        foreach (var item in gr) {
          if (item.Key == key) {
            arrayTMP = item.ToArray();
            break;
          }
        }
        return arrayTMP;
      }

      public lvlStuct[] getLvlsByType(string type) {
        return levelStruct.Where(x => x.lvlKey.lvlType == type).OrderBy(y => y.lvlKey.lvlnum).ToArray();
      }
      public lvlKey[] getNextTypeBy(string difficult, string typeLvl) {
        lvlStuct[] array = getLvlsBydifficultyKey(difficult);

        // Types are grouped in the order they first appear within this difficulty, and the group
        // after typeLvl is returned sorted by number. Example: with types A, B, C in file order,
        // typeLvl B returns C's keys, while C or an absent type logs an error and returns an empty
        // array.
        IEnumerable<IGrouping<string, lvlKey>> tmp = array.GroupBy(x => x.lvlKey.lvlType, x => x.lvlKey);
        bool next = false;
        foreach (var item in tmp) {
          if (next) {
            return item.OrderBy(x => x.lvlnum).ToArray();
          }
          if (item.Key == typeLvl) { next = true; }
        }
        Debug.LogError("NextType not found");
        return new lvlKey[0];
      }
      public lvlStuct getFirsLvlByDifficultyKey(string Difficulty) {
        // Returns the lowest-numbered level of the difficulty, or a default lvlStuct with null
        // keys when there is none.
        return levelStruct.Where(x => x.lvlKey.difficultyKey == Difficulty).OrderBy(y => y.lvlKey.lvlnum).FirstOrDefault();
      }
      public lvlStuct getNextLvlBy(lvlKey lvlKeyBefore) {
        lvlStuct[] currentDifPack = getLvlsBydifficultyKey(lvlKeyBefore.difficultyKey);

        bool next = false;
        // Walks the pack in file order and returns the entry right after the first one whose
        // number matches; only lvlnum is compared. Example: numbers 1, 2, 3 with lvlnum 2 give
        // level 3, and lvlnum 3 or an unmatched number gives the default lvlStuct.
        foreach (lvlStuct item in currentDifPack) {
          if (next) {
            return item;
          }
          if (item.lvlKey.lvlnum == lvlKeyBefore.lvlnum) { next = true; }
        }
        return default(lvlStuct);
      }
      public lvlStuct getLvlByKey(lvlKey key) {
        return levelStruct.FirstOrDefault(x => x.lvlKey == key);
      }

      public lvlStuct getLastLvl() {
        IEnumerable<IGrouping<string, lvlStuct>> gr = levelStruct.GroupBy(x => x.lvlKey.difficultyKey);
        // The last difficulty is the one whose key first appears latest in the file, and its
        // highest-numbered level is returned.
        IGrouping<string, lvlStuct> OneOrNul = gr.LastOrDefault<IGrouping<string, lvlStuct>>();
        return OneOrNul.OrderBy(x => x.lvlKey.lvlnum).LastOrDefault<lvlStuct>();
      }

      public lvlStuct getLastLvl(string diffName) {
        IEnumerable<IGrouping<string, lvlStuct>> gr = levelStruct.GroupBy(x => x.lvlKey.difficultyKey);
        IGrouping<string, lvlStuct> OneOrNul = gr.FirstOrDefault(y => y.Key == diffName);
        if (OneOrNul != null) {
          return OneOrNul.OrderBy(z => z.lvlKey.lvlnum).LastOrDefault<lvlStuct>();
        } else {
          return new lvlStuct();
        }
      }

      public lvlStuct getFirstLvl() {
        difficulty diff = new difficulty();
        diff.Load();
        // With no difficulties configured, the first difficulty in file order is used. Otherwise
        // the first entry of the difficulty list decides.
        if (diff.diffArr.Length == 0) {
          var gr = levelStruct.GroupBy(x => x.lvlKey.difficultyKey);
          return gr.FirstOrDefault<IGrouping<string, lvlStuct>>().OrderBy(y => y.lvlKey.lvlnum).FirstOrDefault();
        }
        return getFirsLvlByDifficultyKey(diff.diffArr[0].key);
      }

      [Serializable]
      public struct lvlKey {
        [SerializeField]
        public string difficultyKey;
        [SerializeField]
        public string lvlType;
        [SerializeField]
        public int lvlnum;
        public lvlKey(string difficultyKey, string lvlType, int lvlnum) {
          this.difficultyKey = difficultyKey;
          this.lvlType = lvlType;
          this.lvlnum = lvlnum;
        }

        /// <summary>
        /// Two keys are equal only when all three fields match, and strings are compared by value.
        /// </summary>
        public static bool operator == (lvlKey lvlKey1, lvlKey lvlkey2) {
          return lvlKey1.difficultyKey == lvlkey2.difficultyKey && lvlKey1.lvlType == lvlkey2.lvlType && lvlKey1.lvlnum == lvlkey2.lvlnum;
        }

        public static bool operator != (lvlKey lvlKey1, lvlKey lvlkey2) {
          return lvlKey1.difficultyKey != lvlkey2.difficultyKey || lvlKey1.lvlType != lvlkey2.lvlType || !(lvlKey1.lvlnum == lvlkey2.lvlnum);
        }
        public override string ToString() {
          return "difficultyKey:" + difficultyKey +
               " lvlType:" + lvlType +
               " lvlnum:" + lvlnum;
        }
        public string getStringKey() {
          // Joins the fields with slashes: difficulty d, type t and number 3 give d/t/3.
          return difficultyKey + "/" + lvlType + "/" + lvlnum;
        }

      }
      [Serializable]
      public struct pairNum {
        [SerializeField]
        public int num1;
        [SerializeField]
        public int num2;
        public pairNum(int num1, int num2) {
          this.num1 = num1;
          this.num2 = num2;
        }

        public override string ToString() {
          return String.Format("num1:{0}; num2:{1}", num1, num2);
        }

        public static bool operator == (pairNum val1, pairNum val2) {
          return (val1.num1 == val2.num1 && val1.num2 == val2.num2);
        }
        public static bool operator != (pairNum val1, pairNum val2) {
          return !(val1 == val2);
        }

      }

      [Serializable]
      public struct lvlStuct {
        [SerializeField]
        public lvlKey lvlKey;
        [SerializeField]
        public int[] countTips;
        [SerializeField]
        public int[] countDublicate;
        [SerializeField]
        public int countHouseBuild;
        [SerializeField]
        public int countBlockUsed;
        [SerializeField]
        public pairNum[] col_row;
        [SerializeField]
        public string[] curentVisitorKey;
      }

      public struct typeBlock {
        public const string roof = "roof";
        public const string arch = "arch";
        public const string stairs = "stairs";
        public const string wall = "wall";
        public const string door = "door";
        public const string column = "column";
        public const string window = "window";
      }

      [Serializable]
      public struct useItem {
        [SerializeField]
        public string groupFolder;
        [SerializeField]
        public int countBlock;
      }

    }
