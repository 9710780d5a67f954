/*
 * Relays trigger contacts to the parent Movement. An enemy stops and fires at any collider tagged
 * "Player" that enters, and stops shooting when one leaves, while player units ignore both events.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TargetDetection : MonoBehaviour
{
    [ReadOnly]
    public Movement Move;

    // Start is called before the first frame update
    void Start()
    {
        // GetComponentInParent checks this object first, then its ancestors.
        Move = GetComponentInParent<Movement>();
    }

    void OnTriggerEnter2D(Collider2D Col)
    {
        switch (Move.ObjectType.ObjectType)
        {
            case PlayerEnemy.Type.Player:
                break;

            case PlayerEnemy.Type.Enemy:

                //Check For Main Target Location
                if (Col.CompareTag("Player"))
                {
                    Move.Stop();
                    // Stop runs first so its idle animation is replaced by Fire straight away.
                    Move.Shoot(Col.transform);
                }

                break;
        }
    }

    void OnTriggerExit2D(Collider2D Col)
    {
        switch (Move.ObjectType.ObjectType)
        {
            case PlayerEnemy.Type.Player:
                break;

            case PlayerEnemy.Type.Enemy:

                //Check For Main Target Location
                if (Col.CompareTag("Player"))
                {
                    // Any Player-tagged collider leaving ends the shooting and sends the enemy
                    // walking again.
                    Move.StopShooting();
                }

                break;
        }
    }
}
