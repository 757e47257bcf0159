/*
 * Holds global static settings: resource paths for the level, item, progress and difficulty JSON
 * data, a version number, a flag for clearing player prefs and a tip count.
 */
using UnityEngine;
public class AppSettings
{
    public static int version = 1;

    public static string nameFilelevelsBd = "Jsons/levelsBd";
    public static string namePrefUnlockItems = "Jsons/unlockItems";
    public static string nameFileAllItemsAndAnimals = "Jsons/allItemsAndAnimals";
    public static string namePrefProgress = "Jsons/gameProgress";
    public static string nameFileDifficulty = "Jsons/Difficulty";
    public static bool clearPlayerPref = false;
    public static int addTipsToAll = 2;
}
