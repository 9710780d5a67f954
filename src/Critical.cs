using UnityEngine;

public class Critical : MonoBehaviour {

    HealthTracker Health;
    public float Damage;
    float DamageAmount;
    Movement main_Script;

    public float CriticalMultiplier = 3;

    private void Awake()
    {
        Health = GetComponent<HealthTracker>();
        // Damage is read in Awake, so it must be set before the component is added to take effect.
        DamageAmount = Damage * CriticalMultiplier;
        main_Script = GetComponent<Movement>();
        if (main_Script._dead == false)
        {
            StartCoroutine(main_Script.DoCritical());
            Health.ReduceHealth(DamageAmount);
        }
        // One-shot effect: it applies once and removes itself.
        Destroy(this);
    }    

}
