using UnityEngine;

/// <summary>
/// One digit key of the sum puzzle; forwards its character to the calculator.
/// </summary>
public class calcButtonNumber : MonoBehaviour {
    public char num;
    public calculator calculator;

    // Use this for initialization
    private void Start () {

	}


    /// <summary>
    /// OnMouseUp needs a collider on this object; the click sound plays even without a calculator.
    /// </summary>
    public void OnMouseUp()
    {
        if (calculator != null)
            calculator.addNum(num);
        else
            Debug.Log("calculator code not Found");

        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
    }

    // Update is called once per frame
    private void Update () {
	
	}
}
