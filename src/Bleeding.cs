/*
 * Deals damage over time to the object it sits on. Start works out a boosted amount per tick, then
 * a coroutine hits HealthTracker every 0.25 s until bleedTime runs out or Movement reports death,
 * and the component then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bleeding : MonoBehaviour {

    HealthTracker Health;
    public float Damage;
    float DamageAmount;
    Movement main_Script;

    float currentTime;
    float damagePercentAge = 50;
    float bleedTime = 2;

    private void Start()
    {
        Health = GetComponent<HealthTracker>();
        // This adds damagePercentAge percent on top of Damage, so Damage 10 gives 15 per tick.
        DamageAmount = Damage + ((damagePercentAge / 100f) * Damage);
        main_Script = GetComponent<Movement>();
        StartCoroutine(StartBleeding());
    }

    IEnumerator StartBleeding()
    {
        // The first hit lands at once and currentTime grows by 0.25 per hit, so bleedTime 2 gives
        // eight hits. With Damage 10 that is 120 in all.
        while(currentTime < bleedTime)
        {
            if(main_Script._dead == false)
            {
                currentTime += 0.25f;
                Health.ReduceHealth(DamageAmount);
                yield return new WaitForSeconds(0.25f);
            }
            else
            {
                break;
            }          
        }

        // Only this component is removed, so adding Bleeding again starts a fresh bleed.
        Destroy(this);
    }

}
