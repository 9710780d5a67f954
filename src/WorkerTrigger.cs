/*
 * Routes workers between points when they enter this 2D trigger on layer 11. A plain trigger hides
 * the worker, waits one second, places it at Spawn and sends it to NextPoint. A reward trigger
 * sends it onward at once, pays RewardAmount through CoinsManager and plays a sound. In both cases
 * WorkerAI.Move gets the opposite of Up, which picks the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class WorkerTrigger : MonoBehaviour
{
    public Transform NextPoint;
    public Transform Spawn;

    public bool Up;

    public bool isReward;

    [ShowIf("isReward", true)]
    public int RewardAmount;
    [ShowIf("isReward", true)]
    public AudioSource Source; 

    private void OnTriggerEnter2D(Collider2D Col)
    {
        if(Col.gameObject.layer == 11)
        {
            if(isReward == false)
            {
                Col.gameObject.SetActive(false);
                // The coroutine runs on this trigger, so it keeps going while the worker is
                // inactive.
                StartCoroutine(ActiveDealy(Col.gameObject));
            }
            else
            {
                // The entering object must carry a WorkerAI, or this call throws.
                Col.GetComponent<WorkerAI>().Move(NextPoint, !Up);
            }

            if (isReward == true)
            {
                Debug.Log("Reward Coins");
                CoinsManager.Instance.WorkerCollection(RewardAmount);
                Source.Play();
            }
        }
    }

    IEnumerator ActiveDealy(GameObject Worker)
    {
        // WaitForSeconds uses scaled time, so while the upgrade panel holds timeScale at 0, the
        // worker stays hidden.
        yield return new WaitForSeconds(1f);
        Worker.SetActive(true);

        Worker.transform.position = Spawn.position;
        Worker.GetComponent<WorkerAI>().Move(NextPoint, !Up);
    }
}
