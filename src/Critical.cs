/*
 * Applies one critical hit. It multiplies Damage, starts the critical reaction on Movement and
 * takes health once, then removes itself.
 */
using UnityEngine;

public class Critical : MonoBehaviour {

    HealthTracker Health;
    public float Damage;
    float DamageAmount;
    Movement main_Script;

    public float CriticalMultiplier = 3;

    private void Start()
    {
        Health = GetComponent<HealthTracker>();
        // Damage is read in Start, after BulletDamage has set it.
        DamageAmount = Damage * CriticalMultiplier;
        main_Script = GetComponent<Movement>();
        if (main_Script._dead == false)
        {
            // The coroutine runs on Movement, so it keeps going after this component is destroyed
            // at the end of Start.
            main_Script.StartCoroutine(main_Script.DoCritical());
            Health.ReduceHealth(DamageAmount);
        }
        Destroy(this);
    }    

}
