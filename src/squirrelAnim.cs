/*
 * Alternates a squirrel between two idle animations and plays a move on click. When wait1 ends,
 * wait2 is triggered 2 seconds later. When wait2 ends, wait1 follows after 3 seconds, and when a
 * move ends, wait1 follows after 6.
 */
using UnityEngine;


public class squirrelAnim : MonoBehaviour
{
    [SerializeField]
    private Animator _squirrelAnim;
    [SerializeField]
    private squirrel squirrelState;

    public enum squirrel {wait1, wait2, move }

    private void onWait1End()
    {
        StartCoroutine(animationController.wait(2, delegate ()
        {
            // This check cancels a pending idle switch if a click started a move during the delay.
            if (squirrelState != squirrel.move)
            {
                _squirrelAnim.SetTrigger("wait2");
                squirrelState = squirrel.wait2;
            }
        }));
    }

    private void onWait2End()
    {
        StartCoroutine(animationController.wait(3, delegate ()
        {
            if(squirrelState != squirrel.move)
            { 
            squirrelState = squirrel.wait1;
                _squirrelAnim.SetTrigger("wait1");
            }
        }));
    }

    private void endMove()
    {
        StartCoroutine(animationController.wait(6, delegate ()
        {
            // There is no state check here, so every finished move returns to wait1. Clicks stay
            // ignored until then, because the state remains move.
            _squirrelAnim.SetTrigger("wait1");
            squirrelState = squirrel.wait1;
        }));
    }

    public void onClick()
    {
        checkBeginMove();
    }

    private void checkBeginMove()
    {
        if (squirrelState != squirrel.move)
        {
            squirrelState = squirrel.move;
            _squirrelAnim.SetTrigger("click");
        }

    }
}
