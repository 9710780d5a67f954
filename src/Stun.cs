/*
 * Stuns the object for stunTime seconds. It stops shooting and triggers the stun reaction on
 * Movement, then restores the speed it read at Start and sends it back to its primary movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stun : MonoBehaviour {

    Movement main_Script;
    float cacheSpeed;
    public float stunTime = 2;

    private void Start()
    {
        main_Script = GetComponent<Movement>();
        // The speed is cached before DoStun, so it can be restored even if the stun changes Speed.
        cacheSpeed = main_Script.Speed;
        StartCoroutine(StartStun());
    }

    IEnumerator StartStun()
    {
        if (main_Script._dead == false)
        {
            main_Script.StopShooting();

            main_Script.DoStun();
        }

        yield return new WaitForSeconds(stunTime);

        // A unit that died during the stun is left alone.
        if (main_Script._dead == false)
        {
            main_Script.Speed = cacheSpeed;
            main_Script.MovetoPrimary();
        }       

        Destroy(this);
    }


}
