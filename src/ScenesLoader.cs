/*
 * Loads scenes in Single mode through a static entry point. It first plays the transition
 * animation on the most recently started loader panel, if one exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScenesLoader : MonoBehaviour
{
  static string _activeSceneName = string.Empty;

    static AsyncOperation _operation = new AsyncOperation ();

    static ScenesLoader currPanel;

    void Start(){
        currPanel = this;
        
    }

    public static void LoadScene (string name){
      if(currPanel != null){
        currPanel.playAnimation();  
      }
       

     _operation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);


    }

    /// <summary>
    /// Enabling the Animator starts the transition; making the Image a raycast target blocks clicks
    /// on the UI beneath while the scene loads.
    /// </summary>
    void playAnimation(){
      currPanel.GetComponent<Animator>().enabled = true;
      GetComponent<Image>().raycastTarget = true;
    }

    void onStartAnimation(){
      Debug.LogError("AnimationStart");
    }
}
