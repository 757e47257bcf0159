using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens the difficulty menu scene as soon as this scene starts.
/// </summary>
public class LoadScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("difficultymenu");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
