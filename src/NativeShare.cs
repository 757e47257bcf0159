/*
 * Shares a bundled image and text on Android: it copies a Resources texture to a PNG in persistent
 * storage, then fires a send intent through a system chooser. Share is static, so it needs no
 * instance. The nested shareKeys struct holds string constants used as keys elsewhere.
 */
using UnityEngine;
using System.IO;

public class NativeShare : MonoBehaviour
{
    /// <summary>
    /// Each key's value equals its own field name.
    /// </summary>
    public struct shareKeys
    {
        public static string shareLvl1Sett = "shareLvl1Sett";
        public static string shareGetLvl2 = "shareGetLvl2";
        public static string shareLvl2Sett = "shareLvl2Sett";
        public static string shareLvl3 = "shareLvl3";
        public static string shareLvl3Sett = "shareLvl3Sett";
        public static string ShareCake = "ShareCake";
    }

    public static void Share(string shareText, string imagePath, string url, string subject = "")
    {
        // Only a null url falls back to the GlobalController link; an empty string is kept and
        // still appended after a newline.
        if(url == null){
          url = GlobalController.current.androidGameLink;
        }
        // imagePath is a Resources path without extension; if the texture is missing, an error is
        // logged and nothing is shared.
        Texture2D tex = Resources.Load<Texture2D>(imagePath);
        if (tex == null)
        {
            Debug.LogError("share img not found!!!");
            return;
        }
        byte[] bytes = tex.EncodeToPNG();
        // The file name is fixed, so each share overwrites the image written by the previous one.
        string filePath = Path.Combine(Application.persistentDataPath, "ico.png");
        File.WriteAllBytes(filePath, bytes);
        AndroidJavaClass unityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject> ("currentActivity");
        AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
        intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
        // getUriForFile needs a FileProvider registered under this authority, the app identifier
        // plus ".provider".
        string packageName = Application.identifier +".provider";
        AndroidJavaClass fileProviderClass = new AndroidJavaClass("android.support.v4.content.FileProvider");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", filePath);
        AndroidJavaObject fileUri = fileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, packageName, fileObject);
        intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), fileUri);
        intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), shareText + "\n" + url);
        intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject> ("setType", "image/*");
        // subject is also passed as the chooser title.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call ("startActivity", jChooser);

    }
}
