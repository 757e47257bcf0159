/*
 * Cycles a UI Image through a pool of sprites, swapping to the next one every switchDelay seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MoreGames : MonoBehaviour
{
    public int switchDelay;
    public Sprite[] gamesImagePool;
    public Image displayImageHolder;

    IEnumerator Start()
    {
        // This loops for as long as the pool has sprites, and the wait comes before each swap, so
        // the first sprite appears only after one delay. An empty pool ends the coroutine at once.
        while (gamesImagePool.Length > 0)
        {
            for (int image = 0; image < gamesImagePool.Length; image++)
            {
                yield return new WaitForSeconds(switchDelay);
                displayImageHolder.overrideSprite = gamesImagePool[image];
            }

        }
    }

    public void MoreGamesClick()
    {
    }
}
