/*
 * Provides a coroutine that runs a callback after a whole number of seconds.
 */
using System.Collections;
using UnityEngine;

public class animationController : MonoBehaviour
{
    static public IEnumerator wait(int sec, System.Action proc)
    {
        yield return new WaitForSeconds(sec);
        proc();
    }
}
