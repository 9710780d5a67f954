/*
 * Tracks a unit's hit points and reacts to each hit. Start spawns an optional health bar that
 * follows the Pos anchor, and ReduceHealth updates its fill. On each hit it also flashes a blood
 * effect and sound for 0.6 s, and it calls Movement.Dead once health reaches zero. Start must run
 * before ReduceHealth when useHealth is on, because FG is assigned there.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class HealthTracker : MonoBehaviour
{
    public float Health;

    public bool useHealth;
    [ShowIf("useHealth")]
    public GameObject HealthBar;
    [ShowIf("useHealth")]
    public RectTransform Pos;

    private float MaxHealth;

    [ReadOnly]
    private Movement Move;

    public bool useBlood;

    [ShowIf("useBlood")]
    public GameObject Blood;

    public AudioSource Blood_Source;

    GameObject Canvas;

    Image FG;

    // Start is called before the first frame update
    void Start()
    {
        Move = GetComponent<Movement>();
        // The inspector's starting Health becomes the full value; e.g. 100 health hit for 25 gives
        // a fill of 75 / 100 = 0.75.
        MaxHealth = Health;

        if (useHealth)
        {
            Canvas = Instantiate(HealthBar, Pos.position, Quaternion.identity);
            Canvas.GetComponent<FollowPosition>().TargetPosition = Pos;
            // The fill Image must sit as the first child of the first child of the spawned bar
            // prefab.
            FG = Canvas.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        }
    }

    public void ReduceHealth(float amount)
    {
        Health -= amount;

        if (useHealth)
            FG.fillAmount = Health / MaxHealth;

        if (useBlood)
        {
            Blood.SetActive(true);
            Blood_Source.Play();

            // Dropping the pending Deactive keeps the blood visible until 0.6 s after the latest
            // hit.
            CancelInvoke();

            Invoke("Deactive",0.6f);
        }

        if (Health <= 0)
        {
            Health = 0;
            Move.Dead();
        }
    }

    /// <summary>
    /// Reached only by name through Invoke, so renaming it silently breaks the call.
    /// </summary>
    void Deactive()
    {
        Blood.SetActive(false);
    }
}
