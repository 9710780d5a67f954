/*
 * Ends the game as lost when an Enemy-tagged collider reaches this trigger.
 */
using UnityEngine;
public class MainTargetAchived : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D Col)
	{
		if (Col.CompareTag("Enemy"))
		{
			Debug.Log("Game Loose");
            GameManager.Instance.GameLoose(0);

		}

	}

}
