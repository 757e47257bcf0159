/*
 * Shows a full-screen cover while a scene loads. blockScreen enables the Animator of the panel
 * registered in Start, if any, and starts loading the scene asynchronously with activation held
 * back; it always returns false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


//класс, осуществлящщий полноэкранную заглушку при загрузке сцен
public class loaderPanel : MonoBehaviour {

    private static loaderPanel _instance;
    private static AsyncOperation _operation;

    

    //загрузка сцены
    public static bool blockScreen(string nameScene) {
        if (_instance != null)
        {
            _instance.GetComponent<Animator>().enabled = true;
        }
        _operation = SceneManager.LoadSceneAsync(nameScene);
        // The loaded scene stays inactive until allowSceneActivation is set back to true on the
        // stored _operation.
        _operation.allowSceneActivation = false;
        return false;
    }
    void Start () {
        _instance = this;
	
	}
	
	void Update () {
	}

    

    private void startAnimation()
    {
        gameObject.transform.SetAsLastSibling();
        GetComponent<Image>().raycastTarget = true;
    }

    private void endAnimation()
    {
        Debug.LogError("EndAnimationBlackScreen");
    }
}
