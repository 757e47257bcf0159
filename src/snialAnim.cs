/*
 * Runs a snail's up-and-down cycle. The end of each phase records the state and schedules the next
 * Animator trigger after a delay: 2 seconds at the top and 5 at the bottom. A click matters only
 * while the snail is moving up; it fires "fail", and onEndFail then restarts the climb after 3
 * seconds.
 */
using UnityEngine;

public class snialAnim : MonoBehaviour
{
    [SerializeField]
    private Animator snailAnim;
    [SerializeField]
    private snail stateSnail;

    public enum snail { moveUp, moveDown, waitTop, waitBot }

    public void setStartPosition()
    {
        stateSnail = snail.waitBot;

        // The first climb begins 2 seconds after setStartPosition.
        StartCoroutine(animationController.wait(2, delegate ()
        {
            snailAnim.SetTrigger("moveUp");
        }));
    }

    public void click()
    {
        // Clicks during moveDown, waitTop or waitBot are ignored.
        if ((stateSnail == snail.moveUp))
        {
            snailAnim.SetTrigger("fail");
            Debug.LogError("Click Snail");
        }
    }

    private void onEndFail()
    {
        Debug.LogError("onEndFail");
        stateSnail = snail.waitBot;
        StartCoroutine(animationController.wait(3, delegate ()
        {
            snailAnim.SetTrigger("moveUp");
        }));
    }

    private void endMoveUpAnimation()
    {
        stateSnail = snail.waitTop;

        StartCoroutine(animationController.wait(2, delegate ()
        {
            snailAnim.SetTrigger("moveDown");
        }));
    }

    private void StartMoveDown()
    {
        stateSnail = snail.moveDown;
    }

    private void StartMoveUp()
    {
        stateSnail = snail.moveUp;
    }

    private void EndMoveDownSnial()
    {
        Debug.LogError("EndMoveDown");
        stateSnail = snail.waitBot;
        StartCoroutine(animationController.wait(5, delegate()
        {
            Debug.LogError("EndMoveDown callback");
            snailAnim.SetTrigger("moveUp");
        }));
    }
}
