/*
 * Shows an addition question with two random operands and checks the answer typed in, which is
 * capped at two digits. A correct answer destroys the popup and asks GlobalController to rate the
 * game. Any other answer clears the input and generates a new question.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class calculator : MonoBehaviour {
    public Text text;
    public Text resText;
    private string _insertNum = System.String.Empty;
    private System.Random rand = new System.Random();
    private GameObject calc;
    private int answer;
	// Use this for initialization
	void Start () {
        calc = GameObject.Find("calculat(Clone)");
        Generate();
	}

    public void Generate()
    {
        // The upper bound of Next is exclusive, so the operands are 2 to 9 and the answers 4 to
        // 18, never more than the two digits addNum accepts.
        int first = rand.Next(2, 10);
        int second = rand.Next(2, 10);
        answer = (first + second);

        text.text = String.Format("{0} + {1} =", first, second);
        resText.text = System.String.Empty;
    }

    public void addNum(char ch)
    {
        if (_insertNum.Length < 2)
        {
            _insertNum += ch;
            resText.text = _insertNum;
        }
    }

    public void OnDestroy()
    {

    }

    public void OnMouseUp()
    {

        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        // Checking for empty input first keeps int.Parse from throwing when the player submits
        // nothing.
        if ((_insertNum != System.String.Empty) && (answer == int.Parse(_insertNum)))
        {
            UnityEngine.Object.Destroy(calc);
            GlobalController.current.RateGame();
        }
        else
        {
            resText.text = System.String.Empty;
            _insertNum = System.String.Empty;
            Generate();
        }
    }
	

	// Update is called once per frame
	void Update () {
	
	}
}
