/*
 * Fires the rabbit's move animation trigger on click. The private endMoveRabbit sets the state
 * back to wait when it is invoked.
 */
using UnityEngine;

public class rabbitAnim : MonoBehaviour
{
    [SerializeField]
    private Animator _rabbitAnim;
    [SerializeField]
    private rabbit rabbitState;

    public enum rabbit { wait, move };

    public void onClickRabbit()
    {
        _rabbitAnim.SetTrigger("move");
    }

    private void endMoveRabbit()
    {
        rabbitState = rabbit.wait;
    }
}
