/*
 * Slows the object for slowTime seconds. It halves both the movement speed and the Animator
 * playback speed, then puts back the speed it read in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlowDown : MonoBehaviour {

    Movement main_Script;
    Animator Anim;

    float cacheSpeed;
    float slowTime = 1;

    private void Awake()
    {
        main_Script = GetComponent<Movement>();
        Anim = GetComponent<Animator>();
        // The speed is read before halving, so it can be restored later. If another effect changed
        // Speed earlier, that changed value is the one put back.
        cacheSpeed = main_Script.Speed;
        StartCoroutine(StartSlow());
    }

    IEnumerator StartSlow()
    {
        if (main_Script._dead == false)
        {
            main_Script.Speed = cacheSpeed / 2f;
            Anim.speed = 0.5f;
        }

        yield return new WaitForSeconds(slowTime);

        // Nothing is restored if the object died while slowed.
        if (main_Script._dead == false)
        {
            main_Script.Speed = cacheSpeed;
            Anim.speed = 1;
        }        

        Destroy(this);
    }


}
